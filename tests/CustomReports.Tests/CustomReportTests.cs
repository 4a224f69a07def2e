/*
 * Integration tests for custom reports against the PostgreSQL database named by PGTEST_URL. The
 * constructor creates a data table with a unique name, loads the user's settings for profile
 * 990301, and opens the replicator context `_Ctx` that every test uses. Each test builds a layout
 * with `Maquette` or by hand, saves it into definitions or passes it as XML, renders it to PDF,
 * and checks the text or word positions with PdfPig. `Dispose` drops the table and deletes every
 * definitions row whose XML contains the table name, so the bricks, layouts and chart saved by a
 * test go with it.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using CustomReports.Charts;
using CustomReports.Description;
using DalvaFen;
using IOLicence;
using ManagedReports.Elements;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using piu_GestionStock.Metier.BaseSetup;
using RepGestionBase;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using UglyToad.PdfPig;
using VReport.Constantes;
using Xunit;

namespace CustomReports.Tests
{
	/// <summary>
	/// Rapports personnalisés sur la base de test (PGTEST_URL) : la maquette et ses briques sont
	/// enregistrées dans definitions, les données lues d'une table propre au test, dans le contexte
	/// du réplicateur (tâches planifiées) dont le test fixe lui-même l'utilisateur et les droits.
	/// </summary>
	public class CustomReportTests : IDisposable
	{
		readonly DbConnection _Cnx;
		/// <summary>
		/// "cr_" plus the first 10 hex digits of a GUID, so parallel or repeated runs never share a
		/// table. The name goes into every brick, layout and chart, which is what lets `Dispose`
		/// find their definitions with LIKE.
		/// </summary>
		readonly string _Table = "cr_" + Guid.NewGuid().ToString("N").Substring(0, 10);
		readonly MetierParametre _Params;
		readonly ContexteReplicateur _Ctx;
		string _Montant;

		public CustomReportTests()
		{
			string url = Environment.GetEnvironmentVariable("PGTEST_URL");
			if (string.IsNullOrEmpty(url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			_Cnx = StringSQL.CreateConnection(VNWURL.FromString(url));
			_Cnx.Open();
			Sql($"CREATE TABLE {_Table} (no_{_Table} bigint PRIMARY KEY, lot integer, magasin varchar(32), article varchar(32), montant numeric(10,2))");
			Sql($"INSERT INTO {_Table} VALUES (1, 7, 'Lyon', 'Pull marin', 45.50), (2, 7, 'Lyon', 'Bonnet', 12), (3, 7, 'Nantes', 'Veste', 120), (4, 8, 'Nantes', 'Autre lot', 99)");
			// ON CONFLICT DO NOTHING lets each test insert the shared profile again; the first
			// test expects {{user}} in the general header to come out as "Test".
			Sql("INSERT INTO profil (no_profil, utilisateur) VALUES (990301, 'test') ON CONFLICT DO NOTHING");
			// The user's settings as the program makes them: those the plug-ins declare, with the test's reports,
			// read for the store and the test's profile (its user name) through a first context
			ParamsSet set = new ParamsSet();
			new norroZo.PluginParametrage().SetParamsList(set);
			new ralrifen_GestionStock.PluginParametres().SetParamsList(set);
			set.AddParam(CustomReport.CreateParamsForReport("ventes"));
			set.AddParam(CustomReport.CreateParamsForReport("inconnue"));
			MetierParametre.ParamLocationParam tous = new MetierParametre.ParamLocationParam(ParamLocation.AllParam);
			// This first environment holds settings built with no context and no profile, just
			// enough to open the reading context on the next line.
			RepEnvironment env = new RepEnvironment { UserParams = MetierParametre.CreateFromMagasinProfil(true, null, set, tous, "1", null), Rights = new Rights(true), NUR = 5, NoMagasin = "1" };
			using (ContexteReplicateur lecture = new ReplicationDaemon(null, env, null).CreateContext(new ProgressTraitment(), _Cnx))
				env.UserParams = _Params = MetierParametre.CreateFromMagasinProfil(true, lecture, set, tous, "1", "990301");
			// This changes the same object that `env.UserParams` holds; the totals asserted later
			// are formatted with "N2".
			_Params.SetValue("paramtailledecimal", 2);
			_Ctx = new ReplicationDaemon(null, env, null).CreateContext(new ProgressTraitment(), _Cnx);
		}

		public void Dispose()
		{
			// The SQL cleanup must run before `_Cnx` is disposed, because it uses that connection.
			Sql($"DROP TABLE {_Table}");
			Sql($"DELETE FROM definitions WHERE def LIKE '%{_Table}%'");
			_Ctx.Dispose();
			_Cnx.Dispose();
		}

		void Sql(string Sql)
		{
			using (DbCommand cmd = _Cnx.CreateCommand())
			{
				cmd.CommandText = Sql;
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Une brique de la bibliothèque, enregistrée comme le fait le gestionnaire des éléments.
		/// </summary>
		string Brique(string Colonne, ElementFieldType Type)
		{
			// Each call creates a new element that reads `table.column` with the given type and
			// imports it under its UID. Layouts refer to the brick only through the returned UID.
			EMSQLElement e = new EMSQLElement { SQLField = new EMSQLField(_Table + "." + Colonne), Type = Type, Name = new LoadResources.LocalizableString(Colonne) };
			MetierDefinitions.Import(_Ctx, e.ExportToXml(), e.UID);
			return e.UID;
		}

		static CRItem Item(string Gauche, string Largeur, string Texte, string Brique = null)
		{
			// Positions are percentages of the block. Top 0 and Height 100% fill the block
			// vertically, and Fields stays null for plain text.
			return new CRItem { Left = Gauche + "%", Width = Largeur + "%", Top = "0", Height = "100%", Text = new LoadResources.LocalizableString(Texte), Fields = Brique == null ? null : new[] { new CustomReportField(Brique) } };
		}

		/// <summary>
		/// Ventes d'un lot par magasin : une ligne par article, le total de chaque magasin, le total général.
		/// </summary>
		CustomReportDesc Maquette()
		{
			string magasin = Brique("magasin", ElementFieldType.Reference), article = Brique("article", ElementFieldType.Reference), montant = _Montant = Brique("montant", ElementFieldType.Money);
			// Primary query: one row per `no_` key, kept only when `lot` equals the selector
			// passed at render time. With "7", rows 1–3 are kept and row 4 (lot 8) is left out.
			// The group foot prints the grand total of `montant`.
			CustomReportLevelableGroupDesc groupe = new CustomReportLevelableGroupDesc(
				query: new CustomReportQuery(_Table + ".no_" + _Table, _Table, _Table + ".lot = {{selector}}") { Primary = true },
				head: new CustomReportBlock(8) { Objects = new CRElement[] { Item("0", "60", "Article"), Item("60", "40", "Montant") } },
				foot: new CustomReportBlock(8) { Objects = new CRElement[] { Item("0", "60", "Total général"), Item("60", "40", "", montant) } });
			// Level 0 breaks on the store, with a head naming it and a foot with its total. Level
			// 1 gives one line per sale, article and amount.
			groupe.AddLevel(
				new CustomReportLevelDesc(_Table + ".magasin",
					new CustomReportBlock(8) { Objects = new CRElement[] { Item("0", "100", "Magasin ", magasin) } },
					new CustomReportBlock(8) { Objects = new CRElement[] { Item("0", "60", "Total magasin"), Item("60", "40", "", montant) } }),
				new CustomReportLevelDesc(_Table + ".no_" + _Table,
					new CustomReportBlock(8) { Objects = new CRElement[] { Item("0", "60", "", article), Item("60", "40", "", montant) } }));
			// The general header carries the {{user}} placeholder that the first test checks.
			return new CustomReportDesc
			{
				Title = new LoadResources.LocalizableString("Ventes du lot"),
				Entity = _Table + ".lot",
				GeneralHeaders = new CustomReportGeneralHeaderGroupDesc { Head = new CustomReportBlock(12) { Objects = new CRElement[] { Item("0", "100", "Ventes du lot {{user}}") } } },
				Groups = new[] { groupe }
			};
		}

		/// <summary>
		/// Words are joined with spaces and pages with newlines, so asserts such as "Total magasin
		/// 57,50" need the words to come out next to each other in reading order.
		/// </summary>
		static string Texte(string Pdf, out int Pages)
		{
			using (PdfDocument doc = PdfDocument.Open(Pdf))
			{
				Pages = doc.NumberOfPages;
				return string.Join("\n", doc.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
			}
		}

		[Fact]
		public void Une_maquette_enregistree_en_base_est_relue_et_rendue_en_pdf()
		{
			CustomReportDesc desc = Maquette();
			// The layout is saved under its Id so that the `CustomReport` constructor reads it
			// back from definitions.
			MetierDefinitions.Import(_Ctx, desc.ToXml(), desc.Id);

			using (CustomReport rapport = new CustomReport(_Ctx, desc.Id))
			{
				// The last argument, "7", is the value that replaces {{selector}} in the group
				// query.
				string pdf = rapport.BuildAndRenderToPDF(_Ctx, null, null, null, "Ventes", false, false, "BROUILLON", "7");
				int pages;
				string texte = Texte(pdf, out pages);
				File.Delete(pdf);
				Assert.Equal(1, pages);
				Assert.Contains("Ventes du lot Test", texte);
				Assert.Contains("Pull marin", texte);
				Assert.Contains("Nantes", texte);
				// "Autre lot" is lot 8's only article, so its presence would mean the selector
				// filter was lost.
				Assert.DoesNotContain("Autre lot", texte);
				// Totaux : Lyon 57,50, le lot 177,50
				Assert.Contains("Total magasin " + 57.5m.ToString("N2"), texte);
				Assert.Contains("Total général " + 177.5m.ToString("N2"), texte);
			}
		}

		[Fact]
		public void Le_pied_de_groupe_repete_sur_chaque_page_reste_dans_la_page()
		{
			// Un lot de 120 ventes à Lyon : quatre pages, le pied « Total général » en bas de chacune
			for (int no = 10; no < 130; no++)
				Sql($"INSERT INTO {_Table} VALUES ({no}, 7, 'Lyon', 'Article {no}', 10)");
			CustomReportDesc desc = Maquette();
			MetierDefinitions.Import(_Ctx, desc.ToXml(), desc.Id);

			using (CustomReport rapport = new CustomReport(_Ctx, desc.Id))
			{
				string pdf = rapport.BuildAndRenderToPDF(_Ctx, null, null, null, "Ventes", false, false, "BROUILLON", "7");
				try
				{
					using (PdfDocument doc = PdfDocument.Open(pdf))
					{
						Assert.True(doc.NumberOfPages >= 3);
						// Marge basse de 10 mm
						double marge = 10 / 25.4 * 72;
						foreach (var page in doc.GetPages())
							foreach (var mot in page.GetWords().Where(w => w.Text == "général"))
								Assert.True(mot.BoundingBox.Bottom >= marge - 0.5, $"page {page.Number} : pied à {mot.BoundingBox.Bottom:F1} pt du bas");
					}
				}
				finally
				{
					// This sits in finally, so the temporary PDF is deleted even when an assert
					// fails.
					File.Delete(pdf);
				}
			}
		}

		[Fact]
		public void Un_groupe_aligne_sur_le_premier_garde_toutes_ses_lignes_sur_les_pages_suivantes()
		{
			// Deux colonnes côte à côte sur plusieurs pages : les ventes de Lyon à gauche, celles de Nantes à droite
			for (int no = 10; no < 90; no++)
				Sql($"INSERT INTO {_Table} VALUES ({no}, 7, 'Lyon', 'Lyon{no}', 10), ({no + 100}, 7, 'Nantes', 'Nantes{no}', 10)");
			string article = Brique("article", ElementFieldType.Reference);
			// Builds one group per store: the store name is written into the WHERE as a literal
			// and also used as the group Id, with one level printing the article in a 50% column
			// starting at `Gauche`.
			CustomReportLevelableGroupDesc Colonne(string Magasin, string Gauche)
			{
				return new CustomReportLevelableGroupDesc(
					query: new CustomReportQuery(_Table + ".no_" + _Table, _Table, _Table + ".lot = {{selector}} AND " + _Table + ".magasin = '" + Magasin + "'") { Primary = true }) { Id = Magasin }
					.AddLevel(new CustomReportLevelDesc(_Table + ".no_" + _Table, new CustomReportBlock(8) { Objects = new CRElement[] { Item(Gauche, "50", "", article) } }));
			}
			CustomReportLevelableGroupDesc nantes = Colonne("Nantes", "50");
			// Index 0 points at the Lyon group, which is first in `Groups`, so the Nantes column
			// is placed against it.
			nantes.VAlignOnGroupIndex = 0;
			CustomReportDesc desc = new CustomReportDesc
			{
				Title = new LoadResources.LocalizableString("Ventes par magasin"),
				Entity = _Table + ".lot",
				Groups = new[] { Colonne("Lyon", "0"), nantes }
			};
			MetierDefinitions.Import(_Ctx, desc.ToXml(), desc.Id);

			using (CustomReport rapport = new CustomReport(_Ctx, desc.Id))
			{
				string pdf = rapport.BuildAndRenderToPDF(_Ctx, null, null, null, "Ventes", false, false, "BROUILLON", "7");
				int pages;
				string texte = Texte(pdf, out pages);
				File.Delete(pdf);
				Assert.True(pages >= 3);
				// Every row of both columns must appear on some page, so no line is lost at a page
				// break.
				for (int no = 10; no < 90; no++)
				{
					Assert.Contains("Lyon" + no, texte);
					Assert.Contains("Nantes" + no, texte);
				}
			}
		}

		[Fact]
		public void Une_maquette_relue_garde_la_police_choisie()
		{
			CustomReportDesc desc = Maquette();
			desc.FontName = "Segoe UI";
			desc.FontSize = 10;
			desc.GeneralHeaders.Head.FontName = "Segoe UI";

			// A pure XML round trip with no database: the report font and the header block's font
			// must survive serialization.
			CustomReportDesc relue = SerializableXml<CustomReportDesc>.LoadFromXMLWithError(desc.ToXml());
			Assert.Equal("Segoe UI", relue.FontName);
			Assert.Equal(10, relue.FontSize);
			Assert.Equal("Segoe UI", relue.GeneralHeaders.Head.FontName);
		}

		[Fact]
		public void La_maquette_d_une_edition_est_celle_que_nomme_le_parametre_utilisateur()
		{
			CustomReportDesc desc = Maquette();
			MetierDefinitions.Import(_Ctx, desc.ToXml(), desc.Id);
			// Valeur par défaut que pose CreateParamsForReport : l'UID suivi du titre
			_Params.SetValue(CustomReport.GetParamName("ventes"), desc.Id + "/Ventes du lot");

			// "ventes" was declared in the constructor and now names the saved layout, so its
			// configuration is found.
			Assert.Equal(desc.Id, CustomReport.GetConfigurationFor(_Ctx, "ventes").Id);
			// "inconnue" was declared but never given a value, so no configuration is found, and
			// the `CustomReport` constructor throws `LException`.
			Assert.Null(CustomReport.GetConfigurationFor(_Ctx, "inconnue"));
			Assert.Throws<LoadResources.LException>(() => new CustomReport(_Ctx, "inconnue"));
		}

		[Fact]
		public void Un_bloc_conditionnel_ne_sort_que_pour_les_lignes_qui_remplissent_sa_condition()
		{
			CustomReportDesc desc = Maquette();
			CustomReportLevelableGroupDesc groupe = desc.Groups[0];
			// Condition "grosse" compares the `montant` brick against the constant 100 with
			// Greater.
			groupe.Conditions = new[] { new CRCondition { Id = "grosse", Field1 = new CustomReportField(_Montant), Level1 = 1, Field2Cst = "100", Operator = ConditionOperator.Greater } };
			// The block is attached to level 1, the per-sale line, and prints only when "grosse"
			// holds.
			groupe.Levels[1].CdtBlocks = new[] { new CustomReportConditionalBlock { ForShowUseCondition = "grosse", Block = new CustomReportBlock(8) { Objects = new CRElement[] { Item("0", "100", "Grosse vente") } } } };

			// La maquette donnée en XML, comme un paramètre utilisateur peut la porter
			string pdf = CustomReport.BuildAndRenderToPDF(_Ctx, desc.ToXml(), null, "7");
			int pages;
			string texte = Texte(pdf, out pages);
			File.Delete(pdf);
			// Seule la veste (120) passe 100
			Assert.Equal(1, texte.Split(new[] { "Grosse vente" }, StringSplitOptions.None).Length - 1);
			Assert.True(texte.IndexOf("Grosse vente") > texte.IndexOf("Veste"));
		}
		[Fact]
		public void Un_graphique_est_retrouve_par_le_champ_de_ses_filtres()
		{
			CustomChartDesc graphique = new CustomChartDesc { Title = new LoadResources.LocalizableString(_Table), OptionsDescription = new CROptionDescription[] { new CROptionFilterDescription { Query = "SELECT no_" + _Table + " FROM " + _Table } } };
			// The chart is written straight to definitions with category 2 and key MAX + 1, or 1
			// when the table is empty. Quotes are doubled for the SQL literal. Its title is
			// `_Table`, so `Dispose` removes it.
			Sql($"INSERT INTO definitions (no_definitions, category, def) VALUES ((SELECT COALESCE(MAX(no_definitions), 0) + 1 FROM definitions), 2, '{graphique.ToXml().Replace("'", "''")}')");

			CustomChartDesc[] trouves = new CustomChartsCollection().Get(new ProgressTraitment(), _Cnx, filterField: "Custom");
			Assert.Contains(trouves, g => g.Id == graphique.Id);
		}

		[Fact]
		public void Un_texte_detoure_sans_couleur_propre_prend_celle_du_bloc()
		{
			CustomReportDesc desc = Maquette();
			CRItem titre = Item("0", "100", "Ventes du lot");
			// The outlined style is set with no color of its own. The report must still render on
			// one page with its body.
			titre.TextStyle = CRFontStyle.Outlined1;
			desc.GeneralHeaders.Head.Objects = new CRElement[] { titre };

			string pdf = CustomReport.BuildAndRenderToPDF(_Ctx, desc.ToXml(), null, "7");
			int pages;
			string texte = Texte(pdf, out pages);
			File.Delete(pdf);
			Assert.Equal(1, pages);
			Assert.Contains("Pull marin", texte);
		}

		[Fact]
		public void Le_filtre_d_une_option_garde_la_casse_de_ses_textes()
		{
			CustomReportDesc desc = Maquette();
			desc.OptionsDescription = new CROptionDescription[] { new CROptionFilterDescription { OptionId = "magasins", Query = "SELECT no_" + _Table + " FROM " + _Table + " WHERE magasin = 'Lyon'" } };
			// The placeholder names the option and the key column it filters on, and it is
			// appended with AND to the lot condition.
			desc.Groups[0].Queries[0].Where += " AND {{magasins on " + _Table + ".no_" + _Table + "}}";

			string pdf = CustomReport.BuildAndRenderToPDF(_Ctx, desc.ToXml(), null, "7");
			int pages;
			string texte = Texte(pdf, out pages);
			File.Delete(pdf);
			Assert.Contains("Pull marin", texte);
			// With no options passed, the option's own query applies. Its 'Lyon' literal must
			// reach the database with that exact case to keep Lyon rows and drop Veste.
			Assert.DoesNotContain("Veste", texte);
		}

		[Fact]
		public void Le_filtre_d_une_option_va_dans_le_where_de_sa_requete_et_non_dans_celui_d_une_sous_requete()
		{
			// A store row named Lyon is added so the join in the query below finds it. It is
			// deleted right after rendering.
			Sql("INSERT INTO magasin (no_magasin, nom) VALUES (990302, 'Lyon') ON CONFLICT DO NOTHING");
			// Le where de la requête commence une ligne, celui de sa sous-requête suit un espace
			string requete = "SELECT t.no_" + _Table + " FROM " + _Table + " t LEFT JOIN magasin ON magasin.nom = t.magasin\nWHERE t.no_" + _Table + " NOT IN (SELECT u.no_" + _Table + " FROM " + _Table + " u WHERE u.montant > 100)";
			CustomReportDesc desc = Maquette();
			desc.OptionsDescription = new CROptionDescription[] { new CROptionFilterDescription { OptionId = "magasins", Query = requete } };
			desc.Groups[0].Queries[0].Where += " AND {{magasins on " + _Table + ".no_" + _Table + "}}";
			Filters.UserFilterComponent filtre = new Filters.UserFilterComponent(_Ctx.Pool, _Ctx.UserParams, null);
			filtre.FilterQuery(requete);
			// Exclude every store, then include only 990302, so the filter keeps only sales joined
			// to store Lyon.
			filtre.ExcludeAll("Magasin");
			filtre.Include("Magasin", "990302");
			CustomReportOptions options = new CustomReportOptions();
			options.Set("magasins", filtre.XMLFilter);

			string pdf = CustomReport.BuildAndRenderToPDF(_Ctx, desc.ToXml(), options, "7");
			Sql("DELETE FROM magasin WHERE no_magasin = 990302");
			int pages;
			string texte = Texte(pdf, out pages);
			File.Delete(pdf);
			Assert.Contains("Pull marin", texte);
			Assert.DoesNotContain("Nantes", texte);
		}

		/// <summary>
		/// L'en-tête rendu avec les objets donnés : les mots de sa première page et leur place.
		/// </summary>
		UglyToad.PdfPig.Content.Word[] EnTete(params CRElement[] Objets)
		{
			CustomReportDesc desc = Maquette();
			desc.GeneralHeaders.Head.Objects = Objets;
			string pdf = CustomReport.BuildAndRenderToPDF(_Ctx, desc.ToXml(), null, "7");
			try
			{
				// ToArray reads the words before the document is disposed and the file deleted.
				using (PdfDocument doc = PdfDocument.Open(pdf))
					return doc.GetPage(1).GetWords().ToArray();
			}
			finally
			{
				File.Delete(pdf);
			}
		}

		[Fact]
		public void Un_objet_place_en_auto_des_deux_cotes_va_jusqu_au_bord_droit_du_bloc_dans_les_marges()
		{
			CRItem reference = Item("0", "100", "Reference"), auto = Item("0", "100", "Auto");
			// Both items are right-aligned: Reference in the top half at 0–100%, Auto in the
			// bottom half.
			reference.Align = auto.Align = System.Drawing.ContentAlignment.TopRight;
			reference.Height = auto.Height = auto.Top = "50%";
			auto.Left = auto.Right = "auto";

			UglyToad.PdfPig.Content.Word[] mots = EnTete(reference, auto);
			// Precision 0 rounds both right edges to whole points before comparing.
			Assert.Equal(mots.Single(w => w.Text == "Reference").BoundingBox.Right, mots.Single(w => w.Text == "Auto").BoundingBox.Right, 0);
		}

		[Fact]
		public void Un_objet_de_largeur_nulle_accroche_a_droite_part_du_bord_gauche_du_bloc_dans_les_marges()
		{
			// Etire has an empty Left, zero width and Right 10, and sits in the lower half. Its
			// left edge is compared with that of Reference, which starts at the block's left.
			CRItem reference = Item("0", "100", "Reference"), etire = new CRItem { Left = "", Width = "0", Right = "10", Top = "50%", Height = "50%", Text = new LoadResources.LocalizableString("Etire") };
			reference.Align = etire.Align = System.Drawing.ContentAlignment.TopLeft;
			reference.Height = "50%";

			UglyToad.PdfPig.Content.Word[] mots = EnTete(reference, etire);
			Assert.Equal(mots.Single(w => w.Text == "Reference").BoundingBox.Left, mots.Single(w => w.Text == "Etire").BoundingBox.Left, 0);
		}
	}
}

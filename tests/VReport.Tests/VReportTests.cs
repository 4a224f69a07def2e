/*
 * Builds editions (VReport subclasses) against the test database named by PGTEST_URL, then reads
 * the output back: the PDF through PdfPig, XML through XDocument, CSV as lines. The constructor
 * puts the program's link and pool in a logged-in state through private setters, sets empty
 * edition settings and the fr-FR culture, and only then creates the context every test builds
 * with. Each test owns ten ids, _No to _No + 9, for the rows it inserts, and Dispose deletes that
 * range and resets the shared link and settings. Each report class feeds its DataSet in OnBuild,
 * one value per level, then one per column.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DalvaFen;
using DalvaFen.Constantes;
using IOLicence;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using PdfSharp.Drawing;
using RepClient;
using RepClient.RepMessaging;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using UglyToad.PdfPig;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Etiquette;
using VReport.Formaters;
using VReport.Formaters.PrintableUtils;
using VReport.ReportDatas;
using Xunit;

namespace VReport.Tests
{
	/// <summary>
	/// Éditions sur la base de test (PGTEST_URL) : le contexte du programme (ContexteFrontEnd) sur le
	/// pool, l'utilisateur connecté posé par le test, les réglages par défaut du plug-in VReport.
	/// </summary>
	public class VReportTests : IDisposable
	{
		static readonly string Url = Environment.GetEnvironmentVariable("PGTEST_URL");
		/// <summary>
		/// A multiple of ten, so _No to _No + 9 is a block of ids no other _No can share; for
		/// example, Ticks ending in 123456789 gives 1234567890, and the block runs to 1234567899.
		/// The tests use at most _No + 2.
		/// </summary>
		readonly long _No = DateTime.Now.Ticks % 1000000000 * 10;
		/// <summary>
		/// Created last in the constructor, after the link state, the pool URL, the settings and
		/// the culture it depends on are set.
		/// </summary>
		readonly ContexteFrontEnd _Ctx;

		public VReportTests()
		{
			if (string.IsNullOrEmpty(Url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			// The link is static and shared by every test, so the state set here is undone in
			// Dispose by setting LinkState back to Disconnected.
			RepStream rs = SGBDM.Replicateur;
			Set(rs, "CurrentUser", new RepConnectedUser { No_Profil = "1", Name = "test", BaseParams = Url });
			Set(rs, "CurrentRights", new Rights(true));
			Set(rs, "CurrentToken", new Token(new OriginalToken("TEST", DateTime.Today.AddDays(1), TokenKind.Profil)) { NoMagasin = "1" });
			Set(rs, "CurrentService", new RepServerInfos());
			Set(rs, "LinkState", StreamState.Connected | StreamState.Authentificated | StreamState.Installed | StreamState.FullConnected);
			SGBDM.ListeConnexions.DbURL = VNWURL.FromString(Url);
			// A fresh settings object for each test; a test that calls SetValue on it (TypeModele)
			// changes only its own copy, and Dispose sets it back to null.
			Parametre.CurrentUser.Params = new ParamsEditions();
			// The assertions expect French number formats, with a comma as the decimal separator,
			// such as "142,25".
			LoadResources.LoadPack.CurrentCulture = CultureInfo.GetCultureInfo("fr-FR");
			_Ctx = new ContexteFrontEnd(new ProgressTraitment());
		}

		public void Dispose()
		{
			// Rows are deleted from the sale details up to the stores, the reverse of the order
			// Ventes inserts them in.
			Sql("DELETE FROM detvte WHERE no_ligvte BETWEEN @p0 AND @p1", _No, _No + 9);
			Sql("DELETE FROM ligvte WHERE no_ligvte BETWEEN @p0 AND @p1", _No, _No + 9);
			Sql("DELETE FROM entvte WHERE no_entvte BETWEEN @p0 AND @p1", _No, _No + 9);
			Sql("DELETE FROM magasin WHERE no_magasin BETWEEN @p0 AND @p1", _No, _No + 9);
			// These tables only ever get the single id _No from the tests, so they are deleted by
			// that id rather than by range.
			foreach (string t in new[] { "critmod", "modele", "niveau1", "niveau2", "niveau3", "niveau4" })
				Sql("DELETE FROM " + t + " WHERE no_" + t + " = @p0", _No);
			// Closing the pooled connections lets the next test start with the pool empty.
			SGBDM.ListeConnexions.CloseConnections(new ProgressTraitment());
			Set(SGBDM.Replicateur, "LinkState", StreamState.Disconnected);
			Parametre.CurrentUser.Params = null;
		}

		static void Sql(string Sql, params object[] Args)
		{
			using (DbConnection cnx = StringSQL.CreateConnection(VNWURL.FromString(Url)))
			{
				cnx.Open();
				using (DbCommand cmd = cnx.CreateCommand())
				{
					cmd.CommandText = Sql;
					for (int i = 0; i < Args.Length; i++)
					{
						DbParameter p = cmd.CreateParameter();
						p.ParameterName = "p" + i;
						p.Value = Args[i];
						cmd.Parameters.Add(p);
					}
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// GetSetMethod(true) also returns a non-public setter, which is how the link's read-only
		/// state properties are set. A missing property or setter ends in a NullReferenceException.
		/// </summary>
		static void Set(object Target, string Property, object Value)
		{
			Target.GetType().GetProperty(Property).GetSetMethod(true).Invoke(Target, new[] { Value });
		}

		/// <summary>
		/// Ventes TTC par magasin et taux de TVA, lues des lignes de vente ; le libellé des magasins
		/// vient de sa propre requête de liste.
		/// </summary>
		class VentesParMagasin : VReport
		{
			readonly string _Query;
			/// <summary>
			/// The report groups by store and then by VAT rate, and sums the TTC amount and a row
			/// count. The code column keeps one value and is printed as EAN 13.
			/// </summary>
			public VentesParMagasin(ContexteMetier ctx, long No) : base(ctx)
			{
				CultureInfo c = LoadResources.LoadPack.CurrentCulture;
				SetName("Ventes par magasin");
				// The store level holds the store number; its LibRequest turns that number into
				// the code and name printed for it.
				LevelParameter magasin = new LevelParameter(c, 0, "{MAG}", "Magasin", "Magasin", "", ElementFieldType.Reference);
				magasin.LibRequest = "SELECT no_magasin, code_magasin, nom FROM magasin";
				LevelsDesc.Add(magasin);
				LevelsDesc.Add(new LevelParameter(c, 1, "{TVA}", "TVA", "Taux de TVA", "", ElementFieldType.Texte));
				ColumnParameter ttc = new ColumnParameter(c, 0, "{TTC}", "Montant TTC", "Montant TTC", "", ElementFieldType.Money, VReportAgregatMode.Sum);
				// The amount column's label format is set to Longest.
				ttc.LibFormat = ReportLibFormat.Longest;
				ColumnsDesc.Add(ttc);
				ColumnsDesc.Add(new ColumnParameter(c, 1, "{NB}", "Lignes", "Lignes", "", ElementFieldType.Quantity, VReportAgregatMode.Sum));
				ColumnParameter ean = new ColumnParameter(c, 2, "{EAN}", "Code", "Code", "", ElementFieldType.Texte, VReportAgregatMode.Invariant);
				ean.TextTransformation = TextTransformations.EAN13;
				// The code column is left off the chart that PrimaryHistogramme asks for.
				ean.ShowOnGraphics = false;
				ColumnsDesc.Add(ean);
				Options |= ReportOptions.PrimaryHistogramme;
				// Each row gives five values, the store number, the rate, the amount, 1 and the
				// code. That matches the two levels and then the three columns in index order, so
				// the 1 counts each row in "Lignes". The range is the test's id block, and No is a
				// long, so only digits go into the text.
				_Query = "SELECT e.no_magasin, d.tva, d.pvtttc, 1, '3760123456789' FROM detvte AS d JOIN ligvte AS l ON (l.no_ligvte = d.no_ligvte) JOIN entvte AS e ON (e.no_entvte = l.no_entvte)"
					+ " WHERE l.no_ligvte BETWEEN " + No + " AND " + (No + 9);
			}

			/// <summary>
			/// Execute runs the query before the DataSet is returned, so every row has been passed
			/// to AddData by then through the DatasTraitment handler.
			/// </summary>
			protected override DataSet OnBuild(ContexteMetier ctx, CultureInfo RenderCulture)
			{
				DataSet ds = new DataSet(ctx, this, RenderCulture);
				SQLDirectReader reader = new SQLDirectReader(ctx.Pool, _Query);
				reader.DatasTraitment += (r, res) =>
				{
					while (res.DataReader.Read())
					{
						// One array per row, sized from the reader's field count, which is five
						// for _Query.
						object[] row = new object[res.DataReader.FieldCount];
						res.DataReader.GetValues(row);
						ds.AddData(row);
					}
				};
				reader.Execute(ctx.ProgressTraitment);
				return ds;
			}
		}

		/// <summary>
		/// Joins each page's words with spaces and the pages with line breaks, so the assertions
		/// can look for words and numbers as substrings. The page count comes back through Pages.
		/// </summary>
		static string Texte(string Pdf, out int Pages)
		{
			using (PdfDocument doc = PdfDocument.Open(Pdf))
			{
				Pages = doc.NumberOfPages;
				return string.Join("\n", doc.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
			}
		}

		/// <summary>
		/// Trois lignes de vente dans deux magasins.
		/// </summary>
		void Ventes()
		{
			// Lyon (_No) has sale _No with one line of 1200.5 at 20; Nantes (_No + 1) has sale _No
			// + 1 with lines _No + 1 (100 at 20) and _No + 2 (42.25 at 5.5). That makes store
			// totals of 1200.50 and 142.25 and a grand total of 1342.75.
			Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, ville) VALUES (@p0, 1, 'Lyon Centre', 'Lyon'), (@p1, 2, 'Nantes Gare', 'Nantes')", _No, _No + 1);
			Sql("INSERT INTO entvte (no_entvte, no_magasin) VALUES (@p0, @p0), (@p1, @p1)", _No, _No + 1);
			Sql("INSERT INTO ligvte (no_ligvte, no_entvte) VALUES (@p0, @p0), (@p1, @p1), (@p2, @p1)", _No, _No + 1, _No + 2);
			Sql("INSERT INTO detvte (no_detvte, no_ligvte, tva, pvtttc) VALUES (@p0, @p0, '20', 1200.5), (@p1, @p1, '20', 100), (@p2, @p2, '5.5', 42.25)", _No, _No + 1, _No + 2);
		}

		[Fact]
		public void A_report_from_sql_queries_is_rendered_to_pdf_with_groups_totals_formats_a_barcode_and_a_chart()
		{
			Ventes();

			VentesParMagasin report = new VentesParMagasin(_Ctx, _No);
			// Build with no formatter given returns the report's default formatter, which the PDF
			// renderer takes as a PrintableFormater.
			PrintableFormater formater = (PrintableFormater)report.Build(_Ctx, LoadResources.LoadPack.CurrentCulture);
			string pdf = Path.Combine(Path.GetTempPath(), "vreport-" + _No + ".pdf");
			new Renderer.PDF(formater).Render(_Ctx.UserParams, pdf, "Ventes");

			int pages;
			string texte = Texte(pdf, out pages);
			// Three detail lines, two store groups and their totals have to fit on one page.
			Assert.Equal(1, pages);
			Assert.Contains("Lyon Centre", texte);
			Assert.Contains("Nantes Gare", texte);
			// Les totaux : par magasin (142,25 pour Nantes), puis général
			Assert.Contains("200,50", texte);
			Assert.Contains("142,25", texte);
			// "342,75" is the end of the grand total 1 342,75 (1200.5 + 100 + 42.25), just as
			// "200,50" above is the end of Lyon's 1 200,50, so both checks hold whatever character
			// separates the thousands.
			Assert.Contains("342,75", texte);
			// Le code en EAN 13, encodé pour la police code-barres des éditions
			Assert.Contains(TemplateObjet.API.Ean13.FormatEan("3760123456789"), texte);
		}

		/// <summary>
		/// Une définition d'édition enregistrée en XML (SerializableXml) se relit avec ses niveaux, ses colonnes et ses
		/// options.
		/// </summary>
		[Fact]
		public void A_report_definition_is_saved_as_xml_and_read_back()
		{
			CultureInfo c = LoadResources.LoadPack.CurrentCulture;
			VReport rapport = new VReport(_Ctx);
			rapport.Description[c] = "Les ventes de chaque magasin";
			rapport.LevelsDesc.Add(new LevelParameter(c, 0, "{MAG}", "Magasin", "Magasin", "", ElementFieldType.Reference));
			rapport.ColumnsDesc.Add(new ColumnParameter(c, 0, "{TTC}", "Montant TTC", "Montant TTC", "", ElementFieldType.Money, VReportAgregatMode.Sum));
			rapport.Options |= ReportOptions.PrimaryHistogramme;

			// Only the XML text goes from the saved report to the new one, so each value checked
			// below had to go through ToXml and be read back.
			VReport lu = TemplateObjet.SerializableXml<VReport>.LoadFromXMLWithError(rapport.ToXml());
			Assert.Equal("Les ventes de chaque magasin", lu.Description[c]);
			Assert.Equal("{MAG}", lu.LevelsDesc.Single().UID);
			Assert.Equal("Montant TTC", lu.ColumnsDesc.Single().Title[c]);
			// PrimaryHistogramme must come back together with any option the new VReport started
			// with.
			Assert.Equal(rapport.Options, lu.Options);
		}

		/// <summary>
		/// L'export XML de l'édition : un élément par magasin, ses lignes par taux de TVA et leurs montants.
		/// </summary>
		[Fact]
		public void A_report_is_exported_as_xml_with_its_groups_and_amounts()
		{
			Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, ville) VALUES (@p0, 3, 'Lille Flandres', 'Lille')", _No);
			Sql("INSERT INTO entvte (no_entvte, no_magasin) VALUES (@p0, @p0)", _No);
			Sql("INSERT INTO ligvte (no_ligvte, no_entvte) VALUES (@p0, @p0), (@p1, @p0)", _No, _No + 1);
			// One store with two lines: 80 at 20 and 12.5 at 5.5, so each rate is its own group.
			Sql("INSERT INTO detvte (no_detvte, no_ligvte, tva, pvtttc) VALUES (@p0, @p0, '20', 80), (@p1, @p1, '5.5', 12.5)", _No, _No + 1);
			string xml = Path.Combine(Path.GetTempPath(), "vreport-" + _No + ".xml");
			new VentesParMagasin(_Ctx, _No).Build(_Ctx, LoadResources.LoadPack.CurrentCulture, new XMLFormater(xml));

			System.Xml.Linq.XElement magasin = System.Xml.Linq.XDocument.Load(xml).Root.Descendants("magasin").Single();
			Assert.Contains("Lille Flandres", magasin.Attribute("name").Value);
			// The rate names are the raw detvte text ("20", "5.5") and are parsed with the
			// invariant culture. The amounts are read as written, in French format.
			Dictionary<decimal, string> taux = magasin.Elements("tva").ToDictionary(t => decimal.Parse(t.Attribute("name").Value, CultureInfo.InvariantCulture), t => t.Element("montant_ttc").Value);
			Assert.Equal("80,00", taux[20m]);
			Assert.Equal("12,50", taux[5.5m]);
			File.Delete(xml);
		}

		/// <summary>
		/// L'export CSV d'un magasin dont le nom porte des guillemets : le champ les double et reste entier.
		/// </summary>
		[Fact]
		public void A_report_is_exported_as_csv_with_the_quotes_of_a_store_name_doubled()
		{
			// The name is Le "Phare", with two double quotes in it.
			Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, ville) VALUES (@p0, 3, 'Le \"Phare\"', 'Brest')", _No);
			Sql("INSERT INTO entvte (no_entvte, no_magasin) VALUES (@p0, @p0)", _No);
			Sql("INSERT INTO ligvte (no_ligvte, no_entvte) VALUES (@p0, @p0)", _No);
			Sql("INSERT INTO detvte (no_detvte, no_ligvte, tva, pvtttc) VALUES (@p0, @p0, '20', 80)", _No);
			string csv = Path.Combine(Path.GetTempPath(), "vreport-" + _No + ".csv");
			new VentesParMagasin(_Ctx, _No).Build(_Ctx, LoadResources.LoadPack.CurrentCulture, new CSVFormater(csv));

			string[] lignes = File.ReadAllLines(csv);
			File.Delete(csv);
			Assert.StartsWith("\"Le \"\"Phare\"\"\",\"20", lignes[1]);
		}

		/// <summary>
		/// Les taux de TVA, niveau le plus fin, avec leur total placé en bas : chaque taux reste une ligne de l'export.
		/// </summary>
		[Fact]
		public void A_report_whose_deepest_level_has_its_total_at_the_bottom_still_exports_its_lines()
		{
			Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, ville) VALUES (@p0, 3, 'Lille Flandres', 'Lille')", _No);
			Sql("INSERT INTO entvte (no_entvte, no_magasin) VALUES (@p0, @p0)", _No);
			Sql("INSERT INTO ligvte (no_ligvte, no_entvte) VALUES (@p0, @p0), (@p1, @p0)", _No, _No + 1);
			Sql("INSERT INTO detvte (no_detvte, no_ligvte, tva, pvtttc) VALUES (@p0, @p0, '20', 80), (@p1, @p1, '5.5', 12.5)", _No, _No + 1);
			string xml = Path.Combine(Path.GetTempPath(), "vreport-" + _No + ".xml");
			VentesParMagasin report = new VentesParMagasin(_Ctx, _No);
			// Level 1, the VAT rate, is the deepest level, and its total is moved to the bottom.
			report.LevelsDesc[1].PositionTotal = PositionTotal.Bas;
			report.Build(_Ctx, LoadResources.LoadPack.CurrentCulture, new XMLFormater(xml));

			System.Xml.Linq.XElement magasin = System.Xml.Linq.XDocument.Load(xml).Root.Descendants("magasin").Single();
			File.Delete(xml);
			// The amounts are sorted as strings, so "12,50" comes before "80,00" whatever order
			// the export wrote them in.
			Assert.Equal(new[] { "12,50", "80,00" }, magasin.Elements("tva").Select(t => t.Element("montant_ttc").Value).OrderBy(v => v));
		}

		/// <summary>
		/// Trois niveaux de regroupement, lignes prises telles quelles.
		/// </summary>
		class TroisNiveaux : VReport
		{
			readonly object[][] _Lignes;
			public TroisNiveaux(ContexteMetier ctx, params object[][] Lignes) : base(ctx)
			{
				CultureInfo c = LoadResources.LoadPack.CurrentCulture;
				LevelsDesc.Add(new LevelParameter(c, 0, "{MAG}", "Magasin", "Magasin", "", ElementFieldType.Texte));
				LevelsDesc.Add(new LevelParameter(c, 1, "{TVA}", "TVA", "TVA", "", ElementFieldType.Texte));
				LevelsDesc.Add(new LevelParameter(c, 2, "{VEN}", "Vendeur", "Vendeur", "", ElementFieldType.Texte));
				ColumnsDesc.Add(new ColumnParameter(c, 0, "{NB}", "Lignes", "Lignes", "", ElementFieldType.Quantity, VReportAgregatMode.Sum));
				_Lignes = Lignes;
			}

			/// <summary>
			/// The rows are added as given, in order: store, rate, seller, then the count.
			/// </summary>
			protected override DataSet OnBuild(ContexteMetier ctx, CultureInfo RenderCulture)
			{
				DataSet ds = new DataSet(ctx, this, RenderCulture);
				foreach (object[] l in _Lignes)
					ds.AddData(l);
				return ds;
			}
		}

		/// <summary>
		/// À l'export XML, le groupe du second magasin suit celui du premier, avec ses propres taux et vendeurs.
		/// </summary>
		[Fact]
		public void A_report_of_three_levels_is_exported_as_xml_with_each_group_beside_the_previous_one()
		{
			string xml = Path.Combine(Path.GetTempPath(), "vreport-" + _No + ".xml");
			// The two rows share the same rate and seller and differ only by store, so each store
			// group has to repeat its own rate and seller.
			new TroisNiveaux(_Ctx, new object[] { "Lyon", "20", "Paul", 1m }, new object[] { "Nantes", "20", "Paul", 2m }).Build(_Ctx, LoadResources.LoadPack.CurrentCulture, new XMLFormater(xml));

			System.Xml.Linq.XElement data = System.Xml.Linq.XDocument.Load(xml).Root.Element("data");
			File.Delete(xml);
			Assert.Equal(new[] { "Lyon", "Nantes" }, data.Elements("magasin").Select(m => m.Attribute("name").Value));
			foreach (System.Xml.Linq.XElement magasin in data.Elements("magasin"))
				Assert.Equal("Paul", magasin.Element("tva").Element("vendeur").Attribute("name").Value);
		}

		/// <summary>
		/// Une ligne par magasin et modèle, libellés par les listes du programme (VReportAutoFormat).
		/// </summary>
		class LignesParModele : VReport
		{
			readonly object[] _Ligne;
			public LignesParModele(ContexteMetier ctx, params object[] Ligne) : base(ctx)
			{
				CultureInfo c = LoadResources.LoadPack.CurrentCulture;
				SetName("Lignes par modèle");
				// Both labels come from the program's list queries, built from the user's
				// settings, so a setting changed before Build changes the printed name.
				LevelsDesc.Add(new LevelParameter(c, 0, "{MAG}", "Magasin", "Magasin", "", ElementFieldType.Reference) { LibRequest = AutoFormat.VReportAutoFormat.Magasin(ctx.UserParams) });
				LevelsDesc.Add(new LevelParameter(c, 1, "{MOD}", "Modele", "Modele", "", ElementFieldType.Reference) { LibRequest = AutoFormat.VReportAutoFormat.Modele(ctx.UserParams) });
				ColumnsDesc.Add(new ColumnParameter(c, 0, "{NB}", "Lignes", "Lignes", "", ElementFieldType.Quantity, VReportAgregatMode.Sum));
				_Ligne = Ligne;
			}

			protected override DataSet OnBuild(ContexteMetier ctx, CultureInfo RenderCulture)
			{
				DataSet ds = new DataSet(ctx, this, RenderCulture);
				ds.AddData(_Ligne);
				return ds;
			}
		}

		/// <summary>
		/// Les listes des magasins et des modèles du programme nomment le magasin et le modèle (code et
		/// niveaux, comme l'utilisateur les demande) des lignes d'une édition exportée en XML.
		/// </summary>
		[Fact]
		public void The_programs_store_and_model_lists_name_the_stores_and_models_of_a_report()
		{
			Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, ville) VALUES (@p0, 4, 'Lille Flandres', 'Lille')", _No);
			Sql("INSERT INTO modele (no_modele, code_modele, libelle) VALUES (@p0, 'jx1', 'Veste')", _No);
			// niveau1 to niveau4 each get the id _No, which the critmod row below points to.
			for (int n = 1; n <= 4; n++)
				Sql("INSERT INTO niveau" + n + " (no_niveau" + n + ", libelle) VALUES (@p0, @p1)", _No, "Niveau " + n);
			Sql("INSERT INTO critmod (no_critmod, no_modele, no_niveau1, no_niveau2, no_niveau3, no_niveau4) VALUES (@p0, @p0, @p0, @p0, @p0, @p0)", _No);
			// This is set before Build, while the level LibRequests were built in the constructor
			// from the same settings object.
			Parametre.CurrentUser.Params.SetValue("TypeModele", (int)DalvaFen.Formats.TypeModele.ModeleCritere);
			string xml = Path.Combine(Path.GetTempPath(), "vreport-" + _No + ".xml");
			// One row: store _No, model _No (critmod _No belongs to modele _No, so both ids point
			// the same way), count 1.
			new LignesParModele(_Ctx, _No, _No, 1m).Build(_Ctx, LoadResources.LoadPack.CurrentCulture, new XMLFormater(xml));

			System.Xml.Linq.XElement magasin = System.Xml.Linq.XDocument.Load(xml).Root.Descendants("magasin").Single();
			// The store name is given as its code followed by its name with only the first letter
			// capitalised.
			Assert.Equal("4 Lille flandres", magasin.Attribute("name").Value);
			// The model name is its code in capitals followed by the labels of its four levels.
			Assert.Equal("JX1 Niveau 1 Niveau 2 Niveau 3 Niveau 4", magasin.Elements("modele").Single().Attribute("name").Value);
			File.Delete(xml);
		}

		/// <summary>
		/// Une planche d'étiquettes 60 x 30 mm : le nom en texte, le code en QR code.
		/// </summary>
		class PlancheArticles : VReport
		{
			/// <summary>
			/// The bounds below fit the 60 x 30 label: the name takes 2 to 36 across, and the QR
			/// code takes 38 to 58 across and 2 to 22 down.
			/// </summary>
			readonly Etiquette.Etiquette _Etiquette = new Etiquette.Etiquette { EtiquetteSize = new SizeF(60, 30) };
			readonly string[][] _Articles;
			public PlancheArticles(ContexteMetier ctx, params string[][] Articles) : base(ctx)
			{
				_Articles = Articles;
				CultureInfo c = LoadResources.LoadPack.CurrentCulture;
				LevelsDesc.Add(new LevelParameter(c, 0, "{CODE}", "Code", "Code", "", ElementFieldType.Texte));
				ColumnsDesc.Add(new ColumnParameter(c, 0, "{QTE}", "Qté", "Qté", "", ElementFieldType.Quantity, VReportAgregatMode.Sum));
				EtiquetteField nom = new EtiquetteField { ID = 1, FieldUID = "{NOM}", Bounds = new RectangleF(2, 2, 34, 10) };
				EtiquetteField qr = new EtiquetteField { ID = 2, FieldUID = "{QR}", Bounds = new RectangleF(38, 2, 20, 20), TextTransformation = TextTransformations.qrcode };
				_Etiquette.Fields = new[] { nom, qr };
				// Tag ties each column to the label field that prints it, nom for {NOM} and qr for
				// {QR}.
				ColumnsDesc.Add(new ColumnParameter(c, 1, "{NOM}", "Nom", "Nom", "", ElementFieldType.Texte, VReportAgregatMode.Invariant) { Tag = nom });
				ColumnsDesc.Add(new ColumnParameter(c, 2, "{QR}", "QR", "QR", "", ElementFieldType.Texte, VReportAgregatMode.Invariant) { Tag = qr });
			}

			/// <summary>
			/// Build with no formatter given uses this, which is why the test can cast its result
			/// to PlancheEtiquettesFormater.
			/// </summary>
			public override VReportFormater CreateDefaultFormater()
			{
				return new PlancheEtiquettesFormater();
			}

			protected override DataSet OnBuild(ContexteMetier ctx, CultureInfo RenderCulture)
			{
				PlancheEtiquettesDataSet ds = new PlancheEtiquettesDataSet(ctx, this, _Etiquette, RenderCulture);
				ds.PageBreakOn = "";
				// The mapping is built after PageBreakOn is set and before any AddData.
				ds.ConstructMappage();
				foreach (string[] a in _Articles)
					ds.AddData(a[0], Convert.ToDecimal(a[2]), a[1], a[0]);
				return ds;
			}
		}

		[Fact]
		public void A_label_sheet_prints_each_article_as_many_times_as_asked_with_its_qr_code()
		{
			PlancheArticles planche = new PlancheArticles(_Ctx, new[] { "3760123456789", "Pull marin", "3" }, new[] { "3760123456796", "Bonnet rayé", "2" });
			PlancheEtiquettesFormater formater = (PlancheEtiquettesFormater)planche.Build(_Ctx, LoadResources.LoadPack.CurrentCulture);
			string pdf = Path.Combine(Path.GetTempPath(), "planche-" + _No + ".pdf");
			new Renderer.PDF(formater).Render(_Ctx.UserParams, pdf, "Étiquettes");

			int pages;
			string texte = Texte(pdf, out pages);
			Assert.Equal(1, pages);
			// Quantities of 3 and 2 give five labels, so "marin" appears three times and "rayé"
			// twice.
			Assert.Equal(3, texte.Split(' ').Count(m => m == "marin"));
			Assert.Equal(2, texte.Split(' ').Count(m => m == "rayé"));
			using (PdfDocument doc = PdfDocument.Open(pdf))
				Assert.Equal(5, doc.GetPage(1).GetImages().Count());
		}

		/// <summary>
		/// Imprimée sur l'imprimante par défaut (l'imprimante PDF de la machine) comme 002 imprime ses
		/// planches : une planche de deux pages en donne deux (blanches : le dessin Windows de PDFsharp
		/// n'y a qu'un remplaçant).
		/// </summary>
		[Fact]
		public void A_printed_label_sheet_of_two_pages_reaches_the_printer_as_two_pages()
		{
			// With a quantity of 40, the sheet runs to two pages.
			PlancheArticles planche = new PlancheArticles(_Ctx, new[] { "3760123456789", "Pull marin", "40" });
			// Imprime runs the print and returns the path of the PDF that the machine's PDF
			// printer wrote.
			string pdf = Port.Tests.ImprimantePdf.Imprime(() => LienSGBDM.Impressions.VReporter.BuildAndPrint(new ProgressTraitment(), planche));
			int pages;
			Texte(pdf, out pages);
			File.Delete(pdf);
			Assert.Equal(2, pages);
		}

		/// <summary>
		/// Un texte mesuré avec retour à la ligne dans une largeur où aucun de ses caractères ne tient :
		/// la mesure finit.
		/// </summary>
		[Fact]
		public void A_text_measured_narrower_than_one_of_its_characters_gives_a_size()
		{
			XGraphics gfx = XGraphics.FromPdfPage(new PdfSharp.Pdf.PdfDocument().AddPage());
			XFont police = new XFont("Arial", 10);
			// The width of 1 is narrower than any character. The measure runs on its own task so
			// that a measure that never ends fails the test after 20 seconds instead of blocking
			// the run.
			Task<XSize> mesure = Task.Run(() => AdvancedGfxDrawString.MeasureText(gfx, "Veste", police, 1, null, DrawTextOptions.AutoReturn));
			Assert.True(mesure.Wait(TimeSpan.FromSeconds(20)), "la mesure ne finit pas");
		}
	}
}

using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CustomReports.Description;
using DalvaFen;
using LienSGBDM;
using LienSGBDM.Impressions;
using LoadResources;
using ManagedReports.Elements;
using MReportDesigner.CustomReportEditor;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using ObnoTor;
using PlugIns;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateRecord.Tests;
using UglyToad.PdfPig;
using VReport.Constantes;
using Xunit;

namespace MReportDesigner.Tests
{
	/// <summary>
	/// Le concepteur de rapports sur la base de test (PGTEST_URL, sql/ chargé), derrière la licence :
	/// le lien du programme est posé par le test (ServiceTest), l'entrée de menu lancée comme le fait le menu.
	/// </summary>
	public class DesignerTests : IDisposable
	{
		static readonly string Url = Environment.GetEnvironmentVariable("PGTEST_URL");
		readonly string _Table = "mrd_" + Guid.NewGuid().ToString("N").Substring(0, 10);
		readonly string _Dossier = Path.Combine(Path.GetTempPath(), "mrd-" + Guid.NewGuid().ToString("N"));
		readonly SqlConnectionsPool _Pool = SGBDM.ListeConnexions;
		readonly ServiceTest _Service;
		readonly Form _Principale = new Form();

		public DesignerTests()
		{
			if (string.IsNullOrEmpty(Url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			Directory.CreateDirectory(_Dossier);
			SGBDM.ListeConnexions = new SqlConnectionsPool { DbURL = VNWURL.FromString(Url) };
			_Service = new ServiceTest(Url);
			// L'utilisateur connecté : les réglages que déclarent les plug-ins, à leur valeur par défaut
			ParamsSet set = new ParamsSet();
			new norroZo.PluginParametrage().SetParamsList(set);
			new ManagedReports.PluginInfos().SetParamsList(set);
			new ralrifen_GestionStock.PluginParametres().SetParamsList(set);
			// Aucun plug-in du premier commit ne déclare le nombre de décimales que lisent les analyses : déclaré ici comme le fait un plug-in
			set.AddParam(new Param("OptionsListes", "ParamTailleDecimal", "Nombre de décimales", ParamType.INTEGER, 2, ParamLocation.USER, ""));
			Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", "1");
			Parametre.CurrentUser.ConfortParams = new UtilisateurParam("mrd-test-" + Guid.NewGuid().ToString("N"), false);
			_Principale.Show();
			WindowsManager.Manager.SetMainWindow(_Principale);
			Sql($"CREATE TABLE {_Table} (no_{_Table} bigint PRIMARY KEY, lot integer, article varchar(32), montant numeric(10,2))");
			Sql($"INSERT INTO {_Table} VALUES (1, 7, 'Pull marin', 45.50), (2, 7, 'Bonnet', 12), (3, 8, 'Autre lot', 99)");
		}

		public void Dispose()
		{
			foreach (Form f in WindowsManager.Manager.Search(typeof(CREditor)))
				f.Close();
			Sql($"DROP TABLE {_Table}");
			Sql($"DELETE FROM definitions WHERE def LIKE '%{_Table}%'");
			_Principale.Close();
			SGBDM.ListeConnexions.CloseConnections(new ProgressTraitment());
			SGBDM.ListeConnexions = _Pool;
			_Service.Dispose();
			Parametre.CurrentUser.ConfortParams = null;
			Parametre.CurrentUser.Params = null;
			Directory.Delete(_Dossier, true);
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

		static void Attendre(Func<bool> Condition, string Quoi)
		{
			DateTime fin = DateTime.Now.AddSeconds(30);
			while (!Condition())
			{
				Assert.True(DateTime.Now < fin, "Délai dépassé : " + Quoi);
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		static T Controle<T>(Control Parent, string Nom) where T : Control
		{
			return (T)Parent.Controls.Find(Nom, true).Single();
		}

		/// <summary>
		/// Une brique livrée avec le programme (protégée) dans la bibliothèque des éléments d'édition.
		/// </summary>
		string Brique(string Colonne, ElementFieldType Type)
		{
			EMSQLElement e = new EMSQLElement { SQLField = new EMSQLField(_Table + "." + Colonne), Type = Type, Name = new LocalizableString(Colonne) };
			Sql("INSERT INTO definitions (no_definitions, category, def, protected, uid) VALUES (@p0, 16, @p1, true, @p2)", DateTime.Now.Ticks, e.ExportToXml(), e.UID);
			return e.UID;
		}

		static CRItem Item(string Gauche, string Largeur, string Texte, string Brique = null)
		{
			return new CRItem { Left = Gauche + "%", Width = Largeur + "%", Top = "0", Height = "100%", Text = new LocalizableString(Texte), Fields = Brique == null ? null : new[] { new CustomReportField(Brique) } };
		}

		/// <summary>
		/// Le rapport conçu : les articles d'un lot de la table et leur total.
		/// </summary>
		CustomReportDesc Maquette()
		{
			string article = Brique("article", ElementFieldType.Texte), montant = Brique("montant", ElementFieldType.Money);
			CustomReportLevelableGroupDesc groupe = new CustomReportLevelableGroupDesc(
				query: new CustomReportQuery(_Table + ".no_" + _Table, _Table, _Table + ".lot = {{selector}}") { Primary = true },
				head: new CustomReportBlock(8) { Objects = new CRElement[] { Item("0", "60", "Article"), Item("60", "40", "Montant") } },
				foot: new CustomReportBlock(8) { Objects = new CRElement[] { Item("0", "60", "Total du lot"), Item("60", "40", "", montant) } });
			groupe.AddLevel(new CustomReportLevelDesc(_Table + ".no_" + _Table,
				new CustomReportBlock(8) { Objects = new CRElement[] { Item("0", "60", "", article), Item("60", "40", "", montant) } }));
			return new CustomReportDesc
			{
				Title = new LocalizableString("Articles du lot"),
				Entity = _Table + ".lot",
				ExampleSet = "7",
				GeneralHeaders = new CustomReportGeneralHeaderGroupDesc { Head = new CustomReportBlock(12) { Objects = new CRElement[] { Item("0", "100", "Articles du lot") } } },
				Groups = new[] { groupe }
			};
		}

		/// <summary>
		/// Répond au dialogue de fichier que l'action ouvre : le nom du fichier, puis son bouton d'acceptation.
		/// </summary>
		static void DialogueFichier(string Fichier, Action Ouvrir)
		{
			Timer t = new Timer { Interval = 100 };
			t.Tick += (s, e) =>
			{
				Form dialogue = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.AcceptButton != null && f.GetType().FullName.Contains("Dialog"));
				if (dialogue == null)
					return;
				t.Stop();
				dialogue.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = Fichier;
				((Button)dialogue.AcceptButton).PerformClick();
			};
			t.Start();
			Ouvrir();
			t.Dispose();
		}

		[Fact]
		public void L_editeur_ouvert_par_son_menu_concoit_enregistre_et_imprime_en_pdf_un_rapport()
		{
			// Les briques de la table, déjà dans la bibliothèque des éléments d'édition
			CustomReportDesc maquette = Maquette();
			PluginManager m = new PluginManager();
			m.LoadPlugins(typeof(MReportDesigner.PluginInfos).Assembly, true);
			m.InitPlugins();
			// L'entrée du menu (que la licence réserve ; le test est derrière elle)
			string nom = LoadPack.Translate("&Outils Vega") + "|" + LoadPack.Translate("Editeurs") + "|" + LoadPack.Translate("&Editeur de rapports personnalisés");
			m.GetAllEntries().Single(e => e.Name == nom).Launch();
			Application.DoEvents();
			CREditor editeur = (CREditor)WindowsManager.Manager.Search(typeof(CREditor)).Single();

			VPreviewControl apercu = Controle<VPreviewControl>(editeur, "vPreviewControl1");
			Attendre(() => apercu.Formater != null && editeur.Enabled, "aperçu d'un rapport vide");

			// Conçu : la maquette sur la table, prévisualisée sur le lot 7
			object vide = apercu.Formater;
			editeur.ChangeReportDesc(maquette);
			Attendre(() => apercu.Formater != vide && editeur.Enabled, "aperçu du rapport");
			// À l'écran, l'aperçu met ses pages au format de l'imprimante par défaut (stubs/cups-pdf.sh) et
			// les compte (blanches : le dessin Windows de PDFsharp n'y a qu'un remplaçant)
			Assert.Equal("PolarisPDF", apercu.Document.PrinterSettings.PrinterName);
			Attendre(() => apercu.LengthPage > 0, "pages de l'aperçu");

			// Enregistré : le bouton Exporter écrit la maquette dans le fichier choisi
			string xml = Path.Combine(_Dossier, "articles.xml");
			DialogueFichier(xml, () => Controle<Button>(editeur, "vButton2").PerformClick());
			Assert.Equal("Articles du lot", CustomReportDesc.LoadFromXmlFileWithError(xml).Title.ToString());

			// Imprimé en PDF : le rendu PDF du programme sur le document de l'aperçu
			string pdf = Path.Combine(_Dossier, "articles.pdf");
			new VReport.Renderer.PDF(apercu.Formater).Render(Parametre.CurrentUser.Params, pdf, "Articles du lot");
			using (PdfDocument doc = PdfDocument.Open(pdf))
			{
				string texte = string.Join(" ", doc.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text));
				Assert.Contains("pull marin", texte.ToLower());
				Assert.Contains("Total du lot " + 57.5m.ToString("N2"), texte);
				Assert.DoesNotContain("autre lot", texte.ToLower());
			}
		}

		/// <summary>
		/// Les identifiants du magasin de rapports en ligne, que l'éditeur demande avant d'y exporter : validé sans
		/// mot de passe, le dialogue reste ouvert ; complété, il se ferme sur OK.
		/// </summary>
		[Fact]
		public void Les_identifiants_du_magasin_valides_sans_mot_de_passe_laissent_le_dialogue_ouvert()
		{
			CredentialsDialog dialogue = new CredentialsDialog();
			bool resteOuvert = false;
			int etape = 0;
			Timer t = new Timer { Interval = 100 };
			t.Tick += (s, e) =>
			{
				if (!dialogue.Visible)
					return;
				if (etape++ == 0)
				{
					Controle<Control>(dialogue, "vTextBoxUser").Text = "dupont";
					Controle<Button>(dialogue, "vButtonTemplateOk").PerformClick();
					return;
				}
				t.Stop();
				resteOuvert = true;
				Controle<Control>(dialogue, "vTextBoxPass").Text = "motdepasse";
				Controle<Button>(dialogue, "vButtonTemplateOk").PerformClick();
			};
			t.Start();
			DialogResult r = dialogue.ShowDialog();
			t.Dispose();
			Assert.True(resteOuvert);
			Assert.Equal(DialogResult.OK, r);
			Assert.Equal("motdepasse", dialogue.Password);
		}

		/// <summary>
		/// L'export des éléments, lancé par son menu : la fenêtre prend ses valeurs de conception de ses ressources,
		/// puis l'éditeur proposé est le nom de la licence du client, qu'un test ne peut avoir : elle s'arrête là.
		/// </summary>
		[Fact]
		public void L_export_des_elements_lance_par_son_menu_lit_la_licence_du_client_et_s_arrete_sans_elle()
		{
			PluginManager m = new PluginManager();
			m.LoadPlugins(typeof(MReportDesigner.PluginInfos).Assembly, true);
			m.InitPlugins();
			string nom = LoadPack.Translate("&Base de travail") + "|" + LoadPack.Translate("&Configuration des analyses") + "|" + LoadPack.Translate("&Exporter des éléments");
			Exception e = Record.Exception(() => m.GetAllEntries().Single(x => x.Name == nom).Launch());
			while (e?.InnerException != null)
				e = e.InnerException;
			Assert.IsType<NullReferenceException>(e);
			Assert.Contains("ElementExportForm..ctor", e.StackTrace);
		}

		/// <summary>
		/// Les options d'un rapport dont la seule est un filtre : l'éditeur du filtre remplit la place au-dessus du
		/// bouton OK, qui reste dégagé en bas.
		/// </summary>
		[Fact]
		public void La_seule_option_filtre_laisse_son_bouton_ok_sous_l_editeur_du_filtre()
		{
			CROptionsControl options = new CROptionsControl { Size = new System.Drawing.Size(400, 300) };
			CROptionFilterDescription lot = new CROptionFilterDescription { OptionId = "lot", Title = new LocalizableString("Lot"), Query = $"SELECT {_Table}.lot FROM {_Table}" };
			options.InitFor(new CROptionDescription[] { lot }, new CustomReports.CustomReportOptions());

			Control panneau = options.Controls[0];
			Control editeur = panneau.Controls.OfType<ExtractionWindow.FiltersControl>().Single();
			Control ok = panneau.Controls.OfType<VegaControl.Templates.VButtonTemplate>().Single();
			Assert.Equal(panneau.ClientSize.Height, ok.Bottom);
			Assert.True(editeur.Bottom <= ok.Top, $"l'éditeur ({editeur.Bounds}) recouvre le bouton OK ({ok.Bounds})");
		}
	}
}

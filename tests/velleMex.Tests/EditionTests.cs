using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalvaFen;
using LienSGBDM;
using norroZo.Parametre;
using ObnoTor;
using PlugIns;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateRecord.Tests;
using NetworkLayer.Utilitaires;
using UglyToad.PdfPig;
using VReport.Constantes;
using Xunit;

namespace velleMex.Tests
{
	/// <summary>
	/// 005's top-sales photo report window, opened from its plug-in's menu entry as the menu does,
	/// behind the licence: the link to the service (ServiceTest) and the user's settings are set by
	/// the test, on the test base (PGTEST_URL).
	/// </summary>
	[Collection("velleMex")]
	public class EditionTests : IDisposable
	{
		readonly SqlConnectionsPool _Pool = SGBDM.ListeConnexions;
		readonly ServiceTest _Service;
		readonly Form _Principale = new Form();
		readonly DbConnection _Cnx;
		readonly List<string> _Nettoyage = new List<string>();
		static readonly Random _Hasard = new Random();

		static EditionTests()
		{
			foreach (Type t in new[] { typeof(norroZo.PluginParametrage), typeof(ralrifen_GestionStock.PluginParametres), typeof(Jaldadex.PluginParametrage), typeof(VReport.ParametresPlugin), typeof(ManagedReports.PluginInfosElement) })
				PluginManager.DefaultManager.LoadPlugins(t.Assembly, true);
			PluginManager.DefaultManager.InitPlugins();
		}

		public EditionTests()
		{
			string url = Environment.GetEnvironmentVariable("PGTEST_URL");
			Parametre.Params.DesignMode = false;
			SGBDM.ListeConnexions = new SqlConnectionsPool { DbURL = VNWURL.FromString(url) };
			_Service = new ServiceTest(url);
			_Service.WebApi();
			_Cnx = StringSQL.CreateConnection(VNWURL.FromString(url));
			_Cnx.Open();
			ParamsSet set = new ParamsSet();
			PluginManager.DefaultManager.SetParamsList(set);
			Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", "1");
			Parametre.CurrentUser.ConfortParams = new UtilisateurParam("jaldadex-test-" + Guid.NewGuid().ToString("N"), false);
			_Principale.Show();
			WindowsManager.Manager.SetMainWindow(_Principale);
		}

		public void Dispose()
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != _Principale).ToArray())
				f.Close();
			_Principale.Close();
			SGBDM.ListeConnexions.CloseConnections(new ProgressTraitment());
			SGBDM.ListeConnexions = _Pool;
			_Service.Dispose();
			_Nettoyage.Reverse();
			foreach (string sql in _Nettoyage)
				Sql(sql);
			_Cnx.Dispose();
			Parametre.CurrentUser.ConfortParams = null;
			Parametre.CurrentUser.Params = null;
		}

		object Sql(string Requete, params object[] Args)
		{
			using (DbCommand cmd = _Cnx.CreateCommand())
			{
				cmd.CommandText = Requete;
				for (int i = 0; i < Args.Length; i++)
				{
					DbParameter p = cmd.CreateParameter();
					p.ParameterName = "p" + i;
					p.Value = Args[i];
					cmd.Parameters.Add(p);
				}
				return cmd.ExecuteScalar();
			}
		}

		/// <summary>Une ligne de Table (ses colonnes et valeurs, le numéro en premier), effacée à la fin.</summary>
		long Ligne(string Table, string Colonnes, params object[] Valeurs)
		{
			long no;
			lock (_Hasard)
				no = ((long)_Hasard.Next(1, int.MaxValue) << 14) | 1;
			object[] args = new object[] { no }.Concat(Valeurs).ToArray();
			Sql(string.Format("INSERT INTO {0} (no_{0}, {1}) VALUES ({2})", Table, Colonnes, string.Join(", ", args.Select((v, i) => "@p" + i))), args);
			_Nettoyage.Add(string.Format("DELETE FROM {0} WHERE no_{0} = {1}", Table, no));
			return no;
		}

		/// <summary>
		/// Two top-selling models of a family of the shoes department in the Paris Opéra zone; the
		/// first has a photo (its sequence's, in the photo table).
		/// </summary>
		void Ventes()
		{
			long rayon = Ligne("rayon", "code_rayon, libelle", "CHA", "Chaussures");
			long famille = Ligne("famille", "code_famille, libelle, no_rayon", "ESC", "Escarpins", rayon);
			long sousFamille = Ligne("sous_famille", "code_rfs, libelle, no_famille", "ESC1", "Escarpins cuir", famille);
			long sequence = Ligne("sequencephoto", "nom", "Escarpin rouge");
			using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(600, 400))
			using (MemoryStream png = new MemoryStream())
			{
				image.Save(png, System.Drawing.Imaging.ImageFormat.Png);
				Ligne("listesequencephoto", "no_sequencephoto, no_photo", sequence, Ligne("photo", "data", Convert.ToBase64String(png.ToArray())));
			}
			foreach (var (code, position, pva) in new[] { ("ESC-ROUGE", 1, 90m), ("ESC-NOIR", 2, 80m) })
			{
				long modele = Ligne("modele", "code_modele, libelle, no_sous_famille", code, "Escarpin", sousFamille);
				long critmod = Ligne("critmod", "no_modele, libelle, no_sequencephoto", modele, "Cuir", position == 1 ? sequence : 0L);
				Ligne("article", "no_critmod, pva", critmod, pva);
				Ligne("topvente", "description, info1, info2, position", code, "Top", "Paris Opéra", position);
			}
		}

		/// <summary>
		/// The entry's window, its level chosen (Niveau: the radio button), edited: the previewed
		/// report rendered to PDF, as text.
		/// </summary>
		string Apercu(string Niveau)
		{
			PluginManager.DefaultManager.GetAllEntries().Single(e => e.Name == "A&nalyses|&Top photos").Launch();
			Application.DoEvents();
			Form fenetre = WindowsManager.Manager.Search(typeof(Jaldadex.PluginParametrage).Assembly.GetType("Jaldadex.EditionsPhotoTop")).Single();
			Assert.True(((RadioButton)fenetre.Controls.Find("vFamille", true).Single()).Checked);
			((RadioButton)fenetre.Controls.Find(Niveau, true).Single()).Checked = true;

			// A box (a failed build) is noted and closed, so the test never waits on it
			string boite = null;
			using (Timer t = new Timer { Interval = 200 })
			{
				t.Tick += (o, e) =>
				{
					foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
					{
						boite = f.Text;
						f.Close();
					}
				};
				t.Start();
				((Button)fenetre.Controls.Find("vButtonTemplateEdit", true).Single()).PerformClick();
				for (DateTime fin = DateTime.Now.AddSeconds(30); boite == null && !Application.OpenForms.OfType<LienSGBDM.Impressions.VPreviewWindow>().Any() && DateTime.Now < fin; System.Threading.Thread.Sleep(20))
					Application.DoEvents();
			}
			Assert.Null(boite);
			LienSGBDM.Impressions.VPreviewWindow apercu = Application.OpenForms.OfType<LienSGBDM.Impressions.VPreviewWindow>().Single();
			Assert.Equal("Top des ventes Jaldadex", apercu.Text);

			// The previewed report, rendered to PDF through VReport (its preview's pages are blank here)
			string pdf = Path.Combine(Path.GetTempPath(), "phototop-" + Guid.NewGuid().ToString("N") + ".pdf");
			new VReport.Renderer.PDF(((LienSGBDM.Impressions.VPreviewControl)apercu.Controls.Find("vPreviewControl1", true).Single()).Formater).Render(Parametre.CurrentUser.Params, pdf, "phototop");
			string page;
			using (PdfDocument doc = PdfDocument.Open(pdf))
				page = string.Join(" ", doc.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
			File.Delete(pdf);
			apercu.Close();
			fenetre.Close();
			return page;
		}

		/// <summary>
		/// The edit builds 009's PhotoTop on the analysis elements that the base ships (family,
		/// photo, price) and on the top sales; the previewed report holds a box per model under its
		/// zone and family, with the model's photo read from the service's web API.
		/// </summary>
		[Fact]
		public void The_top_photos_entry_opens_the_report_window_whose_edit_previews_the_top_sales_by_zone_and_family()
		{
			Ventes();
			// The zone and the family over the count, then a box per model: position, code, photo, price (the
			// first's photo, taller than the second's "no photo", puts its price lower)
			Assert.Contains("PARIS OPÉRA ESCARPINS Nombre de modèles : 2.00 1.00 ESC-ROUGE 2.00 ESC-NOIR (Pas de photo.) ¤80.00 ¤90.00", Apercu("vFamille"));
		}

		[Fact]
		public void By_department_the_top_sales_are_grouped_under_the_department_of_their_family()
		{
			Ventes();
			Assert.Contains("PARIS OPÉRA CHAUSSURES Nombre de modèles : 2.00 1.00 ESC-ROUGE 2.00 ESC-NOIR", Apercu("vRayon"));
		}
	}
}

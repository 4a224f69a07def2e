using System;
using System.Linq;
using System.Windows.Forms;
using LienSGBDM;
using norroZo.Parametre;
using ObnoTor;
using PlugIns;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateRecord.Tests;
using NetworkLayer.Utilitaires;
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

		static EditionTests()
		{
			foreach (Type t in new[] { typeof(norroZo.PluginParametrage), typeof(ralrifen_GestionStock.PluginParametres), typeof(Jaldadex.PluginParametrage) })
				PluginManager.DefaultManager.LoadPlugins(t.Assembly, true);
			PluginManager.DefaultManager.InitPlugins();
		}

		public EditionTests()
		{
			string url = Environment.GetEnvironmentVariable("PGTEST_URL");
			Parametre.Params.DesignMode = false;
			SGBDM.ListeConnexions = new SqlConnectionsPool { DbURL = VNWURL.FromString(url) };
			_Service = new ServiceTest(url);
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
			Parametre.CurrentUser.ConfortParams = null;
			Parametre.CurrentUser.Params = null;
		}

		/// <summary>
		/// The edit builds 009's PhotoTop, whose columns are elements of the analyses read from the
		/// base (EMElementLibrary.CreateFromBdd); the test base holds none, so the report stops at the
		/// family level's element and says so in a box, closed by the test.
		/// </summary>
		[Fact]
		public void The_top_photos_entry_opens_the_report_window_whose_edit_builds_the_top_sales_report_on_the_bases_elements()
		{
			PluginManager.DefaultManager.GetAllEntries().Single(e => e.Name == "A&nalyses|&Top photos").Launch();
			Application.DoEvents();
			Form fenetre = WindowsManager.Manager.Search(typeof(Jaldadex.PluginParametrage).Assembly.GetType("Jaldadex.EditionsPhotoTop")).Single();
			Assert.True(((RadioButton)fenetre.Controls.Find("vFamille", true).Single()).Checked);

			string boite = null;
			using (Timer t = new Timer { Interval = 200 })
			{
				t.Tick += (o, e) =>
				{
					foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
					{
						boite = f.Text + " : " + f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(f);
						f.Close();
					}
				};
				t.Start();
				((Button)fenetre.Controls.Find("vButtonTemplateEdit", true).Single()).PerformClick();
				for (DateTime fin = DateTime.Now.AddSeconds(30); boite == null && DateTime.Now < fin; System.Threading.Thread.Sleep(20))
					Application.DoEvents();
			}
			Assert.Equal("Top des ventes Jaldadex : Impossible de trouver l'élément «{204db0d9-616e-4f13-88ef-bad35e74c5d1}» !", boite);
			Assert.Empty(Application.OpenForms.OfType<LienSGBDM.Impressions.VPreviewWindow>());
			fenetre.Close();
		}
	}
}

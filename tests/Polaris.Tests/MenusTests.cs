using System;
using System.Linq;
using System.Windows.Forms;
using LienSGBDM;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Polaris.Tests
{
	/// <summary>
	/// Derrière la licence, chaque entrée de menu des plug-ins du programme (MasterPlugin,
	/// UtilsPlugin, AidePlugin) lancée comme le fait le menu ouvre sa fenêtre.
	/// </summary>
	public class MenusTests : IClassFixture<Session>, IDisposable
	{
		readonly Session _S;
		public MenusTests(Session s) { _S = s; }

		public void Dispose()
		{
			// Les lectures que les fenêtres ont lancées finissent avant qu'elles ne se ferment.
			for (int i = 0; i < 25; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != _S.Principale).ToArray())
				f.Close();
			Application.DoEvents();
		}

		[Theory]
		[InlineData("S&ystème|&Ma messagerie", "MsgReceiptBox")]
		[InlineData("S&ystème|Mes tâches &automatisées...", "UserCronTab")]
		[InlineData("S&ystème|&Changer mon mot de passe", "ChangePassword")]
		[InlineData("S&ystème|&Paramétrages", "WinParams")]
		[InlineData("S&ystème|&Schéma de la réplication", "VisualRepConf")]
		[InlineData("S&ystème|&Gestion des appareils", "AppManager")]
		[InlineData("S&ystème|Gestion des &groupes d'utilisateurs", "ParamGroupeProfils")]
		[InlineData("S&ystème|Gestion des &utilisateurs", "ParamProfils")]
		[InlineData("S&ystème|Gestion des &tâches automatisées...", "GeneralCronTab")]
		[InlineData("S&ystème|Gestion des listes système", "ParamGroupeProfilsSystem")]
		[InlineData("S&ystème|J&ournaux du système", "WebViewer")]
		[InlineData("S&ystème|&Insertion dans la piste JET", "AuditNF525")]
		[InlineData("S&ystème|Se &connecter...", "ConnectionUtilisateur")]
		[InlineData("&Stock|Inventaire par codes barres (Web-App)", "WebAppInvBar")]
		[InlineData("&Stock|Sortie de stock (Web-App)", "WebAppSortieBar")]
		[InlineData("&Stock|Entrée de stock (Web-App)", "WebAppEntreeBar")]
		[InlineData("&Stock|Rayonnage (Web-App)", "WebAppRayonnage")]
		[InlineData("&Stock|Compagnon (Web-App)", "WebAppCompagnon")]
		[InlineData("&Utilitaires|&Infos service", "WebViewer")]
		[InlineData("&Utilitaires|&Base de données|&Sauvegarde de la base", "SaveBDD")]
		[InlineData("&Utilitaires|&Base de données|&Mode test/isolation", "GestionIsolation")]
		[InlineData("&Utilitaires|&Base de données|&Mode école caisse", "EcoleMode")]
		[InlineData("&Utilitaires|&Base de données|&Schéma de la base", "FormBaseInfo")]
		[InlineData("&Utilitaires|Exporter mon &thème graphique...", "ExportTheme")]
		[InlineData("&Utilitaires|Importer un &thème graphique...", "ImportTheme")]
		[InlineData("&Utilitaires|&Diffuser un message instantané", "SendLiveMsg")]
		[InlineData("&Utilitaires|&Annuaire", "Annuaire")]
		[InlineData("&Utilitaires|Mini &Photos", "MiniPhoto")]
		[InlineData("&Utilitaires|&Préparations d'impression", "PrepasImpression")]
		[InlineData("&?|&A propos...", "AboutWindow")]
		[InlineData("&?|&Informations sur la licence...", "LicenceOptions")]
		public void Une_entree_ouvre_sa_fenetre(string Entree, string Fenetre)
		{
			Form f = Session.Menu(Entree, Fenetre);
			Assert.True(f.Visible);
		}

		/// <summary>
		/// L'article de menu « Fenêtres actives », tel que le menu le crée, liste à son ouverture la
		/// fenêtre principale et les fenêtres ouvertes ; en choisir une la rend à l'écran.
		/// </summary>
		[Fact]
		public void Les_fenetres_actives_se_listent_sous_leur_entree_et_s_activent()
		{
			Form ouverte = Session.Menu("&Utilitaires|&Base de données|&Schéma de la base", "FormBaseInfo");
			ouverte.WindowState = FormWindowState.Minimized;
			ObnoTor.PluginMenuEntry entree = (ObnoTor.PluginMenuEntry)Session.Plugins.GetAllEntries().First(e => e.Name == "S&ystème|&Fenêtres actives");
			VegaControl.VMMenuItem article = entree.CreateMenuItem();
			typeof(MenuItem).GetMethod("OnPopup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(article, new object[] { EventArgs.Empty });
			Assert.Same(_S.Principale, article.MenuItems[0].Tag);
			MenuItem ligne = article.MenuItems.Cast<MenuItem>().Single(m => m.Tag == ouverte);
			Assert.Equal(ouverte.Text, ligne.Text);
			ligne.PerformClick();
			Assert.Equal(FormWindowState.Normal, ouverte.WindowState);
		}

		/// <summary>
		/// Le banc d'essai de la base dimensionne sa charge sur la licence du poste avant tout : sans
		/// licence (aucune ne peut être faite) il ne s'ouvre pas.
		/// </summary>
		[Fact]
		public void Le_banc_d_essai_de_la_base_lit_la_licence_avant_de_s_ouvrir()
		{
			Assert.Null(SGBDM.Replicateur.CurrentLicence);
			Assert.ThrowsAny<Exception>(() => Session.Plugins.GetAllEntries().First(e => e.Name == "&Utilitaires|&Base de données|&Benchmark SGBDM").Launch());
			Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.GetType().Name == "SGBDMBenchMark");
		}

		/// <summary>L'assistance à distance n'est offerte que là où msra.exe (Windows) existe.</summary>
		[Fact]
		public void L_assistance_a_distance_n_est_offerte_qu_avec_msra()
		{
			Assert.DoesNotContain(Session.Plugins.GetAllEntries(), e => e.Name == "&?|&Assistance à distance...");
		}
	}
}

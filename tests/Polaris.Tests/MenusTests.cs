using System;
using System.Linq;
using System.Windows.Forms;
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
	}
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IOLicence;
using LienSGBDM;
using Parametre;
using Polaris;
using RepDaemon;
using VegaControl;
using Xunit;

namespace PolarisDemarrage.Tests
{
	/// <summary>
	/// Le démarrage du programme comme le fait Main, face au remplaçant du service (sans licence)
	/// lancé dans le processus sur 127.0.0.1.
	/// </summary>
	public class DemarrageTests
	{
		static DemarrageTests()
		{
			Registre.Preparer();
		}

		static T Champ<T>(object Objet, string Nom)
		{
			for (Type t = Objet.GetType(); ; t = t.BaseType)
				if (t.GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance) is FieldInfo c)
					return (T)c.GetValue(Objet);
		}

		[Fact]
		public void La_fenetre_principale_porte_les_menus_des_plugins_et_la_connexion_finit_sur_la_boite_de_licence()
		{
			// Le dossier de travail du programme : ses dossiers Cache, Local et update-tmp, que Mono
			// ne sait pas créer avec leurs droits Windows, comme le fait start.sh.
			string dossier = Path.Combine(Path.GetTempPath(), "polaris-" + Guid.NewGuid().ToString("N"));
			foreach (string d in new[] { "Cache", "Local", "update-tmp" })
				Directory.CreateDirectory(Path.Combine(dossier, d));
			string courant = Environment.CurrentDirectory;
			Environment.CurrentDirectory = dossier;
			// Le programme lit le port du service sur 16 bits signés : un port libre sous 32768.
			int port = 20000 + new Random().Next(10000);
			RepDaemonServer service = new RepDaemonServer(new RepDaemonSettings { Listen = "127.0.0.1", Port = port, BaseURL = "postgresql://postgres:@127.0.0.1:1/aucune", LicenceFile = Path.Combine(dossier, "licence.xml"), NUR = 7 });
			service.Start();
			formPolaris principale = null;
			try
			{
				principale = new formPolaris();
				Assert.True(principale.Started);
				VMainMenu menu = (VMainMenu)typeof(formPolaris).GetField("mainPolaris", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(principale);
				string[] menus = menu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray();
				Assert.Contains("S&ystème", menus);
				Assert.Contains("&Utilitaires", menus);
				Assert.Contains("&?", menus);
				// Les entrées de la vente (031, avec les fenêtres de 015 qu'elle ouvre), cachées sans droits.
				Assert.Equal(new[] { "&Vendre", "&Liste des ventes", "&Analyse du C.A.", "&Grands totaux", "&QR-Code de téléchargement de ticket", "&Tâches à réaliser (WebApp)",
					"&Carte des ventes", "Création des &villes de la carte", "&Contrôles fiscaux" },
					menu.MenuItems.Cast<MenuItem>().First(m => m.Text == "&Ventes").MenuItems.Cast<MenuItem>().Select(m => m.Text).Where(t => t != "-").ToArray());
				// Sans licence ni droits, seules restent les entrées des plug-ins du programme qui n'en demandent pas.
				string[] visibles = menu.MenuItems.Cast<MenuItem>().Where(m => new[] { "S&ystème", "&Stock", "&Utilitaires", "&?" }.Contains(m.Text))
					.SelectMany(m => m.MenuItems.Cast<MenuItem>()).Where(m => m.Visible && m.Text != "-").Select(m => m.Text).ToArray();
				Assert.Equal(new[] { "&Fenêtres actives", "Se &connecter...", "&Quitter", "&Impression écran", "&Support technique", "&A propos..." }, visibles);

				// Le service usuel des réglages : celui-ci.
				CurrentUser.Params.SetValue("ParamsRepLinkHost", "127.0.0.1");
				CurrentUser.Params.SetValue("ParamsRepLinkPort", service.LocalEndPoint.Port.ToString());
				principale.Show();
				Form boite = null;
				DateTime fin = DateTime.Now.AddSeconds(60);
				while (boite == null && DateTime.Now < fin)
				{
					Application.DoEvents();
					Thread.Sleep(20);
					boite = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "LicenceBox");
				}
				Assert.NotNull(boite);
				Assert.NotNull(Application.OpenForms.OfType<ConnectionUtilisateur>().FirstOrDefault());
				// La boîte montre l'empreinte du poste du service (le code de déblocage) et son NUR.
				Assert.Equal(new IOLicenceKeeper().GetMagicNumber(), Champ<Control>(boite, "vLabelCDeblock").Text);
				Assert.Equal("PNUR : 7", Champ<Control>(boite, "vLabelNUR").Text);
				Assert.Null(SGBDM.Replicateur.CurrentUser);

				// Un fichier licence qui ne peut être vérifié y est refusé : la boîte reste sans licence
				// et ne se valide pas, clé saisie. Le choix du fichier est répondu comme l'utilisateur le ferait.
				string fichier = Path.Combine(dossier, "licence-client.xml");
				File.WriteAllText(fichier, "<licence hash=\"AAAA\"><options><Serial>L-01-02</Serial><Name>Test</Name></options></licence>");
				using (System.Windows.Forms.Timer choix = new System.Windows.Forms.Timer { Interval = 200 })
				{
					choix.Tick += (o, e) =>
					{
						foreach (Form d in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm" && f.Visible).ToArray())
						{
							object dialogue = Champ<object>(d, "owner");
							Champ<ComboBox>(dialogue, "fileNameComboBox").Text = fichier;
							Champ<Button>(dialogue, "openSaveButton").PerformClick();
						}
					};
					choix.Start();
					Champ<Button>(boite, "vButtonSearchLicence").PerformClick();
				}
				Assert.Equal("(aucun)", Champ<Control>(boite, "vLicence").Text);
				foreach (string cle in new[] { "vTBKey0", "vTBKey1", "vTBKey2", "vTBKey3", "vTBKey4" })
					Champ<Control>(boite, cle).Text = "AB";
				Assert.False(Champ<Control>(boite, "vButtonOK").Enabled);

				// La console du programme (réglage « Journal d'application fenêtré ») montre les lignes du journal.
				CurrentUser.Params.SetValue("ParamsVegaLogsIntoWindows", true);
				principale.UpdateLogsLayer();
				logger.ULog.AppLog.Info("Essai de la console");
				Form console = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "LogWindow");
				Assert.NotNull(console);
				Assert.Contains(Champ<Listes.BListView>(console, "bListLog").Items.Cast<Listes.BListViewItem>(), i => i.data[4].Text.Contains("Essai de la console"));
				CurrentUser.Params.SetValue("ParamsVegaLogsIntoWindows", false);
				principale.UpdateLogsLayer();
			}
			finally
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != principale).ToArray())
					f.Close();
				if (principale != null)
				{
					principale.ForceClose = true;
					principale.Close();
					// La fenêtre fermée n'écoute plus le lien du programme (les autres tests du processus s'en servent).
					foreach (FieldInfo e in typeof(RepClient.RepStream).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(x => typeof(Delegate).IsAssignableFrom(x.FieldType)))
					{
						Delegate d = (Delegate)e.GetValue(SGBDM.Replicateur);
						foreach (Delegate h in d?.GetInvocationList() ?? new Delegate[0])
							if (h.Target == principale)
								e.SetValue(SGBDM.Replicateur, d = Delegate.Remove(d, h));
					}
				}
				service.Dispose();
				Environment.CurrentDirectory = courant;
			}
		}
	}
}

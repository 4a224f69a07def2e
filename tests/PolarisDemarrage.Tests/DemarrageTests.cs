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

		static Control Champ(object Objet, string Nom)
		{
			return (Control)Objet.GetType().GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Objet);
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
				// Sans licence ni droits, seules restent les entrées qui n'en demandent pas.
				MenuItem systeme = menu.MenuItems.Cast<MenuItem>().First(m => m.Text == "S&ystème");
				Assert.True(systeme.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Se &connecter...").Visible);
				Assert.False(systeme.MenuItems.Cast<MenuItem>().Single(m => m.Text == "&Paramétrages").Visible);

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
				Assert.Equal(new IOLicenceKeeper().GetMagicNumber(), Champ(boite, "vLabelCDeblock").Text);
				Assert.Equal("PNUR : 7", Champ(boite, "vLabelNUR").Text);
				Assert.Null(SGBDM.Replicateur.CurrentUser);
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

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BaseSetup.Profils;
using IOLicence;
using LienSGBDM;
using RepClient;
using RepDaemon;
using Xunit;

namespace Polaris.Tests
{
	/// <summary>
	/// Les fenêtres qui commandent le service (son remplaçant, posé par la session du test), lancées
	/// de leur entrée de menu : mot de passe, message instantané, modes isolé et école, sauvegarde.
	/// </summary>
	public class ServiceTests : IClassFixture<Session>, IDisposable
	{
		readonly Session _S;
		/// <summary>Les boîtes de message affichées, fermées aussitôt.</summary>
		readonly List<string> _Messages = new List<string>();
		readonly Timer _Boites = new Timer { Interval = 200 };

		public ServiceTests(Session s)
		{
			_S = s;
			_Boites.Tick += (o, e) => Session.FermerBoites(_Messages);
			_Boites.Start();
		}

		public void Dispose()
		{
			_Boites.Dispose();
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != _S.Principale).ToArray())
				f.Close();
			Application.DoEvents();
		}

		static T Champ<T>(Form Fenetre, string Nom)
		{
			return (T)Fenetre.GetType().GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Fenetre);
		}

		/// <summary>La fenêtre de l'entrée de menu, le bouton nommé cliqué ; rendue une fois fermée (commande faite).</summary>
		Form Commande(string Entree, string Fenetre, string Bouton, Action<Form> Saisie = null)
		{
			Form f = Session.Menu(Entree, Fenetre);
			Saisie?.Invoke(f);
			int messages = _Messages.Count;
			Champ<Button>(f, Bouton).PerformClick();
			Session.Attendre(() => f.IsDisposed || _Messages.Count > messages, Fenetre + " : commande faite");
			Assert.True(f.IsDisposed, string.Join("\n", _Messages));
			return f;
		}

		ChangePassword Changer(string Ancien, string Nouveau)
		{
			ChangePassword f = (ChangePassword)Session.Menu("S&ystème|&Changer mon mot de passe", "ChangePassword");
			f.vTextBoxAncien.Text = Ancien;
			f.vTextBoxNouveau.Text = f.vTextBoxConfirmation.Text = Nouveau;
			f.vButtonOK.PerformClick();
			return f;
		}

		[Fact]
		public void Le_mot_de_passe_change_est_garde_par_le_service_qui_refuse_ensuite_l_ancien()
		{
			Session.Sql("INSERT INTO profil (no_profil, utilisateur) VALUES (1, 'test') ON CONFLICT DO NOTHING");
			Session.Sql("UPDATE profil SET motdepasse = '' WHERE no_profil = 1");
			ChangePassword f = Changer("", "secret");
			Session.Attendre(() => f.IsDisposed, "mot de passe changé");
			string garde = (string)Session.Sql("SELECT motdepasse FROM profil WHERE no_profil = 1");
			Assert.NotEqual("", garde);
			Assert.DoesNotContain("secret", garde);

			f = Changer("", "autre");
			Session.Attendre(() => _Messages.Contains("Le mot de passe actuel est incorrect"), "ancien mot de passe refusé");
			Assert.False(f.IsDisposed);
			Assert.Equal(garde, Session.Sql("SELECT motdepasse FROM profil WHERE no_profil = 1"));
			f.Close();

			f = Changer("secret", "autre");
			Session.Attendre(() => f.IsDisposed, "mot de passe changé de nouveau");
			Assert.NotEqual(garde, Session.Sql("SELECT motdepasse FROM profil WHERE no_profil = 1"));
		}

		[Fact]
		public void Un_message_instantane_est_relaye_aux_postes_connectes()
		{
			List<string> recus = new List<string>();
			RepStream.MessageNotificationEventHandler recu = (s, a) => { lock (recus) recus.Add(a.Message); };
			SGBDM.Replicateur.MessageNotification += recu;
			try
			{
				Commande("&Utilitaires|&Diffuser un message instantané", "SendLiveMsg", "vButtonTemplateOK", f => Champ<TextBox>(f, "vTextBox1").Text = "Inventaire à 18 h");
				Session.Attendre(() => { lock (recus) return recus.Contains("Inventaire à 18 h"); }, "message relayé");
			}
			finally
			{
				SGBDM.Replicateur.MessageNotification -= recu;
			}
		}

		/// <summary>
		/// Chaque mode se met puis s'ôte de sa fenêtre, que le poste rouvre sur l'autre page ; l'un exclut l'autre.
		/// </summary>
		[Fact]
		public void Les_modes_isole_et_ecole_se_mettent_et_s_otent_et_le_poste_les_relit()
		{
			const string Isolation = "&Utilitaires|&Base de données|&Mode test/isolation", Ecole = "&Utilitaires|&Base de données|&Mode école caisse";
			Commande(Isolation, "GestionIsolation", "vButtonIsolate");
			Assert.True(SGBDM.Replicateur.CurrentService.IsolatedMode);
			// Isolé, la fenêtre du mode école le dit et se ferme
			Session.Plugins.GetAllEntries().First(e => e.Name == Ecole).Launch();
			Session.Attendre(() => _Messages.Contains("La base est en mode isolé. Il est impossible de passer en mode école"), "mode école refusé");
			Session.Attendre(() => !Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "EcoleMode"), "fenêtre du mode école fermée");
			Commande(Isolation, "GestionIsolation", "vButtonRejoin");
			Assert.False(SGBDM.Replicateur.CurrentService.IsolatedMode);

			Commande(Ecole, "EcoleMode", "vButtonIsolate");
			Assert.True(SGBDM.Replicateur.CurrentService.ModeEcoleCaisse);
			Commande(Ecole, "EcoleMode", "vButtonReset");
			Assert.False(SGBDM.Replicateur.CurrentService.ModeEcoleCaisse);
		}

		[Fact]
		public void La_sauvegarde_de_la_base_est_faite_par_le_service_et_rapatriee_dans_le_dossier_choisi()
		{
			string dossier = Path.Combine(Path.GetTempPath(), "polaris-sauvegarde-" + Guid.NewGuid().ToString("N"));
			using (ServiceWeb service = new ServiceWeb())
			{
				try
				{
					Commande("&Utilitaires|&Base de données|&Sauvegarde de la base", "SaveBDD", "vButtonTemplateOK", f => Champ<AvTextBox.AvRepertoire>(f, "avRepertoire1").Repertoire = dossier);
					string fichier = Assert.Single(Directory.GetFiles(dossier));
					string contenu = Encoding.ASCII.GetString(File.ReadAllBytes(fichier));
					Assert.StartsWith("PGDMP", contenu);
					Assert.Contains("CREATE TABLE public.profil", contenu);
					// Rapatriée, l'archive est effacée de la zone du service
					Assert.False(File.Exists(Path.Combine(service.Api.Daemon.Config.ZonePath, Path.GetFileName(fichier))));
				}
				finally
				{
					Directory.Delete(dossier, true);
				}
			}
		}

		/// <summary>
		/// Deux installations du service, dont les bases numérotent leurs photos de même, chacune dans la zone que
		/// nomme son fichier de réglages : la seconde sert la photo de sa base, non celle que la première a sortie de
		/// la sienne (photo.data) dans sa zone.
		/// </summary>
		[Fact]
		public void Chaque_service_sert_les_photos_de_sa_base_depuis_la_zone_de_ses_reglages()
		{
			long photo = ((long)new Random().Next(1, int.MaxValue) << 14) | 5;
			Session.Sql("INSERT INTO photo (no_photo) VALUES (@p0)", photo);
			try
			{
				foreach (int largeur in new[] { 60, 30 })
				{
					string zone = Path.Combine(Path.GetTempPath(), "zone-" + largeur + "-" + Guid.NewGuid().ToString("N"));
					using (new ServiceWeb("<RepDaemonSettings><ZonePath>" + zone + "</ZonePath></RepDaemonSettings>"))
					using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(largeur, 20))
					using (MemoryStream png = new MemoryStream())
					{
						image.Save(png, System.Drawing.Imaging.ImageFormat.Png);
						Session.Sql("UPDATE photo SET data = @p1 WHERE no_photo = @p0", photo, Convert.ToBase64String(png.ToArray()));
						using (System.Drawing.Image lue = norroZo.Utilitaire.MetierSequencePhoto.GetPhotoImage(new ContexteFrontEnd(new TemplateObjet.ProgressTraitment()), photo))
							Assert.Equal(largeur, lue.Width);
					}
				}
			}
			finally
			{
				Session.Sql("DELETE FROM photo WHERE no_photo = @p0", photo);
			}
		}
	}
}

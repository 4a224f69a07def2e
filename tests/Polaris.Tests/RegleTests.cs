/*
 * Drives the running program's menu entries and forms against the shared Session. The tests cover
 * restoration only on the master post, screenshot and support forms while disconnected, a user's
 * task tab, theme export and import, reading an internal message, sending to a newly created user,
 * and saving a setting. They wait with Session.Attendre or by pumping the message queue, seed rows
 * with tick-based keys and delete them in finally. Dispose closes every form but the main one and
 * sets the current service back to master, because some tests change it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BaseSetup;
using BaseSetup.Profils;
using LienSGBDM;
using ObnoTor;
using Parametrage;
using Xunit;

namespace Polaris.Tests
{
	/// <summary>
	/// Les règles sur lesquelles reposent les entrées du programme, derrière la licence.
	/// </summary>
	public class RegleTests : IClassFixture<Session>, IDisposable
	{
		/// <summary>
		/// The fixture, kept so that Dispose can spare its main form.
		/// </summary>
		readonly Session _S;
		public RegleTests(Session s) { _S = s; }

		/// <summary>
		/// xUnit disposes the class after each test, so this cleanup runs once per test.
		/// </summary>
		public void Dispose()
		{
			// Les lectures que les fenêtres ont lancées finissent avant qu'elles ne se ferment.
			for (int i = 0; i < 25; i++)
			{
				// About half a second of pumping, in 20 ms steps.
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			// ToArray takes a snapshot, because closing a form changes OpenForms during the loop.
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != _S.Principale).ToArray())
				f.Close();
			Application.DoEvents();
			// Le service (son remplaçant, le seul) est le maître.
			SGBDM.Replicateur.CurrentService.IsMasterRep = true;
		}

		/// <summary>
		/// Pumps for about one second (50 × 20 ms) so a launched entry can open its window. It then
		/// returns the first open form whose type name matches, or null.
		/// </summary>
		static Form Ouverte(string Fenetre)
		{
			for (int i = 0; i < 50; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			return Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.GetType().Name == Fenetre);
		}

		[Fact]
		public void La_restauration_ne_s_ouvre_que_sur_le_poste_maitre()
		{
			PlugIns.PluginEntry entree = Session.Plugins.GetAllEntries().First(e => e.Name == "&Utilitaires|&Base de données|R&estauration de la base");
			// With the post not master, launching must open no RestoreBDD form.
			SGBDM.Replicateur.CurrentService.IsMasterRep = false;
			entree.Launch();
			Assert.Null(Ouverte("RestoreBDD"));

			SGBDM.Replicateur.CurrentService.IsMasterRep = true;
			entree.Launch();
			Assert.NotNull(Ouverte("RestoreBDD"));
		}

		/// <summary>
		/// La copie d'écran (et la demande de support qui la joint) se fait sans connexion : l'image
		/// porte alors «?» au lieu de la licence.
		/// </summary>
		[Theory]
		[InlineData("&Utilitaires|&Impression écran", "Screenshot")]
		[InlineData("&Utilitaires|&Support technique", "SupportForm")]
		public void La_copie_d_ecran_s_ouvre_hors_connexion(string Entree, string Fenetre)
		{
			// LinkState is read through reflection and set through its non-public setter, hence
			// GetSetMethod(true).
			System.Reflection.PropertyInfo etat = typeof(RepClient.RepStream).GetProperty("LinkState");
			object avant = etat.GetValue(SGBDM.Replicateur);
			etat.GetSetMethod(true).Invoke(SGBDM.Replicateur, new object[] { DalvaFen.Constantes.StreamState.Disconnected });
			try
			{
				Assert.True(Session.Menu(Entree, Fenetre).Visible);
			}
			finally
			{
				// Restores the saved state so later tests keep their link.
				etat.GetSetMethod(true).Invoke(SGBDM.Replicateur, new[] { avant });
			}
		}

		[Fact]
		public void L_onglet_des_taches_de_la_fiche_utilisateur_liste_celles_de_l_utilisateur()
		{
			long no = DateTime.Now.Ticks % 1000000000L;
			// Two tasks are seeded: one on the new profile and one on profile no + 1, which the
			// tab must leave out.
			Session.Sql("INSERT INTO profil (no_profil, utilisateur) VALUES (@p0, 'tâches')", no);
			Session.Sql("INSERT INTO crontab (no_crontab, no_profil, libelle, operation) VALUES (@p0, @p1, 'Sauvegarde du soir', 'A|B'), (@p2, @p3, 'Autre', 'A|B')", no, no, no + 1, no + 1);
			try
			{
				ParamProfilsModif fiche = new ParamProfilsModif();
				Form hote = new Form();
				hote.Controls.Add(fiche);
				// Sets the record control's private reference so the form edits the new profile.
				typeof(TemplateRecord.RecordObjectControl).GetField("_Reference", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(fiche, no.ToString());
				CronTabUserList onglet = new CronTabUserList { Dock = DockStyle.Bottom, Height = 150 };
				hote.Controls.Add(onglet);
				hote.Show();
				// The tab is attached by hand with the host as its form, and its list fills later,
				// hence the wait.
				onglet.OnPluginInserted(hote);
				Session.Attendre(() => onglet.browse.Items.Count > 0, "liste des tâches");
				Assert.Equal(new[] { "Sauvegarde du soir" }, onglet.browse.Items.Cast<Listes.BListViewItem>().Select(i => Convert.ToString(i.data[0].donnee)).ToArray());
				hote.Close();
			}
			finally
			{
				Session.Sql("DELETE FROM crontab WHERE no_crontab IN (@p0, @p1)", no, no + 1);
				Session.Sql("DELETE FROM profil WHERE no_profil = @p0", no);
			}
		}

		/// <summary>
		/// « Exporter mon thème graphique » écrit les réglages du thème de l'utilisateur dans le fichier choisi ;
		/// « Importer un thème graphique » les lui rend.
		/// </summary>
		[Fact]
		public void Le_theme_graphique_exporte_se_reimporte()
		{
			string fichier = System.IO.Path.GetTempFileName();
			try
			{
				// Saved so the import can be checked against it after the colour is changed to
				// red.
				System.Drawing.Color avant = Parametre.CurrentUser.Params.GetColor("ParamsCouleurSelect");
				ExportTheme export = (ExportTheme)Session.Menu("&Utilitaires|Exporter mon &thème graphique...", "ExportTheme");
				export.avFichier.Fichier = fichier;
				export.vButtonOK.PerformClick();
				// The exported setting names are in lowercase.
				Assert.Contains(System.Xml.Linq.XElement.Load(fichier).Elements("param"), p => (string)p.Attribute("name") == "paramscouleurselect");

				Parametre.CurrentUser.Params.SetValue("ParamsCouleurSelect", System.Drawing.Color.Red);
				ImportTheme import = (ImportTheme)Session.Menu("&Utilitaires|Importer un &thème graphique...", "ImportTheme");
				import.avFichier.Fichier = fichier;
				import.vButtonOK.PerformClick();
				Session.Attendre(() => import.IsDisposed, "import");
				Assert.Equal(avant.ToArgb(), Parametre.CurrentUser.Params.GetColor("ParamsCouleurSelect").ToArgb());
			}
			finally
			{
				System.IO.File.Delete(fichier);
				// Removes the value that the import wrote for profile 1.
				Session.Sql("DELETE FROM parametre WHERE no_profil = 1 AND nom = 'paramscouleurselect'");
			}
		}

		/// <summary>« Ma messagerie » montre le texte du message reçu choisi, sans ses balises.</summary>
		[Fact]
		public void La_messagerie_montre_le_texte_du_message_choisi()
		{
			string sujet = "Réunion " + Guid.NewGuid().ToString("N").Substring(0, 6);
			// Le profil de l'utilisateur connecté (n° 1), destinataire du message
			bool profil = Session.Sql("SELECT 1 FROM profil WHERE no_profil = 1") == null;
			if (profil)
				Session.Sql("INSERT INTO profil (no_profil, utilisateur) VALUES (1, 'test')");
			try
			{
				norroZo.IMail.MetierMsg msg = new norroZo.IMail.MetierMsg("Alice", sujet);
				msg.AppendLine("Demain à 9 h.");
				msg.AppendLine("Salle B.");
				msg.SendToNoProfil(new ContexteFrontEnd(new TemplateObjet.ProgressTraitment()), "1");
				IMailer.MsgReceiptBox f = (IMailer.MsgReceiptBox)Session.Menu("S&ystème|&Ma messagerie", "MsgReceiptBox");
				int ligne = -1;
				// Polls for the index of the row whose third column holds the subject;
				// DefaultIfEmpty keeps -1 while that row is absent.
				Session.Attendre(() => (ligne = Enumerable.Range(0, f.browse.Items.Count).Where(i => sujet.Equals(f.browse.Items[i].data[2].donnee)).DefaultIfEmpty(-1).First()) >= 0, "message");
				f.browse.Selected = ligne;
				Session.Attendre(() => f.vTextBoxMessage.Text.StartsWith(sujet), "lecture");
				// The expected body is the subject, a blank line, then each appended line followed
				// by a newline.
				Assert.Equal(sujet + Environment.NewLine + Environment.NewLine + "Demain à 9 h." + Environment.NewLine + "Salle B." + Environment.NewLine, f.vTextBoxMessage.Text);
			}
			finally
			{
				if (profil)
					Session.Sql("DELETE FROM profil WHERE no_profil = 1");
			}
		}

		/// <summary>
		/// Un utilisateur créé par sa fiche (« Gestion des utilisateurs », Créer) sous un nom à majuscule reçoit le
		/// message qu'on lui envoie sous ce nom.
		/// </summary>
		[Fact]
		public void Un_utilisateur_cree_sous_un_nom_a_majuscule_recoit_son_message()
		{
			// A capitalised name that is unique per run.
			string nom = "Marie" + Guid.NewGuid().ToString("N").Substring(0, 6);
			Form liste = Session.Menu("S&ystème|Gestion des &utilisateurs", "ParamProfils");
			// browse is a non-public field of ManagingWindow, read through reflection.
			Browse.Browse b = (Browse.Browse)typeof(Templates.ManagingWindow).GetField("browse", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(liste);
			Session.Attendre(() => b.BCreer.Enabled, "liste des utilisateurs");
			b.BCreer.PerformClick();
			TemplateRecord.RecordObjectContainer f = null;
			// Waits for the visible record container whose child is the user form opened by Créer.
			Session.Attendre(() => (f = Application.OpenForms.OfType<TemplateRecord.RecordObjectContainer>().FirstOrDefault(c => c.Child is ParamProfilsModif)) != null && f.Visible, "fiche de l'utilisateur");
			((ParamProfilsModif)f.Child).vTextBoxUtilisateur.Text = nom;
			f.Child.SaveData();
			Session.Attendre(() => f.IsDisposed, "enregistrement");
			// Looked up case-insensitively, whatever case the saved name has.
			object no = Session.Sql("SELECT no_profil FROM profil WHERE lower(utilisateur) = lower(@p0)", nom);
			try
			{
				norroZo.IMail.MetierMsg msg = new norroZo.IMail.MetierMsg("Alice", nom);
				msg.AppendLine("Bienvenue.");
				msg.SendTo(new ContexteFrontEnd(new TemplateObjet.ProgressTraitment()), nom);
				// count(*) comes back as a long, hence 1L.
				Assert.Equal(1L, Session.Sql("SELECT count(*) FROM imessageprofil JOIN imessage USING (no_imessage) WHERE no_profil = @p0 AND subject = @p1", no, nom));
			}
			finally
			{
				Session.Sql("DELETE FROM imessageprofil WHERE no_imessage IN (SELECT no_imessage FROM imessage WHERE subject = @p0)", nom);
				Session.Sql("DELETE FROM imessage WHERE subject = @p0", nom);
				Session.Sql("DELETE FROM profil WHERE no_profil = @p0", no);
			}
		}

		[Fact]
		public void Les_parametrages_ecrivent_la_valeur_changee_au_niveau_du_profil()
		{
			// Removes any stored value so the grid starts from False.
			Session.Sql("DELETE FROM parametre WHERE no_profil = 1 AND nom = 'generalenablenotifyicon'");
			WinParams f = (WinParams)Session.Menu("S&ystème|&Paramétrages", "WinParams");
			// Les noms des réglages sont gardés en minuscules.
			DataGridViewRow ligne = f.vGrille.Rows.Cast<DataGridViewRow>().Single(r => ((TemplateObjet.ParamsControl.Param)r.Tag).Name == "generalenablenotifyicon");
			// Column 2 holds the value as text.
			Assert.Equal("False", ligne.Cells[2].Value);
			ligne.Cells[2].Value = "True";
			f.vButtonOK.PerformClick();
			Session.Attendre(() => f.IsDisposed, "enregistrement");
			Assert.Equal("True", Session.Sql("SELECT valeur FROM parametre WHERE no_profil = 1 AND nom = 'generalenablenotifyicon'"));
			// Read back under mixed case, which the lowercase key rule maps to the same setting.
			Assert.True(Parametre.CurrentUser.Params.GetBool("GeneralEnableNotifyIcon"));
			Session.Sql("DELETE FROM parametre WHERE no_profil = 1 AND nom = 'generalenablenotifyicon'");
		}
	}
}

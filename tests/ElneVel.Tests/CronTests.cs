/*
 * Tests the scheduled-task windows: each test opens a list or a task record through the shared
 * Session helpers, then checks what is shown or what is written to the database. The constructor
 * inserts one replicator row and two crontab rows. The second row belongs to profile 2, reuses the
 * same replicator, and has an operation no plugin knows. Dispose deletes those rows, plus any task
 * whose label starts with "test ", before closing the session. Liste and Lignes are the helpers
 * shared by the list tests: one opens a menu and waits for rows, the other reads the displayed
 * text of one column. The "ElneVel" collection keeps xUnit from running these tests at the same
 * time as the other classes that share that database and session.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Browse;
using IOLicence;
using LienSGBDM;
using AvControl;
using EditionsSpec.BalanceClients;
using ElneVel.LocalControls;
using ObnoTor;
using PlugIns;
using VegaControl;
using Xunit;
using static ElneVel.Tests.Session;

namespace ElneVel.Tests
{
	/// <summary>
	/// Les tâches automatisées : la liste (menus de 027) et la fiche d'une tâche.
	/// </summary>
	[Collection("ElneVel")]
	public class CronTests : IDisposable
	{
		readonly Session _Session = new Session();
		/// <summary>
		/// _Mien is the key of both the replicator and the first task. _Autre adds one to a second
		/// call of Numero.
		/// </summary>
		readonly long _Mien = Numero(), _Autre = Numero() + 1;

		public CronTests()
		{
			// The list later renders this url and port as "caisse1 : 3000".
			Sql("INSERT INTO rep_replicateur (no_rep_replicateur, url, port) VALUES (@p0, 'caisse1', 3000)", _Mien);
			// Profile 1 task whose operation is a known plugin entry name, so the list shows that
			// plugin's Name.
			Sql("INSERT INTO crontab (no_crontab, no_profil, no_rep_replicateur, libelle, operation) VALUES (@p0, 1, @p1, 'ma tâche', 'EditionsSpec|EditionsSpec.Cron.EditBon')", _Mien, _Mien);
			// Profile 2 task with an operation no plugin matches, which the list shows as
			// "Inconnue"; it points to the same replicator as the first task.
			Sql("INSERT INTO crontab (no_crontab, no_profil, no_rep_replicateur, libelle, operation, options) VALUES (@p0, 2, @p1, 'autre tâche', 'inconnue', 0)", _Autre, _Mien);
		}

		public void Dispose()
		{
			// The LIKE also removes the task saved by the balance test, whose label is queried as
			// 'test balance'. Tasks are deleted before the replicator because they refer to it.
			Sql("DELETE FROM crontab WHERE no_crontab IN (@p0, @p1) OR libelle LIKE 'test %'", _Mien, _Autre);
			Sql("DELETE FROM rep_replicateur WHERE no_rep_replicateur = @p0", _Mien);
			_Session.Dispose();
		}

		/// <summary>
		/// Opens the window through its menu path, takes the control named "browse" and waits until
		/// at least one row is loaded, so callers can read rows at once.
		/// </summary>
		static Browse.Browse Liste(Type Fenetre, string Menu)
		{
			Form f = Session.Menu(Menu, Fenetre);
			Browse.Browse b = Controle<Browse.Browse>(f, "browse");
			Attendre(() => b.Items.Count > 0, "liste des tâches");
			return b;
		}

		/// <summary>Les textes affichés d'une colonne (celle dont le champ SQL est donné).</summary>
		static string[] Lignes(Browse.Browse b, string ChampSQL)
		{
			// Single throws when no column, or more than one column, carries that SQL field, so a
			// renamed column fails here instead of reading the wrong data.
			int c = Enumerable.Range(0, b.Columns.Count).Single(i => ((BrowseColumnHeader)b.Columns[i]).ChampSQL == ChampSQL);
			// formatText with the column header gives the displayed text, not the raw value; for
			// example "r.url, r.port" yields "caisse1 : 3000".
			return Enumerable.Range(0, b.Items.Count).Select(i => b.Items[i].data[c].formatText((Listes.BColumnHeader)b.Columns[c])).ToArray();
		}

		[Fact]
		public void La_liste_generale_montre_toutes_les_taches_et_celle_de_l_utilisateur_les_siennes()
		{
			// The general list must contain the tasks of every profile, so both labels are
			// expected.
			Browse.Browse b = Liste(typeof(GeneralCronTab), MenusPolaris.Taches);
			string[] libelles = Lignes(b, "ct.Libelle");
			Assert.Contains("ma tâche", libelles);
			Assert.Contains("autre tâche", libelles);
			// The row index of "ma tâche" is reused to read the other columns of the same row.
			int mienne = Array.IndexOf(libelles, "ma tâche");
			Assert.Equal("caisse1 : 3000", Lignes(b, "r.url, r.port")[mienne]);
			Assert.Equal(PlugIns.PluginManager.DefaultManager.SearchCronTaskByEntryName("EditionsSpec|EditionsSpec.Cron.EditBon").Name, Lignes(b, "ct.operation")[mienne]);
			Assert.Equal("Inconnue", Lignes(b, "ct.operation")[Array.IndexOf(libelles, "autre tâche")]);

			// The user list is filtered to labels ending in "tâche" so other tasks in the database
			// do not matter; only the profile 1 task may remain.
			b = Liste(typeof(UserCronTab), MenusPolaris.MesTaches);
			Assert.Equal(new[] { "ma tâche" }, Lignes(b, "ct.Libelle").Where(l => l.EndsWith("tâche")).ToArray());
		}

		/// <summary>
		/// Les droits que la liste joint par | (MATRIX_…) ne nomment aucun droit : un utilisateur sans le droit de
		/// caisse ModifCaisseNF525 crée, modifie et supprime les tâches.
		/// </summary>
		[Fact]
		public void Les_boutons_de_la_liste_ne_demandent_pas_un_droit_de_caisse()
		{
			// The right is revoked before the list opens, so the buttons' state is computed
			// without it.
			SGBDM.Replicateur.CurrentRights.Revoke(CSTRights.ModifCaisseNF525);
			Browse.Browse b = Liste(typeof(GeneralCronTab), MenusPolaris.Taches);
			// The row is chosen by its key, then the test waits until the selection is valid,
			// because the buttons' Enabled state is read from a completed selection.
			b.SetSelected(_Mien.ToString());
			Attendre(() => b.SelectValide(), "tâche choisie");
			foreach (string bouton in new[] { "vButtonCreate", "vButtonModify", "vButtonDelete" })
				Assert.True(Controle<Button>(b.FindForm(), bouton).Enabled, bouton);
		}
	
		[Fact]
		public void Une_tache_programmee_depuis_la_balance_clients_est_enregistree_avec_son_plan_et_ses_arguments()
		{
			// La fenêtre de 001 (BalanceClients) : le panneau des options de la balance, peuplé à son chargement
			VForm appelant = new VForm();
			// Args is set before Populate, so the panel fills its controls from a fresh
			// BalanceClientsArgs.
			BalanceClientsArgsDesigner options = new BalanceClientsArgsDesigner { Args = new BalanceClientsArgs() };
			appelant.Controls.Add(options);
			appelant.Show();
			options.Populate();
			// The client labels load asynchronously; the checkbox is only touched once the combo
			// has a selection.
			Attendre(() => Controle<ComboBox>(options, "vComboBoxLib").SelectedItem != null, "libellés des clients");
			Controle<CheckBox>(options, "vCheckBoxSoldeNul").Checked = true;
			PluginCronTache balance = PluginManager.DefaultManager.SearchCronTaskByEntryName("EditionsSpec|EditionsSpec.Cron.EditBalanceClients");
			// args wraps the same options object as the panel, so the ticked checkbox is seen
			// through args.BalanceOptions.
			BalanceClientsCronArgs args = new BalanceClientsCronArgs { BalanceOptions = options.Args };
			// Cocher « Clients avec solde nul » retire l'exclusion des soldes nuls (options par défaut : exclus, en couleur)
			Assert.Equal(BalanceClientsOptions.AvecCouleur, args.BalanceOptions.Options);
			// Sans licence la liste des tâches est vide : la tâche est refusée
			Assert.Equal("La tâche automatisée spécifiée est inconnue !", Assert.Throws<Exception>(() => CronTab.CreateNewCronTask(appelant, balance, args.ToXml())).Message);

			// ON CONFLICT DO NOTHING lets these rows already exist from an earlier run. They give
			// the record form a service replicator and a profile 1 owner to read.
			Sql("INSERT INTO rep_replicateur (no_rep_replicateur, url) VALUES (@p0, 'service') ON CONFLICT DO NOTHING", (long)SGBDM.Replicateur.CurrentService.NoReplicateur);
			Sql("INSERT INTO profil (no_profil, utilisateur) VALUES (1, 'test') ON CONFLICT DO NOTHING");
			// NouvelleTache yields the record control; its form is the container holding the OK
			// button.
			CronTabRecord fiche = NouvelleTache(appelant, balance, args.ToXml());
			CronTabRecordContainer fenetre = (CronTabRecordContainer)fiche.FindForm();
			Controle<VTextBox>(fiche, "vTextBox1").Text = "Test balance";
			Controle<VCheckBox>(fiche, "vCheckBoxInLate").Checked = true;
			// Le service et le propriétaire (l'utilisateur) sont lus avant de pouvoir valider
			Attendre(() => Controle<AvTextBox.AvRechFile>(fiche, "avRechFile1").Text != "" && Controle<AvTextBox.AvRechFile>(fiche, "avRechFile2").Text != "", "service et propriétaire");
			Controle<Button>(fenetre, "vButtonOk").PerformClick();
			// count(*) comes back as a long, hence the type pattern; the wait covers the save,
			// which completes after the click returns.
			Attendre(() => Sql("SELECT count(*) FROM crontab WHERE libelle = 'test balance'") is long n && n == 1, "tâche enregistrée");
			Assert.Equal("EditionsSpec|EditionsSpec.Cron.EditBalanceClients", Sql("SELECT operation FROM crontab WHERE libelle = 'test balance'"));
			// concat_ws joins the six schedule fields in order. The test never edits the schedule,
			// so "0 0 * * * *" is the form's default plan.
			Assert.Equal("0 0 * * * *", Sql("SELECT concat_ws(' ', minutes, heures, jom, mois, annee, jos) FROM crontab WHERE libelle = 'test balance'"));
			// Masking with DoNotIfInLate checks only the bit set by the ticked "vCheckBoxInLate",
			// whatever the other option bits are.
			Assert.Equal((int)norroZo.Utilitaire.CronTabOptions.DoNotIfInLate, (int)Sql("SELECT options FROM crontab WHERE libelle = 'test balance'") & (int)norroZo.Utilitaire.CronTabOptions.DoNotIfInLate);
			// The stored args column must load back to the same balance options that were
			// serialized.
			Assert.Equal(args.BalanceOptions.Options, BalanceClientsCronArgs.LoadFromXML((string)Sql("SELECT args FROM crontab WHERE libelle = 'test balance'")).BalanceOptions.Options);
		}

		[Fact]
		public void Le_bouton_des_destinataires_du_rapport_propose_les_profils()
		{
			// The profile key reuses _Mien; the finally removes it even when an assertion fails.
			Sql("INSERT INTO profil (no_profil, utilisateur) VALUES (@p0, 'destinataire')", _Mien);
			try
			{
				VForm appelant = new VForm();
				appelant.Show();
				CronTabRecord fiche = NouvelleTache(appelant, PluginManager.DefaultManager.SearchCronTaskByEntryName("EditionsSpec|EditionsSpec.Cron.EditBalanceClients"), new BalanceClientsCronArgs { BalanceOptions = new BalanceClientsArgs() }.ToXml());
				// Selects the tab that holds the recipients control before it is used.
				Controle<TabControl>(fiche, "vTabControl2").SelectedTab = Controle<TabPage>(fiche, "vTabPage1");
				IMailDestinataires dest = Controle<IMailDestinataires>(fiche, "iMailDestinataires1");
				// Single also asserts that the recipients control has exactly one VButton.
				Tous<VButton>(dest).Single().PerformClick();
				// Champ reads the private _Profils field to reach the menu the button opens.
				ContextMenuStrip menu = Champ<ContextMenuStrip>(dest, "_Profils");
				menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "destinataire").PerformClick();
				Assert.Contains("imsg://destinataire", dest.GetDestinatairesList().Split(';'));
			}
			finally { Sql("DELETE FROM profil WHERE no_profil = @p0", _Mien); }
		}
	}
}

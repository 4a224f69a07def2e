using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using ElneVel;
using IOLicence;
using LienSGBDM;
using RepClient;
using RepDaemon;
using Xunit;

namespace Polaris.Tests
{
	/// <summary>
	/// Le gestionnaire des tâches automatisées (« Système|Gestion des tâches automatisées... ») :
	/// lancer une tâche tout de suite par l'hôte des tâches du service, l'exporter en `.crons` puis
	/// la réimporter.
	/// </summary>
	public class TachesTests : IClassFixture<Session>, IDisposable
	{
		const string Controle = "evroBex|evroBex.TacheCronControleVentes";
		readonly Session _S;
		readonly long _No = DateTime.Now.Ticks % 1000000000L;
		/// <summary>Les boîtes de message affichées, fermées aussitôt.</summary>
		readonly List<string> _Messages = new List<string>();
		readonly Timer _Boites = new Timer { Interval = 200 };
		FileDialog _Dialogue;
		string _Fichier;

		public TachesTests(Session s)
		{
			_S = s;
			long service = Convert.ToInt64(SGBDM.Replicateur.CurrentService.NoReplicateur);
			Session.Sql("INSERT INTO rep_replicateur (no_rep_replicateur, url) VALUES (@p0, 'service') ON CONFLICT DO NOTHING", service);
			// Une tâche enregistrée par le programme porte toujours ses dates d'exécution (InstructionSave).
			Session.Sql("INSERT INTO crontab (no_crontab, no_profil, no_rep_replicateur, libelle, operation, lastexecution, nextexecution) VALUES (@p0, 1, @p1, 'contrôle du soir', @p2, '2020-01-01', '2020-01-02')", _No, service, Controle);
			// Le choix du fichier et les messages, répondus comme l'utilisateur le ferait.
			_Boites.Tick += (o, e) =>
			{
				if (_Dialogue != null && Champ<Form>(_Dialogue, "form").Visible)
				{
					Champ<ComboBox>(_Dialogue, "fileNameComboBox").Text = _Fichier;
					Button ok = Champ<Button>(_Dialogue, "openSaveButton");
					_Dialogue = null;
					ok.PerformClick();
				}
				Session.FermerBoites(_Messages);
			};
			_Boites.Start();
		}

		public void Dispose()
		{
			for (int i = 0; i < 25; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != _S.Principale).ToArray())
				f.Close();
			Application.DoEvents();
			_Boites.Dispose();
			Session.Sql("DELETE FROM crontab WHERE no_crontab = @p0 OR libelle IN ('contrôle du soir', 'contrôle du matin')", _No);
		}

		static T Champ<T>(object Objet, string Nom)
		{
			for (Type t = Objet.GetType(); ; t = t.BaseType)
				if (t.GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance) is FieldInfo c)
					return (T)c.GetValue(Objet);
		}

		/// <summary>La liste générale des tâches, la tâche du test choisie.</summary>
		CronTab Liste()
		{
			CronTab f = (CronTab)Session.Menu("S&ystème|Gestion des &tâches automatisées...", "GeneralCronTab");
			Browse.Browse b = Champ<Browse.Browse>(f, "browse");
			Session.Attendre(() => b.IndexReference(_No.ToString()) >= 0, "liste des tâches");
			b.SetSelected(_No.ToString());
			return f;
		}

		/// <summary>
		/// Le bouton « lancer » demande l'exécution à l'API du service, dont l'hôte des tâches exécute
		/// la tâche et la date ; sans la licence du service (aucune ne peut être faite) la tâche y est
		/// refusée : elle n'a pas de dernière exécution sans erreur. La tâche tenue plus d'une seconde
		/// (sa ligne verrouillée), la fenêtre de progression du lancement se montre.
		/// </summary>
		[Fact]
		public void Lancer_une_tache_la_fait_executer_par_l_hote_des_taches_du_service()
		{
			// L'hôte des tâches du service prend les plug-ins déjà chargés dans le processus (ceux du programme).
			typeof(CronHost).GetField("_PluginsCharges", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
			using (new ServiceWeb())
			{
				CronTab f = Liste();
				Session.Attendre(() => Champ<Button>(f, "vButtonRun").Enabled, "bouton lancer");
				using (System.Data.Common.DbConnection verrou = DalvaFen.StringSQL.CreateConnection(NetworkLayer.Utilitaires.VNWURL.FromString(Session.Url)))
				{
					verrou.Open();
					System.Data.Common.DbTransaction t = verrou.BeginTransaction();
					System.Data.Common.DbCommand c = verrou.CreateCommand();
					c.CommandText = "SELECT 1 FROM crontab WHERE no_crontab = @p0 FOR UPDATE";
					System.Data.Common.DbParameter p0 = c.CreateParameter();
					p0.ParameterName = "p0";
					p0.Value = _No;
					c.Parameters.Add(p0);
					c.ExecuteScalar();
					Champ<Button>(f, "vButtonRun").PerformClick();
					Session.Attendre(() => Application.OpenForms.Cast<Form>().Any(p => p.GetType().Name == "ProgressWindow" && p.Visible), "fenêtre de progression");
					t.Commit();
				}
				Session.Attendre(() => (DateTime)Session.Sql("SELECT lastexecution FROM crontab WHERE no_crontab = @p0", _No) > new DateTime(2020, 1, 1), "exécution de la tâche");
				Assert.Null(Session.Sql("SELECT lastexecution_we FROM crontab WHERE no_crontab = @p0", _No));
			}
		}

		/// <summary>
		/// « Modifier » ouvre la fiche de la tâche choisie ; son plan changé et validé réécrit la ligne,
		/// son libellé gardé. La liste des types de tâches de la fiche est remplie comme le fait
		/// FillList quand la licence accepte les plug-ins.
		/// </summary>
		[Fact]
		public void Modifier_une_tache_reecrit_son_plan_et_garde_son_libelle()
		{
			Session.Sql("UPDATE crontab SET heures = '0' WHERE no_crontab = @p0", _No);
			Session.Sql("INSERT INTO profil (no_profil, utilisateur) VALUES (1, 'test') ON CONFLICT DO NOTHING");
			CronTab f = Liste();
			CronTabRecord fiche = null;
			Champ<Browse.Browse>(f, "browse").EventApresModification += (o, e) =>
			{
				fiche = (CronTabRecord)e.CtrlModif;
				AvControl.Categoriseur types = Champ<AvControl.Categoriseur>(fiche, "bListTasks");
				foreach (PlugIns.PluginCronTache t in Session.Plugins.CronTasks)
					types.AddItem(SGBDM.Replicateur.CurrentRights, t);
				types.GenListe();
			};
			Champ<Button>(f, "vButtonModify").PerformClick();
			// La fiche est remplie avant d'être montrée : son bouton ne prend le clic qu'une fois visible.
			Session.Attendre(() => fiche != null && fiche.FindForm() is Form r && r.Visible && Champ<AvTextBox.AvRechFile>(fiche, "avRechFile1").Text != "" && Champ<AvTextBox.AvRechFile>(fiche, "avRechFile2").Text != "", "service et propriétaire");
			Listes.BListView heures = Champ<Listes.BListView>(fiche, "bListViewHeures");
			heures.Items[6].data[0].Check = CheckState.Checked;
			Champ<Button>(fiche.FindForm(), "vButtonOk").PerformClick();
			Session.Attendre(() => Convert.ToString(Session.Sql("SELECT heures FROM crontab WHERE no_crontab = @p0", _No)) == "0,6", "tâche enregistrée");
			Assert.Equal("contrôle du soir", Session.Sql("SELECT libelle FROM crontab WHERE no_crontab = @p0", _No));
			Assert.Equal(Controle, Session.Sql("SELECT operation FROM crontab WHERE no_crontab = @p0", _No));
		}

		/// <summary>
		/// Sans licence, aucun plug-in n'est offert : la fiche de la tâche ne s'ouvre pas et dit pourquoi.
		/// </summary>
		[Fact]
		public void Modifier_une_tache_dont_le_plug_in_n_est_pas_offert_montre_l_erreur()
		{
			Champ<Button>(Liste(), "vButtonModify").PerformClick();
			Session.Attendre(() => _Messages.Contains("La tâche automatisée spécifiée est inconnue !"), "erreur montrée");
		}

		/// <summary>
		/// Deux tâches cochées s'exportent dans un fichier ; réimporté, une autre tâche choisie, la
		/// fiche qui s'ouvre est celle d'une tâche importée.
		/// </summary>
		[Fact]
		public void Une_tache_exportee_en_crons_se_reimporte_pour_l_utilisateur_et_le_service()
		{
			_Fichier = Path.Combine(Path.GetTempPath(), "polaris-" + Guid.NewGuid().ToString("N") + ".crons");
			long autre = _No + 1;
			Session.Sql("INSERT INTO crontab (no_crontab, no_profil, no_rep_replicateur, libelle, operation, lastexecution, nextexecution) SELECT @p0, no_profil, no_rep_replicateur, 'contrôle du matin', operation, lastexecution, nextexecution FROM crontab WHERE no_crontab = @p1", autre, _No);
			CronTab f = Liste();
			Browse.Browse b = Champ<Browse.Browse>(f, "browse");
			Session.Attendre(() => b.IndexReference(autre.ToString()) >= 0, "liste des deux tâches");
			b.AddMultiCheck(b.IndexReference(_No.ToString()));
			b.AddMultiCheck(b.IndexReference(autre.ToString()));
			_Dialogue = Champ<FileDialog>(f, "saveFileDialog1");
			Champ<ToolStripMenuItem>(f, "toolStripMenuItemExport").PerformClick();
			Session.Attendre(() => _Messages.Contains("Les tâches sélectionnées ont bien été exportées !"), "export");
			Assert.Contains("contrôle du soir", File.ReadAllText(_Fichier));
			Assert.Contains("contrôle du matin", File.ReadAllText(_Fichier));

			Session.Sql("DELETE FROM crontab WHERE no_crontab = @p0", _No);
			b.SetSelected(autre.ToString());
			object ouverte = null;
			b.EventModification += (o, e) => ouverte = e.ChampDeSelection;
			_Dialogue = Champ<FileDialog>(f, "openFileDialog1");
			Champ<ToolStripMenuItem>(f, "toolStripMenuItemImport").PerformClick();
			Session.Attendre(() => _Messages.Contains("Toutes les tâches ont bien été importées depuis le fichier !"), "import");
			// La fiche de la tâche importée s'ouvre ; sans licence son plug-in n'est pas offert
			Session.Attendre(() => _Messages.Contains("La tâche automatisée spécifiée est inconnue !"), "fiche de la tâche importée");
			Assert.NotNull(Session.Sql("SELECT libelle FROM crontab WHERE no_crontab = @p0 AND no_crontab <> @p1", Convert.ToInt64(ouverte), autre));
			Assert.Equal(Controle, Session.Sql("SELECT operation FROM crontab WHERE libelle = 'contrôle du soir' AND no_profil = 1 AND no_rep_replicateur = @p0", Convert.ToInt64(SGBDM.Replicateur.CurrentService.NoReplicateur)));
			File.Delete(_Fichier);
		}
	}
}

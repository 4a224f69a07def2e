using System;
using EditionsSpec.BalanceClients;
using IOLicence;
using LienSGBDM;
using norroZo.Utilitaire;
using ObnoTor;
using PlugIns;
using RepDaemon;
using RepGestionBase;
using VegaControl;
using Xunit;
using static ElneVel.Tests.Session;

namespace ElneVel.Tests
{
	/// <summary>
	/// Le rapport d'une tâche faite dans la fiche des tâches va, quand l'hôte des tâches la lance, à
	/// la messagerie interne de son propriétaire.
	/// </summary>
	[Collection("ElneVel")]
	public class RapportTests : IDisposable
	{
		readonly Session _Session = new Session();

		public void Dispose()
		{
			Sql("DELETE FROM imessageprofil WHERE no_imessage IN (SELECT no_imessage FROM imessage WHERE subject LIKE '%«test rapport»%')");
			Sql("DELETE FROM imessage WHERE subject LIKE '%«test rapport»%'");
			Sql("DELETE FROM crontab WHERE libelle = 'test rapport'");
			_Session.Dispose();
		}

		[Fact]
		public void Le_rapport_d_une_tache_de_la_fiche_va_a_la_messagerie_de_son_proprietaire()
		{
			Sql("INSERT INTO rep_replicateur (no_rep_replicateur, url) VALUES (@p0, 'service') ON CONFLICT DO NOTHING", (long)SGBDM.Replicateur.CurrentService.NoReplicateur);
			Sql("INSERT INTO profil (no_profil, utilisateur) VALUES (1, 'test') ON CONFLICT DO NOTHING");
			PluginCronTache balance = PluginManager.DefaultManager.SearchCronTaskByEntryName("EditionsSpec|EditionsSpec.Cron.EditBalanceClients");
			VForm appelant = new VForm();
			appelant.Show();
			CronTabRecord fiche = NouvelleTache(appelant, balance, new BalanceClientsCronArgs { BalanceOptions = new BalanceClientsArgs() }.ToXml());
			Controle<VTextBox>(fiche, "vTextBox1").Text = "Test rapport";
			Attendre(() => Controle<AvTextBox.AvRechFile>(fiche, "avRechFile1").Text != "" && Controle<AvTextBox.AvRechFile>(fiche, "avRechFile2").Text != "", "service et propriétaire");
			Controle<System.Windows.Forms.Button>(fiche.FindForm(), "vButtonOk").PerformClick();
			Attendre(() => Sql("SELECT no_crontab FROM crontab WHERE libelle = 'test rapport'") != null, "tâche enregistrée");

			// L'hôte des tâches la lance : sans la licence du service elle est refusée, et son rapport le dit
			object reglages = Parametre.CurrentUser.Params;
			CronHost hote = new CronHost(new RepDaemonSettings { BaseURL = Url, NUR = 5, NoMagasin = "1" });
			try
			{
				using (ContexteReplicateur ctx = hote.CreateContext(null, new Rights(true), "1"))
				{
					long no = (long)Sql("SELECT no_crontab FROM crontab WHERE libelle = 'test rapport'");
					// Hors du fil des fenêtres, comme dans le service
					CronTaskDefinition def = System.Threading.Tasks.Task.Run(() => CronTache.LoadDefinitionAsync(ctx, no)).Result;
					CronTache.CreateFromDefinition(def).Run(ctx, "service");
				}
			}
			finally
			{
				Parametre.CurrentUser.Params = (TemplateObjet.ParamsControl.IParamsValues)reglages;
			}
			Assert.Equal("INBOX", Sql("SELECT directory FROM imessageprofil JOIN imessage USING (no_imessage) WHERE no_profil = 1 AND subject LIKE '%«test rapport»%'"));
		}
	}
}

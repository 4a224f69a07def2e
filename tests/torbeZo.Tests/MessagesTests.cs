using System;
using System.Data.Common;
using System.Threading;
using DalvaFen;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using norroZo.IMail;
using norroZo.Parametre;
using norroZo.Tests;
using PlugIns;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateRecord.Tests;
using Xunit;

// The program's link (SGBDM.Replicateur) is one for the process: the test classes take it in turn.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace torbeZo.Tests
{
	/// <summary>
	/// Un message au client (MsgCli) par mail : le poste le confie à la file du service (ENQUEUE), qui
	/// l'envoie à la passerelle mail de ses réglages, ici un serveur SMTP du test sur 127.0.0.1. L'en-tête
	/// du mail porte l'identifiant de la licence du service, qui ne peut être faite : l'envoi s'arrête là.
	/// </summary>
	public class MessagesTests : IDisposable
	{
		static readonly string Url = Environment.GetEnvironmentVariable("PGTEST_URL");
		readonly long _Magasin = ((long)new Random().Next(1, int.MaxValue) << 14) | 1;
		readonly SmtpResponder _Smtp = new SmtpResponder();
		readonly ServiceTest _Service;

		/// <summary>
		/// Comme au démarrage du programme et du service : les plug-ins des messages et des réglages de mail.
		/// </summary>
		static MessagesTests()
		{
			PluginManager.DefaultManager.LoadPlugins(typeof(UMessage).Assembly, true);
			PluginManager.DefaultManager.LoadPlugins(typeof(ralrifen_GestionStock.PluginParametres).Assembly, true);
			PluginManager.DefaultManager.LoadPlugins(typeof(PlugInfos).Assembly, true);
			PluginManager.DefaultManager.InitPlugins();
		}

		public MessagesTests()
		{
			if (string.IsNullOrEmpty(Url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			Sql("INSERT INTO magasin (no_magasin, nom, mail1) VALUES (@p0, 'Boutique', 'boutique@exemple.test')", _Magasin);
			_Service = new ServiceTest(Url, _Magasin.ToString());
			_Service.Server.Daemon.Config.RemoteConfiguration.SmtpPort = _Smtp.Port;
			ParamsSet set = new ParamsSet();
			PluginManager.DefaultManager.SetParamsList(set);
			Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), _Magasin.ToString(), "1");
		}

		public void Dispose()
		{
			Parametre.CurrentUser.Params = null;
			SGBDM.ListeConnexions.CloseConnections(new ProgressTraitment());
			_Service.Dispose();
			_Smtp.Dispose();
			Sql("DELETE FROM magasin WHERE no_magasin = @p0", _Magasin);
			Sql("DELETE FROM imessageprofil WHERE no_profil = @p0 AND no_imessage IN (SELECT no_imessage FROM imessage WHERE subject = 'Problème temporaire d''envoi')", 1);
			Sql("DELETE FROM imessage WHERE subject = 'Problème temporaire d''envoi' AND no_imessage NOT IN (SELECT no_imessage FROM imessageprofil)", 1);
		}

		static object Sql(string Sql, long No)
		{
			using (DbConnection cnx = StringSQL.CreateConnection(VNWURL.FromString(Url)))
			{
				cnx.Open();
				using (DbCommand cmd = cnx.CreateCommand())
				{
					cmd.CommandText = Sql;
					DbParameter p = cmd.CreateParameter();
					p.ParameterName = "p0";
					p.Value = No;
					cmd.Parameters.Add(p);
					return cmd.ExecuteScalar();
				}
			}
		}

		/// <summary>
		/// La file du service exécute le message : sans la licence du service, le mail n'est pas envoyé,
		/// l'expéditeur en est averti dans sa messagerie et le message attend dans la file d'être renvoyé.
		/// </summary>
		[Fact]
		public void A_customer_message_by_mail_is_run_by_the_services_queue_and_held_there_without_the_services_licence()
		{
			Sql("INSERT INTO profil (no_profil, utilisateur) VALUES (@p0, 'test') ON CONFLICT DO NOTHING", 1);
			using (ContexteFrontEnd ctx = new ContexteFrontEnd(new ProgressTraitment()))
			{
				MetierClient c = MetierClient.CreateClient(ctx);
				c.SetMembreNom("Durand");
				c.SetMembreMail("anne.durand@exemple.test");
				Assert.True(c.SendMessage(ctx, true, false, "Votre commande", "Elle est arrivée en boutique."));
			}
			for (int i = 0; i < 300 && Sql("SELECT count(*) FROM imessageprofil JOIN imessage USING (no_imessage) WHERE no_profil = @p0 AND subject = 'Problème temporaire d''envoi'", 1) is long n && n == 0; i++)
				Thread.Sleep(100);
			Assert.Equal("INBOX", Sql("SELECT directory FROM imessageprofil JOIN imessage USING (no_imessage) WHERE no_profil = @p0 AND subject = 'Problème temporaire d''envoi'", 1));
			// The notice is written before the message goes back into the queue
			for (int i = 0; i < 100 && _Service.Server.Daemon.QueuedWorks.Count == 0; i++)
				Thread.Sleep(100);
			UMessage relance = (UMessage)Assert.Single(_Service.Server.Daemon.QueuedWorks).Value;
			Assert.Equal(new[] { "anne.durand@exemple.test" }, relance.Recipients);
			Assert.Equal(1, relance.BouncingNo);
			Assert.Empty(_Smtp.Messages);
		}
	}
}

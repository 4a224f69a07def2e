// Stand-in for the replicator service, which is not in the first commit: its host of cron tasks.
using System;
using System.Data.Common;
using System.IO;
using DalvaFen;
using DalvaFen.IO;
using IOLicence;
using logger;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using norroZo.Utilitaire;
using PlugIns;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace RepDaemon
{
	/// <summary>
	/// Hôte des tâches planifiées (PluginCronTache) : charge les plug-ins du dossier du programme,
	/// trouve une tâche par son nom d'entrée et l'exécute une fois, avec ses arguments, sur la base
	/// des réglages. La licence du service est lue d'abord, comme à la connexion.
	/// </summary>
	public class CronHost
	{
		public readonly RepDaemonSettings Settings;

		public CronHost(RepDaemonSettings Settings)
		{
			this.Settings = Settings;
		}

		/// <summary>
		/// Rend le message de la tâche ; sans licence vérifiable, FENBEZO_Exception 33554491.
		/// </summary>
		public string RunTask(string EntryName, string Config)
		{
			IOLicence.IOLicence licence;
			try
			{
				licence = new IOLicence.IOLicence();
				licence.LoadLicenceFromDisk(Settings.LicenceFile);
			}
			catch (Exception ex)
			{
				throw new FENBEZO_Exception(ex, RepDaemonServer.ErreurLicence);
			}
			CronTache tache = LoadTask(EntryName, Config);
			using (ContexteReplicateur ctx = CreateContext(licence, new Rights(true), tache.NoProfil))
			{
				ClesTLR(ctx);
				return tache.Run(ctx, Settings.HostName);
			}
		}

		/// <summary>
		/// Les clés des lignes de vente (ligvte.keytlr) que le service de tête donne, par lots, avant ses tâches.
		/// </summary>
		public static void ClesTLR(ContexteMetier Contexte)
		{
			while (evroBex.MetierDebit.CalculTLRKey(Contexte) > 0)
			{
			}
		}

		/// <summary>
		/// La tâche de l'entrée nommée, prise parmi les plug-ins du dossier du programme.
		/// </summary>
		public static CronTache LoadTask(string EntryName, string Config)
		{
			LoadPlugins();
			CronTache tache = CronTache.CreateFromOperation(EntryName);
			tache.Config = Config ?? "";
			return tache;
		}

		static bool _PluginsCharges;

		/// <summary>
		/// Les plug-ins du dossier du programme, chargés une fois.
		/// </summary>
		public static void LoadPlugins()
		{
			if (!_PluginsCharges)
			{
				_PluginsCharges = true;
				PluginManager.DefaultManager.LookForPlugins(Path.GetDirectoryName(typeof(CronHost).Assembly.Location), "*.dll", true, null, true);
				PluginManager.DefaultManager.InitPlugins();
			}
		}

		/// <summary>
		/// Contexte du service sur la base des réglages pour une tâche de NoProfil, avec ses paramètres
		/// (LoadParams), qui sont aussi, comme dans le programme après la connexion, ceux de
		/// l'utilisateur courant ; rendu à Dispose.
		/// </summary>
		public ContexteReplicateur CreateContext(IOLicence.IOLicence Licence, Rights Rights, string NoProfil = "")
		{
			ReplicationDaemon daemon = CreateDaemon(Licence, Rights);
			LoadParams(daemon, NoProfil);
			Parametre.CurrentUser.Params = daemon.Environment.UserParams;
			return daemon.CreateContext(new ProgressTraitment(), null);
		}

		/// <summary>
		/// Les paramètres que les plug-ins déclarent, lus pour le magasin du service et le profil
		/// NoProfil, et les caches du service. Un contexte reprend les paramètres de l'environnement
		/// du service à sa création : ils y sont posés d'abord.
		/// </summary>
		public void LoadParams(ReplicationDaemon daemon, string NoProfil)
		{
			ParamsSet set = new ParamsSet();
			PluginManager.DefaultManager.SetParamsList(set);
			SystemCaches.InitSystemCache(daemon.Caches, set);
			using (ContexteReplicateur lecture = daemon.CreateContext(new ProgressTraitment(), null))
			{
				daemon.Caches.InvalidateAll(lecture);
				daemon.Environment.UserParams = MetierParametre.LoadFromAllMagasinProfil(lecture, daemon.Licence, set, Settings.NoMagasin, NoProfil ?? "");
			}
		}

		/// <summary>
		/// Le service sur la base des réglages, dans sa zone (ZonePath), sa piste d'audit NF525 ouverte.
		/// </summary>
		public ReplicationDaemon CreateDaemon(IOLicence.IOLicence Licence, Rights Rights)
		{
			VNWURL url = VNWURL.FromString(Settings.BaseURL);
			RepEnvironment env = new RepEnvironment { NUR = Settings.NUR, NoReplicateur = Settings.NoReplicateur, NoMagasin = Settings.NoMagasin, Rights = Rights, IsTLR = true };
			ULog.AppLog.LogSystem.OpenAuditNF525(PisteAudit.Ouvrir(Settings));
			ReplicationDaemon daemon = new ReplicationDaemon(Licence, env, new SqlConnectionsPool { DbURL = url });
			daemon.Config.RemoteConfiguration = new RepRemoteConfig { SmtpHost = Settings.SmtpHost, SmtpPort = Settings.SmtpPort };
			daemon.Config.ZonePath = Path.GetFullPath(Settings.ZonePath);
			return daemon;
		}
	}
}

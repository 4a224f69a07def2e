// Stand-in for the replicator service, which is not in the first commit: its host of cron tasks.
using System;
using System.Data.Common;
using System.IO;
using DalvaFen;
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
			using (ContexteReplicateur ctx = CreateContext(licence, new Rights(true)))
				return tache.Run(ctx, Settings.HostName);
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

		/// <summary>
		/// Les plug-ins du dossier du programme, chargés une fois.
		/// </summary>
		public static void LoadPlugins()
		{
			if (PluginManager.DefaultManager.Plugins.Length == 0)
			{
				PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", true, null, true);
				PluginManager.DefaultManager.InitPlugins();
			}
		}

		/// <summary>
		/// Contexte du service sur la base des réglages, avec les paramètres que les plug-ins déclarent,
		/// lus pour le magasin du service ; rendu à Dispose.
		/// </summary>
		public ContexteReplicateur CreateContext(IOLicence.IOLicence Licence, Rights Rights)
		{
			ContexteReplicateur ctx = CreateDaemon(Licence, Rights).CreateContext(new ProgressTraitment(), null);
			ParamsSet set = new ParamsSet();
			PluginManager.DefaultManager.SetParamsList(set);
			ctx.RepEnvironment.UserParams = MetierParametre.LoadFromAllMagasinProfil(ctx, Licence, set, Settings.NoMagasin, "");
			return ctx;
		}

		/// <summary>
		/// Le service sur la base des réglages.
		/// </summary>
		public ReplicationDaemon CreateDaemon(IOLicence.IOLicence Licence, Rights Rights)
		{
			VNWURL url = VNWURL.FromString(Settings.BaseURL);
			RepEnvironment env = new RepEnvironment { NUR = Settings.NUR, NoReplicateur = Settings.NoReplicateur, NoMagasin = Settings.NoMagasin, Rights = Rights };
			return new ReplicationDaemon(Licence, env, new SqlConnectionsPool { DbURL = url });
		}
	}
}

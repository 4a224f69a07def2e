// Stand-in for the replicator service, which is not in the first commit: its /api/Core routes.
using System;
using System.Collections.Generic;
using System.Net;
using ApiPolaris.Core.Models;
using EmbeddedHttpServer.Exceptions;
using IOLicence;
using norroZo.Utilitaire;
using RepGestionBase;
using WebServiceCore.RestApi;

namespace RepDaemon
{
	[RestApiDoc("Service : identité, tâches planifiées, métriques des postes")]
	[RestApiNeedSession]
	public class ApiCore : IRestAPI
	{
		readonly ApiHost _Host;
		readonly HashSet<string> _Envois = new HashSet<string>();

		public ApiCore(ApiHost Host)
		{
			_Host = Host;
		}

		[RestApi(Route = "Service/Identity")]
		[RestApiDoc("Identité du service et son magasin")]
		public ServiceIdentity GetIdentity(ContexteReplicateur ctx)
		{
			RepDaemonSettings s = _Host.Settings;
			long.TryParse(s.NoMagasin, out long noMagasin);
			return new ServiceIdentity { HostName = s.HostName, NUR = s.NUR, NoReplicateur = s.NoReplicateur, NoMagasin = s.NoMagasin, NomMagasin = ctx.SqlQueryScalar<string>("SELECT nom FROM magasin WHERE no_magasin = {0}", noMagasin) };
		}

		[RestApi(Route = "Service/RunCronTask")]
		[RestApiDoc("Exécute tout de suite la tâche planifiée noTask (table crontab)")]
		public void PostRunCronTask([RestApiBodyParam] long noTask, ContexteReplicateur ctx)
		{
			CronTaskDefinition def = CronTache.LoadDefinitionAsync(ctx, noTask).Result;
			if (def == null)
				throw new HttpErrorException(HttpStatusCode.NotFound, "Tâche planifiée inconnue : " + noTask, true);
			CronHost.LoadPlugins();
			CronTache tache = CronTache.CreateFromDefinition(def);
			using (ContexteReplicateur proprietaire = new CronHost(_Host.Settings).CreateContext(_Host.Daemon.Licence, _Host.Daemon.Environment.Rights, tache.NoProfil))
				tache.Run(proprietaire, _Host.Settings.HostName);
		}

		[RestApi(Route = "Terminal/Metrics")]
		[RestApiDoc("Métriques d'un poste ; un envoi déjà reçu (idempotentReference) est ignoré")]
		public void PostMetrics([RestApiBodyParam] List<MetricData> metrics, string idempotentReference = null)
		{
			lock (_Envois)
				if (idempotentReference != null && !_Envois.Add(idempotentReference))
					return;
			foreach (MetricData m in metrics)
				MetricsManager.App.Collect(m.Code, m.Value, false);
		}
	}
}

// Stand-in for the replicator service, which is not in the first commit: its /api/Core routes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ApiPolaris.Core.Models;
using EmbeddedHttpServer.Exceptions;
using IOLicence;
using norroZo.Core;
using norroZo.IMail;
using norroZo.Utilitaire;
using RepGestionBase;
using WebServiceCore.RestApi;
using static norroZo.Core.MetierAppAccess;

namespace RepDaemon
{
	[RestApiDoc("Service : accès applicatifs, identité, applications web, tâches planifiées, métriques des postes")]
	[RestApiNeedSession]
	public class ApiCore : IRestAPI
	{
		readonly ApiHost _Host;
		readonly HashSet<string> _Envois = new HashSet<string>();

		public ApiCore(ApiHost Host)
		{
			_Host = Host;
		}

		[RestApi(Route = "App/Applications")]
		[RestApiDoc("Les applications du catalogue du service")]
		public List<AppInfo> GetApplications()
		{
			return MetierAppAccess.GetApplications().ToList();
		}

		[RestApi(Route = "App/Binding")]
		[RestApiDoc("Valide l'association de l'accès applicatif du code PIN et rend ses données de connexion")]
		public AppIdResponse GetBinding(ContexteReplicateur ctx, string pinCode)
		{
			MetierAppAccess acces = int.TryParse(pinCode, out int pin) ? MetierAppAccess.LoadFromPinCode(ctx, pin) : null;
			if (acces == null)
				throw new HttpErrorException(HttpStatusCode.NotFound, "Code PIN inconnu ou expiré", true);
			(string guid, string cle, string secret) = acces.ValidateAssociation(ctx);
			return new AppIdResponse { URL = _Host.WebServiceURI, AccessURL = acces.GetAppUrl(ctx), Guid = guid, Secret = secret, SharedKey = cle };
		}

		[RestApi(Route = "App/Binding")]
		[RestApiDoc("Nouvelle association de l'accès applicatif guid : rend le code PIN, envoyé aussi à sendto")]
		public AppBindResponse PutBinding([RestApiBodyParam] string guid, ContexteReplicateur ctx, string sendto = null)
		{
			MetierAppAccess acces = MetierAppAccess.LoadFromGuid(ctx, guid)
				?? throw new HttpErrorException(HttpStatusCode.NotFound, "Accès applicatif inconnu", true);
			string pin = acces.NewAssociation(ctx);
			if (!string.IsNullOrEmpty(sendto))
			{
				UMessage mail = new UMessage { Subject = "Code PIN d'association", BigBody = pin, SystemName = _Host.Settings.HostName, SenderName = _Host.Settings.HostName };
				mail.AddRecipient(sendto);
				CronHost.LoadPlugins();
				ctx.EnqueueWork(mail);
			}
			return new AppBindResponse { URL = _Host.WebServiceURI, PinCode = pin };
		}

		[RestApi(Route = "App/CurrentEndpointInfo")]
		[RestApiDoc("Le point d'accès de l'appel")]
		public CurrentEndpointInfo GetCurrentEndpointInfo()
		{
			return new CurrentEndpointInfo();
		}

		[RestApi(Route = "App/Notifications")]
		[RestApiDoc("Les notifications de la session (une session ouverte par le service n'en reçoit pas)")]
		public List<WebServiceSession.Notification> GetNotifications()
		{
			return new List<WebServiceSession.Notification>();
		}

		[RestApi(Route = "App/PushSubscription")]
		[RestApiDoc("Abonnement aux notifications poussées de l'accès applicatif de la session")]
		public void PostPushSubscription([RestApiBodyParam] string subscription)
		{
			throw new HttpErrorException(HttpStatusCode.Forbidden, "Cette session n'est pas celle d'un accès applicatif", true);
		}

		[RestApi(Route = "App/SharedKeyProof")]
		[RestApiNeedSession(false)]
		[RestApiDoc("Preuve du certificat du service par la clé partagée de l'accès guid ; null si l'accès est inconnu")]
		public string GetSharedKeyProof(ContexteReplicateur ctx, string guid)
		{
			if (MetierAppAccess.LoadFromGuid(ctx, guid ?? "")?.GetAppAccessSharedKey() == null)
				return null;
			// Ce remplaçant sert l'API en HTTP, sans certificat à prouver.
			throw new HttpErrorException(HttpStatusCode.NotFound, "Le service ne présente pas de certificat hors HTTPS", true);
		}

		[RestApi(Route = "Service/WebAppsStatus")]
		[RestApiDoc("Les applications web du service")]
		public List<WebApp> GetWebAppsStatus()
		{
			return MetierAppAccess.GetApplications(AppInfo.AppType.App).Select(a => new WebApp()).ToList();
		}

		[RestApi(Route = "Service/WebAppsStatus/{webAppName}")]
		[RestApiDoc("Une application web du service par son nom")]
		public WebApp GetWebAppStatus(string webAppName)
		{
			if (!MetierAppAccess.GetApplications(AppInfo.AppType.App).Any(a => a.Id == webAppName))
				throw new HttpErrorException(HttpStatusCode.NotFound, "Application web inconnue : " + webAppName, true);
			return new WebApp();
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

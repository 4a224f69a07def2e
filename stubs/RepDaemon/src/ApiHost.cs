// Stand-in for the replicator service, which is not in the first commit: its REST API host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using DalvaFen;
using EmbeddedHttpServer;
using EmbeddedHttpServer.Core;
using EmbeddedHttpServer.Utils;
using IOLicence;
using RepGestionBase;
using TemplateObjet;
using WebServiceCore.RestApi;

namespace RepDaemon
{
	/// <summary>
	/// Les API REST du service (/api/Core, /api/Ticket, /api/WebConnect, /api/Barcode, /api/Medias, /api/Media, /api/Bdd, /api/Files), servies par le
	/// RestAPIManager de WebServiceCore sur le serveur HTTP d'EmbeddedHttpServer, avec leur
	/// documentation (/api, doc.json). Une clé d'application (X-API-Key) ouvre une session comme une
	/// connexion : la licence du service est lue d'abord, et sans licence vérifiable le refus porte
	/// l'erreur 33554491. Un jeton (X-API-Token) désigne une session ouverte par OpenSession, appel
	/// fait dans le même processus.
	/// </summary>
	public class ApiHost : IDisposable
	{
		public readonly RepDaemonSettings Settings;
		public readonly ReplicationDaemon Daemon;
		readonly HttpServer _Server;

		/// <summary>
		/// Session de l'API : les droits de l'utilisateur et la configuration WebConnect de l'application.
		/// </summary>
		public class Session : WebSession
		{
			public readonly WebConnectConfig WebConnect;

			public Session(Rights Rights, WebConnectConfig WebConnect)
			{
				_Rights = Rights;
				_GrantedApi = new HashSet<string> { "Core", "Ticket", "WebConnect", "Barcode", "Medias", "Media", "Logs", "Bdd", "Files" };
				this.WebConnect = WebConnect;
			}

			public override bool CheckIdentity(string secret)
			{
				return false;
			}

			public override Task<(HttpStatusCode status, RestApiError error)> CollectEnvironmentAsync(ProgressTraitment pgLoad, HttpResponse response)
			{
				return Task.FromResult<(HttpStatusCode, RestApiError)>((HttpStatusCode.OK, null));
			}
		}

		class Manager : RestAPIManager
		{
			readonly ApiHost _Host;

			public Manager(ApiHost Host) : base(Host._Server, Host.Daemon)
			{
				_Host = Host;
			}

			protected override Task<RestApiResult<WebSession>> OnSessionOpenRequiredAsync(ProgressTraitment tt, HttpResponse lnk, string sessionUid, string sessionSecret)
			{
				RestApiResult refus;
				try
				{
					new IOLicence.IOLicence().LoadLicenceFromDisk(_Host.Settings.LicenceFile);
					refus = new RestApiResult(HttpStatusCode.Forbidden, "Ce remplaçant du service n'ouvre pas de session d'application");
				}
				catch (Exception ex)
				{
					while (ex.InnerException != null)
						ex = ex.InnerException;
					refus = new RestApiResult(HttpStatusCode.Forbidden, ex.Message);
					refus.Result.Error = RepDaemonServer.ErreurLicence;
				}
				return Task.FromResult<RestApiResult<WebSession>>(refus);
			}
		}

		public ApiHost(RepDaemonSettings Settings, ReplicationDaemon Daemon)
		{
			this.Settings = Settings;
			this.Daemon = Daemon;
			if (MetricsManager.App == null)
				MetricsManager.App = new MetricsManager(null, null, false);
			_Server = new HttpServer("repdaemon-api", new ProgressTraitment());
			_Server.Configuration.BindAddresses.Add(new ListenAddressDirective(IPAddress.Parse(Settings.Listen), Settings.ApiPort, false));
			_Server.SetSessionManager(new HttpSessionsManager());
			Manager api = new Manager(this);
			api.SetInjectionResolver<ContexteReplicateur>(a =>
			{
				ContexteReplicateur ctx = Daemon.CreateContext(new ProgressTraitment(), null);
				a.CleanUpCallback = ctx.Dispose;
				return ctx;
			});
			api.AddAPIFromInstance("Core", "/api/Core", new ApiCore(this));
			api.AddAPIFromInstance("Ticket", "/api/Ticket", new ApiTicket());
			api.AddAPIFromInstance("WebConnect", "/api/WebConnect", new ApiWebConnect());
			api.AddAPIFromInstance("Barcode", "/api/Barcode", new ApiBarcode());
			api.AddAPIFromInstance("Medias", "/api/Medias", new ApiMedias());
			api.AddAPIFromInstance("Media", "/api/Media", new ApiMedia());
			api.AddAPIFromInstance("Logs", "/api/Logs", new ApiLogs(this));
			api.AddAPIFromInstance("Bdd", "/api/Bdd", new ApiBdd(this));
			api.AddAPIFromInstance("Files", "/api/Files", new ApiFiles(this));
			api.PublishDoc("/api", false);
		}

		/// <summary>
		/// Le serveur tourne hors du contexte de synchronisation de l'appelant.
		/// </summary>
		public void Start()
		{
			Task.Run(() => _Server.RunAsync());
		}

		/// <summary>
		/// Adresse de l'API web (WebServiceURI), une fois le serveur à l'écoute.
		/// </summary>
		public string WebServiceURI
		{
			get { return "http://" + Settings.Listen + ":" + (Settings.ApiPort != 0 ? Settings.ApiPort : _Server.CurrentlyListenOn.First().Port); }
		}

		/// <summary>
		/// Ouvre une session de l'API et rend son jeton.
		/// </summary>
		public string OpenSession(Rights Rights, WebConnectConfig WebConnect = null)
		{
			Session session = new Session(Rights, WebConnect ?? new WebConnectConfig());
			_Server.SessionsManager.RegisterSession(session);
			return session.ID;
		}

		public void Dispose()
		{
			_Server.Stop(5);
		}
	}
}

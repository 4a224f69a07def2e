namespace EmbeddedHttpServer.Core
{
	using logger;
	using System;
	using System.Collections.Generic;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;
	using System.Threading.Tasks;

	/// <summary>
	/// Définition d'un point d'entrée TCP/IP qu'un serveur HTTP peut renseigner.
	/// </summary>
	internal class HttpServerSlot
	{
		internal readonly HttpServer _HttpServer;
		private readonly TcpListener _TcpListener;
		/// <summary>
		/// Réception gérée avec SSL ou non
		/// </summary>
		internal readonly bool _IsSSL;
		private bool _IsClosed = false;
		private bool _IsStopped = false;
		private readonly HashSet<HttpClientSlot> _Clients = new HashSet<HttpClientSlot>();
		internal readonly IOStats _IOStats;

		/// <summary>
		/// Serveur web d'origine
		/// </summary>
		public HttpServer HttpServer
		{
			get
			{
				return this._HttpServer;
			}
		}
		/// <summary>
		/// Vrai si ce slot s'exécute en mode HTTPS
		/// </summary>
		public bool IsSSL { get { return _IsSSL; } }
		/// <summary>
		/// Retourne le point d'écoute
		/// </summary>
		public IPEndPoint LocalEndPoint { get { return _TcpListener.LocalEndpoint as IPEndPoint; } }

		/// <summary>
		/// Création d'un slot
		/// </summary>
		/// <param name="Server">Serveur web auquel cette réception est rattachée</param>
		/// <param name="tcpListener">Ecouteur TCP</param>
		/// <param name="isSSL">Activation du SSL sur ce canal</param>
		/// <param name="statistics">Tableau de surveillance pour les entrées et sorties sur ce canal</param>
		public HttpServerSlot(HttpServer Server, TcpListener tcpListener, bool isSSL, IOStats statistics)
		{
            _TcpListener = tcpListener;
            this._HttpServer = Server;
			_IsSSL = isSSL;
			_IOStats = statistics;
        }
		
		/// <summary>
		/// Retourne une description de ce canal d'écoute pour permettre sa reprise ultérieure
		/// </summary>
		/// <returns></returns>
		public ListenAddressDirective GetListenAddressDirective()
		{
			TcpListener tcpL = this._TcpListener;
			if (tcpL != null)
			{
				IPEndPoint ip = tcpL.LocalEndpoint as IPEndPoint;
				if (ip != null)
				{
					return new ListenAddressDirective(ip.Address, ip.Port, this.IsSSL);
				}
			}
			return new ListenAddressDirective();
		}
		/// <summary>
		/// Retourne une chaîne décrivant l'écoute
		/// </summary>
		/// <returns>chaîne décrivant l'écoute</returns>
		public override string ToString()
		{
			StringBuilder txt = new StringBuilder();
			txt.Append(this._TcpListener.LocalEndpoint.ToString());
			if (this.IsSSL)
				txt.Append(" ssl");
			return txt.ToString();
		}

		/// <summary>
		/// Ferme les connexions en attente
		/// </summary>
		/// <param name="ipAddress">Adresse du client à rejeter ou tous si null</param>
		/// <param name="immediate">Fermer immédiatement ou après l'exécution de la requête en cours</param>
		public void CloseClients(IPAddress ipAddress = null, bool immediate = false)
		{
			// Iterating under the lock must not wait on Detach from another thread, because
			// client.Close may end in Detach, which needs the same lock. Because the lock is
			// re-entrant, a synchronous Detach from Close would modify the set during enumeration,
			// so the set is copied under the lock and the clients are closed from the copy.
			List<HttpClientSlot> clients;
			lock (this._Clients)
			{
				clients = new List<HttpClientSlot>(this._Clients);
			}
			foreach (HttpClientSlot client in clients)
			{
				// The comparison is made against each client's remote address. Null means
				// every client on this listener is closed.
				if (ipAddress == null || ipAddress.Equals(client.RemoteEndPoint.Address))
					client.Close(immediate);
			}
		}
		/// <summary>
		/// Collecte les informations d'utilisation
		/// </summary>
		/// <param name="results"></param>
		public void CollectUsages(List<HttpUsage> results)
		{
			lock (this._Clients)
			{
				foreach (HttpClientSlot client in this._Clients)
				{
					results.Add(client.GetUsage());
				}
			}
		}

		/// <summary>
		/// Attache un client a une réception
		/// </summary>
		/// <param name="httpClientSlot">Client HTTP à attacher à cette réception</param>
		/// <returns>Le client HTTP activé</returns>
		internal HttpClientSlot Attach(HttpClientSlot httpClientSlot)
		{
			lock (this._Clients)
			{
				this._Clients.Add(httpClientSlot);
			}
			return httpClientSlot;
		}
		internal HttpClientSlot Detach(HttpClientSlot httpClientSlot)
		{
			lock (this._Clients)
			{
				this._Clients.Remove(httpClientSlot);
			}
			return httpClientSlot;
		}
		internal void Start()
		{
			this._IsClosed = false;
			this._TcpListener.Start();
		}
		/// <summary>
		/// Méthode du thread asynchrone d'attente sur ce port et de fabrication des canaux de connexion approprié
		/// </summary>
		internal async Task RunAsync()
		{
			try
			{
				this._IsStopped = false;
				while (!this._IsClosed)
				{
					// Stop() calls TcpListener.Stop, which makes this await throw. That exception
					// ends the loop, and it is not logged because _IsClosed is already set.
					TcpClient newTcpClient = await this._TcpListener.AcceptTcpClientAsync();
					// A connection accepted while stopping is not served.
					if (!this._IsClosed)
					{
						ULog uLog = this._HttpServer.Logs;
						IPEndPoint remote = null;
						try
						{
							remote = newTcpClient.Client.RemoteEndPoint as IPEndPoint;
							uLog = this._HttpServer.Logs.CreateLogOperation();
							uLog.SetInformation(null, 0, null, null, remote);
							// Banned addresses are dropped at accept time, before any HTTP is
							// read.
							if (this._HttpServer.GetIsBanned(remote.Address) != null)
							{
								newTcpClient.Close();
								newTcpClient.Dispose();
							}
							else
							{
								// The client task is not awaited, so the accept loop immediately
								// waits for the next connection. The client is attached before it
								// runs so that CloseClients and CollectUsages see it.
								Attach(new HttpClientSlot(this, uLog, newTcpClient)).RunAsync();
							}
						}
						catch (Exception ex)
						{
							uLog.Error(ex, "impossible de démarrer une connexion avec {0}", remote == null ? "?" : remote.ToString());
							newTcpClient.Close();
							newTcpClient.Dispose();
						}
					}
				}
			}
			catch (Exception ex)
			{
				if (!this._IsClosed)
				{
					this._HttpServer.Logs.Error(ex, "impossible d'écouter sur le support {0}", this);
				}
			}
			finally
			{
				// Stop() polls this flag to know the accept loop has ended, including when it
				// ended by an exception.
				this._IsStopped = true;
			}
		}
		/// <summary>
		/// Désactivation du canal
		/// </summary>
		/// <param name="timeout">Durée en secondes avant expiration automatique de l'arrêt</param>
		internal async Task Stop(int timeout = 30)
		{
			_IsClosed = true;
			_TcpListener.Stop();
			// The wait is polled once per second, so it returns up to a second late. If the loop
			// has not ended within the timeout (default 30 s), TimeoutException is thrown.
			var endWait = DateTime.UtcNow.AddSeconds(timeout);
			while (DateTime.UtcNow < endWait)
			{
				if (this._IsStopped)
					return;
				await Task.Delay(1000).ConfigureAwait(false);
			}
			throw new TimeoutException();
		}
	}
}

// Stand-in for the replicator service, which is not in the first commit: the TCP server.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DalvaFen;
using IOLicence;
using NetworkLayer.Utilitaires;
using RepClient;
using RepClient.RepMessaging;
using RepGestionBase;
using RepGestionBase.Replication;
using TemplateObjet;

namespace RepDaemon
{
	/// <summary>
	/// Remplaçant du service de réplication : il parle le protocole de RepClient sur 127.0.0.1,
	/// rend la liste des profils (table profil) et répond au PING. La licence du service est lue
	/// par IOLicence à chaque ouverture de liaison (avec ou sans utilisateur, hors installation
	/// d'une licence) et à chaque INSTALL ; sans licence vérifiable le refus porte l'erreur 33554491. WRITEBASE, TRANSACTION, COMMIT et ROLLBACK ne
	/// sont exécutés (ContexteReplicateur) que sur une liaison dont la session a été ouverte par
	/// OpenSession, appel fait dans le même processus.
	/// </summary>
	public partial class RepDaemonServer : IDisposable
	{
		public const int ErreurLicence = 33554491;

		public readonly RepDaemonSettings Settings;
		private readonly TcpListener _Listener;
		private readonly Dictionary<IPEndPoint, Session> _Sessions = new Dictionary<IPEndPoint, Session>();
		private string _MagicNumber;
		/// <summary>Heure de la dernière écriture exécutée (au départ, celle du départ : ce qui est en base est à relire).</summary>
		private DateTime _DerniereEcriture = DateTime.Now;

		private class Session
		{
			public string Id;
			public string NoProfil;
			public DbConnection Connection;
			public ContexteReplicateur Contexte;
		}

		static RepDaemonServer()
		{
			// Les instructions de gestion que les postes envoient (WRITEBASE) s'inscrivent auprès du sérialiseur des jobs.
			foreach (Type t in new[] { typeof(ralrifen_GestionStock.Metier.Gestion.InsGrandTicket), typeof(ralrifen_GestionStock.Metier.Gestion.InstMajBon), typeof(ralrifen_GestionStock.Metier.Gestion.InstMajCdeCliMagic), typeof(ralrifen_GestionStock.Metier.Gestion.InstQuanrantaineWithCondition) })
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
		}

		public RepDaemonServer(RepDaemonSettings Settings)
		{
			this.Settings = Settings;
			_Listener = new TcpListener(IPAddress.Parse(Settings.Listen), Settings.Port);
		}

		public IPEndPoint LocalEndPoint
		{
			get { return (IPEndPoint)_Listener.LocalEndpoint; }
		}

		public void Start()
		{
			_MagicNumber = new IOLicenceKeeper().GetMagicNumber();
			logger.ULog.AppLog.LogSystem.OpenAuditNF525(PisteAudit.Ouvrir(Settings));
			_Listener.Start();
			_DemarrerFile();
			new Thread(_Accept) { IsBackground = true, Name = "RepDaemon" }.Start();
		}

		private void _Accept()
		{
			try
			{
				while (true)
				{
					TcpClient client = _Listener.AcceptTcpClient();
					new Thread(_Serve) { IsBackground = true }.Start(client);
				}
			}
			catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
			{
			}
		}

		private void _Serve(object State)
		{
			TcpClient client = (TcpClient)State;
			IPEndPoint peer = (IPEndPoint)client.Client.RemoteEndPoint;
			try
			{
				using (client)
				{
					NetworkStream stream = client.GetStream();
					lock (_Clients)
						_Clients[peer] = stream;
					RepMessage.BuildAnswer(RepAnswerCode.Hello, _MagicNumber, _Infos().ToXml()).WriteTo(stream);
					RepMessage query;
					while ((query = RepMessage.ReadFrom(stream)) != null)
						_Answer(peer, query).WriteTo(stream);
				}
			}
			catch (Exception ex) when (ex is System.IO.IOException || ex is ObjectDisposedException)
			{
			}
			finally
			{
				lock (_Clients)
					_Clients.Remove(peer);
				_CloseSession(peer);
			}
		}

		private RepMessage _Answer(IPEndPoint Peer, RepMessage Query)
		{
			try
			{
				switch (Query.Query)
				{
					case "LOGIN":
						return _Login(SerializableXml<RepLogin>.LoadFromXMLWithError(Query.Datas));
					case "profiles":
						return _Profiles();
					case "PING":
						return RepMessage.BuildAnswer(RepAnswerCode.OK, "");
					case "querycache":
						// Dernière modification des tables demandées : celle de la dernière écriture du service.
						string derniere = StringSQL.FormatSQLDateTime(_DerniereEcriture);
						return RepMessage.BuildAnswer(RepAnswerCode.OK, "", Query.Datas ?? "", derniere, derniere);
					case "INSTALL":
						return _Install(Query.Datas);
					case "PASSWORD":
					case "LIVEMSG":
					case "ISOLATION":
					case "MODEECOLE":
					case "ENQUEUE":
					case "PUTFILE":
					case "APPENDFILE":
					case "DELFILE":
						return _Commande(Peer, Query);
					case "WRITEBASE":
					case "TRANSACTION":
					case "COMMIT":
					case "ROLLBACK":
					case "TRAITMENT":
						Session session;
						lock (_Sessions)
							_Sessions.TryGetValue(Peer, out session);
						if (session == null)
							return RepMessage.BuildAnswer(RepAnswerCode.Error, "Aucune session ouverte sur cette liaison");
						lock (session)
						{
							RepMessage reponse = _Execute(session.Contexte, Query);
							_DerniereEcriture = DateTime.Now;
							return reponse;
						}
					default:
						return RepMessage.BuildAnswer(RepAnswerCode.Error, "Commande inconnue : " + Query.Query);
				}
			}
			catch (Exception ex)
			{
				return RepMessage.BuildAnswer(RepAnswerCode.Error, new RepError(ex).ToXml());
			}
		}

		/// <summary>
		/// Un utilisateur vide ouvre la liaison sans session ; comme un utilisateur, il demande la
		/// licence du service, sauf pour installer une licence (bInstallMode).
		/// </summary>
		private RepMessage _Login(RepLogin Login)
		{
			if (string.IsNullOrEmpty(Login.User) && Login.Config.bInstallMode)
				return RepMessage.BuildAnswer(RepAnswerCode.OK, "");
			try
			{
				IOLicence.IOLicence licence = new IOLicence.IOLicence();
				licence.LoadLicenceFromDisk(Settings.LicenceFile);
			}
			catch (Exception ex)
			{
				return RepMessage.BuildError(ErreurLicence, _Message(ex));
			}
			if (string.IsNullOrEmpty(Login.User))
				return RepMessage.BuildAnswer(RepAnswerCode.OK, "");
			return RepMessage.BuildAnswer(RepAnswerCode.Error, "Ce remplaçant du service n'ouvre pas de session utilisateur");
		}

		/// <summary>
		/// INSTALL «clé clé-clé-clé-clé-clé licence_base64» : la licence est lue par IOLicence.
		/// </summary>
		private RepMessage _Install(string Args)
		{
			string[] args = (Args ?? "").Split(' ');
			try
			{
				IOLicence.IOLicence.CreateLicenceFromString(Encoding.UTF8.GetString(Convert.FromBase64String(args[args.Length - 1])));
			}
			catch (Exception ex)
			{
				return RepMessage.BuildError(ErreurLicence, _Message(ex));
			}
			return RepMessage.BuildAnswer(RepAnswerCode.Error, "Ce remplaçant du service n'installe pas de licence");
		}

		private static string _Message(Exception ex)
		{
			while (ex.InnerException != null)
				ex = ex.InnerException;
			return ex.Message;
		}

		private DbConnection _Connect()
		{
			DbConnection cnx = StringSQL.CreateConnection(VNWURL.FromString(Settings.BaseURL));
			cnx.Open();
			return cnx;
		}

		private RepMessage _Profiles()
		{
			List<string> profils = new List<string>();
			using (DbConnection cnx = _Connect())
			using (DbCommand cmd = cnx.CreateCommand())
			{
				cmd.CommandText = "SELECT no_profil, utilisateur, icon FROM profil WHERE quarantaine = 0 ORDER BY utilisateur";
				using (DbDataReader r = cmd.ExecuteReader())
					while (r.Read())
						profils.Add(new RepProfil
						{
							No_Profil = Convert.ToString(r["no_profil"]),
							CompleteName = Convert.ToString(r["utilisateur"]),
							ProfilIcon = Convert.ToString(r["icon"])
						}.ToXml());
			}
			return RepMessage.BuildAnswer(RepAnswerCode.ProfilsList, "", profils.ToArray());
		}

		/// <summary>
		/// Les écritures d'une session : le job et la transaction passent par ContexteReplicateur.
		/// </summary>
		private RepMessage _Execute(ContexteReplicateur Contexte, RepMessage Query)
		{
			switch (Query.Query)
			{
				case "WRITEBASE":
					RepJob job = SerializableXml<RepJob>.LoadFromXMLWithError(Query.Datas);
					return RepMessage.BuildAnswer(RepAnswerCode.OK, Contexte.SendToReplicateur(job).ToXml());
				case "TRANSACTION":
					return RepMessage.BuildAnswer(RepAnswerCode.OK, Contexte.Transaction(Convert.ToBoolean(Query.Datas)).TransactionName);
				case "COMMIT":
					return RepMessage.BuildAnswer(RepAnswerCode.OK, Contexte.Commit().ToXml());
				case "TRAITMENT":
					return RepMessage.BuildAnswer(RepAnswerCode.OK, _Traitement(Contexte, Query.Datas));
				default:
					Contexte.RollBack();
					return RepMessage.BuildAnswer(RepAnswerCode.OK, "");
			}
		}

		/// <summary>
		/// Ouvre une session sur la liaison venue de Client (le poste vu par le service), pour le
		/// profil NoProfil : ses écritures vont à la base des réglages. Rend l'identifiant de la session.
		/// </summary>
		public string OpenSession(IPEndPoint Client, string NoProfil = "")
		{
			DbConnection cnx = _Connect();
			RepEnvironment env = new RepEnvironment { NUR = Settings.NUR, NoReplicateur = Settings.NoReplicateur, NoMagasin = Settings.NoMagasin, IsTLR = true };
			Session session = new Session { Id = Guid.NewGuid().ToString("N"), NoProfil = NoProfil, Connection = cnx, Contexte = new ContexteReplicateur(new ProgressTraitment(), env, cnx) };
			lock (_Sessions)
			{
				_CloseSession(Client);
				_Sessions[Client] = session;
			}
			return session.Id;
		}

		private void _CloseSession(IPEndPoint Client)
		{
			Session session;
			lock (_Sessions)
			{
				if (!_Sessions.TryGetValue(Client, out session))
					return;
				_Sessions.Remove(Client);
			}
			lock (session)
			{
				session.Contexte.Dispose();
				session.Connection.Dispose();
			}
		}

		public void Dispose()
		{
			_Listener.Stop();
			_File?.Dispose();
			List<IPEndPoint> clients;
			lock (_Sessions)
				clients = new List<IPEndPoint>(_Sessions.Keys);
			foreach (IPEndPoint c in clients)
				_CloseSession(c);
		}
	}
}

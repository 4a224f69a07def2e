// Stand-in for the replicator service, which is not in the first commit: the commands of the program's windows.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using DalvaFen;
using IOLicence;
using logger;
using RepClient;
using RepClient.RepMessaging;
using RepGestionBase;
using TemplateObjet;

namespace RepDaemon
{
	/// <summary>
	/// Commandes d'une session : PASSWORD «ancien\nnouveau» (mot de passe du profil, gardé en empreinte
	/// dans profil.motdepasse), LIVEMSG «YES|NO texte» (relayé aux postes connectés en notification MSG),
	/// ISOLATION et MODEECOLE «ISOLATE|ISOLATERAPIDE|REJOIN|RESET» (modes du service, rendus aux postes
	/// en notification SERVICEINFOS), ENQUEUE «date» + travail XML (file du service, exécutée chaque seconde),
	/// PUTFILE, APPENDFILE et DELFILE «nom» (fichiers envoyés par blocs dans la zone du service).
	/// </summary>
	public partial class RepDaemonServer
	{
		private readonly Dictionary<IPEndPoint, NetworkStream> _Clients = new Dictionary<IPEndPoint, NetworkStream>();
		private readonly object _Modes = new object();
		private bool _Isolation, _ModeEcole;
		private ReplicationDaemon _Daemon;
		private Timer _File;

		/// <summary>
		/// Le service vu par les travaux qu'on lui confie et par son API web : ses paramètres, ceux de son
		/// magasin, lus à la première demande ; sa file est exécutée chaque seconde.
		/// </summary>
		public ReplicationDaemon Daemon
		{
			get
			{
				lock (_Modes)
				{
					if (_Daemon == null)
					{
						CronHost hote = new CronHost(Settings);
						ReplicationDaemon daemon = hote.CreateDaemon(null, new Rights(true));
						hote.LoadParams(daemon, "");
						_Daemon = daemon;
						_AppliquerModes();
					}
					return _Daemon;
				}
			}
		}

		private RepServerInfos _Infos()
		{
			return new RepServerInfos { HostName = Settings.HostName, NUR = Settings.NUR, BaseNUR = Settings.NUR, NoReplicateur = Settings.NoReplicateur, NoMagasin = Settings.NoMagasin, IsMasterRep = true, IsolatedMode = _Isolation, ModeEcoleCaisse = _ModeEcole };
		}

		private void _DemarrerFile()
		{
			_File = new Timer(delegate
			{
				try
				{
					_Daemon?.RunQueuedWorks(DateTime.UtcNow);
				}
				catch (Exception ex)
				{
					ULog.AppLog.Warning(ex, "File des travaux du service");
				}
			}, null, 1000, 1000);
		}

		/// <summary>
		/// La notification aux postes connectés, à ceux qui ont une session seulement si Session.
		/// </summary>
		private void _Notifier(RepMessage Notice, bool Session)
		{
			List<KeyValuePair<IPEndPoint, NetworkStream>> clients;
			lock (_Clients)
				clients = new List<KeyValuePair<IPEndPoint, NetworkStream>>(_Clients);
			foreach (KeyValuePair<IPEndPoint, NetworkStream> c in clients)
			{
				lock (_Sessions)
					if (Session && !_Sessions.ContainsKey(c.Key))
						continue;
				try
				{
					Notice.WriteTo(c.Value);
				}
				catch (Exception ex) when (ex is System.IO.IOException || ex is ObjectDisposedException)
				{
				}
			}
		}

		private RepMessage _Commande(IPEndPoint Peer, RepMessage Query)
		{
			Session session;
			lock (_Sessions)
				_Sessions.TryGetValue(Peer, out session);
			if (session == null)
				return RepMessage.BuildAnswer(RepAnswerCode.Error, "Aucune session ouverte sur cette liaison");
			string datas = Query.Datas ?? "";
			switch (Query.Query)
			{
				case "PASSWORD":
					string[] mdp = datas.Split(new[] { '\n' }, 2);
					lock (session)
						_MotDePasse(session, mdp[0], mdp.Length > 1 ? mdp[1] : "");
					break;
				case "LIVEMSG":
					int sep = datas.IndexOf(' ');
					_Notifier(RepMessage.BuildNotice("MSG", sep < 0 ? "" : datas.Substring(sep + 1)), true);
					break;
				case "ISOLATION":
				case "MODEECOLE":
					_Mode(Query.Query == "ISOLATION", datas);
					break;
				case "PUTFILE":
				case "APPENDFILE":
				case "DELFILE":
					return _Fichier(Query.Query, datas, Query.StringDatas);
				default:
					RepQueuedWork travail = SerializableXml<RepQueuedWork>.LoadFromXMLWithError(Query.StringDatas[0]);
					DateTime date = datas == "" ? default(DateTime) : DateTime.Parse(datas, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
					lock (session)
						Daemon.EnqueueWork(new ProgressTraitment(), session.Connection, travail, date);
					break;
			}
			return RepMessage.BuildAnswer(RepAnswerCode.OK, "");
		}

		/// <summary>
		/// Un fichier de la zone sous le nom donné (un nom choisi quand il est vide) : PUTFILE l'écrit de son
		/// premier bloc (en base64), APPENDFILE y ajoute le suivant, DELFILE l'efface. La réponse porte le nom.
		/// </summary>
		private RepMessage _Fichier(string Commande, string Nom, string[] Blocs)
		{
			if (Nom == "")
				Nom = Guid.NewGuid().ToString();
			string chemin = Path.Combine(Path.GetFullPath(Settings.ZonePath), Nom);
			if (Commande == "DELFILE")
				File.Delete(chemin);
			else
			{
				Directory.CreateDirectory(Path.GetDirectoryName(chemin));
				byte[] bloc = Convert.FromBase64String(Blocs[0]);
				using (FileStream f = new FileStream(chemin, Commande == "PUTFILE" ? FileMode.Create : FileMode.Append))
					f.Write(bloc, 0, bloc.Length);
			}
			return RepMessage.BuildAnswer(RepAnswerCode.OK, Nom);
		}

		/// <summary>
		/// Empreinte d'un mot de passe du profil (SHA-256 du numéro de profil et du mot de passe).
		/// </summary>
		private static string _Empreinte(string NoProfil, string MotDePasse)
		{
			using (SHA256 sha = SHA256.Create())
				return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(NoProfil + ":" + MotDePasse))).Replace("-", "").ToLowerInvariant();
		}

		/// <summary>
		/// Le nouveau mot de passe du profil de la session, une fois l'actuel vérifié (vide pour un profil sans mot de passe).
		/// </summary>
		private void _MotDePasse(Session Session, string Ancien, string Nouveau)
		{
			using (DbCommand cmd = Session.Connection.CreateCommand())
			{
				DbParameter no = cmd.CreateParameter();
				no.ParameterName = "no";
				no.Value = Convert.ToInt64(Session.NoProfil);
				cmd.Parameters.Add(no);
				cmd.CommandText = "SELECT motdepasse FROM profil WHERE no_profil = @no";
				object garde = cmd.ExecuteScalar();
				if (garde == null)
					throw new RepException(LoadResources.LoadPack.StringFormat("Le profil {0} n'existe pas", Session.NoProfil));
				// Un profil sans mot de passe (vide) attend un mot de passe actuel vide.
				if ((string)garde != (Ancien == "" ? "" : _Empreinte(Session.NoProfil, Ancien)))
					throw new RepException(LoadResources.LoadPack.Translate("Le mot de passe actuel est incorrect"));
				DbParameter mdp = cmd.CreateParameter();
				mdp.ParameterName = "mdp";
				mdp.Value = _Empreinte(Session.NoProfil, Nouveau);
				cmd.Parameters.Add(mdp);
				cmd.CommandText = "UPDATE profil SET motdepasse = @mdp WHERE no_profil = @no";
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Isolation (Isolation vrai) ou mode école : ISOLATE ou ISOLATERAPIDE le mettent, REJOIN ou RESET
		/// l'ôtent ; l'un exclut l'autre. Les contextes du service et les postes prennent les modes.
		/// </summary>
		private void _Mode(bool Isolation, string Action)
		{
			bool actif = Action == "ISOLATE" || Action == "ISOLATERAPIDE";
			if (!actif && Action != "RESET" && Action != "REJOIN")
				throw new RepException(LoadResources.LoadPack.StringFormat("Action inconnue : {0}", Action));
			lock (_Modes)
			{
				if (actif && (Isolation ? _ModeEcole : _Isolation))
					throw new RepException(LoadResources.LoadPack.Translate(Isolation ? "La base est en mode école. Il est impossible de passer en mode isolé" : "La base est en mode isolé. Il est impossible de passer en mode école"));
				if (Isolation)
					_Isolation = actif;
				else
					_ModeEcole = actif;
				_AppliquerModes();
			}
			_Notifier(RepMessage.BuildNotice("SERVICEINFOS", _Infos().ToXml()), false);
		}

		private void _AppliquerModes()
		{
			if (_Daemon != null)
			{
				_Daemon.Environment.IsolatedMode = _Isolation;
				_Daemon.Environment.ModeEcoleCaisse = _ModeEcole;
			}
		}
	}
}

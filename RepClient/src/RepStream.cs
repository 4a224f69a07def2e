/*
 * TCP client of the replication service. _Connect opens the socket and starts _ReadLoop on its own
 * thread, then _Login waits for the service's Hello and sends LOGIN. The reader sends notices to
 * _Notice (interceptors first, then events). Any other frame goes into _PendingAnswer and is
 * signalled through _AnswerArrived, which _WaitAnswer polls. Send holds _SendMutex for the whole
 * exchange, so only one answer is ever awaited. _StateMutex guards _Client and _Stream. Whichever
 * of Close and the reader clears them first tears the link down, and _Clear resets the state and
 * wakes any waiter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using DalvaFen.Constantes;
using IOLicence;
using LoadResources;
using logger;
using NetworkLayer.Comm;
using RepClient.Constantes;
using RepClient.RepMessaging;
using TemplateObjet;

namespace RepClient
{
	/// <summary>
	/// Liaison avec le service de réplication : TCP en clair (pas de TLS), trames RepMessage.
	/// À l'ouverture le service envoie une trame Hello (StrErr = empreinte de sa machine,
	/// StringDatas[0] = RepServerInfos), le client répond par une requête LOGIN (RepLogin).
	/// Une connexion acceptée rend StrErr = identifiant de session et StringDatas = utilisateur,
	/// jeton (XML signé, facultatif), droits («YN...»), licence (XML signé, facultative) et
	/// adresse de l'API web ; jeton et licence sont vérifiés par IOLicence. Un
	/// utilisateur vide ouvre la liaison sans session. Ensuite chaque requête attend sa réponse ;
	/// les notifications du service arrivent entre elles.
	/// </summary>
	public partial class RepStream : VNWClient
	{
		public delegate void AfterLoginEventHandler(ProgressTraitment Traitment, RepStream Replicateur, RepConnectedUser Infos);
		public delegate void RepStreamEventHandler(RepStream Replicateur);
		public delegate void UpdateNeededEventHandler(RepStream Replicateur, UpdateNeededEventArgs Args);
		public delegate void CertificateApproveEventHandler(RepStream Source, X509Certificate2 Certificate, OpenConfig Config, ref bool Approved);
		public delegate void MessageNotificationEventHandler(RepStream Source, MessageNotificationEventArgs Args);
		public delegate void ProgressMessageNotificationEventHandler(RepStream Source, ProgressMessageNotificationEventArgs Args);
		public delegate void TableChangedEventHandler(RepStream Source, IEnumerable<string> Tables);
		/// <summary>
		/// Reçoit une notification ; vrai quand elle est traitée (les suivants ne la voient pas).
		/// </summary>
		public delegate bool NoticeInterceptor(VNWClient Client, string NoticeHead, string NoticeMsg);

		public enum UpdateReason
		{
			NewRelease = 0,
			CompatibilityMode = 1
		}

		public class UpdateNeededEventArgs : EventArgs
		{
			public ProgressTraitment Traitment { get; internal set; }
			public UpdateReason Reason { get; internal set; }
			public string User { get; internal set; }
			public string Password { get; internal set; }
		}

		public class MessageNotificationEventArgs : EventArgs
		{
			public string Message { get; internal set; }
		}

		public class ProgressMessageNotificationEventArgs : EventArgs
		{
			public string Message { get; internal set; }
			public int Progression { get; internal set; }
		}

		public event AfterLoginEventHandler AfterLogin;
		public event RepStreamEventHandler BeforeDisconnect;
		public event UpdateNeededEventHandler UpdateNeeded;
		public event RepStreamEventHandler LinkStatusChange;
		public event RepStreamEventHandler ServiceStateChange;
		public event CertificateApproveEventHandler CertificateApprove;
		public event RepStreamEventHandler IsolationModeChanged;
		public event RepStreamEventHandler ModeEcoleCaisseChanged;
		public event MessageNotificationEventHandler MessageNotification;
		public event ProgressMessageNotificationEventHandler ProgressMessageNotification;
		public event EventHandler UserParamsChanged;
		public event RepStreamEventHandler BaseChanged;
		public event RepStreamEventHandler DefinitionsChanged;
		public event TableChangedEventHandler TableChanged;

		/// <summary>
		/// Held from writing a query until its answer is read, because _PendingAnswer holds only
		/// one answer.
		/// </summary>
		private readonly object _SendMutex = new object();
		/// <summary>
		/// Guards the switch of _Client and _Stream between _Connect, Close and the reader thread.
		/// </summary>
		private readonly object _StateMutex = new object();
		private TcpClient _Client;
		private NetworkStream _Stream;
		private Thread _Reader;
		/// <summary>
		/// Written by the reader and taken by _WaitAnswer with Interlocked.Exchange. An answer not
		/// yet taken is overwritten by the next one.
		/// </summary>
		private RepMessage _PendingAnswer;
		/// <summary>
		/// An auto-reset event, so each Set releases one wait. _Clear also sets it, to wake a
		/// waiter after the link closes.
		/// </summary>
		private readonly AutoResetEvent _AnswerArrived = new AutoResetEvent(false);
		/// <summary>
		/// Interceptors for each notice head, in the order they were registered. The dictionary is
		/// locked on every access.
		/// </summary>
		private readonly Dictionary<string, List<NoticeInterceptor>> _Interceptors = new Dictionary<string, List<NoticeInterceptor>>();

		/// <summary>
		/// A combination of flags, for example Connected | Authentificated after login.
		/// </summary>
		public StreamState LinkState { get; private set; } = StreamState.Disconnected;
		public RepServerInfos CurrentService { get; private set; }
		public RepConnectedUser CurrentUser { get; private set; }
		public Rights CurrentRights { get; private set; }
		public IOLicence.IOLicence CurrentLicence { get; private set; }
		public Token CurrentToken { get; private set; }
		public RepState ServiceState { get; private set; }
		public WebAPI WebAPI { get; private set; }
		/// <summary>
		/// Toujours null : la liaison n'est pas chiffrée (TCP en clair).
		/// </summary>
		public X509Certificate2 ServiceCertificate { get; private set; }
		public string Host { get; private set; } = "";
		public int Port { get; private set; }
		public IPEndPoint RemoteEndPoint { get; private set; }
		public RepBrokeReason BrokeReason { get; private set; } = RepBrokeReason.NoError;
		public RepConnectedUser LastAuthentificatedUser { get; private set; }
		/// <summary>
		/// Le dernier mot de passe accepté, gardé seulement quand StorePassword est vrai.
		/// </summary>
		public string LastPassword { get; private set; } = "";
		public bool StorePassword { get; set; }
		public string RepSupLastConnectError { get; private set; } = "";
		public DateTime RepSupLastDateReconnect { get; private set; } = new DateTime(2000, 1, 1);
		public int ShouldSuspendIdleCheckCounter { get; set; }
		public readonly object ShouldSuspendIdleCheckMutex = new object();
		public bool DisableZipping { get; set; }
		/// <summary>
		/// Fichier qui garde l'identifiant de ce poste (créé au besoin) ; par défaut dans les
		/// données locales de l'utilisateur.
		/// </summary>
		public string OverrideIdFilename { get; set; }

		public string ServiceName
		{
			get
			{
				RepServerInfos s = CurrentService;
				// The alias is preferred, and the host name is used when the alias is empty.
				return s == null ? "" : (s.AliasName != "" ? s.AliasName : s.HostName);
			}
		}

		/// <summary>
		/// Essaie chaque hôte de MultiHosts («hôte:port» séparés par ';') jusqu'à ce que l'un
		/// réponde, puis s'y connecte avec User. Un refus du service (licence, mot de passe...)
		/// est relevé tel quel, sans essayer les hôtes suivants.
		/// </summary>
		public void OpenMultiHosts(ProgressTraitment Traitment, string MultiHosts, string User, string Password, OpenConfig Config)
		{
			Exception lastError = null;
			// For example, "a:3001;b" tries a on port 3001, then b on the default port 3000.
			foreach (string h in (MultiHosts ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				Traitment.CancelCheck();
				string host = h.Trim();
				int port = 3000;
				int sep = host.LastIndexOf(':');
				// A port is read only when the entry has exactly one colon. An entry with several
				// colons, such as an IPv6 address, keeps port 3000. A port that is not a number
				// throws FormatException, which this loop does not catch.
				if (sep > 0 && host.IndexOf(':') == sep)
				{
					port = Convert.ToInt32(host.Substring(sep + 1));
					host = host.Substring(0, sep);
				}
				try
				{
					_Connect(host.TrimStart('[').TrimEnd(']'), port);
				}
				catch (SocketException ex)
				{
					lastError = ex;
					continue;
				}
				_Login(Traitment, User, Password, Config);
				return;
			}
			// The last socket error is kept as the inner exception, and it is null when the list
			// held no host.
			throw new IOException(LoadPack.StringFormat("Aucun service de réplication ne répond sur «{0}»", MultiHosts), lastError);
		}

		public void Open(ProgressTraitment Traitment, string Host, string User, string Password, OpenConfig Config, int Port)
		{
			// The single-host form, which builds a one-entry list.
			OpenMultiHosts(Traitment, Host + ":" + Port, User, Password, Config);
		}

		private void _Connect(string Host, int Port)
		{
			// The previous link is closed first, so its reader finds its stream replaced and does
			// no teardown of its own.
			Close();
			TcpClient client = null;
			SocketException error = null;
			// Each resolved address is tried in turn, and the first one that connects is kept.
			foreach (IPAddress address in Dns.GetHostAddresses(Host))
			{
				client = new TcpClient(address.AddressFamily) { NoDelay = true };
				try
				{
					client.Connect(address, Port);
					break;
				}
				catch (SocketException ex)
				{
					client.Close();
					client = null;
					error = ex;
				}
			}
			if (client == null)
				throw error ?? new SocketException((int)SocketError.HostNotFound);
			lock (_StateMutex)
			{
				_Client = client;
				_Stream = client.GetStream();
				this.Host = Host;
				this.Port = Port;
				RemoteEndPoint = (IPEndPoint)client.Client.RemoteEndPoint;
				BrokeReason = RepBrokeReason.NoError;
				// Clears any answer left by a previous link, so the login does not read a stale
				// frame.
				_PendingAnswer = null;
				_AnswerArrived.Reset();
			}
			_Reader = new Thread(_ReadLoop) { IsBackground = true, Name = "RepStream " + Host + ":" + Port };
			// The reader gets this stream so it can later tell whether it is still the current
			// link.
			_Reader.Start(_Stream);
			_SetState(StreamState.Connected);
		}

		private void _Login(ProgressTraitment Traitment, string User, string Password, OpenConfig Config)
		{
			try
			{
				// The service speaks first, so the Hello is awaited without sending anything.
				RepMessage hello = _WaitAnswer(Traitment);
				if (hello.AnswerCode != RepAnswerCode.Hello)
					throw hello.GetException();
				CurrentService = SerializableXml<RepServerInfos>.LoadFromXML(hello.StringDatas[0]);
				// Config gets the Hello values before RepLogin is built, because it travels inside
				// the LOGIN request.
				Config.MagicNumber = hello.StrErr;
				Config.KnownNUR = CurrentService.NUR;

				RepLogin login = new RepLogin { User = User ?? "", Password = Password ?? "", ComputerId = _ComputerId(), DisableZipping = DisableZipping, Config = Config };
				RepMessage answer = Send(Traitment, VNWPacket.BuildQuery("LOGIN", login.ToXml()));
				// CaisseBind has its own exception type. Any other answer except OK becomes the
				// exception the answer carries.
				if (answer.AnswerCode == RepAnswerCode.CaisseBind)
					throw new RepCaisseBindException();
				if (answer.AnswerCode != RepAnswerCode.OK)
					throw answer.GetException();
				// With an empty user the link stays Connected, and no user data is read.
				if (string.IsNullOrEmpty(User))
					return;

				RepConnectedUser user = SerializableXml<RepConnectedUser>.LoadFromXML(answer.StringDatas[0]);
				// An empty token or licence is stored as null.
				CurrentToken = answer.StringDatas[1] != "" ? Token.LoadFromXml(answer.StringDatas[1]) : null;
				CurrentRights = Rights.FromString(answer.StringDatas[2], false);
				CurrentLicence = answer.StringDatas[3] != "" ? IOLicence.IOLicence.CreateLicenceFromString(answer.StringDatas[3]) : null;
				WebAPI = new WebAPI(answer.StringDatas[4], answer.StrErr);
				CurrentUser = user;
				LastAuthentificatedUser = user;
				LastPassword = StorePassword ? Password : "";
				_SetState(StreamState.Connected | StreamState.Authentificated);

				string release = Assembly.GetEntryAssembly()?.GetName().Version.ToString();
				// The update check runs only when both versions are known, and it runs before
				// AfterLogin. FullConnected is set only after the AfterLogin handlers return.
				if (CurrentService.ProductRevision != "" && release != null && CurrentService.ProductRevision != release)
					UpdateNeeded?.Invoke(this, new UpdateNeededEventArgs { Traitment = Traitment, Reason = UpdateReason.NewRelease, User = User, Password = Password });
				AfterLogin?.Invoke(Traitment, this, user);
				_SetState(StreamState.Connected | StreamState.Authentificated | StreamState.Installed | StreamState.FullConnected);
			}
			catch
			{
				// Any failure, including one thrown by a handler, closes the link before the error
				// is rethrown. The caller is never left with a half-open link.
				Close();
				throw;
			}
		}

		/// <summary>
		/// Ferme la liaison ; BeforeDisconnect est levé tant qu'elle est encore ouverte.
		/// </summary>
		public void Close(RepBrokeReason Reason = RepBrokeReason.NoError)
		{
			TcpClient client;
			lock (_StateMutex)
			{
				client = _Client;
				_Client = null;
				_Stream = null;
			}
			// A link that is already closed, whether by a previous Close or by the reader, is not
			// closed again.
			if (client == null)
				return;
			// BeforeDisconnect is raised only for an authenticated link.
			if ((LinkState & StreamState.Authentificated) != 0)
				BeforeDisconnect?.Invoke(this);
			client.Close();
			// The reader sees that its stream was replaced, so it does not overwrite this reason
			// with ConnectionLost.
			BrokeReason = Reason;
			_Clear();
		}

		private void _Clear()
		{
			CurrentUser = null;
			CurrentRights = null;
			CurrentLicence = null;
			CurrentToken = null;
			WebAPI = null;
			ServiceState = null;
			// Wakes a waiting _WaitAnswer, which then finds _Stream null and throws the lost-link
			// error.
			_AnswerArrived.Set();
			_SetState(StreamState.Disconnected);
		}

		private void _SetState(StreamState State)
		{
			// LinkStatusChange is raised only when the state actually changes.
			if (LinkState == State)
				return;
			LinkState = State;
			LinkStatusChange?.Invoke(this);
		}

		public RepMessage Send(ProgressTraitment Traitment, string Command)
		{
			int sep = Command.IndexOf(' ');
			// For example, "PING" gives a query with no argument, and "GET a b" gives the query
			// GET with the argument "a b".
			return Send(Traitment, sep < 0 ? VNWPacket.BuildQuery(Command) : VNWPacket.BuildQuery(Command.Substring(0, sep), Command.Substring(sep + 1)));
		}

		/// <summary>
		/// Envoie une requête et attend sa réponse (une requête à la fois sur la liaison).
		/// </summary>
		public RepMessage Send(ProgressTraitment Traitment, VNWPacket Packet)
		{
			Traitment.CancelCheck();
			lock (_SendMutex)
			{
				NetworkStream stream = _Stream;
				if (stream == null)
					throw new IOException(LoadPack.Translate("La liaison avec le service de réplication n'est pas ouverte"));
				RepMessage query = Packet as RepMessage;
				(query != null && query.Kind == RepMessage.MessageKind.Query ? query : RepMessage.BuildQuery(Packet)).WriteTo(stream);
				return _WaitAnswer(Traitment);
			}
		}

		private RepMessage _WaitAnswer(ProgressTraitment Traitment)
		{
			while (true)
			{
				// The 100 ms timeout lets the loop check for cancellation and for a lost link
				// between waits.
				if (_AnswerArrived.WaitOne(100))
				{
					// The answer is taken and cleared in one step. A signal with no answer, sent
					// by _Clear, falls through to the link check.
					RepMessage answer = Interlocked.Exchange(ref _PendingAnswer, null);
					if (answer != null)
						return answer;
				}
				if (_Stream == null)
				{
					Thread reader = _Reader;
					// Gives the reader up to one second to finish its teardown. The reader is not
					// joined when this code runs on that same thread, for instance from a notice
					// handler.
					if (reader != null && reader != Thread.CurrentThread)
						reader.Join(1000);
					throw new IOException(LoadPack.Translate("La liaison avec le service de réplication a été perdue"));
				}
				Traitment.CancelCheck();
			}
		}

		private void _ReadLoop(object State)
		{
			NetworkStream stream = (NetworkStream)State;
			try
			{
				RepMessage m;
				// ReadFrom returns null at the end of the stream, which ends the loop.
				while ((m = RepMessage.ReadFrom(stream)) != null)
				{
					// Notices are handled on this thread, before the next frame is read.
					if (m.Kind == RepMessage.MessageKind.Notice)
						_Notice(m.Query, m.Datas);
					else
					{
						_PendingAnswer = m;
						_AnswerArrived.Set();
					}
				}
			}
			catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidDataException)
			{
			}
			bool lost;
			lock (_StateMutex)
			{
				// If Close or a new _Connect has already replaced the stream, this reader is stale
				// and leaves the state alone.
				lost = _Stream == stream;
				if (lost)
				{
					_Client.Close();
					_Client = null;
					_Stream = null;
				}
			}
			if (lost)
			{
				if ((LinkState & StreamState.Authentificated) != 0)
					BeforeDisconnect?.Invoke(this);
				// Marks the link as lost; a plain Close keeps the reason it was given instead.
				BrokeReason = RepBrokeReason.ConnectionLost;
				_Clear();
			}
		}

		/// <summary>
		/// Les notifications nommées NoticeHead vont d'abord à Handler.
		/// </summary>
		public void InterceptNotice(string NoticeHead, NoticeInterceptor Handler)
		{
			lock (_Interceptors)
			{
				if (!_Interceptors.TryGetValue(NoticeHead, out List<NoticeInterceptor> list))
					_Interceptors[NoticeHead] = list = new List<NoticeInterceptor>();
				list.Add(Handler);
			}
		}

		public void StopInterceptNotice(string NoticeHead, NoticeInterceptor Handler)
		{
			lock (_Interceptors)
			{
				// An empty list is removed, so _Notice finds no entry for that head.
				if (_Interceptors.TryGetValue(NoticeHead, out List<NoticeInterceptor> list) && list.Remove(Handler) && list.Count == 0)
					_Interceptors.Remove(NoticeHead);
			}
		}

		private void _Notice(string Head, string Msg)
		{
			// The handlers are copied under the lock and run outside it, so a handler can register
			// or remove interceptors.
			NoticeInterceptor[] handlers = new NoticeInterceptor[0];
			lock (_Interceptors)
			{
				if (_Interceptors.TryGetValue(Head, out List<NoticeInterceptor> list))
					handlers = list.ToArray();
			}
			try
			{
				foreach (NoticeInterceptor h in handlers)
					if (h(this, Head, Msg))
						return;
				switch (Head)
				{
					case "MSG":
						MessageNotification?.Invoke(this, new MessageNotificationEventArgs { Message = Msg });
						break;
					case "PROGRESS":
						// «pourcentage message»
						int sep = Msg.IndexOf(' ');
						// For example, "45 Copying" gives 45 and "Copying", and "80" gives 80 with
						// an empty message. A text that is not a number throws and is logged
						// below.
						ProgressMessageNotification?.Invoke(this, new ProgressMessageNotificationEventArgs { Progression = Convert.ToInt32(sep < 0 ? Msg : Msg.Substring(0, sep)), Message = sep < 0 ? "" : Msg.Substring(sep + 1) });
						break;
					case "SERVICESTATE":
						ServiceState = SerializableXml<RepState>.LoadFromXML(Msg);
						ServiceStateChange?.Invoke(this);
						break;
					case "SERVICEINFOS":
						RepServerInfos old = CurrentService;
						CurrentService = SerializableXml<RepServerInfos>.LoadFromXML(Msg);
						// The first SERVICEINFOS after none raises both events.
						if (old == null || old.IsolatedMode != CurrentService.IsolatedMode)
							IsolationModeChanged?.Invoke(this);
						if (old == null || old.ModeEcoleCaisse != CurrentService.ModeEcoleCaisse)
							ModeEcoleCaisseChanged?.Invoke(this);
						break;
					case "USERPARAMS":
						UserParamsChanged?.Invoke(this, EventArgs.Empty);
						break;
					case "BASE":
						BaseChanged?.Invoke(this);
						break;
					case "DEFINITIONS":
						DefinitionsChanged?.Invoke(this);
						break;
					case "TABLES":
						// For example, "a,,b" gives the tables a and b.
						TableChanged?.Invoke(this, Msg.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
						break;
				}
			}
			catch (Exception ex)
			{
				// Errors from handlers or parsing are logged, so the read loop keeps running.
				ULog.AppLog.Warning(ex, "Notification «{0}» du service de réplication", Head);
			}
		}

		private string _ComputerId()
		{
			string file = OverrideIdFilename ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Polaris", "computer-id");
			// An existing id is reused with its whitespace trimmed. Otherwise a new GUID, 32 hex
			// digits without dashes, is created and written for later logins.
			if (File.Exists(file))
				return File.ReadAllText(file).Trim();
			string id = Guid.NewGuid().ToString("N");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, id);
			return id;
		}
	}
}

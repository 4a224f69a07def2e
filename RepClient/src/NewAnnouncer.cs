/*
 * Finds replication services on the local network by UDP broadcast. Start opens a socket on a port
 * chosen by the system and starts a background thread that reads the replies. Call broadcasts the
 * query, which can be done many times while started. Each well-formed reply raises
 * ServiceDiscovered on that background thread, with the announced host, port and alias and the
 * sender's address. Stop closes the socket, which ends the thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using logger;

namespace RepClient
{
	public delegate void AnnouncerRepDiscoverEventHandler(NewAnnouncer Source, Announce RepFound);

	/// <summary>
	/// Recherche des services de réplication du réseau local : Call diffuse une demande en UDP
	/// («POLARIS-ANNOUNCE?» sur le port DiscoveryPort), chaque service répond
	/// «POLARIS-ANNOUNCE hôte port alias» et ServiceDiscovered est levé pour lui.
	/// </summary>
	public class NewAnnouncer
	{
		public const int DiscoveryPort = 3000;
		private const string _Query = "POLARIS-ANNOUNCE?";
		private const string _Answer = "POLARIS-ANNOUNCE ";

		public event AnnouncerRepDiscoverEventHandler ServiceDiscovered;

		private readonly ULog _Logs;
		private UdpClient _Client;

		public NewAnnouncer(ULog Logs)
		{
			_Logs = Logs;
		}

		public void Start()
		{
			if (_Client != null)
				return;
			// Port 0 lets the system pick the local port, and the replies come back to it. Calling
			// Start while already started does nothing.
			_Client = new UdpClient(0) { EnableBroadcast = true };
			// The socket is handed to the thread, so the thread keeps its own reference after Stop
			// clears the field.
			new Thread(_Listen) { IsBackground = true, Name = "NewAnnouncer" }.Start(_Client);
		}

		public void Call()
		{
			// A local copy is used because Stop may clear the field from another thread. Before
			// Start, or after Stop, Call does nothing.
			UdpClient client = _Client;
			if (client == null)
				return;
			byte[] query = Encoding.UTF8.GetBytes(_Query);
			try
			{
				client.Send(query, query.Length, new IPEndPoint(IPAddress.Broadcast, DiscoveryPort));
			}
			catch (SocketException ex)
			{
				// A failed send is logged as a warning and is not thrown.
				_Logs.Warning(ex, "Recherche des services de réplication du réseau local");
			}
		}

		public void Stop()
		{
			UdpClient client = _Client;
			_Client = null;
			// Closing the socket makes the blocking Receive fail, and the listener ends in its
			// catch.
			client?.Close();
		}

		private void _Listen(object State)
		{
			UdpClient client = (UdpClient)State;
			try
			{
				while (true)
				{
					IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
					string msg = Encoding.UTF8.GetString(client.Receive(ref from));
					if (!msg.StartsWith(_Answer))
						continue;
					// The split is at most three ways, so the alias keeps its spaces. For example,
					// "host 3001 my alias" gives host, "3001" and "my alias". A reply without a
					// numeric port is ignored.
					string[] parts = msg.Substring(_Answer.Length).Split(new[] { ' ' }, 3);
					if (parts.Length < 2 || !int.TryParse(parts[1], out int port))
						continue;
					// The event is raised on the listener thread, not the caller's.
					ServiceDiscovered?.Invoke(this, new Announce(parts[0], port, parts.Length > 2 ? parts[2] : "", from.Address.ToString()));
				}
			}
			catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
			{
			}
		}
	}
}

/*
 * Runs a loopback SMTP endpoint on a background thread that answers every command with success and
 * stores each DATA body in Messages. A test points a mail sender at Port and then reads Messages.
 * Dispose stops the listener, which ends the accept loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace norroZo.Tests
{
	/// <summary>
	/// Smallest SMTP server for the tests, on 127.0.0.1 (on a free port unless Port is given): it accepts every message and keeps its DATA.
	/// </summary>
	class SmtpResponder : IDisposable
	{
		public readonly List<string> Messages = new List<string>();
		readonly TcpListener _Listener;
		/// <summary>
		/// Reads the port actually bound, so with Port 0 it reports the one the system picked.
		/// </summary>
		public int Port { get { return ((IPEndPoint)_Listener.LocalEndpoint).Port; } }

		public SmtpResponder(int Port = 0)
		{
			_Listener = new TcpListener(IPAddress.Loopback, Port);
			_Listener.Start();
			// Sessions run one after another on this thread. Being a background thread, it never
			// keeps the test process alive after the tests end.
			new Thread(() =>
			{
				try
				{
					while (true)
						_Session(_Listener.AcceptTcpClient());
				}
				catch (SocketException) { }
				catch (ObjectDisposedException) { }
				// Stopped before the thread waits: "Not listening"
				catch (InvalidOperationException) { }
			}) { IsBackground = true }.Start();
		}

		void _Session(TcpClient Client)
		{
			using (Client)
			{
				NetworkStream s = Client.GetStream();
				StreamReader reader = new StreamReader(s, Encoding.ASCII);
				StreamWriter writer = new StreamWriter(s, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
				writer.WriteLine("220 test smtp");
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					// Only the first four characters are compared, so "data" and "QUIT now" both
					// match, and EHLO, MAIL and RCPT all get the 250 reply.
					string cmd = line.Length > 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
					if (cmd == "QUIT")
					{
						writer.WriteLine("221 bye");
						return;
					}
					if (cmd != "DATA")
					{
						writer.WriteLine("250 ok");
						continue;
					}
					writer.WriteLine("354 end with .");
					StringBuilder data = new StringBuilder();
					// The body ends at a lone "." line or when the client closes; in both cases
					// what was read is kept.
					while ((line = reader.ReadLine()) != null && line != ".")
						data.AppendLine(line);
					lock (Messages)
						Messages.Add(data.ToString());
					writer.WriteLine("250 queued");
				}
			}
		}

		public void Dispose()
		{
			_Listener.Stop();
		}
	}
}

/*
 * Runs a minimal POP3 server on the loopback address that answers a single client on a background
 * thread. It greets the client, answers +OK to every line, and closes after QUIT or after a PASS
 * line whose password differs from the one given. Dispose stops the listener; a wait still pending
 * on the thread then ends in an exception, which is discarded.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ElneVel.Tests
{
	/// <summary>
	/// Un serveur POP3 sur 127.0.0.1 pour une session : salut, USER, PASS (le mot de passe donné), QUIT.
	/// </summary>
	public class Pop3Responder : IDisposable
	{
		/// <summary>
		/// Port 0 lets the system pick a free port; Port reads the real one from LocalEndpoint once
		/// Start has run.
		/// </summary>
		readonly TcpListener _Ecoute = new TcpListener(IPAddress.Loopback, 0);
		public int Port { get { return ((IPEndPoint)_Ecoute.LocalEndpoint).Port; } }

		public Pop3Responder(string MotDePasse)
		{
			_Ecoute.Start();
			// The thread accepts one connection only, then exits. IsBackground keeps it from
			// holding the test process open.
			new Thread(() =>
			{
				try
				{
					using (TcpClient client = _Ecoute.AcceptTcpClient())
					using (StreamReader lecture = new StreamReader(client.GetStream(), Encoding.ASCII))
					using (StreamWriter ecriture = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
					{
						ecriture.WriteLine("+OK POP3");
						string ligne;
						while ((ligne = lecture.ReadLine()) != null)
						{
							// Only PASS is checked. USER, QUIT and unknown commands all get +OK,
							// and the loop also ends when the client closes the stream.
							bool refus = ligne.StartsWith("PASS ") && ligne.Substring(5) != MotDePasse;
							ecriture.WriteLine(refus ? "-ERR mot de passe refuse" : "+OK");
							if (refus || ligne == "QUIT")
								break;
						}
					}
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			_Ecoute.Stop();
		}
	}
}

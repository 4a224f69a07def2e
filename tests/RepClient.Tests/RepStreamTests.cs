/*
 * Checks RepStream against TestService, a loopback server thread that accepts one connection and
 * greets it with Hello and the server infos. It then answers each query with the test's function
 * and closes the link when that function returns null. The tests cover listing profiles, a refused
 * and a successful login with their events and link states, and a notice delivered to an
 * interceptor during a send followed by a send on a closed link.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DalvaFen.Constantes;
using IOLicence;
using logger;
using NetworkLayer.Comm;
using RepClient;
using RepClient.RepMessaging;
using TemplateObjet;
using Xunit;

namespace RepClient.Tests
{
	/// <summary>
	/// Un service sur 127.0.0.1 qui parle le protocole de RepMessage : Hello, puis une réponse
	/// par requête, donnée par Answer.
	/// </summary>
	sealed class TestService : IDisposable
	{
		/// <summary>
		/// Port 0 lets the system choose a free port, which Hosts reads back.
		/// </summary>
		readonly TcpListener _Listener = new TcpListener(IPAddress.Loopback, 0);
		readonly Func<RepMessage, NetworkStream, RepMessage> _Answer;
		/// <summary>
		/// Every query received, in order; the server thread adds to it under a lock.
		/// </summary>
		public readonly List<RepMessage> Queries = new List<RepMessage>();

		public TestService(Func<RepMessage, NetworkStream, RepMessage> Answer)
		{
			_Answer = Answer;
			_Listener.Start();
			new Thread(_Run) { IsBackground = true }.Start();
		}

		public string Hosts => "127.0.0.1:" + ((IPEndPoint)_Listener.LocalEndpoint).Port;

		void _Run()
		{
			try
			{
				// Only one client is ever accepted, and the thread ends once that client's loop
				// ends.
				using (TcpClient c = _Listener.AcceptTcpClient())
				{
					NetworkStream s = c.GetStream();
					RepServerInfos infos = new RepServerInfos { HostName = "testrep", NUR = 42, NoReplicateur = 3 };
					// The greeting carries the magic number and NUR that OpenMultiHosts stores in
					// OpenConfig.
					RepMessage.BuildAnswer(RepAnswerCode.Hello, "magic-1", infos.ToXml()).WriteTo(s);
					RepMessage q;
					while ((q = RepMessage.ReadFrom(s)) != null)
					{
						lock (Queries) Queries.Add(q);
						RepMessage a = _Answer(q, s);
						// A null answer leaves the using block, which closes the connection.
						if (a == null)
							return;
						a.WriteTo(s);
					}
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Stopping the listener also ends a thread still waiting in AcceptTcpClient, through the
		/// swallowed exception.
		/// </summary>
		public void Dispose() => _Listener.Stop();
	}

	public class RepStreamTests
	{
		static readonly RepMessage LoginOk = RepMessage.BuildAnswer(RepAnswerCode.OK, "");

		static RepMessage UserLogin()
		{
			RepConnectedUser user = new RepConnectedUser { No_Profil = "7", Name = "Marie", BaseParams = "postgresql://u:p@127.0.0.1:5432/polaris" };
			// A login answer carrying the session id, user, rights text and web API address, which
			// the successful-login test reads back.
			return RepMessage.BuildAnswer(RepAnswerCode.OK, "session-9", user.ToXml(), "", "YN", "", "http://127.0.0.1:1");
		}

		[Fact]
		public void Profiles_are_listed_as_xml_RepProfil()
		{
			RepProfil p = new RepProfil { No_Profil = "7", CompleteName = "Marie", Properties = ProfilKind.LocalProfil | ProfilKind.AdminProfil, TokenKind = TokenKind.Profil, SiteName = "Lyon" };
			// LOGIN is accepted, profiles returns one RepProfil as XML, and anything else closes
			// the link.
			using (TestService srv = new TestService((q, s) => q.Query == "LOGIN" ? LoginOk
				: q.Query == "profiles" ? RepMessage.BuildAnswer(RepAnswerCode.ProfilsList, "", p.ToXml()) : null))
			{
				RepStream rs = new RepStream();
				OpenConfig cfg = new OpenConfig();
				// Empty user and password are enough, since this service accepts any LOGIN.
				rs.OpenMultiHosts(new ProgressTraitment(), srv.Hosts, "", "", cfg);
				RepMessage m = rs.Send(new ProgressTraitment(), "profiles");
				rs.Close();

				Assert.Equal(RepAnswerCode.ProfilsList, m.AnswerCode);
				RepProfil read = SerializableXml<RepProfil>.LoadFromXML(new StringReader(m.StringDatas[0]));
				Assert.Equal("Marie", read.CompleteName);
				Assert.True(read.Properties.HasFlag(ProfilKind.AdminProfil));
				Assert.Equal(TokenKind.Profil, read.TokenKind);
				// The licence box reads these after a refusal
				Assert.Equal("magic-1", cfg.MagicNumber);
				Assert.Equal(42, cfg.KnownNUR);
			}
		}

		[Fact]
		public void Refused_login_raises_the_service_code_and_leaves_the_link_down()
		{
			using (TestService srv = new TestService((q, s) => q.Query == "LOGIN" ? RepMessage.BuildError(33554491, "pas de licence") : null))
			{
				RepStream rs = new RepStream();
				bool afterLogin = false;
				rs.AfterLogin += (t, r, u) => afterLogin = true;
				// The service's error code must surface as a FENBEZO_Exception from
				// OpenMultiHosts.
				FENBEZO_Exception ex = Assert.Throws<FENBEZO_Exception>(() => rs.OpenMultiHosts(new ProgressTraitment(), srv.Hosts, "marie", "x", new OpenConfig()));

				Assert.Equal(33554491, ex.UError.IdErr);
				Assert.False(rs.LinkState.HasFlag(StreamState.Installed));
				Assert.Null(rs.CurrentUser);
				Assert.False(afterLogin);
				// The first recorded query is the LOGIN, whose data is the serialised RepLogin.
				RepLogin sent = SerializableXml<RepLogin>.LoadFromXML(srv.Queries[0].Datas);
				Assert.Equal("marie", sent.User);
			}
		}

		[Fact]
		public void Successful_login_installs_the_session_and_raises_the_events()
		{
			using (TestService srv = new TestService((q, s) => q.Query == "LOGIN" ? UserLogin() : null))
			{
				RepStream rs = new RepStream();
				List<StreamState> states = new List<StreamState>();
				RepConnectedUser loggedIn = null;
				// Starts at Disconnected so the assert proves that AfterLogin overwrote it.
				StreamState stateAtLogin = StreamState.Disconnected;
				rs.LinkStatusChange += r => states.Add(r.LinkState);
				rs.AfterLogin += (t, r, u) => { loggedIn = u; stateAtLogin = r.LinkState; };
				rs.OpenMultiHosts(new ProgressTraitment(), srv.Hosts, "marie", "x", new OpenConfig());

				Assert.Equal("Marie", rs.CurrentUser.Name);
				Assert.Same(rs.CurrentUser, loggedIn);
				Assert.Equal("postgresql://u:p@127.0.0.1:5432/polaris", loggedIn.BaseParams);
				Assert.Equal("testrep", rs.CurrentService.HostName);
				Assert.True(rs.CurrentRights.ContainsAll(CSTRights.NoRightsNeeded));
				Assert.Null(rs.CurrentToken);
				Assert.Equal("session-9", rs.WebAPI.SessionID);
				// AfterLogin runs once authenticated, before the link is installed
				Assert.Equal(StreamState.Connected | StreamState.Authentificated, stateAtLogin);
				// The last state change reported is the fully installed link.
				Assert.Equal(StreamState.Connected | StreamState.Authentificated | StreamState.Installed | StreamState.FullConnected, states[states.Count - 1]);

				rs.Close();
				Assert.Equal(StreamState.Disconnected, rs.LinkState);
				Assert.Null(rs.CurrentUser);
			}
		}

		[Fact]
		public void Notices_reach_the_interceptor_during_a_send_and_a_lost_link_fails_the_next_send()
		{
			using (TestService srv = new TestService((q, s) =>
			{
				if (q.Query == "LOGIN")
					return LoginOk;
				if (q.Query == "COMMIT")
				{
					// The notice is written before the answer, under the query's data T1, so
					// RepStream must route it while it waits for the reply.
					RepMessage.BuildNotice(q.Datas, "55").WriteTo(s);
					return RepMessage.BuildAnswer(RepAnswerCode.OK, "<NoReturns />");
				}
				return null; // closes the link
			}))
			{
				RepStream rs = new RepStream();
				rs.OpenMultiHosts(new ProgressTraitment(), srv.Hosts, "", "", new OpenConfig());
				string seen = null;
				// Records the head and message of the notice for T1.
				RepStream.NoticeInterceptor h = (c, head, msg) => { seen = head + "=" + msg; return true; };
				rs.InterceptNotice("T1", h);
				RepMessage m = rs.Send(new ProgressTraitment(), VNWPacket.BuildQuery("COMMIT", "T1"));
				rs.StopInterceptNotice("T1", h);

				Assert.Equal(250, m.AnswerCode);
				Assert.Equal("T1=55", seen);

				// PING gets a null answer, so the service closes the link and this send must fail.
				Assert.Throws<IOException>(() => rs.Send(new ProgressTraitment(), "PING"));
				Assert.Equal(StreamState.Disconnected, rs.LinkState);
				Assert.Equal(RepClient.Constantes.RepBrokeReason.ConnectionLost, rs.BrokeReason);
			}
		}
	}
}

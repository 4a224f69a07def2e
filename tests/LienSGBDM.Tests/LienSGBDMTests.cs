using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using DalvaFen;
using DalvaFen.Constantes;
using IOLicence;
using LienSGBDM;
using logger;
using NetworkLayer.Utilitaires;
using RepClient;
using RepClient.RepMessaging;
using RepDaemon;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;
using Xunit;

namespace LienSGBDM.Tests
{
	/// <summary>
	/// Le remplaçant du service (stubs/RepDaemon) lancé dans le processus sur 127.0.0.1, sur la
	/// base de test (PGTEST_URL), face au client du programme (SGBDM.Replicateur, ContexteFrontEnd).
	/// </summary>
	public class LienSGBDMTests : IDisposable
	{
		static readonly string Url = Environment.GetEnvironmentVariable("PGTEST_URL");
		readonly RepDaemonServer _Server;
		readonly string _Hosts;

		public LienSGBDMTests()
		{
			if (string.IsNullOrEmpty(Url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			Sql("CREATE TABLE IF NOT EXISTS profil (no_profil bigint PRIMARY KEY, utilisateur varchar(64) NOT NULL, icon varchar(64) NOT NULL DEFAULT '', quarantaine smallint NOT NULL DEFAULT 0)");
			Sql("CREATE TABLE IF NOT EXISTS maxtable (nomtable varchar(64) PRIMARY KEY, max_no_interne bigint NOT NULL)");
			_Server = new RepDaemonServer(new RepDaemonSettings { Listen = "127.0.0.1", Port = 0, BaseURL = Url, LicenceFile = Path.GetTempFileName(), NUR = 3, NoMagasin = "1" });
			_Server.Start();
			_Hosts = "127.0.0.1:" + _Server.LocalEndPoint.Port;
		}

		public void Dispose()
		{
			SGBDM.Replicateur.Close();
			_Server.Dispose();
		}

		static object Sql(string Sql, params object[] Args)
		{
			using (DbConnection cnx = StringSQL.CreateConnection(VNWURL.FromString(Url)))
			{
				cnx.Open();
				using (DbCommand cmd = cnx.CreateCommand())
				{
					cmd.CommandText = Sql;
					for (int i = 0; i < Args.Length; i++)
					{
						DbParameter p = cmd.CreateParameter();
						p.ParameterName = "p" + i;
						p.Value = Args[i];
						cmd.Parameters.Add(p);
					}
					object o = cmd.ExecuteScalar();
					return o is DBNull ? null : o;
				}
			}
		}

		static void Set(object Target, string Property, object Value)
		{
			Target.GetType().GetProperty(Property).GetSetMethod(true).Invoke(Target, new[] { Value });
		}

		[Fact]
		public void Profiles_are_read_over_the_network_from_the_profil_table()
		{
			long no = DateTime.Now.Ticks;
			string nom = "Profil " + no;
			Sql("INSERT INTO profil (no_profil, utilisateur, icon) VALUES (@p0, @p1, 'ProfilCaisse')", no, nom);
			Sql("INSERT INTO profil (no_profil, utilisateur, quarantaine) VALUES (@p0, @p1, 1)", no + 1, nom + " retiré");
			try
			{
				RepStream rs = new RepStream();
				rs.OpenMultiHosts(new ProgressTraitment(), _Hosts, "", "", new OpenConfig());
				RepMessage m = rs.Send(new ProgressTraitment(), "profiles");
				rs.Close();

				Assert.Equal(RepAnswerCode.ProfilsList, m.AnswerCode);
				List<RepProfil> lus = new List<RepProfil>();
				foreach (string x in m.StringDatas)
					lus.Add(SerializableXml<RepProfil>.LoadFromXML(new StringReader(x)));
				RepProfil p = lus.Find(r => r.CompleteName == nom);
				Assert.Equal(no.ToString(), p.No_Profil);
				Assert.Equal("ProfilCaisse", p.ProfilIcon);
				Assert.DoesNotContain(lus, r => r.CompleteName == nom + " retiré");
			}
			finally
			{
				Sql("DELETE FROM profil WHERE no_profil IN (@p0, @p1)", no, no + 1);
			}
		}

		[Fact]
		public void Login_and_licence_install_are_refused_for_want_of_a_licence()
		{
			OpenConfig cfg = new OpenConfig();
			FENBEZO_Exception ex = Assert.Throws<FENBEZO_Exception>(() => SGBDM.Replicateur.OpenMultiHosts(new ProgressTraitment(), _Hosts, "marie", "secret", cfg));
			Assert.Equal(33554491, ex.UError.IdErr);
			Assert.False(SGBDM.Replicateur.LinkState.HasFlag(StreamState.Installed));
			Assert.Null(SGBDM.Replicateur.CurrentUser);
			// The licence box gets the service's machine fingerprint for the unlock key
			Assert.Equal(new IOLicenceKeeper().GetMagicNumber(), cfg.MagicNumber);

			// LicenceBox.RecordLicenceOnReplicator: a link without user, then INSTALL
			RepStream rs = new RepStream();
			rs.OpenMultiHosts(new ProgressTraitment(), _Hosts, "", "", new OpenConfig { bInstallMode = true });
			string b64 = Convert.ToBase64String(Encoding.UTF8.GetBytes("<licence id=\"X\" />"));
			RepMessage m = rs.Send(new ProgressTraitment(), "INSTALL AAAAA AAAAA-BBBBB-CCCCC-DDDDD-EEEEE " + b64);
			rs.Close();
			Assert.NotEqual(250, m.AnswerCode);
			Assert.Equal(33554491, m.ErrorCode);
		}

		[Fact]
		public void Behind_the_licence_reads_go_to_the_pool_and_writes_through_the_replicator_in_transactions()
		{
			string t = "lien_" + Guid.NewGuid().ToString("N").Substring(0, 10);
			Sql($"CREATE TABLE {t} (no_{t} bigint PRIMARY KEY, libelle varchar(20))");
			try
			{
				// The link is opened without a user; the session and the logged-in state are set
				// by the test itself.
				RepStream rs = SGBDM.Replicateur;
				rs.OpenMultiHosts(new ProgressTraitment(), _Hosts, "", "", new OpenConfig());
				TcpClient client = (TcpClient)typeof(RepStream).GetField("_Client", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rs);
				string session = _Server.OpenSession((IPEndPoint)client.Client.LocalEndPoint);
				Set(rs, "CurrentUser", new RepConnectedUser { No_Profil = "1", Name = "test", BaseParams = Url });
				Set(rs, "CurrentRights", new Rights(true));
				Set(rs, "CurrentToken", new Token(new OriginalToken("TEST", DateTime.Today.AddDays(1), TokenKind.Profil)) { NoMagasin = "1" });
				Set(rs, "WebAPI", new WebAPI("http://127.0.0.1:1", session));
				SGBDM.ListeConnexions.DbURL = VNWURL.FromString(Url);

				// Read: straight from the database through the pool, only once the link is full
				SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, "SELECT count(*) FROM " + t);
				reader.DatasTraitment += SQLDirectReader.ReadScalarDataTraitment;
				Assert.Throws<CancelException>(() => reader.Execute(new ProgressTraitment()));
				Set(rs, "LinkState", StreamState.Connected | StreamState.Authentificated | StreamState.Installed | StreamState.FullConnected);
				reader.Execute(new ProgressTraitment());
				Assert.Equal(0L, Convert.ToInt64(reader.ContextReturnData));

				// Writes: instructions sent to the replicator inside a transaction
				ContexteFrontEnd ctx = new ContexteFrontEnd(new ProgressTraitment());
				ctx.Transaction();
				ctx.SendToReplicateur(new InsInsertMagic(t, new Field("libelle", "valide")));
				Assert.Null(Sql($"SELECT libelle FROM {t}"));
				NoReturns nr = ctx.Commit();
				Assert.False(ctx.IsTransaction);
				Assert.Equal("valide", Sql($"SELECT libelle FROM {t}"));
				Assert.Equal(Convert.ToInt64(Sql($"SELECT no_{t} FROM {t}")), Convert.ToInt64(nr.ReturnNo_Interne(t)));

				ctx.Transaction();
				ctx.SendToReplicateur(new InsInsertMagic(t, new Field("libelle", "annule")));
				ctx.RollBack();
				Assert.Null(Sql($"SELECT libelle FROM {t} WHERE libelle = 'annule'"));
				Assert.Equal(1L, Convert.ToInt64(Sql($"SELECT count(*) FROM {t}")));
			}
			finally
			{
				SGBDM.ListeConnexions.CloseConnections(new ProgressTraitment());
				Sql($"DROP TABLE {t}");
			}
		}
	}
}

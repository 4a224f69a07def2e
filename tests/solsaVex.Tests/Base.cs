using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DalvaFen;
using IOLicence;
using NetworkLayer.Utilitaires;
using PlugIns;
using RepDaemon;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;

namespace solsaVex.Tests
{
	/// <summary>
	/// La base de test (PGTEST_URL, sql/ chargé) et le service derrière sa licence : un service de
	/// réplication posé par le test (aucune licence n'est faite) et son API web sur 127.0.0.1, où le
	/// test ouvre sa session par son propre appel.
	/// </summary>
	public partial class solsaVexTests : IDisposable
	{
		static readonly string Url = Environment.GetEnvironmentVariable("PGTEST_URL");
		static readonly Random _Hasard = new Random();
		readonly DbConnection _Cnx;
		readonly ReplicationDaemon _Daemon;
		readonly ContexteReplicateur _Ctx;
		readonly List<string> _Nettoyage = new List<string>();
		ApiHost _Api;

		static solsaVexTests()
		{
			PluginManager.DefaultManager.LoadPlugins(typeof(PluginpiuClient).Assembly, true);
			PluginManager.DefaultManager.InitPlugins();
		}

		public solsaVexTests()
		{
			if (string.IsNullOrEmpty(Url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			_Cnx = StringSQL.CreateConnection(VNWURL.FromString(Url));
			_Cnx.Open();
			_Daemon = new CronHost(new RepDaemonSettings { BaseURL = Url, NUR = 5, NoMagasin = "1" }).CreateDaemon(null, new Rights(true));
			_Ctx = _Daemon.CreateContext(new ProgressTraitment(), _Cnx);
		}

		public void Dispose()
		{
			_Api?.Dispose();
			_Ctx.Dispose();
			_Nettoyage.Reverse();
			foreach (string sql in _Nettoyage)
				Sql(sql);
			_Cnx.Dispose();
		}

		/// <summary>
		/// L'API web du service, démarrée pour le magasin Magasin ; rend son adresse.
		/// </summary>
		string Api(long Magasin)
		{
			_Api = new ApiHost(new RepDaemonSettings { ApiPort = PortLibre(), BaseURL = Url, NoMagasin = Magasin.ToString(), HostName = "service-test" }, _Daemon);
			_Api.Start();
			for (int i = 0; i < 100 && !PortOuvert(_Api.Settings.ApiPort); i++)
				Thread.Sleep(50);
			return _Api.WebServiceURI;
		}

		static bool PortOuvert(int Port)
		{
			try
			{
				using (TcpClient c = new TcpClient("127.0.0.1", Port))
					return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		static int PortLibre()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		long Poser(string Table, long No)
		{
			_Nettoyage.Add(string.Format("DELETE FROM {0} WHERE no_{0} = {1}", Table, No));
			return No;
		}

		long Magasin(string Nom)
		{
			long no = Poser("magasin", Numero());
			Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, no_pays, no_societe, no_monnaies, no_double_monnaie, code_depot) VALUES (@p0, @p1, @p2, 0, 0, 0, 0, 0)", no, (int)(no >> 14) % 100000, Nom);
			return no;
		}

		object Sql(string Sql, params object[] Args)
		{
			using (DbCommand cmd = _Cnx.CreateCommand())
			{
				cmd.CommandText = Sql;
				for (int i = 0; i < Args.Length; i++)
				{
					DbParameter p = cmd.CreateParameter();
					p.ParameterName = "p" + i;
					p.Value = Args[i] ?? DBNull.Value;
					cmd.Parameters.Add(p);
				}
				object o = cmd.ExecuteScalar();
				return o is DBNull ? null : o;
			}
		}

		/// <summary>
		/// Numéro d'une ligne posée par le test (NUR 1, le service du test écrit avec le NUR 5).
		/// </summary>
		static long Numero()
		{
			lock (_Hasard)
				return ((long)_Hasard.Next(1, int.MaxValue) << 14) | 1;
		}
	}
}

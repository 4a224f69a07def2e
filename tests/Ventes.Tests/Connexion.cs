/*
 * Holds the logged-in state the sales code reads, set on the replicator object through its
 * non-public setters and pointed at the test database named by PGTEST_URL. Connecter must run
 * before any sales code and Deconnecter after it. The state is process-wide and static, which is
 * why the assembly attribute turns off parallel test runs. Sql and Attendre are the tests' direct
 * database access and their wait on the message loop.
 */
using System;
using System.Data.Common;
using System.Threading;
using System.Windows.Forms;
using DalvaFen;
using DalvaFen.Constantes;
using DesignProgress;
using IOLicence;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using RepClient.RepMessaging;
using TemplateObjet;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ventes.Tests
{
	/// <summary>
	/// The logged-in state as after the connection (service, user, rights, token of a store) on the
	/// test database (PGTEST_URL), set and undone by the tests' own calls.
	/// </summary>
	static class Connexion
	{
		/// <summary>
		/// Read once, when the class is first used; an unset variable is caught by the assertion in
		/// Connecter.
		/// </summary>
		static readonly string Url = Environment.GetEnvironmentVariable("PGTEST_URL");

		public static void Connecter(int NUR, long Magasin)
		{
			Assert.False(string.IsNullOrEmpty(Url), "PGTEST_URL n'est pas défini");
			// All four link flags are set together, so code that checks any one of them sees a
			// full connection.
			Set("LinkState", StreamState.Connected | StreamState.Authentificated | StreamState.Installed | StreamState.FullConnected);
			Set("CurrentService", new RepServerInfos { NUR = NUR });
			Set("CurrentUser", new RepConnectedUser { No_Profil = "1", Name = "test" });
			Set("CurrentRights", new Rights(true));
			// The token expires tomorrow and carries the store number as text; this is how a test
			// chooses its store.
			Set("CurrentToken", new Token(new OriginalToken("TEST", DateTime.Today.AddDays(1), TokenKind.Profil)) { NoMagasin = Magasin.ToString() });
			SGBDM.ListeConnexions.DbURL = VNWURL.FromString(Url);
		}

		public static void Deconnecter()
		{
			// Connections are closed before the identity is cleared. The properties are then reset
			// in reverse order of Connecter, ending with the link state.
			SGBDM.ListeConnexions.CloseConnections(new ProgressTraitment());
			foreach (string p in new[] { "CurrentToken", "CurrentRights", "CurrentUser", "CurrentService" })
				Set(p, null);
			Set("LinkState", StreamState.Disconnected);
		}

		static void Set(string Property, object Value)
		{
			// Looks up the property on the replicator's runtime type and calls its setter even if
			// it is non-public. A wrong name throws, because GetProperty returns null.
			SGBDM.Replicateur.GetType().GetProperty(Property).GetSetMethod(true).Invoke(SGBDM.Replicateur, new[] { Value });
		}

		/// <summary>
		/// Opens a new connection for every call and runs one statement without reading results.
		/// </summary>
		public static void Sql(string Sql)
		{
			using (DbConnection cnx = StringSQL.CreateConnection(VNWURL.FromString(Url)))
			{
				cnx.Open();
				using (DbCommand cmd = cnx.CreateCommand())
				{
					cmd.CommandText = Sql;
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>Runs the message loop until the condition holds (10 s at most).</summary>
		public static bool Attendre(Func<bool> Fini)
		{
			// The deadline is ten seconds from the call. Polling every 10 ms with DoEvents lets
			// window messages and timers run while waiting.
			DateTime limite = DateTime.Now.AddSeconds(10);
			while (!Fini() && DateTime.Now < limite)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			// The condition is evaluated once more, so a condition that became true just at the
			// deadline still counts.
			return Fini();
		}
	}
}

/*
 * Shared helpers for the replication tests. They open a connection to the database named by
 * PGTEST_URL through the project's connection factory and run statements or scalars on it. They
 * also make unique table names and build a replicator context bound to that connection. Tests call
 * Ouvrir first, then Table for names, then Contexte, all on the same open connection.
 */
using System;
using System.Data.Common;
using DalvaFen;
using NetworkLayer.Utilitaires;
using RepGestionBase;
using TemplateObjet;

namespace RepGestionBase.Tests
{
	/// <summary>
	/// Base de test (PGTEST_URL) : connexions par la fabrique du projet, tables propres au test.
	/// </summary>
	public static class Base
	{
		/// <summary>
		/// Replicator number given to every context; the replication tests check that generated
		/// numbers carry it.
		/// </summary>
		public const int NUR = 5;

		public static DbConnection Ouvrir()
		{
			string url = Environment.GetEnvironmentVariable("PGTEST_URL");
			if (string.IsNullOrEmpty(url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			DbConnection cnx = StringSQL.CreateConnection(VNWURL.FromString(url));
			cnx.Open();
			return cnx;
		}

		public static void Sql(DbConnection Cnx, string Sql)
		{
			using (DbCommand cmd = Cnx.CreateCommand())
			{
				cmd.CommandText = Sql;
				cmd.ExecuteNonQuery();
			}
		}
		public static object Scalaire(DbConnection Cnx, string Sql)
		{
			using (DbCommand cmd = Cnx.CreateCommand())
			{
				cmd.CommandText = Sql;
				object o = cmd.ExecuteScalar();
				// A database NULL comes back as C# null, so tests can compare results directly
				// with strings or numbers.
				return o is DBNull ? null : o;
			}
		}

		/// <summary>
		/// Nom de table unique ; maxtable (compteurs du réplicateur) est créée si besoin.
		/// </summary>
		static readonly object _Mutex = new object();
		public static string Table(DbConnection Cnx, string Prefixe)
		{
			// The lock keeps concurrent calls in this process from issuing the CREATE at the same
			// moment; the name needs no lock because each Guid differs.
			lock (_Mutex)
				Sql(Cnx, "CREATE TABLE IF NOT EXISTS maxtable (nomtable varchar(64) PRIMARY KEY, max_no_interne bigint NOT NULL)");
			// For example prefix "fic" gives "fic_" followed by the first ten hex digits of a new
			// Guid.
			return Prefixe + "_" + Guid.NewGuid().ToString("N").Substring(0, 10);
		}

		public static ContexteReplicateur Contexte(DbConnection Cnx)
		{
			RepEnvironment env = new RepEnvironment { NUR = NUR, NoMagasin = "1" };
			return new ContexteReplicateur(new ProgressTraitment(), env, Cnx);
		}
	}
}

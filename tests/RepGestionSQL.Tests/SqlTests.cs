/*
 * Tests the SQL layer against the PostgreSQL database given by PGTEST_URL. TestTable is a class
 * fixture: it builds a connection pool from the URL, creates a uniquely named table with 1500
 * generated rows, and drops it when the test class ends. The tests read through SQLDirectReader,
 * split large WHERE lists into several queries, and check pool limits and cancellation. They also
 * read the schema and build SELECT statements from AutoSql attributes, including aggregates and
 * macros.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

using NetworkLayer.Utilitaires;
using RepGestionSQL;
using RepGestionSQL.AutoSql;
using TemplateObjet;
using Xunit;

namespace RepGestionSQL.Tests
{
    /// <summary>
    /// A table with a unique name, created on the test database (PGTEST_URL) and dropped afterwards.
    /// </summary>
    public class TestTable : IDisposable
    {
        /// <summary>
        /// "rgsql_" plus 12 hex digits gives an 18-character name.
        /// </summary>
        public readonly string Name = "rgsql_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        public readonly SqlConnectionsPool Pool = new SqlConnectionsPool();

        public TestTable()
        {
            string url = Environment.GetEnvironmentVariable("PGTEST_URL");
            Assert.False(string.IsNullOrEmpty(url), "PGTEST_URL is not set");
            Pool.DbURL = VNWURL.FromString(url);
            Run($"CREATE TABLE {Name} (no_crontab bigint PRIMARY KEY, libelle varchar(40), options integer, montant numeric(10,2), jj integer)");
            // Row g has libelle 'tache g', options g % 3, montant g * 1.5, and jj 0 when g is
            // even, else g; row 4 has options 1, montant 6.0, jj 0.
            Run($"INSERT INTO {Name} SELECT g, 'tache ' || g, g % 3, g * 1.5, CASE WHEN g % 2 = 0 THEN 0 ELSE g END FROM generate_series(1, 1500) AS g");
        }

        public void Run(string sql)
        {
            // Each connection taken from the pool is handed back with Delock in finally, even when
            // the statement fails, so it can be taken again.
            DbConnection c = Pool.GetConnection(null);
            try
            {
                using (var cmd = c.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
            finally { Pool.Delock(c); }
        }

        public void Dispose()
        {
            Run($"DROP TABLE IF EXISTS {Name}");
            Pool.CloseConnections(null);
        }
    }

    public class SqlDirectReaderTests : IClassFixture<TestTable>
    {
        readonly TestTable _T;
        public SqlDirectReaderTests(TestTable t) { _T = t; }

        [Fact]
        public void ReadsRowsThroughPoolBuiltFromVnwUrl()
        {
            var rows = new List<string>();
            var parent = new ProgressTraitment();
            new SQLDirectReader(_T.Pool, $"SELECT libelle FROM {_T.Name} WHERE no_crontab <= 3 ORDER BY no_crontab")
                .OnData((reader, result) =>
                {
                    Assert.NotNull(reader.SQLConnection);
                    while (result.DataReader.Read())
                        rows.Add(result.DataReader.GetString(0));
                }).Execute(parent);
            Assert.Equal(new[] { "tache 1", "tache 2", "tache 3" }, rows);

            // The scalar handler and the context data passed to Execute.
            var count = new SQLDirectReader(_T.Pool, $"SELECT COUNT(*) FROM {_T.Name}");
            // ReadScalarDataTraitment stores the first value in ContextReturnData; extra arguments
            // to Execute become ContextDatas, so index 1 holds 2.
            count.DatasTraitment += SQLDirectReader.ReadScalarDataTraitment;
            count.Execute(parent, "x", 2);
            Assert.Equal(1500L, Convert.ToInt64(count.ContextReturnData));
            Assert.Equal(2, count.ContextDatas[1]);
        }

        [Fact]
        public void GetStringGivesNumbersAsText()
        {
            var vals = new List<string>();
            new SQLDirectReader(_T.Pool, $"SELECT libelle, no_crontab, montant FROM {_T.Name} WHERE no_crontab = 1234")
                .OnData((reader, result) =>
                {
                    while (result.DataReader.Read())
                        for (int i = 0; i < 3; i++)
                            vals.Add(result.DataReader.GetString(i));
                }).Execute(null);
            // Row 1234 has montant 1234 * 1.5 = 1851, shown with the column's two decimals.
            Assert.Equal(new[] { "tache 1234", "1234", "1851.00" }, vals);
        }

        [Fact]
        public void WhereQueriesAreSplitAndValuesTypedByTheServer()
        {
            // String values against a bigint column: sent untyped, the server converts them like literals.
            var values = Enumerable.Range(1, 1001).Select(i => (object)i.ToString()).ToList();
            // The 1001 values give two queries, of 1000 and 1 rows as counted below; an empty list
            // gives no query at all.
            SQLQuery[] queries = SQLQuery.GetQueriesForWhere($"SELECT no_crontab FROM {_T.Name} WHERE {{0}}", "no_crontab", values);
            Assert.Equal(2, queries.Length);
            Assert.Empty(SQLQuery.GetQueriesForWhere("SELECT 1 WHERE {0}", "x", new object[0]));

            var perQuery = new Dictionary<int, int>();
            new SQLDirectReader(_T.Pool, queries).OnData((r, res) =>
            {
                int n = 0;
                while (res.DataReader.Read()) n++;
                // Query.UID tells which of the split queries a result belongs to.
                perQuery[res.Query.UID] = n;
            }).Execute(new ProgressTraitment());
            Assert.Equal(1000, perQuery[0]);
            Assert.Equal(1, perQuery[1]);
        }

        [Fact]
        public void PoolLimitsConnectionsAndReusesReturnedOnes()
        {
            var pool = new SqlConnectionsPool { MaxConcurrentConnect = 1, DbURL = _T.Pool.DbURL };
            try
            {
                DbConnection first = pool.GetConnection(null);
                // With MaxConcurrentConnect 1 and the only connection held, a second request times
                // out after 300; passing true still hands out an extra connection.
                Assert.Throws<TimeoutException>(() => pool.GetConnection(null, 300));
                DbConnection emergency = pool.GetConnection(null, 300, true);
                Assert.NotSame(first, emergency);
                pool.Delock(emergency);
                pool.Delock(first);
                DbConnection again = pool.GetConnection(null, 300);
                // A returned connection is reused, and either one may come back.
                Assert.True(again == first || again == emergency);
                pool.Delock(again);

                // A cancelled traitment stops a reader before its query.
                var cancelled = new ProgressTraitment();
                cancelled.SystemCancel();
                // The reader checks cancellation before running its query.
                Assert.Throws<CancelException>(() => new SQLDirectReader(pool, "SELECT 1").Execute(cancelled));
            }
            finally { pool.CloseConnections(null); }
        }

        [Fact]
        public void SchemaIsReadFromTheBase()
        {
            Assert.NotNull(_T.Pool.BaseSchema[_T.Name]);
            // The server must be at least version 9.5.
            Assert.True(_T.Pool.Version_Actuelle >= new Version(9, 5));
        }

        public enum Options { Aucune = 0, Une = 1, Deux = 2 }

        public class Tache : IAutoSqlFillExt
        {
            /// <summary>
            /// Each attribute gives the SQL expression for a member: {rgsql_tache} is replaced by
            /// the alias from the FROM clause ("t"), and PK marks the key. Properties and fields
            /// are both mapped.
            /// </summary>
            [AutoSql("{rgsql_tache}.no_crontab", "Numéro", PK = true)]
            public long No { get; set; }
            [AutoSql("{rgsql_tache}.libelle", "Libellé")]
            public string Libelle;
            [AutoSql("{rgsql_tache}.options")]
            public Options Options { get; set; }
            /// <summary>
            /// The expression turns a jj of 0 into NULL, and reading NULL into the int field leaves
            /// 0.
            /// </summary>
            [AutoSql("NULLIF({rgsql_tache}.jj, 0)", null)]
            public int _JJ;
            [AutoSql("{rgsql_tache}.montant")]
            public decimal? Montant;
            public string Resume;

            /// <summary>
            /// PostFill runs after the members are filled, so Resume sees Libelle and _JJ.
            /// </summary>
            public void PostFill() { Resume = Libelle + "/" + _JJ; }
        }

        [Fact]
        public void AutoSqlObjectIsLoadedFromItsAttributes()
        {
            // One connection, so the temporary table is seen by every query of this pool.
            var pool = new SqlConnectionsPool { MaxConcurrentConnect = 1, DbURL = _T.Pool.DbURL };
            try
            {
                DbConnection c = pool.GetConnection(null);
                using (var cmd = c.CreateCommand())
                {
                    // A temp table is seen only by the session that created it, so the
                    // one-connection pool makes every query below use it.
                    cmd.CommandText = "CREATE TEMP TABLE rgsql_tache AS SELECT no_crontab, libelle, options, montant, jj FROM " + _T.Name + " WHERE no_crontab <= 10";
                    cmd.ExecuteNonQuery();
                }
                pool.Delock(c);

                // @@No stands for the expression of member No, bracketed in WHERE and ORDER BY.
                var query = new AutoSqlQuery<Tache>("rgsql_tache AS t", "@@No IN (3, 4)", null, "@@No DESC");
                Assert.Equal(new[] { "No" }, query.PrimaryKey);
                Assert.False(query.HaveAggregat);
                Assert.Equal("SELECT t.libelle AS \"Libelle\", NULLIF(t.jj, 0) AS \"_JJ\", t.montant AS \"Montant\", t.no_crontab AS \"No\", t.options AS \"Options\""
                    + " FROM rgsql_tache AS t WHERE ((t.no_crontab) IN (3, 4)) ORDER BY (t.no_crontab) DESC", query.BuildQuery());

                var taches = new List<Tache>();
                new SQLDirectReader(pool, query.BuildQuery()).OnData((r, res) =>
                {
                    while (res.DataReader.Read())
                        taches.Add(query.Fetch(res.DataReader));
                }).Execute(new ProgressTraitment());

                Assert.Equal(2, taches.Count);
                // Ordered by No descending, row 4 comes first: options 4 % 3 = 1 (Une), montant 4
                // * 1.5 = 6, and jj 0 read as NULL gives Resume "tache 4/0"; row 3 has options 0
                // and jj 3.
                Assert.Equal(4, taches[0].No);
                Assert.Equal(Options.Une, taches[0].Options);
                Assert.Equal(6m, taches[0].Montant);
                Assert.Equal("tache 4/0", taches[0].Resume);   // jj = 0 read back as NULL, then 0
                Assert.Equal("tache 3/3", taches[1].Resume);
                Assert.Equal(Options.Aucune, taches[1].Options);
            }
            finally { pool.CloseConnections(null); }
        }

        public class Compte : IAutoSql
        {
            [AutoSql("{membre}.no_magasin")]
            public long Magasin;
            [AutoSql("(SELECT ARRAY_AGG(x) FROM t WHERE t.m = {membre}.no_membre AND p = '@@prefixKey')")]
            public string[] Refs;
            [AutoSql("COUNT({familleclient}.no_familleclient)")]
            public long Nb;
        }

        [Fact]
        public void AggregatesGroupByTheOtherColumnsAndMacrosAreReplaced()
        {
            // Because Nb uses COUNT, the other columns form the GROUP BY list and the third
            // argument becomes HAVING.
            var q = new AutoSqlQuery<Compte>("membre m LEFT JOIN familleclient AS f ON (f.no_membre = m.no_membre)", "", "@@Nb > 1");
            q.SetCustomMacro("prefixKey", "web");
            Assert.True(q.HaveAggregat);
            Assert.Equal("SELECT m.no_magasin AS \"Magasin\", (SELECT ARRAY_AGG(x) FROM t WHERE t.m = m.no_membre AND p = 'web') AS \"Refs\", COUNT(f.no_familleclient) AS \"Nb\""
                + " FROM membre m LEFT JOIN familleclient AS f ON (f.no_membre = m.no_membre)"
                + " GROUP BY m.no_magasin, (SELECT ARRAY_AGG(x) FROM t WHERE t.m = m.no_membre AND p = 'web') HAVING ((COUNT(f.no_familleclient)) > 1)",
                q.BuildQuery());

            // SQLSelectQuery groups by its non-aggregate select fields and joins the WHERE and
            // filter clauses with AND.
            var s = new SQLSelectQuery(7);
            s.AddSelectField("e.no_magasin", "(SELECT COUNT(*) FROM d WHERE d.e = e.no)", "SUM(e.total)");
            s.FromClause = "entvte AS e";
            s.WhereClause = "e.no > 0";
            s.FiltersClause = "e.q = 0";
            Assert.Equal("SELECT e.no_magasin, (SELECT COUNT(*) FROM d WHERE d.e = e.no), SUM(e.total) FROM entvte AS e WHERE (e.no > 0) AND (e.q = 0)"
                + " GROUP BY e.no_magasin, (SELECT COUNT(*) FROM d WHERE d.e = e.no)", s.Query);
            // The totals query puts NULL in place of the grouped fields and drops GROUP BY,
            // leaving one row of sums.
            Assert.Equal("SELECT NULL, NULL, SUM(e.total) FROM entvte AS e WHERE (e.no > 0) AND (e.q = 0)", s.MakeTotalizationQuery(true).Query);
        }
    }
}

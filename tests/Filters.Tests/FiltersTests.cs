/*
 * Tests for the filter components, partly against a real database and partly without one. VentesDb
 * creates a schema with a unique name that holds one small sales table, and runs every statement
 * through a single pool. Its Ventes method asks a filter for its condition on a query, then reads
 * the first column of the matching rows in order. FilterSqlTests share one VentesDb through the
 * xUnit class fixture, so the schema is created once for the class and dropped when the fixture is
 * disposed. The tests build conditions from user choices, stored XML and a session-forced filter.
 * FilterRulesTests needs no database; it checks alias extraction, quarantine modes and categories
 * whose column is missing from the query.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using ExtractionWindow;
using Filters;
using Filters.Extractor;
using NetworkLayer.Utilitaires;
using RepGestionSQL;
using Xunit;
using QuarantineState = global::Filters.Extractor.Filters.QuarantineState;

namespace Filters.Tests
{
    /// <summary>
    /// Un schéma à nom unique sur la base de test (PGTEST_URL) avec une table entvte de ventes.
    /// </summary>
    public class VentesDb : IDisposable
    {
        /// <summary>
        /// The random ten-character hex suffix keeps parallel runs and leftovers from earlier runs
        /// apart. The name is pasted unquoted into every statement, so it must stay a plain
        /// identifier.
        /// </summary>
        public readonly string Schema = "filt_" + Guid.NewGuid().ToString("N").Substring(0, 10);
        public readonly SqlConnectionsPool Pool = new SqlConnectionsPool();

        public VentesDb()
        {
            string url = Environment.GetEnvironmentVariable("PGTEST_URL");
            // If no URL is given, the fixture fails, and with it every test in the class.
            Assert.False(string.IsNullOrEmpty(url), "PGTEST_URL is not set");
            Pool.DbURL = VNWURL.FromString(url);
            Run($"CREATE SCHEMA {Schema}");
            Run($"CREATE TABLE {Schema}.entvte (no_entvte varchar(10) PRIMARY KEY, no_magasin varchar(10), caisse integer, date_vte timestamp, no_membre varchar(20))");
            // Stores are 1, 2, 2, 2 and 3. The doubled quote in the SQL literal stores one
            // apostrophe in a member name, which the generated IN list must escape again. v4 sits
            // exactly at midnight on the 6th, which tests the exclusive upper date bound.
            Run($"INSERT INTO {Schema}.entvte VALUES ('v1','1',1,'2024-03-01 10:00','a'), ('v2','2',1,'2024-03-05 18:30','O''Brien'), "
                + "('v3','2',2,'2024-03-05 09:00','b'), ('v4','2',1,'2024-03-06 00:00','O''Brien'), ('v5','3',1,'2024-03-05 12:00','O''Brien')");
        }

        public void Run(string sql)
        {
            // The finally block gives the connection back with Delock even when the statement
            // throws, so a failing statement does not keep a pool lock.
            DbConnection c = Pool.GetConnection(null);
            try { using (var cmd = c.CreateCommand()) { cmd.CommandText = sql; cmd.ExecuteNonQuery(); } }
            finally { Pool.Delock(c); }
        }

        public List<string> Ventes(string query, FilterComponent filter)
        {
            // FilterQuery must run before SQLFilter is read, because the condition is written with
            // the aliases found in this query's FROM clause.
            filter.FilterQuery(query);
            string where = filter.SQLFilter;
            var rows = new List<string>();
            // An empty condition adds no WHERE. ORDER BY 1 sorts on the sale number, so the tests
            // can compare ordered arrays.
            new SQLDirectReader(Pool, query + (where == "" ? "" : " WHERE " + where) + " ORDER BY 1")
                .OnData((r, d) => { while (d.DataReader.Read()) rows.Add(d.DataReader.GetString(0)); })
                .Execute(null);
            return rows;
        }

        public void Dispose()
        {
            // CASCADE drops the table along with the schema. The pool is closed only afterwards,
            // because Run still needs a connection.
            Run($"DROP SCHEMA IF EXISTS {Schema} CASCADE");
            Pool.CloseConnections(null);
        }
    }

    public class FilterSqlTests : IClassFixture<VentesDb>
    {
        readonly VentesDb _Db;
        public FilterSqlTests(VentesDb db) { _Db = db; }

        /// <summary>
        /// The filter picks up the alias e from this query and prefixes its columns with it.
        /// </summary>
        string Query { get { return $"SELECT e.no_entvte FROM {_Db.Schema}.entvte AS e"; } }

        [Fact]
        public void ChoixUtilisateurDonnentLaConditionEtLesLignes()
        {
            var filter = new UserFilterComponent(_Db.Pool, null);
            // The custom category points at no_membre on entvte. It is registered before
            // FilterQuery so that it resolves against this query's tables.
            filter.AddPossibleExtraction(new[] { new ExtractCategory(new ExtractCategoryInfos
            {
                Id = "custom_client", ConcernedFields = new[] { new ExtractFieldInfos("entvte", "no_membre") }
            }) });
            filter.FilterQuery(Query);
            // ExcludeAll followed by Include allows only the named values, here stores 2 and 3.
            // Excluding till 2 then removes v3.
            filter.ExcludeAll("Magasin");
            filter.Include("Magasin", "2");
            filter.Include("Magasin", "3");
            filter.Exclude("Caisse", "2");
            ((DateFilter)filter.RAWFilter.GetOrCreateFilter("Date.Vte")).Date.DefinirDates(new DateTime(2024, 3, 5), new DateTime(2024, 3, 5));
            filter.ExcludeAll("custom_client");
            filter.Include("custom_client", "O'Brien");

            // The XML the program stores gives the same condition on another component.
            var saved = new UserFilterComponent(_Db.Pool, null);
            // This component declares the category with table "*" instead of entvte, yet it must
            // give the same rows once the XML is loaded.
            saved.AddPossibleExtraction(new[] { new ExtractCategory(new ExtractCategoryInfos
            {
                Id = "custom_client", ConcernedFields = new[] { new ExtractFieldInfos("*", "no_membre") }
            }) });
            // Assigning XMLFilter carries every choice of the first component over to this one.
            saved.XMLFilter = filter.XMLFilter;

            Assert.Contains("e.date_vte >= '2024-03-05' AND e.date_vte < '2024-03-06'", filter.SQLFilter);
            Assert.Contains("e.no_membre IN ('O''Brien')", filter.SQLFilter);
            // Ventes calls FilterQuery itself, so each component is bound to Query before its
            // condition is read.
            Assert.Equal(new[] { "v2", "v5" }, _Db.Ventes(Query, filter));
            Assert.Equal(new[] { "v2", "v5" }, _Db.Ventes(Query, saved));
        }

        [Fact]
        public void FiltreImposeDeLaSessionToujoursApplique()
        {
            var profil = new FrontEndFilterComponent();
            profil.ExcludeAll("Magasin");
            profil.Include("Magasin", "2");
            // The profile allows store 2 only. Installing its XML as the session's forced filter
            // affects every FrontEndFilterComponent created afterwards, which is why the finally
            // block clears it again.
            FrontEndFilterComponent.ApplySessionForcedDataFilters(new FrontEndFilterComponent(), profil.XMLFilter);
            try
            {
                var ecran = new FrontEndFilterComponent();
                ecran.ExcludeAll("Magasin");
                ecran.Include("Magasin", "1");
                ecran.Include("Magasin", "2");
                // The screen allows stores 1 and 2, but the forced filter narrows this to store 2,
                // giving v2, v3 and v4.
                Assert.Equal(new[] { "v2", "v3", "v4" }, _Db.Ventes(Query, ecran));
                ecran.XMLFilter = "";
                // Clearing the XML and resetting removes only the screen's own choices; the forced
                // filter still applies, so the same rows come back.
                ecran.ResetFilter();
                Assert.Equal(new[] { "v2", "v3", "v4" }, _Db.Ventes(Query, ecran));

                // A task's filter takes the user's forced filter the same way (IParamsValues.XmlFilter).
                var tache = new UserFilterComponent(_Db.Pool, null, profil.XMLFilter);
                tache.XMLFilter = ecran.XMLFilter;
                Assert.Equal(new[] { "v2", "v3", "v4" }, _Db.Ventes(Query, tache));
            }
            finally
            {
                FrontEndFilterComponent.ApplySessionForcedDataFilters(new FrontEndFilterComponent(), "");
            }
            // After clearing, a new component on the same query has no condition, so the forced
            // filter does not reach later tests.
            Assert.Equal("", new FrontEndFilterComponent(Query).SQLFilter);
        }
    }

    public class FilterRulesTests
    {
        [Fact]
        public void TablesEtAliasDeLaClauseFrom()
        {
            // Only tables named in the top-level FROM and JOIN clauses count. Subqueries in the
            // select list, the ON clause and the WHERE clause are skipped, and so is the derived
            // table "sub". The "public." prefix is dropped, and a table without an alias gets its
            // own name as alias.
            var tables = FilterComponent.ExtractTablesFromQuery(
                "SELECT a.x, (SELECT 1 FROM zz) FROM modreg LEFT JOIN ligvte USING(no_ligvte) LEFT JOIN entvte AS e ON (e.no_entvte = ligvte.no_entvte AND e.x IN (SELECT y FROM qq)), "
                + "public.magasin m, (SELECT 1) AS sub WHERE e.caisse = 1 AND m.no_magasin IN (SELECT no_magasin FROM autre)");
            Assert.Equal(new[] { "modreg:modreg", "ligvte:ligvte", "entvte:e", "magasin:m" }, tables.Select(t => t.Table + ":" + t.Alias));
        }

        [Fact]
        public void QuarantaineSelonLeMode()
        {
            var filter = new UserFilterComponent((ISqlConnectionsPool)null, null);
            // A fragment that starts at FROM is enough. In the default mode every table gets a
            // quarantine condition, whether its alias is written with AS or not.
            filter.FilterQuery("FROM modele AS m, critmod c");
            Assert.Equal("COALESCE(m.quarantaine, 0) = 0 AND COALESCE(c.quarantaine, 0) = 0", filter.SQLFilter);
            // NoQuarantineSeek removes the condition entirely.
            filter.RAWFilter.QuarantineMethod = QuarantineState.NoQuarantineSeek;
            Assert.Equal("", filter.SQLFilter);
            // Combobox: the user's choice stored in the XML decides.
            filter.IncludeQuarantineDatas = QuarantineState.Combobox;
            // In Combobox mode, quarantine="1" in the XML gives no condition, and "0" brings the
            // condition back.
            filter.XMLFilter = "<Filters quarantine=\"1\" />";
            Assert.Equal("", filter.SQLFilter);
            filter.XMLFilter = "<Filters quarantine=\"0\" />";
            Assert.StartsWith("COALESCE(m.quarantaine, 0) = 0", filter.SQLFilter);
        }

        [Fact]
        public void CategorieSansColonneDansLaRequeteNeFiltrePas()
        {
            var filter = new UserFilterComponent((ISqlConnectionsPool)null, null);
            // With both tables present, the Magasin category uses magasin m by default.
            filter.FilterQuery("FROM entvte e, magasin m");
            filter.ExcludeAll("Magasin");
            Assert.Equal("(m.no_magasin IN ('x'))", Include(filter, "x"));
            // This moves the Magasin category from the magasin table to entvte's no_magasin
            // column.
            filter.PreciseTableToUse("magasin", "entvte");
            Assert.Equal("(e.no_magasin IN ('x'))", filter.SQLFilter);
            // Marking the category impossible removes its condition, and removing the mark
            // restores it.
            filter.AddImpossibleExtraction("Magasin");
            Assert.Equal("", filter.SQLFilter);
            filter.RevomeImpossibleExtraction("Magasin");
            // Excluding all of Mailing leaves the condition unchanged, because none of the query's
            // tables supplies that category's column.
            filter.ExcludeAll("Mailing");
            Assert.Equal("(e.no_magasin IN ('x'))", filter.SQLFilter);
        }

        /// <summary>
        /// Includes one store in the Magasin category and returns the resulting condition.
        /// </summary>
        static string Include(FilterComponent filter, string no)
        {
            filter.Include("Magasin", no);
            return filter.SQLFilter;
        }

        [Fact]
        public void FiltreDesVentesDUneCaisse()
        {
            // With no query to read aliases from, the columns carry the full table name entvte.
            // The end date of 31 January becomes the exclusive bound of 1 February.
            var filter = FilterComponent.CreateForEntvte(null, null, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), false, 2, 3, new[] { "7" });
            Assert.Equal("(e.date_vte >= '2024-01-01' AND e.date_vte < '2024-02-01') AND (e.caisse IN ('2', '3')) AND (e.no_magasin IN ('7'))".Replace("e.", "entvte."), filter.SQLFilter);
            Assert.True(filter.GetRawFilter("Caisse").HaveActiveFilter());
            // CalculDateFin still gives back the inclusive last day.
            Assert.Equal(new DateTime(2024, 1, 31), filter.GetRawDateFilter("Date.Vte").Date.CalculDateFin());
        }
    }
}

/*
 * Checks the connection factory and the SQL text helpers against the PGTEST_URL database. The URL
 * opens a PostgreSQL connection, server errors map to common error kinds, and a mysql URL is
 * refused. Escaped text, dates and IN lists are run through the server so the SQL they build is
 * checked.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using DalvaFen;
using NetworkLayer.Utilitaires;
using Xunit;

namespace TemplateObjet.Tests
{
    public class DalvaFenTests
    {
        static DbConnection Open()
        {
            string url = Environment.GetEnvironmentVariable("PGTEST_URL");
            Assert.False(string.IsNullOrEmpty(url), "PGTEST_URL is not set");
            DbConnection cnx = StringSQL.CreateConnection(VNWURL.FromString(url));
            cnx.Open();
            return cnx;
        }

        [Fact]
        public void CreateConnectionOpensPostgreSql()
        {
            using (DbConnection cnx = Open())
            using (DbCommand cmd = cnx.CreateCommand())
            {
                cmd.CommandText = "SELECT current_database()";
                // The database name is the URL path without its slashes.
                Assert.Equal(new Uri(Environment.GetEnvironmentVariable("PGTEST_URL")).AbsolutePath.Trim('/'), cmd.ExecuteScalar());
                Assert.Equal(StringSQL.BaseType.PostgreSQL8, StringSQL.GetConnectionType(VNWURL.FromString(Environment.GetEnvironmentVariable("PGTEST_URL"))));
            }
        }

        [Fact]
        public void DatabaseErrorsMapToCommonErrors()
        {
            using (DbConnection cnx = Open())
            using (DbCommand cmd = cnx.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM table_qui_n_existe_pas";
                DbException ex = Assert.ThrowsAny<DbException>(() => cmd.ExecuteScalar());
                // The out parameter receives the server's SQLSTATE code.
                Assert.Equal(StringSQL.SqlCommonError.UndefinedTable, StringSQL.GetSqlCommonError(ex, out string code));
                Assert.Equal("42P01", code);
            }
            // A lowercase code still maps, so the lookup ignores case.
            Assert.Equal(StringSQL.SqlCommonError.InvalidTextRepresentation, StringSQL.GetSqlCommonError(StringSQL.SqlSGBDM.PostgreSQL, "22p02"));
            // A mysql URL is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => StringSQL.CreateConnection(VNWURL.FromString("mysql://u:p@127.0.0.1:3306/base")));
        }

        /// <summary>
        /// Escaped text, dates and IN lists, run through the server so the SQL they build is checked.
        /// </summary>
        [Fact]
        public void SqlTextHelpersBuildValidSql()
        {
            Assert.Equal("O''Brien", StringSQL.AddSlash("O'Brien"));
            Assert.Equal("2024-03-05 07:08:09", StringSQL.FormatSQLDateTime(new DateTime(2024, 3, 5, 7, 8, 9)));
            // An empty list becomes "0", which keeps "IN (0)" valid; the last check in the query
            // gives false for 3.
            Assert.Equal("0", StringSQL.GenerationIN(new List<long>()));
            // With these flags null is skipped and strings are quoted and escaped, giving "('a',
            // 'b''c')".
            Assert.Equal("('a', 'b''c')", StringSQL.GenerationIN(new object[] { "a", null, "b'c" }, true, true));

            using (DbConnection cnx = Open())
            using (DbCommand cmd = cnx.CreateCommand())
            {
                cmd.CommandText = string.Format("SELECT '{0}' || '|' || '{1}'::date || '|' || (SELECT count(*) FROM (VALUES ('a'), ('b''c'), ('x')) v(s) WHERE s IN {2}) || '|' || (3 IN ({3}))",
                    StringSQL.AddSlash("O'Brien"), StringSQL.FormatSQLDate(new DateTime(2024, 3, 5)),
                    StringSQL.GenerationIN(new object[] { "a", null, "b'c" }, true, true), StringSQL.GenerationIN(new List<int>()));
                // Of the three values only 'a' and 'b''c' are in the list, hence 2.
                Assert.Equal("O'Brien|2024-03-05|2|false", cmd.ExecuteScalar());
            }
        }
    }
}

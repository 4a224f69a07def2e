/*
 * Tests the Browse list against a real table. TableArticles creates a uniquely named table of
 * three articles on the PGTEST_URL database, points SGBDM.ListeConnexions at its own pool, and
 * drops the table when the class is done. BrowseTests builds a Browse on that table with chosen
 * SQL columns and reads it synchronously. It checks sort order, the quarantine style, selection
 * across a refresh, extra selected data, CSV export, filtering and grouped columns. Tests that add
 * rows or settings remove them in finally, because every test in the class shares the one table.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Browse;
using Filters;
using Filters.Extractor;
using LienSGBDM;
using Listes;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using RepGestionSQL;
using TemplateObjet.ParamsControl;
using Xunit;

namespace Browse.Tests
{
    /// <summary>
    /// A table with a unique name on the test database (PGTEST_URL), read through SGBDM.ListeConnexions.
    /// </summary>
    public class TableArticles : IDisposable
    {
        /// <summary>
        /// Twelve hex digits of a GUID keep separate runs from sharing a table.
        /// </summary>
        public readonly string Name = "browse_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        public readonly SqlConnectionsPool Pool = new SqlConnectionsPool();

        public TableArticles()
        {
            string url = Environment.GetEnvironmentVariable("PGTEST_URL");
            Assert.False(string.IsNullOrEmpty(url), "PGTEST_URL is not set");
            Pool.DbURL = VNWURL.FromString(url);
            SGBDM.ListeConnexions = Pool;
            Run($"CREATE TABLE {Name} (no_article bigint PRIMARY KEY, code varchar(10), libelle varchar(40), famille varchar(10), prix numeric(10,2), quarantaine integer DEFAULT 0)");
            // Codes are inserted out of order (C, A, B) so that sorting is visible; article 3 is
            // the only one in quarantine.
            Run($"INSERT INTO {Name} VALUES (1, 'C', 'Pantalon', 'B', 30, 0), (2, 'A', 'Veste', 'A', 80, 0), (3, 'B', 'Chemise', 'A', 25.5, 1)");
        }

        public void Run(string sql)
        {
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

    /// <summary>
    /// xUnit creates one TableArticles for the whole class and disposes it after the class's last
    /// test.
    /// </summary>
    public class BrowseTests : IClassFixture<TableArticles>
    {
        readonly TableArticles _T;
        public BrowseTests(TableArticles t) { _T = t; }

        /// <summary>
        /// Each field name becomes a sortable column whose SQL field is also its header text; rows
        /// come from the table aliased a and are keyed by a.no_article.
        /// </summary>
        Browse NouveauBrowse(Form Fenetre, params string[] Champs)
        {
            Browse b = new Browse();
            b.ActiveLecture = false;
            foreach (string champ in Champs)
                b.Columns.Add(new BrowseColumnHeader { ChampSQL = champ, Text = champ, AutoTrie = true, ImageIndex = -1 });
            b.SqlAddTable = _T.Name + " AS a";
            b.SqlChampDeReference = "a.no_article";
            Fenetre.Controls.Add(b);
            return b;
        }

        static string[] Colonne(Browse b, int Colonne)
        {
            // Reads one column's value from every displayed row, as strings, in display order.
            return b.Items.Cast<BListViewItem>().Select(i => Convert.ToString(i.data[Colonne].donnee)).ToArray();
        }

        [Fact]
        public void ListeLesLignesDeLaRequeteEtTrieAuClicSurUneColonne()
        {
            using (Form f = new Form())
            {
                Browse b = NouveauBrowse(f, "a.code", "a.libelle");
                b.SqlAddOrder = "a.code";
                f.Show();
                // Reads the rows synchronously, so assertions can follow at once without waiting.
                b.GeneListeNonThread();
                Assert.Equal(new[] { "A", "B", "C" }, Colonne(b, 0));
                // Reference and quarantine follow the columns; a row in quarantine takes style 1.
                Assert.Equal("2", Convert.ToString(b.GetChampDeReference(0)));
                // Row 1 has code B, which is article 3, the only row with quarantaine = 1.
                Assert.Equal(1, b.Items[1].data[0].Apparence);

                // Clicking the libelle header sorts by that column: Chemise, Pantalon, Veste.
                b.Columns[1].PerformClick();
                Assert.Equal(new[] { "Chemise", "Pantalon", "Veste" }, Colonne(b, 1));
            }
        }

        [Fact]
        public void GardeLaSelectionAuRafraichissementEtLitLesDonneesPersonnalisees()
        {
            using (Form f = new Form())
            {
                Browse b = NouveauBrowse(f, "a.code");
                b.SqlAddOrder = "a.code";
                b.SqlAddColSelect = "a.famille, a.prix";
                f.Show();
                b.GeneListeNonThread();
                // Article 3 has family A and price 25.5, which GetCustomData returns as the two
                // extra fields, in SqlAddColSelect order.
                b.SetSelected("3");
                Assert.Equal("3", b.GetSelectedNoInterne().Single());
                Assert.Equal("A", b.GetCustomData(0));
                Assert.Equal(25.5m, b.GetCustomData(1));

                _T.Run($"INSERT INTO {_T.Name} VALUES (4, 'AA', 'Gilet', 'C', 10, 0)");
                try
                {
                    // Article 4 (code AA) sorts between A and B; passing the current reference
                    // back keeps article 3 selected after the re-read.
                    b.GeneListeNonThread(b.ChampDeReference);
                    Assert.Equal(new[] { "A", "AA", "B", "C" }, Colonne(b, 0));
                    Assert.Equal("3", Convert.ToString(b.ChampDeReference));
                }
                finally { _T.Run($"DELETE FROM {_T.Name} WHERE no_article = 4"); }
            }
        }

        [Fact]
        public void ExporteLaListeEnCsv()
        {
            // GetTempFileName creates an empty file, which is read and deleted after the export.
            string fichier = Path.GetTempFileName();
            // The logged-in user's settings give the separator.
            ParamsSet set = new ParamsSet();
            new norroZo.PluginParametrage().SetParamsList(set);
            new ralrifen_GestionStock.PluginParametres().SetParamsList(set);
            Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", "1");
            Parametre.CurrentUser.Params.SetValue("SepOptionsListes", ";");
            try
            {
                using (Form f = new Form())
                {
                    Browse b = NouveauBrowse(f, "a.code", "a.libelle");
                    b.SqlAddOrder = "a.code";
                    f.Show();
                    b.GeneListeNonThread();
                    b.ExportToCSV(fichier);
                }
            }
            finally { Parametre.CurrentUser.Params = null; }
            string[] lignes = File.ReadAllLines(fichier);
            File.Delete(fichier);
            // One header line plus the three articles; every field is quoted and separated by ';'.
            Assert.Equal(4, lignes.Length);
            Assert.Equal("\"a.code\";\"a.libelle\"", lignes[0]);
            Assert.StartsWith("\"A\";\"Veste\"", lignes[1]);
        }

        [Fact]
        public void FiltreLesLignesParLeFiltreDeLaListe()
        {
            using (Form f = new Form())
            {
                Browse b = NouveauBrowse(f, "a.code");
                b.SqlAddOrder = "a.code";
                b.CurrentFilter.AddPossibleExtraction(new[] { new ExtractCategory(new ExtractCategoryInfos
                {
                    Id = "famille", ConcernedFields = new[] { new ExtractFieldInfos(_T.Name, "famille") }
                }) });
                // Excluding every family and then including only A leaves articles 2 and 3, whose
                // codes are A and B.
                b.CurrentFilter.ExcludeAll("famille");
                b.CurrentFilter.Include("famille", "A");
                f.Show();
                b.GeneListeNonThread();
                Assert.Equal(new[] { "A", "B" }, Colonne(b, 0));

                // DesActiveFiltre reads every row again.
                b.DesActiveFiltre = true;
                b.GeneListeNonThread();
                Assert.Equal(new[] { "A", "B", "C" }, Colonne(b, 0));
            }
        }

        /// <summary>
        /// A column of several fields (commas inside parentheses do not split) keeps them together,
        /// and ActiveGroupeBy groups on every field that is not an aggregate.
        /// </summary>
        [Fact]
        public void ColonnesAPlusieursChampsEtRegroupement()
        {
            using (Form f = new Form())
            {
                // The second column is one header over two fields; the commas inside COALESCE(...)
                // do not split it.
                Browse b = NouveauBrowse(f, "a.famille", "COALESCE(SUM(a.prix), 0), COUNT(*)");
                b.SqlChampDeReference = "a.famille";
                b.Quarantaine = false;
                // Grouping on a.famille, the only field that is not an aggregate, gives one row
                // per family.
                b.ActiveGroupeBy = true;
                b.SqlAddOrder = "a.famille";
                f.Show();
                b.GeneListeNonThread();
                Assert.Equal(new[] { "A", "B" }, Colonne(b, 0));
                object[] somme = (object[])b.Items[0].data[1].donnee;
                // Family A holds Veste at 80 and Chemise at 25.5, so the sum is 105.5 and the
                // count is 2; the column's value is an array of its two fields.
                Assert.Equal(105.5m, Convert.ToDecimal(somme[0]));
                Assert.Equal(2L, Convert.ToInt64(somme[1]));
            }
        }
    }
}

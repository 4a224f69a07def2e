/*
 * Tests for the in-memory list BrowseMem<T>, the list view BListView and the enumeration list
 * BListeEnum. Each test puts a control on a throwaway Form and shows it, then fills it. BrowseMem
 * fills through GeneListeNonThread, and BListView through its item collection. The test then
 * checks rows, check states, tree order, headers or cell formatting. Tests that need user settings
 * build Parametre.CurrentUser.Params from what the plug-ins declare, and reset it to null in a
 * finally block because it is static state shared with every other test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Listes;
using Xunit;

namespace Listes.Tests
{
    public class BrowseMemTests
    {
        /// <summary>
        /// Row object for the BrowseMem tests. Code goes to column 0 and Prix to column 1.
        /// </summary>
        internal class Article
        {
            public string Code;
            public decimal Prix;
        }

        /// <summary>
        /// Builds an unfilled list with two auto-sorting columns. AppelLigneParLigne copies each
        /// object's Code and Prix into cells 0 and 1. The articles are put in a new List, so the
        /// list holds its own copy in the given order. Callers must show the form and call
        /// GeneListeNonThread before any rows exist.
        /// </summary>
        internal static BrowseMem<Article> Liste(Form f, params Article[] Articles)
        {
            BrowseMem<Article> b = new BrowseMem<Article>();
            b.Columns.Add(new BColumnHeader { Text = "Code", AutoTrie = true, ImageIndex = -1 });
            b.Columns.Add(new BColumnHeader { Text = "Prix", AutoTrie = true, ImageIndex = -1 });
            b.AppelLigneParLigne += (Liste, Article, Ligne) =>
            {
                Ligne.data[0].donnee = Article.Code;
                Ligne.data[1].donnee = Article.Prix;
            };
            b.Liste = new List<Article>(Articles);
            f.Controls.Add(b);
            return b;
        }

        /// <summary>
        /// Reads cell 0 of every row as a string, in display order, so asserts can compare row
        /// order.
        /// </summary>
        static string[] Codes(BListView b)
        {
            return b.Items.Cast<BListViewItem>().Select(i => (string)i.data[0].donnee).ToArray();
        }

        /// <summary>
        /// The in-memory list shows the objects that pass ControleLigneParLigne, keeps each object
        /// as the row's reference, and sorts on a column click.
        /// </summary>
        [Fact]
        public void MontreLesObjetsRetenusEtTrieAuClicSurUneColonne()
        {
            using (Form f = new Form())
            {
                BrowseMem<Article> b = Liste(f, new Article { Code = "B", Prix = 30 }, new Article { Code = "A", Prix = 80 },
                    new Article { Code = "C", Prix = 0 }, new Article { Code = "D", Prix = 10 });
                // The filter hides C because its Prix is 0. The rows are then B, A, D in list
                // order.
                b.ControleLigneParLigne += (List<Article> Liste, Article Article, ref bool Afficher) => { Afficher = Article.Prix > 0; };
                f.Show();
                b.GeneListeNonThread();
                Assert.Equal(new[] { "B", "A", "D" }, Codes(b));
                // The cell after the last column holds the source object itself. Row 1 is A, which
                // is also Liste[1] because the list order is B, A, C, D.
                Assert.Same(b.Liste[1], b.Items[1].data[b.Columns.Count].donnee);

                // A click on Prix sorts ascending: D (10), B (30), A (80). A click on Code then
                // re-sorts as A, B, D.
                b.Columns[1].PerformClick();
                Assert.Equal(new[] { "D", "B", "A" }, Codes(b));
                b.Columns[0].PerformClick();
                Assert.Equal(new[] { "A", "B", "D" }, Codes(b));
            }
        }

        /// <summary>
        /// With the settings the plug-ins declare, a list's CSV export separates its fields and the
        /// analysis colours are set on the list.
        /// </summary>
        [Fact]
        public void LExportCsvSepareSesChampsEtLesCouleursDAnalyseSePosent()
        {
            TemplateObjet.ParamsControl.ParamsSet set = new TemplateObjet.ParamsControl.ParamsSet();
            new norroZo.PluginParametrage().SetParamsList(set);
            new ralrifen_GestionStock.PluginParametres().SetParamsList(set);
            // Settings are set before the list is built, since the export and the analysis colours
            // run with the user's settings in place.
            Parametre.CurrentUser.Params = norroZo.Parametre.MetierParametre.CreateFromMagasinProfil(true, null, set, new norroZo.Parametre.MetierParametre.ParamLocationParam(TemplateObjet.ParamsControl.ParamLocation.AllParam), "1", "1");
            string csv = System.IO.Path.GetTempFileName();
            try
            {
                using (Form f = new Form())
                {
                    BrowseMem<Article> b = Liste(f, new Article { Code = "A", Prix = 1 });
                    f.Show();
                    b.GeneListeNonThread();
                    b.ExportToCSV(csv);
                    // Nothing is asserted about the colours. The test only fails here if InitList
                    // throws.
                    new CouleurAnalyse().InitList(b, 0, 1);
                }
                // The file is read after the form is disposed. Its first line holds the column
                // titles, quoted and separated by a semicolon.
                Assert.Equal("\"Code\";\"Prix\"", System.IO.File.ReadAllLines(csv)[0]);
            }
            finally
            {
                Parametre.CurrentUser.Params = null;
                System.IO.File.Delete(csv);
            }
        }

        /// <summary>
        /// Check states live in each cell's Tag as a CheckState. Column 0 is the column acted on.
        /// </summary>
        [Fact]
        public void CocheDecocheEtInverseUneColonne()
        {
            using (Form f = new Form())
            {
                BrowseMem<Article> b = Liste(f, new Article { Code = "A", Prix = 1 }, new Article { Code = "B", Prix = 2 });
                f.Show();
                b.GeneListeNonThread();
                BColumnHeader col = b.Columns[0];
                b.CheckBoxAll(col);
                Assert.All(b.Items.Cast<BListViewItem>(), i => Assert.Equal(CheckState.Checked, i.data[0].Tag));
                // Unchecking row 0 before the inversion makes the two rows differ. After
                // InvertCheckBox they read Checked, Unchecked.
                b.Items[0].data[0].Tag = CheckState.Unchecked;
                b.InvertCheckBox(col);
                Assert.Equal(new object[] { CheckState.Checked, CheckState.Unchecked }, b.Items.Cast<BListViewItem>().Select(i => i.data[0].Tag).ToArray());
                b.UnCheckBoxAll(col);
                Assert.All(b.Items.Cast<BListViewItem>(), i => Assert.Equal(CheckState.Unchecked, i.data[0].Tag));
            }
        }

        /// <summary>
        /// Unchecking the one checked row tells the listeners that the checked rows changed.
        /// </summary>
        [Fact]
        public void DecocherLaSeuleLigneCocheePrevientLesAbonnes()
        {
            using (Form f = new Form())
            {
                BrowseMem<Article> b = Liste(f, new Article { Code = "A", Prix = 1 }, new Article { Code = "B", Prix = 2 });
                f.Show();
                b.GeneListeNonThread();
                // The check is added before the handler subscribes, so only the removal is
                // counted. The test expects exactly one event and an empty selection afterwards.
                b.AddMultiCheck(0);
                int changements = 0;
                b.EvMultiSelectCheckChange += (s, e) => changements++;
                b.RemoveMultiCheck(0);
                Assert.Equal(1, changements);
                Assert.Empty(b.GetMultiSelectCheck());
            }
        }
    }

    public class BListViewTests
    {
        /// <summary>
        /// Reads cell 0 of each row in the given collection, which is used for both Items and
        /// ListTree.
        /// </summary>
        static string[] Codes(BListViewItemCollection Lignes)
        {
            return Lignes.Cast<BListViewItem>().Select(i => (string)i.data[0].donnee).ToArray();
        }

        /// <summary>
        /// In a tree list, a row inserted at the top level is shown once, and removing the last
        /// branch takes its rows with it.
        /// </summary>
        [Fact]
        public void UnArbreInsereUneLigneUneFoisEtRetireUneBrancheEntiere()
        {
            using (Form f = new Form())
            {
                BListView b = new BListView();
                b.Columns.Add(new BColumnHeader { Text = "Code", ImageIndex = -1 });
                f.Controls.Add(b);
                f.Show();
                // The cast to object picks the constructor that takes the cell value, so "A" ends
                // up in cell 0 where Codes reads it.
                BListViewItem a = new BListViewItem((object)"A"), d = new BListViewItem((object)"D");
                b.Items.AddTree(a, null);
                b.Items.AddTree(new BListViewItem((object)"A1"), a);
                b.Items.AddTree(d, null);
                b.Items.AddTree(new BListViewItem((object)"D1"), d);
                b.Items.AddTree(new BListViewItem((object)"D2"), d);

                // Inserting C at the top level at index 2 places it after A's child A1 and before
                // D. The expected order is A, A1, C, D, D1, D2, and C appears once.
                b.Items.InsertTree(new BListViewItem((object)"C"), null, 2, true);
                Assert.Equal(new[] { "A", "A1", "C", "D", "D1", "D2" }, Codes(b.Items));

                // Removing D also removes D1 and D2. Both the visible rows and ListTree must end
                // at A, A1, C.
                b.Items.RemoveTree(d);
                Assert.Equal(new[] { "A", "A1", "C" }, Codes(b.Items));
                Assert.Equal(new[] { "A", "A1", "C" }, Codes(b.Items.ListTree));
            }
        }

        /// <summary>
        /// The group headers, hidden with the column headers, come back when the column headers do.
        /// </summary>
        [Fact]
        public void LesEntetesDeGroupeReviennentAvecLesEntetesDeColonnes()
        {
            TemplateObjet.ParamsControl.ParamsSet set = new TemplateObjet.ParamsControl.ParamsSet();
            new norroZo.PluginParametrage().SetParamsList(set);
            new ralrifen_GestionStock.PluginParametres().SetParamsList(set);
            Parametre.CurrentUser.Params = norroZo.Parametre.MetierParametre.CreateFromMagasinProfil(true, null, set, new norroZo.Parametre.MetierParametre.ParamLocationParam(TemplateObjet.ParamsControl.ParamLocation.AllParam), "1", "1");
            try
            {
                using (Form f = new Form())
                {
                    BListView b = new BListView();
                    // TitreSuperieur gives the column a group header, and SupHeaderVisible turns
                    // the group header row on.
                    b.Columns.Add(new BColumnHeader { Text = "Code", TitreSuperieur = "Article", ImageIndex = -1 });
                    b.SupHeaderVisible = true;
                    f.Controls.Add(b);
                    f.Show();
                    // The user's settings applied, as the window's controller does at its load
                    b.UpdateIU(new TemplateObjet.UserConfort());
                    // Group headers are found two control levels down by the type name
                    // SupColumnHeader. At least one must exist for the later check to mean
                    // anything.
                    List<Control> groupes = b.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).Where(c => c.GetType().Name == "SupColumnHeader").ToList();
                    Assert.NotEmpty(groupes);

                    // Hiding then showing the column headers must leave every group header found
                    // above visible again.
                    b.HeaderVisible = false;
                    b.HeaderVisible = true;
                    Assert.All(groupes, g => Assert.True(g.Visible));
                }
            }
            finally
            {
                Parametre.CurrentUser.Params = null;
            }
        }

        /// <summary>
        /// A date column (DateTime casing) shows a past date, and a missing one (MinValue) empty.
        /// </summary>
        [Fact]
        public void UneColonneDateMontreUneDatePassee()
        {
            using (Form f = new Form())
            {
                BListView b = new BListView();
                b.Columns.Add(new BColumnHeader { Text = "Date", FormatChamp = DalvaFen.ColumnCasing.DateTime, ImageIndex = -1 });
                f.Controls.Add(b);
                DateTime hier = DateTime.Today.AddDays(-1);
                // A past date is expected in the short date pattern "d" of
                // LoadPack.CurrentCulture. DateTime.MinValue stands for no date and formats as an
                // empty string.
                Assert.Equal(hier.ToString("d", LoadResources.LoadPack.CurrentCulture), new BListViewModule { donnee = hier }.formatText(b.Columns[0]));
                Assert.Equal("", new BListViewModule { donnee = DateTime.MinValue }.formatText(b.Columns[0]));
            }
        }

        /// <summary>
        /// An enumeration list keeps its title on its column when it is resized.
        /// </summary>
        [Fact]
        public void LaListeDUneEnumerationGardeSonTitreQuandElleChangeDeTaille()
        {
            using (Form f = new Form())
            {
                BListeEnum l = new BListeEnum();
                l.Title = "Jour";
                // The enumeration is given as an assembly-qualified type name, here DayOfWeek,
                // rather than a Type.
                l.Enumeration = typeof(DayOfWeek).AssemblyQualifiedName;
                f.Controls.Add(l);
                f.Show();
                // The resize to 300 is the step under test. Column 0 must still show the Title set
                // before.
                l.Width = 300;
                Assert.Equal("Jour", l.Columns[0].Text);
            }
        }
    }
}

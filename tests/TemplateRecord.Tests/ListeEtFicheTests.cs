/*
 * Sets up a uniquely named two-row table on the test database and drives its management list and
 * record form through the WinForms message loop. TableFiches is one xUnit class fixture that all
 * tests of ListeEtFicheTests share. Its field initializers save the global pool, main window and
 * design mode before the constructor replaces them, and Dispose puts them back. ListeFiches opens
 * FicheTest through the type name in TypeFormSaisie, so the table name reaches the form through
 * the static FicheTest.Table. Each test pumps messages through Attendre until the list or form
 * reaches the expected state, then checks the row in the database with Scalaire.
 */
using System;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Browse;
using DesignProgress;
using LienSGBDM;
using Listes;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using TemplateRecord;
using Templates;
using TemplateObjet.ParamsControl;
using VegaControl;
using Xunit;

namespace TemplateRecord.Tests
{
    /// <summary>
    /// Une table de fiches au nom unique sur la base de test (PGTEST_URL), lue par SGBDM.ListeConnexions.
    /// </summary>
    public class TableFiches : IDisposable
    {
        /// <summary>
        /// "trec_" plus 12 hex digits makes a 17-character name, which fits maxtable's varchar(64)
        /// key and becomes part of the key column name no_{Name}.
        /// </summary>
        public readonly string Name = "trec_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        public readonly SqlConnectionsPool Pool = new SqlConnectionsPool();
        public readonly Form Principale;
        /// <summary>
        /// Field initializers run before the constructor body, so these three fields hold the
        /// values from before this fixture changed them, and Dispose restores them.
        /// </summary>
        readonly bool _DesignMode = Parametre.Params.DesignMode;
        readonly SqlConnectionsPool _Pool = SGBDM.ListeConnexions;
        readonly Form _Principale = ObnoTor.WindowsManager.Manager.MainWindow;
        readonly ServiceTest _Service;

        public TableFiches()
        {
            // Un programme lancé (d'autres tests du même processus peuvent avoir posé le mode conception).
            Parametre.Params.DesignMode = false;
            string url = Environment.GetEnvironmentVariable("PGTEST_URL");
            // The fixture fails outright when no database is configured, so tests never run
            // against a default connection.
            Assert.False(string.IsNullOrEmpty(url), "PGTEST_URL is not set");
            Pool.DbURL = VNWURL.FromString(url);
            // The list and the form read connections from SGBDM.ListeConnexions, so the fixture's
            // pool must be installed before any window opens.
            SGBDM.ListeConnexions = Pool;
            // Les écritures des fiches (ContexteFrontEnd) passent par le remplaçant du service.
            _Service = new ServiceTest(url);
            // L'utilisateur connecté : ses réglages (ceux que déclarent les plug-ins, à leur valeur
            // par défaut) et ceux de son poste (positions des fenêtres).
            ParamsSet set = new ParamsSet();
            // Only these two plug-ins declare settings in the set, so every other setting is
            // missing from the user's parameters.
            new norroZo.PluginParametrage().SetParamsList(set);
            new ralrifen_GestionStock.PluginParametres().SetParamsList(set);
            Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", "1");
            Parametre.CurrentUser.ConfortParams = new TemplateObjet.UtilisateurParam("templaterecord-test-" + Guid.NewGuid().ToString("N"), false);
            // The list creates FicheTest from its type name with no arguments, so the table name
            // can only reach it through this static field; two fixtures alive at once would
            // overwrite each other's value.
            FicheTest.Table = Name;
            // La fenêtre principale du programme, propriétaire des listes.
            Principale = new Form();
            Principale.Show();
            // The list is shown as owned by this window, and the form is then found among the
            // list's OwnedForms.
            ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
            // maxtable is shared across runs and is only created when missing; Dispose removes
            // only this table's row from it.
            Scalaire("CREATE TABLE IF NOT EXISTS maxtable (nomtable varchar(64) PRIMARY KEY, max_no_interne bigint NOT NULL)");
            Scalaire($"CREATE TABLE {Name} (no_{Name} bigint PRIMARY KEY, nom varchar(40), quarantaine integer DEFAULT 0)");
            // Keys 1 and 2 are the references the tests select ("2" is Beta).
            Scalaire($"INSERT INTO {Name} VALUES (1, 'Alpha'), (2, 'Beta')");
        }

        public object Scalaire(string sql, params object[] valeurs)
        {
            DbConnection c = Pool.GetConnection(null);
            try
            {
                using (DbCommand cmd = c.CreateCommand())
                {
                    cmd.CommandText = sql;
                    for (int i = 0; i < valeurs.Length; i++)
                    {
                        DbParameter p = cmd.CreateParameter();
                        p.ParameterName = "p" + i;
                        p.Value = valeurs[i];
                        cmd.Parameters.Add(p);
                    }
                    object o = cmd.ExecuteScalar();
                    return o is DBNull ? null : o;
                }
            }
            finally { Pool.Delock(c); }
        }

        public void Dispose()
        {
            // The table is dropped while the pool is still open, because Scalaire needs it;
            // CloseConnections comes after.
            Scalaire($"DROP TABLE IF EXISTS {Name}");
            Scalaire("DELETE FROM maxtable WHERE nomtable = @p0", Name);
            Pool.CloseConnections(null);
            _Service.Dispose();
            Parametre.CurrentUser.ConfortParams = null;
            Parametre.CurrentUser.Params = null;
            Principale.Close();
            // The globals are restored in the reverse order of their setup, ending with design
            // mode.
            ObnoTor.WindowsManager.Manager.SetMainWindow(_Principale);
            SGBDM.ListeConnexions = _Pool;
            Parametre.Params.DesignMode = _DesignMode;
        }
    }

    /// <summary>
    /// L'objet métier d'une fiche : sa seule table.
    /// </summary>
    public class MetierFiche : CMetier
    {
        readonly string _Table;

        public MetierFiche(string Table) : base(false)
        {
            _Table = Table;
        }

        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            // One TClassTable over the single table, so ClassTables[0] in FicheTest always refers
            // to this table.
            return new[] { new TClassTable(Parent, new TRefTable(_Table), ContexteCMetier) };
        }
    }

    /// <summary>
    /// La fiche d'un enregistrement, ouverte par la liste (TypeFormSaisie).
    /// </summary>
    public class FicheTest : RecordMetier
    {
        public static string Table;
        /// <summary>
        /// Shared by every FicheTest load; only ModificationMetier uses it.
        /// </summary>
        static readonly RepEnvironment Env = new RepEnvironment { NUR = 5, NoMagasin = "1" };

        public readonly VTextBox vTextBoxNom = new VTextBox();

        public FicheTest()
        {
            vTextBoxNom.Location = new Point(8, 8);
            Controls.Add(vTextBoxNom);
            Size = new Size(300, 60);
        }

        protected override CMetier CreationMetier()
        {
            return new MetierFiche(Table);
        }

        /// <summary>
        /// Loads the existing row whose key equals _Reference. Convert.ToInt64 turns a reference
        /// such as "2" into the numeric literal 2 in the WHERE clause.
        /// </summary>
        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            MetierFiche m = new MetierFiche(Table);
            m.Load(new ContexteReplicateur(LoadingTraitment, Env, LoadingTraitment.SQLConnection),
                new ChampWhere(Table, $"{Table}.no_{Table} = {Convert.ToInt64(_Reference)}"));
            return m;
        }

        protected override void DataLoaded(object LoadedData)
        {
            // Copies the loaded name into the text box; the tests read this text to check which
            // row was opened.
            vTextBoxNom.Text = (string)_CMetier.ClassTables[0]["nom"];
        }

        protected override void PrepareData()
        {
            // Runs before saving and writes the edited text back into the business object, so the
            // saved name is whatever the box holds.
            _CMetier.ClassTables[0]["nom"] = vTextBoxNom.Text;
        }

        protected override bool CheckData()
        {
            // An empty name refuses the save; the second test depends on this to keep the form
            // open.
            return vTextBoxNom.Text != "";
        }
    }

    /// <summary>
    /// La fenêtre de gestion de la table : la colonne nom, triée.
    /// </summary>
    public class ListeFiches : ManagingWindow
    {
        public ListeFiches(string Table)
        {
            browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "nom", Text = "Nom", ImageIndex = -1 });
            // The table, the key column no_{Table} and the ordering must match the fixture's
            // schema. Ordering by nom is why a row renamed "Aaron" moves before "Alpha".
            browse.SqlAddTable = Table;
            browse.SqlChampDeReference = "no_" + Table;
            browse.SqlAddOrder = "nom";
            browse.TypeFormSaisie = typeof(FicheTest).AssemblyQualifiedName;
            Intro = "Fiches";
        }

        public Browse.Browse Liste
        {
            get { return browse; }
        }

        public string[] Noms()
        {
            // data[0] is the only column added, nom, so this returns the displayed names in list
            // order.
            return browse.Items.Cast<BListViewItem>().Select(i => Convert.ToString(i.data[0].donnee)).ToArray();
        }
    }

    public class ListeEtFicheTests : IClassFixture<TableFiches>
    {
        readonly TableFiches _T;
        public ListeEtFicheTests(TableFiches t) { _T = t; }

        /// <summary>
        /// Polls for up to 15 seconds and pumps Windows messages between checks so the list and the
        /// form can load and close; the assertion fails once the deadline passes.
        /// </summary>
        static void Attendre(Func<bool> Condition)
        {
            DateTime fin = DateTime.Now.AddSeconds(15);
            while (!Condition())
            {
                Assert.True(DateTime.Now < fin, "délai dépassé");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        static RecordObjectContainer Fiche(Form Liste)
        {
            RecordObjectContainer f = null;
            // f is assigned inside the condition, so the returned form is the first
            // RecordObjectContainer owned by the list once it is shown.
            Attendre(() => (f = Liste.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault()) != null && f.IsShown);
            return f;
        }

        [Fact]
        public void LeDoubleClicOuvreLaFicheEtLaModificationEnregistreeSeVoitDansLaListe()
        {
            using (ListeFiches l = new ListeFiches(_T.Name))
            {
                l.ShowOwned(_T.Principale);
                // An exact count of 2 holds because the second test deletes the row it creates.
                Attendre(() => l.Liste.Items.Count == 2);
                Assert.Equal(new[] { "Alpha", "Beta" }, l.Noms());

                l.Liste.SetSelected("2");
                // OnDoubleClick is protected on Control, so reflection raises the double click
                // that opens the selected row ("2", Beta) for editing.
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(l.Liste, new object[] { EventArgs.Empty });
                RecordObjectContainer f = Fiche(l);
                FicheTest fiche = (FicheTest)f.Child;
                Assert.False(fiche.IsInCreation);
                Assert.Equal("Beta", fiche.vTextBoxNom.Text);

                fiche.vTextBoxNom.Text = "Aaron";
                f.AcceptButton.PerformClick();
                // After the save the list reloads, ordered by name, so renaming Beta to Aaron
                // gives Aaron, Alpha.
                Attendre(() => f.IsDisposed && l.Noms().SequenceEqual(new[] { "Aaron", "Alpha" }));
                Assert.Equal("Aaron", _T.Scalaire($"SELECT nom FROM {_T.Name} WHERE no_{_T.Name} = @p0", 2L));
                // The selection stays on the edited row's key.
                Assert.Equal("2", Convert.ToString(l.Liste.ChampDeReference));
            }
        }

        [Fact]
        public void UneSaisieRefuseeResteOuverteEtUneCreationAjouteSaLigne()
        {
            using (ListeFiches l = new ListeFiches(_T.Name))
            {
                l.ShowOwned(_T.Principale);
                // The other test may already have run and renamed Beta, so only a minimum count is
                // awaited here.
                Attendre(() => l.Liste.Items.Count >= 2);
                int avant = l.Liste.Items.Count;

                l.Liste.BCreer.PerformClick();
                RecordObjectContainer f = Fiche(l);
                FicheTest fiche = (FicheTest)f.Child;
                Assert.True(fiche.IsInCreation);

                // CheckData refuse un nom vide : rien n'est écrit et la fiche reste ouverte.
                f.AcceptButton.PerformClick();
                // Nothing is supposed to change, so there is no condition to wait for; instead
                // about 200 ms of message pumping (20 × 10 ms) gives a refused save time to show
                // up.
                for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
                Assert.False(f.IsDisposed);
                Assert.False(fiche.GetIfRecordValidated());
                Assert.Equal((long)avant, Convert.ToInt64(_T.Scalaire($"SELECT count(*) FROM {_T.Name}")));

                fiche.vTextBoxNom.Text = "Zoé";
                f.AcceptButton.PerformClick();
                // The new row must close the form and add exactly one list item.
                Attendre(() => f.IsDisposed && l.Liste.Items.Count == avant + 1);
                object no = _T.Scalaire($"SELECT no_{_T.Name} FROM {_T.Name} WHERE nom = @p0", "Zoé");
                Assert.NotNull(no);
                // The key of the inserted row must be both the form's active reference and the
                // list's selected key.
                Assert.Equal(Convert.ToString(no), Convert.ToString(fiche.GetActiveReference()));
                Assert.Equal(Convert.ToString(no), Convert.ToString(l.Liste.ChampDeReference));
                // Removing the row keeps the shared table at two rows for the first test.
                _T.Scalaire($"DELETE FROM {_T.Name} WHERE nom = @p0", "Zoé");
            }
        }
    }
}

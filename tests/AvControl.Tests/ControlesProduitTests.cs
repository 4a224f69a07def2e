/*
 * Exercises input controls on live forms: a lock that enables the control it guards, a
 * debit-number box, a categorised item picker, and database-backed store, ordering and recipient
 * controls. The first class needs no database but shares the static Parametre.CurrentUser with the
 * other tests of the Parametre collection. The second points SGBDM.ListeConnexions at a
 * PoolSchema, so the controls read tables created in a private schema on the PGTEST_URL database;
 * afterwards it drops that schema and restores the previous pool. Its helper waits by pumping
 * Windows messages while background reads finish.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IOLicence;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.Interfaces;
using TemplateObjet.ParamsControl;
using VegaControl;
using Xunit;

namespace AvControl.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so this class never changes
    /// Parametre.CurrentUser while another test of the Parametre collection is using it.
    /// </summary>
    [Collection("Parametre")]
    public class ControlesProduitTests
    {
        /// <summary>
        /// OnClick is protected on Control, so it is invoked through reflection to run the same
        /// click handling a user's click would.
        /// </summary>
        static void Clic(Control c)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Le verrou ouvre sa saisie : sans droit (ni Droit ni Question) le clic le laisse fermé ; sans
        /// vérification il s'ouvre, active le contrôle verrouillé et le dit par CheckedChanged.
        /// </summary>
        [Fact]
        public void Verrou_SansDroitResteFerme_SansVerificationOuvreLaSaisie()
        {
            using (Form f = new Form())
            {
                VNumericUpDown prix = new VNumericUpDown();
                VBVerrouNext verrou = new VBVerrouNext { Droit = CSTRights.MODIF_PA_RECEPTION, Question = CSTRights.QUESTION_PA_RECEPTION };
                f.Controls.AddRange(new Control[] { prix, verrou });
                f.Show();
                ParamsSet set = new ParamsSet();
                new norroZo.PluginParametrage().SetParamsList(set);
                // Settings come from the parameter list that norroZo's PluginParametrage
                // registers, built for store 1 and profile 1 over every parameter location; with
                // Verification at its default, the test expects the first click to be refused
                // under these settings.
                Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", "1");
                int changes = 0;
                // Assigning the guarded control is expected to disable it at once, before any
                // click.
                verrou.ControlVerrouille = prix;
                verrou.CheckedChanged += (s, e) => changes++;
                Assert.False(prix.Enabled);

                // The first click is refused, so the lock stays unchecked and CheckedChanged is
                // not raised.
                Clic(verrou);
                Assert.False(verrou.Checked);
                Assert.Equal(0, changes);

                // With Verification off, the same click opens the lock without consulting rights.
                verrou.Verification = false;
                Clic(verrou);
                Assert.True(verrou.Checked);
                Assert.True(prix.Enabled);
                Assert.Equal(1, changes);
                Parametre.CurrentUser.Params = null;
            }
        }

        /// <summary>Le numéro de débit s'écrit « exercice-compteur » et se relit ; un texte autre est refusé.</summary>
        [Fact]
        public void NumeroDeDebit_SEcritEtSeRelit()
        {
            using (ControlCode code = new ControlCode())
            {
                // 3L << 14 is 49152, so the value 49157 holds 5 in its low 14 bits and 3 above
                // them; the text shows the low part, a dash, then the high part.
                code.Value = 5 + (3L << 14);
                Assert.Equal("5-3", code.Text);
                Assert.Equal(5 + (3L << 14), code.Value);
                // A plain number with no dash is read as the value itself.
                code.Text = "12";
                Assert.Equal(12L, code.Value);
                Assert.True(code.OnValidating());
                // 16384 is 1 << 14, one past the largest 14-bit part (16383); the test expects
                // such text to give the value 0.
                code.Text = "16384-1";
                Assert.Equal(0L, code.Value);
            }
        }

        /// <summary>
        /// Minimal item for the Categoriseur: IsEnabled ignores the rights it is given and answers
        /// with Permise, so the test sets each item's permission directly.
        /// </summary>
        class Tache : ICategorizableItem
        {
            public string Id { get; set; }
            public string Titre { get; set; }
            public string Image { get { return ""; } }
            public string CategoryPath { get; set; }
            public bool IsEditable { get { return true; } }
            public bool Permise;
            public bool IsEnabled(Rights Rights) { return Permise; }
        }

        /// <summary>
        /// Les éléments se rangent par chemin ; SelectedEntry choisit un élément permis sans lever
        /// SelectedChange (réservé au choix de l'utilisateur) ; un élément que les droits refusent ne se choisit pas.
        /// </summary>
        [Fact]
        public void Categoriseur_ChoisitLesElementsPermis()
        {
            using (Form f = new Form())
            {
                Categoriseur c = new Categoriseur();
                f.Controls.Add(c);
                f.Show();
                int choix = 0;
                c.SelectedChange += (s, e) => choix++;
                // Tache ignores the Rights(false) passed here; item a is permitted under the path
                // Ventes|Mois, and item b is refused and has an empty path.
                c.AddItems(new Rights(false), new List<ICategorizableItem>
                {
                    new Tache { Id = "a", Titre = "Export", CategoryPath = "Ventes|Mois", Permise = true },
                    new Tache { Id = "b", Titre = "Purge", CategoryPath = "", Permise = false },
                });
                // GenListe builds the displayed list from the added items; selections are tried
                // only after it.
                c.GenListe();
                Assert.True(c.SelectedEntry("a"));
                Assert.Equal("Export", c.SelectedItem.Titre);
                Assert.Equal(0, choix);
                // A refused id and an unknown id both return false and leave the earlier selection
                // on a.
                Assert.False(c.SelectedEntry("b"));
                Assert.False(c.SelectedEntry("z"));
                Assert.Equal("a", c.SelectedItem.Id);
            }
        }
    }

    /// <summary>Le pool du programme (SGBDM.ListeConnexions), chaque connexion sur un schéma du test.</summary>
    class PoolSchema : SqlConnectionsPool
    {
        /// <summary>
        /// Ten hex digits of a new GUID give each run its own schema name, so separate runs never
        /// share tables.
        /// </summary>
        public readonly string Schema = "avc_" + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>
        /// Every connection the pool hands out, including those the controls take through
        /// SGBDM.ListeConnexions, resolves unqualified table names in Schema.
        /// </summary>
        public override DbConnection GetConnection(ProgressTraitment ConnectTraitment, int TimeOut, bool EmergencyAccepted)
        {
            DbConnection c = base.GetConnection(ConnectTraitment, TimeOut, EmergencyAccepted);
            Run(c, "SET search_path TO " + Schema);
            return c;
        }

        /// <summary>
        /// Runs one statement with no parameters and disposes the command; the connection stays
        /// open and remains the caller's to return.
        /// </summary>
        public static void Run(DbConnection c, string sql)
        {
            using (DbCommand cmd = c.CreateCommand()) { cmd.CommandText = sql; cmd.ExecuteNonQuery(); }
        }
    }

    public class ControlesBaseTests
    {
        static void Attendre(Func<bool> Fini)
        {
            // Up to 500 rounds of 10 ms, about five seconds. DoEvents lets the UI thread run the
            // messages by which background reads report back, and the final assert fails the test
            // if the condition never became true.
            for (int i = 0; i < 500 && !Fini(); i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            Assert.True(Fini());
        }

        /// <summary>
        /// Les magasins se lisent de la base : le choix donné avant la lecture s'applique à la liste lue
        /// (BrowseGenerated), l'ordre choisi met ses magasins en tête, et les destinataires prennent
        /// l'utilisateur d'un profil par son numéro.
        /// </summary>
        [Fact]
        public void MagasinsEtDestinatairesLusEnBase()
        {
            string url = Environment.GetEnvironmentVariable("PGTEST_URL");
            Assert.False(string.IsNullOrEmpty(url), "PGTEST_URL is not set");
            SqlConnectionsPool ancien = SGBDM.ListeConnexions;
            PoolSchema pool = new PoolSchema { DbURL = VNWURL.FromString(url) };
            SGBDM.ListeConnexions = pool;
            // This first connection has already run SET search_path for a schema that does not
            // exist yet; the next statement creates the schema and sets the path again for this
            // session.
            DbConnection cnx = pool.GetConnection(null);
            try
            {
                PoolSchema.Run(cnx, $"CREATE SCHEMA {pool.Schema}; SET search_path TO {pool.Schema}");
                PoolSchema.Run(cnx, "CREATE TABLE monnaies (no_monnaies bigint PRIMARY KEY, nom varchar(40), symbole varchar(5))");
                PoolSchema.Run(cnx, "CREATE TABLE magasin (no_magasin bigint PRIMARY KEY, code_magasin varchar(10), nom varchar(60), no_monnaies bigint)");
                PoolSchema.Run(cnx, "CREATE TABLE profil (no_profil bigint PRIMARY KEY, utilisateur varchar(64), no_magasin bigint)");
                PoolSchema.Run(cnx, "INSERT INTO monnaies VALUES (1,'Euro','€'); INSERT INTO magasin VALUES (1,'001','Lyon',1), (2,'002','Annecy',1), (3,'003','Paris',1)");
                PoolSchema.Run(cnx, "INSERT INTO profil VALUES (4,'Martin',1), (5,'Durand',2)");
                // Delock gives the connection back to the pool so the controls can take it.
                pool.Delock(cnx);

                using (Form f = new Form())
                {
                    AvMultiMag multi = new AvMultiMag();
                    AvMagOrdre ordre = new AvMagOrdre();
                    IMailDestinataires dest = new IMailDestinataires();
                    f.Controls.AddRange(new Control[] { multi, ordre, dest });
                    int generee = 0;
                    multi.BrowseGenerated += (s, e) => generee++;
                    // The chosen stores are given before any read, and the test expects
                    // ControlSaisie to refuse until the store list has been read.
                    multi.IncludeListMags(new List<string> { "3", "1" });
                    Assert.True(multi.ControlSaisie(false) == false);
                    f.Show();
                    // The test waits for exactly one BrowseGenerated after the form is shown; the
                    // earlier choice of stores 3 and 1 must then be applied to the list that was
                    // read.
                    Attendre(() => generee == 1);
                    Assert.Equal(new[] { "1", "3" }, multi.GetListMags().OrderBy(n => n).ToArray());
                    Assert.Equal(new long[] { 1, 3 }, multi.GetNoMagains().OrderBy(n => n).ToArray());
                    // An empty choice is accepted.
                    multi.IncludeListMags(new List<string>());
                    Assert.True(multi.ControlSaisie(false));

                    // Store 3 (checked) and store 1 (unchecked) are expected first, in that order;
                    // store 2, read from the base, is expected after them, unchecked.
                    ordre.ListeMagasin = new List<AvMagOrdre.DonneeMag> { new AvMagOrdre.DonneeMag(3, true), new AvMagOrdre.DonneeMag(1, false) };
                    ordre.GeneListe();
                    Attendre(() => ordre.Order.Count() == 3);
                    Assert.Equal(new[] { 3, 1, 2 }, ordre.ListeMagasin.Select(m => m.Code_Magasin).ToArray());
                    Assert.Equal(new[] { true, false, false }, ordre.ListeMagasin.Select(m => m.Check).ToArray());

                    dest.SetDestinatairesList("dupont; ");
                    dest.AddDestinataireWithNo("5");
                    dest.AddDestinataireWithNo("5");
                    Assert.Equal("dupont;imsg://durand", dest.GetDestinatairesList());
                }
            }
            finally
            {
                // A fresh connection from the pool takes the test schema as its path; DROP SCHEMA
                // CASCADE removes the three tables along with the schema.
                cnx = pool.GetConnection(null);
                PoolSchema.Run(cnx, $"DROP SCHEMA IF EXISTS {pool.Schema} CASCADE");
                pool.Delock(cnx);
                pool.CloseConnections(null);
                // The previous pool is restored last, so later tests run on the program's own
                // connections.
                SGBDM.ListeConnexions = ancien;
            }
        }
    }
}

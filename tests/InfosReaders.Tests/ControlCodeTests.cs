/*
 * Tests the code-reading control end to end against the test database. PoolSchema extends the
 * program's pool and sets search_path on every connection it hands out, so unqualified table names
 * resolve in the fixture's schema. The test installs that pool as SGBDM.ListeConnexions and sets
 * default user parameters, then shows a ControlCode on a form. It checks that a single match is
 * raised through EvRechercheTerminee, that an ambiguous code opens Ambiguite and returns the
 * chosen line, and that a customer card code returns nothing. The finally block restores the
 * globals it changed.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using LectureCodeBarres;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using piu_GestionStock;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using Xunit;

namespace InfosReaders.Tests
{
    /// <summary>Le pool du programme (SGBDM.ListeConnexions), chaque connexion sur le schéma du test.</summary>
    class PoolSchema : SqlConnectionsPool
    {
        readonly string _Schema;
        public PoolSchema(string Schema) { _Schema = Schema; }

        /// <summary>
        /// Runs on every handout, including reused connections, so the search path always points at
        /// the test schema. The schema name is concatenated unquoted.
        /// </summary>
        public override DbConnection GetConnection(ProgressTraitment ConnectTraitment, int TimeOut, bool EmergencyAccepted)
        {
            DbConnection c = base.GetConnection(ConnectTraitment, TimeOut, EmergencyAccepted);
            using (DbCommand cmd = c.CreateCommand()) { cmd.CommandText = "SET search_path TO " + _Schema; cmd.ExecuteNonQuery(); }
            return c;
        }
    }

    public class ControlCodeTests : IClassFixture<BaseReferences>
    {
        readonly BaseReferences _Db;
        public ControlCodeTests(BaseReferences db) { _Db = db; }

        static void Attendre(Func<bool> Fini)
        {
            // Polls up to 500 times at 10 ms intervals, about five seconds, and pumps messages so
            // the control's events can run on the UI thread. The final assertion fails on timeout.
            for (int i = 0; i < 500 && !Fini(); i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            Assert.True(Fini());
        }

        /// <summary>
        /// Walks the control tree depth first, yielding each parent before its children.
        /// </summary>
        static IEnumerable<Control> Enfants(Control c)
        {
            foreach (Control e in c.Controls)
            {
                yield return e;
                foreach (Control p in Enfants(e)) yield return p;
            }
        }

        /// <summary>
        /// Un code lu est cherché en base et sa réponse rendue ; un code ambigu passe par le choix
        /// d'Ambiguite ; un code inconnu ne rend rien.
        /// </summary>
        [Fact]
        public void UnCodeLuEstRenduEtUnCodeAmbiguPasseParLeChoix()
        {
            // The control reads this static pool, so the previous one is kept for the finally
            // block to restore.
            SqlConnectionsPool ancien = SGBDM.ListeConnexions;
            // Les réglages de l'utilisateur : ceux que déclarent les plug-ins, à leur valeur par défaut
            ParamsSet set = new ParamsSet();
            new norroZo.PluginParametrage().SetParamsList(set);
            // Uses the parameters that the plugin declares, at their default values.
            Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", "1");
            // A unique name per run keeps these comfort settings apart from any others.
            Parametre.CurrentUser.ConfortParams = new UtilisateurParam("irt-" + Guid.NewGuid().ToString("N"), false);
            SGBDM.ListeConnexions = new PoolSchema(_Db._Schema) { DbURL = VNWURL.FromString(Environment.GetEnvironmentVariable("PGTEST_URL")) };
            try
            {
                using (Form f = new Form())
                {
                    ControlCode code = new ControlCode { TypeRecherche = TypeRecherche.Article };
                    List<QueVeuxTu.RetourArticle> rendus = new List<QueVeuxTu.RetourArticle>();
                    code.EvRechercheTerminee += (s, e) => rendus.Add((QueVeuxTu.RetourArticle)e.Parametre);
                    f.Controls.Add(code);
                    f.Show();

                    // Text is set as well, because after a match the control clears it, which is
                    // checked below.
                    code.Text = "03012345678901";
                    code.RechercheParCode(code.Text);
                    Attendre(() => rendus.Count == 1);
                    Assert.Equal(40L, rendus[0].No_LibTaille);
                    Assert.Equal("", code.Text);

                    code.RechercheParCode("777");
                    // The ambiguous code opens Ambiguite as an open form, and the test waits for
                    // it.
                    Attendre(() => Application.OpenForms.OfType<Ambiguite>().Any());
                    Ambiguite choix = Application.OpenForms.OfType<Ambiguite>().Single();
                    ListBox liste = Enfants(choix).OfType<ListBox>().Single();
                    Assert.Equal(2, liste.Items.Count);
                    liste.SelectedIndex = 1;
                    // The event is raised during the click itself, since the count is checked
                    // right away. The second entry gives size 41, where the single match gave 40.
                    choix.AcceptButton.PerformClick();
                    Assert.Equal(2, rendus.Count);
                    Assert.Equal(41L, rendus[1].No_LibTaille);

                    // Le code d'une carte de client n'est pas un article : rien n'est rendu.
                    code.RechercheParCode("299999000017");
                    // The form is disabled as soon as the search starts and enabled again once it
                    // ends.
                    Assert.False(f.Enabled);
                    Attendre(() => f.Enabled);
                    // About 200 ms of extra message pumping lets a late answer arrive before the
                    // count is checked.
                    for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
                    Assert.Equal(2, rendus.Count);
                }
            }
            finally
            {
                // The test pool's connections are closed before the previous pool is put back.
                SGBDM.ListeConnexions.CloseConnections(null);
                SGBDM.ListeConnexions = ancien;
                Parametre.CurrentUser.ConfortParams = null;
                Parametre.CurrentUser.Params = null;
            }
        }
    }
}

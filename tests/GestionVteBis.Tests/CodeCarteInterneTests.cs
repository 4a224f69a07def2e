/*
 * Tests the internal card plugin on the shared test session. The fixture inserts a model, its four
 * levels, a criterion, a size label with order 6, a code and the link between them, all numbered
 * 15001, and deletes them before and after. Lire prepares a QueVeuxTuTA the way the till would,
 * adding a search parameter with prefix "21", criterion 15001 and card type 7, and then runs the
 * plugin. A code that matches makes the plugin answer "Attendre" and later put a RetourArticle
 * into Informations. Any other input leaves the search unanswered.
 */
using System;
using System.Windows.Forms;
using evroBex;
using GestionVteBis.Cartepaiement;
using LectureCodeBarres;
using piu_GestionStock;
using PlugIns.Addons.PluginComportement;
using Xunit;

namespace GestionVteBis.Tests
{
    /// <summary>
    /// Une carte interne (critère 15001, taille d'ordre 6) sur la base de test.
    /// </summary>
    public class BaseCarte : IDisposable
    {
        public BaseCarte()
        {
            // Deleting first means rows left by an aborted run cannot break the primary-key
            // inserts.
            Vider();
            Session.Sql("INSERT INTO modele (no_modele, code_modele, libelle) VALUES (15001, 'CPI', 'Carte interne')");
            Session.Sql("INSERT INTO niveau1 (no_niveau1, libelle) VALUES (15001, 'N1')");
            Session.Sql("INSERT INTO niveau2 (no_niveau2, libelle) VALUES (15001, 'N2')");
            Session.Sql("INSERT INTO niveau3 (no_niveau3, libelle) VALUES (15001, 'N3')");
            Session.Sql("INSERT INTO niveau4 (no_niveau4, libelle) VALUES (15001, 'N4')");
            Session.Sql("INSERT INTO critmod (no_critmod, no_modele, no_niveau1, no_niveau2, no_niveau3, no_niveau4, libelle) VALUES (15001, 15001, 15001, 15001, 15001, 15001, 'Carte')");
            Session.Sql("INSERT INTO libtaille (no_libtaille, ordre, libelle) VALUES (15001, 6, '50')");
            Session.Sql("INSERT INTO code (no_code, type, code) VALUES (15001, 0, 'CPI50')");
            Session.Sql("INSERT INTO critcode (no_critcode, no_code, no_critmod, no_libtaille) VALUES (15001, 15001, 15001, 15001)");
        }

        void Vider()
        {
            // Tables are listed children before parents, so referencing rows are deleted first.
            // Each key column follows the pattern no_ plus the table name.
            foreach (string t in new[] { "critcode", "code", "libtaille", "critmod", "niveau4", "niveau3", "niveau2", "niveau1", "modele" })
                Session.Sql($"DELETE FROM {t} WHERE no_{t} = 15001");
        }

        public void Dispose()
        {
            Vider();
        }
    }

    [Collection("Session")]
    public class CodeCarteInterneTests : IClassFixture<BaseCarte>
    {
        readonly Session _S;
        /// <summary>
        /// The Session comes from the "Session" collection, so the test classes of that collection
        /// share it and do not run in parallel.
        /// </summary>
        public CodeCarteInterneTests(Session s, BaseCarte b) { _S = s; }

        /// <summary>
        /// La recherche de caisse telle que MetierJourneeVente.ReturnParamPlug la prépare (préfixe "21" du type de carte 7),
        /// passée au plugin comme QueVeuxTuTA.LancerPlugins la passe.
        /// </summary>
        PluginComportementEnvironment Lire(QueVeuxTuTA q, string Saisie)
        {
            // Form has a non-public setter, reached through reflection with nonPublic set to true.
            // The till window becomes the form the plugin works on.
            typeof(QueVeuxTuTA).GetProperty("Form").GetSetMethod(true).Invoke(q, new object[] { _S.Caisse });
            q.ChampRecherche = Saisie;
            q.Action = QueVeuxTu.TAction.A_PARTIR_RECHERCHE_LOCALE;
            q.ParamsPlug.Add(new QueVeuxTu.ParamPlugRecherche { TypeName = "PluginCodeCarteInterne", Params = new RechercheCode { RCode = "21", No_CritMod = 15001, No_CP_Param = 7 } });
            PluginComportementEnvironment env = new PluginComportementEnvironment();
            env.Context = new object[] { q };
            // The plugin gets null as its first argument and finds the QueVeuxTuTA in env.Context.
            new PluginCodeCarteInterne().RunPlug(null, env);
            return env;
        }

        static string Ean(string Debut)
        {
            // Appends the check digit that CalCulKey computes from the given digits.
            return Debut + TemplateObjet.API.Ean13.CalCulKey(Debut);
        }

        [Fact]
        public void UnCodeAuPrefixeDuTypeDeCarteDonneLArticleCarteDeLaTailleLue()
        {
            QueVeuxTuTA q = new QueVeuxTuTA();
            string code = Ean("21050000012");
            // The entered text carries an extra leading "0" in front of the code.
            PluginComportementEnvironment env = Lire(q, "0" + code);
            Assert.Equal("Attendre", env.NoReturns);
            // The card is read asynchronously, so the test waits until an answer arrives and the
            // till is enabled again.
            Session.Attendre(() => q.Informations.Count > 0 && _S.Caisse.Enabled, "lecture de la carte");
            QueVeuxTu.RetourArticle ra = Assert.IsType<QueVeuxTu.RetourArticle>(q.Informations[0]);
            Assert.Equal(15001L, ra.No_CritMod);
            Assert.Equal(15001L, ra.No_LibTaille);
            Assert.Equal("CPI50", ra.Code);
            Assert.Equal("Carte interne", ra.LibelleModele);
            Assert.Equal(QueVeuxTu.TAction.A_PARTIR_RECHERCHE, ra.Action);
            RechercheCode tag = Assert.IsType<RechercheCode>(ra.Tag);
            // The tag holds the code without the leading "0" that was entered.
            Assert.Equal(code, tag.RCode);
            Assert.Equal(7L, tag.No_CP_Param);
        }

        [Fact]
        public void UnAutrePrefixeOuUneCleFausseLaisseLaRechercheTelleQuelle()
        {
            QueVeuxTuTA q = new QueVeuxTuTA();
            // Prefix 31 does not match the parameter's "21".
            Assert.NotEqual("Attendre", Lire(q, Ean("31050000012")).NoReturns);
            string faux = Ean("21050000012");
            // Replaces the character at index 11, the check digit, with the next digit modulo 10
            // (9 becomes 0), so the key is always wrong.
            faux = faux.Substring(0, 11) + (char)('0' + (faux[11] - '0' + 1) % 10);
            q = new QueVeuxTuTA();
            Assert.NotEqual("Attendre", Lire(q, faux).NoReturns);
            // Calme lets pending work finish, so a late answer would show up before Informations
            // is checked.
            Session.Calme();
            Assert.Empty(q.Informations);
        }
    }
}

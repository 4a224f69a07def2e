using System;
using System.Data.Common;
using System.Threading;
using System.Windows.Forms;
using evroBex;
using GestionVteBis.Cartepaiement;
using LectureCodeBarres;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using piu_GestionStock;
using PlugIns.Addons.PluginComportement;
using RepGestionSQL;
using Xunit;

namespace GestionVteBis.Tests
{
    /// <summary>
    /// Une carte interne (critère 15001, taille d'ordre 6) sur la base de test (PGTEST_URL), lue par SGBDM.ListeConnexions.
    /// </summary>
    public class BaseCarte : IDisposable
    {
        public readonly SqlConnectionsPool Pool = new SqlConnectionsPool();
        readonly SqlConnectionsPool _Pool = SGBDM.ListeConnexions;
        public readonly Form Caisse = new Form();

        public BaseCarte()
        {
            string url = Environment.GetEnvironmentVariable("PGTEST_URL");
            Assert.False(string.IsNullOrEmpty(url), "PGTEST_URL is not set");
            Pool.DbURL = VNWURL.FromString(url);
            SGBDM.ListeConnexions = Pool;
            Caisse.Show();
            Vider();
            Executer("INSERT INTO modele (no_modele, code_modele, libelle) VALUES (15001, 'CPI', 'Carte interne')");
            Executer("INSERT INTO niveau1 (no_niveau1, libelle) VALUES (15001, 'N1')");
            Executer("INSERT INTO niveau2 (no_niveau2, libelle) VALUES (15001, 'N2')");
            Executer("INSERT INTO niveau3 (no_niveau3, libelle) VALUES (15001, 'N3')");
            Executer("INSERT INTO niveau4 (no_niveau4, libelle) VALUES (15001, 'N4')");
            Executer("INSERT INTO critmod (no_critmod, no_modele, no_niveau1, no_niveau2, no_niveau3, no_niveau4, libelle) VALUES (15001, 15001, 15001, 15001, 15001, 15001, 'Carte')");
            Executer("INSERT INTO libtaille (no_libtaille, ordre, libelle) VALUES (15001, 6, '50')");
            Executer("INSERT INTO code (no_code, type, code) VALUES (15001, 3, 'CPI50')");
            Executer("INSERT INTO critcode (no_critcode, no_code, no_critmod, no_libtaille) VALUES (15001, 15001, 15001, 15001)");
        }

        void Executer(string sql)
        {
            DbConnection c = Pool.GetConnection(null);
            try
            {
                using (DbCommand cmd = c.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
            finally { Pool.Delock(c); }
        }

        void Vider()
        {
            foreach (string t in new[] { "critcode", "code", "libtaille", "critmod", "niveau4", "niveau3", "niveau2", "niveau1", "modele" })
                Executer($"DELETE FROM {t} WHERE no_{t} = 15001");
        }

        public void Dispose()
        {
            Vider();
            Pool.CloseConnections(null);
            Caisse.Close();
            SGBDM.ListeConnexions = _Pool;
        }
    }

    public class CodeCarteInterneTests : IClassFixture<BaseCarte>
    {
        readonly BaseCarte _B;
        public CodeCarteInterneTests(BaseCarte b) { _B = b; }

        /// <summary>
        /// La recherche de caisse telle que MetierJourneeVente.ReturnParamPlug la prépare (préfixe "21" du type de carte 7),
        /// passée au plugin comme QueVeuxTuTA.LancerPlugins la passe.
        /// </summary>
        PluginComportementEnvironment Lire(QueVeuxTuTA q, string Saisie)
        {
            typeof(QueVeuxTuTA).GetProperty("Form").GetSetMethod(true).Invoke(q, new object[] { _B.Caisse });
            q.ChampRecherche = Saisie;
            q.Action = QueVeuxTu.TAction.A_PARTIR_RECHERCHE_LOCALE;
            q.ParamsPlug.Add(new QueVeuxTu.ParamPlugRecherche { TypeName = "PluginCodeCarteInterne", Params = new RechercheCode { RCode = "21", No_CritMod = 15001, No_CP_Param = 7 } });
            PluginComportementEnvironment env = new PluginComportementEnvironment();
            env.Context = new object[] { q };
            new PluginCodeCarteInterne().RunPlug(null, env);
            return env;
        }

        static string Ean(string Debut)
        {
            return Debut + TemplateObjet.API.Ean13.CalCulKey(Debut);
        }

        [Fact]
        public void UnCodeAuPrefixeDuTypeDeCarteDonneLArticleCarteDeLaTailleLue()
        {
            QueVeuxTuTA q = new QueVeuxTuTA();
            string code = Ean("21050000012");
            PluginComportementEnvironment env = Lire(q, "0" + code);
            Assert.Equal("Attendre", env.NoReturns);
            DateTime fin = DateTime.Now.AddSeconds(15);
            while (q.Informations.Count == 0)
            {
                Assert.True(DateTime.Now < fin, "délai dépassé");
                Application.DoEvents();
                Thread.Sleep(10);
            }
            QueVeuxTu.RetourArticle ra = Assert.IsType<QueVeuxTu.RetourArticle>(q.Informations[0]);
            Assert.Equal(15001L, ra.No_CritMod);
            Assert.Equal(15001L, ra.No_LibTaille);
            Assert.Equal("CPI50", ra.Code);
            Assert.Equal("Carte interne", ra.LibelleModele);
            Assert.Equal(QueVeuxTu.TAction.A_PARTIR_RECHERCHE, ra.Action);
            RechercheCode tag = Assert.IsType<RechercheCode>(ra.Tag);
            Assert.Equal(code, tag.RCode);
            Assert.Equal(7L, tag.No_CP_Param);
        }

        [Fact]
        public void UnAutrePrefixeOuUneCleFausseLaisseLaRechercheTelleQuelle()
        {
            QueVeuxTuTA q = new QueVeuxTuTA();
            Assert.NotEqual("Attendre", Lire(q, Ean("31050000012")).NoReturns);
            string faux = Ean("21050000012");
            faux = faux.Substring(0, 11) + (char)('0' + (faux[11] - '0' + 1) % 10);
            q = new QueVeuxTuTA();
            Assert.NotEqual("Attendre", Lire(q, faux).NoReturns);
            for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.Empty(q.Informations);
        }
    }
}

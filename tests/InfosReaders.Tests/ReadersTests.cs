/*
 * Tests the readers for stores, currencies and sellers, and the code lookup, against a schema
 * built once for the whole class. xUnit creates one BaseReferences for all tests of
 * InfosReadersTests and disposes it after the last one. The fixture makes a uniquely named schema,
 * puts it first in the search_path of a single connection, and fills it with a few reference rows.
 * It then exposes Pool, built from that connection, so every reader the tests call sees these
 * tables. The tests only read, so the rows stay the same whatever order the tests run in.
 */
using System;
using System.Data.Common;
using System.Linq;
using Filters;
using InfosReaders;
using NetworkLayer.Utilitaires;
using piu_GestionStock;
using RepGestionSQL;
using TemplateObjet;
using Xunit;

namespace InfosReaders.Tests
{
    /// <summary>
    /// Un schéma à nom unique sur la base de test (PGTEST_URL), mis en tête du search_path d'une connexion unique.
    /// </summary>
    public class BaseReferences : IDisposable
    {
        /// <summary>
        /// "irt_" plus the first 10 hex digits of a dashless GUID, e.g. "irt_3f2a9c0b1d". This
        /// keeps parallel runs on the same database apart and is a valid unquoted lowercase
        /// identifier.
        /// </summary>
        public readonly string _Schema = "irt_" + Guid.NewGuid().ToString("N").Substring(0, 10);
        readonly SqlConnectionsPool _Pool = new SqlConnectionsPool();
        /// <summary>
        /// The one connection that receives SET search_path. That setting lives only in this
        /// session, so anything reading the schema's tables unqualified must go through this
        /// connection.
        /// </summary>
        readonly DbConnection _Cnx;
        public readonly ISqlConnectionsPool Pool;

        public BaseReferences()
        {
            string url = Environment.GetEnvironmentVariable("PGTEST_URL");
            // A missing variable fails here, inside the fixture constructor, so every test in the
            // class fails with this message instead of a connection error.
            Assert.False(string.IsNullOrEmpty(url), "PGTEST_URL is not set");
            _Pool.DbURL = VNWURL.FromString(url);
            _Cnx = _Pool.GetConnection(null);
            // The readers get this wrapper built from the pool and the fixed connection, not _Pool
            // itself, so they stay on the session whose search_path was set.
            Pool = new SqlDirectConnection(_Pool, _Cnx);
            // Must run before any CREATE TABLE: the tables are created unqualified and land in the
            // first schema of the search_path.
            Run($"CREATE SCHEMA {_Schema}; SET search_path TO {_Schema}");
            Run("CREATE TABLE monnaies (no_monnaies bigint PRIMARY KEY, nom varchar(40), symbole varchar(5), quarantaine smallint DEFAULT 0)");
            Run("CREATE TABLE magasin (no_magasin bigint PRIMARY KEY, code_magasin varchar(10), nom varchar(60), no_monnaies bigint)");
            Run("CREATE TABLE vendeur (no_vendeur bigint PRIMARY KEY, code_vendeur varchar(10), nom varchar(60), quarantaine smallint DEFAULT 0)");
            Run("INSERT INTO monnaies VALUES (1,'Euro','€',0), (2,'Franc suisse','CHF',0)");
            // Stores 1 and 3 share currency 1, which lets the test check that they also share one
            // currency object.
            Run("INSERT INTO magasin VALUES (1,'001','Lyon',1), (2,'002','Genève',2), (3,'003','Annecy',1)");
            // Seller 11 is the only one in quarantine; the quarantine-free list must drop it.
            Run("INSERT INTO vendeur VALUES (10,'V1','Martin',0), (11,'V2','Durand',1), (12,'V0','Petit',0)");
            // Codes : article (type 0, comme l'import du catalogue l'écrit) et carte de client (type 3, TTypeDeCode.CarteFidelite).
            Run("CREATE TABLE code (no_code bigint PRIMARY KEY, code varchar(20), type smallint)");
            Run("CREATE TABLE critcode (no_code bigint, no_critmod bigint, no_libtaille bigint)");
            Run("CREATE TABLE critmod (no_critmod bigint PRIMARY KEY, no_modele bigint, no_niveau1 bigint, no_niveau2 bigint, no_niveau3 bigint, no_niveau4 bigint, libelle varchar(40), quarantaine smallint)");
            Run("CREATE TABLE modele (no_modele bigint PRIMARY KEY, code_modele varchar(20), libelle varchar(60))");
            foreach (int n in new[] { 1, 2, 3, 4 })
                Run($"CREATE TABLE niveau{n} (no_niveau{n} bigint PRIMARY KEY, libelle varchar(40))");
            Run("CREATE TABLE libtaille (no_libtaille bigint PRIMARY KEY, libelle varchar(10), ordre integer)");
            Run("CREATE TABLE membre (no_membre bigint PRIMARY KEY, nom varchar(60), prenom varchar(60))");
            Run("CREATE TABLE carte (no_carte bigint PRIMARY KEY, no_membre bigint)");
            Run("CREATE TABLE codecarte (no_carte bigint, no_code bigint)");
            Run("CREATE TABLE reglement (no_reglement bigint PRIMARY KEY, type_reg varchar(8))");
            // (les bons, cartes prépayées et ventes que la recherche lit quand ni article ni client ne répond)
            Run("CREATE TABLE bon (no_bon bigint PRIMARY KEY, no_code bigint); CREATE TABLE cp_magasin (no_cp_param bigint, no_magasin bigint); CREATE TABLE ligvte (no_ligvte bigint PRIMARY KEY)");
            Run("CREATE TABLE cp_carte (no_cp_carte bigint PRIMARY KEY, no_cp_param bigint, no_code bigint, no_membre bigint, pw varchar(32), valeur numeric, date_depart timestamp, date_validite timestamp, vendue boolean, verrou boolean)");
            Run("INSERT INTO modele VALUES (100,'M100','Chemise'); INSERT INTO niveau1 VALUES (1,'Homme')");
            Run("INSERT INTO critmod VALUES (500,100,1,NULL,NULL,NULL,'Bleu',0); INSERT INTO libtaille VALUES (40,'M',2), (41,'L',3)");
            // Code 1 (type 0) leads through critcode to model variant 500 in size 40. Code 2 (type
            // 3) leads through codecarte to card 70 and member 7. Code 3 has two critcode rows,
            // sizes 40 and 41, so it is ambiguous.
            Run("INSERT INTO code VALUES (1,'3012345678901',0), (2,'299999000017',3), (3,'777',0)");
            Run("INSERT INTO critcode VALUES (1,500,40), (3,500,40), (3,500,41)");
            Run("INSERT INTO membre VALUES (7,'DUPONT','Jean'), (8,'DUPONTEL','Anne'), (9,'MARTIN','Paul')");
            Run("INSERT INTO carte VALUES (70,7); INSERT INTO codecarte VALUES (70,2)");
        }

        /// <summary>
        /// Several statements separated by semicolons go through as one command text.
        /// </summary>
        public void Run(string sql)
        {
            using (DbCommand cmd = _Cnx.CreateCommand()) { cmd.CommandText = sql; cmd.ExecuteNonQuery(); }
        }

        /// <summary>
        /// The schema is dropped on the same connection before that connection is handed back with
        /// Delock and the pool's connections are closed. After that, Run can no longer be used.
        /// </summary>
        public void Dispose()
        {
            Run($"DROP SCHEMA IF EXISTS {_Schema} CASCADE");
            _Pool.Delock(_Cnx);
            _Pool.CloseConnections(null);
        }
    }

    public class InfosReadersTests : IClassFixture<BaseReferences>
    {
        readonly BaseReferences _Db;
        public InfosReadersTests(BaseReferences db) { _Db = db; }

        [Fact]
        public void MagasinsLusAvecMonnaieEtVisibiliteDuFiltre()
        {
            // Store 3 is excluded, yet the read list below still holds all three stores: the
            // filter only affects the visible-only subset.
            var filtre = new FilterComponent();
            filtre.Exclude("Magasin", "3");
            InfosMagasins magasins = InfosMagasin.CreateFromBase(new ProgressTraitment(), _Db.Pool, filtre);

            // The order is compared without sorting, so the collection is expected to come back
            // sorted by name.
            Assert.Equal(new[] { "Annecy", "Genève", "Lyon" }, magasins.Select(m => m.ToString()).ToArray());
            Assert.Equal("CHF", magasins.GetByNo("2").Monnaie.Symbole);
            Assert.Equal("002", magasins.GetByNo("2").CodeMagasin);
            // Assert.Same requires one shared currency instance for both stores, not two equal
            // copies.
            Assert.Same(magasins.GetByNo("1").Monnaie, magasins.GetByNo("3").Monnaie);
            Assert.Null(magasins.GetByNo("9"));
            // For an unknown number, GetByNo gives null while GetByNoSafe gives an object with an
            // empty Libelle.
            Assert.Equal("", magasins.GetByNoSafe("9").Libelle);
            Assert.Equal(new[] { "1", "2" }, InfosMagasins.CreateFromProfilVisibleOnly(magasins).Select(m => m.NoMagasin).OrderBy(n => n).ToArray());
            Assert.Equal(3, InfosMagasins.CreateFromProfilRecepteurOnly(magasins).Count);
        }

        [Fact]
        public void MonnaiesChoisiesEtRestrictionAUneMonnaie()
        {
            InfosMagasins magasins = InfosMagasin.CreateFromBase(new ProgressTraitment(), _Db.Pool);
            var choix = new FilterComponent();
            Assert.Equal(new[] { "Euro", "Franc suisse" }, magasins.GetSelectedMonnaies(choix).Select(m => m.Nom).OrderBy(n => n).ToArray());

            // Excluding every store and then including store 2 leaves only that store, so only its
            // currency, CHF, remains.
            choix.ExcludeAll("Magasin");
            choix.Include("Magasin", "2");
            Assert.Equal("CHF", magasins.GetSelectedMonnaies(choix).Single().Symbole);

            var restreint = new FilterComponent();
            // The restriction is written into a fresh filter; with currency 1 chosen, only the
            // euro is selected.
            magasins.RestrictToMoney(restreint, magasins.GetByNo("1").Monnaie);
            Assert.Equal(new[] { "Euro" }, magasins.GetSelectedMonnaies(restreint).Select(m => m.Nom).ToArray());
        }

        [Fact]
        public void VendeursDuProfilSansQuarantaine()
        {
            // Read with no stores and an empty filter, the sellers come back ordered by seller
            // code: V0, V1, V2.
            InfosVendeurs vendeurs = InfosVendeur.CreateFromBaseForProfil(new ProgressTraitment(), _Db.Pool, InfosMagasins.Empty, new FilterComponent());
            Assert.Equal(new[] { "V0", "V1", "V2" }, vendeurs.Select(v => v.CodeVendeur).ToArray());
            InfosVendeurs actifs = vendeurs.GetWithoutQuarantaine();
            // Dropping seller 11 keeps the others in their code order, so index 1 is seller 10.
            Assert.Equal(new[] { "Petit", "Martin" }, actifs.Select(v => v.Nom).ToArray());
            Assert.True(actifs[1].IsSameEntity(vendeurs.GetByNo("10")));
        }

        [Fact]
        public void UnCodeLuDonneArticleOuClient()
        {
            var q = new QueVeuxTu();
            // The typed text has a leading zero the stored code lacks, yet it still resolves to
            // exactly one article; ChampRecherche keeps the text as typed.
            q.Rechercher(new ProgressTraitment(), _Db.Pool, "03012345678901");
            var article = Assert.IsType<QueVeuxTu.RetourArticle>(Assert.Single(q.Informations));
            Assert.Equal(QueVeuxTu.TypeInformation.tiArticle, article.TypeInformation);
            Assert.Equal(500L, article.No_CritMod);
            Assert.Equal(40L, article.No_LibTaille);
            Assert.Equal("M100", article.Code_Modele);
            Assert.Equal("Homme", article.Niveau1);
            Assert.Equal("03012345678901", q.ChampRecherche);

            // A type 3 code resolves through codecarte to a client, with member 7 and card 70.
            q.Rechercher(new ProgressTraitment(), _Db.Pool, "299999000017");
            var client = Assert.IsType<QueVeuxTu.RetourClient>(Assert.Single(q.Informations));
            Assert.Equal(7L, client.No_Membre);
            Assert.Equal(70L, client.No_Carte);
        }

        [Fact]
        public void RecherchesAmbiguesInconnuesEtParNom()
        {
            var q = new QueVeuxTu();
            q.Rechercher(new ProgressTraitment(), _Db.Pool, "777");
            // The ambiguous code gives one article result per critcode row, in size order 40 then
            // 41.
            Assert.Equal(new long?[] { 40, 41 }, q.Informations.Cast<QueVeuxTu.RetourArticle>().Select(a => a.No_LibTaille).ToArray());

            q.Rechercher(new ProgressTraitment(), _Db.Pool, "123");
            // A code matching neither article nor client, nor any voucher, prepaid card or sale,
            // leaves Informations empty.
            Assert.Empty(q.Informations);

            var c = new QueVeuxTu();
            // The query's Client value and Separateur are put before the word to ask for a client
            // search by name. It yields members 7 and 8, whose names both begin with the word, and
            // not member 9.
            c.Rechercher(new ProgressTraitment(), _Db.Pool, c.Client.ToString() + c.Separateur + "dupont");
            Assert.Equal(QueVeuxTu.TAction.ChoisieClient, c.Action);
            Assert.Equal(new long?[] { 7, 8 }, c.Informations.Cast<QueVeuxTu.RetourClient>().Select(r => r.No_Membre).ToArray());

            // With the same client prefix, a card code that has a leading zero still finds member
            // 7.
            c.Rechercher(new ProgressTraitment(), _Db.Pool, c.Client.ToString() + c.Separateur + "0299999000017");
            Assert.Equal(7L, ((QueVeuxTu.RetourClient)Assert.Single(c.Informations)).No_Membre);
        }
    }
}

/*
 * Registers a plugin that declares configuration parameters for a SolPay tax-refund service and a
 * Silicon Salad service. It also gives the plugin its name and exposes one cron entry that runs
 * TacheCronMeta. The test class posts sales through ClientWebConnect to a local server on port
 * 3500, covering three cases for a prepaid card: selling one, paying with one, and recharging one.
 * Each test builds a WebConnectVenteUpdateable with store, till and cashier 1 and the current
 * date, then adds details, payments or card lines before calling VentesPostVente.
 */
using System;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using LoadResources;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using PlugIns;
using solsaVex.ClientApi.WebConnect;
using static evroBex.MetierDebit;

namespace solsaVex
{
    /// <summary>
    /// Plugin entry point. The host reads its parameter list, its name and its entries through the
    /// overrides below.
    /// </summary>
    public class PluginpiuClient : Plugin
    {
        #region Methodes
        /// <summary>
        /// 
        /// </summary>
        /// <param name="Params"></param>
        public override void SetParamsList(ParamsSet Params)
        {
            // Each category is created before the parameters that name it by key. The numeric
            // argument rises by 100 within a category.
            Params.AddCategory(new ParamCategory("OptionsServices", "detaxesolpay", 0, LoadPack.Translate("Détaxe SolPay"), ""));
            // The SolPay switches, store key, login and password are stored per Poste, while the
            // server address is stored per Dossier.
            Params.AddParam(new Param("detaxesolpay", "ParamsSolPayUse", 100, LoadPack.Translate("Utiliser SolPay"), ParamType.Bool, false, ParamLocation.Poste, LoadPack.Translate("Utiliser SolPay")));
            Params.AddParam(new Param("detaxesolpay", "ParamsSolPayOpen", 200, LoadPack.Translate("Ouvrir les sites SolPay sur la détaxe"), ParamType.Bool, false, ParamLocation.Poste, LoadPack.Translate("Ouvrir les sites SolPay sur la détaxe")));
            Params.AddParam(new Param("detaxesolpay", "ParamsSolPayAdresseServeur", 300, LoadPack.Translate("Adresse Serveur"), ParamType.String, "https://core.solpay.com", ParamLocation.Dossier, LoadPack.Translate("Adresse Serveur")));
            Params.AddParam(new Param("detaxesolpay", "ParamsolPayKeyMagasin", 400, LoadPack.Translate("Affilier"), ParamType.String, "", ParamLocation.Poste, LoadPack.Translate("Clé Magasin")));
            Params.AddParam(new Param("detaxesolpay", "ParamsolPayLogin", 500, LoadPack.Translate("Utilisateur"), ParamType.String, "", ParamLocation.Poste, LoadPack.Translate("Login admin")));
            Params.AddParam(new Param("detaxesolpay", "ParamsolPayPW", 600, LoadPack.Translate("Mot de passe"), ParamType.String, "", ParamLocation.Poste, LoadPack.Translate("Mot de passe admin")));

            Params.AddCategory(new ParamCategory("OptionsServices", "SiliconSalad", 0, LoadPack.Translate("Silicon Salad"), ""));
            // Every Silicon Salad parameter is stored per Dossier. Use defaults to false and the
            // server address has a default value.
            Params.AddParam(new Param("SiliconSalad", "ParamsSiliconSaladUse", 100, LoadPack.Translate("Utiliser Silicon Salad"), ParamType.Bool, false, ParamLocation.Dossier, LoadPack.Translate("Utiliser Silicon Salad")));
            Params.AddParam(new Param("SiliconSalad", "ParamsSiliconSaladAdresseServeur", 300, LoadPack.Translate("Adresse Serveur"), ParamType.String, "https://www.shop.example", ParamLocation.Dossier, LoadPack.Translate("Adresse Serveur")));
            Params.AddParam(new Param("SiliconSalad", "ParamSiliconSaladLogin", 500, LoadPack.Translate("Utilisateur"), ParamType.String, "", ParamLocation.Dossier, LoadPack.Translate("Login admin")));
            Params.AddParam(new Param("SiliconSalad", "ParamSiliconSaladPW", 600, LoadPack.Translate("Mot de passe"), ParamType.String, "", ParamLocation.Dossier, LoadPack.Translate("Mot de passe admin")));

            // The base parameters are added after this plugin's own.
            base.SetParamsList(Params);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override string GetName()
        {
            // The name is returned in lower case.
            return "solsavex";
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override PluginEntry[] GetEntries()
        {
             // Only one entry is exposed: the cron task that runs TacheCronMeta. The type-name
             // string points to its argument editor in the ElneVel assembly.
             // IOLicence.CSTRights.TLR_CFG is the right passed with the entry.
             var Entries = new PluginEntry[] {
                new PlugIns.PluginCronTache(
                    LoadPack.Translate("Importation du Méta-Central"),
                    typeof(Tache.TacheCronMeta),
                    "ElneVel.CronTabConfControls.ArgsMeta,ElneVel",
                    LoadPack.Translate("Import - Export"),
                    IOLicence.CSTRights.TLR_CFG),
                };
            return Entries;
        }
        #endregion
    }

    [TestClass]
    public class solsaVex
    {
        [AssemblyInitialize]
        public static void Classinit(TestContext context)
        {
        }

        [AssemblyCleanup]
        public static void EndTest()
        {
        }


        [TestMethod]
        public void TestAjouterUneCarteCP()
        {
            // A card item sold for 30 and paid with one payment of 30 under code "es", so the
            // detail total and the payment total are equal.
            int cpMontant = 30;
            ClientWebConnect client = new ClientWebConnect();
            client.Init(new Uri("http://127.0.0.1:3500" + client.GetRootPath()));
            client.SetCredentials("<app-guid>", "<app-secret>", "<shared-key>");
            WebConnectVenteUpdateable vente = new WebConnectVenteUpdateable();
            vente.CodeCaisse = 1;
            vente.CodeCaissier = 1;
            vente.CodeMagasin = 1;
            vente.DateVente = DateTime.Now.Date;
            WebConnectDetailVente detail = new WebConnectDetailVente();
            detail.Qte = 1;
            detail.SKU = "2980000148";
            detail.MontantTTC = cpMontant;
            vente.Details.Add(detail);

            WebConnectReglement reglement = new WebConnectReglement();
            reglement.Code = "es";
            reglement.Montant = 30m;
            vente.Reglements.Add(reglement);
            client.VentesPostVente(vente);
        }

        [TestMethod]
        public void TestUtiliserUneCarteCP()
        {
            // The item costs 45: 15 is paid under code "es" and 30 comes from the prepaid card,
            // giving 15 + 30 = 45.
            int cpMontant = 45;
            int cpMontantCP = 30;
            ClientWebConnect client = new ClientWebConnect();
            client.Init(new Uri("http://127.0.0.1:3500" + client.GetRootPath()));
            client.SetCredentials("<app-guid>", "<app-secret>", "<shared-key>");
            WebConnectVenteUpdateable vente = new WebConnectVenteUpdateable();
            vente.CodeCaisse = 1;
            vente.CodeCaissier = 1;
            vente.CodeMagasin = 1;
            vente.DateVente = DateTime.Now.Date;
            WebConnectDetailVente detail = new WebConnectDetailVente();
            detail.Qte = 1;
            detail.SKU = "1390000373";
            detail.MontantTTC = cpMontant;
            vente.Details.Add(detail);

            WebConnectReglement reglement = new WebConnectReglement();
            reglement.Code = "es";
            reglement.Montant = 15m;
            vente.Reglements.Add(reglement);

            WebConnectCartePrePayee cp = new WebConnectCartePrePayee();
            cp.Code = "2702980000015";
            cp.Montant = cpMontantCP;
            vente.UtiliserCartePrePayees.Add(cp);
            client.VentesPostVente(vente);
        }

        [TestMethod]
        public void TestRechargerUneCarteCP()
        {
            // A recharge has no detail line. The 30 payment matches the 30 added to the card
            // through RechargeCartePrePayees.
            int cpMontant = 30;
            ClientWebConnect client = new ClientWebConnect();
            client.Init(new Uri("http://127.0.0.1:3500" + client.GetRootPath()));
            client.SetCredentials("<app-guid>", "<app-secret>", "<shared-key>");
            WebConnectVenteUpdateable vente = new WebConnectVenteUpdateable();
            vente.CodeCaisse = 1;
            vente.CodeCaissier = 1;
            vente.CodeMagasin = 1;
            vente.DateVente = DateTime.Now.Date;
            WebConnectReglement reglement = new WebConnectReglement();
            reglement.Code = "es";
            reglement.Montant = 30m;
            vente.Reglements.Add(reglement);

            WebConnectCartePrePayee cp = new WebConnectCartePrePayee();
            cp.Code = "2702980000015";
            cp.Montant = cpMontant;
            vente.RechargeCartePrePayees.Add(cp);
            client.VentesPostVente(vente);
        }
    }





}

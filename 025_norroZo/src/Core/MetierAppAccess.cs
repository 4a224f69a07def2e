using Newtonsoft.Json;
using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase;
using RepMetier;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace norroZo.Core
{
    /// <summary>
    /// Classe d'accès aux applications mobiles
    /// </summary>
    public class MetierAppAccess : CMetier
    {
        /// <summary>
        /// Nom de domaine publique
        /// </summary>
        public const string PublicDN = "hosted-service.example";
        private TClassTable _App;
        private AppInfo[] _AccessAppsInfo;
        private HashSet<string> _GrantedApi;

        /// <summary>
        /// Obtien les informations d'application disponibles pour cette application d'accès
        /// </summary>
        public AppInfo[] AppsInfo
        {
            get
            {
                AppInfo[] aInfo = _AccessAppsInfo;
                if (aInfo == null)
                {
                    // This is built lazily from apps_id and cached. Every setter of apps_id must
                    // call ClearCaches, or the cached value will be stale.
                    aInfo = GetAppsInfo(GetAppAccessAppsId()).ToArray();
                    _AccessAppsInfo = aInfo;
                }
                return aInfo;
            }
        }

        /// <summary>
        /// Obtien la liste des apis utilisables pour cet accès
        /// </summary>
        public HashSet<string> GrantedApi
        {
            get
            {
                HashSet<string> aGranted = _GrantedApi;
                if (aGranted == null)
                {
                    aGranted = new HashSet<string>();
                    // "Core" is always granted, even when the access has no apps.
                    aGranted.Add("Core");
                    foreach (AppInfo aInfo in AppsInfo)
                    {
                        if (aInfo.Api != null && aInfo.Api.Length > 0)
                            foreach (string aApi in aInfo.Api)
                                aGranted.Add(aApi);
                    }
                    _GrantedApi = aGranted;
                }
                return aGranted;
            }
        }

        /// <summary>
        /// Détermine si cet accès n'est composé que que de tuile API
        /// </summary>
        public bool IsApi
        {
            get
            {
                // This returns true only when every app is of type Api. With no apps it returns
                // false.
                foreach (AppInfo aInfo in AppsInfo)
                {
                    if (aInfo.Type != AppInfo.AppType.Api)
                        return false;
                }
                return AppsInfo.Length > 0;
            }
        }

        /// <summary>
        /// Determine si cet accès est uniquement réservé pour le serveur principal
        /// </summary>
        public bool IsOnlyRoot
        {
            get
            {
                foreach (AppInfo aInfo in AppsInfo)
                {
                    if (aInfo.OnlyOnRoot)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Determine si l'accès est valide sur cette instance
        /// </summary>
        public bool IsValidOnlyOnOwnRep
        {
            get
            {
                return IsApi;
            }
        }

        void ClearCaches()
        {
            _AccessAppsInfo = null;
            _GrantedApi = null;
        }

        /// <summary>
        /// Contructeur d'une classe d'accès aux applications
        /// </summary>
        public MetierAppAccess()
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.None;            
        }

        [Description("Donnée de réassociation")]
        public class AppBindResponse
        {
            [Description("URL du service")]
            public string URL;

            [Description("Empreinte du certificat")]
            public string CFP;

            [Description("Code PIN à entrer pour valider l'association")]
            public string PinCode;
        }

        [Description("Donnée de connexion")]
        public class AppIdResponse
        {
            [Description("URL du service")]
            public string URL;

            [Description("URL complète du service ou de l'API")]
            public string AccessURL;

            [Description("Identifiant de l'accès")]
            public string Guid;

            [Description("Secret (eq. mot de passe) de l'accès")]
            public string Secret;

            [Description("Clé partagée")]
            public string SharedKey;

            /// <summary>
            /// Renvoi la clé d'API à fournir en clair a chaque requete aux URLs protégées ou non
            /// </summary>
            /// <returns></returns>
            public string GetApiKey()
            {
                return Guid + "/" + Secret;
            }

            public string ToJson()
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
            }

            public static AppIdResponse FromJson(string jsonString)
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<AppIdResponse>(jsonString);
            }
        }

        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _App = new TClassTable(Parent, new Ref_MetierAppAccess(), ContexteCMetier);
            return new TClassTable[] { _App };
        }

        private class Ref_MetierAppAccess : TRefTable
        {
            public Ref_MetierAppAccess() :
                base("app_access")
            {
                EvConstruction += (object sender, TRefTable.EventArgsConstruction e) => {
                    e.Parent["quarantaine"] = 0;
                    e.Parent["suspended"] = 0;
                    e.Parent["test_mode"] = false;
                };
            }
        }

        /// <summary>
        /// Renvoi le numéro de l'accès applicatif
        /// </summary>
        /// <returns></returns>
        public long GetAppAccessNo()
        {
            object no = _App["no_app_access"];
            return no == null ? 0 : (long)no;
        }

        /// <summary>
        /// Renvoi le titre de l'accès applicatif
        /// (Utiliser plutôt pour l'affichage .GetApp().Title)
        /// </summary>
        /// <returns></returns>
        public string GetAppAccessTitle()
        {
            return (string)_App["title"];
        }

        /// <summary>
        /// Renvoi si le mode test est activé sur cet acces
        /// </summary>
        /// <returns></returns>
        public bool GetAppAccessTestMode()
        {
            return (bool)(_App["test_mode"] ?? (bool)false);
        }

        /// <summary>
        /// Renvoi le GUID de l'accès applicatif
        /// </summary>
        public string GetAppAccessGuid()
        {
            if (_App["guid"] == null)
            {
                // Substring(1) followed by dropping the last character removes the first and the
                // last character of the 36-character GUID text, leaving 34 characters. The GUID is
                // created lazily on first read and is only kept in the record once the record is
                // saved.
                string sGuid = Guid.NewGuid().ToString().Substring(1);
                sGuid = sGuid.Substring(0, sGuid.Length - 1);
                _App["guid"] = sGuid;
            }
            return (string)_App["guid"];
        }

        /// <summary>
        /// Renvoi le code PIN de l'accès applicatif
        /// </summary>
        public int GetAppAccessPinCode()
        {
            if (_App["pin_code"] == null)
                return 0;
            return (int)_App["pin_code"];
        }

        /// <summary>
        /// Renvoi le timestamp de l'accès applicatif
        /// </summary>
        public DateTime GetAppAccessPinValidity()
        {
            return (DateTime)_App["pin_validity"];
        }

        /// <summary>
        /// Renvoi le numéro du réplicateur d'appairage de l'accès applicatif (0 si non défini)
        /// </summary>
        /// <returns></returns>
        public long GetAppAccessNoRepReplicateur()
        {
            if (_App["no_rep_replicateur"] != null)
                return (long)_App["no_rep_replicateur"];
            return 0;
        }

        /// <summary>
        /// Renvoi le numéro du réplicateur en cour d'utilisation de l'accès applicatif (0 si aucun)
        /// </summary>
        /// <returns></returns>
        public long GetAppAccessNoRepReplicateurUse()
        {
            if (_App["no_rep_replicateur_use"] != null)
                return (long)_App["no_rep_replicateur_use"];
            return 0;
        }

        /// <summary>
        /// Renvoi le mode de lanceur de l'accès applicatif
        /// </summary>
        /// <returns></returns>
        public bool GetAppAccessLauncherMode()
        {
            return Convert.ToBoolean(_App["launcher_mode"]);
        }

        /// <summary>
        /// Renvoi les options de l'accès applicatif
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, IAppConfig> GetAppAccessOptions()
        {
            string mopts = (string)_App["options"];
            if (mopts != null && mopts != "")
            {
                // TypeNameHandling.Auto restores the concrete IAppConfig types recorded in the
                // JSON. It must match the settings used in SetAppAccessOptions.
                Dictionary<string, IAppConfig> dic = JsonConvert.DeserializeObject(
                    mopts,
                    typeof(Dictionary<string, IAppConfig>),
                    new JsonSerializerSettings()
                    {
                        TypeNameHandling = TypeNameHandling.Auto
                    }) as Dictionary<string, IAppConfig>;
                foreach (IAppConfig item in dic.Values)
                {
                    // Nom is not taken from the stored JSON. It is overwritten on every read with
                    // the access title.
                    item.Nom = GetAppAccessTitle();
                }
                return dic;
            }
            return new Dictionary<string, IAppConfig>();
        }

        public WebPush.PushSubscription GetAppAccessPushSubscription()
        {
            string mopts = (string)_App["push_subscription"];
            if (mopts != null && mopts != "")
            {
                return JsonConvert.DeserializeObject<WebPush.PushSubscription>(mopts);
            }
            return null;
        }


        /// <summary>
        /// Renvoi si l'accès applicatif est suspendu
        /// </summary>
        /// <returns></returns>
        public bool GetAppAccessSuspended()
        {
            // The cast requires a non-null int column. The construction handler sets suspended and
            // quarantaine to 0 for new rows.
            return ((int)_App["suspended"]) > 0;
        }

        /// <summary>
        /// Renvoi si l'accès est en quarantaine
        /// </summary>
        /// <returns></returns>
        public bool GetAppAccessQuarantaine()
        {
            return ((int)_App["quarantaine"]) > 0;
        }

        public MetierAppStatus GetAppAccessStatus()
        {
            // Suspension and quarantine take priority over a pending pin. After that, an access
            // with no secret, for example after NewAssociation was interrupted or when no pairing
            // was ever done, is reported as Expire.
            if (GetAppAccessQuarantaine() || GetAppAccessSuspended())
                return MetierAppStatus.Suspendue;
            if (GetAppAccessPinCode() != 0)
                return MetierAppStatus.EnCoursAssociation;
            if (_App["app_secret"] == null)
                return MetierAppStatus.Expire;
            return MetierAppStatus.Active;
        }

        /// <summary>
        /// Renvoi les applications accessibles par cet accès applicatif
        /// </summary>
        /// <returns></returns>
        public string[] GetAppAccessAppsId()
        {
            string appsId = (string)_App["apps_id"];
            // When apps_id is null or empty, this yields a one-element array holding "".
            // GetAppsInfo ignores that entry because it matches no catalogue id.
            return (appsId ?? "").Split(new char[] { ',' });
        }

        /// <summary>
        /// Renvoi le profil de l'accès application
        /// </summary>
        /// <returns></returns>
        public long GetAppAccessNoProfil()
        {
            if (_App["no_profil"] != null)
                return (long)_App["no_profil"];
            return 0;
        }

        /// <summary>
        /// Renvoi la clé partagée entre client et serveur
        /// </summary>
        /// <returns></returns>
        public byte[] GetAppAccessSharedKey()
        {
            return _App["shared_key"] == null ? (byte[])null : Convert.FromBase64String((string)_App["shared_key"]);
        }

        /// <summary>
        /// Génère une nouvelle association et renvoi le PIN
        /// </summary>
        /// <param name="ctx"></param>
        public string NewAssociation(ContexteMetier ctx, TimeSpan? associationValidityTime = null)
        {
            // The default pairing window is 48 hours. pin_validity is set from the local clock
            // with DateTime.Now, and LoadFromPinCode compares it with the database NOW().
            if (associationValidityTime == null)
                associationValidityTime = new TimeSpan(48, 0, 0);

            // A new pairing lifts quarantine and suspension and clears the key and the secret.
            // Until ValidateAssociation runs, GetAppAccessStatus reports EnCoursAssociation,
            // because pin_code is non-zero and the access is not suspended.
            _App["quarantaine"] = 0;
            _App["suspended"] = 0;
            _App["shared_key"] = null;
            _App["app_secret"] = null;
            if (_App["push_subscription"] == null)
                _App["push_subscription"] = "";
            //Temps de validation d'association
            _App["pin_validity"] = DateTime.Now.Add(associationValidityTime.Value);

            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            byte[] random = new byte[4];
            int noPin;
            do
            {
                rng.GetBytes(random);
                // Each draw is 4 random bytes taken as an int, made non-negative and reduced
                // modulo 1000000, so the PIN is in 0..999999. The loop repeats until no app_access
                // row holds the same pin_code, so that LoadFromPinCode finds a single row. The
                // value is inserted straight into the SQL text, which is possible because it is an
                // int.
                noPin = Math.Abs(BitConverter.ToInt32(random, 0)) % 1000000;
            } while(ctx.SqlQueryScalar<int>(string.Format("SELECT COUNT(no_app_access) FROM app_access WHERE pin_code = {0}", noPin)) > 0);

            _App["pin_code"] = noPin;
            // RepPriorities is reset to 0 before saving, the same as in ValidateAssociation. The
            // constructor sets it to RepPriorities.None.
            RepPriorities = 0;
            Sauvegarde(ctx, false);
            // "D6" keeps leading zeros: a draw of 4217 is returned as "004217". The stored
            // pin_code is the integer 4217, which is what LoadFromPinCode compares against.
            return noPin.ToString("D6");
        }

        /// <summary>
        /// Valide l'association avec le PIN deja entré par l'utilisateur
        /// </summary>
        public (string Guid, string ClearKeyB64, string ClearSecret) ValidateAssociation(ContexteMetier ctx)
        {
            var rng = new RNGCryptoServiceProvider();
            var accessGuid = GetAppAccessGuid();
            AesManaged aes = new AesManaged();
            aes.GenerateKey();
            //On génère un secret aléatoire de 32 octets
            //A pour but remplacer la clé en clair et devient le mot de passe du module d'API
            byte[] bSecret = new byte[32];
            // The 32 random bytes are base64 encoded, which gives a 44-character clear secret.
            // Only its SHA-256 hash is stored in app_secret, so the clear secret exists only in
            // the returned tuple.
            rng.GetBytes(bSecret);
            string clearSecret = System.Convert.ToBase64String(bSecret);
            // The shared key is a freshly generated AES key, stored as base64 and decoded again by
            // GetAppAccessSharedKey.
            _App["shared_key"] = Convert.ToBase64String(aes.Key);
            _App["app_secret"] = MakeSecret(clearSecret);
            // Clearing pin_code and pin_validity ends the pairing. GetAppAccessStatus then reports
            // Active because app_secret is now set, and LoadFromPinCode can no longer find this
            // row.
            _App["pin_validity"] = null;
            _App["pin_code"] = null;
            RepPriorities = 0;
            Sauvegarde(ctx, false);
            // The clear key and the clear secret are returned only here. The caller must hand them
            // to the client now, because the secret cannot be rebuilt later from its stored hash.
            return (accessGuid, Convert.ToBase64String(aes.Key), clearSecret);
        }

        /// <summary>
        /// Renvoi l'URL pour cet accés AppAccess
        /// URL démarrant par le protocole et finissant par le / pour concaténation
        /// </summary>
        public string GetAppUrl(ContexteReplicateur ctx)
        {
            StringBuilder sb = new StringBuilder();
            //Commencer par analyser les ports disponibles pour savoir si un sous-domaine doit être appliqué
            string dnsWithPort = "https://" + ctx.Daemon.Env.Domain + ":" + ctx.Daemon.Env.SecuredPort;
            if (dnsWithPort.Contains(MetierAppAccess.PublicDN))
            {
                //Le serveur est heberge sur le domaine public
                if (IsApi)
                {
                    dnsWithPort = ctx.Daemon.Env.TLRUrl;
                }
                else
                {
                    //On inclut le LicenceID comme sous domaine
                    dnsWithPort = "https://" + ctx.IOLicence.LicenceID.ToLower() + ".apps.hosted-service.example";
                }
            }
            // The launcher address "/home/" is used in launcher mode, with no apps, or with
            // several apps. Only a single app gets its own Url.
            if(GetAppAccessLauncherMode() || AppsInfo.Length == 0 || AppsInfo.Length > 1)
            {
                //Launcher d'application
                sb.Append(dnsWithPort);
                sb.Append("/home/");
            }
            else if(AppsInfo.Length == 1)
            {
                //Application unique avec une URL
                AppInfo app = AppsInfo[0];
                // A relative app Url that starts with "/" is prefixed with the host. Otherwise the
                // Url is taken to be absolute and used as it is.
                if (app.Url.StartsWith("/"))
                    sb.Append(dnsWithPort);
                sb.Append(app.Url);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Définit le profil de l'accès application
        /// </summary>
        /// <param name="no_profil"></param>
        public void SetAppAccessNoProfil(long no_profil)
        {
            _App["no_profil"] = no_profil;
        }

        /// <summary>
        /// Définit le mode test pour l'accès sélectionné
        /// </summary>
        /// <param name="testMode"></param>
        public void SetAppAccessTestMode(bool testMode)
        {
            _App["test_mode"] = testMode;
        }

        /// <summary>
        /// Définit sur quel réplicateur est appairé l'accès applicatif
        /// </summary>
        /// <param name="no_rep_replicateur"></param>
        public void SetAppAccessNoRepReplicateur(long no_rep_replicateur)
        {
            _App["no_rep_replicateur"] = no_rep_replicateur;
        }

        /// <summary>
        /// Défini sur quel réplicateur l'accès applicatif est en cours d'utilisation
        /// </summary>
        /// <param name="no_rep_replicateur"></param>
        public void SetAppAccessNoRepReplicateurUse(long no_rep_replicateur)
        {
            _App["no_rep_replicateur_use"] = no_rep_replicateur;
        }

        /// <summary>
        /// Définit le mode lanceur de l'accès applicatif
        /// </summary>
        /// <param name="launcherMode"></param>
        public void SetAppAccessLauncherMode(bool launcherMode)
        {
            // launcher_mode is forced to 1 whenever there are two or more app ids, even when false
            // is requested. Because of the "" entry, an empty apps_id also counts as length 1.
            _App["launcher_mode"] = (!launcherMode && GetAppAccessAppsId().Length <= 1 ? 0 : 1);
        }

        /// <summary>
        /// Définit la liste des applications accessibles par cet accès applicatif
        /// </summary>
        /// <param name="appsId"></param>
        public void SetAppAccessAppsId(string[] appsId)
        {
            HashSet<string> apps = new HashSet<string>();
            foreach (string app in appsId)
                apps.Add(app);
            // The HashSet removes duplicate ids before they are joined with commas. ClearCaches
            // makes AppsInfo and GrantedApi rebuild from the new list.
            _App["apps_id"] = string.Join(",", apps);
            ClearCaches();
        }

        public void SetAppAccessPushSubscription(WebPush.PushSubscription subscription)
        {
            // A null subscription is stored as "", which GetAppAccessPushSubscription turns back
            // into null.
            _App["push_subscription"] = subscription == null ? "" : JsonConvert.SerializeObject(subscription);
        }

        /// <summary>
        /// Ajoute l'application spécifiée comme accessible par cet accès applicatif
        /// </summary>
        /// <param name="appId"></param>
        public void AddAppAccessAppId(string appId)
        {
            HashSet<string> apps = new HashSet<string>();
            foreach (string app in GetAppAccessAppsId())
                if (app != "")
                    apps.Add(app);
            apps.Add(appId);
            _App["apps_id"] = string.Join(",", apps);
            ClearCaches();
        }

        /// <summary>
        /// Retire l'application spécifiée des accessible par cet accès applicatif
        /// </summary>
        /// <param name="appId"></param>
        public void RemoveAppAccessAppId(string appId)
        {
            HashSet<string> apps = new HashSet<string>();
            foreach (string app in GetAppAccessAppsId())
                if (app != appId)
                    apps.Add(app);
            _App["apps_id"] = string.Join(",", apps);
            ClearCaches();
        }

        /// <summary>
        /// Définit le nom de l'accès applicatif
        /// </summary>
        /// <param name="nom"></param>
        public void SetAppAccessTitle(string nom)
        {
            _App["title"] = nom;
        }

        /// <summary>
        /// Définit les options de l'accès applicatif
        /// </summary>
        /// <param name="options"></param>
        public void SetAppAccessOptions(Dictionary<string, IAppConfig> options)
        {
            // Null or empty options are stored as "", which GetAppAccessOptions reads back as an
            // empty dictionary.
            if (options == null || options.Count == 0)
            {
                _App["options"] = "";
                return;
            }
            _App["options"] = JsonConvert.SerializeObject(
                options,
                Formatting.Indented,
                new JsonSerializerSettings()
                {
                    TypeNameHandling = TypeNameHandling.Auto
                }); ;
        }

        /// <summary>
        /// Définit si l'accès applicatif est suspendu
        /// </summary>
        /// <returns></returns>
        public void SetAppAccessSuspended(bool valeur)
        {
            _App["suspended"] = valeur ? 1 : 0;
        }

        /// <summary>
        /// Définit si l'accès est en quarantaine
        /// </summary>
        /// <returns></returns>
        public void SetAppAccessQuarantaine(bool valeur)
        {
            _App["quarantaine"] = valeur ? 1 : 0;
        }

        /// <summary>
        /// Teste si l'accés est réactivable
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public bool CanReactivate(ContexteMetier ctx)
        {
            return true;
        }

        /// <summary>
        /// Renvoi les infos de l'application ou null si non trouvé
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static MetierAppAccess LoadFromGuid(ContexteMetier ctx, string guid)
        {
            MetierAppAccess appAccess = new MetierAppAccess();
            appAccess.Load(ctx,
                new ChampWhere("app_access",
                string.Format("app_access.guid = '{0}'", TemplateObjet.API.FormatString.SqlEscape(guid))
                ));
            // Load leaves no_app_access unset when nothing matches, and GetAppAccessNo then
            // returns 0, so a missing row gives null.
            return appAccess.GetAppAccessNo() > 0 ? appAccess : null;
        }

        /// <summary>
        /// Renvoi les infos de l'application ou null si non trouvé
        /// </summary>
        /// <param name="noAppAccess"></param>
        /// <returns></returns>
        public static MetierAppAccess LoadFromNo(ContexteMetier ctx, long noAppAccess)
        {
            MetierAppAccess appAccess = new MetierAppAccess();
            appAccess.Load(ctx,
                new ChampWhere("app_access",
                string.Format("app_access.no_app_access = {0}", noAppAccess)
                ));
            return appAccess.GetAppAccessNo() > 0 ? appAccess : null;
        }

        public static MetierAppAccess LoadFromPinCode(ContexteMetier ctx, int pincode)
        {
            MetierAppAccess appAccess = new MetierAppAccess();
            appAccess.Load(ctx,
                new ChampWhere("app_access",
                string.Format("app_access.quarantaine = 0 AND app_access.pin_code = '{0}' AND app_access.pin_validity >= NOW()", pincode)
                ));
            return appAccess.GetAppAccessNo() > 0 ? appAccess : null;
        }

        /// <summary>
        /// The stored form is base64(SHA-256(UTF-8 of the clear secret)). CheckSecret and
        /// LoadFromGuidAndSecret must hash the same way, or a valid secret will stop matching.
        /// </summary>
        string MakeSecret(string clearSecret)
        {
            return Convert.ToBase64String(System.Security.Cryptography.SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(clearSecret)));
        }

        public bool CheckSecret(string clearSecret)
        {
            return (string)_App["app_secret"] == MakeSecret(clearSecret);
        }

        public static MetierAppAccess LoadFromGuidAndSecret(ContexteMetier ctx, string guid, string secret)
        {
            MetierAppAccess appAccess = new MetierAppAccess();
            appAccess.Load(ctx,
                new ChampWhere("app_access",
                string.Format(
                    "app_access.quarantaine = 0 AND app_access.guid = '{0}' AND app_access.app_secret = '{1}'", 
                    TemplateObjet.API.FormatString.SqlEscape(guid),
                    Convert.ToBase64String(System.Security.Cryptography.SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(secret))))
                ));
            return appAccess.GetAppAccessNo() > 0 ? appAccess : null;
        }

        /// <summary>
        /// Renvoi la liste des erreurs potentièlles
        /// </summary>
        /// <param name="ContexteMetier"></param>
        /// <returns></returns>
        [ErreurAttribut(     "1 : Titre non défini\r\n" +
                          @"                          2 : GUID non défini
                          3 : NoProfil non défini")]
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            List<int> liste = new List<int>();
            // Errors are added in the order 3, 1, 2. Checking the GUID calls GetAppAccessGuid,
            // which creates a GUID when it is missing, so error 2 is not raised when a GUID is
            // missing.
            if (_App["no_profil"] == null || (long)_App["no_profil"] == 0)
                liste.Add(3);
            if (GetAppAccessTitle() == "" || GetAppAccessTitle() == null)
                liste.Add(1);
            if (GetAppAccessGuid() == "" || GetAppAccessGuid() == null)
                liste.Add(2);
            return liste;
        }

        /// <summary>
        /// Cache des infos d'applications
        /// </summary>
        public static UCache<long, MetierAppAccess> GetCacheApp(UCacheStore cacheStore)
        {
            return cacheStore.GetOrCreate(() =>
                new USingleCache<long, MetierAppAccess>(
                "appaccess",
                (c, no_app_access) =>
                {
                    using (c.Doing("Chargement de l'accès applicatif n°{0}", no_app_access))
                    {
                        return LoadFromNo(c, no_app_access);
                    }
                },
                "app_access",
                "profil", "groupe_profils", "groupe_profils_composition")
                );
        }

        /// <summary>
        /// Renvoi l'accès applicatif depuis le cache
        /// </summary>
        public static MetierAppAccess GetCacheApp(ContexteMetier ctx, long noAppAccess)
        {
            return GetCacheApp(ctx.CacheStore).Fetch(ctx, noAppAccess);
        }

        static AppStore _AppStoreCache;
        static ConcurrentDictionary<string, AppInfo> _AppInfos;


        /// <summary>
        /// Obtien la description de l'app store livree en exemple
        /// </summary>
        /// <returns></returns>
        public static AppStore GetAppStoreDescription()
        {
            AppStore appstore = _AppStoreCache;
            if (appstore == null)
            {
                // The catalogue is an embedded resource read with snake_case names. It is cached
                // statically for the life of the process, and concurrent first calls may each
                // parse it.
                using (StreamReader sr = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("norroZo.appstore.json")))
                {
                    JsonSerializerSettings jsonSettings = new JsonSerializerSettings()
                    {
                        ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver()
                        {
                            NamingStrategy = new Newtonsoft.Json.Serialization.SnakeCaseNamingStrategy()
                        },
                        Formatting = Formatting.Indented,
                        NullValueHandling = NullValueHandling.Ignore
                    };
                    appstore = JsonConvert.DeserializeObject<AppStore>(sr.ReadToEnd(), jsonSettings);
                }
                _AppStoreCache = appstore;
            }
            return appstore;
        }

        /// <summary>
        /// Obtient les informations relative aux applications spécifiées en résolvant les informations externes
        /// </summary>
        /// <param name="appId">Liste des appIds</param>
        public static List<AppInfo> GetAppsInfo(IEnumerable<string> appId)
        {
            var aInfos = _AppInfos;
            if (aInfos == null)
            {
                aInfos = new ConcurrentDictionary<string, AppInfo>();
                foreach (var aInfo in GetAppStoreDescription().Products)
                {
                    // TryAdd keeps the first product when ids are duplicated.
                    aInfos.TryAdd(aInfo.Id, aInfo);
                }
                _AppInfos = aInfos;
            }
            List<AppInfo> infos = new List<AppInfo>();
            if(appId != null)
            foreach (var id in appId)
            {
                AppInfo aInfo;
                // Unknown ids are skipped silently, so the result can be shorter than the input.
                if (aInfos.TryGetValue(id, out aInfo))
                    infos.Add(aInfo);
            }
            return infos;
        }

        /// <summary>
        /// Obtient les applications disponibles
        /// </summary>
        public static IEnumerable<AppInfo> GetApplications(AppInfo.AppType? filterType = null)
        {
            var appstore = GetAppStoreDescription();
            Version serverVersion = LoadResources.LoadPack.ProductVersion;
            // Group 1 is the operator prefix and group 2 the dotted version number. A bare "7"
            // becomes "7.0", because Version cannot parse a single number.
            Regex rx = new Regex(@"^([^0-9\.]*)([0-9\.]+)$", RegexOptions.Compiled);
            List<AppInfo> list = new List<AppInfo>();
            foreach (var aInfo in appstore.Products)
            {
                if (filterType.HasValue && aInfo.Type != filterType)
                    continue;
                // Products with no Need are never added, so only products that declare a
                // requirement are listed.
                if (aInfo.Need != null)
                {
                    //Découpe des constituants séparés par des espaces
                    var parts = aInfo.Need.Split(' ');
                    bool valid = true;
                    foreach (var part in parts)
                    {
                        Match m = rx.Match(part.Trim());
                        if (m != null && m.Success)
                        {
                            string relation = m.Groups[1].Value;
                            string version = m.Groups[2].Value;
                            if (!version.Contains("."))
                                version += ".0";
                            Version reqVersion;
                            if (Version.TryParse(version, out reqVersion))
                            {
                                // All space-separated constraints must hold: ">=2.1 <3" accepts
                                // 2.5 and rejects 3.0. An unknown or empty prefix means exact
                                // equality. A part that does not match the pattern or fails to
                                // parse leaves the previous result unchanged.
                                switch (relation)
                                {
                                    case "<=":
                                        valid = serverVersion <= reqVersion;
                                        break;
                                    case ">=":
                                        valid = serverVersion >= reqVersion;
                                        break;
                                    case "<":
                                        valid = serverVersion < reqVersion;
                                        break;
                                    case ">":
                                        valid = serverVersion > reqVersion;
                                        break;
                                    default:
                                        valid = serverVersion == reqVersion;
                                        break;
                                }
                            }
                        }
                        if (!valid)
                            break;
                    }
                    if (valid)
                        list.Add(aInfo);
                }
            }
            return list;
        }
    }
}

/*
 * Runs an embedded HTTP/HTTPS server. Requests are answered from resources looked up by exact path
 * first, then from a wildcard directory. RunAsync starts one listening slot per configured bind
 * address and waits until every slot has ended. The certificate methods look for a `.pfx` matching
 * a domain in the certificate store path, then in its "le" subfolder. Failing that, they obtain
 * one from Let's Encrypt through Certes and DNS-01 challenges, then make it the single default
 * certificate. A time-limited IP ban list, a remote-address link classification and local address
 * discovery build on the network interfaces and the slots currently listening. RunAsync copies
 * Configuration.BindAddresses when it starts, so the configuration must be in place before it is
 * called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Xml.Serialization;
using Certes;
using Certes.Acme.Resource;
using Certes.Acme;
using ICSharpCode.SharpZipLib.Zip;
using logger;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using System.Security.Cryptography;
using TemplateObjet;
using LoadResources;
using EmbeddedHttpServer.Core;
using EmbeddedHttpServer.Exceptions;
using System.Net.NetworkInformation;
using EmbeddedHttpServer.Utils;
using EmbeddedHttpServer.Constants;

namespace EmbeddedHttpServer
{
    /// <summary>
    /// Subclasses adapt the server through its virtual members: the DNS-01 and
    /// certificate-generated hooks, the error and generic pages, the authorization check and
    /// ServerTag.
    /// </summary>
    public class HttpServer
    {
        /// <summary>
        /// Holds the single default certificate. SetDefaultSSLCert replaces it, and
        /// HaveCertificateFor and LoadCertificateAsync compare against it.
        /// </summary>
        private X509Certificate2 _SSLCertificate;
        /// <summary>
        /// Replaced as a whole by RunAsync and set to null by Stop. Readers copy it into a local
        /// before looping, so a concurrent Stop cannot null it under them.
        /// </summary>
        private HttpServerSlot[] _AccessPoints;
        /// <summary>
        /// Stays null until SetUPNPAutoConfig is called. When set, RunAsync asks it to open ports
        /// for the live listeners and Stop cleans it up.
        /// </summary>
        private UPNPBoxManager _UPNPBoxManager;
        /// <summary>
        /// Built in the constructor with a reference back to this server.
        /// </summary>
        public readonly HttpGuard Guard;
        /// <summary>
        /// Stays null until SetSessionManager is called.
        /// </summary>
        internal HttpSessionsManager _SessionsManager;

        /// <summary>
        /// Taken from the processing object passed to the constructor, or created as a new
        /// operation on the application log when that object has none.
        /// </summary>
        public readonly ULog Logs;

        #region Classe Interne

        /// <summary>
        /// Supplies the contact address used to create the ACME account and the subject fields of
        /// the certificate request. LetsEncryptGenerateAsync creates a new instance and reads its
        /// field defaults unchanged.
        /// </summary>
        public class DCCAcmeResponse
        {
            public string adminMail = "admin@company.example";
            public string organization = "Example Software";
            public string countryName = "FR";
            public string locality = "Paris";
            public string state = "Ile-de-France";
        }

        #endregion Classe Interne

        #region Certificats Zone

        /// <summary>
        /// Read-only access to the default certificate, kept out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public X509Certificate2 SSLCertificate
        {
            get { return _SSLCertificate; }
        }

        /// <summary>
        /// With replaceIfExisting false, the certificate only fills an empty slot. With true, any
        /// value replaces the current one, null included.
        /// </summary>
        public void SetDefaultSSLCert(X509Certificate2 sslCert, bool replaceIfExisting = true)
        {
            if (replaceIfExisting || _SSLCertificate == null)
                _SSLCertificate = sslCert;
        }

        /// <summary>
        /// Lower-cases both sides and strips a leading "cn=" from the subject, then requires an
        /// exact match. A subject "CN=Example.org" matches "example.org", but a subject holding
        /// further parts after the common name does not, and SAN names are never consulted. A null
        /// domain throws at ToLower.
        /// </summary>
        public bool HaveCertificateFor(string domain)
        {
            domain = domain.ToLower();
            var cert = _SSLCertificate;
            if (cert != null)
            {
                var certName = cert.SubjectName.Name.ToLower();
                if (certName.StartsWith("cn="))
                    certName = certName.Substring(3);
                return certName == domain;
            }

            return false;
        }

        /// <summary>
        /// Returns null when the file is missing, when its lower-cased subject minus "cn=" differs
        /// from domain, or when loading throws (logged as a warning). The domain is not lower-cased
        /// here, so callers pass it already lower-cased.
        /// </summary>
        private X509Certificate2 LoadCertificateFromFile(string domain, string certFile)
        {
            if (!File.Exists(certFile))
                return null;
            try
            {
                // Loads without a password, which matches the empty password that
                // LetsEncryptGenerateAsync gives the PFX it builds.
                var cert = new X509Certificate2(certFile);
                var certName = cert.SubjectName.Name.ToLower();
                if (certName.StartsWith("cn="))
                    certName = certName.Substring(3);
                if (certName != domain)
                    return null;
                return cert;
            }
            catch (Exception err)
            {
                Logs.Warning(err, "Impossible de charger le certificat contenu dans {0}", certFile);
                return null;
            }
        }

        /// <summary>
        /// Called with the TXT value for each DNS-01 authorization, just before the challenge is
        /// submitted for validation. An override must publish the value before returning. The
        /// default does nothing, so validation then depends on a record that is already in place.
        /// </summary>
        protected virtual Task OnDns01ValidationAsync(string dnsChallenge, CancellationToken ct)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Called once the new PFX has been written, with isRenew true when the call comes from the
        /// renewal branch of LoadCertificateAsync.
        /// </summary>
        protected virtual Task OnCertificateGeneratedAsync(string certificateFile, bool isRenew, CancellationToken ct)
        {
            return Task.CompletedTask;
        }

        public IList<string> GetCertificatNames(X509Certificate2 cert)
        {
            List<string> res = new List<string>();
            if(cert!=null)
            {
                var extensions = cert.Extensions.Cast<X509Extension>();
                var onlySANExtension = extensions.Where(n => n.Oid.Value == "2.5.29.17").Select(n=>new AsnEncodedData(n.Oid, n.RawData));
                var onlySANExtensionText = onlySANExtension.Select(n => n.Format(true)).FirstOrDefault();
                if(onlySANExtensionText!=null)
                {
                    var ls = onlySANExtensionText.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                    foreach (var l in ls)
                    {
                        var g = Regex.Match(l, @"^(.*)=(.*)").Groups;
                        if (g.Count > 0 && !string.IsNullOrEmpty(g[2].Value))
                            res.Add(g[2].Value);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Resolves a certificate for a domain in this order: the store root, then the "le"
        /// subfolder (only when useLE is true), then a new Let's Encrypt certificate. It sets the
        /// result as the default and returns true. It returns false for a blank domain, when
        /// nothing is found, or when any step throws, which is logged.
        /// </summary>
        public async Task<bool> LoadCertificateAsync(string domain, bool useLE, bool wantSAN, CancellationToken ct)
        {
            if(domain==null || domain.Trim()=="")
                return false;

            try {
                domain = domain.ToLower();

                // Creating the store folder first lets the "le" subfolder and the later PFX and
                // account writes succeed.
                if (!Directory.Exists(Configuration.SSLCertsStorePath))
                    Directory.CreateDirectory(Configuration.SSLCertsStorePath);

                //On recherche un certificat du domaine correspondant dans le répertoire principal des certificats
                string certFile = Path.Combine(Configuration.SSLCertsStorePath, domain + ".pfx");
                // Both lookups go through LoadCertificateFromFile, so a file whose subject belongs
                // to another domain counts as missing.
                var cert = LoadCertificateFromFile(domain, certFile);

                //si on en a pas trouvé on recherche un certificat du domaine dans le sous répertoire des certificats LE
                if (cert == null)
                {
                    // Without Let's Encrypt, only the store root is searched, and a missing file
                    // is just logged.
                    if (useLE)
                    {
                        // The account key file is written next to the certificates, in this same
                        // folder.
                        var leCertsStorePath = Path.Combine(Configuration.SSLCertsStorePath, "le");
                        if (!Directory.Exists(leCertsStorePath))
                            Directory.CreateDirectory(leCertsStorePath);

                        certFile = Path.Combine(leCertsStorePath, domain + ".pfx");
                        cert = LoadCertificateFromFile(domain, certFile);

                        //Si on a toujours pas trouvé on génère un certificat LE
                        if (cert == null)
                        {
                            Logs.Info("Le certificat du domaine '{0}' n'est pas trouvé, génération...", domain);
                            // Generation errors are not caught here. They reach the outer catch,
                            // which logs them and returns false.
                            cert = (await LetsEncryptGenerateAsync(domain, certFile, false, wantSAN, ct));
                        }
                        else
                        {
                            // Renewal starts 37 days before expiry. A certificate expiring in 30
                            // days has a limit 7 days in the past and is renewed. One expiring in
                            // 60 days has a limit 23 days ahead and is kept as is.
                            var expirationDate = DateTime.Parse(cert.GetExpirationDateString());
                            var renewLimitDate = expirationDate.AddDays(-37);
                            // A certificate counts as SAN when it lists more than one alternative
                            // name. OR-ing into wantSAN keeps an existing SAN certificate SAN, so
                            // the mismatch test below fires only when SAN is wanted and the stored
                            // certificate is not.
                            var isSanCert = GetCertificatNames(cert).Count > 1;
                            wantSAN |= isSanCert;

                            //on consulte si on n'a pas atteint la date de renouvellement pour générer un nouveau certificat
                            if (renewLimitDate < DateTime.UtcNow || isSanCert != wantSAN)
                            {
                                // The current certificate becomes the default first, so it keeps
                                // being served while renewal runs and stays in place if renewal
                                // throws.
                                SetDefaultSSLCert(cert, true); //jusqu'a ce que le renouvellement soit pret on continue d'utiliser le certificat périmé !

                                Logs.Info("Le certificat du domaine '{0}' expire le {1}, renouvellement...", domain, expirationDate.ToShortDateString());
                                try
                                {
                                    // If the renewed file fails the reload check, cert becomes
                                    // null and the method returns false, while the certificate set
                                    // just above remains the default.
                                    cert = (await LetsEncryptGenerateAsync(domain, certFile, true, wantSAN, ct));
                                }
                                catch (Exception err)
                                {
                                    //on continue d'utiliser le certificat actuel parcequ'il n'a pas encore expiré on sera juste en retard d'un cycle
                                    Logs.Error(err, "Erreur au renouvellement du certificat du domaine {0}", domain);
                                }
                            }
                        }
                    }
                    else
                    {
                        Logs.Warning("le certificat '{0}' est introuvable !", certFile);
                    }
                }

                if (cert != null)
                {
                    // Logs only when the thumbprint changed, so repeated calls with the same
                    // certificate stay quiet.
                    if (_SSLCertificate == null || cert.Thumbprint != _SSLCertificate.Thumbprint)
                        Logs.Info("Certificat {0} chargé pour le domaine {1}", certFile, domain);
                    SetDefaultSSLCert(cert, true);
                    return true;
                }
            }
            catch (Exception err)
            {
                Logs.Error(err, "Erreur au chargement du certificat du domaine {0}", domain);
            }

            return false;
        }

        /// <summary>
        /// Issues a certificate: reuses or creates the ACME account, orders the domain, satisfies
        /// each DNS-01 authorization, finalizes with a new key, and writes the PFX to certFile. It
        /// then reloads the file through the same subject check. Failures after account setup are
        /// rethrown as LException.
        /// </summary>
        private async Task<X509Certificate2> LetsEncryptGenerateAsync(string domain, string certFile, bool renew, bool requestSanCertificate, CancellationToken ct)
        {
            var leUri = WellKnownServers.LetsEncryptV2;
            if(renew)
                Logs.Info("Renouvellement du certificat Let's Encrypt pour '{0}'", domain);
            else Logs.Info("Génération d'un certificat Let's Encrypt pour '{0}'", domain);

            var dccAcme = new DCCAcmeResponse();
            AcmeContext acme = null;
            IAccountContext account = null;
            // The account key sits in a file named "account" beside certFile, so every domain
            // stored in that folder shares one ACME account.
            var accountFile = Path.Combine(Path.GetDirectoryName(certFile), "account");
            // Any failure reading or restoring the stored account is swallowed, leaving account
            // null so that a new account is created below.
            if (File.Exists(accountFile))
            {
                //si accountFile existe on lit le compte associé
                try
                {
                    using (var accountKF = new StreamReader(accountFile))
                    {
                        acme = new AcmeContext(leUri, KeyFactory.FromPem(accountKF.ReadToEnd()));
                    }
                    account = await acme.Account();
                }
                catch { }
            }

            // The writer opens, and truncates, the account file before the account exists. The key
            // PEM is written only after NewAccount succeeds.
            if (account == null)
            {
                //sinon on crée un nouveau compte associé au certificat
                using (var file = new StreamWriter(accountFile))
                {
                    try
                    {
                        acme = new AcmeContext(leUri);
                        // Registers with terms of service accepted, giving only the contact
                        // address from the DCCAcmeResponse defaults.
                        account = await acme.NewAccount(dccAcme.adminMail, true, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        throw new LException(ex, "la création du compte Let's Encrypt '{0}' a échouée", dccAcme.adminMail);
                    }
                    file.Write(acme.AccountKey.ToPem());
                }
            }

            try
            {
                // A SAN order asks for two identifiers: "example.org" becomes "i-example.org" plus
                // "example.org". Otherwise only the domain is ordered.
                var order = await acme.NewOrder(requestSanCertificate? new[] { "i-" + domain,domain } : new[] { domain });

                // Authorizations are handled one at a time, and each must reach a final status
                // before the next begins.
                foreach (var authz in await order.Authorizations())
                {
                    var dnsChallenge = await authz.Dns();
                    // The TXT value is derived from the account key and the challenge token, which
                    // is why the account must be settled first.
                    var dnsTxt = acme.AccountKey.DnsTxt(dnsChallenge.Token);
                    await OnDns01ValidationAsync(dnsTxt, ct);
                    var challenge = await dnsChallenge.Validate();

                    // Re-submits and polls until the status leaves Pending or Processing, pausing
                    // 10 000 ms between polls with a blocking Thread.Sleep.
                    while (challenge.Status == ChallengeStatus.Pending ||
                        challenge.Status == ChallengeStatus.Processing)
                    {
                        Thread.Sleep(10000);
                        challenge = await dnsChallenge.Validate();
                    }

                    if (challenge.Status == ChallengeStatus.Invalid)
                    {
                        // An Invalid challenge aborts the whole order with the ACME error detail.
                        // The outer catch wraps it in an LException.
                        throw new Exception(challenge.Error.Detail);
                    }
                }

                // Each issuance gets a fresh ES256 private key. The CSR common name is the domain,
                // and the reload below relies on that subject.
                var privateKey = KeyFactory.NewKey(KeyAlgorithm.ES256);
                // Builds the PFX with the friendly name "domain" and an empty password.
                var pfx = (await order.Generate(new CsrInfo
                {
                    CountryName = dccAcme.countryName,
                    State = dccAcme.state,
                    Locality = dccAcme.locality,
                    Organization = dccAcme.organization,
                    OrganizationUnit = "Polaris",
                    CommonName = domain,
                }, privateKey))
                    .ToPfx(privateKey).Build("domain", "");

                // File.Create overwrites any existing file, so a renewal replaces the old
                // certificate on disk.
                using (var fileStream = File.Create(certFile))
                {
                    fileStream.Write(pfx, 0, pfx.Length);
                }

                // The cancellation token is only forwarded to the hooks, since none of the ACME
                // calls receive it.
                await OnCertificateGeneratedAsync(certFile, renew, ct);
            }
            catch (Exception ex)
            {
                throw new LException(ex, "la création du certificat Let's Encrypt '{0}' a échouée", domain);
            }

            // Reloading from disk applies the subject check, so a mismatching result comes back as
            // null rather than as a certificate.
            return LoadCertificateFromFile(domain, certFile);
        }
        #endregion Certificats Zone

        /// <summary>
        /// Set once in the constructor. It also supplies the logger.
        /// </summary>
        internal ProgressTraitment Traitment { get; private set; }

        internal HttpConfig _Configuration = new HttpConfig();

        /// <summary>
        /// The setter rejects null, so readers such as RunAsync and LoadCertificateAsync never need
        /// a null check.
        /// </summary>
        public HttpConfig Configuration
        {
            get { return _Configuration; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();
                _Configuration = value;
            }
        }

        public string InternalName { get; private set; }

        /// <summary>
        /// Overridable identification string for the server.
        /// </summary>
        public virtual string ServerTag
        {
            get { return "HTTP Embedded Server/1.0"; }
        }

        /// <summary>
        /// Builds a new array on each read from the slots that have a local endpoint. It is empty
        /// before RunAsync assigns the slots and after Stop clears them.
        /// </summary>
        public ListenAddressDirective[] CurrentlyListenOn
        {
            get {
                var lad = new List<ListenAddressDirective>();
                var aps = _AccessPoints;
                if (aps != null)
                    foreach (var ap in aps)
                    {
                        var ep = ap.LocalEndPoint;
                        if (ep != null)
                            lad.Add(new ListenAddressDirective(ep.Address, ep.Port, ap.IsSSL));
                    }
                return lad.ToArray();
            }
        }

        public HttpSessionsManager SessionsManager
        {
            get { return _SessionsManager; }
        }

        public void SetSessionManager(HttpSessionsManager sessionsManager)
        {
            _SessionsManager = sessionsManager;
        }

        /// <summary>
        /// Statistics kept per listen address. Slots receive their entry from GetOrCreateForLAD,
        /// and GetStatistics hands out copies.
        /// </summary>
        internal readonly IOStatsCollection _Statitics = new IOStatsCollection(false);

        internal bool _UseStatistics = true;

        /// <summary>
        /// HttpResource indéxées par Chemin exact de la resource
        /// </summary>
        private readonly ConcurrentDictionary<string, HttpResource> _QuickResources = new ConcurrentDictionary<string, HttpResource>();

        /// <summary>
        /// Holds only resources whose path contains '*'.
        /// </summary>
        private readonly ResourceDirectory _ResourcesDirectory = new ResourceDirectory();

        /// <summary>
        /// IP bannies et temps du bannissement
        /// </summary>
        private ConcurrentDictionary<string, DateTime> _BanList = new ConcurrentDictionary<string, DateTime>();

        /// <summary>
        /// httpTraitment must not be null, because its Logs is read straight away. The built-in
        /// jQuery and UI resources are registered at construction. The two manifest calls resolve
        /// to this assembly, which is the caller of AddResourcesFromManifest.
        /// </summary>
        public HttpServer(string internalName, ProgressTraitment httpTraitment)
        {
            Guard = new HttpGuard(this);
            InternalName = internalName;
            Traitment = httpTraitment;
            Logs = Traitment.Logs;
            if (Logs == null)
                Logs = ULog.AppLog.CreateLogOperation(internalName);

            AddResource(new HttpResourceFromManifest("/core/resources/jquery-2.js", "EmbeddedHttpServer.Resources.jquery-2.1.0.js"));
            AddResource(new HttpResourceFromManifest("/core/resources/jquery-ui-1.js", "EmbeddedHttpServer.Resources.jquery-ui-1.10.4.custom.js"));
            this.AddResourcesFromManifest("/core/resources/ui-lightness/images", "EmbeddedHttpServer.Resources.ui_lightness.images");
            this.AddResourcesFromManifest("/core/resources/ui-lightness", "EmbeddedHttpServer.Resources.ui_lightness.css");
        }

        /// <summary>
        /// Configurer la recherche automatique des boîtes UPNP (TLR).
        /// </summary>
        public void SetUPNPAutoConfig(bool isTLR, string serviceName)
        {
            // Cleans up the previous manager before replacing it. A manager set after RunAsync has
            // run gets no ports opened, since RunAsync reads the field only once.
            var upm = _UPNPBoxManager;
            if (upm != null)
                upm.CleanUp();
            _UPNPBoxManager = new UPNPBoxManager(isTLR, serviceName);
        }

        /// <summary>
        /// Paths containing '*' go to the wildcard directory. All others are keyed exactly, and a
        /// later resource with the same path replaces the earlier one.
        /// </summary>
        public void AddResource(HttpResource resource)
        {
            if (resource.Path.Contains("*"))
            {
                _ResourcesDirectory.Add(resource);
            }
            else
            {
                _QuickResources.AddOrUpdate(resource.Path, resource, (key, oldValue) => resource);
            }
        }

        /// <summary>
        /// An exact-path match always wins. The wildcard directory is consulted only on a miss.
        /// </summary>
        public HttpResource FetchResource(string path)
        {
            HttpResource resource;
            if(_QuickResources.TryGetValue(path, out resource))
                return resource;
            return _ResourcesDirectory.Fetch(path);
        }

        /// <summary>
        /// A name ending in ".zip" is read as one archive resource and expanded. Otherwise every
        /// manifest resource starting with "nameSpace." is mapped under path by its remaining name.
        /// With nameSpace "A.img", the resource "A.img.logo.png" becomes path/logo.png, and dots in
        /// the remainder are kept as they are.
        /// </summary>
        public void AddResourcesFromManifest(string path, string nameSpace, Assembly assembly = null, string contentType = null, bool cacheNeverExpire = false)
        {
            if (assembly == null)
                assembly = Assembly.GetCallingAssembly();

            if(nameSpace.EndsWith(".zip", StringComparison.InvariantCultureIgnoreCase))
            {
                //Fichier zip
                using (var stream = assembly.GetManifestResourceStream(nameSpace))
                using (var zipStream = new ZipInputStream(stream))
                {
                    AddResourcesFromZip(path, zipStream);
                }
                return;
            }
            else
            {
                var resourcePath = nameSpace + ".";
                foreach (var resourceName in assembly.GetManifestResourceNames())
                {
                    if (resourceName.StartsWith(resourcePath))
                    {
                        string resDir = Path.Combine(path, resourceName.Substring(resourcePath.Length));
                        var resource = new HttpResourceFromManifest(resDir, resourceName, assembly, contentType, cacheNeverExpire, HttpZipTransferPolicy.Auto);
                        AddResource(resource);
                    }
                }
            }
        }

        /// <summary>
        /// Each entry is copied into a byte array when registered. The stream factory wraps that
        /// shared array in a new MemoryStream per call, so the zip stream is no longer needed
        /// afterwards. An entry whose name ends in "index.html" is also registered under its folder
        /// path, and a top-level "index.html" under path + "/".
        /// </summary>
        public void AddResourcesFromZip(string path, ZipInputStream zipStream)
        {
            ZipEntry entry;
            while((entry = zipStream.GetNextEntry()) != null)
            {
                MemoryStream mm = new MemoryStream();
                zipStream.CopyTo(mm);
                var mmb = mm.ToArray();
                AddResource(new HttpResourceFromStream(Path.Combine(path, entry.Name),
                    HttpResource.GetContentTypeFromFileExtension(Path.GetExtension(entry.Name)),
                    () => new MemoryStream(mmb),
                    false,
                    HttpZipTransferPolicy.Never));
                if(entry.Name.EndsWith("index.html"))
                {
                    //Si on a un fichier index.html on le met aussi en ressource racine
                    var rootFile = entry.Name.Substring(0, entry.Name.Length - ("index.html").Length);
                    AddResource(new HttpResourceFromStream(rootFile != "" ? Path.Combine(path, rootFile) : (path + "/"),
                        HttpResource.GetContentTypeFromFileExtension(Path.GetExtension(entry.Name)),
                        () => new MemoryStream(mmb),
                        false,
                        HttpZipTransferPolicy.Never));
                }
            }
        }

        /// <summary>
        /// Mirrors a disk folder under path, recursing into subfolders before adding that folder's
        /// files. A path ending in ".zip" is expanded as an archive instead.
        /// </summary>
        public void AddResourcesFromDisk(string path, string diskPath)
        {
            if (diskPath.EndsWith(".zip", StringComparison.InvariantCultureIgnoreCase))
            {
                //Fichier zip
                using(var diskStream = File.OpenRead(diskPath))
                using (var zipStream = new ZipInputStream(diskStream))
                {
                    AddResourcesFromZip(path, zipStream);
                }
                return;
            }

            var directories = Directory.GetDirectories(diskPath);
            foreach(var dir in directories)
            {
                AddResourcesFromDisk(Path.Combine(path, Path.GetFileName(dir)), dir);
            }
            var files = Directory.GetFiles(diskPath);
            foreach (var file in files)
            {
                AddResource(new HttpResourceFromFile(Path.Combine(path, Path.GetFileName(file)), file));
            }
        }

        /// <summary>
        /// Starts a listener per bind address; an address that fails to start is logged and
        /// skipped. It then awaits every slot's RunAsync and completes only when all have ended.
        /// Being async void, it returns to the caller at the first await, and callers cannot wait
        /// on it.
        /// </summary>
        public async void RunAsync()
        {
            Logs.Info("démarrage du service {0}", InternalName);
            var ict = new List<ListenAddressDirective>(_Configuration.BindAddresses);
            var httpsas = new List<HttpServerSlot>();
            foreach (var ict1 in ict)
            {
                try
                {
                    var httpSA = new HttpServerSlot(this, new TcpListener(new IPEndPoint(ict1.Address, ict1.Port)),
                        ict1.SSL,
                        _Statitics.GetOrCreateForLAD(ict1));
                    httpSA.Start();
                    httpsas.Add(httpSA);
                    Logs.Info("démarrage de l'écoute sur {0}", ict1.ToString());
                }
                catch(Exception ex)
                {
                    Logs.Error(ex, "ne peut écouter sur {0}", ict1.ToString());
                }
            }
            // Slots become visible only after all have started, so CurrentlyListenOn stays empty
            // until this point.
            _AccessPoints = httpsas.ToArray();

            //On cherche à configurer le routage automatiquement
            var upm = _UPNPBoxManager;
            // Port opening follows the assignment because it uses CurrentlyListenOn, which reads
            // the new slots.
            if (upm != null)
                upm.OpenPortsFor(Logs, this.CurrentlyListenOn);

            // If no address could be bound, the list is empty and WhenAll completes at once.
            var bathCo = new List<Task>();
            foreach (var hsa in _AccessPoints)
            {
                bathCo.Add(hsa.RunAsync());
            }
            //Dans la boucle principale on attent de voir si une socket d'écoute est morte ou s'il faut stopper l'HTTPServer
            await Task.WhenAll(bathCo).ConfigureAwait(false);

            //Si l'on est ici c'est qu'on a plus aucun sockets d'écoute.
        }

        /// <summary>
        /// Returns a copy, so callers cannot alter the live counters.
        /// </summary>
        public IOStatsCollection GetStatistics()
        {
            return _Statitics.Copy();
        }

        /// <summary>
        /// Collects usage entries from every running slot into one list, which is empty when the
        /// server is not running.
        /// </summary>
        public List<HttpUsage> GetUsages()
        {
            var res = new List<HttpUsage>();
            foreach (var hsa in _AccessPoints ?? new HttpServerSlot[0])
            {
                hsa.CollectUsages(res);
            }

            return res;
        }

        /// <summary>
        /// Clears _AccessPoints before stopping, so a second call or a concurrent reader sees the
        /// server as stopped. It waits for every slot to stop with the given timeout. UPnP cleanup
        /// runs in finally, even when a slot's stop throws.
        /// </summary>
        public void Stop(int timeout = 30)
        {
            if(_AccessPoints != null)
                Logs.Info("demande d'arrêt du service {0}", this.InternalName);
            var sas = _AccessPoints;
            if(sas != null)
            {
                Logs.Info("arrêt du service {0}", this.InternalName);
                _AccessPoints = null;
                var bathJb = new List<Task>();
                foreach (var aph in sas)
                {
                    bathJb.Add(aph.Stop(timeout));
                }
                try {
                    Task.WaitAll(bathJb.ToArray());
                }finally {
                    var upm = _UPNPBoxManager;
                    if (upm != null)
                        upm.CleanUp();
                }
            }
        }


        #region Gestion des connexions de compatibilité

        /// <summary>
        /// Carries the raw stream, the client and the bytes already consumed, so a handler can take
        /// over a connection that the HTTP code will not process.
        /// </summary>
        public class CompatibilityEventArgs
        {
            public readonly NetworkStream NetStream;
            public readonly TcpClient TcpLnk;
            public readonly Byte[] BufferRead;

            internal CompatibilityEventArgs(NetworkStream netStream, TcpClient tcpClient, byte[] buffer)
            {
                NetStream = netStream;
                BufferRead = buffer;
                TcpLnk = tcpClient;
            }
        }

        public delegate void CompatibilityEventHandler(CompatibilityEventArgs args);

        public event CompatibilityEventHandler CompatibilityRequired;

        /// <summary>
        /// Handlers run synchronously. A true return means at least one handler was subscribed and
        /// received the connection, and false leaves it with the caller.
        /// </summary>
        internal bool OnCompatibiltyRequired(NetworkStream originalStream, TcpClient tcpClient, byte[] alreadyRead)
        {
            if (CompatibilityRequired != null)
            {
                CompatibilityRequired(new CompatibilityEventArgs(originalStream, tcpClient, alreadyRead));
                return true;
            }

            return false;
        }

        #endregion

        #region Génération des réponses d'erreurs et du login

        /// <summary>
        /// Walks the InnerException chain. Insert(0) leaves the innermost exception first and the
        /// outermost last. The status comes from the innermost: an LException wrapping a
        /// FileNotFoundException gives 404, and an inner HttpErrorException gives its own code.
        /// </summary>
        public virtual void OnBuildExceptionPage(HttpResponse response, Exception error)
        {
            HttpStatusCode status = HttpStatusCode.InternalServerError;
            var lastExceptionFound = error;
            List<Exception> allErrors = new List<Exception>();
            while (error != null)
            {
                lastExceptionFound = error;
                allErrors.Insert(0, error);
                error = error.InnerException;
            }

            if (lastExceptionFound is HttpErrorException)
            {
                status = ((HttpErrorException)lastExceptionFound).ErrorCode;
            }
            else if(lastExceptionFound is System.IO.FileNotFoundException)
            {
                status = HttpStatusCode.NotFound;
            }
            else
            {
                status = HttpStatusCode.InternalServerError;
            }

            using (var strw = new StreamWriter(response.ConfigureResponseStream("text/html; charset=utf-8", status)))
            {
                // Writes HTML when the configured response type is HTML, and the plain text format
                // below otherwise.
                if (response.ContentType.StartsWith("text/html"))
                {
                    strw.Write("<!-- ##!! ERROR !!## -->");
                    //Page d'erreur normale
                    strw.Write("<div class='fatal-error'>");
                    foreach (var exp in allErrors)
                    {
                        strw.Write("<div class='fe-encapsulated'>");
                        strw.Write("<p class='fe-titre'>"); 
                        strw.Write(WebUtility.HtmlEncode(exp.Message));
                        strw.Write("</p>");
                        // For any status other than 500, only the innermost message is written,
                        // with no stack trace.
                        if (status != HttpStatusCode.InternalServerError)
                            break; //on n'affiche pas les exceptions des erreurs HTTP
                        if (exp.StackTrace != null)
                        {
                            strw.Write("<ul class='fe-ss'><li>");
                            // The stack trace is HTML-encoded first, and its line breaks are then
                            // turned into list items.
                            strw.Write(WebUtility.HtmlEncode(exp.StackTrace.Replace("\r", "")).Replace("\n", "</li><li>"));
                            strw.Write("</li></ul>");
                        }
                    }

                    foreach(var exp in allErrors)
                    {
                        strw.Write("</div>");
                    }
                    strw.Write("</div>");
                }
                else
                {
                    //page d'exception pour les outils
                    foreach (var exp in allErrors)
                    {
                        strw.Write("* ");
                        strw.Write(exp.Message);
                        strw.Write("\r\n\t");
                        strw.Write(exp.StackTrace.Replace("\n", "\n\t"));
                        strw.Write("\r\n");
                    }
                }
            }
        }

        /// <summary>
        /// Sends the enum name as plain text, for example "NotFound" for 404.
        /// </summary>
        public virtual void OnBuildGenericResponsePage(HttpResponse response, HttpStatusCode errorCode)
        {
            response.ConfigureResponseString(errorCode.ToString(), "text/plain; charset=utf-8", errorCode);
        }

        internal async Task<bool> RequestAuthorizationAsync(HttpResponse response, string user, string password)
        {
            return await OnRequestAuthorizationAsync(response, user, password);
        }

        /// <summary>
        /// Refuses every request by default. Task.Yield keeps the method asynchronous.
        /// </summary>
        protected virtual async Task<bool> OnRequestAuthorizationAsync(HttpResponse response, string user, string password)
        {
            await Task.Yield();
            return false;
        }

        #endregion

        #region BANLIST
        /// <summary>
        /// Returns the ban end time while the ban is active. Finding an expired entry triggers a
        /// purge of the whole list and returns null.
        /// </summary>
        public DateTime? GetIsBanned(IPAddress address)
        {
            DateTime until;
            if (_BanList.TryGetValue(address.ToString(), out until))
            {
                if (until > DateTime.UtcNow)
                    return until;
                else BanListPurge();
            }
            return null;
        }

        /// <summary>
        /// ConcurrentDictionary allows removal while it is being enumerated, so expired entries are
        /// dropped in a single pass.
        /// </summary>
        public void BanListPurge()
        {
            foreach(var it in _BanList)
            {
                if(it.Value < DateTime.UtcNow)
                {
                    DateTime res;
                    _BanList.TryRemove(it.Key, out res);
                }
            }
        }

        /// <summary>
        /// A new ban, or a repeat one, sets the end to now plus time, and live connections from the
        /// address are closed on each running slot.
        /// </summary>
        public void BanIP(IPAddress addr, TimeSpan time)
        {
            _BanList.AddOrUpdate(addr.ToString(), DateTime.UtcNow.Add(time), (k, o) => DateTime.UtcNow.Add(time));
            var s = _AccessPoints?.ToArray() ?? new HttpServerSlot[0];
            foreach (var t in s)
            {
                t.CloseClients(addr);
            }
        }

        public void UnbanIP(IPAddress addr)
        {
            DateTime until;
            _BanList.TryRemove(addr.ToString(), out until);
        }
        #endregion

        #region Gestion des adresses

        /// <summary>
        /// Cached IPv4 subnets of the local interfaces, built by GetLinkType on first need.
        /// </summary>
        private IPSubnet[] _OurSubnets = null;

        /// <summary>
        /// Cached IPv6 addresses of the local interfaces. Both caches are rebuilt whenever either
        /// one is null.
        /// </summary>
        private IPAddress[] _IPs6 = null;

        /// <summary>
        /// Force la reconstruction des sous-réseaux
        /// </summary>
        public void RefreshSubnets()
        {
            // Clearing one cache is enough, because GetLinkType rebuilds both whenever either is
            // null.
            _OurSubnets = null;
        }

        /// <summary>
        /// Détermine si une adresse est sur le réseau local
        /// </summary>
        public LinkType GetLinkType(IPAddress remoteAddr)
        {
            // Classifies a remote address: loopback is Local, an address owned by a local
            // interface is Host, and one inside a local IPv4 subnet or IPv6 link-local is LAN.
            // Anything else is WAN.
            if (IPAddress.IsLoopback(remoteAddr))
                return LinkType.Local;

            var sbn = _OurSubnets;
            var ip6s = _IPs6;

            if(sbn == null || ip6s == null)
            {
                var sn = new List<IPSubnet>();
                var ip6 = new List<IPAddress>();
                foreach(var nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    var ipP = nic.GetIPProperties();
                    if(ipP != null)
                    {
                        foreach(var ip in ipP.UnicastAddresses)
                        {
                            if (ip != null)
                            {
                                try
                                {
                                    if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                        sn.Add(new IPSubnet(ip.Address, ip.IPv4Mask));
                                    else if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                                        ip6.Add(ip.Address);
                                }
                                catch (Exception ex)
                                {
                                    // One unreadable interface address is logged and skipped
                                    // without stopping the scan.
                                    Logs.Error(ex, "erreur lors de la détection des paramètres de la carte pour l'IP {0}", ip.Address);
                                }

                            }
                        }
                    }
                }
                sbn = sn.ToArray();
                ip6s = ip6.ToArray();
                // Both caches are stored together after a complete scan and reused until
                // RefreshSubnets clears them.
                _OurSubnets = sbn;
                _IPs6 = ip6s;
            }

            if(remoteAddr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
            {
                foreach(var ip in ip6s)
                {
                    if (ip.Equals(remoteAddr))
                        return LinkType.Host;
                }
                if(remoteAddr.IsIPv6LinkLocal)
                    return LinkType.LAN;

                return LinkType.WAN;
            }

            var res = LinkType.WAN;
            // The loop keeps going after a LAN match, so a later exact address match can still
            // return Host.
            foreach (var sub in sbn)
            {
                if (sub.Address.Equals(remoteAddr))
                    return LinkType.Host;
                if (sub.IsOnSubnet(remoteAddr))
                    res = LinkType.LAN;
            }

            return res;
        }

        /// <summary>
        /// Renvoie une liste d'IP sur lesquels des sockets sont en écoute
        /// </summary>
        public List<UnicastIPAddressInformation> GetReachableIPAddresses()
        {
            // Keeps each interface address whose family matches a listen address that is either
            // the wildcard any-address or that same address. An address is added once per matching
            // listen entry, so listening on the IPv4 any-address on two ports lists each IPv4
            // address twice.
            var res = new List<UnicastIPAddressInformation>();
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                var ipP = nic.GetIPProperties();
                foreach (var ipA in ipP.UnicastAddresses)
                {
                    foreach (var ipLAD in this.CurrentlyListenOn)
                    {
                        if (ipLAD.Address.AddressFamily == ipA.Address.AddressFamily)
                        {
                            if (ipLAD.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                            {
                                if (ipLAD.Address.ToString() == IPAddress.IPv6Any.ToString() || ipLAD.Address.ToString() == ipA.Address.ToString())
                                {
                                    res.Add(ipA);
                                }
                            }
                            else
                            {
                                if (ipLAD.Address.ToString() == "0.0.0.0" || ipLAD.Address.ToString() == ipA.Address.ToString())
                                {
                                    res.Add(ipA);
                                }
                            }
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Renvoie une adresse qui pourrait permettre de rejoindre cette machine depuis son LAN
        /// </summary>
        public IPAddress GetLanIP()
        {
            var sn = new List<IPSubnet>();
            var broadcast = IPAddress.Parse("255.255.255.255");
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                var ipP = nic.GetIPProperties();
                if (ipP != null)
                {
                    foreach (var ip in ipP.UnicastAddresses)
                    {
                        if (ip != null)
                        {
                            try
                            {
                                if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !broadcast.Equals(ip.IPv4Mask))
                                    sn.Add(new IPSubnet(ip.Address, ip.IPv4Mask));
                            }
                            catch (Exception ex)
                            {
                                Logs.Error(ex, "erreur lors de la détection des paramètres de la carte pour l'IP {0}", ip.Address);
                            }

                        }
                    }
                }
            }

            foreach (var ip in GetReachableIPAddresses())
            {
                if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    foreach (var sn1 in sn)
                    {
                        if (sn1.IsOnSubnet(ip.Address))
                            return ip.Address;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Renvoie une adresse IPv6 publique utilisable pour cette machine
        /// </summary>
        public IPAddress GetPublicIPv6Address()
        {
            // Returns the first listening IPv6 address that is neither link-local nor loopback and
            // is marked DNS-eligible, in interface enumeration order, or null if there is none.
            foreach (var ip in GetReachableIPAddresses())
            {
                if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 && !ip.Address.IsIPv6LinkLocal && !IPAddress.IsLoopback(ip.Address) && ip.IsDnsEligible)
                {
                    return ip.Address;
                }
            }
            return null;
        }
        #endregion
    }
}

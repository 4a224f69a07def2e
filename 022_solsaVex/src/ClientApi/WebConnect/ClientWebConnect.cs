using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Globalization;
using Newtonsoft.Json;
using RepClient.Api;
using WebServiceCore.SQL;
using TemplateObjet.API;

namespace solsaVex.ClientApi.WebConnect
{
	/// <summary>
	/// Client C# pour l'API REST "WebConnect"
	/// </summary>
    public partial class ClientWebConnect : IDisposable, IApiClient
    {

        /// <summary>
        /// Retourne le chemin de base du webservice (sans fin de ligne ni constante de version d'API)
        /// </summary>
        /// <returns></returns>
        public string GetRootPath()
        {
            // Fixed root of this service's routes. The category endpoints are built relative to
            // the base URL passed to Init.
            return "/api/WebConnect";
        }

        /// <summary>
        /// L'API web de la session (IApiClient) : le client se place sur sa racine avec le jeton de la session.
        /// </summary>
        public RepClient.WebAPI WebAPI
        {
            get { return _WebAPI; }
            set
            {
                _WebAPI = value;
                Init(new Uri(value.WebServiceURI.TrimEnd('/') + GetRootPath() + "/"));
                SetSessionToken(value.SessionID);
            }
        }
        private RepClient.WebAPI _WebAPI;
        private SemaphoreSlim _AuthMutex;
        private bool _Inited;
        private Uri _BaseUrl;
        private string _UserAgent;
        /// <summary>
        /// The default is 600000 ms, which is 10 minutes. SetTimeout(null) restores this same
        /// value.
        /// </summary>
        private int _DefaultTimeout = 600000;
        private bool _CustomCertValidation = true;
        private string _HttpHeaderApiKey = "X-API-Key";
        private JsonSerializer _Serializer;
        private JsonSerializer Serializer { get { return _Serializer; } }
        /// <summary>
        /// Type de contenu que le sérialiseur lit et écrit.
        /// </summary>
        private static string ContentTypeForSerializer(JsonSerializer serializer) { return "application/json"; }
        private AuthInfo _AuthInfo;
        private AuthRequestInfo _AuthRequestInfo;
        private AuthenticateURLGetter GetAuthenticateCallback;
        /// <summary>
        /// Constructeur vide
        /// </summary>
        public ClientWebConnect() : base()
        {
            // The semaphore allows a single holder and guards the shared-key authentication
            // exchange.
            _AuthMutex = new SemaphoreSlim(1, 1);
            _UserAgent = "Vega API-Rester v1";
        }
        /// <summary>
        /// Constructeur avec l'URL de base du serveur
        /// </summary>
        public ClientWebConnect(System.Uri host): this()
        {
            // Init must have run before any call, because URL building and deserialisation rely on
            // _BaseUrl and _Serializer.
            Init(host);
        }
        /// <summary>
        /// Constructeur avec l'URL de base du serveur
        /// </summary>
        public ClientWebConnect(string host) : this(new System.Uri(host)) { }
        
        /// <summary>
        /// Effectue la libération des ressources allouées au solvaNix (dont la déconnexion si applicable
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        private void Close()
        {
            // Close only resets the initialised flag. The base URL, credentials and serializer
            // stay as they are.
            if (_Inited)
            {
                _Inited = false;
            }
        }

        /// <summary>
        /// Initialise le dispositif d'accès HTTP à l'API en indiquant l'URL de base 
        /// </summary>
        /// <param name="host">URL de base du serveur Web pour l'accès aux API REST</param>
        public void Init(Uri host)
        {
            // Re-initialising replaces the base URL and serializer but keeps any credentials or
            // pinned thumbprint already set.
            Close();

            _BaseUrl = host;


            _Serializer = new JsonSerializer();
            // Dates are written in ISO 8601 form both in JSON bodies and in query values rendered
            // with this serializer.
            _Serializer.DateFormatHandling = DateFormatHandling.IsoDateFormat;
            // Properties holding default values are still written, so the server receives explicit
            // false and 0 values.
            _Serializer.DefaultValueHandling = DefaultValueHandling.Include;
            _Inited = true;

        }
        /// <summary>
        /// Fixe un TimeOut par défaut pour attendre les réponses du serveur
        /// </summary>
        public void SetTimeout(TimeSpan? ts)
        {
            if (ts.HasValue)
                _DefaultTimeout = Convert.ToInt32(ts.Value.TotalMilliseconds);
            else
                _DefaultTimeout = 10 * 60 * 1000;
        }

        /// <summary>
        /// Enregistre un token à utiliser pour s'authentifier auprès de l'API
        /// </summary>
        /// <param name="token"></param>
        public void SetSessionToken(string token)
        {
            // Any pending shared-key proof is discarded, so Authenticate becomes a no-op and the
            // token is used as is.
            _AuthRequestInfo = null;
            // This replaces any earlier AuthInfo, including one carrying a pinned thumbprint set
            // by SetPinnedCertificate.
            _AuthInfo = new AuthInfo("X-API-Token", token, null);
        }

        /// <summary>
        /// Enregistre un couple couple idenfiant/secret pour l'authentification auprès de l'API
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="secret"></param>
        public void SetCredentials(string uid, string secret, string sharedKey = null)
        {
            // A plain http base URL has no server certificate to bind the proof to. The shared key
            // is dropped and the uid/secret pair goes out directly as an API key header.
            if (_BaseUrl != null && _BaseUrl.Scheme == "http")
                sharedKey = null;
            if (sharedKey != null)
            {
                _AuthRequestInfo = new AuthRequestInfo()
                {
                    Guid = uid,
                    Secret = secret,
                    SharedKey = Convert.FromBase64String(sharedKey)
                };
            }
            else
            {
                _AuthRequestInfo = null;
                // The header value joins both parts with a slash. For example, uid "abc" and
                // secret "xyz" give "abc/xyz".
                string apiKey = uid + '/' + secret;
                _AuthInfo = new AuthInfo(_HttpHeaderApiKey, apiKey, _AuthInfo?.AuthorizedCertThumbprint);
            }
            
        }
        private bool CustomCertificateValidation(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            HttpWebRequest request = sender as HttpWebRequest;
            // Only the host and port of the configured base URL can pass this check. A certificate
            // from any other endpoint, including one reached by a redirect, returns false and the
            // TLS handshake fails.
            if (request != null && request.RequestUri.Host == _BaseUrl.Host && request.RequestUri.Port == _BaseUrl.Port)
            {
                // The shared-key proof call must be accepted before the thumbprint can be known.
                // The thumbprint is recorded here in upper case, and Authenticate then checks it
                // against the HMAC returned by the server. Nothing is trusted at this point on its
                // own.
                if (request.RequestUri.AbsolutePath == "/api/Core/App/SharedKeyProof")
                {
                    var ari = _AuthRequestInfo;
                    if (ari != null)
                        ari.CertificateThumbprint = certificate.GetCertHashString().ToUpper();
                    return true;
                }
                var ai = _AuthInfo;
                // For every other call the certificate must match the pinned thumbprint exactly,
                // in upper-case hex. With no pinned thumbprint, the normal chain check decides.
                if (ai != null && ai.AuthorizedCertThumbprint == certificate.GetCertHashString().ToUpper())
                    return true;
                if ((ai == null || ai.AuthorizedCertThumbprint == null) && sslPolicyErrors == SslPolicyErrors.None)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Upper-cases the fingerprint so it compares equal to GetCertHashString().ToUpper() in
        /// CustomCertificateValidation. A later call to SetSessionToken replaces _AuthInfo and
        /// drops this pin.
        /// </summary>
        public void SetPinnedCertificate(string fingerprint)
        {
            if (fingerprint != null)
                fingerprint = fingerprint.ToUpper();
            var ai = _AuthInfo;
            // With no credentials yet, a placeholder header "X-Comments: binding" is created just
            // to carry the pinned fingerprint. It is sent with each request because its value is
            // not null.
            if (ai == null)
                _AuthInfo = new AuthInfo("X-Comments", "binding", fingerprint);
            else
                ai.AuthorizedCertThumbprint = fingerprint;
        }
        private void Authenticate(CancellationToken ct = default(CancellationToken))
        {
            // Serialises concurrent authentications. A caller that waited here finds
            // _AuthRequestInfo already cleared by the first one and returns at once, so the proof
            // runs only once.
            _AuthMutex.Wait(ct);
            try
            {
                // A local copy is taken so the checks below use one consistent request, even if
                // SetCredentials replaces the field meanwhile.
                var ari = _AuthRequestInfo;
                if (ari == null)
                    return;
                // A registered callback overrides the default proof URL. The default resolves from
                // the host root, not the base path, and carries the guid as its only query
                // argument.
                HttpWebRequest request = HttpWebRequest.CreateHttp(GetAuthenticateCallback != null ? GetAuthenticateCallback(ari) : GetCompleteURL("/api/Core/App/SharedKeyProof", new QueryArg[] { new QueryArg() { Name = "guid", Value = ari.Guid } }));
                request.Timeout = _DefaultTimeout;
                request.ReadWriteTimeout = _DefaultTimeout;
                request.UserAgent = _UserAgent;
                request.Accept = "application/json";
                // The connection is closed after this call, so the connection that produced the
                // recorded thumbprint is not kept for reuse.
                request.KeepAlive = false;
                request.AllowAutoRedirect = false;
                // This request always uses the custom check, whatever _CustomCertValidation says,
                // because that check is what captures the thumbprint.
                request.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);
                var authInfo = _AuthInfo;
                // Before the proof succeeds, _AuthInfo may still hold a session token or the
                // pinning placeholder. Whatever it holds is sent as is.
                if (authInfo != null)
                    request.Headers.Add(authInfo.Header, authInfo.Value);
                request.Method = "GET";
                string key;
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    key = HandleHttpResponseString(response);
                }
                // An empty body or the literal JSON "null" means the guid is unknown to the
                // server.
                if (key == null || key == "" || key == "null")
                    throw new Exception("L'identifiant n'a pas été reconnu par le service");
                // This reads the field rather than the local copy. If another thread cleared the
                // pending request meanwhile, the certificate check and the new header are skipped.
                if (_AuthRequestInfo != null)
                {
                    // The thumbprint stays null if the validation callback never ran for this
                    // request, for example when no TLS handshake took place.
                    if (ari.CertificateThumbprint == null)
                        throw new Exception("Impossible de lire le certificat distant !");
                    using (HMACSHA256 hmac = new HMACSHA256(ari.SharedKey))
                    {
                        // The expected key is Base64(HMAC-SHA256(sharedKey, UTF-8 bytes of the
                        // upper-case hex thumbprint)). The 32-byte hash gives a 44-character
                        // string, compared exactly and case-sensitively.
                        if (key != Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(ari.CertificateThumbprint))))
                            throw new Exception("Le certificat présenté par le service n'est pas homologué !");
                    }
                    // From here on, requests send the uid/secret key and only accept a certificate
                    // with the thumbprint that was just proven.
                    _AuthInfo = new AuthInfo("X-API-Key", ari.Guid + '/' + ari.Secret, ari.CertificateThumbprint);
                }
                // Reached only on success. Any exception above leaves the pending request in
                // place, so the next API call tries the proof again.
                _AuthRequestInfo = null;
            }
            finally
            {
                // Released in finally so a failed or cancelled proof never blocks later callers.
                _AuthMutex.Release();
            }
        }
        private string GetCompleteURL(string endpoint, params QueryArg[] args)
        {
            StringBuilder sb = new StringBuilder();
            if (!endpoint.StartsWith("/"))
            {
                sb.Append(_BaseUrl);
                if (!_BaseUrl.AbsolutePath.EndsWith("/"))
                    sb.Append("/");
                sb.Append(endpoint);
            }
            else
                sb.Append(new Uri(_BaseUrl, endpoint).ToString());
            if (args != null && args.Length > 0)
            {
                // Every argument is prefixed with "&", so the query starts "?&". For example, one
                // guid "abc" gives "?&guid=abc". If the endpoint already has a query, the new
                // arguments simply extend it.
                if (!endpoint.Contains("?"))
                    sb.Append("?");
                foreach (QueryArg qarg in args)
                {
                    // Arguments with a null value are left out of the URL entirely, so an omitted
                    // optional parameter is never sent as empty.
                    if (qarg.Value != null)
                    {
                        sb.Append("&");
                        sb.Append(Uri.EscapeDataString(qarg.Name));
                        sb.Append("=");
                        // The value is rendered through QueryArg.GetValueString with this client's
                        // serializer, then percent-escaped along with the name.
                        sb.Append(Uri.EscapeDataString(qarg.GetValueString(_Serializer)));
                    }
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// Effectue l'envoi d'un stream au serveur si appel vers un endpoint acceptant un stream
        /// </summary>
        /// <param name="request"></param>
        /// <param name="callback"></param>
        protected void SendRequestStream(HttpWebRequest request, SendStreamCallback callback)
        {
            if (callback != null)
            {
                using (var sendArgs = new SendStreamCallbackArgs(request))
                {
                    callback(sendArgs);
                }
            }
        }
        /// <summary>
        /// Envoi le body de la requête au serveur via le stream de la requête HTTP
        /// </summary>
        /// <param name="request">Requête HTTP vers laquelle envoyer le body</param>
        /// <param name="obj">L'objet représentant le body à envoyer</param>
        protected void SendRequestBody(HttpWebRequest request, object obj)
        {
            // With no body, only the content type is set and the request stream is never opened.
            if (obj == null)
            {
                request.ContentType = "application/json";
                return;
            }
            if (obj is string)
            {
                request.ContentType = "text/plain; charset=utf-8";
                using (Stream outStream = request.GetRequestStream())
                {
                    byte[] data = Encoding.UTF8.GetBytes(obj as string);
                    outStream.Write(data, 0, data.Length);
                }
            }
            else if (!obj.GetType().IsPrimitive)
            {
                request.ContentType = "application/json; charset=utf-8";
                using (Stream outStream = request.GetRequestStream())
                using (StreamWriter sw = new StreamWriter(outStream, new UTF8Encoding(false)))
                    _Serializer.Serialize(sw, obj);
            }
            else
            {
                // Primitive values are sent as their invariant-culture text without a content
                // type. For example, 1.5 is sent as "1.5", not "1,5".
                using (Stream outStream = request.GetRequestStream())
                {
                    byte[] data = Encoding.UTF8.GetBytes(Convert.ToString(obj, CultureInfo.InvariantCulture));
                    outStream.Write(data, 0, data.Length);
                }
            }
        }
        private void HandleHttpErrors(HttpWebResponse httpResponse)
        {
            // Erreurs HTTP
            if (httpResponse == null)
                return;
            // Any status outside the 2xx range is treated as an error and always ends in
            // ApiException.
            if ((int)httpResponse.StatusCode < 200 || (int)httpResponse.StatusCode > 299)
            {
                string errMsg = string.Format("Le serveur a renvoyé une erreur {0}", (int)httpResponse.StatusCode);
                string body;
                using (Stream bodyStream = httpResponse.GetResponseStream())
                using (StreamReader bodyReader = new StreamReader(bodyStream))
                    body = bodyReader.ReadToEnd();
                // A body starting with "{" is read as a RestApiError, and its Message is appended
                // to the status text. Any other body is appended raw.
                if (body.StartsWith("{"))
                {
                    var apiErr = _Serializer.Deserialize<TemplateObjet.API.RestApiError>(new JsonTextReader(new StringReader(body)));
                    throw new ApiException(httpResponse.StatusCode, errMsg + " : " + apiErr.Message, apiErr);
                }
                else
                {
                    throw new ApiException(httpResponse.StatusCode, errMsg + " : " + body, null);
                }
            }
        }
        private void FillTransferInfo(RestJsonApiResponseInfo xferInfo, HttpWebResponse httpResponse)
        {
            // The caller receives the raw response headers, for example to read paging or transfer
            // metadata.
            xferInfo.Headers = httpResponse.Headers;
        }
        private string HandleHttpResponseString(HttpWebResponse httpResponse, RestJsonApiArgs args = null)
        {
            // Throws before the body is read whenever the status is not 200.
            HandleHttpErrors(httpResponse);
            using (Stream bodyStream = httpResponse.GetResponseStream())
            using (StreamReader bodyReader = new StreamReader(bodyStream))
                return bodyReader.ReadToEnd();
        }
        private void HandleHttpResponseStream(HttpWebResponse httpResponse, ReceiveStreamCallback receiveCallback, RestJsonApiArgs args = null)
        {
            HandleHttpErrors(httpResponse);
            using (Stream bodyStream = httpResponse.GetResponseStream())
            {
                if (receiveCallback != null)
                {
                    receiveCallback(new ReceiveStreamCallbackArgs(httpResponse, bodyStream));
                }
            }
        }
        private ResponseType HandleHttpResponse<ResponseType>(HttpWebResponse httpResponse, RestJsonApiArgs args = null)
        {
            HandleHttpErrors(httpResponse);
            using (Stream bodyStream = httpResponse.GetResponseStream())
            using (StreamReader bodyReader = new StreamReader(bodyStream))
            {
                // The body is deserialised straight from the stream into the requested type.
                return _Serializer.Deserialize<ResponseType>(new JsonTextReader(bodyReader));
            }
        }

        private async Task AuthenticateAsync(CancellationToken ct = default(CancellationToken))
        {
            // Same protocol as Authenticate, awaiting the semaphore so no thread is blocked while
            // the proof runs.
            await _AuthMutex.WaitAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
            try
            {
                var ari = _AuthRequestInfo;
                if (ari == null)
                    return;
                HttpWebRequest request = HttpWebRequest.CreateHttp(GetAuthenticateCallback != null ? GetAuthenticateCallback(ari) : GetCompleteURL("/api/Core/App/SharedKeyProof", new QueryArg[] { new QueryArg() { Name = "guid", Value = ari.Guid } }));
                request.Timeout = _DefaultTimeout;
                request.ReadWriteTimeout = _DefaultTimeout;
                request.UserAgent = _UserAgent;
                request.Accept = "application/json";
                request.KeepAlive = false;
                request.AllowAutoRedirect = false;
                request.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);
                var authInfo = _AuthInfo;
                if (authInfo != null)
                    request.Headers.Add(authInfo.Header, authInfo.Value);
                request.Method = "GET";
                string key;
                using (HttpWebResponse response = await request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    key = HandleHttpResponseString(response);
                }
                // An empty body or the literal JSON "null" means the guid is unknown to the
                // server.
                if (key == null || key == "" || key == "null")
                    throw new Exception("L'identifiant n'a pas été reconnu par le service");
                if (_AuthRequestInfo != null)
                {
                    if (ari.CertificateThumbprint == null)
                        throw new Exception("Impossible de lire le certificat distant !");
                    using (HMACSHA256 hmac = new HMACSHA256(ari.SharedKey))
                    {
                        // Same HMAC-SHA256 check as the synchronous path: Base64 of the hash of
                        // the upper-case thumbprint under the shared key.
                        if (key != Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(ari.CertificateThumbprint))))
                            throw new Exception("Le certificat présenté par le service n'est pas homologué !");
                    }
                    _AuthInfo = new AuthInfo("X-API-Key", ari.Guid + '/' + ari.Secret, ari.CertificateThumbprint);
                }
                // Cleared only on success, so a failure leaves the proof pending for the next
                // call.
                _AuthRequestInfo = null;
            }
            finally
            {
                // Released in finally so a failed or cancelled proof never blocks later callers.
                _AuthMutex.Release();
            }
        }
        /// <summary>
        /// Effectue l'envoi d'un stream au serveur si appel vers un endpoint acceptant un stream
        /// </summary>
        /// <param name="request"></param>
        /// <param name="callback"></param>
        protected async Task SendRequestStreamAsync(HttpWebRequest request, SendStreamAsyncCallback callback)
        {
            if (callback != null)
            {
                using (var sendArgs = new SendStreamCallbackArgs(request))
                {
                    await callback(sendArgs).ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Envoi le body de la requête au serveur via le stream de la requête HTTP
        /// </summary>
        /// <param name="request">Requête HTTP vers laquelle envoyer le body</param>
        /// <param name="obj">L'objet représentant le body à envoyer</param>
        protected async Task SendRequestBodyAsync(HttpWebRequest request, object obj)
        {
            if (obj == null)
            {
                request.ContentType = "application/json";
                return;
            }
            if (obj is string)
            {
                request.ContentType = "text/plain; charset=utf-8";
                using (Stream outStream = await request.GetRequestStreamAsync().ConfigureAwait(continueOnCapturedContext: false))
                {
                    byte[] data = Encoding.UTF8.GetBytes(obj as string);
                    await outStream.WriteAsync(data, 0, data.Length).ConfigureAwait(continueOnCapturedContext: false);
                }
            }
            else if (!obj.GetType().IsPrimitive)
            {
                request.ContentType = "application/json; charset=utf-8";
                using (Stream outStream = await request.GetRequestStreamAsync().ConfigureAwait(continueOnCapturedContext: false))
                using (StreamWriter outWriter = new StreamWriter(outStream))
                {
                    // Bricolage pour avoir du Async
                    StringBuilder sb = new StringBuilder();
                    using (StringWriter sw = new StringWriter(sb))
                        _Serializer.Serialize(sw, obj);
                    await outWriter.WriteAsync(sb.ToString()).ConfigureAwait(continueOnCapturedContext: false);
                }
            }
            else
            {
                using (Stream outStream = await request.GetRequestStreamAsync().ConfigureAwait(continueOnCapturedContext: false))
                {
                    byte[] data = Encoding.UTF8.GetBytes(Convert.ToString(obj, CultureInfo.InvariantCulture));
                    await outStream.WriteAsync(data, 0, data.Length);
                }
            }
        }

        private async Task HandleHttpErrorsAsync(HttpWebResponse httpResponse)
        {
            // Erreurs HTTP
            if (httpResponse == null)
                return;
            if ((int)httpResponse.StatusCode < 200 || (int)httpResponse.StatusCode > 299)
            {
                string errMsg = string.Format("Le serveur a renvoyé une erreur {0}", (int)httpResponse.StatusCode);
                string body;
                using (Stream bodyStream = httpResponse.GetResponseStream())
                using (StreamReader bodyReader = new StreamReader(bodyStream))
                    body = await bodyReader.ReadToEndAsync().ConfigureAwait(continueOnCapturedContext: false);
                if (body.StartsWith("{"))
                {
                    var apiErr = _Serializer.Deserialize<TemplateObjet.API.RestApiError>(new JsonTextReader(new StringReader(body)));
                    throw new ApiException(httpResponse.StatusCode, errMsg + " : " + apiErr.Message, apiErr);
                }
                else
                {
                    throw new ApiException(httpResponse.StatusCode, errMsg + " : " + body, null);
                }
            }
        }
        private async Task<string> HandleHttpResponseStringAsync(HttpWebResponse httpResponse, RestJsonApiArgs args = null)
        {
            await HandleHttpErrorsAsync(httpResponse).ConfigureAwait(continueOnCapturedContext: false);
            using (Stream bodyStream = httpResponse.GetResponseStream())
            using (StreamReader bodyReader = new StreamReader(bodyStream))
                return await bodyReader.ReadToEndAsync().ConfigureAwait(continueOnCapturedContext: false);
        }
        private async Task HandleHttpResponseStreamAsync(HttpWebResponse httpResponse, ReceiveStreamAsyncCallback receiveCallback, RestJsonApiArgs args = null)
        {
            await HandleHttpErrorsAsync(httpResponse).ConfigureAwait(continueOnCapturedContext: false);
            using (Stream bodyStream = httpResponse.GetResponseStream())
            {
                if (receiveCallback != null)
                {
                    await receiveCallback(new ReceiveStreamCallbackArgs(httpResponse, bodyStream)).ConfigureAwait(continueOnCapturedContext: false);
                }
            }
        }
        private async Task<ResponseType> HandleHttpResponseAsync<ResponseType>(HttpWebResponse httpResponse, RestJsonApiArgs args = null)
        {
            await HandleHttpErrorsAsync(httpResponse).ConfigureAwait(continueOnCapturedContext: false);
            using (Stream bodyStream = httpResponse.GetResponseStream())
            using (StreamReader bodyReader = new StreamReader(bodyStream))
            {
                // The whole body is read asynchronously before parsing, because the JSON reader
                // itself reads synchronously.
                using (StringReader outReader = new StringReader(await bodyReader.ReadToEndAsync().ConfigureAwait(false)))
                using (JsonTextReader jsonReader = new JsonTextReader(outReader))
                {
                    return _Serializer.Deserialize<ResponseType>(jsonReader);
                }
            }
        }
        /*
Récupération des catégories racine (catégories de tarif)
filtreProduit: Paramètres de filtre de la demande de produit APIMC_GESPRO_FiltreProduit
. Object:
filtreCategorieLibre:1Int32[]: Id internes de catégories libres pour le filtre sur les catégories du produit (1=1 pour tout sélectionner)
filtreCategorieLibres:1object
filtreProduitDansPlageRef:Boolean
filtreProduitFutur:Boolean
filtreProduitStock:Int32
filtreProduitTarifChange:Boolean
filtreProduitVisibleItwin:Boolean
filtreProduitVisibles:Boolean
filtreProduitVisibleWB:Boolean
filtreRefArticleAchat:1Int32[]: Id internes du catalogue des articles achats pour limiter le résultat aux produits achats
filtreRefArticleAchats:1object
filtreRefCatTarifVente:1Int32[]: Id internes des catégories de tarifs vente à lister
filtreRefCatTarifVentes:1object
filtreRefFamilleAchat:1Int32[]: Id internes des famille achats à lister
filtreRefFamilleAchats:1object
filtreRefFamilleVente:1Int32[]: Id internes des famille ventes à lister
filtreRefFamilleVentes:1object
filtreRefGammeAchat:1Int32[]: Id internes des gammes achats à lister
filtreRefGammeAchats:1object
filtreRefGammeVente:1Int32[]: Id internes des gammes ventes à lister
filtreRefGammeVentes:1object
filtreRefMarqueAchat:1Int32[]: Id internes de marques achats à lister
filtreRefMarqueAchats:1object
filtreRefMarqueVente:1Int32[]: Id internes de marques ventes à lister
filtreRefMarqueVentes:1object
filtreRefProduit:1Int32[]: Id internes des produits pour lesquels on veut les caractéristiques
filtreRefProduits:1object
filtreRefRayonAchat:1Int32[]: Id internes des rayons achats à lister
filtreRefRayonAchats:1object
filtreRefRayonVente:1Int32[]: Id internes des rayons ventes à lister
filtreRefRayonVentes:1object
filtreRefSousFamilleAchat:1Int32[]: Id internes des sous-famille achats à lister
filtreRefSousFamilleAchats:1object
filtreRefSousFamilleVente:1Int32[]: Id internes des sous-famille ventes à lister
filtreRefSousFamilleVentes:1object
filtreTexte:String: Filtre texte sur la désignation, la ref couture et le code barre
filtreTypeProduit:Int32: Filtre sur le type du produit (cf. iTypeProduit)

derniereModification: La date de dernière modification. En cas de sélection technique, remplace le filtre filtreDateModification. Des données supplémentaires correspondant à des produits/secteurs non modifiés peuvent être présents, par exemple si on ajoute une catégorie technique à un produit
pager: Permet de paginer le résultat
apiArgs: Arguments supplémentaires libres
Returns: WebServiceCore.BaseSetup.MetierCategorie.WebConnectCategorie: Un objet contenant les catégories du premier niveau accessibles au site:
Data:
IdGroupe:Int32
Libelle:String
Secteur:TemplateObjet.ModGestionTiers.SecteurId
Texte:String
        */
        public PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierCategorie.WebConnectCategorie> CatalogGetCategories1(ApiCatalog.Model.FiltreProduit filtreProduit=null, DateTime? derniereModification=null, PagerConfig pager=null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            QueryArg[] queryArgs = {
                new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
                new QueryArg() { Name = "derniereModification", Value = derniereModification },
                new QueryArg() { Name = "pager", Value = pager }
                };
            // The arguments are serialised into the query string. A null filter, date or pager is
            // left out of the URL.
            string endpoint = GetCompleteURL("Catalog/Categories1", queryArgs);
            // Runs the shared-key proof only while one is pending. After a successful proof the
            // field is null, and later calls skip straight to the request.
            if (_AuthRequestInfo != null)
                Authenticate(ct);
            HttpWebRequest request = HttpWebRequest.CreateHttp(endpoint);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            // A ContinueTimeout of 0 means the request does not wait for a 100-Continue reply.
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            // When set, the pinning check replaces default certificate validation for this
            // request. Only the base host with the pinned thumbprint is accepted.
            if (_CustomCertValidation) 
                request.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);
            if (apiArgs != null)
            {
                // A per-call timeout overrides the client default for both the connection and the
                // read/write phases.
                if (apiArgs.Timeout.HasValue)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var authInfo = _AuthInfo;
            // The header is sent only when its value is set. The pinning placeholder "binding" is
            // sent like any other value.
            if (authInfo != null && authInfo.Value!=null)
                request.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    // The headers are copied before the body is read, so the caller gets them even
                    // if deserialisation later fails.
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, response);
                    var o = HandleHttpResponse<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierCategorie.WebConnectCategorie>>(response, apiArgs);
                    return o;
                }
            }
            catch (WebException ex)
            {
                // Error statuses surface as a WebException carrying the response, which is turned
                // into an ApiException here. With no response, such as a timeout or DNS failure,
                // the original exception is rethrown.
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
        /*
Récupération des catégories racine (catégories de tarif)
filtreProduit: Paramètres de filtre de la demande de produit APIMC_GESPRO_FiltreProduit
. Object:
filtreCategorieLibre:1Int32[]: Id internes de catégories libres pour le filtre sur les catégories du produit (1=1 pour tout sélectionner)
filtreCategorieLibres:1object
filtreProduitDansPlageRef:Boolean
filtreProduitFutur:Boolean
filtreProduitStock:Int32
filtreProduitTarifChange:Boolean
filtreProduitVisibleItwin:Boolean
filtreProduitVisibles:Boolean
filtreProduitVisibleWB:Boolean
filtreRefArticleAchat:1Int32[]: Id internes du catalogue des articles achats pour limiter le résultat aux produits achats
filtreRefArticleAchats:1object
filtreRefCatTarifVente:1Int32[]: Id internes des catégories de tarifs vente à lister
filtreRefCatTarifVentes:1object
filtreRefFamilleAchat:1Int32[]: Id internes des famille achats à lister
filtreRefFamilleAchats:1object
filtreRefFamilleVente:1Int32[]: Id internes des famille ventes à lister
filtreRefFamilleVentes:1object
filtreRefGammeAchat:1Int32[]: Id internes des gammes achats à lister
filtreRefGammeAchats:1object
filtreRefGammeVente:1Int32[]: Id internes des gammes ventes à lister
filtreRefGammeVentes:1object
filtreRefMarqueAchat:1Int32[]: Id internes de marques achats à lister
filtreRefMarqueAchats:1object
filtreRefMarqueVente:1Int32[]: Id internes de marques ventes à lister
filtreRefMarqueVentes:1object
filtreRefProduit:1Int32[]: Id internes des produits pour lesquels on veut les caractéristiques
filtreRefProduits:1object
filtreRefRayonAchat:1Int32[]: Id internes des rayons achats à lister
filtreRefRayonAchats:1object
filtreRefRayonVente:1Int32[]: Id internes des rayons ventes à lister
filtreRefRayonVentes:1object
filtreRefSousFamilleAchat:1Int32[]: Id internes des sous-famille achats à lister
filtreRefSousFamilleAchats:1object
filtreRefSousFamilleVente:1Int32[]: Id internes des sous-famille ventes à lister
filtreRefSousFamilleVentes:1object
filtreTexte:String: Filtre texte sur la désignation, la ref couture et le code barre
filtreTypeProduit:Int32: Filtre sur le type du produit (cf. iTypeProduit)

derniereModification: La date de dernière modification. En cas de sélection technique, remplace le filtre filtreDateModification. Des données supplémentaires correspondant à des produits/secteurs non modifiés peuvent être présents, par exemple si on ajoute une catégorie technique à un produit
pager: Permet de paginer le résultat
apiArgs: Arguments supplémentaires libres
Returns: WebServiceCore.BaseSetup.MetierCategorie.WebConnectCategorie: Un objet contenant les catégories du premier niveau accessibles au site:
Data:
IdGroupe:Int32
Libelle:String
Secteur:TemplateObjet.ModGestionTiers.SecteurId
Texte:String
        */
        public async Task<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierCategorie.WebConnectCategorie>> CatalogGetCategories1Async(ApiCatalog.Model.FiltreProduit filtreProduit=null, DateTime? derniereModification=null, PagerConfig pager=null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            QueryArg[] queryArgs = {
                new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
                new QueryArg() { Name = "derniereModification", Value = derniereModification },
                new QueryArg() { Name = "pager", Value = pager }
                };
            // Same URL, authentication and request setup as CatalogGetCategories1, with the
            // request sent and read asynchronously.
            string endpoint = GetCompleteURL("Catalog/Categories1", queryArgs);
            if (_AuthRequestInfo != null)
                Authenticate(ct);
            HttpWebRequest request = HttpWebRequest.CreateHttp(endpoint);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if (_CustomCertValidation) 
                request.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value!=null)
                request.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                using (HttpWebResponse response = await request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, response);
                    var o = await HandleHttpResponseAsync<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierCategorie.WebConnectCategorie>>(response, apiArgs).ConfigureAwait(false);
                    return o;
                }
            }
            catch (WebException ex)
            {
                // Converts an error response into an ApiException. Otherwise the WebException is
                // rethrown unchanged.
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
        /*
Récupération des catégories racine (catégories de tarif)
filtreProduit: Paramètres de filtre de la demande de produit APIMC_GESPRO_FiltreProduit
. Object:
filtreCategorieLibre:1Int32[]: Id internes de catégories libres pour le filtre sur les catégories du produit (1=1 pour tout sélectionner)
filtreCategorieLibres:1object
filtreProduitDansPlageRef:Boolean
filtreProduitFutur:Boolean
filtreProduitStock:Int32
filtreProduitTarifChange:Boolean
filtreProduitVisibleItwin:Boolean
filtreProduitVisibles:Boolean
filtreProduitVisibleWB:Boolean
filtreRefArticleAchat:1Int32[]: Id internes du catalogue des articles achats pour limiter le résultat aux produits achats
filtreRefArticleAchats:1object
filtreRefCatTarifVente:1Int32[]: Id internes des catégories de tarifs vente à lister
filtreRefCatTarifVentes:1object
filtreRefFamilleAchat:1Int32[]: Id internes des famille achats à lister
filtreRefFamilleAchats:1object
filtreRefFamilleVente:1Int32[]: Id internes des famille ventes à lister
filtreRefFamilleVentes:1object
filtreRefGammeAchat:1Int32[]: Id internes des gammes achats à lister
filtreRefGammeAchats:1object
filtreRefGammeVente:1Int32[]: Id internes des gammes ventes à lister
filtreRefGammeVentes:1object
filtreRefMarqueAchat:1Int32[]: Id internes de marques achats à lister
filtreRefMarqueAchats:1object
filtreRefMarqueVente:1Int32[]: Id internes de marques ventes à lister
filtreRefMarqueVentes:1object
filtreRefProduit:1Int32[]: Id internes des produits pour lesquels on veut les caractéristiques
filtreRefProduits:1object
filtreRefRayonAchat:1Int32[]: Id internes des rayons achats à lister
filtreRefRayonAchats:1object
filtreRefRayonVente:1Int32[]: Id internes des rayons ventes à lister
filtreRefRayonVentes:1object
filtreRefSousFamilleAchat:1Int32[]: Id internes des sous-famille achats à lister
filtreRefSousFamilleAchats:1object
filtreRefSousFamilleVente:1Int32[]: Id internes des sous-famille ventes à lister
filtreRefSousFamilleVentes:1object
filtreTexte:String: Filtre texte sur la désignation, la ref couture et le code barre
filtreTypeProduit:Int32: Filtre sur le type du produit (cf. iTypeProduit)

derniereModification: La date de dernière modification. En cas de sélection technique, remplace le filtre filtreDateModification. Des données supplémentaires correspondant à des produits/secteurs non modifiés peuvent être présents, par exemple si on ajoute une catégorie technique à un produit
pager: Permet de paginer le résultat
apiArgs: Arguments supplémentaires libres
Returns: WebServiceCore.BaseSetup.MetierCategorie.WebConnectCategorieComplete: Un objet contenant les catégories du premier niveau accessibles au site:
Data:
IdGroupe:Int32
Libelle:String
LibellesLibre:String[]
Nomenclatures:ApiCatalog.Model.DefinitionNomenclature[]
Secteur:TemplateObjet.ModGestionTiers.SecteurId
Texte:String
ValeursLibres:String[][]
        */
        public PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierCategorie.WebConnectCategorieComplete> CatalogGetCategories1Ext(ApiCatalog.Model.FiltreProduit filtreProduit=null, DateTime? derniereModification=null, PagerConfig pager=null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            QueryArg[] queryArgs = {
                new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
                new QueryArg() { Name = "derniereModification", Value = derniereModification },
                new QueryArg() { Name = "pager", Value = pager }
                };
            // Same as CatalogGetCategories1 but targets Categories1Ext, whose items also carry the
            // free labels, nomenclatures and free values.
            string endpoint = GetCompleteURL("Catalog/Categories1Ext", queryArgs);
            if (_AuthRequestInfo != null)
                Authenticate(ct);
            HttpWebRequest request = HttpWebRequest.CreateHttp(endpoint);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if (_CustomCertValidation) 
                request.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value!=null)
                request.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, response);
                    var o = HandleHttpResponse<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierCategorie.WebConnectCategorieComplete>>(response, apiArgs);
                    return o;
                }
            }
            catch (WebException ex)
            {
                // Converts an error response into an ApiException. Otherwise the WebException is
                // rethrown unchanged.
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
        /*
Récupération des catégories racine (catégories de tarif)
filtreProduit: Paramètres de filtre de la demande de produit APIMC_GESPRO_FiltreProduit
. Object:
filtreCategorieLibre:1Int32[]: Id internes de catégories libres pour le filtre sur les catégories du produit (1=1 pour tout sélectionner)
filtreCategorieLibres:1object
filtreProduitDansPlageRef:Boolean
filtreProduitFutur:Boolean
filtreProduitStock:Int32
filtreProduitTarifChange:Boolean
filtreProduitVisibleItwin:Boolean
filtreProduitVisibles:Boolean
filtreProduitVisibleWB:Boolean
filtreRefArticleAchat:1Int32[]: Id internes du catalogue des articles achats pour limiter le résultat aux produits achats
filtreRefArticleAchats:1object
filtreRefCatTarifVente:1Int32[]: Id internes des catégories de tarifs vente à lister
filtreRefCatTarifVentes:1object
filtreRefFamilleAchat:1Int32[]: Id internes des famille achats à lister
filtreRefFamilleAchats:1object
filtreRefFamilleVente:1Int32[]: Id internes des famille ventes à lister
filtreRefFamilleVentes:1object
filtreRefGammeAchat:1Int32[]: Id internes des gammes achats à lister
filtreRefGammeAchats:1object
filtreRefGammeVente:1Int32[]: Id internes des gammes ventes à lister
filtreRefGammeVentes:1object
filtreRefMarqueAchat:1Int32[]: Id internes de marques achats à lister
filtreRefMarqueAchats:1object
filtreRefMarqueVente:1Int32[]: Id internes de marques ventes à lister
filtreRefMarqueVentes:1object
filtreRefProduit:1Int32[]: Id internes des produits pour lesquels on veut les caractéristiques
filtreRefProduits:1object
filtreRefRayonAchat:1Int32[]: Id internes des rayons achats à lister
filtreRefRayonAchats:1object
filtreRefRayonVente:1Int32[]: Id internes des rayons ventes à lister
filtreRefRayonVentes:1object
filtreRefSousFamilleAchat:1Int32[]: Id internes des sous-famille achats à lister
filtreRefSousFamilleAchats:1object
filtreRefSousFamilleVente:1Int32[]: Id internes des sous-famille ventes à lister
filtreRefSousFamilleVentes:1object
filtreTexte:String: Filtre texte sur la désignation, la ref couture et le code barre
filtreTypeProduit:Int32: Filtre sur le type du produit (cf. iTypeProduit)

derniereModification: La date de dernière modification. En cas de sélection technique, remplace le filtre filtreDateModification. Des données supplémentaires correspondant à des produits/secteurs non modifiés peuvent être présents, par exemple si on ajoute une catégorie technique à un produit
pager: Permet de paginer le résultat
apiArgs: Arguments supplémentaires libres
Returns: WebServiceCore.BaseSetup.MetierCategorie.WebConnectCategorieComplete: Un objet contenant les catégories du premier niveau accessibles au site:
Data:
IdGroupe:Int32
Libelle:String
LibellesLibre:String[]
Nomenclatures:ApiCatalog.Model.DefinitionNomenclature[]
Secteur:TemplateObjet.ModGestionTiers.SecteurId
Texte:String
ValeursLibres:String[][]
        */
        public async Task<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierCategorie.WebConnectCategorieComplete>> CatalogGetCategories1ExtAsync(ApiCatalog.Model.FiltreProduit filtreProduit=null, DateTime? derniereModification=null, PagerConfig pager=null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            QueryArg[] queryArgs = {
                new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
                new QueryArg() { Name = "derniereModification", Value = derniereModification },
                new QueryArg() { Name = "pager", Value = pager }
                };
            // Asynchronous form of CatalogGetCategories1Ext, with the same URL and request setup.
            string endpoint = GetCompleteURL("Catalog/Categories1Ext", queryArgs);
            if (_AuthRequestInfo != null)
                Authenticate(ct);
            HttpWebRequest request = HttpWebRequest.CreateHttp(endpoint);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if (_CustomCertValidation) 
                request.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value!=null)
                request.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                using (HttpWebResponse response = await request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, response);
                    var o = await HandleHttpResponseAsync<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierCategorie.WebConnectCategorieComplete>>(response, apiArgs).ConfigureAwait(false);
                    return o;
                }
            }
            catch (WebException ex)
            {
                // Converts an error response into an ApiException. Otherwise the WebException is
                // rethrown unchanged.
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
        /*
Récupère la liste des catégories au second niveau d'un arbre des catégories
filtreProduit: Paramètres de filtre de la demande de produit APIMC_GESPRO_FiltreProduit
. Object:
filtreCategorieLibre:1Int32[]: Id internes de catégories libres pour le filtre sur les catégories du produit (1=1 pour tout sélectionner)
filtreCategorieLibres:1object
filtreProduitDansPlageRef:Boolean
filtreProduitFutur:Boolean
filtreProduitStock:Int32
filtreProduitTarifChange:Boolean
filtreProduitVisibleItwin:Boolean
filtreProduitVisibles:Boolean
filtreProduitVisibleWB:Boolean
filtreRefArticleAchat:1Int32[]: Id internes du catalogue des articles achats pour limiter le résultat aux produits achats
filtreRefArticleAchats:1object
filtreRefCatTarifVente:1Int32[]: Id internes des catégories de tarifs vente à lister
filtreRefCatTarifVentes:1object
filtreRefFamilleAchat:1Int32[]: Id internes des famille achats à lister
filtreRefFamilleAchats:1object
filtreRefFamilleVente:1Int32[]: Id internes des famille ventes à lister
filtreRefFamilleVentes:1object
filtreRefGammeAchat:1Int32[]: Id internes des gammes achats à lister
filtreRefGammeAchats:1object
filtreRefGammeVente:1Int32[]: Id internes des gammes ventes à lister
filtreRefGammeVentes:1object
filtreRefMarqueAchat:1Int32[]: Id internes de marques achats à lister
filtreRefMarqueAchats:1object
filtreRefMarqueVente:1Int32[]: Id internes de marques ventes à lister
filtreRefMarqueVentes:1object
filtreRefProduit:1Int32[]: Id internes des produits pour lesquels on veut les caractéristiques
filtreRefProduits:1object
filtreRefRayonAchat:1Int32[]: Id internes des rayons achats à lister
filtreRefRayonAchats:1object
filtreRefRayonVente:1Int32[]: Id internes des rayons ventes à lister
filtreRefRayonVentes:1object
filtreRefSousFamilleAchat:1Int32[]: Id internes des sous-famille achats à lister
filtreRefSousFamilleAchats:1object
filtreRefSousFamilleVente:1Int32[]: Id internes des sous-famille ventes à lister
filtreRefSousFamilleVentes:1object
filtreTexte:String: Filtre texte sur la désignation, la ref couture et le code barre
filtreTypeProduit:Int32: Filtre sur le type du produit (cf. iTypeProduit)

derniereModification: La date de dernière modification. En cas de sélection technique, remplace le filtre filtreDateModification. Des données supplémentaires correspondant à des produits/secteurs non modifiés peuvent être présents, par exemple si on ajoute une catégorie technique à un produit
pager: Permet de paginer le résultat
apiArgs: Arguments supplémentaires libres
Returns: WebServiceCore.BaseSetup.MetierCategorie.WebConnectCategorie: Un objet contenant les catégories du second niveau accessibles au site:
Data:
IdGroupe:Int32
Libelle:String
Secteur:TemplateObjet.ModGestionTiers.SecteurId
Texte:String
        */
        public PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierCategorie.WebConnectCategorie> CatalogGetCategories2(ApiCatalog.Model.FiltreProduit filtreProduit=null, DateTime? derniereModification=null, PagerConfig pager=null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            QueryArg[] queryArgs = {
                new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
                new QueryArg() { Name = "derniereModification", Value = derniereModification },
                new QueryArg() { Name = "pager", Value = pager }
                };
            // Second-level categories use the same arguments and paging as the first level,
            // against Catalog/Categories2.
            string endpoint = GetCompleteURL("Catalog/Categories2", queryArgs);
            if (_AuthRequestInfo != null)
                Authenticate(ct);
            HttpWebRequest request = HttpWebRequest.CreateHttp(endpoint);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if (_CustomCertValidation) 
                request.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value!=null)
                request.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, response);
                    var o = HandleHttpResponse<PagedResult<ralrifen_GestionStock.Metier.BaseSetup.MetierCategorie.WebConnectCategorie>>(response, apiArgs);
                    return o;
                }
            }
            catch (WebException ex)
            {
                // Converts an error response into an ApiException. Otherwise the WebException is
                // rethrown unchanged.
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
    }
}

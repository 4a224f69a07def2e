/*
 * Client for the JSON web API rooted at "/api/Meta". It builds each request URL from _BaseUrl,
 * applies the default or per-call timeouts and the current authentication header, writes the body,
 * and turns any non-2xx response into an ApiException. _BaseUrl and _Serializer must be set by
 * Init, through a URI constructor or the WebAPI setter, before any endpoint or URL helper runs.
 * Credentials set with a shared key stay pending in _AuthRequestInfo. Each endpoint method first
 * runs Authenticate or AuthenticateAsync while that field is non-null: the server's HMAC proof of
 * its certificate thumbprint is checked, and that thumbprint is then pinned for later calls. Every
 * synchronous method has an async twin with the same steps.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using TemplateObjet.API;

namespace solsaVex.ClientApi.Meta
{
    public partial class ClientMeta : RepClient.Api.IApiClient, IDisposable
    {
        public string GetRootPath() { return "/api/Meta"; }

        /// <summary>
        /// L'API web de la session (IApiClient) : le client se place sur sa racine avec le jeton de la session.
        /// </summary>
        public RepClient.WebAPI WebAPI
        {
            get { return _WebAPI; }
            // Init must run before SetSessionToken so the base URL is in place. SetSessionToken
            // then drops any pending handshake and replaces the whole AuthInfo, so a certificate
            // pinned earlier is lost.
            set
            {
                _WebAPI = value;
                Init(new Uri(value.WebServiceURI.TrimEnd('/') + GetRootPath() + "/"));
                SetSessionToken(value.SessionID);
            }
        }
        private RepClient.WebAPI _WebAPI;
        /// <summary>
        /// Set by Init and cleared by Close; Close is the only place that reads it.
        /// </summary>
        private bool _Inited;

        private Uri _BaseUrl;
        private JsonSerializer _Serializer;
        private string _UserAgent = "Zalvaren API-Rester v1";
        /// <summary>
        /// In milliseconds; copied into both Timeout and ReadWriteTimeout of each new request
        /// unless RestJsonApiArgs.Timeout overrides it for one call.
        /// </summary>
        private int _DefaultTimeout = 600 * 1000; // 10 minutes
        /// <summary>
        /// Starts true; the endpoint methods and CreatePOSTRequest install
        /// CustomCertificateValidation only while it is true. Both Authenticate methods install it
        /// unconditionally.
        /// </summary>
        private bool _CustomCertValidation = true;
        /// <summary>
        /// Header name used for "uid/secret" credentials, both in SetCredentials and after a
        /// successful shared-key proof.
        /// </summary>
        private string _HttpHeaderApiKey = "X-API-Key";

        /// <summary>
        /// The header name and value added to every request, plus an optional pinned certificate
        /// thumbprint in uppercase hex that CustomCertificateValidation accepts even when the chain
        /// has errors.
        /// </summary>
        private class AuthInfo
        {
            public string Header; // "X-API-Key" "X-API-Token"
            public string Value;
            public string AuthorizedCertThumbprint;
            public AuthInfo() { }
            public AuthInfo(string header, string value, string authorizedCertThumbprint = null) { this.Header = header; this.Value = value; this.AuthorizedCertThumbprint = authorizedCertThumbprint; }
        }
        /// <summary>
        /// Credentials still waiting for the shared-key proof. CertificateThumbprint starts null
        /// and is filled in by CustomCertificateValidation during the proof request. Authenticate
        /// then compares that thumbprint with the server's HMAC.
        /// </summary>
        private class AuthRequestInfo
        {
            public string Guid;
            public string Secret;
            public byte[] SharedKey;
            public string CertificateThumbprint;
        }
        private AuthRequestInfo _AuthRequestInfo;
        /// <summary>
        /// Read into a local by each request builder, so the null check and the header added come
        /// from the same object even if another thread replaces the field.
        /// </summary>
        private AuthInfo _AuthInfo;
        /// <summary>
        /// When non-null, it supplies the proof URL instead of the default SharedKeyProof address.
        /// Its path must still be "/api/Core/App/SharedKeyProof" for the thumbprint to be recorded.
        /// </summary>
        private AuthenticateURLGetter GetAuthenticateCallback;
        /// <summary>
        /// One-slot semaphore shared by Authenticate and AuthenticateAsync, so at most one
        /// handshake runs at a time whether sync or async callers race.
        /// </summary>
        private SemaphoreSlim _AuthMutex = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Création d'un client non initialisé
        /// </summary>
        public ClientMeta()
            : base()
        {
        }

        /// <summary>
        /// Création d'un client initialisé connecté à l'hôte défini par son Uri
        /// </summary>
        /// <param name="host">URI de l'hôte</param>
        public ClientMeta(Uri host)
            : this()
        {
            Init(host);
        }

        /// <summary>
        /// Création d'un client initialisé connecté à l'hôte défini par son URL string
        /// </summary>
        /// <param name="host">URL de l'hôte</param>
        public ClientMeta(string host)
            : this(new Uri(host))
        {
        }

        /// <summary>
        /// Dispose only delegates to Close, which clears _Inited; the client keeps no open
        /// connection or stream between calls.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        private void Close()
        {
            if (_Inited)
            {
                _Inited = false;
            }
        }

        /// <summary>
        /// Initialise le client
        /// </summary>
        /// <param name="host">URL de l'hôte</param>
        public void Init(Uri host)
        {
            // Re-initializing only replaces the base URL and the serializer. Authentication state,
            // timeout and pin are left as they were.
            Close();
            _BaseUrl = host;
            _Serializer = new JsonSerializer();
            // ISO dates apply both to JSON bodies and to query values formatted with this
            // serializer.
            _Serializer.DateFormatHandling = DateFormatHandling.IsoDateFormat;
            _Serializer.DefaultValueHandling = DefaultValueHandling.Include;
            _Inited = true;
        }
        /// <summary>
        /// Modifie la valeur du timeout HTTP pour les prochaines requêtes
        /// Si la valeur est null, le timeout par défaut est utilisé (10 minutes)
        /// Cette valeur intialisation est reconfigurable pour chaque requête
        /// </summary>
        public void SetTimeout(Nullable<TimeSpan> ts)
        {
            // Converted with Convert.ToInt32, which rounds to the nearest millisecond and throws
            // OverflowException past int.MaxValue ms (about 24.8 days). For example, 30 seconds
            // becomes 30000. Only requests created afterwards see the new value.
            if (ts != null)
                _DefaultTimeout = System.Convert.ToInt32(ts.Value.TotalMilliseconds);
            else
                _DefaultTimeout = 600 * 1000;
        }

        /// <summary>
        /// Configure l'accès au service API de ces informations de connection
        /// en utilisant le mode authentification par token (cookie SessionID d'un connecteur)
        /// Ne protège pas contre l'utilisation d'un c ertificat non homologué
        /// </summary>
        /// <param name="token"></param>
        public void SetSessionToken(string token)
        {
            // With _AuthRequestInfo null the endpoint methods skip the handshake, and the new
            // AuthInfo carries no thumbprint, so certificates are again accepted only without
            // policy errors.
            _AuthRequestInfo = null;
            _AuthInfo = new AuthInfo("X-API-Token", token, null);
        }

        /// <summary>
        /// Configure l'accès au service API de ces informations de connection
        /// en utilisant le mode authentification directe protégée par une clé de chiffrage symétrique partagée ou non
        /// </summary>
        /// <param name="uid">UID de l'API key</param>
        /// <param name="secret">Secret de l'API key</param>
        /// <param name="sharedKey">Shared key si fournie, en base 64</param>
        public void SetCredentials(string uid, string secret, string sharedKey = null)
        {
            // Over plain http there is no server certificate to prove, so the shared key is
            // dropped and the credentials go straight into the header below.
            if (_BaseUrl != null && _BaseUrl.Scheme == "http")
            {
                sharedKey = null;
            }
            if (sharedKey != null)
            {
                // FromBase64String throws FormatException on a malformed key. _AuthInfo is not
                // touched here: until the proof succeeds, the previous header (for example a
                // session token or a pin placeholder) is still sent, including on the proof
                // request itself.
                _AuthRequestInfo = new AuthRequestInfo { Guid = uid, Secret = secret, SharedKey = Convert.FromBase64String(sharedKey) };
            }
            else
            {
                _AuthRequestInfo = null;
                var credential = $"{uid}/{secret}";
                // Header value format is "uid/secret"; a pin set before is kept.
                _AuthInfo = new AuthInfo(_HttpHeaderApiKey, credential, _AuthInfo?.AuthorizedCertThumbprint);
            }
        }

        /// <summary>
        /// Only requests whose sender is an HttpWebRequest aimed at the same host and port as
        /// _BaseUrl can pass; everything else is refused. Hashes come from GetCertHashString in hex
        /// and are uppercased so they compare equal to the values stored by SetPinnedCertificate
        /// and Authenticate.
        /// </summary>
        private bool CustomCertificateValidation(
            Object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            HttpWebRequest req = (sender as HttpWebRequest);
            if ( req != null && req.RequestUri.Host == _BaseUrl.Host && req.RequestUri.Port == _BaseUrl.Port )
            {
                // The proof request accepts any certificate, even with chain errors, because
                // Authenticate checks it afterwards by HMAC. Its thumbprint is recorded only while
                // a handshake is pending. The path must match exactly, query string aside.
                if (req.RequestUri.AbsolutePath == "/api/Core/App/SharedKeyProof")
                {
                    if (_AuthRequestInfo != null)
                        _AuthRequestInfo.CertificateThumbprint = certificate.GetCertHashString().ToUpper();
                    return true;
                }
                else if (_AuthInfo != null && _AuthInfo.AuthorizedCertThumbprint == certificate.GetCertHashString().ToUpper())
                {
                    return true;
                }
                else if ((_AuthInfo == null || _AuthInfo.AuthorizedCertThumbprint == null) && sslPolicyErrors == SslPolicyErrors.None)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Réutilise le même certificat pour les appels suivants.
        /// </summary>
        /// <param name="fingerprint"></param>
        public void SetPinnedCertificate(string fingerprint)
        {
            // Passing null clears the pin and returns to plain chain validation.
            if (fingerprint != null)
                fingerprint = fingerprint.ToUpper();
            // Without an AuthInfo yet, a placeholder with the header "X-Comments: binding" is
            // created to hold the pin; that header is then sent on every request until credentials
            // replace it.
            if (_AuthInfo == null)
                _AuthInfo = new AuthInfo("X-Comments", "binding", fingerprint);
            else
                _AuthInfo.AuthorizedCertThumbprint = fingerprint;
        }

        /// <summary>
        /// Authentification de connexion directe par chiffrement SSL et IP source abonnée
        /// autorisant à demander le SessionID à partager pour les autres connections
        /// </summary>
        private void Authenticate(CancellationToken ct = default)
        {
            // The token only cancels the wait for the semaphore (OperationCanceledException); the
            // HTTP request itself is bounded only by _DefaultTimeout.
            _AuthMutex.Wait(ct);
            try
            {
                // _AuthRequestInfo peut changer pendant qu'on attend le sémaphore
                AuthRequestInfo authRequestInfo = _AuthRequestInfo;
                // A caller that waited while another one finished the handshake finds the field
                // already null and returns without a second request.
                if (authRequestInfo == null)
                    return;
                HttpWebRequest authRequest = (HttpWebRequest)HttpWebRequest.CreateHttp(GetAuthenticateCallback != null ? GetAuthenticateCallback(authRequestInfo) : this.GetCompleteURL("/api/Core/App/SharedKeyProof", new QueryArg[]{
                        new QueryArg() { Name = "guid", Value = authRequestInfo.Guid } }));
                authRequest.Timeout = _DefaultTimeout;
                authRequest.ReadWriteTimeout = _DefaultTimeout;
                authRequest.UserAgent = _UserAgent;
                authRequest.Accept = "application/json";
                // The connection is closed after this response. Redirects are refused so the proof
                // and the certificate both come from the host that was asked.
                authRequest.KeepAlive = false;
                authRequest.AllowAutoRedirect = false;
                authRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
                // Reads the field directly: whatever header is current (session token, older
                // credentials or pin placeholder) travels with the proof request.
                if (_AuthInfo != null)
                    authRequest.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
                authRequest.Method = "GET";
                string proof;
                // There is no catch here, so an error status surfaces as the WebException from
                // GetResponse. The pending credentials then stay set and the next endpoint call
                // tries the handshake again.
                using (var response = authRequest.GetResponse() as HttpWebResponse)
                {
                    proof = HandleHttpResponseString(response, null);
                }
                // An empty body or the JSON literal null means the guid is unknown.
                // _AuthRequestInfo is left set, so later calls retry and fail the same way.
                if (proof == null || proof == "" || proof == "null")
                    throw new Exception("L'identifiant n'a pas été reconnu par le service");
                //S'il existe toujours une requête d'authentification non consommée, on vérifie le certificat reçu car on ne l'a pas demandé testé en fin de process
                if (_AuthRequestInfo != null) // _AuthRequestInfo peut changer pendant qu'on attend le sémaphore
                {
                    // Vérifier le certificat reçu comme étant celui auquel s'attend le shared secret fourni par le client de confiance
                    if (authRequestInfo.CertificateThumbprint == null)
                        throw new Exception("Impossible de lire le certificat distant !");
                    // The expected proof is Base64(HMAC-SHA256(sharedKey, UTF-8 bytes of the
                    // uppercase hex thumbprint)). It is compared with the raw body exactly, with
                    // no trimming or JSON unquoting, so a quoted or newline-terminated proof
                    // fails.
                    using (HMACSHA256 hash = new HMACSHA256(authRequestInfo.SharedKey))
                        if (proof != Convert.ToBase64String(hash.ComputeHash(Encoding.UTF8.GetBytes(authRequestInfo.CertificateThumbprint))))
                            throw new Exception("Le certificat présenté par le service n'est pas homologué !");
                    // After a valid proof the client sends "guid/secret" under X-API-Key and pins
                    // the proven thumbprint. Later requests to this host accept only that
                    // certificate.
                    _AuthInfo = new AuthInfo(_HttpHeaderApiKey, $"{authRequestInfo.Guid}/{authRequestInfo.Secret}", authRequestInfo.CertificateThumbprint);
                }
                // Reached only when no exception was thrown, so a failed proof leaves the
                // handshake pending while a successful one is never repeated.
                _AuthRequestInfo = null;
            }
            finally
            {
                _AuthMutex.Release();
            }
        }

        private string GetCompleteURL(string endpoint, params QueryArg[] args)
        {
            StringBuilder completeUrl = new StringBuilder();
            if (!endpoint.StartsWith("/"))
            {
                completeUrl.Append(_BaseUrl);
                if (!_BaseUrl.AbsolutePath.EndsWith("/"))
                    completeUrl.Append('/');
                completeUrl.Append(endpoint);
            }
            else
            {
                completeUrl.Append(new Uri(_BaseUrl, endpoint).ToString());
            }
            // A null or empty argument array adds no query at all, as in the PUT endpoint.
            if (args != null && args.Length > 0)
            {
                // Otherwise a '?' is always written, even if every value turns out null. With
                // DateRef null and NoMembre 42 the query becomes "?&NoMembre=42"; with both null
                // the URL ends with a bare "?".
                if (!endpoint.Contains("?")) // ex : "?transiant=true", ie : un endpoint facif pour cacher des paramètres
                    completeUrl.Append('?');
                foreach (QueryArg arg in args)
                {
                    // Null values are skipped entirely rather than sent as empty parameters.
                    if (arg.Value != null)
                    {
                        completeUrl.Append('&');
                        completeUrl.Append(Uri.EscapeDataString(arg.Name));
                        completeUrl.Append('=');
                        // Both name and value are percent-encoded, so characters such as '&', '='
                        // or '+' inside a value cannot split the query.
                        completeUrl.Append(Uri.EscapeDataString(arg.GetValueString(_Serializer)));
                    }
                }
            }
            return completeUrl.ToString();
        }

        /// <summary>
        /// Traitement inline des données binaires envoyées au serveur
        /// </summary>
        /// <param name="request"></param>
        /// <param name="callback"></param>
        protected void SendRequestStream(HttpWebRequest request, SendStreamCallback callback)
        {
            // A null callback leaves the request without a body. The args object is disposed as
            // soon as the callback returns, so all writing must be finished by then.
            if (callback != null)
            {
                using (SendStreamCallbackArgs args = new SendStreamCallbackArgs(request))
                {
                    callback(args);
                }
            }
        }
        /// <summary>
        /// Requête POST vers url, réglée comme les autres (délais, en-tête d'authentification), son
        /// corps JSON (args) écrit.
        /// </summary>
        private HttpWebRequest CreatePOSTRequest(string url, object args, RestJsonApiArgs apiArgs)
        {
            // Unlike the endpoint methods, this never runs the pending handshake and applies only
            // the Timeout part of RestJsonApiArgs.
            HttpWebRequest request = WebRequest.CreateHttp(url);
            request.Method = "POST";
            request.Timeout = apiArgs?.Timeout ?? _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
            AuthInfo authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value != null)
                request.Headers.Add(authInfo.Header, authInfo.Value);
            // The body is written here, which opens the request stream; headers can no longer be
            // changed on the returned request.
            SendRequestBody(request, args);
            return request;
        }

        /// <summary>
        /// Traitement standardisé du corps de la requete quand il n'y a pas de streaming
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        protected void SendRequestBody(HttpWebRequest request, object obj)
        {
            // Null sends no body, only a JSON content type.
            if (obj == null)
            {
                request.ContentType = "application/json";
            }
            else if (obj is string)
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
                using (StreamWriter writer = new StreamWriter(outStream, new UTF8Encoding(false)))
                {
                    _Serializer.Serialize(writer, obj);
                }
            }
            else
            {
                // Primitives such as int, double and bool are written as invariant text, for
                // example 3.5 as "3.5" and never "3,5", and no ContentType is set in this branch.
                using (Stream outStream = request.GetRequestStream())
                {
                    byte[] data = System.Text.Encoding.UTF8.GetBytes(Convert.ToString(obj, System.Globalization.CultureInfo.InvariantCulture));
                    outStream.Write(data, 0, data.Length);
                }
            }
        }
        /// <summary>
        /// Contrôle standardisé de la présence d'une erreur du serveur
        /// et mise en forme de l'exception
        /// </summary>
        /// <param name="httpResponse"></param>
        private void HandleHttpErrors(HttpWebResponse httpResponse)
        {
            // A null response is ignored, for example a WebException from a timeout. The caller's
            // rethrow then keeps the original exception.
            if (httpResponse != null)
            {
                // Any status outside the 2xx range is reported as an error.
                if ((int)httpResponse.StatusCode < 200 || (int)httpResponse.StatusCode > 299)
                {
                    string httpErrorMessage = string.Format("Le serveur a renvoyé une erreur {0}", (int)httpResponse.StatusCode);
                    string statusMessage;
                    using (Stream bodyStream = httpResponse.GetResponseStream())
                    using (StreamReader bodyReader = new StreamReader(bodyStream))
                    {
                        // The whole error body is read so that its text can go into the exception
                        // message.
                        statusMessage = bodyReader.ReadToEnd();
                    }
                    // Only a body whose very first character is '{' is parsed as RestApiError;
                    // leading whitespace makes it plain text. A 404 with the body "Not found"
                    // gives "Le serveur a renvoyé une erreur 404 : Not found".
                    if (statusMessage.StartsWith("{"))
                    {
                        var apiError = _Serializer.Deserialize<RestApiError>(new JsonTextReader(new StringReader(statusMessage)));
                        throw new ApiException(httpResponse.StatusCode, $"{httpErrorMessage} : {apiError.Message}", apiError);
                    }
                    else
                    {
                        throw new ApiException(httpResponse.StatusCode, $"{httpErrorMessage} : {statusMessage}", null);
                    }
                }
            }
        }
        /// <summary>
        /// Requête terminée avec succès, renseigner les informations de transfert retournées par le serveur
        /// dans l'objet de retour fourni par l'appelant
        /// </summary>
        /// <param name="xferInfo">Informations de transfert retournées par le serveur</param>
        /// <param name="httpResponse">Réponse du serveur à la requête</param>
        private void FillTransferInfo(RestJsonApiResponseInfo xferInfo, HttpWebResponse httpResponse)
        {
            // Only the headers are copied. The endpoint methods call this before handling the
            // body, so headers are available even when the body check then throws.
            xferInfo.Headers = httpResponse.Headers;
        }
        /// <summary>
        /// Traitement standardisé de la réponse en string uniquement
        /// </summary>
        /// <param name="httpResponse"></param>
        private string HandleHttpResponseString(HttpWebResponse httpResponse, RestJsonApiArgs args)
        {
            // Errors are checked first, and the body is then read to the end as a single string.
            this.HandleHttpErrors(httpResponse);
            using (Stream bodyStream = httpResponse.GetResponseStream())
            using (StreamReader bodyReader = new StreamReader(bodyStream))
            {
                return bodyReader.ReadToEnd();
            }
        }
        /// <summary>
        /// Traitement inline des données binaires envoyées par le serveur
        /// </summary>
        /// <param name="httpResponse"></param>
        /// <param name="callback"></param>
        private void HandleHttpResponseStream(HttpWebResponse httpResponse, ReceiveStreamCallback receiveCallback, RestJsonApiArgs args)
        {
            // The stream is disposed right after the callback returns, so the callback must read
            // everything it needs before returning. With no callback the body is dropped unread.
            this.HandleHttpErrors(httpResponse);
            using (Stream bodyStream = httpResponse.GetResponseStream())
            {
                if (receiveCallback != null)
                {
                    receiveCallback(new ReceiveStreamCallbackArgs(httpResponse, bodyStream));
                }
            }
        }
        /// <summary>
        /// Traitement standardisé de la réponse avec contrôle d'erreur serveur
        /// et typage du Json de réponse en fonction du type de retour
        /// </summary>
        /// <typeparam name="ResponseType"></typeparam>
        /// <param name="httpResponse"></param>
        private ResponseType HandleHttpResponse<ResponseType>(HttpWebResponse httpResponse, RestJsonApiArgs args)
        {
            // Deserializes straight from the response stream without buffering it into a string
            // first.
            this.HandleHttpErrors(httpResponse);
            using (Stream bodyStream = httpResponse.GetResponseStream())
            using (StreamReader bodyReader = new StreamReader(bodyStream))
            using (JsonTextReader jsonReader = new JsonTextReader(bodyReader))
            {
                return _Serializer.Deserialize<ResponseType>(jsonReader);
            }
        }

        // Async pattern

        private async Task AuthenticateAsync(CancellationToken ct = default)
        {
            // Same steps, URL, checks and state changes as Authenticate, with an async wait and
            // response. Both use _AuthMutex, so sync and async handshakes cannot overlap.
            await _AuthMutex.WaitAsync(ct).ConfigureAwait(false);
            try
            {
                // _AuthRequestInfo peut changer pendant qu'on attend le sémaphore
                AuthRequestInfo authRequestInfo = _AuthRequestInfo;
                if (authRequestInfo == null)
                    return;
                var request = (HttpWebRequest)HttpWebRequest.CreateHttp(GetAuthenticateCallback != null ? GetAuthenticateCallback(authRequestInfo) : this.GetCompleteURL("/api/Core/App/SharedKeyProof", new QueryArg[]{
                        new QueryArg() { Name = "guid", Value = authRequestInfo.Guid } }));
                request.Timeout = _DefaultTimeout;
                request.ReadWriteTimeout = _DefaultTimeout;
                request.UserAgent = _UserAgent;
                request.Accept = "application/json";
                request.KeepAlive = false;
                request.AllowAutoRedirect = false;
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
                if (_AuthInfo != null)
                    request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
                request.Method = "GET";
                string proof;
                // As in Authenticate, an error status comes out as the WebException from
                // GetResponseAsync and leaves the handshake pending.
                using (HttpWebResponse response = await request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    // The proof body is read with the synchronous helper even in this async path.
                    proof = HandleHttpResponseString(response, null);
                }
                if (proof == null || proof == "" || proof == "null")
                    throw new Exception("L'identifiant n'a pas été reconnu par le service");
                // S'il existe toujours une requête d'authentification non consommée, on vérifie le certificat reçu car on ne l'a pas demandé testé en fin de process
                if (_AuthRequestInfo != null) // _AuthRequestInfo peut changer pendant qu'on attend le sémaphore
                {
                    // Vérifier le certificat reçu comme étant celui auquel s'attend le shared secret fourni par le client de confiance
                    if (authRequestInfo.CertificateThumbprint == null)
                        throw new Exception("Impossible de lire le certificat distant !");
                    // Same HMAC-SHA256 proof over the uppercase thumbprint as in Authenticate,
                    // compared with the raw body.
                    using (HMACSHA256 hash = new HMACSHA256(authRequestInfo.SharedKey))
                        if (proof != Convert.ToBase64String(hash.ComputeHash(Encoding.UTF8.GetBytes(authRequestInfo.CertificateThumbprint))))
                            throw new Exception("Le certificat présenté par le service n'est pas homologué !");
                    _AuthInfo = new AuthInfo(_HttpHeaderApiKey, $"{authRequestInfo.Guid}/{authRequestInfo.Secret}", authRequestInfo.CertificateThumbprint);
                }
                _AuthRequestInfo = null;
            }
            finally
            {
                _AuthMutex.Release();
            }
        }
        /// <summary>
        /// Traitement inline des données binaires envoyées au serveur
        /// </summary>
        /// <param name="request"></param>
        /// <param name="callback"></param>
        protected async Task SendRequestStreamAsync(HttpWebRequest request, SendStreamAsyncCallback callback)
        {
            // The args object is disposed only after the callback's task completes.
            if (callback != null)
            {
                using (SendStreamCallbackArgs args = new SendStreamCallbackArgs(request))
                {
                    await callback(args).ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Traitement standardisé du corps de la requete quand il n'y a pas de streaming
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        protected async Task SendRequestBodyAsync(HttpWebRequest request, object obj)
        {
            // Same branch order and content types as SendRequestBody.
            if (obj == null)
            {
                request.ContentType = "application/json";
            }
            else if (obj is string)
            {
                request.ContentType = "text/plain; charset=utf-8";
                using (Stream outStream = await request.GetRequestStreamAsync().ConfigureAwait(false))
                {
                    byte[] data = Encoding.UTF8.GetBytes(obj as string);
                    await outStream.WriteAsync(data, 0, data.Length).ConfigureAwait(false);
                }
            }
            else if (!obj.GetType().IsPrimitive)
            {
                request.ContentType = "application/json; charset=utf-8";
                // This writer uses StreamWriter's default UTF-8 encoding, which writes no
                // byte-order mark.
                using (Stream outStream = await request.GetRequestStreamAsync().ConfigureAwait(false))
                using (StreamWriter writer = new StreamWriter(outStream))
                {
                    // The JSON is first built entirely in memory and then written in one async
                    // call, so large bodies are held twice while being sent.
                    StringBuilder sb = new StringBuilder();
                    using (StringWriter sw = new StringWriter(sb))
                    {
                        _Serializer.Serialize(sw, obj);
                    }
                    await writer.WriteAsync(sb.ToString()).ConfigureAwait(false);
                }
            }
            else
            {
                using (Stream outStream = await request.GetRequestStreamAsync().ConfigureAwait(false))
                {
                    byte[] data = System.Text.Encoding.UTF8.GetBytes(Convert.ToString(obj, System.Globalization.CultureInfo.InvariantCulture));
                    await outStream.WriteAsync(data, 0, data.Length);
                }
            }
        }
        /// <summary>
        /// Contrôle standardisé de la présence d'une erreur du serveur
        /// et mise en forme de l'exception
        /// </summary>
        /// <param name="httpResponse"></param>
        private async Task HandleHttpErrorsAsync(HttpWebResponse httpResponse)
        {
            // Same rules as HandleHttpErrors, but the error body is read asynchronously.
            if (httpResponse != null)
            {
                if ((int)httpResponse.StatusCode < 200 || (int)httpResponse.StatusCode > 299)
                {
                    string httpErrorMessage = string.Format("Le serveur a renvoyé une erreur {0}", (int)httpResponse.StatusCode);
                    string statusMessage;
                    using (Stream bodyStream = httpResponse.GetResponseStream())
                    using (StreamReader bodyReader = new StreamReader(bodyStream))
                    {
                        statusMessage = await bodyReader.ReadToEndAsync().ConfigureAwait(false);
                    }
                    if (statusMessage.StartsWith("{"))
                    {
                        var apiError = _Serializer.Deserialize<RestApiError>(new JsonTextReader(new StringReader(statusMessage)));
                        throw new ApiException(httpResponse.StatusCode, $"{httpErrorMessage} : {apiError.Message}", apiError);
                    }
                    else
                    {
                        throw new ApiException(httpResponse.StatusCode, $"{httpErrorMessage} : {statusMessage}", null);
                    }
                }
            }
        }
        /// <summary>
        /// Traitement standardisé de la réponse en string uniquement asynchrone
        /// </summary>
        /// <param name="httpResponse"></param>
        private async Task<string> HandleHttpResponseStringAsync(HttpWebResponse httpResponse, RestJsonApiArgs args)
        {
            // Error check, then the whole body read asynchronously as a string.
            await this.HandleHttpErrorsAsync(httpResponse).ConfigureAwait(false);
            using (Stream bodyStream = httpResponse.GetResponseStream())
            using (StreamReader bodyReader = new StreamReader(bodyStream))
            {
                return await bodyReader.ReadToEndAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Traitement inline des données binaires envoyées par le serveur asynchrone
        /// </summary>
        /// <param name="httpResponse"></param>
        /// <param name="callback"></param>
        private async Task HandleHttpResponseStreamAsync(HttpWebResponse httpResponse, ReceiveStreamAsyncCallback receiveCallback, RestJsonApiArgs args)
        {
            // As in the sync version, the stream is disposed once the callback's task completes.
            await this.HandleHttpErrorsAsync(httpResponse).ConfigureAwait(false);
            using (Stream src = httpResponse.GetResponseStream())
            {
                if (receiveCallback != null)
                {
                    await receiveCallback(new ReceiveStreamCallbackArgs(httpResponse, src)).ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Traitement standardisé de la réponse avec contrôle d'erreur serveur
        /// et typage du Json de réponse en fonction du type de retour
        /// asynchrone
        /// </summary>
        /// <typeparam name="ResponseType"></typeparam>
        /// <param name="httpResponse"></param>
        private async Task<ResponseType> HandleHttpResponseAsync<ResponseType>(HttpWebResponse httpResponse, RestJsonApiArgs args)
        {
            // Unlike the sync version, the whole body is read into a string before parsing, so
            // large responses are fully held in memory.
            await this.HandleHttpErrorsAsync(httpResponse).ConfigureAwait(false);
            using (Stream bodyStream = httpResponse.GetResponseStream())
            using (StreamReader bodyReader = new StreamReader(bodyStream))
            using (JsonTextReader jsonReader = new JsonTextReader(new StringReader(await bodyReader.ReadToEndAsync().ConfigureAwait(false))))
            {
                return _Serializer.Deserialize<ResponseType>(jsonReader);
            }
        }

        // Endpoints

        public torbeZo.MetierClient.Client ClientGetClient(Nullable<DateTime> DateRef = default, Nullable<long> NoMembre = default, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            // GET on "Client/Client" under the base URL. With DateRef null and NoMembre 42 the URL
            // is ".../api/Meta/Client/Client?&NoMembre=42".
            QueryArg[] queryArgs = new QueryArg[] {
                new QueryArg() { Name = "DateRef", Value = DateRef },
                new QueryArg() { Name = "NoMembre", Value = NoMembre } };
            string uri = GetCompleteURL("Client/Client", queryArgs);
            // The handshake runs before the request is built, so the header read below already
            // carries the credentials and pin it has just set. A failed handshake throws before
            // any endpoint request is sent.
            if (_AuthRequestInfo != null)
                Authenticate(ct);
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.CreateHttp(uri);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            // No wait for a 100-Continue reply before the body.
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
            // Per-call overrides are applied after the defaults, and only for values that are set;
            // the timeout override replaces both Timeout and ReadWriteTimeout.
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
            AuthInfo authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value != null)
                request.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    // Headers are copied before the body is parsed, so the caller still gets them
                    // if parsing throws.
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, response);
                    return this.HandleHttpResponse<torbeZo.MetierClient.Client>(response, apiArgs);
                }
            }
            catch (WebException ex)
            {
                // A WebException that carries an error response becomes an ApiException built from
                // its body. Without a response, for example on a timeout or DNS failure, the
                // original exception is rethrown.
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }

        /// <summary>
        /// Async twin of ClientGetClient with the same URL, handshake, request settings and error
        /// mapping.
        /// </summary>
        public async Task<torbeZo.MetierClient.Client> ClientGetClientAsync(Nullable<DateTime> DateRef = default, Nullable<long> NoMembre = default, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            QueryArg[] queryArgs = new QueryArg[] {
                new QueryArg() { Name = "DateRef", Value = DateRef },
                new QueryArg() { Name = "NoMembre", Value = NoMembre } };
            string uri = GetCompleteURL("Client/Client", queryArgs);
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.CreateHttp(uri);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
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
            AuthInfo authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value != null)
                request.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                using (HttpWebResponse response = await request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, response);
                    return await this.HandleHttpResponseAsync<torbeZo.MetierClient.Client>(response, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException ex)
            {
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }

        /// <summary>
        /// PUT on "Client/Client" with no query. Only the status is checked and any response body
        /// is ignored. A null Client sends no body at all, only the JSON content type.
        /// </summary>
        public void ClientPutClient(torbeZo.MetierClient.Client Client, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            string uri = GetCompleteURL("Client/Client", null);
            if (_AuthRequestInfo != null)
                Authenticate(ct);
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.CreateHttp(uri);
            request.Method = "PUT";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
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
            AuthInfo authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value != null)
                request.Headers.Add(authInfo.Header, authInfo.Value);
            // The ServicePoint is shared by requests to the same host, so this also turns off
            // 100-Continue for those requests. It must be set before the body is written.
            request.ServicePoint.Expect100Continue = false;
            // The body is sent before GetResponse, so every header has to be set by this point.
            SendRequestBody(request, Client);
            try
            {
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, response);
                    // A 2xx response returns silently; other statuses that reach here without a
                    // WebException are turned into an ApiException.
                    HandleHttpErrors(response);
                }
            }
            catch (WebException ex)
            {
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }

        /// <summary>
        /// Async twin of ClientPutClient; the body is written through SendRequestBodyAsync and so
        /// is fully built in memory first.
        /// </summary>
        public async Task ClientPutClientAsync(torbeZo.MetierClient.Client Client, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            string uri = GetCompleteURL("Client/Client", null);
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.CreateHttp(uri);
            request.Method = "PUT";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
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
            AuthInfo authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value != null)
                request.Headers.Add(authInfo.Header, authInfo.Value);
            request.ServicePoint.Expect100Continue = false;
            await SendRequestBodyAsync(request, Client).ConfigureAwait(false);
            try
            {
                using (HttpWebResponse response = await request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, response);
                    await HandleHttpErrorsAsync(response).ConfigureAwait(false);
                }
            }
            catch (WebException ex)
            {
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }

        /// <summary>
        /// Same request flow as ClientGetClient, but on "Client/Clients", and the JSON response is
        /// read as a list.
        /// </summary>
        public List<torbeZo.MetierClient.Client> ClientGetClients(Nullable<DateTime> DateRef = default, Nullable<long> NoMembre = default, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            QueryArg[] queryArgs = new QueryArg[] {
                new QueryArg() { Name = "DateRef", Value = DateRef },
                new QueryArg() { Name = "NoMembre", Value = NoMembre } };
            string uri = GetCompleteURL("Client/Clients", queryArgs);
            if (_AuthRequestInfo != null)
                Authenticate(ct);
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.CreateHttp(uri);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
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
            AuthInfo authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value != null)
                request.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, response);
                    return this.HandleHttpResponse<List<torbeZo.MetierClient.Client>>(response, apiArgs);
                }
            }
            catch (WebException ex)
            {
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }

        /// <summary>
        /// Async twin of ClientGetClients; the response is fully read into a string before the list
        /// is deserialized.
        /// </summary>
        public async Task<List<torbeZo.MetierClient.Client>> ClientGetClientsAsync(Nullable<DateTime> DateRef = default, Nullable<long> NoMembre = default, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
        {
            QueryArg[] queryArgs = new QueryArg[] {
                new QueryArg() { Name = "DateRef", Value = DateRef },
                new QueryArg() { Name = "NoMembre", Value = NoMembre } };
            string uri = GetCompleteURL("Client/Clients", queryArgs);
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.CreateHttp(uri);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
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
            AuthInfo authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value != null)
                request.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                using (HttpWebResponse response = await request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, response);
                    return await this.HandleHttpResponseAsync<List<torbeZo.MetierClient.Client>>(response, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException ex)
            {
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
    }
}

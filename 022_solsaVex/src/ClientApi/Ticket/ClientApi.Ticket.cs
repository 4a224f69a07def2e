/*
 * Wraps a REST ticket service over HttpWebRequest. Each public endpoint method builds its URL with
 * GetCompleteURL, runs the shared-key handshake first if credentials are pending, and creates the
 * request with CreateApiRequest, which adds the stored auth header. It then writes an optional
 * body and either deserializes the JSON reply or hands the response stream to a callback.
 * Authentication state lives in two fields: _AuthRequestInfo holds pending shared-key credentials,
 * and _AuthInfo holds the header and the pinned thumbprint used on every request. The certificate
 * callback records the server thumbprint for the handshake, which checks it against an HMAC
 * returned by the server before installing the final header. Init must have run before any
 * endpoint call, since URLs and serialization depend on the base URL and serializer it sets.
 */
namespace solsaVex.ClientApi.Ticket { 
	using ApiPolaris.Ticket.Ticket;
	using System;
	using System.Globalization;
	using System.IO;
	using System.Net;
	using System.Net.Security;
	using System.Text;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Web;
	using System.Security.Cryptography;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;
	using TemplateObjet.API;

	/// <summary>
	/// Disposal only clears the _Inited flag. No request or response outlives a call, because each
	/// endpoint method opens and closes its own response.
	/// </summary>
	public class ClientTicket : IDisposable {
		/// <summary>
		/// API REST tickets
		/// </summary>

		private bool _Inited;
		/// <summary>
		/// Base for every URL. Its Host and Port are also what the certificate callback accepts,
		/// and an "http" scheme makes SetCredentials drop the shared key.
		/// </summary>
		private Uri _BaseUrl;
		private JsonSerializer _Serializer;
		/// <summary>
		/// A non-null value means a shared-key handshake is pending. Endpoint methods test it
		/// before each call, and only a successful handshake clears it.
		/// </summary>
		private AuthRequestInfo _AuthRequestInfo;
		/// <summary>
		/// Header name, header value and pinned thumbprint. Every request reads this field when it
		/// is created, and the certificate callback reads it at TLS time.
		/// </summary>
		private AuthInfo _AuthInfo;
		/// <summary>
		/// When non-null, supplies the handshake URL in place of the default proof endpoint built
		/// from the guid.
		/// </summary>
		private AuthenticateURLGetter GetAuthenticateCallback;
		/// <summary>
		/// Count of one, so only one handshake runs at a time. A waiter re-reads _AuthRequestInfo
		/// after entering and returns at once if another caller already completed the handshake.
		/// </summary>
		private SemaphoreSlim _AuthMutex = new SemaphoreSlim(1, 1);

		private string _UserAgent = "Vega API-Rester v1";
		/// <summary>
		/// Milliseconds, applied to both Timeout and ReadWriteTimeout of each new request.
		/// </summary>
		private int _DefaultTimeout = 600000;  // 10 minutes
		/// <summary>
		/// When true, CreateApiRequest installs CustomCertificateValidation on each request. The
		/// handshake requests install it regardless of this flag.
		/// </summary>
		private bool _CustomCertValidation = true;
		/// <summary>
		/// Header that carries "uid/secret" when no shared key is used.
		/// </summary>
		private string _HttpHeaderApiKey = "X-API-Key";
		public ClientTicket() {
		}
		public ClientTicket(Uri host)
			: this() {
			Init(host);
		}
		public ClientTicket(string host)
			: this(new Uri(host)) {
		}
		public void Dispose() {
			Close();
		}

		private void Close() {
			if ( _Inited) {
				_Inited = false;
			}
		}
		/// <summary>
		/// Resets the flag and rebuilds the serializer, but leaves authentication fields untouched,
		/// so credentials set earlier survive a re-Init. The serializer's ISO date format and
		/// default-value inclusion govern both JSON bodies and non-primitive query values.
		/// </summary>
		public void Init(Uri host) {
			Close();
			_BaseUrl = host;
			_Serializer = new JsonSerializer();
			_Serializer.DateFormatHandling = DateFormatHandling.IsoDateFormat;
			_Serializer.DefaultValueHandling = DefaultValueHandling.Include;
			_Inited = true;
		}

		/// <summary>
		/// Convert.ToInt32 rounds the total, so 90 seconds gives 90000 and 1.6 ms gives 2. A span
		/// beyond int range makes Convert throw OverflowException. Only requests created after the
		/// call see the new value.
		/// </summary>
		public void SetTimeout(TimeSpan? ts) {
			if (ts != null)
				_DefaultTimeout = Convert.ToInt32(ts.Value.TotalMilliseconds);
			else
				_DefaultTimeout = 600000; //10 minutes
		}

		public void SetSessionToken(string token) {
			// Discarding the pending handshake means the token header is used as given. The new
			// AuthInfo has no thumbprint, so any earlier pin is dropped.
			_AuthRequestInfo = null;
			_AuthInfo = new AuthInfo("X-API-Token", token, null);
		}

		public void SetCredentials(string uid, string secret, string sharedKey = null) {
			// Over plain http no server certificate exists to prove, so the shared key is ignored
			// and the plain key header path below is taken.
			if (_BaseUrl?.Scheme == "http")
				sharedKey = null;

			// With a shared key, only the pending request is stored, and _AuthInfo keeps its old
			// value until the handshake succeeds. Convert.FromBase64String throws FormatException
			// on text that is not valid base64.
			if (sharedKey != null) {
				_AuthRequestInfo = new AuthRequestInfo() {
					Guid = uid,
					Secret = secret,
					SharedKey = Convert.FromBase64String(sharedKey),
				};
				return;
			}
			_AuthRequestInfo = null;
			// Header value is uid and secret joined by a slash, for example "abc" and "xyz" give
			// "abc/xyz". The current pinned thumbprint is carried over.
			var authid = uid + "/" + secret;
			_AuthInfo = new AuthInfo(_HttpHeaderApiKey, authid, _AuthInfo?.AuthorizedCertThumbprint);
		}

		/// <summary>
		/// Runs during the TLS handshake of each request that installed it. It rejects senders that
		/// are not HttpWebRequest and any host or port other than the base URL's.
		/// </summary>
		private bool CustomCertificateValidation(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) {
			HttpWebRequest request = sender as HttpWebRequest;
			if (request == null)
				return false;
			if (request.RequestUri.Host != _BaseUrl.Host || request.RequestUri.Port != _BaseUrl.Port)
				return false; // that's not us

			// On the proof endpoint the certificate is accepted whatever its chain status, and its
			// uppercase hex thumbprint is stored in the pending request. Authenticate then
			// compares that thumbprint with the HMAC sent back by the server.
			if ((request.RequestUri.AbsolutePath == "/api/Core/App/SharedKeyProof")) {
				var requestInfo = _AuthRequestInfo;
				if (requestInfo != null)
					requestInfo.CertificateThumbprint = certificate.GetCertHashString().ToUpper();
				return true;
			}
			// Outside the proof endpoint the decision rests on host, port and the pinned
			// thumbprint. With no pin, the normal chain check (sslPolicyErrors) decides.
			var authInfo = _AuthInfo;
			// The comparison is uppercase on both sides, because SetPinnedCertificate uppercases
			// the pin. A matching pin accepts the certificate even when the chain has errors.
			if (authInfo != null && authInfo.AuthorizedCertThumbprint == certificate.GetCertHashString().ToUpper()) {
				return true; // the remote cert is the one we have pinned
			}
			// Once a pin is set, a certificate that does not match it is rejected even if its
			// chain is valid.
			if ((authInfo == null || authInfo.AuthorizedCertThumbprint == null) && sslPolicyErrors == System.Net.Security.SslPolicyErrors.None) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// A null fingerprint clears the pin. With no auth yet, a placeholder header is created to
		/// hold the pin, and CreateApiRequest then sends that header on every request.
		/// </summary>
		public void SetPinnedCertificate(string fingerprint) {
			if (fingerprint != null)
				fingerprint = fingerprint.ToUpper();

			var authInfo = _AuthInfo;
			if (authInfo == null) {
                _AuthInfo = new AuthInfo("X-Comments", "binding", fingerprint);
            }
            else {
                // Mutates the shared instance in place. The callback reads _AuthInfo when it runs,
                // so later TLS handshakes use the new pin.
                authInfo.AuthorizedCertThumbprint = fingerprint;
            }
		}


		/// <summary>
		/// Synchronous handshake. It takes the mutex, re-checks the pending info and sends a GET to
		/// the proof URL, during which the callback records the server thumbprint. It then compares
		/// the body with the Base64 of HMAC-SHA256 keyed by SharedKey over the UTF-8 thumbprint. On
		/// a match, _AuthInfo becomes the key header pinned to that thumbprint. On any exception
		/// the pending info stays, so the next endpoint call retries.
		/// </summary>
		private void Authenticate(System.Threading.CancellationToken ct = default(System.Threading.CancellationToken)) {
			_AuthMutex.Wait(ct);
			try {
				var info = _AuthRequestInfo;
				if (info == null)
					return;
				var url = GetAuthenticateCallback != null
					? GetAuthenticateCallback(info)
					: GetCompleteURL("/api/Core/App/SharedKeyProof", new[] { new QueryArg { Name = "guid", Value = info.Guid } });
				var request = WebRequest.CreateHttp(url);
				request.Timeout = _DefaultTimeout;
				request.ReadWriteTimeout = _DefaultTimeout;
				request.UserAgent = _UserAgent;
				request.Accept = "application/json";
                request.KeepAlive = false;
                request.AllowAutoRedirect = false;
                // The thumbprint is recorded only when this callback runs, which requires a TLS
                // handshake on this request. If none happens, CertificateThumbprint stays null and
                // the check below throws.
                request.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);


                // An existing header, such as a placeholder pin or an earlier session's key, is
                // sent with the handshake as well.
                var authInfo = _AuthInfo;
                if (authInfo != null) { 
                    request.Headers.Add(authInfo.Header, authInfo.Value);
                }    

				request.Method = "GET";
				string str;
				// GetResponse throws WebException for error statuses, and nothing here catches it,
				// so it reaches the caller unconverted. A 2xx body is returned as raw text.
				using (var task = (request.GetResponse() as HttpWebResponse)) {
                    var result = HandleHttpResponseString(task, null);
                    str = result;

                }
				// An empty body or the literal text null is treated as an unknown guid.
				if (str == null || str == "" || str == "null") {
					throw new Exception("L'identifiant n'a pas été reconnu par le service");
				}
				if (_AuthRequestInfo != null) {
					if (info.CertificateThumbprint == null)
						throw new Exception("Impossible de lire le certificat distant !");

					// A 32-byte HMAC encodes to 44 Base64 characters ending in one "=". The
					// comparison is exact against the raw body, so surrounding quotes or
					// whitespace make it fail.
					using (var hmac = new System.Security.Cryptography.HMACSHA256(info.SharedKey)) {
						if (str != System.Convert.ToBase64String(hmac.ComputeHash(System.Text.Encoding.UTF8.GetBytes(info.CertificateThumbprint)))) {
							throw new Exception("Le certificat présenté par le service n'est pas homologué !");
						}
					}
					// The final header pins the proven thumbprint, so later requests pass the
					// callback through the pin branch.
					_AuthInfo = new AuthInfo("X-API-Key", info.Guid + "/" + info.Secret, info.CertificateThumbprint);
				}
				// Cleared only after every check passed, which ends the pending state for all
				// endpoint methods.
				_AuthRequestInfo = null;
			} finally {
				_AuthMutex.Release();
			}
		}

		private delegate string AuthenticateURLGetter(AuthRequestInfo info);

		private string GetCompleteURL(string endpoint, QueryArg[] args = null) {
			var r = new StringBuilder();
			if ( !endpoint.StartsWith("/")) {
                r.Append(_BaseUrl);
				if ( !_BaseUrl.AbsolutePath.EndsWith("/"))
					r.Append("/");
				r.Append(endpoint);
			} else {
				r.Append(new Uri(_BaseUrl, endpoint));
			}
			// Each argument is prefixed with "&", so CodePin 42 yields
			// "...Ticket/Ticket?&CodePin=42". Arguments with a null value are left out entirely.
			// No second "?" is added when the endpoint already has one. Names and values are
			// escaped with EscapeDataString.
			if (args != null && args.Length > 0) {
				if (!endpoint.Contains("?"))
					r.Append("?");
                foreach ( var arg in args) {
                    if ( arg.Value != null ) {
					    r.Append("&");
					    r.Append(Uri.EscapeDataString(arg.Name));
					    r.Append("=");
						r.Append(Uri.EscapeDataString(arg.GetValueString(_Serializer)));
					}
				}
			}
			return r.ToString();
		}

		/// <summary>
		/// The callback writes the raw body. Disposing the args closes the request stream, which
		/// ends the upload before a response is requested.
		/// </summary>
		protected void SendRequestStream(HttpWebRequest request, SendStreamCallback callback ) {
			if (callback != null) {
				using (var args = new SendStreamCallbackArgs(request)) {
					callback(args);
				}
			}
		}

		/// <summary>
		/// Picks the encoding by runtime type. Null sends no body but sets a JSON content type, and
		/// a string goes as UTF-8 text/plain. Other non-primitive values, including decimal and
		/// DateTime, are JSON-serialized. Primitives such as int, bool or double are written as
		/// invariant text with no content type set, so 3.5 becomes "3.5", never "3,5".
		/// </summary>
		protected void SendRequestBody(HttpWebRequest request, object obj) {
			if (obj == null) {
				request.ContentType = "application/json";
				return;
			}
			var s = obj as string;
			if (s != null) {
				request.ContentType = "text/plain; charset=utf-8";
				using (var outStream = request.GetRequestStream()) {
					var bodyartucle = Encoding.UTF8.GetBytes(s);
					outStream.Write(bodyartucle, 0, bodyartucle.Length);
				}
				return;
			}
			if (!obj.GetType().IsPrimitive) {
				request.ContentType = "application/json; charset=utf-8";
				using (var outStream = request.GetRequestStream()) {
					// UTF8Encoding(false) writes no byte-order mark ahead of the JSON.
					using (var bodyWriter = new StreamWriter(outStream, new UTF8Encoding(false))) {
						_Serializer.Serialize(bodyWriter, obj);
					}
				}
				return;
			}
			using (var outStream = request.GetRequestStream()) {
				var bodyartucle = Encoding.UTF8.GetBytes(Convert.ToString(obj, System.Globalization.CultureInfo.InvariantCulture));
				outStream.Write(bodyartucle, 0, bodyartucle.Length);
			}
		}

		/// <summary>
		/// Any status outside the 2xx range is turned into ApiException. A null
		/// response returns quietly so callers can fall back to rethrowing the original exception.
		/// </summary>
		private void HandleHttpErrors(HttpWebResponse httpResponse) {
			if (httpResponse == null)
				return; // nothing to do
			// The whole body is read before classifying it. Text starting with "{" is parsed as
			// RestApiError and its Message is appended. Anything else, including JSON preceded by
			// whitespace, is appended raw.
			if ((int)httpResponse.StatusCode < 200 || (int)httpResponse.StatusCode > 299) {
				var msg = String.Format("Le serveur a renvoyé une erreur {0}", (int)httpResponse.StatusCode);
				string s;
				using (var bodyStream = httpResponse.GetResponseStream()) {
					using (var bodyReader = new StreamReader(bodyStream)) {
						s = bodyReader.ReadToEnd();
					}
				}
				if (s.StartsWith("{")) {
					var error = _Serializer.Deserialize<RestApiError>(new JsonTextReader(new StringReader(s)));
					throw new ApiException(httpResponse.StatusCode, msg + " : " + error.Message, error);
				} else { // maybe the endpoint is unimplemented, so the response will be HTML
					throw new ApiException(httpResponse.StatusCode, msg + " : " + s, null);
				}
			}
		}

		/// <summary>
		/// Called before the body is handled, so the headers are captured even when
		/// HandleHttpErrors then throws for a non-2xx status that reached it.
		/// </summary>
		private void FillTransferInfo(RestJsonApiResponseInfo xferInfo, HttpWebResponse httpResponse ) {
			xferInfo.Headers = httpResponse.Headers;
		}
		/// <summary>
		/// Returns the body as raw text, which the handshake needs for its exact HMAC comparison.
		/// </summary>
		private  string HandleHttpResponseString(HttpWebResponse httpResponse, RestJsonApiArgs args ) {
			HandleHttpErrors(httpResponse);
			using (var bodyStream = httpResponse.GetResponseStream()) {
				using (var bodyReader = new StreamReader(bodyStream)) {
					var json = bodyReader.ReadToEnd();
					return json;
				}
			}
		}
		/// <summary>
		/// The stream is closed as soon as the callback returns, so the callback must finish
		/// reading within its call. Without a callback the body is discarded unread.
		/// </summary>
		private void HandleHttpResponseStream(HttpWebResponse httpResponse, ReceiveStreamCallback receiveCallback , RestJsonApiArgs args ) {
			HandleHttpErrors(httpResponse);
			using (var bodyStream = httpResponse.GetResponseStream()) {
				if (receiveCallback != null) {
					receiveCallback(new ReceiveStreamCallbackArgs(httpResponse, bodyStream));
				}
			}
		}
		/// <summary>
		/// Deserializes straight from the response stream without buffering the whole body in a
		/// string.
		/// </summary>
		private ResponseType HandleHttpResponse<ResponseType>(HttpWebResponse httpResponse, RestJsonApiArgs args ) {
			HandleHttpErrors(httpResponse);
			using (var bodyStream = httpResponse.GetResponseStream()) {
				using (var bodyReader = new StreamReader(bodyStream)) {
					using (var jsonReader = new JsonTextReader(bodyReader)) {
						var results = _Serializer.Deserialize<ResponseType>(jsonReader);
						return results;
					}
				}
			}
		}

		#region async methods

		/// <summary>
		/// Same steps as Authenticate, but awaited. Both use the same mutex, so sync and async
		/// handshakes exclude each other.
		/// </summary>
		private async Task AuthenticateAsync(CancellationToken ct = default(CancellationToken)) {
			await _AuthMutex.WaitAsync(ct).ConfigureAwait(false);
			try {
				var info = _AuthRequestInfo;
				if (info == null)
					return;
				var url = GetAuthenticateCallback != null
					? GetAuthenticateCallback(info)
					: GetCompleteURL("/api/Core/App/SharedKeyProof", new[] { new QueryArg { Name = "guid", Value = info.Guid } });
				var request = WebRequest.CreateHttp(url);
				request.Timeout = _DefaultTimeout;
				request.ReadWriteTimeout = _DefaultTimeout;
				request.UserAgent = _UserAgent;
				request.Accept = "application/json";
                request.KeepAlive = false;
                request.AllowAutoRedirect = false;
				request.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);

                var authInfo = _AuthInfo;
                if (authInfo != null) {
                    request.Headers.Add(authInfo.Header, authInfo.Value);
                }

				request.Method = "GET";
				string str;
				using (var task = (await request.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse) {
                    var result = HandleHttpResponseString(task, null);
                    str = result;

                }
				if (str == null || str == "" || str == "null") {
					throw new Exception("L'identifiant n'a pas été reconnu par le service");
				}
				if (_AuthRequestInfo != null) {
					if (info.CertificateThumbprint == null)
						throw new Exception("Impossible de lire le certificat distant !");
					using (var hmac = new System.Security.Cryptography.HMACSHA256(info.SharedKey)) {
						if (str != System.Convert.ToBase64String(hmac.ComputeHash(System.Text.Encoding.UTF8.GetBytes(info.CertificateThumbprint)))) {
							throw new Exception("Le certificat présenté par le service n'est pas homologué !");
						}
					}
                    _AuthInfo = new AuthInfo("X-API-Key", info.Guid + "/" + info.Secret, info.CertificateThumbprint );
                }
				_AuthRequestInfo = null;
			} finally {
				_AuthMutex.Release();
			}
		}

		protected async Task SendRequestStreamAsync(HttpWebRequest request, SendStreamAsyncCallback callback) {
			if (callback != null) {
				using (var args = new SendStreamCallbackArgs(request)) {
					await callback(args).ConfigureAwait(false);
				}
			}
		}

		/// <summary>
		/// Same type rules as SendRequestBody. For JSON the object is first serialized into a
		/// string, so only the network write is awaited. The StreamWriter uses its default UTF-8
		/// encoding without a byte-order mark.
		/// </summary>
		protected async Task SendRequestBodyAsync(HttpWebRequest request, object obj) {
			if (obj == null) {
				request.ContentType = "application/json";
				return;
			}
			var s = obj as string;
			if (s != null) {
				request.ContentType = "text/plain; charset=utf-8";
				using (var outStream = await request.GetRequestStreamAsync().ConfigureAwait(false)) {
					var bodyArticle = Encoding.UTF8.GetBytes(s);
					await outStream.WriteAsync(bodyArticle, 0, bodyArticle.Length).ConfigureAwait(false);
				}
				return;
			}
			if (!obj.GetType().IsPrimitive) {
				request.ContentType = "application/json; charset=utf-8";
				using (var outStream = await request.GetRequestStreamAsync().ConfigureAwait(false)) {
					using (var bodyWriter = new StreamWriter(outStream)) {
						var bodySB = new StringBuilder();
						using (var sw = new StringWriter(bodySB)) {
							_Serializer.Serialize(sw, obj);
						}
						await bodyWriter.WriteAsync(bodySB.ToString()).ConfigureAwait(false);
					}
				}
				return;
			}
			using (var outStream = await request.GetRequestStreamAsync().ConfigureAwait(false)) {
				var bodyArticle = Encoding.UTF8.GetBytes(Convert.ToString(obj, System.Globalization.CultureInfo.InvariantCulture));
				await outStream.WriteAsync(bodyArticle, 0, bodyArticle.Length);
			}
		}

		/// <summary>
		/// Same status and body rules as HandleHttpErrors, with the error body read asynchronously.
		/// </summary>
		private async Task HandleHttpErrorsAsync(HttpWebResponse httpResponse) {
			if (httpResponse == null)
				return; // nothing to do
			if ((int)httpResponse.StatusCode < 200 || (int)httpResponse.StatusCode > 299) {
				var msg = String.Format("Le serveur a renvoyé une erreur {0}", (int)httpResponse.StatusCode);
				string s;
				using (var bodyStream = httpResponse.GetResponseStream()) {
					using (var bodyReader = new StreamReader(bodyStream)) {
						s = await bodyReader.ReadToEndAsync().ConfigureAwait(false);
					}
				}
				if (s.StartsWith("{")) {
					var error = _Serializer.Deserialize<RestApiError>(new JsonTextReader(new StringReader(s)));
					throw new ApiException(httpResponse.StatusCode, msg + " : " + error.Message, error);
				} else { // maybe the endpoint is unimplemented, so the response will be HTML
					throw new ApiException(httpResponse.StatusCode, msg + " : " + s, null);
				}
			}
		}

		private async Task<string> HandleHttpResponseStringAsync(HttpWebResponse httpResponse, RestJsonApiArgs args ) {
			await HandleHttpErrorsAsync(httpResponse).ConfigureAwait(false);
			using (var bodyStream = httpResponse.GetResponseStream()) {
				using (var bodyReader = new StreamReader(bodyStream)) {
					var json = await bodyReader.ReadToEndAsync().ConfigureAwait(false);
					return json;
				}
			}
		}
		private async Task HandleHttpResponseStreamAsync(HttpWebResponse httpResponse, ReceiveStreamAsyncCallback receiveCallback, RestJsonApiArgs args ) {
			await HandleHttpErrorsAsync(httpResponse).ConfigureAwait(false);
			using (var bodyStream = httpResponse.GetResponseStream()) {
				if (receiveCallback != null) {
					await receiveCallback(new ReceiveStreamCallbackArgs(httpResponse, bodyStream)).ConfigureAwait(false);
				}
			}
		}
		/// <summary>
		/// Unlike the sync version, the whole body is read into a string before deserializing, so
		/// large replies are held fully in memory.
		/// </summary>
		private async Task<ResponseType> HandleHttpResponseAsync<ResponseType>(HttpWebResponse httpResponse, RestJsonApiArgs args ) {
			await HandleHttpErrorsAsync(httpResponse).ConfigureAwait(false);
			using (var bodyStream = httpResponse.GetResponseStream()) {
				using (var bodyReader = new StreamReader(bodyStream)) {
					using (var jsonReader = new JsonTextReader(new StringReader(await bodyReader.ReadToEndAsync().ConfigureAwait(false)))) {
						var results = _Serializer.Deserialize<ResponseType>(jsonReader);
						return results;
					}
				}
			}
		}
		#endregion

		#region Ticket endpoints

		/// <summary>
		/// Builds a keep-alive request with the default timeout, after which per-call apiArgs may
		/// override the timeout and buffering settings. The auth header is read at this moment,
		/// which is why endpoint methods run the handshake before calling here. A null header Value
		/// means no header is sent.
		/// </summary>
		private HttpWebRequest CreateApiRequest(string url, string method, RestJsonApiArgs apiArgs) {
			var request = WebRequest.CreateHttp(url);
			request.Method = method;
			request.KeepAlive = true;
			request.Timeout = _DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			// Zero means no wait for a 100-Continue reply. The POST methods also turn
			// Expect100Continue off on the service point.
			request.ContinueTimeout = 0;
			request.UserAgent = _UserAgent;
			request.Accept = "application/json";
			request.AllowAutoRedirect = false;
			if (_CustomCertValidation)
				request.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
			}
			var authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
				request.Headers.Add(authInfo.Header, authInfo.Value);
			return request;
		}

		/// <summary>
		/// Pattern shared by all endpoint methods. A WebException from GetResponse passes its
		/// response to HandleHttpErrors, which turns it into ApiException with the server message.
		/// With no response, such as a timeout, that call returns and the original WebException is
		/// rethrown. The handshake runs outside the try, and ct reaches only its mutex wait, not
		/// the HTTP request.
		/// </summary>
		public TicketInfo TicketGetTicket(int CodePin, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null) {
			// An int value becomes invariant decimal text in the query, so 42 gives "CodePin=42".
			var queryArgs = new[] { new QueryArg { Name = "CodePin", Value = CodePin } };
			var url = GetCompleteURL("Ticket/Ticket", queryArgs);
			if (_AuthRequestInfo != null)
				Authenticate(ct);
			var request = CreateApiRequest(url, "GET", apiArgs);
			try {
				using (var response = request.GetResponse() as HttpWebResponse) {
					if (apiArgs != null && apiArgs.XferInfo != null)
						FillTransferInfo(apiArgs.XferInfo, response);
					return HandleHttpResponse<TicketInfo>(response, apiArgs);
				}
			} catch (WebException ex) {
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async mirror of TicketGetTicket. ct is observed only while waiting for the handshake
		/// mutex.
		/// </summary>
		public async Task<TicketInfo> TicketGetTicketAsync(int CodePin, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null) {
			var queryArgs = new[] { new QueryArg { Name = "CodePin", Value = CodePin } };
			var url = GetCompleteURL("Ticket/Ticket", queryArgs);
			if (_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);
			var request = CreateApiRequest(url, "GET", apiArgs);
			try {
				using (var response = (await request.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse) {
					if (apiArgs != null && apiArgs.XferInfo != null)
						FillTransferInfo(apiArgs.XferInfo, response);
					return await HandleHttpResponseAsync<TicketInfo>(response, apiArgs).ConfigureAwait(false);
				}
			} catch (WebException ex) {
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}
		}

		/// <summary>
		/// ServicePoint is shared by requests to the same host, so turning Expect100Continue off
		/// here persists for them. The body is written before the try, so a WebException raised
		/// during the upload is not converted to ApiException.
		/// </summary>
		public TicketInfo TicketPostTicketActif(TicketInfo ticketParam, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null) {
			var url = GetCompleteURL("Ticket/TicketActif", null);
			if (_AuthRequestInfo != null)
				Authenticate(ct);
			var request = CreateApiRequest(url, "POST", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			// A null ticketParam sends no body, only a JSON content type.
			SendRequestBody(request, ticketParam);
			try {
				using (var response = request.GetResponse() as HttpWebResponse) {
					if (apiArgs != null && apiArgs.XferInfo != null)
						FillTransferInfo(apiArgs.XferInfo, response);
					return HandleHttpResponse<TicketInfo>(response, apiArgs);
				}
			} catch (WebException ex) {
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async mirror of TicketPostTicketActif, with the body written asynchronously.
		/// </summary>
		public async Task<TicketInfo> TicketPostTicketActifAsync(TicketInfo ticketParam, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null) {
			var url = GetCompleteURL("Ticket/TicketActif", null);
			if (_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);
			var request = CreateApiRequest(url, "POST", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			await SendRequestBodyAsync(request, ticketParam).ConfigureAwait(false);
			try {
				using (var response = (await request.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse) {
					if (apiArgs != null && apiArgs.XferInfo != null)
						FillTransferInfo(apiArgs.XferInfo, response);
					return await HandleHttpResponseAsync<TicketInfo>(response, apiArgs).ConfigureAwait(false);
				}
			} catch (WebException ex) {
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}
		}

		/// <summary>
		/// Streams a PDF to the callback. noticket goes as invariant digits, while a null signature
		/// is omitted from the query altogether.
		/// </summary>
		public void TicketGetTicketCadeauxPDF(ReceiveStreamCallback callback, long noticket, string signature, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null) {
			var queryArgs = new[] { new QueryArg { Name = "noticket", Value = noticket }, new QueryArg { Name = "signature", Value = signature } };
			var url = GetCompleteURL("Ticket/TicketCadeauxPDF", queryArgs);
			if (_AuthRequestInfo != null)
				Authenticate(ct);
			var request = CreateApiRequest(url, "GET", apiArgs);
			try {
				using (var response = request.GetResponse() as HttpWebResponse) {
					if (apiArgs != null && apiArgs.XferInfo != null)
						FillTransferInfo(apiArgs.XferInfo, response);
					// The callback receives the raw response stream, which is closed once it
					// returns.
					HandleHttpResponseStream(response, callback, apiArgs);
				}
			} catch (WebException ex) {
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async mirror. The callback's Task is awaited before the response is disposed.
		/// </summary>
		public async Task TicketGetTicketCadeauxPDFAsync(ReceiveStreamAsyncCallback callback, long noticket, string signature, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null) {
			var queryArgs = new[] { new QueryArg { Name = "noticket", Value = noticket }, new QueryArg { Name = "signature", Value = signature } };
			var url = GetCompleteURL("Ticket/TicketCadeauxPDF", queryArgs);
			if (_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);
			var request = CreateApiRequest(url, "GET", apiArgs);
			try {
				using (var response = (await request.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse) {
					if (apiArgs != null && apiArgs.XferInfo != null)
						FillTransferInfo(apiArgs.XferInfo, response);
					await HandleHttpResponseStreamAsync(response, callback, apiArgs).ConfigureAwait(false);
				}
			} catch (WebException ex) {
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}
		}

		/// <summary>
		/// email goes in the query and the ticket in the JSON body. The JSON reply is deserialized
		/// as a bool.
		/// </summary>
		public bool TicketPostTicketEmail(TicketInfo ticketParam, string email, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null) {
			var queryArgs = new[] { new QueryArg { Name = "email", Value = email } };
			var url = GetCompleteURL("Ticket/TicketEmail", queryArgs);
			if (_AuthRequestInfo != null)
				Authenticate(ct);
			var request = CreateApiRequest(url, "POST", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			SendRequestBody(request, ticketParam);
			try {
				using (var response = request.GetResponse() as HttpWebResponse) {
					if (apiArgs != null && apiArgs.XferInfo != null)
						FillTransferInfo(apiArgs.XferInfo, response);
					return HandleHttpResponse<bool>(response, apiArgs);
				}
			} catch (WebException ex) {
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async mirror of TicketPostTicketEmail.
		/// </summary>
		public async Task<bool> TicketPostTicketEmailAsync(TicketInfo ticketParam, string email, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null) {
			var queryArgs = new[] { new QueryArg { Name = "email", Value = email } };
			var url = GetCompleteURL("Ticket/TicketEmail", queryArgs);
			if (_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);
			var request = CreateApiRequest(url, "POST", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			await SendRequestBodyAsync(request, ticketParam).ConfigureAwait(false);
			try {
				using (var response = (await request.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse) {
					if (apiArgs != null && apiArgs.XferInfo != null)
						FillTransferInfo(apiArgs.XferInfo, response);
					return await HandleHttpResponseAsync<bool>(response, apiArgs).ConfigureAwait(false);
				}
			} catch (WebException ex) {
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}
		}

		/// <summary>
		/// Same flow as TicketGetTicketCadeauxPDF, aimed at a different path.
		/// </summary>
		public void TicketGetTicketPDF(ReceiveStreamCallback callback, long noticket, string signature, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null) {
			var queryArgs = new[] { new QueryArg { Name = "noticket", Value = noticket }, new QueryArg { Name = "signature", Value = signature } };
			var url = GetCompleteURL("Ticket/TicketPDF", queryArgs);
			if (_AuthRequestInfo != null)
				Authenticate(ct);
			var request = CreateApiRequest(url, "GET", apiArgs);
			try {
				using (var response = request.GetResponse() as HttpWebResponse) {
					if (apiArgs != null && apiArgs.XferInfo != null)
						FillTransferInfo(apiArgs.XferInfo, response);
					HandleHttpResponseStream(response, callback, apiArgs);
				}
			} catch (WebException ex) {
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async mirror of TicketGetTicketPDF.
		/// </summary>
		public async Task TicketGetTicketPDFAsync(ReceiveStreamAsyncCallback callback, long noticket, string signature, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null) {
			var queryArgs = new[] { new QueryArg { Name = "noticket", Value = noticket }, new QueryArg { Name = "signature", Value = signature } };
			var url = GetCompleteURL("Ticket/TicketPDF", queryArgs);
			if (_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);
			var request = CreateApiRequest(url, "GET", apiArgs);
			try {
				using (var response = (await request.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse) {
					if (apiArgs != null && apiArgs.XferInfo != null)
						FillTransferInfo(apiArgs.XferInfo, response);
					await HandleHttpResponseStreamAsync(response, callback, apiArgs).ConfigureAwait(false);
				}
			} catch (WebException ex) {
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}
		}
		#endregion

		#region authentication and query types
		/// <summary>
		/// Header and Value are sent on each request. AuthorizedCertThumbprint is the uppercase hex
		/// pin checked by the certificate callback, where null means no pin.
		/// </summary>
		private class AuthInfo {
			public string Header;
			public string Value;
			public string AuthorizedCertThumbprint;
			public AuthInfo(string header, string value, string authorizedCertThumbprint = null) {
				Header = header;
				Value = value;
				AuthorizedCertThumbprint = authorizedCertThumbprint;
			}
		}

		/// <summary>
		/// SharedKey is the HMAC key. The certificate callback writes CertificateThumbprint during
		/// the handshake, and Authenticate reads it after the response.
		/// </summary>
		private class AuthRequestInfo {
			public byte[] SharedKey;
			public string Guid;
			public string Secret;
			public string CertificateThumbprint;
		}

		protected class QueryArg {
			public string Name;
			public object Value;
			/// <summary>
			/// Null gives "", though GetCompleteURL skips null values before calling this. Strings
			/// pass through unchanged and are escaped by the caller. DateTime uses a fixed pattern
			/// with milliseconds and a UTC offset such as "+02:00". Non-primitives, such as a Guid,
			/// enum or decimal, become JSON text, including quotes where JSON adds them.
			/// </summary>
			public string GetValueString(JsonSerializer serializer) {
				if (Value == null)
					return "";
				if (Value is string)
					return Value as string;
				if (Value is DateTime)
					return ((DateTime)Value).ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz", DateTimeFormatInfo.InvariantInfo);
				if (!Value.GetType().IsPrimitive) {
					var sb = new StringBuilder();
					serializer.Serialize(new StringWriter(sb), Value);
					return sb.ToString();
				}
				return Convert.ToString(Value, CultureInfo.InvariantCulture);
			}
		}
		#endregion

		#region HTTP callbacks
		public delegate void SendStreamCallback(SendStreamCallbackArgs args);
		/// <summary>
		/// The constructor sets an octet-stream content type, which the callback may change before
		/// opening the stream. The stream is opened lazily on first request. With ContentLength
		/// unset, which is negative, chunked sending is switched on because no length is known.
		/// Dispose closes the stream, which finishes the upload.
		/// </summary>
		public class SendStreamCallbackArgs : IDisposable {
			private HttpWebRequest _Request;
			private Stream _RequestStream;
			public HttpWebRequest Request { get { return _Request; } }
			public Stream GetRequestStream() {
				if (_RequestStream == null) {
					if (_Request.ContentLength < 0) {
						_Request.SendChunked = true;
					}
					_RequestStream = _Request.GetRequestStream();
				}
				return _RequestStream;
			}
			public async Task<Stream> GetRequestStreamAsync() {
				if (_RequestStream == null) {
					if (_Request.ContentLength < 0) {
						_Request.SendChunked = true;
					}
					_RequestStream = await _Request.GetRequestStreamAsync().ConfigureAwait(false);
				}
				return _RequestStream;
			}
			public SendStreamCallbackArgs(HttpWebRequest request) {
				_Request = request;
				_Request.ContentType = "application/octet-stream";
			}
			public void Dispose() {
				if (_RequestStream != null) {
					_RequestStream.Dispose();
					_RequestStream = null;
				}
			}
		}

		public delegate Task SendStreamAsyncCallback(SendStreamCallbackArgs args);

		public delegate void ReceiveStreamCallback(ReceiveStreamCallbackArgs args);
		/// <summary>
		/// The stream belongs to the response handler, which disposes it after the callback, so
		/// holding it beyond the callback is not supported.
		/// </summary>
		public class ReceiveStreamCallbackArgs {
			private HttpWebResponse _Response;
			private Stream _ResponseStream;
			public HttpWebResponse Response { get { return _Response; } }
			public Stream ResponseStream { get { return _ResponseStream; } }
			public ReceiveStreamCallbackArgs(HttpWebResponse response, Stream responseStream) {
				_Response = response;
				_ResponseStream = responseStream;
			}
		}

		public delegate Task ReceiveStreamAsyncCallback(ReceiveStreamCallbackArgs args);
		#endregion

	}
}

/*
 * Wraps a barcode-scanning REST service over HttpWebRequest and offers each endpoint in a blocking
 * form and an async form that follow the same path. Each call builds the URL with GetCompleteURL,
 * runs the shared-key handshake if a login is still pending, creates the request with
 * CreateApiRequest, writes the body, then deserializes the reply or turns a non-2xx status into an
 * ApiException. Authentication state lives in two fields: _AuthRequestInfo holds a pending
 * handshake, and _AuthInfo holds the header sent with requests plus an optional pinned certificate
 * thumbprint. Init must run first, because it sets the base URL and the serializer that URL
 * building and bodies depend on. The certificate callback records the server thumbprint during the
 * handshake and later checks certificates against that pin.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System.Runtime.ExceptionServices;
using WebServiceCore.SQL;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using TemplateObjet.API;
using System.Security.Cryptography;
using Newtonsoft.Json;
using ApiPolaris.Barcode.Models;
using ralrifen_GestionStock.Metier.Mouvement.Barre;


#pragma warning disable

namespace solsaVex.ClientApi.Barcode
{
	public class ClientBarcode : IDisposable
	{

		//--------------   MEMBERS   ------------

		private SemaphoreSlim _AuthMutex = new SemaphoreSlim(1, 1);
		/// <summary>
		/// Set by Init and cleared by Close; Close is the only reader.
		/// </summary>
		private bool _Inited = false;

		/// <summary>
		/// Root for every endpoint. It is null until Init runs, and both GetCompleteURL and the
		/// certificate callback dereference it.
		/// </summary>
		private Uri _BaseUrl = null;
		/// <summary>
		/// Created in Init. It is used for JSON request bodies, reply deserialization, error bodies
		/// and non-primitive query values.
		/// </summary>
		private JsonSerializer _Serializer = null;

		/// <summary>
		/// A non-null value means a shared-key login is waiting. The next endpoint call runs
		/// Authenticate, which clears this field only on success.
		/// </summary>
		private AuthRequestInfo _AuthRequestInfo = null;
		/// <summary>
		/// Header name, header value and optional pinned thumbprint for outgoing requests. Most
		/// setters replace the whole object; SetPinnedCertificate edits it in place.
		/// </summary>
		private AuthInfo _AuthInfo = null;
		/// <summary>
		/// Sent as the User-Agent on the handshake and on every API request.
		/// </summary>
		private string _UserAgent = "Vega API-Rester v1";

		/// <summary>
		/// Milliseconds, applied to both Timeout and ReadWriteTimeout. 600000 ms is ten minutes,
		/// and SetTimeout(null) restores this value.
		/// </summary>
		private int _DefaultTimeout = 600000;
		/// <summary>
		/// Nothing in the class changes it, so CreateApiRequest installs
		/// CustomCertificateValidation on every request.
		/// </summary>
		private bool _CustomCertValidation = true;
		/// <summary>
		/// Header name used for uid/secret credentials when no handshake is pending.
		/// </summary>
		private string _HttpHeaderApiKey = "X-API-Key";

		private delegate string AuthenticateURLGetter(AuthRequestInfo info);
		/// <summary>
		/// Optional source for the handshake URL. When it is null, the handshake uses
		/// /api/Core/App/SharedKeyProof with the guid in the query.
		/// </summary>
		private AuthenticateURLGetter GetAuthenticateCallback = null;

		//---------------------------------------







		//--------------   INITIALISATION   -------------

  		public ClientBarcode()
		{
		}


		/// <summary>
		/// Runs Init right away, so the client is ready without a separate call.
		/// </summary>
		public ClientBarcode(Uri host)
			: this()
		{
			Init(host);
		}

		/// <summary>
		/// new Uri throws on a malformed address before Init runs.
		/// </summary>
		public ClientBarcode(string host)
			: this(new Uri(host))
		{
		}

		//---------------------------------------






		//--------------   DESTRUCTION   -------------

		public void Dispose()
		{
			// Dispose and Close do the same thing.
			Close();
		}

  		/// <summary>
  		/// Only resets _Inited. The base URL, serializer, credentials and pin are kept, so a later
  		/// Init reuses the same authentication.
  		/// </summary>
  		private void Close()
		{
			if(_Inited)
			{

				_Inited = false;
			}
		}

		//---------------------------------------








		//--------------   INITIALCONNECTION   -------------


		public void Init(Uri host)
		{
			// Init may be called again to switch hosts. Credentials and any pinned thumbprint
			// carry over unchanged.
			Close();

			_BaseUrl = host;

			_Serializer = new JsonSerializer();
			// Dates in JSON bodies and JSON query values are written as ISO 8601.
			_Serializer.DateFormatHandling = DateFormatHandling.IsoDateFormat;
			// Properties holding default values are still written, so the server receives zeros
			// and false explicitly.
			_Serializer.DefaultValueHandling = DefaultValueHandling.Include;

			_Inited = true;
		}

		/// <summary>
		/// TotalMilliseconds goes through Convert.ToInt32, which rounds and throws
		/// OverflowException above int.MaxValue ms (about 24.8 days). For example, 90 seconds
		/// becomes 90000. Only requests created after this call use the new value.
		/// </summary>
		public void SetTimeout(TimeSpan? ts)
		{
			if(ts != null)
				_DefaultTimeout = Convert.ToInt32(ts.Value.TotalMilliseconds);
			else
				_DefaultTimeout = 600000;
		}

		/// <summary>
		/// Switches to token authentication. It drops any pending handshake and replaces _AuthInfo,
		/// which also discards a pinned thumbprint.
		/// </summary>
		public void SetSessionToken(string token)
		{
			_AuthRequestInfo = null;
			_AuthInfo = new AuthInfo("X-API-Token", token);
		}


		/// <summary>
		/// Takes one of two paths. With a shared key and a non-http base, the credentials wait in
		/// _AuthRequestInfo for the handshake on the next call. Otherwise they become an immediate
		/// "uid/secret" header that keeps any pin already set.
		/// </summary>
		public void SetCredentials(string uid, string secret, string sharedKey = null)
		{
			// This test needs _BaseUrl. If it is called before Init, the shared key is kept
			// whatever the scheme turns out to be.
			if(_BaseUrl != null && _BaseUrl.Scheme == "http")
			{
				// Pas de chiffrement de clé si connexion non-https
				sharedKey = null;
			}

			if(sharedKey != null)
			{
				// Convert.FromBase64String throws FormatException on bad input before the field is
				// assigned, so the previous state stays as it was. In this branch _AuthInfo is
				// left untouched and still goes out with the proof request.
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
				// For example, uid "abc" and secret "xyz" give the header value "abc/xyz".
				string val = uid + "/" + secret;
				_AuthInfo = new AuthInfo(_HttpHeaderApiKey, val, _AuthInfo?.AuthorizedCertThumbprint);
			}
		}

		/// <summary>
		/// Runs during the TLS handshake of each request it is installed on. A sender that is not
		/// an HttpWebRequest, or a request whose host or port differs from the base URL, falls
		/// through to false.
		/// </summary>
		private bool CustomCertificateValidation(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			var req = sender as HttpWebRequest;
			if(req != null && req.RequestUri.Host == _BaseUrl.Host && req.RequestUri.Port == _BaseUrl.Port)
			{
				// La première requête sert à authentifier le certificat de l'agent puis à vérifier qu'il a la clé partagée initiale.
				if(req.RequestUri.AbsolutePath == "/api/Core/App/SharedKeyProof")
				{
					// The field is read into a local because another call can clear it. On this
					// path chain errors are ignored and the thumbprint is just recorded; the HMAC
					// check in Authenticate then decides whether the handshake succeeds.
					var authRequestInfo = _AuthRequestInfo;
					if(authRequestInfo != null)
						authRequestInfo.CertificateThumbprint = certificate.GetCertHashString().ToUpper();
					return true;
				}

				// Une fois authentifié, vérifier que l'on communique avec la bonne cible en comparant l'empreinte du certificat actuellement utilisé
				var authInfo = _AuthInfo;
				// After authentication a certificate passes only when its upper-case hash equals
				// the pinned thumbprint; with no AuthInfo or no pinned thumbprint the normal chain
				// check decides.
				if(authInfo != null && authInfo.AuthorizedCertThumbprint == certificate.GetCertHashString().ToUpper())
					return true;
				if((authInfo == null || authInfo.AuthorizedCertThumbprint == null) && sslPolicyErrors == SslPolicyErrors.None)
					return true;

			}
			return false;
		}

		/// <summary>
		/// Upper-casing makes the value compare equal to GetCertHashString().ToUpper() in the
		/// callback. Passing null removes the pin, and certificates then go back to normal chain
		/// validation.
		/// </summary>
		public void SetPinnedCertificate(string fingerprint)
		{
			if(fingerprint != null)
				fingerprint = fingerprint.ToUpper();

			var authInfo = _AuthInfo;
			if (authInfo == null)
			{
				// With no credentials yet, a placeholder header carries the pin; setting
				// a token later replaces this object and drops the pin.
				_AuthInfo = new AuthInfo("X-Comments", "binding", fingerprint);
			}
			else
			{
				// Edited in place, so the new pin governs certificate checks on later connections
				// without changing the header.
				authInfo.AuthorizedCertThumbprint = fingerprint;
			}
		}

		/// <summary>
		/// Runs the shared-key handshake. Under _AuthMutex it GETs the proof endpoint and expects
		/// the body to be the Base64 HMAC-SHA256 of the server certificate thumbprint, keyed with
		/// the shared key. On a match it installs the uid/secret header pinned to that thumbprint.
		/// The field is re-read inside the lock, so concurrent callers queued behind a successful
		/// handshake return at once. After any exception _AuthRequestInfo stays set, and the next
		/// call tries again.
		/// </summary>
		private void Authenticate(CancellationToken ct = default(CancellationToken))
		{
			// Wait sits outside the try. If ct is cancelled, OperationCanceledException is thrown
			// before the semaphore is taken, so the finally block never releases a slot that was
			// not acquired.
			_AuthMutex.Wait(ct);
			try
			{
				var authRequestInfo = _AuthRequestInfo;
				if (authRequestInfo == null)
					return;

				// The leading "/" makes GetCompleteURL resolve the path against the host root,
				// replacing any path in the base URL.
				var authReq = WebRequest.CreateHttp(GetAuthenticateCallback != null ? GetAuthenticateCallback(authRequestInfo) : GetCompleteURL("/api/Core/App/SharedKeyProof", new QueryArg[] {
								new QueryArg(){ Name = "guid", Value=authRequestInfo.Guid }
						}));
				authReq.Timeout = this._DefaultTimeout;
				authReq.ReadWriteTimeout = this._DefaultTimeout;
				authReq.UserAgent = _UserAgent;
				authReq.Accept = "application/json";
				// With KeepAlive off, this connection is closed after the reply. Later API
				// requests therefore open their own TLS connections and face the pinned-thumbprint
				// check.
				authReq.KeepAlive = false;
				authReq.AllowAutoRedirect = false;


				// Certificat auto-signé => Pas de trust
				authReq.ServerCertificateValidationCallback = CustomCertificateValidation;

				// header X-API-Key
				var authInfo = _AuthInfo;
				// Whatever header is already set (a token, the pin placeholder or an earlier key)
				// goes out with the proof request.
				if (authInfo != null)
				{
					authReq.Headers.Add(authInfo.Header, authInfo.Value);
				}

				authReq.Method = "GET";


				string ret;
				// On a 4xx or 5xx status GetResponse throws WebException. Nothing here catches it,
				// so it propagates as-is, not converted to ApiException.
				using (var resp = (authReq.GetResponse() as HttpWebResponse))
				{
					ret = HandleHttpResponseString(resp, null);
				}

				// An empty body or the JSON literal null means the service did not recognise the
				// guid.
				if (ret == null || ret == "" || ret == "null")
				{
					throw new Exception("L'identifiant n'a pas été reconnu par le service");
				}

				// Tests the field rather than the local copy. If SetSessionToken or SetCredentials
				// without a key cleared it meanwhile, the proof check and header swap are skipped.
				if (_AuthRequestInfo != null)
				{
					// Stays null when the callback never handled the SharedKeyProof path, for
					// example when GetAuthenticateCallback supplies a different URL.
					if (authRequestInfo.CertificateThumbprint == null)
						throw new Exception("Impossible de lire le certificat distant !");

					using (var hmac = new HMACSHA256(authRequestInfo.SharedKey))
					{
						// The reply must equal Base64(HMAC-SHA256(sharedKey, UTF-8 of the
						// upper-case hex thumbprint)). A 32-byte MAC encodes to 44 Base64
						// characters, and the body is compared verbatim.
						if (ret != Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(authRequestInfo.CertificateThumbprint))))
							throw new Exception("Le certificat présenté par le service n'est pas homologué !");
					}

					// From here on, requests carry uid/secret under X-API-Key. With the pin set,
					// the callback accepts only a certificate whose hash equals this thumbprint.
					this._AuthInfo = new AuthInfo("X-API-Key", authRequestInfo.Guid + "/" + authRequestInfo.Secret, authRequestInfo.CertificateThumbprint);
				}
				// Reached only on success. It stops later calls from running the handshake again.
				_AuthRequestInfo = null;
			}
			finally
			{
				_AuthMutex.Release();
			}
		}

  		private string GetCompleteURL(string endpoint, QueryArg[] args = null)
		{
			var url = new StringBuilder();

			if(!endpoint.StartsWith("/"))
			{
				url.Append(_BaseUrl);
				if(!_BaseUrl.AbsolutePath.EndsWith("/"))
					url.Append("/");

				url.Append(endpoint);
			}
			else
			{
				url.Append(new Uri(_BaseUrl, endpoint).ToString());
			}

			// Arguments whose Value is null are left out entirely. Each kept argument is written
			// with a leading "&", and both its name and its GetValueString text are escaped with
			// Uri.EscapeDataString.
			if(args != null && args.Length > 0)
			{
				if(!endpoint.Contains("?"))
					url.Append("?");

				foreach(var arg in args)
				{
					if(arg.Value != null)
					{
						url.Append("&");
						url.Append(Uri.EscapeDataString(arg.Name));
						url.Append("=");
						url.Append(Uri.EscapeDataString(arg.GetValueString(this._Serializer)));
					}
				}
			}

			return url.ToString();
		}



		/// <summary>
		/// Supports streamed uploads. The request stream opens on the first GetRequestStream or
		/// GetRequestStreamAsync call and is reused afterwards, and Dispose closes it, which
		/// completes the request body.
		/// </summary>
		public class SendStreamCallbackArgs : IDisposable
		{
			private HttpWebRequest _Request = null;
			private Stream _RequestStream = null;

			public HttpWebRequest Request { get { return _Request; } }

			public Stream GetRequestStream()
			{
				// ContentLength stays negative until a caller sets it. In that case chunked
				// transfer is switched on so the body can be sent without a known size; setting
				// ContentLength first gives a fixed-length upload.
				if(_RequestStream == null)
				{
					// Activer l'upload streaming
					if(_Request.ContentLength < 0)
						_Request.SendChunked = true;

					_RequestStream = _Request.GetRequestStream();
				}

				return _RequestStream;
			}

			public async Task<Stream> GetRequestStreamAsync()
			{
				if(_RequestStream == null)
				{
					// Activer l'upload streaming
					if(_Request.ContentLength < 0)
						_Request.SendChunked = true;

					// Same lazy opening as the blocking version, awaited without capturing the
					// synchronization context.
					_RequestStream = await _Request.GetRequestStreamAsync().ConfigureAwait(false);
				}

				return _RequestStream;
			}



			public SendStreamCallbackArgs(HttpWebRequest request)
			{
				_Request = request;
				// The content type must be set before the stream opens, which is why it is set
				// here in the constructor.
				_Request.ContentType = "application/octet-stream";
			}

			/// <summary>
			/// Closing the request stream is what ends the upload. SendRequestStream relies on this
			/// by disposing the args once the callback returns.
			/// </summary>
			public void Dispose()
			{
				if(_RequestStream != null)
				{
					_RequestStream.Dispose();
					_RequestStream = null;
				}
			}
		}

		/// <summary>
		/// Passes a response and its open body stream to a receive callback.
		/// HandleHttpResponseStream disposes the stream when the callback returns, so the callback
		/// must finish reading before it returns.
		/// </summary>
		public class ReceiveStreamCallbackArgs
		{
			private HttpWebResponse _Response = null;
			private Stream _ResponseStream = null;

			public HttpWebResponse Response { get { return _Response; } }
			public Stream ResponseStream { get { return _ResponseStream; } }

			public ReceiveStreamCallbackArgs(HttpWebResponse response, Stream responseStream)
			{
				_Response = response;
				_ResponseStream = responseStream;
			}
		}

		public delegate void  SendStreamCallback(SendStreamCallbackArgs args);
		public delegate Task  SendStreamAsyncCallback(SendStreamCallbackArgs args);
		public delegate void  ReceiveStreamCallback(ReceiveStreamCallbackArgs args);
		public delegate Task  ReceiveStreamAsyncCallback(ReceiveStreamCallbackArgs args);

		/// <summary>
		/// With a null callback no body is sent, and the octet-stream content type is never set.
		/// </summary>
		protected void SendRequestStream(HttpWebRequest request, SendStreamCallback callback)
		{
			if(callback != null)
			{
				using(var responseArgs = new SendStreamCallbackArgs(request))
				{
					callback(responseArgs);
				}
			}
		}

		/// <summary>
		/// Picks the encoding from the runtime type. Null sends no body and only sets the JSON
		/// content type, and a string goes verbatim as UTF-8 text. Other non-primitives are
		/// serialized as JSON. Primitives are written as invariant-culture text with no content
		/// type, so idParent 42 goes out as the two bytes "42".
		/// </summary>
		protected void SendRequestBody(HttpWebRequest request, object obj)
		{
			if(obj == null)
			{
				request.ContentType = "application/json";
			}
			else if(obj is string)
			{
				request.ContentType = "text/plain; charset=utf-8";
				using(var outStream = request.GetRequestStream())
				{
					var bodyBytes = Encoding.UTF8.GetBytes(obj as string);
					outStream.Write(bodyBytes, 0, bodyBytes.Length);
				}
			}
			else if(!obj.GetType().IsPrimitive)
			{
				request.ContentType = "application/json; charset=utf-8";
				// UTF8Encoding(false) writes no byte-order mark, so the body starts directly with
				// the JSON.
				using(var outStream = request.GetRequestStream())
				using(var writer = new StreamWriter(outStream, new UTF8Encoding(false)))
				{
					_Serializer.Serialize(writer, obj);
				}
			}
			else
			{
				using(var outStream = request.GetRequestStream())
				{
					var bodyBytes = Encoding.UTF8.GetBytes(Convert.ToString(obj, System.Globalization.CultureInfo.InvariantCulture));
					outStream.Write(bodyBytes, 0, bodyBytes.Length);
				}
			}
		}

		/// <summary>
		/// Returns normally for a null response or any 2xx status; otherwise it reads the whole
		/// body and throws ApiException with the status. A body starting with "{" is parsed as
		/// RestApiError and its Message is appended. Any other body is appended raw, so status 500
		/// with body "boom" gives "Le serveur a renvoyé une erreur 500 : boom". Leading whitespace
		/// before "{" sends the body down the raw path.
		/// </summary>
		private void HandleHttpErrors(HttpWebResponse httpResponse)
		{
			if(httpResponse == null)
				return;

			// Analyser la réponse - Gérer les erreurs API
			if((int)httpResponse.StatusCode < 200 || (int)httpResponse.StatusCode > 299)
			{
				string msg = string.Format("Le serveur a renvoyé une erreur {0}", (int)httpResponse.StatusCode);
				string bodyJson;
				using(var bodyStream = httpResponse.GetResponseStream())
				using(var bodyReader = new StreamReader(bodyStream))
				{
					bodyJson = bodyReader.ReadToEnd();
				}

				if(bodyJson.StartsWith("{"))
				{
					var apiError = this._Serializer.Deserialize<TemplateObjet.API.RestApiError>(new JsonTextReader(new StringReader(bodyJson)));
					throw new TemplateObjet.API.ApiException(httpResponse.StatusCode, msg + " : " + apiError.Message, apiError);
				}
				else
				{
					throw new TemplateObjet.API.ApiException(httpResponse.StatusCode, msg + " : " + bodyJson, null);
				}
			}
		}

		/// <summary>
		/// Copies only the headers. ExecuteRequest calls it before reading the body, so the headers
		/// are recorded even when deserialization later fails.
		/// </summary>
		private void FillTransferInfo(TemplateObjet.API.RestJsonApiResponseInfo xferInfo, HttpWebResponse httpResponse)
		{
			xferInfo.Headers = httpResponse.Headers;
		}

		/// <summary>
		/// Returns the raw body text once the status check has passed.
		/// </summary>
		private string HandleHttpResponseString(HttpWebResponse httpResponse, TemplateObjet.API.RestJsonApiArgs args)
		{
			HandleHttpErrors(httpResponse);
			

			using(var bodyStream = httpResponse.GetResponseStream())
			using(var bodyReader = new StreamReader(bodyStream))
			{
				string bodyJson = bodyReader.ReadToEnd();
				return bodyJson;
			}

		}


		/// <summary>
		/// The body stream is disposed after the callback returns. With a null callback it is
		/// closed unread.
		/// </summary>
		private void HandleHttpResponseStream(HttpWebResponse httpResponse, ReceiveStreamCallback receiveCallback, TemplateObjet.API.RestJsonApiArgs args)
		{
			HandleHttpErrors(httpResponse);
			using(var bodyStream = httpResponse.GetResponseStream())
			{
				if(receiveCallback != null)
					receiveCallback(new ReceiveStreamCallbackArgs(httpResponse, bodyStream));
			}
		}

		/// <summary>
		/// Deserializes straight from the response stream with the shared serializer. The nested
		/// using blocks close the body once deserialization ends.
		/// </summary>
		private ResponseType HandleHttpResponse<ResponseType>(HttpWebResponse httpResponse, TemplateObjet.API.RestJsonApiArgs args)
		{
			HandleHttpErrors(httpResponse);
			

			using(var bodyStream = httpResponse.GetResponseStream())
			using(var bodyReader = new StreamReader(bodyStream))
			using(var bodyJson = new JsonTextReader(bodyReader))
			{
				return this._Serializer.Deserialize<ResponseType>(bodyJson);
			}

		}







		/// <summary>
		/// Async twin of Authenticate, with the same steps and checks. Both take the same
		/// _AuthMutex, so blocking and async handshakes never overlap.
		/// </summary>
		private async Task AuthenticateAsync(CancellationToken ct = default(CancellationToken))
		{
			await _AuthMutex.WaitAsync(ct).ConfigureAwait(false);
			try
			{
				var authRequestInfo = _AuthRequestInfo;
				if (authRequestInfo == null)
					return;

				var authReq = WebRequest.CreateHttp(GetAuthenticateCallback != null ? GetAuthenticateCallback(authRequestInfo) : GetCompleteURL("/api/Core/App/SharedKeyProof", new QueryArg[] {
								new QueryArg(){ Name = "guid", Value=authRequestInfo.Guid }
						}));
				authReq.Timeout = this._DefaultTimeout;
				authReq.ReadWriteTimeout = this._DefaultTimeout;
				authReq.UserAgent = _UserAgent;
				authReq.Accept = "application/json";
				authReq.KeepAlive = false;
				authReq.AllowAutoRedirect = false;


				// Certificat auto-signé => Pas de trust
				authReq.ServerCertificateValidationCallback = CustomCertificateValidation;

				// header X-API-Key
				var authInfo = _AuthInfo;
				if (authInfo != null)
				{
					authReq.Headers.Add(authInfo.Header, authInfo.Value);
				}

				authReq.Method = "GET";


				string ret;
				using (var resp = (await authReq.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse)
				{
					ret = HandleHttpResponseString(resp, null);
				}

				if (ret == null || ret == "" || ret == "null")
				{
					throw new Exception("L'identifiant n'a pas été reconnu par le service");
				}

				if (_AuthRequestInfo != null)
				{
					if (authRequestInfo.CertificateThumbprint == null)
					{
						throw new Exception("Impossible de lire le certificat distant !");
					}

					using (var hmac = new HMACSHA256(authRequestInfo.SharedKey))
					{
						if (ret != Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(authRequestInfo.CertificateThumbprint))))
						{
							throw new Exception("Le certificat présenté par le service n'est pas homologué !");
						}
					}

					_AuthInfo = new AuthInfo("X-API-Key", authRequestInfo.Guid + "/" + authRequestInfo.Secret, authRequestInfo.CertificateThumbprint);
				}
				_AuthRequestInfo = null;
			}
			finally
			{
				_AuthMutex.Release();
			}
		}
		/// <summary>
		/// Awaits the callback before disposing the args, so the upload stream stays open for the
		/// whole asynchronous write.
		/// </summary>
		protected async Task SendRequestStreamAsync(HttpWebRequest request, SendStreamAsyncCallback callback)
		{
			if(callback != null)
			{
				using(var responseArgs = new SendStreamCallbackArgs(request))
				{
					await callback(responseArgs).ConfigureAwait(false);
				}
			}
		}

		/// <summary>
		/// Applies the same type rules as SendRequestBody. For objects, the JSON is first built in
		/// a StringBuilder and then written in one call. StreamWriter(Stream) defaults to UTF-8
		/// without a byte-order mark, as the blocking path does.
		/// </summary>
		protected async Task SendRequestBodyAsync(HttpWebRequest request, object obj)
		{
			if(obj == null)
			{
				request.ContentType = "application/json";
			}
			else if(obj is string)
			{
				request.ContentType = "text/plain; charset=utf-8";
				using(var outStream = await request.GetRequestStreamAsync().ConfigureAwait(false))
				{
					var bodyBytes = Encoding.UTF8.GetBytes(obj as string);
					await outStream.WriteAsync(bodyBytes, 0, bodyBytes.Length).ConfigureAwait(false);
				}
			}
			else if(!obj.GetType().IsPrimitive)
			{
				request.ContentType = "application/json; charset=utf-8";
				using(var outStream = await request.GetRequestStreamAsync().ConfigureAwait(false))
				using(var writer = new StreamWriter(outStream))
				{
					var sb = new StringBuilder();
					using(var sw = new StringWriter(sb)) _Serializer.Serialize(sw, obj);
					await writer.WriteAsync(sb.ToString()).ConfigureAwait(false);
				}
			}
			else
			{
				using(var outStream = await request.GetRequestStreamAsync().ConfigureAwait(false))
				{
					var bodyBytes = Encoding.UTF8.GetBytes(Convert.ToString(obj, System.Globalization.CultureInfo.InvariantCulture));
					await outStream.WriteAsync(bodyBytes, 0, bodyBytes.Length);
				}
			}
		}

		/// <summary>
		/// Async twin of HandleHttpErrors: same 2xx test and same message format, with only the
		/// body read awaited.
		/// </summary>
		private async Task HandleHttpErrorsAsync(HttpWebResponse httpResponse)
		{
			if(httpResponse == null)
				return;

			// Analyser la réponse - Gérer les erreurs API
			if((int)httpResponse.StatusCode < 200 || (int)httpResponse.StatusCode > 299)
			{
				string msg = string.Format("Le serveur a renvoyé une erreur {0}", (int)httpResponse.StatusCode);
				string bodyJson;
				using(var bodyStream = httpResponse.GetResponseStream())
				using(var bodyReader = new StreamReader(bodyStream))
				{
					bodyJson = await bodyReader.ReadToEndAsync().ConfigureAwait(false);
				}

				if(bodyJson.StartsWith("{"))
				{
					var apiError = this._Serializer.Deserialize<TemplateObjet.API.RestApiError>(new JsonTextReader(new StringReader(bodyJson)));
					throw new TemplateObjet.API.ApiException(httpResponse.StatusCode, msg + " : " + apiError.Message, apiError);
				}
				else
				{
					throw new TemplateObjet.API.ApiException(httpResponse.StatusCode, msg + " : " + bodyJson, null);
				}
			}
		}

		/// <summary>
		/// Awaits the status check before reading, so an error body is consumed there and never
		/// returned as text.
		/// </summary>
		private async Task<string> HandleHttpResponseStringAsync(HttpWebResponse httpResponse, TemplateObjet.API.RestJsonApiArgs args)
		{
			await HandleHttpErrorsAsync(httpResponse).ConfigureAwait(false);
			

			using(var bodyStream = httpResponse.GetResponseStream())
			using(var bodyReader = new StreamReader(bodyStream))
			{
				string bodyJson = await bodyReader.ReadToEndAsync().ConfigureAwait(false);
				return bodyJson;
			}

		}


		/// <summary>
		/// Same ownership rule as the blocking version: the stream is disposed once the awaited
		/// callback completes.
		/// </summary>
		private async Task HandleHttpResponseStreamAsync(HttpWebResponse httpResponse, ReceiveStreamAsyncCallback receiveCallback, TemplateObjet.API.RestJsonApiArgs args)
		{
			await HandleHttpErrorsAsync(httpResponse).ConfigureAwait(false);
			using(var bodyStream = httpResponse.GetResponseStream())
			{
				if(receiveCallback != null)
					await receiveCallback(new ReceiveStreamCallbackArgs(httpResponse, bodyStream)).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Unlike the blocking version, this reads the whole body into a string first and then
		/// deserializes it, so the full reply text sits in memory at once.
		/// </summary>
		private async Task<ResponseType> HandleHttpResponseAsync<ResponseType>(HttpWebResponse httpResponse, TemplateObjet.API.RestJsonApiArgs args)
		{
			await HandleHttpErrorsAsync(httpResponse).ConfigureAwait(false);
			

			using(var bodyStream = httpResponse.GetResponseStream())
			using(var bodyReader = new StreamReader(bodyStream))
			using(var bodyJson = new JsonTextReader(new StringReader(await bodyReader.ReadToEndAsync().ConfigureAwait(false))))
			{
				return this._Serializer.Deserialize<ResponseType>(bodyJson);
			}

		}



		//--------------   REQUESTS   -------------

		private HttpWebRequest CreateApiRequest(string uri, string method, RestJsonApiArgs apiArgs)
		{
			// Builds every API request from the client defaults, then lets apiArgs override
			// timeout and buffering for that call. For example, apiArgs.Timeout 5000 sets both
			// timeouts to 5 s, while requests without it keep 600000 ms. The auth header is added
			// last, and only when its value is non-null.
			var request = WebRequest.CreateHttp(uri);
			request.Method = method;
			// KeepAlive lets consecutive API calls reuse a connection, unlike the handshake
			// request.
			request.KeepAlive = true;
			request.Timeout = _DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			// A ContinueTimeout of zero means no waiting for a 100-Continue reply before the body
			// is sent.
			request.ContinueTimeout = 0;
			request.UserAgent = _UserAgent;
			request.Accept = "application/json";
			request.AllowAutoRedirect = false;

			if(_CustomCertValidation)
				request.ServerCertificateValidationCallback = CustomCertificateValidation;

			if(apiArgs != null)
			{
				if(apiArgs.Timeout.HasValue)
				{
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if(apiArgs.AllowReadStreamBuffering.HasValue)
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				if(apiArgs.AllowWriteStreamBuffering.HasValue)
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
			}

			// Read once into a local, so the header name and value come from the same AuthInfo
			// even if another call replaces the field.
			var authInfo = _AuthInfo;
			if(authInfo != null && authInfo.Value != null)
				request.Headers.Add(authInfo.Header, authInfo.Value);

			return request;
		}

		/// <summary>
		/// Shared final step of every endpoint that returns a value. It sends the request, copies
		/// the headers into apiArgs.XferInfo when one is supplied, then checks the status and
		/// deserializes.
		/// </summary>
		private ResponseType ExecuteRequest<ResponseType>(HttpWebRequest request, RestJsonApiArgs apiArgs)
		{
			try
			{
				using(var response = request.GetResponse() as HttpWebResponse)
				{
					if(apiArgs != null && apiArgs.XferInfo != null)
						FillTransferInfo(apiArgs.XferInfo, response);

					return HandleHttpResponse<ResponseType>(response, apiArgs);
				}
			}
			catch(WebException ex)
			{
				// Non-2xx replies arrive as WebException; its response is turned into an
				// ApiException, and the original WebException is rethrown only when there is no
				// response or its status is 2xx.
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async twin of ExecuteRequest. Its catch path converts the error response the same way.
		/// </summary>
		private async Task<ResponseType> ExecuteRequestAsync<ResponseType>(HttpWebRequest request, RestJsonApiArgs apiArgs)
		{
			try
			{
				using(var response = (await request.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse)
				{
					if(apiArgs != null && apiArgs.XferInfo != null)
						FillTransferInfo(apiArgs.XferInfo, response);

					return await HandleHttpResponseAsync<ResponseType>(response, apiArgs).ConfigureAwait(false);
				}
			}
			catch(WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}
		}

		//---------------------------------------



		//--------------   SCAN   -------------

		public PutScanJobResponse ScanPutBarcodes(string data, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			// The URL is built before authentication, and the handshake runs only while a
			// shared-key login is pending. Every endpoint below follows this same order.
			var uri = GetCompleteURL("Scan/Barcodes");
			if(_AuthRequestInfo != null)
				Authenticate(ct);

			var request = CreateApiRequest(uri, "PUT", apiArgs);
			// With Expect100Continue off, the body goes out with the headers without waiting for
			// the server's go-ahead. The flag lives on the ServicePoint, so it also affects other
			// requests to the same host.
			request.ServicePoint.Expect100Continue = false;
			// A string body is sent as text/plain UTF-8, not as a JSON string.
			SendRequestBody(request, data);
			return ExecuteRequest<PutScanJobResponse>(request, apiArgs);
		}

		public async Task<PutScanJobResponse> ScanPutBarcodesAsync(string data, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Scan/Barcodes");
			if(_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);

			var request = CreateApiRequest(uri, "PUT", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			await SendRequestBodyAsync(request, data).ConfigureAwait(false);
			return await ExecuteRequestAsync<PutScanJobResponse>(request, apiArgs).ConfigureAwait(false);
		}

		/// <summary>
		/// idParent is sent as the bare number in the body and options in the query; a null options
		/// leaves the query empty. No reply body is read, only the status.
		/// </summary>
		public void ScanPutBarreCloture(long idParent, string options = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var args = new QueryArg[] {
				new QueryArg(){ Name = "options", Value = options }
			};
			var uri = GetCompleteURL("Scan/BarreCloture", args);
			if(_AuthRequestInfo != null)
				Authenticate(ct);

			var request = CreateApiRequest(uri, "PUT", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			SendRequestBody(request, idParent);
			try
			{
				using(var response = request.GetResponse() as HttpWebResponse)
				{
					if(apiArgs != null && apiArgs.XferInfo != null)
						FillTransferInfo(apiArgs.XferInfo, response);

					// Only the status is checked; the response body is disposed unread.
					HandleHttpErrors(response);
				}
			}
			catch(WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async twin of ScanPutBarreCloture, with the same body, query and status handling.
		/// </summary>
		public async Task ScanPutBarreClotureAsync(long idParent, string options = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var args = new QueryArg[] {
				new QueryArg(){ Name = "options", Value = options }
			};
			var uri = GetCompleteURL("Scan/BarreCloture", args);
			if(_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);

			var request = CreateApiRequest(uri, "PUT", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			await SendRequestBodyAsync(request, idParent).ConfigureAwait(false);
			try
			{
				using(var response = (await request.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse)
				{
					if(apiArgs != null && apiArgs.XferInfo != null)
						FillTransferInfo(apiArgs.XferInfo, response);

					await HandleHttpErrorsAsync(response).ConfigureAwait(false);
				}
			}
			catch(WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}
		}

		/// <summary>
		/// idParent travels as query text, so 42 gives idParent=42. The reply is read as a JSON
		/// boolean.
		/// </summary>
		public bool ScanGetBarreClotureTermine(long idParent, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var args = new QueryArg[] {
				new QueryArg(){ Name = "idParent", Value = idParent }
			};
			var uri = GetCompleteURL("Scan/BarreClotureTermine", args);
			if(_AuthRequestInfo != null)
				Authenticate(ct);

			var request = CreateApiRequest(uri, "GET", apiArgs);
			return ExecuteRequest<bool>(request, apiArgs);
		}

		public async Task<bool> ScanGetBarreClotureTermineAsync(long idParent, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var args = new QueryArg[] {
				new QueryArg(){ Name = "idParent", Value = idParent }
			};
			var uri = GetCompleteURL("Scan/BarreClotureTermine", args);
			if(_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);

			var request = CreateApiRequest(uri, "GET", apiArgs);
			return await ExecuteRequestAsync<bool>(request, apiArgs).ConfigureAwait(false);
		}

		/// <summary>
		/// The BarreCode is sent as JSON, and the reply is deserialized into a new object; data
		/// itself is not updated.
		/// </summary>
		public MetierBarre.BarreCode ScanPutBarreCode(MetierBarre.BarreCode data, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Scan/BarreCode");
			if(_AuthRequestInfo != null)
				Authenticate(ct);

			var request = CreateApiRequest(uri, "PUT", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			SendRequestBody(request, data);
			return ExecuteRequest<MetierBarre.BarreCode>(request, apiArgs);
		}

		public async Task<MetierBarre.BarreCode> ScanPutBarreCodeAsync(MetierBarre.BarreCode data, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Scan/BarreCode");
			if(_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);

			var request = CreateApiRequest(uri, "PUT", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			await SendRequestBodyAsync(request, data).ConfigureAwait(false);
			return await ExecuteRequestAsync<MetierBarre.BarreCode>(request, apiArgs).ConfigureAwait(false);
		}

		/// <summary>
		/// The raw body string goes as text/plain while Id, NoDispotaille and Qte go in the query.
		/// A null Id or NoDispotaille is dropped from the URL, but Qte, being a long, always
		/// appears.
		/// </summary>
		public PutScanJobResponse ScanPutBarreCodeQteAll(string body, string Id, string NoDispotaille, long Qte, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var args = new QueryArg[] {
				new QueryArg(){ Name = "Id", Value = Id },
				new QueryArg(){ Name = "NoDispotaille", Value = NoDispotaille },
				new QueryArg(){ Name = "Qte", Value = Qte }
			};
			var uri = GetCompleteURL("Scan/BarreCodeQteAll", args);
			if(_AuthRequestInfo != null)
				Authenticate(ct);

			var request = CreateApiRequest(uri, "PUT", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			SendRequestBody(request, body);
			return ExecuteRequest<PutScanJobResponse>(request, apiArgs);
		}

		public async Task<PutScanJobResponse> ScanPutBarreCodeQteAllAsync(string body, string Id, string NoDispotaille, long Qte, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var args = new QueryArg[] {
				new QueryArg(){ Name = "Id", Value = Id },
				new QueryArg(){ Name = "NoDispotaille", Value = NoDispotaille },
				new QueryArg(){ Name = "Qte", Value = Qte }
			};
			var uri = GetCompleteURL("Scan/BarreCodeQteAll", args);
			if(_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);

			var request = CreateApiRequest(uri, "PUT", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			await SendRequestBodyAsync(request, body).ConfigureAwait(false);
			return await ExecuteRequestAsync<PutScanJobResponse>(request, apiArgs).ConfigureAwait(false);
		}

		/// <summary>
		/// The whole collection is serialized into one JSON body.
		/// </summary>
		public PutScanJobResponse ScanPutBarreCodes(MetierBarre.BarreCodes datas, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Scan/BarreCodes");
			if(_AuthRequestInfo != null)
				Authenticate(ct);

			var request = CreateApiRequest(uri, "PUT", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			SendRequestBody(request, datas);
			return ExecuteRequest<PutScanJobResponse>(request, apiArgs);
		}

		public async Task<PutScanJobResponse> ScanPutBarreCodesAsync(MetierBarre.BarreCodes datas, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Scan/BarreCodes");
			if(_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);

			var request = CreateApiRequest(uri, "PUT", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			await SendRequestBodyAsync(request, datas).ConfigureAwait(false);
			return await ExecuteRequestAsync<PutScanJobResponse>(request, apiArgs).ConfigureAwait(false);
		}

		/// <summary>
		/// A null Id leaves the query without any Id argument.
		/// </summary>
		public MetierBarre.BarreEnt ScanGetBarreSaisie(string Id, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var args = new QueryArg[] {
				new QueryArg(){ Name = "Id", Value = Id }
			};
			var uri = GetCompleteURL("Scan/BarreSaisie", args);
			if(_AuthRequestInfo != null)
				Authenticate(ct);

			var request = CreateApiRequest(uri, "GET", apiArgs);
			return ExecuteRequest<MetierBarre.BarreEnt>(request, apiArgs);
		}

		public async Task<MetierBarre.BarreEnt> ScanGetBarreSaisieAsync(string Id, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var args = new QueryArg[] {
				new QueryArg(){ Name = "Id", Value = Id }
			};
			var uri = GetCompleteURL("Scan/BarreSaisie", args);
			if(_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);

			var request = CreateApiRequest(uri, "GET", apiArgs);
			return await ExecuteRequestAsync<MetierBarre.BarreEnt>(request, apiArgs).ConfigureAwait(false);
		}

		/// <summary>
		/// Uses POST on the same path that ScanGetBarreSaisie reads with GET.
		/// </summary>
		public MetierBarre.BarreEnt ScanPostBarreSaisie(MetierBarre.BarreEnt data, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Scan/BarreSaisie");
			if(_AuthRequestInfo != null)
				Authenticate(ct);

			var request = CreateApiRequest(uri, "POST", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			SendRequestBody(request, data);
			return ExecuteRequest<MetierBarre.BarreEnt>(request, apiArgs);
		}

		public async Task<MetierBarre.BarreEnt> ScanPostBarreSaisieAsync(MetierBarre.BarreEnt data, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Scan/BarreSaisie");
			if(_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);

			var request = CreateApiRequest(uri, "POST", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			await SendRequestBodyAsync(request, data).ConfigureAwait(false);
			return await ExecuteRequestAsync<MetierBarre.BarreEnt>(request, apiArgs).ConfigureAwait(false);
		}

		/// <summary>
		/// codeBarre is escaped in the query, so characters such as spaces or "+" reach the server
		/// as %20 and %2B.
		/// </summary>
		public BonInfo ScanGetBonParBarre(string codeBarre, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var args = new QueryArg[] {
				new QueryArg(){ Name = "codeBarre", Value = codeBarre }
			};
			var uri = GetCompleteURL("Scan/BonParBarre", args);
			if(_AuthRequestInfo != null)
				Authenticate(ct);

			var request = CreateApiRequest(uri, "GET", apiArgs);
			return ExecuteRequest<BonInfo>(request, apiArgs);
		}

		public async Task<BonInfo> ScanGetBonParBarreAsync(string codeBarre, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var args = new QueryArg[] {
				new QueryArg(){ Name = "codeBarre", Value = codeBarre }
			};
			var uri = GetCompleteURL("Scan/BonParBarre", args);
			if(_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);

			var request = CreateApiRequest(uri, "GET", apiArgs);
			return await ExecuteRequestAsync<BonInfo>(request, apiArgs).ConfigureAwait(false);
		}

		/// <summary>
		/// No query or body; only the auth header identifies the caller.
		/// </summary>
		public PolarisScanCfg ScanGetCfg(CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Scan/Cfg");
			if(_AuthRequestInfo != null)
				Authenticate(ct);

			var request = CreateApiRequest(uri, "GET", apiArgs);
			return ExecuteRequest<PolarisScanCfg>(request, apiArgs);
		}

		public async Task<PolarisScanCfg> ScanGetCfgAsync(CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Scan/Cfg");
			if(_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);

			var request = CreateApiRequest(uri, "GET", apiArgs);
			return await ExecuteRequestAsync<PolarisScanCfg>(request, apiArgs).ConfigureAwait(false);
		}

		/// <summary>
		/// commande goes as a plain-text body and options in the query. The reply is read as a JSON
		/// boolean.
		/// </summary>
		public bool ScanPutCloture(string commande, string options = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var args = new QueryArg[] {
				new QueryArg(){ Name = "options", Value = options }
			};
			var uri = GetCompleteURL("Scan/Cloture", args);
			if(_AuthRequestInfo != null)
				Authenticate(ct);

			var request = CreateApiRequest(uri, "PUT", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			SendRequestBody(request, commande);
			return ExecuteRequest<bool>(request, apiArgs);
		}

		public async Task<bool> ScanPutClotureAsync(string commande, string options = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var args = new QueryArg[] {
				new QueryArg(){ Name = "options", Value = options }
			};
			var uri = GetCompleteURL("Scan/Cloture", args);
			if(_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);

			var request = CreateApiRequest(uri, "PUT", apiArgs);
			request.ServicePoint.Expect100Continue = false;
			await SendRequestBodyAsync(request, commande).ConfigureAwait(false);
			return await ExecuteRequestAsync<bool>(request, apiArgs).ConfigureAwait(false);
		}

		/// <summary>
		/// pager is not primitive, so GetValueString serializes it to JSON, and that escaped JSON
		/// text becomes the query value. A null pager is omitted.
		/// </summary>
		public PagedResult<MetierBarre.BarreCode> ScanGetCodeBarres(long IDParent, string Recherche, PagerConfig pager = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var args = new QueryArg[] {
				new QueryArg(){ Name = "IDParent", Value = IDParent },
				new QueryArg(){ Name = "Recherche", Value = Recherche },
				new QueryArg(){ Name = "pager", Value = pager }
			};
			var uri = GetCompleteURL("Scan/CodeBarres", args);
			if(_AuthRequestInfo != null)
				Authenticate(ct);

			var request = CreateApiRequest(uri, "GET", apiArgs);
			return ExecuteRequest<PagedResult<MetierBarre.BarreCode>>(request, apiArgs);
		}

		public async Task<PagedResult<MetierBarre.BarreCode>> ScanGetCodeBarresAsync(long IDParent, string Recherche, PagerConfig pager = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var args = new QueryArg[] {
				new QueryArg(){ Name = "IDParent", Value = IDParent },
				new QueryArg(){ Name = "Recherche", Value = Recherche },
				new QueryArg(){ Name = "pager", Value = pager }
			};
			var uri = GetCompleteURL("Scan/CodeBarres", args);
			if(_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);

			var request = CreateApiRequest(uri, "GET", apiArgs);
			return await ExecuteRequestAsync<PagedResult<MetierBarre.BarreCode>>(request, apiArgs).ConfigureAwait(false);
		}

		/// <summary>
		/// Takes no arguments but goes through the same handshake and header logic as the other
		/// calls. The reply is read as a JSON array of strings.
		/// </summary>
		public List<string> ScanGetConnectTest(CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Scan/ConnectTest");
			if(_AuthRequestInfo != null)
				Authenticate(ct);

			var request = CreateApiRequest(uri, "GET", apiArgs);
			return ExecuteRequest<List<string>>(request, apiArgs);
		}

		public async Task<List<string>> ScanGetConnectTestAsync(CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Scan/ConnectTest");
			if(_AuthRequestInfo != null)
				await AuthenticateAsync(ct).ConfigureAwait(false);

			var request = CreateApiRequest(uri, "GET", apiArgs);
			return await ExecuteRequestAsync<List<string>>(request, apiArgs).ConfigureAwait(false);
		}

		//---------------------------------------




		private class AuthInfo
		{

			/// <summary>
			/// HTTP header name that is added together with Value.
			/// </summary>
			public string Header;
			/// <summary>
			/// CreateApiRequest skips the header when this is null.
			/// </summary>
			public string Value;
			/// <summary>
			/// Upper-case hex hash that the server certificate must match. When it is null,
			/// ordinary chain validation decides.
			/// </summary>
			public string AuthorizedCertThumbprint;

			public AuthInfo(string header, string value, string authorizedCertThumbprint = null)
			{
				this.Header = header;
				this.Value = value;
				this.AuthorizedCertThumbprint = authorizedCertThumbprint;
			}

		}

		/// <summary>
		/// A login waiting for the handshake. The certificate callback fills CertificateThumbprint
		/// during the proof request, and Authenticate checks it afterwards.
		/// </summary>
		private class AuthRequestInfo
		{
			/// <summary>
			/// Raw key decoded from Base64 in SetCredentials and used as the HMAC-SHA256 key.
			/// </summary>
			public byte[] SharedKey;
			public string Guid;
			public string Secret;

			public string CertificateThumbprint;
		}

		protected class QueryArg
		{
			public string Name;
			public object Value;

			/// <summary>
			/// Turns a value into query text. Null gives "", strings pass unchanged, and DateTime
			/// uses ISO 8601 with milliseconds and offset. Other non-primitives become JSON, and
			/// primitives use the invariant culture, so 3.5 gives "3.5" whatever the machine
			/// culture.
			/// </summary>
			public string GetValueString(JsonSerializer serializer)
			{
				if(this.Value == null)
					return "";
				else if(this.Value is string)
					return this.Value as string;
				else if(this.Value is DateTime)
					return ((DateTime)this.Value).ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz", System.Globalization.DateTimeFormatInfo.InvariantInfo);
				else if(!this.Value.GetType().IsPrimitive)
				{
					var sb = new StringBuilder();
					// Enums and decimals are not primitive, so they take this path. The serializer
					// writes enums as numbers by default.
					using(var sw = new StringWriter(sb)) serializer.Serialize(sw, this.Value);
					return sb.ToString();
				}
				else
					return Convert.ToString(this.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
		}

	}
}

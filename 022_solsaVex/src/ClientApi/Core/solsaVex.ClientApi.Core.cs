/*
 * Client for a REST service rooted at one base URL, exposing each remote operation as a blocking
 * method and a Task-returning twin. Every operation follows the same path: GetCompleteURL builds
 * the address and query string, and any pending shared-key login is completed first by
 * Authenticate or AuthenticateAsync. An HttpWebRequest is then configured with the stored timeout,
 * auth header and certificate callback, SendRequestBody writes any payload, and the
 * HandleHttpResponse family checks the status and turns the body into a typed result, a string or
 * a stream callback. The base URL, JSON serializer and credential state are shared by all calls,
 * so Init must run (directly, through a constructor or the WebAPI setter) before any operation.
 * Non-2xx replies, whether returned or carried by a WebException, end as ApiException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ApiPolaris.Core.Models;
using ApiPolaris.Core.Service;
using IOLicence;
using Newtonsoft.Json;
using static norroZo.Core.MetierAppAccess;
using norroZo.Core;
using norroZo.Utilitaire;
using RepClient.Api;
using DalvaFen;
using RepDaemon.WebService2;
using TemplateObjet.API;
using WebPush;

namespace solsaVex.ClientApi.Core
{
	/// <summary>
	/// Holds one base URL and one credential state for every call made through it. SetSessionToken,
	/// SetCredentials and Authenticate each swap the auth fields as whole objects. Each request
	/// method reads _AuthInfo into a local once, so a request sends one consistent header even if
	/// the credentials change while it is being built.
	/// </summary>
	public class ClientCore : IApiClient, IDisposable
	{
		/// <summary>
		/// Lets a caller write a raw request body. The args object is disposed as soon as the
		/// callback returns, which closes the request stream, so all writing must finish inside the
		/// callback.
		/// </summary>
		public delegate void SendStreamCallback(SendStreamCallbackArgs args);

		/// <summary>
		/// Builds the shared-key proof URL from the pending login data. Authenticate uses it only
		/// when GetAuthenticateCallback is set; otherwise it builds the default proof address.
		/// </summary>
		private delegate string AuthenticateURLGetter(AuthRequestInfo info);

		/// <summary>
		/// Receives a response body as a stream. HandleHttpResponseStream disposes that stream
		/// right after the callback returns, so the callback must read everything it needs before
		/// returning.
		/// </summary>
		public delegate void ReceiveStreamCallback(ReceiveStreamCallbackArgs args);

		/// <summary>
		/// Task-returning form of SendStreamCallback. SendRequestStreamAsync awaits the task before
		/// disposing the args, so writing may continue until the task completes.
		/// </summary>
		public delegate Task SendStreamAsyncCallback(SendStreamCallbackArgs args);

		/// <summary>
		/// Task-returning form of ReceiveStreamCallback; the response stream stays open until the
		/// returned task completes.
		/// </summary>
		public delegate Task ReceiveStreamAsyncCallback(ReceiveStreamCallbackArgs args);

		/// <summary>
		/// One query-string parameter. GetCompleteURL drops arguments whose Value is null, so
		/// optional parameters are left out of the URL instead of being sent empty.
		/// </summary>
		protected class QueryArg
		{
			public string Name;

			public object Value;

			/// <summary>
			/// Turns the value into the text placed in the query string; GetCompleteURL escapes the
			/// result afterwards, so no escaping happens here. The order of the checks matters:
			/// string and DateTime are both non-primitive types. They are tested before the
			/// primitive test because they would otherwise go through the JSON serializer and come
			/// out wrapped in quotes.
			/// </summary>
			public string GetValueString(JsonSerializer serializer)
			{
				// Only reached by direct callers, because GetCompleteURL skips null values before
				// asking for their text.
				if (Value == null)
				{
					return "";
				}
				if (Value is string)
				{
					return Value as string;
				}
				if (Value is DateTime)
				{
					// Fixed pattern with milliseconds and the offset from UTC (the zzz part, in
					// the form +hh:mm). The invariant culture keeps the output the same whatever
					// the machine's regional settings.
					return ((DateTime)Value).ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz", DateTimeFormatInfo.InvariantInfo);
				}
				// Anything non-primitive is written as JSON with the shared serializer. A
				// List<long> holding 3 and 4 becomes [3,4], an enum becomes its underlying number,
				// and a Guid keeps its surrounding JSON quotes. Requires Init to have created
				// _Serializer.
				if (!Value.GetType().IsPrimitive)
				{
					StringBuilder stringBuilder = new StringBuilder();
					StringWriter writer = new StringWriter(stringBuilder);
					serializer.Serialize(writer, Value);
					return stringBuilder.ToString();
				}
				// Primitives use invariant formatting: 8 gives "8" and 1.5 gives "1.5" on any
				// locale. true gives "True" with a capital letter, as Convert.ToString produces.
				return Convert.ToString(Value, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// One header name and value attached to every request, plus an optional pinned certificate
		/// thumbprint that CustomCertificateValidation compares against the server certificate.
		/// </summary>
		private class AuthInfo
		{
			public string Header;

			public string Value;

			/// <summary>
			/// Upper-case hex thumbprint. Null means no pin, in which case the normal chain check
			/// decides.
			/// </summary>
			public string AuthorizedCertThumbprint;

			public AuthInfo(string header, string value, string authorizedCertThumbprint = null)
			{
				Header = header;
				Value = value;
				AuthorizedCertThumbprint = authorizedCertThumbprint;
			}
		}

		/// <summary>
		/// Pending shared-key login. While _AuthRequestInfo holds one, every operation first runs
		/// Authenticate. A successful proof clears it; a failed one leaves it in place, so the next
		/// call tries again.
		/// </summary>
		private class AuthRequestInfo
		{
			/// <summary>
			/// Raw key bytes decoded from the Base64 text given to SetCredentials; used as the
			/// HMAC-SHA256 key when checking the server's proof.
			/// </summary>
			public byte[] SharedKey;

			public string Guid;

			public string Secret;

			/// <summary>
			/// Filled in by CustomCertificateValidation during the proof request, before the
			/// response body is read. Authenticate refuses to continue while it is still null.
			/// </summary>
			public string CertificateThumbprint;
		}

		/// <summary>
		/// Wraps a request whose body is written by a SendStreamCallback. It owns the request
		/// stream it opens and closes it in Dispose.
		/// </summary>
		public class SendStreamCallbackArgs : IDisposable
		{
			private HttpWebRequest _Request;

			private Stream _RequestStream;

			public HttpWebRequest Request => _Request;

			public SendStreamCallbackArgs(HttpWebRequest request)
			{
				_Request = request;
				// Raw bytes by default. A callback can still change Request.ContentType, because
				// the headers are not sent until the stream is opened.
				_Request.ContentType = "application/octet-stream";
			}

			/// <summary>
			/// Opens the request stream on first use and returns the same instance afterwards, so a
			/// callback may call this several times without sending the headers twice.
			/// </summary>
			public Stream GetRequestStream()
			{
				if (_RequestStream == null)
				{
					// ContentLength stays at -1 until a caller sets it, and in that case the body
					// is sent chunked. Setting Request.ContentLength before the first call sends a
					// fixed-length body instead, and the bytes written must then match that
					// length.
					if (_Request.ContentLength < 0)
					{
						_Request.SendChunked = true;
					}
					_RequestStream = _Request.GetRequestStream();
				}
				return _RequestStream;
			}

			/// <summary>
			/// Same lazy opening as GetRequestStream, without blocking the thread while the
			/// connection is made.
			/// </summary>
			public async Task<Stream> GetRequestStreamAsync()
			{
				if (_RequestStream == null)
				{
					if (_Request.ContentLength < 0)
					{
						_Request.SendChunked = true;
					}
					Stream requestStream = await _Request.GetRequestStreamAsync().ConfigureAwait(continueOnCapturedContext: false);
					_RequestStream = requestStream;
				}
				return _RequestStream;
			}

			/// <summary>
			/// Closing the stream completes the upload, so the response must only be requested
			/// after this. Calling Dispose twice is harmless because the field is cleared.
			/// </summary>
			public void Dispose()
			{
				if (_RequestStream != null)
				{
					_RequestStream.Dispose();
					_RequestStream = null;
				}
			}
		}

		/// <summary>
		/// Pairs the response with its body stream for a ReceiveStreamCallback. It does not own the
		/// stream; the code that creates it disposes the stream.
		/// </summary>
		public class ReceiveStreamCallbackArgs
		{
			private HttpWebResponse _Response;

			private Stream _ResponseStream;

			public HttpWebResponse Response => _Response;

			public Stream ResponseStream => _ResponseStream;

			public ReceiveStreamCallbackArgs(HttpWebResponse response, Stream responseStream)
			{
				_Response = response;
				_ResponseStream = responseStream;
			}
		}

		/// <summary>
		/// Within this class only Init sets this flag and only Close clears it.
		/// </summary>
		private bool _Inited;

		/// <summary>
		/// Root for relative endpoints and the only host and port that CustomCertificateValidation
		/// accepts. Its scheme also decides whether SetCredentials keeps a shared key.
		/// </summary>
		private Uri _BaseUrl;

		/// <summary>
		/// Shared by query formatting, request bodies and response parsing. Init creates it, so it
		/// is null on an instance built with the parameterless constructor until Init or the WebAPI
		/// setter runs.
		/// </summary>
		private JsonSerializer _Serializer;

		/// <summary>
		/// Allows one authentication at a time across the sync and async paths. Both take it before
		/// reading _AuthRequestInfo, so callers racing to authenticate run the proof only once.
		/// </summary>
		private SemaphoreSlim _AuthMutex = new SemaphoreSlim(1, 1);

		/// <summary>
		/// Non-null while a shared-key login is pending; every operation checks it before sending.
		/// </summary>
		private AuthRequestInfo _AuthRequestInfo;

		/// <summary>
		/// Header and optional pin sent with every request. SetSessionToken, SetCredentials and a
		/// successful Authenticate replace it as a whole, while SetPinnedCertificate may change its
		/// pin in place.
		/// </summary>
		private AuthInfo _AuthInfo;

		/// <summary>
		/// Sent as User-Agent on every request, including the proof request made by Authenticate.
		/// </summary>
		private string _UserAgent = "Vega API-Rester v1";

		/// <summary>
		/// Milliseconds used for both Timeout and ReadWriteTimeout: 600000 ms is ten minutes. A
		/// RestJsonApiArgs.Timeout overrides it for one call.
		/// </summary>
		private int _DefaultTimeout = 600000;

		/// <summary>
		/// When true, every operation installs CustomCertificateValidation on its request.
		/// Authenticate installs it regardless of this flag, because the proof check needs the
		/// thumbprint the callback captures.
		/// </summary>
		private bool _CustomCertValidation = true;

		/// <summary>
		/// Header used by SetCredentials for the direct uid/secret form; Authenticate writes the
		/// same name as a literal.
		/// </summary>
		private string _HttpHeaderApiKey = "X-API-Key";

		/// <summary>
		/// Optional override for the proof URL. When null, Authenticate uses the default
		/// SharedKeyProof address with a guid query argument.
		/// </summary>
		private AuthenticateURLGetter GetAuthenticateCallback;

		/// <summary>
		/// Fixed path that the WebAPI setter appends to the service URI to form the client's base.
		/// </summary>
		public string GetRootPath()
		{
			return "/api/Core";
		}

		/// <summary>
		/// L'API web de la session (IApiClient) : le client se place sur sa racine avec le jeton de la session.
		/// </summary>
		public RepClient.WebAPI WebAPI
		{
			get { return _WebAPI; }
			// Init runs before SetSessionToken. Init leaves the auth fields alone, so the token
			// set here stays in force for later calls.
			set
			{
				_WebAPI = value;
				// Trailing slashes on the service URI are trimmed before the root path is
				// appended. A final slash is added so relative endpoints extend the path instead
				// of replacing its last segment: a service URI ending in "/ws/" gives a base
				// ending in "/ws/api/Core/". A null value throws here.
				Init(new Uri(value.WebServiceURI.TrimEnd('/') + GetRootPath() + "/"));
				// Uses the session id as the X-API-Token header and discards any pending
				// shared-key login.
				SetSessionToken(value.SessionID);
			}
		}
		private RepClient.WebAPI _WebAPI;

		/// <summary>
		/// Leaves the client without a base URL or serializer. Init or the WebAPI setter must run
		/// before any operation, since GetCompleteURL reads _BaseUrl.
		/// </summary>
		public ClientCore()
		{
		}

		/// <summary>
		/// Initialises straight away against the given root. Relative endpoints are appended to it,
		/// with a '/' added when its path lacks one.
		/// </summary>
		public ClientCore(Uri host)
			: this()
		{
			Init(host);
		}

		/// <summary>
		/// Parses the text with new Uri, which throws UriFormatException for text that is not an
		/// absolute URI.
		/// </summary>
		public ClientCore(string host)
			: this(new Uri(host))
		{
		}

		/// <summary>
		/// Only resets the initialised flag through Close; the instance keeps no connection or
		/// stream of its own between calls.
		/// </summary>
		public void Dispose()
		{
			Close();
		}

		/// <summary>
		/// The serializer, base URL and credentials are left as they are; only the flag changes.
		/// </summary>
		private void Close()
		{
			if (_Inited)
			{
				_Inited = false;
			}
		}

		/// <summary>
		/// Points the client at a new root and gives it a fresh serializer. Credentials are kept,
		/// so calling Init again after SetCredentials or SetSessionToken does not lose them.
		/// </summary>
		public void Init(Uri host)
		{
			Close();
			_BaseUrl = host;
			_Serializer = new JsonSerializer();
			// ISO 8601 dates for DateTime values inside JSON bodies and JSON-serialized query
			// values. A DateTime passed directly as a query argument uses QueryArg's own format
			// instead.
			_Serializer.DateFormatHandling = DateFormatHandling.IsoDateFormat;
			// Properties holding their default value are still written, so a 0 or false is sent
			// rather than left out.
			_Serializer.DefaultValueHandling = DefaultValueHandling.Include;
			_Inited = true;
		}

		/// <summary>
		/// Sets the default for all later requests; passing null restores ten minutes.
		/// </summary>
		public void SetTimeout(TimeSpan? ts)
		{
			if (ts.HasValue)
			{
				// Converted to whole milliseconds: 30 seconds gives 30000, and 1.5 ms rounds to 2.
				// A span longer than Int32.MaxValue milliseconds, about 24.8 days, makes
				// Convert.ToInt32 throw OverflowException.
				_DefaultTimeout = Convert.ToInt32(ts.Value.TotalMilliseconds);
			}
			else
			{
				_DefaultTimeout = 600000;
			}
		}

		/// <summary>
		/// Switches to token authentication: the token is sent as X-API-Token on every later
		/// request.
		/// </summary>
		public void SetSessionToken(string token)
		{
			// Clearing the pending login keeps the next operation from running Authenticate and
			// replacing this token with uid/secret credentials.
			_AuthRequestInfo = null;
			_AuthInfo = new AuthInfo("X-API-Token", token);
		}

		/// <summary>
		/// Works in two modes. With a shared key over a non-http base, the login is only recorded,
		/// and the next operation proves the server certificate before the credentials are used.
		/// Without a key, the uid/secret pair is sent directly from the next request on.
		/// </summary>
		public void SetCredentials(string uid, string secret, string sharedKey = null)
		{
			// A plain http base has no server certificate to prove, so the shared key is dropped
			// and the direct mode is used.
			if (_BaseUrl != null && _BaseUrl.Scheme == "http")
			{
				sharedKey = null;
			}
			// Invalid Base64 makes Convert.FromBase64String throw FormatException, leaving the
			// previous state untouched. _AuthInfo is not changed here; Authenticate replaces it
			// once the proof succeeds.
			if (sharedKey != null)
			{
				_AuthRequestInfo = new AuthRequestInfo
				{
					Guid = uid,
					Secret = secret,
					SharedKey = Convert.FromBase64String(sharedKey)
				};
				return;
			}
			_AuthRequestInfo = null;
			// The header value joins uid and secret with '/': uid "a" with secret "b" gives "a/b".
			string value = uid + "/" + secret;
			// Carries over an existing pin, so SetPinnedCertificate may be called before or after
			// this.
			_AuthInfo = new AuthInfo(_HttpHeaderApiKey, value, _AuthInfo?.AuthorizedCertThumbprint);
		}

		/// <summary>
		/// Certificate callback for requests made by this client. Only the host and port of
		/// _BaseUrl can pass; anything else, including a sender that is not an HttpWebRequest, is
		/// refused.
		/// </summary>
		private bool CustomCertificateValidation(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			HttpWebRequest httpWebRequest = sender as HttpWebRequest;
			if (httpWebRequest != null && httpWebRequest.RequestUri.Host == _BaseUrl.Host && httpWebRequest.RequestUri.Port == _BaseUrl.Port)
			{
				// The proof request is matched by its exact, case-sensitive path. Authenticate
				// builds it with a leading '/', which GetCompleteURL resolves against the host
				// root, so its path matches this literal whatever base path the client uses.
				if (httpWebRequest.RequestUri.AbsolutePath == "/api/Core/App/SharedKeyProof")
				{
					AuthRequestInfo authRequestInfo = _AuthRequestInfo;
					if (authRequestInfo != null)
					{
						// The captured thumbprint is stored on the pending login as read from the
						// field at this moment. Authenticate later checks it against the server's
						// HMAC answer.
						authRequestInfo.CertificateThumbprint = certificate.GetCertHashString().ToUpper();
					}
					// The proof request passes without a chain check. Trust in this certificate
					// comes from Authenticate, which compares the HMAC of its thumbprint with the
					// body the server returns.
					return true;
				}
				AuthInfo authInfo = _AuthInfo;
				// Every other request passes only if the presented thumbprint equals the pinned
				// one. With no pin, the normal chain check decides.
				if (authInfo != null && authInfo.AuthorizedCertThumbprint == certificate.GetCertHashString().ToUpper())
				{
					return true;
				}
				// A pin that does not match refuses the certificate even when the chain is valid,
				// since this branch requires the pin to be null.
				if ((authInfo == null || authInfo.AuthorizedCertThumbprint == null) && sslPolicyErrors == SslPolicyErrors.None)
				{
					return true;
				}
			}
			// Reached for any other host or port, and for a pinned thumbprint that differs.
			return false;
		}

		/// <summary>
		/// Pins the server certificate by its thumbprint for all later requests; null removes the
		/// pin.
		/// </summary>
		public void SetPinnedCertificate(string fingerprint)
		{
			if (fingerprint != null)
			{
				// Stored upper-case because CustomCertificateValidation compares it with an
				// upper-case thumbprint using ordinary, case-sensitive string equality.
				fingerprint = fingerprint.ToUpper();
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo == null)
			{
				// With no credentials yet, a holder entry is made so the pin has somewhere to
				// live. SetSessionToken later replaces this entry and drops the pin.
				_AuthInfo = new AuthInfo("X-Comments", "binding", fingerprint);
			}
			else
			{
				// Changes only the pin of the existing entry, keeping its header and value.
				authInfo.AuthorizedCertThumbprint = fingerprint;
			}
		}

		/// <summary>
		/// Completes a pending shared-key login. It asks the service for its proof and checks that
		/// proof against the certificate seen during the TLS handshake; only then does it install
		/// the uid/secret header pinned to that certificate. Operations call it when
		/// _AuthRequestInfo is non-null, and it returns at once otherwise.
		/// </summary>
		private void Authenticate(CancellationToken ct = default(CancellationToken))
		{
			// Cancellation applies only to waiting for the mutex; once the mutex is held, ct does
			// not cancel the proof request. A cancelled wait throws OperationCanceledException
			// before the try block, so nothing is released.
			_AuthMutex.Wait(ct);
			try
			{
				AuthRequestInfo authRequestInfo = _AuthRequestInfo;
				// Another caller may have finished the login while this one waited for the mutex.
				// The field is read again here so the proof runs only once.
				if (authRequestInfo == null)
				{
					return;
				}
				// With the default address, the guid travels as the only query argument on the
				// SharedKeyProof path.
				HttpWebRequest httpWebRequest = WebRequest.CreateHttp((GetAuthenticateCallback != null) ? GetAuthenticateCallback(authRequestInfo) : GetCompleteURL("/api/Core/App/SharedKeyProof", new QueryArg[1]
				{
					new QueryArg
					{
						Name = "guid",
						Value = authRequestInfo.Guid
					}
				}));
				// Uses the client default even when the operation that triggered the login was
				// given a RestJsonApiArgs timeout.
				httpWebRequest.Timeout = _DefaultTimeout;
				httpWebRequest.ReadWriteTimeout = _DefaultTimeout;
				httpWebRequest.UserAgent = _UserAgent;
				httpWebRequest.Accept = "application/json";
				// The connection used for the proof is not kept for reuse after this request.
				httpWebRequest.KeepAlive = false;
				httpWebRequest.AllowAutoRedirect = false;
				// Installed regardless of _CustomCertValidation. Without it, the thumbprint would
				// never be captured and the check below would always throw.
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
				AuthInfo authInfo = _AuthInfo;
				// Any current header goes along, such as a session token or the holder entry
				// created by SetPinnedCertificate.
				if (authInfo != null)
				{
					httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
				}
				httpWebRequest.Method = "GET";
				string text;
				// A non-2xx reply makes GetResponse throw a WebException that this method does not
				// catch. It reaches the caller unchanged, and the login stays pending.
				using (HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse)
				{
					// Reads the whole body as text. HandleHttpResponseString first throws
					// ApiException for a returned response with a non-2xx status.
					text = HandleHttpResponseString(httpWebResponse, null);
				}
				// An empty body, or the JSON literal null, means the service did not recognise the
				// guid.
				if (text == null || text == "" || text == "null")
				{
					throw new Exception("L'identifiant n'a pas été reconnu par le service");
				}
				if (_AuthRequestInfo != null)
				{
					// Stays null when no TLS handshake reached CustomCertificateValidation for
					// this request.
					if (authRequestInfo.CertificateThumbprint == null)
					{
						throw new Exception("Impossible de lire le certificat distant !");
					}
					// The expected proof is Base64(HMAC-SHA256(key, UTF-8 bytes of the upper-case
					// hex thumbprint)). The body must equal it exactly as text, with no quotes or
					// whitespace around it.
					using (HMACSHA256 hMACSHA = new HMACSHA256(authRequestInfo.SharedKey))
					{
						if (text != Convert.ToBase64String(hMACSHA.ComputeHash(Encoding.UTF8.GetBytes(authRequestInfo.CertificateThumbprint))))
						{
							throw new Exception("Le certificat présenté par le service n'est pas homologué !");
						}
					}
					// From now on uid/secret is sent as X-API-Key, and the certificate just proven
					// becomes the pin, so later requests are accepted only from that certificate.
					_AuthInfo = new AuthInfo("X-API-Key", authRequestInfo.Guid + "/" + authRequestInfo.Secret, authRequestInfo.CertificateThumbprint);
				}
				// Clearing the pending login lets later operations skip Authenticate. An exception
				// anywhere above leaves the field set, so the next operation retries the proof.
				_AuthRequestInfo = null;
			}
			finally
			{
				// Released on every exit after the wait succeeded, including the early return and
				// thrown exceptions.
				_AuthMutex.Release();
			}
		}

		/// <summary>
		/// Builds the absolute URL for an endpoint. A relative endpoint such as "App/Applications"
		/// is appended to the base, with a '/' added when the base path lacks one. An endpoint
		/// starting with '/' is resolved from the host root, which drops the base path.
		/// </summary>
		private string GetCompleteURL(string endpoint, QueryArg[] args = null)
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (!endpoint.StartsWith("/"))
			{
				stringBuilder.Append(_BaseUrl);
				// With a base path of "/api/Core" and no trailing slash, this adds one, giving
				// "/api/Core/App/Applications".
				if (!_BaseUrl.AbsolutePath.EndsWith("/"))
				{
					stringBuilder.Append("/");
				}
				stringBuilder.Append(endpoint);
			}
			else
			{
				// Standard URI resolution: a base of "/ws/api/Core/" with
				// "/api/Core/App/SharedKeyProof" gives "/api/Core/App/SharedKeyProof" on the same
				// host.
				stringBuilder.Append(new Uri(_BaseUrl, endpoint).ToString());
			}
			if (args != null && args.Length != 0)
			{
				// Adds '?' unless the endpoint already holds one; each argument is then written
				// with a leading '&'.
				if (!endpoint.Contains("?"))
				{
					stringBuilder.Append("?");
				}
				foreach (QueryArg queryArg in args)
				{
					// Null values are left out entirely; empty strings are still written as
					// "name=".
					if (queryArg.Value != null)
					{
						stringBuilder.Append("&");
						stringBuilder.Append(Uri.EscapeDataString(queryArg.Name));
						stringBuilder.Append("=");
						// Both name and value go through Uri.EscapeDataString, so a list value
						// [3,4] is sent as %5B3%2C4%5D and a space as %20.
						stringBuilder.Append(Uri.EscapeDataString(queryArg.GetValueString(_Serializer)));
					}
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Lets a callback write a raw body through SendStreamCallbackArgs. The args, and the
		/// request stream with them, are closed when the callback returns. A null callback writes
		/// nothing.
		/// </summary>
		protected void SendRequestStream(HttpWebRequest request, SendStreamCallback callback)
		{
			if (callback != null)
			{
				using (SendStreamCallbackArgs args = new SendStreamCallbackArgs(request))
				{
					callback(args);
				}
			}
		}

		/// <summary>
		/// Writes the request payload according to its runtime type and sets the matching content
		/// type. It opens the request stream, after which headers can no longer be changed, so
		/// callers must set every header before calling it.
		/// </summary>
		protected void SendRequestBody(HttpWebRequest request, object obj)
		{
			// No payload: only the content type is set, and the request stream is never opened.
			if (obj == null)
			{
				request.ContentType = "application/json";
			}
			else if (obj is string)
			{
				// Strings go as UTF-8 text without a byte-order mark: "abc" is sent as three
				// bytes.
				request.ContentType = "text/plain; charset=utf-8";
				using (Stream stream = request.GetRequestStream())
				{
					byte[] bytes = Encoding.UTF8.GetBytes(obj as string);
					stream.Write(bytes, 0, bytes.Length);
				}
			}
			else if (!obj.GetType().IsPrimitive)
			{
				// Objects and collections go as JSON through the shared serializer. The writer's
				// encoding is created without a byte-order mark, so the body starts directly with
				// the JSON.
				request.ContentType = "application/json; charset=utf-8";
				using (Stream stream2 = request.GetRequestStream())
				{
					using (StreamWriter writer = new StreamWriter(stream2, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false)))
					{
						_Serializer.Serialize(writer, obj);
						// Leaving the using blocks disposes the writer first, flushing the JSON
						// into the stream before the stream is closed.
						return;
					}
				}
			}
			else
			{
				// Primitive values such as a long are written as their invariant text, 42 becoming
				// "42", and no content type is set for them.
				using (Stream stream3 = request.GetRequestStream())
				{
					byte[] bytes2 = Encoding.UTF8.GetBytes(Convert.ToString(obj, CultureInfo.InvariantCulture));
					stream3.Write(bytes2, 0, bytes2.Length);
				}
			}
		}

		/// <summary>
		/// Any status outside the 2xx range throws. A body starting with "{" is
		/// read as a RestApiError and its message is added to the exception.
		/// </summary>
		private void HandleHttpErrors(HttpWebResponse httpResponse)
		{
			// A null response, as from a WebException raised without a reply, passes silently so
			// the caller can rethrow the original exception.
			if (httpResponse == null || ((int)httpResponse.StatusCode >= 200 && (int)httpResponse.StatusCode <= 299))
			{
				return;
			}
			// For a 404 whose body is "not found", the message becomes "Le serveur a renvoyé une
			// erreur 404 : not found".
			string text = $"Le serveur a renvoyé une erreur {(int)httpResponse.StatusCode}";
			string text2;
			// The body is read to the end before any parsing, so it is consumed whatever form it
			// has.
			using (Stream stream = httpResponse.GetResponseStream())
			{
				using (StreamReader streamReader = new StreamReader(stream))
				{
					text2 = streamReader.ReadToEnd();
				}
			}
			// Only the first character is tested. A body that starts with '{' but is not valid
			// JSON throws the serializer's exception instead of ApiException.
			if (text2.StartsWith("{"))
			{
				RestApiError error = _Serializer.Deserialize<RestApiError>(new JsonTextReader(new StringReader(text2)));
				// The parsed error object is kept on the exception, so callers can read its fields
				// beyond the message.
				throw new ApiException(httpResponse.StatusCode, text + " : " + error.Message, error);
			}
			throw new ApiException(httpResponse.StatusCode, text + " : " + text2);
		}

		/// <summary>
		/// Copies only the response headers. It is reached only when GetResponse returned a
		/// response; a reply that makes GetResponse throw leaves XferInfo untouched.
		/// </summary>
		private void FillTransferInfo(RestJsonApiResponseInfo xferInfo, HttpWebResponse httpResponse)
		{
			xferInfo.Headers = httpResponse.Headers;
		}

		/// <summary>
		/// Checks the status, then returns the whole body as text. StreamReader's default decoding
		/// detects a byte-order mark and otherwise reads UTF-8. Authenticate calls it with null
		/// args.
		/// </summary>
		private string HandleHttpResponseString(HttpWebResponse httpResponse, RestJsonApiArgs args)
		{
			HandleHttpErrors(httpResponse);
			using (Stream stream = httpResponse.GetResponseStream())
			{
				using (StreamReader streamReader = new StreamReader(stream))
				{
					return streamReader.ReadToEnd();
				}
			}
		}

		/// <summary>
		/// Checks the status, then hands the open body stream to the callback. With a null
		/// callback, the body is dropped unread when the stream is disposed.
		/// </summary>
		private void HandleHttpResponseStream(HttpWebResponse httpResponse, ReceiveStreamCallback receiveCallback, RestJsonApiArgs args)
		{
			HandleHttpErrors(httpResponse);
			using (Stream stream = httpResponse.GetResponseStream())
			{
				if (receiveCallback != null)
				{
					receiveCallback(new ReceiveStreamCallbackArgs(httpResponse, stream));
				}
			}
		}

		/// <summary>
		/// Checks the status, then deserializes straight from the response stream into the
		/// requested type, without buffering the body as a string.
		/// </summary>
		private ResponseType HandleHttpResponse<ResponseType>(HttpWebResponse httpResponse, RestJsonApiArgs args)
		{
			HandleHttpErrors(httpResponse);
			using (Stream stream = httpResponse.GetResponseStream())
			{
				using (StreamReader reader = new StreamReader(stream))
				{
					using (JsonTextReader reader2 = new JsonTextReader(reader))
					{
						return _Serializer.Deserialize<ResponseType>(reader2);
					}
				}
			}
		}

		/// <summary>
		/// Async twin of Authenticate, with the same steps, checks and effects on _AuthRequestInfo
		/// and _AuthInfo. It shares the same mutex, so a sync and an async login cannot run the
		/// proof at the same time.
		/// </summary>
		private async Task AuthenticateAsync(CancellationToken ct = default(CancellationToken))
		{
			// Cancelling this wait throws before the try block, so the mutex is not released for a
			// wait that never acquired it.
			await _AuthMutex.WaitAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			try
			{
				AuthRequestInfo authRequestInfo = _AuthRequestInfo;
				if (authRequestInfo == null)
				{
					return;
				}
				HttpWebRequest httpWebRequest = WebRequest.CreateHttp((GetAuthenticateCallback != null) ? GetAuthenticateCallback(authRequestInfo) : GetCompleteURL("/api/Core/App/SharedKeyProof", new QueryArg[1]
				{
					new QueryArg
					{
						Name = "guid",
						Value = authRequestInfo.Guid
					}
				}));
				httpWebRequest.Timeout = _DefaultTimeout;
				httpWebRequest.ReadWriteTimeout = _DefaultTimeout;
				httpWebRequest.UserAgent = _UserAgent;
				httpWebRequest.Accept = "application/json";
				httpWebRequest.KeepAlive = false;
				httpWebRequest.AllowAutoRedirect = false;
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
				AuthInfo authInfo = _AuthInfo;
				if (authInfo != null)
				{
					httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
				}
				httpWebRequest.Method = "GET";
				string text;
				// Awaiting the response keeps the thread free while the server computes the proof.
				// A WebException from a non-2xx reply propagates unchanged.
				using (HttpWebResponse httpWebResponse = await httpWebRequest.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse)
				{
					text = HandleHttpResponseString(httpWebResponse, null);
				}
				// Same rejection as the blocking form: an empty body or the text null means the
				// guid was not recognised.
				if (text == null || text == "" || text == "null")
				{
					throw new Exception("L'identifiant n'a pas été reconnu par le service");
				}
				if (_AuthRequestInfo != null)
				{
					if (authRequestInfo.CertificateThumbprint == null)
					{
						throw new Exception("Impossible de lire le certificat distant !");
					}
					using (HMACSHA256 hMACSHA = new HMACSHA256(authRequestInfo.SharedKey))
					{
						// The comparison is exact and text-based, as in Authenticate.
						if (text != Convert.ToBase64String(hMACSHA.ComputeHash(Encoding.UTF8.GetBytes(authRequestInfo.CertificateThumbprint))))
						{
							throw new Exception("Le certificat présenté par le service n'est pas homologué !");
						}
					}
					_AuthInfo = new AuthInfo("X-API-Key", authRequestInfo.Guid + "/" + authRequestInfo.Secret, authRequestInfo.CertificateThumbprint);
				}
				// Reached only if every check above passed; an exception leaves the login pending
				// for the next call.
				_AuthRequestInfo = null;
			}
			finally
			{
				_AuthMutex.Release();
			}
		}

		/// <summary>
		/// Awaits the callback before the args are disposed, so the request stream stays open for
		/// the whole asynchronous write. A null callback writes nothing.
		/// </summary>
		protected async Task SendRequestStreamAsync(HttpWebRequest request, SendStreamAsyncCallback callback)
		{
			if (callback == null)
			{
				return;
			}
			using SendStreamCallbackArgs args = new SendStreamCallbackArgs(request);
			await callback(args).ConfigureAwait(continueOnCapturedContext: false);
		}

		/// <summary>
		/// Async counterpart of SendRequestBody, with the same type rules. Each branch closes the
		/// request stream before returning, which completes the body before the response is
		/// requested.
		/// </summary>
		protected async Task SendRequestBodyAsync(HttpWebRequest request, object obj)
		{
			if (obj == null)
			{
				request.ContentType = "application/json";
				// No payload: the request stream is not opened, so the request goes out without a
				// body.
				return;
			}
			if (obj is string)
			{
				request.ContentType = "text/plain; charset=utf-8";
				// The try/finally closes the stream even if the write fails.
				Stream outStream = await request.GetRequestStreamAsync().ConfigureAwait(continueOnCapturedContext: false);
				try
				{
					byte[] buffer = Encoding.UTF8.GetBytes(obj as string);
					await outStream.WriteAsync(buffer, 0, buffer.Length).ConfigureAwait(continueOnCapturedContext: false);
					return;
				}
				finally
				{
					if (outStream != null)
					{
						outStream.Dispose();
					}
				}
			}
			if (!obj.GetType().IsPrimitive)
			{
				request.ContentType = "application/json; charset=utf-8";
				// The StreamWriter is disposed when the method returns, which flushes it and
				// closes the request stream.
				Stream strm = await request.GetRequestStreamAsync().ConfigureAwait(continueOnCapturedContext: false);
				using StreamWriter wtr = new StreamWriter(strm);
				// Serializing into a StringBuilder keeps the serializer from writing to the
				// network stream synchronously; the whole body is held in memory once.
				StringBuilder defJSON = new StringBuilder();
				using (StringWriter wtrjson = new StringWriter(defJSON))
				{
					_Serializer.Serialize(wtrjson, obj);
				}
				// A StreamWriter built without an explicit encoding writes UTF-8 with no
				// byte-order mark, matching the blocking path.
				await wtr.WriteAsync(defJSON.ToString()).ConfigureAwait(continueOnCapturedContext: false);
				return;
			}
			// Primitive values, for example a long 42, are sent as the text "42" with no content
			// type, as in SendRequestBody.
			Stream outStream2 = await request.GetRequestStreamAsync().ConfigureAwait(continueOnCapturedContext: false);
			try
			{
				byte[] buffer2 = Encoding.UTF8.GetBytes(Convert.ToString(obj, CultureInfo.InvariantCulture));
				await outStream2.WriteAsync(buffer2, 0, buffer2.Length);
			}
			finally
			{
				if (outStream2 != null)
				{
					outStream2.Dispose();
				}
			}
		}

		/// <summary>
		/// Async twin of HandleHttpErrors. It uses the same pass-through for null or 2xx, the same
		/// message format and the same RestApiError parsing, with the error body read
		/// asynchronously.
		/// </summary>
		private async Task HandleHttpErrorsAsync(HttpWebResponse httpResponse)
		{
			if (httpResponse == null || ((int)httpResponse.StatusCode >= 200 && (int)httpResponse.StatusCode <= 299))
			{
				return;
			}
			string msg = $"Le serveur a renvoyé une erreur {(int)httpResponse.StatusCode}";
			string text;
			using (Stream bodyStream = httpResponse.GetResponseStream())
			{
				using (StreamReader bodyReader = new StreamReader(bodyStream))
				{
					text = await bodyReader.ReadToEndAsync().ConfigureAwait(continueOnCapturedContext: false);
				}
			}
			// Only the first character decides whether the body is parsed as a RestApiError.
			if (text.StartsWith("{"))
			{
				RestApiError restError = _Serializer.Deserialize<RestApiError>(new JsonTextReader(new StringReader(text)));
				throw new ApiException(httpResponse.StatusCode, msg + " : " + restError.Message, restError);
			}
			throw new ApiException(httpResponse.StatusCode, msg + " : " + text);
		}

		/// <summary>
		/// Runs the status check, then reads the body to the end as text.
		/// </summary>
		private async Task<string> HandleHttpResponseStringAsync(HttpWebResponse httpResponse, RestJsonApiArgs args)
		{
			await HandleHttpErrorsAsync(httpResponse).ConfigureAwait(continueOnCapturedContext: false);
			using Stream bodyStream = httpResponse.GetResponseStream();
			using StreamReader bodyReader = new StreamReader(bodyStream);
			return await bodyReader.ReadToEndAsync().ConfigureAwait(continueOnCapturedContext: false);
		}

		/// <summary>
		/// Runs the status check, then gives the open body stream to the callback. The stream is
		/// disposed after the callback's task completes.
		/// </summary>
		private async Task HandleHttpResponseStreamAsync(HttpWebResponse httpResponse, ReceiveStreamAsyncCallback receiveCallback, RestJsonApiArgs args)
		{
			await HandleHttpErrorsAsync(httpResponse).ConfigureAwait(continueOnCapturedContext: false);
			using (Stream src = httpResponse.GetResponseStream())
			{
				if (receiveCallback != null)
				{
					await receiveCallback(new ReceiveStreamCallbackArgs(httpResponse, src)).ConfigureAwait(continueOnCapturedContext: false);
				}
			}
		}

		/// <summary>
		/// Unlike the blocking HandleHttpResponse, this reads the body completely into a string
		/// before deserializing it. No blocking reads happen during parsing, at the cost of holding
		/// the full body in memory.
		/// </summary>
		private async Task<ResponseType> HandleHttpResponseAsync<ResponseType>(HttpWebResponse httpResponse, RestJsonApiArgs args)
		{
			await HandleHttpErrorsAsync(httpResponse).ConfigureAwait(continueOnCapturedContext: false);
			using Stream bodyStream = httpResponse.GetResponseStream();
			using StreamReader bodyReader = new StreamReader(bodyStream);
			using JsonTextReader jsonReader = new JsonTextReader(new StringReader(await bodyReader.ReadToEndAsync().ConfigureAwait(continueOnCapturedContext: false)));
			return _Serializer.Deserialize<ResponseType>(jsonReader);
		}

		/// <summary>
		/// GET App/Applications, returning the parsed list. This shows the sequence every operation
		/// below follows: URL first, then any pending login, request settings, optional per-call
		/// overrides and the auth header, and finally the send with status handling.
		/// </summary>
		public List<AppInfo> AppGetApplications(CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			// The URL is built before authentication because it depends only on the base, not on
			// the credentials.
			string completeURL = GetCompleteURL("App/Applications");
			// A pending shared-key login is completed first, so this request already carries the
			// proven credentials.
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			// A fresh request is made per call; with KeepAlive on, only the underlying connection
			// may be reused.
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			// ReadWriteTimeout is copied from Timeout, so stalled reads and writes get the same
			// limit as the request as a whole.
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			// No waiting for a 100-Continue reply before the body.
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			// When the flag is off, the default .NET chain validation applies, and pins are not
			// checked.
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			// Per-call overrides in RestJsonApiArgs replace the defaults only for the fields that
			// have a value.
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			// Read once into a local, so the header sent comes from a single AuthInfo even if
			// another thread replaces it. An entry with a null value adds no header.
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				// Only reached when GetResponse returned, so XferInfo is filled before the status
				// check and parsing.
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpWebResponse);
				}
				// Returns inside the using, so the response is disposed only after deserialization
				// has finished.
				return HandleHttpResponse<List<AppInfo>>(httpWebResponse, apiArgs);
			}
			catch (WebException ex)
			{
				// HttpWebRequest raises non-2xx replies as WebException. If the exception carries
				// a response, HandleHttpErrors replaces it with ApiException. Without one, as on a
				// timeout or a failed name lookup, it returns and the original WebException is
				// rethrown.
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of AppGetApplications with identical settings. The response is awaited and
		/// parsed through HandleHttpResponseAsync, which buffers the body as a string first.
		/// </summary>
		public async Task<List<AppInfo>> AppGetApplicationsAsync(CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("App/Applications");
			if (_AuthRequestInfo != null)
			{
				// Awaits the login, so no thread blocks on the mutex.
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse response = await httpWebRequest.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				// Awaited inside the using, so the response stays open until parsing ends.
				return await HandleHttpResponseAsync<List<AppInfo>>(response, apiArgs).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				// Same translation as the blocking form, with the error body read asynchronously.
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// GET App/Binding with the pin code as a query argument, returning the parsed
		/// AppIdResponse. A null pinCode is left out of the URL, giving a bare App/Binding request.
		/// </summary>
		public AppIdResponse AppGetBinding(string pinCode, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			QueryArg[] args = new QueryArg[1]
			{
				new QueryArg
				{
					Name = "pinCode",
					Value = pinCode
				}
			};
			// GetCompleteURL escapes the pin code, so characters such as '+' or spaces reach the
			// server intact.
			string completeURL = GetCompleteURL("App/Binding", args);
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpWebResponse);
				}
				// The reply is parsed as AppIdResponse only after the status check passes.
				return HandleHttpResponse<AppIdResponse>(httpWebResponse, apiArgs);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of AppGetBinding; the URL and its pinCode argument are built in one
		/// expression before the login step.
		/// </summary>
		public async Task<AppIdResponse> AppGetBindingAsync(string pinCode, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("App/Binding", new QueryArg[1]
			{
				new QueryArg
				{
					Name = "pinCode",
					Value = pinCode
				}
			});
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse response = await httpWebRequest.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				return await HandleHttpResponseAsync<AppIdResponse>(response, apiArgs).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// PUT App/Binding. The guid is the request body, sent as UTF-8 plain text, and sendto is
		/// an optional query argument that is left out when null.
		/// </summary>
		public AppBindResponse AppPutBinding(string guid, string sendto = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			QueryArg[] args = new QueryArg[1]
			{
				new QueryArg
				{
					Name = "sendto",
					Value = sendto
				}
			};
			string completeURL = GetCompleteURL("App/Binding", args);
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "PUT";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			// Expect100Continue belongs to the ServicePoint, which is shared by all requests to
			// the same host and port, so this setting carries over to them. The body is then sent
			// without waiting for an interim reply.
			httpWebRequest.ServicePoint.Expect100Continue = false;
			// Must follow every header assignment: opening the request stream sends the headers,
			// and changing them afterwards throws InvalidOperationException. A null guid sends no
			// body, only a JSON content type.
			SendRequestBody(httpWebRequest, guid);
			try
			{
				using HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpWebResponse);
				}
				// The reply to the PUT is parsed as AppBindResponse.
				return HandleHttpResponse<AppBindResponse>(httpWebResponse, apiArgs);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of AppPutBinding. SendRequestBodyAsync writes the body and closes the request
		/// stream before the response is awaited.
		/// </summary>
		public async Task<AppBindResponse> AppPutBindingAsync(string guid, string sendto = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("App/Binding", new QueryArg[1]
			{
				new QueryArg
				{
					Name = "sendto",
					Value = sendto
				}
			});
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest request = WebRequest.CreateHttp(completeURL);
			request.Method = "PUT";
			request.KeepAlive = true;
			request.Timeout = _DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent = _UserAgent;
			request.Accept = "application/json";
			request.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, authInfo.Value);
			}
			request.ServicePoint.Expect100Continue = false;
			// Awaited before GetResponseAsync, so the body is complete when the response is
			// requested.
			await SendRequestBodyAsync(request, guid).ConfigureAwait(continueOnCapturedContext: false);
			try
			{
				using HttpWebResponse response = await request.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				return await HandleHttpResponseAsync<AppBindResponse>(response, apiArgs).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// GET App/CurrentEndpointInfo, with no arguments and no body, parsed as
		/// CurrentEndpointInfo.
		/// </summary>
		public CurrentEndpointInfo AppGetCurrentEndpointInfo(CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("App/CurrentEndpointInfo");
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpWebResponse);
				}
				// A 2xx reply whose body is not valid JSON for this type throws the serializer's
				// exception, which the WebException handler does not catch.
				return HandleHttpResponse<CurrentEndpointInfo>(httpWebResponse, apiArgs);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of AppGetCurrentEndpointInfo, with the same request settings.
		/// </summary>
		public async Task<CurrentEndpointInfo> AppGetCurrentEndpointInfoAsync(CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("App/CurrentEndpointInfo");
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse response = await httpWebRequest.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				return await HandleHttpResponseAsync<CurrentEndpointInfo>(response, apiArgs).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// GET App/Notifications, parsed as a list of WebServiceSession.Notification.
		/// </summary>
		public List<WebServiceSession.Notification> AppGetNotifications(CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("App/Notifications");
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpWebResponse);
				}
				return HandleHttpResponse<List<WebServiceSession.Notification>>(httpWebResponse, apiArgs);
			}
			catch (WebException ex)
			{
				// Only a WebException carrying a response is converted; any other exception type
				// leaves the method untouched by this handler.
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of AppGetNotifications.
		/// </summary>
		public async Task<List<WebServiceSession.Notification>> AppGetNotificationsAsync(CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("App/Notifications");
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse response = await httpWebRequest.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				return await HandleHttpResponseAsync<List<WebServiceSession.Notification>>(response, apiArgs).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// POST App/PushSubscription with the subscription serialized as JSON. No result is read;
		/// the method succeeds when the status is 2xx.
		/// </summary>
		public void AppPostPushSubscription(PushSubscription subscription, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("App/PushSubscription");
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "POST";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			// Turned off on the shared ServicePoint before the body is written, as in the other
			// methods that send a payload.
			httpWebRequest.ServicePoint.Expect100Continue = false;
			// The subscription is non-primitive, so SendRequestBody writes it as JSON with a UTF-8
			// JSON content type. A null subscription sends no body.
			SendRequestBody(httpWebRequest, subscription);
			try
			{
				using HttpWebResponse httpResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpResponse);
				}
				// The success body, if any, is not read; only the status is checked.
				HandleHttpErrors(httpResponse);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of AppPostPushSubscription.
		/// </summary>
		public async Task AppPostPushSubscriptionAsync(PushSubscription subscription, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("App/PushSubscription");
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest request = WebRequest.CreateHttp(completeURL);
			request.Method = "POST";
			request.KeepAlive = true;
			request.Timeout = _DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent = _UserAgent;
			request.Accept = "application/json";
			request.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, authInfo.Value);
			}
			request.ServicePoint.Expect100Continue = false;
			await SendRequestBodyAsync(request, subscription).ConfigureAwait(continueOnCapturedContext: false);
			try
			{
				using HttpWebResponse response = await request.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				// Status check only; the response body is ignored.
				await HandleHttpErrorsAsync(response).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// GET App/SharedKeyProof for the given guid, checking only the status; the proof text in
		/// the body is not returned. When the base path is "/api/Core/", the resulting path is the
		/// literal proof path. CustomCertificateValidation then accepts this request without a
		/// chain or pin check and records the thumbprint on any pending login. Under another base
		/// path, the usual pin and chain rules apply.
		/// </summary>
		public void AppGetSharedKeyProof(string guid, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			QueryArg[] args = new QueryArg[1]
			{
				new QueryArg
				{
					Name = "guid",
					Value = guid
				}
			};
			// A relative endpoint, so unlike Authenticate it follows the base path.
			string completeURL = GetCompleteURL("App/SharedKeyProof", args);
			if (_AuthRequestInfo != null)
			{
				// A pending login runs first, as for every operation, so calling this method does
				// not stand in for Authenticate.
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse httpResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpResponse);
				}
				// Body left unread; success means a 2xx status.
				HandleHttpErrors(httpResponse);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of AppGetSharedKeyProof, with the same certificate behaviour.
		/// </summary>
		public async Task AppGetSharedKeyProofAsync(string guid, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("App/SharedKeyProof", new QueryArg[1]
			{
				new QueryArg
				{
					Name = "guid",
					Value = guid
				}
			});
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse response = await httpWebRequest.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				await HandleHttpErrorsAsync(response).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// GET Service/Benchmark with the user count and test duration as query arguments, parsed
		/// as BenchmarkResult. The defaults give nbUsers=10 and testDuration=20 in the query
		/// string.
		/// </summary>
		public BenchmarkResult ServiceGetBenchmark(int nbUsers = 10, int testDuration = 20, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			QueryArg[] args = new QueryArg[2]
			{
				new QueryArg
				{
					Name = "nbUsers",
					Value = nbUsers
				},
				new QueryArg
				{
					Name = "testDuration",
					Value = testDuration
				}
			};
			// Both ints are primitives, so QueryArg writes them with invariant formatting, for
			// example 10 as "10".
			string completeURL = GetCompleteURL("Service/Benchmark", args);
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			// The call waits for the result at most for the default or overridden timeout,
			// whatever testDuration asks of the server.
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpWebResponse);
				}
				return HandleHttpResponse<BenchmarkResult>(httpWebResponse, apiArgs);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of ServiceGetBenchmark; the task completes when the server returns the
		/// result.
		/// </summary>
		public async Task<BenchmarkResult> ServiceGetBenchmarkAsync(int nbUsers = 10, int testDuration = 20, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Service/Benchmark", new QueryArg[2]
			{
				new QueryArg
				{
					Name = "nbUsers",
					Value = nbUsers
				},
				new QueryArg
				{
					Name = "testDuration",
					Value = testDuration
				}
			});
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse response = await httpWebRequest.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				return await HandleHttpResponseAsync<BenchmarkResult>(response, apiArgs).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// GET Service/Identity, parsed as ServiceIdentity.
		/// </summary>
		public ServiceIdentity ServiceGetIdentity(CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Service/Identity");
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpWebResponse);
				}
				return HandleHttpResponse<ServiceIdentity>(httpWebResponse, apiArgs);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of ServiceGetIdentity.
		/// </summary>
		public async Task<ServiceIdentity> ServiceGetIdentityAsync(CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Service/Identity");
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse response = await httpWebRequest.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				return await HandleHttpResponseAsync<ServiceIdentity>(response, apiArgs).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// POST Service/PhotoRepair with a string body and the photo size as a query argument; only
		/// the status is checked.
		/// </summary>
		public void ServicePostPhotoRepair(string body, PhotoSize size = PhotoSize.Original, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			QueryArg[] args = new QueryArg[1]
			{
				new QueryArg
				{
					// PhotoSize is an enum, not a primitive, so QueryArg serializes it as JSON.
					// That yields its underlying number rather than its name, unless the enum type
					// carries its own converter.
					Name = "size",
					Value = size
				}
			};
			string completeURL = GetCompleteURL("Service/PhotoRepair", args);
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "POST";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			httpWebRequest.ServicePoint.Expect100Continue = false;
			// The body string goes as UTF-8 plain text and is sent unchanged.
			SendRequestBody(httpWebRequest, body);
			try
			{
				using HttpWebResponse httpResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpResponse);
				}
				HandleHttpErrors(httpResponse);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of ServicePostPhotoRepair.
		/// </summary>
		public async Task ServicePostPhotoRepairAsync(string body, PhotoSize size = PhotoSize.Original, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Service/PhotoRepair", new QueryArg[1]
			{
				new QueryArg
				{
					Name = "size",
					Value = size
				}
			});
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest request = WebRequest.CreateHttp(completeURL);
			request.Method = "POST";
			request.KeepAlive = true;
			request.Timeout = _DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent = _UserAgent;
			request.Accept = "application/json";
			request.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, authInfo.Value);
			}
			request.ServicePoint.Expect100Continue = false;
			await SendRequestBodyAsync(request, body).ConfigureAwait(continueOnCapturedContext: false);
			try
			{
				using HttpWebResponse response = await request.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				await HandleHttpErrorsAsync(response).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// GET Service/QRCodeFor, streaming the reply to the callback instead of parsing it. data
		/// and scale are query arguments, and scale defaults to 8.
		/// </summary>
		public void ServiceGetQRCodeFor(ReceiveStreamCallback callback, string data, int scale = 8, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			QueryArg[] args = new QueryArg[2]
			{
				new QueryArg
				{
					// data is escaped with EscapeDataString, so any text, including '&' and '=',
					// arrives as one value.
					Name = "data",
					Value = data
				},
				new QueryArg
				{
					Name = "scale",
					Value = scale
				}
			};
			string completeURL = GetCompleteURL("Service/QRCodeFor", args);
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpWebResponse);
				}
				// The response stream lives only for the callback call and is disposed right after
				// it, before the response itself.
				HandleHttpResponseStream(httpWebResponse, callback, apiArgs);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of ServiceGetQRCodeFor; the callback's task is awaited before the stream and
		/// response are disposed.
		/// </summary>
		public async Task ServiceGetQRCodeForAsync(ReceiveStreamAsyncCallback callback, string data, int scale = 8, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Service/QRCodeFor", new QueryArg[2]
			{
				new QueryArg
				{
					Name = "data",
					Value = data
				},
				new QueryArg
				{
					Name = "scale",
					Value = scale
				}
			});
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse response = await httpWebRequest.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				await HandleHttpResponseStreamAsync(response, callback, apiArgs).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// POST Service/RunCronTask with the task number as the whole body; only the status is
		/// checked.
		/// </summary>
		public void ServicePostRunCronTask(long noTask, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Service/RunCronTask");
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "POST";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			httpWebRequest.ServicePoint.Expect100Continue = false;
			// A long is primitive, so the body is its invariant decimal text, for example 42 as
			// "42", and no content type header is set.
			SendRequestBody(httpWebRequest, noTask);
			try
			{
				using HttpWebResponse httpResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpResponse);
				}
				HandleHttpErrors(httpResponse);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of ServicePostRunCronTask, with the same body format.
		/// </summary>
		public async Task ServicePostRunCronTaskAsync(long noTask, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Service/RunCronTask");
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest request = WebRequest.CreateHttp(completeURL);
			request.Method = "POST";
			request.KeepAlive = true;
			request.Timeout = _DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent = _UserAgent;
			request.Accept = "application/json";
			request.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, authInfo.Value);
			}
			request.ServicePoint.Expect100Continue = false;
			await SendRequestBodyAsync(request, noTask).ConfigureAwait(continueOnCapturedContext: false);
			try
			{
				using HttpWebResponse response = await request.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				await HandleHttpErrorsAsync(response).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// POST Service/RunNewCronTask with the task definition serialized as JSON; only the status
		/// is checked.
		/// </summary>
		public void ServicePostRunNewCronTask(CronTaskDefinition definition, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Service/RunNewCronTask");
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "POST";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			httpWebRequest.ServicePoint.Expect100Continue = false;
			// Written as JSON through the shared serializer, so properties of the definition that
			// hold default values are written too.
			SendRequestBody(httpWebRequest, definition);
			try
			{
				using HttpWebResponse httpResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpResponse);
				}
				HandleHttpErrors(httpResponse);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of ServicePostRunNewCronTask; the definition is serialized into memory before
		/// being written.
		/// </summary>
		public async Task ServicePostRunNewCronTaskAsync(CronTaskDefinition definition, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Service/RunNewCronTask");
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest request = WebRequest.CreateHttp(completeURL);
			request.Method = "POST";
			request.KeepAlive = true;
			request.Timeout = _DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent = _UserAgent;
			request.Accept = "application/json";
			request.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, authInfo.Value);
			}
			request.ServicePoint.Expect100Continue = false;
			await SendRequestBodyAsync(request, definition).ConfigureAwait(continueOnCapturedContext: false);
			try
			{
				using HttpWebResponse response = await request.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				await HandleHttpErrorsAsync(response).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// GET Service/SystemUsage, parsed as ServiceUsage.
		/// </summary>
		public ServiceUsage ServiceGetSystemUsage(CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Service/SystemUsage");
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpWebResponse);
				}
				return HandleHttpResponse<ServiceUsage>(httpWebResponse, apiArgs);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of ServiceGetSystemUsage.
		/// </summary>
		public async Task<ServiceUsage> ServiceGetSystemUsageAsync(CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Service/SystemUsage");
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse response = await httpWebRequest.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				return await HandleHttpResponseAsync<ServiceUsage>(response, apiArgs).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// POST Service/TestNotifications with a string body and optional filters in the query
		/// string. Each filter list goes as a JSON array: limit_to_profil holding 3 and 4 is sent
		/// as limit_to_profil=%5B3%2C4%5D. A null list is left out, while an empty one is sent as
		/// %5B%5D.
		/// </summary>
		public void ServicePostTestNotifications(string body, string url = null, List<long> limit_to_profil = null, List<long> limit_to_no_mags = null, List<long> limit_to_no_app_access = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			QueryArg[] args = new QueryArg[4]
			{
				new QueryArg
				{
					// url is optional and omitted when null.
					Name = "url",
					Value = url
				},
				new QueryArg
				{
					Name = "limit_to_profil",
					Value = limit_to_profil
				},
				new QueryArg
				{
					Name = "limit_to_no_mags",
					Value = limit_to_no_mags
				},
				new QueryArg
				{
					Name = "limit_to_no_app_access",
					Value = limit_to_no_app_access
				}
			};
			string completeURL = GetCompleteURL("Service/TestNotifications", args);
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "POST";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			httpWebRequest.ServicePoint.Expect100Continue = false;
			// Plain-text body; a null body sends none.
			SendRequestBody(httpWebRequest, body);
			try
			{
				using HttpWebResponse httpResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpResponse);
				}
				HandleHttpErrors(httpResponse);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of ServicePostTestNotifications, with the same query encoding.
		/// </summary>
		public async Task ServicePostTestNotificationsAsync(string body, string url = null, List<long> limit_to_profil = null, List<long> limit_to_no_mags = null, List<long> limit_to_no_app_access = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Service/TestNotifications", new QueryArg[4]
			{
				new QueryArg
				{
					Name = "url",
					Value = url
				},
				new QueryArg
				{
					Name = "limit_to_profil",
					Value = limit_to_profil
				},
				new QueryArg
				{
					Name = "limit_to_no_mags",
					Value = limit_to_no_mags
				},
				new QueryArg
				{
					Name = "limit_to_no_app_access",
					Value = limit_to_no_app_access
				}
			});
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest request = WebRequest.CreateHttp(completeURL);
			request.Method = "POST";
			request.KeepAlive = true;
			request.Timeout = _DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent = _UserAgent;
			request.Accept = "application/json";
			request.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, authInfo.Value);
			}
			request.ServicePoint.Expect100Continue = false;
			await SendRequestBodyAsync(request, body).ConfigureAwait(continueOnCapturedContext: false);
			try
			{
				using HttpWebResponse response = await request.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				await HandleHttpErrorsAsync(response).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// GET Service/WebAppsStatus, parsed as a list of WebApp entries.
		/// </summary>
		public List<WebApp> ServiceGetWebAppsStatus(CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Service/WebAppsStatus");
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpWebResponse);
				}
				return HandleHttpResponse<List<WebApp>>(httpWebResponse, apiArgs);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of ServiceGetWebAppsStatus.
		/// </summary>
		public async Task<List<WebApp>> ServiceGetWebAppsStatusAsync(CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Service/WebAppsStatus");
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse response = await httpWebRequest.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				return await HandleHttpResponseAsync<List<WebApp>>(response, apiArgs).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// GET the status of one web app, named as a path segment under Service/WebAppsStatus.
		/// </summary>
		public WebApp ServiceGetWebAppStatus(string webAppName, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			// Uri.EscapeUriString escapes characters such as spaces ("my app" becomes "my%20app")
			// but keeps reserved ones such as '/', so a name containing '/' spans several path
			// segments. A null name throws ArgumentNullException.
			string completeURL = GetCompleteURL($"Service/WebAppsStatus/{Uri.EscapeUriString(webAppName)}");
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpWebResponse);
				}
				return HandleHttpResponse<WebApp>(httpWebResponse, apiArgs);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of ServiceGetWebAppStatus, with the same name escaping.
		/// </summary>
		public async Task<WebApp> ServiceGetWebAppStatusAsync(string webAppName, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL($"Service/WebAppsStatus/{Uri.EscapeUriString(webAppName)}");
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "GET";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			try
			{
				using HttpWebResponse response = await httpWebRequest.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				return await HandleHttpResponseAsync<WebApp>(response, apiArgs).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// POST Terminal/ControleLicence with a string body sent as UTF-8 plain text; only the
		/// status is checked.
		/// </summary>
		public void TerminalPostControleLicence(string body, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Terminal/ControleLicence");
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "POST";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			httpWebRequest.ServicePoint.Expect100Continue = false;
			SendRequestBody(httpWebRequest, body);
			try
			{
				using HttpWebResponse httpResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpResponse);
				}
				HandleHttpErrors(httpResponse);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of TerminalPostControleLicence.
		/// </summary>
		public async Task TerminalPostControleLicenceAsync(string body, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Terminal/ControleLicence");
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest request = WebRequest.CreateHttp(completeURL);
			request.Method = "POST";
			request.KeepAlive = true;
			request.Timeout = _DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent = _UserAgent;
			request.Accept = "application/json";
			request.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, authInfo.Value);
			}
			request.ServicePoint.Expect100Continue = false;
			await SendRequestBodyAsync(request, body).ConfigureAwait(continueOnCapturedContext: false);
			try
			{
				using HttpWebResponse response = await request.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				await HandleHttpErrorsAsync(response).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}

		/// <summary>
		/// POST Terminal/Metrics with the metric list as a JSON array body. idempotentReference
		/// travels in the query string and is omitted when null.
		/// </summary>
		public void TerminalPostMetrics(List<MetricData> metrics, string idempotentReference = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			QueryArg[] args = new QueryArg[1]
			{
				new QueryArg
				{
					Name = "idempotentReference",
					Value = idempotentReference
				}
			};
			string completeURL = GetCompleteURL("Terminal/Metrics", args);
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			HttpWebRequest httpWebRequest = WebRequest.CreateHttp(completeURL);
			httpWebRequest.Method = "POST";
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Timeout = _DefaultTimeout;
			httpWebRequest.ReadWriteTimeout = httpWebRequest.Timeout;
			httpWebRequest.ContinueTimeout = 0;
			httpWebRequest.UserAgent = _UserAgent;
			httpWebRequest.Accept = "application/json";
			httpWebRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpWebRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					httpWebRequest.Timeout = apiArgs.Timeout.Value;
					httpWebRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpWebRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpWebRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				httpWebRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			httpWebRequest.ServicePoint.Expect100Continue = false;
			// A null list sends no body; an empty list is serialized and sent as [].
			SendRequestBody(httpWebRequest, metrics);
			try
			{
				using HttpWebResponse httpResponse = httpWebRequest.GetResponse() as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, httpResponse);
				}
				// Success is a 2xx status; the reply body is ignored.
				HandleHttpErrors(httpResponse);
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}
		}

		/// <summary>
		/// Async form of TerminalPostMetrics; the list is serialized into memory, then written
		/// asynchronously.
		/// </summary>
		public async Task TerminalPostMetricsAsync(List<MetricData> metrics, string idempotentReference = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
		{
			string completeURL = GetCompleteURL("Terminal/Metrics", new QueryArg[1]
			{
				new QueryArg
				{
					Name = "idempotentReference",
					Value = idempotentReference
				}
			});
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
			}
			HttpWebRequest request = WebRequest.CreateHttp(completeURL);
			request.Method = "POST";
			request.KeepAlive = true;
			request.Timeout = _DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent = _UserAgent;
			request.Accept = "application/json";
			request.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null)
			{
				if (apiArgs.Timeout.HasValue)
				{
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			AuthInfo authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, authInfo.Value);
			}
			request.ServicePoint.Expect100Continue = false;
			await SendRequestBodyAsync(request, metrics).ConfigureAwait(continueOnCapturedContext: false);
			try
			{
				using HttpWebResponse response = await request.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse;
				if (apiArgs != null && apiArgs.XferInfo != null)
				{
					FillTransferInfo(apiArgs.XferInfo, response);
				}
				// Last step of every operation without a result: a returned non-2xx response still
				// ends in ApiException here.
				await HandleHttpErrorsAsync(response).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
				throw;
			}
		}
	}
}

using System;
using System.IO;
using System.Net;
using System.Text;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Newtonsoft.Json;

using TemplateObjet.API;
using ApiPolaris.CommonApi.Models;

// REST/JSON API: C#/.NET (v12.1.1.42112) client for  - Polaris Barcode
// [=C= vers CommonApi, to-force-private-fields]
namespace solsaVex.ClientApi.CommonApi
{
	public class ClientBarcode : IDisposable
	{
		public delegate void SendStreamCallback( SendStreamCallbackArgs args );
		public class SendStreamCallbackArgs : IDisposable
		{
			private HttpWebRequest _Request = null;
			private Stream _RequestStream = null;
			public HttpWebRequest Request { get { return _Request; } }
			/// <summary>
			/// A negative ContentLength means no length was set, so the body is sent chunked; the
			/// stream is opened lazily on first access.
			/// </summary>
			public Stream RequestStream { get { if ( null == _RequestStream ) { if ( _Request.ContentLength < 0 ) { _Request.SendChunked = true; } _RequestStream = _Request.GetRequestStream(); } return _RequestStream; } }
			public SendStreamCallbackArgs( HttpWebRequest request ) { _Request = request; _Request.ContentType = "application/octet-stream"; }
			public void Dispose() { if ( null != _RequestStream ) { _RequestStream.Dispose(); _RequestStream = null; } }
		}
		public delegate void ReceiveStreamCallback( ReceiveStreamCallbackArgs args );
		public class ReceiveStreamCallbackArgs
		{
			private HttpWebResponse _Response = null;
			private Stream _ResponseStream = null;
			public HttpWebResponse Response { get { return _Response; } }
			public Stream ResponseStream { get { return _ResponseStream; } }
			public ReceiveStreamCallbackArgs( HttpWebResponse response, Stream responseStream ) { _Response = response; _ResponseStream = responseStream; }
		}

		private class AuthInfo
		{
			public string Header;
			public string Value;
			public string AuthorizedCertThumbprint;
			public AuthInfo( string header, string value, string authorizedCertThumbprint = null )
			{
				Header = header;
				Value = value;
				AuthorizedCertThumbprint = authorizedCertThumbprint;
			}
		}
		private class AuthRequestInfo
		{
			public byte[] SharedKey;
			public string Guid;
			public string Secret;
			public string CertificateThumbprint;
		}

		private bool _Inited = false;
		private Uri _BaseUrl = null;
		private string _UserAgent = "Vega API-Rester v1";
		private Newtonsoft.Json.JsonSerializer _Serializer = null; // singleton serializer (thread-safe)
		private int _DefaultTimeout = 600000; // time-out (ms) for TCP/HTTPS methods
		private bool _CustomCertValidation = true; // server's certificate validation (false=default, true=our)
		private SemaphoreSlim _AuthMutex = new SemaphoreSlim( 1, 1 ); // multithread-safety for _AuthRequestInfo and _AuthInfo
		private string _HttpHeaderApiKey = "X-API-Key"; // HTTP header used by auth (shared key + certificate binding)
		private AuthRequestInfo _AuthRequestInfo = null; // security parameters for next new key request (if non-null)
		private AuthInfo _AuthInfo = null; // security parameters for queries
		private delegate string AuthenticateURLGetter(AuthRequestInfo info); // caller's SharedKeyProof request callback
		private AuthenticateURLGetter GetAuthenticateCallback = null;
		
		public ClientBarcode() : base()
		{
		}
		public ClientBarcode( Uri host ) : this()
		{
			// Use this to call a custom-hosted API
			this.Init( host );
		}
		public ClientBarcode( string host ) : this( new Uri( host ) )
		{
		}
		public void Dispose()
		{
			this.Close();
		}
		
		private void Close()
		{
			if ( this._Inited ) {
				this._Inited = false;
			}
		}
		public void Init( Uri host )
		{
			// Init method with explicit client host base URL
			this.Close();
			this._BaseUrl = host;
			this._Serializer = new JsonSerializer();   // default = DateTimeHandling.IsoDateFormat : http://msdn.microsoft.com/en-us/library/system.web.script.serialization.javascriptserializer(v=vs.110).aspx
			this._Serializer.DateFormatHandling = DateFormatHandling.IsoDateFormat;
			this._Serializer.DefaultValueHandling = DefaultValueHandling.Include;
			this._Inited = true;
		}
		public void SetTimeout( TimeSpan? ts )
		{
			if ( ts.HasValue ) {
				// Convert.ToInt32 rounds and throws OverflowException past about 24.8 days; null
				// restores 600000 ms (10 minutes).
				this._DefaultTimeout = Convert.ToInt32(ts.Value.TotalMilliseconds);
			} else {
				this._DefaultTimeout = 600000;
			}
		}
		public void SetSessionToken( string token )
		{
			this._AuthRequestInfo = null;
			this._AuthInfo = new AuthInfo( "X-API-Token", token );
		}
		public void SetCredentials
		(
			string uid, string secret,
			string sharedKey = null // fortified-mode: ShareKeyProof is done when the first query is performed
		)
		{
			// Over plain http the shared key is dropped and uid/secret fall through to the plain
			// API-key header.
			if ( (null != this._BaseUrl) && (this._BaseUrl.Scheme == "http") ) { sharedKey = null; }// no authentication allowed over non-TLS channel
			if ( null != sharedKey ) {
				// Fortified mode defers authentication: AuthInfo is left untouched until the first
				// query runs the proof; an invalid Base64 key throws FormatException here.
				this._AuthRequestInfo = new AuthRequestInfo { Guid = uid, Secret = secret, SharedKey = Convert.FromBase64String(sharedKey) };
				return;
			}
			this._AuthRequestInfo = null;
			string value = uid + "/" + secret;
			this._AuthInfo = new AuthInfo( this._HttpHeaderApiKey, value, this._AuthInfo?.AuthorizedCertThumbprint );
		}
		private bool CustomCertificateValidation( object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors )
		{
			HttpWebRequest r = sender as HttpWebRequest;
			// Requests to any host or port other than the base URL are always refused by this
			// callback.
			if ( (null != r) && (r.RequestUri.Host == this._BaseUrl.Host) && (r.RequestUri.Port == this._BaseUrl.Port) ) {
				// allow the certificate if we're connecting to trusted host/port and if the thumbprint matches our trust
				if ( r.RequestUri.AbsolutePath == "/api/Core/App/SharedKeyProof" ) {
					// binding proof: first call of fortified-auth-mode
					var ari = this._AuthRequestInfo; 
					// Thumbprint of the certificate actually presented during the handshake is
					// recorded here so Authenticate can check the server's HMAC proof against it;
					// accepting it unconditionally is what lets the proof compare a certificate
					// not yet pinned.
					if ( null != ari ) { ari.CertificateThumbprint = certificate.GetCertHashString().ToUpper(); }
					return true;
				}
				var ai = _AuthInfo;
				// Outside the proof call, a certificate is accepted only when its upper-cased hash
				// equals the pinned thumbprint; with no AuthInfo or no pinned thumbprint the normal
				// chain check decides.
				if ( (null != ai) && ( ai.AuthorizedCertThumbprint == certificate.GetCertHashString().ToUpper() ) ) {
					return true;
				}
				if ( ( (null == ai) || (null == ai.AuthorizedCertThumbprint) ) && (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None) ) {
					return true;
				}
			}
			return false;
		}
		public void SetPinnedCertificate( string fingerprint )
		{
			if ( null != fingerprint ) fingerprint = fingerprint.ToUpper(); // upper-case thumprint
			var ai = _AuthInfo; 
			if ( null == ai ) {
				// Without credentials yet, a placeholder header carries the pin so certificate
				// validation has an AuthInfo to compare against; SetSessionToken later replaces
				// this object and drops the pin.
				this._AuthInfo = new AuthInfo( "X-Comments", "binding", fingerprint );
				return;
			}
			ai.AuthorizedCertThumbprint = fingerprint;
		}
		private void Authenticate( CancellationToken ct = default(CancellationToken) )
		{
			// Serialises concurrent first queries so only one proof request is sent; later callers
			// find _AuthRequestInfo null and return.
			this._AuthMutex.Wait(ct);
			try {
				AuthRequestInfo ari = this._AuthRequestInfo;
				if ( null == ari ) { return; }
				// refer to: https://msdn.microsoft.com/en-us/library/debx8sh9%28v=vs.110%29.aspx
				HttpWebRequest request = WebRequest.CreateHttp( (null != this.GetAuthenticateCallback ? this.GetAuthenticateCallback(ari) : GetCompleteURL("/api/Core/App/SharedKeyProof", new QueryArg[]{ new QueryArg{ Name="guid", Value=ari.Guid } }) ) );
				request.Timeout = this._DefaultTimeout;
				request.ReadWriteTimeout = this._DefaultTimeout;
				request.UserAgent = this._UserAgent;
				request.Accept = "application/json"; // application/json
				// Each proof request opens a fresh connection, so a new TLS handshake runs and the
				// validation callback can record the thumbprint.
				request.KeepAlive = false; // (record: this was the source of a System.IO.IOException => "The server committed a protocol violation")
				request.AllowAutoRedirect = false; // Followed automatically unless AllowAutoRedirect is false: the redirect would be implicitely called using GET
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
				var XAuthInfo = this._AuthInfo;
				if ( null != XAuthInfo ) { request.Headers.Add( XAuthInfo.Header, XAuthInfo.Value ); } // authorization based on last shared key					
				request.Method = "GET";
				string sharedKeyProof;
				using ( var response = request.GetResponse() as HttpWebResponse ) {
					sharedKeyProof = HandleHttpResponseString(response);
				}
				// The proof must be non-empty; a JSON null body arrives as the literal text
				// "null", so it is rejected along with an empty or missing response.
				if ( (null == sharedKeyProof) || ("" == sharedKeyProof) || ("null" == sharedKeyProof) ) { throw new Exception("L'identifiant n'a pas été reconnu par le service"); }
				// Authenticate reads ari captured under the mutex; this re-check against the field
				// only decides whether the fortified branch runs.
				if ( null != _AuthRequestInfo ) { // fortified-mode
					// 1 - RFC 5929 TLS endpoint thumbprint proof (= cert HMAC-SHA256 using shared-key)
					if ( null == ari.CertificateThumbprint ) { throw new Exception( "Impossible de lire le certificat distant !" ); }
					using ( var hmac = new HMACSHA256(ari.SharedKey) ) {
						// ascii encoding: https://tools.ietf.org/html/rfc5929#page-5 | formatting: https://www.ietf.org/rfc/rfc3548.txt
						// base64 string format: http://en.wikipedia.org/wiki/MIME#Encoded-Word
						byte[] hashValue = hmac.ComputeHash(Encoding.UTF8.GetBytes(ari.CertificateThumbprint));
						// The server proof is compared as a Base64 string, so both sides must hash
						// the same upper-case hex thumbprint text.
						string ak = Convert.ToBase64String(hashValue);
						if ( sharedKeyProof != ak ) { throw new Exception( "Le certificat présenté par le service n'est pas homologué !" ); }
					}
					// 2 - convert fortified-auth (guid+secret+shaKey) to usual-auth using shared-key as secret
					this._AuthInfo = new AuthInfo( "X-API-Key", ari.Guid + "/" + ari.Secret, ari.CertificateThumbprint );
				}
				// no error has occured since, set to usual-auth mode (useless: could be removed)
				this._AuthRequestInfo = null;
			} finally {
				this._AuthMutex.Release();
			}
		}
		private string GetCompleteURL( string endpoint, QueryArg[] args = null )
		{
			StringBuilder sb = new StringBuilder();
			// "Query/Recherche" is appended to the base path; a leading slash instead resolves
			// from the host root, dropping any base path.
			if ( !endpoint.StartsWith("/") ) {
				// relative url => endpoint is appended after host
				sb.Append( this._BaseUrl );
				if ( !this._BaseUrl.AbsolutePath.EndsWith("/") ) { sb.Append("/"); }
				sb.Append(endpoint);
			} else {
				// /absolute url => combine with host
				sb.Append( (new Uri(this._BaseUrl,endpoint)).ToString() );
			}
			// arguments (properly escaped/encoded and escaped/encoded agin) would only make sense for direct GET url, so, don't preocupy with encoding for now
			if ( (null != args) && (0 < args.Length) ) {
				// Every argument is prefixed with "&", so the query starts "?&name=..."; arguments
				// whose Value is null are skipped entirely.
				if ( !endpoint.Contains("?") ) { sb.Append("?"); }
				foreach ( var qa in args ) {
					if ( null != qa.Value ) {
						sb.Append("&");
						sb.Append( Uri.EscapeDataString(qa.Name) );
						sb.Append("=");
						sb.Append( Uri.EscapeDataString(qa.GetValueString(this._Serializer)) ); // done by WebRequest.RequestUri: formUrlEncode
					}
				}
			}
			return sb.ToString();
		}
		protected void SendRequestStream( HttpWebRequest request, SendStreamCallback callback )
		{
			if ( null == callback ) { return; }
			using ( var sendStreamCallbackArgs = new SendStreamCallbackArgs(request) ) {
				callback(sendStreamCallbackArgs);
			}
		}
		protected void SendRequestBody( HttpWebRequest request, object obj )
		{
			// With a null body no stream is opened, leaving the request body to the caller.
			if ( null == obj ) {
				// no obj => doesn't write any stream: user must "write" using its own streaming method (GetRequestStream, SyncApi callback or AsyncApi reading loop)
				request.ContentType = "application/json";
				return;
			}
			if ( obj is string ) {
				request.ContentType = "text/plain; charset=utf-8";
				using ( var reqStream = request.GetRequestStream() ) {
					byte[] contentBytes = System.Text.Encoding.UTF8.GetBytes(obj as string); // map unicode string to utf8 array of byte
					reqStream.Write(contentBytes, 0, contentBytes.Length);
				}
			} else if ( obj.GetType().IsPrimitive ) {
				request.ContentType = "application/json";
				using ( var reqStream = request.GetRequestStream() ) {
					byte[] contentBytes = System.Text.Encoding.UTF8.GetBytes(Convert.ToString(obj,(System.Globalization.CultureInfo.InvariantCulture)));
					reqStream.Write(contentBytes, 0, contentBytes.Length);
				}
			} else {
				// object or array: utf8-encoded JSON
				request.ContentType = "application/json; charset=utf-8";
				using ( var reqStream = request.GetRequestStream() ) {
					// map unicode string to utf8 array of byte
					using ( var textWriter = new StreamWriter(reqStream, new UTF8Encoding(false)) ) {
						this._Serializer.Serialize(textWriter, obj);
					}
				}
			}
		}
		private void HandleHttpErrors( HttpWebResponse httpResponse )
		{
			if ( null == httpResponse ) { return; }
			// Any status outside the 2xx range is treated as an error.
			if ( (int)httpResponse.StatusCode < 200 || (int)httpResponse.StatusCode > 299 ) {
				string errTitle = string.Format( "Le serveur a renvoyé une erreur {0}" , (int)httpResponse.StatusCode );
				string content;
				using (var responseStream = httpResponse.GetResponseStream()) {
					using (var responseReader = new StreamReader(responseStream)) {
						content = responseReader.ReadToEnd();
					}
				}
				// Only a body starting with "{" is parsed as RestApiError; anything else,
				// including empty text, becomes the message verbatim.
				if ( content.StartsWith("{") ) {
					RestApiError err = this._Serializer.Deserialize<RestApiError>( new JsonTextReader(new StringReader(content)) );
					throw new ApiException(httpResponse.StatusCode, errTitle + " : " + err.Message, err);
				} else {
					RestApiError noError = null;
					throw new ApiException(httpResponse.StatusCode, errTitle + " : " + content, noError);
				}
			}
		}
		private void FillTransferInfo( RestJsonApiResponseInfo xferInfo, HttpWebResponse httpResponse )
		{
			xferInfo.Headers = httpResponse.Headers; // fill transfert info: http response headers
		}
		private string HandleHttpResponseString( HttpWebResponse httpResponse, RestJsonApiArgs args = null )
		{
			HandleHttpErrors(httpResponse);
			using (var responseStream = httpResponse.GetResponseStream()) {
				using (var responseReader = new StreamReader(responseStream)) {
					return responseReader.ReadToEnd();
				}
			}
		}
		private void HandleHttpResponseStream( HttpWebResponse httpResponse, ReceiveStreamCallback receiveCallback, RestJsonApiArgs args = null )
		{
			HandleHttpErrors(httpResponse);
			using (var responseStream = httpResponse.GetResponseStream()) {
				if ( null != receiveCallback ) {
					receiveCallback( new ReceiveStreamCallbackArgs(httpResponse, responseStream) );
				}
			}
		}
		private ResponseType HandleHttpResponse<ResponseType>( HttpWebResponse httpResponse, RestJsonApiArgs args = null )
		{
			HandleHttpErrors(httpResponse);
			using (var responseStream = httpResponse.GetResponseStream()) {
				using (var responseReader = new StreamReader(responseStream)) {
					using ( var jsonReader = new JsonTextReader(responseReader) ) {
						return this._Serializer.Deserialize<ResponseType>(jsonReader);
					}
				}
			}
		}

		/* 
		Ok: /api/ClientBarcode/Query/Recherche?aRechercher={aRechercher}&typeRecherche={typeRecherche}
		 */

		protected class QueryArg
		{
			public string Name;
			public object Value;
			public string GetValueString( Newtonsoft.Json.JsonSerializer serializer )
			{
				if ( null == this.Value ) { return ""; }
				if ( this.Value is string ) { return (this.Value as string); }
				// Fixed invariant pattern so the value does not depend on the current culture,
				// e.g. 2020-01-02T03:04:05.000+01:00.
				if ( this.Value is DateTime ) { return ((DateTime)this.Value).ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz", DateTimeFormatInfo.InvariantInfo); }
				// Invariant culture keeps 1.5 as "1.5" instead of "1,5" on French systems.
				if ( (this.Value.GetType().IsPrimitive) ) { return Convert.ToString(this.Value, CultureInfo.InvariantCulture); }
				StringBuilder sb = new StringBuilder();
				serializer.Serialize(new StringWriter(sb), this.Value);
				return sb.ToString();
			}
		}
		public List<Trouver> QueryGetRecherche( string aRechercher, string typeRecherche, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			QueryArg[] queryArgs = new QueryArg[]{ new QueryArg{ Name="aRechercher", Value=aRechercher }, new QueryArg{ Name="typeRecherche", Value=typeRecherche } };
			string url = this.GetCompleteURL( "Query/Recherche", queryArgs );
			// Runs the shared-key proof before the first query; needs the base URL already set
			// through Init.
			if ( null != this._AuthRequestInfo ) { this.Authenticate(ct); }
			HttpWebRequest request = WebRequest.CreateHttp( url );
			request.Method = "GET";
			request.KeepAlive = true;
			request.Timeout = this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0; // (max time to wait for a HTTP 100 Accept response)
			request.UserAgent = this._UserAgent;
			request.Accept = "application/json";
			request.AllowAutoRedirect = false; // Followed automatically unless AllowAutoRedirect is false: the redirect would be implicitely called using GET
			if ( this._CustomCertValidation ) {
				// RemoteCertificateValidationCallback: http://msdn.microsoft.com/en-us/library/system.net.security.remotecertificatevalidationcallback(v=vs.110).aspx
				//   set to CallbackMethod to custom certificate validation (pinned-certificate mode)
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if ( null != apiArgs ) {
				// A per-call timeout replaces both the connect and the read/write timeouts.
				if ( apiArgs.Timeout.HasValue ) { request.Timeout = apiArgs.Timeout.Value; request.ReadWriteTimeout = apiArgs.Timeout.Value; }
				if ( apiArgs.AllowReadStreamBuffering.HasValue ) { request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value; }
				if ( apiArgs.AllowWriteStreamBuffering.HasValue ) { request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value; }
			}
			// authorization: shared key or token
			var XAuthInfo = this._AuthInfo;
			if ( (null != XAuthInfo) && (null != XAuthInfo.Value ) ) {
				request.Headers.Add( XAuthInfo.Header, XAuthInfo.Value );
			} // may be overriden
			// Raising an exception if the specified code is not expected to be returned
			// > The HttpWebRequest processes an error code in the range 100 to 399 that it does not expect as a protocol error and throws a WebException. 
			// > You should catch for this exception while processing response results.
			// response as HttpWebResponse https://msdn.microsoft.com/en-us/library/system.net.httpwebresponse.aspx
			// response as HttpWebResponse https://msdn.microsoft.com/en-us/library/debx8sh9(v=vs.110).aspx
			try {
				using (var response = request.GetResponse() as HttpWebResponse) {
					if ( (null != apiArgs) && (null != apiArgs.XferInfo) ) { FillTransferInfo(apiArgs.XferInfo, response); }
					return HandleHttpResponse<List<Trouver>>(response, apiArgs);
				}
			} catch ( WebException e) {
				// GetResponse throws on 4xx/5xx; this converts the attached response into an
				// ApiException, and rethrows the original WebException when there is no response
				// (timeouts, DNS, TLS refusal).
				HandleHttpErrors( e.Response as HttpWebResponse );
				throw;
			}
		}

	}
}

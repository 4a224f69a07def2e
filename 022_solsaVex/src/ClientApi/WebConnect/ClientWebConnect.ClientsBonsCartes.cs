/*
 * Wraps calls to a remote JSON HTTP service for catalog themes, bons, prepaid cards and client
 * records, with most operations offered as a blocking method and a Task-returning twin. Each
 * method follows the same path: it packs its inputs into QueryArg entries, has GetCompleteURL
 * build the address, and calls Authenticate when _AuthRequestInfo is set. It then configures a new
 * HttpWebRequest from shared instance state (_DefaultTimeout, _UserAgent, _CustomCertValidation,
 * _AuthInfo) and lets per-call RestJsonApiArgs override parts of it. POST and PUT calls write a
 * body through SendRequestBody before the response is requested. The response goes to
 * FillTransferInfo and HandleHttpResponse<T>, while a WebException goes to HandleHttpErrors and is
 * then rethrown.
 */
using RepClient.Api;
using ApiCatalog.Model;
using solsaVex.API;
using solsaVex.Model;
using System;
using System.Net;
using Newtonsoft.Json;
using WebServiceCore.SQL;
using TemplateObjet.API;
using System.IO;
using System.Net.Security;
using System.Threading;
using System.Threading.Tasks;
using static ralrifen_GestionStock.Metier.Vente.MetierBon;
using static evroBex.MetierCPCarte;
using static torbeZo.MetierClient;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierTheme;

namespace solsaVex.ClientApi.WebConnect
{
	/// <summary>
	/// Web client implementation for 'Client' service.
	/// </summary>
	public partial class ClientWebConnect : IApiClient, IDisposable
	{
		/// <summary>
		/// Retrieves themes ordered by position with extra.
		/// </summary>
		/// <param name="filtreProduit">theme filter.</param>
		/// <param name="derniereModification">Last modification date.</param>
		/// <param name="pager">Page configuration.</param>
		public async Task<PagedResult<WebConnectThemeComplete>> CatalogGetThemesExtAsync( FiltreProduit filtreProduit = null, DateTime? derniereModification = null, PagerConfig pager = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// All three arguments are optional and go into the array even when null.
			// GetCompleteURL decides how a null value appears in the address. The Name strings
			// become the parameter names the server sees, so they must match the server side
			// exactly.
			QueryArg[] qargs = {
new QueryArg
		{
			Name = "filtreProduit", Value = filtreProduit
		},
new QueryArg
		{
			Name = "derniereModification", Value = derniereModification
		},
new QueryArg
		{
			Name = "pager", Value = pager
		},
			};
			// The relative path is joined to the service base by GetCompleteURL. The result must
			// be an absolute http or https address, because HttpWebRequest.Create returns another
			// request type for other schemes and the cast below would then throw
			// InvalidCastException.
			string urlPath = GetCompleteURL( @"Catalog/ThemesExt", qargs );
// Authentication is attempted only when request credentials are configured. It runs synchronously
// even inside this async method, and it runs before _AuthInfo is read below, so anything it stores
// there is used by this same request.
if (this._AuthRequestInfo != null)
			{
				this.Authenticate( ct );
			}
			// A new request object is built on every call because an HttpWebRequest cannot be sent
			// twice. Its settings therefore carry no state from earlier calls.
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			request.Method			= "GET";
			request.KeepAlive		= true;
			// The Timeout value is in milliseconds. ReadWriteTimeout copies it so stream reads and
			// writes get the same limit: with a _DefaultTimeout of 30000, both limits start at
			// 30000 ms.
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			// A ContinueTimeout of zero means the request does not wait for a 100 Continue reply
			// before going on.
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			// Redirects are not followed. A 3xx answer is therefore handed on as the response
			// itself instead of being fetched from the new location.
			request.AllowAutoRedirect = false;
			// The instance-level callback replaces the platform's default certificate check only
			// when the flag is set. Otherwise, normal validation applies.
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			// Per-call arguments override the instance defaults, and each setting changes only
			// when the caller gave a value. For example, apiArgs.Timeout = 5000 turns both limits
			// from 30000 into 5000, while buffering stays as it was.
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				// Read buffering keeps the request's own default unless the caller sets it
				// explicitly.
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			// The field is read once into a local, so the header name and value both come from the
			// same object even if another thread replaces _AuthInfo meanwhile.
			var auth = this._AuthInfo;
			// No credentials header is sent when there is no auth object or its Value is null. The
			// request then goes out anonymously.
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			try {
				// HttpWebRequest raises WebException for error status codes, so only non-error
				// answers reach this block. The using statement disposes the response when
				// HandleHttpResponse returns, so the body has to be consumed inside the block.
				using (HttpWebResponse response = (HttpWebResponse)(await request.GetResponseAsync()))
				{
				// Transfer details are recorded only when the caller supplied an XferInfo to
				// receive them. This happens before the body is handed on.
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					// The type argument tells HandleHttpResponse which shape to produce: here, one
					// page of theme entries wrapped in PagedResult.
					return HandleHttpResponse<PagedResult<WebConnectThemeComplete>>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				// WebException.Response is null when no reply arrived, for example on a connection
				// failure or timeout, so HandleHttpErrors can receive null here. The `as` cast
				// also yields null for a non-HTTP response.
				HandleHttpErrors( ex.Response as HttpWebResponse );
				// A bare throw keeps the original stack trace. If HandleHttpErrors returns without
				// throwing, the caller still gets the WebException.
				throw;
			}
		}

		/// <summary>
		/// Adds a bon
		/// </summary>
		/// <param name="bon">Bon</param>
		public WebConnectBonClient ClientsPostBon( WebConnectBonClientUpdateable bon, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// No query arguments are needed because the bon travels in the body. This synchronous
			// variant passes null where the async twin passes an empty array.
			string urlPath = GetCompleteURL( @"Clients/Bon", null );
if (this._AuthRequestInfo != null)
			{
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			// POST on Clients/Bon creates a bon. GET on the same path, further down, reads one by
			// code.
			request.Method			= "POST";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			   // Turning off the Expect: 100-continue handshake sends the body immediately. The
			   // setting sits on the ServicePoint, which is shared per host, so it also affects
			   // other requests to the same server.
			   request.ServicePoint.Expect100Continue = false;
			// The body is written only after every header and option is set, because an
			// HttpWebRequest's headers can no longer be changed once its request stream has been
			// opened.
			SendRequestBody( request, bon );
			try {
				// GetResponse blocks the calling thread until the reply arrives or the Timeout set
				// above expires.
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					// The server's reply is turned into the stored bon, which is returned to the
					// caller.
					return HandleHttpResponse<WebConnectBonClient>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}

		/// <summary>
		/// Adds a bon
		/// </summary>
		/// <param name="bon">Bon</param>
		public async Task<WebConnectBonClient> ClientsPostBonAsync( WebConnectBonClientUpdateable bon, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// The empty array stands for "no query parameters", since the bon is sent in the body.
			QueryArg[] qargs = {
			};
			string urlPath = GetCompleteURL( @"Clients/Bon", qargs );
if (this._AuthRequestInfo != null)
			{
				// Authenticate is called with the token but not awaited, so any time it takes is
				// spent before the async part starts.
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			request.Method			= "POST";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			   request.ServicePoint.Expect100Continue = false;
			// SendRequestBody is called without await, so it has returned before GetResponseAsync
			// is started. Only waiting for the reply is asynchronous here.
			SendRequestBody( request, bon );
			try {
				// Awaiting here frees the thread while the server processes the new bon. The cast
				// is needed because GetResponseAsync returns the base WebResponse type.
				using (HttpWebResponse response = (HttpWebResponse)(await request.GetResponseAsync()))
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					return HandleHttpResponse<WebConnectBonClient>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}

		/// <summary>
		/// Retrieve bon
		/// </summary>
		/// <param name="codeBon">Code bon</param>
		public WebConnectBonClient ClientsGetBon( string codeBon, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// The bon code is the only lookup key and is sent as a query parameter. A null code is
			// still added and left to GetCompleteURL.
			QueryArg[] qargs = {
new QueryArg
		{
			Name = "codeBon", Value = codeBon
		},
			};
			string urlPath = GetCompleteURL( @"Clients/Bon", qargs );
if (this._AuthRequestInfo != null)
			{
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			// GET requests carry no body. That is why this method neither changes
			// Expect100Continue nor calls SendRequestBody.
			request.Method			= "GET";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			try {
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					// A single bon is returned, not a page. The server's reply for an unknown code
					// arrives either as a WebException, handled below, or through
					// HandleHttpResponse.
					return HandleHttpResponse<WebConnectBonClient>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}

		/// <summary>
		/// Retrieve bon
		/// </summary>
		/// <param name="codeBon">Code bon</param>
		public async Task<WebConnectBonClient> ClientsGetBonAsync( string codeBon, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// Same single-key lookup as the blocking variant. The code is again the only query
			// parameter.
			QueryArg[] qargs = {
new QueryArg
		{
			Name = "codeBon", Value = codeBon
		},
			};
			string urlPath = GetCompleteURL( @"Clients/Bon", qargs );
if (this._AuthRequestInfo != null)
			{
				// As elsewhere, authentication completes synchronously before the request object
				// is created.
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			request.Method			= "GET";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			try {
				// Only the wait for the reply is awaited. No request body is involved for this
				// GET.
				using (HttpWebResponse response = (HttpWebResponse)(await request.GetResponseAsync()))
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					return HandleHttpResponse<WebConnectBonClient>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}

		/// <summary>
		/// Retrieves all bons
		/// </summary>
		/// <param name="derniereModifDate">Last Modification Date</param>
		/// <param name="pager">Page configuration.</param>
		public PagedResult<WebConnectBonClient> ClientsGetBons( DateTime? derniereModifDate = null, PagerConfig pager = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// Both filters are optional. derniereModifDate can narrow the list to changes after a
			// date, and pager selects the page, so a call with neither leaves paging to the
			// server's defaults.
			QueryArg[] qargs = {
new QueryArg
		{
			Name = "derniereModifDate", Value = derniereModifDate
		},
new QueryArg
		{
			Name = "pager", Value = pager
		},
			};
			// The plural path Clients/Bons serves the list, distinct from Clients/Bon for a single
			// record.
			string urlPath = GetCompleteURL( @"Clients/Bons", qargs );
if (this._AuthRequestInfo != null)
			{
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			request.Method			= "GET";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			try {
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					// The result is one page inside PagedResult, so callers needing every bon must
					// call again with a pager for the following pages.
					return HandleHttpResponse<PagedResult<WebConnectBonClient>>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}

		/// <summary>
		/// Retrieves all bons
		/// </summary>
		/// <param name="derniereModifDate">Last Modification Date</param>
		/// <param name="pager">Page configuration.</param>
		public async Task<PagedResult<WebConnectBonClient>> ClientsGetBonsAsync( DateTime? derniereModifDate = null, PagerConfig pager = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// Same filter pair as the blocking list call, kept in the same order.
			QueryArg[] qargs = {
new QueryArg
		{
			Name = "derniereModifDate", Value = derniereModifDate
		},
new QueryArg
		{
			Name = "pager", Value = pager
		},
			};
			string urlPath = GetCompleteURL( @"Clients/Bons", qargs );
if (this._AuthRequestInfo != null)
			{
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			request.Method			= "GET";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			try {
				using (HttpWebResponse response = (HttpWebResponse)(await request.GetResponseAsync()))
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					// Same page shape as the blocking variant, returned through the task.
					return HandleHttpResponse<PagedResult<WebConnectBonClient>>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}

		/// <summary>
		/// Retrieve carte prépayée
		/// </summary>
		/// <param name="codeCarte">Code</param>
		public WebConnectCartePrePayeeClient ClientsGetCartePrePaye( string codeCarte, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// The card code is the only key. It is sent in the query string like the bon code.
			QueryArg[] qargs = {
new QueryArg
		{
			Name = "codeCarte", Value = codeCarte
		},
			};
			// Singular CartePrePaye addresses one card; the plural path further down lists them.
			string urlPath = GetCompleteURL( @"Clients/CartePrePaye", qargs );
if (this._AuthRequestInfo != null)
			{
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			request.Method			= "GET";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			try {
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					// The reply is read as a single prepaid-card record for this client API.
					return HandleHttpResponse<WebConnectCartePrePayeeClient>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}

		/// <summary>
		/// Retrieve carte prépayée
		/// </summary>
		/// <param name="codeCarte">Code</param>
		public async Task<WebConnectCartePrePayeeClient> ClientsGetCartePrePayeAsync( string codeCarte, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// Mirrors the blocking card lookup, with the code as the only query parameter.
			QueryArg[] qargs = {
new QueryArg
		{
			Name = "codeCarte", Value = codeCarte
		},
			};
			string urlPath = GetCompleteURL( @"Clients/CartePrePaye", qargs );
if (this._AuthRequestInfo != null)
			{
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			request.Method			= "GET";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			try {
				using (HttpWebResponse response = (HttpWebResponse)(await request.GetResponseAsync()))
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					// The card record is produced inside the using block, before the response is
					// disposed.
					return HandleHttpResponse<WebConnectCartePrePayeeClient>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}

		/// <summary>
		/// Retrieves all carte prépayées
		/// </summary>
		/// <param name="derniereModifDate">Last Modification Date</param>
		/// <param name="pager">Page configuration.</param>
		public PagedResult<WebConnectCartePrePayeeClient> ClientsGetCartePrePayes( DateTime? derniereModifDate = null, PagerConfig pager = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// Date filter and pager work as in the bon list, here applied to prepaid cards.
			QueryArg[] qargs = {
new QueryArg
		{
			Name = "derniereModifDate", Value = derniereModifDate
		},
new QueryArg
		{
			Name = "pager", Value = pager
		},
			};
			// The plural path returns a paged list, not a single card.
			string urlPath = GetCompleteURL( @"Clients/CartePrePayes", qargs );
if (this._AuthRequestInfo != null)
			{
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			request.Method			= "GET";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			try {
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					// One page of cards; a further page needs another call with an advanced pager.
					return HandleHttpResponse<PagedResult<WebConnectCartePrePayeeClient>>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}

		/// <summary>
		/// Retrieves all carte prépayées
		/// </summary>
		/// <param name="derniereModifDate">Last Modification Date</param>
		/// <param name="pager">Page configuration.</param>
		public async Task<PagedResult<WebConnectCartePrePayeeClient>> ClientsGetCartePrePayesAsync( DateTime? derniereModifDate = null, PagerConfig pager = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// Same optional filters as the blocking card list.
			QueryArg[] qargs = {
new QueryArg
		{
			Name = "derniereModifDate", Value = derniereModifDate
		},
new QueryArg
		{
			Name = "pager", Value = pager
		},
			};
			string urlPath = GetCompleteURL( @"Clients/CartePrePayes", qargs );
if (this._AuthRequestInfo != null)
			{
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			request.Method			= "GET";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			try {
				using (HttpWebResponse response = (HttpWebResponse)(await request.GetResponseAsync()))
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					// A paged card list is returned through the task, shaped like the synchronous
					// result.
					return HandleHttpResponse<PagedResult<WebConnectCartePrePayeeClient>>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}

		/// <summary>
		/// Supprime un client
		/// </summary>
		/// <param name="id">Id</param>
		public WebConnectClient ClientsDeleteClient( WebConnectClientId id, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// The id is an object, not a string, so GetCompleteURL must be able to turn
			// WebConnectClientId into a query value.
			QueryArg[] qargs = {
new QueryArg
		{
			Name = "id", Value = id
		},
			};
			string urlPath = GetCompleteURL( @"Clients/Client", qargs );
if (this._AuthRequestInfo != null)
			{
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			// DELETE on Clients/Client removes the client named by the query id. The same path is
			// used with POST to create and with GET to read.
			request.Method			= "DELETE";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			try {
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					// A WebConnectClient is produced from the reply even for a delete, so the
					// caller gets whatever client data the server sends back.
					return HandleHttpResponse<WebConnectClient>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}

		/// <summary>
		/// Supprime un client
		/// </summary>
		/// <param name="id">Id</param>
		public async Task<WebConnectClient> ClientsDeleteClientAsync( WebConnectClientId id, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// Same id-only query as the blocking delete.
			QueryArg[] qargs = {
new QueryArg
		{
			Name = "id", Value = id
		},
			};
			string urlPath = GetCompleteURL( @"Clients/Client", qargs );
if (this._AuthRequestInfo != null)
			{
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			// The HTTP verb is the only thing that separates this delete from the GET and POST
			// calls on the same path.
			request.Method			= "DELETE";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			try {
				using (HttpWebResponse response = (HttpWebResponse)(await request.GetResponseAsync()))
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					// The client data from the server's answer to the delete is handed back
					// through the task.
					return HandleHttpResponse<WebConnectClient>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}

		/// <summary>
		/// Create a client
		/// </summary>
		public WebConnectClient ClientsPostClient( WebConnectClientUpdateable client, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// Creation sends the whole client in the body, so no query arguments are built and
			// null is passed.
			string urlPath = GetCompleteURL( @"Clients/Client", null );
if (this._AuthRequestInfo != null)
			{
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			request.Method			= "POST";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			   // As with bons, the body goes out without waiting for a 100 Continue reply, and the
			   // setting applies to the whole ServicePoint.
			   request.ServicePoint.Expect100Continue = false;
			// The new client is written only after all request options and the auth header are in
			// place.
			SendRequestBody( request, client );
			try {
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					// The returned client is the server's version after creation, not the
					// updateable object that was sent.
					return HandleHttpResponse<WebConnectClient>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}

		/// <summary>
		/// Create a client
		/// </summary>
		public async Task<WebConnectClient> ClientsPostClientAsync( WebConnectClientUpdateable client, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// An empty array replaces the null used by the blocking create.
			QueryArg[] qargs = {
			};
			string urlPath = GetCompleteURL( @"Clients/Client", qargs );
if (this._AuthRequestInfo != null)
			{
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			request.Method			= "POST";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			   // This setting must come before SendRequestBody, since it affects how the body is
			   // sent.
			   request.ServicePoint.Expect100Continue = false;
			// Writing the body is not awaited; only the reply is.
			SendRequestBody( request, client );
			try {
				using (HttpWebResponse response = (HttpWebResponse)(await request.GetResponseAsync()))
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					return HandleHttpResponse<WebConnectClient>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}

		/// <summary>
		/// Retrieve a client
		/// </summary>
		/// <param name="id">Client Id</param>
		public WebConnectClient ClientsGetClient( WebConnectClientId id, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// Lookup by id, using the same query key as the delete call.
			QueryArg[] qargs = {
new QueryArg
		{
			Name = "id", Value = id
		},
			};
			string urlPath = GetCompleteURL( @"Clients/Client", qargs );
if (this._AuthRequestInfo != null)
			{
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			// GET on Clients/Client reads the record without changing it.
			request.Method			= "GET";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			try {
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					// Single client record; a failed lookup surfaces through HandleHttpErrors and
					// the rethrown WebException.
					return HandleHttpResponse<WebConnectClient>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}

		/// <summary>
		/// Retrieve a client
		/// </summary>
		/// <param name="id">Client Id</param>
		public async Task<WebConnectClient> ClientsGetClientAsync( WebConnectClientId id, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// Same id-only query as the blocking lookup.
			QueryArg[] qargs = {
new QueryArg
		{
			Name = "id", Value = id
		},
			};
			string urlPath = GetCompleteURL( @"Clients/Client", qargs );
if (this._AuthRequestInfo != null)
			{
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			request.Method			= "GET";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			try {
				// The reply is awaited, then read into a WebConnectClient inside the using block.
				using (HttpWebResponse response = (HttpWebResponse)(await request.GetResponseAsync()))
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					return HandleHttpResponse<WebConnectClient>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}

		/// <summary>
		/// Modifie la carte du client
		/// </summary>
		/// <param name="id">Id</param>
		/// <param name="codeCarte">Carte Boutique code</param>
		public WebConnectClient ClientsPutClientCarte( WebConnectCarteFideliteModification carteModification, WebConnectClientId id, string codeCarte = null, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null )
		{
			// The client id and the optional card code go in the query string, while the
			// modification travels in the body. A null codeCarte is still added to the array and
			// left to GetCompleteURL.
			QueryArg[] qargs = {
new QueryArg
		{
			Name = "id", Value = id
		},
new QueryArg
		{
			Name = "codeCarte", Value = codeCarte
		},
			};
			// ClientsPutClientCarte has no async twin here, so callers on async paths block on
			// this call.
			string urlPath = GetCompleteURL( @"Clients/ClientCarte", qargs );
if (this._AuthRequestInfo != null)
			{
				this.Authenticate( ct );
			}
			HttpWebRequest	request = (HttpWebRequest)HttpWebRequest.Create( urlPath );
			// PUT on Clients/ClientCarte changes the card attached to an existing client.
			request.Method			= "PUT";
			request.KeepAlive		= true;
			request.Timeout			= this._DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			request.ContinueTimeout = 0;
			request.UserAgent		= this._UserAgent;
			request.Accept			= "application/json";
			request.AllowAutoRedirect = false;
			if (this._CustomCertValidation) {
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			if (apiArgs != null) {
				if (apiArgs.Timeout.HasValue) {
					request.Timeout = apiArgs.Timeout.Value;
					request.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				if (apiArgs.AllowReadStreamBuffering.HasValue) {
					request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue) {
					request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			var auth = this._AuthInfo;
			if (auth != null && auth.Value != null) {
				request.Headers.Add( auth.Header, auth.Value );
			}
			   // The body is sent straight away, and since this flag lives on the shared
			   // ServicePoint it also affects other requests to the host.
			   request.ServicePoint.Expect100Continue = false;
			// Only carteModification is serialised into the body; id and codeCarte travel in the
			// query.
			SendRequestBody( request, carteModification );
			try {
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
				if (apiArgs != null && apiArgs.XferInfo != null) {							
					this.FillTransferInfo( apiArgs.XferInfo, response );
				}
					// The updated client record, as the server returns it, is the result.
					return HandleHttpResponse<WebConnectClient>( response, apiArgs );
				}
			}
			catch (WebException ex) {
				// Error handling matches the other calls: HandleHttpErrors sees the HTTP response
				// when there is one, or null when no reply came.
				HandleHttpErrors( ex.Response as HttpWebResponse );
				throw;
			}
		}
	}
}

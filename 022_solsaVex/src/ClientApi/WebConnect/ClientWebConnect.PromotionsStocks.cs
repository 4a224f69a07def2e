/*
 * Sends HTTP requests to stock-related endpoints and returns their JSON answers as typed results.
 * The endpoints cover transfer confirmation, promotions, promotion details, stock readings,
 * transfers and bulk sales. Every method follows the same steps in the same order: build the URL
 * from a path and query arguments, run the authentication step when _AuthRequestInfo is set, then
 * configure an HttpWebRequest from the client-wide fields _DefaultTimeout, _UserAgent,
 * _CustomCertValidation and _AuthInfo. After that, optional apiArgs overrides are applied, the
 * auth header is attached, POSTs write their body, and the response is read. Most operations come
 * as a blocking method and an awaitable twin; the transfer confirmation exists only as an
 * awaitable method.
 */
namespace solsaVex.ClientApi.WebConnect
{
	using System;
	using System.Net;
	using System.Net.Mime;
	using System.Threading;
	using System.Threading.Tasks;
	using ApiCatalog.Model;
	using ApiPolaris.WebConnect.Models;
	using static ralrifen_GestionStock.Metier.Mouvement.MetierMvt;
	using RepClient.Api;
	using TemplateObjet.API;
	using WebServiceCore.SQL;

	public partial class ClientWebConnect : IApiClient, IDisposable
	{
		

		/// <summary>
		/// Posts a transfer confirmation and awaits the created confirmation. terminerTransfert
		/// travels as a query argument rather than in the body, and it defaults to true, so a
		/// caller that omits it still sends terminerTransfert=true.
		/// </summary>
		public async Task<WebConnectConfirmationTransfertCreationReponse> StocksPostConfirmationTransfertAsync(WebConnectConfirmationTransfertCreation transfert,  bool terminerTransfert = true, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Stocks/ConfirmationTransfert",  new QueryArg() { Name = "terminerTransfert", Value = terminerTransfert });

			// Authentication runs before the request object exists, so the _AuthInfo read further
			// down sees whatever this step leaves there. The ct token is passed only to this call;
			// the HTTP exchange below never receives it.
			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(false);
			}

			// CreateHttp returns an HttpWebRequest directly, which exposes the HTTP-only
			// properties set below without a cast.
			var request = WebRequest.CreateHttp(uri);
			request.Method = "POST";
			request.KeepAlive = true;
			// The timeout starts from the client-wide default, and ReadWriteTimeout copies it so
			// that stalled reads and writes of the body are bounded by the same number of
			// milliseconds.
			request.Timeout = _DefaultTimeout;
			request.ReadWriteTimeout = request.Timeout;
			// A ContinueTimeout of zero means no wait for a 100-Continue answer; together with
			// Expect100Continue being turned off before the body is sent, the body goes out
			// without a handshake.
			request.ContinueTimeout = 0;
			request.UserAgent = _UserAgent;
			request.Accept = "application/json";
			// Redirects are not followed, so the answer for this exact URL is what reaches the
			// response handling below.
			request.AllowAutoRedirect = false;

			// The custom callback replaces the platform's default certificate check only when the
			// client was configured for it; otherwise the request keeps the default.
			if (_CustomCertValidation)
			{
				request.ServerCertificateValidationCallback = CustomCertificateValidation;
			}

			// Each setting is applied only when it is non-null, so a caller can override a single
			// one. For example, apiArgs.Timeout = 5000 sets both timeouts to 5000 ms while both
			// buffering flags keep the request's defaults. The block runs after the defaults
			// above, so its values win.
			if (apiArgs != null)
			{
				if (apiArgs.Timeout != null)
				{
					request.Timeout = (int)apiArgs.Timeout;
					request.ReadWriteTimeout = (int)apiArgs.Timeout;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					request.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				}
				// This runs before SendRequestBody, so the buffering choice is already in place
				// when the body is written.
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					request.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
				}
			}

			// The field is copied into a local so the null checks and the header value all come
			// from the same object. The header is added only when a value exists, so a client
			// without auth info sends none. Value is cast to string, so a value of another type
			// throws InvalidCastException here.
			var authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, (string)authInfo.Value);
			}
			// The Expect100Continue setting lives on the ServicePoint, which is shared by requests
			// to the same host, not only by this one.
			request.ServicePoint.Expect100Continue = false;
			// The body is handed over only after every header and option is set, because
			// HttpWebRequest does not accept header changes once the request stream is in use.
			SendRequestBody(request,transfert);

			try
			{
				// Two using blocks are needed because the as-cast yields null for a non-HTTP
				// response. The outer block still disposes the original WebResponse, and a null in
				// the inner block is simply skipped.
				using (var webResponse = await request.GetResponseAsync().ConfigureAwait(false))
				using (var response = webResponse as HttpWebResponse)
				{
					// Transfer details are filled only when the caller supplied a holder for them,
					// and this happens before the response handler runs.
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					// The response is passed on while still open inside the using blocks, so the
					// handler reads it before this method returns and disposes it.
					// ConfigureAwait(false) lets the continuation run without the caller's
					// synchronization context.
					return await HandleHttpResponseAsync<WebConnectConfirmationTransfertCreationReponse>(response, apiArgs).ConfigureAwait(false);
				}
			}
			catch (WebException ex)
			{
				// ex.Response is null when no HTTP answer arrived, for instance on a timeout, so
				// the handler can receive null. After it returns, throw; rethrows the original
				// WebException with its stack trace intact. If the handler throws an exception of
				// its own, that exception propagates instead.
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}


		}
		/// <summary>
		/// Blocking read of promotion details as a paged result. Called with no arguments, it still
		/// sends onlyActive=true, while derniereModification, codePromotion, filtreProduit and
		/// pager are passed as null. GetCompleteURL decides how those nulls and complex values such
		/// as FiltreProduit and PagerConfig appear in the URL.
		/// </summary>
		public PagedResult<DetailPromotion> StocksGetDetailsPromotions(DateTime? derniereModification = null,  bool onlyActive = true,  string codePromotion = null,  FiltreProduit filtreProduit = null,  PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Stocks/DetailsPromotions",  new QueryArg() { Name = "derniereModification", Value = derniereModification }, new QueryArg() { Name = "onlyActive", Value = onlyActive }, new QueryArg() { Name = "codePromotion", Value = codePromotion }, new QueryArg() { Name = "filtreProduit", Value = filtreProduit }, new QueryArg() { Name = "pager", Value = pager });

			if (_AuthRequestInfo != null)
			{
				// The blocking variant calls Authenticate rather than AuthenticateAsync, so the
				// calling thread also waits for authentication.
				Authenticate(ct);
			}

			var request = WebRequest.CreateHttp(uri);
			// A GET carries no body, so this path has no SendRequestBody call and no
			// Expect100Continue change; the write-buffering override is still applied.
			request.Method = "GET";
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
				if (apiArgs.Timeout != null)
				{
					request.Timeout = (int)apiArgs.Timeout;
					request.ReadWriteTimeout = (int)apiArgs.Timeout;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					request.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				}
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					request.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
				}
			}

			var authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				// The header is attached last among the request settings; a GET has nothing to
				// write afterwards, so the request goes straight to GetResponse.
				request.Headers.Add(authInfo.Header, (string)authInfo.Value);
			}

			try
			{
				// GetResponse blocks until the response headers arrive or the timeout elapses. A
				// single using suffices here because disposing a null result of the as-cast is a
				// no-op.
				using (var response = request.GetResponse() as HttpWebResponse)
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					// The type argument PagedResult<DetailPromotion> tells the handler what to
					// deserialize; the synchronous handler keeps this path free of awaits.
					return HandleHttpResponse<PagedResult<DetailPromotion>>(response, apiArgs);
				}
			}
			catch (WebException ex)
			{
				// This is the same error path as in the awaitable methods, but blocking. The
				// original WebException is rethrown once the handler returns.
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}


		}

		/// <summary>
		/// Awaitable twin of StocksGetDetailsPromotions, with the same URL, query arguments,
		/// defaults and header setup. Only authentication, the response read and the two handlers
		/// are awaited.
		/// </summary>
		public async Task<PagedResult<DetailPromotion>> StocksGetDetailsPromotionsAsync(DateTime? derniereModification = null,  bool onlyActive = true,  string codePromotion = null,  FiltreProduit filtreProduit = null,  PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Stocks/DetailsPromotions",  new QueryArg() { Name = "derniereModification", Value = derniereModification }, new QueryArg() { Name = "onlyActive", Value = onlyActive }, new QueryArg() { Name = "codePromotion", Value = codePromotion }, new QueryArg() { Name = "filtreProduit", Value = filtreProduit }, new QueryArg() { Name = "pager", Value = pager });

			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(false);
			}

			var request = WebRequest.CreateHttp(uri);
			request.Method = "GET";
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
				if (apiArgs.Timeout != null)
				{
					request.Timeout = (int)apiArgs.Timeout;
					request.ReadWriteTimeout = (int)apiArgs.Timeout;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					request.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				}
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					request.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
				}
			}

			var authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, (string)authInfo.Value);
			}

			try
			{
				// GetResponseAsync takes no cancellation token, so once the request is under way
				// only the timeouts set above can end it early.
				using (var webResponse = await request.GetResponseAsync().ConfigureAwait(false))
				using (var response = webResponse as HttpWebResponse)
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					return await HandleHttpResponseAsync<PagedResult<DetailPromotion>>(response, apiArgs).ConfigureAwait(false);
				}
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}


		}
		/// <summary>
		/// Blocking read of promotions as a paged result, using a subset of the details call's
		/// filters. For example, StocksGetPromotions(pager: p) sends derniereModification=null,
		/// onlyActive=true and p to Stocks/Promotions.
		/// </summary>
		public PagedResult<Promotion> StocksGetPromotions(DateTime? derniereModification = null,  bool onlyActive = true,  PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Stocks/Promotions",  new QueryArg() { Name = "derniereModification", Value = derniereModification }, new QueryArg() { Name = "onlyActive", Value = onlyActive }, new QueryArg() { Name = "pager", Value = pager });

			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}

			var request = WebRequest.CreateHttp(uri);
			request.Method = "GET";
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
				if (apiArgs.Timeout != null)
				{
					request.Timeout = (int)apiArgs.Timeout;
					request.ReadWriteTimeout = (int)apiArgs.Timeout;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					request.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				}
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					request.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
				}
			}

			var authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, (string)authInfo.Value);
			}

			try
			{
				using (var response = request.GetResponse() as HttpWebResponse)
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					// The result is deserialized as PagedResult<Promotion>, so the paging wrapper
					// comes back as it is and the caller pages by issuing further calls with a
					// different PagerConfig.
					return HandleHttpResponse<PagedResult<Promotion>>(response, apiArgs);
				}
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}


		}

		/// <summary>
		/// Awaitable twin of StocksGetPromotions; it differs only in awaiting authentication, the
		/// response and the handlers.
		/// </summary>
		public async Task<PagedResult<Promotion>> StocksGetPromotionsAsync(DateTime? derniereModification = null,  bool onlyActive = true,  PagerConfig pager = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Stocks/Promotions",  new QueryArg() { Name = "derniereModification", Value = derniereModification }, new QueryArg() { Name = "onlyActive", Value = onlyActive }, new QueryArg() { Name = "pager", Value = pager });

			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(false);
			}

			var request = WebRequest.CreateHttp(uri);
			request.Method = "GET";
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
				if (apiArgs.Timeout != null)
				{
					request.Timeout = (int)apiArgs.Timeout;
					request.ReadWriteTimeout = (int)apiArgs.Timeout;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					request.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				}
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					request.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
				}
			}

			var authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, (string)authInfo.Value);
			}

			try
			{
				using (var webResponse = await request.GetResponseAsync().ConfigureAwait(false))
				using (var response = webResponse as HttpWebResponse)
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					return await HandleHttpResponseAsync<PagedResult<Promotion>>(response, apiArgs).ConfigureAwait(false);
				}
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}


		}
		/// <summary>
		/// Blocking read of stock readings driven by nine query arguments. Four of them are
		/// booleans defaulting to true, so omitting them sends isSolde, isPromo, isInternet and
		/// isMagasin all as true. A caller wanting to leave one out must pass false explicitly.
		/// dateSolde and codePromo default to null.
		/// </summary>
		public PagedResult<ReleveStock> StocksGetStocks(FiltreProduit filtreProduit = null,  DateTime? derniereModification = null,  PagerConfig pager = null,  DateTime? dateSolde = null,  bool isSolde = true,  bool isPromo = true,  bool isInternet = true,  bool isMagasin = true,  string codePromo = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Stocks/Stocks",  new QueryArg() { Name = "filtreProduit", Value = filtreProduit }, new QueryArg() { Name = "derniereModification", Value = derniereModification }, new QueryArg() { Name = "pager", Value = pager }, new QueryArg() { Name = "dateSolde", Value = dateSolde }, new QueryArg() { Name = "isSolde", Value = isSolde }, new QueryArg() { Name = "isPromo", Value = isPromo }, new QueryArg() { Name = "isInternet", Value = isInternet }, new QueryArg() { Name = "isMagasin", Value = isMagasin }, new QueryArg() { Name = "codePromo", Value = codePromo });

			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}

			var request = WebRequest.CreateHttp(uri);
			request.Method = "GET";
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
				if (apiArgs.Timeout != null)
				{
					request.Timeout = (int)apiArgs.Timeout;
					request.ReadWriteTimeout = (int)apiArgs.Timeout;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					request.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				}
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					request.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
				}
			}

			var authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, (string)authInfo.Value);
			}

			try
			{
				using (var response = request.GetResponse() as HttpWebResponse)
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					// The answer is deserialized as PagedResult<ReleveStock>; transfer details,
					// when requested, were already filled from the same open response.
					return HandleHttpResponse<PagedResult<ReleveStock>>(response, apiArgs);
				}
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}


		}

		/// <summary>
		/// Awaitable twin of StocksGetStocks, with an identical query argument list and the same
		/// defaults.
		/// </summary>
		public async Task<PagedResult<ReleveStock>> StocksGetStocksAsync(FiltreProduit filtreProduit = null,  DateTime? derniereModification = null,  PagerConfig pager = null,  DateTime? dateSolde = null,  bool isSolde = true,  bool isPromo = true,  bool isInternet = true,  bool isMagasin = true,  string codePromo = null, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Stocks/Stocks",  new QueryArg() { Name = "filtreProduit", Value = filtreProduit }, new QueryArg() { Name = "derniereModification", Value = derniereModification }, new QueryArg() { Name = "pager", Value = pager }, new QueryArg() { Name = "dateSolde", Value = dateSolde }, new QueryArg() { Name = "isSolde", Value = isSolde }, new QueryArg() { Name = "isPromo", Value = isPromo }, new QueryArg() { Name = "isInternet", Value = isInternet }, new QueryArg() { Name = "isMagasin", Value = isMagasin }, new QueryArg() { Name = "codePromo", Value = codePromo });

			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(false);
			}

			var request = WebRequest.CreateHttp(uri);
			request.Method = "GET";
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
				if (apiArgs.Timeout != null)
				{
					request.Timeout = (int)apiArgs.Timeout;
					request.ReadWriteTimeout = (int)apiArgs.Timeout;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					request.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				}
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					request.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
				}
			}

			var authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, (string)authInfo.Value);
			}

			try
			{
				using (var webResponse = await request.GetResponseAsync().ConfigureAwait(false))
				using (var response = webResponse as HttpWebResponse)
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					return await HandleHttpResponseAsync<PagedResult<ReleveStock>>(response, apiArgs).ConfigureAwait(false);
				}
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}


		}
		/// <summary>
		/// Blocking creation of a transfer. It POSTs transfert as the body to Stocks/Transfert with
		/// no query arguments and returns the created WebConnectTransfert.
		/// </summary>
		public WebConnectTransfert StocksPostTransfert(WebConnectTransfertCreation transfert, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Stocks/Transfert");

			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}

			var request = WebRequest.CreateHttp(uri);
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
				if (apiArgs.Timeout != null)
				{
					request.Timeout = (int)apiArgs.Timeout;
					request.ReadWriteTimeout = (int)apiArgs.Timeout;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					request.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				}
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					request.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
				}
			}

			var authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, (string)authInfo.Value);
			}
			request.ServicePoint.Expect100Continue = false;
			// The body goes out synchronously before GetResponse. Because this call sits outside
			// the try block, a WebException raised while sending is not routed through
			// HandleHttpErrors and reaches the caller directly.
			SendRequestBody(request,transfert);

			try
			{
				using (var response = request.GetResponse() as HttpWebResponse)
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					// A successful POST is deserialized as WebConnectTransfert, the same type that
					// StocksGetTransfert returns for a lookup.
					return HandleHttpResponse<WebConnectTransfert>(response, apiArgs);
				}
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}


		}

		/// <summary>
		/// Awaitable twin of StocksPostTransfert. SendRequestBody is still a blocking call, so even
		/// in this method the thread waits while the body is written.
		/// </summary>
		public async Task<WebConnectTransfert> StocksPostTransfertAsync(WebConnectTransfertCreation transfert, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Stocks/Transfert");

			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(false);
			}

			var request = WebRequest.CreateHttp(uri);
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
				if (apiArgs.Timeout != null)
				{
					request.Timeout = (int)apiArgs.Timeout;
					request.ReadWriteTimeout = (int)apiArgs.Timeout;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					request.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				}
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					request.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
				}
			}

			var authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, (string)authInfo.Value);
			}
			request.ServicePoint.Expect100Continue = false;
			SendRequestBody(request,transfert);

			try
			{
				using (var webResponse = await request.GetResponseAsync().ConfigureAwait(false))
				using (var response = webResponse as HttpWebResponse)
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					return await HandleHttpResponseAsync<WebConnectTransfert>(response, apiArgs).ConfigureAwait(false);
				}
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}


		}
		/// <summary>
		/// Reads one transfer by reference. It uses the same Stocks/Transfert path as creation; the
		/// GET method and the refTransfert query argument are what tell the two apart. refTransfert
		/// has no default and is not checked here, so a null reference goes straight to
		/// GetCompleteURL.
		/// </summary>
		public WebConnectTransfert StocksGetTransfert(string refTransfert, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Stocks/Transfert",  new QueryArg() { Name = "refTransfert", Value = refTransfert });

			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}

			var request = WebRequest.CreateHttp(uri);
			request.Method = "GET";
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
				if (apiArgs.Timeout != null)
				{
					request.Timeout = (int)apiArgs.Timeout;
					request.ReadWriteTimeout = (int)apiArgs.Timeout;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					request.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				}
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					request.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
				}
			}

			var authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, (string)authInfo.Value);
			}

			try
			{
				using (var response = request.GetResponse() as HttpWebResponse)
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					// No body was written, so the response is read right after the header setup
					// and deserialized as WebConnectTransfert.
					return HandleHttpResponse<WebConnectTransfert>(response, apiArgs);
				}
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}


		}

		/// <summary>
		/// Awaitable twin of StocksGetTransfert; the reference is passed the same way, as the
		/// refTransfert query argument.
		/// </summary>
		public async Task<WebConnectTransfert> StocksGetTransfertAsync(string refTransfert, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Stocks/Transfert",  new QueryArg() { Name = "refTransfert", Value = refTransfert });

			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(false);
			}

			var request = WebRequest.CreateHttp(uri);
			request.Method = "GET";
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
				if (apiArgs.Timeout != null)
				{
					request.Timeout = (int)apiArgs.Timeout;
					request.ReadWriteTimeout = (int)apiArgs.Timeout;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					request.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				}
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					request.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
				}
			}

			var authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, (string)authInfo.Value);
			}

			try
			{
				using (var webResponse = await request.GetResponseAsync().ConfigureAwait(false))
				using (var response = webResponse as HttpWebResponse)
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					return await HandleHttpResponseAsync<WebConnectTransfert>(response, apiArgs).ConfigureAwait(false);
				}
			}
			catch (WebException ex)
			{
				await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
				throw;
			}


		}
		/// <summary>
		/// Blocking creation of a bulk sale. It POSTs venteEnGros as the body to Stocks/VenteEnGros
		/// without query arguments and returns the created WebConnectVenteEnGros.
		/// </summary>
		public WebConnectVenteEnGros StocksPostVenteEnGros(WebConnectVenteEnGrosCreation venteEnGros, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Stocks/VenteEnGros");

			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}

			var request = WebRequest.CreateHttp(uri);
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
				if (apiArgs.Timeout != null)
				{
					request.Timeout = (int)apiArgs.Timeout;
					request.ReadWriteTimeout = (int)apiArgs.Timeout;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					request.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				}
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					request.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
				}
			}

			var authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, (string)authInfo.Value);
			}
			request.ServicePoint.Expect100Continue = false;
			// As in the other POST methods, the body is written after all headers and overrides,
			// and outside the try block.
			SendRequestBody(request,venteEnGros);

			try
			{
				using (var response = request.GetResponse() as HttpWebResponse)
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					return HandleHttpResponse<WebConnectVenteEnGros>(response, apiArgs);
				}
			}
			catch (WebException ex)
			{
				HandleHttpErrors(ex.Response as HttpWebResponse);
				throw;
			}


		}

		/// <summary>
		/// Awaitable twin of StocksPostVenteEnGros; only the body write stays synchronous.
		/// </summary>
		public async Task<WebConnectVenteEnGros> StocksPostVenteEnGrosAsync(WebConnectVenteEnGrosCreation venteEnGros, CancellationToken ct = default, RestJsonApiArgs apiArgs = null)
		{
			var uri = GetCompleteURL("Stocks/VenteEnGros");

			if (_AuthRequestInfo != null)
			{
				await AuthenticateAsync(ct).ConfigureAwait(false);
			}

			var request = WebRequest.CreateHttp(uri);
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
				if (apiArgs.Timeout != null)
				{
					request.Timeout = (int)apiArgs.Timeout;
					request.ReadWriteTimeout = (int)apiArgs.Timeout;
				}
				if (apiArgs.AllowReadStreamBuffering != null)
				{
					request.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				}
				if (apiArgs.AllowWriteStreamBuffering != null)
				{
					request.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
				}
			}

			var authInfo = _AuthInfo;
			if (authInfo != null && authInfo.Value != null)
			{
				request.Headers.Add(authInfo.Header, (string)authInfo.Value);
			}
			request.ServicePoint.Expect100Continue = false;
			SendRequestBody(request,venteEnGros);

			try
			{
				using (var webResponse = await request.GetResponseAsync().ConfigureAwait(false))
				using (var response = webResponse as HttpWebResponse)
				{
					if (apiArgs != null && apiArgs.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					// The result is awaited inside both using blocks, so the response remains open
					// until the handler has finished reading it.
					return await HandleHttpResponseAsync<WebConnectVenteEnGros>(response, apiArgs).ConfigureAwait(false);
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

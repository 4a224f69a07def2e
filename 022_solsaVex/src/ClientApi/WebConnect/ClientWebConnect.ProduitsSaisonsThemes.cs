/*
 * Fetches paged catalog lists from a JSON web service: level-4 entries (plain and extended),
 * products, seasons, sizes, themes and extended themes. There is one GET endpoint per method,
 * mostly in blocking and Task-based pairs. Every method follows the same path. It packs its
 * parameters into named QueryArg entries and lets GetCompleteURL build the URL from them and the
 * endpoint path. It authenticates first when _AuthRequestInfo is set, then builds an
 * HttpWebRequest from instance defaults that apiArgs may override for that call. The current
 * _AuthInfo header is attached, and the reply goes to HandleHttpResponse, which produces a
 * PagedResult of the endpoint's model. Any WebException is handed to HandleHttpErrors and then
 * rethrown. Calls share state only through instance fields such as _DefaultTimeout, _UserAgent,
 * _CustomCertValidation, _AuthRequestInfo and _AuthInfo.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using TemplateObjet.API;
using WebServiceCore.Json;
using WebServiceCore.SQL;

using ApiCatalog.Model;
using RepClient.Api;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierSaison;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierTaille;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierTheme;
using ApiPolaris.WebConnect.Models;

namespace solsaVex.ClientApi.WebConnect
{
	/// <summary>
	/// SolvaNix pour Catalogue
	/// </summary>
    public partial class ClientWebConnect : IApiClient, IDisposable
	{
		/// <summary>
		/// Get list of [Catalog] Niveau4 du produit
		/// </summary>
		/// <param name="filtreProduit">filtreProduit</param>
		/// <param name="derniereModification">derniereModification</param>
		/// <returns>WebConnectNiveau</returns>
 		/// <param name="apiArgs">Arguments supplémentaires pour configurer la requête et récupérer les meta (optionnels)</param>
		public PagedResult<WebConnectNiveau> CatalogGetNiveaux4(
				FiltreProduit filtreProduit = null,
				DateTime? derniereModification = null,
				PagerConfig pager = null, CancellationToken ct = default(CancellationToken)
,				RestJsonApiArgs apiArgs = null 			)
		{
			// The array order is the order GetCompleteURL receives the arguments in. Each entry
			// pairs the query name with the raw value, including null when the caller left a
			// filter or the pager out, so how an absent value shows up in the URL is decided by
			// GetCompleteURL, not here.
			var args = new []
			{ 
				new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
				new QueryArg() { Name = "derniereModification", Value = derniereModification },
				new QueryArg() { Name = "pager", Value = pager },
			};
			
			// The relative path is the only thing that selects this endpoint rather than
			// Niveaux4Ext; the async twin uses the same string, so both versions reach the same
			// resource.
			var url = GetCompleteURL("Catalog/Niveaux4", args);
			
			// Authentication runs before _AuthInfo is read further down, so any header that
			// Authenticate stores in _AuthInfo is the one this request carries. With no
			// _AuthRequestInfo the step is skipped, and only a header already held in _AuthInfo,
			// if any, is sent.
			if (_AuthRequestInfo != null)
			{
				// The cancellation token is used only in this step; once the GET is sent, the call
				// can end early only through the timeouts set below.
				Authenticate(ct);
			}
			
			// A new HttpWebRequest is built on each call, so the settings that follow affect this
			// request only and never leak into another method's call.
			var httpRequest = WebRequest.CreateHttp(url);
			httpRequest.Method = "GET";
			// KeepAlive lets the underlying connection be reused by later calls to the same host
			// instead of reopening it each time.
			httpRequest.KeepAlive = true;
			// Timeout is in milliseconds and bounds the wait for GetResponse to return headers;
			// the instance default applies unless apiArgs overrides it below.
			httpRequest.Timeout = _DefaultTimeout;
			httpRequest.ReadWriteTimeout = httpRequest.Timeout; // Par defaut ReadWrite Timeout = 5 min, alors 100s explose le Timeout
			// A zero ContinueTimeout means no wait for a 100-Continue reply; a GET carries no
			// body, so nothing is held back waiting for one.
			httpRequest.ContinueTimeout = 0;
			httpRequest.UserAgent = _UserAgent;
			// Asks the server for a JSON body, which is what the response handling below receives.
			httpRequest.Accept = "application/json";
			// With automatic redirects off, a 3xx reply is not followed to its new location.
			httpRequest.AllowAutoRedirect = false;
			// When _CustomCertValidation is set, the server certificate check is handed to
			// CustomCertificateValidation. The callback is set on this request object, so other
			// requests in the process keep their own validation.
			if (_CustomCertValidation)
			{
				httpRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			
			// apiArgs is optional, so every per-call override sits inside this null check. Any
			// property left without a value keeps the instance default set above.
			if (apiArgs != null)
			{
				// Param timeouts
				if (apiArgs.Timeout.HasValue)
				{
					// A caller timeout replaces both limits at once. For example, apiArgs.Timeout
					// = 30000 gives 30 s for the response wait and 30 s per body read, whatever
					// _DefaultTimeout holds.
					httpRequest.Timeout = apiArgs.Timeout.Value;
					httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				// Param buffering
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					// When AllowReadStreamBuffering is left unset, HttpWebRequest's own default
					// stays in force.
					httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					// Write buffering applies only to a request body; this GET sends none, but the
					// option is applied the same way as in the other methods.
					httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			
			// clefs d'authent automatiques (always current)
			var authInfo = _AuthInfo;
			// The field was copied into a local first, so the null test and the two reads below
			// see the same object even if _AuthInfo is replaced in the meantime. A null holder or
			// a null Value simply sends no auth header.
			if (authInfo?.Value != null)
			{
				// Header is the header name and Value its content; the request is new, so the
				// header is added only once.
				httpRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			
			// The try covers both sending and response handling, so a WebException raised while
			// HandleHttpResponse reads the body also goes through HandleHttpErrors.
			try
			{
				// GetResponse reports error statuses and failures such as timeouts by throwing
				// WebException, so this block only runs with a reply that did not raise one. The
				// using disposes the response on exit, which means the body must be fully consumed
				// before the method returns.
				using (var response = httpRequest.GetResponse() as HttpWebResponse)
				{
					if (apiArgs?.XferInfo != null)
					{
						// Transfer metadata is taken from the response before the body is handled,
						// and only when the caller supplied an XferInfo object to fill.
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					
					// The generic argument fixes the model each item of the page is read as;
					// apiArgs is passed on so its options also reach response handling.
					var result = HandleHttpResponse<PagedResult<WebConnectNiveau>>(response, apiArgs);
					
					
					
					
					// Returning inside the using disposes the response only after the result has
					// been built.
					return result;
				}
			}
			catch (WebException e)
			{
				// Repack WebException
				HandleHttpErrors(e.Response as HttpWebResponse);
				// For a protocol error, e.Response holds the server's reply; for a timeout or
				// connection failure it is null, so HandleHttpErrors then receives null. If that
				// call returns without throwing, this bare throw rethrows the original
				// WebException with its stack trace intact.
				throw;
			}
		}
		
		
		/// <summary>
		/// [ASYNC] Get list of [Catalog] Niveau4 du produit
		/// </summary>
		/// <param name="filtreProduit">filtreProduit</param>
		/// <param name="derniereModification">derniereModification</param>
		/// <returns>WebConnectNiveau</returns>
 		/// <param name="apiArgs">Arguments supplémentaires pour configurer la requête et récupérer les meta (optionnels)</param>
		public async Task<PagedResult<WebConnectNiveau>> CatalogGetNiveaux4Async(
				FiltreProduit filtreProduit = null,
				DateTime? derniereModification = null,
				PagerConfig pager = null, CancellationToken ct = default(CancellationToken)
,				RestJsonApiArgs apiArgs = null 			)
		{
			// Same names, values and order as CatalogGetNiveaux4, so the async and blocking
			// versions ask for the same query.
			var args = new []
			{ 
				new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
				new QueryArg() { Name = "derniereModification", Value = derniereModification },
				new QueryArg() { Name = "pager", Value = pager },
			};
			
			// The same path as the blocking version; changing one without the other would make the
			// two variants hit different endpoints.
			var url = GetCompleteURL("Catalog/Niveaux4", args);
			
			if (_AuthRequestInfo != null)
			{
				// ConfigureAwait(false) lets the rest of the method continue without the caller's
				// synchronization context. A caller that blocks on the returned task from a UI or
				// request context therefore does not deadlock. The token again reaches only this
				// step.
				await AuthenticateAsync(ct).ConfigureAwait(false);
			}
			
			// A new request object per call, configured exactly as in the blocking version, so
			// both variants send identical headers and limits.
			var httpRequest = WebRequest.CreateHttp(url);
			httpRequest.Method = "GET";
			httpRequest.KeepAlive = true;
			httpRequest.Timeout = _DefaultTimeout;
			httpRequest.ReadWriteTimeout = httpRequest.Timeout; // Par defaut ReadWrite Timeout = 5 min, alors 100s explose le Timeout
			httpRequest.ContinueTimeout = 0;
			httpRequest.UserAgent = _UserAgent;
			httpRequest.Accept = "application/json";
			httpRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			
			if (apiArgs != null)
			{
				// Param timeouts
				if (apiArgs.Timeout.HasValue)
				{
					// As in the blocking path, one caller value overrides both the response wait
					// and the per-read limit.
					httpRequest.Timeout = apiArgs.Timeout.Value;
					httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				// Param buffering
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			
			// clefs d'authent automatiques (always current)
			var authInfo = _AuthInfo;
			// Read once after authentication has been awaited, so a refreshed _AuthInfo is picked
			// up and the null check and header use refer to the same instance.
			if (authInfo?.Value != null)
			{
				httpRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			
			try
			{
				// The await sits inside the using, so the response stays open until everything
				// awaited in the block has finished. Error statuses still surface as WebException
				// and reach the catch below.
				using (var response = await httpRequest.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
				{
					if (apiArgs?.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					
					// Awaiting the handler here, rather than returning its task, keeps the
					// response alive until the body has been read. Returning the task early would
					// let the using dispose the response too soon.
					var result = await HandleHttpResponseAsync<PagedResult<WebConnectNiveau>>(response, apiArgs).ConfigureAwait(false);
					
					
					
					
					return result;
				}
			}
			catch (WebException e)
			{
				// Repack WebException
				await HandleHttpErrorsAsync(e.Response as HttpWebResponse).ConfigureAwait(false);
				// HandleHttpErrorsAsync is awaited inside the catch, so its work is complete
				// before the original exception propagates unchanged.
				throw;
			}
		}
		
		
		
		/// <summary>
		/// Get list of [Catalog] Niveau4 etendu du produit
		/// </summary>
		/// <param name="filtreProduit">filtreProduit</param>
		/// <param name="derniereModification">derniereModification</param>
		/// <returns>WebConnectNiveauComplete</returns>
 		/// <param name="apiArgs">Arguments supplémentaires pour configurer la requête et récupérer les meta (optionnels)</param>
		public PagedResult<WebConnectNiveauComplete> CatalogGetNiveaux4Ext(
				FiltreProduit filtreProduit = null,
				DateTime? derniereModification = null,
				PagerConfig pager = null, CancellationToken ct = default(CancellationToken)
,				RestJsonApiArgs apiArgs = null 			)
		{
			// Same three arguments as the plain Niveaux4 call; only the path and the result model
			// differ.
			var args = new []
			{ 
				new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
				new QueryArg() { Name = "derniereModification", Value = derniereModification },
				new QueryArg() { Name = "pager", Value = pager },
			};
			
			// "Catalog/Niveaux4Ext" returns the extended form, which is read below as
			// WebConnectNiveauComplete rather than WebConnectNiveau.
			var url = GetCompleteURL("Catalog/Niveaux4Ext", args);
			
			if (_AuthRequestInfo != null)
			{
				// Authenticating before the request is built and before _AuthInfo is read ensures
				// that the header picked up below reflects this call.
				Authenticate(ct);
			}
			
			var httpRequest = WebRequest.CreateHttp(url);
			httpRequest.Method = "GET";
			httpRequest.KeepAlive = true;
			httpRequest.Timeout = _DefaultTimeout;
			// Once the caller's override is applied, both limits follow the same value.
			httpRequest.ReadWriteTimeout = httpRequest.Timeout; // Par defaut ReadWrite Timeout = 5 min, alors 100s explose le Timeout
			httpRequest.ContinueTimeout = 0;
			httpRequest.UserAgent = _UserAgent;
			httpRequest.Accept = "application/json";
			// Redirects are not followed automatically here either, so the reply handled is the
			// one from this URL.
			httpRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			
			if (apiArgs != null)
			{
				// Param timeouts
				if (apiArgs.Timeout.HasValue)
				{
					httpRequest.Timeout = apiArgs.Timeout.Value;
					httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				// Param buffering
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			
			// clefs d'authent automatiques (always current)
			var authInfo = _AuthInfo;
			// No auth header is sent when either the holder or its value is null; the request then
			// goes out unauthenticated.
			if (authInfo?.Value != null)
			{
				httpRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			
			try
			{
				// As in the other blocking calls, error statuses never reach this block; they
				// arrive in the catch as WebException.
				using (var response = httpRequest.GetResponse() as HttpWebResponse)
				{
					if (apiArgs?.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					
					// The extended model is the only difference from CatalogGetNiveaux4 in how the
					// body is handled.
					var result = HandleHttpResponse<PagedResult<WebConnectNiveauComplete>>(response, apiArgs);
					
					
					
					
					return result;
				}
			}
			catch (WebException e)
			{
				// Repack WebException
				HandleHttpErrors(e.Response as HttpWebResponse);
				// Rethrows the original exception when HandleHttpErrors has not thrown one of its
				// own.
				throw;
			}
		}
		
		
		/// <summary>
		/// [ASYNC] Get list of [Catalog] Niveau4 etendu du produit
		/// </summary>
		/// <param name="filtreProduit">filtreProduit</param>
		/// <param name="derniereModification">derniereModification</param>
		/// <returns>WebConnectNiveauComplete</returns>
 		/// <param name="apiArgs">Arguments supplémentaires pour configurer la requête et récupérer les meta (optionnels)</param>
		public async Task<PagedResult<WebConnectNiveauComplete>> CatalogGetNiveaux4ExtAsync(
				FiltreProduit filtreProduit = null,
				DateTime? derniereModification = null,
				PagerConfig pager = null, CancellationToken ct = default(CancellationToken)
,				RestJsonApiArgs apiArgs = null 			)
		{
			// Mirrors CatalogGetNiveaux4Ext argument for argument, so both forms build the same
			// URL.
			var args = new []
			{ 
				new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
				new QueryArg() { Name = "derniereModification", Value = derniereModification },
				new QueryArg() { Name = "pager", Value = pager },
			};
			
			// Must stay identical to the blocking Niveaux4Ext path.
			var url = GetCompleteURL("Catalog/Niveaux4Ext", args);
			
			if (_AuthRequestInfo != null)
			{
				// Awaited before the request is created, so the header read further down already
				// reflects this authentication.
				await AuthenticateAsync(ct).ConfigureAwait(false);
			}
			
			var httpRequest = WebRequest.CreateHttp(url);
			httpRequest.Method = "GET";
			httpRequest.KeepAlive = true;
			httpRequest.Timeout = _DefaultTimeout;
			httpRequest.ReadWriteTimeout = httpRequest.Timeout; // Par defaut ReadWrite Timeout = 5 min, alors 100s explose le Timeout
			httpRequest.ContinueTimeout = 0;
			httpRequest.UserAgent = _UserAgent;
			httpRequest.Accept = "application/json";
			httpRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			
			if (apiArgs != null)
			{
				// Param timeouts
				if (apiArgs.Timeout.HasValue)
				{
					// A caller timeout of 0 or less is passed straight to HttpWebRequest, which
					// decides how to treat it; no range check happens here.
					httpRequest.Timeout = apiArgs.Timeout.Value;
					httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				// Param buffering
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			
			// clefs d'authent automatiques (always current)
			var authInfo = _AuthInfo;
			if (authInfo?.Value != null)
			{
				httpRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			
			try
			{
				// The response is disposed when the using ends, after the awaited handling below
				// has completed.
				using (var response = await httpRequest.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
				{
					if (apiArgs?.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					
					// Awaited inside the using so the body stream is still open while it is read
					// into WebConnectNiveauComplete items.
					var result = await HandleHttpResponseAsync<PagedResult<WebConnectNiveauComplete>>(response, apiArgs).ConfigureAwait(false);
					
					
					
					
					return result;
				}
			}
			catch (WebException e)
			{
				// Repack WebException
				await HandleHttpErrorsAsync(e.Response as HttpWebResponse).ConfigureAwait(false);
				// Error handling is awaited before the original exception is rethrown.
				throw;
			}
		}
		
		
		
		/// <summary>
		/// Get list of [Catalog] Produit
		/// </summary>
		/// <param name="filtreProduit">filtreProduit</param>
		/// <param name="derniereModification">derniereModification</param>
		/// <param name="dateSolde">dateSolde</param>
		/// <param name="isSolde">isSolde</param>
		/// <param name="isPromo">isPromo</param>
		/// <param name="isInternet">isInternet</param>
		/// <param name="isMagasin">isMagasin</param>
		/// <param name="codePromo">codePromo</param>
		/// <param name="derniereChangement">derniereChangement</param>
		/// <returns>Produit</returns>
 		/// <param name="apiArgs">Arguments supplémentaires pour configurer la requête et récupérer les meta (optionnels)</param>
		public PagedResult<Produit> CatalogGetProduits(
				FiltreProduit filtreProduit = null,
				DateTime? derniereModification = null,
				PagerConfig pager = null,
				DateTime? dateSolde = null,
				bool isSolde = true,
				bool isPromo = true,
				bool isInternet = true,
				bool isMagasin = true,
				string codePromo = null,
				DateTime? derniereChangement = null, CancellationToken ct = default(CancellationToken)
,				RestJsonApiArgs apiArgs = null 			)
		{
			// Ten arguments in a fixed order. The four flags default to true, so a call with no
			// arguments still hands isSolde, isPromo, isInternet and isMagasin to GetCompleteURL
			// as true; sending false requires passing it explicitly. The optional dates and
			// codePromo go in as null when omitted.
			var args = new []
			{ 
				new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
				new QueryArg() { Name = "derniereModification", Value = derniereModification },
				new QueryArg() { Name = "pager", Value = pager },
				new QueryArg() { Name = "dateSolde", Value = dateSolde },
				new QueryArg() { Name = "isSolde", Value = isSolde },
				new QueryArg() { Name = "isPromo", Value = isPromo },
				new QueryArg() { Name = "isInternet", Value = isInternet },
				new QueryArg() { Name = "isMagasin", Value = isMagasin },
				new QueryArg() { Name = "codePromo", Value = codePromo },
				new QueryArg() { Name = "derniereChangement", Value = derniereChangement },
			};
			
			// Product listing path; the extra filters above are added to the same query string as
			// the common three.
			var url = GetCompleteURL("Catalog/Produits", args);
			
			if (_AuthRequestInfo != null)
			{
				// Authentication runs before the request exists, as in the other lists.
				Authenticate(ct);
			}
			
			var httpRequest = WebRequest.CreateHttp(url);
			httpRequest.Method = "GET";
			httpRequest.KeepAlive = true;
			httpRequest.Timeout = _DefaultTimeout;
			// Both limits come from _DefaultTimeout until apiArgs overrides them.
			httpRequest.ReadWriteTimeout = httpRequest.Timeout; // Par defaut ReadWrite Timeout = 5 min, alors 100s explose le Timeout
			httpRequest.ContinueTimeout = 0;
			httpRequest.UserAgent = _UserAgent;
			httpRequest.Accept = "application/json";
			httpRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			
			if (apiArgs != null)
			{
				// Param timeouts
				if (apiArgs.Timeout.HasValue)
				{
					httpRequest.Timeout = apiArgs.Timeout.Value;
					httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				// Param buffering
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			
			// clefs d'authent automatiques (always current)
			var authInfo = _AuthInfo;
			// Copying into the local allows a single consistent read even if another call updates
			// _AuthInfo in the meantime.
			if (authInfo?.Value != null)
			{
				httpRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			
			try
			{
				// A reply that raises no WebException is read here; failures go to the catch.
				using (var response = httpRequest.GetResponse() as HttpWebResponse)
				{
					if (apiArgs?.XferInfo != null)
					{
						// Metadata is captured only if the caller asked for it through XferInfo.
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					
					// Each entry of the page is read as a Produit.
					var result = HandleHttpResponse<PagedResult<Produit>>(response, apiArgs);
					
					
					
					
					return result;
				}
			}
			catch (WebException e)
			{
				// Repack WebException
				HandleHttpErrors(e.Response as HttpWebResponse);
				// A bare throw keeps the original stack trace for callers.
				throw;
			}
		}
		
		
		/// <summary>
		/// [ASYNC] Get list of [Catalog] Produit
		/// </summary>
		/// <param name="filtreProduit">filtreProduit</param>
		/// <param name="derniereModification">derniereModification</param>
		/// <param name="dateSolde">dateSolde</param>
		/// <param name="isSolde">isSolde</param>
		/// <param name="isPromo">isPromo</param>
		/// <param name="isInternet">isInternet</param>
		/// <param name="isMagasin">isMagasin</param>
		/// <param name="codePromo">codePromo</param>
		/// <param name="derniereChangement">derniereChangement</param>
		/// <returns>Produit</returns>
 		/// <param name="apiArgs">Arguments supplémentaires pour configurer la requête et récupérer les meta (optionnels)</param>
		public async Task<PagedResult<Produit>> CatalogGetProduitsAsync(
				FiltreProduit filtreProduit = null,
				DateTime? derniereModification = null,
				PagerConfig pager = null,
				DateTime? dateSolde = null,
				bool isSolde = true,
				bool isPromo = true,
				bool isInternet = true,
				bool isMagasin = true,
				string codePromo = null,
				DateTime? derniereChangement = null, CancellationToken ct = default(CancellationToken)
,				RestJsonApiArgs apiArgs = null 			)
		{
			// Must match the blocking CatalogGetProduits in names, order and defaults, so a caller
			// gets the same products either way.
			var args = new []
			{ 
				new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
				new QueryArg() { Name = "derniereModification", Value = derniereModification },
				new QueryArg() { Name = "pager", Value = pager },
				new QueryArg() { Name = "dateSolde", Value = dateSolde },
				new QueryArg() { Name = "isSolde", Value = isSolde },
				new QueryArg() { Name = "isPromo", Value = isPromo },
				new QueryArg() { Name = "isInternet", Value = isInternet },
				new QueryArg() { Name = "isMagasin", Value = isMagasin },
				new QueryArg() { Name = "codePromo", Value = codePromo },
				new QueryArg() { Name = "derniereChangement", Value = derniereChangement },
			};
			
			// Same path as the blocking product call.
			var url = GetCompleteURL("Catalog/Produits", args);
			
			if (_AuthRequestInfo != null)
			{
				// Awaited without capturing the context, like the other async calls.
				await AuthenticateAsync(ct).ConfigureAwait(false);
			}
			
			var httpRequest = WebRequest.CreateHttp(url);
			httpRequest.Method = "GET";
			httpRequest.KeepAlive = true;
			httpRequest.Timeout = _DefaultTimeout;
			httpRequest.ReadWriteTimeout = httpRequest.Timeout; // Par defaut ReadWrite Timeout = 5 min, alors 100s explose le Timeout
			httpRequest.ContinueTimeout = 0;
			httpRequest.UserAgent = _UserAgent;
			httpRequest.Accept = "application/json";
			httpRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			
			if (apiArgs != null)
			{
				// Param timeouts
				if (apiArgs.Timeout.HasValue)
				{
					// The caller's value replaces both the wait for headers and the per-read
					// limit.
					httpRequest.Timeout = apiArgs.Timeout.Value;
					httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				// Param buffering
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			
			// clefs d'authent automatiques (always current)
			var authInfo = _AuthInfo;
			if (authInfo?.Value != null)
			{
				httpRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			
			try
			{
				// Awaited inside the using, so disposal waits for the handling below to finish.
				using (var response = await httpRequest.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
				{
					if (apiArgs?.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					
					// Reading the body finishes before the response is disposed.
					var result = await HandleHttpResponseAsync<PagedResult<Produit>>(response, apiArgs).ConfigureAwait(false);
					
					
					
					
					return result;
				}
			}
			catch (WebException e)
			{
				// Repack WebException
				await HandleHttpErrorsAsync(e.Response as HttpWebResponse).ConfigureAwait(false);
				// Rethrows after the awaited error handling has completed.
				throw;
			}
		}
		
		
		
		/// <summary>
		/// Get list of [Catalog] Saison du produit
		/// </summary>
		/// <param name="filtreProduit">filtreProduit</param>
		/// <param name="derniereModification">derniereModification</param>
		/// <returns>WebConnectSaison</returns>
 		/// <param name="apiArgs">Arguments supplémentaires pour configurer la requête et récupérer les meta (optionnels)</param>
		public PagedResult<WebConnectSaison> CatalogGetSaisons(
				FiltreProduit filtreProduit = null,
				DateTime? derniereModification = null,
				PagerConfig pager = null, CancellationToken ct = default(CancellationToken)
,				RestJsonApiArgs apiArgs = null 			)
		{
			// Common three arguments only; seasons take no extra filters.
			var args = new []
			{ 
				new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
				new QueryArg() { Name = "derniereModification", Value = derniereModification },
				new QueryArg() { Name = "pager", Value = pager },
			};
			
			// "Catalog/Saisons" selects the season list, read as WebConnectSaison items.
			var url = GetCompleteURL("Catalog/Saisons", args);
			
			if (_AuthRequestInfo != null)
			{
				// The token is consumed only by this authentication step.
				Authenticate(ct);
			}
			
			var httpRequest = WebRequest.CreateHttp(url);
			httpRequest.Method = "GET";
			httpRequest.KeepAlive = true;
			httpRequest.Timeout = _DefaultTimeout;
			httpRequest.ReadWriteTimeout = httpRequest.Timeout; // Par defaut ReadWrite Timeout = 5 min, alors 100s explose le Timeout
			httpRequest.ContinueTimeout = 0;
			httpRequest.UserAgent = _UserAgent;
			httpRequest.Accept = "application/json";
			httpRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			
			if (apiArgs != null)
			{
				// Param timeouts
				if (apiArgs.Timeout.HasValue)
				{
					httpRequest.Timeout = apiArgs.Timeout.Value;
					httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				// Param buffering
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			
			// clefs d'authent automatiques (always current)
			var authInfo = _AuthInfo;
			// No header is added when the auth value is null, so the request is sent without it.
			if (authInfo?.Value != null)
			{
				httpRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			
			try
			{
				// As elsewhere, this block only sees a reply that did not raise a WebException.
				using (var response = httpRequest.GetResponse() as HttpWebResponse)
				{
					if (apiArgs?.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					
					// Season items are built from the body while the response is still open.
					var result = HandleHttpResponse<PagedResult<WebConnectSaison>>(response, apiArgs);
					
					
					
					
					return result;
				}
			}
			catch (WebException e)
			{
				// Repack WebException
				HandleHttpErrors(e.Response as HttpWebResponse);
				// The original WebException propagates unless HandleHttpErrors throws first.
				throw;
			}
		}
		
		
		/// <summary>
		/// [ASYNC] Get list of [Catalog] Saison du produit
		/// </summary>
		/// <param name="filtreProduit">filtreProduit</param>
		/// <param name="derniereModification">derniereModification</param>
		/// <returns>WebConnectSaison</returns>
 		/// <param name="apiArgs">Arguments supplémentaires pour configurer la requête et récupérer les meta (optionnels)</param>
		public async Task<PagedResult<WebConnectSaison>> CatalogGetSaisonsAsync(
				FiltreProduit filtreProduit = null,
				DateTime? derniereModification = null,
				PagerConfig pager = null, CancellationToken ct = default(CancellationToken)
,				RestJsonApiArgs apiArgs = null 			)
		{
			// Same arguments as the blocking season call, so both variants query identically.
			var args = new []
			{ 
				new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
				new QueryArg() { Name = "derniereModification", Value = derniereModification },
				new QueryArg() { Name = "pager", Value = pager },
			};
			
			var url = GetCompleteURL("Catalog/Saisons", args);
			
			if (_AuthRequestInfo != null)
			{
				// The authentication is awaited before any request state is read or built.
				await AuthenticateAsync(ct).ConfigureAwait(false);
			}
			
			var httpRequest = WebRequest.CreateHttp(url);
			httpRequest.Method = "GET";
			httpRequest.KeepAlive = true;
			httpRequest.Timeout = _DefaultTimeout;
			httpRequest.ReadWriteTimeout = httpRequest.Timeout; // Par defaut ReadWrite Timeout = 5 min, alors 100s explose le Timeout
			httpRequest.ContinueTimeout = 0;
			httpRequest.UserAgent = _UserAgent;
			httpRequest.Accept = "application/json";
			httpRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			
			if (apiArgs != null)
			{
				// Param timeouts
				if (apiArgs.Timeout.HasValue)
				{
					httpRequest.Timeout = apiArgs.Timeout.Value;
					httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				// Param buffering
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			
			// clefs d'authent automatiques (always current)
			var authInfo = _AuthInfo;
			if (authInfo?.Value != null)
			{
				httpRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			
			try
			{
				// The using spans the await, so the response is not disposed until it has been
				// handled.
				using (var response = await httpRequest.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
				{
					if (apiArgs?.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					
					// Awaited so that disposal happens after the season page has been read.
					var result = await HandleHttpResponseAsync<PagedResult<WebConnectSaison>>(response, apiArgs).ConfigureAwait(false);
					
					
					
					
					return result;
				}
			}
			catch (WebException e)
			{
				// Repack WebException
				await HandleHttpErrorsAsync(e.Response as HttpWebResponse).ConfigureAwait(false);
				// Rethrown after the awaited error handler returns.
				throw;
			}
		}
		
		
		
		/// <summary>
		/// Get list of [Catalog] Taille du produit
		/// </summary>
		/// <param name="filtreProduit">filtreProduit</param>
		/// <param name="derniereModification">derniereModification</param>
		/// <returns>WebConnectTaille</returns>
 		/// <param name="apiArgs">Arguments supplémentaires pour configurer la requête et récupérer les meta (optionnels)</param>
		public PagedResult<WebConnectTaille> CatalogGetTailles(
				FiltreProduit filtreProduit = null,
				DateTime? derniereModification = null,
				PagerConfig pager = null, CancellationToken ct = default(CancellationToken)
,				RestJsonApiArgs apiArgs = null 			)
		{
			// Size list query built from the same three common arguments.
			var args = new []
			{ 
				new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
				new QueryArg() { Name = "derniereModification", Value = derniereModification },
				new QueryArg() { Name = "pager", Value = pager },
			};
			
			// "Catalog/Tailles" selects the size list, read as WebConnectTaille items.
			var url = GetCompleteURL("Catalog/Tailles", args);
			
			if (_AuthRequestInfo != null)
			{
				Authenticate(ct);
			}
			
			var httpRequest = WebRequest.CreateHttp(url);
			httpRequest.Method = "GET";
			httpRequest.KeepAlive = true;
			httpRequest.Timeout = _DefaultTimeout;
			// ReadWriteTimeout is aligned with Timeout so a slow body read is bounded by the same
			// limit.
			httpRequest.ReadWriteTimeout = httpRequest.Timeout; // Par defaut ReadWrite Timeout = 5 min, alors 100s explose le Timeout
			httpRequest.ContinueTimeout = 0;
			httpRequest.UserAgent = _UserAgent;
			httpRequest.Accept = "application/json";
			httpRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			
			if (apiArgs != null)
			{
				// Param timeouts
				if (apiArgs.Timeout.HasValue)
				{
					httpRequest.Timeout = apiArgs.Timeout.Value;
					httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				// Param buffering
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			
			// clefs d'authent automatiques (always current)
			var authInfo = _AuthInfo;
			if (authInfo?.Value != null)
			{
				httpRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			
			try
			{
				// Error statuses and timeouts surface as WebException instead of entering this
				// block.
				using (var response = httpRequest.GetResponse() as HttpWebResponse)
				{
					if (apiArgs?.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					
					// The page is read into WebConnectTaille items before the using disposes the
					// response.
					var result = HandleHttpResponse<PagedResult<WebConnectTaille>>(response, apiArgs);
					
					
					
					
					return result;
				}
			}
			catch (WebException e)
			{
				// Repack WebException
				HandleHttpErrors(e.Response as HttpWebResponse);
				// Keeps the original stack trace when HandleHttpErrors does not throw.
				throw;
			}
		}
		
		
		/// <summary>
		/// [ASYNC] Get list of [Catalog] Taille du produit
		/// </summary>
		/// <param name="filtreProduit">filtreProduit</param>
		/// <param name="derniereModification">derniereModification</param>
		/// <returns>WebConnectTaille</returns>
 		/// <param name="apiArgs">Arguments supplémentaires pour configurer la requête et récupérer les meta (optionnels)</param>
		public async Task<PagedResult<WebConnectTaille>> CatalogGetTaillesAsync(
				FiltreProduit filtreProduit = null,
				DateTime? derniereModification = null,
				PagerConfig pager = null, CancellationToken ct = default(CancellationToken)
,				RestJsonApiArgs apiArgs = null 			)
		{
			// Mirrors the blocking size call, argument for argument.
			var args = new []
			{ 
				new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
				new QueryArg() { Name = "derniereModification", Value = derniereModification },
				new QueryArg() { Name = "pager", Value = pager },
			};
			
			var url = GetCompleteURL("Catalog/Tailles", args);
			
			if (_AuthRequestInfo != null)
			{
				// ConfigureAwait(false) keeps a caller that blocks on the task from deadlocking on
				// its own context.
				await AuthenticateAsync(ct).ConfigureAwait(false);
			}
			
			var httpRequest = WebRequest.CreateHttp(url);
			httpRequest.Method = "GET";
			httpRequest.KeepAlive = true;
			httpRequest.Timeout = _DefaultTimeout;
			httpRequest.ReadWriteTimeout = httpRequest.Timeout; // Par defaut ReadWrite Timeout = 5 min, alors 100s explose le Timeout
			httpRequest.ContinueTimeout = 0;
			httpRequest.UserAgent = _UserAgent;
			httpRequest.Accept = "application/json";
			httpRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			
			if (apiArgs != null)
			{
				// Param timeouts
				if (apiArgs.Timeout.HasValue)
				{
					httpRequest.Timeout = apiArgs.Timeout.Value;
					httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				// Param buffering
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			
			// clefs d'authent automatiques (always current)
			var authInfo = _AuthInfo;
			if (authInfo?.Value != null)
			{
				httpRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			
			try
			{
				// Because the await is inside the using, the response outlives the awaited
				// handling below.
				using (var response = await httpRequest.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
				{
					if (apiArgs?.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					
					// The size page is read while the response is still open.
					var result = await HandleHttpResponseAsync<PagedResult<WebConnectTaille>>(response, apiArgs).ConfigureAwait(false);
					
					
					
					
					return result;
				}
			}
			catch (WebException e)
			{
				// Repack WebException
				await HandleHttpErrorsAsync(e.Response as HttpWebResponse).ConfigureAwait(false);
				// Rethrown only after the awaited error handling has finished.
				throw;
			}
		}
		
		
		
		/// <summary>
		/// Get list of [Catalog] Theme du produit
		/// </summary>
		/// <param name="filtreProduit">filtreProduit</param>
		/// <param name="derniereModification">derniereModification</param>
		/// <returns>WebConnectTheme</returns>
 		/// <param name="apiArgs">Arguments supplémentaires pour configurer la requête et récupérer les meta (optionnels)</param>
		public PagedResult<WebConnectTheme> CatalogGetThemes(
				FiltreProduit filtreProduit = null,
				DateTime? derniereModification = null,
				PagerConfig pager = null, CancellationToken ct = default(CancellationToken)
,				RestJsonApiArgs apiArgs = null 			)
		{
			// Theme list query using the three common arguments.
			var args = new []
			{ 
				new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
				new QueryArg() { Name = "derniereModification", Value = derniereModification },
				new QueryArg() { Name = "pager", Value = pager },
			};
			
			// Plain theme path; the extended form uses "Catalog/ThemesExt" and a different model.
			var url = GetCompleteURL("Catalog/Themes", args);
			
			if (_AuthRequestInfo != null)
			{
				// Authenticated before _AuthInfo is read, so the header below is current for this
				// call.
				Authenticate(ct);
			}
			
			var httpRequest = WebRequest.CreateHttp(url);
			httpRequest.Method = "GET";
			httpRequest.KeepAlive = true;
			httpRequest.Timeout = _DefaultTimeout;
			httpRequest.ReadWriteTimeout = httpRequest.Timeout; // Par defaut ReadWrite Timeout = 5 min, alors 100s explose le Timeout
			httpRequest.ContinueTimeout = 0;
			httpRequest.UserAgent = _UserAgent;
			httpRequest.Accept = "application/json";
			httpRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			
			if (apiArgs != null)
			{
				// Param timeouts
				if (apiArgs.Timeout.HasValue)
				{
					httpRequest.Timeout = apiArgs.Timeout.Value;
					httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				// Param buffering
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			
			// clefs d'authent automatiques (always current)
			var authInfo = _AuthInfo;
			if (authInfo?.Value != null)
			{
				httpRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			
			try
			{
				// A failed request lands in the catch with the error reply, if any, in e.Response.
				using (var response = httpRequest.GetResponse() as HttpWebResponse)
				{
					if (apiArgs?.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					
					// Each entry is read as WebConnectTheme.
					var result = HandleHttpResponse<PagedResult<WebConnectTheme>>(response, apiArgs);
					
					
					
					
					return result;
				}
			}
			catch (WebException e)
			{
				// Repack WebException
				HandleHttpErrors(e.Response as HttpWebResponse);
				// The bare rethrow keeps the exception type and trace the caller sees.
				throw;
			}
		}
		
		
		/// <summary>
		/// [ASYNC] Get list of [Catalog] Theme du produit
		/// </summary>
		/// <param name="filtreProduit">filtreProduit</param>
		/// <param name="derniereModification">derniereModification</param>
		/// <returns>WebConnectTheme</returns>
 		/// <param name="apiArgs">Arguments supplémentaires pour configurer la requête et récupérer les meta (optionnels)</param>
		public async Task<PagedResult<WebConnectTheme>> CatalogGetThemesAsync(
				FiltreProduit filtreProduit = null,
				DateTime? derniereModification = null,
				PagerConfig pager = null, CancellationToken ct = default(CancellationToken)
,				RestJsonApiArgs apiArgs = null 			)
		{
			// Same query as CatalogGetThemes, so both forms return the same page.
			var args = new []
			{ 
				new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
				new QueryArg() { Name = "derniereModification", Value = derniereModification },
				new QueryArg() { Name = "pager", Value = pager },
			};
			
			var url = GetCompleteURL("Catalog/Themes", args);
			
			if (_AuthRequestInfo != null)
			{
				// Awaited before the request is built, so the header read below reflects it.
				await AuthenticateAsync(ct).ConfigureAwait(false);
			}
			
			var httpRequest = WebRequest.CreateHttp(url);
			httpRequest.Method = "GET";
			httpRequest.KeepAlive = true;
			httpRequest.Timeout = _DefaultTimeout;
			httpRequest.ReadWriteTimeout = httpRequest.Timeout; // Par defaut ReadWrite Timeout = 5 min, alors 100s explose le Timeout
			httpRequest.ContinueTimeout = 0;
			httpRequest.UserAgent = _UserAgent;
			httpRequest.Accept = "application/json";
			httpRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			
			if (apiArgs != null)
			{
				// Param timeouts
				if (apiArgs.Timeout.HasValue)
				{
					httpRequest.Timeout = apiArgs.Timeout.Value;
					httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				// Param buffering
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			
			// clefs d'authent automatiques (always current)
			var authInfo = _AuthInfo;
			if (authInfo?.Value != null)
			{
				httpRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			
			try
			{
				// The response stays open until the awaited handling inside the block completes.
				using (var response = await httpRequest.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
				{
					if (apiArgs?.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					
					// Awaited inside the using so the body can still be read when the theme page
					// is built.
					var result = await HandleHttpResponseAsync<PagedResult<WebConnectTheme>>(response, apiArgs).ConfigureAwait(false);
					
					
					
					
					return result;
				}
			}
			catch (WebException e)
			{
				// Repack WebException
				await HandleHttpErrorsAsync(e.Response as HttpWebResponse).ConfigureAwait(false);
				// The original exception propagates after the awaited error handling.
				throw;
			}
		}
		
		
		
		/// <summary>
		/// Get list of [Catalog] Theme etendu du produit
		/// </summary>
		/// <param name="filtreProduit">filtreProduit</param>
		/// <param name="derniereModification">derniereModification</param>
		/// <returns>WebConnectThemeComplete</returns>
 		/// <param name="apiArgs">Arguments supplémentaires pour configurer la requête et récupérer les meta (optionnels)</param>
		public PagedResult<WebConnectThemeComplete> CatalogGetThemesExt(
				FiltreProduit filtreProduit = null,
				DateTime? derniereModification = null,
				PagerConfig pager = null, CancellationToken ct = default(CancellationToken)
,				RestJsonApiArgs apiArgs = null 			)
		{
			// Same three arguments as the plain theme list; only the path and model change.
			var args = new []
			{ 
				new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
				new QueryArg() { Name = "derniereModification", Value = derniereModification },
				new QueryArg() { Name = "pager", Value = pager },
			};
			
			// "Catalog/ThemesExt" returns the extended theme form, read as
			// WebConnectThemeComplete.
			var url = GetCompleteURL("Catalog/ThemesExt", args);
			
			if (_AuthRequestInfo != null)
			{
				// The token is used only by this authentication step, not by the GET itself.
				Authenticate(ct);
			}
			
			var httpRequest = WebRequest.CreateHttp(url);
			httpRequest.Method = "GET";
			httpRequest.KeepAlive = true;
			httpRequest.Timeout = _DefaultTimeout;
			httpRequest.ReadWriteTimeout = httpRequest.Timeout; // Par defaut ReadWrite Timeout = 5 min, alors 100s explose le Timeout
			httpRequest.ContinueTimeout = 0;
			httpRequest.UserAgent = _UserAgent;
			httpRequest.Accept = "application/json";
			httpRequest.AllowAutoRedirect = false;
			if (_CustomCertValidation)
			{
				httpRequest.ServerCertificateValidationCallback = CustomCertificateValidation;
			}
			
			if (apiArgs != null)
			{
				// Param timeouts
				if (apiArgs.Timeout.HasValue)
				{
					httpRequest.Timeout = apiArgs.Timeout.Value;
					httpRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
				}
				// Param buffering
				if (apiArgs.AllowReadStreamBuffering.HasValue)
				{
					httpRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
				}
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
				{
					httpRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
				}
			}
			
			// clefs d'authent automatiques (always current)
			var authInfo = _AuthInfo;
			if (authInfo?.Value != null)
			{
				// The header is attached only when a value exists; otherwise the request goes out
				// without it.
				httpRequest.Headers.Add(authInfo.Header, authInfo.Value);
			}
			
			try
			{
				// Only a reply that raised no WebException is handled here; disposal at the end
				// releases the connection.
				using (var response = httpRequest.GetResponse() as HttpWebResponse)
				{
					if (apiArgs?.XferInfo != null)
					{
						FillTransferInfo(apiArgs.XferInfo, response);
					}
					
					// The extended theme page is built from the body before the response is
					// disposed.
					var result = HandleHttpResponse<PagedResult<WebConnectThemeComplete>>(response, apiArgs);
					
					
					
					
					return result;
				}
			}
			catch (WebException e)
			{
				// Repack WebException
				HandleHttpErrors(e.Response as HttpWebResponse);
				// Rethrows the original WebException when HandleHttpErrors returns normally.
				throw;
			}
		}
		
		
    }
}

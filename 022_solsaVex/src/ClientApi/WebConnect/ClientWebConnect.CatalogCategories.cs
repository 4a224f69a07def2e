/*
 * Sends GET requests to the catalog's category and classification routes and turns each JSON reply
 * into a typed result, in blocking and task-based forms. Every method follows the same path: its
 * arguments are packed into QueryArg entries, GetCompleteURL builds the address, authentication
 * runs when _AuthRequestInfo is set, and an HttpWebRequest is configured from the shared fields
 * _DefaultTimeout, _UserAgent, _CustomCertValidation and _AuthInfo. Per-call RestJsonApiArgs can
 * then override timeouts and buffering. The response goes to FillTransferInfo when the caller
 * asked for transfer data and then to HandleHttpResponse for the typed result, while a
 * WebException goes to HandleHttpErrors and is then rethrown. These shared fields are read on
 * every call, so changing them on the instance changes every later request made here.
 */
using ApiCatalog.Model;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierClassification;
using RepClient.Api;
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using TemplateObjet.API;
using WebServiceCore.SQL;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierCategorie;
using DalvaFen.WebApi;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using logger;

namespace solsaVex.ClientApi.WebConnect
{
	public partial class ClientWebConnect:IApiClient, IDisposable
	{
#region Catalog/Categories2
	/// <summary>
	/// Obtenir la LISTE des catégories
	/// </summary>
	/// <param name="ct">CancellationToken</param>
	/// <param name="apiArgs">Optionnal Web API Arguments</param>
	/// <returns>catégories</returns>
		public async Task<PagedResult<WebConnectCategorie>> CatalogGetCategories2Async(FiltreProduit filtreProduit = default ,DateTime? derniereModification = default ,PagerConfig pager = default ,CancellationToken ct = default,RestJsonApiArgs apiArgs = default)
		{
			// The three filters always produce three entries, in this order; a parameter left at
			// its default still gets an entry, with a null value, and GetCompleteURL decides how
			// that entry appears in the address.
			QueryArg[] reqQueryArgs =
			{
				new QueryArg{ Name = "filtreProduit", Value = filtreProduit},
				new QueryArg{ Name = "derniereModification", Value = derniereModification},
				new QueryArg{ Name = "pager", Value = pager},
			};
			// The route is relative; GetCompleteURL turns it and the query entries into the
			// address that CreateHttp receives below, which must be an absolute URI or CreateHttp
			// throws before any request is made.
			string requestURI = GetCompleteURL("Catalog/Categories2",  reqQueryArgs);

			/*** Authenticate if required ***/
			if (_AuthRequestInfo != null)
				await  AuthenticateAsync(ct);

			/*** Create Request with method GET ***/
			HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.CreateHttp(requestURI);
			webRequest.Method = "GET";
			// KeepAlive lets the underlying connection be reused by the next call to the same host
			// instead of being closed after this reply.
			webRequest.KeepAlive = true;
			// HttpWebRequest reads Timeout in milliseconds, and the next line copies it into
			// ReadWriteTimeout, so the wait for the reply and each read of the body share one
			// limit; a _DefaultTimeout of 100000 gives both 100 s.
			webRequest.Timeout = _DefaultTimeout;
    		webRequest.ReadWriteTimeout = webRequest.Timeout;
			// Zero means the request does not wait for a 100-Continue answer before going on.
			webRequest.ContinueTimeout = 0;
			webRequest.UserAgent = _UserAgent;
			// The server is asked for JSON because the body is what HandleHttpResponse later
			// builds the typed result from.
			webRequest.Accept = "application/json";
			// Redirects are not followed: a 3xx reply is returned as the response itself and
			// reaches HandleHttpResponse instead of producing a second request.
			webRequest.AllowAutoRedirect = false;

			/*** Add custom SSL Validation if required ***/
			if (_CustomCertValidation)
				webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

			/*** Special API Args ***/
			if (apiArgs != default)
			{
				/*** Timeout ***/
				if (apiArgs.Timeout.HasValue)
				{
    				// A caller's Timeout replaces both limits together, so a value of 5000 makes
    				// the wait for the reply and every body read give up after 5 s; values left
    				// null in apiArgs keep the defaults set above.
    				webRequest.Timeout = (int)(apiArgs.Timeout);
    				webRequest.ReadWriteTimeout = (int)(apiArgs.Timeout);
				}
				/*** AllowReadStreamBuffering ***/
				if (apiArgs.AllowReadStreamBuffering.HasValue)
					webRequest.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				/*** AllowWriteStreamBuffering ***/
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
    				webRequest.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
			}

			#region Auth - bearer Header

			// The header is added only when _AuthInfo and its Value are both non-null. It is read
			// after the authentication step above, so anything that step stores in _AuthInfo is
			// already in place, and the header name comes from _AuthInfo.Header rather than being
			// fixed here.
			if (_AuthInfo is { Value: { } })
				webRequest.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

			#endregion

			// Only WebException is caught; any other exception from the request or from
			// HandleHttpResponse passes through without reaching HandleHttpErrors.
			try
			{
				/*** Response ***/
				using (HttpWebResponse webResp = await webRequest.GetResponseAsync() as HttpWebResponse)
				{
					/*** Special API Args: metrics, headers ***/
					if (apiArgs != default && apiArgs.XferInfo != default)
						FillTransferInfo(apiArgs.XferInfo, webResp);

					// The return sits inside the using block, so the response is disposed only
					// after HandleHttpResponse has produced its result, and that method must read
					// everything it needs before returning. FillTransferInfo runs just before it,
					// so transfer details are recorded even if building the result then throws.
					return this.HandleHttpResponse<PagedResult<WebConnectCategorie>>(webResp, apiArgs);
				}
			}
			catch (WebException ex)
			{
				// A timeout or a connection failure yields a WebException without a response, so
				// HandleHttpErrors receives null; for an HTTP error status it receives the
				// server's reply with its status code.
				HandleHttpErrors(ex.Response as HttpWebResponse);
				// If HandleHttpErrors returns normally, the bare throw rethrows the same
				// WebException with its original stack trace.
				throw;
			}
		}

		/// <summary>
		/// Obtenir la LISTE des catégories COMPLETE
		/// </summary>
		/// <param name="ct">CancellationToken</param>
		/// <param name="apiArgs">Optionnal Web API Arguments</param>
		/// <returns>catégories</returns>
		public PagedResult<WebConnectCategorieComplete> CatalogGetCategories2Ext(FiltreProduit filtreProduit = default ,DateTime? derniereModification = default ,PagerConfig pager = default ,CancellationToken ct = default,RestJsonApiArgs apiArgs = default)
		{
			// The arguments match CatalogGetCategories2Async; the complete category shape is
			// chosen by the route below, not by any argument.
			QueryArg[] reqQueryArgs =
			{
				new QueryArg{ Name = "filtreProduit", Value = filtreProduit},
				new QueryArg{ Name = "derniereModification", Value = derniereModification},
				new QueryArg{ Name = "pager", Value = pager},
			};
			// The Ext suffix selects the route whose items deserialize as
			// WebConnectCategorieComplete, the type named in the HandleHttpResponse call below.
			string requestURI = GetCompleteURL("Catalog/Categories2Ext",  reqQueryArgs);

			/*** Authenticate if required ***/
			if (_AuthRequestInfo != null)
				Authenticate(ct);

			/*** Create Request with method GET ***/
			HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.CreateHttp(requestURI);
			webRequest.Method = "GET";
			webRequest.KeepAlive = true;
			// In this blocking form the calling thread itself waits up to Timeout for the reply
			// and up to ReadWriteTimeout for each read of the body.
			webRequest.Timeout = _DefaultTimeout;
    		webRequest.ReadWriteTimeout = webRequest.Timeout;
			webRequest.ContinueTimeout = 0;
			webRequest.UserAgent = _UserAgent;
			webRequest.Accept = "application/json";
			// With redirects off, a 3xx status comes back as an ordinary response rather than a
			// WebException, so it takes the success path below.
			webRequest.AllowAutoRedirect = false;

			/*** Add custom SSL Validation if required ***/
			if (_CustomCertValidation)
				webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

			/*** Special API Args ***/
			if (apiArgs != default)
			{
				/*** Timeout ***/
				if (apiArgs.Timeout.HasValue)
				{
    				// Both limits take the caller's value, so timeouts shorter or longer than
    				// _DefaultTimeout apply to this call only; the instance default is left
    				// unchanged.
    				webRequest.Timeout = (int)(apiArgs.Timeout);
    				webRequest.ReadWriteTimeout = (int)(apiArgs.Timeout);
				}
				/*** AllowReadStreamBuffering ***/
				if (apiArgs.AllowReadStreamBuffering.HasValue)
					webRequest.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				/*** AllowWriteStreamBuffering ***/
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
    				webRequest.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
			}

			#region Auth - bearer Header

			// Same rule as the other methods: no header unless _AuthInfo and its Value are set
			// once Authenticate has run.
			if (_AuthInfo is { Value: { } })
				webRequest.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

			#endregion

			// Authenticate above and GetResponse below both block; the CancellationToken reaches
			// only Authenticate, so once the request is sent only the timeouts end the wait.
			try
			{
				/*** Response ***/
				using (HttpWebResponse webResp = webRequest.GetResponse() as HttpWebResponse)
				{
					/*** Special API Args: metrics, headers ***/
					if (apiArgs != default && apiArgs.XferInfo != default)
						FillTransferInfo(apiArgs.XferInfo, webResp);

					// The using block disposes the response after this call returns, so the paged
					// result must already be complete when HandleHttpResponse hands it back.
					return this.HandleHttpResponse<PagedResult<WebConnectCategorieComplete>>(webResp, apiArgs);
				}
			}
			catch (WebException ex)
			{
				// ex.Response is null when no reply arrived, for example on a timeout, so
				// HandleHttpErrors receives null in that case.
				HandleHttpErrors(ex.Response as HttpWebResponse);
				// Rethrowing with a bare throw keeps the original WebException and its stack trace
				// for the caller.
				throw;
			}
		}

		/// <summary>
		/// Obtenir la LISTE des catégories COMPLETE
		/// </summary>
		/// <param name="ct">CancellationToken</param>
		/// <param name="apiArgs">Optionnal Web API Arguments</param>
		/// <returns>catégories</returns>
			public async Task<PagedResult<WebConnectCategorieComplete>> CatalogGetCategories2ExtAsync(FiltreProduit filtreProduit = default ,DateTime? derniereModification = default ,PagerConfig pager = default ,CancellationToken ct = default,RestJsonApiArgs apiArgs = default)
			{
				// The task-based twin of CatalogGetCategories2Ext: same three query entries, same
				// route, same result type.
				QueryArg[] reqQueryArgs =
				{
					new QueryArg{ Name = "filtreProduit", Value = filtreProduit},
					new QueryArg{ Name = "derniereModification", Value = derniereModification},
					new QueryArg{ Name = "pager", Value = pager},
				};
				// Shares its route with the blocking Ext method, so both must change together if
				// the server route moves.
				string requestURI = GetCompleteURL("Catalog/Categories2Ext",  reqQueryArgs);

				/*** Authenticate if required ***/
				if (_AuthRequestInfo != null)
					await  AuthenticateAsync(ct);

				/*** Create Request with method GET ***/
				HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.CreateHttp(requestURI);
				webRequest.Method = "GET";
				webRequest.KeepAlive = true;
				// The default timeout is set first and the caller's value may overwrite it below;
				// the order of these two steps is what lets apiArgs win.
				webRequest.Timeout = _DefaultTimeout;
				webRequest.ReadWriteTimeout = webRequest.Timeout;
				webRequest.ContinueTimeout = 0;
				webRequest.UserAgent = _UserAgent;
				webRequest.Accept = "application/json";
				// A 3xx reply is returned as the response itself rather than being followed.
				webRequest.AllowAutoRedirect = false;

				/*** Add custom SSL Validation if required ***/
				if (_CustomCertValidation)
					webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

				/*** Special API Args ***/
				if (apiArgs != default)
				{
					/*** Timeout ***/
					if (apiArgs.Timeout.HasValue)
					{
						// Setting Timeout to 30000 here gives 30 s for the reply and 30 s for each
						// body read on this call only.
						webRequest.Timeout = (int)(apiArgs.Timeout);
						webRequest.ReadWriteTimeout = (int)(apiArgs.Timeout);
					}
					/*** AllowReadStreamBuffering ***/
					if (apiArgs.AllowReadStreamBuffering.HasValue)
						webRequest.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
					/*** AllowWriteStreamBuffering ***/
					if (apiArgs.AllowWriteStreamBuffering.HasValue)
						webRequest.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
				}

				#region Auth - bearer Header

				// The header check runs after AuthenticateAsync has been awaited, so a value it
				// stores in _AuthInfo is used by this request.
				if (_AuthInfo is { Value: { } })
					webRequest.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

				#endregion

				// GetResponseAsync is awaited without the token, so cancelling ct stops the
				// authentication step but not a request already under way.
				try
				{
					/*** Response ***/
					using (HttpWebResponse webResp = await webRequest.GetResponseAsync() as HttpWebResponse)
					{
						/*** Special API Args: metrics, headers ***/
						if (apiArgs != default && apiArgs.XferInfo != default)
							FillTransferInfo(apiArgs.XferInfo, webResp);

						// The awaited response stays open until HandleHttpResponse returns, and
						// the using block then disposes it.
						return this.HandleHttpResponse<PagedResult<WebConnectCategorieComplete>>(webResp, apiArgs);
					}
				}
				catch (WebException ex)
				{
					// No response is attached when the failure happened before any reply, so null
					// is passed on.
					HandleHttpErrors(ex.Response as HttpWebResponse);
					// The same WebException object reaches the awaiting caller, wrapped in the
					// returned task.
					throw;
				}
			}
#endregion

#region Catalog/Categories3
	/// <summary>
	/// Obtenir la LISTE des catégories
	/// </summary>
	/// <param name="ct">CancellationToken</param>
	/// <param name="apiArgs">Optionnal Web API Arguments</param>
	/// <returns>catégories</returns>
		public PagedResult<WebConnectCategorie> CatalogGetCategories3(FiltreProduit filtreProduit = default ,DateTime? derniereModification = default ,PagerConfig pager = default ,CancellationToken ct = default,RestJsonApiArgs apiArgs = default)
		{
			// Same three filters as the Categories2 methods; only the route below differs.
			QueryArg[] reqQueryArgs =
			{
				new QueryArg{ Name = "filtreProduit", Value = filtreProduit},
				new QueryArg{ Name = "derniereModification", Value = derniereModification},
				new QueryArg{ Name = "pager", Value = pager},
			};
			// Categories3 is a separate server route, but the client side builds the request
			// exactly like Categories2.
			string requestURI = GetCompleteURL("Catalog/Categories3",  reqQueryArgs);

			/*** Authenticate if required ***/
			if (_AuthRequestInfo != null)
				Authenticate(ct);

			/*** Create Request with method GET ***/
			HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.CreateHttp(requestURI);
			webRequest.Method = "GET";
			webRequest.KeepAlive = true;
			// Timeout and ReadWriteTimeout start from the same instance default and can be
			// replaced together by apiArgs further down.
			webRequest.Timeout = _DefaultTimeout;
			webRequest.ReadWriteTimeout = webRequest.Timeout;
			webRequest.ContinueTimeout = 0;
			webRequest.UserAgent = _UserAgent;
			webRequest.Accept = "application/json";
			// Redirects stay off, so a 3xx status is delivered as a normal response instead of a
			// second request.
			webRequest.AllowAutoRedirect = false;

			/*** Add custom SSL Validation if required ***/
			if (_CustomCertValidation)
				webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

			/*** Special API Args ***/
			if (apiArgs != default)
			{
				/*** Timeout ***/
				if (apiArgs.Timeout.HasValue)
				{
					// The caller's value applies to both limits; leaving apiArgs null or its
					// Timeout null keeps _DefaultTimeout.
					webRequest.Timeout = (int)(apiArgs.Timeout);
					webRequest.ReadWriteTimeout = (int)(apiArgs.Timeout);
				}
				/*** AllowReadStreamBuffering ***/
				if (apiArgs.AllowReadStreamBuffering.HasValue)
					webRequest.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				/*** AllowWriteStreamBuffering ***/
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
					webRequest.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
			}

			#region Auth - bearer Header

			// The header is added only when _AuthInfo and its Value are both set after
			// authentication.
			if (_AuthInfo is { Value: { } })
				webRequest.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

			#endregion

			// This blocking form waits on the calling thread; only WebException is intercepted
			// here.
			try
			{
				/*** Response ***/
				using (HttpWebResponse webResp = webRequest.GetResponse() as HttpWebResponse)
				{
					/*** Special API Args: metrics, headers ***/
					if (apiArgs != default && apiArgs.XferInfo != default)
						FillTransferInfo(apiArgs.XferInfo, webResp);

					// The result is a PagedResult of WebConnectCategorie, the shorter item type
					// shared with CatalogGetCategories2Async.
					return this.HandleHttpResponse<PagedResult<WebConnectCategorie>>(webResp, apiArgs);
				}
			}
			catch (WebException ex)
			{
				// HandleHttpErrors sees the server's reply when one arrived, otherwise null.
				HandleHttpErrors(ex.Response as HttpWebResponse);
				// The original WebException is rethrown unchanged once HandleHttpErrors returns.
				throw;
			}
		}

	/// <summary>
	/// Obtenir la LISTE des catégories
	/// </summary>
	/// <param name="ct">CancellationToken</param>
	/// <param name="apiArgs">Optionnal Web API Arguments</param>
	/// <returns>catégories</returns>
		public async Task<PagedResult<WebConnectCategorie>> CatalogGetCategories3Async(FiltreProduit filtreProduit = default ,DateTime? derniereModification = default ,PagerConfig pager = default ,CancellationToken ct = default,RestJsonApiArgs apiArgs = default)
		{
			// Task-based twin of CatalogGetCategories3 with the same query entries.
			QueryArg[] reqQueryArgs =
			{
				new QueryArg{ Name = "filtreProduit", Value = filtreProduit},
				new QueryArg{ Name = "derniereModification", Value = derniereModification},
				new QueryArg{ Name = "pager", Value = pager},
			};
			// Same Categories3 route as the blocking method just above.
			string requestURI = GetCompleteURL("Catalog/Categories3",  reqQueryArgs);

			/*** Authenticate if required ***/
			if (_AuthRequestInfo != null)
				await  AuthenticateAsync(ct);

			/*** Create Request with method GET ***/
			HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.CreateHttp(requestURI);
			webRequest.Method = "GET";
			webRequest.KeepAlive = true;
			// The caller's apiArgs can replace this default below; without it the instance-wide
			// value applies.
			webRequest.Timeout = _DefaultTimeout;
    		webRequest.ReadWriteTimeout = webRequest.Timeout;
			webRequest.ContinueTimeout = 0;
			webRequest.UserAgent = _UserAgent;
			webRequest.Accept = "application/json";
			// A 3xx reply reaches HandleHttpResponse as it is.
			webRequest.AllowAutoRedirect = false;

			/*** Add custom SSL Validation if required ***/
			if (_CustomCertValidation)
				webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

			/*** Special API Args ***/
			if (apiArgs != default)
			{
				/*** Timeout ***/
				if (apiArgs.Timeout.HasValue)
				{
    				// Both limits take the same caller value, for example 10000 for 10 s each.
    				webRequest.Timeout = (int)(apiArgs.Timeout);
    				webRequest.ReadWriteTimeout = (int)(apiArgs.Timeout);
				}
				/*** AllowReadStreamBuffering ***/
				if (apiArgs.AllowReadStreamBuffering.HasValue)
					webRequest.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				/*** AllowWriteStreamBuffering ***/
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
    				webRequest.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
			}

			#region Auth - bearer Header

			// _AuthInfo is read after AuthenticateAsync completes, so it reflects whatever that
			// step left there.
			if (_AuthInfo is { Value: { } })
				webRequest.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

			#endregion

			// The token is not passed to GetResponseAsync, so only the timeouts bound the wait for
			// the reply.
			try
			{
				/*** Response ***/
				using (HttpWebResponse webResp = await webRequest.GetResponseAsync() as HttpWebResponse)
				{
					/*** Special API Args: metrics, headers ***/
					if (apiArgs != default && apiArgs.XferInfo != default)
						FillTransferInfo(apiArgs.XferInfo, webResp);

					// Disposal of the response waits until the typed result has been built.
					return this.HandleHttpResponse<PagedResult<WebConnectCategorie>>(webResp, apiArgs);
				}
			}
			catch (WebException ex)
			{
				// A null response here means the request never got an HTTP reply.
				HandleHttpErrors(ex.Response as HttpWebResponse);
				// The caller sees the original WebException through the returned task.
				throw;
			}
		}

		/// <summary>
		/// Obtenir la LISTE des catégories COMPLETE
		/// </summary>
		/// <param name="ct">CancellationToken</param>
		/// <param name="apiArgs">Optionnal Web API Arguments</param>
		/// <returns>catégories</returns>
		public PagedResult<WebConnectCategorieComplete> CatalogGetCategories3Ext(FiltreProduit filtreProduit = default ,DateTime? derniereModification = default ,PagerConfig pager = default ,CancellationToken ct = default,RestJsonApiArgs apiArgs = default)
		{
			// Same filters as CatalogGetCategories3; the Ext route below chooses the complete item
			// type.
			QueryArg[] reqQueryArgs =
			{
				new QueryArg{ Name = "filtreProduit", Value = filtreProduit},
				new QueryArg{ Name = "derniereModification", Value = derniereModification},
				new QueryArg{ Name = "pager", Value = pager},
			};
			// Categories3Ext pairs with WebConnectCategorieComplete in the HandleHttpResponse call
			// below.
			string requestURI = GetCompleteURL("Catalog/Categories3Ext",  reqQueryArgs);

			/*** Authenticate if required ***/
			if (_AuthRequestInfo != null)
				Authenticate(ct);

			/*** Create Request with method GET ***/
			HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.CreateHttp(requestURI);
			webRequest.Method = "GET";
			webRequest.KeepAlive = true;
			// The instance default applies to both limits unless apiArgs overrides it.
			webRequest.Timeout = _DefaultTimeout;
    		webRequest.ReadWriteTimeout = webRequest.Timeout;
			webRequest.ContinueTimeout = 0;
			webRequest.UserAgent = _UserAgent;
			webRequest.Accept = "application/json";
			// Redirects are returned rather than followed.
			webRequest.AllowAutoRedirect = false;

			/*** Add custom SSL Validation if required ***/
			if (_CustomCertValidation)
				webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

			/*** Special API Args ***/
			if (apiArgs != default)
			{
				/*** Timeout ***/
				if (apiArgs.Timeout.HasValue)
				{
    				// The override affects only this request object; _DefaultTimeout itself is not
    				// changed.
    				webRequest.Timeout = (int)(apiArgs.Timeout);
    				webRequest.ReadWriteTimeout = (int)(apiArgs.Timeout);
				}
				/*** AllowReadStreamBuffering ***/
				if (apiArgs.AllowReadStreamBuffering.HasValue)
					webRequest.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				/*** AllowWriteStreamBuffering ***/
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
    				webRequest.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
			}

			#region Auth - bearer Header

			// The header is sent only when _AuthInfo carries a Value once Authenticate has run.
			if (_AuthInfo is { Value: { } })
				webRequest.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

			#endregion

			// Authenticate and GetResponse both block the calling thread; the token reaches only
			// Authenticate.
			try
			{
				/*** Response ***/
				using (HttpWebResponse webResp = webRequest.GetResponse() as HttpWebResponse)
				{
					/*** Special API Args: metrics, headers ***/
					if (apiArgs != default && apiArgs.XferInfo != default)
						FillTransferInfo(apiArgs.XferInfo, webResp);

					// The complete-item page is built before the using block disposes the
					// response.
					return this.HandleHttpResponse<PagedResult<WebConnectCategorieComplete>>(webResp, apiArgs);
				}
			}
			catch (WebException ex)
			{
				// null is passed when no reply arrived, for instance on a timeout.
				HandleHttpErrors(ex.Response as HttpWebResponse);
				// The bare throw keeps the original exception and stack trace.
				throw;
			}
		}

		/// <summary>
		/// Obtenir la LISTE des catégories COMPLETE
		/// </summary>
		/// <param name="ct">CancellationToken</param>
		/// <param name="apiArgs">Optionnal Web API Arguments</param>
		/// <returns>catégories</returns>
			public async Task<PagedResult<WebConnectCategorieComplete>> CatalogGetCategories3ExtAsync(FiltreProduit filtreProduit = default ,DateTime? derniereModification = default ,PagerConfig pager = default ,CancellationToken ct = default,RestJsonApiArgs apiArgs = default)
			{
				// Task-based twin of CatalogGetCategories3Ext.
				QueryArg[] reqQueryArgs =
				{
					new QueryArg{ Name = "filtreProduit", Value = filtreProduit},
					new QueryArg{ Name = "derniereModification", Value = derniereModification},
					new QueryArg{ Name = "pager", Value = pager},
				};
				// Shares the Categories3Ext route with the blocking method above.
				string requestURI = GetCompleteURL("Catalog/Categories3Ext",  reqQueryArgs);

				/*** Authenticate if required ***/
				if (_AuthRequestInfo != null)
					await  AuthenticateAsync(ct);

				/*** Create Request with method GET ***/
				HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.CreateHttp(requestURI);
				webRequest.Method = "GET";
				webRequest.KeepAlive = true;
				// Starts from the instance default; apiArgs may replace it below.
				webRequest.Timeout = _DefaultTimeout;
				webRequest.ReadWriteTimeout = webRequest.Timeout;
				webRequest.ContinueTimeout = 0;
				webRequest.UserAgent = _UserAgent;
				webRequest.Accept = "application/json";
				// 3xx replies come back as the response itself.
				webRequest.AllowAutoRedirect = false;

				/*** Add custom SSL Validation if required ***/
				if (_CustomCertValidation)
					webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

				/*** Special API Args ***/
				if (apiArgs != default)
				{
					/*** Timeout ***/
					if (apiArgs.Timeout.HasValue)
					{
						// One caller value sets both the reply wait and the per-read limit.
						webRequest.Timeout = (int)(apiArgs.Timeout);
						webRequest.ReadWriteTimeout = (int)(apiArgs.Timeout);
					}
					/*** AllowReadStreamBuffering ***/
					if (apiArgs.AllowReadStreamBuffering.HasValue)
						webRequest.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
					/*** AllowWriteStreamBuffering ***/
					if (apiArgs.AllowWriteStreamBuffering.HasValue)
						webRequest.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
				}

				#region Auth - bearer Header

				// Read after AuthenticateAsync is awaited, so it uses the value that step leaves
				// in _AuthInfo.
				if (_AuthInfo is { Value: { } })
					webRequest.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

				#endregion

				// The token stops only the authentication step; the request itself is bounded by
				// the timeouts.
				try
				{
					/*** Response ***/
					using (HttpWebResponse webResp = await webRequest.GetResponseAsync() as HttpWebResponse)
					{
						/*** Special API Args: metrics, headers ***/
						if (apiArgs != default && apiArgs.XferInfo != default)
							FillTransferInfo(apiArgs.XferInfo, webResp);

						// The response is disposed after the typed page is returned from
						// HandleHttpResponse.
						return this.HandleHttpResponse<PagedResult<WebConnectCategorieComplete>>(webResp, apiArgs);
					}
				}
				catch (WebException ex)
				{
					// HandleHttpErrors gets null when the failure produced no HTTP reply.
					HandleHttpErrors(ex.Response as HttpWebResponse);
					// The awaiting caller receives the same WebException.
					throw;
				}
			}
#endregion

#region Catalog/Categories4
	/// <summary>
	/// Obtenir la LISTE des catégories
	/// </summary>
	/// <param name="ct">CancellationToken</param>
	/// <param name="apiArgs">Optionnal Web API Arguments</param>
	/// <returns>catégories</returns>
		public PagedResult<WebConnectCategorie> CatalogGetCategories4(FiltreProduit filtreProduit = default ,DateTime? derniereModification = default ,PagerConfig pager = default ,CancellationToken ct = default,RestJsonApiArgs apiArgs = default)
		{
			// Same three filters as the Categories2 and Categories3 methods; the Categories4 route
			// below is the only change.
			QueryArg[] reqQueryArgs =
			{
				new QueryArg{ Name = "filtreProduit", Value = filtreProduit},
				new QueryArg{ Name = "derniereModification", Value = derniereModification},
				new QueryArg{ Name = "pager", Value = pager},
			};
			// Categories4 is built exactly like the earlier routes on the client side.
			string requestURI = GetCompleteURL("Catalog/Categories4",  reqQueryArgs);

			/*** Authenticate if required ***/
			if (_AuthRequestInfo != null)
				Authenticate(ct);

			/*** Create Request with method GET ***/
			HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.CreateHttp(requestURI);
			webRequest.Method = "GET";
			webRequest.KeepAlive = true;
			// Both limits start from _DefaultTimeout.
			webRequest.Timeout = _DefaultTimeout;
			webRequest.ReadWriteTimeout = webRequest.Timeout;
			webRequest.ContinueTimeout = 0;
			webRequest.UserAgent = _UserAgent;
			webRequest.Accept = "application/json";
			// A 3xx reply is handed back instead of being followed.
			webRequest.AllowAutoRedirect = false;

			/*** Add custom SSL Validation if required ***/
			if (_CustomCertValidation)
				webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

			/*** Special API Args ***/
			if (apiArgs != default)
			{
				/*** Timeout ***/
				if (apiArgs.Timeout.HasValue)
				{
					// A caller value of 20000 gives 20 s for the reply and 20 s for each body
					// read.
					webRequest.Timeout = (int)(apiArgs.Timeout);
					webRequest.ReadWriteTimeout = (int)(apiArgs.Timeout);
				}
				/*** AllowReadStreamBuffering ***/
				if (apiArgs.AllowReadStreamBuffering.HasValue)
					webRequest.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				/*** AllowWriteStreamBuffering ***/
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
					webRequest.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
			}

			#region Auth - bearer Header

			// No header is added when _AuthInfo or its Value is null after authentication.
			if (_AuthInfo is { Value: { } })
				webRequest.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

			#endregion

			// Blocking form; only WebException is intercepted.
			try
			{
				/*** Response ***/
				using (HttpWebResponse webResp = webRequest.GetResponse() as HttpWebResponse)
				{
					/*** Special API Args: metrics, headers ***/
					if (apiArgs != default && apiArgs.XferInfo != default)
						FillTransferInfo(apiArgs.XferInfo, webResp);

					// Items come back as WebConnectCategorie, the shorter type.
					return this.HandleHttpResponse<PagedResult<WebConnectCategorie>>(webResp, apiArgs);
				}
			}
			catch (WebException ex)
			{
				// HandleHttpErrors receives null when no reply arrived.
				HandleHttpErrors(ex.Response as HttpWebResponse);
				// The original WebException propagates unchanged.
				throw;
			}
		}

	/// <summary>
	/// Obtenir la LISTE des catégories
	/// </summary>
	/// <param name="ct">CancellationToken</param>
	/// <param name="apiArgs">Optionnal Web API Arguments</param>
	/// <returns>catégories</returns>
		public async Task<PagedResult<WebConnectCategorie>> CatalogGetCategories4Async(FiltreProduit filtreProduit = default ,DateTime? derniereModification = default ,PagerConfig pager = default ,CancellationToken ct = default,RestJsonApiArgs apiArgs = default)
		{
			// Task-based twin of CatalogGetCategories4.
			QueryArg[] reqQueryArgs =
			{
				new QueryArg{ Name = "filtreProduit", Value = filtreProduit},
				new QueryArg{ Name = "derniereModification", Value = derniereModification},
				new QueryArg{ Name = "pager", Value = pager},
			};
			// Same Categories4 route as the blocking method above.
			string requestURI = GetCompleteURL("Catalog/Categories4",  reqQueryArgs);

			/*** Authenticate if required ***/
			if (_AuthRequestInfo != null)
				await  AuthenticateAsync(ct);

			/*** Create Request with method GET ***/
			HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.CreateHttp(requestURI);
			webRequest.Method = "GET";
			webRequest.KeepAlive = true;
			// The instance default applies unless apiArgs overrides it below.
			webRequest.Timeout = _DefaultTimeout;
    		webRequest.ReadWriteTimeout = webRequest.Timeout;
			webRequest.ContinueTimeout = 0;
			webRequest.UserAgent = _UserAgent;
			webRequest.Accept = "application/json";
			// Redirects are returned rather than followed.
			webRequest.AllowAutoRedirect = false;

			/*** Add custom SSL Validation if required ***/
			if (_CustomCertValidation)
				webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

			/*** Special API Args ***/
			if (apiArgs != default)
			{
				/*** Timeout ***/
				if (apiArgs.Timeout.HasValue)
				{
    				// The override applies to this request only.
    				webRequest.Timeout = (int)(apiArgs.Timeout);
    				webRequest.ReadWriteTimeout = (int)(apiArgs.Timeout);
				}
				/*** AllowReadStreamBuffering ***/
				if (apiArgs.AllowReadStreamBuffering.HasValue)
					webRequest.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				/*** AllowWriteStreamBuffering ***/
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
    				webRequest.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
			}

			#region Auth - bearer Header

			// Read after AuthenticateAsync is awaited.
			if (_AuthInfo is { Value: { } })
				webRequest.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

			#endregion

			// ct is not passed to GetResponseAsync; only the timeouts end a stalled request.
			try
			{
				/*** Response ***/
				using (HttpWebResponse webResp = await webRequest.GetResponseAsync() as HttpWebResponse)
				{
					/*** Special API Args: metrics, headers ***/
					if (apiArgs != default && apiArgs.XferInfo != default)
						FillTransferInfo(apiArgs.XferInfo, webResp);

					// The response stays open until this call has built the page.
					return this.HandleHttpResponse<PagedResult<WebConnectCategorie>>(webResp, apiArgs);
				}
			}
			catch (WebException ex)
			{
				// null is passed when there was no HTTP reply.
				HandleHttpErrors(ex.Response as HttpWebResponse);
				// The caller's task faults with the same WebException.
				throw;
			}
		}

		/// <summary>
		/// Obtenir la LISTE des catégories COMPLETE
		/// </summary>
		/// <param name="ct">CancellationToken</param>
		/// <param name="apiArgs">Optionnal Web API Arguments</param>
		/// <returns>catégories</returns>
		public PagedResult<WebConnectCategorieComplete> CatalogGetCategories4Ext(FiltreProduit filtreProduit = default ,DateTime? derniereModification = default ,PagerConfig pager = default ,CancellationToken ct = default,RestJsonApiArgs apiArgs = default)
		{
			// Same filters as CatalogGetCategories4; the Ext route below selects the complete item
			// type.
			QueryArg[] reqQueryArgs =
			{
				new QueryArg{ Name = "filtreProduit", Value = filtreProduit},
				new QueryArg{ Name = "derniereModification", Value = derniereModification},
				new QueryArg{ Name = "pager", Value = pager},
			};
			// Categories4Ext pairs with WebConnectCategorieComplete in the call below.
			string requestURI = GetCompleteURL("Catalog/Categories4Ext",  reqQueryArgs);

			/*** Authenticate if required ***/
			if (_AuthRequestInfo != null)
				Authenticate(ct);

			/*** Create Request with method GET ***/
			HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.CreateHttp(requestURI);
			webRequest.Method = "GET";
			webRequest.KeepAlive = true;
			// Both limits start from the instance default.
			webRequest.Timeout = _DefaultTimeout;
    		webRequest.ReadWriteTimeout = webRequest.Timeout;
			webRequest.ContinueTimeout = 0;
			webRequest.UserAgent = _UserAgent;
			webRequest.Accept = "application/json";
			// 3xx replies are returned as they are.
			webRequest.AllowAutoRedirect = false;

			/*** Add custom SSL Validation if required ***/
			if (_CustomCertValidation)
				webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

			/*** Special API Args ***/
			if (apiArgs != default)
			{
				/*** Timeout ***/
				if (apiArgs.Timeout.HasValue)
				{
    				// The caller's timeout replaces both limits on this request.
    				webRequest.Timeout = (int)(apiArgs.Timeout);
    				webRequest.ReadWriteTimeout = (int)(apiArgs.Timeout);
				}
				/*** AllowReadStreamBuffering ***/
				if (apiArgs.AllowReadStreamBuffering.HasValue)
					webRequest.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				/*** AllowWriteStreamBuffering ***/
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
    				webRequest.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
			}

			#region Auth - bearer Header

			// The header is added only when _AuthInfo has a Value after Authenticate.
			if (_AuthInfo is { Value: { } })
				webRequest.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

			#endregion

			// Both Authenticate and GetResponse block; the token reaches only Authenticate.
			try
			{
				/*** Response ***/
				using (HttpWebResponse webResp = webRequest.GetResponse() as HttpWebResponse)
				{
					/*** Special API Args: metrics, headers ***/
					if (apiArgs != default && apiArgs.XferInfo != default)
						FillTransferInfo(apiArgs.XferInfo, webResp);

					// The complete page is built before the response is disposed.
					return this.HandleHttpResponse<PagedResult<WebConnectCategorieComplete>>(webResp, apiArgs);
				}
			}
			catch (WebException ex)
			{
				// null when the failure produced no reply.
				HandleHttpErrors(ex.Response as HttpWebResponse);
				// Rethrows the original WebException.
				throw;
			}
		}

		/// <summary>
		/// Obtenir la LISTE des catégories COMPLETE
		/// </summary>
		/// <param name="ct">CancellationToken</param>
		/// <param name="apiArgs">Optionnal Web API Arguments</param>
		/// <returns>catégories</returns>
			public async Task<PagedResult<WebConnectCategorieComplete>> CatalogGetCategories4ExtAsync(FiltreProduit filtreProduit = default ,DateTime? derniereModification = default ,PagerConfig pager = default ,CancellationToken ct = default,RestJsonApiArgs apiArgs = default)
			{
				// Task-based twin of CatalogGetCategories4Ext.
				QueryArg[] reqQueryArgs =
				{
					new QueryArg{ Name = "filtreProduit", Value = filtreProduit},
					new QueryArg{ Name = "derniereModification", Value = derniereModification},
					new QueryArg{ Name = "pager", Value = pager},
				};
				// Shares the Categories4Ext route with the blocking method above.
				string requestURI = GetCompleteURL("Catalog/Categories4Ext",  reqQueryArgs);

				/*** Authenticate if required ***/
				if (_AuthRequestInfo != null)
					await  AuthenticateAsync(ct);

				/*** Create Request with method GET ***/
				HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.CreateHttp(requestURI);
				webRequest.Method = "GET";
				webRequest.KeepAlive = true;
				// Starts from _DefaultTimeout for both limits.
				webRequest.Timeout = _DefaultTimeout;
				webRequest.ReadWriteTimeout = webRequest.Timeout;
				webRequest.ContinueTimeout = 0;
				webRequest.UserAgent = _UserAgent;
				webRequest.Accept = "application/json";
				// Redirects are handed back, not followed.
				webRequest.AllowAutoRedirect = false;

				/*** Add custom SSL Validation if required ***/
				if (_CustomCertValidation)
					webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

				/*** Special API Args ***/
				if (apiArgs != default)
				{
					/*** Timeout ***/
					if (apiArgs.Timeout.HasValue)
					{
						// The caller's value overrides both limits for this call only.
						webRequest.Timeout = (int)(apiArgs.Timeout);
						webRequest.ReadWriteTimeout = (int)(apiArgs.Timeout);
					}
					/*** AllowReadStreamBuffering ***/
					if (apiArgs.AllowReadStreamBuffering.HasValue)
						webRequest.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
					/*** AllowWriteStreamBuffering ***/
					if (apiArgs.AllowWriteStreamBuffering.HasValue)
						webRequest.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
				}

				#region Auth - bearer Header

				// Read after AuthenticateAsync is awaited.
				if (_AuthInfo is { Value: { } })
					webRequest.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

				#endregion

				// Cancellation stops only the authentication step, not the request.
				try
				{
					/*** Response ***/
					using (HttpWebResponse webResp = await webRequest.GetResponseAsync() as HttpWebResponse)
					{
						/*** Special API Args: metrics, headers ***/
						if (apiArgs != default && apiArgs.XferInfo != default)
							FillTransferInfo(apiArgs.XferInfo, webResp);

						// The response is disposed after the page is returned.
						return this.HandleHttpResponse<PagedResult<WebConnectCategorieComplete>>(webResp, apiArgs);
					}
				}
				catch (WebException ex)
				{
					// HandleHttpErrors gets null when there is no reply.
					HandleHttpErrors(ex.Response as HttpWebResponse);
					// The same WebException reaches the caller through the task.
					throw;
				}
			}
#endregion

#region Catalog/Classification
	/// <summary>
	/// Obtenir une classification
	/// </summary>
	/// <param name="no">Numéro de la classification à récuperer</param>
	/// <param name="ct">CancellationToken</param>
	/// <param name="apiArgs">Optionnal Web API Arguments</param>
	/// <returns>classification</returns>
		public WebConnectClassificationComplete CatalogGetClassification(long no,CancellationToken ct = default,RestJsonApiArgs apiArgs = default)
		{
			// no is a non-nullable long, so this single entry always carries a number, unlike the
			// optional filters of the list methods; 0 is sent like any other value.
			QueryArg[] reqQueryArgs =
			{
				new QueryArg{ Name = "no", Value = no},
			};
			// Classification (singular) fetches one record by number, while Classifications
			// further down returns pages.
			string requestURI = GetCompleteURL("Catalog/Classification",  reqQueryArgs);

			/*** Authenticate if required ***/
			if (_AuthRequestInfo != null)
				Authenticate(ct);

			/*** Create Request with method GET ***/
			HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.CreateHttp(requestURI);
			webRequest.Method = "GET";
			webRequest.KeepAlive = true;
			// Same timeout rule as the list methods: one default for both the reply wait and each
			// read.
			webRequest.Timeout = _DefaultTimeout;
    		webRequest.ReadWriteTimeout = webRequest.Timeout;
			webRequest.ContinueTimeout = 0;
			webRequest.UserAgent = _UserAgent;
			webRequest.Accept = "application/json";
			// A 3xx reply is returned as the response.
			webRequest.AllowAutoRedirect = false;

			/*** Add custom SSL Validation if required ***/
			if (_CustomCertValidation)
				webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

			/*** Special API Args ***/
			if (apiArgs != default)
			{
				/*** Timeout ***/
				if (apiArgs.Timeout.HasValue)
				{
    				// The caller's Timeout replaces both limits for this lookup only.
    				webRequest.Timeout = (int)(apiArgs.Timeout);
    				webRequest.ReadWriteTimeout = (int)(apiArgs.Timeout);
				}
				/*** AllowReadStreamBuffering ***/
				if (apiArgs.AllowReadStreamBuffering.HasValue)
					webRequest.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				/*** AllowWriteStreamBuffering ***/
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
    				webRequest.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
			}

			#region Auth - bearer Header

			// The header is sent only when _AuthInfo has a Value once Authenticate has run.
			if (_AuthInfo is { Value: { } })
				webRequest.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

			#endregion

			// Blocking lookup; the token reaches only Authenticate.
			try
			{
				/*** Response ***/
				using (HttpWebResponse webResp = webRequest.GetResponse() as HttpWebResponse)
				{
					/*** Special API Args: metrics, headers ***/
					if (apiArgs != default && apiArgs.XferInfo != default)
						FillTransferInfo(apiArgs.XferInfo, webResp);

					// Returns a single WebConnectClassificationComplete rather than a PagedResult,
					// which is why this method takes no pager.
					return this.HandleHttpResponse<WebConnectClassificationComplete>(webResp, apiArgs);
				}
			}
			catch (WebException ex)
			{
				// HandleHttpErrors sees the server's reply for an HTTP error status, or null when
				// none arrived.
				HandleHttpErrors(ex.Response as HttpWebResponse);
				// The original WebException is rethrown.
				throw;
			}
		}

	/// <summary>
	/// Obtenir une classification
	/// </summary>
	/// <param name="no">Numéro de la classification à récuperer</param>
	/// <param name="ct">CancellationToken</param>
	/// <param name="apiArgs">Optionnal Web API Arguments</param>
	/// <returns>classification</returns>
		public async Task<WebConnectClassificationComplete> CatalogGetClassificationAsync(long no,CancellationToken ct = default,RestJsonApiArgs apiArgs = default)
		{
			// Task-based twin of CatalogGetClassification; the number is always sent.
			QueryArg[] reqQueryArgs =
			{
				new QueryArg{ Name = "no", Value = no},
			};
			// Same single-record route as the blocking lookup.
			string requestURI = GetCompleteURL("Catalog/Classification",  reqQueryArgs);

			/*** Authenticate if required ***/
			if (_AuthRequestInfo != null)
				await  AuthenticateAsync(ct);

			/*** Create Request with method GET ***/
			HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.CreateHttp(requestURI);
			webRequest.Method = "GET";
			webRequest.KeepAlive = true;
			// Both limits start from the instance default.
			webRequest.Timeout = _DefaultTimeout;
    		webRequest.ReadWriteTimeout = webRequest.Timeout;
			webRequest.ContinueTimeout = 0;
			webRequest.UserAgent = _UserAgent;
			webRequest.Accept = "application/json";
			// Redirects are returned rather than followed.
			webRequest.AllowAutoRedirect = false;

			/*** Add custom SSL Validation if required ***/
			if (_CustomCertValidation)
				webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

			/*** Special API Args ***/
			if (apiArgs != default)
			{
				/*** Timeout ***/
				if (apiArgs.Timeout.HasValue)
				{
    				// The caller's value applies to both limits on this request.
    				webRequest.Timeout = (int)(apiArgs.Timeout);
    				webRequest.ReadWriteTimeout = (int)(apiArgs.Timeout);
				}
				/*** AllowReadStreamBuffering ***/
				if (apiArgs.AllowReadStreamBuffering.HasValue)
					webRequest.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				/*** AllowWriteStreamBuffering ***/
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
    				webRequest.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
			}

			#region Auth - bearer Header

			// Read after AuthenticateAsync completes.
			if (_AuthInfo is { Value: { } })
				webRequest.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

			#endregion

			// The token is not passed to GetResponseAsync, so only the timeouts bound the lookup.
			try
			{
				/*** Response ***/
				using (HttpWebResponse webResp = await webRequest.GetResponseAsync() as HttpWebResponse)
				{
					/*** Special API Args: metrics, headers ***/
					if (apiArgs != default && apiArgs.XferInfo != default)
						FillTransferInfo(apiArgs.XferInfo, webResp);

					// The single record is built before the response is disposed.
					return this.HandleHttpResponse<WebConnectClassificationComplete>(webResp, apiArgs);
				}
			}
			catch (WebException ex)
			{
				// null when the failure had no HTTP reply.
				HandleHttpErrors(ex.Response as HttpWebResponse);
				// The caller's task faults with the same exception.
				throw;
			}
		}
#endregion

#region Catalog/Classifications
	/// <summary>
	/// Obtenir la LISTE des classifications
	/// </summary>
	/// <param name="ct">CancellationToken</param>
	/// <param name="apiArgs">Optionnal Web API Arguments</param>
	/// <returns>classifications</returns>
		public PagedResult<WebConnectClassification> CatalogGetClassifications(FiltreProduit filtreProduit = default ,long? noParent = default ,int? niveau = default ,DateTime? derniereModification = default ,PagerConfig pager = default ,CancellationToken ct = default,RestJsonApiArgs apiArgs = default)
		{
			// Five entries always go to GetCompleteURL in this order; noParent and niveau are
			// nullable, so leaving them out produces null entries in their slots just as for the
			// other optional arguments.
			QueryArg[] reqQueryArgs =
			{
				new QueryArg{ Name = "filtreProduit", Value = filtreProduit},
				new QueryArg{ Name = "noParent", Value = noParent},
				new QueryArg{ Name = "niveau", Value = niveau},
				new QueryArg{ Name = "derniereModification", Value = derniereModification},
				new QueryArg{ Name = "pager", Value = pager},
			};
			// Classifications returns pages of WebConnectClassification, unlike the single-record
			// Classification route above.
			string requestURI = GetCompleteURL("Catalog/Classifications",  reqQueryArgs);

			/*** Authenticate if required ***/
			if (_AuthRequestInfo != null)
				Authenticate(ct);

			/*** Create Request with method GET ***/
			HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.CreateHttp(requestURI);
			webRequest.Method = "GET";
			webRequest.KeepAlive = true;
			// Both limits start from _DefaultTimeout.
			webRequest.Timeout = _DefaultTimeout;
    		webRequest.ReadWriteTimeout = webRequest.Timeout;
			webRequest.ContinueTimeout = 0;
			webRequest.UserAgent = _UserAgent;
			webRequest.Accept = "application/json";
			// 3xx replies reach HandleHttpResponse as they are.
			webRequest.AllowAutoRedirect = false;

			/*** Add custom SSL Validation if required ***/
			if (_CustomCertValidation)
				webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

			/*** Special API Args ***/
			if (apiArgs != default)
			{
				/*** Timeout ***/
				if (apiArgs.Timeout.HasValue)
				{
    				// The caller's Timeout replaces both limits for this call only.
    				webRequest.Timeout = (int)(apiArgs.Timeout);
    				webRequest.ReadWriteTimeout = (int)(apiArgs.Timeout);
				}
				/*** AllowReadStreamBuffering ***/
				if (apiArgs.AllowReadStreamBuffering.HasValue)
					webRequest.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				/*** AllowWriteStreamBuffering ***/
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
    				webRequest.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
			}

			#region Auth - bearer Header

			// The header is added only when _AuthInfo carries a Value after Authenticate.
			if (_AuthInfo is { Value: { } })
				webRequest.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

			#endregion

			// Blocking form; only WebException is intercepted.
			try
			{
				/*** Response ***/
				using (HttpWebResponse webResp = webRequest.GetResponse() as HttpWebResponse)
				{
					/*** Special API Args: metrics, headers ***/
					if (apiArgs != default && apiArgs.XferInfo != default)
						FillTransferInfo(apiArgs.XferInfo, webResp);

					// The page is built before the using block disposes the response.
					return this.HandleHttpResponse<PagedResult<WebConnectClassification>>(webResp, apiArgs);
				}
			}
			catch (WebException ex)
			{
				// null is passed when no reply arrived.
				HandleHttpErrors(ex.Response as HttpWebResponse);
				// The original WebException propagates.
				throw;
			}
		}

	/// <summary>
	/// Obtenir la LISTE des classifications
	/// </summary>
	/// <param name="ct">CancellationToken</param>
	/// <param name="apiArgs">Optionnal Web API Arguments</param>
	/// <returns>classifications</returns>
		public async Task<PagedResult<WebConnectClassification>> CatalogGetClassificationsAsync(FiltreProduit filtreProduit = default ,long? noParent = default ,int? niveau = default ,DateTime? derniereModification = default ,PagerConfig pager = default ,CancellationToken ct = default,RestJsonApiArgs apiArgs = default)
		{
			// Task-based twin of CatalogGetClassifications with the same five entries in the same
			// order.
			QueryArg[] reqQueryArgs =
			{
				new QueryArg{ Name = "filtreProduit", Value = filtreProduit},
				new QueryArg{ Name = "noParent", Value = noParent},
				new QueryArg{ Name = "niveau", Value = niveau},
				new QueryArg{ Name = "derniereModification", Value = derniereModification},
				new QueryArg{ Name = "pager", Value = pager},
			};
			// Same Classifications route as the blocking method above.
			string requestURI = GetCompleteURL("Catalog/Classifications",  reqQueryArgs);

			/*** Authenticate if required ***/
			if (_AuthRequestInfo != null)
				await  AuthenticateAsync(ct);

			/*** Create Request with method GET ***/
			HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.CreateHttp(requestURI);
			webRequest.Method = "GET";
			webRequest.KeepAlive = true;
			// Both limits start from the instance default.
			webRequest.Timeout = _DefaultTimeout;
    		webRequest.ReadWriteTimeout = webRequest.Timeout;
			webRequest.ContinueTimeout = 0;
			webRequest.UserAgent = _UserAgent;
			webRequest.Accept = "application/json";
			// Redirects are handed back, not followed.
			webRequest.AllowAutoRedirect = false;

			/*** Add custom SSL Validation if required ***/
			if (_CustomCertValidation)
				webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

			/*** Special API Args ***/
			if (apiArgs != default)
			{
				/*** Timeout ***/
				if (apiArgs.Timeout.HasValue)
				{
    				// The override applies to both limits for this request.
    				webRequest.Timeout = (int)(apiArgs.Timeout);
    				webRequest.ReadWriteTimeout = (int)(apiArgs.Timeout);
				}
				/*** AllowReadStreamBuffering ***/
				if (apiArgs.AllowReadStreamBuffering.HasValue)
					webRequest.AllowReadStreamBuffering = (bool)apiArgs.AllowReadStreamBuffering;
				/*** AllowWriteStreamBuffering ***/
				if (apiArgs.AllowWriteStreamBuffering.HasValue)
    				webRequest.AllowWriteStreamBuffering = (bool)apiArgs.AllowWriteStreamBuffering;
			}

			#region Auth - bearer Header

			// Read after AuthenticateAsync is awaited.
			if (_AuthInfo is { Value: { } })
				webRequest.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

			#endregion

			// Cancelling ct stops only authentication; the timeouts bound the request.
			try
			{
				/*** Response ***/
				using (HttpWebResponse webResp = await webRequest.GetResponseAsync() as HttpWebResponse)
				{
					/*** Special API Args: metrics, headers ***/
					if (apiArgs != default && apiArgs.XferInfo != default)
						FillTransferInfo(apiArgs.XferInfo, webResp);

					// The page is built before disposal of the response.
					return this.HandleHttpResponse<PagedResult<WebConnectClassification>>(webResp, apiArgs);
				}
			}
			catch (WebException ex)
			{
				// HandleHttpErrors receives null when there was no HTTP reply.
				HandleHttpErrors(ex.Response as HttpWebResponse);
				// The awaiting caller gets the same WebException.
				throw;
			}
		}
#endregion

	}
}

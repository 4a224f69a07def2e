/*
 * Fetches paged category lists from a catalog web service by HTTP GET, with one method per
 * endpoint: Categories1, Categories1Ext and Categories2. Each method packs the same three query
 * arguments and builds the full URL. It runs AuthenticateAsync first when _AuthRequestInfo is set,
 * then configures an HttpWebRequest from shared client fields, with per-call overrides from
 * apiArgs. The response is passed to FillTransferInfo, decoded by HandleHttpResponseAsync into a
 * PagedResult, and then disposed. A WebException goes to HandleHttpErrorsAsync and is rethrown.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Threading;
using System.Threading.Tasks;
using RepClient.Api;
using TemplateObjet.API;
using WebServiceCore.SQL;
using ApiCatalog.Model;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierCategorie;

namespace solsaVex.ClientApi.WebConnect
{
    public partial class ClientWebConnect : IApiClient, IDisposable
    {
        /// <summary>
        /// Returns one page of WebConnectCategorie items from Catalog/Categories1. The cancellation
        /// token is passed only to AuthenticateAsync, not to the HTTP request itself.
        /// </summary>
        public async Task<PagedResult<WebConnectCategorie>> Categories1Async(FiltreProduit filtreProduit, DateTime? derniereModification, PagerConfig pager, CancellationToken ct, RestJsonApiArgs apiArgs = null)
        {
            string url;
            QueryArg[] args;
            HttpWebRequest httpWebReq;
            AuthInfo authinfo;
            HttpWebResponse httpWebResp;
            // The argument order and names here are what GetCompleteURL receives; null values such
            // as a missing derniereModification are handed over as they are.
            args = new QueryArg[] { 
            new QueryArg() {Name = "filtreProduit", Value = filtreProduit},
            new QueryArg() {Name = "derniereModification", Value = derniereModification},
            new QueryArg() {Name = "pager", Value = pager}
            };
            url = GetCompleteURL("Catalog/Categories1", args);
            // Authentication runs before the request is built so that _AuthInfo, read further
            // down, holds whatever AuthenticateAsync produced for this call.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            httpWebReq = WebRequest.CreateHttp(url);
            httpWebReq.Method = "GET";
            httpWebReq.KeepAlive = true;
            httpWebReq.Timeout = _DefaultTimeout;
            // Both timeouts share one value, so a default of 30000 ms bounds the connect phase and
            // each stream read or write at 30000 ms apiece.
            httpWebReq.ReadWriteTimeout = httpWebReq.Timeout;
            // A zero ContinueTimeout means the client does not wait for a 100-Continue reply
            // before proceeding.
            httpWebReq.ContinueTimeout = 0;
            httpWebReq.UserAgent = _UserAgent;
            httpWebReq.Accept = "application/json";
            // With redirects disabled, a 3xx status reaches the response or error handlers instead
            // of being followed silently.
            httpWebReq.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                httpWebReq.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);
            if (apiArgs != null)
            {
                // A per-call timeout replaces both request timeouts together, keeping them equal
                // as in the default case.
                if (apiArgs.Timeout.HasValue)
                {
                    httpWebReq.Timeout = apiArgs.Timeout.Value;
                    httpWebReq.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    httpWebReq.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    httpWebReq.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            // Copying the field to a local keeps the null check and the header values consistent,
            // even if _AuthInfo is replaced concurrently.
            authinfo = _AuthInfo;
            // When there is no auth info or its value is null, the request is sent without an
            // authorization header.
            if (authinfo != null && authinfo.Value != null)
                httpWebReq.Headers.Add(authinfo.Header, authinfo.Value);
            try
            {
                // The "as" cast yields null if the response is not an HttpWebResponse, which is
                // why the finally block checks for null.
                httpWebResp = await httpWebReq.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse;
                try 
                { 
                    // Transfer details are captured from the response before the body is consumed
                    // by HandleHttpResponseAsync.
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, httpWebResp);
                    return await HandleHttpResponseAsync<PagedResult<WebConnectCategorie>>(httpWebResp, apiArgs).ConfigureAwait(false);
                }
                finally
                {
                    // Disposal runs after HandleHttpResponseAsync has finished awaiting, so the
                    // body is fully read before the response is released.
                    if (httpWebResp != null)
                        httpWebResp.Dispose();
                }
            }
            catch (WebException ex)
            {
                // ex.Response is null when no response was received, for example on a timeout or
                // DNS failure, and HandleHttpErrorsAsync then receives null.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                // If HandleHttpErrorsAsync returns without throwing, the original WebException
                // propagates with its stack trace intact.
                throw;
            }
        }
        /// <summary>
        /// Same flow as Categories1Async against Catalog/Categories1Ext, but it decodes the richer
        /// WebConnectCategorieComplete items.
        /// </summary>
        public async Task<PagedResult<WebConnectCategorieComplete>> Categories1ExtAsync(FiltreProduit filtreProduit, DateTime? derniereModification, PagerConfig pager, CancellationToken ct, RestJsonApiArgs apiArgs = null)
        {
            string url;
            QueryArg[] args;
            HttpWebRequest httpWebReq;
            AuthInfo authinfo;
            HttpWebResponse httpWebResp;
            args = new QueryArg[] { 
            new QueryArg() {Name = "filtreProduit", Value = filtreProduit},
            new QueryArg() {Name = "derniereModification", Value = derniereModification},
            new QueryArg() {Name = "pager", Value = pager}
            };
            url = GetCompleteURL("Catalog/Categories1Ext", args);
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            httpWebReq = WebRequest.CreateHttp(url);
            httpWebReq.Method = "GET";
            httpWebReq.KeepAlive = true;
            httpWebReq.Timeout = _DefaultTimeout;
            httpWebReq.ReadWriteTimeout = httpWebReq.Timeout;
            httpWebReq.ContinueTimeout = 0;
            httpWebReq.UserAgent = _UserAgent;
            httpWebReq.Accept = "application/json";
            httpWebReq.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                httpWebReq.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    httpWebReq.Timeout = apiArgs.Timeout.Value;
                    httpWebReq.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    httpWebReq.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    httpWebReq.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            authinfo = _AuthInfo;
            if (authinfo != null && authinfo.Value != null)
                httpWebReq.Headers.Add(authinfo.Header, authinfo.Value);
            try
            {
                // Non-success statuses surface from GetResponseAsync as a WebException and are
                // handled by the catch block below, not here.
                httpWebResp = await httpWebReq.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse;
                try 
                { 
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, httpWebResp);
                    // The type argument must match what the Categories1Ext endpoint returns, or
                    // decoding in HandleHttpResponseAsync will not fit the payload.
                    return await HandleHttpResponseAsync<PagedResult<WebConnectCategorieComplete>>(httpWebResp, apiArgs).ConfigureAwait(false);
                }
                finally
                {
                    if (httpWebResp != null)
                        httpWebResp.Dispose();
                }
            }
            catch (WebException ex)
            {
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        /// <summary>
        /// Same flow and return type as Categories1Async; only the endpoint path,
        /// Catalog/Categories2, differs.
        /// </summary>
        public async Task<PagedResult<WebConnectCategorie>> Categories2Async(FiltreProduit filtreProduit, DateTime? derniereModification, PagerConfig pager, CancellationToken ct, RestJsonApiArgs apiArgs = null)
        {
            string url;
            QueryArg[] args;
            HttpWebRequest httpWebReq;
            AuthInfo authinfo;
            HttpWebResponse httpWebResp;
            args = new QueryArg[] { 
            new QueryArg() {Name = "filtreProduit", Value = filtreProduit},
            new QueryArg() {Name = "derniereModification", Value = derniereModification},
            new QueryArg() {Name = "pager", Value = pager}
            };
            // Changing this path is the only thing that separates this call from Categories1Async,
            // so the two must stay distinct.
            url = GetCompleteURL("Catalog/Categories2", args);
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            httpWebReq = WebRequest.CreateHttp(url);
            httpWebReq.Method = "GET";
            httpWebReq.KeepAlive = true;
            httpWebReq.Timeout = _DefaultTimeout;
            httpWebReq.ReadWriteTimeout = httpWebReq.Timeout;
            httpWebReq.ContinueTimeout = 0;
            httpWebReq.UserAgent = _UserAgent;
            httpWebReq.Accept = "application/json";
            httpWebReq.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                httpWebReq.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    httpWebReq.Timeout = apiArgs.Timeout.Value;
                    httpWebReq.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    httpWebReq.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    httpWebReq.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            authinfo = _AuthInfo;
            if (authinfo != null && authinfo.Value != null)
                httpWebReq.Headers.Add(authinfo.Header, authinfo.Value);
            try
            {
                httpWebResp = await httpWebReq.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse;
                try 
                { 
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, httpWebResp);
                    // The result is awaited inside the try so the response is disposed only after
                    // decoding completes, whether it succeeds or throws.
                    return await HandleHttpResponseAsync<PagedResult<WebConnectCategorie>>(httpWebResp, apiArgs).ConfigureAwait(false);
                }
                finally
                {
                    if (httpWebResp != null)
                        httpWebResp.Dispose();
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

/*
 * Sends GET calls to four catalog endpoints: one fetches a single classification by number, one
 * fetches a page of classifications filtered by product filter, parent, level and last-change
 * date, and two fetch pages of categories in a plain and a complete form. Each method runs the
 * same sequence: it builds the URL from named query arguments, authenticates when configured, and
 * creates an HttpWebRequest from the shared defaults (_DefaultTimeout, _UserAgent,
 * _CustomCertValidation). It then applies the caller's RestJsonApiArgs overrides, attaches the
 * auth header, sends the request and lets HandleHttpResponseAsync deserialize the body into the
 * return type. A WebException is first passed to HandleHttpErrorsAsync and then rethrown.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ApiCatalog.Model;
using ApiCommon.Model;
using ApiExt.Model;
using ApiGestComm.Model;
using ApiGestStock.Model;
using ApiGestVente.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierCategorie;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierClassification;
using RepClient.Api;
using RepClient.Api.JSON;
using TemplateObjet.API;
using WebServiceCore.SQL;

namespace solsaVex.ClientApi.WebConnect
{
    public partial class ClientWebConnect : IApiClient , IDisposable
    {
        #region Catalog
        #region Classifications
        /// <summary>
        /// Reads one classification identified by `no` from Catalog/Classification and deserializes
        /// it as WebConnectClassificationComplete. The cancellation token reaches only
        /// AuthenticateAsync, so once the request is sent its duration is bounded by the timeouts
        /// alone.
        /// </summary>
        public async Task<WebConnectClassificationComplete> GetClassification(long no,
                                                                    CancellationToken ct, RestJsonApiArgs apiArgs = null)
        {
            // The number is the only query argument, sent under the name "no". GetCompleteURL
            // joins it to the relative path.
            QueryArg[] queryArgs = new QueryArg[] { new QueryArg() { Name = "no", Value = no } };
            string url = GetCompleteURL("Catalog/Classification", queryArgs);

            // Authentication happens before the request is built and before _AuthInfo is read
            // below, so any header value it sets is attached to this same request.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            var request = WebRequest.CreateHttp(url);
            request.Method = "GET";
            request.KeepAlive = true;
            // ReadWriteTimeout mirrors Timeout, so connecting and stream reads share one limit in
            // milliseconds. For example, a value of 30000 bounds each of them to 30 seconds.
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            // Zero means the request does not wait for a 100-Continue reply before sending a body.
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            // Because redirects are not followed automatically, a 3xx status is handed back as the
            // response rather than leading to another URL.
            request.AllowAutoRedirect = false;

            // The callback is set on this request only, so other requests in the process keep
            // their own certificate handling.
            if (_CustomCertValidation)
                request.ServerCertificateValidationCallback = CustomCertificateValidation;

            // Each option that the caller sets replaces the default set above, and a null option
            // leaves that default in place. A timeout override again drives both limits.
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }

            // The header is added only when both the auth object and its value are non-null.
            // Otherwise the request goes out without it.
            if (_AuthInfo != null)
                if (_AuthInfo.Value != null)
                    request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

            try
            {
                // HttpWebRequest raises WebException for error statuses, timeouts and connection
                // failures, which sends control to the catch block.
                WebResponse jsonResponse = await request.GetResponseAsync().ConfigureAwait(false);
                var httpResponse = jsonResponse as HttpWebResponse;
                // When the `as` cast yields null, `using` disposes nothing. Otherwise disposal
                // releases the response and its connection after the body has been read.
                using (httpResponse)
                {
                    // Transfer details are recorded only when the caller supplied an XferInfo
                    // holder, and they are recorded before the body is consumed.
                    if (apiArgs?.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, httpResponse);

                    // The handler is awaited inside the using block, so the response stays open
                    // while its body is read and converted to the requested type.
                    return await HandleHttpResponseAsync<WebConnectClassificationComplete>(httpResponse, apiArgs).ConfigureAwait(false);
                }

            }
            catch (WebException httpEx)
            {
                // httpEx.Response is null when no response arrived, for example on a timeout or a
                // connection failure, so the handler can receive null. If the handler returns,
                // `throw;` rethrows the original WebException with its stack intact. If the
                // handler throws, its exception propagates instead.
                await HandleHttpErrorsAsync(httpEx.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }

        /// <summary>
        /// Returns one page of classifications from Catalog/Classifications, narrowed by product
        /// filter, parent number, level and last-change date. The pager selects which page is
        /// returned.
        /// </summary>
        public async Task<WebServiceCore.SQL.PagedResult<WebConnectClassification>> Classification2Async(FiltreProduit filtreProduit,
                                                                    long? noParent, int? niveau, DateTime? derniereModification,
                                                                    WebServiceCore.SQL.PagerConfig pager,
                                                                    CancellationToken ct, RestJsonApiArgs apiArgs = null)
        {
            // All five arguments are passed even when null. GetCompleteURL decides how null
            // values, FiltreProduit and PagerConfig appear in the URL.
            QueryArg[] queryArgs = new QueryArg[] { new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
                                                     new QueryArg() { Name = "noParent", Value = noParent },
                                                     new QueryArg() { Name = "niveau", Value = niveau },
                                                     new QueryArg() { Name = "derniereModification", Value = derniereModification },
                                                     new QueryArg() { Name = "pager", Value = pager }};
            string url = GetCompleteURL("Catalog/Classifications", queryArgs);

            // As in GetClassification, authentication must come before the header step so that a
            // fresh value is used.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            var request = WebRequest.CreateHttp(url);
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
                if (apiArgs.Timeout != null)
                {
                    // A caller timeout applies to both the connection and the read/write limit of
                    // this call only.
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }

            if (_AuthInfo != null)
                if (_AuthInfo.Value != null)
                    request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

            try
            {
                // Error statuses take the same path as in the other methods: the error handler
                // runs, then the exception is rethrown.
                WebResponse jsonResponse = await request.GetResponseAsync().ConfigureAwait(false);
                var httpResponse = jsonResponse as HttpWebResponse;
                using (httpResponse)
                {
                    if (apiArgs?.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, httpResponse);

                    // The page wrapper and its WebConnectClassification items are produced by the
                    // shared response handler.
                    return await HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<WebConnectClassification>>(httpResponse, apiArgs).ConfigureAwait(false);
                }

            }
            catch (WebException httpEx)
            {
                await HandleHttpErrorsAsync(httpEx.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        #endregion
        #region Categories
        /// <summary>
        /// Returns one page of categories from Catalog/Categories4, filtered only by product filter
        /// and last-change date, with no parent or level arguments. Items come back as
        /// WebConnectCategorie.
        /// </summary>
        public async Task<WebServiceCore.SQL.PagedResult<WebConnectCategorie>> GetCategories4(FiltreProduit filtreProduit,
                                                                    DateTime? derniereModification,
                                                                    WebServiceCore.SQL.PagerConfig pager,
                                                                    CancellationToken ct, RestJsonApiArgs apiArgs = null)
        {
            // The argument names must match what the Categories4 endpoint reads, since they become
            // query parameter names.
            QueryArg[] queryArgs = new QueryArg[] { new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
                                                     new QueryArg() { Name = "derniereModification", Value = derniereModification },
                                                     new QueryArg() { Name = "pager", Value = pager }};
            string url = GetCompleteURL("Catalog/Categories4", queryArgs);

            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            var request = WebRequest.CreateHttp(url);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;

            // Certificate handling follows the shared flag, exactly as in the classification
            // calls.
            if (_CustomCertValidation)
                request.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }

            if (_AuthInfo != null)
                if (_AuthInfo.Value != null)
                    request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

            try
            {
                WebResponse jsonResponse = await request.GetResponseAsync().ConfigureAwait(false);
                var httpResponse = jsonResponse as HttpWebResponse;
                using (httpResponse)
                {
                    // This runs only when the call succeeded. Failed calls reach the catch block
                    // without recording transfer details.
                    if (apiArgs?.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, httpResponse);

                    return await HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<WebConnectCategorie>>(httpResponse, apiArgs).ConfigureAwait(false);
                }

            }
            catch (WebException httpEx)
            {
                // The error handler is awaited before the rethrow, so it finishes before the
                // caller sees the exception.
                await HandleHttpErrorsAsync(httpEx.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }

        /// <summary>
        /// Takes the same arguments as GetCategories4 but calls Catalog/Categories4Ext and returns
        /// WebConnectCategorieComplete items. Each method builds its request on its own, so a
        /// change to the request defaults has to be repeated in every one of them.
        /// </summary>
        public async Task<WebServiceCore.SQL.PagedResult<WebConnectCategorieComplete>> GetCategories4Ext(FiltreProduit filtreProduit,
                                                                    DateTime? derniereModification,
                                                                    WebServiceCore.SQL.PagerConfig pager,
                                                                    CancellationToken ct, RestJsonApiArgs apiArgs = null)
        {
            QueryArg[] queryArgs = new QueryArg[] { new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
                                                     new QueryArg() { Name = "derniereModification", Value = derniereModification },
                                                     new QueryArg() { Name = "pager", Value = pager }};
            // Only the path and the result type set this call apart from GetCategories4.
            string url = GetCompleteURL("Catalog/Categories4Ext", queryArgs);

            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            var request = WebRequest.CreateHttp(url);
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
                if (apiArgs.Timeout != null)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = request.Timeout;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }

            if (_AuthInfo != null)
                if (_AuthInfo.Value != null)
                    request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);

            try
            {
                WebResponse jsonResponse = await request.GetResponseAsync().ConfigureAwait(false);
                var httpResponse = jsonResponse as HttpWebResponse;
                using (httpResponse)
                {
                    if (apiArgs?.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, httpResponse);

                    // The generic argument determines how the response body is deserialized, so it
                    // must match the endpoint's payload.
                    return await HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<WebConnectCategorieComplete>>(httpResponse, apiArgs).ConfigureAwait(false);
                }

            }
            catch (WebException httpEx)
            {
                // When no HTTP response exists, null is passed here, as in the other methods.
                await HandleHttpErrorsAsync(httpEx.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        #endregion
        #endregion
    }
}

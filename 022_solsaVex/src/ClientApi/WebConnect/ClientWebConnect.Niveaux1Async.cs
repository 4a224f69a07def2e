/*
 * Adds three paged catalog GET calls to ClientWebConnect that differ only in endpoint path and
 * result type: Niveaux1, Niveaux1Ext and MarquesExt. Each builds a URL from the product filter,
 * last-modified date and pager, runs AuthenticateAsync when _AuthRequestInfo is set, then
 * configures an HttpWebRequest from the client's shared fields (_DefaultTimeout, _UserAgent,
 * _CustomCertValidation, _AuthInfo) with per-call overrides from RestJsonApiArgs. The response
 * goes to FillTransferInfo when asked and then to HandleHttpResponseAsync for the result, while a
 * WebException's response goes to HandleHttpErrorsAsync before the exception is rethrown.
 */
using ApiCatalog.Model;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierMarque;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau;
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using TemplateObjet.API;
using TemplateObjet.Json;
using WebServiceCore.SQL;

namespace solsaVex.ClientApi.WebConnect
{
    public partial class ClientWebConnect : RepClient.Api.IApiClient, IDisposable
    {
        #region SOLVANIX: catalog/Niveaux1
        /// <summary>
        /// Returns one page of level items; null derniereModification or pager values are still
        /// handed to GetCompleteURL as query arguments, and that method decides how they appear in
        /// the URL.
        /// </summary>
        public async Task<PagedResult<WebConnectNiveau>> CatalogNiveaux1Async(FiltreProduit filtreProduit, DateTime? derniereModification, PagerConfig pager, RestJsonApiArgs apiArgs = null, CancellationToken ct = default(CancellationToken))
        {
            string url = GetCompleteURL("Catalog/Niveaux1",
                                        new QueryArg { Name = "filtreProduit", Value = filtreProduit },
                                        new QueryArg { Name = "derniereModification", Value = derniereModification },
                                        new QueryArg { Name = "pager", Value = pager });
            // Authentication runs before _AuthInfo is read further down, so whatever
            // AuthenticateAsync leaves in that field is what this request carries.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            HttpWebRequest request = (HttpWebRequest) WebRequest.CreateHttp(url);
            request.Method = "GET";
            request.KeepAlive = true;
            // Timeout is in milliseconds and bounds the wait for the response; ReadWriteTimeout
            // takes the same value so reading the body is bounded too.
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            // Zero means the request does not wait for a 100-Continue reply before going on.
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            // Redirects are not followed, so a 3xx reply is handed back here rather than reissued
            // to another URL.
            request.AllowAutoRedirect = false;
            // The callback is attached to this request only, so the custom certificate check is
            // per call and not process-wide.
            if (_CustomCertValidation)
                request.ServerCertificateValidationCallback += CustomCertificateValidation;
            // Per-call settings are applied after the defaults so they win, and each one is
            // optional. Example: with _DefaultTimeout at 30000 and apiArgs.Timeout at 5000, both
            // timeouts end at 5000; a null Timeout leaves 30000.
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            // Reading the field once into a local keeps the null checks and both header parts on
            // one object even if another call replaces _AuthInfo meanwhile. No header is added
            // when there is no auth info or its value is null.
            AuthInfo auth = _AuthInfo;
            if (auth != null && auth.Value != null)
                request.Headers.Add(auth.Header, auth.Value);
            try
            {
                // GetResponseAsync throws WebException for error statuses such as 4xx and 5xx, so
                // those go to the catch block; the as-cast can yield null, which the finally block
                // allows for.
                HttpWebResponse retVal = await request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse;
                try
                {
                    // Transfer details are read while the response is still open, before the body
                    // is handed off.
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, retVal);
                    // Awaiting inside the try means the response is disposed only after
                    // HandleHttpResponseAsync has finished with it.
                    return await HandleHttpResponseAsync<PagedResult<WebConnectNiveau>>(retVal, apiArgs).ConfigureAwait(false);
                }
                finally
                {
                    // Disposing closes the response stream, which lets the kept-alive connection
                    // be reused.
                    if (retVal != null)
                        retVal.Dispose();
                }
            }
            catch (WebException wexcp)
            {
                // wexcp.Response is null when no reply arrived, for example on a timeout or
                // name-resolution failure, so HandleHttpErrorsAsync can receive null.
                await HandleHttpErrorsAsync(wexcp.Response as HttpWebResponse).ConfigureAwait(false);
                // If HandleHttpErrorsAsync returns without throwing, the original WebException is
                // rethrown with its stack trace intact.
                throw;
            }
        }
        #endregion
        #region SOLVANIX: catalog/Niveaux1Ext
        /// <summary>
        /// Same flow as CatalogNiveaux1Async on the Niveaux1Ext path, with each item deserialized
        /// as WebConnectNiveauComplete instead of WebConnectNiveau.
        /// </summary>
        public async Task<PagedResult<WebConnectNiveauComplete>> CatalogNiveaux1ExtAsync(FiltreProduit filtreProduit, DateTime? derniereModification, PagerConfig pager, RestJsonApiArgs apiArgs = null, CancellationToken ct = default(CancellationToken))
        {
            string url = GetCompleteURL("Catalog/Niveaux1Ext",
                                        new QueryArg { Name = "filtreProduit", Value = filtreProduit },
                                        new QueryArg { Name = "derniereModification", Value = derniereModification },
                                        new QueryArg { Name = "pager", Value = pager });
            // As in the first method, authentication must come before _AuthInfo is read for the
            // header.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            HttpWebRequest request = (HttpWebRequest) WebRequest.CreateHttp(url);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                request.ServerCertificateValidationCallback += CustomCertificateValidation;
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    // An override sets both timeouts together, keeping the response wait and body
                    // reads on one limit.
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo auth = _AuthInfo;
            if (auth != null && auth.Value != null)
                request.Headers.Add(auth.Header, auth.Value);
            try
            {
                // Error statuses leave through the catch block below, so this path only sees
                // non-error replies.
                HttpWebResponse retVal = await request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse;
                try
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, retVal);
                    return await HandleHttpResponseAsync<PagedResult<WebConnectNiveauComplete>>(retVal, apiArgs).ConfigureAwait(false);
                }
                finally
                {
                    if (retVal != null)
                        retVal.Dispose();
                }
            }
            catch (WebException wexcp)
            {
                // Error handling matches the first method: the reply, possibly null, goes to
                // HandleHttpErrorsAsync, then the exception is rethrown.
                await HandleHttpErrorsAsync(wexcp.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        #endregion
        #region SOLVANIX: Catalog/MarquesExt
        /// <summary>
        /// Same flow on the MarquesExt path, returning pages of WebConnectMarqueComplete and taking
        /// the same three query arguments as the level endpoints.
        /// </summary>
        public async Task<PagedResult<WebConnectMarqueComplete>> CatalogMarquesExtAsync(FiltreProduit filtreProduit, DateTime? derniereModification, PagerConfig pager, RestJsonApiArgs apiArgs = null, CancellationToken ct = default(CancellationToken))
        {
            string url = GetCompleteURL("Catalog/MarquesExt",
                                        new QueryArg { Name = "filtreProduit", Value = filtreProduit },
                                        new QueryArg { Name = "derniereModification", Value = derniereModification },
                                        new QueryArg { Name = "pager", Value = pager });
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            HttpWebRequest request = (HttpWebRequest) WebRequest.CreateHttp(url);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            // Certificate validation follows the same per-request rule as in the other two calls.
            if (_CustomCertValidation)
                request.ServerCertificateValidationCallback += CustomCertificateValidation;
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo auth = _AuthInfo;
            // Same single read of _AuthInfo as above, so header name and value come from one
            // snapshot.
            if (auth != null && auth.Value != null)
                request.Headers.Add(auth.Header, auth.Value);
            try
            {
                HttpWebResponse retVal = await request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse;
                try
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, retVal);
                    // The generic argument is what sets the deserialized type; the rest of the
                    // flow matches the other calls.
                    return await HandleHttpResponseAsync<PagedResult<WebConnectMarqueComplete>>(retVal, apiArgs).ConfigureAwait(false);
                }
                finally
                {
                    if (retVal != null)
                        retVal.Dispose();
                }
            }
            catch (WebException wexcp)
            {
                // An error reply is passed on before the rethrow, the same as in the two level
                // calls.
                await HandleHttpErrorsAsync(wexcp.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        #endregion
    }
}

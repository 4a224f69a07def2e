/*
 * Fetches paged catalog data over HTTP GET from three endpoints: classifications, extended
 * classifications and collections. Each method follows the same path. It collects its filters into
 * query arguments and builds the URL. It authenticates first when _AuthRequestInfo is set, then
 * configures an HttpWebRequest from shared fields and the optional per-call RestJsonApiArgs and
 * attaches the current auth header. Finally it hands the response to HandleHttpResponseAsync for
 * typed deserialization, or to HandleHttpErrorsAsync on a WebException. Authentication must run
 * before _AuthInfo is read, so the header carries whatever that call produced.
 */
using System;
using System.Threading;
using System.Net.Security;
using System.Threading.Tasks;
using System.Net;
using TemplateObjet.API;
using RepClient.Api;
using ApiCatalog.Model;
using WebServiceCore.SQL;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierClassification;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierCollection;

namespace solsaVex.ClientApi.WebConnect
{
    public partial class ClientWebConnect : IApiClient, IDisposable
    {
        /// <summary>
        /// Renvoi les classification
        /// </summary>
        public virtual async Task<PagedResult<WebConnectClassification>> GetClassificationsAsync(
            FiltreProduit filtreProduit = null, long? noParent = null, int? niveau = null,
            DateTime? derniereModification = null, PagerConfig pager = null,
            CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null
        )
        {
            // Every filter is passed even when null, so GetCompleteURL alone decides from the
            // values which arguments reach the query string.
            var urlArgs = new QueryArg[]
            {
                new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
                new QueryArg() { Name = "noParent", Value = noParent },
                new QueryArg() { Name = "niveau", Value = niveau },
                new QueryArg() { Name = "derniereModification", Value = derniereModification },
                new QueryArg() { Name = "pager", Value = pager },
            };
            // The relative route is combined with the arguments by GetCompleteURL; the result is
            // the absolute address handed to CreateHttp below.
            string fullPath = GetCompleteURL("Catalog/Classifications", urlArgs);

            // Authentication is awaited before the request is built, because the header added
            // further down is taken from _AuthInfo, which this step may refresh.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            var req = System.Net.WebRequest.CreateHttp(fullPath);
            req.Method = "GET";
            req.KeepAlive = true;
            // Timeout is in milliseconds, and ReadWriteTimeout is given the same value so reading
            // the body is bounded like obtaining the response.
            req.Timeout = _DefaultTimeout;
            req.ReadWriteTimeout = req.Timeout;
            // A zero ContinueTimeout means no time is spent waiting for a 100-Continue reply.
            req.ContinueTimeout = 0;
            req.UserAgent = _UserAgent;
            req.Accept = "application/json";
            // Redirects are not followed, so a 3xx reply is not silently replaced by the response
            // from another address.
            req.AllowAutoRedirect = false;
            // The callback is attached only to this request, so the custom check does not affect
            // other requests made in the process.
            if (_CustomCertValidation)
                req.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);
            if (apiArgs != null)
            {
                // Per-call values override the defaults set above; for example, a Timeout of 5000
                // sets both Timeout and ReadWriteTimeout to 5000 ms in place of _DefaultTimeout.
                if (apiArgs.Timeout.HasValue)
                {
                    req.Timeout = apiArgs.Timeout.Value;
                    req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            // The field is read once into a local so the null checks and the header name and value
            // all come from the same object. A null object or a null value means no header is
            // sent.
            var authInfo = _AuthInfo;
            if (authInfo != null)
                if (authInfo.Value != null)
                    req.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                // The using block disposes the response only after HandleHttpResponseAsync has
                // been awaited, so the body is fully consumed while the stream is still open.
                using (HttpWebResponse resp = await req.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    // Transfer details are recorded only when the caller supplied an XferInfo
                    // target, before the body is handled.
                    if (apiArgs != null)
                        if (apiArgs.XferInfo != null)
                            FillTransferInfo(apiArgs.XferInfo, resp);
                    return await HandleHttpResponseAsync<PagedResult<WebConnectClassification>>(resp, apiArgs).ConfigureAwait(false);
                }
            }
            catch (System.Net.WebException ex)
            {
                // For failures without an HTTP reply, such as a connection error, ex.Response is
                // null and that null is what HandleHttpErrorsAsync receives.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                // If the error handler returns without throwing, the bare throw rethrows the
                // original WebException with its stack trace intact.
                throw;
            }
        }

        /// <summary>
        /// Renvoi les classifications purs
        /// </summary>
        public virtual async Task<PagedResult<WebConnectClassificationComplete>> GetClassificationsExtAsync(
            FiltreProduit filtreProduit = null, long? noParent = null, int? niveau = null,
            DateTime? derniereModification = null, PagerConfig pager = null,
            CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null
        )
        {
            // These are the same filters as GetClassificationsAsync; only the route and the result
            // type differ.
            var urlArgs = new QueryArg[]
            {
                new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
                new QueryArg() { Name = "noParent", Value = noParent },
                new QueryArg() { Name = "niveau", Value = niveau },
                new QueryArg() { Name = "derniereModification", Value = derniereModification },
                new QueryArg() { Name = "pager", Value = pager },
            };
            // The ClassificationsExt route yields WebConnectClassificationComplete items rather
            // than WebConnectClassification.
            string fullPath = GetCompleteURL("Catalog/ClassificationsExt", urlArgs);

            // As in the other methods, authentication must finish before _AuthInfo is read.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            var req = System.Net.WebRequest.CreateHttp(fullPath);
            req.Method = "GET";
            req.KeepAlive = true;
            req.Timeout = _DefaultTimeout;
            req.ReadWriteTimeout = req.Timeout;
            req.ContinueTimeout = 0;
            req.UserAgent = _UserAgent;
            req.Accept = "application/json";
            req.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                req.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    req.Timeout = apiArgs.Timeout.Value;
                    req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            // A single read of the shared field keeps the header consistent, as in
            // GetClassificationsAsync.
            var authInfo = _AuthInfo;
            if (authInfo != null)
                if (authInfo.Value != null)
                    req.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                using (HttpWebResponse resp = await req.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null)
                        if (apiArgs.XferInfo != null)
                            FillTransferInfo(apiArgs.XferInfo, resp);
                    // The generic argument must match what the ClassificationsExt route returns,
                    // since HandleHttpResponseAsync deserializes into that type.
                    return await HandleHttpResponseAsync<PagedResult<WebConnectClassificationComplete>>(resp, apiArgs).ConfigureAwait(false);
                }
            }
            catch (System.Net.WebException ex)
            {
                // The error path is identical: HandleHttpErrorsAsync sees the HTTP reply, if any,
                // then the WebException is rethrown.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }

        /// <summary>
        /// Renvoi les collections
        /// </summary>
        public virtual async Task<PagedResult<WebConnectCollection>> GetCollectionsAsync(
            FiltreProduit filtreProduit = null,
            DateTime? derniereModification = null, PagerConfig pager = null,
            CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null
        )
        {
            // Collections take no parent or level filter, so only three arguments are sent.
            var urlArgs = new QueryArg[]
            {
                new QueryArg() { Name = "filtreProduit", Value = filtreProduit },
                new QueryArg() { Name = "derniereModification", Value = derniereModification },
                new QueryArg() { Name = "pager", Value = pager },
            };
            // The URL is built from the Collections route with the reduced argument set.
            string fullPath = GetCompleteURL("Catalog/Collections", urlArgs);

            // Authentication again precedes building the request so the header below reflects any
            // refreshed credentials.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            var req = System.Net.WebRequest.CreateHttp(fullPath);
            req.Method = "GET";
            req.KeepAlive = true;
            req.Timeout = _DefaultTimeout;
            req.ReadWriteTimeout = req.Timeout;
            req.ContinueTimeout = 0;
            req.UserAgent = _UserAgent;
            req.Accept = "application/json";
            req.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                req.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    req.Timeout = apiArgs.Timeout.Value;
                    req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            // No header is added when there is no auth info or its value is null, and the request
            // goes out unauthenticated.
            var authInfo = _AuthInfo;
            if (authInfo != null)
                if (authInfo.Value != null)
                    req.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                using (HttpWebResponse resp = await req.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null)
                        if (apiArgs.XferInfo != null)
                            FillTransferInfo(apiArgs.XferInfo, resp);
                    // The response is deserialized into a paged list of WebConnectCollection while
                    // the response is still open.
                    return await HandleHttpResponseAsync<PagedResult<WebConnectCollection>>(resp, apiArgs).ConfigureAwait(false);
                }
            }
            catch (System.Net.WebException ex)
            {
                // Non-web exceptions, including those from deserialization, are not caught here
                // and propagate unchanged.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
    }
}

/*
 * Fetches stores, full store records, a single store and theme groups from a catalog web service
 * over HTTP GET, turning each JSON reply into a typed result. Every method follows the same
 * sequence: it builds named query arguments, resolves them into an absolute URL with
 * GetCompleteURL, runs AuthenticateAsync when _AuthRequestInfo is set, and then configures an
 * HttpWebRequest from the shared fields _DefaultTimeout, _UserAgent, _CustomCertValidation and
 * _AuthInfo. The response goes through FillTransferInfo and HandleHttpResponseAsync. A
 * WebException goes to HandleHttpErrorsAsync and is then rethrown.
 */
namespace solsaVex.ClientApi.WebConnect
{
    using static ralrifen_GestionStock.Metier.BaseSetup.MetierGroupeThemes;
    using static ralrifen_GestionStock.Metier.BaseSetup.MetierMagasin;
    using RepClient.Api;
    using System;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using WebServiceCore.SQL;

    using TemplateObjet.API;
    public partial class ClientWebConnect : IApiClient, IDisposable
    {
        /// <summary>
        /// Returns one page of stores matching the product filter and modification date, read from
        /// the Catalog/Magasins endpoint. The pager decides which page comes back.
        /// </summary>
        public async Task<PagedResult<WebConnectMagasin>> GetMagasinsAsync(
        ApiCatalog.Model.FiltreProduit filtreProduit,
        DateTime? derniereModification,
        PagerConfig pager,
        RestJsonApiArgs apiArgs = null,
        CancellationToken ct = default(CancellationToken))
        {
            // Stays at its default (null) unless HandleHttpResponseAsync returns normally; any
            // exception leaves the method before this value is returned.
            var result = default(PagedResult<WebConnectMagasin>);

            // The names come from nameof, so they are exactly "filtreProduit",
            // "derniereModification" and "pager"; renaming a parameter changes the query name sent
            // to the server. A null derniereModification is still passed as an argument, and
            // GetCompleteURL decides how to write it.
            var queryArgs = new[]
            {
                new QueryArg { Name = nameof(filtreProduit), Value = filtreProduit },
                new QueryArg { Name = nameof(derniereModification), Value = derniereModification },
                new QueryArg { Name = nameof(pager), Value = pager },
            };

            var absUrl = GetCompleteURL("Catalog/Magasins", queryArgs);
            // Authentication finishes before the request is built, so the authorization header
            // read further down reflects whatever state exists once that step is done.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);

            HttpWebRequest httpReq = WebRequest.CreateHttp(absUrl);

            httpReq.Method = "GET";
            httpReq.KeepAlive = true;
            // ReadWriteTimeout copies Timeout, so both start from the same value. For example, a
            // _DefaultTimeout of 30000 gives 30000 ms for both unless apiArgs overrides them.
            httpReq.Timeout = _DefaultTimeout;
            httpReq.ReadWriteTimeout = httpReq.Timeout;
            httpReq.ContinueTimeout = 0; // Always 0 because we don't send an HTTP 100-Continue message.
            httpReq.UserAgent = _UserAgent;
            httpReq.Accept = "application/json";
            // Redirects are not followed, so a 3xx reply reaches the response or error handling
            // below instead of being replayed against another URL.
            httpReq.AllowAutoRedirect = false;

            // The callback is attached only when custom validation is enabled; otherwise the
            // platform's default certificate checks apply.
            if (_CustomCertValidation)
                httpReq.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null)
            {
                // A caller timeout replaces both limits together. For example, apiArgs.Timeout =
                // 5000 sets Timeout and ReadWriteTimeout to 5000, while a null Timeout keeps the
                // defaults set above.
                if (apiArgs.Timeout != null)
                {
                    httpReq.Timeout = apiArgs.Timeout.Value;
                    httpReq.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    httpReq.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value; // Default TRUE
                if (apiArgs.AllowWriteStreamBuffering != null)
                    httpReq.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value; // Default TRUE
            }

            // _AuthInfo is read once into a local, so the null checks and the header added below
            // all use the same object even if the field is replaced at the same time.
            var authInfo = _AuthInfo;
            // The header is sent only when there is both an info object and a non-null value;
            // otherwise the request goes out without authentication.
            if (authInfo != null && authInfo.Value != null)
                httpReq.Headers.Add(authInfo.Header, authInfo.Value);

            try
            {
                // If the response is not an HttpWebResponse, the cast yields null and the using
                // block still accepts it. The response is disposed once deserialization finishes.
                using (var httpResp = (await httpReq.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse)
                {
                    // Transfer details are recorded before the body is read, and only when the
                    // caller asked for them through apiArgs.XferInfo.
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, httpResp);

                    result = await HandleHttpResponseAsync<PagedResult<WebConnectMagasin>>(httpResp, apiArgs)
                        .ConfigureAwait(false);
                }
            }
            catch (WebException exc)
            {
                // For failures with no HTTP reply, such as a timeout or a refused connection,
                // exc.Response is null and the handler receives null.
                await HandleHttpErrorsAsync(exc.Response as HttpWebResponse).ConfigureAwait(false);
                // A bare throw rethrows the original WebException with its stack trace whenever
                // the handler returns without throwing an exception of its own.
                throw;
            }

            return result;
        }

        /// <summary>
        /// Same flow as GetMagasinsAsync with the same three filter arguments, but it targets
        /// Catalog/MagasinsComplet and deserializes pages of WebConnectMagasinComplet.
        /// </summary>
        public async Task<PagedResult<WebConnectMagasinComplet>> GetMagasinsCompletAsync(
        ApiCatalog.Model.FiltreProduit filtreProduit,
        DateTime? derniereModification,
        PagerConfig pager,
        RestJsonApiArgs apiArgs = null,
        CancellationToken ct = default(CancellationToken))
        {
            var result = default(PagedResult<WebConnectMagasinComplet>);

            var queryArgs = new[]
            {
                new QueryArg { Name = nameof(filtreProduit), Value = filtreProduit },
                new QueryArg { Name = nameof(derniereModification), Value = derniereModification },
                new QueryArg { Name = nameof(pager), Value = pager },
            };

            // Only the endpoint path and the result type differ from the basic store listing; the
            // query arguments are identical.
            var absUrl = GetCompleteURL("Catalog/MagasinsComplet", queryArgs);
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);

            HttpWebRequest httpReq = WebRequest.CreateHttp(absUrl);

            httpReq.Method = "GET";
            httpReq.KeepAlive = true;
            httpReq.Timeout = _DefaultTimeout;
            httpReq.ReadWriteTimeout = httpReq.Timeout;
            // Every request is a body-less GET, so no 100-Continue wait is ever needed.
            httpReq.ContinueTimeout = 0; // Always 0 because we don't send an HTTP 100-Continue message.
            httpReq.UserAgent = _UserAgent;
            httpReq.Accept = "application/json";
            httpReq.AllowAutoRedirect = false;

            if (_CustomCertValidation)
                httpReq.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    httpReq.Timeout = apiArgs.Timeout.Value;
                    httpReq.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    httpReq.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value; // Default TRUE
                if (apiArgs.AllowWriteStreamBuffering != null)
                    httpReq.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value; // Default TRUE
            }

            // The header is attached after all request settings are in place and just before
            // sending, as in the other methods.
            var authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value != null)
                httpReq.Headers.Add(authInfo.Header, authInfo.Value);

            try
            {
                using (var httpResp = (await httpReq.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, httpResp);

                    // The generic argument must match what the endpoint returns, because
                    // HandleHttpResponseAsync is told the type to build from the JSON.
                    result = await HandleHttpResponseAsync<PagedResult<WebConnectMagasinComplet>>(httpResp, apiArgs)
                        .ConfigureAwait(false);
                }
            }
            catch (WebException exc)
            {
                // Error handling matches the other methods: the handler runs first and then the
                // WebException is rethrown.
                await HandleHttpErrorsAsync(exc.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Fetches one full store record by its number. It returns a single
        /// WebConnectMagasinComplet rather than a page, so it takes no filter, date or pager.
        /// </summary>
        public async Task<WebConnectMagasinComplet> GetMagasinAsync(long no, RestJsonApiArgs apiArgs = null, CancellationToken ct = default(CancellationToken))
        {
            var result = default(WebConnectMagasinComplet);

            // Only one query argument is named "no". For example, GetMagasinAsync(42) passes Name
            // "no" with Value 42 to GetCompleteURL along with "Catalog/Magasin".
            var queryArgs = new[]
            {
                new QueryArg { Name = nameof(no), Value = no },
            };

            var absUrl = GetCompleteURL("Catalog/Magasin", queryArgs);
            // The cancellation token reaches the authentication step here, as it does in the other
            // methods.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);

            HttpWebRequest httpReq = WebRequest.CreateHttp(absUrl);

            httpReq.Method = "GET";
            httpReq.KeepAlive = true;
            httpReq.Timeout = _DefaultTimeout;
            httpReq.ReadWriteTimeout = httpReq.Timeout;
            httpReq.ContinueTimeout = 0; // Always 0 because we don't send an HTTP 100-Continue message.
            httpReq.UserAgent = _UserAgent;
            httpReq.Accept = "application/json";
            httpReq.AllowAutoRedirect = false;

            if (_CustomCertValidation)
                httpReq.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    httpReq.Timeout = apiArgs.Timeout.Value;
                    httpReq.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    httpReq.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value; // Default TRUE
                if (apiArgs.AllowWriteStreamBuffering != null)
                    httpReq.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value; // Default TRUE
            }

            var authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value != null)
                httpReq.Headers.Add(authInfo.Header, authInfo.Value);

            try
            {
                using (var httpResp = (await httpReq.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, httpResp);

                    // Deserializes straight into the single-record type; a reply body that does
                    // not match this shape is handled inside HandleHttpResponseAsync.
                    result = await HandleHttpResponseAsync<WebConnectMagasinComplet>(httpResp, apiArgs)
                        .ConfigureAwait(false);
                }
            }
            catch (WebException exc)
            {
                await HandleHttpErrorsAsync(exc.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Returns one page of theme groups from Catalog/GroupesThemes, using the same filter, date
        /// and pager arguments as the store listings.
        /// </summary>
        public async Task<PagedResult<WebConnectGroupeThemes>> GetGroupeThemesAsync(
        ApiCatalog.Model.FiltreProduit filtreProduit,
        DateTime? derniereModification,
        PagerConfig pager,
        RestJsonApiArgs apiArgs = null,
        CancellationToken ct = default(CancellationToken))
        {
            var result = default(PagedResult<WebConnectGroupeThemes>);

            var queryArgs = new[]
            {
                new QueryArg { Name = nameof(filtreProduit), Value = filtreProduit },
                new QueryArg { Name = nameof(derniereModification), Value = derniereModification },
                new QueryArg { Name = nameof(pager), Value = pager },
            };

            // The path is plural ("GroupesThemes") even though the method and result type say
            // "GroupeThemes"; the server endpoint has to match this string.
            var absUrl = GetCompleteURL("Catalog/GroupesThemes", queryArgs);
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);

            HttpWebRequest httpReq = WebRequest.CreateHttp(absUrl);

            httpReq.Method = "GET";
            httpReq.KeepAlive = true;
            httpReq.Timeout = _DefaultTimeout;
            httpReq.ReadWriteTimeout = httpReq.Timeout;
            httpReq.ContinueTimeout = 0; // Always 0 because we don't send an HTTP 100-Continue message.
            httpReq.UserAgent = _UserAgent;
            httpReq.Accept = "application/json";
            httpReq.AllowAutoRedirect = false;

            if (_CustomCertValidation)
                httpReq.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    httpReq.Timeout = apiArgs.Timeout.Value;
                    httpReq.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    httpReq.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value; // Default TRUE
                if (apiArgs.AllowWriteStreamBuffering != null)
                    httpReq.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value; // Default TRUE
            }

            var authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value != null)
                httpReq.Headers.Add(authInfo.Header, authInfo.Value);

            try
            {
                using (var httpResp = (await httpReq.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, httpResp);

                    // The page type is PagedResult of WebConnectGroupeThemes, so a caller gets
                    // paging data and theme groups in the same shape as the store listings.
                    result = await HandleHttpResponseAsync<PagedResult<WebConnectGroupeThemes>>(httpResp, apiArgs)
                        .ConfigureAwait(false);
                }
            }
            catch (WebException exc)
            {
                await HandleHttpErrorsAsync(exc.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }

            // Reached only after a successful response; any WebException has been rethrown by this
            // point.
            return result;
        }
    }
}

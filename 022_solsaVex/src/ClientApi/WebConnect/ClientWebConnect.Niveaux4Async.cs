/*
 * Sends authenticated GET requests to four catalog endpoints and turns each JSON reply into a
 * paged result. Every method follows the same path. The filter, the last-modification date and the
 * pager become query arguments for GetCompleteURL. AuthenticateAsync runs first when
 * _AuthRequestInfo is set. An HttpWebRequest is then set up from the client's shared defaults
 * (_DefaultTimeout, _UserAgent, _CustomCertValidation, _AuthInfo) and from the optional per-call
 * RestJsonApiArgs. A successful response goes to HandleHttpResponseAsync for deserialization,
 * while a WebException goes to HandleHttpErrorsAsync and is then rethrown.
 */
using ApiCatalog.Model;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierNiveau;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierSaison;
using RepClient.Api;
using System;
using System.Data.SqlClient;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using WebPush;
using TemplateObjet.Plumbing;
using TemplateObjet.API;
using WebServiceCore.SQL;

namespace solsaVex.ClientApi.WebConnect
{
    #region ClientWebConnect
    public partial class ClientWebConnect : IApiClient, IDisposable
    {
        /// <summary>
        /// Requests Catalog/Niveaux3Ext and returns the page as WebConnectNiveauComplete items. The
        /// filter, the date (which may be null) and the pager are passed as plain values, and
        /// GetCompleteURL decides how each one appears in the query.
        /// </summary>
        public async Task<PagedResult<WebConnectNiveauComplete>> GetClientNiveaux3ExtAsync(FiltreProduit filtreProduit,
         DateTime? derniereModification, PagerConfig pager,
         CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // These names are the query keys the endpoint receives. A null derniereModification is
            // still included as an argument, so how a null value is encoded is left to
            // GetCompleteURL.
            var queryArgs = new QueryArg[]
            {
                new QueryArg()
                {
                    Name = "filtreProduit",
                    Value = filtreProduit
                },
                new QueryArg()
                {
                    Name = "derniereModification",
                    Value = derniereModification
                },
                new QueryArg()
                {
                    Name = "pager",
                    Value = pager
                }
            };

            var url = GetCompleteURL("Catalog/Niveaux3Ext", queryArgs);

            // Authentication runs before the request is built, so _AuthInfo is read only after
            // this call has finished. The cancellation token is used for this step only.
            if (_AuthRequestInfo != null)
                await this.AuthenticateAsync(ct).ConfigureAwait(false);

            var wr = HttpWebRequest.CreateHttp(url);
            wr.Method = "GET";
            wr.KeepAlive = true;
            wr.Timeout = _DefaultTimeout;
            // The read/write timeout starts equal to the overall timeout. Both are replaced
            // together when apiArgs supplies a Timeout.
            wr.ReadWriteTimeout = wr.Timeout;
            wr.ContinueTimeout = 0;
            wr.UserAgent = _UserAgent;
            wr.Accept = "application/json";
            // Redirects are not followed automatically, so a redirect answer is handled by this
            // method instead of being fetched from another location.
            wr.AllowAutoRedirect = false;
            // When the flag is off, no callback is set and the default certificate validation
            // applies.
            if (_CustomCertValidation)
                wr.ServerCertificateValidationCallback = CustomCertificateValidation;

            // Each override applies only when its nullable value is set, and unset ones keep the
            // defaults assigned above. For example, Timeout = 5000 with the other fields null
            // changes only the two timeouts, both to 5000 ms.
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    wr.Timeout = apiArgs.Timeout.Value;
                    wr.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    wr.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    wr.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            // _AuthInfo is copied into a local once, so the null check and the header name and
            // value all come from the same object even if the field is replaced meanwhile. No
            // header is added when either the object or its Value is null.
            var authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value != null)
                wr.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                // The cast gives null if the response is not an HttpWebResponse. Because the
                // return awaits inside the using block, the response is disposed only after
                // HandleHttpResponseAsync has finished with it.
                using (var resp = await wr.GetResponseAsync().ConfigureAwait(false)
                    as HttpWebResponse)
                {
                    // Transfer details are filled only when the caller passed an XferInfo object
                    // to receive them.
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, resp as HttpWebResponse);
                    return await this.HandleHttpResponseAsync<PagedResult<WebConnectNiveauComplete>>(resp, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException webEx)
            {
                // webEx.Response is null when no response arrived, such as after a connection
                // failure, so HandleHttpErrorsAsync can receive null. If it returns without
                // throwing, throw; rethrows the original WebException with its stack trace.
                // Exceptions of other types are not caught here.
                await this.HandleHttpErrorsAsync(webEx.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }

        /// <summary>
        /// Follows the same request sequence as GetClientNiveaux3ExtAsync, but against
        /// Catalog/Niveaux4, and deserializes into WebConnectNiveau items rather than the Complete
        /// form.
        /// </summary>
        public async Task<PagedResult<WebConnectNiveau>> GetClientNiveaux4Async(FiltreProduit filtreProduit,
         DateTime? derniereModification, PagerConfig pager,
         CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            var queryArgs = new QueryArg[]
            {
                new QueryArg()
                {
                    Name = "filtreProduit",
                    Value = filtreProduit
                },
                new QueryArg()
                {
                    Name = "derniereModification",
                    Value = derniereModification
                },
                new QueryArg()
                {
                    Name = "pager",
                    Value = pager
                }
            };

            // Only this path segment and the result type differ from the neighbouring methods. The
            // query keys are identical.
            var url = GetCompleteURL("Catalog/Niveaux4", queryArgs);

            if (_AuthRequestInfo != null)
                await this.AuthenticateAsync(ct).ConfigureAwait(false);

            var wr = HttpWebRequest.CreateHttp(url);
            wr.Method = "GET";
            wr.KeepAlive = true;
            // Every setting starts from the client-wide fields, so changing _DefaultTimeout or
            // _UserAgent affects every call in this file.
            wr.Timeout = _DefaultTimeout;
            wr.ReadWriteTimeout = wr.Timeout;
            wr.ContinueTimeout = 0;
            wr.UserAgent = _UserAgent;
            wr.Accept = "application/json";
            wr.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                wr.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    wr.Timeout = apiArgs.Timeout.Value;
                    wr.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    wr.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    wr.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value != null)
                wr.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                using (var resp = await wr.GetResponseAsync().ConfigureAwait(false)
                    as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, resp as HttpWebResponse);
                    // The type argument alone sets the shape of the deserialized result. It has to
                    // match what Catalog/Niveaux4 returns.
                    return await this.HandleHttpResponseAsync<PagedResult<WebConnectNiveau>>(resp, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException webEx)
            {
                await this.HandleHttpErrorsAsync(webEx.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }

        /// <summary>
        /// Follows the same request sequence against Catalog/Niveaux4Ext. Like
        /// GetClientNiveaux3ExtAsync, it returns WebConnectNiveauComplete items, but from the other
        /// endpoint.
        /// </summary>
        public async Task<PagedResult<WebConnectNiveauComplete>> GetClientNiveaux4ExtAsync(FiltreProduit filtreProduit,
         DateTime? derniereModification, PagerConfig pager,
         CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            var queryArgs = new QueryArg[]
            {
                new QueryArg()
                {
                    Name = "filtreProduit",
                    Value = filtreProduit
                },
                new QueryArg()
                {
                    Name = "derniereModification",
                    Value = derniereModification
                },
                new QueryArg()
                {
                    Name = "pager",
                    Value = pager
                }
            };

            var url = GetCompleteURL("Catalog/Niveaux4Ext", queryArgs);

            if (_AuthRequestInfo != null)
                await this.AuthenticateAsync(ct).ConfigureAwait(false);

            var wr = HttpWebRequest.CreateHttp(url);
            wr.Method = "GET";
            wr.KeepAlive = true;
            wr.Timeout = _DefaultTimeout;
            wr.ReadWriteTimeout = wr.Timeout;
            // A ContinueTimeout of 0 means there is no wait for an interim 100-Continue reply, and
            // a GET has no body to hold back anyway.
            wr.ContinueTimeout = 0;
            wr.UserAgent = _UserAgent;
            wr.Accept = "application/json";
            wr.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                wr.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    wr.Timeout = apiArgs.Timeout.Value;
                    wr.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    wr.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    wr.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var authInfo = _AuthInfo;
            if (authInfo != null && authInfo.Value != null)
                wr.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                using (var resp = await wr.GetResponseAsync().ConfigureAwait(false)
                    as HttpWebResponse)
                {
                    // The response is already cast to HttpWebResponse, so this second cast passes
                    // the same object through.
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, resp as HttpWebResponse);
                    return await this.HandleHttpResponseAsync<PagedResult<WebConnectNiveauComplete>>(resp, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException webEx)
            {
                await this.HandleHttpErrorsAsync(webEx.Response as HttpWebResponse).ConfigureAwait(false);
                // The rethrow keeps the caller's view of the failure as a WebException, whatever
                // HandleHttpErrorsAsync did with the response.
                throw;
            }
        }

        /// <summary>
        /// Follows the same request sequence against Catalog/Saison and returns WebConnectSaison
        /// items. It takes the same filter, date and pager arguments as the level queries.
        /// </summary>
        public async Task<PagedResult<WebConnectSaison>> GetClientListeSaisonAsync(FiltreProduit filtreProduit,
         DateTime? derniereModification, PagerConfig pager,
         CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            var queryArgs = new QueryArg[]
            {
                new QueryArg()
                {
                    Name = "filtreProduit",
                    Value = filtreProduit
                },
                new QueryArg()
                {
                    Name = "derniereModification",
                    Value = derniereModification
                },
                new QueryArg()
                {
                    Name = "pager",
                    Value = pager
                }
            };

            var url = GetCompleteURL("Catalog/Saison", queryArgs);

            // Authentication is repeated on every call whenever _AuthRequestInfo is set. Any reuse
            // of an earlier result is up to AuthenticateAsync.
            if (_AuthRequestInfo != null)
                await this.AuthenticateAsync(ct).ConfigureAwait(false);

            var wr = HttpWebRequest.CreateHttp(url);
            wr.Method = "GET";
            wr.KeepAlive = true;
            wr.Timeout = _DefaultTimeout;
            wr.ReadWriteTimeout = wr.Timeout;
            wr.ContinueTimeout = 0;
            wr.UserAgent = _UserAgent;
            wr.Accept = "application/json";
            wr.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                wr.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    wr.Timeout = apiArgs.Timeout.Value;
                    wr.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    wr.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    wr.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var authInfo = _AuthInfo;
            // A non-null value is sent under the header name that _AuthInfo itself carries.
            if (authInfo != null && authInfo.Value != null)
                wr.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                using (var resp = await wr.GetResponseAsync().ConfigureAwait(false)
                    as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, resp as HttpWebResponse);
                    return await this.HandleHttpResponseAsync<PagedResult<WebConnectSaison>>(resp, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException webEx)
            {
                await this.HandleHttpErrorsAsync(webEx.Response as HttpWebResponse).ConfigureAwait(false);
                // Control never leaves the catch normally: either HandleHttpErrorsAsync throws, or
                // the original exception is rethrown here.
                throw;
            }
        }

    }
    #endregion
}

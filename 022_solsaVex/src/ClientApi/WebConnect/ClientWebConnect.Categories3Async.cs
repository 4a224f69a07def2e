/*
 * Fetches paged category listings from a remote JSON API through authenticated HTTP GET requests
 * built with HttpWebRequest. Each method builds a URL from an endpoint path plus filter,
 * last-modified date and pager query arguments, and authenticates first when _AuthRequestInfo is
 * set. It then applies instance defaults and per-call RestJsonApiArgs overrides, and attaches the
 * header held in _AuthInfo. The response goes to FillTransferInfo when requested and is turned
 * into the typed paged result by HandleHttpResponseAsync. A WebException passes through
 * HandleHttpErrorsAsync before being rethrown.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ApiCatalog.Model;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierCategorie;
using RepClient.Api;
using TemplateObjet.API;
using WebServiceCore.SQL;

namespace solsaVex.ClientApi.WebConnect
{
    public partial class ClientWebConnect : IApiClient, IDisposable
    {
        /// <summary>
        /// Requests Catalog/Categories2Ext and yields a PagedResult of WebConnectCategorieComplete
        /// items; the cancellation token reaches only AuthenticateAsync, not the HTTP exchange
        /// itself.
        /// </summary>
        private async System.Threading.Tasks.Task<PagedResult<WebConnectCategorieComplete>> Catalog_Categories2Ext_GETAsync(
          FiltreProduit filtreProduit,
          DateTime? derniereModification,
          PagerConfig pager,
          RestJsonApiArgs apiArgs,
          CancellationToken ct)
        {
            // Query keys come from nameof, so renaming a parameter changes the key sent to the
            // server; values are passed as objects, leaving their formatting, including a null
            // derniereModification, to GetCompleteURL.
            string completeURL = this.GetCompleteURL("Catalog/Categories2Ext", new ClientWebConnect.QueryArg[3]
            {
        new ClientWebConnect.QueryArg()
        {
          Name = nameof (filtreProduit),
          Value = (object) filtreProduit
        },
        new ClientWebConnect.QueryArg()
        {
          Name = nameof (derniereModification),
          Value = (object) derniereModification
        },
        new ClientWebConnect.QueryArg()
        {
          Name = nameof (pager),
          Value = (object) pager
        }
            });
            // Authentication completes before the request is built, so _AuthInfo is read further
            // down only after this step has finished.
            if (this._AuthRequestInfo != null)
                await this.AuthenticateAsync(ct).ConfigureAwait(false);
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.CreateHttp(completeURL);
            webRequest.Method = "GET";
            webRequest.KeepAlive = true;
            // HttpWebRequest timeouts are in milliseconds; the read/write timeout mirrors the
            // overall one so that streaming the body has the same limit as obtaining the response.
            webRequest.Timeout = this._DefaultTimeout;
            webRequest.ReadWriteTimeout = webRequest.Timeout;
            // A zero ContinueTimeout means no wait for a 100-Continue reply before a body would be
            // sent.
            webRequest.ContinueTimeout = 0;
            webRequest.UserAgent = this._UserAgent;
            webRequest.Accept = "application/json";
            // Redirects are not followed, so the response handled below comes from this URL.
            webRequest.AllowAutoRedirect = false;
            // The callback applies to this request only, and only when _CustomCertValidation is
            // set; otherwise default certificate validation runs.
            if (this._CustomCertValidation)
                webRequest.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                // Per-call settings override the defaults just set: with _DefaultTimeout at 100000
                // and apiArgs.Timeout at 5000, both Timeout and ReadWriteTimeout end at 5000,
                // while a null Timeout leaves both at 100000.
                if (apiArgs.Timeout.HasValue)
                {
                    webRequest.Timeout = apiArgs.Timeout.Value;
                    webRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                // Each buffering flag is applied only when the caller gave a value; a null flag
                // leaves the request's own default. The int round trip just copies the bool.
                bool? readStreamBuffering = apiArgs.AllowReadStreamBuffering;
                if (readStreamBuffering.HasValue)
                {
                    HttpWebRequest httpWebRequest = webRequest;
                    readStreamBuffering = apiArgs.AllowReadStreamBuffering;
                    int num3 = readStreamBuffering.Value ? 1 : 0;
                    httpWebRequest.AllowReadStreamBuffering = num3 != 0;
                }
                // The same nullable local is reused to carry the write-buffering flag.
                readStreamBuffering = apiArgs.AllowWriteStreamBuffering;
                if (readStreamBuffering.HasValue)
                {
                    HttpWebRequest httpWebRequest = webRequest;
                    readStreamBuffering = apiArgs.AllowWriteStreamBuffering;
                    int num2 = readStreamBuffering.Value ? 1 : 0;
                    httpWebRequest.AllowWriteStreamBuffering = num2 != 0;
                }
            }
            // The field is copied to a local once, so the null checks and the header use see the
            // same AuthInfo object; the header is added only when both it and its Value exist.
            ClientWebConnect.AuthInfo authInfo = this._AuthInfo;
            if (authInfo != null && authInfo.Value != null)
                webRequest.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                HttpWebResponse httpWebResponse;
                // The using block disposes the response once the awaited handler returns, so
                // HandleHttpResponseAsync must finish reading the body before this method
                // completes.
                using (httpWebResponse = (await webRequest.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse)
                {
                    // Transfer details are recorded before the body is handled, and only when the
                    // caller supplied an XferInfo holder.
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, httpWebResponse);
                    return await this.HandleHttpResponseAsync<PagedResult<WebConnectCategorieComplete>>(httpWebResponse, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException ex)
            {
                // GetResponseAsync throws WebException for error status codes and also for
                // failures with no response at all; then ex.Response is null, so
                // HandleHttpErrorsAsync receives null.
                await this.HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                // A bare throw rethrows the original WebException with its stack trace; if
                // HandleHttpErrorsAsync throws on its own, that exception propagates instead.
                throw;
            }
            finally
            {
                // Runs on every exit path, whether the result was returned or an exception
                // escaped.
                webRequest = (HttpWebRequest)null;
                completeURL = null;
            }
        }

        /// <summary>
        /// Same request pipeline against Catalog/Categories3, but the result items are
        /// WebConnectCategorie rather than the Complete variant; any change to the shared setup has
        /// to be repeated in all three methods.
        /// </summary>
        private async System.Threading.Tasks.Task<PagedResult<WebConnectCategorie>> WebConnectCatalog_Categories3_GETAsync(
          FiltreProduit filtreProduit,
          DateTime? derniereModification,
          PagerConfig pager,
          RestJsonApiArgs apiArgs,
          CancellationToken ct)
        {
            // Only the path differs from the other methods; the three query keys and their order
            // are the same.
            string completeURL = this.GetCompleteURL("Catalog/Categories3", new ClientWebConnect.QueryArg[3]
            {
        new ClientWebConnect.QueryArg()
        {
          Name = nameof (filtreProduit),
          Value = (object) filtreProduit
        },
        new ClientWebConnect.QueryArg()
        {
          Name = nameof (derniereModification),
          Value = (object) derniereModification
        },
        new ClientWebConnect.QueryArg()
        {
          Name = nameof (pager),
          Value = (object) pager
        }
            });
            // As above, authentication precedes every later read of _AuthInfo.
            if (this._AuthRequestInfo != null)
                await this.AuthenticateAsync(ct).ConfigureAwait(false);
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.CreateHttp(completeURL);
            webRequest.Method = "GET";
            webRequest.KeepAlive = true;
            // The default timeout is set first and may be replaced by apiArgs.Timeout further
            // down.
            webRequest.Timeout = this._DefaultTimeout;
            webRequest.ReadWriteTimeout = webRequest.Timeout;
            webRequest.ContinueTimeout = 0;
            webRequest.UserAgent = this._UserAgent;
            webRequest.Accept = "application/json";
            webRequest.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                webRequest.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            // A null apiArgs skips every override, so the request keeps the instance defaults and
            // no transfer info is filled.
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    webRequest.Timeout = apiArgs.Timeout.Value;
                    webRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                bool? readStreamBuffering = apiArgs.AllowReadStreamBuffering;
                if (readStreamBuffering.HasValue)
                {
                    HttpWebRequest httpWebRequest = webRequest;
                    readStreamBuffering = apiArgs.AllowReadStreamBuffering;
                    int num3 = readStreamBuffering.Value ? 1 : 0;
                    httpWebRequest.AllowReadStreamBuffering = num3 != 0;
                }
                readStreamBuffering = apiArgs.AllowWriteStreamBuffering;
                if (readStreamBuffering.HasValue)
                {
                    HttpWebRequest httpWebRequest = webRequest;
                    readStreamBuffering = apiArgs.AllowWriteStreamBuffering;
                    int num2 = readStreamBuffering.Value ? 1 : 0;
                    httpWebRequest.AllowWriteStreamBuffering = num2 != 0;
                }
            }
            ClientWebConnect.AuthInfo authInfo = this._AuthInfo;
            // Without a usable AuthInfo the request is sent with no authorization header.
            if (authInfo != null && authInfo.Value != null)
                webRequest.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                HttpWebResponse httpWebResponse;
                using (httpWebResponse = (await webRequest.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, httpWebResponse);
                    // The type argument decides what HandleHttpResponseAsync produces and must
                    // match this method's return type.
                    return await this.HandleHttpResponseAsync<PagedResult<WebConnectCategorie>>(httpWebResponse, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException ex)
            {
                // Errors are handled here before the exception leaves, so callers see the same
                // WebException whatever the handler did with the response.
                await this.HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
            finally
            {
                webRequest = (HttpWebRequest)null;
                completeURL = null;
            }
        }

        /// <summary>
        /// Requests Catalog/Categories3Ext; it returns the same WebConnectCategorieComplete page
        /// type as Categories2Ext, and only the endpoint path tells them apart.
        /// </summary>
        private async System.Threading.Tasks.Task<PagedResult<WebConnectCategorieComplete>> WebConnectCatalog_Categories3Ext_GETAsync(
          FiltreProduit filtreProduit,
          DateTime? derniereModification,
          PagerConfig pager,
          RestJsonApiArgs apiArgs,
          CancellationToken ct)
        {
            // The path string is the sole selector of the server endpoint; the filter, date and
            // pager arguments match the other two calls.
            string completeURL = this.GetCompleteURL("Catalog/Categories3Ext", new ClientWebConnect.QueryArg[3]
            {
        new ClientWebConnect.QueryArg()
        {
          Name = nameof (filtreProduit),
          Value = (object) filtreProduit
        },
        new ClientWebConnect.QueryArg()
        {
          Name = nameof (derniereModification),
          Value = (object) derniereModification
        },
        new ClientWebConnect.QueryArg()
        {
          Name = nameof (pager),
          Value = (object) pager
        }
            });
            if (this._AuthRequestInfo != null)
                await this.AuthenticateAsync(ct).ConfigureAwait(false);
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.CreateHttp(completeURL);
            webRequest.Method = "GET";
            webRequest.KeepAlive = true;
            // Example: with _DefaultTimeout at 30000 and no per-call timeout, both limits stay at
            // 30000 ms.
            webRequest.Timeout = this._DefaultTimeout;
            webRequest.ReadWriteTimeout = webRequest.Timeout;
            webRequest.ContinueTimeout = 0;
            webRequest.UserAgent = this._UserAgent;
            webRequest.Accept = "application/json";
            webRequest.AllowAutoRedirect = false;
            if (this._CustomCertValidation)
                webRequest.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    webRequest.Timeout = apiArgs.Timeout.Value;
                    webRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                bool? readStreamBuffering = apiArgs.AllowReadStreamBuffering;
                if (readStreamBuffering.HasValue)
                {
                    HttpWebRequest httpWebRequest = webRequest;
                    readStreamBuffering = apiArgs.AllowReadStreamBuffering;
                    int num3 = readStreamBuffering.Value ? 1 : 0;
                    httpWebRequest.AllowReadStreamBuffering = num3 != 0;
                }
                readStreamBuffering = apiArgs.AllowWriteStreamBuffering;
                if (readStreamBuffering.HasValue)
                {
                    HttpWebRequest httpWebRequest = webRequest;
                    readStreamBuffering = apiArgs.AllowWriteStreamBuffering;
                    int num2 = readStreamBuffering.Value ? 1 : 0;
                    httpWebRequest.AllowWriteStreamBuffering = num2 != 0;
                }
            }
            ClientWebConnect.AuthInfo authInfo = this._AuthInfo;
            if (authInfo != null && authInfo.Value != null)
                webRequest.Headers.Add(authInfo.Header, authInfo.Value);
            try
            {
                HttpWebResponse httpWebResponse;
                // The response stays open only inside this block; nothing returned may depend on
                // reading it later.
                using (httpWebResponse = (await webRequest.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        this.FillTransferInfo(apiArgs.XferInfo, httpWebResponse);
                    return await this.HandleHttpResponseAsync<PagedResult<WebConnectCategorieComplete>>(httpWebResponse, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException ex)
            {
                // When the failure produced no HTTP response, the cast yields null and that null
                // is what the error handler gets.
                await this.HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
            finally
            {
                webRequest = (HttpWebRequest)null;
                completeURL = null;
            }
        }
    }
}

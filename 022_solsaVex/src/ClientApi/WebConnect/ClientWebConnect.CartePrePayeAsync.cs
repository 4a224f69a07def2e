/*
 * Sends authenticated HTTP GET calls to four JSON endpoints and returns each reply as a typed
 * result: one client by identifier, one prepaid card by its code, and two paged lists filtered by
 * a last-modification date. Each method follows the same path. It builds the URL with
 * GetCompleteURL, authenticates first when _AuthRequestInfo is set, and sets up an HttpWebRequest
 * from the class defaults, with the per-call apiArgs overriding them. It then adds the stored auth
 * header, sends the request, and passes the response to HandleHttpResponseAsync. Errors go to
 * HandleHttpErrorsAsync before the original exception is rethrown. The methods share the partial
 * class's fields: _AuthRequestInfo, _AuthInfo, _DefaultTimeout, _UserAgent and
 * _CustomCertValidation.
 */
#pragma warning disable 1591

namespace solsaVex.ClientApi.WebConnect
{

    #region AllWebConnect


    #region WebConnect Clients

    public partial class ClientWebConnect : RepClient.Api.IApiClient, System.IDisposable
    {

        /// <param name="apiArgs">
        /// This can be set to pass in advanced API settings for each API operation
        /// such as timeout, redirection and authentication override behavior.
        /// </param>
        public async System.Threading.Tasks.Task<torbeZo.MetierClient.WebConnectClient>
        ClientsGet(
           torbeZo.MetierClient.WebConnectClientId id,
            System.Threading.CancellationToken ct,
        TemplateObjet.API.RestJsonApiArgs apiArgs)
        {
            // Fetches one client. The identifier goes into the query string under the name "id",
            // and the reply is turned into a WebConnectClient.
            string url = GetCompleteURL("Clients/Client", new QueryArg { Name = "id", Value = id });
            // Authentication runs before the request is built and before _AuthInfo is read further
            // down, so any value the authentication step stores there is used for this same call.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            var request = System.Net.WebRequest.CreateHttp(url);
            request.Method = "GET";
            request.KeepAlive = true;
            // Timeout covers getting the response and ReadWriteTimeout covers stream reads and
            // writes, both in milliseconds; both start from the class-wide default.
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            // A zero ContinueTimeout means the request does not wait for a 100-Continue reply
            // before sending.
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            // Redirects are not followed, so a 3xx reply is handled by this client code rather
            // than by HttpWebRequest.
            request.AllowAutoRedirect = false;


            // The custom certificate check is attached only to this request, not process-wide, and
            // only when the class flag is on.
            if (this._CustomCertValidation)
                request.ServerCertificateValidationCallback = CustomCertificateValidation;

            // A null apiArgs keeps every default set above. Each override applies only when its
            // nullable value is present.
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {

                    // One value sets both timeouts: apiArgs.Timeout = 5000 gives Timeout = 5000
                    // and ReadWriteTimeout = 5000, replacing _DefaultTimeout for this call only.
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }

                if (apiArgs.AllowReadStreamBuffering.HasValue)
                {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }

                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }

            }

            // The field is copied into a local so that Header and Value come from the same object
            // even if _AuthInfo is replaced during the call.
            AuthInfo authInfo = _AuthInfo;
            if (authInfo != null)
            {
                // When the stored value is null, no auth header is sent at all and the request
                // goes out unauthenticated.
                if (authInfo.Value != null)
                    request.Headers.Add(authInfo.Header, authInfo.Value);
            }
            try
            {

                // The cast holds because CreateHttp made an HttpWebRequest. HttpWebRequest raises
                // a WebException for error status codes, which the catch below handles.
                using (System.Net.HttpWebResponse responseMessage = (System.Net.HttpWebResponse) await request.GetResponseAsync().ConfigureAwait(false))
                {
                    // Transfer details are recorded from the open response before it is read and
                    // disposed, and only when the caller asked for them.
                    if (apiArgs != null)
                    {
                        if (apiArgs.XferInfo != null)
                        {
                            this.FillTransferInfo(apiArgs.XferInfo, responseMessage);
                        }
                    }
                    // The await stays inside the using block, so the response is read before it is
                    // disposed.
                    return await HandleHttpResponseAsync<torbeZo.MetierClient.WebConnectClient>(responseMessage, apiArgs).ConfigureAwait(false);

                }
            }
            catch (System.Net.WebException webEx)
            {
                // For failures with no HTTP reply, such as a timeout or a refused connection,
                // webEx.Response is null, and null is what the error handler receives.
                await HandleHttpErrorsAsync(webEx.Response as System.Net.HttpWebResponse).ConfigureAwait(false);
                // If the handler returns normally, the original WebException is rethrown with its
                // stack trace, so the caller still sees the failure.
                throw; 
            }

        }

        #region ClientReference

        /// <param name="apiArgs">
        /// This can be set to pass in advanced API settings for each API operation
        /// such as timeout, redirection and authentication override behavior.
        /// </param>
        public async System.Threading.Tasks.Task<evroBex.MetierCPCarte.WebConnectCartePrePayeeClient>
        ClientsCartePrePayeGet(
           string codeCarte,
            System.Threading.CancellationToken ct,
        TemplateObjet.API.RestJsonApiArgs apiArgs)
        {
            // Fetches one prepaid card. The card code goes into the query under "codeCarte", and
            // the reply is turned into a WebConnectCartePrePayeeClient.
            string url = GetCompleteURL("Clients/CartePrePaye", new QueryArg { Name = "codeCarte", Value = codeCarte });
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            var request = System.Net.WebRequest.CreateHttp(url);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;


            if (this._CustomCertValidation)
                request.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null)
            {
                // The same per-call override as in ClientsGet: a present value replaces both the
                // response and stream timeouts.
                if (apiArgs.Timeout.HasValue)
                {

                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }

                if (apiArgs.AllowReadStreamBuffering.HasValue)
                {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }

                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }

            }

            // The same snapshot of the stored auth header applies here, taken after the optional
            // authentication step above.
            AuthInfo authInfo = _AuthInfo;
            if (authInfo != null)
            {
                if (authInfo.Value != null)
                    request.Headers.Add(authInfo.Header, authInfo.Value);
            }
            try
            {

                using (System.Net.HttpWebResponse responseMessage = (System.Net.HttpWebResponse) await request.GetResponseAsync().ConfigureAwait(false))
                {
                    if (apiArgs != null)
                    {
                        if (apiArgs.XferInfo != null)
                        {
                            this.FillTransferInfo(apiArgs.XferInfo, responseMessage);
                        }
                    }
                    // The response stays open until this await finishes reading it into the
                    // prepaid-card type.
                    return await HandleHttpResponseAsync<evroBex.MetierCPCarte.WebConnectCartePrePayeeClient>(responseMessage, apiArgs).ConfigureAwait(false);

                }
            }
            catch (System.Net.WebException webEx)
            {
                // A null response is passed on when the failure had no HTTP reply, and the rethrow
                // below keeps the original exception.
                await HandleHttpErrorsAsync(webEx.Response as System.Net.HttpWebResponse).ConfigureAwait(false);
                throw; 
            }

        }

        /// <param name="apiArgs">
        /// This can be set to pass in advanced API settings for each API operation
        /// such as timeout, redirection and authentication override behavior.
        /// </param>
        public async System.Threading.Tasks.Task<WebServiceCore.SQL.PagedResult<evroBex.MetierCPCarte.WebConnectCartePrePayeeClient>>
        ClientsCartePrePayesGet(
           System.Nullable<System.DateTime> derniereModifDate,
        WebServiceCore.SQL.PagerConfig pager,
            System.Threading.CancellationToken ct,
        TemplateObjet.API.RestJsonApiArgs apiArgs)
        {
            // Lists prepaid cards page by page. Both the nullable date and the pager settings go
            // to GetCompleteURL as query arguments named "derniereModifDate" and "pager", and a
            // null date is passed on unchanged.
            string url = GetCompleteURL("Clients/CartePrePayes", new QueryArg { Name = "derniereModifDate", Value = derniereModifDate }, new QueryArg { Name = "pager", Value = pager });
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            var request = System.Net.WebRequest.CreateHttp(url);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;


            if (this._CustomCertValidation)
                request.ServerCertificateValidationCallback = CustomCertificateValidation;

            // Per-call settings apply here exactly as in the single-item calls, so a large page
            // can be given a longer timeout through apiArgs alone.
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {

                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }

                if (apiArgs.AllowReadStreamBuffering.HasValue)
                {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }

                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }

            }

            AuthInfo authInfo = _AuthInfo;
            if (authInfo != null)
            {
                if (authInfo.Value != null)
                    request.Headers.Add(authInfo.Header, authInfo.Value);
            }
            try
            {

                // A non-success status surfaces as a WebException here instead of a response
                // object.
                using (System.Net.HttpWebResponse responseMessage = (System.Net.HttpWebResponse) await request.GetResponseAsync().ConfigureAwait(false))
                {
                    if (apiArgs != null)
                    {
                        if (apiArgs.XferInfo != null)
                        {
                            this.FillTransferInfo(apiArgs.XferInfo, responseMessage);
                        }
                    }
                    // The result is a PagedResult wrapping the prepaid-card items, built from the
                    // open response.
                    return await HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<evroBex.MetierCPCarte.WebConnectCartePrePayeeClient>>(responseMessage, apiArgs).ConfigureAwait(false);

                }
            }
            catch (System.Net.WebException webEx)
            {
                // The same error path as the other calls: the handler runs first, then the
                // original exception is rethrown.
                await HandleHttpErrorsAsync(webEx.Response as System.Net.HttpWebResponse).ConfigureAwait(false);
                throw; 
            }

        }

        /// <param name="apiArgs">
        /// This can be set to pass in advanced API settings for each API operation
        /// such as timeout, redirection and authentication override behavior.
        /// </param>
        public async System.Threading.Tasks.Task<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.Vente.MetierBon.WebConnectBonClient>>
        ClientsBonsGet(
           System.Nullable<System.DateTime> derniereModifDate,
        WebServiceCore.SQL.PagerConfig pager,
            System.Threading.CancellationToken ct,
        TemplateObjet.API.RestJsonApiArgs apiArgs)
        {
            // Lists the Clients/Bons items by page. It takes the same date filter and pager query
            // arguments as the prepaid-card list, and differs only in endpoint and item type.
            string url = GetCompleteURL("Clients/Bons", new QueryArg { Name = "derniereModifDate", Value = derniereModifDate }, new QueryArg { Name = "pager", Value = pager });
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            var request = System.Net.WebRequest.CreateHttp(url);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;


            if (this._CustomCertValidation)
                request.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {

                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }

                if (apiArgs.AllowReadStreamBuffering.HasValue)
                {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }

                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }

            }

            // The auth header snapshot is taken after the optional authentication step, as in the
            // other three methods.
            AuthInfo authInfo = _AuthInfo;
            if (authInfo != null)
            {
                if (authInfo.Value != null)
                    request.Headers.Add(authInfo.Header, authInfo.Value);
            }
            try
            {

                using (System.Net.HttpWebResponse responseMessage = (System.Net.HttpWebResponse) await request.GetResponseAsync().ConfigureAwait(false))
                {
                    if (apiArgs != null)
                    {
                        if (apiArgs.XferInfo != null)
                        {
                            this.FillTransferInfo(apiArgs.XferInfo, responseMessage);
                        }
                    }
                    // The response is turned into a PagedResult of WebConnectBonClient while it is
                    // still open inside the using block.
                    return await HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<ralrifen_GestionStock.Metier.Vente.MetierBon.WebConnectBonClient>>(responseMessage, apiArgs).ConfigureAwait(false);

                }
            }
            catch (System.Net.WebException webEx)
            {
                // Whether or not the error handler throws, the caller never gets a result from a
                // failed request: either the handler's exception or the rethrown WebException
                // propagates.
                await HandleHttpErrorsAsync(webEx.Response as System.Net.HttpWebResponse).ConfigureAwait(false);
                throw; 
            }

        }
        #endregion

        #endregion
    #endregion
    }


    #pragma warning restore 1591
}
#pragma warning restore 1591

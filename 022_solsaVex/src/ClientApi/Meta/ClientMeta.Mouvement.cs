/*
 * Sends REST calls to a set of endpoints, each exposed as a synchronous method and an awaitable
 * method that follow the same steps. Each method builds the URL from a relative path through
 * GetCompleteURL and authenticates first when _AuthRequestInfo is set. It then configures a new
 * HttpWebRequest from instance defaults (_DefaultTimeout, _UserAgent, _CustomCertValidation) and
 * the optional per-call RestJsonApiArgs, and adds the header held in _AuthInfo. PUT and POST
 * methods send their argument as the body, while the GET method passes its arguments in the query
 * string. Each response is either only status-checked or converted by HandleHttpResponse, and a
 * WebException goes to the error handler and is then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using RepClient.Api;
using System.Runtime.CompilerServices;
using TemplateObjet.API;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
namespace solsaVex.ClientApi.Meta
{
    public partial class ClientMeta : IApiClient, IDisposable
    {
        
        #region Client/Clients
        
        /// <summary>
        /// Client/Clients
        /// </summary>
        public void ClientPutClients(global::System.Collections.Generic.List<global::torbeZo.MetierClient.Client> Clients, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // The path has no query arguments here; the whole list travels in the request body
            // instead of the URL.
            string _uri = GetCompleteURL("Client/Clients");
            // Authentication runs only when _AuthRequestInfo is set, and it runs before _AuthInfo
            // is read further down, so a header produced by this call can go on this same request.
            // The cancellation token reaches only this step; it is not passed to the request or to
            // the response wait.
            if (_AuthRequestInfo != null) Authenticate(ct);
            // A new request object is created on every call, so no per-request setting carries
            // over between calls; only the underlying connection can be reused through KeepAlive.
            System.Net.HttpWebRequest _req = WebRequest.CreateHttp(_uri);
            _req.Method = "PUT";
            // KeepAlive lets the connection stay open for later requests to the same host instead
            // of being closed after this exchange.
            _req.KeepAlive = true;
            // Both limits are in milliseconds and start equal. For example, if _DefaultTimeout
            // were 30000, both Timeout and ReadWriteTimeout stay at 30000 unless apiArgs.Timeout
            // replaces them below.
            _req.Timeout = _DefaultTimeout;
            _req.ReadWriteTimeout = _req.Timeout;
            // A zero ContinueTimeout means the request does not wait for an interim 100 Continue
            // reply. This matches Expect100Continue being switched off before the body is sent.
            _req.ContinueTimeout = 0;
            _req.UserAgent = _UserAgent;
            // Accept only tells the server which response format is wanted. It has no effect on
            // how the body is encoded.
            _req.Accept = "application/json";
            // Redirect responses are not followed, so the body is never re-sent to another
            // location on its own. Any 3xx reply is left to the response and error handling below.
            _req.AllowAutoRedirect = false;
            // The instance callback replaces the platform's certificate validation only when
            // _CustomCertValidation is set. Otherwise the default checks apply.
            if (_CustomCertValidation)
                _req.ServerCertificateValidationCallback = CustomCertificateValidation;
            // With a null apiArgs, every value set above stays in force. Each override is applied
            // independently: for example, Timeout = 5000 with AllowReadStreamBuffering unset
            // changes both timeouts to 5000 and leaves read buffering as it was.
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    // Both timeouts are overridden together, which keeps them equal just as the
                    // defaults are.
                    _req.Timeout = apiArgs.Timeout.Value;
                    _req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                // The buffering flags are copied only when the caller supplies them. An unset
                // value keeps HttpWebRequest's own default.
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    _req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    _req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            // _AuthInfo is copied into a local once, so the null checks and the header values
            // below all come from the same object even if the field is replaced during the call.
            AuthInfo _a = _AuthInfo;
            // The header is added only when both the AuthInfo and its Value are present. Without
            // them, the request goes out with no auth header.
            if (_a != null && _a.Value != null)
                _req.Headers.Add(_a.Header, _a.Value);
            // ServicePoint is shared by requests to the same endpoint, so this setting also
            // affects other requests that use that ServicePoint. With it off, the body is sent at
            // once without a 100 Continue handshake.
            _req.ServicePoint.Expect100Continue = false;
            // The body is handed over only after every header and property is set. This call sits
            // outside the try block, so a WebException raised while sending skips HandleHttpErrors
            // and propagates unchanged.
            SendRequestBody(_req, Clients);
            try
            {
                // HttpWebRequest raises WebException for error statuses, so reaching the block
                // body implies a response was obtained. The using block disposes the response on
                // every exit path and releases the connection.
                using (HttpWebResponse _res = _req.GetResponse() as HttpWebResponse)
                {
                    // Transfer details are copied before the status is examined, so the caller's
                    // XferInfo is filled even when the status handling that follows throws.
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, _res);

                    // The method returns nothing, so the response only goes through status
                    // handling and no result is produced.
                    HandleHttpErrors(_res);

                }
            }
            catch (WebException ex)
            {
                // ex.Response is null when the failure produced no HTTP response, for example a
                // connection failure or a timeout, and that null is what HandleHttpErrors
                // receives.
                HandleHttpErrors(ex.Response as HttpWebResponse);
                // A bare throw keeps the original stack trace. If HandleHttpErrors returns
                // normally, the caller still gets the WebException, so a failed exchange never
                // ends as a normal return.
                throw;
            }
        }
        /// <summary>
        /// Client/Clients
        /// </summary>
        public async Task ClientPutClientsAsync(global::System.Collections.Generic.List<global::torbeZo.MetierClient.Client> Clients, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            string _uri = GetCompleteURL("Client/Clients");
            // Same path as the synchronous method, but authentication is awaited with the token.
            // ConfigureAwait(false) lets each continuation run without returning to the caller's
            // synchronization context.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            System.Net.HttpWebRequest _req = WebRequest.CreateHttp(_uri);
            _req.Method = "PUT";
            _req.KeepAlive = true;
            _req.Timeout = _DefaultTimeout;
            _req.ReadWriteTimeout = _req.Timeout;
            _req.ContinueTimeout = 0;
            _req.UserAgent = _UserAgent;
            _req.Accept = "application/json";
            _req.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                _req.ServerCertificateValidationCallback = CustomCertificateValidation;
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    _req.Timeout = apiArgs.Timeout.Value;
                    _req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    _req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    _req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo _a = _AuthInfo;
            if (_a != null && _a.Value != null)
                _req.Headers.Add(_a.Header, _a.Value);
            _req.ServicePoint.Expect100Continue = false;
            // As in the synchronous method, sending happens before the try, so failures while
            // sending are not routed through the error handler.
            await SendRequestBodyAsync(_req, Clients).ConfigureAwait(false);
            try
            {
                // The response is awaited, cast the same way and disposed by the using block once
                // status handling finishes.
                using (HttpWebResponse _res = await _req.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, _res);

                    // This is the awaitable counterpart of the synchronous status check, awaited
                    // so the response stays open until it completes.
                    await HandleHttpErrorsAsync(_res).ConfigureAwait(false);

                }
            }
            catch (WebException ex)
            {
                // The await inside the catch lets the asynchronous error handler finish before the
                // original exception is rethrown.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        #endregion

        #region Mouvement/Mouvement
        
        /// <summary>
        /// Mouvement/Mouvement
        /// </summary>
        public global::ralrifen_GestionStock.Metier.Mouvement.MetierEntrer.Mouvement MouvementPostMouvement(global::System.String TaxMax, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // POST and PUT target the same "Mouvement/Mouvement" path, and only the HTTP verb and
            // the body distinguish them.
            string _uri = GetCompleteURL("Mouvement/Mouvement");
            if (_AuthRequestInfo != null) Authenticate(ct);
            System.Net.HttpWebRequest _req = WebRequest.CreateHttp(_uri);
            // POST is the only verb in this group whose reply is converted into a result object.
            _req.Method = "POST";
            _req.KeepAlive = true;
            _req.Timeout = _DefaultTimeout;
            _req.ReadWriteTimeout = _req.Timeout;
            _req.ContinueTimeout = 0;
            _req.UserAgent = _UserAgent;
            _req.Accept = "application/json";
            _req.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                _req.ServerCertificateValidationCallback = CustomCertificateValidation;
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    _req.Timeout = apiArgs.Timeout.Value;
                    _req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    _req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    _req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo _a = _AuthInfo;
            if (_a != null && _a.Value != null)
                _req.Headers.Add(_a.Header, _a.Value);
            _req.ServicePoint.Expect100Continue = false;
            // The string argument is the entire request body rather than a query argument. Its
            // encoding on the wire is decided by SendRequestBody.
            SendRequestBody(_req, TaxMax);
            try
            {
                using (HttpWebResponse _res = _req.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, _res);

                    // HandleHttpResponse receives apiArgs as well as the response. Because the
                    // return sits inside the using block, the response is disposed only after the
                    // conversion has returned, so the conversion must read all it needs before
                    // then.
                    return HandleHttpResponse<global::ralrifen_GestionStock.Metier.Mouvement.MetierEntrer.Mouvement>(_res, apiArgs);

                }
            }
            catch (WebException ex)
            {
                // Error handling is the same as in the void methods: the handler gets the response
                // or null, and then the exception is rethrown.
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Mouvement/Mouvement
        /// </summary>
        public async Task<global::ralrifen_GestionStock.Metier.Mouvement.MetierEntrer.Mouvement> MouvementPostMouvementAsync(global::System.String TaxMax, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // The URL is built exactly as in the synchronous POST.
            string _uri = GetCompleteURL("Mouvement/Mouvement");
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            System.Net.HttpWebRequest _req = WebRequest.CreateHttp(_uri);
            _req.Method = "POST";
            _req.KeepAlive = true;
            _req.Timeout = _DefaultTimeout;
            _req.ReadWriteTimeout = _req.Timeout;
            _req.ContinueTimeout = 0;
            _req.UserAgent = _UserAgent;
            _req.Accept = "application/json";
            _req.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                _req.ServerCertificateValidationCallback = CustomCertificateValidation;
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    _req.Timeout = apiArgs.Timeout.Value;
                    _req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    _req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    _req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo _a = _AuthInfo;
            if (_a != null && _a.Value != null)
                _req.Headers.Add(_a.Header, _a.Value);
            _req.ServicePoint.Expect100Continue = false;
            // The string body is sent asynchronously, outside the try block.
            await SendRequestBodyAsync(_req, TaxMax).ConfigureAwait(false);
            try
            {
                // The awaited response is kept open by the using block while it is converted.
                using (HttpWebResponse _res = await _req.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, _res);

                    // Conversion is not awaited here: only the network steps are asynchronous, and
                    // the result is read synchronously from the open response.
                    return HandleHttpResponse<global::ralrifen_GestionStock.Metier.Mouvement.MetierEntrer.Mouvement>(_res, apiArgs);

                }
            }
            catch (WebException ex)
            {
                // On failure, the awaited error handler runs and the WebException is then
                // rethrown.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        /// <summary>
        /// Mouvement/Mouvement
        /// </summary>
        public void MouvementPutMouvement(global::ralrifen_GestionStock.Metier.Mouvement.MetierEntrer.Mouvement Mouvement, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // The path is shared with the POST above; this PUT sends a whole Mouvement object.
            string _uri = GetCompleteURL("Mouvement/Mouvement");
            if (_AuthRequestInfo != null) Authenticate(ct);
            System.Net.HttpWebRequest _req = WebRequest.CreateHttp(_uri);
            // PUT returns no result, so the reply is only checked for its status.
            _req.Method = "PUT";
            _req.KeepAlive = true;
            _req.Timeout = _DefaultTimeout;
            _req.ReadWriteTimeout = _req.Timeout;
            _req.ContinueTimeout = 0;
            _req.UserAgent = _UserAgent;
            _req.Accept = "application/json";
            _req.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                _req.ServerCertificateValidationCallback = CustomCertificateValidation;
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    _req.Timeout = apiArgs.Timeout.Value;
                    _req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    _req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    _req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo _a = _AuthInfo;
            if (_a != null && _a.Value != null)
                _req.Headers.Add(_a.Header, _a.Value);
            _req.ServicePoint.Expect100Continue = false;
            // The Mouvement object is passed as the body; a null argument is handed to
            // SendRequestBody unchanged.
            SendRequestBody(_req, Mouvement);
            try
            {
                using (HttpWebResponse _res = _req.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, _res);

                    // No reply content is returned to the caller.
                    HandleHttpErrors(_res);

                }
            }
            catch (WebException ex)
            {
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Mouvement/Mouvement
        /// </summary>
        public async Task MouvementPutMouvementAsync(global::ralrifen_GestionStock.Metier.Mouvement.MetierEntrer.Mouvement Mouvement, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // Same flow as the synchronous PUT, with awaited authentication, sending, response and
            // error handling.
            string _uri = GetCompleteURL("Mouvement/Mouvement");
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            System.Net.HttpWebRequest _req = WebRequest.CreateHttp(_uri);
            _req.Method = "PUT";
            _req.KeepAlive = true;
            _req.Timeout = _DefaultTimeout;
            _req.ReadWriteTimeout = _req.Timeout;
            _req.ContinueTimeout = 0;
            _req.UserAgent = _UserAgent;
            _req.Accept = "application/json";
            _req.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                _req.ServerCertificateValidationCallback = CustomCertificateValidation;
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    _req.Timeout = apiArgs.Timeout.Value;
                    _req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    _req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    _req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo _a = _AuthInfo;
            if (_a != null && _a.Value != null)
                _req.Headers.Add(_a.Header, _a.Value);
            _req.ServicePoint.Expect100Continue = false;
            // Sending is awaited before the response is requested, so the body is complete before
            // the reply is awaited.
            await SendRequestBodyAsync(_req, Mouvement).ConfigureAwait(false);
            try
            {
                using (HttpWebResponse _res = await _req.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, _res);

                    // The awaited status check runs with the response still open.
                    await HandleHttpErrorsAsync(_res).ConfigureAwait(false);

                }
            }
            catch (WebException ex)
            {
                // The WebException is rethrown after the asynchronous handler completes.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        #endregion

        #region Mouvement/Passage
        
        /// <summary>
        /// Mouvement/Passage
        /// </summary>
        public void MouvementPutPassage(global::System.Collections.Generic.List<global::ralrifen_GestionStock.Metier.MetierCompteurPassage.Passage> Passages, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // A list of Passage objects is sent to the "Mouvement/Passage" path in one request.
            string _uri = GetCompleteURL("Mouvement/Passage");
            if (_AuthRequestInfo != null) Authenticate(ct);
            System.Net.HttpWebRequest _req = WebRequest.CreateHttp(_uri);
            _req.Method = "PUT";
            _req.KeepAlive = true;
            _req.Timeout = _DefaultTimeout;
            _req.ReadWriteTimeout = _req.Timeout;
            _req.ContinueTimeout = 0;
            _req.UserAgent = _UserAgent;
            _req.Accept = "application/json";
            _req.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                _req.ServerCertificateValidationCallback = CustomCertificateValidation;
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    _req.Timeout = apiArgs.Timeout.Value;
                    _req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    _req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    _req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo _a = _AuthInfo;
            if (_a != null && _a.Value != null)
                _req.Headers.Add(_a.Header, _a.Value);
            _req.ServicePoint.Expect100Continue = false;
            // The whole list goes as a single body, so its size affects the write time that
            // ReadWriteTimeout limits.
            SendRequestBody(_req, Passages);
            try
            {
                using (HttpWebResponse _res = _req.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, _res);

                    // Status is checked and nothing is returned.
                    HandleHttpErrors(_res);

                }
            }
            catch (WebException ex)
            {
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Mouvement/Passage
        /// </summary>
        public async Task MouvementPutPassageAsync(global::System.Collections.Generic.List<global::ralrifen_GestionStock.Metier.MetierCompteurPassage.Passage> Passages, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // Asynchronous counterpart of MouvementPutPassage with the same URL and verb.
            string _uri = GetCompleteURL("Mouvement/Passage");
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            System.Net.HttpWebRequest _req = WebRequest.CreateHttp(_uri);
            _req.Method = "PUT";
            _req.KeepAlive = true;
            _req.Timeout = _DefaultTimeout;
            _req.ReadWriteTimeout = _req.Timeout;
            _req.ContinueTimeout = 0;
            _req.UserAgent = _UserAgent;
            _req.Accept = "application/json";
            _req.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                _req.ServerCertificateValidationCallback = CustomCertificateValidation;
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    _req.Timeout = apiArgs.Timeout.Value;
                    _req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    _req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    _req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo _a = _AuthInfo;
            if (_a != null && _a.Value != null)
                _req.Headers.Add(_a.Header, _a.Value);
            _req.ServicePoint.Expect100Continue = false;
            // The list is sent asynchronously before the response is awaited.
            await SendRequestBodyAsync(_req, Passages).ConfigureAwait(false);
            try
            {
                using (HttpWebResponse _res = await _req.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, _res);

                    // Status-only handling, awaited.
                    await HandleHttpErrorsAsync(_res).ConfigureAwait(false);

                }
            }
            catch (WebException ex)
            {
                // Error path identical to the other asynchronous methods.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        #endregion

        #region Mouvement/Stock
        
        /// <summary>
        /// Mouvement/Stock
        /// </summary>
        public void MouvementPutStock(global::ralrifen_GestionStock.Metier.Mouvement.MetierEntrer.RefStocks Stocks, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // The RefStocks argument is sent as the body to "Mouvement/Stock".
            string _uri = GetCompleteURL("Mouvement/Stock");
            if (_AuthRequestInfo != null) Authenticate(ct);
            System.Net.HttpWebRequest _req = WebRequest.CreateHttp(_uri);
            _req.Method = "PUT";
            _req.KeepAlive = true;
            _req.Timeout = _DefaultTimeout;
            _req.ReadWriteTimeout = _req.Timeout;
            _req.ContinueTimeout = 0;
            _req.UserAgent = _UserAgent;
            _req.Accept = "application/json";
            _req.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                _req.ServerCertificateValidationCallback = CustomCertificateValidation;
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    _req.Timeout = apiArgs.Timeout.Value;
                    _req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    _req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    _req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo _a = _AuthInfo;
            if (_a != null && _a.Value != null)
                _req.Headers.Add(_a.Header, _a.Value);
            _req.ServicePoint.Expect100Continue = false;
            // The body is sent outside the try block, like every other body-carrying method here.
            SendRequestBody(_req, Stocks);
            try
            {
                using (HttpWebResponse _res = _req.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, _res);

                    // Status-only handling; no stock data is returned.
                    HandleHttpErrors(_res);

                }
            }
            catch (WebException ex)
            {
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Mouvement/Stock
        /// </summary>
        public async Task MouvementPutStockAsync(global::ralrifen_GestionStock.Metier.Mouvement.MetierEntrer.RefStocks Stocks, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // Asynchronous counterpart using the same path and verb.
            string _uri = GetCompleteURL("Mouvement/Stock");
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            System.Net.HttpWebRequest _req = WebRequest.CreateHttp(_uri);
            _req.Method = "PUT";
            _req.KeepAlive = true;
            _req.Timeout = _DefaultTimeout;
            _req.ReadWriteTimeout = _req.Timeout;
            _req.ContinueTimeout = 0;
            _req.UserAgent = _UserAgent;
            _req.Accept = "application/json";
            _req.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                _req.ServerCertificateValidationCallback = CustomCertificateValidation;
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    _req.Timeout = apiArgs.Timeout.Value;
                    _req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    _req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    _req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo _a = _AuthInfo;
            if (_a != null && _a.Value != null)
                _req.Headers.Add(_a.Header, _a.Value);
            _req.ServicePoint.Expect100Continue = false;
            // The RefStocks body is written asynchronously.
            await SendRequestBodyAsync(_req, Stocks).ConfigureAwait(false);
            try
            {
                using (HttpWebResponse _res = await _req.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, _res);

                    // Awaited status check on the open response.
                    await HandleHttpErrorsAsync(_res).ConfigureAwait(false);

                }
            }
            catch (WebException ex)
            {
                // Handler awaited, then the original exception is rethrown.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        #endregion

        #region Mouvement/Vente
        
        /// <summary>
        /// Mouvement/Vente
        /// </summary>
        public void MouvementPutVente(global::evroBex.MetierDebit.Ticket Ticket, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // A Ticket object is sent to "Mouvement/Vente".
            string _uri = GetCompleteURL("Mouvement/Vente");
            if (_AuthRequestInfo != null) Authenticate(ct);
            System.Net.HttpWebRequest _req = WebRequest.CreateHttp(_uri);
            _req.Method = "PUT";
            _req.KeepAlive = true;
            _req.Timeout = _DefaultTimeout;
            _req.ReadWriteTimeout = _req.Timeout;
            _req.ContinueTimeout = 0;
            _req.UserAgent = _UserAgent;
            _req.Accept = "application/json";
            _req.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                _req.ServerCertificateValidationCallback = CustomCertificateValidation;
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    _req.Timeout = apiArgs.Timeout.Value;
                    _req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    _req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    _req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo _a = _AuthInfo;
            if (_a != null && _a.Value != null)
                _req.Headers.Add(_a.Header, _a.Value);
            _req.ServicePoint.Expect100Continue = false;
            // The Ticket is the entire body.
            SendRequestBody(_req, Ticket);
            try
            {
                using (HttpWebResponse _res = _req.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, _res);

                    // Status-only handling; the method returns nothing.
                    HandleHttpErrors(_res);

                }
            }
            catch (WebException ex)
            {
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Mouvement/Vente
        /// </summary>
        public async Task MouvementPutVenteAsync(global::evroBex.MetierDebit.Ticket Ticket, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // Asynchronous counterpart with the same path and verb.
            string _uri = GetCompleteURL("Mouvement/Vente");
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            System.Net.HttpWebRequest _req = WebRequest.CreateHttp(_uri);
            _req.Method = "PUT";
            _req.KeepAlive = true;
            _req.Timeout = _DefaultTimeout;
            _req.ReadWriteTimeout = _req.Timeout;
            _req.ContinueTimeout = 0;
            _req.UserAgent = _UserAgent;
            _req.Accept = "application/json";
            _req.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                _req.ServerCertificateValidationCallback = CustomCertificateValidation;
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    _req.Timeout = apiArgs.Timeout.Value;
                    _req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    _req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    _req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo _a = _AuthInfo;
            if (_a != null && _a.Value != null)
                _req.Headers.Add(_a.Header, _a.Value);
            _req.ServicePoint.Expect100Continue = false;
            // The Ticket body is sent asynchronously before the response is awaited.
            await SendRequestBodyAsync(_req, Ticket).ConfigureAwait(false);
            try
            {
                using (HttpWebResponse _res = await _req.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, _res);

                    // Awaited status check.
                    await HandleHttpErrorsAsync(_res).ConfigureAwait(false);

                }
            }
            catch (WebException ex)
            {
                // Awaited handler, then rethrow.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        #endregion

        #region Referencier/Modele
        
        /// <summary>
        /// Referencier/Modele
        /// </summary>
        public global::System.Collections.Generic.List<global::ralrifen_GestionStock.Metier.Mouvement.MetierModele.Modele> ReferencierGetModele(global::norroZo.MetaCentral.EtatServeur EtatServeur, global::System.String Gencod, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // Both parameters go into the query instead of a body, in this order under the names
            // "EtatServeur" and "Gencod". The values are passed as objects, so their formatting in
            // the URL is decided by GetCompleteURL.
            var _args = new QueryArg[]
            {   new QueryArg { Name = "EtatServeur", Value = EtatServeur }
                , new QueryArg { Name = "Gencod", Value = Gencod }
            };
            // The query-bearing URL is built before authentication, unlike the body methods, which
            // do not need query arguments.
            string _uri = GetCompleteURL("Referencier/Modele", _args);
            if (_AuthRequestInfo != null) Authenticate(ct);
            System.Net.HttpWebRequest _req = WebRequest.CreateHttp(_uri);
            // GET carries no body, so SendRequestBody is never called and Expect100Continue is
            // left untouched in this method.
            _req.Method = "GET";
            _req.KeepAlive = true;
            _req.Timeout = _DefaultTimeout;
            _req.ReadWriteTimeout = _req.Timeout;
            _req.ContinueTimeout = 0;
            _req.UserAgent = _UserAgent;
            _req.Accept = "application/json";
            _req.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                _req.ServerCertificateValidationCallback = CustomCertificateValidation;
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    _req.Timeout = apiArgs.Timeout.Value;
                    _req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    _req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    _req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo _a = _AuthInfo;
            if (_a != null && _a.Value != null)
                _req.Headers.Add(_a.Header, _a.Value);
            // With no separate send step, the request is first transmitted by GetResponse inside
            // the try block, so connection failures here do pass through HandleHttpErrors.
            try
            {
                using (HttpWebResponse _res = _req.GetResponse() as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, _res);

                    // The reply is converted into a list of Modele; the response is disposed only
                    // after the conversion returns.
                    return HandleHttpResponse<global::System.Collections.Generic.List<global::ralrifen_GestionStock.Metier.Mouvement.MetierModele.Modele>>(_res, apiArgs);

                }
            }
            catch (WebException ex)
            {
                // Same error path: the handler gets the response or null, and then the exception
                // is rethrown.
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Referencier/Modele
        /// </summary>
        public async Task<global::System.Collections.Generic.List<global::ralrifen_GestionStock.Metier.Mouvement.MetierModele.Modele>> ReferencierGetModeleAsync(global::norroZo.MetaCentral.EtatServeur EtatServeur, global::System.String Gencod, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // The query arguments are built the same way as in the synchronous GET.
            var _args = new QueryArg[]
            {   new QueryArg { Name = "EtatServeur", Value = EtatServeur }
                , new QueryArg { Name = "Gencod", Value = Gencod }
            };
            string _uri = GetCompleteURL("Referencier/Modele", _args);
            // Authentication is awaited only when _AuthRequestInfo is set, after the URL is built.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            System.Net.HttpWebRequest _req = WebRequest.CreateHttp(_uri);
            _req.Method = "GET";
            _req.KeepAlive = true;
            _req.Timeout = _DefaultTimeout;
            _req.ReadWriteTimeout = _req.Timeout;
            _req.ContinueTimeout = 0;
            _req.UserAgent = _UserAgent;
            _req.Accept = "application/json";
            _req.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                _req.ServerCertificateValidationCallback = CustomCertificateValidation;
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    _req.Timeout = apiArgs.Timeout.Value;
                    _req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    _req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    _req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo _a = _AuthInfo;
            if (_a != null && _a.Value != null)
                _req.Headers.Add(_a.Header, _a.Value);
            // The try block covers the whole exchange, because there is no body to send first.
            try
            {
                using (HttpWebResponse _res = await _req.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, _res);

                    // Conversion runs synchronously on the awaited, still-open response.
                    return HandleHttpResponse<global::System.Collections.Generic.List<global::ralrifen_GestionStock.Metier.Mouvement.MetierModele.Modele>>(_res, apiArgs);

                }
            }
            catch (WebException ex)
            {
                // The handler is awaited and the WebException is then rethrown.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        #endregion
    }
}

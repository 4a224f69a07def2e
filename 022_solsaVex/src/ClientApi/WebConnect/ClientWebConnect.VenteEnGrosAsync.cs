/*
 * Sends wholesale-sale and sale requests to a JSON REST service and returns the deserialized
 * reply. Each method runs the same sequence: build the URL with GetCompleteURL, run
 * AuthenticateAsync when _AuthRequestInfo is set, configure an HttpWebRequest from the shared
 * defaults (_DefaultTimeout, _UserAgent, _CustomCertValidation), apply any per-call
 * RestJsonApiArgs overrides, and add the header held in _AuthInfo. The POST methods then write the
 * body with SendRequestBodyAsync. Finally each method reads the response, fills the optional
 * transfer info and hands the response to HandleHttpResponseAsync. A WebException is first passed
 * to HandleHttpErrorsAsync and then rethrown.
 */
using System;
using System.IO.Compression;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RepClient.Api;
using TemplateObjet.API;
using System.Xml.Serialization;

namespace solsaVex.ClientApi.WebConnect
{
    public partial class ClientWebConnect : IApiClient, IDisposable
    {
        /// <summary>
        /// Posts the creation payload to Stocks/VenteEnGros and returns the parsed
        /// WebConnectVenteEnGros. The token reaches only the authentication step, not the HTTP
        /// exchange itself.
        /// </summary>
        public async Task<ralrifen_GestionStock.Metier.Mouvement.MetierMvt.WebConnectVenteEnGros> StockVenteEnGrosAsync(ralrifen_GestionStock.Metier.Mouvement.MetierMvt.WebConnectVenteEnGrosCreation venteEnGros, RestJsonApiArgs apiArgs = null, CancellationToken ct = default(CancellationToken)) {
            var op = GetCompleteURL("Stocks/VenteEnGros");
            // Authentication runs before the request is built, so it has finished before _AuthInfo
            // is read for the header further down.
            if(_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            var req = WebRequest.CreateHttp(op);
            req.Method = "POST";
            req.KeepAlive = true;
            req.Timeout = _DefaultTimeout; //in milliseconds!!!
            req.ReadWriteTimeout = req.Timeout; //in milliseconds!!!
            // With ContinueTimeout at 0 and Expect100Continue off, the body is sent straight away
            // instead of waiting for a 100-Continue reply.
            req.ContinueTimeout = 0;
            req.UserAgent = _UserAgent;
            req.Accept = "application/json";
            // Redirects are not followed, so a 3xx reply comes back to this client rather than
            // being re-sent elsewhere.
            req.AllowAutoRedirect = false;
            if(_CustomCertValidation)
                req.ServerCertificateValidationCallback = CustomCertificateValidation;
            // Only values that are set override the defaults. For example, with _DefaultTimeout
            // 100000 and apiArgs.Timeout 5000, both Timeout and ReadWriteTimeout end up as 5000.
            if(apiArgs != null) {
                if(apiArgs.Timeout.HasValue) {
                    req.Timeout = apiArgs.Timeout.Value; //in milliseconds!!!
                    req.ReadWriteTimeout = apiArgs.Timeout.Value; //in milliseconds!!!
                }
                if(apiArgs.AllowReadStreamBuffering.HasValue)
                    req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if(apiArgs.AllowWriteStreamBuffering.HasValue)
                    req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            // The field is read once into a local, so the null checks and the header that is added
            // all use the same AuthInfo object.
            AuthInfo auth = _AuthInfo;
            if(auth != null && auth.Value != null)
                req.Headers.Add(auth.Header, auth.Value);
            // This is set on the ServicePoint, which HttpWebRequest shares among requests to the
            // same host, so it is not limited to this request.
            req.ServicePoint.Expect100Continue = false;
            // The body is written outside the try, so a failure while sending skips
            // HandleHttpErrorsAsync and propagates directly.
            await SendRequestBodyAsync(req, venteEnGros).ConfigureAwait(false);
            try {
                // The `as` cast yields null if the response is not an HttpWebResponse, which is
                // why disposal below uses ?. on it.
                HttpWebResponse res = (await req.GetResponseAsync().ConfigureAwait(false))as HttpWebResponse;
                try {
                    // Transfer details are recorded before the body is consumed, and only when the
                    // caller supplied an XferInfo to receive them.
                    if(apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, res);
                    return await HandleHttpResponseAsync<ralrifen_GestionStock.Metier.Mouvement.MetierMvt.WebConnectVenteEnGros>(res, apiArgs).ConfigureAwait(false);
                } finally {
                    // The response is disposed whether deserialization returns or throws.
                    res?.Dispose();
                }
            } catch(WebException wex) {
                // wex.Response is null when no HTTP reply arrived, for example on a timeout or
                // connection failure, so the handler can receive null. The bare throw afterwards
                // rethrows the original exception with its stack intact if the handler returns.
                await HandleHttpErrorsAsync(wex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        /// <summary>
        /// Sends a GET with refTransfert as a query argument to the same Stocks/VenteEnGros path
        /// used for creation. It writes no body, so the 100-Continue setup of the POST methods is
        /// absent.
        /// </summary>
        public async Task<ralrifen_GestionStock.Metier.Mouvement.MetierMvt.WebConnectVenteEnGros> StockAnnulerVenteEnGrosAsync(string refTransfert, RestJsonApiArgs apiArgs = null, CancellationToken ct = default(CancellationToken)) {
            QueryArg[] qargs = {
                new QueryArg { Name = "refTransfert", Value = refTransfert}
            };
            var op = GetCompleteURL("Stocks/VenteEnGros", qargs);
            if(_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            var req = WebRequest.CreateHttp(op);
            req.Method = "GET";
            req.KeepAlive = true;
            req.Timeout = _DefaultTimeout; //in milliseconds!!!
            req.ReadWriteTimeout = req.Timeout; //in milliseconds!!!
            req.ContinueTimeout = 0;
            req.UserAgent = _UserAgent;
            req.Accept = "application/json";
            req.AllowAutoRedirect = false;
            if(_CustomCertValidation)
                req.ServerCertificateValidationCallback = CustomCertificateValidation;
            if(apiArgs != null) {
                if(apiArgs.Timeout.HasValue) {
                    req.Timeout = apiArgs.Timeout.Value; //in milliseconds!!!
                    req.ReadWriteTimeout = apiArgs.Timeout.Value; //in milliseconds!!!
                }
                if(apiArgs.AllowReadStreamBuffering.HasValue)
                    req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if(apiArgs.AllowWriteStreamBuffering.HasValue)
                    req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo auth = _AuthInfo;
            if(auth != null && auth.Value != null)
                req.Headers.Add(auth.Header, auth.Value);
            try {
                HttpWebResponse res = (await req.GetResponseAsync().ConfigureAwait(false))as HttpWebResponse;
                try {
                    if(apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, res);
                    return await HandleHttpResponseAsync<ralrifen_GestionStock.Metier.Mouvement.MetierMvt.WebConnectVenteEnGros>(res, apiArgs).ConfigureAwait(false);
                } finally {
                    res?.Dispose();
                }
            } catch(WebException wex) {
                await HandleHttpErrorsAsync(wex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        /// <summary>
        /// Posts a sale to Ventes/Vente with the nullable brouillon flag as a query argument and
        /// returns the parsed WebConnectVente. It otherwise follows the same steps as
        /// StockVenteEnGrosAsync.
        /// </summary>
        public async Task<evroBex.MetierDebit.WebConnectVente> CreateVenteAsync(bool? brouillon, evroBex.MetierDebit.WebConnectVenteUpdateable vente, RestJsonApiArgs apiArgs = null, CancellationToken ct = default(CancellationToken)) {
            QueryArg[] qargs = {
                new QueryArg { Name = "brouillon", Value = brouillon}
            };
            var op = GetCompleteURL("Ventes/Vente", qargs);
            if(_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            var req = WebRequest.CreateHttp(op);
            req.Method = "POST";
            req.KeepAlive = true;
            req.Timeout = _DefaultTimeout; //in milliseconds!!!
            req.ReadWriteTimeout = req.Timeout; //in milliseconds!!!
            req.ContinueTimeout = 0;
            req.UserAgent = _UserAgent;
            req.Accept = "application/json";
            req.AllowAutoRedirect = false;
            if(_CustomCertValidation)
                req.ServerCertificateValidationCallback = CustomCertificateValidation;
            if(apiArgs != null) {
                if(apiArgs.Timeout.HasValue) {
                    req.Timeout = apiArgs.Timeout.Value; //in milliseconds!!!
                    req.ReadWriteTimeout = apiArgs.Timeout.Value; //in milliseconds!!!
                }
                if(apiArgs.AllowReadStreamBuffering.HasValue)
                    req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if(apiArgs.AllowWriteStreamBuffering.HasValue)
                    req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            AuthInfo auth = _AuthInfo;
            if(auth != null && auth.Value != null)
                req.Headers.Add(auth.Header, auth.Value);
            req.ServicePoint.Expect100Continue = false;
            // The request headers, including the auth header, must all be set before this call,
            // because the body is written here.
            await SendRequestBodyAsync(req, vente).ConfigureAwait(false);
            try {
                HttpWebResponse res = (await req.GetResponseAsync().ConfigureAwait(false))as HttpWebResponse;
                try {
                    if(apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, res);
                    return await HandleHttpResponseAsync<evroBex.MetierDebit.WebConnectVente>(res, apiArgs).ConfigureAwait(false);
                } finally {
                    res?.Dispose();
                }
            } catch(WebException wex) {
                await HandleHttpErrorsAsync(wex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }

        /// <summary>
        /// Synchronous and Task-returning callback types for receiving and sending streams, each
        /// taking its matching callback-args object.
        /// </summary>
        public delegate void ReceiveStreamCallback(ReceiveStreamCallbackArgs args);
        public delegate Task ReceiveStreamAsyncCallback(ReceiveStreamCallbackArgs args);
        public delegate void SendStreamCallback(SendStreamCallbackArgs args);
        public delegate Task SendStreamAsyncCallback(SendStreamCallbackArgs args);
        /// <summary>
        /// Private delegate that produces a URL string from an AuthRequestInfo.
        /// </summary>
        private delegate string AuthenticateURLGetter(AuthRequestInfo info);
    }
}

/*
 * Sends typed HTTP calls to the Stocks/VenteEnGros, Ventes/Reservation,
 * Ventes/ReservationPrepaiement, Ventes/Reservations and Ventes/Vente endpoints and turns each
 * JSON reply into a typed result. Every endpoint method takes the same path: it packs its
 * arguments into QueryArg items, gets the address from GetCompleteURL, runs the authentication
 * step first when _AuthRequestInfo is set, configures an HttpWebRequest from the shared defaults
 * and then from the per-call RestJsonApiArgs, adds the header held in _AuthInfo, writes a body for
 * POST calls and hands the reply to the response handler. HTTP failures go through the error
 * handler before the exception is rethrown. The nested classes carry query values and streamed
 * request or response bodies.
 */
using Newtonsoft.Json;
using static ralrifen_GestionStock.Metier.Mouvement.MetierMvt;
using evroBex.CdeClient.WebConnect;
using static evroBex.MetierDebit;
using RepClient.Api;
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TemplateObjet.API;
using WebServiceCore.SQL;
namespace solsaVex.ClientApi.WebConnect
{
    public partial class ClientWebConnect : IApiClient, IDisposable
    {
        /// <summary>
        /// Holds the header name and value that every request copies onto its headers, plus an
        /// optional certificate thumbprint that defaults to null when the constructor is not given
        /// one.
        /// </summary>
        private class AuthInfo
        {
            public string Header;
            public string Value;
            /// <summary>
            /// Stays null unless the third constructor argument is passed; nothing in these
            /// endpoint methods reads it.
            /// </summary>
            public string AuthorizedCertThumbprint;
            public AuthInfo(string header, string value, string authorizedCertThumbprint = null)
            {
                Header = header;
                Value = value;
                AuthorizedCertThumbprint = authorizedCertThumbprint;
            }
        }
        /// <summary>
        /// Its mere presence in _AuthRequestInfo makes each endpoint method run the authentication
        /// step before it builds its request, so leaving the field null skips that round trip
        /// entirely.
        /// </summary>
        private class AuthRequestInfo
        {
            public byte[] SharedKey;
            public string Guid;
            public string Secret;
            public string CertificateThumbprint;
        }
        /// <summary>
        /// Issues a GET with the transfer reference as its only query argument and deserializes the
        /// reply as a WebConnectVenteEnGros; the cancellation token is passed only to the
        /// authentication step.
        /// </summary>
        public WebConnectVenteEnGros StocksGetVenteEnGros(
            string refTransfert,
            CancellationToken ct = default(CancellationToken),
            RestJsonApiArgs apiArgs = null
        )
        {
            // Each QueryArg pairs a parameter name with a raw value; the value is turned into text
            // later by GetValueString, so a null reference becomes an empty string rather than
            // being dropped here.
            var queryArgs = new QueryArg[]
            {
                new QueryArg
                {
                    Name = "refTransfert",
                    Value = refTransfert,
                },
            };
            // The URL is built before authentication runs, so it cannot depend on anything that
            // the authentication step changes.
            string uri = GetCompleteURL("Stocks/VenteEnGros", queryArgs);
            // Authentication must finish before the request is created because the header added
            // further down is read from _AuthInfo at that point; running it afterwards would send
            // the previous value or none.
            if (_AuthRequestInfo != null)
            {
                Authenticate(ct);
            }
            var request = WebRequest.CreateHttp(uri);
            request.Method = "GET";
            request.KeepAlive = true;
            // HttpWebRequest.Timeout is in milliseconds and bounds the wait for the response;
            // ReadWriteTimeout is set to the same figure so a stalled body read or write is cut
            // off after the same delay.
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            // A value of zero means the request does not pause to wait for a 100-Continue reply
            // from the server before sending.
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            // Redirects are not followed, so a 3xx status is handed to the response or error
            // handling below instead of producing a second request to another address.
            request.AllowAutoRedirect = false;
            // The callback is set on this request only, so other requests in the process keep the
            // default certificate check.
            if(_CustomCertValidation)
            {
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
            }
            // Per-call settings are applied after the defaults so they win; for example, with a
            // default of 100000 and apiArgs.Timeout of 5000, both Timeout and ReadWriteTimeout end
            // up at 5000. Null members leave the defaults untouched.
            if(apiArgs != null)
            {
                if(apiArgs.Timeout != null)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if(apiArgs.AllowReadStreamBuffering != null)
                {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if(apiArgs.AllowWriteStreamBuffering != null)
                {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }
            // The header is skipped when either the auth info or its value is null, so a request
            // can go out with no credentials at all.
            if(_AuthInfo != null && _AuthInfo.Value != null)
            {
                 request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            }
            try
            {
                // Disposing the response closes its stream, so the handler must read everything it
                // needs before this block ends.
                using(var response = request.GetResponse() as HttpWebResponse)
                {
                    // Transfer details are recorded from the raw response before it is parsed, so
                    // they are filled in even if deserialization later throws.
                    if(apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, response);
                    }
                    return HandleHttpResponse<WebConnectVenteEnGros>(response, apiArgs);
                }
            }
            catch(WebException ex)
            {
                // ex.Response is null when no HTTP reply arrived, for example on a timeout or a
                // refused connection, and that null is still passed on; the bare throw that
                // follows keeps the original WebException and its stack trace if the handler
                // returns normally.
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Sends a DELETE for the reservation named by its code in the query string and reads back
        /// the reservation object the server returns.
        /// </summary>
        public WebConnectReservation VentesDeleteReservation(
            string codeReservation,
            CancellationToken ct = default(CancellationToken),
            RestJsonApiArgs apiArgs = null
        )
        {
            var queryArgs = new QueryArg[]
            {
                new QueryArg
                {
                    Name = "codeReservation",
                    Value = codeReservation,
                },
            };
            string uri = GetCompleteURL("Ventes/Reservation", queryArgs);
            if (_AuthRequestInfo != null)
            {
                Authenticate(ct);
            }
            var request = WebRequest.CreateHttp(uri);
            request.Method = "DELETE";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if(_CustomCertValidation)
            {
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
            }
            if(apiArgs != null)
            {
                if(apiArgs.Timeout != null)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if(apiArgs.AllowReadStreamBuffering != null)
                {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if(apiArgs.AllowWriteStreamBuffering != null)
                {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }
            if(_AuthInfo != null && _AuthInfo.Value != null)
            {
                 request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            }
            try
            {
                using(var response = request.GetResponse() as HttpWebResponse)
                {
                    if(apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, response);
                    }
                    return HandleHttpResponse<WebConnectReservation>(response, apiArgs);
                }
            }
            catch(WebException ex)
            {
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Asynchronous twin of VentesDeleteReservation with the same URL, settings and error flow;
        /// each await uses ConfigureAwait(false) so its continuation does not return to the
        /// caller's synchronization context, which avoids deadlocks when a caller blocks on the
        /// task.
        /// </summary>
        public async Task<WebConnectReservation> VentesDeleteReservationAsync(
            string codeReservation,
            CancellationToken ct = default(CancellationToken),
            RestJsonApiArgs apiArgs = null
        )
        {
            var queryArgs = new QueryArg[]
            {
                new QueryArg
                {
                    Name = "codeReservation",
                    Value = codeReservation,
                },
            };
            string uri = GetCompleteURL("Ventes/Reservation", queryArgs);
            if (_AuthRequestInfo != null)
            {
                await AuthenticateAsync(ct).ConfigureAwait(false);
            }
            var request = WebRequest.CreateHttp(uri);
            request.Method = "DELETE";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if(_CustomCertValidation)
            {
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
            }
            if(apiArgs != null)
            {
                if(apiArgs.Timeout != null)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if(apiArgs.AllowReadStreamBuffering != null)
                {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if(apiArgs.AllowWriteStreamBuffering != null)
                {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }
            if(_AuthInfo != null && _AuthInfo.Value != null)
            {
                 request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            }
            try
            {
                // GetResponseAsync throws a WebException for error statuses just as GetResponse
                // does, so the same catch block covers both the sync and async paths.
                using(var response = await request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if(apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, response);
                    }
                    return await HandleHttpResponseAsync<WebConnectReservation>(response, apiArgs).ConfigureAwait(false);
                }
            }
            catch(WebException ex)
            {
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        /// <summary>
        /// Creates a reservation by POSTing the creation payload as the request body; no query
        /// arguments are sent, so GetCompleteURL is called with the path alone.
        /// </summary>
        public WebConnectReservation VentesPostReservation(
            WebConnectReservationCreation reservation,
            CancellationToken ct = default(CancellationToken),
            RestJsonApiArgs apiArgs = null
        )
        {
            string uri = GetCompleteURL("Ventes/Reservation");
            if (_AuthRequestInfo != null)
            {
                Authenticate(ct);
            }
            var request = WebRequest.CreateHttp(uri);
            request.Method = "POST";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if(_CustomCertValidation)
            {
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
            }
            if(apiArgs != null)
            {
                if(apiArgs.Timeout != null)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if(apiArgs.AllowReadStreamBuffering != null)
                {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if(apiArgs.AllowWriteStreamBuffering != null)
                {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }
            if(_AuthInfo != null && _AuthInfo.Value != null)
            {
                 request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            }
            // ServicePoint is shared by all requests to the same host, so this setting also
            // affects other requests sent through it.
            request.ServicePoint.Expect100Continue = false; // Workaround to avoid HTTP Error 417, see http://stackoverflow.com/a/2665966
            // The body is written before the try block, so a WebException raised while sending it
            // reaches the caller directly without passing through HandleHttpErrors.
            SendRequestBody(request, reservation);
            try
            {
                using(var response = request.GetResponse() as HttpWebResponse)
                {
                    if(apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, response);
                    }
                    return HandleHttpResponse<WebConnectReservation>(response, apiArgs);
                }
            }
            catch(WebException ex)
            {
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Asynchronous twin of VentesPostReservation; the body is awaited in full before
        /// GetResponseAsync is called, keeping the same write-then-read order.
        /// </summary>
        public async Task<WebConnectReservation> VentesPostReservationAsync(
            WebConnectReservationCreation reservation,
            CancellationToken ct = default(CancellationToken),
            RestJsonApiArgs apiArgs = null
        )
        {
            string uri = GetCompleteURL("Ventes/Reservation");
            if (_AuthRequestInfo != null)
            {
                await AuthenticateAsync(ct).ConfigureAwait(false);
            }
            var request = WebRequest.CreateHttp(uri);
            request.Method = "POST";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if(_CustomCertValidation)
            {
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
            }
            if(apiArgs != null)
            {
                if(apiArgs.Timeout != null)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if(apiArgs.AllowReadStreamBuffering != null)
                {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if(apiArgs.AllowWriteStreamBuffering != null)
                {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }
            if(_AuthInfo != null && _AuthInfo.Value != null)
            {
                 request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            }
            request.ServicePoint.Expect100Continue = false; // Workaround to avoid HTTP Error 417, see http://stackoverflow.com/a/2665966
            // The body must be completely written before the response is requested; HttpWebRequest
            // does not allow headers such as Expect100Continue to change once the request stream
            // has been opened.
            await SendRequestBodyAsync(request, reservation).ConfigureAwait(false);
            try
            {
                using(var response = await request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if(apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, response);
                    }
                    return await HandleHttpResponseAsync<WebConnectReservation>(response, apiArgs).ConfigureAwait(false);
                }
            }
            catch(WebException ex)
            {
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        /// <summary>
        /// Posts payment data for an existing reservation: the reservation code travels in the
        /// query string and the payments object in the body, and the updated reservation comes
        /// back.
        /// </summary>
        public WebConnectReservation VentesPostReservationPrepaiement(
            WebConnectReservationPaiements paiements,
            string codeReservation,
            CancellationToken ct = default(CancellationToken),
            RestJsonApiArgs apiArgs = null
        )
        {
            var queryArgs = new QueryArg[]
            {
                new QueryArg
                {
                    Name = "codeReservation",
                    Value = codeReservation,
                },
            };
            // The query value is the code string as given; an empty or null code still yields a
            // parameter whose value is an empty string.
            string uri = GetCompleteURL("Ventes/ReservationPrepaiement", queryArgs);
            if (_AuthRequestInfo != null)
            {
                Authenticate(ct);
            }
            var request = WebRequest.CreateHttp(uri);
            request.Method = "POST";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if(_CustomCertValidation)
            {
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
            }
            if(apiArgs != null)
            {
                if(apiArgs.Timeout != null)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if(apiArgs.AllowReadStreamBuffering != null)
                {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if(apiArgs.AllowWriteStreamBuffering != null)
                {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }
            if(_AuthInfo != null && _AuthInfo.Value != null)
            {
                 request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            }
            request.ServicePoint.Expect100Continue = false; // Workaround to avoid HTTP Error 417, see http://stackoverflow.com/a/2665966
            // Only the payments object is serialized into the body; the reservation code never
            // appears there.
            SendRequestBody(request, paiements);
            try
            {
                using(var response = request.GetResponse() as HttpWebResponse)
                {
                    if(apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, response);
                    }
                    return HandleHttpResponse<WebConnectReservation>(response, apiArgs);
                }
            }
            catch(WebException ex)
            {
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Asynchronous twin of VentesPostReservationPrepaiement with the same query argument, body
        /// and error handling.
        /// </summary>
        public async Task<WebConnectReservation> VentesPostReservationPrepaiementAsync(
            WebConnectReservationPaiements paiements,
            string codeReservation,
            CancellationToken ct = default(CancellationToken),
            RestJsonApiArgs apiArgs = null
        )
        {
            var queryArgs = new QueryArg[]
            {
                new QueryArg
                {
                    Name = "codeReservation",
                    Value = codeReservation,
                },
            };
            string uri = GetCompleteURL("Ventes/ReservationPrepaiement", queryArgs);
            if (_AuthRequestInfo != null)
            {
                await AuthenticateAsync(ct).ConfigureAwait(false);
            }
            var request = WebRequest.CreateHttp(uri);
            request.Method = "POST";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if(_CustomCertValidation)
            {
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
            }
            if(apiArgs != null)
            {
                if(apiArgs.Timeout != null)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if(apiArgs.AllowReadStreamBuffering != null)
                {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if(apiArgs.AllowWriteStreamBuffering != null)
                {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }
            if(_AuthInfo != null && _AuthInfo.Value != null)
            {
                 request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            }
            request.ServicePoint.Expect100Continue = false; // Workaround to avoid HTTP Error 417, see http://stackoverflow.com/a/2665966
            await SendRequestBodyAsync(request, paiements).ConfigureAwait(false);
            try
            {
                using(var response = await request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if(apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, response);
                    }
                    return await HandleHttpResponseAsync<WebConnectReservation>(response, apiArgs).ConfigureAwait(false);
                }
            }
            catch(WebException ex)
            {
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        /// <summary>
        /// Runs a paged search over reservations; both the filter and the pager are optional, and
        /// the reply is wrapped in PagedResult rather than returned as a bare list.
        /// </summary>
        public PagedResult<WebConnectReservation> VentesGetReservations(
            WebConnectFiltreReservation filtreReservations = null,
            PagerConfig pager = null,
            CancellationToken ct = default(CancellationToken),
            RestJsonApiArgs apiArgs = null
        )
        {
            // Neither object is a string or a primitive, so GetValueString JSON-serializes each
            // into a single query value; a null filter or pager becomes an empty string.
            var queryArgs = new QueryArg[]
            {
                new QueryArg
                {
                    Name = "filtreReservations",
                    Value = filtreReservations,
                },
                new QueryArg
                {
                    Name = "pager",
                    Value = pager,
                },
            };
            string uri = GetCompleteURL("Ventes/Reservations", queryArgs);
            if (_AuthRequestInfo != null)
            {
                Authenticate(ct);
            }
            var request = WebRequest.CreateHttp(uri);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if(_CustomCertValidation)
            {
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
            }
            if(apiArgs != null)
            {
                if(apiArgs.Timeout != null)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if(apiArgs.AllowReadStreamBuffering != null)
                {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if(apiArgs.AllowWriteStreamBuffering != null)
                {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }
            if(_AuthInfo != null && _AuthInfo.Value != null)
            {
                 request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            }
            try
            {
                using(var response = request.GetResponse() as HttpWebResponse)
                {
                    if(apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, response);
                    }
                    // The generic argument makes the handler deserialize the whole paged envelope,
                    // so any paging fields sent by the server are kept alongside the items.
                    return HandleHttpResponse<PagedResult<WebConnectReservation>>(response, apiArgs);
                }
            }
            catch(WebException ex)
            {
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Asynchronous twin of VentesGetReservations, building the same two JSON-encoded query
        /// values.
        /// </summary>
        public async Task<PagedResult<WebConnectReservation>> VentesGetReservationsAsync(
            WebConnectFiltreReservation filtreReservations = null,
            PagerConfig pager = null,
            CancellationToken ct = default(CancellationToken),
            RestJsonApiArgs apiArgs = null
        )
        {
            var queryArgs = new QueryArg[]
            {
                new QueryArg
                {
                    Name = "filtreReservations",
                    Value = filtreReservations,
                },
                new QueryArg
                {
                    Name = "pager",
                    Value = pager,
                },
            };
            string uri = GetCompleteURL("Ventes/Reservations", queryArgs);
            if (_AuthRequestInfo != null)
            {
                await AuthenticateAsync(ct).ConfigureAwait(false);
            }
            var request = WebRequest.CreateHttp(uri);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if(_CustomCertValidation)
            {
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
            }
            if(apiArgs != null)
            {
                if(apiArgs.Timeout != null)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if(apiArgs.AllowReadStreamBuffering != null)
                {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if(apiArgs.AllowWriteStreamBuffering != null)
                {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }
            if(_AuthInfo != null && _AuthInfo.Value != null)
            {
                 request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            }
            try
            {
                using(var response = await request.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if(apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, response);
                    }
                    return await HandleHttpResponseAsync<PagedResult<WebConnectReservation>>(response, apiArgs).ConfigureAwait(false);
                }
            }
            catch(WebException ex)
            {
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
        /// <summary>
        /// POSTs a sale as the request body, with the optional draft flag sent in the query string,
        /// and returns the sale the server sends back.
        /// </summary>
        public WebConnectVente VentesPostVente(
            WebConnectVenteUpdateable vente,
            bool? brouillon = null,
            CancellationToken ct = default(CancellationToken),
            RestJsonApiArgs apiArgs = null
        )
        {
            var queryArgs = new QueryArg[]
            {
                new QueryArg
                {
                    // The boxed bool? is either null, giving an empty value, or a bool, which is
                    // primitive and goes through Convert.ToString: true is sent as "True" with a
                    // capital letter, not as the JSON literal true.
                    Name = "brouillon",
                    Value = brouillon,
                },
            };
            string uri = GetCompleteURL("Ventes/Vente", queryArgs);
            if (_AuthRequestInfo != null)
            {
                Authenticate(ct);
            }
            var request = WebRequest.CreateHttp(uri);
            request.Method = "POST";
            request.KeepAlive = true;
            request.Timeout = _DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = _UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            if(_CustomCertValidation)
            {
                request.ServerCertificateValidationCallback = CustomCertificateValidation;
            }
            if(apiArgs != null)
            {
                if(apiArgs.Timeout != null)
                {
                    request.Timeout = apiArgs.Timeout.Value;
                    request.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if(apiArgs.AllowReadStreamBuffering != null)
                {
                    request.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if(apiArgs.AllowWriteStreamBuffering != null)
                {
                    request.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }
            if(_AuthInfo != null && _AuthInfo.Value != null)
            {
                 request.Headers.Add(_AuthInfo.Header, _AuthInfo.Value);
            }
            request.ServicePoint.Expect100Continue = false; // Workaround to avoid HTTP Error 417, see http://stackoverflow.com/a/2665966
            SendRequestBody(request, vente);
            try
            {
                using(var response = request.GetResponse() as HttpWebResponse)
                {
                    if(apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, response);
                    }
                    return HandleHttpResponse<WebConnectVente>(response, apiArgs);
                }
            }
            catch(WebException ex)
            {
                HandleHttpErrors(ex.Response as HttpWebResponse);
                throw;
            }
        }
        /// <summary>
        /// Carries one query parameter whose value is turned into text lazily with the serializer
        /// the caller supplies, so complex values share the same JSON settings as request bodies.
        /// </summary>
        protected class QueryArg
        {
            public string Name;
            public object Value;
            /// <summary>
            /// The checks run in a fixed order: null first, then string, then DateTime, then any
            /// non-primitive type, and finally primitives. Moving the non-primitive test earlier
            /// would send strings and dates through JSON and wrap them in quotes.
            /// </summary>
            public string GetValueString(JsonSerializer serializer)
            {
                if(Value == null)
                    return "";
                // Strings are returned as they are, with no escaping; any URL encoding has to
                // happen wherever the result is used.
                if(Value is string)
                    return ((string)Value);
                // Invariant format with milliseconds and the local offset, such as a time of
                // 14:05:09.250 at UTC+2 written as 14:05:09.250+02:00 after the date and the T
                // separator; DateTimeOffset is not caught here and goes to the serializer instead.
                if(Value is DateTime)
                    return ((DateTime)Value).ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz", DateTimeFormatInfo.InvariantInfo);
                // Decimals, enums, Guids and other structs are not primitive in the CLR sense, so
                // they take this JSON path too; for example a decimal 12.5 comes out as 12.5, and
                // a class instance comes out as a JSON object.
                if(Value.GetType().IsPrimitive == false)
                {
                    var sb = new StringBuilder();
                    serializer.Serialize(new StringWriter(sb), Value);
                    return sb.ToString();
                }
                // Invariant culture keeps numbers stable whatever the thread culture is: a double
                // 1.5 gives "1.5", never "1,5" under a French culture.
                return Convert.ToString(Value, CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Wraps a request whose body a caller writes directly as a stream; the stream is opened on
        /// first use and closed by Dispose, so callers should use this object in a using block.
        /// </summary>
        public class SendStreamCallbackArgs : IDisposable
        {
            private HttpWebRequest _Request;
            private Stream _RequestStream;
            public HttpWebRequest Request { get { return _Request; } }
            /// <summary>
            /// Opens the request stream only once and returns the same instance on later calls.
            /// </summary>
            public Stream GetRequestStream()
            {
                if(_RequestStream == null)
                {
                    // ContentLength stays at -1 when the caller has not set it, and chunked
                    // transfer encoding is then switched on so the body can be sent without a
                    // known length; it has to be set before the stream is obtained.
                    if(_Request.ContentLength < 0)
                        _Request.SendChunked = true;
                    _RequestStream = _Request.GetRequestStream();
                }
                return _RequestStream;
            }
            /// <summary>
            /// Same lazy opening as GetRequestStream; if both methods are used, whichever runs
            /// first creates the stream and the other returns it.
            /// </summary>
            public async Task<Stream> GetRequestStreamAsync()
            {
                if(_RequestStream == null)
                {
                    if(_Request.ContentLength < 0)
                        _Request.SendChunked = true;
                    _RequestStream = await _Request.GetRequestStreamAsync().ConfigureAwait(false);
                }
                return _RequestStream; ;
            }
            /// <summary>
            /// The octet-stream content type is set as soon as the object is built, so a caller
            /// wanting another type must change it on Request afterwards.
            /// </summary>
            public SendStreamCallbackArgs(HttpWebRequest request)
            {
                _Request = request;
                _Request.ContentType = "application/octet-stream";
            }
            /// <summary>
            /// Closing the request stream ends the body, and clearing the field makes a second
            /// Dispose call harmless.
            /// </summary>
            public void Dispose()
            {
                if(_RequestStream != null)
                {
                    _RequestStream.Dispose();
                    _RequestStream = null;
                }
            }
        }
        /// <summary>
        /// Pairs a response with the stream to read its body from; it does not implement
        /// IDisposable, so closing the response and the stream stays the job of whoever created
        /// them.
        /// </summary>
        public class ReceiveStreamCallbackArgs
        {
            private HttpWebResponse _Response;
            private Stream _ResponseStream;
            public HttpWebResponse Response { get { return _Response; } }
            public Stream ResponseStream { get { return _ResponseStream; } }
            public ReceiveStreamCallbackArgs(HttpWebResponse response, Stream responseStream)
            {
                _Response = response;
                _ResponseStream = responseStream;
            }
        }
    }
}

using static torbeZo.MetierClient;
using RepClient.Api;
using System;
using System.Linq;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using TemplateObjet.API;

namespace solsaVex.ClientApi.WebConnect
{
    /// <summary>
    /// Class that provides the Api Clients_webConnect
    /// </summary>
    public partial class ClientWebConnect : IApiClient, IDisposable
    {
        #region Client
        /// <summary>
        /// Delete the WebClient identified by the id in parameter
        /// </summary>
        /// <returns> The deleted client</returns>
        /// <exception cref="WebException">
        /// A WebException may be thrown if the client cannot be deleted due to a decretation from the
        /// server or a connection / authentication failure.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The ClientWebConnect instance was disposed prior to the method call.
        /// </exception>
        public async Task<WebConnectClient> DeleteWebClientAsync(WebConnectClientId id,
                                                                 CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // The id is sent as a query argument on the shared "Clients/Client" path; the HTTP
            // verb alone decides whether the call deletes, reads or updates.
            QueryArg[] queryArgs = new[] {
                new QueryArg() { Name = "id", Value = id },
            };
            string url = GetCompleteURL("Clients/Client", queryArgs);
            if (_AuthRequestInfo != null)
            {
                // Authentication runs before the request is built, so the header copied from
                // _AuthInfo below reflects the result of this call; the cancellation token is used
                // only here, not by the HTTP request itself.
                await AuthenticateAsync(ct).ConfigureAwait(false);
            }
            HttpWebRequest hr = (HttpWebRequest)WebRequest.CreateHttp(url);
            hr.Method = "DELETE";
            hr.KeepAlive = true;
            // ReadWriteTimeout follows Timeout so that reading or writing the stream has the same
            // limit as waiting for the response.
            hr.Timeout = _DefaultTimeout;
            hr.ReadWriteTimeout = hr.Timeout;
            // ContinueTimeout of zero means no time is spent waiting for a 100-Continue reply
            // before the body would be sent.
            hr.ContinueTimeout = 0;
            hr.UserAgent = _UserAgent;
            hr.Accept = "application/json";
            // Redirects are not followed, so a 3xx reply reaches the response or error handling
            // below instead of being sent on to another location.
            hr.AllowAutoRedirect = false;

            if (_CustomCertValidation)
            {
                // The custom callback is attached to this request only, leaving certificate
                // validation for other requests in the process unchanged.
                hr.ServerCertificateValidationCallback = CustomCertificateValidation;
            }
            if (apiArgs != null)
            {
                // A per-call timeout replaces the default for both the response wait and stream
                // reads and writes; leaving it null keeps _DefaultTimeout.
                if (apiArgs.Timeout.HasValue)
                {
                    hr.Timeout = apiArgs.Timeout.Value;
                    hr.ReadWriteTimeout = apiArgs.Timeout.Value;
                }

                // Buffering flags are set only when the caller gives a value, otherwise the
                // HttpWebRequest defaults apply.
                if (apiArgs.AllowReadStreamBuffering.HasValue)
                {
                    hr.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                {
                    hr.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }

            // _AuthInfo is read once into a local so that the null check and the header values
            // come from the same object even if the field is replaced concurrently.
            AuthInfo ai = _AuthInfo;
            if (ai != null && ai.Value != null)
            {
                // The header is added only when a value exists; without one the request goes out
                // unauthenticated and the server decides the outcome.
                hr.Headers.Add(ai.Header, ai.Value);
            }
            try
            {
                WebResponse resp = await hr.GetResponseAsync().ConfigureAwait(false);
                // The response is disposed once it has been read, which returns the kept-alive
                // connection to the pool.
                using (HttpWebResponse hresp = resp as HttpWebResponse)
                {
                    // Transfer statistics are filled in before the body is read by
                    // HandleHttpResponseAsync.
                    if (apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, hresp);
                    }
                    return await HandleHttpResponseAsync<WebConnectClient>(hresp, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException e)
            {
                // Any error body the server sent is handled before the WebException propagates, so
                // a server-side error can come out as a different exception than the transport
                // failure.
                await HandleHttpErrorsAsync(e.Response as HttpWebResponse).ConfigureAwait(false);
                if (e is Exception r)
                {
                    // Rethrowing through ExceptionDispatchInfo keeps the original stack trace of
                    // the WebException instead of restarting it at this catch block.
                    ExceptionDispatchInfo.Capture(r).Throw();
                }
                else
                {
                    throw;
                }
            }

            // This return is reached only if the catch block neither rethrows nor lets
            // HandleHttpErrorsAsync throw; callers then receive null rather than a client.
            return default(WebConnectClient);
        }

        /// <summary>
        /// Create a Webclient
        /// </summary>
        /// <returns> The created client</returns>
        /// <exception cref="WebException">
        /// A WebException may be thrown if the client cannot be created due to a decretation from the
        /// server or a connection / authentication failure.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The ClientWebConnect instance was disposed prior to the method call.
        /// </exception>
        public async Task<WebConnectClient> CreateWebClientAsync(WebConnectClientUpdateable client,
                                                                 CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // Creation takes no id in the URL; everything about the new client travels in the
            // request body.
            string url = GetCompleteURL("Clients/Client");
            if (_AuthRequestInfo != null)
            {
                await AuthenticateAsync(ct).ConfigureAwait(false);
            }
            HttpWebRequest hr = (HttpWebRequest)WebRequest.CreateHttp(url);
            hr.Method = "POST";
            hr.KeepAlive = true;
            hr.Timeout = _DefaultTimeout;
            hr.ReadWriteTimeout = hr.Timeout;
            hr.ContinueTimeout = 0;
            hr.UserAgent = _UserAgent;
            hr.Accept = "application/json";
            hr.AllowAutoRedirect = false;

            if (_CustomCertValidation)
            {
                hr.ServerCertificateValidationCallback = CustomCertificateValidation;
            }
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    hr.Timeout = apiArgs.Timeout.Value;
                    hr.ReadWriteTimeout = apiArgs.Timeout.Value;
                }

                if (apiArgs.AllowReadStreamBuffering.HasValue)
                {
                    hr.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                {
                    hr.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }

            AuthInfo ai = _AuthInfo;
            if (ai != null && ai.Value != null)
            {
                hr.Headers.Add(ai.Header, ai.Value);
            }
            // On Azure (maybe other servers ?) we need to disable expect 100 continue behavior
            // otherwise we have a few seconds stall when uploading the data to server
            hr.ServicePoint.Expect100Continue = false;
            // The body is written before GetResponseAsync and outside the try, so a WebException
            // raised while sending does not pass through HandleHttpErrorsAsync.
            await SendRequestBodyAsync(hr, client).ConfigureAwait(false);
            try
            {
                WebResponse resp = await hr.GetResponseAsync().ConfigureAwait(false);
                using (HttpWebResponse hresp = resp as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, hresp);
                    }
                    return await HandleHttpResponseAsync<WebConnectClient>(hresp, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException e)
            {
                // Same error path as DeleteWebClientAsync: the server error body is handled first,
                // then the original WebException is rethrown with its stack trace.
                await HandleHttpErrorsAsync(e.Response as HttpWebResponse).ConfigureAwait(false);
                if (e is Exception r)
                {
                    ExceptionDispatchInfo.Capture(r).Throw();
                }
                else
                {
                    throw;
                }
            }

            return default(WebConnectClient);
        }

        /// <summary>
        /// Get the WebClient associed with the idCarte in parameter
        /// </summary>
        /// <returns> The WebclientId</returns>
        /// <exception cref="WebException">
        /// A WebException may be thrown if the client cannot be open due to a decretation from the
        /// server or a connection / authentication failure.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The ClientWebConnect instance was disposed prior to the method call.
        /// </exception>
        public async Task<WebConnectClient> GetWebClientAsync(WebConnectClientId id,
                                                              CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // Same URL as delete and update, differing only by the GET method.
            QueryArg[] queryArgs = new[] {
				new QueryArg() { Name = "id", Value = id },
			};
            string url = GetCompleteURL("Clients/Client", queryArgs);
            if (_AuthRequestInfo != null)
            {
                await AuthenticateAsync(ct).ConfigureAwait(false);
            }
            HttpWebRequest hr = (HttpWebRequest)WebRequest.CreateHttp(url);
            hr.Method = "GET";
            hr.KeepAlive = true;
            hr.Timeout = _DefaultTimeout;
            hr.ReadWriteTimeout = hr.Timeout;
            hr.ContinueTimeout = 0;
            hr.UserAgent = _UserAgent;
            hr.Accept = "application/json";
            hr.AllowAutoRedirect = false;

            if (_CustomCertValidation)
            {
                hr.ServerCertificateValidationCallback = CustomCertificateValidation;
            }
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    hr.Timeout = apiArgs.Timeout.Value;
                    hr.ReadWriteTimeout = apiArgs.Timeout.Value;
                }

                if (apiArgs.AllowReadStreamBuffering.HasValue)
                {
                    hr.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                {
                    hr.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }

            AuthInfo ai = _AuthInfo;
            if (ai != null && ai.Value != null)
            {
                hr.Headers.Add(ai.Header, ai.Value);
            }
            try
            {
                WebResponse resp = await hr.GetResponseAsync().ConfigureAwait(false);
                using (HttpWebResponse hresp = resp as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, hresp);
                    }
                    return await HandleHttpResponseAsync<WebConnectClient>(hresp, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException e)
            {
                // Same error path as DeleteWebClientAsync: the server error body is handled first,
                // then the original WebException is rethrown with its stack trace.
                await HandleHttpErrorsAsync(e.Response as HttpWebResponse).ConfigureAwait(false);
                if (e is Exception r)
                {
                    ExceptionDispatchInfo.Capture(r).Throw();
                }
                else
                {
                    throw;
                }
            }

            return default(WebConnectClient);
        }

        /// <summary>
        /// Update the WebClient identified by the idCarte in parameter in the database.
        /// Return the webclient with is Id
        /// </summary>
        /// <returns> The WebclientId</returns>
        /// <exception cref="WebException">
        /// A WebException may be thrown if the client cannot be update in the database due to a decretation from the
        /// server or a connection / authentication failure.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The ClientWebConnect instance was disposed prior to the method call.
        /// </exception>
        public async Task<WebConnectClient> UpdateWebClientAsync(WebConnectClientId id, string codeCarte, WebConnectCarteFideliteModification carteModification,
                                                                CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // The id and codeCarte go into the URL; carteModification is sent as the request body.
            QueryArg[] queryArgs = new[] {
                new QueryArg() { Name = "id", Value = id },
                new QueryArg() { Name = "codeCarte", Value = codeCarte }
            };
            string url = GetCompleteURL("Clients/Client", queryArgs);
            if (_AuthRequestInfo != null)
            {
                await AuthenticateAsync(ct).ConfigureAwait(false);
            }
            HttpWebRequest hr = (HttpWebRequest)WebRequest.CreateHttp(url);
            // The body is written for this PUT, as for the POST in CreateWebClientAsync.
            hr.Method = "PUT";
            hr.KeepAlive = true;
            hr.Timeout = _DefaultTimeout;
            hr.ReadWriteTimeout = hr.Timeout;
            hr.ContinueTimeout = 0;
            hr.UserAgent = _UserAgent;
            hr.Accept = "application/json";
            hr.AllowAutoRedirect = false;

            if (_CustomCertValidation)
            {
                hr.ServerCertificateValidationCallback = CustomCertificateValidation;
            }
            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    hr.Timeout = apiArgs.Timeout.Value;
                    hr.ReadWriteTimeout = apiArgs.Timeout.Value;
                }

                if (apiArgs.AllowReadStreamBuffering.HasValue)
                {
                    hr.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                {
                    hr.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }

            AuthInfo ai = _AuthInfo;
            if (ai != null && ai.Value != null)
            {
                hr.Headers.Add(ai.Header, ai.Value);
            }
            hr.ServicePoint.Expect100Continue = false;
            await SendRequestBodyAsync(hr, carteModification).ConfigureAwait(false);
            try
            {
                WebResponse resp = await hr.GetResponseAsync().ConfigureAwait(false);
                using (HttpWebResponse hresp = resp as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, hresp);
                    }
                    return await HandleHttpResponseAsync<WebConnectClient>(hresp, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException e)
            {
                // Same error path as DeleteWebClientAsync: the server error body is handled first,
                // then the original WebException is rethrown with its stack trace.
                await HandleHttpErrorsAsync(e.Response as HttpWebResponse).ConfigureAwait(false);
                if (e is Exception r)
                {
                    ExceptionDispatchInfo.Capture(r).Throw();
                }
                else
                {
                    throw;
                }
            }

            return default(WebConnectClient);
        }
        #endregion
    }
}

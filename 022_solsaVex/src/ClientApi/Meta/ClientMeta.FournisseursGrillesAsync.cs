/*
 * Three asynchronous GET calls read server status, suppliers and size grids from the server's
 * "Structure" routes, and all three follow the same path. Each builds a URL from a route and one
 * query argument, awaits authentication when _AuthRequestInfo is set, and configures an
 * HttpWebRequest with class-wide defaults that per-call RestJsonApiArgs may override. It then adds
 * the header from _AuthInfo and passes the response to the shared generic HandleHttpResponseAsync
 * for the typed result. On a WebException, any error response goes to HandleHttpErrorsAsync and
 * the original exception is rethrown.
 */
using ApiPolaris;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using torbeZo.Client;
using ralrifen_GestionStock.Metier.BaseSetup.Grille;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierFournisseur;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierGrilleTaille;
using norroZo.HttpXfer;
using norroZo.IO;
using static norroZo.MetaCentral;
using ralrifenUtil;
using RepClient.Api;
using RepClient.Api.Helpers;
using RepClient.Synchro;
using DalvaFen.Application;
using DalvaFen.Ensembles;
using DalvaFen.Sys;
using DalvaFen.Util;
using RepDaemon.RepApi;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq.Expressions;
using System.Net;
using System.Net.Security;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using TemplateObjet.API;
using TemplateObjet.API.Api;
using TemplateObjet.API.Api.Acteur;
using TemplateObjet.API.Api.ClientAPI;
using TemplateObjet.API.ClientAPI;
using TemplateObjet.API.Sys;
using TemplateObjet.API.Util;
using TemplateObjet.Application;
using TemplateObjet.Client;
using WebPush;
using WebServiceClients;
using WebServiceCore;

namespace solsaVex.ClientApi.Meta
{
    public partial class ClientMeta : IApiClient, IDisposable
    {
        /// <summary>
        /// Maps an authentication request description to the URL string used for it.
        /// </summary>
        private delegate string AuthenticateURLGetter(AuthRequestInfo info);

        /// <summary>
        /// Stream callbacks come in pairs, a Task-returning form and a void form, for both
        /// receiving and sending.
        /// </summary>
        public delegate Task ReceiveStreamAsyncCallback(ReceiveStreamCallbackArgs args);

        public delegate void ReceiveStreamCallback(ReceiveStreamCallbackArgs args);

        public delegate Task SendStreamAsyncCallback(SendStreamCallbackArgs args);

        public delegate void SendStreamCallback(SendStreamCallbackArgs args);

        /// <summary>
        /// LicenceID is the only query argument; the result is whatever HandleHttpResponseAsync
        /// produces as EtatServeur from the JSON body.
        /// </summary>
        public async Task<EtatServeur> GetEtatServeurAsync(string LicenceID, RestJsonApiArgs apiArgs = null, CancellationToken ct = default(CancellationToken))
        {
            QueryArg[] QueryArgs3 = new QueryArg[1] { new QueryArg
            {
                Name = "LicenceID",
                Value = LicenceID
            } };
            // GetCompleteURL joins the relative route with the query arguments, so only the route
            // text and argument names differ between these methods.
            string URL = GetCompleteURL("Structure/EtatServeur", QueryArgs3);
            HttpWebResponse response = null;
            try
            {
                // Authentication is awaited before _AuthInfo is read further down, so the header
                // added later sees whatever state authentication leaves behind.
                if (_AuthRequestInfo != null)
                {
                    await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
                }
                HttpWebRequest request = WebRequest.CreateHttp(URL);
                request.Method = "GET";
                request.KeepAlive = true;
                request.Timeout = _DefaultTimeout;
                // Read/write timeout mirrors the overall timeout, so with a _DefaultTimeout of
                // 30000 both limits are 30000 ms unless apiArgs overrides them.
                request.ReadWriteTimeout = request.Timeout;
                // A ContinueTimeout of 0 means no time is spent waiting for a 100-Continue reply.
                request.ContinueTimeout = 0;
                request.UserAgent = _UserAgent;
                request.Accept = "application/json";
                // Redirects are not followed automatically, so a 3xx reply is left to the response
                // or error handling below instead of being chased to another URL.
                request.AllowAutoRedirect = false;
                // The callback is set on this request only, so other requests in the process keep
                // the default certificate checks.
                if (_CustomCertValidation)
                {
                    request.ServerCertificateValidationCallback = CustomCertificateValidation;
                }
                // Overrides are applied after the defaults, and only for values that are set; a
                // Timeout override replaces both limits together.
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
                // Copying the field into a local means the null checks and the Add call use the
                // same AuthInfo object.
                AuthInfo AuthInfo2 = _AuthInfo;
                // With no AuthInfo or a null Value, the request is sent without an authorization
                // header.
                if (AuthInfo2 != null && AuthInfo2.Value != null)
                {
                    request.Headers.Add(AuthInfo2.Header, AuthInfo2.Value);
                }
                // The as-cast leaves response null if the result is not an HttpWebResponse; a
                // using block on null is allowed.
                response = (await request.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse);
                using (response)
                {
                    // Transfer details are taken from the response headers before the body is
                    // handed to the handler.
                    if (apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, response);
                    }
                    // The return sits inside the using block, so the response is disposed only
                    // after the awaited handler has finished reading it.
                    return (await HandleHttpResponseAsync<EtatServeur>(response, apiArgs).ConfigureAwait(continueOnCapturedContext: false));
                }
            }
            catch (WebException ex)
            {
                // ex.Response is null when no reply arrived, for example on a timeout or a failed
                // connection, and that null is passed on as-is.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
                // Rethrowing through ExceptionDispatchInfo keeps the original stack trace, which a
                // plain throw of ex would reset.
                ExceptionDispatchInfo.Capture(ex as Exception).Throw();
                // Throw() is an ordinary method call, so the language still requires this throw
                // for the catch block to end without falling through.
                throw;
            }
        }

        /// <summary>
        /// DateModif is passed as given, null included, and GetCompleteURL decides how it appears
        /// in the query string.
        /// </summary>
        public async Task<List<Fournisseur>> GetFournisseursAsync(DateTime? DateModif, RestJsonApiArgs apiArgs = null, CancellationToken ct = default(CancellationToken))
        {
            QueryArg[] QueryArgs3 = new QueryArg[1]
            {
                new QueryArg
                {
                    Name = "DateModif",
                    Value = DateModif
                }
            };
            // Same request pipeline as GetEtatServeurAsync; only the route, the argument and the
            // result type differ.
            string URL = GetCompleteURL("Structure/Fournisseurs", QueryArgs3);
            HttpWebResponse response = null;
            try
            {
                if (_AuthRequestInfo != null)
                {
                    await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
                }
                HttpWebRequest request = WebRequest.CreateHttp(URL);
                request.Method = "GET";
                request.KeepAlive = true;
                request.Timeout = _DefaultTimeout;
                request.ReadWriteTimeout = request.Timeout;
                request.ContinueTimeout = 0;
                request.UserAgent = _UserAgent;
                request.Accept = "application/json";
                request.AllowAutoRedirect = false;
                // Custom validation applies only when the client-wide flag is set; otherwise the
                // default certificate checks apply.
                if (_CustomCertValidation)
                {
                    request.ServerCertificateValidationCallback = CustomCertificateValidation;
                }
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
                AuthInfo AuthInfo2 = _AuthInfo;
                if (AuthInfo2 != null && AuthInfo2.Value != null)
                {
                    request.Headers.Add(AuthInfo2.Header, AuthInfo2.Value);
                }
                // A non-success status raises a WebException here, which the catch below handles.
                response = (await request.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse);
                using (response)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, response);
                    }
                    // The JSON body is deserialized as a list of Fournisseur, and the list is
                    // returned to the caller.
                    return (await HandleHttpResponseAsync<List<Fournisseur>>(response, apiArgs).ConfigureAwait(continueOnCapturedContext: false));
                }
            }
            catch (WebException ex)
            {
                // The error handler runs before the rethrow, so it sees the server's error
                // response while it is still available.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
                ExceptionDispatchInfo.Capture(ex as Exception).Throw();
                throw;
            }
        }

        /// <summary>
        /// Size grids use the same DateModif filter and request sequence as the supplier call,
        /// against a different route.
        /// </summary>
        public async Task<List<GrilleTaille>> GetGrillesAsync(DateTime? DateModif, RestJsonApiArgs apiArgs = null, CancellationToken ct = default(CancellationToken))
        {
            QueryArg[] QueryArgs3 = new QueryArg[1]
            {
                new QueryArg
                {
                    Name = "DateModif",
                    Value = DateModif
                }
            };
            // Changing this route, or the "DateModif" argument name, changes the server contract
            // for this call alone.
            string URL = GetCompleteURL("Structure/Grilles", QueryArgs3);
            HttpWebResponse response = null;
            try
            {
                if (_AuthRequestInfo != null)
                {
                    await AuthenticateAsync(ct).ConfigureAwait(continueOnCapturedContext: false);
                }
                HttpWebRequest request = WebRequest.CreateHttp(URL);
                request.Method = "GET";
                request.KeepAlive = true;
                request.Timeout = _DefaultTimeout;
                request.ReadWriteTimeout = request.Timeout;
                request.ContinueTimeout = 0;
                request.UserAgent = _UserAgent;
                request.Accept = "application/json";
                request.AllowAutoRedirect = false;
                if (_CustomCertValidation)
                {
                    request.ServerCertificateValidationCallback = CustomCertificateValidation;
                }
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
                // The local copy of _AuthInfo follows the same rule as in the other two calls.
                AuthInfo AuthInfo2 = _AuthInfo;
                if (AuthInfo2 != null && AuthInfo2.Value != null)
                {
                    request.Headers.Add(AuthInfo2.Header, AuthInfo2.Value);
                }
                response = (await request.GetResponseAsync().ConfigureAwait(continueOnCapturedContext: false) as HttpWebResponse);
                using (response)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, response);
                    }
                    // The result is typed as a list of GrilleTaille, and conversion is left to
                    // HandleHttpResponseAsync.
                    return (await HandleHttpResponseAsync<List<GrilleTaille>>(response, apiArgs).ConfigureAwait(continueOnCapturedContext: false));
                }
            }
            catch (WebException ex)
            {
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(continueOnCapturedContext: false);
                // As in the other methods, the caller receives the original WebException after
                // error handling has run.
                ExceptionDispatchInfo.Capture(ex as Exception).Throw();
                throw;
            }
        }
    }
}

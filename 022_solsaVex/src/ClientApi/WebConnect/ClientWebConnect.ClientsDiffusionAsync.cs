/*
 * Calls a remote WebConnect HTTP service for three client operations: a paginated client search,
 * the list of diffusion ids visible to the signed-in user, and a loyalty-card lookup sent as a PUT
 * with a body. Each method follows the same sequence. It builds the URL from a route and query
 * arguments, awaits AuthenticateAsync when _AuthRequestInfo is set, and configures an
 * HttpWebRequest from the shared defaults (_DefaultTimeout, _UserAgent, _CustomCertValidation). It
 * then applies the per-call apiArgs overrides, adds the header from _AuthInfo and hands the
 * response to HandleHttpResponseAsync for deserialization. A WebException is first passed to
 * HandleHttpErrorsAsync and then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography.X509Certificates;
using WebServiceCore.SQL;

using RepClient;
using RepClient.Api;
using DalvaFen;
using solsaVex.ClientApi;
using solsaVex.ClientApi.Cache;
using solsaVex.ClientApi.Cache.CacheWebConnect;
using solsaVex.ClientApi.Cache.Partage;
using solsaVex.ClientApi.Partage;
using solsaVex.ClientApi.Partage.Partage;
using solsaVex.ClientApi.WebConnect;
using solsaVex.ClientApi.WebConnect.WebConnectEnums;
using TemplateObjet.API;
using System.Threading;
using System.Threading.Tasks;
using ralrifen_GestionStock;
using System.Runtime.ExceptionServices;
using static torbeZo.MetierClient;
using static ralrifen_GestionStock.Metier.MetierCliDiffusion;
using evroBex.Metier.MetierLocalisationVte;
using norroZo.Metier.ApplicationRalrifen;
using static ralrifen_GestionStock.Metier.Mouvement.MetierMvt;
using ralrifen_GestionStock.Metier.MetierArt;
using ralrifen_GestionStock.Metier.MetierConditionnementArticles;
using ralrifen_GestionStock.Metier.Inventaire;
using evroBex.Metier.PieceVte;
using WebServiceCore.Extension.Json;
using Newtonsoft.Json;
using WebPush;

namespace solsaVex.ClientApi.WebConnect
{
    // -----------------------------------------------------------------------
    /// <summary>
    /// API Client WebConnect API integrée à la base (cf <see cref="ApplicationClient"/>)
    /// </summary>
    /// <seealso cref="RepClient.Api.IApiClient" />
    public partial class ClientWebConnect : IApiClient, IDisposable
    {
        // -------------------------------------------------------------------
        /// <summary>
        ///     Les clients répondant au filtre</summary>
        /// <param name="filtreClient"> WebConnect filtre client</param>
        /// <param name="pager"> Configuration de la paginaiton</param>
        /// <returns> Liste paginée de Client</returns>
        public async Task<PagedResult<WebConnectClient>> GetClientsAsync(WebConnectFiltreClient filtreClient, PagerConfig pager, RestJsonApiArgs apiArgs, CancellationToken ct)
        {
            // The filter and the pager go into the query string rather than a body, because this
            // GET request sends no body.
            QueryArg[] queryArgs = new QueryArg[] {
                new QueryArg() { Name = "filtreClient", Value = filtreClient},
                new QueryArg() { Name = "pager", Value = pager}
                };

            string requeteUrl = this.GetCompleteURL("Clients/Clients", queryArgs);

            // On a besoin d'authentification ?
            if (this._AuthRequestInfo != null)
            {
                // Authentication is awaited before the request is built, so _AuthInfo is read only
                // afterwards. ct is passed only to this call and not to GetResponseAsync.
                await this.AuthenticateAsync(ct).ConfigureAwait(false);
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.CreateHttp(requeteUrl);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = this._DefaultTimeout;
            // The read/write timeout matches the overall timeout, so reading or writing the
            // streams has the same limit as obtaining the response.
            request.ReadWriteTimeout = request.Timeout;
            // A value of zero means the request does not wait for an interim 100-Continue reply.
            request.ContinueTimeout = 0;
            request.UserAgent = this._UserAgent;
            request.Accept = "application/json";
            // Redirect responses are not followed automatically.
            request.AllowAutoRedirect = false;

            if (this._CustomCertValidation)
            {
                // The custom callback replaces certificate validation for this request only, and
                // only when _CustomCertValidation is set.
                request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
            }

            // apiArgs is optional. When it is null, or when one of its values is unset, the
            // defaults above stay in place. For example, with _DefaultTimeout at 100000 and
            // apiArgs.Timeout at 5000, both Timeout and ReadWriteTimeout become 5000.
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

            // Copying the field to a local makes the null check and the Add use the same instance.
            // The header is added only when Value is non-null.
            var auth = this._AuthInfo;

            if (auth != null && auth.Value != null)
            {
                request.Headers.Add(auth.Header, auth.Value);
            }

            try
            {
                // HttpWebRequest raises WebException for HTTP error statuses and for transport
                // failures. In the transport case ex.Response can be null, so
                // HandleHttpErrorsAsync may receive null.
                WebResponse swc = await request.GetResponseAsync().ConfigureAwait(false);

                // The as cast yields null if the response is not HTTP. The finally block below
                // allows for that.
                HttpWebResponse resp = swc as HttpWebResponse;

                try
                {
                    // Transfer details are recorded only when the caller supplied an XferInfo, and
                    // before the response body is consumed.
                    if (apiArgs != null && apiArgs.XferInfo != null)
                    {
                        this.FillTransferInfo(apiArgs.XferInfo, resp);
                    }

                    // Traitement réponse
                    return await this.HandleHttpResponseAsync<WebServiceCore.SQL.PagedResult<WebConnectClient>>(resp, apiArgs).ConfigureAwait(false);
                }
                finally
                {
                    // The response is disposed only after HandleHttpResponseAsync has completed,
                    // so deserialization must finish reading the stream within that await.
                    if (resp != null)
                    {
                        resp.Dispose();
                    }
                }
            }
            catch (WebException ex)
            {
                // The error handler sees the failed response first. The bare throw then rethrows
                // the original WebException with its stack. If the handler throws its own
                // exception, that exception propagates instead.
                await this.HandleHttpErrorsAsync((ex.Response as HttpWebResponse)).ConfigureAwait(false);

                throw;
            }
        }

        // -------------------------------------------------------------------
        /// <summary>
        ///     Renvoi les références des diffusions visibles par l'utilisateur connecté sur ses différents clients.</summary>
        /// <remarks>
        ///     Pour rappel, plusieurs clients peuvent avoir accès aux mêmes diffusions.</remarks>
        public async Task<List<WebConnecListDiffusionId>> GetIdsDiffusionsClientAsync(RestJsonApiArgs apiArgs, CancellationToken ct)
        {
            // The request has only a route and no query arguments. The result is a plain list
            // rather than a paged result.
            string requeteUrl = this.GetCompleteURL("Clients/Diffusion", null);

            // On a besoin d'authentification ?
            if (this._AuthRequestInfo != null)
            {
                await this.AuthenticateAsync(ct).ConfigureAwait(false);
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.CreateHttp(requeteUrl);
            request.Method = "GET";
            request.KeepAlive = true;
            request.Timeout = this._DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = this._UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;

            if (this._CustomCertValidation)
            {
                // The custom validation callback is attached here under the same condition as in
                // GetClientsAsync.
                request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CustomCertificateValidation);
            }

            // The same optional overrides apply here: timeout for both limits, and each buffering
            // flag only when it has a value.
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

            // The header is added only when authentication information with a non-null value
            // exists.
            var auth = this._AuthInfo;

            if (auth != null && auth.Value != null)
            {
                request.Headers.Add(auth.Header, auth.Value);
            }

            try
            {
                // Error statuses surface as WebException and are routed to the catch below.
                WebResponse swc = await request.GetResponseAsync().ConfigureAwait(false);

                HttpWebResponse resp = swc as HttpWebResponse;

                try
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                    {
                        this.FillTransferInfo(apiArgs.XferInfo, resp);
                    }

                    // Traitement réponse
                    return await this.HandleHttpResponseAsync<List<WebConnecListDiffusionId>>(resp, apiArgs).ConfigureAwait(false);
                }
                finally
                {
                    if (resp != null)
                    {
                        resp.Dispose();
                    }
                }
            }
            catch (WebException ex)
            {
                // The error handler is awaited and the original exception is then rethrown
                // unchanged.
                await this.HandleHttpErrorsAsync((ex.Response as HttpWebResponse)).ConfigureAwait(false);

                throw;
            }
        }
        // -------------------------------------------------------------------
        /// <summary>
        ///     Reconnaissance d'un client par son code carte fidélité</summary>
        /// <remarks>
        ///     Si le code carte présenté n'est pas reconnu la méthode doit retourner l'erreur 404-NotFound.
        /// </remarks>
        public async Task<WebConnectClient> GetPutClientCarteFideliteAsync(WebConnectClientId id, string codeCarte, WebConnectCarteFideliteModification carteModification, RestJsonApiArgs apiArgs, CancellationToken ct)
        {
            // The client id and card code travel in the query string, while carteModification
            // travels in the request body.
            var requestData = new QueryArg[] { new QueryArg { Name = "id", Value = id }, new QueryArg { Name = "codeCarte", Value = codeCarte } };
            string requeteUrl = this.GetCompleteURL("Clients/ClientCarte", requestData);

            // On a besoin d'authentification ?
            if (this._AuthRequestInfo != null)
            {
                await this.AuthenticateAsync(ct).ConfigureAwait(false);
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.CreateHttp(requeteUrl);
            // PUT is used so that the card modification can be sent as a body alongside the
            // lookup.
            request.Method = "PUT";
            request.KeepAlive = true;
            request.Timeout = this._DefaultTimeout;
            request.ReadWriteTimeout = request.Timeout;
            request.ContinueTimeout = 0;
            request.UserAgent = this._UserAgent;
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;

            if (this._CustomCertValidation)
            {
                request.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(this.CustomCertificateValidation);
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

            var auth = this._AuthInfo;

            if (auth != null && auth.Value != null)
            {
                request.Headers.Add(auth.Header, auth.Value);
            }

            // The 100-continue handshake is disabled so that the body is sent immediately. This is
            // set on the ServicePoint, which HttpWebRequest shares between requests to the same
            // host, so it also affects later requests there.
            request.ServicePoint.Expect100Continue = false;

            // The body must be fully written before GetResponseAsync is called. Because this call
            // sits outside the try block, a WebException raised while writing is not passed to
            // HandleHttpErrorsAsync.
            await this.SendRequestBodyAsync(request, carteModification).ConfigureAwait(false);

            try
            {
                // An unrecognized card code is expected to come back as 404. That surfaces as a
                // WebException and is handled in the catch below.
                WebResponse swc = await request.GetResponseAsync().ConfigureAwait(false);

                HttpWebResponse resp = swc as HttpWebResponse;

                try
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                    {
                        // Transfer details are recorded for the PUT response the same way as for
                        // the GET calls.
                        this.FillTransferInfo(apiArgs.XferInfo, resp);
                    }

                    // Traitement réponse
                    return await this.HandleHttpResponseAsync<WebConnectClient>(resp, apiArgs).ConfigureAwait(false);
                }
                finally
                {
                    if (resp != null)
                    {
                        resp.Dispose();
                    }
                }
            }
            catch (WebException ex)
            {
                // A 404 for an unknown card reaches the error handler with its response and is
                // then rethrown to the caller.
                await this.HandleHttpErrorsAsync((ex.Response as HttpWebResponse)).ConfigureAwait(false);

                throw;
            }
        }
    }
}

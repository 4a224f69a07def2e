/*
 * Calls the Referencier endpoints of a remote REST service through HttpWebRequest. There are two
 * GET overloads that list Modele objects, a PUT that sends EtatServeur as its body and returns
 * Modele objects, and a POST that returns Classification objects. Each method follows the same
 * sequence: build the URL with GetCompleteURL from a path and query arguments, authenticate first
 * when _AuthRequestInfo is set, configure the request from class-level defaults, then apply
 * per-call RestJsonApiArgs overrides. It then sends the request and hands the response to
 * HandleHttpResponseAsync for deserialization. A WebException is passed to HandleHttpErrorsAsync
 * and then rethrown.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;

using Newtonsoft.Json;

using RepClient.Api;

using RepMetaCentral.Api.Responses;
using RepMetaCentral.Api.DtoModificationsA2A;
using RepMetaCentral.Objets;

using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.Metier;
using System.Runtime.ExceptionServices;
using static norroZo.MetaCentral;
using RepMetaCentral.Api.MetierModele;
using static ralrifen_GestionStock.Metier.Mouvement.MetierModele;
using static ralrifen_GestionStock.Metier.BaseSetup.MetierClassification;

namespace solsaVex.ClientApi.Meta
{
    public partial class ClientMeta : IApiClient
    {
        /// <summary>
        /// Liste des Modèles
        /// </summary>
        /// <param name="ct">CancellationToken</param>
        /// <param name="apiArgs">info api</param>
        /// <returns></returns>
        /// <param name="EtatServeur">EtatServeur</param>
        /// <param name="Gencod">Gencod</param>
        /// <returns>	L'objet 'Récupéré'</returns>
        public virtual async Task<List<Modele>> GetModelesAsync(EtatServeur EtatServeur, string Gencod, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // Query keys come from nameof, so they equal the parameter names "EtatServeur" and
            // "Gencod"; renaming a parameter changes the query string sent to the server.
            var url = GetCompleteURL(
                "Referencier/Modele",
                new QueryArg
                {
                    Name = nameof(EtatServeur),
                    Value = EtatServeur
                },
                new QueryArg
                {
                    Name = nameof(Gencod),
                    Value = Gencod
                }
            );
            // When _AuthRequestInfo is set, AuthenticateAsync is awaited before any request is
            // built; ct reaches only this call, not the HTTP exchange itself.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            /* Prépare la requête web */
            var httpReq = WebRequest.CreateHttp(url);
            httpReq.Method = "GET";
            httpReq.KeepAlive = true;

            // Defaults come first and the apiArgs block below may overwrite them, so this order
            // lets per-call values win over _DefaultTimeout.
            httpReq.Timeout = _DefaultTimeout;
            httpReq.ReadWriteTimeout = httpReq.Timeout;

            // Zero means the request does not wait for a 100-Continue reply before sending a body.
            httpReq.ContinueTimeout = 0;

            httpReq.UserAgent = _UserAgent;
            httpReq.Accept = "application/json";
            // Redirect responses are not followed automatically, so no second request is issued to
            // another location.
            httpReq.AllowAutoRedirect = false;
            // The callback is attached only when _CustomCertValidation is set; otherwise nothing
            // is assigned on this request.
            if (_CustomCertValidation)
                httpReq.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null)
            {
                // Example: apiArgs.Timeout of 5000 sets both Timeout and ReadWriteTimeout to 5000
                // ms; when it is null both keep _DefaultTimeout, and a null apiArgs skips every
                // override.
                if (apiArgs.Timeout.HasValue)
                {
                    httpReq.Timeout = apiArgs.Timeout.Value;
                    httpReq.ReadWriteTimeout = apiArgs.Timeout.Value;
                }

                // Each buffering flag changes only when the caller supplied a value; otherwise
                // HttpWebRequest keeps its own default.
                if (apiArgs.AllowReadStreamBuffering.HasValue) httpReq.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue) httpReq.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }

            // The field is read once into a local so the null checks and the Add call all see the
            // same object even if the field is reassigned meanwhile.
            var authInfo = _AuthInfo;
            if ((authInfo != null) && (authInfo.Value != null))
            {
                // When Value is null no header is added at all, rather than an empty one.
                httpReq.Headers.Add(authInfo.Header, authInfo.Value);
            }


            try
            {
                // GetResponseAsync throws WebException for error statuses, caught below; the using
                // disposes the response only after HandleHttpResponseAsync has completed, so all
                // body reading must happen inside that call.
                using (HttpWebResponse httpResp = await httpReq.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if ((apiArgs != null) && (apiArgs.XferInfo != null))
                    {
                        // Transfer info is filled before deserialization, so the caller receives
                        // it even if HandleHttpResponseAsync then throws.
                        FillTransferInfo(apiArgs.XferInfo, httpResp);
                    }

                    return await HandleHttpResponseAsync<List<Modele>>(httpResp, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException ex) 
            {
                // ex.Response is null when no response arrived, for example on a timeout or a name
                // resolution failure, and the cast then passes null; the bare throw rethrows the
                // original WebException with its stack trace unless HandleHttpErrorsAsync throws
                // first.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }

        /// <summary>
        /// Liste des Modèles avec critère timestamp
        /// </summary>
        /// <param name="ct">CancellationToken</param>
        /// <param name="apiArgs">info api</param>
        /// <returns></returns>
        /// <param name="EtatServeur">EtatServeur</param>
        /// <param name="DateModif">DateModif</param>
        /// <param name="NoCritmod">NoCritmod</param>
        /// <param name="Limit">Limit</param>
        /// <returns>	L'objet 'Récupéré'</returns>
        public virtual async Task<List<Modele>> GetModelesAsync(EtatServeur EtatServeur, Nullable<DateTime> DateModif, Nullable<long> NoCritmod, int Limit, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // Same pattern as the Gencod overload but on the plural "Referencier/Modeles" path
            // with four query arguments; Limit is a non-nullable int so it is always supplied,
            // while DateModif and NoCritmod may be null.
            var url = GetCompleteURL(
                "Referencier/Modeles",
                new QueryArg
                {
                    Name = nameof(EtatServeur),
                    Value = EtatServeur
                },
                new QueryArg
                {
                    Name = nameof(DateModif),
                    Value = DateModif
                },
                new QueryArg
                {
                    Name = nameof(NoCritmod),
                    Value = NoCritmod
                },
                new QueryArg
                {
                    Name = nameof(Limit),
                    Value = Limit
                }
            );
            // Authentication again precedes building the request, with ct used only here.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            /* Prépare la requête web */
            var httpReq = WebRequest.CreateHttp(url);
            httpReq.Method = "GET";
            httpReq.KeepAlive = true;

            // Same default-then-override order as the first overload: apiArgs.Timeout, when
            // present, replaces both timeouts below.
            httpReq.Timeout = _DefaultTimeout;
            httpReq.ReadWriteTimeout = httpReq.Timeout;

            httpReq.ContinueTimeout = 0;

            httpReq.UserAgent = _UserAgent;
            httpReq.Accept = "application/json";
            httpReq.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                httpReq.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    httpReq.Timeout = apiArgs.Timeout.Value;
                    httpReq.ReadWriteTimeout = apiArgs.Timeout.Value;
                }

                if (apiArgs.AllowReadStreamBuffering.HasValue) httpReq.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue) httpReq.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }

            // Snapshot of the auth field, read once as in the other methods.
            var authInfo = _AuthInfo;
            if ((authInfo != null) && (authInfo.Value != null))
            {
                httpReq.Headers.Add(authInfo.Header, authInfo.Value);
            }


            try
            {
                using (HttpWebResponse httpResp = await httpReq.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if ((apiArgs != null) && (apiArgs.XferInfo != null))
                    {
                        // Filled before deserialization so the caller keeps the transfer details
                        // even on a parsing failure.
                        FillTransferInfo(apiArgs.XferInfo, httpResp);
                    }

                    // Deserializes into List<Modele>, the same element type as the Gencod
                    // overload; only the path and the query differ.
                    return await HandleHttpResponseAsync<List<Modele>>(httpResp, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException ex) 
            {
                // Error body handling happens before the original exception is rethrown unchanged.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }

        /// <summary>
        /// Liste des Modèles
        /// </summary>
        /// <param name="ct">CancellationToken</param>
        /// <param name="apiArgs">info api</param>
        /// <returns></returns>
        /// <param name="DateModif">DateModif</param>
        /// <param name="NoCritmod">NoCritmod</param>
        /// <param name="Limit">Limit</param>
        /// <param name="EtatServeur">EtatServeur</param>
        /// <returns>	L'objet 'Modifié'</returns>
        public virtual async Task<List<Modele>> PutModelesAsync(EtatServeur EtatServeur, Nullable<DateTime> DateModif, Nullable<long> NoCritmod, int Limit, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // Unlike the GET overloads, EtatServeur is not a query argument here; it travels as
            // the request body written by SendRequestBodyAsync.
            var url = GetCompleteURL(
                "Referencier/Modeles",
                new QueryArg
                {
                    Name = nameof(DateModif),
                    Value = DateModif
                },
                new QueryArg
                {
                    Name = nameof(NoCritmod),
                    Value = NoCritmod
                },
                new QueryArg
                {
                    Name = nameof(Limit),
                    Value = Limit
                }
            );
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);

            /* Prépare la requête web */
            var httpReq = WebRequest.CreateHttp(url);
            // Setup mirrors the GET methods; only the verb, the body and the Expect100Continue
            // setting differ.
            httpReq.Method = "PUT";
            httpReq.KeepAlive = true;

            httpReq.Timeout = _DefaultTimeout;
            httpReq.ReadWriteTimeout = httpReq.Timeout;

            httpReq.ContinueTimeout = 0;

            httpReq.UserAgent = _UserAgent;
            httpReq.Accept = "application/json";
            httpReq.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                httpReq.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    httpReq.Timeout = apiArgs.Timeout.Value;
                    httpReq.ReadWriteTimeout = apiArgs.Timeout.Value;
                }

                if (apiArgs.AllowReadStreamBuffering.HasValue) httpReq.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue) httpReq.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }

            var authInfo = _AuthInfo;
            if ((authInfo != null) && (authInfo.Value != null))
            {
                httpReq.Headers.Add(authInfo.Header, authInfo.Value);
            }


            // Set before the body is written so the body goes out with the headers instead of
            // after a 100-Continue exchange; ServicePoint is shared by requests to the same
            // endpoint, so the setting persists for later requests there.
            httpReq.ServicePoint.Expect100Continue = false;
            // The body is written only after every header, including the auth header, is in place,
            // because HttpWebRequest rejects header changes once the body stream is open; this
            // call sits outside the try, so a WebException raised while sending propagates without
            // passing through HandleHttpErrorsAsync.
            await SendRequestBodyAsync(httpReq, EtatServeur).ConfigureAwait(false);


            try
            {
                using (HttpWebResponse httpResp = await httpReq.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if ((apiArgs != null) && (apiArgs.XferInfo != null))
                    {
                        FillTransferInfo(apiArgs.XferInfo, httpResp);
                    }

                    // The server answers the PUT with the resulting Modele list, deserialized like
                    // the GET responses.
                    return await HandleHttpResponseAsync<List<Modele>>(httpResp, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException ex) 
            {
                // Same error path as the GET methods: inspect the error response if any, then
                // rethrow.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }

        /// <summary>
        /// Classification Secteur
        /// </summary>
        /// <param name="ct">CancellationToken</param>
        /// <param name="apiArgs">info api</param>
        /// <returns></returns>
        /// <param name="DateModif">DateModif</param>
        /// <returns>	L'objet 'M&#233;moris&#233;'</returns>
        public virtual async Task<List<Classification>> PostClassificationSecteursAsync(Nullable<DateTime> DateModif, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // DateModif is the only argument and goes in the query string; this method writes no
            // request body for the POST.
            var url = GetCompleteURL("Referencier/Classification/Secteurs",
                 new QueryArg
                 {
                     Name = nameof(DateModif),
                     Value = DateModif
                 }
            );
            // Authentication precedes the request, as in the other methods.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);

            /* Prépare la requête web */
            var httpReq = WebRequest.CreateHttp(url);
            httpReq.Method = "POST";
            httpReq.KeepAlive = true;

            httpReq.Timeout = _DefaultTimeout;
            httpReq.ReadWriteTimeout = httpReq.Timeout;

            httpReq.ContinueTimeout = 0;

            httpReq.UserAgent = _UserAgent;
            httpReq.Accept = "application/json";
            // Redirects stay unfollowed, as for the other methods.
            httpReq.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                httpReq.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null)
            {
                if (apiArgs.Timeout.HasValue)
                {
                    httpReq.Timeout = apiArgs.Timeout.Value;
                    httpReq.ReadWriteTimeout = apiArgs.Timeout.Value;
                }

                if (apiArgs.AllowReadStreamBuffering.HasValue) httpReq.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue) httpReq.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }

            // Header snapshot taken once, so the null checks and the Add call see the same object.
            var authInfo = _AuthInfo;
            if ((authInfo != null) && (authInfo.Value != null))
            {
                httpReq.Headers.Add(authInfo.Header, authInfo.Value);
            }

            

            try
            {
                using (HttpWebResponse httpResp = await httpReq.GetResponseAsync().ConfigureAwait(false) as HttpWebResponse)
                {
                    if ((apiArgs != null) && (apiArgs.XferInfo != null))
                    {
                        // Transfer info is filled before the body is read.
                        FillTransferInfo(apiArgs.XferInfo, httpResp);
                    }

                    // Here the response is read as List<Classification> rather than List<Modele>.
                    return await HandleHttpResponseAsync<List<Classification>>(httpResp, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException ex) 
            {
                // A missing response yields null here; the original WebException is still rethrown
                // afterwards.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                throw;
            }
        }
    }
}

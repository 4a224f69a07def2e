/*
 * Wraps REST endpoints of a remote service as typed async calls that return a Client, a list of
 * Client, a Mouvement, or a list of Modele. Each call builds its URL and awaits AuthenticateAsync
 * first when _AuthRequestInfo is set. It then prepares an HttpWebRequest with the shared defaults
 * (_DefaultTimeout, _UserAgent, JSON Accept, no redirects, optional custom certificate check),
 * applies per-call overrides from RestJsonApiArgs, and attaches the header held in _AuthInfo. The
 * JSON reply is decoded by HandleHttpResponseAsync. A WebException goes to HandleHttpErrorsAsync,
 * and if that returns normally the call yields default, which is null.
 */
using static norroZo.MetaCentral;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using System;
using static torbeZo.MetierClient;
using static ralrifen_GestionStock.Metier.Mouvement.MetierEntrer;
using static ralrifen_GestionStock.Metier.Mouvement.MetierModele;
using TemplateObjet.API;

namespace solsaVex.ClientApi.Meta {
    public partial class ClientMeta {

        #region Client

        /// <summary>
        /// Sends a GET to Client/Client with DateRef and NoMembre as query arguments. The token ct
        /// is passed only to AuthenticateAsync, so the HTTP exchange itself is bounded by the
        /// timeouts, not by cancellation.
        /// </summary>
        public async Task<Client> GetClientAsync(DateTime? DateRef, long? NoMembre, CancellationToken ct, RestJsonApiArgs apiArgs) {
            var args = new QueryArg[] {
               new QueryArg { Name = "DateRef", Value = DateRef }, 
               new QueryArg { Name = "NoMembre", Value = NoMembre }, 
            };
            string url = GetCompleteURL("Client/Client", args);
            // Authentication is awaited before _AuthInfo is read below, so a header obtained by
            // this call is the one attached to the request.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            var webRequest = WebRequest.CreateHttp(url);
            webRequest.Method = "GET";
            webRequest.KeepAlive = true;
            webRequest.Timeout = _DefaultTimeout;
            // The read and write timeout mirrors Timeout, so reading the response stream gets the
            // same limit as obtaining the response.
            webRequest.ReadWriteTimeout = webRequest.Timeout;
            // A zero ContinueTimeout means no time is spent waiting for a 100-Continue reply.
            webRequest.ContinueTimeout = 0;
            webRequest.UserAgent = _UserAgent;
            webRequest.Accept = "application/json";
            webRequest.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null) {
                // override properties by api args
                if (apiArgs.Timeout != null) {
                    // An override replaces both limits. For example, apiArgs.Timeout = 5000 sets
                    // Timeout and ReadWriteTimeout to 5000 ms, whatever _DefaultTimeout is.
                    webRequest.Timeout = apiArgs.Timeout.Value;
                    webRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    webRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    webRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            // The field is copied to a local, so the null check and the Header/Value pair come
            // from one object even if _AuthInfo is replaced meanwhile.
            var _auth = _AuthInfo;
            if (_auth != null && _auth.Value != null)
                webRequest.Headers.Add(_auth.Header, _auth.Value);

            try {

                // The using block disposes the response once the body has been decoded or decoding
                // has thrown.
                using (var response = (await webRequest.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse) {

                    // Transfer details are recorded from the response before its body is decoded.
                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, response);

                    return await HandleHttpResponseAsync<Client>(response, apiArgs).ConfigureAwait(false);
                }
            } catch (WebException ex) {
                // ex.Response is null when no HTTP reply arrived, as with a timeout or
                // name-resolution failure, so HandleHttpErrorsAsync may receive null here.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
            }

            // Reached only when HandleHttpErrorsAsync returns without throwing. The caller then
            // receives null rather than an exception.
            return default(Client);

        }


        #endregion

        #region Clients

        /// <summary>
        /// Same steps as GetClientAsync against Client/Clients, decoding the reply as a list.
        /// </summary>
        public async Task<List<Client>> GetClientsAsync(DateTime? DateRef, long? NoMembre, CancellationToken ct, RestJsonApiArgs apiArgs) {
            var args = new QueryArg[] {
               new QueryArg { Name = "DateRef", Value = DateRef }, 
               new QueryArg { Name = "NoMembre", Value = NoMembre }, 
            };
            // The same DateRef and NoMembre arguments are passed, so the two endpoints take
            // identical filters.
            string url = GetCompleteURL("Client/Clients", args);
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);
            var webRequest = WebRequest.CreateHttp(url);
            webRequest.Method = "GET";
            webRequest.KeepAlive = true;
            webRequest.Timeout = _DefaultTimeout;
            webRequest.ReadWriteTimeout = webRequest.Timeout;
            webRequest.ContinueTimeout = 0;
            webRequest.UserAgent = _UserAgent;
            webRequest.Accept = "application/json";
            webRequest.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null) {
                // override properties by api args
                if (apiArgs.Timeout != null) {
                    webRequest.Timeout = apiArgs.Timeout.Value;
                    webRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    webRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    webRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }
            var _auth = _AuthInfo;
            if (_auth != null && _auth.Value != null)
                webRequest.Headers.Add(_auth.Header, _auth.Value);

            try {

                using (var response = (await webRequest.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse) {

                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, response);

                    return await HandleHttpResponseAsync<List<Client>>(response, apiArgs).ConfigureAwait(false);
                }
            } catch (WebException ex) {
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
            }

            // As in GetClientAsync, a handled HTTP error ends with a null list, not an empty one.
            return default(List<Client>);

        }


        #endregion

        #region Mouvement

        /// <summary>
        /// POSTs to Mouvement/GenereLocalNumeroClient with no query arguments. The TaxMax string is
        /// the request body, written by SendRequestBodyAsync.
        /// </summary>
        public async Task<Mouvement> GenereLocalNumeroClientAsync(string TaxMax, CancellationToken ct, RestJsonApiArgs apiArgs) {

            string url = GetCompleteURL("Mouvement/GenereLocalNumeroClient", null);
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);

            HttpWebRequest webRequest = WebRequest.CreateHttp(url);
            webRequest.Method = "POST";
            webRequest.KeepAlive = true;
            webRequest.Timeout = _DefaultTimeout;
            webRequest.ReadWriteTimeout = webRequest.Timeout;
            webRequest.ContinueTimeout = 0;
            webRequest.UserAgent = _UserAgent;
            webRequest.Accept = "application/json";
            webRequest.AllowAutoRedirect = false;
            if (_CustomCertValidation)
                webRequest.ServerCertificateValidationCallback = CustomCertificateValidation;

            if (apiArgs != null) {
                // override properties by api args
                if (apiArgs.Timeout != null) {
                    webRequest.Timeout = apiArgs.Timeout.Value;
                    webRequest.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                    webRequest.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering != null)
                    webRequest.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }

            var _auth = _AuthInfo;
            if (_auth != null && _auth.Value != null)
                webRequest.Headers.Add(_auth.Header, _auth.Value);

            // Disabling Expect100Continue makes the body go out at once instead of after a
            // 100-Continue handshake. The setting is on the ServicePoint, which is shared by
            // requests to the same host.
            webRequest.ServicePoint.Expect100Continue = false;
            // The body is written before the try block, so a WebException raised while sending
            // skips HandleHttpErrorsAsync and reaches the caller directly.
            await this.SendRequestBodyAsync(webRequest, TaxMax).ConfigureAwait(false);

            try {

                using (var response = (await webRequest.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse) {

                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, response);

                    return await HandleHttpResponseAsync<Mouvement>(response, apiArgs).ConfigureAwait(false);
                }
            } catch (WebException ex) {
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
            }

            // Reached after HandleHttpErrorsAsync returns normally, giving a null Mouvement.
            return default(Mouvement);

        }

        /// <summary>
        /// POSTs EtatServeur and Gencod to Mouvement/ModelesParLigne. Unlike
        /// GenereLocalNumeroClientAsync, it lets CreatePOSTRequest build the request from an
        /// anonymous object and apiArgs instead of configuring it inline.
        /// </summary>
        public async Task<List<Modele>> GetModelesParLigneAsync(EtatServeur EtatServeur, string Gencod, CancellationToken ct, RestJsonApiArgs apiArgs) {

            string url = GetCompleteURL("Mouvement/ModelesParLigne");
            // Authentication finishes before CreatePOSTRequest is called, so the request is built
            // after any new credentials exist.
            if (_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);

            var args = new {
                // --- In
                EtatServeur = EtatServeur,
                Gencod = Gencod
            };
            // The overrides in apiArgs are handed to CreatePOSTRequest here. This method applies
            // none of them itself.
            HttpWebRequest webRequest = CreatePOSTRequest(url, args, apiArgs);
            try {

                using (var response = (await webRequest.GetResponseAsync().ConfigureAwait(false)) as HttpWebResponse) {

                    if (apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, response);

                    // The reply is decoded as a list of Modele. XferInfo is filled first, as in
                    // the other calls.
                    return await HandleHttpResponseAsync<List<Modele>>(response, apiArgs).ConfigureAwait(false);
                }
            } catch (WebException ex) {
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
            }

            // As in the other calls, a handled error yields null.
            return default(List<Modele>);

        }


        #endregion
    }
}

/*
 * Four asynchronous HTTP GET calls share one request pattern on this partial API client: three
 * public methods fetch lists of classifications, collections and diffusions, filtered by an
 * optional modification date, and a private one fetches a server status for a licence ID. Each
 * call builds its URL with GetCompleteURL and awaits AuthenticateAsync whenever _AuthRequestInfo
 * is set. It then configures an HttpWebRequest from client-wide fields (_DefaultTimeout,
 * _UserAgent, _CustomCertValidation, _AuthInfo), and any RestJsonApiArgs given override those
 * settings for that call only. A successful response is turned into the typed result by
 * HandleHttpResponseAsync, while a WebException goes to HandleHttpErrorsAsync and is then
 * rethrown. Authentication is awaited before _AuthInfo is read, so the header reflects whatever
 * state that step leaves.
 */
using evroBex.Metier;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using TemplateObjet.API;
using RepClient.Api;
using Newtonsoft.Json;
using System.Web;
using WebServiceCore.Base;
using System.IO.Compression;
using static norroZo.MetaCentral;
using System.ComponentModel.DataAnnotations;

namespace solsaVex.ClientApi.Meta
{
    public partial class ClientMeta : IApiClient, IDisposable
    {
        /// <summary>
        /// Returns the list deserialized from Structure/Classifications, sending DateModif as the
        /// single query argument; how a null date appears in the URL is decided by GetCompleteURL.
        /// </summary>
        public async Task<List<ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.Classification>> GetClassifications(
            DateTime? DateModif
            , CancellationToken ct = default(CancellationToken)
            , RestJsonApiArgs apiArgs = null)
        {
            string UrlComplete = GetCompleteURL("Structure/Classifications",new QueryArg[] { new QueryArg() { Name = "DateModif", Value = DateModif } });
            // Authentication runs on every call while _AuthRequestInfo is non-null, and ct is
            // passed only to this step; the HTTP request below does not receive the token.
            if (_AuthRequestInfo != null)
            {
                await AuthenticateAsync(ct).ConfigureAwait(false);
            }

            var httpReq = WebRequest.CreateHttp(UrlComplete);
            httpReq.Method = "GET";
            httpReq.KeepAlive = true;

            // ReadWriteTimeout copies Timeout, so connecting and reading the body share one limit
            // in milliseconds; ContinueTimeout 0 means no wait for a 100-Continue reply.
            httpReq.Timeout = _DefaultTimeout;
            httpReq.ReadWriteTimeout = httpReq.Timeout;
            httpReq.ContinueTimeout = 0;

            httpReq.UserAgent = _UserAgent;
            httpReq.Accept = "application/json";
            // Redirects are not followed, so a 3xx reply is handled as the response to this URL.
            httpReq.AllowAutoRedirect = false;

            // Without the flag the platform's default certificate validation applies.
            if (_CustomCertValidation)
                httpReq.ServerCertificateValidationCallback = CustomCertificateValidation;

            // Only non-null fields override the defaults: with _DefaultTimeout 100000 and
            // apiArgs.Timeout 30000, both timeouts become 30000, while null buffering fields leave
            // the request's own defaults.
            if (apiArgs != null)
            {
                if (apiArgs.Timeout != null)
                {
                    httpReq.Timeout = apiArgs.Timeout.Value;
                    httpReq.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                {
                    httpReq.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if (apiArgs.AllowWriteStreamBuffering != null)
                {
                    httpReq.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }

            // The field is read once into a local, so the null checks and the header value come
            // from the same object; no header is added when Value is null.
            var AuthInfo = _AuthInfo;
            if (AuthInfo != null && AuthInfo.Value != null)
            {
                httpReq.Headers.Add(AuthInfo.Header, AuthInfo.Value);
            }

            try
            {
                // GetResponseAsync throws WebException for 4xx/5xx statuses and for network
                // failures, which sends control to the catch below.
                var web = await httpReq.GetResponseAsync().ConfigureAwait(false);
                // The using block disposes the response only after the awaited deserialization
                // inside it has finished reading the body.
                using (var http = web as HttpWebResponse)
                {
                    // Transfer details are copied from the response before its body is consumed.
                    if (apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, http);
                    }
                    return await HandleHttpResponseAsync<List<ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.Classification>>(http, apiArgs).ConfigureAwait(false);
                }   
            }
            catch (WebException ex)
            {
                // ex.Response is null when no HTTP response arrived, and that null is passed on as
                // is; if HandleHttpErrorsAsync throws, its exception replaces the original.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                // Capture and Throw rethrow the original WebException with its stack trace intact.
                ExceptionDispatchInfo.Capture(ex).Throw();
            }
            // ExceptionDispatchInfo.Throw never returns, so this line only satisfies C#'s rule
            // that every path returns a value.
            return null;
        }


        /// <summary>
        /// Same flow as GetClassifications, against Structure/Collections and deserializing
        /// Collection items.
        /// </summary>
        public async Task<List<ralrifen_GestionStock.Metier.BaseSetup.MetierCollection.Collection>> GetCollections(
          DateTime? DateModif
          , CancellationToken ct = default(CancellationToken)
          , RestJsonApiArgs apiArgs = null)
        {
            string UrlComplete = GetCompleteURL("Structure/Collections", new QueryArg[] { new QueryArg() { Name = "DateModif", Value = DateModif } });
            if (_AuthRequestInfo != null)
            {
                await AuthenticateAsync(ct).ConfigureAwait(false);
            }

            var httpReq = WebRequest.CreateHttp(UrlComplete);
            httpReq.Method = "GET";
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
                if (apiArgs.Timeout != null)
                {
                    httpReq.Timeout = apiArgs.Timeout.Value;
                    httpReq.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                {
                    httpReq.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if (apiArgs.AllowWriteStreamBuffering != null)
                {
                    httpReq.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }

            var AuthInfo = _AuthInfo;
            if (AuthInfo != null && AuthInfo.Value != null)
            {
                httpReq.Headers.Add(AuthInfo.Header, AuthInfo.Value);
            }


            try
            {
                var web = await httpReq.GetResponseAsync().ConfigureAwait(false);
                using (var http = web as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, http);
                    }
                    return await HandleHttpResponseAsync<List<ralrifen_GestionStock.Metier.BaseSetup.MetierCollection.Collection>>(http, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException ex)
            {
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                ExceptionDispatchInfo.Capture(ex).Throw();
            }
            return null;
        }

        /// <summary>
        /// Same flow again, against Structure/Diffusions and deserializing Diffusion items.
        /// </summary>
        public async Task<List<ralrifen_GestionStock.Metier.MetierCliDiffusion.Diffusion>> GetDiffusions(
          DateTime? DateModif
          , CancellationToken ct = default(CancellationToken)
          , RestJsonApiArgs apiArgs = null)
        {
            string UrlComplete = GetCompleteURL("Structure/Diffusions", new QueryArg[] { new QueryArg() { Name = "DateModif", Value = DateModif } });
            if (_AuthRequestInfo != null)
            {
                await AuthenticateAsync(ct).ConfigureAwait(false);
            }

            var httpReq = WebRequest.CreateHttp(UrlComplete);
            httpReq.Method = "GET";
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
                if (apiArgs.Timeout != null)
                {
                    httpReq.Timeout = apiArgs.Timeout.Value;
                    httpReq.ReadWriteTimeout = apiArgs.Timeout.Value;
                }
                if (apiArgs.AllowReadStreamBuffering != null)
                {
                    httpReq.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                }
                if (apiArgs.AllowWriteStreamBuffering != null)
                {
                    httpReq.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                }
            }

            var AuthInfo = _AuthInfo;
            if (AuthInfo != null && AuthInfo.Value != null)
            {
                httpReq.Headers.Add(AuthInfo.Header, AuthInfo.Value);
            }


            try
            {
                var web = await httpReq.GetResponseAsync().ConfigureAwait(false);
                using (var http = web as HttpWebResponse)
                {
                    if (apiArgs != null && apiArgs.XferInfo != null)
                    {
                        FillTransferInfo(apiArgs.XferInfo, http);
                    }
                    return await HandleHttpResponseAsync<List<ralrifen_GestionStock.Metier.MetierCliDiffusion.Diffusion>>(http, apiArgs).ConfigureAwait(false);
                }
            }
            catch (WebException ex)
            {
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                ExceptionDispatchInfo.Capture(ex).Throw();
            }
            return null;
        }

        #region Licence
        /// <summary>
        /// Private status lookup; LicenceID is concatenated into the path unescaped, so "A1" yields
        /// "Licence/A1/EtatServeur", and there are no query arguments.
        /// </summary>
        private async Task<EtatServeur> GetEtatServeurAsync(string LicenceID, CancellationToken ct = default(CancellationToken), RestJsonApiArgs apiArgs = null)
        {
            // Because the value is not encoded, characters such as '/' or '?' in LicenceID change
            // the path or query that is sent.
            string UrlComplete = GetCompleteURL("Licence/"+ LicenceID +"/EtatServeur");
            if (_AuthRequestInfo != null)
            {
                await AuthenticateAsync(ct).ConfigureAwait(false);
            }
            // Unlike the public methods, request setup also sits inside a try, so errors raised
            // while building the request reach the outer catch as well.
            try
            {
                var httpReq = WebRequest.CreateHttp(UrlComplete);
                httpReq.Method = "GET";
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
                    if (apiArgs.Timeout != null)
                    {
                        httpReq.Timeout = apiArgs.Timeout.Value;
                        httpReq.ReadWriteTimeout = apiArgs.Timeout.Value;
                    }
                    if (apiArgs.AllowReadStreamBuffering != null)
                    {
                        httpReq.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                    }
                    if (apiArgs.AllowWriteStreamBuffering != null)
                    {
                        httpReq.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
                    }
                }

                var AuthInfo = _AuthInfo;
                if (AuthInfo != null && AuthInfo.Value != null)
                {
                    httpReq.Headers.Add(AuthInfo.Header, AuthInfo.Value);
                }


                // This inner try mirrors the public methods: success deserializes, and a
                // WebException goes through HandleHttpErrorsAsync before being rethrown.
                try
                {
                    var web = await httpReq.GetResponseAsync().ConfigureAwait(false);
                    using (var http = web as HttpWebResponse)
                    {
                        if (apiArgs != null && apiArgs.XferInfo != null)
                        {
                            FillTransferInfo(apiArgs.XferInfo, http);
                        }

                        // The body is deserialized into a single EtatServeur rather than a list.
                        return await HandleHttpResponseAsync<EtatServeur>(http, apiArgs).ConfigureAwait(false);                       
                    }
                }
                catch (WebException ex)
                {
                    await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                    ExceptionDispatchInfo.Capture(ex).Throw();

                }
            }
            catch(Exception ex)
            {
                // Rethrows the same exception object for anything raised above, including the
                // WebException rethrown by the inner catch; "throw ex" starts a new stack trace
                // from this point.
                throw ex;

            }
            // Never reached, since every path above either returns or throws; it only satisfies
            // the return rule.
            return null;
        }

        #endregion
    }
}

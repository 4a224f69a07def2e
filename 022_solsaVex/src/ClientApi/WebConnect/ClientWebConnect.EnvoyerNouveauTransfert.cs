/*
 * Posts a WebConnectTransfertCreation to the Stocks/Transfert endpoint, with RefTransfert as a
 * query argument, and returns the WebConnectTransfert read from the reply. The method
 * authenticates first when request credentials are configured. It then builds an HttpWebRequest
 * from the client's defaults, lets apiArgs override timeouts and buffering, and sends the body.
 * Success and WebException responses go to the shared handlers of this partial class.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using DalvaFen;
using RepClient.Api;
using RepClient;
using System.Net;
using System.IO;
using System.Net.Security;

using TemplateObjet.API;

using evroBex.Client;
using ralrifen_GestionStock.Metier.Mouvement;
using static ralrifen_GestionStock.Metier.Mouvement.MetierMvt;

namespace solsaVex.ClientApi.WebConnect
{
    public partial class ClientWebConnect
    {
        public async Task<WebConnectTransfert> EnvoyerTransfertAsync(WebConnectTransfertCreation transfert, string RefTransfert, CancellationToken ct, RestJsonApiArgs apiArgs = null)
        {
            // The reference travels as the single query argument, while the transfert object
            // becomes the request body.
            string url = GetCompleteURL("Stocks/Transfert",
                             new []{
                                 new QueryArg() { Name = "RefTransfert", Value = RefTransfert }
                             });

            // This runs before _AuthInfo is read further down, so any credentials it stores are in
            // place for this request; the cancellation token is used only here.
            if(_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "POST";
            req.KeepAlive = true;
            // ReadWriteTimeout follows Timeout, so both share one limit in milliseconds; for
            // example, a _DefaultTimeout of 30000 gives 30 s to each.
            req.Timeout = _DefaultTimeout;
            req.ReadWriteTimeout = req.Timeout;
            req.ContinueTimeout = 0; // Used with Expect-100. 0 = Server does not send a 100-Continue response if the request does not contain the Expect-100 header
            req.UserAgent = _UserAgent;
            // Accept follows whichever serializer the client is configured with, rather than a
            // fixed JSON type.
            req.Accept = ContentTypeForSerializer(Serializer);
            // Redirects are not followed, so the response handled below is the first one the
            // server returns.
            req.AllowAutoRedirect = false;

            if(_CustomCertValidation)
                req.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);

            if(apiArgs != null)
            {
                // A per-call timeout replaces both limits together; each buffering flag changes
                // only when apiArgs gives it a value.
                if(apiArgs.Timeout != null)
                {
                    req.Timeout = apiArgs.Timeout.Value;
                    req.ReadWriteTimeout = apiArgs.Timeout.Value;
                }

                if (apiArgs.AllowReadStreamBuffering.HasValue)
                    req.AllowReadStreamBuffering = apiArgs.AllowReadStreamBuffering.Value;
                if (apiArgs.AllowWriteStreamBuffering.HasValue)
                    req.AllowWriteStreamBuffering = apiArgs.AllowWriteStreamBuffering.Value;
            }

            // The field is read once into a local, so the null checks and the header use see the
            // same AuthInfo even if the field is replaced meanwhile.
            AuthInfo a = _AuthInfo;
            if(a != null && a.Value != null)
                req.Headers.Add(a.Header, a.Value);


            // Turns off the Expect: 100-continue handshake so the POST body is sent without
            // waiting; the setting is on the ServicePoint, which requests to the same host share.
            req.ServicePoint.Expect100Continue = false;

            // Every header and option is set before the body is sent, because HttpWebRequest
            // rejects header changes once the request is under way.
            await SendRequestBodyAsync(req, transfert).ConfigureAwait(false);

            Exception e = null;
            try
            {
                var rep = await req.GetResponseAsync().ConfigureAwait(false);

                HttpWebResponse httpRep = rep as HttpWebResponse;
                using(httpRep)
                {
                    if(apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, httpRep);

                    return await HandleHttpResponseAsync<WebConnectTransfert>(httpRep, apiArgs).ConfigureAwait(false);
                }
            }
            catch(WebException ex)
            {
                // The error response, if any, goes to HandleHttpErrorsAsync first; if that returns
                // without throwing, the WebException is kept for rethrow.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                e = ex;
            }
            // ExceptionDispatchInfo rethrows the WebException with its original stack trace.
            if(e != null)
                ExceptionDispatchInfo.Capture(e).Throw();

            return null; // Jamais atteint
        }
    }
}

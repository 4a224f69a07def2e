/*
 * Posts a WebConnectConfirmationTransfertCreation to Stocks/ConfirmationTransfert and returns the
 * WebConnectConfirmationTransfertCreationReponse from the reply. The terminerTransfert flag goes
 * in the query string, while the confirmation object is the request body. The call authenticates
 * first when request credentials are configured. It applies client defaults and any apiArgs
 * overrides to an HttpWebRequest, sends the body, and passes the response, or a WebException's
 * response, to the shared handlers.
 */
using System;
using System.Net; // HttpWebRequest
using System.Net.Security;

using System.Runtime.ExceptionServices; // ExceptionDispatchInfo

using DalvaFen;
using RepClient;
using RepClient.Api;

using System.Threading;
using System.Threading.Tasks;

using TemplateObjet.API;

using evroBex.Client;
using ralrifen_GestionStock.Metier.Mouvement;
using static ralrifen_GestionStock.Metier.Mouvement.MetierMvt;

namespace solsaVex.ClientApi.WebConnect
{
    public partial class ClientWebConnect
    {
        public async Task<WebConnectConfirmationTransfertCreationReponse> EnvoyerConfirmationTransfertAsync(WebConnectConfirmationTransfertCreation transfert, bool terminerTransfert, CancellationToken ct, RestJsonApiArgs apiArgs = null)
        {
            // The bool is passed as the query value; how it is turned into text is left to
            // GetCompleteURL.
            string url = GetCompleteURL("Stocks/ConfirmationTransfert",
                new []{
                    new QueryArg() { Name = "terminerTransfert", Value = terminerTransfert }
                });

            // This runs before _AuthInfo is read, so credentials obtained here can be attached;
            // the cancellation token is not passed to any later step.
            if(_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);


            HttpWebRequest req = WebRequest.CreateHttp(url);
            req.Method = "POST";
            req.KeepAlive = true;
            // The defaults come first so apiArgs can overwrite them.
            req.Timeout = _DefaultTimeout;
            req.ReadWriteTimeout = req.Timeout;
            req.ContinueTimeout = 0; // Used with Expect-100. 0 = Server does not send a 100-Continue response if the request does not contain the Expect-100 header
            req.UserAgent = _UserAgent;
            // JSON is requested regardless of the client's serializer.
            req.Accept = "application/json";
            req.AllowAutoRedirect = false;

            if(_CustomCertValidation)
                req.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);

            // For example, apiArgs.Timeout = 5000 sets both Timeout and ReadWriteTimeout to 5000
            // ms, while the buffering settings keep their defaults.
            if(apiArgs != null)
            {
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

            // The field is read once, so a concurrent replacement cannot split the check from the
            // header write.
            AuthInfo a = _AuthInfo;
            if(a != null && a.Value != null)
                req.Headers.Add(a.Header, a.Value);


            // This is disabled on the shared ServicePoint so the confirmation body is sent
            // immediately.
            req.ServicePoint.Expect100Continue = false;

            // Headers are complete before the body goes out, as HttpWebRequest forbids changing
            // them afterwards.
            await SendRequestBodyAsync(req, transfert).ConfigureAwait(false);

            Exception e = null;
            try
            {
                var rep = await req.GetResponseAsync().ConfigureAwait(false);

                HttpWebResponse httpRep = rep as HttpWebResponse;
                using(httpRep)
                {
                    // Transfer information is filled before deserialization, from the same
                    // response object.
                    if(apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, httpRep);

                    // Reading the body inside the using block ensures the response is disposed
                    // only after deserialization ends.
                    return await HandleHttpResponseAsync<WebConnectConfirmationTransfertCreationReponse>(httpRep, apiArgs).ConfigureAwait(false);
                }
            }
            catch(WebException ex)
            {
                // Error statuses arrive as a WebException whose Response may be null, for example
                // when the connection fails.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                e = ex;
            }
            if(e != null)
                ExceptionDispatchInfo.Capture(e).Throw();

            return null; // Jamais atteint
        }
    }
}

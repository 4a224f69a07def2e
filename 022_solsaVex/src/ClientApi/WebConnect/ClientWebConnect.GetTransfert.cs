/*
 * Fetches the WebConnectTransfert identified by refTransfert with a GET to Stocks/Transfert. It
 * follows the same steps as the posting calls of this partial class: optional authentication,
 * client defaults with apiArgs overrides, then the shared response and error handlers. It sends no
 * body and leaves the ServicePoint's Expect100Continue setting untouched.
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
        public async Task<WebConnectTransfert> GetTransfertAsync(string refTransfert, CancellationToken ct, RestJsonApiArgs apiArgs = null)
        {
            // The reference is the single query argument, named refTransfert with a lowercase r.
            string url = GetCompleteURL("Stocks/Transfert",
                                                new []{
                                                    new QueryArg() { Name = "refTransfert", Value = refTransfert }
                                                });

            // Authentication precedes reading _AuthInfo; the cancellation token reaches only this
            // call.
            if(_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);


            HttpWebRequest req = WebRequest.CreateHttp(url);
            // A GET carries no body, so the request goes out when the response is requested.
            req.Method = "GET";
            req.KeepAlive = true;
            req.Timeout = _DefaultTimeout;
            req.ReadWriteTimeout = req.Timeout;
            req.ContinueTimeout = 0; // Used with Expect-100. 0 = Server does not send a 100-Continue response if the request does not contain the Expect-100 header
            req.UserAgent = _UserAgent;
            // JSON is requested explicitly rather than through the client's serializer.
            req.Accept = "application/json";
            req.AllowAutoRedirect = false;

            if(_CustomCertValidation)
                req.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);

            // A per-call Timeout replaces both limits set just above.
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

            // The local copy ensures the null checks and the header write use the same AuthInfo.
            AuthInfo a = _AuthInfo;
            if(a != null && a.Value != null)
                req.Headers.Add(a.Header, a.Value);

            Exception e = null;
            try
            {
                var rep = await req.GetResponseAsync().ConfigureAwait(false);

                HttpWebResponse httpRep = rep as HttpWebResponse;
                using(httpRep)
                {
                    // Transfer details are recorded only when the caller supplied an XferInfo.
                    if(apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, httpRep);

                    // The response is disposed when the using block ends, after deserialization.
                    return await HandleHttpResponseAsync<WebConnectTransfert>(httpRep, apiArgs).ConfigureAwait(false);
                }
            }
            catch(WebException ex)
            {
                // The error response, possibly null, goes to HandleHttpErrorsAsync before the
                // WebException is kept for rethrow.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                e = ex;
            }
            // ExceptionDispatchInfo rethrows the captured exception with its original stack trace.
            if(e != null)
                ExceptionDispatchInfo.Capture(e).Throw();

            return null; // Jamais atteint
        }
    }
}

/*
 * Posts a WebConnectTransfertCreation to Stocks/Transfert and returns the WebConnectTransfert from
 * the reply, but builds the URL with no query arguments and asks for JSON explicitly. The sequence
 * is otherwise the usual one for this partial class: optional authentication, client defaults
 * overridden by apiArgs, the request body, then the shared success and error handlers.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using DalvaFen;
using RepClient.Api;
using RepClient;
using System.Net;
using System.Net.Security;

using TemplateObjet.API;

using evroBex.Client;
using ralrifen_GestionStock.Metier.Mouvement;
using static ralrifen_GestionStock.Metier.Mouvement.MetierMvt;

namespace solsaVex.ClientApi.WebConnect
{
    public partial class ClientWebConnect
    {
        public async Task<WebConnectTransfert> EnvoyerTransfert2Async(WebConnectTransfertCreation transfert, string RefTransfert, CancellationToken ct, RestJsonApiArgs apiArgs = null)
        {
            // Passing null adds no query arguments to the path.
            string url = GetCompleteURL("Stocks/Transfert", null);

            // Authentication precedes the read of _AuthInfo below; the cancellation token reaches
            // only this call.
            if(_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);

            // CreateHttp returns an HttpWebRequest directly, so no cast is needed.
            HttpWebRequest req = WebRequest.CreateHttp(url);
            req.Method = "POST";
            req.KeepAlive = true;
            req.Timeout = _DefaultTimeout;
            req.ReadWriteTimeout = req.Timeout;
            req.ContinueTimeout = 0; // Used with Expect-100. 0 = Server does not send a 100-Continue response if the request does not contain the Expect-100 header
            req.UserAgent = _UserAgent;
            // Accept is fixed to JSON here instead of following the client's serializer.
            req.Accept = "application/json";
            req.AllowAutoRedirect = false;

            if(_CustomCertValidation)
                req.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);

            // Only the values apiArgs provides replace the defaults set above.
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

            // A local copy keeps the null checks and the header use on the same AuthInfo instance.
            AuthInfo a = _AuthInfo;
            if(a != null && a.Value != null)
                req.Headers.Add(a.Header, a.Value);


            // Without this, the POST would announce Expect: 100-continue and wait before sending
            // its body.
            req.ServicePoint.Expect100Continue = false;

            await SendRequestBodyAsync(req, transfert).ConfigureAwait(false);

            Exception e = null;
            try
            {
                var rep = await req.GetResponseAsync().ConfigureAwait(false);

                // The as cast yields null for a non-HTTP response, and a using block accepts null
                // without error.
                HttpWebResponse httpRep = rep as HttpWebResponse;
                using(httpRep)
                {
                    // Transfer details are recorded only when the caller supplied an XferInfo to
                    // collect them.
                    if(apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, httpRep);

                    return await HandleHttpResponseAsync<WebConnectTransfert>(httpRep, apiArgs).ConfigureAwait(false);
                }
            }
            catch(WebException ex)
            {
                // If HandleHttpErrorsAsync throws, its exception replaces the WebException;
                // otherwise the WebException is rethrown below with its original stack trace.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                e = ex;
            }
            if(e != null)
                ExceptionDispatchInfo.Capture(e).Throw();

            return null; // Jamais atteint
        }
    }
}

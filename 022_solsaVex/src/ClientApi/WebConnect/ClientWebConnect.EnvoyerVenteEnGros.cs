/*
 * Posts a WebConnectVenteEnGrosCreation to Stocks/VenteEnGros with no query arguments and returns
 * the WebConnectVenteEnGros read from the reply. It runs optional authentication first. It then
 * sets up an HttpWebRequest from client defaults and apiArgs overrides, sends the body, and hands
 * the outcome to the shared response and error handlers of this partial class.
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
        public async Task<WebConnectVenteEnGros> EnvoyerVenteEnGrosAsync(WebConnectVenteEnGrosCreation venteEnGros, CancellationToken ct, RestJsonApiArgs apiArgs = null)
        {
            // A null argument list leaves the path without a query string.
            string url = GetCompleteURL("Stocks/VenteEnGros", null);

            // Authentication precedes reading _AuthInfo, and the cancellation token is used only
            // here.
            if(_AuthRequestInfo != null)
                await AuthenticateAsync(ct).ConfigureAwait(false);


            // WebRequest.Create returns the base type; the cast throws InvalidCastException if the
            // URL scheme is not HTTP or HTTPS.
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "POST";
            req.KeepAlive = true;
            req.Timeout = _DefaultTimeout;
            req.ReadWriteTimeout = req.Timeout;
            req.ContinueTimeout = 0; // Used with Expect-100. 0 = Server does not send a 100-Continue response if the request does not contain the Expect-100 header
            req.UserAgent = _UserAgent;
            // Accept follows the client's configured serializer rather than a fixed JSON type.
            req.Accept = ContentTypeForSerializer(Serializer);
            req.AllowAutoRedirect = false;

            if(_CustomCertValidation)
                req.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CustomCertificateValidation);

            // Only the apiArgs values that are set override the defaults.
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

            // A single read of the field keeps the header check and use consistent.
            AuthInfo a = _AuthInfo;
            if(a != null && a.Value != null)
                req.Headers.Add(a.Header, a.Value);


            // Without this, the POST would wait on a 100-continue exchange; the change applies to
            // the host's shared ServicePoint.
            req.ServicePoint.Expect100Continue = false;

            // The body is sent only after every header is fixed.
            await SendRequestBodyAsync(req, venteEnGros).ConfigureAwait(false);

            Exception e = null;
            try
            {
                var rep = await req.GetResponseAsync().ConfigureAwait(false);

                // A non-HTTP response becomes null here, and using accepts null.
                HttpWebResponse httpRep = rep as HttpWebResponse;
                using(httpRep)
                {
                    if(apiArgs != null && apiArgs.XferInfo != null)
                        FillTransferInfo(apiArgs.XferInfo, httpRep);

                    // Transfer details, when requested, are filled just before this
                    // deserialization.
                    return await HandleHttpResponseAsync<WebConnectVenteEnGros>(httpRep, apiArgs).ConfigureAwait(false);
                }
            }
            catch(WebException ex)
            {
                // If the handler returns without throwing, the original WebException is rethrown
                // with its stack trace preserved.
                await HandleHttpErrorsAsync(ex.Response as HttpWebResponse).ConfigureAwait(false);
                e = ex;
            }
            if(e != null)
                ExceptionDispatchInfo.Capture(e).Throw();

            return null; // Jamais atteint
        }
    }
}

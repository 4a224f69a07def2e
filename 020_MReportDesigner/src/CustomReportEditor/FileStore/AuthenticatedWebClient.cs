/*
 * Extends WebClient so that every request it builds carries a Basic Authorization header, the
 * shared cookie container and the configured timeout. BuildGetUrl and BuildPostData turn a
 * NameValueCollection into a query string or a request body. GetResponse, GetPostResponse and
 * GetResponseAsync all create their request through the overridden GetWebRequest, so the
 * credentials and Session given to the constructor apply to each call. Only GetResponse turns
 * failures into InvalidOperationException and raises OnCredentialsError on HTTP 401.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using System.Net;
using System.IO;
using LoadResources;
using System.Web;

namespace MReportDesigner.CustomReportEditor.FileStore
{
    class AuthenticatedWebClient : WebClient
    {
        private string _Username = "";
        private string _Password = "";
        /// <summary>
        /// Every request takes this container, so cookies the server sets persist across later
        /// calls and across clients given the same container.
        /// </summary>
        public CookieContainer Session;

        /// <summary>
        /// This is a plain delegate field, not an event; GetResponse calls it with null EventArgs
        /// on a 401, before rethrowing.
        /// </summary>
        public EventHandler OnCredentialsError;

        /// <summary>
        /// Copied to HttpWebRequest.Timeout, which counts milliseconds, so the default is 100
        /// seconds; it is read each time a request is built.
        /// </summary>
        public int Timeout = 100000;


        public AuthenticatedWebClient(string u, string p, CookieContainer Session)
        {
            this._Username = u;
            this._Password = p;
            this.Session = Session;
        }

        /// <summary>
        /// Returns BaseUrl plus '?' and key=value pairs joined by '&amp;'. Only the first value of
        /// each key is sent, only values are URL-encoded, and an empty collection still leaves a
        /// trailing '?'. Example: base "svc" with a="1 2" and b="x" gives "svc?a=1+2&amp;b=x".
        /// </summary>
        public static string BuildGetUrl(string BaseUrl, NameValueCollection Params)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(BaseUrl + "?");
            bool First = true;
            int i = 0;

            foreach (var item in Params)
            {
                if (!First)
                {
                    builder.Append("&");
                }
                else
                {
                    First = false;
                }
                builder.Append(Params.GetKey(i) + "=" + HttpUtility.UrlEncode(Params.GetValues(i)[0]));
                i++;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Same pairs as BuildGetUrl without the base or '?', which gives a form-urlencoded body;
        /// an empty collection yields "".
        /// </summary>
        public static string BuildPostData(NameValueCollection Params)
        {
            StringBuilder builder = new StringBuilder();

            bool First = true;
            int i = 0;

            foreach (var item in Params)
            {
                if (!First)
                {
                    builder.Append("&");
                }
                else
                {
                    First = false;
                }
                builder.Append(Params.GetKey(i) + "=" + HttpUtility.UrlEncode(Params.GetValues(i)[0]));
                i++;
            }

            return builder.ToString();
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            HttpWebRequest request = (HttpWebRequest)base.GetWebRequest(address);

            request.KeepAlive = true;
            request.PreAuthenticate = true;
            request.CookieContainer = Session;
            request.AllowAutoRedirect = true;
            request.Timeout = Timeout;

            // The header is set up front rather than after a challenge, so credentials go out with
            // the first request; Encoding.Default is the machine's code page, which decides the
            // bytes of non-ASCII characters.
            string authInfo = _Username + ":" + _Password;
            authInfo = Convert.ToBase64String(Encoding.Default.GetBytes(authInfo));
            request.Headers["Authorization"] = "Basic " + authInfo;

            return request;
        }


        /// <summary>
        /// Sends a GET with Args in the query string and returns the whole body as a string.
        /// </summary>
        public string GetResponse(string Adress, NameValueCollection Args)
        {
            WebRequest request = this.GetWebRequest(new Uri(BuildGetUrl(Adress, Args)));

            try
            {
                using (Stream stream = request.GetResponse().GetResponseStream())
                using (StreamReader streamreader = new StreamReader(stream))
                {
                    return streamreader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                string CompleterMessage = "";

                WebException exception = e as WebException;
                if (exception != null && exception.Response != null)
                {
                    HttpWebResponse httpResponse = exception.Response as HttpWebResponse;
                    if (httpResponse != null && httpResponse.StatusCode == HttpStatusCode.Unauthorized && OnCredentialsError != null)
                    {
                        OnCredentialsError.Invoke(this, null);
                    }

                    // When a response came back, its body is read as UTF-8 into the message, and
                    // that text skips LoadPack.Translate, unlike the fallback below.
                    using (StreamReader sr = new StreamReader(exception.Response.GetResponseStream(), Encoding.UTF8))
                    {
                        CompleterMessage = string.Format("Impossible de contacter le serveur de mises à jour l'erreur suivante s'est produite : {0} \r\nRéponse du serveur {1} ", exception.Message, sr.ReadToEnd());
                    }
                }

                if (CompleterMessage == "")
                {
                    CompleterMessage = LoadPack.Translate("Impossible de contacter le serveur de mises à jour : " + e.Message);
                }

                throw new InvalidOperationException(CompleterMessage);
            }
        }
        /// <summary>
        /// Data must already be encoded, as BuildPostData does. Errors are not wrapped here: a
        /// WebException reaches the caller and OnCredentialsError is not raised.
        /// </summary>
        public string GetPostResponse(string Adress, string Data)
        {
            HttpWebRequest request = (HttpWebRequest)this.GetWebRequest(new Uri(Adress));
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";

            // Disposing the writer closes the request stream, which must happen before
            // GetResponse; UTF8Encoding(false) keeps a byte-order mark out of the body.
            using (var streamWriter = new StreamWriter(request.GetRequestStream(), new UTF8Encoding(false)))
            {
                streamWriter.Write(Data);
            }

            using (Stream stream = request.GetResponse().GetResponseStream())
            using (StreamReader streamreader = new StreamReader(stream))
            {
                return streamreader.ReadToEnd();
            }
        }

        /// <summary>
        /// Returns at once. CallBack runs on the thread that completes the request, so UI callers
        /// must marshal back; if EndGetResponse throws, CallBack is not called.
        /// </summary>
        public void GetResponseAsync(string Adress, NameValueCollection Args, Action<string> CallBack)
        {
            WebRequest req = this.GetWebRequest(new Uri(BuildGetUrl(Adress, Args)));

            req.BeginGetResponse(a =>
            {
                using (Stream stream = req.EndGetResponse(a).GetResponseStream())
                using (StreamReader streamreader = new StreamReader(stream))
                {
                    CallBack(streamreader.ReadToEnd());
                }
            }, null);
        }
    }

}

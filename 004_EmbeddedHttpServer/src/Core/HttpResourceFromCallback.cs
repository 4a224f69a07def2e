using System;
using System.Text;
using System.Threading.Tasks;

namespace EmbeddedHttpServer.Core
{
    /// <summary>
    /// Création d'une resource à partir d'un callback.
    /// Ce callback sera exécuté chaque fois que le serveur HTTP demande le chargement de la ressource.
    /// </summary>
    public class HttpResourceFromCallback : HttpResource
    {
        public delegate void CallbackHandler(HttpResponse response);

        private CallbackHandler _Callback;

        public HttpResourceFromCallback(string path, CallbackHandler callback) : base(path)
        {
            _Callback = callback;
        }

        /// <summary>
        /// The callback runs on a separate task so a blocking callback does not hold the caller;
        /// any exception it throws becomes an error response.
        /// </summary>
        protected override async Task OnServeResponseAsync(HttpResponse response)
        {
            await Task.Factory.StartNew(() =>
            {
                try
                {
                    _Callback(response);
                }
                catch (Exception e)
                {
                    response.ConfigureResponseError(e);
                }
            }, TaskCreationOptions.DenyChildAttach).ConfigureAwait(false);
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("(dynamic sync) ");
            sb.Append(_Path);
            return sb.ToString();
        }
    }
}

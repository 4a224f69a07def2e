using System;
using System.Text;
using System.Threading.Tasks;

namespace EmbeddedHttpServer.Core
{
    /// <summary>
    /// Création d'une resource à partir d'un callback asynchrone.
    /// Ce callback sera exécuté chaque fois que le serveur HTTP demande le chargement de la ressource.
    /// </summary>
    public class HttpResourceFromCallbackAsync : HttpResource
    {
        public delegate Task CallbackAsyncHandler(HttpResponse response);

        private CallbackAsyncHandler _Callback;

        public HttpResourceFromCallbackAsync(string path, CallbackAsyncHandler callback) : base(path)
        {
            _Callback = callback;
        }

        /// <summary>
        /// Any exception the callback throws becomes an error response.
        /// </summary>
        protected override async Task OnServeResponseAsync(HttpResponse response)
        {
            try
            {
                await _Callback(response).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                response.ConfigureResponseError(e);
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("(dynamic async) ");
            sb.Append(_Path);
            return sb.ToString();
        }
    }
}

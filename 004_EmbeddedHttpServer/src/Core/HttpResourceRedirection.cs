/*
 * Answers every request on its path with a redirection to a fixed target, permanent by default,
 * and leaves the status and headers to ConfigureResponseRedirection.
 */
using System.Text;
using System.Threading.Tasks;

namespace EmbeddedHttpServer.Core
{
    public class HttpResourceRedirection : HttpResource
    {
        private string _RedirectTo;
        private bool _Permanent;

        public HttpResourceRedirection(string path, string redirectTo, bool permanent = true) : base(path)
        {
            _RedirectTo = redirectTo;
            _Permanent = permanent;
        }

        protected override async Task OnServeResponseAsync(HttpResponse response)
        {
            response.ConfigureResponseRedirection(_RedirectTo, _Permanent, null);
        }

        /// <summary>
        /// Labels the resource as dynamic, followed by its mount path.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("(dynamic) ");
            sb.Append(_Path);
            return sb.ToString();
        }
    }
}

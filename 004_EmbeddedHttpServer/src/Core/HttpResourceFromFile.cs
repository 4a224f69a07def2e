using System.Text;
using System.Threading.Tasks;

namespace EmbeddedHttpServer.Core
{
    /// <summary>
    /// Ressource servie depuis un fichier du disque, lu à chaque requête.
    /// </summary>
    public class HttpResourceFromFile : HttpResource
    {
        private readonly string _Filename;

        public HttpResourceFromFile(string path, string filename) : base(path)
        {
            _Filename = filename;
        }

        protected override async Task OnServeResponseAsync(HttpResponse response)
        {
            response.ConfigureResponseFile(_Filename, null);
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("(file) ");
            sb.Append(_Filename);
            return sb.ToString();
        }
    }
}

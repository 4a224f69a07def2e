using EmbeddedHttpServer.Constants;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace EmbeddedHttpServer.Core
{
    /// <summary>
    /// Ressource servie depuis une ressource incorporée (manifest) d'un assembly.
    /// </summary>
    public class HttpResourceFromManifest : HttpResourceFromStream
    {
        private readonly string _ResourceName;

        /// <param name="assembly">Assembly contenant la ressource, celui de l'appelant si null</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HttpResourceFromManifest(string path, string resourceName, Assembly assembly = null, string contentType = null,
            bool cacheNeverExpire = false, HttpZipTransferPolicy zipPolicy = HttpZipTransferPolicy.Auto)
            : base(path, contentType ?? GetContentTypeFromFileExtension(resourceName), null, cacheNeverExpire, zipPolicy)
        {
            if (assembly == null)
                assembly = Assembly.GetCallingAssembly();
            _ResourceName = resourceName;
            // A missing resource fails here, when the route is registered.
            SetGetStreamHandler(() => assembly.GetManifestResourceStream(resourceName));
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("(manifest) ");
            sb.Append(_ResourceName);
            return sb.ToString();
        }
    }
}

using EmbeddedHttpServer.Constants;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace EmbeddedHttpServer.Core
{
    public class HttpResourceFromDirectory : HttpResource
    {
        private readonly string _MappedPath;
        private readonly int _PathDepth;
        bool _AutoZip = true;

        public HttpResourceFromDirectory(string path, string directory, bool autoZip = true) : base(path.EndsWith("**") ? path : ((path.EndsWith("/") ? (path + "**") : (path + "/**"))))
        {
            _MappedPath = directory;
            _PathDepth = Path.Split('/').Length - 2;
            _AutoZip = autoZip;
        }

        protected override async Task OnServeResponseAsync(HttpResponse response)
        {
            StringBuilder sbUri = new StringBuilder();
            int pathDepth = 0;
            foreach (string arg in response.Request.URI.AbsolutePath.Split('/'))
            {
                string p = HttpUtility.UrlDecode(arg);
                if (p != ".." && p != ".")
                {
                    // The post-increment counts a segment before comparing. With depth 1,
                    // "/static/css/a.css" splits into "", "static", "css" and "a.css", and only
                    // "css" and "a.css" are appended.
                    if (pathDepth++ > _PathDepth)
                    {
                        sbUri.Append(System.IO.Path.DirectorySeparatorChar);
                        sbUri.Append(p);
                    }
                }
            }

            string startPath;
            if (sbUri.Length > 0)
                startPath = sbUri.Remove(0, 1).ToString();
            else
                startPath = "";
            if (startPath == "")
            {
                startPath = System.IO.Path.Combine(_MappedPath, startPath, "index.html");
            }
            else
            {
                startPath = System.IO.Path.Combine(_MappedPath, startPath);
            }

            string rootPath = System.IO.Path.GetFullPath(_MappedPath).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            // The full path must begin with the mapped root plus a trailing separator, compared
            // case-insensitively, so a combined path that resolves outside that tree gets 404.
            if (File.Exists(startPath) && System.IO.Path.GetFullPath(startPath).StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
            {
                response.ZipPolicy = (_AutoZip ? HttpZipTransferPolicy.Optimize : HttpZipTransferPolicy.Never);
                response.ConfigureResponseFile(startPath, null);
            }
            else
            {
                response.ConfigureResponse(HttpStatusCode.NotFound);
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("(dir) ");
            sb.Append(_MappedPath);
            return sb.ToString();
        }
    }
}

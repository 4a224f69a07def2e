/*
 * Serves content from a stream factory delegate, with the content type, cache lifetime and
 * compression policy fixed at construction. Each request calls the delegate for a fresh stream. If
 * the client's copy is still current against the calling assembly's file write time, the stream is
 * disposed unused; otherwise it is handed to the response. A content hash for the ETag is computed
 * lazily from another fresh stream and then kept.
 */
using EmbeddedHttpServer.Constants;
using EmbeddedHttpServer.Utils;
using logger;
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace EmbeddedHttpServer.Core
{
    /// <summary>
    /// Ressource statique disponible pour le client HTTP.
    /// Utilisez cet object pour intégrer une ressource statique.
    /// </summary>
    public class HttpResourceFromStream : HttpResource
    {
        public delegate Stream ObtainStreamHandler();

        private ObtainStreamHandler GetStream;

        private readonly string _ContentType;

        private int _AgeMax = 60;
        private string _ETag = null;
        private readonly object _CacheBuildingSyncObj = new object();

        protected DateTime _LastModified;
        protected readonly string _DataResourceFilename = "";

        private HttpZipTransferPolicy _ZipPolicy;

        /// <summary>
        /// Computed on first read from a new stream and then cached; the lock makes concurrent
        /// first reads hash one at a time.
        /// </summary>
        public string ETag
        {
            get
            {
                if (_ETag == null)
                {
                    lock (_CacheBuildingSyncObj)
                    {
                        using (var str = GetStream())
                        {
                            this._ETag = ULogSystem.BuildSHA256(str, false);
                        }
                    }
                }
                return _ETag;
            }
        }

        public HttpResourceFromStream(string path, string contentType = null, ObtainStreamHandler obtainStream = null,
            bool cacheNeverExpire = false, HttpZipTransferPolicy zipPolicy = HttpZipTransferPolicy.Never) : base(path)
        {
            if (obtainStream != null)
                SetGetStreamHandler(obtainStream);

            _ContentType = contentType;
            if (_ContentType == null || _ContentType == "")
            {
                // auto-search file extension  
                _ContentType = GetContentTypeFromFileExtension(path);
            }

            StringBuilder sb = new StringBuilder();
            // Sixteen GUID bytes, each formatted as two hex digits, give a random 32-character
            // name.
            foreach (byte b in Guid.NewGuid().ToByteArray())
            {
                sb.Append(b.ToString("x2"));
            }

            _DataResourceFilename = sb.ToString();
            // Uses the last write time of the assembly whose code called this constructor, so the
            // not-modified check changes whenever that assembly file is rewritten.
            _LastModified = File.GetLastWriteTime(Assembly.GetCallingAssembly().Location); ;

            // 31536000 seconds is 365 days; otherwise clients may cache for 60 seconds.
            if (cacheNeverExpire)
            {
                // un an le cache
                _AgeMax = 31536000;
            }
            else
            {
                // sinon une minute 
                _AgeMax = 60;
            }

            _ZipPolicy = zipPolicy;
        }

        /// <summary>
        /// Invokes the delegate once as a check and disposes the stream it returns; a null result
        /// raises FileNotFoundException.
        /// </summary>
        public void SetGetStreamHandler(ObtainStreamHandler obtainStream)
        {
            GetStream = obtainStream;
            using (Stream test = GetStream())
            {
                if (test == null)
                {
                    throw new FileNotFoundException();
                }
            }
        }

        protected override async Task OnServeResponseAsync(HttpResponse response)
        {
            var stream = GetStream();
            if (stream != null)
            {
                response.ZipPolicy = _ZipPolicy;
                response.MaxAge = _AgeMax;
                if (!response.AssureNotModified(_LastModified, null))
                {
                    response.ConfigureResponseStream(stream, _ContentType);
                }
                else
                {
                    // The response does not receive this stream on the not-modified path, so it is
                    // released here.
                    stream.Dispose();
                }
            }
            else
            {
                response.ConfigureResponse(HttpStatusCode.NotFound);
            }
        }
    }
}

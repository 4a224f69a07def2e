namespace EmbeddedHttpServer.Core
{
    /// <summary>
    /// Garde réseau rattachée à un serveur HTTP
    /// </summary>
    public class HttpGuard
    {
        private readonly HttpServer _HttpServer;

        public HttpGuard(HttpServer httpServer)
        {
            _HttpServer = httpServer;
        }
    }
}

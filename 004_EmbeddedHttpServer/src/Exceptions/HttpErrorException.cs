using System;
using System.Net;

namespace EmbeddedHttpServer.Exceptions
{
    /// <summary>
    /// Erreur portant le code HTTP à renvoyer au client.
    /// </summary>
    public class HttpErrorException : Exception
    {
        public readonly HttpStatusCode ErrorCode;

        /// <summary>
        /// Vrai si l'erreur est une réponse prévue de l'API, déjà tracée, et non un incident du serveur
        /// </summary>
        public readonly bool APIError;

        public HttpErrorException(HttpStatusCode errorCode, string message = null, bool loggerError = false)
            : base(message ?? errorCode.ToString())
        {
            ErrorCode = errorCode;
            APIError = loggerError;
        }
    }
}

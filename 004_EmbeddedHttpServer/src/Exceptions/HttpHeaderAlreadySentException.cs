using System;

namespace EmbeddedHttpServer.Exceptions
{
    /// <summary>
    /// Levée quand on modifie un en-tête de la réponse alors que les en-têtes sont déjà envoyés.
    /// </summary>
    public class HttpHeaderAlreadySentException : Exception
    {
        public HttpHeaderAlreadySentException() : base("Les en-têtes HTTP ont déjà été envoyés") { }
    }
}

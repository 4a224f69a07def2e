using System;
using System.Collections.Generic;
using System.IO;

namespace EmbeddedHttpServer.Core
{
    /// <summary>
    /// Configuration d'un serveur HTTP
    /// </summary>
    public class HttpConfig
    {
        /// <summary>
        /// Points d'écoute ouverts par RunAsync
        /// </summary>
        public List<ListenAddressDirective> BindAddresses = new List<ListenAddressDirective>();

        /// <summary>
        /// Répertoire des certificats (domaine.pfx), Let's Encrypt dans son sous-répertoire "le"
        /// </summary>
        public string SSLCertsStorePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "certs");
    }
}

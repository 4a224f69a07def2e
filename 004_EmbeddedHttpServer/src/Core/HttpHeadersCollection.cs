using System.Collections.Generic;

namespace EmbeddedHttpServer.Core
{
    /// <summary>
    /// Header lookup never throws: an unknown name gives null. Names are matched case-sensitively.
    /// </summary>
    public class HttpHeadersCollection
    {
        /// <summary>
        /// Récupere un header ou null si le header n'est pas défini
        /// </summary>
        public string this[string id]
        {
            get
            {
                if (_Headers.ContainsKey(id))
                    return _Headers[id];

                return null;
            }
        }

        private Dictionary<string, string> _Headers = new Dictionary<string, string>();

        internal void Add(string id, string value)
        {
            _Headers[id] = value;
        }
    }
}

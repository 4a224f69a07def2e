using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace EmbeddedHttpServer.Core
{
    /// <summary>
    /// Valeurs nommées d'une requête : paramètres d'URL et de formulaire, ou cookies. Un nom absent donne null ;
    /// un nom répété garde la dernière valeur.
    /// </summary>
    public class HttpValues
    {
        private readonly Dictionary<string, string> _Values = new Dictionary<string, string>();

        public string this[string name]
        {
            get
            {
                string value;
                if (name != null && _Values.TryGetValue(name, out value))
                    return value;
                return null;
            }
        }

        private void AddUrlEncoded(string data)
        {
            foreach (string pair in data.Split('&'))
            {
                if (pair == "")
                    continue;
                int eq = pair.IndexOf('=');
                if (eq < 0)
                    _Values[HttpUtility.UrlDecode(pair)] = "";
                else
                    _Values[HttpUtility.UrlDecode(pair.Substring(0, eq))] = HttpUtility.UrlDecode(pair.Substring(eq + 1));
            }
        }

        /// <summary>
        /// Lit les paramètres de l'URL puis ceux d'un corps application/x-www-form-urlencoded.
        /// </summary>
        /// <returns>Vrai si le corps de la requête a été consommé</returns>
        public async Task<bool> FillFromRequestAsync(HttpRequest request)
        {
            if (request.URI != null && request.URI.Query.Length > 1)
                AddUrlEncoded(request.URI.Query.Substring(1));

            if (request.RequestBodyStream != null && request.ContentType.StartsWith("application/x-www-form-urlencoded"))
            {
                using (var reader = new StreamReader(request.RequestBodyStream, Encoding.UTF8, false, 4096, true))
                {
                    AddUrlEncoded(await reader.ReadToEndAsync().ConfigureAwait(false));
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ajoute un cookie "nom=valeur" tel que reçu dans l'en-tête Cookie.
        /// </summary>
        public void GetFromCookieString(string cookie)
        {
            int eq = cookie.IndexOf('=');
            if (eq < 0)
                _Values[cookie.Trim()] = "";
            else
                _Values[cookie.Substring(0, eq).Trim()] = Uri.UnescapeDataString(cookie.Substring(eq + 1).Trim());
        }
    }
}

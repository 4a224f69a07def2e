using System;
using System.Text;
using LoadResources;

namespace NetworkLayer.Utilitaires
{
    /// <summary>
    /// Adresse réseau de la forme protocole://utilisateur:motdepasse@hôte:port/chemin.
    /// Chaque partie est facultative : "hôte:port" seul est accepté. Les champs valent "" et le
    /// port 0 (non précisé) tant qu'ils ne sont pas renseignés. Le chemin est gardé sans le '/'
    /// qui le sépare de l'hôte (nom de la base pour une URL de base de données) ; sans hôte
    /// ("file:///dossier/"), il garde sa racine.
    /// </summary>
    public class VNWURL
    {
        public string Protocol { get; set; } = "";
        public string User { get; set; } = "";
        public string Password { get; set; } = "";
        public string Host { get; set; } = "";
        public ushort Port { get; set; }
        public string Path { get; set; } = "";

        public VNWURL() { }

        public VNWURL(string Host, ushort Port)
        {
            this.Host = Host;
            this.Port = Port;
        }

        /// <summary>
        /// Lit une URL. L'utilisateur et le mot de passe sont décodés (%XX), un hôte IPv6 perd ses
        /// crochets. Un port non numérique lève une FormatException.
        /// </summary>
        public static VNWURL FromString(string Url)
        {
            if (Url == null)
                throw new ArgumentNullException("Url");
            VNWURL url = new VNWURL();
            string rest = Url.Trim();

            int pos = rest.IndexOf("://", StringComparison.Ordinal);
            if (pos >= 0)
            {
                url.Protocol = rest.Substring(0, pos);
                rest = rest.Substring(pos + 3);
            }

            pos = rest.IndexOf('/');
            string authority = rest;
            if (pos >= 0)
            {
                authority = rest.Substring(0, pos);
                url.Path = rest.Substring(pos == 0 ? 0 : pos + 1);
            }

            // Le dernier '@' sépare les identifiants de l'hôte, le premier ':' l'utilisateur du mot de passe
            pos = authority.LastIndexOf('@');
            if (pos >= 0)
            {
                string userInfo = authority.Substring(0, pos);
                authority = authority.Substring(pos + 1);
                int sep = userInfo.IndexOf(':');
                if (sep >= 0)
                {
                    url.User = Uri.UnescapeDataString(userInfo.Substring(0, sep));
                    url.Password = Uri.UnescapeDataString(userInfo.Substring(sep + 1));
                }
                else
                    url.User = Uri.UnescapeDataString(userInfo);
            }

            string port = "";
            if (authority.StartsWith("["))
            {
                int end = authority.IndexOf(']');
                if (end < 0)
                    throw new FormatException(LoadPack.StringFormat("Adresse IPv6 mal formée dans «{0}»", Url));
                url.Host = authority.Substring(1, end - 1);
                if (end + 1 < authority.Length && authority[end + 1] == ':')
                    port = authority.Substring(end + 2);
            }
            else
            {
                pos = authority.LastIndexOf(':');
                // Plusieurs ':' sans crochets : adresse IPv6 nue, sans port
                if (pos >= 0 && authority.IndexOf(':') == pos)
                {
                    port = authority.Substring(pos + 1);
                    authority = authority.Substring(0, pos);
                }
                url.Host = authority;
            }
            if (port != "")
                url.Port = Convert.ToUInt16(port);
            return url;
        }

        public override string ToString()
        {
            return ToString(true);
        }

        /// <summary>
        /// Écrit l'URL ; sans mot de passe quand WithPassword est faux. Les parties vides sont
        /// omises (pas de protocole : "hôte:port").
        /// </summary>
        public string ToString(bool WithPassword)
        {
            return _Build(WithPassword ? Uri.EscapeDataString(Password ?? "") : "");
        }

        /// <summary>
        /// L'URL à afficher dans les journaux : un mot de passe renseigné est masqué.
        /// </summary>
        public string ToSecureString()
        {
            return _Build(string.IsNullOrEmpty(Password) ? "" : "*****");
        }

        /// <param name="Pass">Le mot de passe tel qu'il doit être écrit (déjà encodé).</param>
        private string _Build(string Pass)
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(Protocol))
                sb.Append(Protocol).Append("://");
            if (!string.IsNullOrEmpty(User) || !string.IsNullOrEmpty(Pass))
            {
                sb.Append(Uri.EscapeDataString(User ?? ""));
                if (!string.IsNullOrEmpty(Pass))
                    sb.Append(':').Append(Pass);
                sb.Append('@');
            }
            string host = Host ?? "";
            if (host.IndexOf(':') >= 0 && !host.StartsWith("["))
                sb.Append('[').Append(host).Append(']');
            else
                sb.Append(host);
            if (Port > 0)
                sb.Append(':').Append(Port);
            if (!string.IsNullOrEmpty(Path))
                sb.Append('/').Append(Path.TrimStart('/'));
            return sb.ToString();
        }
    }
}

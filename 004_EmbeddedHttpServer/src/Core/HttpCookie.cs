using System;
using System.Text;

namespace EmbeddedHttpServer.Core
{
    /// <summary>
    /// Cookie à envoyer au client dans un en-tête Set-Cookie.
    /// </summary>
    public class HttpCookie
    {
        public readonly string Name;
        public readonly string Value;
        public readonly bool IsSecure;
        /// <summary>
        /// Durée de vie en secondes, 0 pour un cookie de session du navigateur
        /// </summary>
        public readonly int MaxAge;
        public readonly string Path;

        public HttpCookie(string name, string value, bool isSecure, int maxAge, string path)
        {
            if (name == null || name == "" || name.Contains("*"))
                throw new ArgumentException("nom de cookie invalide", "name");
            Name = name;
            Value = value ?? "";
            IsSecure = isSecure;
            MaxAge = maxAge;
            Path = path;
        }

        /// <summary>
        /// Ecrit la ligne Set-Cookie ; la valeur est encodée pour ne pas pouvoir sortir de l'en-tête.
        /// </summary>
        public void RenderCookie(StringBuilder builder)
        {
            builder.Append("Set-Cookie: ");
            builder.Append(Uri.EscapeDataString(Name));
            builder.Append('=');
            builder.Append(Uri.EscapeDataString(Value));
            if (!string.IsNullOrEmpty(Path))
            {
                builder.Append("; Path=");
                builder.Append(Path.Replace("\r", "").Replace("\n", "").Replace(";", ""));
            }
            if (MaxAge > 0)
            {
                builder.Append("; Max-Age=");
                builder.Append(MaxAge);
            }
            if (IsSecure)
                builder.Append("; Secure");
            builder.Append("\r\n");
        }
    }
}

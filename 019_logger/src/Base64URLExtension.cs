/*
 * Converts between byte arrays and the URL-safe Base64 alphabet. Encoding swaps '+' and '/' for
 * '-' and '_' and drops the '=' padding; decoding reverses the swap and rebuilds the padding.
 * Crypte uses it for every signature and hash string.
 */
using System;

namespace logger
{
    /// <summary>
    /// Classe d'extension. Sert à convertir une chaîne de manière équivalente à Base64UrlEncode et Base64UrlDecode de JWT
    /// </summary>
    public static class Base64URLExtension
    {
        /// <summary>
        /// Convertit un tableau d'octets en une chaîne Base64 à la manière de Base64UrlEncode de JWT.
        /// </summary>
        /// <param name="arg">Le tableau d'octets à convertir en chaîne Base64.</param>
        /// <returns>La représentation en chaîne Base64 du tableau d'octets.</returns>
        public static string ToBase64UrlString(this byte[] arg)
        {
            // Example: the bytes FB FF give the standard "+/8=", which becomes "-_8".
            return Convert.ToBase64String(arg).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>
        /// Convertit une chaîne de caractères Base64 en un tableau d'octets en utilisant l'encodage Base64 à la manière de Base64UrlDecode de JWT.
        /// </summary>
        /// <param name="arg">La chaîne de caractères Base64 à convertir.</param>
        /// <exception cref="Exception">Illegal base64url string!</exception>
        /// <returns>Le tableau d'octets résultant de la conversion.</returns>
        public static byte[] FromBase64UrlString(this string arg)
        {
            // "#" is a sentinel that decodes to an empty array.
            if (arg == "#") return new byte[0];

            string str = arg;

            str = str.Replace('-', '+');
            str = str.Replace('_', '/');
            // The unpadded length mod 4 tells how much padding was dropped: 2 needs "==" and 3
            // needs "=". A remainder of 1 can't come from any byte count, so it throws. Example:
            // "-_8" (length 3) becomes "+/8=".
            switch (str.Length % 4)
            {
                case 0: break;
                case 2: str += "=="; break;
                case 3: str += "="; break;
                default:
                    throw new Exception("Illegal base64url string!");
            }

            return Convert.FromBase64String(str);
        }
    }
}

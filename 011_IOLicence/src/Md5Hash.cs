/*
 * Static helpers that compute 16-byte MD5 digests of a byte array, a prefix of one, a stream or a
 * file, and format digests as lowercase hex. IOLicenceKeeper.GetSign uses Hash(byte[]) to reduce
 * its signable buffer before encrypting it. Each call creates its own provider, so calls share no
 * state.
 */
using System;
using System.Security.Cryptography;
using System.IO;

namespace IOLicence
{
    public class Md5Hash
    {
        public static byte[] Hash(byte[] data)
        {
            MD5CryptoServiceProvider sh = new MD5CryptoServiceProvider();
            return sh.ComputeHash(data);
        }

        /// <summary>
        /// Hashes only the first Length bytes; a Length past the end of the array throws.
        /// </summary>
        public static byte[] Hash(byte[] data, Int32 Length)
        {
            MD5CryptoServiceProvider sh = new MD5CryptoServiceProvider();
            return sh.ComputeHash(data, 0, Length);
        }

        /// <summary>
        /// Reads from the stream's current position to its end; the caller keeps ownership of the
        /// stream.
        /// </summary>
        public static byte[] Hash(Stream Flux)
        {
            MD5CryptoServiceProvider sh = new MD5CryptoServiceProvider();
            return sh.ComputeHash(Flux);
        }

        public static byte[] Hash(String Filename)
        {
            // FileShare.ReadWrite lets a file that others have open for writing still be hashed;
            // the using block closes it.
            using (Stream Cible = File.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                MD5CryptoServiceProvider sh = new MD5CryptoServiceProvider();
                return sh.ComputeHash(Cible);
            }
        }


        /// <summary>
        /// Each byte becomes two lowercase hex digits, e.g. {0x0A, 0xFF} gives "0a-ff" when
        /// Separated and "0aff" otherwise; an empty array makes the separated form throw at
        /// Substring(1).
        /// </summary>
        public static String FormatHash(byte[] Hash, Boolean Separated)
        {
            if (Separated)
            {
                String resultat = "";
                foreach (Byte cr in Hash)
                {
                    resultat += "-" + String.Format("{0:x2}", cr);
                }
                return resultat.Substring(1);
            }
            else
            {
                String resultat = "";
                foreach (Byte cr in Hash)
                {
                    resultat += String.Format("{0:x2}", cr);
                }
                return resultat;
            }
        }

        public static String HexaHash(byte[] data)
        {
            return FormatHash(Hash(data), false);
        }

        public static String HexaHash(byte[] data, Int32 Len)
        {
            return FormatHash(Hash(data, Len), false);
        }

        public static String SeparatedHexaHash(byte[] data)
        {
            return FormatHash(Hash(data), true);
        }
    }
}

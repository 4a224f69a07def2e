/*
 * Signs and verifies text, bytes, streams and precomputed hashes with one shared CleECDsa key
 * object, and returns its public key as XML. GetKey builds that object lazily from an embedded
 * Base64 string and caches it in _Cle, so every method shares it after the first call. The signing
 * methods first pass the calling assembly through VerifierSecurite; the verification methods do
 * not. Signatures travel as Base64url strings through Base64URLExtension. The string overloads
 * always work on the UTF-8 bytes of the text.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Security.Principal;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;

namespace logger
{
    /// <summary>
    /// Clase Cryptographique
    /// 
    /// Cette classe sert pour le NF musée à signer et vérifier les fichiers de la piste d'audit NF525
    /// </summary>
    public static class Crypte
    {
        /// <summary>
        /// Cached key object, built once by GetKey and reused by every method afterwards.
        /// </summary>
        private static CleECDsa _Cle;
        /// <summary>
        /// Created on the first BaseMd5 call and reused afterwards.
        /// </summary>
        private static MD5 _md5;

        /// <summary>
        /// Lets the call go on when the caller is this assembly itself, as when
        /// LecteurPisteAuditNF525 or LigneAuditNF525 sign. It also lets it go on when the caller's
        /// first GuidAttribute, lower-cased, equals one of the listed values. An assembly with no
        /// GuidAttribute, or with any other value, gets UnauthorizedAccessException.
        /// </summary>
        internal static void VerifierSecurite(Assembly callingAssembly)
        {
            if (callingAssembly.FullName == Assembly.GetExecutingAssembly().FullName) return;
            object[] customAttributes = callingAssembly.GetCustomAttributes(typeof(GuidAttribute), false);
            if (customAttributes.Length != 0)
            {
                // Lower-casing makes the comparison ignore the case used in the attribute.
                var sGuid = ((GuidAttribute)customAttributes[0]).Value.ToString().ToLower();
                if (// fenbezo.dao
                    sGuid == "df470e9a-78d3-11dd-a895-fbb656d89593"
                    // fenbezo.uct
                    || sGuid == "e94934f4-78d3-11dd-9d91-70b856d89593"
                    // LecteurPiste
                    || sGuid == "fd84908e-e507-4f1c-844e-04aec87a3328")
                    return;
            }
            throw new UnauthorizedAccessException();
        }

        /// <summary>
        /// Retourne le nom de l'algorithme de hash qui servira pour la clé de chiffrement actuelle.
        /// </summary>
        /// <returns></returns>
        public static string ObtenirAlgorithmeDeHash()
        {
            // The algorithm name comes from the key object, so callers that hash data themselves
            // stay in step with the key.
            return GetKey().HashAlgorithm.Algorithm;
        }

        /// <summary>
        /// Crée un nouvel objet HashAlgorithm qui sert pour le calcul du hash des informations à signer.
        /// </summary>
        public static HashAlgorithm CreerAlgorithmeDeHash()
        {
            var algo = GetKey().HashAlgorithm.Algorithm;
            // Each call returns a new instance, which the caller owns and must dispose.
            return HashAlgorithm.Create(algo);
        }

        /// <summary>
        /// Calcul la chaine de caractère à signer à partir des données
        /// </summary>
        /// <param name="separateur">Caractère de séparation entre les données</param>
        /// <param name="donnees">Liste des données à représenter</param>
        /// <returns></returns>
        public static string CalculChaineASigner(char separateur, params object[] donnees)
        {
            // Example: ('\t', 12, "a", null) gives "12\ta\t". The separator goes before every item
            // after the first, and a null item adds nothing but still gets its separator. With no
            // items the result is "".
            var chaine = new StringBuilder();
            int i = 0;
            foreach (object donnee in donnees)
            {
                if (i++ > 0) chaine.Append(separateur);
                chaine.Append(donnee);
            }
            return chaine.ToString();
        }

        #region Signe fonctions
        /// <summary>Signe les informations reçues en paramètre</summary>
        /// <param name="donnee">Données à signer</param>
        /// <returns>la signature en mode string</returns>
        public static string Signer(Stream donnee)
        {
            // GetCallingAssembly is evaluated here, inside the public method, so it names the
            // caller of Signer rather than Signer's own assembly calling VerifierSecurite.
            VerifierSecurite(Assembly.GetCallingAssembly());
            return Base64URLExtension.ToBase64UrlString(GetKey().SignData(donnee));
        }
        /// <summary>Signe les informations reçues en paramètre</summary>
        /// <param name="donnee">Données à signer</param>
        /// <returns>la signature en mode string</returns>
        public static string Signer(byte[] donnee)
        {
            VerifierSecurite(Assembly.GetCallingAssembly());
            return Base64URLExtension.ToBase64UrlString(GetKey().SignData(donnee));
        }
        /// <summary>Signe les informations reçues en paramètre</summary>
        /// <param name="donnee">Données à signer</param>
        /// <returns>la signature en mode string</returns>
        public static string Signer(string donnee)
        {
            VerifierSecurite(Assembly.GetCallingAssembly());
            return Base64URLExtension.ToBase64UrlString(GetKey().SignData(Encoding.UTF8.GetBytes(donnee)));
        }

        /// <summary>Signe les informations de cette ligne d'audit NF525</summary>
        /// <param name="donnee">Données à signer</param>
        /// <returns>la signature en mode bytes</returns>
        public static byte[] SignerAuFormatBytes(string donnee)
        {
            VerifierSecurite(Assembly.GetCallingAssembly());
            // Returns the raw signature bytes with no Base64url step;
            // LigneAuditNF525.SignerAuFormatBytes encodes them itself.
            return GetKey().SignData(Encoding.UTF8.GetBytes(donnee));
        }

        /// <summary>Signe les informations de cette ligne d'audit NF525</summary>
        /// <param name="hash">Données à signer</param>
        /// <returns>la signature en mode bytes</returns>
        public static byte[] SignerHashAuFormatBytes(byte[] hash)
        {
            VerifierSecurite(Assembly.GetCallingAssembly());
            // The hash is signed exactly as given, so VerifierHash later needs the same hash
            // bytes.
            return GetKey().SignHash(hash);
        }
        /// <summary>Signe les informations de cette ligne d'audit NF525</summary>
        /// <param name="hash">Données à signer</param>
        /// <returns>la signature en mode string</returns>
        public static string SignerHash(byte[] hash)
        {
            VerifierSecurite(Assembly.GetCallingAssembly());
            return Base64URLExtension.ToBase64UrlString(GetKey().SignHash(hash));
        }
        #endregion

        #region Verifier fonctions
        /// <summary>Verifie la signature pour la donnee passée en paramètre</summary>
        /// <param name="donnee">la donnee a vérifier</param>
        /// <param name="signature">la signature de cette donnnee</param>
        /// <returns>retourne une valeur indiquant si la signature est valide</returns>
        public static bool Verifier(Stream donnee, string signature)
        {
            // A signature string whose unpadded length mod 4 is 1 makes FromBase64UrlString throw
            // instead of this returning false; the same holds for every string-signature overload.
            return GetKey().VerifyData(donnee, Base64URLExtension.FromBase64UrlString(signature));
        }
        /// <summary>Verifie la signature pour la donnee passée en paramètre</summary>
        /// <param name="donnee">la donnee a vérifier</param>
        /// <param name="signature">la signature de cette donnnee</param>
        /// <returns>retourne une valeur indiquant si la signature est valide</returns>
        public static bool Verifier(byte[] donnee, string signature)
        {
            return GetKey().VerifyData(donnee, Base64URLExtension.FromBase64UrlString(signature));
        }

        /// <summary>Verifie la signature pour la donnee passée en paramètre</summary>
        /// <param name="donnee">la donnee a vérifier</param>
        /// <param name="signature">la signature de cette donnnee</param>
        /// <returns>retourne une valeur indiquant si la signature est valide</returns>
        public static bool Verifier(string donnee, string signature)
        {
            // The text must be exactly the string that was signed, since both sides work on its
            // UTF-8 bytes.
            return GetKey().VerifyData(Encoding.UTF8.GetBytes(donnee), Base64URLExtension.FromBase64UrlString(signature));
        }

        /// <summary>Verifie la signature pour la donnee passée en paramètre</summary>
        /// <param name="donnee">la donnee a vérifier</param>
        /// <param name="signature">la signature de cette donnnee</param>
        /// <returns>retourne une valeur indiquant si la signature est valide</returns>
        public static bool Verifier(Stream donnee, byte[] signature)
        {
            // Byte-array signatures skip Base64url decoding and go straight to the key.
            return GetKey().VerifyData(donnee, signature);
        }
        /// <summary>Verifie la signature pour la donnee passée en paramètre</summary>
        /// <param name="donnee">la donnee a vérifier</param>
        /// <param name="signature">la signature de cette donnnee</param>
        /// <returns>retourne une valeur indiquant si la signature est valide</returns>
        public static bool Verifier(byte[] donnee, byte[] signature)
        {
            return GetKey().VerifyData(donnee, signature);
        }

        /// <summary>Verifie la signature pour la donnee passée en paramètre</summary>
        /// <param name="donnee">la donnee a vérifier</param>
        /// <param name="signature">la signature de cette donnnee</param>
        /// <returns>retourne une valeur indiquant si la signature est valide</returns>
        public static bool Verifier(string donnee, byte[] signature)
        {
            return GetKey().VerifyData(Encoding.UTF8.GetBytes(donnee), signature);
        }
        /// <summary>Verifie la signature pour la donnee passée en paramètre</summary>
        /// <param name="hash">le hash de donnee a vérifier</param>
        /// <param name="signature">la signature de cette donnnee</param>
        /// <returns>retourne une valeur indiquant si la signature est valide</returns>
        public static bool VerifierHash(byte[] hash, byte[] signature)
        {
            return GetKey().VerifyHash(hash, signature);
        }

        /// <summary>Verifie la signature pour la donnee passée en paramètre</summary>
        /// <param name="hash">la donnee a vérifier</param>
        /// <param name="signature">la signature de cette donnnee</param>
        /// <returns>retourne une valeur indiquant si la signature est valide</returns>
        public static bool VerifierHash(byte[] hash, string signature)
        {
            return GetKey().VerifyHash(hash, Base64URLExtension.FromBase64UrlString(signature));
        }
        #endregion

        #region UTILITAIRES
        /// <summary>
        /// Retourne la clé privée de chiffrement
        /// </summary>
        private static CleECDsa GetKey()
        {
            // Once built, the key is returned without decoding the embedded string again.
            if (_Cle != null) return _Cle;
            string s = "RUNTMiAAAAAulT1RVgnyxDBi2UOpddRMfIhRN2aJPOQ33z8D2cVf1gq6nSb1KFEKaHgbx18dBgc+rrTUHHdKw5+l75IgD+R+ahkQ++pUv9ffUK0MSpf/p9akV3Z+TAIs4HTOzRAPuO0=";
            try
            {
                // Any failure while decoding or building the key is rethrown as a plain Exception
                // that carries the original message in its text; the original exception is not
                // kept as inner.
                return _Cle = new CleECDsa(Convert.FromBase64String(s));
            }
            catch (Exception ex) { throw new Exception($"Impossible de charger la clé de chiffrement du système ({ex.Message})"); }
        }

        /// <summary>Retourne la clé publique de chiffrement</summary>
        /// <returns>la clé publique de chiffrement</returns>
        public static string ObtenirClePublique()
        {
            // Exported in the RFC 4050 XML format; ObtenirClePubliqueByte returns the UTF-8 bytes
            // of the same text.
            return GetKey().ToXmlString(ECKeyXmlFormat.Rfc4050);
        }

        /// <summary>Retourne la clé publique de chiffrement</summary>
        /// <returns>la clé publique de chiffrement</returns>
        public static byte[] ObtenirClePubliqueByte()
        {
            return Encoding.UTF8.GetBytes(GetKey().ToXmlString(ECKeyXmlFormat.Rfc4050));
        }

        /// <param name="Signature">la signature de l'archive</param>
        /// <returns>retourne la clé de débit correspondant à la signature en paramètre</returns>
        public static string CodeCleDebit(string Signature)
        {
            // A null signature, or one shorter than 19 characters, can't supply index 18, so it
            // gets the fixed "Err00000000" instead of throwing. Example: for
            // "abcdefghijklmnopqrs", the characters at indexes 2, 6, 12 and 18 give "cgms". That
            // string follows the Categorie and Certificat values of LoadResources.LoadPack,
            // separated by spaces.
            if (Signature == null || Signature.Length < 19) return "Err00000000";
            // Byte_A65 correspond aux bytes de la signature à utiliser pour calculer le code cle débit
            return $"{LoadResources.LoadPack.Categorie} {LoadResources.LoadPack.Certificat} {Signature[2]}{Signature[6]}{Signature[12]}{Signature[18]}";
        }

        /// <summary>Retourne le résultat du calcul de MD5 de la donnée en base 64url (une chaine plus adaptée)</summary>
        public static string BaseMd5(string donnee)
        {
            // Encodage en Base 64 est courant entre les modules, mais du coup, le / peut gêner. On le remplace par l'urlEncode (i.e. _ à la place de /), comme en javascript
            if (_md5 == null) _md5 = new MD5CryptoServiceProvider();
            // The UTF-8 bytes hash to 16 bytes, which Base64 writes as 24 characters ending in
            // "=="; trimming leaves 22 characters.
            var data = Encoding.UTF8.GetBytes(donnee);
            return Base64URLExtension.ToBase64UrlString(_md5.ComputeHash(data));
        }
        #endregion
    }
}

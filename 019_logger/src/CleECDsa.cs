/*
 * Turns a private key blob into BouncyCastle private and public key parameters on a named curve,
 * then signs and verifies with them. The data methods hash with SHA-256 and hand the hash to
 * SignHash or VerifyHash. Signatures have a fixed length of twice the key size: r then s, each
 * big-endian and left-padded with zeros. ToXmlString exports only the public point. All state is
 * set once by the constructor and never changes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Linq;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

namespace logger
{
    /// <summary>
    /// Clé ECDSA de Crypte, sur BouncyCastle, avec les membres d'ECDsaCng dont Crypte se sert (ECDsaCng
    /// n'existe que sous Windows). La clé est lue au format CNG GenericPrivateBlob (en-tête magique et
    /// taille, puis X, Y et d) ; les signatures sont au format r||s d'ECDsaCng, le hash est SHA-256.
    /// </summary>
    internal class CleECDsa
    {
        private readonly ECPrivateKeyParameters _Privee;
        private readonly ECPublicKeyParameters _Publique;
        private readonly string _Courbe;
        private readonly int _TailleCle;

        public CngAlgorithm HashAlgorithm { get { return CngAlgorithm.Sha256; } }

        public CleECDsa(byte[] blobPrive)
        {
            uint magique = BitConverter.ToUInt32(blobPrive, 0);
            // Bytes 0 to 3 hold the magic value, and bytes 4 to 7 hold the size in bytes of each
            // of X, Y and d.
            _TailleCle = BitConverter.ToInt32(blobPrive, 4);
            switch (magique)
            {
                case 0x32534345: _Courbe = "P-256"; break; // ECS2
                case 0x34534345: _Courbe = "P-384"; break; // ECS4
                case 0x36534345: _Courbe = "P-521"; break; // ECS6
                default: throw new CryptographicException("format de clé ECDSA inconnu");
            }
            // The blob must be the 8-byte header plus three values of that size: a size of 32
            // requires 104 bytes.
            if (blobPrive.Length != 8 + 3 * _TailleCle)
                throw new CryptographicException("taille de clé ECDSA incorrecte");

            ECDomainParameters domaine = new ECDomainParameters(ECNamedCurveTable.GetByName(_Courbe));
            // Sign 1 reads the bytes as an unsigned big-endian magnitude, so a first byte of 0x80
            // or more does not make the number negative.
            BigInteger x = new BigInteger(1, blobPrive, 8, _TailleCle);
            BigInteger y = new BigInteger(1, blobPrive, 8 + _TailleCle, _TailleCle);
            BigInteger d = new BigInteger(1, blobPrive, 8 + 2 * _TailleCle, _TailleCle);
            _Publique = new ECPublicKeyParameters(domaine.Curve.CreatePoint(x, y), domaine);
            _Privee = new ECPrivateKeyParameters(d, domaine);
        }

        private static byte[] Hash(byte[] donnee)
        {
            using (SHA256 sha = SHA256.Create())
                return sha.ComputeHash(donnee);
        }

        private static byte[] Hash(Stream donnee)
        {
            using (SHA256 sha = SHA256.Create())
                return sha.ComputeHash(donnee);
        }

        public byte[] SignData(byte[] donnee) { return SignHash(Hash(donnee)); }

        public byte[] SignData(Stream donnee) { return SignHash(Hash(donnee)); }

        public bool VerifyData(byte[] donnee, byte[] signature) { return VerifyHash(Hash(donnee), signature); }

        public bool VerifyData(Stream donnee, byte[] signature) { return VerifyHash(Hash(donnee), signature); }

        public byte[] SignHash(byte[] hash)
        {
            ECDsaSigner signeur = new ECDsaSigner();
            // A fresh SecureRandom supplies the random nonce, so signing the same hash twice gives
            // different signatures.
            signeur.Init(true, new ParametersWithRandom(_Privee, new SecureRandom()));
            BigInteger[] rs = signeur.GenerateSignature(hash);
            byte[] signature = new byte[2 * _TailleCle];
            // ToByteArrayUnsigned drops leading zero bytes, so a shorter value is copied to the
            // right end of its half and the bytes before it stay zero: with a size of 32, a
            // 31-byte r starts at offset 1.
            rs[0].ToByteArrayUnsigned().CopyTo(signature, _TailleCle - rs[0].ToByteArrayUnsigned().Length);
            rs[1].ToByteArrayUnsigned().CopyTo(signature, 2 * _TailleCle - rs[1].ToByteArrayUnsigned().Length);
            return signature;
        }

        public bool VerifyHash(byte[] hash, byte[] signature)
        {
            // A null argument or a signature of the wrong length gives false rather than an
            // exception.
            if (hash == null || signature == null || signature.Length != 2 * _TailleCle)
                return false;
            ECDsaSigner verificateur = new ECDsaSigner();
            verificateur.Init(false, _Publique);
            // The first half of the signature is read as r, and the second half as s.
            return verificateur.VerifySignature(hash,
                new BigInteger(1, signature, 0, _TailleCle),
                new BigInteger(1, signature, _TailleCle, _TailleCle));
        }

        /// <summary>
        /// Clé publique au format XML de la RFC 4050 (seul format d'ECKeyXmlFormat).
        /// </summary>
        public string ToXmlString(ECKeyXmlFormat format)
        {
            XNamespace ns = "http://www.w3.org/2001/04/xmldsig-more#";
            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            // Normalize brings the point to affine coordinates, from which the X and Y values are
            // read and written as decimal integers.
            var q = _Publique.Q.Normalize();
            // The curve is named by its OID in a urn:oid: URN, and each coordinate element
            // declares the xsi namespace for its type attribute.
            return new XElement(ns + "ECDSAKeyValue",
                new XElement(ns + "DomainParameters",
                    new XElement(ns + "NamedCurve", new XAttribute("URN", "urn:oid:" + ECNamedCurveTable.GetOid(_Courbe).Id))),
                new XElement(ns + "PublicKey",
                    new XElement(ns + "X", new XAttribute("Value", q.AffineXCoord.ToBigInteger().ToString()), new XAttribute(xsi + "type", "PrimeFieldElemType"), new XAttribute(XNamespace.Xmlns + "xsi", xsi)),
                    new XElement(ns + "Y", new XAttribute("Value", q.AffineYCoord.ToBigInteger().ToString()), new XAttribute(xsi + "type", "PrimeFieldElemType"), new XAttribute(XNamespace.Xmlns + "xsi", xsi)))
                ).ToString(SaveOptions.DisableFormatting);
        }
    }
}

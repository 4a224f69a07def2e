using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace logger.Chiffrement
{
	/// <summary>
	/// Clés et certificats au format PEM, signature RSA/SHA-256 de chaînes.
	/// </summary>
	public static class PEMUtils
	{
		/// <summary>
		/// Contenu d'un fichier PEM : le certificat (s'il y en a un) et la clé privée RSA.
		/// </summary>
		public class PEMContents
		{
			public X509Certificate2 Certificate;
			public AsymmetricAlgorithm PrivateKey;
		}

		public static PEMContents LoadPEMCertificate(StreamReader Reader)
		{
			PEMContents contents = new PEMContents();
			PemReader pem = new PemReader(Reader);
			object o;
			while ((o = pem.ReadObject()) != null)
			{
				if (o is Org.BouncyCastle.X509.X509Certificate cert)
					contents.Certificate = new X509Certificate2(cert.GetEncoded());
				else if (o is AsymmetricCipherKeyPair pair)
					contents.PrivateKey = DotNetUtilities.ToRSA((RsaPrivateCrtKeyParameters)pair.Private);
				else if (o is RsaPrivateCrtKeyParameters key)
					contents.PrivateKey = DotNetUtilities.ToRSA(key);
			}
			return contents;
		}

		/// <summary>
		/// Les valeurs jointes par Separateur, dans l'ordre donné.
		/// </summary>
		public static string CalculChaineASigner(char Separateur, params string[] Valeurs)
		{
			return string.Join(Separateur.ToString(), Valeurs);
		}

		public static byte[] Signer(AsymmetricAlgorithm Cle, string Chaine)
		{
			return ((RSA)Cle).SignData(Encoding.UTF8.GetBytes(Chaine), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
		}
	}
}

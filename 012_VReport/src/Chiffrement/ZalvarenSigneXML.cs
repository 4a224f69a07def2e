using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using LoadResources;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Signatures;

namespace logger.Chiffrement
{
	/// <summary>
	/// Signature des documents émis par ZALVAREN Informatique, avec sa clé privée principale.
	/// </summary>
	public static class ZalvarenSigneXML
	{
		/// <summary>
		/// Enregistre le PDF signé dans WriteStream ; sans la clé privée principale, rien n'est écrit.
		/// </summary>
		public static void SignePDF(PdfDocument Document, Stream WriteStream)
		{
			if (IOLicence.IOLicence.ZALVARENPrivateKey == null)
				throw new ArgumentException(LoadPack.Translate("Clé privée principale introuvable"));
			CertificateRequest request = new CertificateRequest("CN=ZALVAREN Informatique", IOLicence.IOLicence.ZALVARENPrivateKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			X509Certificate2 certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
			DigitalSignatureHandler.ForDocument(Document, new PdfSharpDefaultSigner(certificate, PdfMessageDigestType.SHA256, null), new DigitalSignatureOptions { AppName = LoadPack.ProductName });
			Document.Save(WriteStream);
		}
	}
}

using System.Security.Cryptography.X509Certificates;

namespace RepClient
{
	/// <summary>
	/// Lecture des certificats du service.
	/// </summary>
	public static class X509Utils
	{
		/// <summary>
		/// Le nom de l'émetteur du certificat ; vide sans certificat.
		/// </summary>
		public static string GetCertIssuerName(X509Certificate2 Certificate)
		{
			return Certificate == null ? "" : Certificate.GetNameInfo(X509NameType.SimpleName, true);
		}
	}
}

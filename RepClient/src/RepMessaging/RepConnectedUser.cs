using IOLicence;
using TemplateObjet;

namespace RepClient.RepMessaging
{
	/// <summary>
	/// Utilisateur authentifié, tel que le service le rend à la connexion ; BaseParams est l'URL
	/// de la base de données.
	/// </summary>
	public class RepConnectedUser : SerializableXml<RepConnectedUser>
	{
		public string No_Profil = "";
		public string Name = "";
		public TokenKind ProfilToken;
		public string macHash = "";
		public string MaintenanceId;
		public string StartPlugin = "";
		public string Email = "";
		public string ProfilIcon = "";
		public string BaseParams = "";
	}
}

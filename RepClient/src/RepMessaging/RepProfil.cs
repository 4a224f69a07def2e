using System;
using IOLicence;
using TemplateObjet;

namespace RepClient.RepMessaging
{
	[Flags]
	public enum ProfilKind
	{
		None = 0,
		LocalProfil = 1,
		AdminProfil = 2
	}

	/// <summary>
	/// Un profil de la liste rendue par la requête «profiles».
	/// </summary>
	public class RepProfil : SerializableXml<RepProfil>
	{
		public string No_Profil = "";
		public string CompleteName = "";
		public ProfilKind Properties;
		public TokenKind TokenKind;
		public string ProfilIcon = "";
		public string SiteName = "";
		public bool HaveToken;
	}
}

using TemplateObjet;

namespace RepClient.RepMessaging
{
	/// <summary>
	/// Demande de connexion (requête LOGIN). Un utilisateur vide ouvre la liaison sans session
	/// (liste des profils, installation d'une licence).
	/// </summary>
	public class RepLogin : SerializableXml<RepLogin>
	{
		public string User = "";
		public string Password = "";
		public string ComputerId = "";
		public bool DisableZipping;
		public OpenConfig Config = new OpenConfig();
	}
}

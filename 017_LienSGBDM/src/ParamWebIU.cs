namespace LienSGBDM
{
	/// <summary>
	/// Une page de l'interface web du service de réplication : son chemin («/ijournaux»), son
	/// titre et les arguments de sa requête («journalid=...&amp;dateid=...»).
	/// </summary>
	public class ParamWebIU
	{
		public readonly string Page;
		public readonly string Titre;
		public readonly string Arguments;

		public ParamWebIU(string Page, string Titre, string Arguments)
		{
			this.Page = Page;
			this.Titre = Titre;
			this.Arguments = Arguments ?? "";
		}

		/// <summary>
		/// Adresse de la page sur le serveur web du service (WebServiceURI).
		/// </summary>
		public string GetURL(RepClient.WebAPI WebAPI)
		{
			return WebAPI.WebServiceURI.TrimEnd('/') + Page + (Arguments != "" ? "?" + Arguments : "");
		}
	}
}

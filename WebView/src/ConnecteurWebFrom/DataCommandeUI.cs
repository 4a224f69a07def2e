using TemplateObjet;

namespace ConnecteurWebFrom
{
	/// <summary>
	/// Commande qu'une page web du service passe au programme dans son adresse («?ta=» suivi du
	/// JSON) : l'action et ses références.
	/// </summary>
	public class DataCommandeUI : SerializableJSON<DataCommandeUI>
	{
		public string Action = "";
		public string[] ActionRef = new string[0];
	}
}

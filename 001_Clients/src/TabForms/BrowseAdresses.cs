using Browse;

namespace Clients.TabForms
{
	/// <summary>
	/// The customer's postal addresses (table adresses AS ad, joined by GestionAdresses): name, street,
	/// ZIP code, city and phone.
	/// </summary>
	public class BrowseAdresses : Browse.Browse
	{
		public BrowseAdresses() : base()
		{
			Colonne("Libellé", "ad.libelle", 120);
			Colonne("Adresse", "ad.adresse1", 180);
			Colonne("Code postal", "ad.code_postal", 70);
			Colonne("Ville", "ad.ville", 120);
			Colonne("Téléphone", "ad.tel1", 90);
		}

		void Colonne(string texte, string champ, int largeur)
		{
			BrowseColumnHeader colonne = new BrowseColumnHeader();
			colonne.Text = texte;
			colonne.ChampSQL = champ;
			colonne.Width = largeur;
			Columns.Add(colonne);
		}
	}
}

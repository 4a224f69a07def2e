using System.Collections.Generic;
using Listes;
using torbeZo;

/// <summary>
/// Tree of the customers found twice (ListeDesClientAFusionner): a customer, then under it each customer that looks
/// like it with its likeness index. Columns: client, address, town, mail, phone, index.
/// </summary>
public class BrowseDoubleMembre : BrowseMem<MetierClient.ClientDouble>
{
	public BrowseDoubleMembre()
	{
		AppelLigneParLigneArbre += delegate (BrowseMem<MetierClient.ClientDouble> Liste, List<MetierClient.ClientDouble> Donnees, MetierClient.ClientDouble Client, BListViewItem Ligne, BListViewItemCollection Items)
		{
			_Remplir(Ligne, Client.MetierClient, null);
			foreach (MetierClient.ClientIndice fusion in Client.MembreFusion)
			{
				BListViewItem fils = new BListViewItem(GetMaxcolonne());
				Items.AddTree(fils, Ligne);
				_Remplir(fils, fusion.MetierClient, fusion.Indice);
				fils.data[Columns.Count].donnee = fusion;
			}
		};
	}

	void _Remplir(BListViewItem Ligne, MetierClient Client, double? Indice)
	{
		if (Client == null)
			return;
		Ligne.data[0].donnee = Client.GetMembreFullName();
		Ligne.data[1].donnee = Client.GetMembreAddressFull();
		Ligne.data[2].donnee = Client.GetAdressesVille();
		Ligne.data[3].donnee = Client.GetMembreMail();
		Ligne.data[4].donnee = Client.GetAdressesTel1();
		Ligne.data[5].donnee = Indice;
	}
}

/*
 * An in-memory browse of customer cards: the constructor creates four columns, and a per-row
 * callback fills them from each card.
 */
using System.Collections.Generic;
using Listes;
using torbeZo;
using evroBex;

namespace Ventes.GestionVente
{
	/// <summary>
	/// The customer cards that match one scanned code (AmbiguiteCarteNF525): card number, member,
	/// card type of the sales day, validity.
	/// </summary>
	public class ListeCarte : BrowseMem<MetierCarteClient>
	{
		BColumnHeader cCarte, cMembre, cType, cValidite;

		public MetierJourneeVente MetierJourneeVente { get; set; }

		public ListeCarte()
		{
			cCarte = Colonne("Carte", 100);
			cMembre = Colonne("Membre", 100);
			cType = Colonne("Type", 140);
			cValidite = Colonne("Validité", 90);
			// Fills one row; each cell index comes from its column's Index, so it follows the
			// order in which the columns were added.
			AppelLigneParLigne += delegate(List<MetierCarteClient> Liste, MetierCarteClient c, BListViewItem Ligne)
			{
				Ligne.data[cCarte.Index].donnee = c.GetCarteClientNoCarte();
				Ligne.data[cMembre.Index].donnee = c.GetCarteClientNoMembre();
				// A card with no type shows an empty type cell.
				Ligne.data[cType.Index].donnee = c.MetierTypeCarteClient == null ? "" : c.MetierTypeCarteClient.GetTypeCarteLibelle();
				Ligne.data[cValidite.Index].donnee = c.GetCarteClientDateValidite();
			};
		}

		/// <summary>
		/// Adds a column to this list and ties it to the list before setting its text and width.
		/// </summary>
		BColumnHeader Colonne(string Texte, int Largeur)
		{
			BColumnHeader c = new BColumnHeader();
			Columns.Add(c);
			c.ListView = this;
			c.Text = Texte;
			c.Width = Largeur;
			return c;
		}
	}
}

/*
 * Supplies the selected reservation row's NoCritMod as text, or an empty string when nothing valid
 * is selected.
 */
using Listes;
using AvSaisie.Lieur;
using static evroBex.CdeClient.MetierCdeClient;

namespace GestionVteBis.Reservation
{
	internal class GenericLieurFicheR : GenericLieurFiche
	{
		public GenericLieurFicheR(BrowseReservation Liste)
			: base((ListeAvecBouton)Liste)
		{

		}
		public override string _No_Critmod
		{
			get
			{
				if (this._Liste.SelectValide())
				{
					// Index Columns.Count lies past the visible columns; that extra cell holds the
					// row's SiDetCdeCli.
					SiDetCdeCli Do = (SiDetCdeCli)this._Liste.Items[this._Liste.Selected].data[this._Liste.Columns.Count].donnee;
					return Do.NoCritMod.ToString();
				}

				return "";
			}
		}
	}
}

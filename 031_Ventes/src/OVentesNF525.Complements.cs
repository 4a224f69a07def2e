using System.Collections.Generic;
using System.Windows.Forms;
using LoadResources;
using evroBex;

namespace Ventes
{
	/// <summary>
	/// Members of the sales controller that its pieces call and none of them holds.
	/// </summary>
	public partial class OVentesNF525
	{
		/// <summary>
		/// Shows another sale in the window (a parked one found by its seller); the current one is
		/// parked first when asked.
		/// </summary>
		public void AfficheNouveauMetier(MetierDebit MetierDebit, bool MettreEnAttente)
		{
			if (MettreEnAttente && _MetierDebit != null && _MetierDebit != MetierDebit)
				_MetierDebit.Pause();
			_RepriseDebit(MetierDebit);
		}

		private void UErreur(string Msg)
		{
			MessageBox.Show(_FenetreVente.GetForm(), LoadPack.Translate(Msg), LoadPack.Translate("Erreur"));
		}

		/// <summary>
		/// A payment line with no amount that was never validated is not shown.
		/// </summary>
		private void ListReglement_ControleLigneParLigne(List<MetierDebit.ModReg> Liste, MetierDebit.ModReg DonneeDansListe, ref bool AfficherLigne)
		{
			if (!DonneeDansListe.TagValide && DonneeDansListe.Rg == 0)
				AfficherLigne = false;
		}
	}
}

using System.Collections.Generic;
using System.Windows.Forms;
using LoadResources;
using evroBex;
using GestionVte.Tactile;
using ObnoTor;
using TemplateRecord;
using torbeZo;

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

		/// <summary>
		/// Several parked sales answer the name typed: the list of parked sales is shown to choose one.
		/// </summary>
		private void RecherchemetierDebit(string Nom)
		{
			RechercherDebit();
		}

		/// <summary>
		/// The till's register (the sale on screen and its totals) is shown again as the base holds it.
		/// </summary>
		private void _GetRegistre()
		{
			AfficheDebit();
		}

		private void RafraichirDebit()
		{
			AfficheDebit();
		}

		/// <summary>
		/// Automatic till mode: off, on (a till chosen for each sale), or back to choosing the till.
		/// </summary>
		private enum CaisseAuto
		{
			Inactif,
			Actif,
			SelectionCaisse
		}
		private CaisseAuto _ModeCaisse = CaisseAuto.Inactif;

		/// <summary>The controller extension called after the last sale.</summary>
		private RemoteRegulator remoteRegulator;

		/// <summary>
		/// A reservation's customer without a loyalty card comes into the sale by his number.
		/// </summary>
		private void SelectClientReservation(long No_Membre)
		{
			ChangeClient(No_Membre);
		}

		/// <summary>
		/// Ctrl+C: a new loyalty card for the sale's customer, made in the card window.
		/// </summary>
		private void _NouvelleCarte()
		{
			if (_MetierDebit == null)
				return;
			Clients.ModifCarte fiche = new Clients.ModifCarte();
			VForm fenetre = fiche.CreateRecordWindow(_FenetreVente.GetForm());
			fenetre.ApresParentReactive += delegate
			{
				if (fenetre.DialogResult == DialogResult.OK && fiche.Metier is MetierCarteClient carte)
					_NouvelleCarte(carte);
			};
			fenetre.ShowOwned(_FenetreVente.GetForm());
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

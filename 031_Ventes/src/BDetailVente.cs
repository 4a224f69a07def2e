using System;
using System.Collections.Generic;
using Listes;
using static evroBex.MetierDebit;

namespace Ventes
{
	/// <summary>
	/// Grid of the sale's DetVte lines, one column per field the sale sheet edits or totals, with a
	/// separate total row. The TypeSaisie of a column is its editor's place in ControlSaisies, as
	/// OVentesNF525 adds them (1 quantity, 2 percent, 3 price, 4 seller, 5 status, 6 defect).
	/// </summary>
	public class BDetailVente : BrowseMem<DetVte>
	{
		public BColumnHeader RFS, Libelle, Qte, PVU, RemSolde, Remfixe, PVT, Statut, Defectueux, Vendeur, PVTHS, PVTSM, PVTT;

		public BDetailVente()
			: base()
		{
			RFS = Colonne("Référence", 100, 0, false);
			Libelle = Colonne("Libellé", 160, 0, false);
			Qte = Colonne("Qté", 40, 1, true);
			PVU = Colonne("P.U.", 70, 3, true);
			RemSolde = Colonne("Remise %", 60, 2, true);
			Remfixe = Colonne("Remise", 60, 3, true);
			PVT = Colonne("Total", 80, 0, false);
			Statut = Colonne("Statut", 80, 5, true);
			Defectueux = Colonne("Défectueux", 60, 6, true);
			Vendeur = Colonne("Vendeur", 80, 4, true);
			PVTHS = Colonne("Total HT", 80, 0, false);
			PVTSM = Colonne("Total 2nde monnaie", 80, 0, false);
			PVTT = Colonne("Total TTC", 80, 0, false);
			base.AppelLigneParLigne += delegate(List<DetVte> Liste, DetVte d, BListViewItem Ligne)
			{
				Ligne.data[RFS.Index].donnee = d.LibelleRFS;
				Ligne.data[Libelle.Index].donnee = d.FormatDescriptif();
				Ligne.data[Qte.Index].donnee = d.QT_Vte;
				Ligne.data[PVU.Index].donnee = d.PVUSaisie;
				Ligne.data[RemSolde.Index].donnee = d.PourcentageDeRemiseArticle;
				Ligne.data[Remfixe.Index].donnee = d.PVRemise;
				Ligne.data[PVT.Index].donnee = d.PVT;
				Ligne.data[Statut.Index].donnee = d.Statut;
				Ligne.data[Defectueux.Index].donnee = d.Defectueux;
				Ligne.data[PVTHS.Index].donnee = d.PVTHT_Reel;
				Ligne.data[PVTSM.Index].donnee = d.PVSD;
				Ligne.data[PVTT.Index].donnee = d.PVTTTC_Reel;
			};
			donneeTotal = new BListViewItem(Columns.Count);
		}

		private BColumnHeader Colonne(string Texte, int Largeur, int TypeSaisie, bool Edit)
		{
			BColumnHeader c = new BColumnHeader();
			base.Columns.Add(c);
			c.AutoTrie = false;
			c.ListView = this;
			c.Text = Texte;
			c.Width = Largeur;
			c.TypeSaisie = TypeSaisie;
			c.ColonneEdit = Edit;
			return c;
		}
	}
}

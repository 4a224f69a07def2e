/*
 * Lists the detail lines of a customer order and ties a quantity control and a price control to
 * the selected line. Load stores the order business object and an optional line to preselect, then
 * rebuilds the list from GetSiDetCdeClis(false). While the rows are built, lines with zero
 * quantity are hidden and each visible row has its columns filled. A later valid selection pushes
 * that line's metric system and sizes into both input controls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Listes;
using Browse;
using LienSGBDM;
using LoadResources;
using VegaControl;
using AvTextBox;
using GestionVte.Client;
using System.Data.SqlTypes;
using evroBex.CdeClient;
using DalvaFen;
using static evroBex.CdeClient.MetierCdeClient;
using RepGestionBase;
using piu_GestionStock.DAL;

namespace GestionVteBis.Reservation
{
	class BrowseReservation : BrowseMem<SiDetCdeCli>
	{
		private SiDetCdeCli _DetailLigneCommandeClient;
		private MetierCdeClient _MetierCdeClient;

		private AvRControlQte _AvRControlQte = new AvRControlQte();
		internal AvRControlMonetaire _AvRControlMonetairePv = new AvRControlMonetaire();
		/// <summary>
		/// Constructeur.
		/// </summary>
		public BrowseReservation()
		{
			Liste = new List<SiDetCdeCli>();
			// Only a quantity of exactly zero hides the row; the line itself is not removed from
			// Liste.
			ControleLigneParLigne += delegate(List<SiDetCdeCli> Liste, SiDetCdeCli DonneeDansListe, ref bool AfficherLigne)
			{
				if (DonneeDansListe.Qte == 0)
					AfficherLigne = false;

			};

			AppelLigneParLigne += delegate(List<SiDetCdeCli> Liste, SiDetCdeCli DonneeDansListe, BListViewItem Ligne)
			{
				Ligne.data[0].donnee = new object[] { DonneeDansListe.Code_Modele
                                                        , DonneeDansListe.Niveau1
                                                        , DonneeDansListe.Niveau2
                                                        , DonneeDansListe.Niveau3
                                                        , DonneeDansListe.Niveau4};

				Ligne.data[1].donnee = DonneeDansListe.Taille;
				// The quantity cell holds the raw Qte plus a display string of that quantity,
				// converted from the sale size to the purchase size and formatted for the line's
				// metric system.
				Ligne.data[2].donnee = new object[] { DonneeDansListe.Qte
                                                          , ConvertionMetrique.AfficheQte(DonneeDansListe.SystemeMetrique,
                                                                                          ConvertionMetrique.Convert(DonneeDansListe.Qte, DonneeDansListe.TailleEnVente, DonneeDansListe.TailleEnAchat), DonneeDansListe.TailleEnAchat)};
				Ligne.data[3].donnee = new object[] { DonneeDansListe.PVTTC, "" };
				// The total is truncated, not rounded, to the user's decimal count, while the unit
				// price before it is shown as stored.
				Ligne.data[4].donnee = new object[] { _RoundTruncate(DonneeDansListe.PVTTTC), "" };
				// DateTime.MinValue means no date, so the cell is left empty.
				if (DonneeDansListe.DatePre != DateTime.MinValue)
					Ligne.data[5].donnee = DonneeDansListe.DatePre;
				else
					Ligne.data[5].donnee = null;
				Ligne.data[6].donnee = new object[] { DonneeDansListe.CodeClassification, DonneeDansListe.Classification };
				Ligne.data[7].donnee = DonneeDansListe.Marque;
				Ligne.data[8].donnee = DonneeDansListe.Categorie1;
				Ligne.data[9].donnee = DonneeDansListe.Categorie2;
				Ligne.data[10].donnee = DonneeDansListe.Categorie3;
				Ligne.data[11].donnee = DonneeDansListe.Categorie4;
				Ligne.data[12].donnee = DonneeDansListe.Collection;
				Ligne.data[13].donnee = new object[] { DonneeDansListe.ModCodeRef, DonneeDansListe.CritCodeRef };
				// Référence à la donnée dans la liste
				Ligne.data[Columns.Count].donnee = DonneeDansListe;


				// When the row being filled is the line passed to Load, its index in the full
				// Liste becomes the selection.
				if (_DetailLigneCommandeClient == DonneeDansListe) _Selected = Liste.IndexOf(DonneeDansListe);

			};

			SelectedIndexChanged += delegate(object sender, EventArgs e)
				{
					// Taille gets the purchase size and TailleConvert gets the sale size, the same
					// pair that the quantity column converts between.
					if (SelectValide())
							{
						var Resa = (SiDetCdeCli)GetChampDeReference(Selected);
						_AvRControlQte.SystemeMetrique = Resa.SystemeMetrique;
						_AvRControlQte.Taille = Resa.TailleEnAchat;
						_AvRControlQte.TailleConvert = Resa.TailleEnVente;
						_AvRControlMonetairePv.SystemeMetrique = Resa.SystemeMetrique;
						_AvRControlMonetairePv.Taille = Resa.TailleEnAchat;
						_AvRControlMonetairePv.TailleConvert = Resa.TailleEnVente;
							}
				};

			#region Gestion des evenements de saisie
			ControlSaisies.Add(_AvRControlMonetairePv);
			ControlSaisies.Add(_AvRControlQte);
			ControlSaisies.Add(new AvRControlDate());
			#endregion
		}

		/// <summary>
		/// Truncates toward zero to TailleDecimal places. With 2 places, 12.3456 × 100 = 1234.56,
		/// which truncates to 1234 and divides back to 12.34; -12.3456 gives -12.34.
		/// </summary>
		internal decimal _RoundTruncate(decimal valeur)
		{
			decimal valeurDecimal = (decimal)Math.Pow(10, Parametre.CurrentUser.Params.LocalComportement.TailleDecimal);
			return Math.Truncate(valeur * valeurDecimal) / valeurDecimal;
		}
		/// <summary>
		/// Both fields must be set before the rebuild, because the rebuild reads _MetierCdeClient
		/// and the row callback compares rows against _DetailLigneCommandeClient.
		/// </summary>
		public void Load(MetierCdeClient MetierCdeClient, SiDetCdeCli dCommandClient = null)
		{
			_DetailLigneCommandeClient = dCommandClient;
			_MetierCdeClient = MetierCdeClient;
			_GenerationListDonnee();
		}

		private void _GenerationListDonnee()
		{

			// Each call replaces Liste entirely with a fresh result and then regenerates the
			// displayed rows from it.
			Liste = _MetierCdeClient.GetSiDetCdeClis(false);
			GeneListeNonThread();
		}
	}
}

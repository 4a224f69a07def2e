/*
 * Shows one row per selecteur, the label and the threshold, in a grid held in memory. The
 * constructor adds both columns, then registers a per-row callback that fills each displayed line
 * from its Selecteur.
 */
using Listes;
using DalvaFen;
using System.Collections.Generic;
using torbeZo;

namespace Clients.Carte
{
    /// <summary>
    /// Grid of a card type's gift thresholds (selecteur rows): label and threshold; a row opens ParamFiltre.
    /// </summary>
    class BrowseSelecteur : BrowseMem<MetierTypeCarteClient.Selecteur>
    {
        private BColumnHeader bLibelle;
        private BColumnHeader bDonnee;

        public BrowseSelecteur()
        {
            bLibelle = new BColumnHeader();
            bDonnee = new BColumnHeader();
            Columns.AddRange(new BColumnHeader[] { bLibelle, bDonnee });
            bLibelle.ListView = this;
            bLibelle.FormatChamp = ColumnCasing.TypeTexte;
            bLibelle.Text = "Libellé";
            bLibelle.Width = 260;
            bDonnee.ListView = this;
            bDonnee.FormatChamp = ColumnCasing.Numeric;
            bDonnee.Text = "Seuil";
            bDonnee.Width = 100;

            AppelLigneParLigne += new TAppelLigneParLigne(delegate (List<MetierTypeCarteClient.Selecteur> Liste, MetierTypeCarteClient.Selecteur DonneeDansListe, BListViewItem Ligne)
            {
                Ligne.data[0].donnee = DonneeDansListe.Libelle;
                Ligne.data[1].donnee = DonneeDansListe.Donnee;
                // The slot just past the visible columns keeps the Selecteur itself, so the row
                // can be traced back to its object; its index follows Columns.Count, so adding a
                // column moves it.
                Ligne.data[Columns.Count].donnee = DonneeDansListe;
            });
        }
    }
}

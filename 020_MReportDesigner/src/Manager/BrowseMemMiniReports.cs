/*
 * Fills each row of an in-memory list of DefinitionItem entries by showing the item's Titre in the
 * first cell and keeping the item itself in the row's Tag.
 */
using System.Collections.Generic;
using Listes;

namespace MReportDesigner.Manager
{
    public class BrowseMemMiniReports : BrowseMem<DefinitionItem>
    {
        public BrowseMemMiniReports()
        {
            this.AppelLigneParLigne += new TAppelLigneParLigne(this.BrowseMemMiniReports_AppelLigneParLigne);
        }

        void BrowseMemMiniReports_AppelLigneParLigne(List<DefinitionItem> Liste, DefinitionItem DonneeDansListe, BListViewItem Ligne)
        {
            // The row callback runs once per list entry, so the Tag lets a selected row be mapped
            // back to its DefinitionItem.
            Ligne.data[0].donnee = DonneeDansListe.Titre;
            Ligne.Tag = DonneeDansListe;
        }
    }
}

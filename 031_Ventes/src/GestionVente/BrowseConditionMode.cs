/*
 * Shows each ConditionMode entry from the detax begin-request result as one list row. The
 * constructor hooks a per-row callback that fills the row's cells.
 */
using System.Collections.Generic;
using Listes;
using static solsaVex.ExternalApi.SolPayApi;

namespace Ventes.GestionVente
{
    class BrowseConditionMode : BrowseMem<POSSoftBeginRequestDetaxResult.ConditionMode>
    {
        public BrowseConditionMode()
        {
            AppelLigneParLigne += delegate(List<POSSoftBeginRequestDetaxResult.ConditionMode> Liste, POSSoftBeginRequestDetaxResult.ConditionMode DonneeDansListe, BListViewItem Ligne)
            {
                // col moves forward after each write, so the line order sets the column order:
                // condition label, mode label, refund amount, amount to pay. The row needs at
                // least four data cells.
                int col = 0;
                Ligne.data[col++].donnee = DonneeDansListe.LabelCondition;
                Ligne.data[col++].donnee = DonneeDansListe.LabelMode;
                Ligne.data[col++].donnee = DonneeDansListe.RefundAmount;
                Ligne.data[col++].donnee = DonneeDansListe.ToPayAmount;
            };

        }
    }
}

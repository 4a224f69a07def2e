/*
 * Enumerates the kinds of file handled, each with a French display label in its Description
 * attribute.
 */
using LectureCodeBarres;

namespace SaisieCodeBarres.MemorSync
{
    public enum WMTypeFile
    {
        [System.ComponentModel.Description("Inventaire")]
        Inventaire = 0,
        [System.ComponentModel.Description("Transfert")]
        Transfert = 1,
        [System.ComponentModel.Description("Réception")]
        Reception = 2,
        [System.ComponentModel.Description("Retour fournisseur")]
        RetourFournisseur = 3,
        /// <summary>
        /// Vente is declared before ChgPrix but holds 5 against ChgPrix's 4, so declaration order
        /// is not numeric order.
        /// </summary>
        [System.ComponentModel.Description("Vente")]
        Vente = 5,
        [System.ComponentModel.Description("Changement de prix")]
        ChgPrix = 4,
    }
}

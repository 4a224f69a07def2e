/*
 * Names four kinds of line, each with a French display label in a Description attribute.
 */
using System.ComponentModel;

namespace GestionVteBis
{
    public enum Typeligne
    {
        /// <summary>
        /// Declared first, so Date is the default value, 0.
        /// </summary>
        [Description("Date prévisionnelle de réception")]
        Date,
        [Description("Commande")]
        Cde,
        [Description("Stocks - Réservations")]
        Stock,
        [Description("Vente")]
        Vente
    }
}

/*
 * Categories a report element can belong to, each with a French display label held in a
 * DescriptionAttribute. Values are implicit, from Misc = 0 to Echeances = 16.
 */
using System.ComponentModel;

namespace ManagedReports.Constantes
{
    public enum EMElementClass
    {
        [Description("Divers")]
        Misc,
        [Description("Classification")]
        Classification,
        [Description("Stock")]
        Stock,
        [Description("Ventes")]
        Ventes,
        [Description("Mouvements")]
        Mouvements,
        [Description("Commandes")]
        Commandes,
        [Description("Inventaires")]
        Inventaires,
        [Description("Historiques")]
        Historiques,
        [Description("Internet")]
        Internet,
        /// <summary>
        /// Inserting a member anywhere above the end shifts the number of every member after it.
        /// The Clients member carries the label "Clientèle".
        /// </summary>
        [Description("Clientèle")]
        Clients,
        [Description("Soldes")]
        Soldes,
        [Description("Règlements")]
        Reglements,
        [Description("Entités")]
        Entites,
        [Description("Bons")]
        Bons,
        [Description("Mailings")]
        Mailings,
        [Description("Objectifs")]
        Objectifs,
        [Description("Echeances")]
        Echeances,
    }
}

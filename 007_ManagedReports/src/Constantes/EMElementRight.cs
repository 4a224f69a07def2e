/*
 * Rights an element may require: none, purchase-price viewing, or customer data access.
 */
using System.ComponentModel;

namespace ManagedReports.Constantes
{
    public enum EMElementRight
    {
        [Description("Aucun")]
        Aucun,
        [Description("Consultation des prix d'achats")]
        PA,
        [Description("Accès aux informations clientèle")]
        Client,
    }
}

/*
 * Access states of an application. Each Description attribute holds the French display label, and
 * the unnumbered members take the values 0 to 3 in declaration order.
 */
using System.ComponentModel;

namespace norroZo.Core
{
    /// <summary>
    /// État d'un accès applicatif (MetierAppAccess.GetAppAccessStatus).
    /// </summary>
    public enum MetierAppStatus
    {
        [Description("Actif")]
        Active,
        [Description("En cours d'association")]
        EnCoursAssociation,
        [Description("Expiré")]
        Expire,
        [Description("Suspendu")]
        Suspendue,
    }
}

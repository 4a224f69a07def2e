/*
 * Reasons reported for a database exclusive lock, each with a description.
 */
using System.ComponentModel;

namespace TemplateObjet
{
    public enum SqlMaintenanceOperation
    {
        /// <summary>
        /// Value 0, so it is the default of an unset field; it has no description.
        /// </summary>
        NonLocked,
        [Description("Restauration de la base de données")]
        RestoringBase,
        [Description("Maintenance de la base de données")]
        Maintenance,
        [Description("Mise à jour du format de la base")]
        Conversion,
        [Description("Téléchargement de la base")]
        DownloadingBase,
    }

}

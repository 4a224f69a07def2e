/*
 * Lists the ways a postal-code filter can group sales locations, each with a French display label.
 */
using System.ComponentModel;

namespace GestionVteBis.GeoVentes
{
    public enum TypeFiltreCodePostal
    {
        /// <summary>
        /// Declared first, so Aucun is the enum's default value, 0.
        /// </summary>
        [Description("Aucun regroupement")]
        Aucun,
        [Description("Département")]
        Departement,
        [Description("Region")]
        Region,
        [Description("Code Postal")]
        CodePostal
    };
}

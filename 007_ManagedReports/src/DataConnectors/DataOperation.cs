/*
 * Aggregations applicable to a data column, with French labels. Undefined, shown as "Automatique",
 * is 0.
 */
using System.ComponentModel;

namespace ManagedReports.DataConnectors
{
    public enum DataOperation
    {
        [Description("Automatique")]
        Undefined,
        [Description("Unique")]
        Unique,
        [Description("Minimum")]
        Min,
        [Description("Maximum")]
        Max,
        [Description("Somme")]
        Sum,
        [Description("Moyenne")]
        Avg,
        [Description("Nombre d'occurences")]
        Count,
        /// <summary>
        /// None and GroupBy are aliases holding the same values as Undefined and Unique.
        /// </summary>
        None = Undefined,
        GroupBy = Unique,
    }
}

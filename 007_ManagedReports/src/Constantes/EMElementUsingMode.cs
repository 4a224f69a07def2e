using System.ComponentModel;

namespace ManagedReports.Constantes
{
    /// <summary>
    /// Whether an element can serve as a total row, a column, or both.
    /// </summary>
    public enum EMElementUsingMode
    {
        [Description("Toute utilisation")]
        All,
        [Description("Donnée de totalisation")]
        Row,
        [Description("Donnée de colonne")]
        Data,
        [Description("Donnée de colonne exclusivement")]
        ExclusiveData,
        // Names of the report designer (MReportDesigner): any use, columns, and the column-only
        // elements (images, details, aggregates and computations).
        Null = All,
        Column = Data,
        Columns = Data,
        Image = ExclusiveData,
        Detail = ExclusiveData,
        Calcul = ExclusiveData,
        Operation = ExclusiveData,
    }
}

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
        // elements (images, details, aggregates and computations); the name of a value may be any of them.
        [Description("Toute utilisation")]
        Null = All,
        [Description("Donnée de colonne")]
        Column = Data,
        [Description("Donnée de colonne")]
        Columns = Data,
        [Description("Donnée de colonne exclusivement")]
        Image = ExclusiveData,
        [Description("Donnée de colonne exclusivement")]
        Detail = ExclusiveData,
        [Description("Donnée de colonne exclusivement")]
        Calcul = ExclusiveData,
        [Description("Donnée de colonne exclusivement")]
        Operation = ExclusiveData,
    }
}

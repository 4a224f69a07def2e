/*
 * Declares print-preparation enums for action, print type and status, each member tagged with a
 * French display label through DescriptionAttribute.
 */
using System.ComponentModel;

namespace ElneVel.PreparationImpression
{
    /// <summary>
    /// No values are assigned, so members number from zero in declaration order, and reordering
    /// them changes their underlying values.
    /// </summary>
    public enum TypeAction
    {
        [Description("Création")]
        Creation,
        [Description("Impression")]
        Impression,
        [Description("Ré-impression")]
        ReImpression,
    }

    public enum TypeImpression
    {
        [Description("étiquettes")]
        Etiquettes,
    }

    public enum StatutImpression
    {
        [Description("Imprimé")]
        Printed,
        [Description("A imprimer")]
        ToPrint,
    }
}

/*
 * Report item kinds numbered 0 to 3, each carrying a Description attribute with its display label.
 */
using System.ComponentModel;

namespace CustomReports.Description
{
	public enum CRItemKind
    {
        [Description("Non spécifié")]
        Common = 0,
        [Description("Titre")]
        Title,
        [Description("Titre de colonne")]
        ColumnTitle,
        [Description("Titre de sous-colonne")]
        SubcolumnTitle
    }
}

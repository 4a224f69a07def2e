using Listes;

namespace Listes.Headers
{
    /// <summary>
    /// Colonne de liste que les formats (AutoFormat.ForceFormat) connaissent : la base des colonnes de Browse.
    /// </summary>
    public class BaseHeader : BColumnHeader
    {
    }
}

namespace Filters.UI
{
    /// <summary>
    /// Identifiants (SQLQuery.UID) des requêtes d'un état journalier de caisse.
    /// </summary>
    public enum EnumDataType
    {
        QT_DATA,
        QT_LIGNE,
        QT_REGLEMENT,
        QT_TYPE_REGLEMENT,
        QT_FONDCAISSE
    }
}

namespace RepGestionSQL.AutoSql
{
    /// <summary>
    /// Objet lu par AutoSqlQuery à partir de ses membres marqués AutoSqlAttribute.
    /// </summary>
    public interface IAutoSql
    {
    }

    /// <summary>
    /// Objet qui complète ses membres composés une fois les colonnes lues.
    /// </summary>
    public interface IAutoSqlFillExt : IAutoSql
    {
        void PostFill();
    }
}

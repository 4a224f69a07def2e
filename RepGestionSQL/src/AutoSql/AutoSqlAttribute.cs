using System;

namespace RepGestionSQL.AutoSql
{
    /// <summary>
    /// Lie un champ ou une propriété à une expression SQL. {table} désigne l'alias de la table dans le FROM de la
    /// requête, @@Nom une autre colonne (par son nom de membre) ou une macro de la requête.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class AutoSqlAttribute : Attribute
    {
        public string Sql { get; private set; }
        public string Description { get; private set; }
        /// <summary>
        /// Membre de la clé primaire.
        /// </summary>
        public bool PK { get; set; }

        public AutoSqlAttribute(string Sql, string Description = null)
        {
            this.Sql = Sql;
            this.Description = Description;
        }
    }
}

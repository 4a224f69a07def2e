using DalvaFen;
using TemplateObjet;

namespace RepGestionSQL
{
    /// <summary>
    /// Source de connexions SQL : un pool (SqlConnectionsPool) ou une connexion unique (SqlDirectConnection).
    /// </summary>
    public interface ISqlConnectionsPool : ISqlConnectionsPoolPrimaire
    {
        /// <summary>
        /// Schéma de la base, lu à la première demande.
        /// </summary>
        InfoTables BaseSchema { get; }
    }
}

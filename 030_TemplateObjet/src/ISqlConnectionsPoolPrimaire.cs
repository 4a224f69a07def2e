/*
 * Contract for a pool of database connections. It gets and releases connections in blocking or
 * async form and closes them all. It reports an exclusive lock's progress and its
 * SqlMaintenanceOperation reason. It also sets or restores three integer tuning values on a given
 * connection.
 */
using System.Data.Common;
using System.Threading.Tasks;

namespace TemplateObjet
{
    public interface ISqlConnectionsPoolPrimaire
    {
        int ExclusiveLockProgress { get; }
        SqlMaintenanceOperation ExclusiveLockReason { get; }
        /// <summary>
        /// TimeOut is optional and defaults to -1; the async form takes no timeout.
        /// </summary>
        DbConnection GetConnection(ProgressTraitment ConnectTraitment, int TimeOut = -1);
        Task<DbConnection> GetConnectionAsync(ProgressTraitment connectTraitment);
        void Delock(DbConnection Connection);
        Task DelockAsync(DbConnection connection);
        void CloseConnections(ProgressTraitment closeTraitment);
        void Close(DbConnection SqlConnection);
        void SetOptimisation(System.Data.Common.DbConnection SqlConnection, int geqo_threshold, int join_collapse_limit, int from_collapse_limit);
        void RestaureOptimisation(System.Data.Common.DbConnection SqlConnection);
        Task SetOptimisationAsync(System.Data.Common.DbConnection SqlConnection, int geqo_threshold, int join_collapse_limit, int from_collapse_limit);
        Task RestaureOptimisationAsync(System.Data.Common.DbConnection SqlConnection);
    }
}

using System.Data.Common;
using System.Threading.Tasks;

using DalvaFen;
using TemplateObjet;

namespace RepGestionSQL
{
    /// <summary>
    /// Présente une connexion déjà ouverte (par exemple celle d'une transaction) comme un pool : toutes les
    /// demandes reçoivent cette connexion, que le pool ne ferme jamais, sauf une lecture imbriquée dans une
    /// autre, qui prend une connexion du pool d'origine. Le schéma est celui du pool d'origine.
    /// </summary>
    public class SqlDirectConnection : ISqlConnectionsPool
    {
        readonly SqlConnectionsPool _Pool;
        readonly DbConnection _Connection;

        public SqlDirectConnection(SqlConnectionsPool Pool, DbConnection Connection)
        {
            _Pool = Pool;
            _Connection = Connection;
        }

        public InfoTables BaseSchema { get { return _Pool?.BaseSchema; } }

        public int ExclusiveLockProgress { get { return _Pool != null ? _Pool.ExclusiveLockProgress : 0; } }
        public SqlMaintenanceOperation ExclusiveLockReason { get { return _Pool != null ? _Pool.ExclusiveLockReason : SqlMaintenanceOperation.NonLocked; } }

        public DbConnection GetConnection(ProgressTraitment ConnectTraitment, int TimeOut = -1)
        {
            // A read nested in another one (the connection is still giving rows) takes a
            // connection of the original pool, which Delock gives back.
            if (_Pool != null && _Connection is Npgsql.NpgsqlConnection c && (c.FullState & System.Data.ConnectionState.Fetching) != 0)
                return _Pool.GetConnection(ConnectTraitment, TimeOut);
            return _Connection;
        }

        public Task<DbConnection> GetConnectionAsync(ProgressTraitment connectTraitment)
        {
            return Task.FromResult(GetConnection(connectTraitment));
        }

        public void Delock(DbConnection Connection)
        {
            if (Connection != _Connection)
                _Pool.Delock(Connection);
        }

        public Task DelockAsync(DbConnection connection)
        {
            Delock(connection);
            return Task.CompletedTask;
        }

        public void CloseConnections(ProgressTraitment closeTraitment) { }

        public void Close(DbConnection SqlConnection) { }

        public void SetOptimisation(DbConnection SqlConnection, int geqo_threshold, int join_collapse_limit, int from_collapse_limit)
        {
            using (DbCommand cmd = SqlConnectionsPool.CommandeOptimisation(SqlConnection, geqo_threshold, join_collapse_limit, from_collapse_limit))
                cmd.ExecuteNonQuery();
        }

        public void RestaureOptimisation(DbConnection SqlConnection)
        {
            using (DbCommand cmd = SqlConnectionsPool.CommandeRestauration(SqlConnection))
                cmd.ExecuteNonQuery();
        }

        public async Task SetOptimisationAsync(DbConnection SqlConnection, int geqo_threshold, int join_collapse_limit, int from_collapse_limit)
        {
            using (DbCommand cmd = SqlConnectionsPool.CommandeOptimisation(SqlConnection, geqo_threshold, join_collapse_limit, from_collapse_limit))
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
        }

        public async Task RestaureOptimisationAsync(DbConnection SqlConnection)
        {
            using (DbCommand cmd = SqlConnectionsPool.CommandeRestauration(SqlConnection))
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
        }
    }
}

/*
 * Lends open database connections from a stack of idle ones, limits how many are out at once, and
 * takes them back through Delock or Close. All shared state (the two collections, the URL, and the
 * cached schema and version) is guarded by _Sync. Each hand-back pulses that monitor, so a
 * GetConnection waiting for a free slot loops and tries again. Changing DbURL or calling
 * CloseConnections empties both collections, so a connection lent before then is no longer known
 * and is disposed when it comes back. BaseSchema and Version_Actuelle borrow an emergency
 * connection so they never wait on the limit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

using DalvaFen;
using LoadResources;
using NetworkLayer.Utilitaires;
using TemplateObjet;

namespace RepGestionSQL
{
    /// <summary>
    /// Pool des connexions à la base décrite par DbURL. Au plus MaxConcurrentConnect connexions sont prêtées
    /// en même temps (EmergencyAccepted passe outre) ; chaque connexion prêtée revient par Delock ou Close.
    /// </summary>
    public class SqlConnectionsPool : ISqlConnectionsPool
    {
        /// <summary>
        /// Version minimale du serveur : le SQL du programme emploie INSERT ... ON CONFLICT ... DO UPDATE (PostgreSQL 9.5).
        /// </summary>
        static readonly Version _VersionMinimale = new Version(9, 5);

        /// <summary>
        /// Single lock for both collections, the URL and the cached values; it is also the monitor
        /// that waiting borrowers sleep on.
        /// </summary>
        readonly object _Sync = new object();
        /// <summary>
        /// Idle connections, reused last-in first-out; Delock pushes a connection here only when it
        /// was still lent and still open.
        /// </summary>
        readonly Stack<DbConnection> _Libres = new Stack<DbConnection>();
        /// <summary>
        /// Connections currently lent. Its Count is what the limit is compared against, and
        /// membership decides whether Delock reuses or disposes a returned connection.
        /// </summary>
        readonly HashSet<DbConnection> _Pretees = new HashSet<DbConnection>();

        VNWURL _DbURL;
        InfoTables _BaseSchema;
        Version _VersionServeur;

        /// <summary>
        /// A value of zero or below acts as 1, because GetConnection compares against Math.Max(1,
        /// MaxConcurrentConnect).
        /// </summary>
        public int MaxConcurrentConnect { get; set; } = 4;

        public int ExclusiveLockProgress { get; private set; }
        public SqlMaintenanceOperation ExclusiveLockReason { get; private set; } = SqlMaintenanceOperation.NonLocked;

        /// <summary>
        /// Adresse de la base ; la changer ferme les connexions et oublie le schéma lu.
        /// </summary>
        public VNWURL DbURL
        {
            get { return _DbURL; }
            set
            {
                // Idle connections are disposed and lent ones forgotten before the new URL is
                // stored, so none of them is reused against the new base.
                CloseConnections(null);
                lock (_Sync)
                {
                    _DbURL = value;
                    _BaseSchema = null;
                    _VersionServeur = null;
                }
            }
        }

        public StringSQL.BaseType TypeBase
        {
            get
            {
                // Read once into a local so the null test and the call see the same value even if
                // DbURL changes meanwhile.
                VNWURL url = _DbURL;
                return url == null ? StringSQL.BaseType.Unknown : StringSQL.GetConnectionType(url);
            }
        }

        public InfoTables BaseSchema
        {
            get
            {
                // Fast path without the lock: once stored, the schema is returned as it is.
                InfoTables schema = _BaseSchema;
                if (schema != null)
                    return schema;
                // Emergency borrow, so reading the schema never waits for a slot even when every
                // connection is lent.
                DbConnection cnx = GetConnection(null, -1, true);
                try
                {
                    schema = InfoTables.GetShema(cnx);
                }
                finally
                {
                    Delock(cnx);
                }
                // Two threads may both read the schema; the first one stored wins and both return
                // it, so every caller gets the same InfoTables.
                lock (_Sync)
                {
                    if (_BaseSchema == null)
                        _BaseSchema = schema;
                    return _BaseSchema;
                }
            }
        }

        /// <summary>
        /// Version du serveur de la base.
        /// </summary>
        public Version Version_Actuelle
        {
            get
            {
                // Read once per URL: the DbURL setter clears _VersionServeur, and the next read
                // fetches it again through an emergency borrow.
                if (_VersionServeur == null)
                {
                    DbConnection cnx = GetConnection(null, -1, true);
                    try
                    {
                        _VersionServeur = LireVersion(cnx.ServerVersion);
                    }
                    finally
                    {
                        Delock(cnx);
                    }
                }
                return _VersionServeur;
            }
        }

        /// <summary>
        /// Fixed at 9.5, whatever server is connected.
        /// </summary>
        public Version Version_A_Avoir { get { return _VersionMinimale; } }

        /// <summary>
        /// Builds a Version from the first two numbers only; a missing or unparsable part becomes
        /// 0, so a null, empty or non-numeric string gives 0.0.
        /// </summary>
        static Version LireVersion(string serverVersion)
        {
            // "9.6.24", "14.5 (Debian 14.5-1)" : seuls les nombres du début comptent.
            string s = serverVersion ?? "";
            int fin = 0;
            // Stops at the first character that is neither a digit nor a dot, such as the space
            // before a distribution suffix.
            while (fin < s.Length && (char.IsDigit(s[fin]) || s[fin] == '.'))
                fin++;
            // Trim drops stray dots at either end, so "9.6." still splits into exactly "9" and
            // "6".
            string[] parts = s.Substring(0, fin).Trim('.').Split('.');
            int major = parts.Length > 0 && int.TryParse(parts[0], out int a) ? a : 0;
            int minor = parts.Length > 1 && int.TryParse(parts[1], out int b) ? b : 0;
            return new Version(major, minor);
        }

        /// <summary>
        /// Normal borrow, subject to the MaxConcurrentConnect limit.
        /// </summary>
        public DbConnection GetConnection(ProgressTraitment ConnectTraitment, int TimeOut = -1)
        {
            return GetConnection(ConnectTraitment, TimeOut, false);
        }

        /// <summary>
        /// Prête une connexion ouverte. Attend qu'une place se libère (TimeOut en ms, -1 : sans limite) ;
        /// EmergencyAccepted prête une connexion de plus même si le nombre maximal est atteint.
        /// </summary>
        public virtual DbConnection GetConnection(ProgressTraitment ConnectTraitment, int TimeOut, bool EmergencyAccepted)
        {
            // Absolute deadline in UTC. A negative TimeOut gives MaxValue, so the timeout never
            // fires; TimeOut 0 fails at the first check when no slot is free; TimeOut 1000 waits
            // in 200 ms slices for about a second.
            DateTime limite = TimeOut < 0 ? DateTime.MaxValue : DateTime.UtcNow.AddMilliseconds(TimeOut);
            while (true)
            {
                VNWURL url;
                DbConnection libre = null;
                lock (_Sync)
                {
                    url = _DbURL;
                    if (url == null)
                        throw new LException("Aucune base de données n'est configurée");
                    // Emergency borrows ignore the limit and can push the lent count above it;
                    // normal borrows then wait until the count drops back below it.
                    if (EmergencyAccepted || _Pretees.Count < Math.Max(1, MaxConcurrentConnect))
                    {
                        // The most recently returned idle connection is reused before a new one is
                        // created.
                        libre = _Libres.Count > 0 ? _Libres.Pop() : null;
                        if (libre == null)
                        {
                            // La place est réservée avant l'ouverture, faite hors du verrou.
                            libre = StringSQL.CreateConnection(url);
                        }
                        // Counted as lent before it is opened, so concurrent borrowers cannot
                        // exceed the limit while Open runs outside the lock.
                        _Pretees.Add(libre);
                    }
                    else
                    {
                        // The deadline is checked before each wait, so the timeout can be overrun
                        // by at most one 200 ms slice.
                        if (DateTime.UtcNow >= limite)
                            throw new TimeoutException(LoadPack.Translate("Aucune connexion à la base de données n'est disponible"));
                        // Releases _Sync while sleeping. Delock, Close and CloseConnections pulse
                        // to wake it early; the 200 ms bound lets the loop check cancellation and
                        // the deadline even without a pulse.
                        Monitor.Wait(_Sync, 200);
                    }
                }
                if (libre == null)
                {
                    // No connection yet: the caller's traitment may cancel the wait here, then the
                    // loop tries again.
                    ConnectTraitment?.CancelCheck();
                    continue;
                }
                try
                {
                    // An idle connection may have closed or broken since it was returned; anything
                    // not Open is closed if needed and reopened.
                    if (libre.State != ConnectionState.Open)
                    {
                        if (libre.State != ConnectionState.Closed)
                            libre.Close();
                        libre.Open();
                    }
                    return libre;
                }
                catch
                {
                    // A failed open frees the reserved slot and disposes the connection through
                    // Close before the error is rethrown.
                    Close(libre);
                    throw;
                }
            }
        }

        public Task<DbConnection> GetConnectionAsync(ProgressTraitment connectTraitment)
        {
            // Runs the blocking wait on a thread-pool thread, with no time limit and the
            // connection limit applied.
            return Task.Run(() => GetConnection(connectTraitment));
        }

        /// <summary>
        /// Rend une connexion au pool. Une connexion que le pool ne connaît plus (CloseConnections) est fermée.
        /// </summary>
        public void Delock(DbConnection Connection)
        {
            if (Connection == null)
                return;
            lock (_Sync)
            {
                // Reused only if still tracked as lent and still open. A connection forgotten by
                // CloseConnections or a DbURL change, or one no longer open, falls through and is
                // disposed.
                if (_Pretees.Remove(Connection) && Connection.State == ConnectionState.Open)
                {
                    _Libres.Push(Connection);
                    Monitor.PulseAll(_Sync);
                    return;
                }
                // Waiters are woken in both cases, since the lent count has dropped.
                Monitor.PulseAll(_Sync);
            }
            // Disposal runs outside the lock so a slow close does not hold back other borrowers.
            Connection.Dispose();
        }

        public Task DelockAsync(DbConnection connection)
        {
            // Completes synchronously; the returned task is already finished.
            Delock(connection);
            return Task.CompletedTask;
        }

        public void Close(DbConnection SqlConnection)
        {
            if (SqlConnection == null)
                return;
            lock (_Sync)
            {
                // Frees the slot whether or not the pool still tracked the connection; a closed
                // connection is never put back among the idle ones.
                _Pretees.Remove(SqlConnection);
                Monitor.PulseAll(_Sync);
            }
            SqlConnection.Dispose();
        }

        /// <summary>
        /// Ferme les connexions libres ; celles prêtées seront fermées à leur retour.
        /// </summary>
        public void CloseConnections(ProgressTraitment closeTraitment)
        {
            List<DbConnection> aFermer;
            lock (_Sync)
            {
                // Snapshot of the idle connections, disposed after the lock is released.
                aFermer = new List<DbConnection>(_Libres);
                _Libres.Clear();
                // Lent connections are only forgotten here; Delock disposes them on return.
                // Clearing also drops the lent count to zero, so woken waiters can take new slots
                // at once.
                _Pretees.Clear();
                Monitor.PulseAll(_Sync);
            }
            foreach (DbConnection c in aFermer)
            {
                // One failing dispose is logged as a warning and does not stop the others; the
                // traitment's log is used when one is given, the application log otherwise.
                try { c.Dispose(); }
                catch (Exception ex) { (closeTraitment?.Logs ?? logger.ULog.AppLog).Warning(ex, "Fermeture d'une connexion SQL"); }
            }
        }

        public void SetOptimisation(DbConnection SqlConnection, int geqo_threshold, int join_collapse_limit, int from_collapse_limit)
        {
            // The settings apply to this connection's session, and pooled connections are reused,
            // so they stay in effect for later borrowers until RestaureOptimisation resets them.
            using (DbCommand cmd = CommandeOptimisation(SqlConnection, geqo_threshold, join_collapse_limit, from_collapse_limit))
                cmd.ExecuteNonQuery();
        }

        public void RestaureOptimisation(DbConnection SqlConnection)
        {
            using (DbCommand cmd = CommandeRestauration(SqlConnection))
                cmd.ExecuteNonQuery();
        }

        public async Task SetOptimisationAsync(DbConnection SqlConnection, int geqo_threshold, int join_collapse_limit, int from_collapse_limit)
        {
            using (DbCommand cmd = CommandeOptimisation(SqlConnection, geqo_threshold, join_collapse_limit, from_collapse_limit))
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
        }

        public async Task RestaureOptimisationAsync(DbConnection SqlConnection)
        {
            using (DbCommand cmd = CommandeRestauration(SqlConnection))
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
        }

        internal static DbCommand CommandeOptimisation(DbConnection SqlConnection, int geqo_threshold, int join_collapse_limit, int from_collapse_limit)
        {
            // set_config takes text values, hence the ToString calls; the last argument false
            // makes each setting last for the session, not just the current transaction.
            return SQLQuery.CreateCommand(SqlConnection,
                "SELECT set_config('geqo_threshold', @geqo, false), set_config('join_collapse_limit', @join, false), set_config('from_collapse_limit', @from, false)",
                new KeyValuePair<string, object>("geqo", geqo_threshold.ToString()),
                new KeyValuePair<string, object>("join", join_collapse_limit.ToString()),
                new KeyValuePair<string, object>("from", from_collapse_limit.ToString()));
        }

        internal static DbCommand CommandeRestauration(DbConnection SqlConnection)
        {
            // RESET returns the three planner settings to their session defaults.
            return SQLQuery.CreateCommand(SqlConnection, "RESET geqo_threshold; RESET join_collapse_limit; RESET from_collapse_limit");
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

using LoadResources;
using TemplateObjet;

namespace RepGestionSQL
{
    /// <summary>
    /// Lit une ou plusieurs requêtes sur une connexion prise au pool (rendue à la fin) ou sur une connexion
    /// donnée, et remet chaque lecteur ouvert à DatasTraitment. RawTraitement reçoit la connexion avant les requêtes.
    /// </summary>
    public class SQLDirectReader : TraitmentBase
    {
        public delegate void DataTraitmentEventHandler(SQLDirectReader Reader, SQLReaderResult SqlDataResult);
        public delegate void RawTraitementEventHandler(SQLDirectReader Reader);

        public event DataTraitmentEventHandler DatasTraitment;
        public event RawTraitementEventHandler RawTraitement;

        /// <summary>
        /// Dernière valeur lue par GetGeqo.
        /// </summary>
        public static int Geqo_threshold;

        /// <summary>
        /// Traitement qui range la première colonne de la première ligne dans ContextReturnData (null sans ligne).
        /// </summary>
        public static DataTraitmentEventHandler ReadScalarDataTraitment
        {
            get { return (Reader, SqlDataResult) => Reader.ContextReturnData = SqlDataResult.ScalarResult; }
        }

        readonly ISqlConnectionsPool _Pool;
        readonly DbConnection _Connection;
        readonly SQLQuery[] _Queries;

        /// <summary>
        /// Connexion en cours d'utilisation (pendant Execute).
        /// </summary>
        public DbConnection SQLConnection { get; private set; }

        public SQLDirectReader(ISqlConnectionsPool Pool, string Query) : this(Pool, new SQLQuery(0, Query)) { }
        public SQLDirectReader(ISqlConnectionsPool Pool, string Titre, string Query) : this(Pool, Query) { Title = Titre; }
        public SQLDirectReader(ISqlConnectionsPool Pool, params SQLQuery[] Queries) : this(Pool, (IEnumerable<SQLQuery>)Queries) { }
        public SQLDirectReader(ISqlConnectionsPool Pool, IEnumerable<SQLQuery> Queries)
        {
            _Pool = Pool;
            _Queries = Queries?.ToArray() ?? new SQLQuery[0];
        }
        public SQLDirectReader(DbConnection Connection, string Query) : this(Connection, new SQLQuery(0, Query)) { }
        public SQLDirectReader(DbConnection Connection, params SQLQuery[] Queries) : this(Connection, (IEnumerable<SQLQuery>)Queries) { }
        public SQLDirectReader(DbConnection Connection, IEnumerable<SQLQuery> Queries)
        {
            _Connection = Connection;
            _Queries = Queries?.ToArray() ?? new SQLQuery[0];
        }

        public SQLDirectReader OnData(DataTraitmentEventHandler Traitment)
        {
            DatasTraitment += Traitment;
            return this;
        }

        public override void Execute(ProgressTraitment ParentTraitment)
        {
            Execute(ParentTraitment, new object[0]);
        }

        /// <summary>
        /// Des arguments donnés deviennent ContextData (lus par ContextDatas).
        /// </summary>
        public void Execute(ProgressTraitment ParentTraitment, params object[] Args)
        {
            if (Args != null && Args.Length > 0)
                ContextData = Args;
            Attach(ParentTraitment);
            CancelCheck();

            DbConnection cnx = _Connection;
            if (cnx == null)
            {
                if (_Pool == null)
                    throw new LException("Aucune connexion à la base de données n'est fournie");
                cnx = _Pool.GetConnection(ParentTraitment ?? this);
            }
            try
            {
                SQLConnection = cnx;
                RawTraitement?.Invoke(this);
                foreach (SQLQuery q in _Queries)
                {
                    CancelCheck();
                    // On the connection of a service context (its transaction) the rows are read
                    // first, so the handler may run other queries on it while it goes through them.
                    if (_Pool is SqlDirectConnection)
                    {
                        System.Data.DataTable lignes = new System.Data.DataTable();
                        new System.Data.DataSet { EnforceConstraints = false }.Tables.Add(lignes);
                        using (DbCommand cmd = q.CreateCommand(cnx))
                        using (DbDataReader reader = cmd.ExecuteReader())
                            lignes.Load(reader);
                        using (DbDataReader reader = lignes.CreateDataReader())
                            DatasTraitment?.Invoke(this, new SQLReaderResult(q, reader));
                        continue;
                    }
                    using (DbCommand cmd = q.CreateCommand(cnx))
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        DatasTraitment?.Invoke(this, new SQLReaderResult(q, reader));
                    }
                }
            }
            finally
            {
                SQLConnection = null;
                if (_Connection == null)
                    _Pool.Delock(cnx);
            }
        }

        /// <summary>
        /// Lit le seuil geqo de la session dans Geqo_threshold.
        /// </summary>
        public static void GetGeqo(ProgressTraitment Traitment, DbConnection Connection)
        {
            Traitment?.CancelCheck();
            using (DbCommand cmd = SQLQuery.CreateCommand(Connection, "SELECT current_setting('geqo_threshold')"))
                Geqo_threshold = int.Parse(Convert.ToString(cmd.ExecuteScalar()));
        }

        public static void SetGeqo(ProgressTraitment Traitment, DbConnection Connection, int Geqo)
        {
            Traitment?.CancelCheck();
            using (DbCommand cmd = SQLQuery.CreateCommand(Connection, "SELECT set_config('geqo_threshold', @geqo, false)",
                new KeyValuePair<string, object>("geqo", Geqo.ToString())))
                cmd.ExecuteNonQuery();
        }
    }
}

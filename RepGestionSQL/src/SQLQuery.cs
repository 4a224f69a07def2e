using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;

namespace RepGestionSQL
{
    /// <summary>
    /// Une requête identifiée par UID (les résultats de plusieurs requêtes lues ensemble se distinguent par
    /// SQLReaderResult.Query.UID), avec ses paramètres nommés.
    /// </summary>
    public class SQLQuery
    {
        /// <summary>
        /// Nombre de valeurs par requête de GetQueriesForWhere.
        /// </summary>
        const int _ValeursParRequete = 1000;

        string _Query;
        readonly List<KeyValuePair<string, object>> _Parameters = new List<KeyValuePair<string, object>>();

        public int UID { get; protected set; }
        public virtual string Query { get { return _Query; } }
        public IList<KeyValuePair<string, object>> Parameters { get { return _Parameters; } }

        public SQLQuery(int UID, string Query)
        {
            this.UID = UID;
            _Query = Query;
        }

        /// <summary>
        /// Découpe les valeurs en requêtes de QueryFormat, où {0} devient « Field IN (...) ». Les valeurs sont
        /// passées en paramètres de type non précisé : le serveur les convertit au type du champ comme un littéral.
        /// Sans valeur, aucune requête.
        /// </summary>
        public static SQLQuery[] GetQueriesForWhere(string QueryFormat, string Field, IEnumerable Values)
        {
            List<SQLQuery> queries = new List<SQLQuery>();
            List<object> lot = new List<object>();
            foreach (object v in Values)
            {
                lot.Add(v);
                if (lot.Count == _ValeursParRequete)
                {
                    queries.Add(QueryForWhere(queries.Count, QueryFormat, Field, lot));
                    lot.Clear();
                }
            }
            if (lot.Count > 0)
                queries.Add(QueryForWhere(queries.Count, QueryFormat, Field, lot));
            return queries.ToArray();
        }

        static SQLQuery QueryForWhere(int uid, string QueryFormat, string Field, List<object> values)
        {
            StringBuilder inList = new StringBuilder();
            SQLQuery q = new SQLQuery(uid, null);
            for (int i = 0; i < values.Count; i++)
            {
                if (i > 0)
                    inList.Append(", ");
                inList.Append("@w").Append(i);
                q._Parameters.Add(new KeyValuePair<string, object>("w" + i, values[i] == null ? null : Convert.ToString(values[i], CultureInfo.InvariantCulture)));
            }
            q._Query = string.Format(QueryFormat, Field + " IN (" + inList + ")");
            return q;
        }

        /// <summary>
        /// Commande sur la connexion ; une valeur string est envoyée sans type (Npgsql : Unknown), les autres avec le type déduit de la valeur.
        /// </summary>
        public static DbCommand CreateCommand(DbConnection Connection, string Sql, params KeyValuePair<string, object>[] Parameters)
        {
            DbCommand cmd = Connection.CreateCommand();
            cmd.CommandText = Sql;
            foreach (var p in Parameters)
            {
                DbParameter prm = cmd.CreateParameter();
                prm.ParameterName = p.Key;
                prm.Value = p.Value ?? DBNull.Value;
                if (p.Value is string && prm is Npgsql.NpgsqlParameter npg)
                    npg.NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Unknown;
                cmd.Parameters.Add(prm);
            }
            return cmd;
        }

        internal DbCommand CreateCommand(DbConnection Connection)
        {
            return CreateCommand(Connection, Query, _Parameters.ToArray());
        }
    }
}

/*
 * Builds one aggregated SELECT per configured source and turns their results into report rows.
 * OnInit runs first: it marks a primary source, reads the key values of each detail column, and
 * assembles _CompleteQueries. While doing so it records in each component's Sources which query
 * and which column feed that component. OnFetchDatas then loads the ordered, distinct row keys
 * once and caches them in _GoalsPrimaryKeys. For the requested page it creates one wrapper per key
 * and runs every complete query restricted to those keys, merging each result row into the wrapper
 * whose key matches column 0. OnFetchTotal runs a totalization form of the same queries into a
 * single wrapper. Every query text passes through OnExecuteQuery just before execution, and all
 * fetch state is guarded by _FetchSyncObj.
 */
using LoadResources;

using ManagedReports.Elements;

using DalvaFen;

using RepGestionBase;

using RepGestionSQL;

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

using RepMetier;

using Filters;

using System.Text.RegularExpressions;

using TemplateObjet;

namespace ManagedReports.DataConnectors
{
    /// <summary>
    /// SQL-backed connector. OnInit must run before OnFetchDatas or OnFetchTotal, because both
    /// iterate _CompleteQueries and read the Sources that OnInit fills in.
    /// </summary>
    public class SqlConnector : GenericConnector
    {
        /// <summary>
        /// Cap on detail keys read from the detail query's first column. It applies only to the
        /// non-key branch of OnInit; ordre values loaded by the second libtaille query are not
        /// capped.
        /// </summary>
        private const int _NbDetailMax = 40;

        /// <summary>
        /// Guards _GoalsPrimaryKeys, the fetch methods and Merge. C# lock is reentrant, so when
        /// Merge runs on the thread that already holds this lock inside a fetch, it does not block.
        /// </summary>
        private readonly object _FetchSyncObj = new object();

        /// <summary>
        /// Replacement pairs applied with plain string Replace to every query in OnExecuteQuery,
        /// after the autofilter placeholders are resolved. A null list means no replacements.
        /// </summary>
        private List<ChampsRemplacement> _Remplaces;

        /// <summary>
        /// Stores the replacement list as given; the list is not copied.
        /// </summary>
        public SqlConnector(EMElementLibrary library, IOLicence.Rights userRights, List<ChampsRemplacement> Remplaces) : base(library, userRights)
        {
            this._Remplaces = Remplaces;
        }

        /// <summary>
        /// Locates one value: QueryIndex is the position of a complete query, and FieldIndex is the
        /// column inside that query's result row. Column 0 is always the join key, so FieldIndex
        /// starts at 1.
        /// </summary>
        private struct DataSourceId
        {
            public int QueryIndex;
            public int FieldIndex;

            public DataSourceId(int queryIndex, int fieldIndex)
            {
                QueryIndex = queryIndex;
                FieldIndex = fieldIndex;
            }

            /// <summary>
            /// Linear scan over the sources; returns true as soon as one source belongs to the
            /// given query. An empty sequence returns false.
            /// </summary>
            public static bool Contains(int queryIndex, IEnumerable<DataSourceId> sources)
            {
                foreach (DataSourceId ds in sources)
                {
                    if (ds.QueryIndex == queryIndex)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Component that can be fed by several complete queries, one entry in Sources per query
        /// whose RequestId matched. Merge combines the values from those queries with the
        /// component's Operation.
        /// </summary>
        private class SqlFieldDataComposante : FieldDataComposante
        {
            /// <summary>
            /// Filled only by OnInit, in query order. Each entry's FieldIndex is the component's
            /// main column; its detail columns, if any, follow it directly.
            /// </summary>
            public List<DataSourceId> Sources = new List<DataSourceId>();

            internal SqlFieldDataComposante(FieldDataComposante originalComposante) : base(originalComposante)
            {
            }
        }

        /// <summary>
        /// Makes the base class create the SQL subtype. Every `as SqlFieldDataComposante` cast in
        /// this class relies on it; a component of any other type is skipped when queries are built
        /// and when values are read.
        /// </summary>
        protected override FieldDataComposante OnCreateComposante(FieldDataComposante primaryDefinition)
        {
            return new SqlFieldDataComposante(primaryDefinition);
        }

        /// <summary>
        /// Built once per OnInit and reused by every fetch. Queries that ended up with no select
        /// fields are not stored.
        /// </summary>
        private SQLSelectQuery[] _CompleteQueries;
        /// <summary>
        /// Ordered, distinct row keys. Null means they have not been loaded yet; the next
        /// OnFetchDatas reruns the key query and fills this list.
        /// </summary>
        private List<object> _GoalsPrimaryKeys = null;

        /// <summary>
        /// Clearing the keys under the fetch lock keeps a running fetch from reading a half-reset
        /// list. _CompleteQueries is not rebuilt here.
        /// </summary>
        public override void InvalidateCache()
        {
            lock (_FetchSyncObj)
            {
                _GoalsPrimaryKeys = null;

                base.InvalidateCache();
            }
        }

        /// <summary>
        /// Returns -1 until the first OnFetchDatas has loaded the keys, and the key count after
        /// that.
        /// </summary>
        public override int TotalRows
        {
            get
            {
                return _GoalsPrimaryKeys == null ? -1 : _GoalsPrimaryKeys.Count;
            }
        }

        /// <summary>
        /// One result row. _Data holds one aggregated value per component, indexed by DataIndex.
        /// _IndicedData holds, for each detail, one value per detail key.
        /// </summary>
        private class SqlMetierDataWrapper : MetierData
        {
            private SqlConnector _ParentConnector;

            private object[] _Data;
            public object _Id;
            private object[][] _IndicedData;

            /// <summary>
            /// Passes null to the base class; values are kept only in this wrapper's own arrays.
            /// _IndicedData stays null when the connector has no details.
            /// </summary>
            public SqlMetierDataWrapper(SqlConnector parentConnector, object id)
                : base(null)
            {
                _ParentConnector = parentConnector;
                _Data = new object[parentConnector.DataComposantes.Count];
                _Id = id;

                if (parentConnector._Details != null)
                {
                    _IndicedData = new object[parentConnector._Details.Count][];
                    foreach (DetailedDataInfo detailed in parentConnector._Details.Values)
                    {
                        // Each detail's IndexDetail selects its slot, so those indexes must lie in
                        // 0..Details.Count-1. The inner array length equals the detail's key count
                        // at the time the wrapper is built.
                        _IndicedData[detailed.IndexDetail] = new object[detailed.Count];
                    }
                }
            }

            /// <summary>
            /// Returns null in these cases: unknown property, a component that is not a
            /// SqlFieldDataComposante, an indice on a component without detailed data, or a key
            /// that does not map to a stored slot. Without an indice it returns the component's
            /// overall aggregate.
            /// </summary>
            public override object GetElement(string propriete, string sqlField = null, object indice = null)
            {
                FieldDataComposante composante = null;
                if (_ParentConnector.DataComposantes.TryGetValue(propriete, out composante))
                {
                    SqlFieldDataComposante sqlComposante = composante as SqlFieldDataComposante;
                    if (sqlComposante != null)
                    {
                        if (indice == null)
                        {
                            return _Data[sqlComposante.DataIndex];
                        }
                        else if (sqlComposante.Parent.DetailedData != null)
                        {
                            object[] indicedData = _IndicedData[sqlComposante.Parent.DetailedData.IndexDetail];

                            // GetKeyIndice turns the detail key into a slot position. The bounds
                            // test below returns null for a negative position or one beyond the
                            // stored values.
                            int index = sqlComposante.Parent.DetailedData.GetKeyIndice(indice);
                            if (index >= 0 && indicedData.Length > index)
                            {
                                return indicedData[index];
                            }
                        }
                    }
                }

                return null;
            }

            public override object GetId()
            {
                return _Id;
            }

            /// <summary>
            /// Folds a new value into a running value. Unique keeps the first value seen. The
            /// result depends on both the operation and the element type; combinations not handled
            /// below, such as Avg on text, return null.
            /// </summary>
            protected static object Operation(DataOperation operation, VReport.Constantes.ElementFieldType type, object operand1, object operand2)
            {
                if (operation == DataOperation.Unique)
                {
                    return operand1;
                }

                switch (type)
                {
                    // Numeric-like types are compared and added as decimal. Avg returns the
                    // midpoint of the running value and the new one, so 10 and 20 give 15. Count
                    // is added like Sum.
                    case VReport.Constantes.ElementFieldType.Double:
                    case VReport.Constantes.ElementFieldType.Int:
                    case VReport.Constantes.ElementFieldType.Date:
                    case VReport.Constantes.ElementFieldType.Heure:
                    case VReport.Constantes.ElementFieldType.DateTime:
                        {
                            decimal operande1 = Convert.ToDecimal(operand1);
                            decimal operande2 = Convert.ToDecimal(operand2);

                            switch (operation)
                            {
                                case DataOperation.Avg:
                                    return ((operande1) + (operande2)) / 2;

                                case DataOperation.Max:
                                    return operande1.CompareTo(operande2) <= 0 ? operande2 : operande1;

                                case DataOperation.Min:
                                    return operande1.CompareTo(operande2) >= 0 ? operande2 : operande1;

                                case DataOperation.Sum:
                                case DataOperation.Count:
                                    return operande1 + operande2;
                            }
                            break;
                        }

                    case VReport.Constantes.ElementFieldType.Texte:
                    case VReport.Constantes.ElementFieldType.Double_Et_Libelle:
                    case VReport.Constantes.ElementFieldType.None:
                    default:
                        {
                            // For text, Max and Min use string CompareTo, and Sum joins the
                            // values, so "a" then "b" gives "a, b".
                            string operande1 = Convert.ToString(operand1);
                            string operande2 = Convert.ToString(operand2);

                            switch (operation)
                            {
                                case DataOperation.Max:
                                    return operande1.CompareTo(operande2) <= 0 ? operande2 : operande1;

                                case DataOperation.Min:
                                    return operande1.CompareTo(operande2) >= 0 ? operande2 : operande1;

                                case DataOperation.Sum:
                                    return operande1 + ", " + operande2;
                            }
                            break;
                        }

                    case VReport.Constantes.ElementFieldType.Bool:
                        {
                            // Because false sorts before true, Max returns true if either value is
                            // true and Min returns false if either is. Sum always gives true.
                            bool operande1 = Convert.ToBoolean(operand1);
                            bool operande2 = Convert.ToBoolean(operand2);
                            switch (operation)
                            {
                                case DataOperation.Max:
                                    return operande1.CompareTo(operande2) <= 0 ? operande2 : operande1;

                                case DataOperation.Min:
                                    return operande1.CompareTo(operande2) >= 0 ? operande2 : operande1;

                                case DataOperation.Sum:
                                    return true;
                            }
                            break;
                        }
                }
                return null;
            }

            /// <summary>
            /// Called once for each result row of a query. It only acts on the components whose
            /// Sources include this query, and reads each one's value at that source's FieldIndex.
            /// </summary>
            public void Merge(int queryIndex, SqlFieldDataComposante[] defs, object[] data)
            {
                lock (_ParentConnector._FetchSyncObj)
                {
                    foreach (var def in defs)
                    {
                        foreach (var source in def.Sources)
                        {
                            if (queryIndex == source.QueryIndex)
                            {
                                object operand2 = data[source.FieldIndex];
                                // A null or DBNull main value skips the component entirely,
                                // including its detail columns. The first non-null value is stored
                                // as is; later ones are combined through Operation.
                                if (operand2 != null && !(operand2 is DBNull))
                                {
                                    if (_Data[def.DataIndex] == null)
                                    {
                                        _Data[def.DataIndex] = operand2;
                                    }
                                    else
                                    {
                                        _Data[def.DataIndex] = Operation(def.Operation, def.Element.Type, _Data[def.DataIndex], operand2);
                                    }

                                    // Detail columns come right after the main column, in key
                                    // order. Example: FieldIndex 3 with a detail of Count 2 reads
                                    // columns 4 and 5 into slots 0 and 1. This matches the order
                                    // OnInit appended them in.
                                    if (def.Parent.DetailedData != null)
                                    {
                                        object[] indicedData = _IndicedData[def.Parent.DetailedData.IndexDetail];

                                        for (int index = 0; index < def.Parent.DetailedData.Count; index++)
                                        {
                                            object indicedOperande2 = data[source.FieldIndex + index + 1];

                                            if (indicedData[index] == null)
                                            {
                                                indicedData[index] = indicedOperande2;
                                            }
                                            else
                                            {
                                                indicedData[index] = Operation(def.Operation, def.Element.Type, indicedData[index], indicedOperande2);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #region Preparation des donnees

        # region Exécution des requêtes SQL et enregistrement des résultats dans les contexte

        /// <summary>
        /// Maps a report aggregate mode to the connector's operation. Any mode not listed,
        /// including modes without an SQL equivalent, becomes Unique, which keeps the first value.
        /// </summary>
        public static DataOperation AggregatModeToDataOperation(VReport.Constantes.VReportAgregatMode mode)
        {
            switch (mode)
            {
                case VReport.Constantes.VReportAgregatMode.Average:
                    return DataOperation.Avg;

                case VReport.Constantes.VReportAgregatMode.Maximum:
                    return DataOperation.Max;

                case VReport.Constantes.VReportAgregatMode.Minimum:
                    return DataOperation.Min;

                case VReport.Constantes.VReportAgregatMode.Sum:
                    return DataOperation.Sum;

                default:
                    return DataOperation.Unique;
            }
        }

        /// <summary>
        /// Wraps an SQL expression in the aggregate for the operation; for example, Sum and "t.x"
        /// give "SUM(t.x)". A null or empty argument gives the literal "null". Unique returns the
        /// expression unchanged.
        /// </summary>
        public static string GetSqlAggregate(DataOperation operation, string argument)
        {
            if (argument == null || argument == "")
            {
                return "null";
            }

            switch (operation)
            {
                case DataOperation.Unique:
                    return String.Format("{0}", argument);

                case DataOperation.Max:
                    return String.Format("MAX({0})", argument);

                case DataOperation.Min:
                    return String.Format("MIN({0})", argument);

                case DataOperation.Sum:
                    return String.Format("SUM({0})", argument);

                case DataOperation.Avg:
                    return String.Format("AVG({0})", argument);

                // Count is rendered as ARRAY_ACCUM of the expression, not as COUNT.
                case DataOperation.Count:
                    return String.Format("ARRAY_ACCUM({0})", argument);

                default:
                    // Operations outside the enum cases above throw, with a message formatted
                    // through LoadPack.
                    throw new NotSupportedException(LoadPack.StringFormat("Méthode '{0}' de calcul de données inconnu", new object[] { operation }));
            }
        }

        /// <summary>
        /// Resolves autofilter placeholders written as {{id}}, where id is made of letters, digits,
        /// '-' and '_'. Then it applies the replacement pairs. Every query executed by this class
        /// goes through here.
        /// </summary>
        protected virtual string OnExecuteQuery(string query)
        {
            const string idReg = @"\{\{(?<no>[0-9a-zA-Z-_]+)\}\}";
            string q = query;

            //On trouve les contextes desactiv?s et on supprime le code.
            Regex err = new Regex(@"\[" + idReg + @"(?<c>[^\]]*)\]", RegexOptions.Compiled);
            // A block "[{{id}}text]" is dropped whole when GetAutoFilterData(id) is null.
            // Otherwise it is replaced by its text alone, with the brackets and the leading marker
            // removed. Example: "WHERE 1=1 [{{7}} AND a = {{7}}]" becomes "WHERE 1=1 " when filter
            // 7 is off, and "WHERE 1=1  AND a = {{7}}" when it is on, leaving the inner marker for
            // the next pass.
            foreach (Match m in err.Matches(q))
            {
                var fields = GetAutoFilterData(m.Groups["no"].Value);
                if (fields == null)
                {
                    q = q.Replace(m.Value, "");
                }
                else
                {
                    q = q.Replace(m.Value, m.Groups["c"].Value);
                }
            }

            //On supprime les ID autoFiltre
            Regex err2 = new Regex(idReg, RegexOptions.Compiled);
            // Every remaining {{id}} becomes the ToString text of the filter data, or NULL when
            // there is none. String Replace changes every identical occurrence at once, so later
            // matches of the same marker find nothing left to replace.
            foreach (Match m in err2.Matches(q))
            {
                string value = "";
                var fields = GetAutoFilterData(m.Groups["no"].Value);
                if (fields != null)
                {
                    value = fields.ToString();
                }
                else
                {
                    value = "NULL";
                }
                q = q.Replace(m.Value, value);
            }

            // The replacement pairs run last, so they also see the text inserted for the
            // placeholders. Because ChampsRemplacement lowercases both strings, only lowercase
            // occurrences in the query are matched.
            if (_Remplaces != null)
            {
                foreach (ChampsRemplacement champs in _Remplaces)
                {
                    q = q.Replace(champs.ARemplacer, champs.EstRemplacer);
                }
            }

            return q;
        }

        /// <summary>
        /// Order matters. The primary source must be settled before the detail and key queries read
        /// From.Primary. The detail keys must exist before the complete queries add one column per
        /// key.
        /// </summary>
        protected override void OnInit(ContexteMetier context, EMElementLibrary library)
        {
            base.OnInit(context, library);

            var info = context.Pool.BaseSchema;

            var primarySet = false;

            // This loop only detects whether any source is already primary. Several sources may be
            // primary; both the detail query and the key query then UNION over all of them.
            foreach (var from in GlobalDefinition.FromQueries)
            {
                if (!primarySet && from.Primary)
                {
                    primarySet = true;
                }
            }

            // With no primary source declared, the first source becomes primary. With no sources
            // at all, nothing is marked.
            if (!primarySet && GlobalDefinition.FromQueries.Length > 0)
            {
                GlobalDefinition.FromQueries[0].Primary = true;
            }

            // _Details is keyed by component UID, which the query building below checks with
            // ContainsKey. Details whose DetailField is invalid get no keys.
            if (_Details != null)
            {
                foreach (var detailInfo in _Details.Values)
                {
                    if (detailInfo.DetailField.IsValid)
                    {
                        var sql = new StringBuilder();
                        List<string> key = null;
                        bool orderRequested = false;
                        // A custom detail query is used as written, after placeholder expansion.
                        // It replaces the per-source queries built below.
                        if (detailInfo.CustomSQL != null && detailInfo.CustomSQL != "")
                        {
                            sql.Append(OnExecuteQuery(detailInfo.CustomSQL));
                        }
                        else
                        {
                            foreach (var from in GlobalDefinition.FromQueries)
                            {
                                if (from.Primary)
                                {
                                    var equivalentCache = EMSQLField.PrepareEquivalentSQLFieldFor(from.Join);

                                    string equivalent = null;

                                    // This branch runs for the detail element with this fixed UID.
                                    // Once key has been created it also runs for every later
                                    // primary source. It reads libtaille or grille_taille numbers,
                                    // depending on the OptionColonne user parameter, into key;
                                    // they are turned into ordre values afterwards.
                                    if (detailInfo.DetailField.Element.UID == "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}" || key != null)
                                    {
                                        EMSQLField idGolfeCol = null;

                                        if (context.UserParams.GetBool("OptionColonne"))
                                        {
                                            idGolfeCol = new EMSQLField("libtaille.no_libtaille");
                                        }
                                        else
                                        {
                                            idGolfeCol = new EMSQLField("grille_taille.no_grille_taille");
                                        }

                                        equivalent = idGolfeCol.EquivalentSQLFieldFor(info, "", equivalentCache);

                                        // When the chosen column has no equivalent under this
                                        // join, the source adds nothing to the detail query.
                                        if (equivalent != null)
                                        {
                                            key = new List<string>();
                                            SQLSelectQuery subQuery = new SQLSelectQuery(0);
                                            subQuery.AddSelectField(equivalent);
                                            subQuery.FromClause = from.Join;

                                            if (from.Where != "" && from.Where != null)
                                            {
                                                if (subQuery.WhereClause != "")
                                                {
                                                    subQuery.WhereClause += " AND ";
                                                }
                                                subQuery.WhereClause += "(" + from.Where + ")";
                                            }
                                            if (sql.Length > 0)
                                            {
                                                sql.Append(" UNION ");
                                            }
                                            // The built query's leading "SELECT" is cut off and
                                            // replaced with "(SELECT DISTINCT", so "SELECT a FROM
                                            // t" becomes "(SELECT DISTINCT a FROM t)". Each
                                            // source's part is parenthesized and joined by UNION.
                                            sql.Append("(SELECT DISTINCT" + OnExecuteQuery(subQuery.Query).Substring("SELECT".Length));
                                            sql.Append(")");
                                        }
                                    }
                                    else
                                    {
                                        // The "null" string means the detail element has no
                                        // expression reachable from this join, and the source is
                                        // skipped.
                                        equivalent = detailInfo.DetailField.Element.EquivalentSQLFieldFor(info, "", equivalentCache);

                                        if (equivalent != "null")
                                        {
                                            SQLSelectQuery subQuery = new SQLSelectQuery(0);
                                            subQuery.AddSelectField(equivalent);
                                            subQuery.FromClause = from.Join;

                                            // For an Int detail with a selected label query, that
                                            // query is LEFT JOINed as orderQuery on its ref
                                            // column. Its ordre and libelle columns are selected
                                            // so the keys can be sorted by them. The label query
                                            // must return three columns in the order ref, ordre,
                                            // libelle so that it lines up with the null row in the
                                            // UNION.
                                            if (detailInfo.DetailField.Element.Type == VReport.Constantes.ElementFieldType.Int && detailInfo.DetailField.LibQuerySelected != null)
                                            {
                                                // detail en fonction rubrique de la colonne selectionnée
                                                StringBuilder def = new StringBuilder();
                                                def.Append(" LEFT JOIN (SELECT null AS ref, null AS ordre, null AS libelle UNION (");
                                                def.Append(detailInfo.DetailField.LibQuerySelected.SQLQuery);
                                                def.Append(")) AS orderQuery ON (orderQuery.ref = ");
                                                def.Append(equivalent);
                                                def.Append(")");
                                                subQuery.FromClause += def.ToString();

                                                subQuery.AddSelectField("orderQuery.ordre");
                                                subQuery.AddSelectField("orderQuery.libelle");
                                                orderRequested = true;
                                            }

                                            if (from.Where != "" && from.Where != null)
                                            {
                                                if (subQuery.WhereClause != "")
                                                {
                                                    subQuery.WhereClause += " AND ";
                                                }
                                                subQuery.WhereClause += "(" + from.Where + ")";
                                            }
                                            if (sql.Length > 0)
                                            {
                                                sql.Append(" UNION ");
                                            }
                                            sql.Append("(SELECT DISTINCT" + OnExecuteQuery(subQuery.Query).Substring("SELECT".Length));
                                            sql.Append(")");
                                        }
                                    }
                                }
                            }
                        }

                        if (sql.Length > 0)
                        {
                            // This ORDER BY comes after all UNIONed parts, so it applies to the
                            // whole union. It orders keys by label order before the first
                            // _NbDetailMax are taken.
                            if (orderRequested)
                            {
                                sql.Append(" ORDER BY orderQuery.ordre, orderQuery.libelle");
                            }
                            var sqlQuery = new RepGestionSQL.SQLDirectReader(context.Pool, sql.ToString());
                            // The key branch collects the first column as strings for the second
                            // query below. The other branch registers each first-column value
                            // directly as a detail key, keeping query order and stopping after
                            // _NbDetailMax rows.
                            sqlQuery.DatasTraitment += delegate (RepGestionSQL.SQLDirectReader reader, SQLReaderResult result)
                            {
                                if (key != null)
                                {
                                    while (result.DataReader.Read())
                                    {
                                        key.Add(result.DataReader.GetString(0));
                                    }
                                }
                                else
                                {
                                    int count = 0;
                                    while (result.DataReader.Read())
                                    {
                                        detailInfo.CreateKeyIndice(result.DataReader.GetValue(0));
                                        ++count;
                                        if (count >= _NbDetailMax)
                                        {
                                            break;
                                        }
                                    }
                                }
                            };
                            sqlQuery.Execute(context.ProgressTraitment);
                            // Turns the collected numbers into detail keys: the distinct ordre of
                            // matching libtaille rows whose libelle is neither empty nor '.',
                            // sorted ascending. The IN column follows OptionColonne, as in the
                            // first query, so both steps use the same numbering. An empty key list
                            // adds no keys.
                            if (key != null && key.Count > 0)
                            {
                                string equiWhere = "";
                                if (context.UserParams.GetBool("OptionColonne"))
                                {
                                    equiWhere = "no_libtaille IN(" + StringSQL.GenerationIN(key) + ")";
                                }
                                else
                                {
                                    equiWhere = "no_grille_taille  IN(" + StringSQL.GenerationIN(key) + ")";
                                }
                                sqlQuery = new RepGestionSQL.SQLDirectReader(context.Pool, "SELECT distinct ordre " +
                                                                                    "FROM libtaille " +
                                                                                    "WHERE libelle <> '' AND libelle <> '.' AND " + equiWhere + " ORDER BY ordre");
                                sqlQuery.DatasTraitment += delegate (RepGestionSQL.SQLDirectReader reader, SQLReaderResult result)
                                {
                                    while (result.DataReader.Read())
                                    {
                                        detailInfo.CreateKeyIndice(result.DataReader.GetInt32(0));
                                    }
                                };
                                sqlQuery.Execute(context.ProgressTraitment);
                            }
                        }
                    }
                }
            }

            // One query per source. Column 0 is the source's JoinField, which later ties each
            // result row to a wrapper; aggregated component columns follow.
            List<SQLSelectQuery> completeQueries = new List<SQLSelectQuery>();

            foreach (var from in GlobalDefinition.FromQueries)
            {
                // Next free column position. Column 0 is the JoinField, so this starts at 1 and
                // increases once per main column and once per detail key column.
                int index = 1;

                var equivalentCache = EMSQLField.PrepareEquivalentSQLFieldFor(from.Join);

                // The query is given completeQueries.Count, the same number recorded below as
                // QueryIndex. Fetches compare it with sqlQuery.UID. Only queries with fields are
                // added to the list, and any query that received a source has a field, so the
                // numbers stay aligned with list positions.
                var sqlQuery = new SQLSelectQuery(completeQueries.Count);
                sqlQuery.AddSelectField(from.JoinField);
                sqlQuery.FromClause = from.Join;

                if (from.Where != "" && from.Where != null)
                {
                    if (sqlQuery.WhereClause != "")
                    {
                        sqlQuery.WhereClause += " AND ";
                    }
                    sqlQuery.WhereClause += "(" + from.Where + ")";
                }

                HashSet<string> windowedByAndOrdered = null;

                foreach (var composante in DataComposantes.Values)
                {
                    var sqlComposante = composante as SqlFieldDataComposante;

                    if (sqlComposante != null)
                    {
                        // RequestId is normalized to ",a,b," so that only whole ids match: "a, b"
                        // matches from.Id "b" but not "ab". "*" matches every source. An empty
                        // RequestId matches only while the component has no source yet, so the
                        // first source that yields a usable column takes it.
                        var requestId = "," + sqlComposante.Parent.OriginalDefinition.RequestId.Replace(" ", "") + ",";
                        if (requestId.Contains(",*,") || (requestId.Contains("," + from.Id + ",")) || ((requestId == ",,") && (sqlComposante.Sources.Count == 0)))
                        {
                            var element = sqlComposante.Element as EMSQLElement;
                            if (element != null)
                            {
                                // A non-blank CustomSQLDef replaces the element's own expression
                                // for this component.
                                var equivalent = sqlComposante.Parent.OriginalDefinition.CustomSQLDef != null && sqlComposante.Parent.OriginalDefinition.CustomSQLDef.Trim() != "" ? sqlComposante.Parent.OriginalDefinition.CustomSQLDef : element.EquivalentSQLFieldFor(info, "", equivalentCache);

                                // A component without Rights, or whose expression is null or
                                // "null", gets no column from this source. If no source supplies
                                // one, its values stay null.
                                if (equivalent != null && equivalent != "null" && sqlComposante.Parent.Rights)
                                {
                                    sqlComposante.Sources.Add(new DataSourceId(completeQueries.Count, index++));

                                    // The filters and aggregate below are built around this
                                    // sentinel string. The sentinel is later replaced by the main
                                    // expression or by a per-key variant, so the same wrapping
                                    // serves every column of the component.
                                    const string marker = "***[[{{//@@0@@//}}]]***";
                                    string resultSql = marker;

                                    if (sqlComposante.Parent.OriginalDefinition.SQLFilter != null && sqlComposante.Parent.OriginalDefinition.SQLFilter != "")
                                    {
                                        // Rows failing the filter contribute null, which SQL
                                        // aggregates ignore. Example: Sum with filter f gives
                                        // SUM(CASE WHEN (f) THEN expr ELSE null END).
                                        resultSql = "CASE WHEN (" + sqlComposante.Parent.OriginalDefinition.SQLFilter + ") THEN " + resultSql + " ELSE null END";
                                    }

                                    if (sqlComposante.Parent.OriginalDefinition.XMLFilter != null && sqlComposante.Parent.OriginalDefinition.XMLFilter != "")
                                    {
                                        // The XML filter is converted to SQL against this source's
                                        // FROM clause. When both filters exist, the XML condition
                                        // wraps the SQL-filter CASE from outside. An empty
                                        // converted filter leaves resultSql unchanged.
                                        UserFilterComponent uf = new UserFilterComponent(context.Pool, context.UserParams);
                                        uf.FilterQuery("FROM " + from.Join);
                                        uf.XMLFilter = sqlComposante.Parent.OriginalDefinition.XMLFilter;
                                        if (uf.SQLFilter != "")
                                        {
                                            resultSql = "CASE WHEN (" + uf.SQLFilter + ") THEN " + resultSql + " ELSE null END";
                                        }
                                    }

                                    string resultField = GetSqlAggregate(sqlComposante.Operation, resultSql);

                                    // Gestion windowed by et ordered by ...
                                    // Syntaxe sqlserver de type 
                                    // MAX(champ_a_aggreger) OVER(PARTITION BY champs_de_regroupement ORDER BY champs_de_tri)
                                    if ((sqlComposante.Parent.OriginalDefinition.WindowedBy != null
                                        && sqlComposante.Parent.OriginalDefinition.WindowedBy.Length > 0)
                                        || (sqlComposante.Parent.OriginalDefinition.WindowOrderedBy != null
                                        && sqlComposante.Parent.OriginalDefinition.WindowOrderedBy.Length > 0))
                                    {
                                        StringBuilder partitionByFields = new StringBuilder();
                                        StringBuilder orderByFields = new StringBuilder();

                                        // Construction du tableau des champs de regroupement PARTITION_BY
                                        if ((sqlComposante.Parent.OriginalDefinition.WindowedBy != null
                                            && sqlComposante.Parent.OriginalDefinition.WindowedBy.Length > 0))
                                        {
                                            foreach (var windowByfield in sqlComposante.Parent.OriginalDefinition.WindowedBy)
                                            {
                                                if (windowByfield != null)
                                                {
                                                    // A windowed-by field that is invalid, or whose
                                                    // expression is "null", is skipped. When none
                                                    // remain, no window is built.
                                                    var windowBy = new ComputedField(library, windowByfield.UID, null, windowByfield.CustomElement);
                                                    if (windowBy.IsValid)
                                                    {
                                                        string eq = windowBy.Element.EquivalentSQLFieldFor(info, "", equivalentCache);
                                                        if (eq != "null")
                                                        {
                                                            partitionByFields.Append(", ");
                                                            partitionByFields.Append(eq);

                                                            if (windowedByAndOrdered == null)
                                                            {
                                                                windowedByAndOrdered = new HashSet<string>();
                                                            }
                                                            windowedByAndOrdered.Add(eq);
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Construction du tableau des champs de tri ORDER_BY
                                        if ((sqlComposante.Parent.OriginalDefinition.WindowOrderedBy != null
                                            && sqlComposante.Parent.OriginalDefinition.WindowOrderedBy.Length > 0))
                                        {
                                            foreach (var orderedByfield in sqlComposante.Parent.OriginalDefinition.WindowOrderedBy)
                                            {
                                                if (orderedByfield != null)
                                                {
                                                    var orderedBy = new SComputedField(library, orderedByfield.UID, orderedByfield.LibUID, orderedByfield.CustomElement, orderedByfield.Ascending);
                                                    if (orderedBy.IsValid)
                                                    {
                                                        string eq = orderedBy.Element.EquivalentSQLFieldFor(info, "", equivalentCache);
                                                        if (eq != "null")
                                                        {
                                                            orderByFields.Append(", ");
                                                            orderByFields.Append(eq);

                                                            if (windowedByAndOrdered == null)
                                                            {
                                                                windowedByAndOrdered = new HashSet<string>();
                                                            }
                                                            windowedByAndOrdered.Add(eq);
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Construction de la fenetre
                                        if (partitionByFields.Length > 0 || orderByFields.Length > 0)
                                        {
                                            StringBuilder windowField = new StringBuilder();

                                            switch (sqlComposante.Operation)
                                            {
                                                // Le regroupement sur des valeurs non agrégés est décollé...
                                                case DataOperation.Unique:
                                                    windowField.Append("MIN(MIN(" + resultField + "))");
                                                    break;
                                                case DataOperation.Count:
                                                    windowField.Append("DCOUNT(" + resultField + ")");
                                                    break;
                                                default:
                                                    windowField.Append(GetSqlAggregate(sqlComposante.Operation, resultField));
                                                    break;
                                            }

                                            windowField.Append(" OVER(");

                                            // si partitionFields : PARTITON BY field1, field2,...
                                            if (partitionByFields.Length > 0)
                                            {
                                                // Suppression de la première virgule
                                                partitionByFields.Remove(0, 2);

                                                windowField.Append("PARTITION BY ");
                                                windowField.Append(partitionByFields);
                                            }
                                            // si orderByFields : ORDER BY field1, field2,...
                                            if (orderByFields.Length > 0)
                                            {
                                                // Suppression de la première virgule
                                                orderByFields.Remove(0, 2);

                                                windowField.Append(" ORDER BY ");
                                                windowField.Append(orderByFields);
                                            }

                                            windowField.Append(")");

                                            resultField = windowField.ToString();
                                        }
                                    }



                                    // A detailed component adds its main column plus one column
                                    // per detail key, in the detail's enumeration order. Merge
                                    // reads those columns positionally, so this order decides
                                    // which slot each key's value lands in.
                                    if (sqlComposante.Parent.OriginalDefinition.DetailBy != null && _Details.ContainsKey(sqlComposante.Parent.OriginalDefinition.UID))
                                    {
                                        RegexOptions options = RegexOptions.Compiled;
                                        // Matches a comparison with the key placeholder, such as
                                        // "t.k = %%key%%" or "t.k=%%key%%". When present, the main
                                        // column replaces the whole comparison with true, and each
                                        // key column substitutes the key text. For example, "CASE
                                        // WHEN t.k=%%key%% THEN v END" with key 3 gives "CASE WHEN
                                        // t.k=3 THEN v END".
                                        Regex qKeyPlaceHolder = new Regex(@"[^ ]*[ ]{0,1}=[ ]{0,1}%%key%%", options);

                                        if (qKeyPlaceHolder.Match(equivalent).Length > 0)
                                        {
                                            sqlQuery.AddSelectField(resultField.Replace(marker, qKeyPlaceHolder.Replace(equivalent, "true")));

                                            DetailedDataInfo detailedInfo = _Details[sqlComposante.Parent.OriginalDefinition.UID];

                                            if (detailedInfo != null)
                                            {
                                                detailedInfo.DetailField.Element.EquivalentSQLFieldFor(info, "", equivalentCache);

                                                foreach (object key in detailedInfo)
                                                {
                                                    sqlQuery.AddSelectField(resultField.Replace(marker, equivalent.Replace("%%key%%", key.ToString())));
                                                    // Advancing index for each key column keeps the next
                                                    // component's FieldIndex right. With the main column
                                                    // at 2 and three keys, columns 2 to 5 are taken and
                                                    // the next component starts at 6.
                                                    ++index;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            sqlQuery.AddSelectField(resultField.Replace(marker, equivalent));

                                            DetailedDataInfo detailedInfo = _Details[sqlComposante.Parent.OriginalDefinition.UID];

                                            if (detailedInfo != null)
                                            {
                                                var detailedEquivalent = detailedInfo.DetailField.Element.EquivalentSQLFieldFor(info, "", equivalentCache);

                                                foreach (object key in detailedInfo)
                                                {
                                                    // Without a placeholder, each key column keeps the
                                                    // expression only on rows whose detail field equals
                                                    // the key, given as a quoted literal with quotes
                                                    // doubled, so O'Neil becomes 'O''Neil'.
                                                    sqlQuery.AddSelectField(resultField.Replace(marker, "CASE WHEN (" + detailedEquivalent + " = '" + key.ToString().Replace("'", "''") + "') THEN " + equivalent + " ELSE NULL END"));
                                                    ++index;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        sqlQuery.AddSelectField(resultField.Replace(marker, equivalent));
                                    }
                                }
                            }
                        }
                    }
                }

                if (sqlQuery.FieldCounts > 0)
                {
                    // Window expressions are appended after every component column, so they never
                    // shift a recorded FieldIndex. The HashSet keeps each expression only once.
                    if (windowedByAndOrdered != null && windowedByAndOrdered.Count > 0)
                    {
                        string[] fields = new string[windowedByAndOrdered.Count];
                        windowedByAndOrdered.CopyTo(fields);
                        sqlQuery.AddSelectField(fields);
                    }
                    completeQueries.Add(sqlQuery);
                }
            }

            // Replaces the previous query set entirely. Sources added by an earlier OnInit are not
            // cleared here.
            _CompleteQueries = completeQueries.ToArray();
        }

        #endregion Core fetch state

        /// <summary>
        /// Text replacement pair used by OnExecuteQuery. Both strings are lowercased on
        /// construction, and a null argument throws there.
        /// </summary>
        public class ChampsRemplacement
        {
            public readonly string ARemplacer = "";
            public readonly string EstRemplacer = "";

            public ChampsRemplacement(string ARemplacer, string EstRemplacer)
            {
                this.ARemplacer = ARemplacer.ToLower();
                this.EstRemplacer = EstRemplacer.ToLower();
            }
        }

        #region Gestion du cache pour les dataSet et objet FastDataSet

        /// <summary>
        /// Returns the rows from start up to start + len; a negative len means to the end. Only the
        /// key list is cached. Component values are queried again for each page.
        /// </summary>
        protected override List<MetierData> OnFetchDatas(ContexteMetier context, int start, int len)
        {
            List<MetierData> metierDatas = new List<MetierData>();
            var loadedDataIndexed = new Dictionary<object, SqlMetierDataWrapper>();

            lock (_FetchSyncObj)
            {
                // The pooled connection is released through Delock in the finally block, even when
                // a query throws.
                DbConnection connection = ((ISqlConnectionsPoolPrimaire)context.Pool).GetConnection(context.ProgressTraitment);
                try
                {
                    if (_GoalsPrimaryKeys == null)
                    {
                        _GoalsPrimaryKeys = new List<object>();
                        if (GlobalDefinition.FromQueries.Length > 0)
                        {
                            // A JoinField of "1" marks a source with no real key, and the report
                            // gets exactly one row with key 1.
                            if (GlobalDefinition.FromQueries[0].JoinField == "1")
                            {
                                _GoalsPrimaryKeys.Add(1);
                            }
                            else
                            {
                                var sql = new StringBuilder();
                                // For each primary source this builds SELECT DISTINCT JoinField,
                                // one sorting<i> column per sort field, then JoinField again as
                                // the last sorting column. The column counter restarts for each
                                // source, so every UNION part has the same columns.
                                foreach (var from in GlobalDefinition.FromQueries)
                                {
                                    if (from.Primary)
                                    {
                                        var sqlfrom = new StringBuilder();
                                        sqlfrom.Append(" FROM ");
                                        sqlfrom.Append(from.Join);

                                        var sqlId = new StringBuilder();
                                        sqlId.Append("SELECT DISTINCT ");
                                        sqlId.Append(from.JoinField);

                                        int cpt = 0;
                                        int sortingCpt = 0;
                                        if (SortingFields != null)
                                        {
                                            var equivalentCache = EMSQLField.PrepareEquivalentSQLFieldFor(from.Join);

                                            foreach (var sortingField in SortingFields)
                                            {
                                                string value = sortingField.Element.EquivalentSQLFieldFor(context.Pool.BaseSchema, "", equivalentCache);

                                                // Without a label query, sorting is by the field's
                                                // raw expression.
                                                if (sortingField.LibQuerySelected == null)
                                                {
                                                    sqlId.AppendFormat(", {0} AS sorting{1}", value, sortingCpt++);
                                                }
                                                else
                                                {
                                                    if (value == "null")
                                                    {
                                                        sqlId.AppendFormat(", {0} AS sorting{1}", value, sortingCpt++);
                                                    }
                                                    else
                                                    {
                                                        // Sorts by the selected label query instead of the
                                                        // raw value. Only the label query's first three
                                                        // select columns are read; the comparison uses the
                                                        // first, and the second or third is used as the sort
                                                        // value.
                                                        try
                                                        {
                                                            /*
                                                             * Ici on construit la séquence qui va permettre le tri suivant le libellé sélectionné.
                                                             */

                                                            string windowName = "orderQuery" + cpt++.ToString();
                                                            var text = sortingField.LibQuerySelected.SQLQuery.Trim(' ', '\n', '\r');

                                                            StringBuilder data = new StringBuilder();
                                                            int numberParenthese = 0;
                                                            // Characters nested inside parentheses, except each
                                                            // opening parenthesis at depth 1, are masked as 'x'.
                                                            // The length is kept, so indexes found in dataStr
                                                            // are valid in text. Example: "SELECT a, f(b, c), d
                                                            // FROM t" masks to "SELECT a, f(xxxx), d FROM t", so
                                                            // the comma inside f is not taken as a column
                                                            // separator.
                                                            foreach (char c in text)
                                                            {
                                                                switch (c)
                                                                {
                                                                    case '(':
                                                                        numberParenthese++;
                                                                        break;
                                                                    case ')':
                                                                        numberParenthese--;
                                                                        break;
                                                                }

                                                                if (numberParenthese == 0 || (c == '(' && numberParenthese == 1))
                                                                {
                                                                    data.Append(c);
                                                                }
                                                                else
                                                                {
                                                                    data.Append('x');
                                                                }
                                                            }

                                                            string dataStr = data.ToString().ToLower();

                                                            int selectIndex = dataStr.IndexOf("select ") + "select ".Length;
                                                            int fromIndex = dataStr.IndexOf(" from ");

                                                            string field1 = null;
                                                            string field2 = null;
                                                            string field3 = null;

                                                            // Splits on the first two top-level commas. A
                                                            // missing comma ends the column at " from ". For the
                                                            // example above this gives field1 "a", field2 " f(b,
                                                            // c)" and field3 " d".
                                                            int prev = selectIndex;
                                                            int next = selectIndex;
                                                            next = dataStr.IndexOf(',', prev);
                                                            if (next < 0)
                                                            {
                                                                next = fromIndex;
                                                            }
                                                            field1 = text.Substring(prev, next - prev);

                                                            prev = next + 1;
                                                            next = dataStr.IndexOf(',', prev);
                                                            if (next < 0)
                                                            {
                                                                next = fromIndex;
                                                            }
                                                            field2 = text.Substring(prev, next - prev);

                                                            prev = next + 1;
                                                            next = dataStr.IndexOf(',', prev);
                                                            if (next < 0)
                                                            {
                                                                next = fromIndex;
                                                            }
                                                            field3 = text.Substring(prev, next - prev);

                                                            prev = next + 1;
                                                            var fromQuery = text.Substring(fromIndex);

                                                            // The tables of the label query's FROM clause decide
                                                            // the next step. If the main join already contains
                                                            // all of them, the sort value is used inline with
                                                            // each alias rewritten to the join's alias; a label
                                                            // alias "l" mapped to join alias "lt" turns
                                                            // "l.ordre" into "lt.ordre".
                                                            Filters.Extractor.TableFromQuery[] extracts = FilterComponent.ExtractTablesFromQuery(fromQuery);

                                                            string sqlQuery;
                                                            if (equivalentCache.ContainsAll(extracts))
                                                            {
                                                                // A second column starting with '' falls back to the
                                                                // third column. When both start with '', the
                                                                // constant 0 is used.
                                                                if (field2.Trim().StartsWith("''"))
                                                                {
                                                                    if (!field3.Trim().StartsWith("''"))
                                                                    {
                                                                        sqlQuery = field3;
                                                                    }
                                                                    else
                                                                    {
                                                                        sqlQuery = "0";
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    sqlQuery = field2;
                                                                }

                                                                foreach (Filters.Extractor.TableFromQuery tffq in extracts)
                                                                {
                                                                    Filters.Extractor.TableFromQuery trouve = equivalentCache.GetTable(tffq.Table);
                                                                    sqlQuery = sqlQuery.Replace(tffq.Alias + ".", trouve.Alias + ".");
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (extracts.Length > 0 && extracts[0].Alias == extracts[0].Table)
                                                                {
                                                                    #region SqlServer : vue distince ordering
                                                                    // Pour éviter le conflit de noms de champs entre les champs de ordering et ceux du champ
                                                                    // sous requete, on renome les champs de la table : 
                                                                    // 1) jointure par les alias : placing_nocl je remplace par placing_nocl.nocl
                                                                    // 2) jointure directe sur les table : placing, Je remplace par placing, placing AS sorting_placing
                                                                    string searchfield = extracts[0].Table + ".";
                                                                    string replace = "sorting_" + extracts[0].Table + ".";

                                                                    // The underscore in "sorting_" is a word character,
                                                                    // so the second regex does not match the table name
                                                                    // again inside the already-renamed
                                                                    // "sorting_<table>." prefixes.
                                                                    fromQuery = new Regex(@"\b(" + searchfield + @")\b").Replace(fromQuery, replace);
                                                                    fromQuery = new Regex(@"\b(" + extracts[0].Table + @")\b").Replace(fromQuery, extracts[0].Table + " AS sorting_" + extracts[0].Table);

                                                                    field1 = field1.Replace(searchfield, replace);
                                                                    field3 = field3.Replace(searchfield, replace);
                                                                    field2 = field2.Replace(searchfield, replace);

                                                                    #endregion
                                                                }

                                                                if (field2.Trim().StartsWith("''"))
                                                                {
                                                                    if (!field3.Trim().StartsWith("''"))
                                                                    {
                                                                        // Otherwise the sort value becomes a correlated
                                                                        // subquery: (SELECT column FROM ... WHERE field1 =
                                                                        // value), with value being the sort field's
                                                                        // expression in the main query.
                                                                        StringBuilder sb = new StringBuilder();
                                                                        sb.Append("(SELECT ");
                                                                        sb.Append(field3);
                                                                        sb.Append(" ");
                                                                        sb.Append(fromQuery);
                                                                        sb.Append(" WHERE ");
                                                                        sb.Append(field1);
                                                                        sb.Append(" = ");
                                                                        sb.Append(value);
                                                                        sb.Append(")");
                                                                        sqlQuery = sb.ToString();
                                                                    }
                                                                    else
                                                                    {
                                                                        sqlQuery = "0";
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    StringBuilder sb = new StringBuilder();
                                                                    sb.Append("(SELECT ");
                                                                    sb.Append(field2);
                                                                    sb.Append(" ");
                                                                    sb.Append(fromQuery);
                                                                    sb.Append(" WHERE ");
                                                                    sb.Append(field1);
                                                                    sb.Append(" = ");
                                                                    sb.Append(value);
                                                                    sb.Append(")");
                                                                    sqlQuery = sb.ToString();
                                                                }
                                                            }

                                                            sqlId.Append(", ");
                                                            sqlId.Append(sqlQuery);

                                                            sqlId.Append(" AS sorting");
                                                            sqlId.Append(sortingCpt++);
                                                        }
                                                        catch
                                                        {
                                                            // Any failure while parsing the label query, such as
                                                            // text with no " from ", makes this column sort on
                                                            // the constant 0. This keeps the column count equal
                                                            // across the UNION.
                                                            sqlId.AppendFormat(", 0 AS sorting{0}", sortingCpt++);
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                        // The JoinField is added as the last sorting column. It is
                                        // always sorted ascending and breaks ties between equal
                                        // sort values.
                                        sqlId.AppendFormat(", {0} AS sorting{1}", from.JoinField, sortingCpt++);
                                        sqlId.Append(sqlfrom);
                                        if (from.Where != null && from.Where != "")
                                        {
                                            sqlId.Append(" WHERE ");
                                            sqlId.Append(from.Where);
                                        }

                                        if (sql.Length > 0)
                                        {
                                            sql.Append(" UNION ");
                                        }
                                        sql.Append(sqlId);
                                    }
                                }

                                // Directions follow SortingFields order. With two fields, the
                                // first descending, this gives "ORDER BY sorting0 DESC, sorting1
                                // ASC, sorting2 ASC".
                                sql.Append(" ORDER BY ");
                                int count = 0;
                                if (SortingFields != null)
                                {
                                    foreach (var sortingField in SortingFields)
                                    {
                                        sql.Append("sorting");
                                        sql.Append(count++);
                                        sql.Append(" ");
                                        sql.Append(sortingField.Ascending ? "ASC" : "DESC");
                                        sql.Append(", ");
                                    }
                                }
                                sql.AppendFormat("sorting{0} ASC", count);

                                var idReader = new SQLDirectReader(connection, OnExecuteQuery(sql.ToString()));
                                idReader.DatasTraitment += delegate (SQLDirectReader reader, SQLReaderResult result)
                                {
                                    // DISTINCT works per result row, so the same key can come back
                                    // from several UNION parts with different sort values. The
                                    // HashSet keeps only its first and highest-ranked position.
                                    HashSet<object> ids = new HashSet<object>();
                                    while (result.DataReader.Read())
                                    {
                                        object value = result.DataReader.GetValue(0);
                                        if (value != null)
                                        {
                                            if (ids.Add(value))
                                            {
                                                _GoalsPrimaryKeys.Add(value);
                                            }
                                        }
                                    }
                                };
                                idReader.Execute(context.ProgressTraitment);
                            }
                        }
                    }

                    // Prepare Wrapper Only on required datas les indices sont contigus dans la liste de resultats
                    int loop = _GoalsPrimaryKeys.Count;
                    // With 100 keys, start 40 and len 20, rows 40 to 59 are built. A start at or
                    // past the key count yields no wrappers.
                    if (len >= 0 && loop > start + len)
                    {
                        loop = start + len;
                    }

                    for (int i = start; i < loop; i++)
                    {
                        var id = _GoalsPrimaryKeys[i];
                        SqlMetierDataWrapper data = new SqlMetierDataWrapper(this, id);
                        metierDatas.Add(data);
                        loadedDataIndexed.Add(id, data);
                    }

                    string filtreWhere;
                    // An empty page still runs the queries, but IN (NULL) matches no row.
                    if (loadedDataIndexed.Keys.Count == 0)
                    {
                        filtreWhere = " IN (NULL)";
                    }
                    else
                    {
                        // Only the first key's type is inspected. Floating keys are written in
                        // invariant culture, so 1.5 appears as "1.5" whatever the current culture.
                        bool numdouble = false;
                        foreach (var key in loadedDataIndexed.Keys)
                        {
                            numdouble = key is decimal || key is double || key is float;
                            break;
                        }
                        if (numdouble)
                        {
                            string[] array = new string[loadedDataIndexed.Count];
                            int index = 0;
                            foreach (object value in loadedDataIndexed.Keys)
                            {
                                array[index++] = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            filtreWhere = " IN " + StringSQL.GenerationIN(array, false, true);
                        }
                        else
                        {

                            filtreWhere = " IN " + StringSQL.GenerationIN(loadedDataIndexed.Keys, true, true);
                        }
                    }

                    {
                        foreach (var sqlQuery in _CompleteQueries)
                        {
                            object[] datas = new object[sqlQuery.FieldCounts];
                            var copyFields = sqlQuery.GetSelectFieldsCopy();
                            // Each query is restricted to the page keys through its first select
                            // field. A constant first field, "1" or "true", is left unrestricted
                            // because it is not a key.
                            if (copyFields.Length > 0 && copyFields[0] != "1" && copyFields[0].ToLower() != "true")
                            {
                                sqlQuery.SecondWhereClause = sqlQuery.GetSelectFieldsCopy()[0] + filtreWhere;
                            }

                            var sQuery = new SQLDirectReader(connection, OnExecuteQuery(sqlQuery.Query));
                            sQuery.DatasTraitment += delegate (SQLDirectReader reader, SQLReaderResult result)
                            {
                                // The set of components fed by this query is computed once per
                                // result set, not once per row.
                                List<SqlFieldDataComposante> defs = new List<SqlFieldDataComposante>();
                                foreach (var definition in DataComposantes.Values)
                                {
                                    var sqlDefinition = definition as SqlFieldDataComposante;
                                    if (sqlDefinition != null && DataSourceId.Contains(sqlQuery.UID, sqlDefinition.Sources))
                                    {
                                        defs.Add(sqlDefinition);
                                    }
                                }
                                SqlFieldDataComposante[] usedDef = defs.ToArray();

                                while (result.DataReader.Read())
                                {
                                    // The datas buffer is reused for every row. Merge stores the
                                    // individual values from it, and each read overwrites the
                                    // buffer.
                                    result.DataReader.GetValues(datas);

                                    for (int i = 0; i < datas.Length; ++i)
                                    {
                                        // DBNull becomes null here so that Merge and Operation
                                        // only ever see null for missing values.
                                        if (datas[i] is DBNull)
                                        {
                                            datas[i] = null;
                                        }
                                    }

                                    object obj = datas[0];
                                    if (obj != null)
                                    {
                                        // Rows whose key is not on the current page are ignored,
                                        // as are rows with a null key.
                                        if (loadedDataIndexed.ContainsKey(obj))
                                        {
                                            loadedDataIndexed[obj].Merge(sqlQuery.UID, usedDef, datas);
                                        }
                                    }
                                }
                            };
                            sQuery.Execute(context.ProgressTraitment);
                        }
                    }
                }
                finally
                {
                    ((ISqlConnectionsPoolPrimaire)context.Pool).Delock(connection);
                }

                return metierDatas;
            }
        }

        /// <summary>
        /// Builds one totals row with id 0, independent of paging and of _GoalsPrimaryKeys. Every
        /// row returned by every totalization query is merged into it, so several rows for one
        /// component are combined through the component's Operation.
        /// </summary>
        protected override MetierData OnFetchTotal(ContexteMetier context)
        {
            SqlMetierDataWrapper totalRow = new SqlMetierDataWrapper(this, 0);

            lock (_FetchSyncObj)
            {
                DbConnection connection = ((ISqlConnectionsPoolPrimaire)context.Pool).GetConnection(context.ProgressTraitment);
                try
                {
                    foreach (var sqlQuery in _CompleteQueries)
                    {
                        object[] datas = new object[sqlQuery.FieldCounts];

                        // The totalization form of the query is what runs here; the stored query
                        // itself is passed to MakeTotalizationQuery, not executed directly.
                        var queryToUse = sqlQuery.MakeTotalizationQuery(true);

                        var sQuery = new SQLDirectReader(connection, OnExecuteQuery(queryToUse.Query));
                        sQuery.DatasTraitment += delegate (SQLDirectReader reader, SQLReaderResult result)
                        {
                            List<SqlFieldDataComposante> defs = new List<SqlFieldDataComposante>();
                            foreach (var definition in DataComposantes.Values)
                            {
                                var sqlDefinition = definition as SqlFieldDataComposante;
                                if (sqlDefinition != null && DataSourceId.Contains(sqlQuery.UID, sqlDefinition.Sources))
                                {
                                    defs.Add(sqlDefinition);
                                }
                            }
                            SqlFieldDataComposante[] usedDef = defs.ToArray();

                            while (result.DataReader.Read())
                            {
                                result.DataReader.GetValues(datas);

                                for (int i = 0; i < datas.Length; ++i)
                                {
                                    if (datas[i] is DBNull)
                                    {
                                        datas[i] = null;
                                    }
                                }

                                totalRow.Merge(sqlQuery.UID, usedDef, datas);
                            }
                        };
                        sQuery.Execute(context.ProgressTraitment);
                    }
                }
                finally
                {
                    ((ISqlConnectionsPoolPrimaire)context.Pool).Delock(connection);
                }

                return totalRow;
            }
        }

        #endregion

        #endregion
    }
}

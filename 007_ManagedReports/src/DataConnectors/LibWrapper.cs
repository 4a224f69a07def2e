/*
 * Collects the keys a field displays and loads their labels with one SQL query. Keys are declared
 * first with a null placeholder. LoadLibsNow then fetches every key still unloaded through an IN
 * restriction and stores a label and value for each row returned. The query text may start with a
 * braced prefix naming a formatting procedure, which builds the label from the row's extra
 * columns. FetchLibelle, FetchSortedLibs and SaveToStaticLibWrapper trigger that load on demand.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Reflection;
using System.Text;

using LoadResources;
using RepGestionBase;
using RepGestionSQL;
using VReport;
using static VReport.Configuration.ElementParameter;
using VReport.Constantes;
using IOLicence;


using ManagedReports.Elements;

namespace ManagedReports.DataConnectors
{
    public class LibWrapper : ILibWrapper
    {
        /// <summary>
        /// Pending-key limit: once the keys collected go past it, the query runs without the IN
        /// restriction.
        /// </summary>
        private const int MaximumLibs = 10000;

        public readonly EMSQLQuery QueryDefinition;

        /// <summary>
        /// Keys map to null until their label has been loaded.
        /// </summary>
        private readonly ConcurrentDictionary<object, ElementLib> _Data = new ConcurrentDictionary<object, ElementLib>();

        /// <summary>
        /// Text replacements applied to the final SQL before it runs.
        /// </summary>
        public List<SqlConnector.ChampsRemplacement> Remplaces = null;

        public LibWrapper(EMSQLQuery queryDefinition)
        {
            this.QueryDefinition = queryDefinition;
        }

        /// <summary>
        /// With no libUID, the first query is taken. With one, the first query is held as a
        /// fallback and replaced by the first query whose UID matches; if none matches, the first
        /// query stays.
        /// </summary>
        public LibWrapper(EMElement element, string libUID = null)
        {
            if (element.SQLGetRowLibs != null)
                foreach (EMSQLQuery query in element.SQLGetRowLibs)
                    if (query.UID == libUID || libUID == null || this.QueryDefinition == null)
                    {
                        bool replace = libUID != null && this.QueryDefinition == null && query.UID != libUID;
                        this.QueryDefinition = query;
                        if (!replace) break;
                    }
        }

        /// <summary>
        /// Runs under a lock on _Data so that concurrent calls do not load the same pending keys
        /// twice.
        /// </summary>
        public void LoadLibsNow(ContexteMetier context)
        {
            if (QueryDefinition == null) return;

            lock (_Data)
            {
                // Each pending key is quoted with its single quotes doubled and written with a
                // leading comma, which is removed before use.
                StringBuilder keyRestrict = new StringBuilder();
                int packetID = 0;
                foreach (KeyValuePair<object, ElementLib> kvp in _Data)
                    if (kvp.Value == null)
                    {
                        keyRestrict.Append(",'");
                        keyRestrict.Append(Convert.ToString(kvp.Key).Replace("'", "''"));
                        keyRestrict.Append("'");
                        packetID++;

                        // Stops at the 10001st key; packetID then exceeds MaximumLibs and the IN
                        // clause below is skipped.
                        if (packetID > MaximumLibs) break;
                    }

                if (keyRestrict.Length > 0)
                {
                    MethodInfo transformProc = null;

                    StringBuilder where = new StringBuilder();

                    // A query starting with "{" has the form "{procedure, select...}"; the
                    // procedure name is resolved and the SQL is taken from the part after the
                    // first comma inside the braces.
                    string sqlquery = QueryDefinition.SQLQuery.Trim(' ', '\n', '\r');
                    if(sqlquery.StartsWith("{"))
                    {
                        string libRequest = sqlquery;
                        ExtractTranformProc(out transformProc, ref libRequest);
                        where.Append(sqlquery.Trim('{','}').Split(new char[] { ',' }, 2)[1]);
                    }
                    else
                    {
                        where.Append(sqlquery);
                    }

                    // Only when all pending keys were collected is the query limited to them;
                    // otherwise it loads every row of the query.
                    if (packetID <= MaximumLibs)
                    {
                        where.Append(" WHERE ");
                        where.Append(QueryDefinition.WhereField);
                        where.Append(" IN (");
                        where.Append(keyRestrict.Remove(0, 1));
                        where.Append(")");

                        keyRestrict = null;
                    }

                    string outReq = where.ToString();
                    if (this.Remplaces != null)
                    {
                        foreach (SqlConnector.ChampsRemplacement cr in Remplaces)
                        {
                            outReq = outReq.Replace(cr.ARemplacer, cr.EstRemplacer);
                        }
                    }

                    SQLDirectReader sqlReader = new SQLDirectReader(context.Pool, outReq);
                    // Expects column 0 to be the key, column 1 the value and columns 2 and beyond
                    // the label data.
                    sqlReader.DatasTraitment += (SQLDirectReader reader, SQLReaderResult result) =>
                    {
                        while (result.DataReader.Read())
                        {
                            string libt = "";


                            // Without a procedure, the label is the first non-empty string among
                            // columns 2 and beyond.
                            if (transformProc == null) // Par défaut
                            {
                                int index = 2;
                                while ((libt == "" || libt == null) && index < result.DataReader.FieldCount)
                                    libt = result.DataReader.GetString(index++);
                            }
                            else
                            {
                                // With a procedure, the columns from 2 on are passed to the static
                                // method along with the user parameters.
                                object[] prms = new object[result.DataReader.FieldCount - 2];
                                for (int i = 0; i < prms.Length; i++) prms[i] = result.DataReader.GetValue(2 + i);

                                libt = (string)transformProc.Invoke(null, new object[] { context.UserParams, null, prms });
                            }


                            // An empty or null value falls back to the label.
                            object val = result.DataReader.GetValue(1);
                            if (val == null || (val is string && (string)val == ""))
                                val = libt;

                            ElementLib el = new ElementLib(val, libt);
                            // TryUpdate with null as the expected value only fills keys that were
                            // declared and are still unloaded; rows for other keys are ignored.
                            _Data.TryUpdate(result.DataReader.GetValue(0), el, null);
                        }
                    };


                    sqlReader.Execute(context.ProgressTraitment);
                }
            }
        }

        /// <summary>
        /// Text starting with SELECT is left alone. Otherwise the outer characters are stripped,
        /// the text is split at its first comma, and the first part names a public method of
        /// DalvaFen.ProcedureFormatage. An unknown name or a missing comma throws
        /// NotSupportedException.
        /// </summary>
        private void ExtractTranformProc(out MethodInfo TransformProc, ref string LibRequest)
        {
            TransformProc = null;

            string SignalT = LibRequest.Trim().Replace("\n", "").Replace("\r", "");
            if (!SignalT.ToUpper().StartsWith("SELECT "))
            {
                string pj = "";
                string[] both = SignalT.Substring(1, SignalT.Length - 2).Split(new char[] { ',' }, 2);

                if (both.Length == 2)
                {
                    pj = both[0].Trim();
                    LibRequest = both[1].Trim();

                    TransformProc = typeof(DalvaFen.ProcedureFormatage).GetMethod(pj);
                }

                if (TransformProc == null)
                    throw new NotSupportedException(LoadPack.StringFormat("La procédure de formatage «{0}» n'est pas supportée par cette version !", pj));
            }
        }

        /// <summary>
        /// A null key is ignored, and a key that is already present keeps its loaded label.
        /// </summary>
        public void Declare(object no)
        {
            if (no != null)
                _Data.TryAdd(no, null);
        }

        /// <summary>
        /// Returns null for null or undeclared keys. A declared key with no label yet is loaded
        /// first when a context is given; without a context, null is returned.
        /// </summary>
        public ElementLib FetchLibelle(object data, ContexteMetier context = null)
        {
            if (data == null) return null;
            ElementLib lib = null;
            if (!_Data.TryGetValue(data, out lib))
                return null;

            if (lib == null && context != null)
            {
                LoadLibsNow(context);
                if (!_Data.TryGetValue(data, out lib))
                    return null;
            }
            return lib;
        }

        /// <summary>
        /// Loads pending labels, then returns every declared key with its label, ordered by
        /// ElementLib.Sorter.
        /// </summary>
        public IEnumerable<ElementLibWithKey> FetchSortedLibs(RepGestionBase.ContexteMetier context)
        {
            this.LoadLibsNow(context);

            List<ElementLibWithKey> returned = new List<ElementLibWithKey>();
            foreach (KeyValuePair<object, ElementLib> kvp in _Data)
                returned.Add(new ElementLibWithKey(kvp.Key, kvp.Value));

            returned.Sort(ElementLibWithKey.Sorter);
            return returned;
        }

        public class ElementLibWithKey
        {
            public object Key;
            public ElementLib Libelle;

            public ElementLibWithKey() { }
            public ElementLibWithKey(object key, ElementLib elt)
            {
                Key = key;
                Libelle = elt;
            }

            public static int Sorter(ElementLibWithKey e1, ElementLibWithKey e2)
            {
                return ElementLib.Sorter(e1.Libelle, e2.Libelle);
            }
        }

        /// <summary>
        /// Loads pending labels, then copies every key and label into a static wrapper that keeps
        /// the query text.
        /// </summary>
        public StaticLibWrapper SaveToStaticLibWrapper(ContexteMetier ctx)
        {
            this.LoadLibsNow(ctx);

            StaticLibWrapper wrap = new StaticLibWrapper(QueryDefinition == null ? null : QueryDefinition.SQLQuery);
            foreach(var kvp in this._Data)
            {
                wrap._IData.TryAdd(kvp.Key, new ElementLibWithKey(kvp.Key, kvp.Value));
            }

            return wrap;
        }
    }
}

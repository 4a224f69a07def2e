/*
 * Pages the results of an AutoSqlQuery by cursor rather than by offset. Run and RunAsync turn a
 * PagerConfig into SQL: the requested sort plus the primary key gives a total order, and a decoded
 * From cursor becomes a "row after cursor" predicate in WHERE or HAVING. LIMIT fetches one row
 * past the page to learn whether more rows follow. The rows read fill a PagedResult whose next,
 * previous and endless pagers carry fresh cursors built from row values, each being Base64 text of
 * a UTF-8 JSON string array with one entry per sort column.
 */
using Newtonsoft.Json;
using RepGestionSQL.AutoSql;
using WebServiceCore.RestApi;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using TemplateObjet;
using TemplateObjet.API;

namespace WebServiceCore.SQL
{
    [RestApiDoc("Page de résultats", UniqueName = "PagedResult", Readme = "WebConnect.Pager")]
    public class PagedResult<T>
    {
        /// <summary>
        /// Stays null unless the pager asked for TI; then it is a COUNT(*) over
        /// query.BuildQuery(null, null, null), which carries no cursor condition.
        /// </summary>
        [RestApiDoc("Nombre total d'éléments, si demandé")]
        public int? TotalItems;

        /// <summary>
        /// The same object passed to Run, after Run has rewritten its Sort into normalized form.
        /// </summary>
        [RestApiDoc("Pager actuel")]
        public PagerConfig Pager;

        /// <summary>
        /// Whenever it is set, Run makes its Nb positive; after a backward read from a cursor, it
        /// starts from the row nearest that cursor.
        /// </summary>
        [RestApiDoc("Pager à utiliser pour avoir la suite des éléments, null s'il n'y a pas d'autres éléments à tirer")]
        public PagerConfig PagerNext;

        /// <summary>
        /// Whenever it is set, its Nb is made negative; on a forward read it exists only if the
        /// page started from a From cursor.
        /// </summary>
        [RestApiDoc("Pager à utiliser pour avoir les éléments précédents, null s'il n'y a pas d'éléments précedents à tirer")]
        public PagerConfig PagerPrevious;

        /// <summary>
        /// Cursor at the last row read, so reusing it fetches only later rows; when no row came
        /// back it is the incoming pager itself.
        /// </summary>
        [RestApiDoc("Pager à utiliser pour streamer sur un résultat qui ne se termine jamais")]
        public PagerConfig EndlessPager;

        /// <summary>
        /// Starts empty, so a query without rows yields an empty list rather than null; after a
        /// backward read it is reversed into forward order.
        /// </summary>
        [RestApiDoc("Élements composant ce set de résultats")]
        public List<T> Items = new List<T>();
    }

    [RestApiDoc("Configuration de la sortie d'un résultat", UniqueName = "Pager", Readme = "WebConnect.Pager")]
    public class PagerConfig
    {
        [RestApiDoc("Demande à compter le nombre total d'enregistrements, autrement le champ TotalItems sera null")]
        public bool TI;

        /// <summary>
        /// The sign picks the direction: a negative value inverts every sort direction and reads
        /// toward earlier rows, and 0 sends no LIMIT.
        /// </summary>
        [RestApiDoc("Nombre d'éléments à tirer, 1000 par défaut ; 0 pour tous ; 100 pour les suivants, -100 pour les précédents")]
        public int Nb = 1000;

        [RestApiDoc("Tag de début à partir duquel tirer les éléments, null ou vide pour le premier")]
        public string From;

        [RestApiDoc("Tri, si l'opération est prise en compte (utilisez les noms des propriétés racines)")]
        public string Sort;

        /// <summary>
        /// A property that builds a new instance on each read, so the Sort that Run writes back
        /// never leaks from one call to another.
        /// </summary>
        public static PagerConfig All => new PagerConfig { TI = false, Nb = 0 };

        /// <summary>
        /// Run clones only after normalizing Sort, so every derived pager carries the normalized
        /// sort.
        /// </summary>
        public PagerConfig Clone()
        {
            return new PagerConfig
            {
                From = From,
                Nb = Nb,
                TI = TI,
                Sort = Sort
            };
        }
    }

    public static class PagedQuery<T>
        where T : IAutoSql
    {
        /// <summary>
        /// Inverse of CreateCursorTag. Malformed Base64 makes Convert.FromBase64String throw
        /// FormatException, and a tag that decodes to JSON null returns null, which Run rejects.
        /// </summary>
        public static string[] GetFieldValueFromCursorTag(string cursorTag)
        {
            return JsonConvert.DeserializeObject<string[]>(Encoding.UTF8.GetString(Convert.FromBase64String(cursorTag)));
        }

        /// <summary>
        /// Reads the row buffer at the ordinal of each sort column, in sort order, so entry i
        /// matches sortedColumns[i] in Run; DBNull and null become JSON null. Example: ordinals [2,
        /// 0] over row {7, "a", "Bob"} give ["Bob","7"], which is then Base64-encoded.
        /// </summary>
        private static string CreateCursorTag(int[] cursorDataIndexes, object[] data)
        {
            List<string> values = new List<string>();

            foreach (int i in cursorDataIndexes)
            {
                object obj = data[i];

                if (!(obj is DBNull) && obj != null)
                {
                    // Floating and decimal values are written with the invariant culture at full
                    // precision, so 3.14159 stays "3.14159". DateTime uses the round-trip "o"
                    // format.
                    if (obj is decimal || obj is float || obj is double)
                        values.Add(obj is decimal ? ((decimal)obj).ToString(CultureInfo.InvariantCulture) : string.Format(CultureInfo.InvariantCulture, "{0:R}", obj));
                    else if (obj is DateTime)
                        values.Add(((DateTime)obj).ToString("o"));
                    else
                        values.Add(obj.ToString());
                }
                else
                    values.Add(null);
            }

            return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(values)));
        }

        /// <summary>
        /// Parses a comma list such as "name, -date" into (alias, direction) pairs, where a leading
        /// '-' means descending and '+' or no sign means ascending. A negative sens flips each
        /// direction so the query reads backward. Blank pieces are skipped, duplicates are kept,
        /// and an alias unknown to the query throws. Example with sens -100: "name,-date" gives
        /// (name, DESC), (date, ASC).
        /// </summary>
        private static List<KeyValuePair<string, string>> BuildSortColumns(AutoSqlQuery<T> query, string sorter, int sens)
        {
            List<KeyValuePair<string, string>> sortedColumns = new List<KeyValuePair<string, string>>();

            if (sorter != null)
            {
                foreach (var sort in sorter.Split(','))
                {
                    string sortExpr = sort.Trim();

                    if (sortExpr == "")
                        continue;

                    string ns = sens >= 0 ? "ASC" : "DESC";

                    if (sortExpr[0] == '+' || sortExpr[0] == '-')
                    {
                        if (sortExpr[0] == '-')
                            ns = sens >= 0 ? "DESC" : "ASC";

                        sortExpr = sortExpr.Substring(1);
                    }

                    if (!query.ColumnsAliasExists(sortExpr))
                        throw new Exception($"Tri impossible sur {sortExpr} : propriété inconnue");

                    sortedColumns.Add(new KeyValuePair<string, string>(sortExpr, ns));
                }
            }

            return sortedColumns;
        }

        /// <summary>
        /// Order matters here. Sort is normalized before any clone of the pager is made, and the
        /// cursor predicate, ORDER BY and cursor entries all list the columns in one order. The
        /// backward-read reversal also runs before the Nb signs are fixed.
        /// </summary>
        public static PagedResult<T> Run(RepGestionBase.ContexteMetier ctx, AutoSqlQuery<T> query, PagerConfig pager = null)
        {
            PagedResult<T> result = new PagedResult<T>();
            
            // A null pager reads everything: no count, no cursor and no LIMIT.
            if (pager == null)
                pager = PagerConfig.All;

            result.Pager = pager;

            if (pager.Sort == null)
                pager.Sort = "";

            pager.Sort = pager.Sort.Trim();

            List<KeyValuePair<string, string>> sortedColumns = BuildSortColumns(query, pager.Sort, pager.Nb);

            List<string> sortstr = new List<string>();
            // Primary key columns not already sorted are appended as ascending tie-breakers,
            // inverted like the others for a backward read. This makes the order total, so a
            // cursor points at exactly one row.
            HashSet<string> ap = new HashSet<string>(query.PrimaryKey);

            foreach (var kp in sortedColumns)
            {
                // Writes back the sign the caller used: on a backward read the direction was
                // already flipped, so this comparison flips it again. Example: Nb -10 with Sort
                // "-date" gives date ASC, and (false == false) writes "-date".
                sortstr.Add(((kp.Value == "DESC") == (pager.Nb >= 0) ? "-" : "+") + kp.Key);
                // A key column the caller already sorts on keeps the caller's direction and is not
                // added a second time.
                ap.Remove(kp.Key);
            }

            foreach (string p in ap)
            {
                sortstr.Add("+" + p);
                sortedColumns.Add(new KeyValuePair<string, string>(p, pager.Nb >= 0 ? "ASC" : "DESC"));
            }

            // Example: Sort " name ,-date" with key id becomes "+name, -date, +id", and a
            // follow-up request using it parses to the same columns without adding the key twice.
            pager.Sort = string.Join(", ", sortstr);

            if (pager.TI)
                result.TotalItems = ctx.SqlQueryScalar<int>("SELECT COUNT(*) FROM (" + query.BuildQuery(null, null, null) + ") AS countTbl");

            StringBuilder a = new StringBuilder();

            if (pager.From != null && pager.From != "")
            {
                string[] ta = GetFieldValueFromCursorTag(pager.From);

                if (ta == null)
                    throw new Exception("impossible de décoder le curseur du pager !");

                // Nests one test per column to express "row after cursor" in sort order. For a
                // ASC, id ASC and cursor ["x","7"] it builds (@@a > 'x' OR (@@a = 'x' AND (@@id >
                // '7'))). Every column but the last opens two parentheses and the last opens one,
                // hence the 2n-1 closing ones appended after the loop. Values are compared as
                // quoted strings.
                for (int i = 0; i < sortedColumns.Count; i++)
                {
                    string fname = "@@"+sortedColumns[i].Key;
                    // A cursor with fewer entries than columns compares the remaining columns
                    // against SQL null.
                    string value = ta.Length > i ? "'" + FormatString.SqlEscape(ta[i]) + "'" : "null";

                    a.Append("(");
                    a.Append(fname);
                    if (sortedColumns[i].Value == "ASC")
                        a.Append(" > ");
                    else
                        a.Append(" < ");
                    a.Append(value);

                    if (i + 1 < sortedColumns.Count)
                    {
                        a.Append(" OR (");
                        a.Append(fname);
                        a.Append(" = ");
                        a.Append(value);
                        a.Append(" AND ");
                    }
                }

                a.Append("".PadLeft(sortedColumns.Count * 2 - 1, ')'));
            }

            // Sort columns lead the ORDER BY under the same @@ names as the predicate, so the
            // cursor condition and the row order agree; the query's own OrderBy only comes after
            // them.
            List<string> orderby = new List<string>();
            foreach (var kp in sortedColumns)
            {
                orderby.Add("@@" + kp.Key + " " + kp.Value);
            }
            if (query.OrderBy != null)
            {
                orderby.Add(query.OrderBy);
            }

            // For aggregated queries the cursor test joins query.Having, otherwise it joins
            // query.Where; the unused clause is passed as null.
            string[] where = query.HaveAggregat ? null : new string[] { query.Where, a.ToString() };
            IEnumerable<string> having = query.HaveAggregat ? new string[] { query.Having, a.ToString() } : null;

            StringBuilder SQLStr = new StringBuilder(query.BuildQuery(where, orderby, having));

            // One row beyond the page is fetched only to learn whether a next page exists.
            // Example: Nb 100 sends LIMIT 101.
            if (pager.Nb != 0)
            {
                SQLStr.Append(" LIMIT ");
                SQLStr.Append(Math.Abs(pager.Nb) + 1);
            }

            int done = 0;
            // Nb 0 means no limit, so every row counts as a page row.
            int todo = (pager.Nb == 0 ? int.MaxValue : Math.Abs(pager.Nb));
            int[] cursorTagColumns = null;
            object[] data = null;

            // The first call sizes the row buffer and looks up each sort column's ordinal by name,
            // so every sort alias must be a result column name.
            ctx.SQLReader(SQLStr.ToString(), r =>
            {
                if (cursorTagColumns == null)
                {
                    data = new object[r.DataReader.FieldCount];

                    cursorTagColumns = new int[sortedColumns.Count];

                    int j = 0;
                    foreach (var kp in sortedColumns)
                        cursorTagColumns[j++] = r.DataReader.GetOrdinal(kp.Key);
                }

                if (done++ < todo)
                {
                    // Only page rows are copied into data, so when the extra row arrives data
                    // still holds the page's last row, and PagerNext starts right after it.
                    r.DataReader.GetValues(data);

                    // The first row of a page that began at a cursor seeds PagerPrevious; the
                    // opening page of a read gets no previous pager.
                    if (done == 1 && pager.From != null && pager.From != "")
                    {
                        result.PagerPrevious = pager.Clone();
                        result.PagerPrevious.From = CreateCursorTag(cursorTagColumns, data);
                    }

                    T element = query.Fetch(r.DataReader);
                    result.Items.Add(element);
                }
                else
                {
                    result.PagerNext = pager.Clone();
                    result.PagerNext.From = CreateCursorTag(cursorTagColumns, data);
                }
            });

            // data stays null only when the reader returned no row.
            if (data != null)
            {
                result.EndlessPager = pager.Clone();
                result.EndlessPager.From = CreateCursorTag(cursorTagColumns, data);
            }
            else
            {
                result.EndlessPager = pager;
            }

            // A backward read fetched the rows nearest the cursor first. Reversing restores
            // forward order, and the swap turns the first-row cursor into PagerNext and the
            // extra-row cursor into PagerPrevious. Example: Nb -100 from X yields the 100 rows
            // before X in forward order, with PagerNext heading back toward X and PagerPrevious
            // reaching further back.
            if (pager.Nb < 0)
            {
                result.Items.Reverse();

                var tmp = result.PagerNext;
                result.PagerNext = result.PagerPrevious;
                result.PagerPrevious = tmp;
            }

            // Signs are set last, after the swap: next pagers read forward and previous pagers
            // read backward, whatever Nb the request used.
            if (result.PagerNext != null)
                result.PagerNext.Nb = Math.Abs(result.PagerNext.Nb);

            if (result.PagerPrevious != null)
                result.PagerPrevious.Nb = -Math.Abs(result.PagerPrevious.Nb);

            return result;
        }
        /// <summary>
        /// Follows Run step for step, with the count awaited through SqlGetAsync and the rows
        /// visited through SqlForEachAsync, whose callback gets the record itself rather than a
        /// wrapper exposing DataReader. ConfigureAwait(false) lets the continuations run off the
        /// caller's synchronization context.
        /// </summary>
        public static async Task<PagedResult<T>> RunAsync(RepGestionBase.ContexteMetier ctx, AutoSqlQuery<T> query, PagerConfig pager = null)
        {
            PagedResult<T> result = new PagedResult<T>();

            if (pager == null)
                pager = PagerConfig.All;

            result.Pager = pager;

            if (pager.Sort == null)
                pager.Sort = "";
            
            pager.Sort = pager.Sort.Trim();

            List<KeyValuePair<string, string>> sortedColumns = BuildSortColumns(query, pager.Sort, pager.Nb);

            List<string> sortstr = new List<string>();
            HashSet<string> ap = new HashSet<string>(query.PrimaryKey);

            foreach (var kp in sortedColumns)
            {
                sortstr.Add(((kp.Value == "DESC") == (pager.Nb >= 0) ? "-" : "+") + kp.Key);
                ap.Remove(kp.Key);
            }

            foreach (string p in ap)
            {
                sortstr.Add("+" + p);
                sortedColumns.Add(new KeyValuePair<string, string>(p, pager.Nb >= 0 ? "ASC" : "DESC"));
            }

            pager.Sort = string.Join(", ", sortstr);

            if (pager.TI)
                result.TotalItems = await ctx.SqlGetAsync<int>("SELECT COUNT(*) FROM (" + query.BuildQuery(null, null, null) + ") AS countTbl").ConfigureAwait(false);

            StringBuilder a = new StringBuilder();

            if (pager.From != null && pager.From != "")
            {
                string[] ta = GetFieldValueFromCursorTag(pager.From);

                if (ta == null)
                    throw new Exception("impossible de décoder le curseur du pager !");

                for (int i = 0; i < sortedColumns.Count; i++)
                {
                    string fname = "@@" + sortedColumns[i].Key;
                    string value = ta.Length > i ? "'" + FormatString.SqlEscape(ta[i]) + "'" : "null";

                    a.Append("(");
                    a.Append(fname);
                    if (sortedColumns[i].Value == "ASC")
                        a.Append(" > ");
                    else
                        a.Append(" < ");
                    a.Append(value);

                    if (i + 1 < sortedColumns.Count)
                    {
                        a.Append(" OR (");
                        a.Append(fname);
                        a.Append(" = ");
                        a.Append(value);
                        a.Append(" AND ");
                    }
                }

                a.Append("".PadLeft(sortedColumns.Count * 2 - 1, ')'));
            }

            List<string> orderby = new List<string>();
            foreach (var kp in sortedColumns)
            {
                orderby.Add("@@" + kp.Key + " " + kp.Value);
            }
            if (query.OrderBy != null)
            {
                orderby.Add(query.OrderBy);
            }

            string[] where = query.HaveAggregat ? null : new string[] { query.Where, a.ToString() };
            IEnumerable<string> having = query.HaveAggregat ? new string[] { query.Having, a.ToString() } : null;

            StringBuilder SQLStr = new StringBuilder(query.BuildQuery(where, orderby, having));

            if (pager.Nb != 0)
            {
                SQLStr.Append(" LIMIT ");
                SQLStr.Append(Math.Abs(pager.Nb) + 1);
            }

            int done = 0;
            int todo = (pager.Nb == 0 ? int.MaxValue : Math.Abs(pager.Nb));
            int[] cursorTagColumns = null;
            object[] data = null;

            await ctx.SqlForEachAsync(SQLStr.ToString(), r =>
            {
                if (cursorTagColumns == null)
                {
                    data = new object[r.FieldCount];

                    cursorTagColumns = new int[sortedColumns.Count];

                    int j = 0;
                    foreach (var kp in sortedColumns)
                        cursorTagColumns[j++] = r.GetOrdinal(kp.Key);
                }

                // As in Run, data still holds the last page row when the extra row arrives, which
                // the PagerNext cursor relies on.
                if (done++ < todo)
                {
                    r.GetValues(data);

                    if (done == 1 && pager.From != null && pager.From != "")
                    {
                        result.PagerPrevious = pager.Clone();
                        result.PagerPrevious.From = CreateCursorTag(cursorTagColumns, data);
                    }

                    T element = query.Fetch(r);
                    result.Items.Add(element);
                }
                else
                {
                    result.PagerNext = pager.Clone();
                    result.PagerNext.From = CreateCursorTag(cursorTagColumns, data);
                }
            }).ConfigureAwait(false);
            
            if (data != null)
            {
                result.EndlessPager = pager.Clone();
                result.EndlessPager.From = CreateCursorTag(cursorTagColumns, data);
            }
            else
            {
                result.EndlessPager = pager;
            }
            
            if (pager.Nb < 0)
            {
                result.Items.Reverse();

                var tmp = result.PagerNext;
                result.PagerNext = result.PagerPrevious;
                result.PagerPrevious = tmp;
            }

            if (result.PagerNext != null)
                result.PagerNext.Nb = Math.Abs(result.PagerNext.Nb);

            if (result.PagerPrevious != null)
                result.PagerPrevious.Nb = -Math.Abs(result.PagerPrevious.Nb);

            return result;
        }
    }
}

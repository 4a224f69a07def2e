/*
 * Maps a type whose members carry AutoSqlAttribute to a SELECT and back. The constructor reads
 * table aliases from the FROM text and collects one column per attributed member, descending into
 * members whose type is itself IAutoSql. BuildQuery writes the columns in that collected order,
 * resolving {table} and @@name references in every clause, and Fetch reads the record back by the
 * same positions, so a query built any other way must keep exactly that column order. Custom
 * macros take effect only in queries built after SetCustomMacro.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace RepGestionSQL.AutoSql
{
    /// <summary>
    /// Requête qui lit des objets T : une colonne par membre marqué AutoSqlAttribute, nommée comme le membre.
    /// </summary>
    public class AutoSqlQuery<T> where T : IAutoSql
    {
        /// <summary>
        /// Captures a table name found at the start, after JOIN or after a comma, plus an optional
        /// alias that is not a keyword: "detvte AS dv LEFT JOIN magasin m JOIN entvte USING(x)"
        /// gives detvte to dv, magasin to m, and entvte to itself because USING is refused as an
        /// alias.
        /// </summary>
        static readonly Regex _Alias = new Regex(@"(?:^|\bJOIN\b|,)\s*([A-Za-z_][\w\.]*)(?:\s+(?:AS\s+)?(?!(?:LEFT|RIGHT|INNER|OUTER|FULL|CROSS|JOIN|ON|USING|NATURAL|WHERE)\b)([A-Za-z_]\w*))?",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static readonly Regex _Macro = new Regex(@"@@(\w+)", RegexOptions.Compiled);
        static readonly Regex _Table = new Regex(@"\{(\w+)\}", RegexOptions.Compiled);

        /// <summary>
        /// One SELECT column; Parent links a column of a nested object to the composite member that
        /// holds it, up to the top-level type.
        /// </summary>
        class Colonne
        {
            public string Alias;
            public string Sql;
            public bool PK;
            public MemberInfo Membre;
            public Type Type;
            public Colonne Parent;
        }

        readonly List<Colonne> _Colonnes = new List<Colonne>();
        /// <summary>
        /// Keyed by table name without regard to case; the first alias met for a table wins.
        /// </summary>
        readonly Dictionary<string, string> _Tables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> _Macros = new Dictionary<string, string>();

        public string From { get; private set; }
        public string Where { get; private set; }
        public string Having { get; private set; }
        public string OrderBy { get; private set; }
        /// <summary>
        /// GROUP BY donné ; vide ou null : les colonnes qui ne sont pas des agrégats, s'il y a un agrégat.
        /// </summary>
        public string GroupBy { get; private set; }

        public AutoSqlQuery(string From, string Where, string Having = null, string OrderBy = null, string GroupBy = null)
        {
            this.From = From;
            this.Where = Where;
            this.Having = Having;
            this.OrderBy = OrderBy;
            this.GroupBy = GroupBy;

            foreach (Match m in _Alias.Matches(From ?? ""))
            {
                string table = m.Groups[1].Value;
                string alias = m.Groups[2].Success ? m.Groups[2].Value : table;
                if (!_Tables.ContainsKey(table))
                    _Tables.Add(table, alias);
            }

            AjouterColonnes(typeof(T), null);
        }

        /// <summary>
        /// Un membre sans SQL dont le type est IAutoSql est un objet composé : ses propres colonnes sont lues dans la même ligne.
        /// </summary>
        void AjouterColonnes(Type Type, Colonne Parent)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            // Public fields and writable properties only; a read-only property is never filled,
            // even with the attribute.
            IEnumerable<MemberInfo> membres = Type.GetFields(flags).Cast<MemberInfo>().Concat(Type.GetProperties(flags).Where(p => p.CanWrite));
            foreach (MemberInfo mi in membres)
            {
                AutoSqlAttribute att = mi.GetCustomAttribute<AutoSqlAttribute>(true);
                if (att == null)
                    continue;
                Colonne c = new Colonne
                {
                    Alias = Parent == null ? mi.Name : Parent.Alias + "." + mi.Name,
                    Sql = att.Sql,
                    PK = att.PK && Parent == null,
                    Membre = mi,
                    Type = mi is FieldInfo fi ? fi.FieldType : ((PropertyInfo)mi).PropertyType,
                    Parent = Parent
                };
                // A member with no SQL adds no column of its own: an IAutoSql type contributes its
                // own columns instead, and any other type is dropped.
                if (c.Sql == null)
                {
                    if (typeof(IAutoSql).IsAssignableFrom(c.Type))
                        AjouterColonnes(c.Type, c);
                }
                else
                    _Colonnes.Add(c);
            }
        }

        /// <summary>
        /// Aliases of the key columns, in column order.
        /// </summary>
        public IEnumerable<string> PrimaryKey { get { return _Colonnes.Where(c => c.PK).Select(c => c.Alias).ToArray(); } }

        public bool HaveAggregat { get { return _Colonnes.Any(c => SQLSelectQuery.IsAggregate(c.Sql)); } }

        public bool ColumnsAliasExists(string Alias)
        {
            return _Colonnes.Any(c => c.Alias == Alias);
        }

        /// <summary>
        /// Valeur de @@Nom dans le SQL construit.
        /// </summary>
        public void SetCustomMacro(string Name, string Value)
        {
            _Macros[Name] = Value;
        }

        /// <summary>
        /// Remplace {table} par son alias et @@Nom par la macro ou l'expression de la colonne.
        /// </summary>
        string Resolve(string sql)
        {
            if (string.IsNullOrEmpty(sql))
                return sql;
            // A {name} that is not a table of the FROM text is left as written.
            sql = _Table.Replace(sql, m => _Tables.TryGetValue(m.Groups[1].Value, out string alias) ? alias : m.Value);
            // Macros take precedence over column aliases; a column alias is replaced by its own
            // resolved expression in parentheses, so with FROM "detvte AS dv" and a column Total
            // of SQL "SUM({detvte}.pvt)", "@@Total > 0" becomes "(SUM(dv.pvt)) > 0".
            return _Macro.Replace(sql, m =>
            {
                string name = m.Groups[1].Value;
                if (_Macros.TryGetValue(name, out string v))
                    return v;
                Colonne c = _Colonnes.FirstOrDefault(col => col.Alias == name);
                return c != null ? "(" + Resolve(c.Sql) + ")" : m.Value;
            });
        }

        static string Joindre(IEnumerable<string> parts, string defaut, string separateur)
        {
            // Null takes the constructor's default, but an empty list gives no clause at all;
            // blank items are dropped and each AND part is parenthesised, so ["a=1", "", "b OR c"]
            // becomes "(a=1) AND (b OR c)".
            IEnumerable<string> liste = parts ?? new[] { defaut };
            return string.Join(separateur, liste.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => separateur == " AND " ? "(" + p + ")" : p));
        }

        /// <summary>
        /// SQL de la requête. Une liste null prend la valeur donnée au constructeur ; les conditions sont jointes par AND.
        /// </summary>
        public string BuildQuery(IEnumerable<string> Where = null, IEnumerable<string> OrderBy = null, IEnumerable<string> Having = null)
        {
            StringBuilder sb = new StringBuilder("SELECT ");
            // From is appended as given; only the columns and the later clauses go through
            // Resolve.
            sb.Append(string.Join(", ", _Colonnes.Select(c => Resolve(c.Sql) + " AS \"" + c.Alias + "\"")));
            sb.Append(" FROM ").Append(From);

            string where = Joindre(Where, this.Where, " AND ");
            if (where != "")
                sb.Append(" WHERE ").Append(Resolve(where));

            string groupBy = GroupBy;
            // The implicit GROUP BY lists every non-aggregate column expression, in column order.
            if (string.IsNullOrWhiteSpace(groupBy) && HaveAggregat)
                groupBy = string.Join(", ", _Colonnes.Where(c => !SQLSelectQuery.IsAggregate(c.Sql)).Select(c => Resolve(c.Sql)));
            if (!string.IsNullOrWhiteSpace(groupBy))
                sb.Append(" GROUP BY ").Append(Resolve(groupBy));

            string having = Joindre(Having, this.Having, " AND ");
            if (having != "")
                sb.Append(" HAVING ").Append(Resolve(having));

            string orderBy = Joindre(OrderBy, this.OrderBy, ", ");
            if (orderBy != "")
                sb.Append(" ORDER BY ").Append(Resolve(orderBy));
            return sb.ToString();
        }

        /// <summary>
        /// Objet de la ligne en cours, lue sur une requête de BuildQuery.
        /// </summary>
        public T Fetch(IDataRecord Record)
        {
            // T needs a public parameterless constructor, or Activator throws.
            T obj = Activator.CreateInstance<T>();
            Dictionary<Colonne, object> composes = new Dictionary<Colonne, object>();
            // Ordinal i is the position of column i in BuildQuery's SELECT.
            for (int i = 0; i < _Colonnes.Count; i++)
            {
                Colonne c = _Colonnes[i];
                // composes holds the nested objects made for this row, so all columns of one
                // composite member fill one shared instance.
                Affecter(Cible(obj, c.Parent, composes), c, Convertir(Record.GetValue(i), c.Type));
            }
            (obj as IAutoSqlFillExt)?.PostFill();
            return obj;
        }

        /// <summary>
        /// Creates a nested object the first time one of its columns is read and attaches it to its
        /// own parent the same way, so a chain of nesting is built top down.
        /// </summary>
        static object Cible(object obj, Colonne Parent, Dictionary<Colonne, object> Composes)
        {
            if (Parent == null)
                return obj;
            if (!Composes.TryGetValue(Parent, out object compose))
            {
                Composes[Parent] = compose = Activator.CreateInstance(Parent.Type);
                Affecter(Cible(obj, Parent.Parent, Composes), Parent, compose);
            }
            return compose;
        }

        static void Affecter(object obj, Colonne c, object v)
        {
            if (c.Membre is FieldInfo fi)
                fi.SetValue(obj, v);
            else
                ((PropertyInfo)c.Membre).SetValue(obj, v);
        }

        static object Convertir(object v, Type type)
        {
            // NULL becomes the default of a non-nullable value type (0, false) and null for
            // anything else.
            if (v == null || v is DBNull)
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (t.IsInstanceOfType(v))
                return v;
            // Text is matched to an enum name without regard to case; a number is taken as the
            // underlying value, so 2 gives the member whose value is 2.
            if (t.IsEnum)
                return v is string s ? Enum.Parse(t, s, true) : Enum.ToObject(t, Convert.ToInt64(v, CultureInfo.InvariantCulture));
            // Arrays are converted element by element into a new array of the member's element
            // type.
            if (t.IsArray && v is Array a)
            {
                Type e = t.GetElementType();
                Array res = Array.CreateInstance(e, a.Length);
                for (int i = 0; i < a.Length; i++)
                    res.SetValue(Convertir(a.GetValue(i), e), i);
                return res;
            }
            // Any other case goes through ChangeType with the invariant culture: a long 5 read
            // into an int member becomes 5, and a value that cannot convert throws.
            return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }
    }
}

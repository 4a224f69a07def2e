/*
 * Accumulates select fields, a FROM text, three optional conditions and order fields, and writes
 * the SELECT each time Query is read. A field counts as an aggregate by the name of its function,
 * with subqueries blanked out first; that same test builds the implicit GROUP BY and decides which
 * fields and order fields survive in the totals query that MakeTotalizationQuery derives from
 * copies of the clauses and parameters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace RepGestionSQL
{
    /// <summary>
    /// Requête SELECT construite par morceaux. Dès qu'un champ est un agrégat, les autres champs forment le GROUP BY.
    /// Les conditions WhereClause, SecondWhereClause et FiltersClause non vides sont jointes par AND.
    /// </summary>
    public class SQLSelectQuery : SQLQuery
    {
        /// <summary>
        /// Needs the function name followed by "(", so a column named sum or a call such as
        /// MAXIMUM(x) does not count.
        /// </summary>
        static readonly Regex _Agregat = new Regex(@"\b(SUM|COUNT|MIN|MAX|AVG|BOOL_OR|BOOL_AND|EVERY|ARRAY_AGG|ARRAY_ACCUM|STRING_AGG)\s*\(", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        readonly List<string> _SelectFields = new List<string>();
        readonly List<string> _OrderByFields = new List<string>();

        public string FromClause = "";
        public string WhereClause = "";
        public string SecondWhereClause = "";
        public string FiltersClause = "";

        /// <summary>
        /// Requête de total (MakeTotalizationQuery) : jamais de GROUP BY.
        /// </summary>
        bool _Totalisation;

        public SQLSelectQuery(int UID) : base(UID, null) { }

        public void AddSelectField(params string[] Fields)
        {
            _SelectFields.AddRange(Fields);
        }
        /// <summary>
        /// Index must name an existing field, or List throws.
        /// </summary>
        public void ReplaceSelectField(int Index, string Field)
        {
            _SelectFields[Index] = Field;
        }
        /// <summary>
        /// A copy, so callers cannot change the fields through it.
        /// </summary>
        public string[] GetSelectFieldsCopy()
        {
            return _SelectFields.ToArray();
        }
        public int FieldCounts { get { return _SelectFields.Count; } }

        public void AddOrderByField(string Field)
        {
            _OrderByFields.Add(Field);
        }

        /// <summary>
        /// Vrai si le champ agrège des lignes de cette requête (un agrégat dans une sous-requête ne compte pas).
        /// </summary>
        internal static bool IsAggregate(string Field)
        {
            return _Agregat.IsMatch(WithoutSubQueries(Field));
        }

        /// <summary>
        /// Replaces each parenthesised subquery with "(NULL)", counting depth for nested
        /// parentheses: "COUNT(*) + (SELECT SUM(x) FROM t)" becomes "COUNT(*) + (NULL)" and stays
        /// an aggregate, while "(SELECT MAX(d) FROM t)" becomes "(NULL)" and does not.
        /// </summary>
        static string WithoutSubQueries(string Field)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;
            while (i < Field.Length)
            {
                if (Field[i] == '(' && Regex.IsMatch(Field.Substring(i + 1), @"^\s*SELECT\b", RegexOptions.IgnoreCase))
                {
                    int level = 0;
                    do
                    {
                        if (Field[i] == '(') level++;
                        else if (Field[i] == ')') level--;
                        i++;
                    } while (i < Field.Length && level > 0);
                    sb.Append("(NULL)");
                    continue;
                }
                sb.Append(Field[i]);
                i++;
            }
            return sb.ToString();
        }

        public string GroupByClause
        {
            get
            {
                bool agregat = false;
                // A totals query always gets no GROUP BY, whatever its fields.
                if (_Totalisation)
                    return "";
                List<string> groupes = new List<string>();
                foreach (string f in _SelectFields)
                {
                    if (IsAggregate(f))
                        agregat = true;
                    else
                        groupes.Add(f);
                }
                // Without any aggregate there is no GROUP BY at all; with fields "m.nom" and
                // "SUM(dv.pvt)" the clause is "m.nom".
                return agregat ? string.Join(", ", groupes) : "";
            }
        }

        public override string Query
        {
            get { return Build(_SelectFields, GroupByClause, _OrderByFields); }
        }

        string Build(IList<string> fields, string groupBy, IList<string> orderBy)
        {
            StringBuilder sb = new StringBuilder("SELECT ");
            sb.Append(string.Join(", ", fields));
            // A blank FromClause leaves FROM out, giving a query of plain expressions.
            if (!string.IsNullOrWhiteSpace(FromClause))
                sb.Append(" FROM ").Append(FromClause);
            // Each condition is parenthesised so an OR inside one cannot mix with the others.
            List<string> conditions = new List<string>();
            foreach (string c in new[] { WhereClause, SecondWhereClause, FiltersClause })
                if (!string.IsNullOrWhiteSpace(c))
                    conditions.Add("(" + c + ")");
            if (conditions.Count > 0)
                sb.Append(" WHERE ").Append(string.Join(" AND ", conditions));
            if (groupBy != "")
                sb.Append(" GROUP BY ").Append(groupBy);
            if (orderBy.Count > 0)
                sb.Append(" ORDER BY ").Append(string.Join(", ", orderBy));
            return sb.ToString();
        }

        /// <summary>
        /// Requête du total général : une ligne, les agrégats calculés sur toutes les lignes, les autres champs à NULL
        /// (au même rang, pour garder les positions des colonnes). SansTri retire aussi l'ORDER BY.
        /// </summary>
        public SQLSelectQuery MakeTotalizationQuery(bool SansTri)
        {
            // The copy carries the FROM text and all three conditions, so the total covers exactly
            // the rows of the detail query.
            SQLSelectQuery total = new SQLSelectQuery(UID)
            {
                _Totalisation = true,
                FromClause = FromClause,
                WhereClause = WhereClause,
                SecondWhereClause = SecondWhereClause,
                FiltersClause = FiltersClause
            };
            foreach (string f in _SelectFields)
                total._SelectFields.Add(IsAggregate(f) ? f : "NULL");
            if (!SansTri)
                foreach (string o in _OrderByFields)
                    if (IsAggregate(o))
                        total._OrderByFields.Add(o);
            // Parameters are carried over so placeholders in the copied conditions are still
            // bound.
            foreach (var p in Parameters)
                total.Parameters.Add(p);
            return total;
        }
    }
}

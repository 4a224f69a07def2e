/*
 * Describes a report option whose value is an XML user filter applied to a SQL query that returns
 * filter numbers. GetHumanValue turns the stored filter into readable category and value lists.
 * GetSQLValue merges the filter's SQL condition into the query and can wrap the result as an IN
 * test on a given column. Both methods build a new UserFilterComponent from the same query and
 * value on each call.
 */
using MemberwiseEqualityW2;
using VReport;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using RepGestionBase;
using DocumentObjet;
using System.Drawing.Design;
using CustomReports.Editor;
using static ManagedReports.DataConnectors.ConnectorDesc;
using Filters;
using LoadResources;

namespace CustomReports.Description
{
    public class CROptionFilterDescription : CROptionMandatoryDescription
    {
        /// <summary>
        /// Only one filter type exists, and the methods here never read it.
        /// </summary>
        public enum FilterTypes
        {
            [DescriptionAttribute("Personnalisé")]
            Custom
        }

        internal FilterTypes _FilterType;
        [XmlElement("filter-type")]
        [DefaultValueAttribute(FilterTypes.Custom)]
        [CategoryAttribute("Données")]
        [DisplayName("Champ de filtre")]
        [DescriptionAttribute("")]
        public FilterTypes FilterType { get { return _FilterType; } set { _FilterType = value; } }

        internal string _Query;
        [XmlElement("query")]
        [DefaultValueAttribute(null)]
        [CategoryAttribute("Données")]
        [DisplayName("Requête de filtrage")]
        [DescriptionAttribute("Spécifier ici la requête à utiliser pour trouver les numéros de filtre")]
        public string Query { get { return _Query; } set { _Query = value; } }

        /// <summary>
        /// Returns a translated "not defined" text when the value is null or not a string.
        /// Otherwise it joins each textual filter as "category : list", separated by a translated "
        /// ET ".
        /// </summary>
        internal override string GetHumanValue(ContexteMetier ctx, object value)
        {
            string v = value as string;
            if (v == null) return LoadPack.Translate(ctx.UserParams.ProfilCulture, "Non défini");
    	    FilterComponent filter = new UserFilterComponent(ctx.Pool, ctx.UserParams, null);
            filter.FilterQuery(_Query);
            filter.XMLFilter = v;
            StringBuilder sb = new StringBuilder();
            foreach (FilterShowData fsd in filter.GetTextualFilters(ctx.ProgressTraitment, ctx.UserParams.ProfilCulture, false))
            {
                if (sb.Length > 0) sb.Append(LoadPack.Translate(ctx.UserParams.ProfilCulture, " ET "));
                sb.Append(fsd.Category);
                sb.Append(" : ");
                sb.Append(fsd.List);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A null value becomes an empty filter, so the bare Query is used unchanged.
        /// </summary>
        internal override string GetSQLValue(ContexteMetier ctx, string sqlField, object value)
        {
    	    string v = value as string;
            if (v == null) v = "";
            FilterComponent filter = new UserFilterComponent(ctx.Pool, ctx.UserParams, null);
            filter.FilterQuery(_Query);
            filter.XMLFilter = v;
            // The query keeps its case; its where is the word "where" in any case, outside any
            // parentheses, so a sub-query's where does not get the filter.
            string query = _Query;
            if (filter.SQLFilter != "")
            {
                Match where = Regex.Matches(query, @"\bwhere\b", RegexOptions.IgnoreCase).Cast<Match>()
                    .FirstOrDefault(m => query.Substring(0, m.Index).Count(c => c == '(') == query.Substring(0, m.Index).Count(c => c == ')'));
                if (where != null)
                {
                    // Example: "select n from t where a=1" with filter "b=2" becomes "select n
                    // from t where (b=2) and a=1". The parentheses keep an OR inside the filter
                    // from mixing with the existing predicate.
                    query = query.Insert(where.Index + where.Length, " (" + filter.SQLFilter + ") and");
                }
                else
                {
                    // With no top-level where, the filter becomes the only predicate, appended at
                    // the end.
                    query = query + " where " + filter.SQLFilter;
                }
            }
            // With a column, the result is, for example, "col IN (select ...)"; without one, it is
            // the bare query.
            if (sqlField == null) return query;
            return string.Format("{0} IN ({1})", sqlField, query);
        }

    }
}

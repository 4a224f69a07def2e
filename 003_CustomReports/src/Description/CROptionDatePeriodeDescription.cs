/*
 * Describes a date-period report option whose value is a DateComplexePeriode. It gives readable
 * text and a SQL filter.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Filters;
using Filters.Data;
using LoadResources;
using RepGestionBase;

namespace CustomReports.Description
{
    public class CROptionDatePeriodeDescription : CROptionMandatoryDescription
    {
        [XmlElement("default-value")]
        [DefaultValue(false)]
        [Category("Général")]
        [DisplayName("Valeur par défaut")]
        [Description("Spécifie la valeur par défaut de l'option")]
        public Filters.Data.DateComplexePeriode DefaultValue { get => _DefaultValue; set => _DefaultValue = value; }
        internal Filters.Data.DateComplexePeriode _DefaultValue = new Filters.Data.DateComplexePeriode();

        internal override string GetHumanValue(ContexteMetier ctx, object value)
        {
            // Any value that is not a DateComplexePeriode, including null, shows as an empty
            // string.
            DateComplexePeriode d = value as DateComplexePeriode;
            if (d == null)
            {
                return "";
            }
            return d.CalculRepresentationHumaine();
        }

        public override object GetDefaultValue()
        {
            return this._DefaultValue;
        }

        /// <summary>
        /// Unlike the single-date option, there is no check for a null field here: sqlField is
        /// passed straight to CalculFiltreSQL.
        /// </summary>
        internal override string GetSQLValue(ContexteMetier ctx, string sqlField, object value)
        {
            DateComplexePeriode d = value as DateComplexePeriode;
            // A missing or wrong-typed value gives "true", a predicate that keeps every row.
            if (d == null)
            {
                return "true";
            }
            return d.CalculFiltreSQL(sqlField);
        }
    }
}

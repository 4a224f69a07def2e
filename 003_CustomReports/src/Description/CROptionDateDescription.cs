/*
 * Describes a date report option whose value is a DateComplexe. The value supplies both the
 * readable text and the SQL filter. The filter can only be built against a named field.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Filters;
using Filters.Data;
using LoadResources;
using RepGestionBase;

namespace CustomReports.Description
{
    public class CROptionDateDescription : CROptionMandatoryDescription
    {
        [XmlElement("default-value")]
        [DefaultValue(false)]
        [Category("Général")]
        [DisplayName("Valeur par défaut")]
        [Description("Spécifie la valeur par défaut de l'option")]
        public Filters.Data.DateComplexe DefaultValue { get => _DefaultValue; set => _DefaultValue = value; }
        internal Filters.Data.DateComplexe _DefaultValue = new Filters.Data.DateComplexe();

        internal override string GetHumanValue(ContexteMetier ctx, object value)
        {
            // Any value that is not a DateComplexe, including null, shows as an empty string. The
            // default value is not used here.
            DateComplexe d = value as DateComplexe;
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

        internal override string GetSQLValue(ContexteMetier ctx, string sqlField, object value)
        {
            // The field is checked before the value, so a call with no field throws even when the
            // value is null.
            if (sqlField == null)
            {
                throw new Exception("Incompatibilité des paramètres du rapport personnalisé : les balises de type date ne sont compatibles qu'avec le paramètre 'on' : {{filtrage_dage on c.date_vte}}");
            }
            DateComplexe d = value as DateComplexe;
            // A missing or wrong-typed value gives "true", a predicate that keeps every row.
            if (d == null)
            {
                return "true";
            }
            return d.CalculFiltreSQL(sqlField);
        }
    }
}

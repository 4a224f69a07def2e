/*
 * Describes a text report option. It accepts a single value or a sequence of strings, which are
 * joined with '§'. The text is escaped for SQL before it is quoted into a predicate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using RepGestionBase;
using TemplateObjet.API;

namespace CustomReports.Description
{
    public class CROptionTextDescription : CROptionMandatoryDescription
    {
        [XmlElement("default-value")]
        [DefaultValue("")]
        [Category("Général")]
        [DisplayName("Valeur par défaut")]
        [Description("Spécifie la valeur par défaut de l'option")]
        public string DefaultValue { get => _DefaultValue; set => _DefaultValue = value; }
        internal string _DefaultValue = "";

        /// <summary>
        /// Null falls back to the default text. A string is not an IEnumerable&lt;string&gt;, so it
        /// goes straight to Convert.ToString. Example: ["A","B","C"] becomes "A§B§C".
        /// </summary>
        internal override string GetHumanValue(ContexteMetier ctx, object value)
        {
            if (value == null)
            {
                value = this._DefaultValue;
            }
            if (value is IEnumerable<string>)
            {
                StringBuilder b = new StringBuilder();
                int i = 0;
                foreach (string s in value as IEnumerable<string>)
                {
                    if (i > 0)
                    {
                        b.Append("§");
                    }
                    b.Append(s);
                    i++;
                }
                return b.ToString();
            }
            return Convert.ToString(value);
        }

        public override object GetDefaultValue()
        {
            return this._DefaultValue;
        }

        /// <summary>
        /// Joins sequences in the same way as GetHumanValue, then escapes the text with
        /// FormatString.SqlEscape. Example: field "c.code" and ["A","B"] give "c.code = 'A§B'",
        /// while a null field gives only the escaped text with no quotes.
        /// </summary>
        internal override string GetSQLValue(ContexteMetier ctx, string sqlField, object value)
        {
            if (value == null)
            {
                value = this._DefaultValue;
            }
            if (value is IEnumerable<string>)
            {
                StringBuilder b = new StringBuilder();
                int i = 0;
                foreach (string s in value as IEnumerable<string>)
                {
                    if (i > 0)
                    {
                        b.Append("§");
                    }
                    b.Append(s);
                    i++;
                }
                value = b.ToString();
            }
            string val = FormatString.SqlEscape(Convert.ToString(value));
            if (sqlField == null)
            {
                return val;
            }
            return string.Format("{0} = '{1}'", sqlField, val);
        }
    }
}

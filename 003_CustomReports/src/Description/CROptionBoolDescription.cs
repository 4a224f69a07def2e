/*
 * Describes a yes/no report option. It shows the value as a translated word and writes it into SQL
 * as true or false. A null value falls back to the stored default, and any value that
 * Convert.ToInt32 turns into 0 counts as false while any other number counts as true. The
 * BooleanKind setting only changes the words shown to the user, not the SQL.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;
using LoadResources;
using RepGestionBase;

namespace CustomReports.Description
{
    public class CROptionBoolDescription : CROptionDescription
    {
        /// <summary>
        /// Chooses the pair of words used to display the value: yes/no, true/false or
        /// enabled/disabled.
        /// </summary>
        public enum BooleanKinds
        {
            YesNo,
            TrueFalse,
            ActivatedOrNo
        }

        [XmlElement("boolean-type")]
        [DefaultValue(BooleanKinds.YesNo)]
        [Category("Général")]
        [DisplayName("Type de formatage")]
        [Description("Spécifie la valeur par défaut de l'option")]
        public BooleanKinds BooleanKind { get => _BooleanKind; set => _BooleanKind = value; }
        internal BooleanKinds _BooleanKind = BooleanKinds.YesNo;



        [XmlElement("default-value")]
        [DefaultValue(false)]
        [Category("Général")]
        [DisplayName("Valeur par défaut")]
        [Description("Spécifie la valeur par défaut de l'option")]
        public bool DefaultValue { get => _DefaultValue; set => _DefaultValue = value; }
        internal bool _DefaultValue = false;



        /// <summary>
        /// Returns the translated word for the value in the user's profile culture. Example: value
        /// 5 with TrueFalse gives the translation of "vrai", because any non-zero number counts as
        /// true.
        /// </summary>
        internal override string GetHumanValue(ContexteMetier ctx, object value)
        {
            CultureInfo c = ctx.UserParams.ProfilCulture;
            if (value == null)
            {
                value = this._DefaultValue;
            }
            // Convert.ToInt32 handles bool (false is 0, true is 1), numbers and numeric strings. A
            // value it cannot convert throws.
            if (Convert.ToInt32(value) == 0)
            {
                switch (_BooleanKind)
                {
                    case BooleanKinds.TrueFalse:
                        return LoadPack.Translate(c, "faux");
                    case BooleanKinds.ActivatedOrNo:
                        return LoadPack.Translate(c, "désactivé");
                    case BooleanKinds.YesNo:
                    // Any kind that is not listed falls through to the yes/no words.
                    default:
                        return LoadPack.Translate(c, "non");
                }
            }
            else
            {
                switch (_BooleanKind)
                {
                    case BooleanKinds.TrueFalse:
                        return LoadPack.Translate(c, "vrai");
                    case BooleanKinds.ActivatedOrNo:
                        return LoadPack.Translate(c, "activé");
                    case BooleanKinds.YesNo:
                    default:
                        return LoadPack.Translate(c, "oui");
                }
            }
        }

        public override object GetDefaultValue()
        {
            return this._DefaultValue;
        }

        /// <summary>
        /// Gives the SQL literal, or a predicate when a field is given. Example: field "c.actif"
        /// and value true give "c.actif = true". With a null field only "true" or "false" is
        /// returned.
        /// </summary>
        internal override string GetSQLValue(ContexteMetier ctx, string sqlField, object value)
        {
            if (value == null)
            {
                value = this._DefaultValue;
            }
            string valueStr;
            if (Convert.ToInt32(value) == 0)
            {
                valueStr = "false";
            }
            else
            {
                valueStr = "true";
            }
            if (sqlField == null)
            {
                return valueStr;
            }
            return string.Format("{0} = {1}", sqlField, valueStr);
        }
    }
}

/*
 * Abstract base for report options, each identified by a tag id used in queries. It holds the
 * title, help text and internal flag, all edited in the property grid and saved to XML. Subclasses
 * define how a value is shown to the user and how it is written into SQL, and may supply a default
 * value.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Xml.Serialization;
using Filters;
using LoadResources;
using RepGestionBase;
using RepGestionSQL;
using CustomReports.Editor;

namespace CustomReports.Description
{
    [TypeConverter(typeof(CustomReportPropertyGridConverter<CROptionDescription>))]
    public abstract class CROptionDescription
    {
        [XmlElement("title")]
        [Category("Général")]
        [DisplayName("Nom de l'option de configuration")]
        [Description("Ce filtre sera connu sur le gestionnaire avec ce nom")]
        public LocalizableString Title { get { return _Title; } set { _Title = value; } }
        /// <summary>
        /// Placeholder title until one is set or loaded.
        /// </summary>
        internal LocalizableString _Title = new LocalizableString("Option inconnue");

        [XmlElement("option-id")]
        [DefaultValue(null)]
        [Category("Données")]
        [DisplayName("Balise")]
        [Description("Nom de la balise à utiliser dans les requêtes et autres champs pour le remplacer par les valeurs spécifiées")]
        public string OptionId { get { return _OptionId; } set { _OptionId = value; } }
        /// <summary>
        /// Each new instance gets a fresh GUID string as its tag id, until deserialization or the
        /// editor replaces it.
        /// </summary>
        internal string _OptionId = Guid.NewGuid().ToString().Replace("{", "").Replace("}", "");

        [XmlElement("helptext")]
        [Category("Général")]
        [DisplayName("Aide sur l'option de configuration")]
        [Description("Description ou aide à afficher lors de la saisie de ce filtre")]
        public LocalizableString HelpText { get { return _HelpText; } set { _HelpText = value; } }
        internal LocalizableString _HelpText = new LocalizableString("");


        [XmlElement("internal")]
        [DefaultValue(false)]
        [Category("Général")]
        [DisplayName("Option interne")]
        [Description("Spécifie si l'option est interne ou si elle est paramétrable pour l'utilisateur final")]
        public bool Internal { get => _Internal; set => _Internal = value; }
        internal bool _Internal = false;

        /// <summary>
        /// Builds the SQL text for a value. The subclasses shown return only the value when
        /// sqlField is null and a predicate on the field otherwise, except the date option, which
        /// throws without a field.
        /// </summary>
        internal abstract string GetSQLValue(ContexteMetier ctx, string sqlField, object value);
        internal abstract string GetHumanValue(ContexteMetier ctx, object value);

        /// <summary>
        /// The base has no default. Subclasses return their stored default value.
        /// </summary>
        public virtual object GetDefaultValue()
        {
            return null;
        }

        /// <summary>
        /// Shows the tag id when there is one, otherwise the type name from the base ToString.
        /// </summary>
        public override string ToString()
        {
            if (_OptionId != null)
            {
                return _OptionId;
            }
            return base.ToString();
        }
    }
}

/*
 * Pairs a view name with a query for that view. Both are edited in the property grid and saved to
 * XML, and the pair is shown under its view name.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using CustomReports.Editor;
using VReport;

namespace CustomReports.Description
{
    [TypeConverter(typeof(CustomReportPropertyGridConverter<CustomViewPreparations>))]
    [Editor(typeof(NullifiableValueUITypeEditor<CustomViewPreparations>), typeof(UITypeEditor))]
    public class CustomViewPreparations
    {
        /// <summary>
        /// An internal field rather than a public property, so XmlSerializer does not save it and
        /// the property grid does not show it.
        /// </summary>
        internal string _Id = "";

        [XmlElement("ViewName")]
        [DefaultValue("")]
        [DisplayName("Nom de la View")]
        [Description("Nom de la View à remplacer")]
        public string ViewName { get { return _ViewName; } set { _ViewName = value; } }
        internal string _ViewName = "";

        [XmlElement("ViewQuery")]
        [DefaultValue("")]
        [DisplayName("Requête de la View")]
        [Description("Requête de la View")]
        public string ViewQuery { get { return _ViewQuery; } set { _ViewQuery = value; } }
        internal string _ViewQuery= "";

        /// <summary>
        /// Label used in the editor: a fixed prefix followed by the view name, which may be empty.
        /// </summary>
        public override string ToString()
        {
            return "View modifier : " + this.ViewName;
        }
    }
}

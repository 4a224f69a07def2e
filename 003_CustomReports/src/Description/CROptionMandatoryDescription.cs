/*
 * Adds a mandatory flag to option descriptions; the flag is only stored and saved here.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using LoadResources;
using RepGestionBase;

namespace CustomReports.Description
{
    public abstract class CROptionMandatoryDescription : CROptionDescription
    {
        [XmlElement("mandatory")]
        [DefaultValue(false)]
        [Category("Général")]
        [DisplayName("Option obligatoire")]
        [Description("Spécifie si l'option est obligatoire ou non")]
        public bool Mandatory { get { return _Mandatory; } set { _Mandatory = value; } }
        internal bool _Mandatory = false;
    }
}

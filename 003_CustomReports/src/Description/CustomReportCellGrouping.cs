/*
 * Holds the settings of one grouping of cells in columns: an Id, automatic placement, horizontal
 * spacing, the index of the column to extend, right alignment and a style switch. It only stores
 * these values for XML serialization and property-grid editing and computes nothing from them.
 */
using MemberwiseEqualityW2;
using VReport;
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Xml.Serialization;
using RepGestionBase;
using DocumentObjet;
using System.Drawing.Design;

using static ManagedReports.DataConnectors.ConnectorDesc;
using CustomReports.Editor;


namespace CustomReports.Description
{
    /// <summary>
    /// Bloc de rapport personnalisé pour des cellules groupées en colonnes
    /// </summary>
    [TypeConverter(typeof(CustomReportPropertyGridConverter<CustomReportCellGrouping>))]
    [Editor(typeof(NullifiableValueUITypeEditor<CustomReportCellGrouping>), typeof(UITypeEditor))]
    public class CustomReportCellGrouping
    {
    	/// <summary>
    	/// Starts as "", and the setter turns null into "", so after any assignment through Id,
    	/// ToString returns "" rather than null.
    	/// </summary>
    	internal string _Id = "";
        /// <summary>
        /// Written as an XML attribute, unlike the other settings, which are elements.
        /// </summary>
        [XmlAttribute("id")]
        [DefaultValueAttribute("")]
        [CategoryAttribute("Logique de rendu")]
        [DisplayNameAttribute("Identifiant")]
        public string Id { get { return _Id; } set { _Id = value; if (_Id == null) _Id = ""; } }

        internal bool _AutoPlacement;
        [XmlElement("auto-placement")]
        [DefaultValueAttribute(false)]
        [CategoryAttribute("Style")]
        [DisplayNameAttribute("Placement automatique des cellules")]
        [DescriptionAttribute("Trouve une distribution automatique et équilibrée des cellules sur la place disponible")]
        public bool AutoPlacement { get { return _AutoPlacement; } set { _AutoPlacement = value; } }

        internal double _HSpace = 0;
        [XmlElement("horizontal-space")]
        [DefaultValueAttribute(0)]
        [CategoryAttribute("Style")]
        [DisplayNameAttribute("Espacement horizontal")]
        public double HSpace{ get { return _HSpace; } set { _HSpace = value; } }

        /// <summary>
        /// Defaults to -1, which is below any valid index.
        /// </summary>
        internal int _ComplementIndex = -1;
        [XmlElement("complement-index")]
        [DefaultValueAttribute(-1)]
        [CategoryAttribute("Style")]
        [DisplayNameAttribute("Index de la colonne à étendre en cas de placement automatique")]
        public int ComplementIndex{ get { return _ComplementIndex; } set { _ComplementIndex = value; } }

        internal bool _RightAlign;
        [XmlElement("right-align")]
        [DefaultValueAttribute(false)]
        [CategoryAttribute("Style")]
        [DisplayNameAttribute("Aligner le placement à droite en cas de placement automatique")]
        public bool RightAlign { get { return _RightAlign; } set { _RightAlign = value; } }
        
        internal bool _PolarisStyle;
        [XmlElement("polaris-style")]
        [DefaultValueAttribute(false)]
        [CategoryAttribute("Style")]
        [DisplayNameAttribute("Appliquer le style Polaris")]
        public bool PolarisStyle { get { return _PolarisStyle; } set { _PolarisStyle = value; } }

        /// <summary>
        /// The label is the Id alone, and it is empty when the Id is unset.
        /// </summary>
        public override string ToString()
        {
        	return _Id;
        }

    }
}

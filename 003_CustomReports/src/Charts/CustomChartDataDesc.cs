/*
 * Describes one chart series as an XML-serializable object that is edited in a property grid. Each
 * public property only reads and writes a matching internal field, so code in the same assembly
 * can also use the fields directly, as CustomChartDesc.Clean does with _Enabled and _Field. The
 * color lives in a single field, _ForeColor, but is exposed twice: as a Color for the editor and
 * as text for XML, converted through CRElement. ToString gives the grid a label built from the
 * series field and falls back to a fixed text when that label is empty.
 */
using System;
using System.ComponentModel;
using CustomReports.Description;
using CustomReports.Editor;
using static ManagedReports.DataConnectors.ConnectorDesc;
using System.Drawing.Design;
using System.Xml.Serialization;
using ManagedReports;
using TemplateObjet;
using VReport;
using System.Drawing;

namespace CustomReports.Charts
{
	[TypeConverter(typeof(CustomReportPropertyGridConverter<CustomChartDataDesc>))]
	[Editor(typeof(NullifiableValueUITypeEditor<CustomChartDataDesc>), typeof(UITypeEditor))]
	public class CustomChartDataDesc
	{
		#region Members

		/// <summary>
		/// Each field's start value matches the DefaultValue attribute on its property.
		/// XmlSerializer skips a property whose value equals its DefaultValue, and a missing
		/// element leaves the start value in place. If one of the two is changed without the other,
		/// a saved value can come back different when it is read.
		/// </summary>
		internal bool _Enabled = true;
		internal bool _Animate = true;
		internal bool _DontStack = false;
		internal bool _Shadow = true;
		internal bool _Fill = false;
		/// <summary>
		/// Any int is accepted; nothing here limits it to a percentage range.
		/// </summary>
		internal int _FillAlpha = 0;
		internal CCDateSmoothing _DateSmoothing = CCDateSmoothing.NoSmoothing;
		/// <summary>
		/// Starts as Transparent, while ForeColorStr declares the text "auto" as its default. The
		/// color is therefore left out of the XML only when Color2Text returns exactly that text.
		/// </summary>
		internal Color _ForeColor = Color.Transparent;
		internal CCSerieTypes _Kind = CCSerieTypes.SmoothedLine;
		internal CCMarkerTypes _MarkerKind = CCMarkerTypes.None;
		/// <summary>
		/// A null field means the series has no data. Clean drops such a series, and ToString then
		/// relies on whatever FieldToString returns.
		/// </summary>
		internal Field _Field = null;
		internal double _MarkerSize = 9.0;
		internal double _LineWidth = 2.5;

		#endregion Members

		[XmlElement("enabled")]
		[DefaultValue(true)]
		[Category("Donnée")]
		[DisplayName("Activé")]
		[Description("Rendre cette série")]
		public bool Enabled
		{
			get { return this._Enabled; }
			set { this._Enabled = value; }
		}

		[XmlElement("animate")]
		[DefaultValue(true)]
		[Category("Général")]
		[DisplayName("Série animée")]
		[Description("Définit si la série doit être animée lors de sa réactualisation ou de son dessin")]
		public bool Animate
		{
			get { return this._Animate; }
			set { this._Animate = value; }
		}

		[XmlElement("not-stack")]
		[DefaultValue(false)]
		[Category("Général")]
		[DisplayName("Ne pas empiler cette série")]
		[Description("Si le graphique prévoit l'empilement des séries, spécifie que celle-ci ne doit quand même pas être empilée")]
		public bool DontStack
		{
			get { return this._DontStack; }
			set { this._DontStack = value; }
		}

		[XmlElement("shadow")]
		[DefaultValue(true)]
		[Category("Style")]
		[DisplayName("Ombre")]
		[Description("Faire apparaître une ombre pour cette série")]
		public bool Shadow
		{
			get { return this._Shadow; }
			set { this._Shadow = value; }
		}

		[XmlElement("fill")]
		[DefaultValue(false)]
		[Category("Style")]
		[DisplayName("Remplissage")]
		[Description("S'il s'agit d'une ligne, doit-elle être rempli jusqu'à la base ?")]
		public bool Fill
		{
			get { return this._Fill; }
			set { this._Fill = value; }
		}

		[XmlElement("fill-alpha")]
		[DefaultValue(0)]
		[Category("Style")]
		[DisplayName("Remplissage (transparence)")]
		[Description("Si nous avons du remplissage, avec quel pourcentage de transparence ?")]
		public int FillAlpha
		{
			get { return this._FillAlpha; }
			set { this._FillAlpha = value; }
		}

		[XmlElement("date-smoothing")]
		[DefaultValue(CCDateSmoothing.NoSmoothing)]
		[Category("Général")]
		[DisplayName("Lissage des données de date")]
		[Description("Quand l'entité est une date, doit-on lisser pour obtenir une valeur par jour, semaine, mois ou année ?")]
		public CCDateSmoothing DateSmoothing
		{
			get { return this._DateSmoothing; }
			set { this._DateSmoothing = value; }
		}

		/// <summary>
		/// This is the serialized form of the same _ForeColor that ForeColor edits, so the two
		/// always agree. ForeColor is XmlIgnore, and this property is hidden from the grid.
		/// </summary>
		[XmlElement("color")]
		[DefaultValue("auto")]
		[Browsable(false)]
        public string ForeColorStr
        {
            get { return CRElement.Color2Text(this._ForeColor); }
            set { this._ForeColor = CRElement.Text2Color(value); }
        }

		[XmlIgnore]
		[Category("Style")]
		[DisplayName("Couleur")]
		[Editor(typeof(ColorEditor), typeof(UITypeEditor))]
		public Color ForeColor
		{
			get { return this._ForeColor; }
			set { this._ForeColor = value; }
		}

		[XmlElement("shape")]
		[DefaultValue(CCSerieTypes.SmoothedLine)]
		[Category("Style")]
		[DisplayName("Type de série")]
		public CCSerieTypes Kind
		{
			get { return this._Kind; }
			set { this._Kind = value; }
		}

		[XmlElement("marker-type")]
		[DefaultValue(CCMarkerTypes.None)]
		[Category("Style")]
		[DisplayName("Marqueur de données")]
		public CCMarkerTypes MarkerKind
		{
			get { return this._MarkerKind; }
			set { this._MarkerKind = value; }
		}

		[XmlElement("marker-size")]
		[DefaultValue(9.0)]
		[Category("Style")]
		[DisplayName("Marqueur (taille)")]
		[Description("Taille du marqueur, en pixel")]
		public double MarkerSize
		{
			get { return this._MarkerSize; }
			set { this._MarkerSize = value; }
		}

		[XmlElement("line-width")]
		[DefaultValue(2.5)]
		[Category("Style")]
		[DisplayName("Epaisseur du trait")]
		[Description("")]
		public double LineWidth
		{
			get { return this._LineWidth; }
			set { this._LineWidth = value; }
		}

		[XmlElement("field")]
		[DefaultValue(null)]
		[Category("Données")]
		[DisplayName("Donnée")]
		[TypeConverter(typeof(CustomReportPropertyGridConverter<Field>))]
		[Editor(typeof(FieldUITypeEditor), typeof(UITypeEditor))]
		public Field Field
		{
			get { return this._Field; }
			set { this._Field = value; }
		}

		/// <summary>
		/// A non-empty result from FieldToString is returned unchanged. An empty string is replaced
		/// by a fixed placeholder label, so the grid never shows a blank entry.
		/// </summary>
		public override string ToString()
		{
			string s = "";
			s = CRItem.FieldToString(this._Field);
			if(s != "")
				return s;
			return "Vide";
		}
	}
}

/*
 * CRItem describes one visual cell of a custom report: its margins, font, colours, borders, the
 * constant text or data fields it renders and how a detail is fetched for those fields. Public
 * properties carry the XML names and property-grid metadata, and each one reads or writes an
 * internal backing field; colours appear twice, as strings for XML and as Color values for the
 * grid editor. Cleanup takes build arguments, applies preset styles for special item kinds and
 * resolves static variables in the texts before calling the base class. Check fills in a missing
 * height, CollectFields hands the item's fields to a caller's list, and ToString builds a label
 * from the texts and fields.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;

using LoadResources;
using ManagedReports;
using ManagedReports.Elements;
using static ManagedReports.DataConnectors.ConnectorDesc;
using TemplateObjet.ParamsControl;

namespace CustomReports.Description
{
	[Serializable]
	public class CRItem : CRElement
	{
		/// <summary>
		/// Starts at 1, the same value declared by the DefaultValue attribute on HMargins, while
		/// the vertical margin starts at 0.
		/// </summary>
		internal double _HMargins = 1;

		internal double _VMargins;

		internal double _MinWidth;

		internal string _AutoPlacement;

		internal double _FontSizeModifier;

		internal string _FontName;

		internal CRFontStyle _TextStyle;

		internal const string TEST_FOR_HEIGHT = "Ég";

		internal bool _AutoReturn;
        internal bool _AutoReturnbloque;

		internal CRTextTransformation _TextTransform;

		internal Color _TextColor = Color.Transparent;

		internal Color _BackColor = Color.Transparent;

		internal Color _AltDetailBackColor = Color.Transparent;

		internal CRBorder _TopBorder;

		internal CRBorder _BottomBorder;

		internal CRBorder _LeftBorder;

		internal CRBorder _RightBorder;

		internal CRBorder _FullBorder;

		internal CRBorder _Separator;

		internal double _SeparatorDecay;

		internal CRItemKind _ItemKind;

		internal LocalizableString _Text;

		internal CustomReportField[] _Fields;

		internal LocalizableString _CompositionText;

		internal DetailField _DetailField;

		internal string _DetailKeysSQL;

		/// <summary>
		/// Derived state with no setter of its own: recomputed by both the Text and CompositionText
		/// setters, so it reflects whichever of the two was assigned last.
		/// </summary>
		internal bool _SpecialData;

		/// <summary>
		/// Starts as MiddleCenter, matching the DefaultValue attribute on Align.
		/// </summary>
		internal System.Drawing.ContentAlignment _Align = System.Drawing.ContentAlignment.MiddleCenter;

		internal override CustomReportTypeElement TypeOfElement
		{
			get
			{
				return CustomReportTypeElement.Item;
			}
		}

		[XmlElement("h-margins")]
		[DefaultValue(1)]
		[Category("Dimensions")]
		[DisplayName("Marges horizontales")]
		public double HMargins
		{
			get
			{
				return _HMargins;
			}
			set
			{
				_HMargins = value;
			}
		}

		[XmlElement("v-margins")]
		[DefaultValue(0)]
		[Category("Dimensions")]
		[DisplayName("Marges verticales")]
		public double VMargins
		{
			get
			{
				return _VMargins;
			}
			set
			{
				_VMargins = value;
			}
		}

		[XmlElement("min-width")]
		[DefaultValue(0)]
		[Category("Dimensions")]
		[DisplayName("Largeur minimale")]
		[Description("Dans le cas où cet élément serait impliqué dans un positionnement automatique, mettre 0 pour exclure ce champ du positionnement automatique, ou mettre sa taille minimale")]
		public double MinWidth
		{
			get
			{
				return _MinWidth;
			}
			set
			{
				_MinWidth = value;
			}
		}

		[XmlElement("auto-placement")]
		[DefaultValue((string)null)]
		[Category("Style")]
		[DisplayName("Placement automatique")]
		[Description("Spécifier un id de placement automatique ici pour calculer ou aligner les éléments sur un placement automatique")]
		public string AutoPlacement
		{
			get
			{
				return _AutoPlacement;
			}
			set
			{
				_AutoPlacement = value;
			}
		}

		[XmlElement("font-size")]
		[DefaultValue(0)]
		[Category("Style")]
		[DisplayName("Modificateur de taille de police")]
		public double FontSizeModifier
		{
			get
			{
				return _FontSizeModifier;
			}
			set
			{
				_FontSizeModifier = value;
			}
		}

		[XmlElement("font")]
		[DefaultValue((string)null)]
		[Category("Style")]
		[DisplayName("Police de caractère à utiliser")]
		[Editor(typeof(FontNameEditor), typeof(UITypeEditor))]
		public string FontName
		{
			get
			{
				return _FontName;
			}
			set
			{
				_FontName = value;
			}
		}

		[XmlElement("style")]
		[DefaultValue(CRFontStyle.Normal)]
		[Category("Style")]
		[DisplayName("Style de texte")]
		public CRFontStyle TextStyle
		{
			get
			{
				return _TextStyle;
			}
			set
			{
				_TextStyle = value;
			}
		}

		[XmlElement("auto-return")]
		[DefaultValue((bool)false)]
		[Category("Style")]
		[DisplayName("Retour à la ligne automatique")]
		public bool AutoReturn
		{
			get
			{
				return _AutoReturn;
			}
			set
			{
				_AutoReturn = value;
			}
		}
        [XmlElement("auto-return-bloque")]
        [DefaultValue((bool)false)]
        [Category("Style")]
        [DisplayName("Agrandir le block lors d'un retour à la ligne automatique")]
        public bool AutoReturnbloque
        {
            get
            {
                return _AutoReturnbloque;
            }
            set
            {
                _AutoReturnbloque = value;
            }
        }


		[XmlElement("text-transform")]
		[DefaultValue(CRTextTransformation.None)]
		[Category("Style")]
		[DisplayName("Transformation")]
		public CRTextTransformation TextTransform
		{
			get
			{
				return _TextTransform;
			}
			set
			{
				_TextTransform = value;
			}
		}

		/// <summary>
		/// XML form of _TextColor, converted both ways by the CRElement helpers; TextColor is
		/// marked XmlIgnore and edits the same field in the grid, so both views always agree.
		/// </summary>
		[XmlElement("color")]
		[DefaultValue("auto")]
		[Browsable(false)]
		public string TextColorStr
		{
			get
			{
				return CRElement.Color2Text(_TextColor);
			}
			set
			{
				_TextColor = CRElement.Text2Color(value);
			}
		}

		[XmlElement("bgcolor")]
		[DefaultValue("auto")]
		[Browsable(false)]
		public string BackColorStr
		{
			get
			{
				return CRElement.Color2Text(_BackColor);
			}
			set
			{
				_BackColor = CRElement.Text2Color(value);
			}
		}

		[XmlElement("bgdcolor")]
		[DefaultValue("auto")]
		[Browsable(false)]
		public string AltDetailBackColorStr
		{
			get
			{
				return CRElement.Color2Text(_AltDetailBackColor);
			}
			set
			{
				_AltDetailBackColor = CRElement.Text2Color(value);
			}
		}

		[XmlElement("top-border")]
		[Category("Style")]
		[DisplayName("Bordure en haut")]
		[DefaultValue((string)null)]
		public CRBorder TopBorder
		{
			get
			{
				return _TopBorder;
			}
			set
			{
				_TopBorder = value;
			}
		}

		[XmlElement("bottom-border")]
		[Category("Style")]
		[DisplayName("Bordure en bas")]
		[DefaultValue((string)null)]
		public CRBorder BottomBorder
		{
			get
			{
				return _BottomBorder;
			}
			set
			{
				_BottomBorder = value;
			}
		}

		[XmlElement("left-border")]
		[Category("Style")]
		[DisplayName("Bordure à gauche")]
		[DefaultValue((string)null)]
		public CRBorder LeftBorder
		{
			get
			{
				return _LeftBorder;
			}
			set
			{
				_LeftBorder = value;
			}
		}

		[XmlElement("right-border")]
		[Category("Style")]
		[DisplayName("Bordure à droite")]
		[DefaultValue((string)null)]
		public CRBorder RightBorder
		{
			get
			{
				return _RightBorder;
			}
			set
			{
				_RightBorder = value;
			}
		}

		[XmlElement("full-border")]
		[Category("Style")]
		[DisplayName("Bordure")]
		[DefaultValue((string)null)]
		public CRBorder FullBorder
		{
			get
			{
				return _FullBorder;
			}
			set
			{
				_FullBorder = value;
			}
		}

		[XmlElement("separator")]
		[Category("Style")]
		[DisplayName("Séparateur vertical")]
		[DefaultValue((string)null)]
		public CRBorder Separator
		{
			get
			{
				return _Separator;
			}
			set
			{
				_Separator = value;
			}
		}

		[XmlElement("separator-decay")]
		[DefaultValue(0)]
		[Category("Style")]
		[DisplayName("Distance au séparateur")]
		[Description("Dans le cas où cet élément utilise une séparation verticale, distance avec cette séparation (à droite)")]
		public double SeparatorDecay
		{
			get
			{
				return _SeparatorDecay;
			}
			set
			{
				_SeparatorDecay = value;
			}
		}

		[XmlIgnore]
		[Category("Style")]
		[DisplayName("Couleur de texte")]
		[Editor(typeof(ColorEditor), typeof(UITypeEditor))]
		public Color TextColor
		{
			get
			{
				return _TextColor;
			}
			set
			{
				_TextColor = value;
			}
		}

		[XmlIgnore]
		[Category("Style")]
		[DisplayName("Couleur de fond")]
		[Editor(typeof(ColorEditor), typeof(UITypeEditor))]
		public Color BackColor
		{
			get
			{
				return _BackColor;
			}
			set
			{
				_BackColor = value;
			}
		}

		[XmlIgnore]
		[Category("Style")]
		[DisplayName("Couleur de fond alternative des détails")]
		[Editor(typeof(ColorEditor), typeof(UITypeEditor))]
		public Color AltDetailBackColor
		{
			get
			{
				return _AltDetailBackColor;
			}
			set
			{
				_AltDetailBackColor = value;
			}
		}

		[XmlElement("item-kind")]
		[DefaultValue(CRItemKind.Common)]
		[Category("Style")]
		[DisplayName("Type d'élément visuel")]
		[Description("Indique au moteur de rapport de quel type d'élément il s'agit. En conséquence, le moteur remplacera certaines propriétés par des propriétés automatiques (police, couleur, ...)")]
		public CRItemKind ItemKind
		{
			get
			{
				return _ItemKind;
			}
			set
			{
				_ItemKind = value;
			}
		}

		[XmlElement("text")]
		[DefaultValue((string)null)]
		[Category("Données")]
		[DisplayName("Texte")]
		[Description("Constante texte à utiliser quand il n'y a pas de données ou que cette dernière renvoi la valeur vide.\nNotez les constantes spéciales suivantes : {{RANK}}, {{PAGE_NUM}}, {{PAGE_TOTAL}}, {{LICENCE_ID}}, {{POLARIS}}, {{DRAFT}}")]
		public LocalizableString Text
		{
			get
			{
				return _Text;
			}
			// Besides storing the value, flags the item as holding special data when the
			// translated text contains "{{", as in "Page {{PAGE_NUM}}"; a null text clears the
			// flag, even if CompositionText had set it.
			set
			{
				_Text = value;
				if (_Text != null)
				{
					_SpecialData = _Text.Translate().Contains("{{");
				}
				else
				{
					_SpecialData = false;
				}
			}
		}

		[XmlElement("field")]
		[DefaultValue((string)null)]
		[Category("Données")]
		[DisplayName("Données")]
		public CustomReportField[] Fields
		{
			get
			{
				return _Fields;
			}
			set
			{
				_Fields = value;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public Field FirstField
		{
			// Returns null for both a null and an empty array, so callers need one null check;
			// otherwise the first entry, typed as the base Field.
			get
			{
				if (_Fields == null || _Fields.Length == 0)
				{
					return null;
				}
				return _Fields[0];
			}
		}

		[XmlElement("composition-text")]
		[DefaultValue((string)null)]
		[Category("Données")]
		[DisplayName("Composition")]
		[Description("Texte à trou à utiliser pour rendre les données")]
		public LocalizableString CompositionText
		{
			get
			{
				return _CompositionText;
			}
			// Same rule as the Text setter: it overwrites _SpecialData, so when both texts are set
			// only the one assigned last decides the flag.
			set
			{
				_CompositionText = value;
				if (_CompositionText != null)
				{
					_SpecialData = _CompositionText.Translate().Contains("{{");
				}
				else
				{
					_SpecialData = false;
				}
			}
		}

		[XmlElement("detail-by")]
		[DefaultValue((string)null)]
		[Category("Données")]
		[DisplayName("Obtenir un détail")]
		[TypeConverter(typeof(CustomReports.Editor.CustomReportPropertyGridConverter<DetailField>))]
		[Editor(typeof(CustomReports.Editor.FieldUITypeEditor), typeof(UITypeEditor))]
		public DetailField DetailField
		{
			get
			{
				return _DetailField;
			}
			set
			{
				_DetailField = value;
			}
		}

		[XmlElement("detail-by-keys-sql")]
		[DefaultValue((string)null)]
		[Category("Données")]
		[DisplayName("Obtenir un détail (requête clés)")]
		public string DetailKeysSQL
		{
			get
			{
				return _DetailKeysSQL;
			}
			set
			{
				_DetailKeysSQL = value;
			}
		}

		[XmlElement("align")]
		[DefaultValue(System.Drawing.ContentAlignment.MiddleCenter)]
		[Category("Style")]
		[DisplayName("Disposition")]
		[Description("Disposition du texte dans l'élément")]
		[Editor(typeof(ContentAlignmentEditor), typeof(UITypeEditor))]
		public System.Drawing.ContentAlignment Align
		{
			get
			{
				return _Align;
			}
			set
			{
				_Align = value;
			}
		}

		[Browsable(false)]
		public bool SpecialData
		{
			get
			{
				return _SpecialData;
			}
		}

		public CRItem()
		{
		}

		/// <summary>
		/// Label order: the translated field name, then the linked element's name, then the name
		/// found in the selector library by UID, and finally the raw UID. The chosen label is then
		/// passed as argument {0} to the ResultRewriting format. For example, with an empty name,
		/// no element, a UID of "X" missing from the library and a rewriting of "Total {0}", the
		/// result is "Total X". A null field gives "".
		/// </summary>
		internal static string FieldToString(Field field)
		{
			ManagedReports.Elements.EMElementLibrary eMElementLibrary = CustomReports.Editor.FieldSelector.Library;
			string result = "";
			if (field != null)
			{
				string text = "";
				if (field.Name != null)
				{
					text = field.Name.Translate();
				}
				if (text == "")
				{
					if (field.Element != null)
					{
						text = field.Element.Name.Translate();
					}
					else if (eMElementLibrary != null && field.UID != "" && field.UID != null && eMElementLibrary[field.UID] != null)
					{
						text = eMElementLibrary[field.UID].Name.Translate();
					}
					else
					{
						text = field.UID;
					}
				}
				if (field.ResultRewriting != null)
				{
					result = string.Format(field.ResultRewriting.ToString(), text);
				}
				else
				{
					result = text;
				}
			}
			return result;
		}

		/// <summary>
		/// For a non-zero item kind, the three preset kinds (Title, ColumnTitle, SubcolumnTitle)
		/// overwrite the designer's background, text colour, style, font, size modifier and full
		/// border with fixed values or values read from user params; any other kind leaves them
		/// untouched.
		/// </summary>
		public override void Cleanup(CustomReports.Data.CustomBuildArgs args)
		{
			if (_ItemKind != 0)
			{
				IParamsValues userParams = args.Context.UserParams;
				switch (_ItemKind)
				{
				case CRItemKind.Title:
					_BackColor = userParams.GetColor("VReport_BackColorTitle");
					_TextColor = Color.Black;
					_TextStyle = CRFontStyle.Bold;
					// Title takes the user's title font name and a +4 size modifier, while the
					// column kinds clear the font name and use 0 or -1.
					_FontName = userParams.GetFont("VReport_TitleFont").Name;
					_FontSizeModifier = 4.0;
					// A new border object is created for each preset item, so no CRBorder instance
					// is shared between items.
					_FullBorder = new CRBorder();
					_FullBorder._Color = Color.Black;
					_FullBorder._Thick = 2.0;
					break;
				case CRItemKind.ColumnTitle:
					_BackColor = userParams.GetColor("VReport_BackColorHeader");
					_TextColor = Color.Black;
					_TextStyle = CRFontStyle.Bold;
					_FontName = "";
					_FontSizeModifier = 0.0;
					_FullBorder = new CRBorder();
					_FullBorder._Color = Color.Black;
					_FullBorder._Thick = 2.0;
					break;
				case CRItemKind.SubcolumnTitle:
					_BackColor = userParams.GetColor("VReport_BackColorSubHeader");
					_TextColor = Color.Black;
					_TextStyle = CRFontStyle.Bold;
					_FontName = "";
					_FontSizeModifier = -1.0;
					_FullBorder = new CRBorder();
					_FullBorder._Color = Color.Black;
					_FullBorder._Thick = 1.0;
					break;
				}
			}
			if (_Text != null)
			{
				// Assigns through the property rather than the field so that _SpecialData is
				// recomputed after static variables are resolved. Because CompositionText is
				// handled next, its result decides the flag when both texts exist.
				Text = _Text.Do((LocalizableString.LocalizableStringElement elt) => args.Report.ResolveStaticSuperVars(args, elt.T, true));
			}
			if (_CompositionText != null)
			{
				CompositionText = _CompositionText.Do((LocalizableString.LocalizableStringElement elt) => args.Report.ResolveStaticSuperVars(args, elt.T, true));
			}
			// The base cleanup runs last, after this item's own fields have been restyled and
			// resolved.
			base.Cleanup(args);
		}

		/// <summary>
		/// Display label. With no fields it is the text, or "Vide" if there is none. With several
		/// fields it is "Composition de " followed by the field labels, skipping null entries, or
		/// "Vide" when every entry is null. With one field it joins text and label with " + ", or
		/// returns whichever of them is present.
		/// </summary>
		public override string ToString()
		{
			if (_Fields == null || _Fields.Length == 0)
			{
				if (_Text != null)
				{
					return _Text.ToString();
				}
			}
			else
			{
				// Example: two fields labelled "A" and "B" give "Composition de A, B"; a separator
				// is added only once the builder already holds a label.
				if (_Fields.Length > 1)
				{
					StringBuilder stringBuilder = new StringBuilder();
					CustomReportField[] fields = _Fields;
					foreach (CustomReportField customReportField in fields)
					{
						if (customReportField != null)
						{
							if (stringBuilder.Length != 0)
							{
								stringBuilder.Append(", ");
							}
							stringBuilder.Append(FieldToString(customReportField));
						}
					}
					if (stringBuilder.Length == 0)
					{
						return "Vide";
					}
					stringBuilder.Insert(0, "Composition de ");
					return stringBuilder.ToString();
				}
				// The single-field case: FieldToString returns "" for a null entry, so the
				// fallbacks below still apply.
				string text = FieldToString(_Fields[0]);
				if (_Text != null && text != "")
				{
					return _Text.ToString() + " + " + text;
				}
				if (text != "")
				{
					return text;
				}
				if (_Text != null)
				{
					return _Text.ToString();
				}
			}
			return "Vide";
		}

		/// <summary>
		/// Before adding each field, this item's DetailField and DetailKeysSQL are written onto it.
		/// The field objects themselves are modified and then added to the caller's list, not
		/// copied.
		/// </summary>
		internal override void CollectFields(List<Field> fields)
		{
			if (_Fields != null)
			{
				CustomReportField[] fields2 = _Fields;
				foreach (CustomReportField customReportField in fields2)
				{
					customReportField.DetailBy = _DetailField;
					customReportField.CustomDetailSQLForKeys = _DetailKeysSQL;
					fields.Add(customReportField);
				}
			}
		}

		/// <summary>
		/// A height is filled in only when top or bottom is missing and no height is set. A
		/// positive Height argument is used as is; otherwise the default line height plus both
		/// vertical margins is used. For example, a default line height of 5 and VMargins of 1 give
		/// "7". The value is stored as a string, and the base check runs afterwards on the
		/// completed item.
		/// </summary>
		public override void Check(CustomReportDesc workDescription, double defaultLineHeight, double Height)
		{
			if (_Top == "" || _Bottom == "" || _Top == null || _Bottom == null)
			{
				if (_Height == "" || _Height == null)
				{
					if (Height > 0.0)
					{
						_Height = Height.ToString();
					}
					else
					{
						_Height = (defaultLineHeight + VMargins * 2.0).ToString();
					}
				}
			}
			base.Check(workDescription, defaultLineHeight, Height);
		}
	}
}

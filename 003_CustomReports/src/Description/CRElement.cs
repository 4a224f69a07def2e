/*
 * Abstract base for a report element. It holds placement anchors and sizes as unit strings, plus a
 * rotation, an enabled flag and the Ids of a display condition and of conditional styles, all
 * stored in XML and shown in a property grid. Check fills in missing anchors, and
 * EstimateAutoHeight derives the bottom edge from them. InitConditionals turns the condition and
 * style Ids into object references by searching the report's arrays. Text2Color and Color2Text
 * convert colors to and from their stored text.
 */
using MemberwiseEqualityW2;
using VReport;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Xml.Serialization;
using RepGestionBase;
using DocumentObjet;
using System.Drawing.Design;
using static ManagedReports.DataConnectors.ConnectorDesc;
using CustomReports.Editor;

using PdfSharp.Drawing;
using System.Drawing;

using CustomReports.Data;
using CustomReports.Drawing;

namespace CustomReports.Description
{
    [TypeConverter(typeof(CustomReportPropertyGridConverter<CRElement>))]
    public abstract class CRElement : IEnableable
    {
    	internal double _Rotation = 0;
        [XmlElement("rotation")]
        [DefaultValueAttribute(0)]
        [CategoryAttribute("Placement")]
        [DisplayNameAttribute("Rotation")]
        public double Rotation { get { return _Rotation; } set { _Rotation = value; } }
          
        /// <summary>
        /// Anchors and sizes are strings converted by CustomReportFormater.ToUnit. An empty string
        /// means unset, and Check and EstimateAutoHeight test for exactly that.
        /// </summary>
        internal string _Left = "";
        [XmlElement("left")]
        [DefaultValueAttribute("")]
        [CategoryAttribute("Placement")]
        [DisplayNameAttribute("Gauche")]
        public string Left { get { return _Left; } set { _Left = value; } }

        internal string _Right = "";
        [XmlElement("right")]
        [DefaultValueAttribute("")]
        [CategoryAttribute("Placement")]
        [DisplayNameAttribute("Droite")]
        public string Right { get { return _Right; } set { _Right = value; } }
            
        internal string _Top = "";
        [XmlElement("top")]
        [DefaultValueAttribute("")]
        [CategoryAttribute("Placement")]
        [DisplayNameAttribute("Haut")]
        public string Top { get { return _Top; } set { _Top = value; } }
        
        internal string _Bottom = "";
        [XmlElement("bottom")]
        [DefaultValueAttribute("")]
        [CategoryAttribute("Placement")]
        [DisplayNameAttribute("Bas")]
        public string Bottom { get { return _Bottom; } set { _Bottom = value; } }
        
        internal string _Width = "";
        [XmlElement("width")]
        [DefaultValueAttribute("")]
        [CategoryAttribute("Dimensions")]
        [DisplayNameAttribute("Largeur")]
        public string Width { get { return _Width; } set { _Width = value; } }
        
        internal string _Height = "";
        [XmlElement("height")]
        [DefaultValueAttribute("")]
        [CategoryAttribute("Dimensions")]
        [DisplayNameAttribute("Hauteur")]
        public string Height { get { return _Height; } set { _Height = value; } }
        
        internal string _ForShowUseCondition;
        [XmlElement("for-show-use-condition")]
        [DefaultValueAttribute(null)]
        [CategoryAttribute("Données")]
        [DisplayNameAttribute("Condition d'affichage")]
        [DescriptionAttribute("Inscrire ici l'identifiant de la condition à utiliser pour l'affichage de cet élément")]
        public string ForShowUseCondition { get { return _ForShowUseCondition; } set { _ForShowUseCondition = value; } }
        
        internal string _ForStyleUseCondition;
        [XmlElement("for-style-use-condition")]
        [DefaultValueAttribute(null)]
        [CategoryAttribute("Style")]
        [DisplayNameAttribute("Style d'affichage conditionnel")]
        [DescriptionAttribute("Inscrire ici les identifiants des styles conditionnels à utiliser, séparés par des virgules, pour l'affichage de cet élément")]
        public string ForStyleUseCondition { get { return _ForStyleUseCondition; } set { _ForStyleUseCondition = value; } }

        internal bool _Enabled = true;
        [XmlElement("enabled")]
        [DefaultValueAttribute(true)]
        [CategoryAttribute("Logique de rendu")]
        [DisplayNameAttribute("Activé")]
        [DescriptionAttribute("Activer ou désactiver rapidement le rendu de cet élément")]
        public bool Enabled { get { return _Enabled; } set { _Enabled = value; } }
        
        /// <summary>
        /// Each subclass reports its kind here, and the constructor copies it into _TypeOfElement.
        /// </summary>
        internal abstract CustomReportTypeElement TypeOfElement { get; }

        internal CustomReportTypeElement _TypeOfElement;
        
        internal CRCondition _UseCondition;
        internal CRConditionalStyle[] _CdtStyles;
        /// <summary>
        /// The abstract getter runs from the base constructor, before the subclass constructor
        /// body, so an override must not depend on fields that the subclass constructor sets.
        /// </summary>
        public CRElement()
        {
        	this._TypeOfElement = this.TypeOfElement;
        }
        
        public virtual void Cleanup(CustomBuildArgs args)
        {
        }
        
        public virtual void ExecuteCallBackOnElements(CustomReportDesc.OnElementEventHandler callback)
        {
            // The base element visits only itself.
            callback(this);
        }
        
        /// <summary>
        /// Fills missing anchors: with no left or right, left becomes "0"; with one side and no
        /// width, the missing side becomes "0". The vertical height falls back to Height if above 0, else to
        /// defaultLineHeight.
        /// </summary>
        public virtual void Check(CustomReportDesc workDescription, double defaultLineHeight, double Height)
        {
			// Nulls become empty strings first, so every later test against "" treats them as
			// unset.
			if (this._Left == null) this._Left = "";
			if (this._Right == null) this._Right = "";
			if (this._Top == null) this._Top = "";
			if (this._Bottom == null) this._Bottom = "";
        	if (this._Left == "" && this._Right == "") this._Left = "0";
        	// Example: Left "10", Right "" and Width "" set Right to "0"; with Width "40", nothing
        	// changes.
        	if (this._Left == "" || this._Right == "") { if (this._Width == "") { if (this._Left == "") this._Left = "0"; else this._Right = "0"; } }
        	if (this._Top == "" && this._Bottom == "") this._Top = "0";
        	// Example: Top "5", Bottom "" and Height "", with the Height argument 0 and
        	// defaultLineHeight 12, set _Height to "12".
        	if (this._Top == "" || this._Bottom == "") { if (this._Height == "") { if (Height > 0) this._Height = Height.ToString(); else this._Height = defaultLineHeight.ToString(); } }
        }
        
        /// <summary>
        /// Returns the element's lowest edge. When Bottom is empty or "0" and Height is set, it is
        /// Top plus Height (Top "2" and Height "5" give 7); otherwise it is the converted Bottom.
        /// </summary>
        public virtual double EstimateAutoHeight()
        {
        	double ret = 0;
        	if ((_Bottom == "" || _Bottom == "0") && _Height != "" && _Height != "0")
    		{
    			ret = CustomReportFormater.ToUnit(this._Top, 0)
             		+ CustomReportFormater.ToUnit(this._Height, 0);
    		}
    		else
    		{
    			ret = CustomReportFormater.ToUnit(this._Bottom, 0);
    		}
    		return ret;
        }

        
        /// <summary>
        /// Resolves the display condition Id into _UseCondition, which is null when the Id is empty
        /// or unknown. It resolves the comma-separated style Ids into _CdtStyles: each Id is
        /// trimmed, matched exactly to the first style with that Id, and skipped if unknown.
        /// </summary>
        internal void InitConditionals(CRCondition[] conditions, CRConditionalStyle[] conditionalStyles)
        {
            _UseCondition = CRCondition.FetchCondition(conditions, _ForShowUseCondition);
            if (_ForStyleUseCondition != null && _ForStyleUseCondition != "")
            {
            	List<CRConditionalStyle> cstyles = new List<CRConditionalStyle>();
            	foreach (string idstyle in _ForStyleUseCondition.Split(','))
            	{
            		string id = idstyle.Trim();
            		if (id != "")
            		{
            			CRConditionalStyle style = null;
            			if (conditionalStyles != null)
            			{
            				foreach (CRConditionalStyle s in conditionalStyles)
            				{
            					if (s._Id == id)
            					{
            						style = s;
            						break;
            					}
            				}
            			}
            			if (style != null)
            			{
            				// The style resolves its own condition first; a style whose condition
            				// is not found is left out.
            				style.InitConditionals(conditions);
            				if (style._UseCondition != null) cstyles.Add(style);
            			}
            		}
            	}
            	// When no style is usable, _CdtStyles is left as it was.
            	if (cstyles.Count > 0) _CdtStyles = cstyles.ToArray();
            }
        }

        internal virtual void CollectFields(List<ManagedReports.DataConnectors.ConnectorDesc.Field> fields)
        {
        }

        internal virtual void CollectObjects(List<CRElement> elements)
        {
            elements.Add(this);
        }

        internal XRect area = XRect.Empty;
        
        /// <summary>
        /// Empty, null or "auto" gives Transparent. After "#", the hex is read as a 32-bit ARGB
        /// value with alpha first, so "#FFFF0000" is opaque red, and bad hex also gives
        /// Transparent. Any other text is looked up as a color name.
        /// </summary>
        public static Color Text2Color(string text)
        {
            if (text == "" || text == null || text == "auto")
            {
                return Color.Transparent;
            }
            else if (text[0] == '#')
            {
                try
                {
                    return Color.FromArgb(Convert.ToInt32(text.Substring(1), 16));
                }
                catch
                {
                }
                return Color.Transparent;
            }
            else
            {
                return Color.FromName(text);
            }
        }
        
        /// <summary>
        /// Inverse of Text2Color. A color built from components formats as the lowercase hex of its
        /// ARGB value: opaque red gives "#ffff0000", because a negative int prints as its eight hex
        /// digits, and Text2Color reads that back.
        /// </summary>
        public static string Color2Text(Color color)
        {
            if (color == Color.Transparent)
            {
                return "auto";
            }
            else if (color.IsNamedColor)
            {
                return color.Name;
            }
            else
            {
                return "#" + string.Format("{0:x}", color.ToArgb());
            }
        }
    }

}

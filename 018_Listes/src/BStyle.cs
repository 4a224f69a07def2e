/*
 * Holds the look of a list cell. It covers fonts and colours for the normal and selected states,
 * text and image alignment, wrapping, and an image given directly, by index or by icon pack name.
 * It also holds a border drawn with a pen. A style bound to a BListView asks that view's bPanel to
 * repaint whenever most property setters change a value. An unbound style, such as one built by
 * the parameterless constructor or by Clone, just stores the value. The backing fields are
 * internal, so code in the same assembly can read or write them without the setters and without
 * any repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;
using VegaControl;

namespace Listes
{
    //--------------------------------------------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------------------------------------------
    [DesignTimeVisible(false)]
	public class BStyle:Component,ICloneable
    {
        #region  Variables
        //--------------------------------------------------------------------------------------------------------------------
        internal BListView _ListView;
		internal int _IconSize = 32;
		internal bool _FixFont = false;
		internal System.Drawing.Image _Image;
		/// <summary>
		/// Normal and selected text colours both start at the same control default colour.
		/// </summary>
		internal Color _ForeColor=Control.DefaultForeColor; 
		internal Color _SelectForeColor=Control.DefaultForeColor;
        /// <summary>
        /// Background starts white and the selected background starts at the system highlight
        /// colour, so unlike the text colours the two states differ from the start.
        /// </summary>
        internal Color _BackColor = Color.White;
        internal Color _SelectBackColor = SystemColors.Highlight;
		
        internal Font _SelectFont = Control.DefaultFont;
        internal Font _Font = Control.DefaultFont;
        internal bool _EcritureStyleDefaut = true;
		internal bool _ColorStyleDefaut = true;
		internal bool _ColorStyleBackDefaut = true;
		internal bool _AlignCol = true;
        internal int _ImageIndex = -1;
        internal string _IconPackImg;
		internal ContentAlignment _ImageAlign = ContentAlignment.MiddleLeft;
        internal ContentAlignment _TextAlign = ContentAlignment.MiddleLeft;
        internal bool _ReturnLigne = false;
        internal AnchorStyles _Bordure = AnchorStyles.None;
        internal int _DistanceDuCadre = 0;
        //---Propriété pour les cadres de cellules---
        internal Color _CadreColor = Color.Black;
        /// <summary>
        /// _Pen starts black, matching _CadreColor. CadreColor keeps the two in step, but setting
        /// Pen directly leaves _CadreColor unchanged.
        /// </summary>
        internal Pen _Pen = new Pen(Color.Black);
		#endregion;

        //--------------------------------------------------------------------------------------------------------------------
        #region Constructeurs
        public BStyle()
        {
        }

        /* Constructeur surchargé permettant d'affecter la ListView*/
        public BStyle(BListView listview)
        {
            // Binding the list view here is what lets the setters invalidate its bPanel. The
            // parameterless constructor leaves _ListView null, so its setters request no repaint.
            _ListView = listview;
        }
        #endregion

        #region Propriétés
        //--------------------------------------------------------------------------------------------------------------------
        //--------------------------------------------------------------------------------------------------------------------
        [Category("Case"),Description("Retourne ou définit la distance intérieur entre le bord de la case et celui du cadre"),Browsable(true),DefaultValue(0)]
        public int DistanceDuCadre
        {
            get
            {
                return _DistanceDuCadre;
            }
            set
            {
                _DistanceDuCadre = value;

                // The setters below share one order: store the value, then invalidate bPanel only
                // when a list view is attached, so the new value shows on the next paint. Values
                // are stored as given, so a negative distance is kept.
                if(_ListView!=null) _ListView.bPanel.Invalidate();
            }
        }

        [Description("Retourne ou définit le pinceau pour les cadres"), Category("Case"), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Pen Pen
        {
            get
            {
                return _Pen;
            }
            set
            {
                // The pen is kept by reference. Later changes made to that pen object, including
                // those from CadreColor, are therefore seen by this style.
                _Pen = value;

                if(_ListView != null) _ListView.bPanel.Invalidate();
            }
        }

        [Description("Retourne ou définit la couleur du cadre"),Category("Case"),Browsable(true)]
        public Color CadreColor
        {
            get
            {
                return _CadreColor;
            }
            set
            {
                _CadreColor=value;
                // Changing the border colour mutates the existing pen instead of creating one.
                // Because Clone shares _Pen, every style holding that pen picks up the colour.
                // Example: after b = a.Clone(); b.CadreColor = Color.Red, a._CadreColor is still
                // black but a._Pen is red.
                _Pen.Color=_CadreColor;
                if(_ListView!=null) _ListView.bPanel.Invalidate();
            }
        }

        [Description("Retourne ou définit le cadrage"),Category("Case"),Browsable(true),DefaultValue(AnchorStyles.None)]
        public AnchorStyles Bordure
        {
            get
            {
                return _Bordure;
            }
            set
            {
                _Bordure=value;
                if(_ListView!=null) _ListView.bPanel.Invalidate();
            }
        }

        [Description("Retourne ou définit si le style doit tenir compte du thème"),Category("Case"),Browsable(true),DefaultValue(false)]
        public bool FixFont
        {
            get
            {
                return _FixFont;
            }
            set
            {
                // Unlike the other setters, FixFont only stores the flag and requests no repaint.
                _FixFont=value;
            }
        }
        
        [Description("Retourne ou définit le retour à la ligne du texte dans la case"),Category("Case"),Browsable(true),DefaultValue(false)]
        public bool ReturnLigne
        {
            get
            {
                return _ReturnLigne;
            }
            set
            {
                _ReturnLigne=value;
                if(_ListView != null) _ListView.bPanel.Invalidate();
            }
        }


        //--------------------------------------------------------------------------------------------------------------------
        //--------------------------------------------------------------------------------------------------------------------
        [Description("Retourne ou défini la this._Font lors d'une sélection"),Category("Case"),Browsable(true)]
        public Font SelectFont
        {
            get{return _SelectFont;}
            set{_SelectFont=value;
                if(_ListView != null) _ListView.bPanel.Invalidate();}
        }

        /// <Summary>Retourne ou définit la couleur d'écriture lors d'une sélection</Summary>
        [Description("Retourne ou définit la couleur d'écriture lors d'une sélection"),Category("Case"),Browsable(true)]
        public Color SelectForeColor
        {
            get{return _SelectForeColor;}
            set{_SelectForeColor=value;
                if(_ListView != null) _ListView.bPanel.Invalidate();}
        }
        
        /// <Summary>Retourne ou définit la couleur de fond</Summary>
        [Description("Retourne ou définit la couleur de fond"),Category("Case"),Browsable(true)]
        public Color BackColor
        {
            get{return _BackColor;}
            set{_BackColor=value;
                if(_ListView != null) _ListView.bPanel.Invalidate();}
        }

        /// <Summary>Retourne ou définit la couleur de fond lors d'une sélection</Summary>
        [Description("Couleur de this._Font de la sélection"),Category("Case"),Browsable(true)]
        public Color SelectBackColor
        {
            get{return _SelectBackColor;}
            set{_SelectBackColor=value;
                if(_ListView!=null) _ListView.bPanel.Invalidate();}
        }

        /// <summary>
        /// This flag, ColorStyleDefaut, EcritureStyleDefaut and AlignCol all start true. Each
        /// setter only stores the flag and requests a repaint, leaving its effect to the code that
        /// reads it.
        /// </summary>
        [Description("Retourne ou définit si le style utilise la couleur de fond pas défaut (celui de la colonne)"),Category("Case"),Browsable(true),DefaultValue(true)]
        public bool ColorStyleBackDefaut
        {
            get
            {
                return _ColorStyleBackDefaut;
            }
            set
            {
                _ColorStyleBackDefaut=value;
                if(_ListView != null) _ListView.bPanel.Invalidate();
            }
        }

        [Description("Retourne ou définit si le style utilise la couleur de fond pas défaut (celui de la colonne)"),Category("Case"),Browsable(true),DefaultValue(true)]
        public bool ColorStyleDefaut
		{
			get
			{
				return _ColorStyleDefaut;
			}
			set
			{
				_ColorStyleDefaut=value;
                if(_ListView != null) _ListView.bPanel.Invalidate();
            }
		}

		[Description("Retourne ou définit si le style utilise la couleur d'écriture pas défaut (celui de la colonne)"),Category("Case"),Browsable(true),DefaultValue(true)]
		public bool EcritureStyleDefaut
		{
			get
			{
				return _EcritureStyleDefaut;
			}
			set
			{
				_EcritureStyleDefaut=value;
                if(_ListView != null) _ListView.bPanel.Invalidate();
            }
		}

		[Description("Retourne ou définit si le style utilise l'alignement par défaut (celui de la colonne)"),Category("Case"),Browsable(true),DefaultValue(true)]
		public bool AlignCol
		{
			get
			{
				return _AlignCol;
			}
			set
			{
				_AlignCol=value;
                if(_ListView != null) _ListView.bPanel.Invalidate();
            }
		}
        
		[Description("Retourne ou définit l'alignement du texte"),Category("Case"),Browsable(true),DefaultValue(ContentAlignment.MiddleLeft)]
		public ContentAlignment TextAlign
		{
			get
			{
				return _TextAlign;
			}
			set
			{
				_TextAlign=value;
                if(_ListView!=null) _ListView.bPanel.Invalidate();
            }
		}
        
		[Description("Retourne ou définit l'alignement de l'image"),Category("Case"),Browsable(true),DefaultValue(ContentAlignment.MiddleLeft)]
		public ContentAlignment ImageAlign
		{
			get
			{
				return _ImageAlign;
			}
			set
			{
				_ImageAlign=value;
                if(_ListView!=null) _ListView.bPanel.Invalidate();
            }
		}
        
		[Description("Retourne ou définit un image dans l'iconepack"),Category("Case"),Browsable(true),DefaultValue("")]
		public string IconPackImg
		{
			get
			{
				return _IconPackImg;
			}
			set
			{
				_IconPackImg=value;
                // Choosing another icon pack image clears _Image, so an image set earlier through
                // Image is dropped. Set Image after IconPackImg to keep both.
                _Image=null;
                if(_ListView!=null) _ListView.bPanel.Invalidate();
            }
		}
        
		[Description("Retourne ou définit la taille de retaillage de l'image issue de l'iconePack"),Category("Case"),Browsable(true),DefaultValue("")]
		public int IconSize
		{
			get
			{
				return _IconSize;
			}
			set
			{
				_IconSize=value;
                // IconSize also clears _Image, even when the size does not change. Setting
                // IconSize then Image keeps the image, while Image then IconSize loses it.
                _Image=null;
                if(_ListView != null) _ListView.bPanel.Invalidate();
            }
		}
        
		[Description("Retourne ou définit l'index de l'image"),Category("Case"),Browsable(true),DefaultValue(-1)]
		public int ImageIndex
		{
			get
			{
				return _ImageIndex;
			}
			set 
			{
				// Any integer is accepted, and -1 is the starting value.
				_ImageIndex=value;
				if(_ListView!=null) _ListView.bPanel.Invalidate();
			}
		}

        [Description("Retourne ou définit la Font d'écriture"),Category("Case"),Browsable(true)]
        public Font Font
        {
            get{return _Font;}
            set{_Font=value;if(_ListView != null) _ListView.bPanel.Invalidate();}
        }

        [Description("Retourne ou définit la couleur d'écriture"),Category("Case"),Browsable(true)]
        public Color ForeColor
        {
            get{return _ForeColor;}
            set{_ForeColor=value;
                if(_ListView != null) _ListView.bPanel.Invalidate();}
        }

        [Description("Retourne ou définit une image directement dans le style"),Category("Case"),Browsable(true),DefaultValue(null)]
		public Image Image
		{
			get{return _Image;}
			set
			{
				// Assigning an image leaves IconPackImg and ImageIndex as they are, so all three
				// can be set at the same time.
				_Image=value;
				if(_ListView != null) _ListView.bPanel.Invalidate();
			}
		}
		#endregion

		#region Methodes
		/// <summary>
		/// Shallow copy: fonts, the image and the pen are shared with the source rather than
		/// duplicated. The list view is not copied, so the clone starts detached.
		/// </summary>
		public object Clone()
		{
            // The initializer writes the fields directly instead of going through the setters, so
            // no repaint is attempted and _Pen.Color is not reset from _CadreColor.
            return new BStyle()
            {
                _FixFont = this._FixFont,
                _IconSize = this._IconSize,
                _ColorStyleBackDefaut = this._ColorStyleBackDefaut,
                _Image = this._Image,
                _ForeColor = this._ForeColor,
                _SelectForeColor = this._SelectForeColor,
                _BackColor = this._BackColor,
                _SelectBackColor = this._SelectBackColor,
                _SelectFont = this._SelectFont,
                _Font = this._Font,
                _EcritureStyleDefaut = this._EcritureStyleDefaut,
                _ColorStyleDefaut = this._ColorStyleDefaut,
                _AlignCol = this._AlignCol,
                _ImageIndex = this._ImageIndex,
                _IconPackImg = this._IconPackImg,
                _ImageAlign = this._ImageAlign,
                _TextAlign = this._TextAlign,
                _ReturnLigne = this._ReturnLigne,
                _Bordure = this._Bordure,
                _CadreColor = this._CadreColor,
                _Pen = this._Pen,
                _DistanceDuCadre = this._DistanceDuCadre
			};
		}
		#endregion
	}
}

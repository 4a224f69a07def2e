/*
 * Draws and drives one column header of a BListView. The header paints itself into an off-screen
 * bitmap (CalBuffPaint), and OnPaint copies that bitmap to the screen; the mouse flags choose a
 * normal, hot or pressed look. A splitter docked on the right edge resizes the column: on press,
 * every header is hidden while the parent BPanel paints a snapshot, and all headers are shown
 * again on release. Dragging the header starts a drag-and-drop that hands one snapshot image
 * (_Mask) to every sibling header, so each sibling draws a half-transparent ghost and an insertion
 * line in _RePaint. The drop target then rewrites PosIndex values and the list's columns are
 * re-sorted. The owning list is reached as Parent.Parent, so most members need the header already
 * placed in its panel inside a BListView.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace Listes
{
	/// <summary>
	/// Description résumée de BenColumnHeader.
	/// </summary>
	[ DesignTimeVisible(false) ] 
	internal class BenColumnHeader : System.Windows.Forms.Control
	{
        /// <summary>
        /// Its X, Y, Width and Height are added member by member to DisplayRectangle in
        /// CalBuffPaint to give the area where the image and text are laid out, so a negative Width
        /// or Height shrinks that area.
        /// </summary>
        private System.Drawing.Rectangle _MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
		/// <summary>
		/// Column model behind this header: Index reads and writes its PosIndex, and the end of a
		/// drag refreshes its _ListView.
		/// </summary>
		internal BColumnHeader _Colonne;
		/// <summary>
		/// SizeChanged copies the width here only when it is not zero, so a column collapsed to
		/// zero width keeps its last visible width.
		/// </summary>
		internal int _SauvWidth = 40;							//Largeur d'origine de ce column
		/// <summary>
		/// Smallest width the splitter can shrink the column to.
		/// </summary>
		private const int MinTaille = 15;
		/// <summary>
		/// _OldX is the mouse X seen by the previous MouseMove; a drag starts only when it is
		/// non-zero and differs from the current X. _OldLeft receives Parent.Left after each
		/// splitter move.
		/// </summary>
		private int _OldLeft, _OldX;

		/// <summary>
		/// Mouse X inside the dragged header when the drag began, copied to every sibling header;
		/// _RePaint subtracts it so the ghost keeps the same offset under the cursor.
		/// </summary>
		internal int _PostXPrimaire;


		/// <summary>
		/// Snapshot of the dragged header, set on every sibling only while DoDragDrop runs; when it
		/// is non-null, _RePaint draws the ghost and GiveFeedback refreshes the siblings.
		/// </summary>
		internal System.Drawing.Bitmap _Mask;
		/// <summary>
		/// Off-screen image filled by CalBuffPaint and reused as long as its size matches
		/// DisplayRectangle.
		/// </summary>
		internal Bitmap _BufferControl;
		private System.Drawing.Image _Image;

		/// <summary>
		/// True from splitter MouseDown until MouseUp or MouseLeave; splitter moves resize the
		/// column only while it is set.
		/// </summary>
		private bool _VSplitMove;
		/// <summary>
		/// Extra tooltip text, placed after Text and InfoToolTip on its own line.
		/// </summary>
		internal protected string _IInfoToolTip = "";
		private string _InfoToolTip = "";
		//***************************************************************
		private int _ImageIndex = -1;
		private System.Drawing.ContentAlignment _TextAlign = ContentAlignment.MiddleLeft;
		private System.Drawing.ContentAlignment _ImageAlign = ContentAlignment.MiddleLeft;
		private bool _Cliquable = true;
		//***************************************************************
		internal bool _BMouseEnter;
		private bool _BMousePress;
		/// <summary>
		/// Filler header: it draws only its background, hides its splitter, and a drop on it moves
		/// the dragged column or group to the end, or to the start when it is the check column.
		/// </summary>
		internal bool _BoisMort = false;
		private bool _ReturnLigne;
		/// <summary>
		/// The insertion line at the boundary with the next column is drawn only when both this
		/// header and the next one have this flag set.
		/// </summary>
		internal bool _Trait = true;
		private string _IconPackImg;
        //-------------------
        internal SupColumnHeader _RefSubTitre;

        /// <summary>
        /// Static renderers shared by all headers, each created on the first paint that needs its
        /// state.
        /// </summary>
        private static System.Windows.Forms.VisualStyles.VisualStyleRenderer _RendererNORMAL;
        private static System.Windows.Forms.VisualStyles.VisualStyleRenderer _RendererPRESSED;
        private static System.Windows.Forms.VisualStyles.VisualStyleRenderer _RendererHOT;

		#region Système
		/// <summary>
		/// Resize handle docked to the right edge, 5 pixels wide, wired to the four bSplitter1_
		/// handlers.
		/// </summary>
		internal BSplitter bSplitter1;
		#endregion

		//===============================================================
		#region propriété
		[Browsable(false)]
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		new public bool AllowDrop
		{
			get
			{ return base.AllowDrop; }
			// Outside design mode, dropping is allowed only when the grandparent list has a _Form;
			// otherwise the value is forced to false. The cast throws if the grandparent is not a
			// BListView.
			set
			{
				if (Parametre.Params.DesignMode)
				{ base.AllowDrop = value;return ; }
				if (Parent != null && Parent.Parent != null && ((BListView)Parent.Parent)._Form != null)
				{
					base.AllowDrop = value;
					return;
				}
				base.AllowDrop = false;
			}
		}

        /// <summary>
        /// Throws NullReferenceException when the header has no Parent, and InvalidCastException
        /// when the grandparent is not a BListView.
        /// </summary>
        private BListView List
        {
            get
            {
                return (BListView)Parent.Parent;
            }
        }

        public System.Drawing.Rectangle MargeColumn
        {
            get
            {
                return _MargeColumn;
            }
            set
            {
                _MargeColumn = value;
            }
        }

        /// <summary>
        /// Second part of the tooltip; setting it does not repaint, so the tooltip changes only on
        /// the next CalBuffPaint.
        /// </summary>
        public string InfoToolTip
        {
            get
            { return _InfoToolTip; }
            set
            { _InfoToolTip = value; }
        }

		[Category("Comportement"),
		Description("Retourne ou définit si le control est this._Cliquable"),
		DefaultValue(true), Browsable(true)]
		public bool Cliquable
		{
			set
			{ _Cliquable = value; }
			get { return _Cliquable; }
		}

		[Category("Apparence"),
		Description("Retourne ou définit si le texte retourne à la ligne si la largeur est trop petite"),
		DefaultValue(false), Browsable(true)]
		public bool ReturnLigne
		{
			set
			{ _ReturnLigne = value; }
			get { return _ReturnLigne; }
		}

		[Category("Apparence"),
		Description("Retourne ou définit l'index de l'image affiché"),
		DefaultValue(-1), Browsable(true)]
		public int ImageIndex
		{
			set
			{ _ImageIndex = value; }
			get { return _ImageIndex; }
		}

		[Category("Apparence"),
		Description("Image en direct"),
		DefaultValue(null), Browsable(true)]
		public Image Image
		{
			set
			{ _Image = value; }
			get { return _Image; }
		}

		[Category("Apparence"),
		Description("Désactive toutes les gestions graphiques"),
		DefaultValue(false), Browsable(true)]
		public bool BoisMort
		{
			set
			{
				_BoisMort = value;
				if (_BoisMort == true)
				{
					bSplitter1.Visible = false;
					BringToFront();
				}
				else
					bSplitter1.Visible = true;
			}
			get
			{
				return _BoisMort;
			}
		}

		[Category("Comportement"),
		Description("Position de la colonne"),
		Browsable(true)]
		public int Index
		{
			get
			{
				if (_Colonne != null)
					return _Colonne.PosIndex;
				return 0;
			}
			set
			{
				if (_Colonne != null)
					_Colonne.PosIndex=(value);
			}
		}

		[Category("Apparence"),
		Description("Retourne ou définit l'alignement du texte dans le contrôle"),
		DefaultValue(ContentAlignment.MiddleLeft), Browsable(true)]
		public ContentAlignment TextAlign
		{
			set
			{ _TextAlign = value; }
			get { return _TextAlign; }
		}

		[Category("Apparence"),
		Description("Retourne ou définit l'alignement de l'image"),
		DefaultValue(ContentAlignment.MiddleLeft), Browsable(true)]
		public ContentAlignment ImageAlign
		{
			set
			{ _ImageAlign = value; }
			get { return _ImageAlign; }
		}

        [Category("Apparence"),
        Description("Retourne ou définit le nom de l'image dans l'iconepack"),
        DefaultValue(""), Browsable(true)]
        public string IconPackImg
        {
            set
            {
                _IconPackImg = value;
                if (_IconPackImg != null)
                {
                    if (_IconPackImg.Trim() != "")
                    {
                        if (Parametre.Params.DesignMode==true)
                        {
                           _Image=null;
                           this.Invalidate(this.ClientRectangle,true);
                           return;
                        }
                        _Image = LoadResources.LoadPack.Images(_IconPackImg);
                    }
                }
            }
            get { return _IconPackImg; }
        }

		#endregion  

        /// <summary>
        /// The splitter can only be added after InitializeComponent creates it. ResizeRedraw is
        /// turned off, so a width change does not repaint by itself; the splitter handlers call
        /// Invalidate instead.
        /// </summary>
        public BenColumnHeader()
		{
			InitializeComponent();
			Controls.Add(bSplitter1);
			SetStyle(System.Windows.Forms.ControlStyles.UserPaint |
				System.Windows.Forms.ControlStyles.DoubleBuffer |
				System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);

			SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, false);
			// _BoisMort still holds its initial false here, so the splitter ends visible.
			if (_BoisMort == true)
			{
				bSplitter1.Visible = false;
				BringToFront();
			}
			else
				bSplitter1.Visible = true;
		}

		#region Code généré par le Concepteur de composants
		private void InitializeComponent()
		{
            this.bSplitter1 = new BSplitter();
            this.SuspendLayout();
            // 
            // bSplitter1
            // 
            this.bSplitter1.BackColor = System.Drawing.Color.Transparent;
            this.bSplitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.bSplitter1.Location = new System.Drawing.Point(17, 17);
            this.bSplitter1.Name = "bSplitter1";
            this.bSplitter1.Size = new System.Drawing.Size(5, 10);
            this.bSplitter1.StatusBarHelp = "";
            this.bSplitter1.TabIndex = 0;
            this.bSplitter1.TabStop = false;
            this.bSplitter1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bSplitter1_MouseDown);
            this.bSplitter1.MouseLeave += new System.EventHandler(this.bSplitter1_MouseLeave);
            this.bSplitter1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.bSplitter1_MouseMove);
            this.bSplitter1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.bSplitter1_MouseUp);
            // 
            // BenColumnHeader
            // 



            this.TabStop = false; 

            this.SizeChanged += new System.EventHandler(this.BenColumnHeader_SizeChanged);
            this.Click += new System.EventHandler(this.BenColumnHeader_Click);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.BenColumnHeader_DragDrop);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.BenColumnHeader_DragOver);
            this.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.BenColumnHeader_GiveFeedback);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BenColumnHeader_MouseDown);
            this.MouseEnter += new System.EventHandler(this.BenColumnHeader_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.BenColumnHeader_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BenColumnHeader_MouseMove);
            this.MouseUp +=new System.Windows.Forms.MouseEventHandler(this.BenColumnHeader_MouseUp);
            this.ResumeLayout(false);

		}
		#endregion

        protected override void OnPaint(PaintEventArgs pe)
        {
            // A header just taken off its list (ListColumnHeader.OnClear) can still be repainted: it has no list then.
            if (Parent == null || List._ImediateModification == false) return; 
            // The whole look is rebuilt on every paint and then copied unscaled at the origin.
            CalBuffPaint();
            if (_BufferControl != null)
                pe.Graphics.DrawImageUnscaled(_BufferControl, 0, 0);
        }

        /// <summary>
        /// Lets other code paint this header onto a Graphics of its choice.
        /// </summary>
        public void ForceOnPaint(PaintEventArgs pe)
        {
            OnPaint(pe);
        }

        #region Public
        /// <summary>
        /// Reallocates the bitmap only when the size changes; with a zero or negative width it
        /// returns at once and leaves the old buffer as it is.
        /// </summary>
        internal void CalBuffPaint()
        {
            if (DisplayRectangle.Width <= 0) return;

            if (_BufferControl == null || _BufferControl.Width != DisplayRectangle.Width || _BufferControl.Height != DisplayRectangle.Height)
                _BufferControl = new Bitmap(DisplayRectangle.Width, DisplayRectangle.Height, PixelFormat.Format32bppArgb);
            Graphics gcontrol = Graphics.FromImage(_BufferControl);
            try
            {
                // 1 is normal, 2 is hot and 3 is pressed. Pressed wins over hot, hot also needs
                // Cliquable, and a filler header is always normal.
                int TypeNormal = 1;
                if (_BoisMort == false)
                {
                    if (_BMousePress)
                        TypeNormal = 3;
                    else if (_BMouseEnter && _Cliquable)
                        TypeNormal = 2;
                }
                
                // When visual styles are active, the themed header background is drawn; otherwise
                // a classic button in the matching state is drawn.
                if (utilitaires.ThemeRoutines.IsThemeActive() == 1)
                {
                    switch (TypeNormal)
                    {
                        case 1: if (_RendererNORMAL == null) _RendererNORMAL = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Header.Item.Normal);
                            _RendererNORMAL.DrawBackground(gcontrol, DisplayRectangle); break;
                        case 3: if (_RendererPRESSED == null) _RendererPRESSED = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Header.Item.Pressed);
                            _RendererPRESSED.DrawBackground(gcontrol, DisplayRectangle); break;
                        case 2: if (_RendererHOT == null) _RendererHOT = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Header.Item.Hot);
                            _RendererHOT.DrawBackground(gcontrol, DisplayRectangle); break;
                    }
                }
                else
                {
                    if (TypeNormal == 3)
                        ControlPaint.DrawButton(gcontrol, DisplayRectangle, ButtonState.Pushed);
                    else if (TypeNormal == 2)
                        ControlPaint.DrawButton(gcontrol, DisplayRectangle, ButtonState.Flat);
                    else
                        ControlPaint.DrawButton(gcontrol, DisplayRectangle, ButtonState.Normal);
                }
                if (this._BoisMort == false)
                {
                    // In Metro mode, a one-pixel right border is drawn with the list's contour
                    // pen.
                    if (this.List._Metro == true) gcontrol.DrawLine(List._PenContour, Width - 1, 1, Width - 1, Height - 2);
                    StringFormat Sf = new StringFormat();
                    Sf.Trimming = StringTrimming.EllipsisCharacter;
                    // Without ReturnLigne, text stays on one line and is cut with an ellipsis;
                    // with it, text wraps but only whole lines are shown.
                    if (_ReturnLigne == false)
                        Sf.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap;
                    else
                        Sf.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.LineLimit;

                    // An ampersand in Text underlines the next character instead of being printed.
                    Sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;

                    SolidBrush SBrush = new SolidBrush(this.ForeColor);
                    switch (_TextAlign)
                    {
                        case ContentAlignment.BottomCenter:
                            Sf.LineAlignment = StringAlignment.Far;
                            Sf.Alignment = StringAlignment.Center;
                            break;
                        case ContentAlignment.BottomLeft:
                            Sf.LineAlignment = StringAlignment.Far;
                            Sf.Alignment = StringAlignment.Near;
                            break;
                        case ContentAlignment.BottomRight:
                            Sf.LineAlignment = StringAlignment.Far;
                            Sf.Alignment = StringAlignment.Far;
                            break;
                        case ContentAlignment.MiddleCenter:
                            Sf.LineAlignment = StringAlignment.Center;
                            Sf.Alignment = StringAlignment.Center;
                            break;
                        case ContentAlignment.MiddleLeft:
                            Sf.LineAlignment = StringAlignment.Center;
                            Sf.Alignment = StringAlignment.Near;
                            break;
                        case ContentAlignment.MiddleRight:
                            Sf.LineAlignment = StringAlignment.Center;
                            Sf.Alignment = StringAlignment.Far;
                            break;
                        case ContentAlignment.TopCenter:
                            Sf.LineAlignment = StringAlignment.Near;
                            Sf.Alignment = StringAlignment.Center;
                            break;
                        case ContentAlignment.TopLeft:
                            Sf.LineAlignment = StringAlignment.Near;
                            Sf.Alignment = StringAlignment.Near;
                            break;
                        case ContentAlignment.TopRight:
                            Sf.LineAlignment = StringAlignment.Near;
                            Sf.Alignment = StringAlignment.Far;
                            break;
                    }

                    int PosLeft=0, PosRight=0, PosBottom=0, PosTop=0;
                    Bitmap TempImage = null;
                    // Image priority: first the list's image list when ImageIndex is 0 or more,
                    // though an out-of-range index gives no image and does not fall back; then
                    // Image; then, in design mode only, the icon pack name, which is blanked if
                    // the pack returns nothing.
                    if (List._HeaderImageList != null && _ImageIndex >= 0)
                    {
                        if (_ImageIndex < List._HeaderImageList.Images.Count)
                            TempImage = (Bitmap)List._HeaderImageList.Images[_ImageIndex];
                    }
                    else if (_Image != null)
                        TempImage = (Bitmap)_Image;
                    else if (Parametre.Params.DesignMode == true && _IconPackImg != null)
                    {
                        if (_IconPackImg.Trim() != "")
                        {
                            TempImage = (Bitmap)LoadResources.LoadPack.Images(_IconPackImg);
                            if (TempImage == null)
                                _IconPackImg = "";
                        }
                    }

                    Rectangle R;
                    // Layout area: DisplayRectangle shifted and grown by MargeColumn; with an
                    // empty margin, a 100x24 header gives (0,0,100,24).
                    Rectangle Erreur = DisplayRectangle;
                    Erreur.X += _MargeColumn.X;
                    Erreur.Y += _MargeColumn.Y;
                    Erreur.Width += _MargeColumn.Width;
                    Erreur.Height += _MargeColumn.Height;
                    // RIT is the destination square, Height-8 pixels inset by 4; RIS is a Height-4
                    // source square cut from the image. PosLeft, PosRight, PosTop or PosBottom
                    // reserve room so the text does not overlap the image.
                    if (TempImage != null)
                    {
                        Rectangle RIT = new Rectangle();
                        Rectangle RIS = new Rectangle();
                        System.Drawing.Imaging.ImageAttributes IA = new ImageAttributes();
                        Point[] PointImage = new Point[] { new Point(), new Point(), new Point() };
                        switch (_ImageAlign)
                        {
                            case ContentAlignment.BottomCenter:
                                // Centered cases put the square at x = Left + 4 +
                                // (Width-Height)/2; for a 100x24 area that is 4 + 38 = 42.
                                PosBottom =Math.Min( Erreur.Height - 4,TempImage.Width);
                                RIT = new Rectangle(Erreur.Left + 4 + ((Erreur.Width - Erreur.Height) / 2), Erreur.Top + 4, Erreur.Height - 8, Erreur.Height - 8);
                                RIS = new Rectangle((TempImage.Width - (Erreur.Height - 4)) / 2, TempImage.Height - (Erreur.Height - 4), Erreur.Height - 4, Erreur.Height - 4);
                                break;
                            case ContentAlignment.MiddleCenter:
                                RIT = new Rectangle(Erreur.Left + 4 + ((Erreur.Width - Erreur.Height) / 2), Erreur.Top + 4, Erreur.Height - 8, Erreur.Height - 8);
                                RIS = new Rectangle((TempImage.Width - (Erreur.Height - 4)) / 2, (TempImage.Height - (Erreur.Height - 4)) / 2, Erreur.Height - 4, Erreur.Height - 4);
                                break;
                            case ContentAlignment.TopCenter:
                                PosTop = Math.Min(Erreur.Height - 4, TempImage.Width);
                                RIT = new Rectangle(Erreur.Left + 4 + ((Erreur.Width - Erreur.Height) / 2), Erreur.Top + 4, Erreur.Height - 8, Erreur.Height - 8);
                                RIS = new Rectangle((TempImage.Width - (Erreur.Height - 4)) / 2, 0, Erreur.Height - 4, Erreur.Height - 4);
                                break;
                            case ContentAlignment.BottomLeft:
                                // Example for a 100x24 area and a 16x16 image: PosLeft = min(16,
                                // 16) = 16, RIT = (4,4,16,16) and RIS = (0,-2,20,20), so the text
                                // later starts at x = 20.
                                PosLeft = Math.Min(Erreur.Height - 8, TempImage.Width);
                                RIT = new Rectangle(Erreur.Left + 4, Erreur.Top + 4, Erreur.Height - 8, Erreur.Height - 8);
                                RIS = new Rectangle(0, TempImage.Height - (Erreur.Height - 4), Erreur.Height - 4, Erreur.Height - 4);
                                break;
                            case ContentAlignment.MiddleLeft:
                                PosLeft = Math.Min(Erreur.Height - 8, TempImage.Width);
                                RIT = new Rectangle(Erreur.Left + 4, Erreur.Top + 4, Erreur.Height - 8, Erreur.Height - 8);
                                RIS = new Rectangle(0, (TempImage.Height - (Erreur.Height - 4)) / 2, Erreur.Height - 4, Erreur.Height - 4);
                                break;
                            case ContentAlignment.TopLeft:
                                PosLeft = Math.Min(Erreur.Height - 8, TempImage.Width);
                                RIT = new Rectangle(Erreur.Left + 4, Erreur.Top + 4, Erreur.Height - 8, Erreur.Height - 8);
                                RIS = new Rectangle(0, 0, Erreur.Height - 4, Erreur.Height - 4);
                                break;
                            case ContentAlignment.BottomRight:
                                // Right cases put the image against the right edge: with a 100x24
                                // area and a 16-pixel image, PosRight = 16 and RIT.X = 100 - 4 -
                                // 16 = 80.
                                PosRight = Math.Min(Erreur.Height - 8, TempImage.Width);
                                RIT = new Rectangle(Erreur.Left + Erreur.Width - 4 - PosRight, Erreur.Top + 4, Erreur.Height - 8, Erreur.Height - 8);
                                RIS = new Rectangle(0, TempImage.Height - (Erreur.Height - 4), Erreur.Height - 4, Erreur.Height - 4);
                                break;
                            case ContentAlignment.MiddleRight:
                                PosRight = Math.Min(Erreur.Height - 8, TempImage.Width);
                                RIT = new Rectangle(Erreur.Left + Erreur.Width - 4 - PosRight, Erreur.Top + 4, Erreur.Height - 8, Erreur.Height - 8);
                                RIS = new Rectangle(0, (TempImage.Height - (Erreur.Height - 4)) / 2, Erreur.Height - 4, Erreur.Height - 4);
                                break;
                            case ContentAlignment.TopRight:
                                PosRight = Math.Min(Erreur.Height - 8, TempImage.Width);
                                RIT = new Rectangle(Erreur.Left + Erreur.Width - 4 - PosRight, Erreur.Top + 4, Erreur.Height - 8, Erreur.Height - 8);
                                RIS = new Rectangle(0, 0, Erreur.Height - 4, Erreur.Height - 4);
                                break;

                        }

                        // When the image is at least Height-4 wide, the source square is recentred
                        // on the image's middle whatever the alignment; a 32x32 image in a 24-high
                        // header gives RIS = (6,6,20,20).
                        if ((TempImage.Width - (Erreur.Height - 4)) >= 0)
                            RIS = new Rectangle((TempImage.Width - (Erreur.Height - 4)) / 2, (TempImage.Height - (Erreur.Height - 4)) / 2, Erreur.Height - 4, Erreur.Height - 4);
                        // DrawImage takes the upper-left, upper-right and lower-left corners of
                        // the destination.
                        PointImage[0].X = RIT.X;
                        PointImage[0].Y = RIT.Y;
                        PointImage[1].X = RIT.X + RIT.Width;
                        PointImage[1].Y = RIT.Y;
                        PointImage[2].X = RIT.X;
                        PointImage[2].Y = RIT.Y + RIT.Height;

                        // A disabled header draws its image through attributes set to a grey tone.
                        if (this.Enabled == false)
                            utilitaires.Drawsplus.CalculDisable(ref IA, System.Drawing.SystemColors.GrayText);
                        gcontrol.DrawImage(TempImage, PointImage, RIS, GraphicsUnit.Pixel, IA);
                    }

                    // Text box: inset 4 left and right and 2 top and bottom, minus the reserved
                    // image space; the 100x24 MiddleLeft example gives (20,2,76,20).
                    R = new Rectangle(Erreur.Left + 4 + PosLeft, Erreur.Top + 2 + PosTop, Erreur.Width - 8 - PosLeft - PosRight, Erreur.Height - 4 - PosTop - PosBottom);
                    // The tooltip joins Text, InfoToolTip and the extra info, one per line,
                    // skipping empty parts.
                    string OKToolTip = this.Text;

                    if (this._InfoToolTip.Length > 0)
                    {
                        if (OKToolTip != "") OKToolTip += "\n";
                        OKToolTip += this._InfoToolTip;
                    }

                    if (this._IInfoToolTip.Length > 0)
                    {
                        if (OKToolTip != "") OKToolTip += "\n";
                        OKToolTip += this._IInfoToolTip;
                    }
                    if (OKToolTip == "") OKToolTip = this.Text;

                    // The tooltip is reassigned only when its text changed, since this runs on
                    // every paint.
                    if (this.List._BToolTip.GetToolTip(this) != OKToolTip) this.List._BToolTip.SetToolTip(this, OKToolTip);

                    if (Enabled)
                        gcontrol.DrawString(Text, Font, SBrush, R, Sf);
                    else
                        ControlPaint.DrawStringDisabled(gcontrol, Text, Font, SystemColors.GrayText, R, Sf);
                }
                else
                    if(this.List._Metro==true && this== List.benColumnCheck0) gcontrol.DrawLine(List._PenContour, Width - 1, 1, Width - 1, Height - 2);
                // The drag ghost is drawn last so that it covers the header's own drawing.
                _RePaint(gcontrol);
            }
            finally
            {
                gcontrol.Dispose();
            }
        }
        #endregion

		#region gestion de la position de la souris
		private void BenColumnHeader_MouseEnter(object sender, System.EventArgs e)
		{
			_BMouseEnter = true;
			Invalidate();
		}
		/// <summary>
		/// Update forces the unhovered look to repaint at once instead of waiting for the next
		/// paint cycle.
		/// </summary>
		private void BenColumnHeader_MouseLeave(object sender, System.EventArgs e)
		{
			_BMouseEnter = false;
			Invalidate();
			Update();
		}
		private void BenColumnHeader_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			_BMousePress = false;
			Invalidate();
		}

		/// <summary>
		/// Only the left button gives the pressed look; MouseUp clears it for any button.
		/// </summary>
		private void BenColumnHeader_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ((e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
			{
				_BMousePress = true;
				Invalidate();
			}
		}

		#endregion

		#region Gerer le déplacement des séparations de colonne
		/// <summary>
		/// e.X is relative to the splitter. Above 2 the column grows by e.X; 1 and 2 are ignored; 0
		/// or less shrinks it, clamped to MinTaille. From width 40, e.X = -10 gives 40 - 8 = 32
		/// &gt; 15, so the width becomes 30; e.X = -30 gives 12, so the width becomes 15.
		/// </summary>
		private void bSplitter1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this._VSplitMove == true && e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				int Valu = e.X;
				if (Valu > 2)
				{
					this.Width += Valu;
				}
				else if (Valu < 2)
				{
					if (Valu <= 0)
					{
						if (this.Width + (Valu + 2) > MinTaille)
							this.Width += Valu;
						else
							if (this.Width != MinTaille)
							this.Width = MinTaille;
					}
				}
				// The rows are re-laid out and the panel is repainted immediately, so the resize
				// is seen while dragging.
				List.RefreshPageList(true);
				Invalidate();
				Parent.Update();
			}
			_OldLeft = Parent.Left;
		}

		/// <summary>
		/// Prepares the resize: it sums the widths of the check column (when MultiSelect) and all
		/// columns to size the panel snapshot, refreshes each header's buffer and hides it, and
		/// records the PosIndex of the column being resized.
		/// </summary>
		private void bSplitter1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int Width=0,Selee = 0;
			List._DesactiveHeader = true;
			if (List._MultiSelect == true) 
			{
				Width += (List.benColumnCheck0.Width);
			}
			foreach (BColumnHeader B in List._Columns)
			{
				B.ControlHeader.CalBuffPaint();
				B.ControlHeader.Visible = false;
				Width += (B.ControlHeader.Width);
				if (Index == B.ControlHeader.Index)
				{
					Selee = B.PosIndex;
				}
			}
			// Zero-width special headers are not repainted, because CalBuffPaint would return at
			// once anyway.
			if (List.benColumnHeader0.Width != 0) List.benColumnHeader0.CalBuffPaint();
			if (List.benColumnCheck0.Width != 0) List.benColumnCheck0.CalBuffPaint();
			List.benColumnHeader0.Visible = false;
			List.benColumnCheck0.Visible = false;


			((BPanel)Parent)._BufferControl = new Bitmap(Width, ((BPanel)Parent).Height + 30, PixelFormat.Format32bppArgb);
			Graphics G = Graphics.FromImage(((BPanel)Parent)._BufferControl);
			try
			{
				((BPanel)Parent)._AfficheCadreSelecte = false;
				((BPanel)Parent).OnPaintCal(G, 0, Width, ((BPanel)Parent).Height + 30);	
				((BPanel)Parent)._AfficheCadreSelecte = true;
				((BPanel)Parent)._MoveW = this.Width;
				// This header alone is shown again, because its splitter is the control receiving
				// the drag events.
				this.Visible = true;
				((BPanel)Parent)._PosMove = Selee;
				_VSplitMove = true;
			}
			finally
			{
				G.Dispose();
			}
		}

		/// <summary>
		/// Leaving the splitter ends the resize, even with the button still down.
		/// </summary>
		private void bSplitter1_MouseLeave(object sender, System.EventArgs e)
		{
			_VSplitMove = false;
		}

		/// <summary>
		/// Ends the resize: header positions are recomputed from the horizontal scroll offset, all
		/// headers are shown again, and the panel's move marker is cleared.
		/// </summary>
		private void bSplitter1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			_VSplitMove = false;
			
			List._DesactiveHeader = false;
			List._CalculPosHeader(-List.bhScrollBar.Value);
			foreach (BColumnHeader B in List._Columns)
			{
				B.ControlHeader.Visible = true;
			}
			List.benColumnHeader0.Visible = true;
			List.benColumnCheck0.Visible = true;
			((BPanel)Parent)._PosMove = -1;
			((BPanel)Parent).Invalidate();
		}

		#endregion

		#region Glissement d'une colonne
		/// <summary>
		/// Drag of a whole column, only for headers on the top row. It needs a left button, a
		/// non-filler header, ColumnMove on the list, and a previous non-zero mouse sample that
		/// differs from the current X.
		/// </summary>
		private void BenColumnHeader_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (Top != 0) return;
            if ((e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left && this._BoisMort == false && _OldX != e.X && _OldX != 0 && List.ColumnMove == true)
			{
				//deplacement de la colonne 
				_Mask = null;

				_BMousePress = true;

				//récupératoon de l'image de la colonne
				Rectangle R;
				R = this.DisplayRectangle;
				// The header is painted through OnPaint into a fresh bitmap on its BackColor; this
				// bitmap becomes the ghost.
				Bitmap ABitmap = new Bitmap(R.Width, R.Height, PixelFormat.Format32bppArgb);
				Graphics gcontrol = Graphics.FromImage(ABitmap);
				try
				{
					gcontrol.Clear(this.BackColor);
					OnPaint(new System.Windows.Forms.PaintEventArgs(gcontrol, DisplayRectangle));
				}
				finally
				{
					gcontrol.Dispose();
				}

				Point PPos = PointToClient(System.Windows.Forms.Control.MousePosition);
				// Every sibling header receives the same ghost and the grab offset, and hides its
				// splitter for the duration of the drag.
				foreach(System.Windows.Forms.Control C in Parent.Controls)
				{
					if (C is BenColumnHeader)
					{
						((BenColumnHeader)C)._PostXPrimaire = PPos.X;
						((BenColumnHeader)C).bSplitter1.Visible = false;
						((BenColumnHeader)C)._Mask = ABitmap;
					}
				}

				// DoDragDrop blocks until the drop ends; the payload carries this control and its
				// Index, which the target reads as the old position.
				DoDragDrop(new DataDragDrop(this, this.Index), DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);

				_BMousePress = false;

				// After the drop, splitters come back on non-filler headers and all ghosts are
				// removed.
				foreach(System.Windows.Forms.Control C in Parent.Controls)
				{
					if (C is BenColumnHeader)
					{
						if (((BenColumnHeader)C)._BoisMort == false)
							((BenColumnHeader)C).bSplitter1.Visible = true;
						((BenColumnHeader)C)._Mask = null;
					}
				}

				// The drop changed PosIndex values, so _Columns is re-sorted into display order
				// before the event is raised with the new Index.
				ListColumnHeader.TrieDansLOdreDAffichage OColTrie = new ListColumnHeader.TrieDansLOdreDAffichage();
				List._Columns.Sort(OColTrie);

                if (this.ChangeColonneDePlace != null)
                {
                    this.ChangeColonneDePlace(Parent.Parent, new EventArgsColonneChange(Index));
                }

				_Colonne._ListView.Refresh();
                this._OldX = 0;
            }
            this._OldX = e.X;
        }

		/// <summary>
		/// While a drag is in progress, every sibling is repainted on each feedback so the ghost
		/// and insertion line follow the cursor.
		/// </summary>
		private void BenColumnHeader_GiveFeedback(object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
		{
			if (_Mask != null)
			{
				foreach(System.Windows.Forms.Control C in Parent.Controls)
					C.Refresh();
			}
		}

		/// <summary>
		/// Drop target logic. A column dropped on a normal header takes a neighbour's position, a
		/// column dropped on a filler goes to an end, and a group header dropped on a header moves
		/// its whole group. Any exception is shown in a message box owned by the form.
		/// </summary>
		private void BenColumnHeader_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try 
			{
				if (e.Data.GetDataPresent(typeof(DataDragDrop))) 
				{
					// The list's current edit is cancelled before columns are moved.
					List.AnnuleSaisie();
					DataDragDrop data = (DataDragDrop)e.Data.GetData(typeof(DataDragDrop));
					int OldPos = data.Index;
					if (_BoisMort == false && data.Control is BenColumnHeader)
					{
						int Pos = Index;
						BColumnHeader OCol = null;
						OCol = List._Columns[Pos];
						if (OCol != null)
						{
							Point PC = PointToClient(System.Windows.Forms.Control.MousePosition);
							// The column moves when the cursor is on the target's far half in the
							// direction of travel, or when source and target are at least two
							// apart.
							if ((((PC.X >= Width / 2) && Pos > OldPos) || ((PC.X < Width / 2) && Pos < OldPos)) || Math.Abs(Pos - OldPos) >= 2)
							{
								// Moving right by two or more with the cursor on the left half
								// takes the column before the target: from OldPos 1 onto Pos 4,
								// the column lands at column 3's position.
								if ((OldPos - Pos <= -2) && Pos > 0 && PC.X < Width / 2)
									OCol = ((BColumnHeader)List._Columns[Pos - 1]);
								// When the dragged column is the selected one, ColSelect follows
								// it to its new position.
								if (List.ColSelect == List._Columns[OldPos].PosIndex)
								{
									List._Columns[OldPos].PosIndex = OCol.PosIndex;
									List.ColSelect = List._Columns[OldPos].PosIndex;
								}
								else
									List._Columns[OldPos].PosIndex = OCol.PosIndex;
							}
						}
					}
						//déplacement à la fin
					else if (data.Control is BenColumnHeader)
					{
						// A filler other than the check column sends the column to the last
						// position, Count-1; the check column sends it to position 0.
						if (List.benColumnCheck0 != this)
						{
							if (List.ColSelect == List._Columns[OldPos].PosIndex)
							{
								List._Columns[OldPos].PosIndex = List._Columns.Count - 1;
								List.ColSelect = List._Columns[OldPos].PosIndex;
							}
							else
								List._Columns[OldPos].PosIndex = List._Columns.Count - 1;
						}
						else
						{
							if (List.ColSelect == List._Columns[OldPos].PosIndex)
							{
								List._Columns[OldPos].PosIndex = 0;
								List.ColSelect = List._Columns[OldPos].PosIndex;
							}
							else
								List._Columns[OldPos].PosIndex = 0;
						}
					}
						//___ Déplacement d'une colonne générique
					else if (data.Control is SupColumnHeader)
					{
						// OldPos is the group's index in _SupColumns. A drop on the trailing
						// filler renumbers the group's columns against the last group's positions.
						if (BoisMort == true && List.benColumnCheck0 != this)
						{
							SupColumnHeader S = List._SupColumns[List._SupColumns.Count - 1];
							int i=0;
							foreach(SupColumnHeader SU in List._SupColumns)
							{
								if (i == OldPos)
								{
									int Pos = S.BColumnHeaders[0].PosIndex;
                                    if (SU.BColumnHeaders[0].PosIndex < Pos) Pos = S.BColumnHeaders[S.BColumnHeaders.Count - 1].PosIndex;
									foreach(BColumnHeader CC in SU.BColumnHeaders)
									{
										if (CC.PosIndex<=Pos) 
											CC.PosIndex = Pos;
										else
										{
											CC.PosIndex = Pos;
											Pos++;
										}
										if (List.ColSelect == i)
											List.ColSelect = CC.PosIndex;
									}
									List.ColSelect = SU.BColumnHeaders[0].PosIndex;
								}
								i++;								
							}

						}
						else if (BoisMort == true && List.benColumnCheck0 == this)
						{
							SupColumnHeader S = List._SupColumns[0];
							int i=0;
							foreach(SupColumnHeader SU in List._SupColumns)
							{
								if (i == OldPos)
								{
									int Pos = S.BColumnHeaders[0].PosIndex;
                                    if (SU.BColumnHeaders[0].PosIndex > Pos) Pos = S.BColumnHeaders[0].PosIndex;
									foreach(BColumnHeader CC in SU.BColumnHeaders)
									{
										if (CC.PosIndex>Pos) 
											CC.PosIndex = Pos;
										else
										{
											CC.PosIndex = Pos;
											Pos++;
										}
										if (List.ColSelect == i)
											List.ColSelect = CC.PosIndex;
									}
									List.ColSelect = SU.BColumnHeaders[0].PosIndex;
								}
								i++;
							}
						}
						else
						{
							// A drop on an ordinary header is handed to the group that owns this
							// header.
							foreach(SupColumnHeader S in List._SupColumns)
							{
								foreach(BColumnHeader C in S.BColumnHeaders)
								{
									if (C.ControlHeader == this)
									{
										S.SupColumnHeader_DragDrop(S, e);
										break;
									}
								}
							}
						}
					}
				}
			}

			catch (Exception ex)
			{
				MessageBox.Show(FindForm(), ex.Message);
			}


		}

		/// <summary>
		/// Move is offered only for column-drag payloads; everything else is refused.
		/// </summary>
		private void BenColumnHeader_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(DataDragDrop))) 
			{
				e.Effect = DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}

		}
		#endregion

		#region reDessine
		/// <summary>
		/// Draws the drag overlay, only while a ghost is set: an optional insertion line, then the
		/// ghost at half opacity.
		/// </summary>
		private void _RePaint(Graphics gcontrol)
		{

			if (this._Mask != null)
			{
				// Identity colour matrix except alpha scaled by 0.5, which makes the ghost half
				// transparent.
				float[][] ptsArray ={
									  new float[] {1, 0, 0, 0, 0},
									  new float[] {0, 1, 0, 0, 0},
									  new float[] {0, 0, 1, 0, 0},
									  new float[] {0, 0, 0, 0.5F, 0},
									  new float[] {0, 0, 0, 0, 1}};
				ColorMatrix ncm = new ColorMatrix(ptsArray);

				ImageAttributes OIA = new ImageAttributes();
				OIA.SetColorMatrix(ncm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

				gcontrol.CompositingMode = CompositingMode.SourceOver;
				Point PC = PointToClient(System.Windows.Forms.Control.MousePosition);

				Pen Traiter = new Pen(Color.Navy, 2);
				if (!this._BoisMort && this._Trait == true)
				{
					int pos = this.Index;
					Control CNext = null;
					if (pos + 1 < List._Columns.Count) CNext = ((BenColumnHeader)List._Columns[pos + 1].ControlHeader);
					if (CNext != null)
					{
						// PC is relative to this header. The right-edge line shows when the cursor
						// is on this header's right half or over the left half of the next header,
						// and both headers allow the line.
						if (PC.X >= Width / 2 && PC.X < Width + CNext.Width / 2 && ((BenColumnHeader)CNext)._Trait == true)
						{
							gcontrol.DrawLine(Traiter, Width - 1, 0, Width - 1, Height);
						}
                        else if(this._RefSubTitre!=null)
                        {
                            // Otherwise, being on the right half of the group header also marks
                            // this boundary.
                            Point PSubSupTitre = this._RefSubTitre.PointToClient(System.Windows.Forms.Control.MousePosition);
                            if (PSubSupTitre.X >= this._RefSubTitre.Width / 2 && PSubSupTitre.X < this._RefSubTitre.Width)
                            {
                                gcontrol.DrawLine(Traiter, Width - 1, 0, Width - 1, Height);
                            }                        
                        }
					}
					else
					{
						if (PC.X >= Width / 2)
						{
							gcontrol.DrawLine(Traiter, Width - 1, 0, Width - 1, Height);
						}
                        else if (this._RefSubTitre != null)
						{
                            Point PSubSupTitre = _RefSubTitre.PointToClient(System.Windows.Forms.Control.MousePosition);
                            if (PSubSupTitre.X >= this._RefSubTitre.Width / 2 && PSubSupTitre.X < this._RefSubTitre.Width)
                            {
                                gcontrol.DrawLine(Traiter, Width - 1, 0, Width - 1, Height);
                            }
						}
					}
					// The first column also shows a line on its left edge when the cursor is on
					// its left half.
					if (pos == 0 && PC.X < this.Width / 2)
					{
						gcontrol.DrawLine(Traiter, 1, 0, 1, Height);
					}
				}

				Rectangle R;
				// The ghost starts at the cursor minus the grab offset: grabbed at x 30 with the
				// cursor now at x 10 here, the ghost is drawn from x -20.
				R = new Rectangle(PC.X - this._PostXPrimaire, 0, _Mask.Width, _Mask.Height);
				gcontrol.DrawImage(_Mask, R, 0, 0, _Mask.Width, _Mask.Height, GraphicsUnit.Pixel, OIA);		
			}
		}
		#endregion


        public event BListView.PHeaderClickColumn HeaderClickColumn;
        public event BListView.PChangeColonneDePlace ChangeColonneDePlace;
		/// <summary>
		/// HeaderClickColumn is raised with the column's position only when the header is clickable
		/// and has a subscriber.
		/// </summary>
		private void BenColumnHeader_Click(object sender, System.EventArgs e)
		{			
			if(this._Cliquable==true && this.HeaderClickColumn!=null)
                this.HeaderClickColumn(sender, this.Index);
		}

		/// <summary>
		/// A collapse to zero width keeps the last non-zero width saved.
		/// </summary>
		private void BenColumnHeader_SizeChanged(object sender, System.EventArgs e)
		{
			if (this.Width != 0)
				this._SauvWidth = this.Width;
		}

		/// <summary>
		/// Raises Click through OnClick, so HeaderClickColumn fires under the same Cliquable rule
		/// as a mouse click.
		/// </summary>
		public new void  PerformClick()
		{
			OnClick(new EventArgs());
		}
	}
}

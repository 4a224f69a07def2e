/*
 * Draws a group header over several BColumnHeader columns of a BListView, which it reaches through
 * Parent.Parent, and lets the user resize or move that group. Painting goes through CalBuffPaint,
 * which renders into an off-screen bitmap that OnPaint copies; during a drag, _RePaint adds a
 * half-transparent image of the dragged header. The right-docked splitter resizes the group: a
 * press records each column's share of the total width, and each move spreads the new width by
 * those shares. A left-button drag captures a bitmap, gives it as _Mask to every sibling header,
 * runs DoDragDrop, then clears the masks and re-sorts the list's columns. On the drop target,
 * DragDrop renumbers the PosIndex of the dragged group's columns.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using utilitaires;

namespace Listes
{
	/// <summary>
	/// Contrôle comptenant les titres qui induit un tri sur les colonnes
	/// </summary>
	[DesignTimeVisible(false)]
	internal class SupColumnHeader : Control
	{
		/// <summary>
		/// When true, the drag image covers only this control; otherwise it is TailleSupHeader +
		/// TailleHeader high and also holds the child column headers drawn beneath.
		/// </summary>
		bool _Unique;
		/// <summary>
		/// Minimum pixel width of a child column when the width is spread out, and the amount each
		/// visible column adds to _MimalWidth.
		/// </summary>
		const int MinTaille = 15;
		System.Drawing.Rectangle _MargeColumn;
		int _OldLeft = 0;
		/// <summary>
		/// Last mouse X seen by MouseMove; zero means no previous position, so the first move after
		/// a reset can't start a drag.
		/// </summary>
		int _OldX = 0;
		/// <summary>
		/// Mouse X, in the drag source's client coordinates, when the drag began; _RePaint
		/// subtracts it so the image keeps the grab offset under the cursor.
		/// </summary>
		internal int _PostXPrimaire;
		
		/// <summary>
		/// Set on every sibling header only while a drag runs, and cleared when DoDragDrop returns;
		/// _RePaint draws nothing while it is null.
		/// </summary>
		internal Bitmap _Mask;
		/// <summary>
		/// Replaced by a new bitmap on each CalBuffPaint call; OnPaint copies it onto the screen.
		/// </summary>
		internal Bitmap _BufferControl;
		/// <summary>
		/// Last non-zero width, kept by SizeChanged.
		/// </summary>
		internal Int32 _SauvWidth = 40;
		string _InfoToolTip = "";
		string _IInfoToolTip = "";
		int _ImageIndex = -1;
		ContentAlignment _TextAlign = ContentAlignment.MiddleLeft;
		ContentAlignment _ImageAlign = ContentAlignment.MiddleLeft;
		Image _Image = null;
		bool _VSplitMove, _BMouseEnter, _BMousePress, _ReturnLigne;
		internal bool _BoisMort;
		string _IconPackImg = "";
		List<BColumnHeader> _BColumnHeaders = new List<BColumnHeader>();
		bool _Cliquable = true;
		/// <summary>
		/// Each column's fraction of the summed width, taken on a splitter press; for example,
		/// widths 60 and 40 give 0.6 and 0.4.
		/// </summary>
		List<decimal> _Taille_Relative = new List<decimal>();
		/// <summary>
		/// MinTaille times the number of visible columns; the width the group snaps to when a
		/// shrink would go below MinTaille.
		/// </summary>
		int _MimalWidth = 0;

		internal BListView._SupEnteteInfo SupEnteteInfo;

		/// <summary>
		/// Assumes the grandparent is a BListView; the cast throws if it is some other control.
		/// </summary>
		BListView List
		{
			get
			{
				return (BListView)Parent.Parent;
			}
		}
		/// <summary>
		/// Récupère ou définit si le control accepte les Drop
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(false)]
		public new bool AllowDrop
		{
			get
			{
				return base.AllowDrop;
			}
			// Outside design mode, drops are only enabled when the control sits in a BListView
			// whose _Form is set; otherwise false is forced. The assignment in InitializeComponent
			// runs before there is a parent, so at run time it leaves drops off.
			set
			{
				if (!Parametre.Params.DesignMode)
				{
					if (Parent != null && Parent.Parent != null && ((BListView)Parent.Parent)._Form != null)
					{
						base.AllowDrop = value;
					}
					else
					{
						base.AllowDrop = false;
					}
				}
				else
				{
					base.AllowDrop = value;
				}
			}
		}
		/// <summary>
		/// Récupère ou définit si seul ce contrôle est dessiné lors du déplacement
		/// </summary>
		public bool Unique
		{
			get
			{
				return _Unique;
			}
			set
			{
				_Unique = value;
			}
		}
		/// <summary>
		/// Récupère ou définit les Columns du header
		/// </summary>
		public List<BColumnHeader> BColumnHeaders
		{
			get
			{
				return _BColumnHeaders;
			}
			set
			{
				// Clearing the shares makes the next splitter press rebuild them for the new
				// column list.
				_BColumnHeaders = value;
				_Taille_Relative.Clear();
			}
		}
		/// <summary>
		/// Retourne la marge de la chaule
		/// </summary>
		public Rectangle MargeColumn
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
		/// Retourne l'info bulle de la colone
		/// </summary>
		public string InfoToolTip
		{
			get
			{
				return _InfoToolTip;
			}
			set
			{
				_InfoToolTip = value;
			}
		}
		/// <summary>
		/// Retourne ou définit l'infobulle de colonne
		/// </summary>
		public string IInfoToolTip
		{
			get
			{
				return _IInfoToolTip;
			}
			set
			{
				_IInfoToolTip = value;
			}
		}
		/// <summary>
		/// Retourne ou définit si le control est this._Cliquable
		/// </summary>
		[Description("Retourne ou définit si le control est this._Cliquable")]
		[Category("Comportement")]
		[Browsable(true)]
		[DefaultValue(true)]
		public bool Cliquable
		{
			get
			{
				return _Cliquable;
			}
			set
			{
				_Cliquable = value;
			}
		}
		/// <summary>
		/// Retourne ou définit si le texte retourne à la ligne si la largeur est trop petite
		/// </summary>
		[Description("Retourne ou définit si le texte retourne à la ligne si la largeur est trop petite")]
		[Category("Apparence")]
		[Browsable(true)]
		[DefaultValue(false)]
		public bool ReturnLigne
		{
			get
			{
				return _ReturnLigne;
			}
			set
			{
				_ReturnLigne = value;
			}
		}
		/// <summary>
		/// Retourne ou définit l'index de l'image affiché
		/// </summary>
		[Description("Retourne ou définit l'index de l'image affiché")]
		[Category("Apparence")]
		[Browsable(true)]
		[DefaultValue(-1)]
		public int ImageIndex
		{
			get
			{
				return _ImageIndex;
			}
			set
			{
				_ImageIndex = value;
			}
		}
		/// <summary>
		/// Retourne ou définit le l'image affiché
		/// </summary>
		[Description("Image en direct")]
		[Category("Apparence")]
		[Browsable(true)]
		[DefaultValue(null)]
		public Image Image
		{
			get
			{
				return _Image;
			}
			set
			{
				_Image = value;
			}
		}
		/// <summary>
		/// Retourne ou définit si le controle sosnt les gestion graphiques
		/// </summary>
		[Description("Désactive toutes les gestions graphiques")]
		[Category("Apparence")]
		[Browsable(true)]
		[DefaultValue(false)]
		public bool BoisMort
		{
			get
			{
				return _BoisMort;
			}
			set
			{
				_BoisMort = value;
				// With BoisMort set, the splitter is hidden and CalBuffPaint draws only the
				// background, with no text, image or tooltip.
				if (_BoisMort)
				{
					bSplitter1.Visible = false;
					BringToFront();
				}
				else
				{
					bSplitter1.Visible = true;
				}
			}
		}
		/// <summary>
		/// Récupère la position de la colonne
		/// </summary>
		[Description("Position de la colonne")]
		[Category("Comportement")]
		[Browsable(true)]
		public int Index
		{
			get
			{
				// Position of this control in the list's _SupColumns, or -1 if it isn't there; the
				// setter ignores the value.
				return ((BListView)Parent.Parent)._SupColumns.IndexOf(this);
			}
			set
			{
			}
		}
		/// <summary>
		/// Retourne ou définit l'alignement du texte dans le contrôle
		/// </summary>
		[Description("Retourne ou définit l'alignement du texte dans le contrôle")]
		[Category("Apparence")]
		[Browsable(true)]
		[DefaultValue(ContentAlignment.MiddleLeft)]
		public ContentAlignment TextAlign
		{
			get
			{
				return _TextAlign;
			}
			set
			{
				_TextAlign = value;
			}
		}
		/// <summary>
		/// Retourne ou définit l'alignement de l'image
		/// </summary>
		[Description("Retourne ou définit l'alignement de l'image")]
		[Category("Apparence")]
		[Browsable(true)]
		[DefaultValue(ContentAlignment.MiddleLeft)]
		public ContentAlignment ImageAlign
		{
			get
			{
				return _ImageAlign;
			}
			set
			{
				_ImageAlign = value;
			}
		}
		/// <summary>
		/// Retourne ou définit le nom de l'image dans l'iconepack
		/// </summary>
		[Description("Retourne ou définit le nom de l'image dans l'iconepack")]
		[Category("Apparence")]
		[Browsable(true)]
		[DefaultValue("")]
		public string IconPackImg
		{
			get
			{
				return _IconPackImg;
			}
			set
			{
				_IconPackImg = value;
				// A null or blank name leaves _Image as it is. At run time the image is loaded
				// once here; in design mode _Image is cleared and CalBuffPaint loads the image
				// from the pack on each paint.
				if (_IconPackImg != null && _IconPackImg.Trim() != "")
				{
					if (Parametre.Params.DesignMode)
					{
						_Image = null;
						Invalidate(ClientRectangle, true);
					}
					else
					{
						_Image = LoadResources.LoadPack.Images(_IconPackImg);
					}
				}
			}
		}

		public SupColumnHeader()
		{
			InitializeComponent();
			// InitializeComponent creates the splitter but doesn't add it, so it is added here to
			// dock at the right edge.
			Controls.Add(bSplitter1);
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.DoubleBuffer, true);
			// Resizing doesn't invalidate the control on its own; the splitter handler repaints
			// explicitly.
			SetStyle(ControlStyles.ResizeRedraw, false);
			// _BoisMort is still false here, so a new header always ends with a visible splitter.
			if (_BoisMort)
			{
				bSplitter1.Visible = false;
				BringToFront();
			}
			else
			{
				bSplitter1.Visible = true;
			}
		}
		/// <summary>
		/// Five pixels wide and docked right; its mouse handlers resize the group.
		/// </summary>
		internal BSplitter bSplitter1;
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
			this.bSplitter1.MouseLeave += new System.EventHandler(this.bSplitter1_MouseLeave);
			this.bSplitter1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.bSplitter1_MouseMove);
			this.bSplitter1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bSplitter1_MouseDown);
			this.bSplitter1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.bSplitter1_MouseUp);
			// 
			// SupColumnHeader
			// 
			this.AllowDrop = true;
			this.TabStop = false;
			this.MouseLeave += new System.EventHandler(this.SupColumnHeader_MouseLeave);
			this.DragOver += new System.Windows.Forms.DragEventHandler(this.SupColumnHeader_DragOver);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SupColumnHeader_MouseMove);
			this.Click += new System.EventHandler(this.SupColumnHeader_Click);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.SupColumnHeader_DragDrop);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SupColumnHeader_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SupColumnHeader_MouseUp);
			this.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.SupColumnHeader_GiveFeedback);
			this.SizeChanged += new System.EventHandler(this.SupColumnHeader_SizeChanged);
			this.MouseEnter += new System.EventHandler(this.SupColumnHeader_MouseEnter);
			this.ResumeLayout(false);
		}

		#region Evènements de paint
		/// <summary>
		/// Déclenche l'évènement de paint du contrôle
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// While the list's _ImediateModification is false, nothing is drawn.
			if (!List._ImediateModification)
			{
				return;
			}
			CalBuffPaint();
			if (_BufferControl != null)
			{
				pe.Graphics.DrawImageUnscaled(_BufferControl, 0, 0);
			}
		}

		internal void CalBuffPaint()
		{
			// A bitmap of zero width can't be created, so the previous buffer is left as it is.
			if (DisplayRectangle.Width <= 0)
			{
				return;
			}
			_BufferControl = new System.Drawing.Bitmap(DisplayRectangle.Width, DisplayRectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			Graphics gr = Graphics.FromImage(_BufferControl);
			try
			{
				// etat is 1 for normal, 2 for hot (hovered and clickable) and 3 for pressed; a
				// press wins over hover, and BoisMort always gives 1.
				int etat = 1;
				if (!_BoisMort)
				{
					if (_BMousePress)
					{
						etat = 3;
					}
					else if (_BMouseEnter && _Cliquable)
					{
						etat = 2;
					}
				}
				// With visual styles on, the themed header item is drawn; otherwise a classic
				// button is drawn, flat for the hot state.
				if (ThemeRoutines.IsThemeActive() == 1)
				{
					System.Windows.Forms.VisualStyles.VisualStyleRenderer renderer = null;
					if (etat == 1)
					{
						renderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Header.Item.Normal);
					}
					else if (etat == 3)
					{
						renderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Header.Item.Pressed);
					}
					else if (etat == 2)
					{
						renderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Header.Item.Hot);
					}
					// renderer is never null here, because etat can only be 1, 2 or 3.
					renderer.DrawBackground(gr, DisplayRectangle);
				}
				else
				{
				if (etat == 3)
				{
					ControlPaint.DrawButton(gr, DisplayRectangle, ButtonState.Pushed);
				}
				else if (etat == 2)
				{
					ControlPaint.DrawButton(gr, DisplayRectangle, ButtonState.Flat);
				}
				else
				{

					ControlPaint.DrawButton(gr, DisplayRectangle, ButtonState.Normal);
				}
				}
				if (!_BoisMort)
				{
					// Metro style adds a right border from y = 1 to Height - 2 at x = Width - 1.
					if (List._Metro)
					{
						gr.DrawLine(List._PenContour, new Point(Width - 1, 1), new Point(Width - 1, Height - 2));
					}
					StringFormat format = new StringFormat();
					format.Trimming = StringTrimming.EllipsisCharacter;
					// Without ReturnLigne the text stays on one line and ends in an ellipsis; with
					// it, text wraps but only whole lines are shown.
					if (!_ReturnLigne)
					{
						format.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.FitBlackBox;
					}
					else
					{
						format.FormatFlags = StringFormatFlags.LineLimit | StringFormatFlags.FitBlackBox;
					}
					// An ampersand in Text underlines the next character instead of being printed.
					format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
					SolidBrush foreBrush = new SolidBrush(ForeColor);
					// Maps the ContentAlignment to a vertical LineAlignment and a horizontal
					// Alignment.
					switch (_TextAlign)
					{
						case ContentAlignment.BottomCenter:
							format.LineAlignment = StringAlignment.Far;
							format.Alignment = StringAlignment.Center;
							break;
						case ContentAlignment.BottomLeft:
							format.LineAlignment = StringAlignment.Far;
							format.Alignment = StringAlignment.Near;
							break;
						case ContentAlignment.BottomRight:
							format.LineAlignment = StringAlignment.Far;
							format.Alignment = StringAlignment.Far;
							break;
						case ContentAlignment.MiddleCenter:
							format.LineAlignment = StringAlignment.Center;
							format.Alignment = StringAlignment.Center;
							break;
						case ContentAlignment.MiddleLeft:
							format.LineAlignment = StringAlignment.Center;
							format.Alignment = StringAlignment.Near;
							break;
						case ContentAlignment.MiddleRight:
							format.LineAlignment = StringAlignment.Center;
							format.Alignment = StringAlignment.Far;
							break;
						case ContentAlignment.TopCenter:
							format.LineAlignment = StringAlignment.Near;
							format.Alignment = StringAlignment.Center;
							break;
						case ContentAlignment.TopLeft:
							format.LineAlignment = StringAlignment.Near;
							format.Alignment = StringAlignment.Near;
							break;
						case ContentAlignment.TopRight:
							format.LineAlignment = StringAlignment.Near;
							format.Alignment = StringAlignment.Far;
							break;
					}
					// Space kept for the image, subtracted from the text rectangle stid below:
					// DebImage on the left, FinImage on the right, TopImage at the top.
					int DebImage = 0;
					int FinImage = 0;
					int BottomImage = 0;
					int TopImage = 0;

					Bitmap ImageIco = null;
					// Image order: the image list entry when an image list exists and ImageIndex
					// >= 0 (an index past the end gives no image and no fallback), then _Image,
					// then in design mode the pack image.
					if (List._HeaderImageList != null && _ImageIndex >= 0)
					{
						if (_ImageIndex < List._HeaderImageList.Images.Count)
						{
							ImageIco = (Bitmap)List._HeaderImageList.Images[_ImageIndex];
						}
					}
					else if (_Image != null)
					{
						ImageIco = (Bitmap)_Image;
					}
					else if (Parametre.Params.DesignMode && _IconPackImg != null && _IconPackImg.Trim() != "")
					{
						ImageIco = (Bitmap)LoadResources.LoadPack.Images(_IconPackImg);
						if (ImageIco == null)
						{
							// An unknown pack name is cleared, so later paints stop trying it.
							_IconPackImg = "";
						}
					}
					Rectangle stid;
					// Margin Width and Height are added, so negative margin values shrink the
					// area.
					Rectangle rect = DisplayRectangle;
					rect.X += _MargeColumn.X;
					rect.Y += _MargeColumn.Y;
					rect.Width += _MargeColumn.Width;
					rect.Height += _MargeColumn.Height;
					string Tooltip;
					if (ImageIco != null)
					{
						Rectangle PosImageDiplay = new Rectangle();
						Rectangle PosImage = new Rectangle();
						System.Drawing.Imaging.ImageAttributes attr = new System.Drawing.Imaging.ImageAttributes();
						Point[] points = new Point[3];
						// The image goes into a square of side rect.Height - 8, inset 4 px, from a
						// source square of side rect.Height - 4. With rect 100x24, the target is
						// 16x16; centred cases put it at x = left + 4 + (100 - 24) / 2 = left +
						// 42.
						switch (_ImageAlign)
						{
							case ContentAlignment.BottomCenter:
								FinImage = Math.Min(rect.Height - 4, ImageIco.Width);
								PosImageDiplay = new Rectangle(rect.Left + 4 + ((rect.Width - (rect.Height)) / 2), rect.Top + 4, rect.Height - 8, rect.Height - 8);
								PosImage = new Rectangle((ImageIco.Width - (rect.Height - 4)) / 2, ImageIco.Height - (rect.Height - 4), rect.Height - 4, rect.Height - 4);
								break;
							case ContentAlignment.MiddleCenter:
								PosImageDiplay = new Rectangle(rect.Left + 4 + ((rect.Width - (rect.Height)) / 2), rect.Top + 4, rect.Height - 8, rect.Height - 8);
								PosImage = new Rectangle((ImageIco.Width - (rect.Height - 4)) / 2, (ImageIco.Height - (rect.Height - 4)) / 2, rect.Height - 4, rect.Height - 4);
								break;
							case ContentAlignment.TopCenter:
								TopImage = Math.Min(rect.Height - 4, ImageIco.Width);
								PosImageDiplay = new Rectangle(rect.Left + 4 + ((rect.Width - (rect.Height)) / 2), rect.Top + 4, rect.Height - 8, rect.Height - 8);
								PosImage = new Rectangle((ImageIco.Width - (rect.Height - 4)) / 2, 0, rect.Height - 4, rect.Height - 4);
								break;
							case ContentAlignment.BottomLeft:
								DebImage = Math.Min(rect.Height - 8, ImageIco.Width);
								PosImageDiplay = new Rectangle(rect.Left + 4, rect.Top + 4, rect.Height - 8, rect.Height - 8);
								PosImage = new Rectangle(0, ImageIco.Height - (rect.Height - 4), rect.Height - 4, rect.Height - 4);
								break;
							case ContentAlignment.MiddleLeft:
								DebImage = Math.Min(rect.Height - 8, ImageIco.Width);
								PosImageDiplay = new Rectangle(rect.Left + 4, rect.Top + 4, rect.Height - 8, rect.Height - 8);
								PosImage = new Rectangle(0, (ImageIco.Height - (rect.Height - 4)) / 2, rect.Height - 4, rect.Height - 4);
								break;
							case ContentAlignment.TopLeft:
								DebImage = Math.Min(rect.Height - 8, ImageIco.Width);
								PosImageDiplay = new Rectangle(rect.Left + 4, rect.Top + 4, rect.Height - 8, rect.Height - 8);
								PosImage = new Rectangle(0, 0, rect.Height - 4, rect.Height - 4);
								break;
							case ContentAlignment.BottomRight:
								// Right cases put the image at rect.Right - 4 - FinImage, so it
								// ends 4 px before the right edge.
								FinImage = Math.Min(rect.Height - 8, ImageIco.Width);
								PosImageDiplay = new Rectangle(rect.Left + rect.Width - 4 - FinImage, rect.Top + 4, rect.Height - 8, rect.Height - 8);
								PosImage = new Rectangle(0, ImageIco.Height - (rect.Height - 4), rect.Height - 4, rect.Height - 4);
								break;
							case ContentAlignment.MiddleRight:
								FinImage = Math.Min(rect.Height - 8, ImageIco.Width);
								PosImageDiplay = new Rectangle(rect.Left + rect.Width - 4 - FinImage, rect.Top + 4, rect.Height - 8, rect.Height - 8);
								PosImage = new Rectangle(0, (ImageIco.Height - (rect.Height - 4)) / 2, rect.Height - 4, rect.Height - 4);
								break;
							case ContentAlignment.TopRight:
								FinImage = Math.Min(rect.Height - 8, ImageIco.Width);
								PosImageDiplay = new Rectangle(rect.Left + rect.Width - 4 - FinImage, rect.Top + 4, rect.Height - 8, rect.Height - 8);
								PosImage = new Rectangle(0, 0, rect.Height - 4, rect.Height - 4);
								break;
						}
						// When the image is at least as wide as the source square, the source
						// square is centred on both axes, replacing the choice the alignment made.
						if (ImageIco.Width - (rect.Height - 4) >= 0)
						{
						PosImage = new Rectangle((ImageIco.Width - (rect.Height - 4)) / 2, (ImageIco.Height - (rect.Height - 4)) / 2, rect.Height - 4, rect.Height - 4);
						}
						// Upper-left, upper-right and lower-left corners of the target; DrawImage
						// maps the source rectangle onto that shape.
						points[0].X = PosImageDiplay.X;
						points[0].Y = PosImageDiplay.Y;
						points[1].X = PosImageDiplay.X + PosImageDiplay.Width;
						points[1].Y = PosImageDiplay.Y;
						points[2].X = PosImageDiplay.X;
						points[2].Y = PosImageDiplay.Y + PosImageDiplay.Height;
						if (!Enabled)
						{
							// A disabled header draws its image recoloured toward GrayText through
							// attr.
							Drawsplus.CalculDisable(ref attr, SystemColors.GrayText);
						}
						gr.DrawImage(ImageIco, points, PosImage, GraphicsUnit.Pixel, attr);
					}

					// Text area with 4 px padding on the sides and 2 px top and bottom, minus the
					// image space. Example: rect 100x24, MiddleLeft, 32 px image: DebImage =
					// min(16, 32) = 16, so stid = (left + 20, top + 2, 76, 20).
					stid = new Rectangle(rect.Left + 4 + DebImage, rect.Top + 2 + TopImage, rect.Width - 8 - DebImage - FinImage, rect.Height - 4 - TopImage - BottomImage);
					// The tooltip joins Text, InfoToolTip and IInfoToolTip, putting a newline
					// between non-empty parts; for example "Nom" and "Tri" give "Nom\nTri".
					Tooltip = Text;
					if (_InfoToolTip.Length > 0)
					{
						if (Tooltip != "")
						{
							Tooltip += "\n";
						}
						Tooltip += _InfoToolTip;
					}
					if (_IInfoToolTip.Length > 0)
					{
						if (Tooltip != "")
						{
							Tooltip += "\n";
						}
						Tooltip += _IInfoToolTip;
					}
					if (Tooltip == "")
					{
						Tooltip = Text;
					}
					// Only sets the tooltip when it changed, so repaints don't reset it.
					if (List._BToolTip.GetToolTip(this) != Tooltip)
					{
						List._BToolTip.SetToolTip(this, Tooltip);
					}
					if (Enabled)
					{
						gr.DrawString(Text, Font, foreBrush, stid, format);
					}
					else
					{
					//----------------- Gestion Enabled
						ControlPaint.DrawStringDisabled(gr, Text, Font, SystemColors.GrayText, stid, format);
					}
				}
				else if(List._Metro && _BColumnHeaders.Count > 0 && _BColumnHeaders[0].ControlHeader == List.benColumnCheck0)
				{
					// In BoisMort mode, the Metro border is drawn only when the first child
					// column's header is the list's check column header.
					gr.DrawLine(List._PenContour, new Point(Width - 1, 1), new Point(Width - 1, Height - 2));
				}

				// The drag overlay is drawn last so that it sits above the background and text.
				_RePaint(gr);
			}
			finally
			{
				// Only the Graphics is disposed; the bitmap stays in _BufferControl for OnPaint.
				gr.Dispose();
			}
		}
		#endregion
		#region Mouve
		private void SupColumnHeader_MouseEnter(object sender, System.EventArgs e)
		{
			_BMouseEnter = true;
			Invalidate();
		}

		private void SupColumnHeader_MouseLeave(object sender, System.EventArgs e)
		{
			_BMouseEnter = false;
			Invalidate();
			// Refresh repaints at once, so the hot look goes away without waiting for the message
			// queue.
			Refresh();
		}
		private void SupColumnHeader_MouseUp(object sender, MouseEventArgs e)
		{
			_BMousePress = false;
			Invalidate();

		}
		private void SupColumnHeader_MouseDown(object sender, MouseEventArgs e)
		{
			// Only the left button gives the pressed look.
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				_BMousePress = true;
				Invalidate();
			}
		}
		#endregion

		#region MouvSplitter
		/// <summary>
		/// e.X is relative to the splitter. Beyond 2 px the group grows by e.X; at 0 or less it
		/// shrinks; 1 and 2 change nothing. Example: Width 100 and e.X = -10 give 90. If the result
		/// would not be above MinTaille, the width snaps to _MimalWidth.
		/// </summary>
		private void bSplitter1_MouseMove(object sender, MouseEventArgs e)
		{
			if (_VSplitMove && e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				int i = e.X;
				if (i > 2)
				{
					this.Width += i;
				}
				else if (i < 2)
				{
					if (i <= 0)
					{
						if (this.Width + i + 2 > MinTaille)
						{
							Width += i;
						}
						else if (Width != _MimalWidth)
						{
							Width = _MimalWidth;
						}
					}
				}
				// Each visible column with a share gets (int)(Width * share), raised to MinTaille
				// if smaller, and the shortfall is taken from NewTaille for later columns. The
				// column at the last share index gets Width - NewPos, so the widths add up to
				// Width. Example: Width 150 with shares 0.6/0.4 gives 90 and 60.
				int NewTaille = Width;
				int NewPos = 0;
				for(int pos = 0;pos < _BColumnHeaders.Count;pos++)
				{
				if (!_BColumnHeaders[pos].IsCacher() && pos < _Taille_Relative.Count)
				{
						if (pos == (_Taille_Relative.Count - 1))
						{
							_BColumnHeaders[pos].Control.Width = Width - NewPos;
						}
						else
						{
						decimal TailleR = _Taille_Relative[pos];
						int Taille = (int)(NewTaille * TailleR);
						if (Taille < MinTaille)
						{
							NewTaille -= MinTaille - Taille;
							Taille = MinTaille;
						}
						NewPos += Taille;
						_BColumnHeaders[pos].Control.Width = Taille;
					}
				}
				}
				// Stores the new width in the list's info for this group.
				SupEnteteInfo.Taille = Width;
				List.RefreshPageList(false);
				foreach(BColumnHeader bh in _BColumnHeaders)
				{
					bh.Control.Invalidate();
				}
				Invalidate();
				List.benColumnHeader0.Refresh();
				List.benColumnCheck0.Refresh();
				// Update paints the parent right away, so the headers follow the splitter during
				// the drag.
				Parent.Update();
			}
			_OldLeft = Parent.Left;
		}

		private void bSplitter1_MouseDown(object sender, MouseEventArgs e)
		{
			// Shares are rebuilt only when their count differs from the column count, which means
			// on the first press or after BColumnHeaders is set. The total counts hidden columns,
			// but _MimalWidth counts only visible ones.
			if (_Taille_Relative.Count != _BColumnHeaders.Count)
			{
				_Taille_Relative.Clear();
				int TailleTotal = 0;
				_MimalWidth = 0;
				foreach (BColumnHeader b in _BColumnHeaders)
				{
					TailleTotal += b.Width;
					if (!b.IsCacher())
					{
						_MimalWidth += MinTaille;
					}
				}
				// With a total of zero no shares are added, so later moves resize only this
				// control and the next press tries again.
				if (TailleTotal > 0)
				{
					foreach (BColumnHeader b in _BColumnHeaders)
					{
						_Taille_Relative.Add(((decimal)b.Width / (decimal)TailleTotal));
					}
				}
			}
			Visible = true;
			_VSplitMove = true;

		}

		private void bSplitter1_MouseLeave(object sender, System.EventArgs e)
		{
			_VSplitMove = false;
		}

		private void bSplitter1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			_VSplitMove = false;
			// When the resize ends, header handling is turned back on, header positions are
			// recomputed from the negated horizontal scroll value, and the parent's _PosMove is
			// reset to -1.
			List._DesactiveHeader = false;
			List._CalculPosHeader(-List.bhScrollBar.Value);
			((BPanel)Parent)._PosMove = -1;
		}
		#endregion

		private void SupColumnHeader_MouseMove(object sender, MouseEventArgs e)
		{
			// A drag starts only on a left-button move to a new X after a recorded non-zero X,
			// when not BoisMort and the list allows column moves.
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left && !_BoisMort && _OldX != e.X && _OldX != 0 && List.ColumnMove)
			{
				_Mask = null;
				_BMousePress = true;
				Bitmap bmp=null;
				if (_Unique)
				{
					bmp = new Bitmap(DisplayRectangle.Width, DisplayRectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				}
				else
				{
					bmp = new Bitmap(DisplayRectangle.Width, List.TailleSupHeader + List.TailleHeader, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				}
				Graphics bmpGraph = Graphics.FromImage(bmp);
				try
				{
					bmpGraph.Clear(BackColor);
					// Paints this header into bmp through OnPaint, so nothing is captured while
					// _ImediateModification is false.
					OnPaint(new PaintEventArgs(bmpGraph, DisplayRectangle));
					if (!_Unique)
					{
						// i is the running x offset; each child header is painted in its hover
						// state below TailleSupHeader. Zero-size headers are skipped but still
						// move i on by their width.
						int i = 0;
						foreach (BColumnHeader bh in _BColumnHeaders)
						{
							if (bh.ControlHeader.Width != 0 && bh.ControlHeader.Height != 0)
							{
								Bitmap BmpHeader = new Bitmap(bh.ControlHeader.Width, bh.ControlHeader.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
								Graphics Graphheader = Graphics.FromImage(BmpHeader);
								try
								{
									bh.ControlHeader._BMouseEnter = true;
									bh.ControlHeader.ForceOnPaint(new PaintEventArgs(Graphheader, bh.ControlHeader.DisplayRectangle));
									bh.ControlHeader._BMouseEnter = false;
								}
								finally
								{
									Graphheader.Dispose();
								}
								bmpGraph.DrawImage(BmpHeader, new Rectangle(i, List.TailleSupHeader, bh.ControlHeader.Width, bh.ControlHeader.Height), 0, 0, bh.ControlHeader.Width, bh.ControlHeader.Height, GraphicsUnit.Pixel);
							}
							i += bh.ControlHeader.Width;
						}
					}
				}
				finally
				{
					bmpGraph.Dispose();
				}

				Bitmap BmpColumn=null;
					// BmpColumn is the bottom TailleHeader rows of bmp, meaning the column strip
					// alone, given to column headers that are not BoisMort.
					BmpColumn = new Bitmap(DisplayRectangle.Width, List.TailleHeader, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
					Graphics cg = Graphics.FromImage(BmpColumn);
					try
					{
						cg.DrawImage(bmp, new Rectangle(0, 0, DisplayRectangle.Width, List.TailleHeader), 0, bmp.Height - List.TailleHeader, bmp.Width, List.TailleHeader, GraphicsUnit.Pixel);
					}
					finally
					{
						cg.Dispose();
					}

				Point _MousePos = PointToClient(MousePosition);
				

				// Every sibling gets the mask, the grab X and a hidden splitter; in each group,
				// only the last child column is marked with _Trait and _RefSubTitre pointing back
				// to the group.
				foreach (Control c in Parent.Controls)
				{
					if (c is SupColumnHeader)
					{
						SupColumnHeader bc = c as SupColumnHeader;
						bc._PostXPrimaire = _MousePos.X;
						bc.bSplitter1.Visible = false;
						bc._Mask = bmp;
						for (int i = 0; i < bc.BColumnHeaders.Count - 1; i++)
						{
							bc.BColumnHeaders[i].ControlHeader._Trait = false;
							bc.BColumnHeaders[i].ControlHeader._RefSubTitre = null;
						}
						bc.BColumnHeaders[bc.BColumnHeaders.Count - 1].ControlHeader._Trait = true;
						bc.BColumnHeaders[bc.BColumnHeaders.Count - 1].ControlHeader._RefSubTitre = bc;
					}
					else if (c is BenColumnHeader)
					{
						((BenColumnHeader)c)._PostXPrimaire = _MousePos.X;
						((BenColumnHeader)c).bSplitter1.Visible = false;
						if (((BenColumnHeader)c)._BoisMort)
						{
							((BenColumnHeader)c)._Mask = bmp;
						}
						else
						{
							((BenColumnHeader)c)._Mask = BmpColumn;
						}
					}
				}
				// DoDragDrop blocks until the drop or cancel; the data holds this header and its
				// position.
				DoDragDrop(new DataDragDrop(this, this.Index), DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
				_BMousePress = false;
				foreach (Control c in Parent.Controls)
				{
					if (c is SupColumnHeader)
					{
						if (!((SupColumnHeader)c)._BoisMort)
						{
							((SupColumnHeader)c).bSplitter1.Visible = true;
						}
						((SupColumnHeader)c)._Mask = null;
					}
					else if (c is BenColumnHeader)
					{
						if (!((BenColumnHeader)c)._BoisMort)
						{
							((BenColumnHeader)c).bSplitter1.Visible = true;
						}
						((BenColumnHeader)c)._Mask = null;
					}
				}
				// After a drop, the list's columns are sorted into display order, the headers are
				// resized, and ChangeColonneDePlace is raised once for each child column with its
				// Index.
				ListColumnHeader.TrieDansLOdreDAffichage comp = new ListColumnHeader.TrieDansLOdreDAffichage();
				List._Columns.Sort(comp);
				List._SizeHeader(0);
				if (ChangeColonneDePlace != null)
				{
					foreach(BColumnHeader bu in BColumnHeaders)
					{
						ChangeColonneDePlace(Parent.Parent, new EventArgsColonneChange(bu.Index));
					}
				}
				((BListView)Parent.Parent).Refresh();
				_OldX = 0;
			}
			// Records X for the next move; after a drag this replaces the zero set just before.
			_OldX = e.X;

		}

		private void SupColumnHeader_GiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			// While this header's drag runs, every sibling is repainted, so its overlay follows
			// the cursor.
			if (_Mask != null)
			{
				foreach (object o in Parent.Controls)
				{
					((Control)o).Refresh();
				}
			}
		}

		internal void SupColumnHeader_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(DataDragDrop)))
			{
				int OldIndex = ((DataDragDrop)e.Data.GetData(typeof(DataDragDrop))).Index;
				if (!_BoisMort)
				{
					int NewIndex = Index;
					SupColumnHeader OldHeaderDest = null;
					OldHeaderDest = List._SupColumns[NewIndex];
					if (OldHeaderDest != null)
					{
						Point _MousePos = PointToClient(MousePosition);
						// A drop is taken on the right half of a later group, the left half of an
						// earlier one, or any group two or more places away.
						if (((_MousePos.X >= (Width / 2)) && NewIndex > OldIndex) || ((_MousePos.X < (Width / 2)) && NewIndex < OldIndex) || Math.Abs(NewIndex - OldIndex) >= 2)
						{

							// Moving right by two or more onto a left half, the group before the
							// target becomes the anchor, so the dragged group lands before the
							// target.
							if (((OldIndex - NewIndex) <= -2) && NewIndex > 0 && _MousePos.X < (Width / 2))
							{
								OldHeaderDest = List._SupColumns[NewIndex - 1];
							}
							int PosSup = 0;
							int NewPosSup = OldHeaderDest.Index;
							foreach (SupColumnHeader sc in List._SupColumns)
							{
								if (PosSup == OldIndex)
								{
									// Renumbering starts from the anchor's first PosIndex, or from
									// its last when the dragged group lies before it. Each column
									// at or below Index takes Index; a larger one takes Index,
									// then Index goes up by one. Example: anchor first 5, dragged
									// columns 8 and 9 give 5 and 6.
									int Index = OldHeaderDest.BColumnHeaders[0].PosIndex;
									if (sc.BColumnHeaders[0].PosIndex < Index)
									{
										Index = OldHeaderDest.BColumnHeaders[OldHeaderDest.BColumnHeaders.Count - 1].PosIndex;
									}

									foreach (BColumnHeader ch in sc.BColumnHeaders)
									{
										if (ch.PosIndex <= Index)
										{
											ch.PosIndex = Index;
										}
										else
										{
											ch.PosIndex = Index;
											Index++;
										}
										if (List.ColSelect == PosSup)
										{
											List.ColSelect = ch.PosIndex;
										}
									}

									// The selection follows the dragged group's first column.
									List.ColSelect = sc.BColumnHeaders[0].PosIndex;
								}
								PosSup++;
							}
						}
					}
				}
			}
		}

		private void SupColumnHeader_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(DataDragDrop)))
			{
				// Only this control's drag data gets the Move effect; anything else is refused.
				e.Effect = DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void _RePaint(Graphics gcontrol)
		{
			if (_Mask != null)
			{
				// Identity colour matrix with alpha scaled by 0.5, so the drag image is drawn
				// half-transparent.
				float[][] _ArrayColorMatrix ={
											 new float[]{1.0f,0.0f,0.0f,0.0f, 0.0f},
											 new float[]{0.0f,1.0f,0.0f,0.0f, 0.0f},
											 new float[]{0.0f,0.0f,1.0f,0.0f, 0.0f},
											 new float[]{0.0f,0.0f,0.0f,0.5f, 0.0f},
											 new float[]{0.0f,0.0f,0.0f,0.0f, 1.0f}};
				System.Drawing.Imaging.ImageAttributes _Attr = new ImageAttributes();
				_Attr.SetColorMatrix(new ColorMatrix(_ArrayColorMatrix), ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
				gcontrol.CompositingMode = CompositingMode.SourceOver;

				// The cursor position is relative to this control, so each sibling decides on its
				// own whether to draw the insertion line.
				Point _MousePos = PointToClient(MousePosition);
				Pen P = new Pen(Color.Navy, 2);
				if (!_BoisMort)
				{
					int indx = List._SupColumns.IndexOf(this);
					Control _ApresColumn = null;
					if (indx + 1 < List._SupColumns.Count)
					{
						_ApresColumn = List._SupColumns[indx + 1];
					}
					if (_ApresColumn != null)
					{
						// A 2 px navy line at the right edge while the cursor is between the
						// middle of this group and the middle of the next one; for the last group,
						// anywhere on its right half.
						if ((_MousePos.X >= Width / 2) && _MousePos.X < Width + _ApresColumn.Width / 2)
						{
							gcontrol.DrawLine(P, Width - 1, 0, Width - 1, Height);
						}
					}
					else
					{
						if ((_MousePos.X >= Width / 2))
						{
							gcontrol.DrawLine(P, Width - 1, 0, Width - 1, Height);
						}
					}
					// The first group also shows the line at its left edge when the cursor is on
					// its left half.
					if (indx == 0 && _MousePos.X < Width / 2)
					{
						gcontrol.DrawLine(P, 1, 0, 1, Height);
					}
				}
				// The image is shifted by the grab offset; grabbed at x = 30 with the cursor now
				// at 80, its left edge is at 50.
				Rectangle rect = new Rectangle(_MousePos.X - _PostXPrimaire, 0, _Mask.Width, _Mask.Height);
				gcontrol.DrawImage(_Mask, rect, 0, 0, _Mask.Width, _Mask.Height, GraphicsUnit.Pixel, _Attr);
			}
		}
		private void SupColumnHeader_Click(object sender, System.EventArgs e)
		{
			// The header click is only reported when Cliquable is set, and it passes the group's
			// position.
			if (_Cliquable && HeaderClickColumn != null)
			{
				HeaderClickColumn(sender, Index);
			}
		}

		public event BListView.PHeaderClickColumn HeaderClickColumn;
		public event BListView.PChangeColonneDePlace ChangeColonneDePlace;
		private void SupColumnHeader_SizeChanged(object sender, System.EventArgs e)
		{
			// Zero widths are ignored, so _SauvWidth keeps the last real width when the control is
			// collapsed.
			if (Width != 0)
			{
				_SauvWidth = Width;
			}
		}

		public void PerformClick()
		{
			// Raises Click, which leads to SupColumnHeader_Click and its Cliquable check.
			OnClick(EventArgs.Empty);
		}
	}
}

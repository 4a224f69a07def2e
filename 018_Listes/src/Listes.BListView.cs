/*
 * Declares the designer-visible properties and the events of the BListView list control. Header
 * settings such as clickability, visibility and height are stored in fields and then copied onto
 * each column's ControlHeader, onto the group headers and onto the two corner header controls,
 * after which bPanel is repainted. The selection colours can be derived from the outline colour
 * through Drawsplus.HLSSelect, so several colour setters ignore the value they are given. The
 * Items setter swaps the row collection under _ItemMutex and resets the scroll and selection
 * state. The two internal methods at the end raise the right-click and tree check-state events.
 */
#pragma warning disable 1591
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using utilitaires;


namespace Listes
{
	public partial class BListView : Control, TemplateObjet.IUpdateIU
	{

		/// <summary>
		/// The getter returns the stored flag, not the state of the header controls. The setter
		/// pushes the flag onto the ControlHeader of each column currently in _Columns.
		/// </summary>
		[Description("Retourne ou définit si les entêtes réagissent à un clic")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		[DefaultValue(true)]
		public bool HeaderCliquable
		{
			get
			{
				return _HeaderCliquable;
			}
			set
			{
				_HeaderCliquable = value;
				foreach (BColumnHeader columnHeader in _Columns)
				{
					columnHeader.ControlHeader.Cliquable = _HeaderCliquable;
				}
			}
		}

		/// <summary>
		/// The setter hides or shows every column header, the group headers and the two corner
		/// header controls, then repaints bPanel.
		/// </summary>
		[Description("Retourne ou définit si l'entête de colonnes est visible")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		[DefaultValue(true)]
		public bool HeaderVisible
		{
			get
			{
				return _HeaderVisible;
			}
			set
			{
				_HeaderVisible = value;
				foreach (BColumnHeader columnHeader in _Columns)
				{
					columnHeader.ControlHeader.Visible = _HeaderVisible;
				}
				// The group headers above the columns only need updating when SupHeaderVisible
				// is on. They are then shown only if both the column headers and SupHeaderVisible
				// are on, so hiding the column headers also hides the group headers, and showing
				// them shows the group headers again.
				if (SupHeaderVisible)
				{
					// Inside this branch SupHeaderVisible is true, so the result equals
					// _HeaderVisible.
					bool visible = _HeaderVisible && SupHeaderVisible;
					foreach (SupColumnHeader supColumnHeader in _SupColumns)
					{
						supColumnHeader.Visible = visible;
					}
				}
				// The check corner needs both multi-selection and visible headers. For example,
				// with _MultiSelect false and value true it stays hidden. The non-short-circuit &
				// gives the same result as && on two bools.
				benColumnCheck0.Visible = (_MultiSelect & value);
				// The plain corner header follows the header visibility alone.
				benColumnHeader0.Visible = value;
				bPanel.Invalidate();
			}
		}
#pragma warning disable 108,114

		/// <summary>
		/// The row colour setters in this group only store the value and do not call Invalidate, so
		/// rows already drawn keep their old colours until the control repaints for another reason.
		/// </summary>
		[Description("Retourne ou définit la couleur d'écriture de la 1er ligne du browse")]
		[Category("BListView.Couleurs lignes")]
		[Browsable(true)]
		public virtual Color ForeColor_ligne1
		{
			get
			{
				return _ForeColor_ligne1;
			}
			set
			{
				_ForeColor_ligne1 = value;
			}
		}

		[Description("Retourne ou définit la couleur de fond de la 2eme ligne du browse")]
		[Category("BListView.Couleurs lignes")]
		[Browsable(true)]
		public virtual Color BackColor_ligne2
		{
			get
			{
				return _BackColor_ligne2;
			}
			set
			{
				_BackColor_ligne2 = value;
			}
		}

		[Description("Retourne ou définit couleur d'écriture de la 2eme ligne du browse")]
		[Category("BListView.Couleurs lignes")]
		[Browsable(true)]
		public virtual Color ForeColor_ligne2
		{
			get
			{
				return _ForeColor_ligne2;
			}
			set
			{
				_ForeColor_ligne2 = value;
			}
		}

		/// <summary>
		/// Like the row colours, this flag only changes the field, with no repaint.
		/// </summary>
		[Description("Retourne ou définit l'activation  du changement de couleur d'une ligne sur 2")]
		[Category("BListView.Couleurs lignes")]
		[Browsable(true)]
		[DefaultValue(false)]
		public virtual bool UneLigneSur_2
		{
			get
			{
				return _UneLigneSur_2;
			}
			set
			{
				_UneLigneSur_2 = value;
			}
		}

		[Description("Retourne ou définit si la liste doit ignorer les paramétres de thème")]
		[Category("BListView.Couleurs lignes")]
		[Browsable(true)]
		[DefaultValue(false)]
		public virtual bool LigneColorFix
		{
			get
			{
				return _LigneColorFix;
			}
			set
			{
				_LigneColorFix = value;
			}
		}

		[Description("Retourne ou définit la couleur de fond de la 1er ligne du browse")]
		[Category("BListView.Couleurs lignes")]
		[Browsable(true)]
		public virtual Color BackColor_ligne1
		{
			get
			{
				return _BackColor_ligne1;
			}
			set
			{
				_BackColor_ligne1 = value;
			}
		}

		[Description("Retourne ou définit si le control doit s'afficher en focus permanent")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		[DefaultValue(false)]
		public bool HyperSelection
		{
			get
			{
				return _HyperSelection;
			}
			set
			{
				_HyperSelection = value;
			}
		}

		[Description("Retourne ou définit si les icones de l'entête de liste doivent être sauvegardés et restaurés")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		[DefaultValue(false)]
		public bool SauveIcone
		{
			get
			{
				return _SauveIcone;
			}
			set
			{
				_SauveIcone = value;
			}
		}

		/// <summary>
		/// The setter calls Invalidate, so the new colour is used on the next paint.
		/// </summary>
		[Description("Retourne ou définit la couleur de text quand le control est déactivé")]
		[Category("BListView.Apparence")]
		[Browsable(true)]
		[DefaultValue(0)]
		public Color ColorDisable
		{
			get
			{
				return _ColorDisable;
			}
			set
			{
				_ColorDisable = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Turning this flag on recomputes both fills at once. The selected fill comes from the
		/// outline colour, and the pre-selected fill comes from that new selected fill. The order
		/// matters, because the second line reads _ColorSelectFond after the first has updated it.
		/// Turning the flag off keeps whatever fills were last computed.
		/// </summary>
		[Description("Retourne ou définit si la couleur de fond doit être calculer en fonction de la couleur de contour")]
		[Category("BListView.Apparence")]
		[Browsable(true)]
		[DefaultValue(true)]
		public bool CSContour2CSFond
		{
			get
			{
				return _CSContour2CSFond;
			}
			set
			{
				_CSContour2CSFond = value;
				if (_CSContour2CSFond)
				{
					_ColorSelectFond = Drawsplus.HLSSelect(_ColorSelectContour);
				}
				if (_CSContour2CSFond)
				{
					_ColorPreSelectFond = Drawsplus.HLSSelect(_ColorSelectFond);
				}
				Invalidate();
			}
		}

		/// <summary>
		/// While CSContour2CSFond is on, the assigned value is ignored. Setting this to a colour
		/// then yields HLSSelect(_ColorSelectFond) instead of that colour. The stored colour is
		/// used only when derivation is off.
		/// </summary>
		[Description("Retourne ou définit la couleur de fond de la ligne pre-sélectionnée si elle n'est pas calculée")]
		[Category("BListView.Apparence")]
		[Browsable(true)]
		public Color ColorPreSelectFond
		{
			get
			{
				return _ColorPreSelectFond;
			}
			set
			{
				if (_CSContour2CSFond)
				{
					_ColorPreSelectFond = Drawsplus.HLSSelect(_ColorSelectFond);
				}
				else
				{
					_ColorPreSelectFond = value;
				}
				Invalidate();
			}
		}

		/// <summary>
		/// With derivation on, the value is discarded, and both the selected and pre-selected fills
		/// are rebuilt from the outline colour. This keeps the two fills consistent with each
		/// other.
		/// </summary>
		[Description("Retourne ou définit la couleur de fond de la ligne sélectionnée si elle n'est pas calculée")]
		[Category("BListView.Apparence")]
		[Browsable(true)]
		public Color ColorSelectFond
		{
			get
			{
				return _ColorSelectFond;
			}
			set
			{
				if (_CSContour2CSFond)
				{
					_ColorSelectFond = Drawsplus.HLSSelect(_ColorSelectContour);
					_ColorPreSelectFond = Drawsplus.HLSSelect(_ColorSelectFond);
				}
				else
				{
					_ColorSelectFond = value;
				}
				Invalidate();
			}
		}

		/// <summary>
		/// The field is written before the ColorSelectFond property is called, because that setter
		/// reads _ColorSelectContour. Going through the property rather than the field also
		/// recomputes the pre-selected fill. The colour passed to it is ignored while derivation is
		/// on.
		/// </summary>
		[Description("Retourne ou définit la couleur de contour de la ligne sélectionnée")]
		[Category("BListView.Apparence")]
		[Browsable(true)]
		public Color ColorSelectContour
		{
			get
			{
				return _ColorSelectContour;
			}
			set
			{
				_ColorSelectContour = value;
				if (_CSContour2CSFond)
				{
					ColorSelectFond = Drawsplus.HLSSelect(_ColorSelectContour);
				}
				Invalidate();
			}
		}

		[Description("Retourne ou définit la couleur de la grille")]
		[Category("BListView.Apparence")]
		[Browsable(true)]
		public Color ColorGrille
		{
			get
			{
				return _ColorGrille;
			}
			set
			{
				_ColorGrille = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Both grid flags repaint the control right away.
		/// </summary>
		[Description("Retourne ou définit si la grille horizontale est affiché")]
		[Category("BListView.Apparence")]
		[Browsable(true)]
		[DefaultValue(false)]
		public bool GrillHorizontal
		{
			get
			{
				return _GrillHorizontal;
			}
			set
			{
				_GrillHorizontal = value;
				Invalidate();
			}
		}

		[Description("Retourne ou définit si la grille Verticale est affichée")]
		[Category("BListView.Apparence")]
		[Browsable(true)]
		[DefaultValue(true)]
		public bool GrillVertical
		{
			get
			{
				return _GrillVertical;
			}
			set
			{
				_GrillVertical = value;
				Invalidate();
			}
		}

		/// <summary>
		/// ActiveSelection, ActivePreSelection, HyperSelection and SauveIcone only store a flag.
		/// </summary>
		[Description("Retourne ou définit si la sélection se fait sous la souris")]
		[Category("BListView.Apparence")]
		[Browsable(true)]
		[DefaultValue(true)]
		public bool ActiveSelection
		{
			get
			{
				return _ActiveSelection;
			}
			set
			{
				_ActiveSelection = value;
			}
		}

		[Description("Active la pre-sélection sous la souris")]
		[Category("BListView.Apparence")]
		[Browsable(true)]
		[DefaultValue(true)]
		public bool ActivePreSelection
		{
			get
			{
				return _ActivePreSelection;
			}
			set
			{
				_ActivePreSelection = value;
			}
		}

		/// <summary>
		/// Changing the extra padding reruns the header size calculations. Only then does it copy
		/// _TailleHeader onto each column header control, so the controls get the value as it
		/// stands after _CalTailleHeader, _CalSubTailleHeader and _SizeHeader(0) have run.
		/// </summary>
		[Description(" Retourne ou définit la valeur additionnel prise en compte pendant les calculs de la hauteur des entête de colonnes(en pixels)")]
		[Category("BListView.Apparence")]
		[Browsable(true)]
		[DefaultValue(6)]
		public int TaillePlusHeader
		{
			get
			{
				return _TaillePlusHeader;
			}
			set
			{
				_TaillePlusHeader = value;
				_CalTailleHeader();
				_CalSubTailleHeader();
				_SizeHeader(0);
				foreach (BColumnHeader columnHeader in _Columns)
				{
					columnHeader.ControlHeader.Height = _TailleHeader;
				}
				bPanel.Invalidate();
			}
		}

		/// <summary>
		/// Unlike TaillePlusHeader, this does not call _CalTailleHeader, so the given height is
		/// applied directly to the column headers. The two corner controls instead take
		/// _TailleEntete(), which can differ from _TailleHeader.
		/// </summary>
		[Description("Retourne ou définit la taille de l'entête (en pixels)")]
		[Category("BListView.Apparence")]
		[Browsable(true)]
		[DefaultValue(30)]
		public int TailleHeader
		{
			get
			{
				return _TailleHeader;
			}
			set
			{
				_TailleHeader = value;
				_SizeHeader(0);
				foreach (BColumnHeader columnHeader in _Columns)
				{
					columnHeader.ControlHeader.Height = _TailleHeader;
				}
				int hauteurEntete = _TailleEntete();
				benColumnHeader0.Height = hauteurEntete;
				benColumnCheck0.Height = hauteurEntete;
				bPanel.Invalidate();
			}
		}

		/// <summary>
		/// Read-only, and serialized by content, so the designer writes the styles into the
		/// existing list instead of assigning a new one.
		/// </summary>
		[Description("Retourne la liste des styles")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ListStyle StyleCase
		{
			get
			{
				return _StyleCase;
			}
		}

		/// <summary>
		/// The setter only replaces the reference. The header flags and heights set earlier are not
		/// reapplied to the columns of the new list.
		/// </summary>
		[Description("Retourne ou définit la liste des entêtes de colonne")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ListColumnHeader Columns
		{
			get
			{
				return _Columns;
			}
			set
			{
				_Columns = value;
			}
		}

		/// <summary>
		/// Hidden from the designer and read-only, and it holds the input controls used while a
		/// cell is edited. The Items setter hides them before swapping rows.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ControlSaisies ControlSaisies
		{
			get
			{
				return _ControlSaisies;
			}
		}

		[Description("Retourne ou définit les listes des lignes")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BListViewItemCollection Items
		{
			get
			{
				return _Items;
			}
			set
			{
				// Everything that replaces the rows runs inside the _ItemMutex lock, so other code
				// taking the same lock never sees a half-swapped list.
				lock (_ItemMutex)
				{
					_ModifListe = true;
					// Editing stops and the input controls are hidden first, so no open edit stays
					// attached to a row of the old list.
					CaseEditActivate = false;
					_ControlSaisies.SetVisibleFalse();
					BListViewItemCollection ancienneListe = _Items;
					_Items = value;
					// The selected column is saved and cleared, then reassigned through the
					// ColSelect property. This reruns that property's logic against the new rows.
					int colonneSelectionnee = _ColSelect;
					_ColSelect = -1;
					// The new collection gets a back reference to this control before any
					// row-dependent work runs.
					_Items.ListView = this;
					_ControlCheckTree(value);
					// The view scrolls back to the first row.
					_PremierVisible = 0;
					// The selection is clamped to the new size. For example, _Selected 10 with a
					// new list of 4 rows becomes 3. An empty new list gives -1.
					if (_Selected > _Items.Count - 1)
					{
						Selected = _Items.Count - 1;
					}
					ColSelect = colonneSelectionnee;
					// The old collection is purged only when it is a different instance. Assigning
					// the same collection again would otherwise purge the rows just installed.
					if (!ReferenceEquals(ancienneListe, value))
					{
						ancienneListe.Purge();
					}
					Invalidate();
				}
			}
		}

		[Description("Retourne ou définit la liste des icones pour l'entête de colonne. ")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		[DefaultValue(null)]
		public ImageList HeaderImageList
		{
			get
			{
				return _HeaderImageList;
			}
			set
			{
				_HeaderImageList = value;
			}
		}

		[Description("Retourne ou définit la liste des petits icones pour les lignes")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		[DefaultValue(null)]
		public ImageList SmallImageList
		{
			get
			{
				return _SmallImageList;
			}
			set
			{
				_SmallImageList = value;
			}
		}

		/// <summary>
		/// Index of the top row drawn in bPanel. The Items setter resets it to 0.
		/// </summary>
		[Browsable(false)]
		public int PremierVisible
		{
			get
			{
				return _PremierVisible;
			}
		}

		/// <summary>
		/// Walks rows from the first visible one, adding each row height to the header height, and
		/// stops when the sum exceeds the panel height. A row cut off at the bottom is not counted.
		/// For example, with a header of 30, a panel of 100 and rows of 25, the sums are 55 for row
		/// 0 and 80 for row 1, and 105 ends the walk, so the result is 1. When no row fits or the
		/// list is empty, the result is _PremierVisible.
		/// </summary>
		[Browsable(false)]
		public int DernierVisible
		{
			get
			{
				int dernier = _PremierVisible;
				int height = _TailleEntete();
				int premier = _PremierVisible;
				int count = _Items.Count;
				for (int i = premier; i < count; i++)
				{
					height += _Items[i].Height;
					if (height > bPanel.ClientRectangle.Height)
					{
						break;
					}
					dernier = i;
				}
				return dernier;
			}
		}

		public event EventHandler EvOpenMenu;

		[Description("Retourne ou définit l'événement se produisant après la lecture des options XML du browse")]
		[Category("BListView.Action")]
		[Browsable(true)]
		public event EventHandler EventApresLectureXml;

		[Description("Retourne ou définit l'événement se produisant après la restauration des colonnes")]
		[Category("BListView.Action")]
		[Browsable(true)]
		public event EventHandler ApresDefautColonne;

		[Description("Se produit apres la restauration des colonnes")]
		[Category("BListView.Action")]
		[Browsable(true)]
		public event EventHandler EvAffichageProgress;

		[Description("Ce produit quand la multi selection par coche change")]
		[Category("BListView.Action")]
		[Browsable(true)]
		public event EventHandler EvMultiSelectCheckChange;

		[Description("Ce produit quand la multi selection par coche change")]
		[Category("BListView.Action")]
		[Browsable(true)]
		public event EventHandler EvMultiSelectChange;

		[Description("Se produit apres la restauration des colonnes")]
		[Category("BListView.Action")]
		[Browsable(true)]
		public event EventHandler ApresRestaureColonnes;

		[Description("Se produit quand la ScrollBar verticale devient visible ou non visible")]
		[Category("BListView.Action")]
		[Browsable(true)]
		public event EventHandler ChangeVisibleVScrollbar;

		[Description("Se produit quand la ScrollBar horizontale devient visible ou non visible")]
		[Category("BListView.Action")]
		[Browsable(true)]
		public event EventHandler ChangeVisibleHScrollbar;

		[Description("Se produit lors d'un changement de valeur d'un CheckBox avec la souris")]
		[Category("BListView.Action")]
		[Browsable(true)]
		public event EventHandler<EventArgsCheckBox> EvCheckBoxChange;

		[Description("Se produit lors d'un changement de valeur d'un CheckBox dans un arbre")]
		[Category("BListView.Action")]
		[Browsable(true)]
		public event EventHandler<EventArgsCheckBox> EvTreeCheckBoxChange;

		[Description("Se produit après une modification sur la taille des colonnes +++")]
		[Category("BListView.Action")]
		[Browsable(true)]
		public event EventHandler EventResizeColonne;

		[Description("Se produit quand on clic sur l'entête d'une colonne")]
		[Category("BListView.Action")]
		[Browsable(true)]
		public event BListView.PHeaderClickColumn HeaderClickColumn;

		[Description("Se produit quand l'index de sélection change")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		public event BListView.PSelectedIndexChanged SelectedIndexChanged;

		[Description("Se produit avant que l'index de sélection ne change")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		public event EventHandler<CancelEventArgs> EvAvantSelectedIndexChanged;

		[Description("Se produit quand la colonne change d'ordre")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		public event BListView.PChangeColonneDePlace ChangeColonneDePlace;

		[Description("Se produit quand le champ de recherche change")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		public event BListView.PRechercheChanged RechercheChanged;

		[Description("Se produit à la demande de colonne à éditer")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		public event BListView.PEdit EvColonneEdit;

		[Description("Se produit quand l'EditBox prend le focus")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		public event BListView.PEdit SelectEdit;

		[Description("Se produit quand l'EditBox est validé. Doit retourner vrai si la saisie est valide")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		public event BListView.PEdit ValideEdit;

		[Description("Se produit quand l'EditBox est validé et que le champs de saisie est contôlé. Doit retourner vrai si la saisie est valide")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		public event BListView.PEdit ValideChampSaisie;

		[Description("Doit retourner vrai si une ligne peut être éditée")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		public event BListView.PEdit CanEditLine;

		[Description("Se produit quand le contrôle a trouvé la fenêtre")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		public event EventHandler FormTrouver;

		[Description("Se produit une fois le contrôle entièrement redessiné, afin de completer le dessin au besoin")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		public event PaintEventHandler ListViewPainted;

		[Description("Se produit lorsque le menu contextuel est affiché (vous permet d'ajouter vos options au menu)")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		public event BListView.ContextMenuShowedEventHandler ContextMenuShowed;

		[Description("Ce produit lors qu'un colonne est affichier ou cacher")]
		[Category("BListView.Comportement")]
		[Browsable(true)]
		public event EventHandler EvVisibleColonne;
		#pragma warning restore 108,114

		[Description("Se produit quand l'utilisateur relache le bouton droit de la souris sur le contenu de la liste")]
		[Category("BListView.Action")]
		[Browsable(true)]
		public event BListView.RightClickEventHandler RightClick;

		/// <summary>
		/// Forwards the arguments built elsewhere in the control to RightClick subscribers, and
		/// does nothing when there are none.
		/// </summary>
		internal void _DoRightClickEventProcess(BListView.RightClickEventArgs args)
		{
			if (this.RightClick != null)
			{
				RightClick(this, args);
			}
		}

		public event BListView.TreeCheckStateChangeEventHandler TreeCheckStateChange;

		/// <summary>
		/// The event arguments are created only when a handler is attached. The changed row is
		/// passed as ItemChanged.
		/// </summary>
		internal void OnCheckStateChange(BListViewItem Item)
		{
			if (this.TreeCheckStateChange != null)
			{
				BListView.TreeCheckStateChangeEventArgs eventInstance = new BListView.TreeCheckStateChangeEventArgs();
				eventInstance.ItemChanged = Item;
				TreeCheckStateChange(this, eventInstance);
			}
		}
	}
}

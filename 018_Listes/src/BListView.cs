using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using System.Drawing.Design;
using Microsoft.Win32;

using System.Threading;
using utilitaires.IncidentLog;
using VegaControl;
namespace Listes
{
    public partial class BListView : Control, TemplateObjet.IUpdateIU
    {
        internal readonly object _MutexMulti = new object();

        #region Attributs
        #region Listes privées
        internal Dictionary<object, bool> _ListCheck = new Dictionary<object, bool>();
        private float[][] _MatrixItems = new float[][] { new float[] { 1, 0, 0, 0, 0 }, new float[] { 0, 1, 0, 0, 0 }, new float[] { 0, 0, 1, 0, 0 }, new float[] { 0, 0, 0, .5f, 0 }, new float[] { 0, 0, 0, 0, 1 } };
        #endregion

        protected readonly object _MutexDeSorti = new object();
        #region Taille

        private bool _SauveColList = true;
        private bool _SauveBrowseList = true;
        private bool _MenuSauve = true;
        #endregion

        private List<_SupEnteteInfo> _InfosSupEntete = new List<_SupEnteteInfo>();
        #region Multi-selection
        internal List<BListViewItem> _ListeMultiSelect = new List<BListViewItem>();
        #endregion
        #region Dimensions

        private int _TaillePlusHeader = 6;
        private int _TailleEspace = 2;
        #endregion

        #region Index

        private Dictionary<int, BColumnHeader> _ColumnsIndex = new Dictionary<int, BColumnHeader>();
        private bool _ColumnMove = true;
        private OInfoRecherches _OInfoRecherches = new OInfoRecherches();
        #endregion
        #region Sauvegarde des colonnes
        private string _NomDeSauveGarde = "";
        #endregion
        #region la fenetre est-elle un popup
        internal bool _FenetrePop = true;
        #endregion
        #region Fond Total
        internal Color _ColorFondTotal = SystemColors.Window;
        #endregion
        #region Text Total

        private Color _ColorTotal = SystemColors.WindowText;
        #endregion

        #region Position de la ligne de Total
        internal PosTaille _PosLigneTotal = PosTaille.Haut;
        #endregion

        #region ToolTip
        internal VTooltip _BToolTip = new VTooltip();
        #endregion

        #region Mutex
        internal readonly object _ItemMutex = new object();
        #endregion

        #region Items et selections
        #region Selection
        internal int _PreColSelect = -1;
        internal int _PrePosColSelect = -1;
        internal int _ColSelect = -1;
        #endregion

        #region TimeOut Recherche
        private bool _TimeOutRecherche = true;
        private int _LimiteTimeOutRecherche = 2000;
        internal string _ChampRecherche = "";
        #endregion
        #endregion

        #region Variables Tri
        protected internal PosCol[][] _SauvPosColT = new PosCol[3][];
        protected internal string[] _SauvName = new string[] { "", "", "" };
        #endregion

        #region Taille de contrôle
        internal int _Tailleligne = 20;
        internal bool _TailleHeaderAuto = true;
        private bool _TailleLigneAuto = true;
        #endregion

        #region Evenement
        internal bool _HeaderCliquable = true;
        internal bool _HeaderVisible = true;
        #endregion

        internal bool _TailleSupHeaderAuto = true;
        internal int _TailleSupHeader = 30;
        protected internal int _Selected = -1;
        internal int _PreSelect = -1;
        internal bool _ActiveSelection = true;
        internal bool _ActivePreSelection = true;
        internal int _TailleHeader = 30;
        internal Color _BackColor_ligne1 = Color.FromArgb(220, 232, 255);
        private Color _ForeColor_ligne1 = SystemColors.WindowText;
        internal Color _BackColor_ligne2 = SystemColors.Window;
        private Color _ForeColor_ligne2 = SystemColors.WindowText;
        internal Color _ColorPreSelectFond = Color.LightSteelBlue;
        private Color _ColorSelectFond = Color.LightSteelBlue;
        internal Color _ColorSelectContour = SystemColors.Highlight;
        internal Color _ColorGrille = Color.LightGray;
        private bool _CSContour2CSFond = true;
        internal bool _GrillVertical = true;
        private Color _ColorDisable = SystemColors.GrayText;
        private bool _ActionEnter = true;
        internal Pen _PenContour = SystemPens.ControlDark;
        private bool _ActiveBoldRecherche = true;
        protected bool _ModifListe = true;
        internal List<SupColumnHeader> _SupColumns = new List<SupColumnHeader>();

        private SolidBrush _Selb = new SolidBrush(Color.White);
        private SolidBrush _Bush = new SolidBrush(Color.White);
        private bool unefois = true;
        public string[] OrderDefault = new string[] { "", "", "" };
        private int bhScrollBarOldValue = -1;
        #endregion

        #region Constructeurs et destructeur
        public BListView()
        {
            _ColonnesRecherche = new ORecherches(this);
            _StyleCase = new ListStyle(this);
            _Columns = new ListColumnHeader(this);
            _Items = new BListViewItemCollection(this);

            SetStyle(ControlStyles.Selectable, true);
            // Custom painting with double buffering: all drawing happens in WM_PAINT into an
            // off-screen buffer, so the background is never erased separately and rows do not
            // flicker while scrolling.
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.CacheText |
                     ControlStyles.OptimizedDoubleBuffer, true);

            // Resizing does not repaint the whole control by itself; size changes are handled by
            // the SizeChanged handler, which relayouts the panels and scroll bars.
            SetStyle(ControlStyles.ResizeRedraw, false);

            // The child controls only exist after this call, so every Controls.Add and event
            // wiring below depends on running after it.
            InitializeComponent();

            //Pour gérer le défilement
            bPanel.ParentList = this;
            // The order of adding matters for docking and z-order: the scroll panels and the list
            // panel go in before the totals panel and the search panel.
            Controls.Add(vPanelScrollV);
            Controls.Add(bhScrollBar);
            vPanelScrollV.Controls.Add(bvScrollBar);
            bPanel.Controls.Add(benColumnHeader0); bPanel.Controls.Add(benColumnCheck0);
            benColumnCheck0.Controls.Add(vCheckBoxAll);
            vCheckBoxAll.Dock = DockStyle.Fill; vCheckBoxAll.TabStop = false;
            Controls.Add(bPanel);
            Controls.Add(tPanel);
            Controls.Add(vPanelRecherche);
            _ControlSaisies = new ControlSaisies(this);
            _ControlSaisies.Add(new EditBoxSaisie());

            benColumnHeader0.Index = 0; benColumnCheck0.Index = 0;
            MouseWheel += new MouseEventHandler(BPanel_MouseWheel);
            // With this flag set, the selection fill is derived from the outline colour and the
            // pre-selection fill from that fill, so one colour change drives all three.
            if (_CSContour2CSFond)
            {
                _ColorSelectFond = utilitaires.Drawsplus.HLSSelect(_ColorSelectContour);
                _ColorPreSelectFond = utilitaires.Drawsplus.HLSSelect(_ColorSelectFond);
            }
            // The header height has to be known before the sub-header, row height and first column
            // width are computed, because those calculations build on it.
            _CalTailleHeader();
            _CalSubTailleHeader();
            _CalTailleLigne();
            _SizeHeader(0);


            // The check, uncheck and invert entries read their target column from vAllCheck.Tag,
            // so that Tag must hold a BColumnHeader before the menu is clicked, or the cast fails.
            vClose.Click += delegate(object sender, EventArgs e) { CloseTree();};
            vOpen.Click += delegate(object sender, EventArgs e) { OpenTree(); };
            vAllCheck.Click += delegate(object sender, EventArgs e) { CheckBoxAll((BColumnHeader)vAllCheck.Tag); };
            vAllUncheck.Click += delegate(object sender, EventArgs e) { UnCheckBoxAll((BColumnHeader)vAllCheck.Tag); };
            vInverse.Click += delegate(object sender, EventArgs e) { InvertCheckBox((BColumnHeader)vAllCheck.Tag); };
            vInverseSelect.Click += delegate(object sender, EventArgs e) { InverseSelect(); };
            vSelectAll.Click += delegate(object sender, EventArgs e) { SelectAll(); };
#if VREPORT
            vPrint.Click += delegate(object sender, EventArgs e) { PrintPreview(); };
#endif

            vAutoResize.Click += new System.EventHandler(this.vAutoResize_Click);


            // Indices 0 to 4 are already taken by the first entries set in InitializeComponent;
            // each entry added here takes the next index in turn, so the order of these blocks
            // sets the menu order.
            int myNewItemLastIndex = 5;
            menuItemShowHideColumns = new VMenuItem(LoadResources.LoadPack.Translate("Montrer/Cacher les colonnes"));
            menuItemShowHideColumns.Index = myNewItemLastIndex++;
            menuItemShowHideColumns.Click += (s, e) => ParametreTri(0,ListeActuel());

            menuItemHideCurColumn = new VMenuItem("");
            menuItemHideCurColumn.Click += myNewItem_Click;
            menuItemHideCurColumn.Index = myNewItemLastIndex++;

            menuItemCopyCurColumn = new VMenuItem(LoadResources.LoadPack.Translate("Copier vers le presse papier"));
            menuItemCopyCurColumn.Index = myNewItemLastIndex++;
            menuItemCopyCurColumn.Tag = null;

            menuItemCopyCurColumn.Click += new System.EventHandler(this.menuItemCopyCurColumn_Click);

            MBrowse.MenuItems.AddRange(new VMenuItem[] { menuItemShowHideColumns, menuItemHideCurColumn, menuItemCopyCurColumn });

            menuItemDefault = new VMenuItem(LoadResources.LoadPack.Translate("Restaurer la position de la liste par défaut"));
            menuItemDefault.Index = myNewItemLastIndex++;
            menuItemDefault.Click += delegate(object sender, EventArgs e) { RestaureColonnes(); };

            menuItemActiveSauv = new VMenuItem(LoadResources.LoadPack.Translate("Sauvegarder la taille et l'ordre de chaque colonne"));
            menuItemActiveSauv.Index = myNewItemLastIndex++; menuItemActiveSauv.ActiveChecked = true;
            // Turning off column saving also turns off sort saving and greys that entry out, since
            // the sort cannot be saved without the column layout. Turning it back on only enables
            // the sort entry again; it stays unchecked.
            menuItemActiveSauv.Click += delegate(object sender, EventArgs e)
             {
                 if (((MenuItem)sender).Checked)
                 {
                     ((MenuItem)sender).Checked = false;
                     menuItemActiveSauvTrie.Checked = false; SauveIcone = false; menuItemActiveSauvTrie.Enabled = false;
                 }
                 else
                 {
                     ((MenuItem)sender).Checked = true; menuItemActiveSauvTrie.Enabled = true;
                 }
                 _SauveColList = ((MenuItem)sender).Checked;
             };

            menuItemActiveSauvTrie = new VMenuItem(LoadResources.LoadPack.Translate("Sauvegarder le tri des colonnes"));
            menuItemActiveSauvTrie.Index = myNewItemLastIndex++; menuItemActiveSauvTrie.ActiveChecked = true;
            menuItemActiveSauvTrie.Click += delegate(object sender, EventArgs e)
             {
                 if (((MenuItem)sender).Checked) ((MenuItem)sender).Checked = false; else ((MenuItem)sender).Checked = true;
                 SauveIcone = ((MenuItem)sender).Checked;
             };


            menuItemAnnulTrie = new VMenuItem(LoadResources.LoadPack.Translate("Annuler le tri sur toutes les colonnes")); menuItemAnnulTrie.Index = myNewItemLastIndex++;

            menuItemAnnulTrie.Click += delegate(object sender, EventArgs e) { AnnulTrie(); };

            menuItemSeparateur1 = new VMenuItem("-"); menuItemSeparateur1.Index = myNewItemLastIndex++;
            menuItemSeparateur4 = new VMenuItem("-"); menuItemSeparateur4.Index = myNewItemLastIndex++;
            menuItemSeparateur3 = new VMenuItem("-"); menuItemSeparateur3.Index = myNewItemLastIndex++;
            menuPosTotal = new VMenuItem(""); menuPosTotal.Index = myNewItemLastIndex++;
            // Switches the totals line between top and bottom, then refreshes the menu text so it
            // always offers the opposite position.
            menuPosTotal.Click += delegate(object sender, EventArgs e)
             { if (PosLigneTotal == PosTaille.Bas) PosLigneTotal = PosTaille.Haut; else PosLigneTotal = PosTaille.Bas; AfficherTypeTotalPop(); };

            MBrowse.MenuItems.AddRange(new VMenuItem[] { menuItemSeparateur4, menuItemDefault, menuItemAnnulTrie, menuItemSeparateur1, 
                                                        menuItemActiveSauv, menuItemActiveSauvTrie, menuItemSeparateur3, menuPosTotal });

            _PlatformID = Environment.OSVersion.Platform;
                      
            bPanel.GraphicWaiter.EvAffichageProgress += new EventHandler(
            delegate(object sender, EventArgs e)
             {if (EvAffichageProgress != null) EvAffichageProgress(this, EventArgs.Empty); });

            #region Title Case
            string txtClickCase = LoadResources.LoadPack.Translate("Cette coche : coche ou décoche les cases de multi-sélection en fonction de sa valeur.\n");
            txtClickCase += LoadResources.LoadPack.Translate("[Espace] Inverse l'état des coches des lignes sélectionnées.\n");
            txtClickCase += LoadResources.LoadPack.Translate("[Ctrl] + [Espace] Force sur l'état coché sur les lignes sélectionnées.\n");
            txtClickCase += LoadResources.LoadPack.Translate("[Shif] + [Espace] (avec ou sans [Ctrl]) Force sur l'état dé-coché sur les lignes sélectionnées.\n");
            txtClickCase += LoadResources.LoadPack.Translate("[Alt] + [Espace] décoche toutes les coches de la liste.");

            _BToolTip.SetToolTip(benColumnCheck0,txtClickCase);
            _BToolTip.SetToolTip(vCheckBoxAll, txtClickCase);

            #endregion

            vPanelRecherche.EvOpenMenu += delegate(object sender, EventArgs e) { if(EvOpenMenu != null) EvOpenMenu(sender,e); } ;

            // Resizing or hiding a column saves the layout at once, unless compmoSauv is above
            // zero, which defers saving during batch changes.
            this.EventResizeColonne += delegate(object sender, EventArgs e) { if (compmoSauv <= 0) SauveBrowse(); };
            this.EvVisibleColonne += delegate(object sender, EventArgs e) { if (compmoSauv <= 0) SauveBrowse(); };

            // In design mode, modifications are applied immediately rather than deferred.
            if (Parametre.Params.DesignMode)
            {
                _ImediateModification = true;
            }
        }
        #endregion

        /// <summary>
        /// Clears every column's sort icon, then sorts with the comparer; with no icon set, the
        /// comparer has no sort column to apply.
        /// </summary>
        public void AnnulTrie()
        {
            IComparer myComparer;
            foreach (BColumnHeader item in Columns)
                item.ImageIndex = -1;
            
            myComparer = new myReverserClass(this);

              try
              {
                  // A cancelled sort, or the collection changing during the sort, is swallowed so
                  // that the list keeps its current order instead of throwing.
                  Items.Sort(myComparer);
              }
              catch (TemplateObjet.CancelException)
              {}
              catch (InvalidOperationException )
              {}
        }

        #region Touches spéciales
        public void AddControl(Control Control)
        {
            if (bPanel.Controls.Contains(Control) == false)
            {
                bPanel.Controls.Add(Control);
            }
        }
        #endregion
        #region Ajout des menus

        #region Popup
        /// <summary>
        /// Builds the entry that moves the totals line. The entry and its separator show only while
        /// LigneTotal is on.
        /// </summary>
        void AfficherTypeTotalPop()
        {
            if (menuPosTotal != null)
            {
                if (PosLigneTotal == PosTaille.Bas)
                    menuPosTotal.Text = LoadResources.LoadPack.Translate("Afficher la ligne de totalisation en haut de la liste");
                else
                    menuPosTotal.Text = LoadResources.LoadPack.Translate("Afficher la ligne de totalisation en bas de la liste");
                if (!LigneTotal)
                {
                    menuPosTotal.Visible = false;
                    menuItemSeparateur3.Visible = false;
                }
                else
                {
                    menuPosTotal.Visible = true;
                    menuItemSeparateur3.Visible = true;
                }
            }
        }
        #endregion

        #region Restaure les colonnes dans l'ordre désiré
        /// <summary>
        /// Goes back to the saved default layout only if at least one column differs in order,
        /// width or sort icon, so an unchanged list is neither re-sorted nor re-saved.
        /// </summary>
        public void RestaureColonnes()
        {
            // No default layout has been saved, or there are no columns, so there is nothing to
            // compare against.
            if (_SauvPosCol == null || Columns.Count == 0)
            {
                return;
            }
            bool defaultOrder = false;
            // Columns is indexed over the length of _SauvPosCol, so there must be at least as many
            // columns as saved positions.
            for (int x = 0; x < _SauvPosCol.Length; x++)
            {
                if (Columns[x].Index != _SauvPosCol[x].Order
                    || Columns[x].Width != _SauvPosCol[x].Width
                    || Columns[x].ImageIndex != _SauvPosCol[x].StateImageIndex)
                {
                    defaultOrder = true;
                    break;
                }
            }

            if (defaultOrder)
            {
                RestoreEtTri(_SauvPosCol, false);
                if (ApresDefautColonne != null)
                    ApresDefautColonne(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Applies the saved positions, lays the columns out again, and re-sorts only when the
        /// comparer reports a difference. Then the headers are refreshed and the new layout is
        /// saved.
        /// </summary>
        internal void RestoreEtTri(PosCol[] PosCol, bool Auto)
        {
            RestorePosCol(PosCol, Auto);
            BrowseDynamique_Resize(this, EventArgs.Empty);
            if(DoitOnTrier()){
            myReverserClass myComparer = new myReverserClass(this);
          
            if (myComparer.Diff)
            {
              
                    try
                    {
                        Items.Sort(myComparer);
                    }
                    catch (TemplateObjet.CancelException)
                    {
                    }
                    catch (InvalidOperationException)
                    {
                    }
                
            }}
            UpdateColumns();
            SauveBrowse();
        }


        #endregion
        #region création du Setting
        /// <summary>
        /// Override to supply a derived settings object for the saving and restoring of column
        /// layout.
        /// </summary>
        protected internal virtual UserParametre CreateUserParametre()
        {
            return new UserParametre(this);
        }
        #endregion
        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vPanelScrollV = new VPanel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.MBrowse = new VContextMenu();
            this.vAllCheck = new VMenuItem();
            this.vAllUncheck = new VMenuItem();
            this.vInverse = new VMenuItem();
            this.vSeparateur1 = new VMenuItem();
            this.vOpen = new VMenuItem();
            this.vClose = new VMenuItem();
            this.vSeparateur2 = new VMenuItem();
            this.vSelectAll = new VMenuItem();
            this.vInverseSelect = new VMenuItem();
            this.vSeparateur3 = new VMenuItem();
            this.vPrint = new VMenuItem();
            this.vSeparateur4 = new VMenuItem();
            this.vAutoResize = new VMenuItem();
            this.benColumnHeader0 = new BenColumnHeader();
            this.benColumnCheck0 = new BenColumnHeader();
            this.bPanel = new BPanel();
            this.bvScrollBar = new BVScrollBar();
            this.bhScrollBar = new BHScrollBar();
            this.tPanel = new TPanel();
            this.vCheckBoxAll = new CheckBoxList();
            this.vPanelRecherche = new RPanel();
            this.SuspendLayout();
            // 
            // vPanelScrollV
            // 
            this.vPanelScrollV.BackColor = SystemColors.Control;
            this.vPanelScrollV.Location = new Point(357, 17);
            this.vPanelScrollV.Name = "vPanelScrollV";
            this.vPanelScrollV.Size = new Size(200, 100);
            this.vPanelScrollV.TabIndex = 0;
            this.vPanelScrollV.Visible = false;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Interval = 500;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // MBrowse
            // 
            this.MBrowse.ColorBar = SystemColors.Highlight;
            this.MBrowse.IconMenu = null;
            this.MBrowse.MenuItems.AddRange(new VMenuItem[] {
            this.vAllCheck,
            this.vAllUncheck,
            this.vInverse,
            this.vSeparateur1,
            this.vOpen,
            this.vClose,
            this.vSeparateur2,
            this.vSelectAll,
            this.vInverseSelect,
            this.vSeparateur3,
            this.vPrint,
            this.vSeparateur4,
            this.vAutoResize});
            this.MBrowse.Popup += new System.EventHandler(this.MBrowse_Popup);
            // 
            // vAllCheck
            // 
            this.vAllCheck.Image = null;
            this.vAllCheck.ImageFromIconPack = null;
            this.vAllCheck.Index = 0;
            this.vAllCheck.OwnerDraw = true;
            this.vAllCheck.Text = "Tout cocher";
            // 
            // vAllUncheck
            // 
            this.vAllUncheck.Image = null;
            this.vAllUncheck.ImageFromIconPack = null;
            this.vAllUncheck.Index = 1;
            this.vAllUncheck.OwnerDraw = true;
            this.vAllUncheck.Text = "Tout décocher";
            // 
            // vInverse
            // 
            this.vInverse.Image = null;
            this.vInverse.ImageFromIconPack = null;
            this.vInverse.Index = 2;
            this.vInverse.OwnerDraw = true;
            this.vInverse.Text = "Inverser l'état des coches";
            // 
            // vSeparateur1
            // 
            this.vSeparateur1.Image = null;
            this.vSeparateur1.ImageFromIconPack = null;
            this.vSeparateur1.Index = 3;
            this.vSeparateur1.OwnerDraw = true;
            this.vSeparateur1.Text = "-";
            // 
            // vOpen
            // 
            this.vOpen.Image = null;
            this.vOpen.ImageFromIconPack = null;
            this.vOpen.Index = 4;
            this.vOpen.OwnerDraw = true;
            this.vOpen.Text = "Tout étendre";
            // 
            // vClose
            // 
            this.vClose.Image = null;
            this.vClose.ImageFromIconPack = null;
            this.vClose.Index = 5;
            this.vClose.OwnerDraw = true;
            this.vClose.Text = "Tout contracter";
            // 
            // vSeparateur2
            // 
            this.vSeparateur2.Image = null;
            this.vSeparateur2.ImageFromIconPack = null;
            this.vSeparateur2.Index = 6;
            this.vSeparateur2.OwnerDraw = true;
            this.vSeparateur2.Text = "-";
            // 
            // vSelectAll
            // 
            this.vSelectAll.Image = null;
            this.vSelectAll.ImageFromIconPack = null;
            this.vSelectAll.Index = 7;
            this.vSelectAll.OwnerDraw = true;
            this.vSelectAll.Shortcut = Shortcut.CtrlA;
            this.vSelectAll.Text = "Sélectionner tout";
            // 
            // vInverseSelect
            // 
            this.vInverseSelect.Image = null;
            this.vInverseSelect.ImageFromIconPack = null;
            this.vInverseSelect.Index = 8;
            this.vInverseSelect.OwnerDraw = true;
            this.vInverseSelect.Text = "Inverser la selection";
            // 
            // vSeparateur3
            // 
            this.vSeparateur3.Image = null;
            this.vSeparateur3.ImageFromIconPack = null;
            this.vSeparateur3.Index = 9;
            this.vSeparateur3.OwnerDraw = true;
            this.vSeparateur3.Text = "-";
            // 
            // vPrint
            // 
            this.vPrint.Image = null;
            this.vPrint.ImageFromIconPack = null;
            this.vPrint.Index = 10;
            this.vPrint.OwnerDraw = true;
            this.vPrint.Text = "&Impression";
            // 
            // vSeparateur4
            // 
            this.vSeparateur4.Image = null;
            this.vSeparateur4.ImageFromIconPack = null;
            this.vSeparateur4.Index = 11;
            this.vSeparateur4.OwnerDraw = true;
            this.vSeparateur4.Text = "-";
            // 
            // vAutoResize
            // 
            this.vAutoResize.Image = null;
            this.vAutoResize.ImageFromIconPack = null;
            this.vAutoResize.Index = 12;
            this.vAutoResize.OwnerDraw = true;
            this.vAutoResize.Text = "Ajuster la taille des colonnes automatiquement";
            // 
            // benColumnHeader0
            // 
            this.benColumnHeader0.BoisMort = true;
            this.benColumnHeader0.IconPackImg = null;
            this.benColumnHeader0.Index = 0;
            this.benColumnHeader0.InfoToolTip = "";
            this.benColumnHeader0.Location = new Point(0, 0);
            this.benColumnHeader0.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.benColumnHeader0.Name = "benColumnHeader0";
            this.benColumnHeader0.Size = new Size(0, 30);
            this.benColumnHeader0.TabIndex = 0;
            this.benColumnHeader0.TabStop = false;
            // 
            // benColumnCheck0
            // 
            this.benColumnCheck0.BoisMort = true;
            this.benColumnCheck0.IconPackImg = null;
            this.benColumnCheck0.Index = 0;
            this.benColumnCheck0.InfoToolTip = "";
            this.benColumnCheck0.Location = new Point(0, 0);
            this.benColumnCheck0.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.benColumnCheck0.Name = "benColumnCheck0";
            this.benColumnCheck0.Size = new Size(0, 30);
            this.benColumnCheck0.TabIndex = 0;
            this.benColumnCheck0.TabStop = false;
            // 
            // bPanel
            // 
            this.bPanel.BackColor = SystemColors.Window;
            this.bPanel.Location = new Point(0, 0);
            this.bPanel.Name = "bPanel";
            this.bPanel.ParentList = null;
            this.bPanel.Size = new Size(200, 100);
            this.bPanel.TabIndex = 0;
            this.bPanel.EvCheckBoxChange += new System.EventHandler<EventArgsCheckBox>(this.bPanel_EvCheckBoxChange);
            this.bPanel.EvTreeCheckBoxChange += new System.EventHandler<EventArgsCheckBox>(this.bPanel_EvTreeCheckBoxChange);
            // 
            // bvScrollBar
            // 
            this.bvScrollBar.Location = new Point(250, 17);
            this.bvScrollBar.Name = "bvScrollBar";
            this.bvScrollBar.Size = new Size(17, 80);
            this.bvScrollBar.TabIndex = 0;
            this.bvScrollBar.Scroll += new ScrollEventHandler(this.bvScrollBar_Scroll);
            this.bvScrollBar.ValueChanged += new System.EventHandler(this.bvScrollBar_ValueChanged);
            this.bvScrollBar.VisibleChanged += new System.EventHandler(this.bvScrollBar_VisibleChanged);
            // 
            // bhScrollBar
            // 
            this.bhScrollBar.LargeChange = 20;
            this.bhScrollBar.Location = new Point(475, 17);
            this.bhScrollBar.Name = "bhScrollBar";
            this.bhScrollBar.Size = new Size(80, 17);
            this.bhScrollBar.SmallChange = 5;
            this.bhScrollBar.TabIndex = 0;
            this.bhScrollBar.Visible = false;
            this.bhScrollBar.ValueChanged += new System.EventHandler(this.bhScrollBar_ValueChanged);
            this.bhScrollBar.VisibleChanged += new System.EventHandler(this.bhScrollBar_VisibleChanged);
            // 
            // tPanel
            // 
            this.tPanel.Location = new Point(582, 17);
            this.tPanel.Name = "tPanel";
            this.tPanel.Size = new Size(200, 100);
            this.tPanel.TabIndex = 0;
            this.tPanel.Visible = false;
            // 
            // vCheckBoxAll
            // 
            this.vCheckBoxAll.AutoSize = true;
            this.vCheckBoxAll.BackColor = SystemColors.Control;
            this.vCheckBoxAll.CheckAlign = ContentAlignment.MiddleCenter;
            this.vCheckBoxAll.ImageFromIconPack = null;
            this.vCheckBoxAll.Location = new Point(0, 0);
            this.vCheckBoxAll.Name = "vCheckBoxAll";
            this.vCheckBoxAll.Size = new Size(104, 24);
            this.vCheckBoxAll.TabIndex = 0;
            this.vCheckBoxAll.UseVisualStyleBackColor = true;
            this.vCheckBoxAll.CheckedChanged += new System.EventHandler(this.vCheckBoxAll_CheckedChanged);
            // 
            // vPanelRecherche
            // 
            this.vPanelRecherche.Location = new Point(0, 0);
            this.vPanelRecherche.Name = "vPanelRecherche";
            this.vPanelRecherche.TabIndex = 0;
            // 
            // BListView
            // 
            this.AllowDrop = true;
            this.ContextMenu = this.MBrowse;
            this.SizeChanged += new System.EventHandler(this.BListView_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.BListView_VisibleChanged);
            this.Enter += new System.EventHandler(this.BListView_Enter);
            this.KeyDown += new KeyEventHandler(this.BListView_KeyDown);
            this.KeyPress += new KeyPressEventHandler(this.BListView_KeyPress);
            this.Leave += new System.EventHandler(this.BListView_Leave);
            this.SystemColorsChanged += new System.EventHandler(this.BListView_SystemColorsChanged);
            this.ParentChanged += new System.EventHandler(this.BListView_ParentChanged);
            this.ResumeLayout(false);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Parametre;
using Filtre;

namespace Listes
{
    #region Class BListView

    /// <summary>
    /// Composant graphique
    /// </summary>
    public partial class BListView : System.Windows.Forms.Control, TemplateObjet.IUpdateIU
    {
        private bool _Sortie = false;
        protected int compmoSauv;
        CheckBoxList vCheckBoxAll;
        /// <summary>
        /// Panel de recherche
        /// </summary>
        protected internal RPanel vPanelRecherche;
        private PlatformID _PlatformID;
        internal bool _ForceNondouble;
        public virtual void UIInformLoading()
        {
            System.Windows.Forms.Form TestIH = this.FindForm();
            if (TestIH != null && TestIH.IsHandleCreated && !TestIH.IsDisposed)
            {
                this.bPanel.GraphicWaiter.StartWait();
            }
        }
        public virtual void UIInformLoading(string Txt)
        {
            System.Windows.Forms.Form TestIH = this.FindForm();
            if (TestIH != null && TestIH.IsHandleCreated && !TestIH.IsDisposed)
            {
                bPanel.GraphicWaiter.Text = Txt;
                this.bPanel.GraphicWaiter.StartWait();
            }
        }
        public virtual void UIInformLoaded()
        {
            System.Windows.Forms.Form TestIH = this.FindForm();
            if (TestIH != null && TestIH.IsHandleCreated && !TestIH.IsDisposed)
            {
                this.bPanel.GraphicWaiter.StopWait();
            }
        }
        public virtual void DisplayError(string errorMsg)
        {
            this.bPanel.GraphicWaiter.DisplayError(errorMsg);
        }
        internal BenColumnHeader benColumnHeader0;
        internal BenColumnHeader benColumnCheck0;
        internal BPanel bPanel;
        internal TPanel tPanel;
        internal BVScrollBar bvScrollBar;
        internal BHScrollBar bhScrollBar;
        private VegaControl.VPanel vPanelScrollV;
        private System.Windows.Forms.Timer timer1;
        internal bool _PrintTotal;
        const string Separateur = ":";
        public VegaControl.VMenuItem menuItemActiveSauv;
        public VegaControl.VMenuItem menuItemActiveSauvTrie;
        public VegaControl.VMenuItem menuItemDefault;
        public VegaControl.VMenuItem menuItemAnnulTrie;
        public VegaControl.VMenuItem menuItemSeparateur1;
        public VegaControl.VMenuItem menuItemSeparateur4;
        public VegaControl.VMenuItem menuItemSeparateur3;
        public VegaControl.VMenuItem menuPosTotal;
        internal bool _TriePossible;
        internal bool _ValidationEncours;
        internal BColumnHeader _TreeColumn;
        private bool _TabPress;
        protected internal bool _MultiSelect;
        internal BListViewItem _DropBeforeItem;
        internal bool _HandleDragAndDrop;
        internal bool _ClickOff;
        private int _TSelected;
        internal bool _BMouseEnter;
        internal bool _EnteteTreeView;
        internal bool _ZoneGlyph;
        public BListViewItem donneeTotal;
        private bool _LigneTotal;
        private bool _LigneColorFix;
        internal bool _TestScroll;
        public bool CaseEditActivate;
        internal bool _ForceLoadEdit;
        internal int _RelatifX;
        internal int _RelatifW;
        internal int _DernierVisible;
        internal bool _SelectParClickDroit;
        private DateTime _Oldtime;
        private ORecherches _ColonnesRecherche;
        protected BListView.PosCol[] _SauvPosCol;
        private System.Windows.Forms.ImageList _SmallImageList;
        internal bool _DesactiveHeader;
        internal bool _SupHeaderVisible;
        internal int _PremierVisible;
        internal bool _ImediateModification;
        internal System.Windows.Forms.ImageList _HeaderImageList;
        internal bool _HyperSelection;
        private bool _SauveIcone;
        internal bool _UneLigneSur_2;
        internal bool _GrillHorizontal;
        private ListStyle _StyleCase;
        internal ListColumnHeader _Columns;
        internal BListViewItemCollection _Items;
        internal bool _SaisieBox;
        private System.Windows.Forms.Timer timer2;
        public VegaControl.VContextMenu MBrowse;
        private VegaControl.VMenuItem vAllCheck;
        private VegaControl.VMenuItem vAllUncheck;
        private VegaControl.VMenuItem vSeparateur1;
        private VegaControl.VMenuItem vOpen;
        private VegaControl.VMenuItem vClose;
        private VegaControl.VMenuItem vSeparateur2;
        private VegaControl.VMenuItem vInverse;
        public VegaControl.VMenuItem menuItemShowHideColumns;
        public VegaControl.VMenuItem menuItemHideCurColumn;
        public VegaControl.VMenuItem menuItemCopyCurColumn;
        private ControlSaisies _ControlSaisies;
        private VegaControl.VMenuItem vSelectAll;
        private VegaControl.VMenuItem vInverseSelect;
        private VegaControl.VMenuItem vSeparateur3;
        private VegaControl.VMenuItem vPrint;
        private VegaControl.VMenuItem vSeparateur4;
        private VegaControl.VMenuItem vAutoResize;
        private System.ComponentModel.IContainer components;
        private int _TailleCoche;
        internal System.Windows.Forms.Form _Form;
        private int _TagSortie;
        private bool _First;
        protected TemplateObjet.UserConfort _UserConfort;
        internal bool _Metro;
        private ObnoTor.VCtrlHotSpot _CurrentSaisieError;
        private int pedit;
        private bool _DesactivationAutoOne;
#region Variables générales
        /// <summary>
        /// Recherche avancé forcé
        /// </summary>
        private bool _ForceAvanceRecherche = false;
        /// <summary>
        /// Mode d'affichage du filtrage
        /// </summary>
        private bool _ActifFiltre = false;
        /// <summary>
        /// Retourne ou définit l'affichage en gras de la colonne de recherche
        /// </summary>
        [Description("Active l'affiche en gras de la colonne de recherche")]
        [Category("BListView.Comportement")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool ActiveBoldRecherche { get => _ActiveBoldRecherche; set => _ActiveBoldRecherche = value; }
        /// <summary>
        /// Mode d'affichage de la recherche
        /// </summary>
        private bool _ActifRecherche = false;
        private bool oldcol;
        /// <summary>
        /// Constante parser de l'entrer du pad numérique
        /// </summary>
        public const int EntrerPad = 18612225;
        /// <summary>
        /// Variable de sortie de la liste
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Sortie
        {
            get => _Sortie;
            set { lock (_MutexDeSorti) {  _Sortie = value; } }
        }
        /// <summary>
        /// Retourne la référence principale sous forme pri,mitive
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual object ChampDeReference
        {
            get
            {
                if (_Selected >= 0 && _Selected < this.Items.Count)
                    return this.Items[_Selected].data[this.Columns.Count].donnee;
                else
                    return null;
            }
        }
        /// <summary>
        /// Retourne la référence principale sous forme tableau
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual object[] ChampsDeReference
        {
            get
            {
                object[] tem = null;
                if(_MultiSelect)
                {
                    List<BListViewItem> listeAetudier = GetMultiSelect();
                    tem = new object[listeAetudier.Count];
                    int j = 0;
                    foreach (BListViewItem item in listeAetudier)
                        tem[j++] = item.data[this.Columns.Count].donnee;
                }
                else if(_Selected >= 0 && _Selected < this.Items.Count)
                {
                    if (this.Items[_Selected].data[this.Columns.Count].donnee.GetType().IsPrimitive)
                    {
                        tem = new object[] { this.Items[_Selected].data[this.Columns.Count].donnee.ToString() };
                    }
                    else
                    {
                        tem = new object[] { this.Items[_Selected].data[this.Columns.Count].donnee };
                    }
                }
                else
                    tem = new object[] { };
                
                return tem;
            }
        }
        /// <summary>
        /// Retourne la référence principale sous forme tableau, l'index doit correspondre avec l'index viseur ou l'index réel(ajouter en 8.0)
        /// </summary>
        public virtual object GetChampDeReference(int Index)
        {
            if (Index >= 0 && Index < this.Items.Count)
            {
                return this.Items[Index].data[this.Columns.Count].donnee;
            }
            return null;
        }
        /// <summary>
        /// Retourne la référence principale d'un item
        /// </summary>
        public virtual object GetChampDeReference(BListViewItem Item)
        {
            if (Item.data.Length > this.Columns.Count)
            {
                return Item.data[this.Columns.Count].donnee;
            }
            return 0;
        }
        /// <summary>
        /// Retourne l'objet de domaine principal pour l'accessibilité
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Windows.Forms.Panel PanelPrincipal => bPanel;
        /// <summary>
        /// Retourne le Panel de recherche
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Windows.Forms.Panel PanelRecherche => vPanelRecherche;
        /// <summary>
        /// Retourne le composant scroll horizontal
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Windows.Forms.HScrollBar BHScrollBar => bhScrollBar;

        /// <summary>
        /// Retourne le composant scroll vertical
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Windows.Forms.VScrollBar BVScrollBar => bvScrollBar;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
        public new bool AllowDrop
        {
            get => base.AllowDrop;
            set
            {
                if (!Parametre.Params.DesignMode)
                {
                    if (_Form != null)
                    {
                        base.AllowDrop = value;
                        this.benColumnHeader0.AllowDrop = true;
                        this.benColumnCheck0.AllowDrop = true;
                        foreach (BColumnHeader c in this.Columns)
                            c.ControlHeader.AllowDrop = true;
                        foreach (SupColumnHeader c in _SupColumns)
                            c.AllowDrop = true;
                    }
                    else
                        base.AllowDrop = false;
                }
                else
                    base.AllowDrop = value;
            }
        }

        /// <summary>
        /// Retourne ou définie  si les composants du menu popup sur la sauvegarde des colonnes est  affiché
        /// </summary>
        [Description("Retourne ou définie  si les composants du menu popup sur la sauvegarde des colonnes est affiché")]
        [Category("ListeAvecBouton.LocalComportement")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool MenuSauve { get => _MenuSauve; set => _MenuSauve = value; }
        /// <summary>
        /// Retourne ou définit si le browse sauvegarde et restaure les positions de ses colonnes
        /// </summary>
        [Description("Retourne ou définit si le browse sauvegarde et restaure les positions de ses colonnes")]
        [Category("ListeAvecBouton.LocalComportement")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool SauveBrowseList { get => _SauveBrowseList; set => _SauveBrowseList = value; }
        /// <summary>
        /// Retourne ou définit si l'utilisateur souhaite sauver l'état du browse
        /// </summary>
        [Description("Retourne ou définit si l'utilisateur souhaite sauver l'état du browse")]
        [Category("ListeAvecBouton.LocalComportement")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool SauveColList { get => _SauveColList; set => _SauveColList = value; }
        /// <summary>
        /// Retourne la colonnes active
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BColumnHeader ActiveColumn
        {
            get { return _PrePosColSelect >= 0 ? _Columns[_PrePosColSelect] : null; }
        }
        /// <summary>
        /// Retourne ou définit si la recherche avancé est active
        /// </summary>
        [Description("Active la recherche avancé par défaut")]
        [Category("BListView.Comportement")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool ForceAvanceRecherche
        {
            get => _ForceAvanceRecherche;
            set
            {
                _ForceAvanceRecherche = value;
            }
        }
        /// <summary>
        /// Retourne l'index de la colonne en cours de recherche(non correcte dans le cas avancé)
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PreColSelect { get => _PreColSelect; }
        /// <summary>
        /// Retourne l'index de la colonne en cours de recherche(non correcte dans le cas avancé)
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PrePosColSelect { get => _PrePosColSelect; }
        /// <summary>
        /// Retourne l'index de l'item en cours de recherche(non correcte dans le cas avancé)
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PreSelect { get => _PreSelect; }
        /// <summary>
        /// Retourne ou définit si le mode recherche est affiché
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ActifRecherche
        {
            get => _ActifRecherche;
            set
            {
                if (_ActifRecherche != value)
                {
                    _ActifRecherche = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Retourne ou définit le mode d'affichage du filtrage
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ActifFiltre
        {
            get => _ActifFiltre;
            set
            {
                if (_ActifFiltre != value)
                {
                    _ActifFiltre = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Ajoute une colonne de tri par défaut si liste mono colonne
        /// </summary>
        public void ActiveColleEntete()
        {
            if (oldcol != (this.Columns.Count == 1))
            {
                if (this.Columns.Count == 1)
                    this.Resize += BrowseDynamique_Resize;
                else
                    this.Resize -= BrowseDynamique_Resize;

                if (this.Columns.Count == 1)
                    this.ChangeVisibleVScrollbar += BrowseDynamique_Resize;
                else
                    this.ChangeVisibleVScrollbar -= BrowseDynamique_Resize;

                if (this.Columns.Count == 1)
                    BrowseDynamique_Resize(this, EventArgs.Empty);
                if (this.Columns.Count == 1)
                {
                    lock (this.ColonnesRecherche)
                    {
                        if (this.ColonnesRecherche.Count == 0)
                            this.ColonnesRecherche.Add(new ORecherche(new BListView.myReverserClass.ColonneTri(Columns.OriginalOrder[0]), true));
                    }
                }
                oldcol = (this.Columns.Count == 1);
            }
        }
        /// <summary>
        /// Tableau pour la recherche rapide par index des columns
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<int, BColumnHeader> ColumnsIndex
        {
            get
            {
                if (_ColumnsIndex.Count != Columns.Count)
                {
                    _ColumnsIndex.Clear();
                    foreach (BColumnHeader Col in this.Columns)
                        _ColumnsIndex.Add(Col.Index, Col);
                }
                return _ColumnsIndex;
            }
        }
        /// <summary>
        /// Indique si il y a imprésion du Total lors d'un Redraw Total
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PrintTotal => _PrintTotal;
        /// <summary>
        /// Indique si la touche tab a été appelé lors d'une édition
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool TabPress => this._TabPress;
        /// <summary>
        /// Item avant lequel la ligne de drag and drop va être placé
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BListViewItem DropBeforeItem
        {
            get { return _DropBeforeItem; }
            set
            {
                _DropBeforeItem = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Retourne l'item pré sélectionné
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BListViewItem PreSelectedItem
        {
            get
            {
                bPanel.PreSelectCalcule();
                int j = _PreSelect;
                return j >= 0 && j < _Items.Count ? _Items[j] : null;
            }
        }
        /// <summary>
        /// Retourne l'item selectionné
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BListViewItem SelectedItem
        {
            get
            {
                int j = _Selected;
                return j >= 0 && j < _Items.Count ? _Items[j] : null;
            }
        }
        /// <summary>
        /// Retourne ou définit le type de recherche pour les arbres
        /// </summary>
        [Description("Type de recherche pour les arbres")]
        [Category("BListView.TreeView")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public OInfoRecherches OInfoRecherches { get => _OInfoRecherches; set => _OInfoRecherches = value; }

        /// <summary>
        /// Retourne ou définit si le scrollbar horizontal n'est jamais visible
        /// </summary>
        [Description("BHScroll Jamais Visible")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool BHScrollJamaisVisible
        {
            get => bhScrollBar.JamaisVisible;
            set => bhScrollBar.JamaisVisible = value;
        }
        /// <summary>
        /// Retourne la hauteur du scrollbar horizontal
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HauteurScrollBarH => bhScrollBar.Height;

        /// <summary>
        /// Retourne la largeur du scrollbar vertical
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HauteurScrollBarV => bvScrollBar.Width;
        /// <summary>
        /// Retourne la distance entre le bord de la case et la ligne horizontale
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int DistanceAvecleBord => bPanel._Decalageligne;

        /// <summary>
        /// Retourne ou définit si il peut a avoir plusieurs sélections
        /// </summary>
        [Description("Retourne ou définit si la liste supporte les multi-sélections")]
        [Category("BListView.Comportement")]
        [Browsable(true)]
        [DefaultValue(false)]

        public bool MultiSelect
        {
            get => _MultiSelect;
            set
            {
                _MultiSelect = value;
                if (_MultiSelect)
                    _TailleCoche = 20;
                benColumnCheck0.Visible = this._HeaderVisible && value;
                _CalculPosHeader(-bhScrollBar.Value);
                Invalidate();
            }
        }
        /// <summary>
        /// Retourne ou définit si le supHeader est visible
        /// </summary>
        [Description("Retourne ou définit si les entêtes de groupe son visible")]
        [Category("BListView.Comportement")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool SupHeaderVisible
        {
            get => _SupHeaderVisible;
            set
            {
                if (_SupHeaderVisible != value)
                {
                    bool tempVis = _HeaderVisible && value;
                    foreach (SupColumnHeader h in _SupColumns)
                        h.Visible = tempVis;
                }
                _SupHeaderVisible = value;
                bPanel.Invalidate();
            }
        }
        /// <summary>
        /// Retourne ou définit la mise en place de la hauteur de l'entête par défaut
        /// </summary>
        [Description("Retourne ou définit la taille de l'entête est calculé automatiquemente")]
        [Category("BListView.Comportement")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool TailleSupHeaderAuto
        {
            get => _TailleSupHeaderAuto;
            set
            {
                _TailleSupHeaderAuto = value;
                _CalSubTailleHeader();
            }
        }
        /// <summary>
        /// Retourne ou définit la mise en place de la hauteur de l'entête par défaut
        /// </summary>
        [Description("Hauteur de l'entête du groupe de colonne")]
        [Category("BListView.Comportement")]
        [Browsable(true)]
        [DefaultValue(30)]
        public int TailleSupHeader
        {
            get => _TailleSupHeader;
            set
            {
                _TailleSupHeader = value;
                _SizeHeader(0);
                foreach (SupColumnHeader h in _SupColumns)
                    h.Height = _TailleSupHeader;
                int tempTaille = _TailleEntete();
                benColumnHeader0.Height = tempTaille;
                benColumnCheck0.Height = tempTaille;

                bPanel.Invalidate();
            }
        }
        /// <summary>
        /// Retourne ou définit si les colonnes peuvent change de position
        /// </summary>
        [Description("Retourne ou définit si les colonnes de la liste peuvent changer de position")]
        [Category("BListView.Comportement")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool ColumnMove { get => _ColumnMove; set => _ColumnMove = value; }
        /// <summary>
        /// Retourne ou définit la taille total l'espacement du texte dans les case
        /// </summary>
        [Description("Retourne ou définit la taille total l'espacement du texte dans les case")]
        [Category("BListView.Comportement")]
        [Browsable(true)]
        [DefaultValue(2)]
        public int TailleEspace
        {
            get => _TailleEspace;
            set
            {
                _TailleEspace = value;
                _CalTailleLigne();
            }
        }
        /// <summary>
        /// Retourne ou définit le nom que porte la fenêtre dans le systeme de sauvegarde Xml
        /// </summary>
        [Description("Retourne ou définit le nom que porte la fenêtre dans le systeme de sauvegarde Xml. Si vide il est auto calculé.")]
        [Category("BListView.Comportement")]
        [Browsable(true)]
        [DefaultValue("")]
        public string NomDeSauveGarde { get => _NomDeSauveGarde; set => _NomDeSauveGarde = value; }
        /// <summary>
        /// Retourne ou définit si les lignes sans parent apparaissent comme des titres
        /// </summary>
        [Description("Retourne ou définit si les lignes sans parent apparaissent comme des titres. Attention cette fonction doit être placée avant la construction complète du Treeview")]
        [Category("BListView.TreeView")]
        [Browsable(true)]
        [DefaultValue(false)]        
        public bool EnteteTreeView { get => _EnteteTreeView; set => _EnteteTreeView = value; }
        /// <summary>
        /// Retourne ou définit la colonne d'arbre
        /// </summary>
        [Description("Retourne ou définit la colonne de la liste affichée en arbre")]
        [Category("BListView.TreeView")]
        [Browsable(true)]
        public BColumnHeader TreeColumn
        {
            get => _TreeColumn;
            set
            {
                _TreeColumn = value;
                if (_TreeColumn != null)
                {
                    lock (_ColonnesRecherche)
                    {
                        _ColonnesRecherche.Clear();
                        _ColonnesRecherche.Add(new ORecherche(new BListView.myReverserClass.ColonneTri(_TreeColumn), true));
                    }
                }
            }
        }
        /// <summary>
        /// Retourne ou définit la couleur de fond de la ligne de totalisation
        /// </summary>
        [Description("Couleur de fond de la ligne de totalisation")]
        [Category("BListView.Total")]
        [Browsable(true)]
        public Color ColorFondTotal { get => _ColorFondTotal; set => _ColorFondTotal = value; }
        /// <summary>
        /// Retourne ou définit la couleur de totalisation
        /// </summary>
        [Description("Retourne ou définit la couleur d'écriture de la ligne de totalisation")]
        [Category("BListView.Total")]
        [Browsable(true)]
        public Color ColorTotal { get => _ColorTotal; set => _ColorTotal = value; }
        /// <summary>
        /// Retourne ou définit l'affichage de la fenêtre de recherche
        /// </summary>
        [Description("Retourne ou définit l'affichage d'une 'fenêtre pop' lors de la recherche 'clavier' dans la liste.")]
        [Category("BListView.Divers")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool FenetrePop
        {
            get => _FenetrePop;
            set
            {
                _FenetrePop = value;
                vPanelRecherche.Visible = value;
            }
        }
        /// <summary>
        /// Retourne ou définit la position de la ligne de totalisation
        /// </summary>
        [Description("Retourne ou définit la position de la ligne de totalisation")]
        [Category("BListView.Total")]
        [Browsable(true)]
        [DefaultValue(PosTaille.Haut)]
        public PosTaille PosLigneTotal
        {
            get => _PosLigneTotal;
            set
            {
                _PosLigneTotal = value;
                _SizeHeader(0);
            }
        }
        /// <summary>
        /// Met en place un affichage de totalisation en bas de la liste.
        /// L'activation de la ligne de totalisation demande une mise à jour
        /// complete des coordonnées des lignes. Celà peut prendre du temps.
        /// </summary>
        [Description("Retourne ou définit l'activation de l'affichage d'une ligne de totalisation")]
        [Category("BListView.Total")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool LigneTotal
        {
            get => _LigneTotal;
            set
            {
                _LigneTotal = value;
                _SizeHeader(0);
            }
        }
        /// <summary>
        /// Retourne ou définit l'activation de la sélection lors d'un click avec le bouton droit de la souris
        /// </summary>
        [Description("Retourne ou définit l'activation de la sélection lors d'un clic avec le bouton droit de la souris")]
        [Category("BListView.Comportement")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool SelectParClickDroit
        {
            get => _SelectParClickDroit;
            set => _SelectParClickDroit = value;
        }
        /// <summary>
        /// Retourne ou définit la col ou l'on rentre la donnée
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ColSelect { get => _ColSelect; set { _ColSelect = value; EnsureVisibleColumn(_ColSelect); } }
        /// <summary>
        /// activation du mode saisie dans la liste
        /// </summary>
        [Description("Retourne ou définit l'activation du mode saisie dans la liste")]
        [Category("BListView.Edit")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool SaisieBox { get => _SaisieBox; set => _SaisieBox = value; }
        /// <summary>
        /// La touche enter annule la saisie
        /// </summary>
        [Description("Retourne ou définit si la touche enter annule la saisie")]
        [Category("BListView.Edit")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool ActionEnter
        {
            get => _ActionEnter;
            set => _ActionEnter = value;
        }
        /// <summary>
        /// Limite de temps de frappe lors d'une recherche
        /// </summary>
        [Description("Retourne ou définit une limite de temps de frappe lors d'une recherche au 'clavier'")]
        [Category("BListView.Recherche")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool TimeOutRecherche { get => _TimeOutRecherche; set => _TimeOutRecherche = value; }
        /// <summary>
        /// Limite de temps de frappe lors d'une recherche
        /// </summary>
        [Description("Retourne ou définit le temps entre de frappe au maximum")]
        [Category("BListView.Recherche")]
        [Browsable(true)]
        [DefaultValue(2000)]
        public int LimiteTimeOutRecherche { get => _LimiteTimeOutRecherche; set => _LimiteTimeOutRecherche = value; }

        /// <summary>
        /// Mot déjà rentré pour la recherche
        /// </summary>
        [Description("Retourne ou définit le mot déjà frapper pour la recherche par 'clavier'")]
        [Category("BListView.Recherche")]
        [Browsable(true)]
        [DefaultValue("")]
        public string ChampRecherche
        {
            get => _ChampRecherche;
            set
            {
                _ChampRecherche = value;
                if (!vPanelRecherche.ContainsFocus)
                {
                    vPanelRecherche.SetTextRecherche(_ChampRecherche);
                }
                if (RechercheChanged != null)
                    RechercheChanged(this, new EventArgs());
            }
        }
        /// <summary>
        /// Colonnes de recherches
        /// </summary>
        [Description("Colonne de recherche")]
        [Category("BListView.Recherche")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ORecherches ColonnesRecherche
        {
            get => _ColonnesRecherche;
            set => _ColonnesRecherche = value;
        }
        /// <summary>
        /// Index de la Ligne en cours de sélection
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Selected
        {
            get { return _Selected; }
            set
            {
                if (_ListeMultiSelect.Count > 0)
                    {
                    _ListeMultiSelect.Clear();
                    if (EvMultiSelectChange != null)
                        EvMultiSelectChange(this, EventArgs.Empty);
                    }
                SetSelect(value);
            }
        }
        /// <summary>
        /// Modification de la sélection
        /// </summary>
        /// <param name="value"></param>
        protected internal void SetSelect(int value)
        {
            if (_Selected != value)
            {
                System.ComponentModel.CancelEventArgs vCancel = new System.ComponentModel.CancelEventArgs();
                if (EvAvantSelectedIndexChanged != null && _Selected != -1)
                    EvAvantSelectedIndexChanged(this, vCancel);
                if (vCancel.Cancel == true)
                    return;

                _Selected = value;
                if (_Selected >= 0 && _Selected < this._Items.Count)
                {
                    EnsureVisible(_Selected);
                }
                else
                {
                    _PremierVisible = 0;
                    _Selected = -1;
                    if (_ImediateModification)
                        bPanel.Invalidate();
                }
                AnnounceNewSelection();
            }
            if (this._SaisieBox && _ColSelect >= 0 && _Selected >= 0 && CanIEditLine(_ColSelect, _Selected) &&
                _Columns[_ColSelect].GetColonneEdit(_Selected))
            {
                _LectureSaisie();
                Invalidate();
            }
        }


        /// <summary>
        /// Retourne ou définit les hauteurs par défaut des lignes
        /// </summary>
        [Description("Hauteur de la ligne")]
        [Category("BListView.Comportement")]
        [Browsable(true)]
        [DefaultValue(20)]
        public int Tailleligne
        {
            get => _Tailleligne;
            set
            {
                _Tailleligne = value;
                lock (_ItemMutex)
                {
                    foreach (BListViewItem l in _Items)
                        l._Height = _Tailleligne;
                }
            }
        }
        /// <summary>
        /// Retourne ou définit la mise en place de la hauteur de l'entête par défaut
        /// </summary>
        [Description("Retourne ou définit la mise en place de la hauteur de l'entête par défaut")]
        [Category("BListView.Comportement")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool TailleHeaderAuto
        {
            get => _TailleHeaderAuto;
            set
            {
                _TailleHeaderAuto = value;
                _CalTailleHeader();
            }
        }
        /// <summary>
        /// Retourne ou définit la mise en place de la hauteur de ligne pas défaut
        /// </summary>
        [Description("Retourne ou définit la mise en place de la hauteur de ligne pas défaut")]
        [Category("BListView.Comportement")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool TailleLigneAuto
        {
            get => _TailleLigneAuto;
            set
            {
                _TailleLigneAuto = value;
                _CalTailleLigne();
            }
        }
#endregion
    }
    #endregion
}

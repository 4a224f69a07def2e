/*
 * Hosts a user control that can sit either as a page of a tab container or alone in its own
 * floating window, and moves it between the two. Every window setting is kept in a field and, when
 * the floating window exists, copied to it at once; CreateBaladeuse copies them all when a new
 * window is built. Assigning ConteneurTabForm hooks the owning form: its Load reads the saved mode
 * and calls Flottante or Encrage, its closing saves the mode, and its FormClosed detaches
 * everything. Closing the floating window docks the control again, and double-clicking its tab
 * floats it. The chosen mode is stored under NomDeSauveGarde through CurrentUser.ConfortParams.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using TemplateObjet;
using VegaControl;
using Parametre;
using LoadResources;

namespace ObnoTor.FormFlottante
{
    /// <summary>
    /// Base for content that can be docked or floated; subclasses can override LiberationMemoire,
    /// Actif and the empty plugin hooks.
    /// </summary>
    public class TabForm : VUserControl
    {
        #region Evenement

        /// <summary>
        /// Signature shared by the two mode events, EventEncrage and EventFlottant.
        /// </summary>
        public delegate void EventMoveEncrage(object sender, EventArgs e);

        [Category("TabForm")]
        [Description("Se produit quand le parent est affecté")]
        [Browsable(true)]
        public event EventHandler JaiUnParent;

        [Category("TabForm")]
        [Description("A la fermetrue de la fenêtre")]
        [Browsable(true)]
        public event EventHandler Close;

        /// <summary>
        /// Title used until Titre is set; it is also part of the fallback save name built in
        /// SauvEncre and loadEncre.
        /// </summary>
        private string _Titre = "Changez moi pour nommer la fenêtre";
        private bool _SauvePos = true;
        private bool _CanCloseTab;
        private System.Windows.Forms.Form _Owner = null;
        private Icon _Icon = null;
        /// <summary>
        /// Client point of the last mouse down on this control's selected tab; the double-click
        /// handler compares the current pointer position against it.
        /// </summary>
        private Point _PointMouse = new Point();
        /// <summary>
        /// Floating window; null while docked or before the first float. CreateBaladeuse sets it
        /// and _Baladeuse_FormClosed clears it.
        /// </summary>
        private VFormFlottante _Baladeuse = null;
        /// <summary>
        /// These delegates are kept in fields so that the same instances added in Encrage can be
        /// removed in Flottante and parent_FormClosed; they stay null in design mode.
        /// </summary>
        private MouseEventHandler _IMouseDown = null;
        private EventHandler _IDoubleClick;
        private EventHandler _ISize;
        private event EventMoveEncrage _EventEncrage;


        [Category("Encrage")]
        [Description("Retourne ou définit l'événement ce produissant quand la fenêtre s'encre")]
        [Browsable(true)]
        public event EventMoveEncrage EventEncrage
        {
            // Subscribing while already docked fires the event at once, so a late subscriber
            // learns the current mode; the whole invocation list runs, so earlier subscribers are
            // called again too.
            add {
                _EventEncrage += value;
                if (_EventEncrage != null)
                {
                    if (!_DansBaladeuse) _EventEncrage(this, new EventArgs());
                }
            }
            remove { _EventEncrage -= value; }
        }

        private event EventMoveEncrage _EventFlottant;

        [Category("Encrage")]
        [Description("Retourne ou définit l'événement ce produissant quand la fenêtre passe en Flottante")]
        [Browsable(true)]
        public event EventMoveEncrage EventFlottant
        {
            // Fires at once when _DansBaladeuse is true, which is also its starting value, so a
            // subscriber added before any placement is called immediately.
            add {
                _EventFlottant += value;
                if (_EventFlottant != null)
                {
                    if (_DansBaladeuse) _EventFlottant(this, new EventArgs());
                }
            }
            remove { _EventFlottant -= value; }
        }

        #endregion

        #region Variables

        /// <summary>
        /// Tab control that receives the page; null until assigned and again after the owning form
        /// has closed.
        /// </summary>
        protected ConteneurTabForm _ConteneurTabForm;
        public VTooltip vToolTip;
        /// <summary>
        /// Page created by Encrage to hold this control; null while floating.
        /// </summary>
        internal VTabPage _TabPageInsert;
        private bool _TopMost;
        private bool _HelpButton;
        private SizeGripStyle _SizeGripStyle;
        private Color _TransparencyKey;
        private FormStartPosition _StartPosition;
        private bool _FormAutoScroll;
        private Size _FormAutoScrollMargin;
        private Size _FormAutoScrollMinSize;
        private Point _FormLocation;
        private Size _FormMaximumSize;
        private Size _FormMinimumSize;
        private Size _FormSize;
        private FormWindowState _WindowState;
        private int _FormLeft;
        private int _FormTop;
        private int _FormWidth;
        private int _FormHeight;

        #region Comportement

        [Category("Comportement")]
        [Description("Permet à l'utilisateur de fermer cet onglet")]
        public bool CanCloseTab
        {
            // Read only by Encrage when the page is created, to pick image index 1 rather than 0;
            // changing it later leaves an existing page unchanged.
            set
            {
                _CanCloseTab = value;
            }
            get
            {
                return _CanCloseTab;
            }
        }
        #endregion
        #endregion

        #region Proprietées

        [Category("Comportement")]
        [Description("Retourne ou définit le nom dans les systemes de sauvegarde Xml des parametres")]
        [DefaultValue("")]
        [Browsable(true)]
        public string NomDeSauveGarde
        {
            set
            {
                // Key under which the docked or floating mode is saved; the constructor sets it to
                // the type's full name, and the value is forwarded to an open window.
                _NomDeSauveGarde = value;
                if (_Baladeuse!=null)   _Baladeuse.NomDeSauveGarde = value;
            }
            get
            {
                return _NomDeSauveGarde;
            }
        }

        [Category("Comportement")]
        [Description("Retourne ou définit si la fenêtre sauvegarde et restaure à sa fermeture et à son ouverture")]
        [DefaultValue(true)]
        [Browsable(true)]
        public bool SauvePos
        {
            set
            {
                if(_Baladeuse!=null)   _Baladeuse.SauvePos = value;
                _SauvePos = value;
            }
            get
            {
                return _SauvePos;
            }
        }

        [Category("Apparence")]
        [Description("Retourne ou définit le titre de l'ongle ou de la fenêtre")]
        [Browsable(true)]
        [DefaultValue("Changez moi pour nomé la fenêtre")]
        public string Titre
        {
            // Updates whichever of the window caption and the tab text exist, so the title follows
            // the control in both modes.
            set
            {
                if (_Baladeuse != null)     _Baladeuse.Text = value;
                _Titre = value;
                if (_TabPageInsert != null)  _TabPageInsert.Text = value;
            }
            get
            {
                return _Titre;
            }
        }

        /// <summary>
        /// True while floating and also from the start, before any placement; Encrage proceeds only
        /// when it is true, and Flottante sets it before building the window.
        /// </summary>
        internal bool _DansBaladeuse = true;
        /// <summary>
        /// -1 until the first docking; afterwards it is the ordering key Encrage uses to put the
        /// page back near its earlier position.
        /// </summary>
        internal int _IndexInContainer = -1;

        [Category("Apparence")]
        [Description("Retourne ou définit le type de bordures de la fenêtre")]
        [Browsable(true)]
        [DefaultValue(FormBorderStyle.Sizable)]
        public FormBorderStyle FormBorderStyle
        {
            set
            {
                // Like the other window settings below, the value is kept for the next
                // CreateBaladeuse and applied at once only when a floating window exists; while
                // docked it has no visible effect.
                _FormBorderStyle = value;
                if (_Baladeuse != null)     _Baladeuse.FormBorderStyle = value;
            }
            get
            {
                return _FormBorderStyle;
            }
        }

        [Category("Apparence")]
        [Description("Retourne ou definie si un dégradé de couleur est affiché dans la fenêtre")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool DegradeActif
        {
            set
            {
                _DegradeActif = value;
                if (_Baladeuse != null) _Baladeuse.DegradeActif = value;
            }
            get
            {
                return _DegradeActif;
            }
        }

        [Category("Apparence")]
        [Description("Retourne ou définit si la base sous le titre est affiché")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool BarTitreActif
        {
            set
            {
                _BarTitreActif = value;
                if (_Baladeuse != null)     _Baladeuse.BarTitreActif = value;
            }
            get
            {
                return _BarTitreActif;
            }
        }

        [Category("Apparence")]
        [Description("Retourne ou définit l'icone dans les coins haut gauche de la fenêtre")]
        [Browsable(true)]
        public Icon Icon
        {
            set
            {
                _Icon = value;
                if (_Baladeuse != null)    _Baladeuse.Icon = value;
            }
            get
            {
                return _Icon;
            }
        }
        [Category("Style de la fenêtre")]
        [Description("Retourne ou définit si la fenêtre est toujours au permier plan")]
        [DefaultValue(false)]
        [Browsable(true)]
        public bool TopMost
        {
            set
            {
                _TopMost = value;
                if (_Baladeuse != null)    _Baladeuse.TopMost = value;
            }
            get
            {
                return _TopMost;
            }
        }

        [Category("Style de la fenêtre")]
        [Description("Retourne ou définit si le menu systeme apparait dans le coin haut gauche")]
        [DefaultValue(true)]
        [Browsable(true)]
        public bool ControlBox
        {
            set
            {
                _ControlBox = value;
                if (_Baladeuse != null)    _Baladeuse.ControlBox = value;
            }
            get
            {
                return _ControlBox;
            }
        }

        [Category("Style de la fenêtre")]
        [Description("Retourne ou définit si le bouton d'aide apparait dans dans le coin haut droit")]
        [DefaultValue(false)]
        [Browsable(true)]
        public bool HelpButton
        {
            set
            {
                _HelpButton = value;
                if (_Baladeuse != null)    _Baladeuse.HelpButton = value;
            }
            get
            {
                return _HelpButton;
            }
        }

        [Category("Style de la fenêtre")]
        [Description("Retourne ou définit si le bouton 'Minimize' apparait dans le coin haut droit de la fenêtre")]
        [DefaultValue(true)]
        [Browsable(true)]
        public bool MinimizeBox
        {
            set
            {
                _MinimizeBox = value;
                if (_Baladeuse != null)    _Baladeuse.MinimizeBox = value;
            }
            get
            {
                return _MinimizeBox;
            }
        }

        [Category("Style de la fenêtre")]
        [Description("Retourne ou définit le niveau de transparance de la fenêtre")]
        [DefaultValue(100)]
        [Browsable(true)]
        public double Opacity
        {
            set
            {
                _Opacity = value;
                if (_Baladeuse != null)    _Baladeuse.Opacity = value;
            }
            get
            {
                return _Opacity;
            }
        }

        [Category("Style de la fenêtre")]
        [Description("Retourne ou définit si la fanêtre s'affiche dans la barre de tache")]
        [DefaultValue(true)]
        [Browsable(true)]
        public bool ShowInTaskbar
        {
            set
            {
                _ShowInTaskbar = value;
                if (_Baladeuse != null) _Baladeuse.ShowInTaskbar = value;
            }
            get
            {
                return _ShowInTaskbar;
            }
        }

        [Category("Style de la fenêtre")]
        [Description("Retourne au définit si la poignée de redimensionnement apparait")]
        [DefaultValue(SizeGripStyle.Auto)]
        [Browsable(true)]
        public SizeGripStyle SizeGripStyle
        {
            set
            {
                _SizeGripStyle = value;
                if (_Baladeuse != null)    _Baladeuse.SizeGripStyle = value;
            }
            get
            {
                return _SizeGripStyle;
            }
        }

        [Category("Style de la fenêtre")]
        [Description("Couleur de transparence")]
        [Browsable(true)]
        public Color TransparencyKey
        {
            set
            {
                _TransparencyKey = value;
                if (_Baladeuse != null) _Baladeuse.TransparencyKey = value;
            }
            get
            {
                return _TransparencyKey;
            }
        }

        [Category("Disposition")]
        [Description("Retourne ou définit la pasition pas défaut de la fenêtre à son ouverture")]
        [DefaultValue(FormStartPosition.Manual)]
        [Browsable(true)]
        public FormStartPosition StartPosition
        {
            set
            {
                _StartPosition = value;
                if (_Baladeuse != null)    _Baladeuse.StartPosition = value;
            }
            get
            {
                return _StartPosition;
            }
        }

        [Category("Disposition")]
        [Description("Retourne ou définit si la fenêtre affichera les scrollings automatiquement")]
        [DefaultValue(false)]
        [Browsable(true)]
        public bool FormAutoScroll
        {
            set
            {
                _FormAutoScroll = value;
                // Maps to the window's AutoScroll, not to this control's own.
                if (_Baladeuse != null)    _Baladeuse.AutoScroll = value;
            }
            get
            {
                return _FormAutoScroll;
            }
        }

        [Category("Disposition")]
        [Description("la Marge autour des contrôles lors d'une séléction pas défilement")]
        [Browsable(true)]
        public Size FormAutoScrollMargin
        {
            set
            {
                _FormAutoScrollMargin = value;
                if (_Baladeuse != null)    _Baladeuse.AutoScrollMargin = value;
            }
            get
            {
                return _FormAutoScrollMargin;
            }
        }

        [Category("Disposition")]
        [Description("La taille logique minimal pour la région de séléction")]
        [Browsable(true)]
        public Size FormAutoScrollMinSize
        {
            set
            {
                _FormAutoScrollMinSize = value;
                if (_Baladeuse != null)    _Baladeuse.AutoScrollMinSize = value;
            }
            get
            {
                return _FormAutoScrollMinSize;
            }
        }

        [Category("Disposition")]
        [Description("Retourne ou définit la position du coin supérieur gauche de la fenêtre par rapport à son conteneur")]
        [Browsable(true)]
        public Point FormLocation
        {
            set
            {
                // CreateBaladeuse applies Left and Top after Location, so at window creation
                // _FormLeft and _FormTop decide the final position.
                _FormLocation = value;
                if (_Baladeuse != null)    _Baladeuse.Location = value;
            }
            get
            {
                return _FormLocation;
            }
        }

        [Category("Disposition")]
        [Description("Retourne ou définit la taille maximum à la quelle le fenêtre peut être redimensionnée")]
        [Browsable(true)]
        public Size FormMaximumSize
        {
            set
            {
                _FormMaximumSize = value;
                if (_Baladeuse != null)    _Baladeuse.MaximumSize = value;
            }
            get
            {
                return _FormMaximumSize;
            }
        }

        [Category("Disposition")]
        [Description("Retourne ou definie la taille minimale à la quelle la fenêtre peut être redimensionnée")]
        [Browsable(true)]
        public Size FormMinimumSize
        {
            set
            {
                _FormMinimumSize = value;
                if (_Baladeuse != null)    _Baladeuse.MinimumSize = value;
            }
            get
            {
                return _FormMinimumSize;
            }
        }

        [Description("Retourne ou définit la taille de la fenêtre")]
        [Category("Disposition")]
        [Browsable(true)]
        public Size FormSize
        {
            set
            {
                // An empty size is skipped when the window is created, and the control's own Size
                // is used instead.
                _FormSize = value;
                if (_Baladeuse != null)    _Baladeuse.Size = value;
            }
            get
            {
                return _FormSize;
            }
        }

        [Description("Retourne ou définit l'état visuel initial de la fenêtre")]
        [Category("Disposition")]
        [Browsable(true)]
        [DefaultValue(FormWindowState.Normal)]
        public FormWindowState WindowState
        {
            set
            {
                _WindowState = value;
                if (_Baladeuse != null) _Baladeuse.WindowState = value;
            }
            get
            {
                return _WindowState;
            }
        }

        /// <summary>
        /// Hidden from the designer; FormLeft, FormTop, FormWidth and FormHeight are applied last
        /// in CreateBaladeuse, the width and height only when above zero.
        /// </summary>
        [Browsable(false)]
        public int FormLeft
        {
            set
            {
                _FormLeft = value;
                if (_Baladeuse != null) _Baladeuse.Left = value;
            }
            get
            {
                return _FormLeft;
            }
        }

        [Browsable(false)]
        public int FormTop
        {
            set
            {
                _FormTop = value;
                if (_Baladeuse != null) _Baladeuse.Top = value;
            }
            get
            {
                return _FormTop;
            }
        }

        [Browsable(false)]
        public int FormWidth
        {
            set
            {
                _FormWidth = value;
                if (_Baladeuse != null) _Baladeuse.Width = value;
            }
            get
            {
                return _FormWidth;
            }
        }

        [Browsable(false)]
        public int FormHeight
        {
            set
            {
                _FormHeight = value;
                if (_Baladeuse != null) _Baladeuse.Height = value;
            }
            get
            {
                return _FormHeight;
            }
        }

        /// <summary>
        /// True means floating or not yet placed; its ToString, "True" or "False", is what
        /// SauvEncre stores.
        /// </summary>
        [Browsable(false)]
        public bool ModeFenetre
        {
            get
            {
                return _DansBaladeuse;
            }
        }

        [Browsable(false)]
        public VTabPage TabPageInsert
        {
            get
            {
                return _TabPageInsert;
            }
        }

        [Browsable(false)]
        public System.Windows.Forms.Form Owner
        {
            get
            {
                return _Owner;
            }
        }

        public ConteneurTabForm ConteneurTabForm
        {
            // The form is looked up with FindForm, so the container must already sit on a form;
            // when none is found, no handlers are hooked, Owner stays unset and JaiUnParent is not
            // raised.
            set
            {
                _ConteneurTabForm = value;
                VForm F = (VForm)_ConteneurTabForm.FindForm();
                if (F != null)
                {
                    F.ControlFermeture += parent_ControlFermeture;
                    F.FormClosed += parent_FormClosed;
                    F.Load += new System.EventHandler(this.Owner_Load);
                    _Owner = _ConteneurTabForm.FindForm();
                    if (_Baladeuse != null)
                    {
                        // An existing window is resized to the control's current size and becomes
                        // owned by that form.
                        _Baladeuse.Size = this.Size;
                        _Baladeuse.Owner = _Owner;
                    }
                    if (JaiUnParent != null)  JaiUnParent(this, EventArgs.Empty);

                }
            }
            get
            {
                return _ConteneurTabForm;
            }
        }

        #endregion

        #region Déclaration d'evenements

        /// <summary>
        /// Saves the current mode while the owning form is closing, before any teardown.
        /// </summary>
        private void parent_ControlFermeture(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            SauvEncre();
        }
        private bool _TestSortie = false;
        /// <summary>
        /// _TestSortie makes the teardown below run only once.
        /// </summary>
        private void parent_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            if (_ConteneurTabForm == null || _TestSortie) return;
            _TestSortie = true;
            // The form is read now because _ConteneurTabForm is cleared below, yet its handlers
            // must still be removed at the end.
            VForm F = (VForm)_ConteneurTabForm.FindForm();
            if (_Baladeuse != null) _Baladeuse.Close();
            if (!Params.DesignMode)
            {
                // Marks the container as closing and detaches the user-parameter and container
                // handlers so they no longer reach this control.
                _ConteneurTabForm._Fermeture = true;
                CurrentUser.EventLoad -= Params_EventLoad;
                CurrentUser.EventSauv -= Params_EventSauv;
                if (_TabPageInsert != null)
                {
                    _ConteneurTabForm.MouseDown -= _IMouseDown;
                    _ConteneurTabForm.DoubleClick -= _IDoubleClick;
                    _TabPageInsert.Resize -= _ISize;
                    // The page is kept in a local so the field can be cleared before the page
                    // itself is changed.
                    VTabPage T = _TabPageInsert;
                    _TabPageInsert = null;
                    T.AllowDrop = false;
                }
                _ConteneurTabForm = null;
            }
            if (Close != null) Close(this, EventArgs.Empty);
            // Removes the handlers that the ConteneurTabForm setter added to the owning form.
            if (F != null)
            {
                F.FormClosed -= parent_FormClosed;
                F.Load -= new System.EventHandler(this.Owner_Load);
                F.ControlFermeture -= parent_ControlFermeture;
            }
            LiberationMemoire(); 
        }
        /// <summary>
        /// Empty hook called last in the teardown so subclasses can release their own resources.
        /// </summary>
        public virtual void LiberationMemoire()
        {
        }
        #endregion

        #region Methodes
        /// <summary>
        /// True when floating or not yet placed, or when this control's tab is the selected page of
        /// its container.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                if (_DansBaladeuse) return true;
                if (_ConteneurTabForm != null && _TabPageInsert != null && _ConteneurTabForm.SelectedTab == _TabPageInsert) return true;
                return false;
            }
        }
        #endregion

        #region Code généré par le Concepteur de composants.

        /// <summary>
        /// Defaults for the window settings, copied to each new window by CreateBaladeuse.
        /// </summary>
        private FormBorderStyle _FormBorderStyle = FormBorderStyle.Sizable;
        private bool _DegradeActif = true;
        private bool _BarTitreActif = true;
        private bool _ControlBox = true;
        private bool _MinimizeBox = true;
        private double _Opacity = 100;
        private bool _ShowInTaskbar = true;
        private string _NomDeSauveGarde = "";

        /// <summary>
        /// Constructeur
        /// </summary>
        public TabForm()
        {
            // Cet appel est requis par le Concepteur de formulaires Windows.
            InitializeComponent();
            // Runtime-only setup: subscribes to user-parameter loading and saving, and builds the
            // handler instances used while docked.
            if (!Params.DesignMode)
            {
                CurrentUser.EventLoad += new EventHandler(Params_EventLoad);
                CurrentUser.EventSauv += new EventHandler(Params_EventSauv);
                Left = 0;
                Top = 0;
                _IMouseDown = new MouseEventHandler(_ConteneurTabForm_MouseDown);
                _IDoubleClick = new EventHandler(_ConteneurTabForm_DoubleClick);
                _ISize = new EventHandler(_ConteneurTabForm_Resize);
            }
            // Default save key is the full type name, so each subclass gets its own key unless
            // NomDeSauveGarde is set.
            NomDeSauveGarde = GetType().ToString();
        }

        private void CreateBaladeuse()
        {
            // The new window receives this control so it can refer back to it through _TabForm.
            _Baladeuse= new VFormFlottante(this);
            // Provisional key; it is replaced by _NomDeSauveGarde near the end of this method.
            _Baladeuse.NomDeSauveGarde = _Baladeuse.GetType()?.ToString() + GetType().ToString();
            _Baladeuse.FormClosed += _Baladeuse_FormClosed;
            _Baladeuse.SuspendLayout();
            try
            {
                // The size is set more than once: the control's size, then FormSize and the
                // separate FormWidth and FormHeight values, each only when it is set.
                _Baladeuse.Size = Size;
                _Baladeuse.Owner = _Owner;
                // Falls back to a packed icon and keeps it in _Icon, so later windows reuse the
                // same one.
                if (_Icon == null) _Icon = LoadPack.Icons("AttachmentIcon");
                _Baladeuse.SauvePos = _SauvePos;
                _Baladeuse.Icon = _Icon;
                
                _Baladeuse.FormBorderStyle = _FormBorderStyle;
                _Baladeuse.DegradeActif = _DegradeActif;
                _Baladeuse.BarTitreActif = _BarTitreActif;

                _Baladeuse.TopMost = _TopMost;
                _Baladeuse.ControlBox = _ControlBox;
                _Baladeuse.HelpButton = _HelpButton;
                _Baladeuse.Opacity = _Opacity;

                _Baladeuse.SizeGripStyle = _SizeGripStyle;
                _Baladeuse.MinimizeBox = _MinimizeBox;

                _Baladeuse.ShowInTaskbar = _ShowInTaskbar;
                _Baladeuse.TransparencyKey = _TransparencyKey;

                _Baladeuse.StartPosition = _StartPosition;

                _Baladeuse.AutoScroll = _FormAutoScroll;
                _Baladeuse.AutoScrollMargin = _FormAutoScrollMargin;
                _Baladeuse.Location = _FormLocation;
                _Baladeuse.AutoScrollMinSize = _FormAutoScrollMinSize;
                _Baladeuse.MaximumSize = _FormMaximumSize;
                _Baladeuse.MinimumSize = _FormMinimumSize;
                if (!_FormSize.IsEmpty) _Baladeuse.Size = _FormSize;

                _Baladeuse.WindowState = _WindowState;
                _Baladeuse.Left = _FormLeft;
                _Baladeuse.Top = _FormTop;
                if (_FormWidth > 0) _Baladeuse.Width = _FormWidth;
                if (_FormHeight > 0) _Baladeuse.Height = _FormHeight;

                // Key and caption are applied last so they override the provisional key set above.
                _Baladeuse.NomDeSauveGarde = _NomDeSauveGarde;
                _Baladeuse.Text = _Titre;
            }
            finally
            {
                _Baladeuse.ResumeLayout();
            }
        }

        /// <summary>
        /// Detaches first and clears both references, so no closed window is reused; the control
        /// then docks again unless the owner form is closing or no container is set.
        /// </summary>
        private void _Baladeuse_FormClosed(object sender, FormClosedEventArgs e)
        {
            _Baladeuse.FormClosed -= _Baladeuse_FormClosed;
            _Baladeuse._TabForm = null;
            _Baladeuse = null;
            if (e.CloseReason != CloseReason.FormOwnerClosing && _ConteneurTabForm!=null) Encrage();
        }

        /// <summary>
        /// Empty hooks for subclasses; nothing in this class calls them.
        /// </summary>
        public virtual void OnPluginInserted(Form Form) { }

        public virtual void ContextControlChanged(Control ContextControl, bool IsVisible) { }

        public virtual void ReturnControl(Control ContextControl) { }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vToolTip = new VegaControl.VTooltip();
            this.SuspendLayout();
            // 
            // TabForm
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "TabForm";
            this.Size = new System.Drawing.Size(294, 191);
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Docks the control into its container, creating the tab page on first use, and closes the
        /// floating window if there is one.
        /// </summary>
        public void Encrage()
        {
            // Already docked: nothing to do.
            if (!_DansBaladeuse) return;
            if (_ConteneurTabForm != null)
            {
                if (_TabPageInsert == null)
                {
                    _TabPageInsert = new VTabPage();
                    _TabPageInsert.AllowDrop = true;
                    _TabPageInsert.Text = _Titre;
                    // Image index 1 marks a closable tab and 0 one that cannot be closed.
                    if(_CanCloseTab) _TabPageInsert.ImageIndex = 1;
                    else _TabPageInsert.ImageIndex = 0;
                    _ConteneurTabForm.MouseDown += _IMouseDown;
                    _ConteneurTabForm.DoubleClick += _IDoubleClick;
                    // First docking appends the page and stores the page count as its key, so with
                    // two pages already present the key becomes 3.
                    if (_IndexInContainer < 0)
                    {
                        _ConteneurTabForm.TabPages.Add(_TabPageInsert);
                        _IndexInContainer = _ConteneurTabForm.TabPages.Count;
                    }
                    else
                    {
                        // Counts pages until one holding a TabForm with a larger key; with keys 1,
                        // 2 and 4 and this key 3, the loop stops at I = 2 and the page goes before
                        // key 4.
                        int I = 0;
                        foreach (TabPage TP in _ConteneurTabForm.TabPages)
                        {
                            if (TP.Controls != null && TP.Controls.Count>0 && TP.Controls[0] is TabForm && ((TabForm)TP.Controls[0])._IndexInContainer > _IndexInContainer) break;
                            I++;
                        }
                        _ConteneurTabForm.TabPages.Insert(I, _TabPageInsert);
                    }
                    _TabPageInsert.Resize += _ISize;
                }
                // Adding the control to the page takes it out of the floating window.
                _TabPageInsert.Controls.Add(this);
                // Cleared before the window is closed, so the Encrage call made by
                // _Baladeuse_FormClosed returns at once.
                _DansBaladeuse = false;
                if (_EventEncrage != null) _EventEncrage(this, new EventArgs());
                this.Dock = DockStyle.Fill;
                if (_Baladeuse != null)
                {
                    // FindForm now returns the owning form, whose user settings are applied to the
                    // new page before focus returns to that form.
                    IUserConfort P = FindForm() as IUserConfort;
                    if (P != null)  VUserControl.IUpDateIUControl(_TabPageInsert, P.UserConfort);
                    _ConteneurTabForm.FindForm().Activate();
                    _Baladeuse.Close();
                }
            }
        }

        /// <summary>
        /// Moves the control into a new floating window and removes its tab page; _IndexInContainer
        /// is kept so a later Encrage restores the page order.
        /// </summary>
        public void Flottante()
        {
            // Only a docked or not yet placed control can float. A second call, or a call while
            // the control is already in its window, does nothing.
            if (_DansBaladeuse && _Baladeuse != null) return;
            // The container handlers are detached while the page still exists.
            if (_TabPageInsert != null)
            {
                _ConteneurTabForm.MouseDown -= _IMouseDown;
                _ConteneurTabForm.DoubleClick -= _IDoubleClick;
                _TabPageInsert.Resize -= _ISize;
            }
            // Set before the window is built, so the window's setup already sees the floating
            // mode.
            _DansBaladeuse = true;
            CreateBaladeuse();
            // Adding the control to the window removes it from the tab page.
            _Baladeuse.Controls.Add(this);
            if (_TabPageInsert != null)
            {
                // The tab control is captured before the page is removed so it can be refreshed
                // afterwards.
                TabControl TabCtrl = (TabControl)_TabPageInsert.Parent;
                _TabPageInsert.Parent.Controls.Remove(_TabPageInsert);
                _TabPageInsert.AllowDrop = false;
                _TabPageInsert.Dispose();
                _TabPageInsert = null;
                TabCtrl.Refresh();
            }
            if (_EventFlottant != null) _EventFlottant(this, new EventArgs());
            // Leaves margins inside the window: with a 300 x 200 display area the bounds are (8,
            // 4, 284, 188), giving 8 pixels on the sides, 4 at the top and 8 at the bottom.
            this.SetBounds(8, 4, _Baladeuse.DisplayRectangle.Width - 16, _Baladeuse.DisplayRectangle.Height - 12);
            // FindForm now returns the floating window, so its user settings are applied to it.
            IUserConfort P = FindForm() as IUserConfort;
            if (P != null) _Baladeuse.UpdateIU(P.UserConfort);
            _Baladeuse.Show();
            // Raised by hand so the content lays out for its new size before the window is
            // activated.
            OnResize(new EventArgs());
            _Baladeuse.Activate();
        }

        internal void ColleParent()
        {
            // Called on tab page resize to refill the page whenever the control has a parent.
            if (Parent != null) this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Brings this control's page to the front when docked; while floating it does nothing.
        /// </summary>
        public void SelectTab()
        {
            if (_TabPageInsert != null)
            {
                VTabControl C = (VTabControl)_TabPageInsert.Parent;
                C.SelectedTab = _TabPageInsert;
                _TabPageInsert.Refresh();
            }
        }

        /// <summary>
        /// Every docked TabForm handles the shared container's events, so each one records the
        /// point only when its own page is selected.
        /// </summary>
        private void _ConteneurTabForm_MouseDown(object sender, MouseEventArgs e)
        {
            if (((VTabControl)sender).SelectedTab == _TabPageInsert) _PointMouse = new Point(e.X, e.Y);
        }

        /// <summary>
        /// Stores "True" or "False" under NomDeSauveGarde and "ModeFenetre"; skipped in design
        /// mode, when SauvePos is false or when no user parameters exist.
        /// </summary>
        private void SauvEncre()
        {
            if (!Params.DesignMode && SauvePos)
            {
                // An empty key is rebuilt from the type name, the title and the control name.
                if (NomDeSauveGarde.Length == 0) NomDeSauveGarde = GetType().ToString() + _Titre + Name;
                UtilisateurParam _T = CurrentUser.ConfortParams;
                if (_T != null)
                {
                    _T.SetParam(NomDeSauveGarde, "ModeFenetre", ModeFenetre.ToString());
                }
            }
        }

        /// <summary>
        /// Floats the control only when its own tab is selected and the pointer is still at the
        /// point recorded on mouse down.
        /// </summary>
        private void _ConteneurTabForm_DoubleClick(object sender, EventArgs e)
        {
            if (((VTabControl)sender).SelectedTab == _TabPageInsert && _PointMouse == ((Control)sender).PointToClient(System.Windows.Forms.Control.MousePosition)) Flottante();
        }

        /// <summary>
        /// Closing the window goes through _Baladeuse_FormClosed, which docks the control again
        /// when a container is set.
        /// </summary>
        public void CloseFlottante()
        {
            _Baladeuse.Close();
        }

        /// <summary>
        /// Subscribers to EvLoadConteneur run first; then the saved mode decides: "True" or no
        /// container floats the control, while "False", the default when nothing was saved, or ""
        /// docks it.
        /// </summary>
        private void Owner_Load(object sender, System.EventArgs e)
        {
            if (EvLoadConteneur != null) EvLoadConteneur(sender, e);
            string _S = loadEncre();
            if (_ConteneurTabForm == null || _S == "True")
                Flottante();
            else
                Encrage();
        }

        public event EventHandler EvLoadConteneur;

        /// <summary>
        /// Returns "" in design mode or when SauvePos is false, otherwise the saved value with
        /// "False" as default.
        /// </summary>
        private string loadEncre()
        {
            string _S="";
            if (!Params.DesignMode && SauvePos)
            {
                if (NomDeSauveGarde.Length == 0) NomDeSauveGarde = GetType().ToString() + _Titre + Name;
                _S = (string)CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "ModeFenetre", "False");
            }
            return _S;
        }

        /// <summary>
        /// Keeps the control filling its page when the page is resized.
        /// </summary>
        private void _ConteneurTabForm_Resize(object sender, EventArgs e)
        {
            if (!Params.DesignMode) ColleParent();
        }

        /// <summary>
        /// Reapplies the saved mode when user parameters are reloaded, switching only when the
        /// current mode differs; a disposed control is skipped.
        /// </summary>
        private void Params_EventLoad(object sender, EventArgs e)
        {
            if (!IsDisposed ) 
            {
                if (loadEncre() == "True")
                {
                    if (!_DansBaladeuse) Flottante();
                }
                else
                {
                    if (_DansBaladeuse) Encrage();
                }
            }
        }

        /// <summary>
        /// Saves the mode when user parameters are saved, unless the control is disposed.
        /// </summary>
        private void Params_EventSauv(object sender, EventArgs e)
        {
            if (!IsDisposed) SauvEncre();
        }
        #endregion
        /// <summary>
        /// Always true in this class; subclasses may override it.
        /// </summary>
        public virtual bool Actif
        {
            get
            {
                return true;
            }
        }
    }
}

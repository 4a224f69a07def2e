/*
 * Provides a base window that starts fully transparent and turns opaque once shown. It loads
 * plugin addons, placing active tab forms into named containers, and closes its owned windows
 * along with itself. The constructor wires form events outside design mode. OnLoad or ShowDialog
 * builds the addons, and Shown applies the stored opacity. Closing asks owned VForms whether they
 * hold modified data before closing them too. ShowOwned disables the owner, and the Closed handler
 * re-enables it. Key hooks handle F11, F12, Escape and character keys, and a message filter closes
 * the side toolbox when this form is clicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Parametre;
using ObnoTor.FormFlottante;
using LoadResources;
using logger;
using VegaControl;
using utilitaires;

namespace ObnoTor
{
    /// <summary>
    /// Hides the base Opacity, Visible, Show and ShowDialog members with its own versions. Code
    /// that holds a plain Form reference still reaches the base members.
    /// </summary>
    public class VForm : ThemeForm
    {
        /// <summary>
        /// When true, the Shown handler makes the form opaque. When false, it stays transparent
        /// until ForceVisible is called.
        /// </summary>
        private bool _AutoVisible = true;
        /// <summary>
        /// Gates both keyboard hooks that forward keys to the shared CodeTouches instance.
        /// </summary>
        private bool _ActiverClavier = true;
        /// <summary>
        /// Requested opacity, kept apart from base.Opacity, which stays 0 until the form is
        /// revealed.
        /// </summary>
        double _Opacity = 1.0;

        /// <summary>
        /// Emptied by RemoveAll in the Closed handler.
        /// </summary>
        public VTooltip vToolTip = new VTooltip();


        /// <summary>
        /// Raised from the Closed handler, and only when the form still has an owner; the owner is
        /// re-enabled afterwards even if a handler throws.
        /// </summary>
        [Description("Retourne ou définit l'événement se produisant après la réactivation de la fenêtre mère")]
        [Category("Close")]
        [Browsable(true)]
        public event EventHandler ApresParentReactive;
        /// <summary>
        /// Raised during Closing with Cancel already set to true when the user refused to lose
        /// modifications; a handler can flip Cancel either way and the final value decides.
        /// </summary>
        [Description("Contrôle la fermeture de la fenêtre")]
        [Category("Close")]
        [Browsable(true)]
        public event FormClosingEventHandler ControlFermeture;
        /// <summary>
        /// Only read and written through MustBeHidden within this class.
        /// </summary>
        internal bool _MustBeHiddenWhenDisconnect = true;
        /// <summary>
        /// Static delegate field shared by every VForm; the Shown handler invokes it with the newly
        /// shown form as sender.
        /// </summary>
        public static EventHandler VFormOpening;

        /// <summary>
        /// Raised for Shift+F12 with the current form as sender.
        /// </summary>
        public static event EventHandler SupportGeneralEvent;
        /// <summary>
        /// Raised for Alt+F12 with the current form as sender, and for plain F12 with the main
        /// window as sender.
        /// </summary>
        public static event EventHandler ScreenshotGeneralEvent;
        /// <summary>
        /// When false, F12 raises nothing but the key is still consumed.
        /// </summary>
        public bool bCanBeScreenshoot = true;

        #region propriétés à exposer
        /// <summary>
        /// When false, ConstructPluginsAddons loads no addon and leaves both addon arrays empty.
        /// </summary>
        [Description("Autoriser ou non l'ajout de plugin à cette fenêtre")]
        [Category("Comportement")]
        [Browsable(true)]
        public bool AuthorizePlugin
        {
            get { return _AuthorizePlugins; }
            set { _AuthorizePlugins = value; }
        }
        bool _AuthorizePlugins = true;

        [Description("Indique si la fenêtre doit être masquée lors de la déconnexion de l'utilisateur")]
        [Category("Comportement")]
        [Browsable(true)]
        public bool MustBeHidden
        {
            get { return _MustBeHiddenWhenDisconnect; }
            set { _MustBeHiddenWhenDisconnect = value; }
        }

        /// <summary>
        /// Turns off the CodeTouches handling in ProcessKeyPreview and ProcessCmdKey; Escape
        /// closing still works.
        /// </summary>
        [Description("Active ou désactive la gestion des claviers relégendables")]
        [Category("Comportement")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool ActiverClavier
        {
            get { return _ActiverClavier; }
            set { _ActiverClavier = value; }
        }

        /// <summary>
        /// Control waiting to receive focus; each of the Activated, EnabledChanged and
        /// VisibleChanged handlers retries it until a Focus call succeeds.
        /// </summary>
        private Control _FocusControl;
        [Category("Comportement")]
        [Browsable(false)]
        public Control FocusControl
        {
            get { return _FocusControl; }
            set { _FocusControl = value; }
        }

        [Description("Active l'affichage de la fenêtre a son ouverture")]
        [Category("Comportement")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool AutoVisible
        {
            get { return _AutoVisible; }
            set { _AutoVisible = value; }
        }

        /// <summary>
        /// Filled by the Deactivate handler and cleared on close.
        /// </summary>
        private Form _DeactiveForm;
        [Browsable(false)]
        public Form DeactiveForm
        {
            get
            {
                return _DeactiveForm;
            }
        }
        #endregion

        /// <summary>
        /// Replaced by a new helper each time a toolbox opens.
        /// </summary>
        PopupWindowHelper popupWindowHelper = new PopupWindowHelper();

        /// <summary>
        /// The integrated toolbox currently shown, or null; only one is kept per form.
        /// </summary>
        private ThemeForm _Toolbox;

        /// <summary>
        /// Starting at zero opacity keeps the form invisible while it loads; the Shown handler or
        /// ForceVisible later applies the stored opacity.
        /// </summary>
        public VForm()
        {
            base.Opacity = 0;

            // The handlers are attached only at run time, so the designer never runs the closing
            // prompt, plugin loading or focus logic.
            if (Params.DesignMode == false)
            {
                Deactivate += VForm_Deactivate;
                EnabledChanged += VForm_EnabledChanged;
                Closed += VForm_Closed;
                Shown += VForm_Shown;
                Activated += VForm_Activated;
                Layout += VForm_Layout;
                VisibleChanged += VForm_VisibleChanged;
                Closing += VForm_Closing;
            }
        }

        /// <summary>
        /// Closes owned VForms depth first, then marks this form as forced so AskForCanClose and
        /// the Closing prompt no longer block it. The argument says whether this form must also
        /// call Close; the Closing handler passes false because a close is already under way.
        /// </summary>
        private void CloseWindowAndChilds(bool Closed)
        {
            // Owned VForms are copied into a list before any is closed, so closing a child does
            // not change the collection being walked.
            List<VForm> ChildForms = new List<VForm>();

            foreach (Form eForm in OwnedForms)
            {
                if (eForm is VForm)
                    ChildForms.Add((VForm)eForm);
            }

            foreach (VForm eChild in ChildForms)
                eChild.CloseWindowAndChilds(true);

            ForceClose = true;
            if (Closed)
                Close();
        }

        private void CloseWindowAndChilds()
        {
            CloseWindowAndChilds(false);
        }

        /// <summary>
        /// Attention !!! Redéfinir la méthode ContainHasBeenModified lorsque la fenêtre simple (non composition de fenêtre) est modifiée
        /// </summary>
        /// <returns></returns>
        private bool AskForCanClose()
        {
            // A forced form and, through the recursion, its forced children are treated as
            // closable without checking modifications.
            if (ForceClose)
                return true;

            foreach (Form eForm in OwnedForms)
            {
                // Any owned VForm that refuses stops the walk and makes the whole chain report
                // modified data.
                if (eForm is VForm && !((VForm)eForm).AskForCanClose())
                    return false;
            }

            return !ContainHasBeenModified();
        }

        /// <summary>
        /// Default reports no modification; override it so closing prompts the user about losing
        /// changes.
        /// </summary>
        protected virtual bool ContainHasBeenModified()
        {
            return false;
        }


        #region ISHOWN
        bool _IsShown = false;       // On utilise pour notifier certain controle que la fenetre est vraiment chargée et que l'on peu controler certains éléments (peux permettre de centrer une fenetre par exemple)
                                     // Si Form.Visible est à true pour une nouvelle fenetre, certains controle non interressé par ISHOWN sont mis à jour avec une valeur par defaut (la première fois) (commes datagrid avec Une dataview dedans)
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsShown
        {
            get
            {
                return _IsShown;
            }

        }

        bool _IsLoad = false;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsLoad
        {
            get
            {
                return _IsLoad;
            }
        }
        #endregion

        /// <summary>
        /// Values outside 0 to 1, or equal to the current one, are ignored. A valid value reaches
        /// base.Opacity only when the form is already revealed, so setting 0.8 on a hidden form
        /// keeps it hidden until Shown.
        /// </summary>
        [Description("Opacité en mode fenêtre")]
        [Category("Apparence")]
        [Browsable(true)]
        [DefaultValue("100 %")]
        [TypeConverter(typeof(TemplateObjet.PourcentageConverter))]
        public double Opacity
        {
            get { return _Opacity; }
            set
            {
                if (_Opacity != value && value >= 0 && value <= 1)
                {
                    _Opacity = value;
                    // A zero base opacity means the form is still hidden, and writing the value
                    // there would reveal it early.
                    if (base.Opacity != 0)
                        base.Opacity = value;
                }
            }
        }

        /// <summary>
        /// Reveals a form left hidden by AutoVisible false. If it is already visible,
        /// VisibleChanged is raised again so listeners such as the focus handler still run before
        /// opacity is applied.
        /// </summary>
        public void ForceVisible()
        {
            if (!Visible)
                Visible = true;
            else
                OnVisibleChanged(EventArgs.Empty);

            base.Opacity = _Opacity;
        }

        /// <summary>
        /// Reports false while the form is transparent, even if Windows considers it shown. The
        /// focus handlers use this value, so a pending focus request waits until the form is
        /// opaque.
        /// </summary>
        public new bool Visible
        {
            get
            {
                if (base.Opacity == 0)
                {
                    return false;
                }
                else
                {
                    return base.Visible;
                }
            }
            set
            {
                base.Visible = value;
            }
        }

        /// <summary>
        /// Ne pas modifier votre form en showBox, utiliser toujours un form flottant dont le parent serait celui 
        /// que vous souhaitez.
        /// </summary>
        /// <param name="myWin"></param>
        /// <returns></returns>
        [Obsolete("Utilisez VForm plutôt que Form pour vos fenêtres !", true)]
        public new System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.IWin32Window myWin)
        {
            // The Obsolete attribute with error set to true rejects calls to this overload at
            // compile time; the throw covers any call that still reaches it.
            throw new Exception("Utilisez VForm plutôt que Form !");
        }

        public System.Windows.Forms.DialogResult ShowDialog(VForm myParent)
        {
            // Addons are built before the modal loop starts; when OnLoad calls
            // ConstructPluginsAddons again, it returns early because _LoadedAddons is already set.
            ConstructPluginsAddons();
            return base.ShowDialog();
        }

        #region chargement plugin/addon
        /// <summary>
        /// In design mode neither addons nor base.OnLoad run, so Load handlers are not raised in
        /// the designer.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (Params.DesignMode == false)
            {
                if (Owner != null)
                    Owner.Cursor = Cursors.AppStarting;

                ConstructPluginsAddons();
                base.OnLoad(e);
            }
        }

        /// <summary>
        /// Entries and LoadedAddons are parallel arrays: the object at index i was created from the
        /// entry at index i.
        /// </summary>
        private PlugIns.PluginEntry[] _LoadedPluginEntries = null;
        public PlugIns.PluginEntry[] LoadedPluginEntries
        {
            get { return _LoadedPluginEntries; }
        }

        private object[] _LoadedAddons = null;
        public object[] LoadedAddons
        {
            get { return _LoadedAddons; }
        }

        /// <summary>
        /// Defaults to the namespace-qualified type name, which is the category asked from the
        /// plugin manager on a default build.
        /// </summary>
        protected virtual string GetNameForPlugin()
        {
            return this.GetType().ToString();
        }
        /// <summary>
        /// Extra categories read only on the first build; duplicates are refused by
        /// AddNameForAddPlugin.
        /// </summary>
        private List<string> _NameForAddPlugin = null;
        protected List<string> GetNameForAddPlugin()
        { 
            return _NameForAddPlugin;
        }

        /// <summary>
        /// Ajouter une catégorie de plugin qui sera visible par la fenêtre
        /// </summary>
        /// <param name="Plugin"> Nom de la catégorie du plugin</param>
        public void AddNameForAddPlugin(string Plugin) 
        {
            // The list is created lazily, so GetNameForAddPlugin returns null until a category is
            // added.
            if (_NameForAddPlugin == null)
                _NameForAddPlugin = new List<string>();

            if (!_NameForAddPlugin.Contains(Plugin))
            {
                _NameForAddPlugin.Add(Plugin);
            }
        }
        
        /// <summary>
        /// construction des plugins automatique
        /// </summary>
        /// <param name="NamePluginsAddons"> Nom de la catégorie du plugin</param>
        public void ConstructPluginsAddons(string NamePluginsAddons = "")
        {
            // A default call after any build returns at once. The finally block always leaves
            // non-null arrays, so this also holds after a build that found no manager or threw.
            // Only a named category triggers a rebuild.
            if (_LoadedAddons != null && NamePluginsAddons == "")
                return;

            try
            {
                PlugIns.PluginManager manager = null;

                // A form opened from a plugin entry uses that plugin's manager; otherwise the
                // default manager is used.
                if (PluginEntry != null)
                    manager = PluginEntry.ParentPlugin.Manager;
                else
                    manager = PlugIns.PluginManager.DefaultManager;

                if (_AuthorizePlugins && manager != null)
                {
                    // Remembers the last container found, so consecutive tabs for the same
                    // container name skip the recursive Controls.Find.
                    ConteneurTabForm CurrentConteneur = null;
                    List<PlugIns.PluginEntry> AddonEntries = new List<PlugIns.PluginEntry>();

                    //  le nom de récupération des plugins est par défaut le nom du type de la form
                    if (NamePluginsAddons == "")
                        NamePluginsAddons = GetNameForPlugin();
                    
                    AddonEntries.AddRange(manager.GetAddonsForWindow(NamePluginsAddons));

                    // liste des plugins ChildPlugins (pour afficher une catégorie de plugins spécifique à une fenêtre)
                    List<string> ListPlugins = GetNameForAddPlugin();
                    
                    // On a rebuild the entries from the earlier build are kept in front of the
                    // new category, and extra categories are read only on the first build. Only
                    // the new entries are instantiated.
                    if (_LoadedPluginEntries != null)
                    {
                        // Example: three entries are loaded and the new category returns two new
                        // ones plus one already loaded. The duplicate is dropped and the three old
                        // ones go in front, giving five entries.
                        AddonEntries.RemoveAll(entry => Array.IndexOf(_LoadedPluginEntries, entry) >= 0);
                        AddonEntries.InsertRange(0, _LoadedPluginEntries);
                    }
                    else
                    {
                        if (ListPlugins != null)
                        {
                            foreach (string sPlugins in ListPlugins)
                            {
                                AddonEntries.AddRange(manager.GetAddonsForWindow(sPlugins));
                            }
                        }
                    }

                    // Previous instances are copied into the larger array by position, so in the
                    // five-entry example indices 0 to 2 keep their objects and AddonIndex starts
                    // at 3.
                    object[] PreviousAddons = _LoadedAddons;
                    _LoadedPluginEntries = AddonEntries.ToArray();
                    _LoadedAddons = new object[_LoadedPluginEntries.Length];
                    int AddonIndex = 0;
                    if (PreviousAddons != null)
                    {
                        Array.Copy(PreviousAddons, _LoadedAddons, PreviousAddons.Length);
                        AddonIndex = PreviousAddons.Length;
                    }

                    if (_LoadedPluginEntries != null && _LoadedPluginEntries.Length > 0)
                    {
                        // Only entries from AddonIndex onward are instantiated, so addons already
                        // created are not created twice.
                        foreach (PlugIns.PluginWindowsAddon AddonEntry in AddonEntries.GetRange(AddonIndex, AddonEntries.Count - AddonIndex))
                        {
                            // Needs a public parameterless constructor on the entry's CallEntry
                            // type.
                            object objNew = Activator.CreateInstance(AddonEntry.CallEntry);
                            _LoadedAddons[AddonIndex++] = objNew;
                            if (AddonEntry is PlugIns.PluginWindowsAddonTab)
                            {
                                TabForm tabForm = (TabForm)objNew;
                                // Inactive tab forms are still created and stored in LoadedAddons
                                // but never inserted into a container.
                                if (tabForm.Actif)
                                {
                                    PlugIns.PluginWindowsAddonTab AddonTabEntry =
                                        (PlugIns.PluginWindowsAddonTab)AddonEntry;
                                    if (CurrentConteneur != null && CurrentConteneur.Name == AddonTabEntry.ContainerName)
                                    {
                                        CurrentConteneur.TabForms.Add(tabForm);
                                        tabForm.OnPluginInserted(this);
                                    }
                                    else
                                    {
                                        // Searches all descendants by name; if the first match is
                                        // not a ConteneurTabForm, the tab is left uninserted and
                                        // the cached container is unchanged.
                                        Control[] EContainers = this.Controls.Find(AddonTabEntry.ContainerName, true);
                                        if (EContainers.Length > 0 && EContainers[0] is ConteneurTabForm)
                                        {
                                            CurrentConteneur = EContainers[0] as ConteneurTabForm;
                                            CurrentConteneur.TabForms.Add(tabForm);
                                            tabForm.OnPluginInserted(this);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Guarantees both arrays are non-null even when plugins are disabled, no manager
                // exists, or instantiation throws, which also makes later default calls return
                // early.
                if (_LoadedAddons == null)
                    _LoadedAddons = new object[] { };
                if (_LoadedPluginEntries == null)
                    _LoadedPluginEntries = new PlugIns.PluginEntry[] { };
            }
        }
        #endregion

        /// <summary>
        /// Cleanup runs at most once, guarded by _Fermeture; any exception is logged rather than
        /// propagated.
        /// </summary>
        private void VForm_Closed(object sender, EventArgs e)
        {
            if (!_Fermeture)
            {
                _Fermeture = true;
                try
                {
                    if (!Parametre.Params.DesignMode)
                    {
                        Form fen = Owner;
                        if (fen != null)
                        {
                            try
                            {
                                if (ApresParentReactive != null)
                                {
                                    ApresParentReactive(this, EventArgs.Empty);
                                }
                            }
                            finally
                            {
                                // Runs in finally so an owner disabled by ShowOwned is re-enabled
                                // and activated even if an ApresParentReactive handler throws.
                                fen.Enabled = true;
                                fen.Activate();
                            }
                        }

                        // Clearing the addon arrays lets a later ConstructPluginsAddons call build
                        // again instead of returning early.
                        _LoadedAddons = null;
                        _LoadedPluginEntries = null;
                        ApresParentReactive = null;
                        Owner = null;
                        _DeactiveForm = null;

                        // Items are cleared when this is the main window or the menu is not the
                        // main window's menu. A maximized child that borrowed the main menu in the
                        // Layout handler therefore leaves it intact.
                        if (Menu != null && (WindowsManager.Manager.MainWindow == this || Menu != WindowsManager.Manager.MainWindow?.Menu)) Menu.MenuItems.Clear();

                        Menu = null;
                        vToolTip.RemoveAll();
                        _FocusControl = null;
                    }
                }
                catch (Exception ex)
                {
                    ULog.AppLog.Error(ex);
                }
            }
        }

        #region conteneur central de fenetre
        private void InitializeComponent()
        {
            this.SuspendLayout();
            ClientSize = new System.Drawing.Size(284, 261);
            Name = "VForm";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Modified data prompts the user, then ControlFermeture may override the result. Only when
        /// the final answer is to close are owned forms closed, otherwise the close is cancelled. A
        /// forced close skips all of this.
        /// </summary>
        private void VForm_Closing(object sender, CancelEventArgs e)
        {
            if(Params.DesignMode == false)
            {   
                // Undoes the busy cursor set on the owner in OnLoad, whether or not the close goes
                // through.
                if (Owner != null) Owner.Cursor = Cursors.Default;

                if (!ForceClose)
                {
                    bool bCanClose = true;
                    bCanClose = AskForCanClose();
                    if (!bCanClose)
                    {
                        // Answering Yes accepts the loss of modifications and lets the close
                        // continue.
                        if (MessageBox.Show(this, LoadPack.Translate("Vous avez modifié des données ! Si vous annulez maintenant, vous allez perdre ces modifications. Souhaitez-vous continuer ?"), LoadPack.Translate("Attention !"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                            bCanClose = true;
                    }

                    // Cancel starts true when the user kept the modifications, so ControlFermeture
                    // handlers see the current decision.
                    FormClosingEventArgs eControl = new FormClosingEventArgs(CloseReason.None, !bCanClose);
                    if (ControlFermeture != null) ControlFermeture(this, eControl);

                    bCanClose = !eControl.Cancel;

                    if (bCanClose)
                    {
                        // Owned forms are forced closed; this form is not closed again because the
                        // current close continues.
                        CloseWindowAndChilds();
                    }
                    else e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Set on the first Closed event so that cleanup never runs twice.
        /// </summary>
        bool _Fermeture = false;
        /// <summary>
        /// When true, Closing skips the modification check and prompt; set by Kill and by a parent
        /// closing its children.
        /// </summary>
        public bool ForceClose = false;
        /// <summary>
        /// One key-code handler shared by every VForm; keys are forwarded to it only when it is
        /// non-null.
        /// </summary>
        public static CodeTouches CodeTouches;
        /// <summary>
        /// For WM_CHAR messages the character in WParam goes to CodeTouches first. Returning true
        /// consumes it so no control receives the keystroke.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            if (Params.DesignMode == false)
            {
                if (_ActiverClavier && CodeTouches != null)
                {
                    if (m.Msg == 0x0102)  // WM_CHAR(&H102)
                    {
                        char ch = Convert.ToChar(((char)(int)m.WParam).ToString());
                        if (CodeTouches.PressKeys(ch))
                            return true;
                    }
                }
            }
            return base.ProcessKeyPreview(ref m);
        }

        /// <summary>
        /// Handles F12 and F11, forwards keys to CodeTouches, and closes on Escape when no
        /// CancelButton is set; other keys go to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (Params.DesignMode == false)
            {
                // Masks out the modifier bits, so Shift+F12 and Alt+F12 both match F12 and
                // ModifierKeys decides the branch.
                Keys keyCode = (Keys)(msg.WParam.ToInt32() & Convert.ToInt32(Keys.KeyCode));

                if (keyCode == Keys.F12)
                {
                    if ((ModifierKeys & Keys.Shift) != 0)
                    {
                        if (bCanBeScreenshoot && SupportGeneralEvent != null)
                        {
                            SupportGeneralEvent(this, null);
                        }

                        // Each F12 branch returns true even when no handler is attached or
                        // screenshots are disabled, so F12 never reaches the controls.
                        return true;
                    }
                    else if ((ModifierKeys & Keys.Alt) != 0)
                    {
                        if (bCanBeScreenshoot && ScreenshotGeneralEvent != null)
                        {
                            ScreenshotGeneralEvent(this, null);
                        }
                        return true;
                    }
                    else
                    {
                        // Plain F12 reports the main window as sender instead of the current form.
                        if (bCanBeScreenshoot) ScreenshotGeneralEvent?.Invoke(WindowsManager.Manager.MainWindow, null);
                        return true;
                    }
                }
                else if (keyCode == Keys.F11)
                {
                    // F11 cycles focus among visible, focusable open forms, and Shift+F11 cycles
                    // backward. Example: with three forms and this one at index 2, F11 picks index
                    // 0, and Shift+F11 from index 0 picks index 2.
                    Form frmAct = null;
                    List<Form> fComplet = new List<Form>();
                    for (int i = 0; i < Application.OpenForms.Count; i++)
                    {
                        Form eForm = Application.OpenForms[i];
                        if (eForm.Visible && eForm.CanFocus)
                            fComplet.Add(eForm);
                    }

                    int IndexOf = fComplet.IndexOf(this);
                    if (IndexOf >= 0)
                    {
                        if ((ModifierKeys & Keys.Shift) != 0)
                        {
                            if (IndexOf > 0)
                                frmAct = fComplet[IndexOf - 1];
                            else
                                frmAct = fComplet[fComplet.Count - 1];
                        }
                        else
                        {
                            if (IndexOf < fComplet.Count - 1)
                                frmAct = fComplet[IndexOf + 1];
                            else
                                frmAct = fComplet[0];
                        }
                    }
                    else if (fComplet.Count > 0)
                        frmAct = fComplet[0];

                    if (frmAct != null)
                    {
                        // A minimized target is restored first so the focused window can be seen.
                        if (frmAct.WindowState == FormWindowState.Minimized)
                            frmAct.WindowState = FormWindowState.Normal;

                        frmAct.Focus();
                    }
                }

                // Runs after the F11 handling, so an F11 press can also reach CodeTouches; a key
                // it accepts is consumed.
                if (!Params.DesignMode && CodeTouches != null && _ActiverClavier && CodeTouches.PressKeys((char)keyData))
                {
                    return true;
                }
                else
                {
                    // Escape closes the form only when no CancelButton is set, leaving Escape to
                    // the CancelButton when one exists.
                    if (keyCode == Keys.Escape && CancelButton == null)
                    {
                        Close();
                        return true;
                    }
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Closes the form without the modification prompt or the ControlFermeture check.
        /// </summary>
        public void Kill()
        {
            ForceClose = true;
            Close();
        }

        /// <summary>
        /// Disables the owner while this form is open modelessly; the Closed handler re-enables and
        /// activates it.
        /// </summary>
        public virtual void ShowOwned()
        {
            if (Owner != null) Owner.Enabled = false;
            Show();
        }
        /// <summary>
        /// Sets the owner before disabling it so the Closed handler can find and re-enable it.
        /// </summary>
        public virtual void ShowOwned(Form Owner)
        {
            this.Owner = Owner;
            if (this.Owner != null) this.Owner.Enabled = false;
            Show();
        }
        /// <summary>
        /// Declared virtual so subclasses can change how the form is shown.
        /// </summary>
        public virtual new void Show()
        {
            base.Show();
        }
        public virtual new void Show(IWin32Window Owner)
        {
            base.Show(Owner);
        }
        public virtual new System.Windows.Forms.DialogResult ShowDialog()
        {
            return base.ShowDialog();
        }

        /// <summary>
        /// Returns the control that currently has focus by walking down from each top-level child,
        /// or null when no control in the form is focused.
        /// </summary>
        public Control GetChildFocus()
        {
            foreach (Control ctrl in this.Controls)
            {
                Control ctrlFocus = GetChildFocus(ctrl);
                if (ctrlFocus != null)
                    return ctrlFocus;
            }
            return null;
        }

        /// <summary>
        /// Depth-first walk that only enters children whose ContainsFocus is true, so branches
        /// without the focus are skipped.
        /// </summary>
        public Control GetChildFocus(Control Control)
        {
            if (Control.Focused)
                return Control;
            else
            {
                foreach (Control ctrl in Control.Controls)
                {
                    if (ctrl.Focused)
                        return ctrl;
                    else
                    {
                        if (ctrl.ContainsFocus)
                        {
                            Control ctrlFocus = GetChildFocus(ctrl);
                            if (ctrlFocus != null)
                                return ctrlFocus;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Sets IsShown, reveals the form when AutoVisible is on, resets the owner's busy cursor,
        /// then raises the static VFormOpening.
        /// </summary>
        private void VForm_Shown(object sender, EventArgs e)
        {
            _IsShown = true;

            if (_AutoVisible)
            {
                base.Opacity = _Opacity;
                // A form shown minimized is switched to Normal and back to Minimized after its
                // opacity is set.
                if (WindowState == FormWindowState.Minimized)
                {
                    WindowState = FormWindowState.Normal;
                    WindowState = FormWindowState.Minimized;
                }
            }

            if (Owner != null) Owner.Cursor = Cursors.Default;

            if (VFormOpening != null) VFormOpening(this, EventArgs.Empty);
        }
 
        /// <summary>
        /// Retries the pending focus request; the request is dropped only once Focus reports
        /// success.
        /// </summary>
        private void VForm_Activated(object sender, EventArgs e)
        {
            if (_FocusControl != null && this.Enabled && Visible)
            {
                if (_FocusControl.Focus())
                    _FocusControl = null;
            }
        }

        /// <summary>
        /// Same pending-focus retry as on activation, for a form that becomes enabled again, for
        /// example after an owned form closes.
        /// </summary>
        private void VForm_EnabledChanged(object sender, EventArgs e)
        {
            if (_FocusControl != null && this.Enabled && Visible)
            {
                if (_FocusControl.Focus())
                    _FocusControl = null;
            }
        }

        /// <summary>
        /// Same pending-focus retry, so a control chosen before the form became visible gets focus
        /// on display.
        /// </summary>
        private void VForm_VisibleChanged(object sender, EventArgs e)
        {
            if (_FocusControl != null && this.Enabled && Visible)
            {
                if (_FocusControl.Focus())
                    _FocusControl = null;
            }
        }

        /// <summary>
        /// Casts the current menu, so it returns null when there is no menu and throws when Menu
        /// holds another type.
        /// </summary>
        public virtual VMainMenu MainMenu
        {
            get { return (VMainMenu)this.Menu; }
        }
         
        // ceci est provisoire (avant le stockage des States par WinForm) : gestion du child
        private void VForm_Layout(object sender, LayoutEventArgs e)
        {
            // Reacts only to bounds changes of this form itself, not of its child controls.
            if (e.AffectedProperty != null && e.AffectedProperty.ToLower() == "bounds" && e.AffectedControl == this)
            {
                if (WindowsManager.Manager.MainWindow != this)
                {
                    // A maximized child borrows the main window's menu, and leaving the maximized
                    // state drops it again.
                    if (WindowState == FormWindowState.Maximized && Menu == null)
                        Menu = ((VForm)WindowsManager.Manager.MainWindow).MainMenu;
                    else if (WindowState != FormWindowState.Maximized)
                        Menu = null;

                    // For forms that are not floating windows, minimizing hides the chain of
                    // owners up to the main window and restoring shows it again.
                    if (this is VFormFlottante == false)
                    {
                        if (WindowState == FormWindowState.Minimized)
                        {
                            _ControlVisible(Owner, false);
                        }
                        else
                        {
                            _ControlVisible(Owner, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks up the Owner chain setting visibility, stopping at null or at the main window,
        /// which is never hidden.
        /// </summary>
        private void _ControlVisible(Form Parent, bool Visible)
        {
            if (Parent != null && Parent != WindowsManager.Manager.MainWindow)
            {
                Parent.Visible = Visible;
                _ControlVisible(Parent.Owner, Visible);
            }
        }

        /// <summary>
        /// Records whatever Form.ActiveForm returns at deactivation time, exposed through
        /// DeactiveForm.
        /// </summary>
        private void VForm_Deactivate(object sender, EventArgs e)
        {
            _DeactiveForm = Form.ActiveForm;
        }

        /// <summary>
        /// Moves focus forward, as Tab would.
        /// </summary>
        public void ProcessTabKey()
        {
            ProcessTabKey(true);
        }

        /// <summary>
        /// Closes whichever toolbox is open.
        /// </summary>
        public void CloseIntegratedToolbox(string toolboxName = null)
        {
            CloseIntegratedToolboxReal();
        }

        /// <summary>
        /// Closes the toolbox only if it is still alive, then drops the reference in every case.
        /// </summary>
        void CloseIntegratedToolboxReal()
        {
            if (_Toolbox != null && !_Toolbox.IsDisposed)
            {
                _Toolbox.Close();
            }

            _Toolbox = null;
        }

        /// <summary>
        /// Receives the control already in the toolbox, or null, and returns the control to
        /// display; returning the same control keeps it.
        /// </summary>
        public delegate Control OpenToolboxControlEventHandler(Control existingControl);

        /// <summary>
        /// Called with the displayed control after the toolbox is laid out, so its fields can be
        /// filled.
        /// </summary>
        public delegate void OpenToolboxUpdateControlEventHandler(Control ctrl);

        /// <summary>
        /// Ouvre une toolbox intégrée à la fenêtre en cours
        /// </summary>
        /// <param name="toolboxName">Nom de la toolbox (titre)</param>
        /// <param name="onControlCallback">Callback quand on ouvre la form de la toolbox, et qu'on l'ajoute, pour que la fenêtre
        /// chargée soit charpentée par la fenêtre d'apellant (la font utilisée est ainsi celle de la fen. d'appelant)</param>
        public void OpenIntegratedToolbox(string toolboxName, OpenToolboxControlEventHandler onControlCallback,
             OpenToolboxUpdateControlEventHandler onUpdateCallback = null )
        {
            const bool  __TOOLBOX_NEAR_MOUSE = true;

            // Extra width added around the content panel; panel width is the content width plus
            // this value.
            int dockHeight = 8;
            
            Panel panel = null;
            Panel mainPanel = null;

            ThemeForm newToolbox = new ThemeForm();
            newToolbox.SauvePos = false;
            newToolbox.FormBorderStyle = FormBorderStyle.None;
            newToolbox.ControlBox = false;
            newToolbox.MaximizeBox = false;
            newToolbox.ShowIcon = false;
            newToolbox.ShowInTaskbar = false;
            newToolbox.Text = "";
            newToolbox.StartPosition = FormStartPosition.Manual;
            newToolbox.SauvePos = false;

            panel = new VPanel();
            panel.Name = "ITOOLBOX_0";
            panel.Visible = false;
            panel.BackColor = SystemColors.Control;
            panel.Dock = DockStyle.Right;

            mainPanel = new VPanelTools();

            mainPanel.Dock = DockStyle.Right;
            mainPanel.AutoScroll = true;
            panel.Controls.Add(mainPanel);

            // titre (se désactive si pas de titre
            VPanelTools panelHaut = new VPanelTools();
            // The title bar is 40 pixels high, which is why the control's Top is 40 when a title
            // is shown.
            panelHaut.Height = 40;
            panelHaut.Dock = DockStyle.Top;
            VLabel lTitre = new VLabel();
            lTitre.ForeColor = Color.White; lTitre.ColorFix = true;
            lTitre.Text = toolboxName;
            lTitre.Font = new Font(CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre,
                FontStyle.Bold);
            lTitre.TextAlign = ContentAlignment.MiddleCenter;
            lTitre.Dock = DockStyle.Fill;
            // An empty name hides the title bar and never adds it to the panel.
            if (toolboxName == "")
            {
                panelHaut.Visible = false;
                lTitre.Visible = false;
            }
            else
            {
                panelHaut.Visible = true;
                lTitre.Visible = true;
                panelHaut.Controls.Add(lTitre);
                mainPanel.Controls.Add(panelHaut);
            }
            
            // Uses the screen under the mouse, so the toolbox opens on the monitor the user is
            // working on.
            Screen screen = Screen.FromPoint(Control.MousePosition);

            // first, enqueue a test view, which will call the method to dynamically create
            // the view for us
            Control ctrlTest = null;
            mainPanel = panel.Controls[0] as Panel;
            // On this freshly built panel only the title bar can be present, so the count is at
            // most one and the callback receives null.
            if (mainPanel.Controls.Count > 1)
            { 
                ctrlTest = mainPanel.Controls[1];
            }
            Control ctrl = onControlCallback(ctrlTest);
            if (ctrl != ctrlTest)
            {
                if (mainPanel.Controls.Count > 1)
                {
                    mainPanel.Controls.RemoveAt(1);
                }
                if (ctrl != null)
                {
                    // Example: a 300-pixel control gives a content panel of 332 (16 on each side)
                    // and an outer panel of 340.
                    mainPanel.Width = ctrl.Width + 32;
                    panel.Width = mainPanel.Width + dockHeight;
                    ctrl.Left = 16;

                    if (toolboxName == "")
                    {
                        ctrl.Top = 0; 
                    }
                    else
                    {
                        ctrl.Top = 40;
                    }
                    
                    mainPanel.Controls.Add(ctrl);
                    // Stretches the control to the bottom of the working area below the title, for
                    // example 1040 pixels tall on a 1080 working area with a title.
                    ctrl.Height = screen.WorkingArea.Height - ctrl.Top;
                    newToolbox.NomDeSauveGarde = ctrl.GetType().ToString();
                 }
            }
             
            // The window width is capped at the working-area width.
            newToolbox.Width = ( screen.WorkingArea.Width <= panel.Width ? screen.WorkingArea.Width : panel.Width );
            newToolbox.Height = screen.WorkingArea.Height;
            newToolbox.Controls.Add(panel);
            panel.Dock = DockStyle.Fill;           

            // cool, the view is there but we need to fill in the datafields
            // for the sake of simplicity here, in each view we will not actually do anything when
            // the callback gets called after the view is sure to be present, but
            // we could do something if required
            if (onUpdateCallback != null)
            {
                onUpdateCallback(ctrl);
            }

            // Defaults to the right edge: with a 1920-pixel working area at X 0 and a 340-pixel
            // toolbox, x is 1580.
            Point loc = new Point(screen.WorkingArea.Width - newToolbox.Width + screen.WorkingArea.X, screen.WorkingArea.Y);
            int mouseX = Control.MousePosition.X - screen.WorkingArea.X;

            if (mouseX > screen.WorkingArea.Width / 2)
            {
                // dock right
                panel.Dock = DockStyle.Right;
            }

            // Compares the mouse offset on its screen with half of this form's width to choose the
            // docking side.
            panel.Dock = (mouseX < this.Width / 2) ? DockStyle.Left : DockStyle.Right;
            mainPanel.Dock = panel.Dock;

            // dock stuff, otherwise just open it next to mouse
            if (panel.Dock == DockStyle.Left)
            {
                // Left docking moves the window to the left edge of the working area.
                loc = new Point(screen.WorkingArea.X, screen.WorkingArea.Y);
            }

            panel.Visible = true;
            panel.Focus();

            newToolbox.Location = loc;
            
            // Any previous toolbox is closed before the new one is recorded, so only one stays
            // open.
            CloseIntegratedToolboxReal();
            _Toolbox = newToolbox;

            newToolbox.Owner = this;
            popupWindowHelper = new PopupWindowHelper();
            // AutoClose off means the popup stays open until CloseIntegratedToolbox, a click on
            // this form, or a new toolbox closes it.
            popupWindowHelper.AutoClose = false;
            popupWindowHelper.ShowPopup(this, newToolbox, loc);
        }

        #region Capture descente souris
        /// <summary>
        /// Standard Win32 button-down message codes for the client area and, in the NC versions,
        /// the non-client area.
        /// </summary>
        const UInt32 WM_LBUTTONDOWN = 0x0201;
        const UInt32 WM_RBUTTONDOWN = 0x0204;
        const UInt32 WM_MBUTTONDOWN = 0x0207;
        const UInt32 WM_NCLBUTTONDOWN = 0xA1;
        const UInt32 WM_NCRBUTTONDOWN = 0xA4;
        const UInt32 WM_NCMBUTTONDOWN = 0xA7;

        /// <summary>
        /// While a toolbox is open, any mouse button press is checked by OnMouseDown. The base
        /// result is returned unchanged, so the click itself is never swallowed.
        /// </summary>
        public override bool PreFilterMessage(ref Message m)
        {
            bool bResult = base.PreFilterMessage(ref m);
            if (bResult == false && _Toolbox != null && _Toolbox.IsDisposed == false)
            {
                switch (m.Msg)
                {
                    case (int)WM_LBUTTONDOWN:
                    case (int)WM_RBUTTONDOWN:
                    case (int)WM_MBUTTONDOWN:
                    case (int)WM_NCLBUTTONDOWN:
                    case (int)WM_NCRBUTTONDOWN:
                    case (int)WM_NCMBUTTONDOWN:
                        //Le bon workaround serait de faire une custom WndProc. 
                        //Comme on gère seulement la notion de click or close, on peut se permettre de dégueuler...
                        OnMouseDown();
                        break;
                }
            }
            return bResult;
        }
        /// <summary>
        /// Closes the toolbox only when this form holds focus and the cursor is inside its bounds,
        /// both in screen coordinates; clicks elsewhere leave it open.
        /// </summary>
        private void OnMouseDown()
        {
            System.Drawing.Point MousePos = Cursor.Position;

            if (this.ContainsFocus)
            {
                if (this.Bounds.Contains(MousePos))
                {
                    CloseIntegratedToolboxReal();
                }
            }
        }
        #endregion
    }
}

/*
 * A Windows Forms base window that paints a plain themed background with optional border marks,
 * restores and saves its bounds in per-user XML settings, and can block user input. On Load,
 * LoadPosForm reads the UserConfortXML stored under NomDeSauveGarde, places the window, raises
 * ApresLectureXml and calls UpdateIU. On FormClosed, SauvePosForm raises AvantSauvegardXml and
 * writes the bounds back. While any object is registered through IncInterface, the message filter
 * discards keyboard and mouse input aimed at this form, unless it is the main window.
 * ProcessCmdKey turns Ctrl+Alt+digit into focus jumps and can turn Enter into Tab.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObnoTor
{
    public class ThemeForm : System.Windows.Forms.Form, PlugIns.IPluggable, System.Windows.Forms.IMessageFilter, TemplateObjet.IUpdateIU, TemplateObjet.IUserConfort
    {
        /// <summary>
        /// Static, so shared by every ThemeForm. OnPaint frames the form in red when Isolation is
        /// set, otherwise in blue when ModeEcole is set.
        /// </summary>
        public static bool Isolation;
        public static bool ModeEcole;
        /// <summary>
        /// Computed once per process by the first constructor; OsBar records that Bar has already
        /// been computed.
        /// </summary>
        private static bool Bar;
        private static bool OsBar;
        public Object ParamPlug;
        /// <summary>
        /// Key under which the settings are stored. When it is empty, LoadPosForm fills it with the
        /// type name followed by Name.
        /// </summary>
        private String _NomDeSauveGarde = "";
        private bool _SauvegarderPosition = true;
        private Brush _ThemeBrush;
        private Color oldBackColor = Color.Empty;
        private Color oldBackColor2 = Color.Empty;
        private Rectangle oldDisplayRectangle = new Rectangle(0, 0, 0, 0);
        private bool _EnterTab;
        private bool _Metro;
        protected TemplateObjet.UserConfortXML _UserConfortXML;
        private PlugIns.PluginEntry _PluginEntry;
        private Color _BackColorLinearGradient = SystemColors.ControlLightLight;
        private Boolean _DegradeActif = true;
        private Boolean _BarTitreActif = true;
        /// <summary>
        /// Objects currently disabling input. While the set is not empty, PreFilterMessage discards
        /// input. Being a set, an object counts once however often it is added.
        /// </summary>
        private HashSet<Object> _DesactiveInterface = new HashSet<Object>();
        private readonly Object _DesactiveMutex = new Object();
        /// <summary>
        /// Permits one save per load. LoadPosForm sets it to true and SauvePosForm clears it, so an
        /// explicit SauvePosForm followed by FormClosed writes only once.
        /// </summary>
        private bool _ControlSauve = true;
        /// <summary>
        /// PreFilterMessage tests ranges rather than single values: 0x100 to 0x107 covers the key
        /// and character messages, and 0x201 to 0x209 covers the left, right and middle button
        /// messages.
        /// </summary>
        const int WM_KEYDOWN = 0x100;
        const int WM_KEYUP = 0x101;
        const int WM_CHAR = 0x102;
        const int WM_LBUTTONDOWN = 0x201;
        const int WM_LBUTTONUP = 0x202;
        const int WM_LBUTTONDBLCLK = 0x203;
        const int WM_RBUTTONDOWN = 0x204;
        const int WM_RBUTTONUP = 0x205;
        const int WM_RBUTTONDBLCLK = 0x206;
        const int WM_MBUTTONDOWN = 0x207;
        const int WM_MBUTTONUP = 0x208;
        const int WM_MBUTTONDBLCLK = 0x209;
        const int WM_SYSCHAR = 0x0106;
        const int WM_SYSDEADCHAR = 0x0107;
        const int WM_SYSKEYDOWN = 0x0104;
        const int WM_SYSKEYUP = 0x105;
        const int WM_DEADCHAR = 0x103;
        const int WM_PARENTNOTIFY = 0x210;
        /// <summary>
        /// Profile number whose settings were loaded; it stays null until the first LoadPosForm.
        /// The theme handler, LoadPosForm and SauvePosForm compare it with the current user's
        /// profile.
        /// </summary>
        internal string _No_Profil;

        /// <summary>
        /// This is a count, not a flag: any value above zero makes PreFilterMessage block input.
        /// </summary>
        public int DesactiveInterface
        {
            get { return _DesactiveInterface.Count; }
        }

        /// <summary>
        /// Adding an object that is already registered changes nothing, so a single DecInterface
        /// with that object undoes it.
        /// </summary>
        public void IncInterface(object o)
        {
            lock (_DesactiveInterface)
            {
                if (!_DesactiveInterface.Contains(o))
                    _DesactiveInterface.Add(o);
            }
        }

        /// <summary>
        /// Removing an object that was never registered is silently ignored.
        /// </summary>
        public void DecInterface(object o)
        {
            lock (_DesactiveInterface)
            {
                if (_DesactiveInterface.Contains(o))
                    _DesactiveInterface.Remove(o);
            }
        }

        [System.ComponentModel.Description("Active le dégrade dans la fenêtre")]
        [System.ComponentModel.Category("ThemeForm")]
        [System.ComponentModel.Browsable(true)]
        [DefaultValue(true)]
        public System.Boolean DegradeActif
        {
            get { return _DegradeActif; }
            set { _DegradeActif = value; }
        }
        [System.ComponentModel.Description("Defibnit si le fenêtre est de style metro")]
        [System.ComponentModel.Category("ThemeForm")]
        [System.ComponentModel.Browsable(true)]
        [DefaultValue(false)]
        public System.Boolean Metro
        {
            get { return _Metro; }
            set { _Metro = value; }
        }

        [System.ComponentModel.Description("Convertire la touche entre en Tab")]
        [System.ComponentModel.Category("ThemeForm")]
        [System.ComponentModel.Browsable(true)]
        [DefaultValue(false)]
        public System.Boolean EnterTab
        {
            get { return _EnterTab; }
            set { _EnterTab = value; }
        }

        [System.ComponentModel.Description("Active la barre sous le titre")]
        [System.ComponentModel.Category("ThemeForm")]
        [System.ComponentModel.Browsable(true)]
        [DefaultValue(true)]
        public System.Boolean BarTitreActif
        {
            get { return _BarTitreActif; }
            set { _BarTitreActif = value; }
        }

        [System.ComponentModel.Description("Seconde couleur de fond")]
        [System.ComponentModel.Category("ThemeForm")]
        [System.ComponentModel.Browsable(true)]
        public System.Drawing.Color BackColorLinearGradient
        {
            get { return _BackColorLinearGradient; }
            set
            {
                // Invalidate makes the new colour take effect on the next paint.
                _BackColorLinearGradient = value;
                Invalidate();
            }
        }

        /// <summary>
        /// When this event has a handler, its PassTab result decides whether Enter becomes Tab, and
        /// EnterTab is then ignored.
        /// </summary>
        public event EventHandler<EventArgsThemeForm> EvEnterPrincipal;
        public class EventArgsThemeForm : System.EventArgs
        {
            public bool PassTab;
        }

        [System.ComponentModel.Description(" Retourne ou définit le nom que porte la fenêtre dans le systeme de sauvegarde Xml")]
        [System.ComponentModel.Category("Comportement")]
        [System.ComponentModel.Browsable(true)]
        [DefaultValue("")]
        public System.String NomDeSauveGarde
        {
            get { return _NomDeSauveGarde; }
            set { _NomDeSauveGarde = value; }
        }
        [System.ComponentModel.Description("Retourne ou définit si la fenêtre sauvegarde et restaure sa position")]
        [System.ComponentModel.Category("Comportement")]
        [System.ComponentModel.Browsable(true)]
        [DefaultValue(true)]
        public System.Boolean SauvePos
        {
            // When false, LoadPosForm skips restoring bounds and SauvePosForm skips recording
            // them, but the settings XML is still saved.
            get { return _SauvegarderPosition; }
            set
            {
                if (_SauvegarderPosition != value)
                {
                    _SauvegarderPosition = value;
                }
            }
        }
        public event System.EventHandler EvPlugIn;
        [System.ComponentModel.Description("Retourne ou définit l'événement se produisant après la lecture du fichier Xml")]
        [System.ComponentModel.Category("Xml")]
        [System.ComponentModel.Browsable(true)]
        public event System.EventHandler ApresLectureXml;
        [System.ComponentModel.Description("Retourne ou définit l'événement se produisant avant la sauvegard du fichier Xml")]
        [System.ComponentModel.Category("Xml")]
        [System.ComponentModel.Browsable(true)]
        public event System.EventHandler AvantSauvegardXml;
        public ThemeForm()
        {
            // UserPaint with AllPaintingInWmPaint and double buffering means OnPaintBackground and
            // OnPaint draw the whole surface in one buffered WM_PAINT pass.
            SetStyle(ControlStyles.ContainerControl | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            // In design mode no theme or colour handlers are attached; FormClosed removes the
            // theme handler under the same test.
            if (Parametre.Params.DesignMode == false)
            {
                Parametre.Params.ModificationTheme += new System.EventHandler(Theme_ModificationTheme);
                SystemColorsChanged += new EventHandler(ThemeForm_SystemColorsChanged);
            }
            // The filter is registered application-wide, so PreFilterMessage sees messages for
            // every window; FormClosed unregisters it.
            System.Windows.Forms.Application.AddMessageFilter(this);
            if (!OsBar)
            {
                // Major plus minor/10 compared with 6.2: version 6.1 gives 6.1, so Bar is true;
                // 6.2 gives 6.2 and 10.0 gives 10.0, so Bar is false. Bar enables the etched line
                // in OnPaint.
                Bar = ((decimal)Environment.OSVersion.Version.Major + (decimal)Environment.OSVersion.Version.Minor / 10 < (decimal)6.2);
                OsBar = true;
            }
            Padding = new System.Windows.Forms.Padding(2);
        }
      
        private void Theme_ModificationTheme(object sender, EventArgs r_Arg)
        {
            if (IsDisposed == false)
            {
                // Forms loaded for another profile are left alone, and nothing happens before
                // LoadPosForm has loaded _UserConfortXML.
                if (_No_Profil == null || _No_Profil == Parametre.CurrentUser.Params.No_Profil)
                {
                    if (_UserConfortXML != null)
                    {
                        if (Menu != null)
                        {
                            // Setting Menu to null and then back to the same MainMenu sets the
                            // menu bar on the window again under the new theme.
                            MainMenu z_m = Menu;
                            Menu = null;
                            Menu = z_m;
                        }
                        UpdateIU(_UserConfortXML.UserConfort);
                        Refresh();
                    }
                }

            }
        }

        public TemplateObjet.UserConfort UserConfort
        {
            get
            {
                // Null until LoadPosForm has run.
                if (_UserConfortXML == null) return null;
                return _UserConfortXML.UserConfort;
            }
        }

        /// <summary>
        /// The gradient flag, background colour and font come from the current user's theme, not
        /// from the argument. The argument is only passed on, with this form, to
        /// VegaControl.VUserControl.IUpDateIUControl. The method is virtual so derived forms can
        /// apply more.
        /// </summary>
        public virtual void UpdateIU(TemplateObjet.UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode)
            {
                return;
            }
            _DegradeActif = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsDegrade;
            BackColor = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurfond1;
            Font = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre;
            VegaControl.VUserControl.IUpDateIUControl(this, UserConfort);
        }

        /// <summary>
        /// StartPosition Manual lets LoadPosForm's SetBounds decide the placement. The Load, Resize
        /// and FormClosed handlers wired here drive loading, repainting and saving.
        /// </summary>
        private void InitializeComponent()
        {
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            DoubleBuffered = true;
            Name = "ThemeForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "ThemeForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ThemeForm_FormClosed);
            this.Resize += new EventHandler(this.ThemeForm_Resize);
            this.Load += new System.EventHandler(this.ThemeForm_Load);
        }



        ~ThemeForm()
        {
            if (_ThemeBrush != null)
                _ThemeBrush.Dispose();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Draws an etched edge along the top 2 pixels under the title bar, only when
            // BarTitreActif is set and Bar was computed true.
            if (_BarTitreActif && Bar)
            {
                System.Windows.Forms.ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(0, 0, Width, 2), Border3DStyle.Etched, Border3DSide.Top);
            }
            if (Isolation || ModeEcole)
            {
                // The clip rectangle is shrunk by one pixel so its right and bottom edges fall
                // inside the drawable area; the 4-pixel pen straddles that outline.
                Rectangle R = e.ClipRectangle;
                R.Height--;
                R.Width--;
                e.Graphics.DrawRectangle(new Pen(Isolation ? Color.Red : Color.Blue, 4), R);
            }
        }
        /// <summary>
        /// In design mode the base background is used. Otherwise the clip area is filled with the
        /// parent's BackColor, or with the theme's first background colour for a top-level form.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (Parametre.Params.DesignMode)
            {
                base.OnPaintBackground(e);
                return;
            }
            // Empty clip areas, and those with a negative origin, are not painted.
            if (e.ClipRectangle.Width <= 0 || e.ClipRectangle.Height <= 0 || e.ClipRectangle.X < 0 || e.ClipRectangle.Y < 0)
                return;
            if (Parent != null)
                e.Graphics.FillRectangle(new System.Drawing.SolidBrush(Parent.BackColor), e.ClipRectangle);
            else
                e.Graphics.FillRectangle(new System.Drawing.SolidBrush(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurfond1), e.ClipRectangle);
        }

        private void ThemeForm_SystemColorsChanged(object sender, EventArgs e)
        {
            // Refreshes the cached theme-active state before repainting, so the redraw uses the
            // new system colours.
            utilitaires.ThemeRoutines.ActualiseIsThemeActive();
            Invalidate();
        }
        public PlugIns.PluginEntry PluginEntry
        {
            get { return _PluginEntry; }
        }
        /// <summary>
        /// Stores the plug-in entry and parameter, opens the form through WindowsManager, takes a
        /// 16-pixel icon from a menu entry when it has one, then raises EvPlugIn.
        /// </summary>
        public virtual void RunPlug(PlugIns.PluginEntry Options, object Param)
        {
            _PluginEntry = Options;
            ParamPlug = Param;
            WindowsManager.Manager.Open(null, this);
            // The is test also excludes a null entry.
            if (_PluginEntry != null && _PluginEntry is PluginMenuEntry && (_PluginEntry as PluginMenuEntry).pIcon != null)
            {
                Bitmap Ico = (Bitmap)(_PluginEntry as PluginMenuEntry).pIcon.GetImage(16);
                if (Ico != null)
                    Icon = Icon.FromHandle(Ico.GetHicon());
            }
            if (EvPlugIn != null)
                EvPlugIn(this, EventArgs.Empty);
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.Alt | Keys.NumPad0) ||
               keyData == (Keys.Control | Keys.Alt | Keys.NumPad1) ||
               keyData == (Keys.Control | Keys.Alt | Keys.NumPad2) ||
               keyData == (Keys.Control | Keys.Alt | Keys.NumPad3) ||
               keyData == (Keys.Control | Keys.Alt | Keys.NumPad4) ||
               keyData == (Keys.Control | Keys.Alt | Keys.NumPad5) ||
               keyData == (Keys.Control | Keys.Alt | Keys.NumPad6) ||
               keyData == (Keys.Control | Keys.Alt | Keys.NumPad7) ||
               keyData == (Keys.Control | Keys.Alt | Keys.NumPad8) ||
               keyData == (Keys.Control | Keys.Alt | Keys.NumPad9) ||
               keyData == (Keys.Control | Keys.Alt | Keys.D0) ||
               keyData == (Keys.Control | Keys.Alt | Keys.D1) ||
               keyData == (Keys.Control | Keys.Alt | Keys.D2) ||
               keyData == (Keys.Control | Keys.Alt | Keys.D3) ||
               keyData == (Keys.Control | Keys.Alt | Keys.D4) ||
               keyData == (Keys.Control | Keys.Alt | Keys.D5) ||
               keyData == (Keys.Control | Keys.Alt | Keys.D6) ||
               keyData == (Keys.Control | Keys.Alt | Keys.D7) ||
               keyData == (Keys.Control | Keys.Alt | Keys.D8) ||
               keyData == (Keys.Control | Keys.Alt | Keys.D9))
            {
                // Both the top-row 0 and NumPad0 map to 10, so Ctrl+Alt+0 selects the tenth
                // matching control; 1 to 9 select the first to ninth.
                int i = 0;
                switch (keyData)
                {
                    case Keys.Control | Keys.Alt | Keys.D0: i = 10; break;
                    case Keys.Control | Keys.Alt | Keys.D1: i = 1; break;
                    case Keys.Control | Keys.Alt | Keys.D2: i = 2; break;
                    case Keys.Control | Keys.Alt | Keys.D3: i = 3; break;
                    case Keys.Control | Keys.Alt | Keys.D4: i = 4; break;
                    case Keys.Control | Keys.Alt | Keys.D5: i = 5; break;
                    case Keys.Control | Keys.Alt | Keys.D6: i = 6; break;
                    case Keys.Control | Keys.Alt | Keys.D7: i = 7; break;
                    case Keys.Control | Keys.Alt | Keys.D8: i = 8; break;
                    case Keys.Control | Keys.Alt | Keys.D9: i = 9; break;
                    case Keys.Control | Keys.Alt | Keys.NumPad0: i = 10; break;
                    case Keys.Control | Keys.Alt | Keys.NumPad1: i = 1; break;
                    case Keys.Control | Keys.Alt | Keys.NumPad2: i = 2; break;
                    case Keys.Control | Keys.Alt | Keys.NumPad3: i = 3; break;
                    case Keys.Control | Keys.Alt | Keys.NumPad4: i = 4; break;
                    case Keys.Control | Keys.Alt | Keys.NumPad5: i = 5; break;
                    case Keys.Control | Keys.Alt | Keys.NumPad6: i = 6; break;
                    case Keys.Control | Keys.Alt | Keys.NumPad7: i = 7; break;
                    case Keys.Control | Keys.Alt | Keys.NumPad8: i = 8; break;
                    case Keys.Control | Keys.Alt | Keys.NumPad9: i = 9; break;
                }
                // j counts matching controls during the search. It equals i only if the i-th
                // control was found and focused; then the key is consumed, otherwise it falls
                // through to base handling.
                int j = 0;
                _RechercheControlAlt(this, ref j, i);
                if (j == i) return true;
            }
            else if (keyData == Keys.Enter)
            {
                // When Enter arrives with exactly this LParam, it becomes Tab at once, before
                // EvEnterPrincipal or EnterTab are consulted. Flush first processes any pending
                // SendKeys input.
                if (msg.LParam.ToInt64() == 18612225)
                {
                    System.Windows.Forms.SendKeys.Flush();
                    System.Windows.Forms.SendKeys.Send("{TAB}");
                    return true;
                }
                // Enter with this other LParam is consumed and does nothing.
                if (msg.LParam.ToInt64() == 1092354049)
                {

                    return true;
                }
                // A subscribed EvEnterPrincipal takes precedence over the EnterTab property.
                if (this.EvEnterPrincipal != null)
                {
                    EventArgsThemeForm Ev = new EventArgsThemeForm();
                    this.EvEnterPrincipal(this, Ev);
                    if (Ev.PassTab)
                    {
                        System.Windows.Forms.SendKeys.Send("{TAB}");
                        return true;
                    }
                }
                else
                {
                    if (_EnterTab)
                    {
                        System.Windows.Forms.SendKeys.Send("{TAB}");
                        return true;
                    }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Depth-first walk over visible controls in Controls order. It counts multiline TextBoxes
        /// and instances of Listes.BListView, the type being looked up by name in the Listes
        /// assembly. When the count reaches Number, that control gets focus and the walk stops.
        /// Hidden controls are skipped together with their children. Example with Number 2: a
        /// multiline box counts 1, a panel is not counted but is searched, and a list inside it
        /// counts 2 and is focused.
        /// </summary>
        private void _RechercheControlAlt(Control ControlParent, ref int Cpt, int Number)
        {
            Type z_T = Type.GetType("Listes.BListView, Listes");
            foreach (Control C in ControlParent.Controls)
            {
                if (C.Visible)
                {
                    if (C is TextBox && (C as TextBox).Multiline) Cpt++;
                    if (z_T.IsInstanceOfType(C)) Cpt++;
                    if (Cpt == Number)
                    {
                        C.Focus();
                        return;
                    }
                    _RechercheControlAlt(C, ref Cpt, Number);
                    // Stops the outer loop once a nested call has reached the target.
                    if (Cpt == Number) return;
                }
            }
        }
        private void ThemeForm_Load(object sender, EventArgs e)
        {
            LoadPosForm();
        }
        /// <summary>
        /// Returns early when settings were already loaded for the current, non-empty profile, so
        /// repeated calls are no-ops; a change of profile reloads them.
        /// </summary>
        public void LoadPosForm()
        {
            //sauvegarde position
            if (_No_Profil != null && _No_Profil != "" && _No_Profil == Parametre.CurrentUser.Params.No_Profil)
                return;
            _No_Profil = Parametre.CurrentUser.Params.No_Profil;
            _ControlSauve = true;
            if (NomDeSauveGarde.Length == 0)
                NomDeSauveGarde = (GetType().ToString() + Name);
            // Falls back to an empty UserConfortXML document when nothing is stored under this
            // key.
            string z_Value = (string)Parametre.CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "UserConfortXML", TemplateObjet.UserConfortXML.UserConfortXMLVide());
            _UserConfortXML = TemplateObjet.UserConfortXML.LoadFromXML(z_Value);
            _UserConfortXML.UserConfort.CalCulDic();
            if (_SauvegarderPosition == true)
            {
                // Forces Normal first so that SetBounds below sets the normal bounds; the saved
                // state is applied afterwards.
                WindowState = FormWindowState.Normal;
                // Defaut true means no position has been saved yet. The size is seeded from the
                // current size, and the state from 0, which is Normal.
                if (_UserConfortXML.UserConfort.SauvPosition.Defaut == true)
                {
                    _UserConfortXML.UserConfort.SauvPosition.Width = Width;
                    _UserConfortXML.UserConfort.SauvPosition.Height = Height;
                    _UserConfortXML.UserConfort.SauvPosition.WindowState = 0;
                }
                Screen z_Ecran;
                // The reference screen is the owner's screen, unless the owner is formPolaris or
                // there is none; then it is the screen holding this form's handle.
                if (this.Owner != null && this.Owner.Name != "formPolaris")
                {
                    z_Ecran = Screen.FromRectangle(this.Owner.Bounds);
                }
                else
                {
                    z_Ecran = Screen.FromHandle(Handle);
                }
                Rectangle z_Rect;
                z_Rect = new Rectangle();
                // Only sizable forms take the saved size; fixed-size forms keep their current
                // size.
                if (this.FormBorderStyle == FormBorderStyle.Sizable || this.FormBorderStyle == System.Windows.Forms.FormBorderStyle.SizableToolWindow)
                {
                    z_Rect.Width = _UserConfortXML.UserConfort.SauvPosition.Width;
                    z_Rect.Height = _UserConfortXML.UserConfort.SauvPosition.Height;
                }
                else
                {
                    z_Rect.Width = Width;
                    z_Rect.Height = Height;
                }
                TemplateObjet.UserConfort.SauvPos z_o;
                z_o = new TemplateObjet.UserConfort.SauvPos();
                if (_UserConfortXML.UserConfort.SauvPosition.Defaut == false)
                {
                    z_Rect.X = _UserConfortXML.UserConfort.SauvPosition.Left;
                    z_Rect.Y = _UserConfortXML.UserConfort.SauvPosition.Top;
                }
                else
                {
                    // With no saved position, an owned form is centred on the reference screen.
                    // For bounds 0,0,1920x1080 and a form of 800x600: X=(1920-800)/2=560 and
                    // Y=(1080-600)/2=240. An unowned form gets -1,-1, which means leave it where
                    // it is.
                    if (this.Owner != null)
                    {
                        z_Rect.X = z_Ecran.Bounds.Left + (z_Ecran.Bounds.Width - z_Rect.Width) / 2;
                        z_Rect.Y = z_Ecran.Bounds.Top + (z_Ecran.Bounds.Height - z_Rect.Height) / 2;
                    }
                    else
                    {
                        z_Rect.X = -1;
                        z_Rect.Y = -1;
                    }
                }
                z_Ecran = Screen.FromRectangle(z_Rect);
                Rectangle z_Rect2 = z_Rect;
                // The test rectangle keeps the top-left corner but about a third of the size, with
                // at least 100 pixels per side; 900x600 becomes 300x200. If even that corner area
                // is not inside the chosen screen's working area, the form is recentred on the
                // primary screen.
                z_Rect2.Height = Math.Max(100, z_Rect2.Height - 2 * z_Rect2.Height / 3);
                z_Rect2.Width = Math.Max(100, z_Rect2.Width - 2 * z_Rect2.Width / 3);
                if (z_Ecran.WorkingArea.Contains(z_Rect2) == false)
                {
                    z_Ecran = Screen.PrimaryScreen;
                    z_Rect.X = z_Ecran.Bounds.Left + (z_Ecran.Bounds.Width - z_Rect.Width) / 2;
                    z_Rect.Y = z_Ecran.Bounds.Top + (z_Ecran.Bounds.Height - z_Rect.Height) / 2;
                    if (this.Name == "formPolaris")
                    {
                        // A form named formPolaris goes to the top-right corner instead, 8 pixels
                        // from the right edge and 8 pixels from the top.
                        z_Rect.X = z_Ecran.Bounds.Width - z_Rect.Width - 8;
                        z_Rect.Y = 8;
                    }
                }
                // The chosen position is stored back, so a recentred position is what gets saved
                // if the form is not moved.
                _UserConfortXML.UserConfort.SauvPosition.Left = z_Rect.X;
                _UserConfortXML.UserConfort.SauvPosition.Top = z_Rect.Y;
                // The -1 marker skips SetBounds and keeps the current placement.
                if (z_Rect.X != -1 && z_Rect.Y != -1)
                    SetBounds(z_Rect.X, z_Rect.Y, z_Rect.Width, z_Rect.Height);

                // A saved Minimized state is never restored, and only sizable forms get their
                // saved state back, so a form never reopens minimized.
                if (_UserConfortXML.UserConfort.SauvPosition.WindowState != (int)System.Windows.Forms.FormWindowState.Minimized)
                {
                    if (this.FormBorderStyle == FormBorderStyle.Sizable || this.FormBorderStyle == FormBorderStyle.SizableToolWindow)
                        WindowState = (System.Windows.Forms.FormWindowState)_UserConfortXML.UserConfort.SauvPosition.WindowState;
                }
            }
            if (Owner != null)
                Icon = Owner.Icon;
            // Raised before UpdateIU, so handlers can adjust the loaded settings before the theme
            // is applied.
            if (ApresLectureXml != null)
                ApresLectureXml(this, new EventArgs());
            UpdateIU(_UserConfortXML.UserConfort);
        }

        private void ThemeForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saves first, while the form's bounds and state are still readable.
            SauvePosForm();

            if (Parametre.Params.DesignMode == false)
                Parametre.Params.ModificationTheme -= new System.EventHandler(Theme_ModificationTheme);
            System.Windows.Forms.Application.RemoveMessageFilter(this);

            _PluginEntry = null;
            ParamPlug = null;
            EvPlugIn = null;
            // Emptying the set lifts any input block this form still held.
            lock (_DesactiveInterface)
            {
                _DesactiveInterface.Clear();
            }
            if (_ThemeBrush != null)
                _ThemeBrush.Dispose();
        }

        public void SauvePosForm()
        {
            // Skips saving when the settings were loaded under a profile other than the current
            // one, so they are not written into another user's settings.
            if (_No_Profil != null && _No_Profil != "" && _No_Profil != Parametre.CurrentUser.Params.No_Profil)
                return;
            if (Parametre.CurrentUser.ConfortParams != null && _ControlSauve)
            {
                _ControlSauve = false;
                if (AvantSauvegardXml != null)
                    AvantSauvegardXml(this, new EventArgs());

                if (_UserConfortXML != null && _UserConfortXML.UserConfort != null)
                {
                    // A DialogResult of Abort keeps the previously stored position, but the XML is
                    // still written below.
                    if (_SauvegarderPosition == true && DialogResult != System.Windows.Forms.DialogResult.Abort)
                    {
                        if (WindowState == System.Windows.Forms.FormWindowState.Normal)
                        {
                            _UserConfortXML.UserConfort.SauvPosition.Left = Left;
                            _UserConfortXML.UserConfort.SauvPosition.Top = Top;
                            _UserConfortXML.UserConfort.SauvPosition.Width = Width;
                            _UserConfortXML.UserConfort.SauvPosition.Height = Height;
                        }
                        else
                        {
                            // When the form is maximized or minimized, RestoreBounds supplies the
                            // normal bounds, so the next load restores a sensible normal size.
                            _UserConfortXML.UserConfort.SauvPosition.Left = RestoreBounds.Left;
                            _UserConfortXML.UserConfort.SauvPosition.Top = RestoreBounds.Top;
                            _UserConfortXML.UserConfort.SauvPosition.Width = RestoreBounds.Width;
                            _UserConfortXML.UserConfort.SauvPosition.Height = RestoreBounds.Height;
                        }
                        _UserConfortXML.UserConfort.SauvPosition.WindowState = (int)WindowState;
                        // Clearing Defaut makes the next LoadPosForm use this saved position
                        // instead of centring.
                        _UserConfortXML.UserConfort.SauvPosition.Defaut = false;
                    }
                    Parametre.CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "UserConfortXML", _UserConfortXML.ToXml());
                }
            }
        }
        /// <summary>
        /// Hides the base property so that AutoScaleMode always reads None and any assignment
        /// stores None.
        /// </summary>
        public new System.Windows.Forms.AutoScaleMode AutoScaleMode
        {
            get { return System.Windows.Forms.AutoScaleMode.None; }
            set { base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None; }
        }
        private void ThemeForm_Resize(object sender, EventArgs e)
        {
            // Invalidates the whole form on resize while visible, so the full background is
            // repainted.
            if (Visible)
                Invalidate();
        }
        /// <summary>
        /// Returning true discards the message. Blocking applies only while DesactiveInterface is
        /// above zero and this form is not the main window. The message must target the form itself
        /// or a control it contains, and only key, mouse-button and parent-notify messages are
        /// discarded. Mouse moves, the wheel and painting pass through, and any exception leaves
        /// the message alone.
        /// </summary>
        public virtual bool PreFilterMessage(ref System.Windows.Forms.Message msg)
        {
            bool z_r = false;
            if (DesactiveInterface > 0)
            {
                if (this != WindowsManager.Manager.MainWindow)
                {
                    try
                    {
                        Control z_Ctrl = Control.FromChildHandle(msg.HWnd);
                        if (z_Ctrl != null)
                            z_r = Contains(z_Ctrl);
                        if (this.Handle == msg.HWnd | z_r)
                        {
                            int wmsg = msg.Msg;
                            if ((wmsg >= WM_KEYDOWN && wmsg <= WM_SYSDEADCHAR))
                                return true;
                            if (wmsg >= WM_LBUTTONDOWN && wmsg <= WM_MBUTTONDBLCLK)
                                return true;
                            // A click on a child window also sends WM_PARENTNOTIFY to its parent,
                            // so that message is blocked as well.
                            if (wmsg == WM_PARENTNOTIFY)
                                return true;
                        }
                    }
                    catch { }
                }
            }
            return false;
        }
    }
}

/*
 * Shows a floating error balloon beside a form control, made of a title band with a warning icon,
 * a description area, and a leader line that ends in a small square pointing at the control. Init
 * stores the control and its texts, builds the drawing objects, hooks events on the owning form
 * and on the control and its ancestors, then places and shows the balloon. Placement tries the
 * preferred side first, then the other side. If the control is hidden, the balloon points at its
 * nearest visible ancestor instead, and generic "errors on hidden fields" text is painted.
 * Movement events reposition the balloon, form deactivation hides it, and Close unbinds it once.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using utilitaires;
using VegaControl;
using AvForm.VirtualForms;
using AvForm.HotSpot;
using LoadResources;
using logger;
using Parametre;
using System.Media;

namespace ObnoTor
{
    public class VCtrlHotSpot : VVirtualForm
    {
        //--Constant--//
        private const uint OpenCloseAnimTimeMs = 200;
        /// <summary>
        /// Show uses this mode and duration for the opening animation, and Close uses the same ones
        /// for the closing animation.
        /// </summary>
        private const AnimateMode OpenCloseAnimMode = AnimateMode.Blend;

        //--Private Member--//
        //Contrôle du placement

        private readonly VCtrlHotSpotMode _Mode = VCtrlHotSpotMode.PopAndGo;
        /// <summary>
        /// PerformPaint draws nothing while this is false; the scroll and collapse handlers clear
        /// it during a move and restore it afterwards.
        /// </summary>
        private bool _Visible = true;                               //Propriété pour savoir si on est "visible" ou non même tant que l'affichage n'est pas effectué.
        private int decayY;
        /// <summary>
        /// The horizontal gap kept beside the body for the leader line; ComputeSizes replaces the
        /// initial 100 with 20% or 60% of the control width.
        /// </summary>
        private int decayX =100;
        /// <summary>
        /// The form is found from the control; the form event hooks and the text fonts both depend
        /// on it, so a null form leaves the balloon unbound and without text.
        /// </summary>
        private Form FormParent;
        /// <summary>
        /// The control the error belongs to; it does not change after Init, whereas
        /// _DeportedControl may move to an ancestor.
        /// </summary>
        private Control FormControl;
        private string _Title = "";
        private string _Description = "";
        /// <summary>
        /// The control the balloon currently points at: either FormControl or the nearest visible
        /// ancestor chosen by _Reposition. Measuring and painting compare it with FormControl to
        /// choose which texts to use.
        /// </summary>
        private Control _DeportedControl;                           //Permet de deporter un contrôle sur un autre fixe.
        /// <summary>
        /// Loaded once for the type and drawn in the title band of every balloon.
        /// </summary>
        private static Image ErrorIcon = LoadResources.LoadPack.Images("IconWarning");
        //Elements graphique
        private static string _DeportedTitle = LoadResources.LoadPack.Translate("Il y a des erreurs !");
        /// <summary>
        /// Generic title and description, translated once for the type, that are measured and
        /// painted instead of the real texts whenever the balloon points at an ancestor because the
        /// control itself is hidden.
        /// </summary>
        private static string _DeportedDesc = LoadResources.LoadPack.Translate("Il y a des erreurs sur des champs non affichés de cette section...");
        /// <summary>
        /// The auto-close timer, created either by Show from the user's duration setting or by the
        /// delayed-close constructor, and cleared by its tick handler before Close runs.
        /// </summary>
        private Timer _CloseTimer;
        /// <summary>
        /// MeasureHeigth sets this as a side effect; ComputeSizes lays out every rectangle from it,
        /// so measuring has to happen first.
        /// </summary>
        private int _TitreHeight = 0;                               //Hauteur du bandeau titre
        /// <summary>
        /// InitGraphElement creates these; they stay null in design mode, and the fonts also stay
        /// null when the parent form or its font is missing.
        /// </summary>
        private StringFormat _Gr_StringFormat = null;               //StringFormat partagé
        private Font _Gr_TitleFont = null;                          //Font partagé
        private Font _Gr_TextFont = null;                           //Font partagé
        private Pen _Gr_BorderPen = null;                           //Pen Frame
        private Brush _Gr_BackTitleBrush = null;                    //Background Titre
        private Brush _Gr_BackTextBrush = null;                     //Background Texte
        private Brush _Gr_ForeTextBrush = null;                     //ForegroundTexte
        private Brush _Gr_ForeTitleBrush = null;                    //ForegroundTitre
        //Zones
        private Rectangle _rTitle;                                  //Zone du Titre
        private Rectangle _rWindow;                                 //Zone de la fenêtre descriptif
        private Rectangle _rWindowText;                             //Zone du texte de descriptif
        private Rectangle _rTitleIcon;                              //Zone de l'icône à afficher sur le titre
        private Rectangle _rTitleText;                              //Zone du titre
        private Rectangle _rPointer;                                //Zone pour le pointage sur le contrôle
        /// <summary>
        /// The pointer square and the three leader points use balloon coordinates and are rebuilt
        /// on every ComputeSizes call; PerformPaint skips drawing while _rPts is still null.
        /// </summary>
        private Point[] _rPts;                                      //Ligne de liant.


        /// <summary>
        /// Guards Close so that the closing animation, the unbinding and the base close each run a
        /// single time.
        /// </summary>
        private bool _Closed = false;

        /// <summary>
        /// The preferred side, set in Init from the parity of the control's TabIndex so
        /// neighbouring fields alternate sides; RePosition may use the opposite side for one
        /// placement without changing this field.
        /// </summary>
        private bool _doLeftMode = true;               //Toujours afficher à gauche ou à droite.

        //Initialisation de tous les éléments graphiques du HotSpot.
        private void InitGraphElement()
        {
            // Outside design mode only; in design mode every drawing field stays null.
            if (Params.DesignMode == false)
            {
                // Reset to zero here; MeasureHeigth overwrites it once the fonts exist, otherwise
                // every title-dependent rectangle has zero height.
                _TitreHeight = ((int)(0));
                _Gr_StringFormat = new StringFormat();
                _Gr_StringFormat.Alignment = StringAlignment.Near;
                _Gr_StringFormat.LineAlignment = StringAlignment.Center;
                _Gr_StringFormat.Trimming = StringTrimming.EllipsisCharacter;

                // The bold title font and regular body font derive from the form's font; without
                // them no text is drawn and MeasureHeigth falls back to a height of 20.
                if ((FormParent != null) && (FormParent.IsDisposed == false) && (FormParent.Font != null))
                {
                    _Gr_TitleFont = new Font(FormParent.Font, FontStyle.Bold);
                    _Gr_TextFont = new Font(FormParent.Font, FontStyle.Regular);
                }

                // The title background and the border share the theme's alert colour, so the frame
                // merges with the title band, while the body uses the system control colour.
                _Gr_BackTitleBrush = new SolidBrush(CurrentUser.Params.LocalComportement.Theme.ParamsCouleurUserAlertTBack);
                _Gr_BackTextBrush = SystemBrushes.Control;

                _Gr_BorderPen = new Pen(new SolidBrush(CurrentUser.Params.LocalComportement.Theme.ParamsCouleurUserAlertTBack));

                _Gr_ForeTextBrush = SystemBrushes.ControlText;
                _Gr_ForeTitleBrush = new SolidBrush(CurrentUser.Params.LocalComportement.Theme.ParamsCouleurUserAlertTitle);
            }
        }

        //Initialisation globale
        private void Init(Control ControlOnError, string Titre, string Description)
        {
            // A disposed control leaves the balloon uninitialised: no events are hooked, nothing
            // is positioned and it is never shown.
            if (ControlOnError.IsDisposed)
                return;
            
            FormParent = ControlOnError.FindForm();                     //Parent du contrôle pointé
            FormControl = ControlOnError;                               //Contrôle pointé
            _Title = Titre;                                             //Titre principal
            _Description = Description;                                 //Desc;
            
            // Redéfini la méthode de placement des bull à gauche ou à droite.
            if ((FormControl.TabIndex % 2) == 0)
                _doLeftMode = true;
            else
                _doLeftMode = false;
            
            // The balloon's opacity comes from the user's theme; in design mode the base default
            // is kept.
            if (Params.DesignMode == false)
                Alpha = ((byte)(CurrentUser.Params.LocalComportement.Theme.ParamsTransparencyUserAlert));

            // Order matters here: the fonts must exist before RePosition measures text, and Show
            // runs after the first placement so the balloon appears at the right spot.
            InitGraphElement();                                         //Création des structures graphiques

            BindWithControl();                                          //Liaison aux événements
            RePosition(FormControl);                                    //Position initial
            Show();                                                     //Affichage
        }

        /// <summary>
        /// A hint (translated) shown on the control.
        /// </summary>
        public static VCtrlHotSpot ShowTooltip(Control ControlOnError, string Titre)
        {
            // Translates the title, then uses the two-argument constructor, whose description is
            // the title of the FENBEZO_Error built from the fixed code 150994945.
            return new VCtrlHotSpot(ControlOnError, LoadPack.Translate(Titre));
        }

        public VCtrlHotSpot(Control ControlOnError, FENBEZO_Error Error)
        {
            // The error's title and cause become the balloon's title and description.
            Init(ControlOnError, Error.Titre, Error.Cause);
        }

        public VCtrlHotSpot(Control ControlOnError, int NoError)
        {
            FENBEZO_Error Erro = new FENBEZO_Error(NoError);

            Init(ControlOnError, Erro.Titre, Erro.Cause);
        }

        /// <summary>
        /// Contenu manquant (150994945) dans ce contrôle.
        /// </summary>
        public VCtrlHotSpot(Control ControlOnError) : this(ControlOnError, 150994945)
        {
        }

        /// <summary>
        /// Contenu manquant (150994945) dans le champ nommé.
        /// </summary>
        public VCtrlHotSpot(Control ControlOnError, string Titre)
        {
            // The caller's title goes in the band, and the title of the fixed error 150994945
            // serves as the description.
            Init(ControlOnError, Titre, new FENBEZO_Error(150994945).Titre);
        }

        /// <summary>
        /// Niveau d'un signalement sans texte propre.
        /// </summary>
        public enum ColorLevel
        {
            Error
        }

        /// <summary>
        /// Signale une erreur (150994945) sur le contrôle.
        /// </summary>
        public VCtrlHotSpot(Control ControlOnError, ColorLevel Level) : this(ControlOnError)
        {
        }

        /// <summary>
        /// Place asked for the balloon; it places itself beside the control (Left_CENTER).
        /// </summary>
        public enum LocationType
        {
            Left_CENTER
        }

        /// <summary>
        /// Signale le texte Titre sur le contrôle ; avec Fermeture, le signalement se ferme après Delai ms.
        /// </summary>
        public VCtrlHotSpot(Control ControlOnError, string Titre, LocationType Location, int Delai, bool Fermeture)
        {
            // Init already calls Show, which may have started the duration timer, and the null
            // check stops a second timer. For example, with a 5 s user setting and Delai 3000,
            // Show's 5000 ms timer wins.
            Init(ControlOnError, Titre, "");
            if (Fermeture && _CloseTimer == null && Delai > 0)
            {
                _CloseTimer = new Timer();
                _CloseTimer.Tick += new EventHandler(myCloseTimer_Tick);
                _CloseTimer.Interval = Delai;
                _CloseTimer.Start();
            }
        }

        public VCtrlHotSpot(Control ControlOnError, string Titre, string Description, VCtrlHotSpotMode ModeSpot)
        {
            // _Mode is set before Init because BindWithControl reads it to decide whether entering
            // or editing the control closes the balloon.
            this._Mode = ModeSpot;
            Init(ControlOnError, Titre, Description);
        }

        #region Gestion des déplacements

        //Redimensionne le HotSpot en fonction des tailles/positions du formulaire et du contrôle à afficher dans l'aide.
        private Size ComputeSizes(Control FControl, bool leftMode)
        {
            // PDecal is half the side of the pointer square and also the inset of the leader's
            // last point from the balloon edge.
            int PDecal = 2;

            //Calcul taille écran
            int iWidth = Screen.FromControl(FControl).Bounds.Width / 5;

            // The body width is a fifth of the width of the control's screen, for example 384 px
            // on a 1920 px screen. This call also sets _TitreHeight, which the rectangles below
            // rely on.
            int iHeight = MeasureHeigth(iWidth);

            //Dimension du HotSpot
            if (leftMode)
                decayX = ((int)(FControl.Width * 0.2f));
            else
            decayX = ((int)(FControl.Width * 0.6f));
            
            // The leader gap is added to the width: a 150 px wide control gives decayX 30 on the
            // left side, so the balloon is 384 + 30 = 414 px wide.
            Size sHotspot = new Size(iWidth + decayX, iHeight + decayY);
            Size = sHotspot;

            //Dimension des Objets graphiques
            if (leftMode)
            {
                // In left mode the body starts at x 0 and the gap lies on the right, facing the
                // control; the -1 keeps the drawn border inside the bounds.
                _rTitle = new Rectangle(0, 0, (Bound.Width - decayX -1), _TitreHeight);
                _rWindow = new Rectangle(0, _TitreHeight, (Bound.Width - decayX -1), (Bound.Height - decayY - _TitreHeight -1));
                _rWindowText = new Rectangle(4, _TitreHeight, Bound.Width - decayX -5, Bound.Height - decayY - _TitreHeight -1);
                _rTitleIcon = new Rectangle(4, (_TitreHeight - 16) / 2, 16, 16);
                _rTitleText = new Rectangle(24, 0, Bound.Width - decayX -17, _TitreHeight);

                //Dimension des pointeurs
                int ytmp5 = (sHotspot.Height / 2) + (FControl.Height / 2);
                // ytmp5 aims the pointer at the control's vertical middle, because _Reposition
                // centres the balloon on the control's top edge; for example, height 64 and a 20
                // px control give 42. A tall control would push the point below the balloon, so it
                // is clamped to the middle plus 8.
                if (ytmp5 > sHotspot.Height)
                    ytmp5 = (sHotspot.Height / 2) + 8;
                // The leader leaves the body edge at mid-title height, makes a short horizontal
                // step of 10% of the gap, then runs diagonally to the pointer; with width 414,
                // decayX 30 and title 24 the points are (384,12), (387,12) and (412,42).
                _rPts = new Point[] { new Point(sHotspot.Width - decayX, _TitreHeight / 2),
                                      new Point((sHotspot.Width - decayX + (int)(decayX*0.1f)), _TitreHeight / 2),
                                      new Point(sHotspot.Width - PDecal, ytmp5)};

                Point PP = _rPts[2];
                // A 4 px square centred on the last leader point, at the balloon's right edge.
                _rPointer = new Rectangle(sHotspot.Width - (2*PDecal), PP.Y - PDecal, PDecal*2, PDecal*2);
                
            }
            else
            {
                // Right mode mirrors the layout: everything shifts right by decayX, and the leader
                // runs leftwards to x = PDecal.
                _rTitle = new Rectangle(decayX, 0, (Bound.Width - decayX -1), _TitreHeight);
                _rWindow = new Rectangle(decayX, _TitreHeight, (Bound.Width - decayX -1), (Bound.Height - decayY - _TitreHeight -1));
                _rWindowText = new Rectangle(decayX+4, _TitreHeight, Bound.Width - decayX-5, Bound.Height - decayY - _TitreHeight -1);
                _rTitleIcon = new Rectangle(decayX+4, (_TitreHeight - 16) / 2, 16, 16);
                _rTitleText = new Rectangle(decayX+24, 0, Bound.Width - decayX -17, _TitreHeight);

                //Dimension des pointeurs
                int ytmp5 = (sHotspot.Height / 2) + (FControl.Height / 2);
                if (ytmp5 > sHotspot.Height)
                    ytmp5 = (sHotspot.Height / 2) + 8;
                _rPts = new Point[] { new Point(decayX, _TitreHeight / 2),
                                      new Point((decayX -(int)(decayX*0.1f)), _TitreHeight / 2),
                                      new Point(PDecal, ytmp5)};

                Point PP = _rPts[2];
                _rPointer = new Rectangle(0, PP.Y - PDecal, PDecal*2, PDecal*2);
            }

            return sHotspot;
        }

        #endregion

        #region Gestion graphique
        
        /// <summary>
        /// Nothing is drawn before the first placement, while the form or the pointed control is
        /// hidden, or while a move is in progress.
        /// </summary>
        protected override void PerformPaint(PaintEventArgs e)
        {
            if (Handle == IntPtr.Zero || _DeportedControl == null || !_DeportedControl.Visible || !FormParent.Visible || !_Visible || _rPts == null)
                return;

            Graphics gr = e.Graphics;
            Rectangle rBound = Bound;
            rBound.Width = rBound.Width -1; rBound.Height = rBound.Height -1;

            //Fond
            gr.FillRectangle(_Gr_BackTitleBrush, _rTitle);
            // Backgrounds are filled before the borders so the frame lines stay visible, and the
            // pointer square is filled last over the leader's end.
            gr.FillRectangle(_Gr_BackTextBrush, _rWindow);

            //Tour
            gr.DrawRectangle(_Gr_BorderPen, _rTitle);
            gr.DrawRectangle(_Gr_BorderPen, _rWindow);
            gr.DrawLines(_Gr_BorderPen, _rPts);
            gr.FillRectangle(_Gr_BackTitleBrush, _rPointer);

            //Icone avec erreur
            gr.DrawImage(ErrorIcon, _rTitleIcon);

            // Text needs both fonts; when the form font is missing, only the frame and the icon
            // appear.
            if ((_Gr_TitleFont != null) && (_Gr_TextFont != null))
            {
                //Erreurs interne si texts defini.
                if (_DeportedControl == FormControl)
                {
                    // The control's own title and description, used when the balloon points at the
                    // control directly.
                    gr.DrawString(_Title, _Gr_TitleFont, _Gr_ForeTitleBrush, _rTitleText, _Gr_StringFormat);
                    gr.DrawString(_Description, _Gr_TextFont, _Gr_ForeTextBrush, _rWindowText, _Gr_StringFormat);
                }
                else               //Errors externes
                {
                    // The balloon points at an ancestor because the control is hidden, so the
                    // generic texts are shown instead.
                    gr.DrawString(_DeportedTitle, _Gr_TitleFont, _Gr_ForeTitleBrush, _rTitleText, _Gr_StringFormat);
                    gr.DrawString(_DeportedDesc, _Gr_TextFont, _Gr_ForeTextBrush, _rWindowText, _Gr_StringFormat);
                }
            }
        }

        /// <summary>
        /// Measures wrapped text at the width minus 8 on a throwaway bitmap. It sets _TitreHeight
        /// to the title height plus 8 and returns the body height plus the band plus 8. For
        /// example, a 15.2 px title and a 31.4 px body give a 24 px band and 64 px in total.
        /// </summary>
        private int MeasureHeigth(int width)
        {
            using (Bitmap tmpimage = (new Bitmap(10, 10)))
            {
                using (Graphics tmpGr = Graphics.FromImage(tmpimage))
                {
                    String MesTitre, MesBody;

                    // Chooses the same texts PerformPaint will draw so that the sizes match;
                    // _DeportedControl must already have been set by _Reposition.
                    if (_DeportedControl == FormControl)
                    {
                        MesTitre = _Title;
                        MesBody = _Description;
                    }
                    else
                    {
                        MesTitre = _DeportedTitle;
                        MesBody = _DeportedDesc;
                    }

                    // Without fonts the height is a fixed 20, and _TitreHeight keeps its previous
                    // value.
                    if (_Gr_TitleFont == null || _Gr_StringFormat == null)
                        return 20;
                    _TitreHeight = (int)(Math.Ceiling(tmpGr.MeasureString(MesTitre, _Gr_TitleFont, (width - 8), _Gr_StringFormat).Height)) + 8;

                    return (int)(Math.Ceiling(tmpGr.MeasureString(MesBody, _Gr_TextFont, (width - 8), _Gr_StringFormat).Height)) + _TitreHeight + 8;
                }
            }
        }

        #endregion

        /// <summary>
        /// Hooks or unhooks the control and then, recursively, each ancestor. Moving, resizing,
        /// scrolling, switching tabs or collapsing any container repositions the balloon, and
        /// disposing any of them closes it. Unbinding walks the current parent chain, so it removes
        /// every handler only if that chain matches the one at bind time.
        /// </summary>
        private void BindUnBindSpecialControl(Control Ctrl, bool bind)
        {
            if (bind)
            {
                Ctrl.Resize += FormControl_Move;
                Ctrl.Move += FormControl_Move;
                Ctrl.Disposed += FormControl_HelpStop;
                // Type-specific events are added only for controls that expose them; the collapse
                // and expand events of VRetractGroup2 get the handler that hides the balloon while
                // it moves.
                if (Ctrl is TabControl)
                    (Ctrl as TabControl).SelectedIndexChanged += VCtrlHotSpot_SelectedIndexChanged; ;
                if (Ctrl is ScrollableControl)
                    (Ctrl as ScrollableControl).Scroll += VCtrlHotSpot_Scroll;
                if (Ctrl is VRetractGroup2)
                {
                    (Ctrl as VRetractGroup2).Collapsed += FormControl_Repos;
                    (Ctrl as VRetractGroup2).Expanded += FormControl_Repos;
                }
            }
            else
            {
                Ctrl.Resize -= FormControl_Move;
                Ctrl.Move -= FormControl_Move;
                Ctrl.Disposed -= FormControl_HelpStop;
                if (Ctrl is TabControl)
                    (Ctrl as TabControl).SelectedIndexChanged -= VCtrlHotSpot_SelectedIndexChanged; ;
                if (Ctrl is ScrollableControl)
                    (Ctrl as ScrollableControl).Scroll -= VCtrlHotSpot_Scroll;
                if (Ctrl is VRetractGroup2)
                {
                    (Ctrl as VRetractGroup2).Collapsed -= FormControl_Repos;
                    (Ctrl as VRetractGroup2).Expanded -= FormControl_Repos;
                }
            }

            if (Ctrl.Parent != null)
                BindUnBindSpecialControl(Ctrl.Parent, bind);
        }

        private void VCtrlHotSpot_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching tabs can hide or reveal the control, so the placement is recomputed and
            // may move to an ancestor.
            RePosition(FormControl);
        }

        public void BindWithControl()
        {
            // Without a form nothing is hooked at all, not even the control's own events.
            if (FormParent != null)
            {
                FormParent.Move += FormControl_Move;
                // Form deactivation hides the balloon, activation repositions and reshows it, and
                // closing the form closes it.
                FormParent.Activated += FormControl_Show;
                FormParent.Deactivate += FormControl_Hide;
                FormParent.Closed += FormControl_HelpStop;

                BindUnBindSpecialControl(FormControl, true);

                // PopAndGo closes the balloon once the user deals with the field. Show focuses
                // IHotModifiableCtrl controls, so hooking Enter for them would close the balloon
                // as soon as it opens; their DataChanged is used instead.
                if (_Mode == VCtrlHotSpotMode.PopAndGo)
                {
                    if (FormControl is IHotModifiableCtrl)
                        (FormControl as IHotModifiableCtrl).DataChanged += FormControl_HelpStop;
                    else
                        FormControl.Enter += FormControl_HelpStop;
                }
            }
        }

        public void UnBindFromControl()
        {
            // Mirrors BindWithControl; the form hooks are removed only when a form was found, and
            // the control hooks whenever a control is set.
            if (FormParent != null)
            {
                FormParent.Activated -= FormControl_Show;
                FormParent.Deactivate -= FormControl_Hide;
                FormParent.Move -= FormControl_Move;
                FormParent.Closed -= FormControl_HelpStop;
            }

            if (FormControl != null)
            {
                BindUnBindSpecialControl(FormControl, false);

                if (_Mode == VCtrlHotSpotMode.PopAndGo)
                {
                    if (FormControl is IHotModifiableCtrl)
                        (FormControl as IHotModifiableCtrl).DataChanged -= FormControl_HelpStop;
                    else
                        FormControl.Enter -= FormControl_HelpStop; ;
                }
            }
        }

        private void FormControl_Show(object sender, EventArgs e)
        {
            // The flag is restored before repositioning so that the repaint requested by
            // _Reposition draws the balloon.
            _Visible = true;
            RePosition(FormControl);
            base.Show();
        }

        private void FormControl_Hide(object sender, EventArgs e)
        {
            _Visible = false;
            base.Hide();
        }

        private void FormControl_HelpStop(object sender, EventArgs e)
        {
            // Close ignores repeated calls, so several triggers firing together do no harm.
            Close();
        }

        private void FormControl_Move(object sender, EventArgs e)
        {
            RePosition(FormControl);
        }

        private void FormControl_Repos(object sender, EventArgs e)
        {
            // Painting is suppressed while the balloon moves; the finally block restores the flag
            // and repaints even if RePosition throws.
            try
            {
                _Visible = false;
                RePosition(FormControl);
            }
            finally
            {
                _Visible = true;
                Invalidate();
            }
        }

        private void VCtrlHotSpot_Scroll(object sender, ScrollEventArgs e)
        {
            // Applies the same paint suppression as FormControl_Repos to scrolling containers.
            try
            {
                _Visible = false;
                RePosition(FormControl);
            }
            finally
            {
                _Visible = true;
                Invalidate();
            }
        }

        /// <summary>
        /// First tries the preferred side as a dry run. If the balloon would leave the screen, the
        /// other side is tried and applied only if it fits. If neither side fits, Location stays
        /// where it was.
        /// </summary>
        public void RePosition(Control FControl)
        {
            bool tmpDoLeft = _doLeftMode;

            if (_Reposition(FControl, tmpDoLeft, false) == false)
            {
                tmpDoLeft = !_doLeftMode;
                // Test de repositionement
                if (_Reposition(FControl, tmpDoLeft, false) == true)
                    _Reposition(FControl, tmpDoLeft, true);
            }
            else
                _Reposition(FControl, tmpDoLeft, true);
        }

        /// <summary>
        /// Computes the placement of the balloon for one side and reports whether it lies fully on
        /// the screen; with Adjust true it also moves and repaints. A hidden or zero-height control
        /// is replaced by its parent, recursively, so the balloon points at the nearest visible
        /// container.
        /// </summary>
        private bool _Reposition(Control FControl, bool leftMode, bool Adjust)
        {
            // Recorded first so that MeasureHeigth, called from ComputeSizes, picks the matching
            // texts.
            _DeportedControl = FControl;

            // A control without a parent, or one already disposed, counts as fitting, and nothing
            // moves.
            if ((FControl.Parent != null) && (FControl.IsDisposed == false))
            {
                //Position du Nouveau Contrôle.
                Point PointAAfficher = FControl.Parent.PointToScreen(FControl.Location);
                //Redimensionnement.
                Size TailleTooltip = ComputeSizes(FControl, leftMode);

                if (leftMode)
                {
                    // On the left side the balloon's right edge, which carries the pointer, ends
                    // 10 px inside the control; for example, a control at x 500 and a 414 px
                    // balloon give x 96.
                    PointAAfficher.X = PointAAfficher.X + 10 - TailleTooltip.Width;
                }
                else
                {
                    // On the right side the balloon's left edge, which carries the pointer, starts
                    // 10 px inside the control.
                    PointAAfficher.X = PointAAfficher.X + 10;
                }
                // The balloon's vertical middle lines up with the control's top, which is why
                // ComputeSizes offsets the pointer by half the control's height.
                PointAAfficher.Y = PointAAfficher.Y - (TailleTooltip.Height / 2);

                //Test pour qu'il soit visible
                bool Condition = FControl.Visible;
                if (Condition == true)
                {
                    // A visible control with no client height counts as hidden.
                    if (FControl.ClientRectangle.Height < 1)
                        Condition = false;
                }

                if (Condition)
                {
                    if (Adjust == true)
                    {
                        if (PointAAfficher != Location)
                            Location = PointAAfficher;

                        Invalidate();
                    }
                }
                else
                {
                    // Falls back to the parent, keeping the same side and mode; the parent's
                    // result is returned as this control's fit result.
                    return _Reposition(FControl.Parent, leftMode, Adjust);
                }

                // Reached only for a visible control; the balloon must lie entirely within the
                // bounds of that control's screen.
                if (Screen.FromControl(FControl).Bounds.Contains(new Rectangle(PointAAfficher, TailleTooltip)))
                    return true;
                else
                    return false;
            }

            return true;
        }

        public override void Show()
        {
            // Runs from Init; form reactivation calls base.Show instead, so the sound, the
            // focusing and the timer happen only on the first showing.
            SystemSounds.Exclamation.Play();

            // Présentation d'un IHotModifiableCtrl
            if (FormControl is IHotModifiableCtrl)
            {
                // Focuses the control and selects its faulty content for correction.
                FormControl.Focus();
                (FormControl as IHotModifiableCtrl).SelectToCorrect();
            }

            _Visible = true;
            ShowAnimate(OpenCloseAnimMode, OpenCloseAnimTimeMs);

            // The balloon closes automatically only for durations above 2 seconds; for example, 5
            // gives a 5000 ms interval, while 0 to 2 keep the balloon open until another trigger
            // closes it.
            if (CurrentUser.Params.LocalComportement.ErrorBullDurationSec > 2)
            {
                _CloseTimer = new Timer();
                _CloseTimer.Tick += new EventHandler(myCloseTimer_Tick);
                _CloseTimer.Interval = (CurrentUser.Params.LocalComportement.ErrorBullDurationSec * 1000); ;
                _CloseTimer.Start();
            }
        }

        void myCloseTimer_Tick(object sender, EventArgs e)
        {
            // Stopped and cleared before closing so that it fires only once.
            _CloseTimer.Stop();
            _CloseTimer = null;
            Close();
        }

        /// <summary>
        /// True once Close has gone past its handle check, so callers can tell a closed balloon
        /// from an open one.
        /// </summary>
        public bool Closed
        {
            get { return _Closed; }
        }

        public override void Close()
        {
            // Closing needs a window handle; without one the call does nothing and the flag stays
            // false, so a later Close can still succeed.
            if (_Closed == false)
            {
                if (Handle != IntPtr.Zero)
                {
                    // Set before the animation and the unbinding, so that any Close call raised by
                    // events meanwhile returns at once.
                    _Closed = true;
                    HideAnimate(OpenCloseAnimMode, OpenCloseAnimTimeMs);
                    _Visible = false;

                    // The handlers come off before the base close, so no form or control event
                    // reaches a closed balloon.
                    UnBindFromControl();

                    base.Close();
                }
            }
        }
    }
}

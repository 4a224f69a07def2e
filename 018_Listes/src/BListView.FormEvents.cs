/*
 * Ties the list control to the life of its hosting form and handles theming, saved layout
 * settings, context-menu contents, selection timers and the set of multi-checked rows. When the
 * control gains a parent, BListView_ParentChanged climbs to the root container. If a form is
 * found, it hooks the form's Load, Move, Shown and Closed events to the virtual VBrowse_* hooks;
 * otherwise it waits for the root to gain a parent. UpdateIU must be called with a UserConfort:
 * its first call reads saved settings and builds the popup, and every call reapplies theme
 * colours, fonts and timer intervals. VBrowse_Closed unhooks the form and tears down items,
 * columns and tooltips, while the multi-check methods change _ListCheck under _MutexMulti.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using TemplateObjet;
using Filters;
using Convertion;
using utilitaires;
using Parametre;
using LoadResources;
using ToolTipT;
using VegaControl;
using ObnoTor;

namespace Listes
{
    public partial class BListView
    {

        /// <summary>
        /// Runs first for the control itself and later for ancestors it subscribes to, so sender is
        /// not always this list; in the designer nothing is hooked at all.
        /// </summary>
        void BListView_ParentChanged(object sender, System.EventArgs e)
        {
            if (Params.DesignMode)
                return;

            _Form = FindForm();

            // Climbs from sender's parent to the topmost container, for example list → Panel →
            // Form gives the Form; if sender has no parent the result is null and only the form
            // test below matters.
            Control ControlDeFormPert = ((Control)sender).Parent;
            while (ControlDeFormPert != null && ControlDeFormPert.Parent != null)
                ControlDeFormPert = ControlDeFormPert.Parent;

            if (_Form != null)
            {
                //Load

                //hook sur le Load de la fenêtre
                _Form.Load += OldForm_Load;
                // The Load handler just added cannot fire for a form that has already loaded, so
                // for a VForm whose IsLoad is set the load hook is called by hand; otherwise the
                // hooked Load event will call it later.
                if (_Form is VForm)
                {
                    //le Load de la fenêtre a déja eu lieu
                    if (((VForm)_Form).IsLoad)
                    {
                        //appel manuel au VBrowse_Load
                        compmoSauv++;
                        // compmoSauv is raised around the manual call and lowered in finally, so
                        // it returns to its previous value even if the hook throws.
                        try
                        {
                            // The root container is passed as sender here, whereas the hooked Load
                            // event passes the form itself.
                            VBrowse_Load(ControlDeFormPert, System.EventArgs.Empty);
                        }
                        finally
                        {
                            compmoSauv--;
                        }
                    }
                }
                else if (_Form is ThemeForm)
                {
                    // For a ThemeForm the load hook is called at once, without checking whether
                    // its Load has already happened, under the same compmoSauv increment and
                    // finally.
                    compmoSauv++;
                    try
                    {
                        VBrowse_Load(ControlDeFormPert, System.EventArgs.Empty);
                    }
                    finally
                    {
                        compmoSauv--;
                    }
                }

                //Closed
                _Form.Closed += OldForm_Closed;

                //Move
                _Form.Move += OldForm_Move;

                //Shown
                _Form.Shown += OldForm_Shown;

                //evenement FormTrouver pour le listener des événements
                if (FormTrouver != null)
                    FormTrouver(this, System.EventArgs.Empty);

                // Dropping is only enabled once a hosting form is known; VBrowse_Closed turns it
                // off again.
                AllowDrop = true;
            }
            else if (ControlDeFormPert != null)
            {
                // No form yet: listen on the root so this handler runs again when the root is
                // placed somewhere, climbing one level per event; the handler then drops its
                // subscription on sender, so only the topmost known container stays hooked.
                ControlDeFormPert.ParentChanged += BListView_ParentChanged;
            }

            //on se deconnecte si le seul parent est le Browse
            if (ControlDeFormPert != null && (Control)sender != ControlDeFormPert)
            {
                ((Control)sender).ParentChanged -= BListView_ParentChanged;
            }


        }
        /// <summary>
        /// Forwards the form's Move to the overridable hook.
        /// </summary>
        private void OldForm_Move(object sender, System.EventArgs e)
        {
            VBrowse_Move(sender, e);
        }
        /// <summary>
        /// Forwards the form's Shown to the overridable hook.
        /// </summary>
        private void OldForm_Shown(object sender, System.EventArgs e)
        {
            VBrowse_Shown(sender, e);
        }
        //hook pour le VBrowse_Closed

        private void OldForm_Closed(object sender, System.EventArgs e)
        {


            // _TagSortie lets the close hook run only while it is still 0 and is bumped
            // afterwards, so a second Closed notification does nothing.
            if (_TagSortie == 0)
            {
                VBrowse_Closed(sender, e);
                _TagSortie += 1;
            }


        }

        //hook pour le VBrowse_Load
        private void OldForm_Load(object sender, System.EventArgs e)
        {
            // Forwards the form's Load, with the form as sender, to the overridable hook.
            VBrowse_Load(sender, e);
        }

        /// <summary>
        /// Empty in the base class; derived lists override it to act once the form has loaded.
        /// </summary>
        protected virtual void VBrowse_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Empty in the base class; called on every move of the hosting form.
        /// </summary>
        protected virtual void VBrowse_Move(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Empty in the base class; called when the hosting form is first shown.
        /// </summary>
        protected virtual void VBrowse_Shown(object sender, EventArgs e)
        {

        }





        /// <summary>
        /// Starts the counter at 0 for the ref overload, which the base implementation does not use
        /// but overrides may advance.
        /// </summary>
        protected virtual void CreatePopUp()
        {
            int Compteur = 0;
            CreatePopUp(ref Compteur);
        }


        /// <summary>
        /// _MenuSauve shows or hides the whole save group; the two sort items additionally need
        /// _TriePossible, so with saving on and sorting impossible only the default, save and
        /// separator items appear.
        /// </summary>
        protected virtual void CreatePopUp(ref int Compteur)
        {
            if (_MenuSauve)
            {
                menuItemDefault.Visible = true;
                menuItemActiveSauv.Visible = true;
                menuItemActiveSauvTrie.Visible = _TriePossible;
                menuItemAnnulTrie.Visible = _TriePossible;
                menuItemSeparateur1.Visible = true;
                menuItemSeparateur4.Visible = true;
            }
            else
            {
                menuItemDefault.Visible = false;
                menuItemActiveSauv.Visible = false;

                menuItemActiveSauvTrie.Visible = false;
                menuItemAnnulTrie.Visible = false;
                menuItemSeparateur1.Visible = false;
                menuItemSeparateur4.Visible = false;
            }
        }

        /// <summary>
        /// Rebuilds the visible state of the context menu each time it pops up, then lets listeners
        /// adjust the items last.
        /// </summary>
        protected virtual void MBrowse_Popup()
        {

            // Any cell edit in progress is cancelled before the menu shows.
            this.AnnuleSaisie();

            bool EtatCMenuTrie = false;

            // Both separators start hidden and are only turned back on when a group next to them
            // is visible.
            vSeparateur1.Visible = false;
            vSeparateur2.Visible = false;

            BColumnHeader CurCol = ActiveColumn;

            // Counts checkbox columns and remembers the last one seen, and also finds the tree
            // column if it is among Columns.
            int c = 0;
            BColumnHeader CCheck = null;
            BColumnHeader CTree = null;
            foreach (BColumnHeader Col in Columns)
            {
                if (Col._CheckBox)
                {
                    c++;
                    CCheck = Col;
                }
                if (_TreeColumn == Col)
                    CTree = Col;
            }
            // With exactly one checkbox column the check commands target it whatever column is
            // active; with none or several they target the active column, for example two checkbox
            // columns and the active column C give CCheck = C.
            if (c != 1)
                CCheck = CurCol;

            // With no active column the lone checkbox column, if any, becomes the current column;
            // if that is also null the else branch below hides every column command.
            if (CurCol == null)
                CurCol = CCheck;

            if (CurCol != null)
            {
                // CCheck cannot be null here: either c was 1 and it holds that column, or it was
                // copied from CurCol, which was just tested as non-null. Check-all, uncheck-all
                // and invert need a checkbox column that is not CheckRond, and each item's Tag
                // carries the column for its click handler.
                if (CCheck._CheckBox && !CCheck.CheckRond)
                {
                    vAllCheck.Visible = true;
                    vAllCheck.Tag = CCheck;
                    vAllUncheck.Visible = true;
                    vAllUncheck.Tag = CCheck;
                    vInverse.Visible = true;
                    vInverse.Tag = CCheck;
                    EtatCMenuTrie = true;
                }
                else
                {
                    vAllCheck.Visible = false;
                    vAllUncheck.Visible = false;
                    vInverse.Visible = false;
                }



                // Open and close are offered only when a tree column is set and was found among
                // Columns, and the Tag again carries that column.
                if (_TreeColumn != null)
                {
                    if (_TreeColumn == CTree)
                    {
                        if (CTree._CheckBox && !CCheck.CheckRond)
                            vSeparateur1.Visible = true;
                        vOpen.Visible = true;
                        vOpen.Tag = CTree;
                        vClose.Visible = true;
                        vClose.Tag = CTree;
                        EtatCMenuTrie = true;
                    }
                    else
                    {
                        vOpen.Visible = false;
                        vClose.Visible = false;
                    }
                }
                else
                {
                    vOpen.Visible = false;
                    vClose.Visible = false;
                }
                // The second separator can only show when it is not the last menu item and at
                // least one check or tree command above it is visible; for example, at index 4 in
                // a five-item menu it stays hidden.
                if (ContextMenu.MenuItems.IndexOf(vSeparateur2) < ContextMenu.MenuItems.Count - 1)
                {

                    if (EtatCMenuTrie)
                        vSeparateur2.Visible = true;

                }

            }
            else
            {
                vOpen.Visible = false;
                vClose.Visible = false;
                vAllCheck.Visible = false;
                vAllUncheck.Visible = false;
                vInverse.Visible = false;
                vSeparateur2.Visible = false;
            }

            // Select-all, invert-selection and their separator only make sense when several rows
            // can be selected.
            if (_MultiSelect)
            {
                vSelectAll.Visible = true;
                vSeparateur3.Visible = true;
                vInverseSelect.Visible = true;
            }
            else
            {
                vSelectAll.Visible = false;
                vSeparateur3.Visible = false;
                vInverseSelect.Visible = false;
            }

            // Without a current column the hide and copy items are disabled and the hide item's
            // Tag is cleared, so no stale column is used.
            if (CurCol == null)
            {
                menuItemHideCurColumn.Text = LoadPack.Translate("Aucune colonne sélectionnée");
                menuItemHideCurColumn.Enabled = false;
                menuItemHideCurColumn.Tag = null;
                menuItemCopyCurColumn.Enabled = false;
            }
            else
            {
                menuItemHideCurColumn.Enabled = true;
                // The caption names the column, for example « Prix » for a column titled Prix, and
                // both items carry it in Tag.
                menuItemHideCurColumn.Text = LoadPack.StringFormat("Cacher la colonne « {0} »", CurCol.Text);
                menuItemHideCurColumn.Tag = CurCol;
                menuItemCopyCurColumn.Tag = CurCol;
                menuItemCopyCurColumn.Enabled = true;
            }

            AfficherTypeTotalPop();

            UpdateColumns();

            // Raised after every visibility change, so subscribers see the final state and can
            // alter MBrowse's items before display.
            if (ContextMenuShowed != null)
            {
                ContextMenuShowed(this, MBrowse.MenuItems);
            }

        }


        /// <summary>
        /// Reads the saved display settings for this list; it does nothing without a form, in the
        /// designer, before UpdateIU has supplied a UserConfort, or when _SauveBrowseList is off.
        /// </summary>
        protected virtual void LoadBrowse()
        {

            // The key defaults to form type name + parent name + control name, the same key
            // SauveBrowse writes, so loading and saving meet.
            if (FindForm() != null && !(Params.DesignMode) && _UserConfort != null)
            {
                if (_SauveBrowseList)
                {
                    //une fois que l'on a au moins utilisé l'écran en mode connecté/administrateur, les informations suivantes sont enregistrées dans la fenêtre xml.config
                    if (NomDeSauveGarde.Length == 0)
                        NomDeSauveGarde = FindForm().GetType().ToString() + Parent.Name + Name;

                    // Defaults in force when nothing was saved: save-sort on, save-columns on,
                    // total line at the top.
                    SauveIcone = true;
                    _SauveColList = true;
                    PosLigneTotal = PosTaille.Haut;
                    // The stored value has the form written by SauveBrowse, such as
                    // "True;False;1". A missing value splits into a single empty field, so Length
                    // is 1 and the defaults stand.
                    string[] param_sauve_global = ((string)_UserConfort.LoadParam(NomDeSauveGarde + ".SauveBrowse", "")).Split(';');

                    if (param_sauve_global.Length > 1)
                    {
                        // Only the exact text "True", as written by bool.ToString, counts as true;
                        // any other text reads as false.
                        if (param_sauve_global[0] == "True")
                            SauveIcone = true;

                        else
                            SauveIcone = false;

                        if (param_sauve_global[1] == "True")
                            _SauveColList = true;
                        else
                            _SauveColList = false;

                        if (_SauveColList == true)
                        {


                            // With column saving on, the saved column layout is applied, and the
                            // total line position is read from the third field only when a total
                            // line exists; a third field that is not an integer makes
                            // Convert.ToInt32 throw.
                            LoadPosCol(Name);
                            if (LigneTotal)
                                PosLigneTotal = (PosTaille)(System.Convert.ToInt32(param_sauve_global[2]));
                        }
                        else
                        {
                            // With column saving off or no saved value, each slot of _SauvPosColT
                            // is filled from LoadTri by its index.
                            for (int i = 0; i < _SauvPosColT.Length; i++)
                            {
                                _SauvPosColT[i] = LoadTri(i);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < _SauvPosColT.Length; i++)
                        {
                            _SauvPosColT[i] = LoadTri(i);
                        }
                    }




                    // The menu checks mirror what was loaded. Turning column saving off also
                    // disables the save-sort item and forces SauveIcone off, so "True;False;0"
                    // ends with both off.
                    menuItemActiveSauv.Checked = _SauveColList;

                    if (_SauveColList == true)
                        menuItemActiveSauvTrie.Enabled = true;
                    else
                    {
                        menuItemActiveSauvTrie.Enabled = false;
                        SauveIcone = false;
                    }



                    menuItemActiveSauvTrie.Checked = SauveIcone;

                    // Listeners are told after the settings and menu state are in place.
                    if (EventApresLectureXml != null)
                        EventApresLectureXml(this, System.EventArgs.Empty);
                }




            }
        }

        /// <summary>
        /// Writes the three settings as "icon;columns;totalPosition", for example "True;True;0",
        /// under the same key LoadBrowse reads; column positions are saved first when column saving
        /// is on.
        /// </summary>
        internal protected virtual void SauveBrowse()
        {
            // compmoSauv is raised for the duration of the save and always lowered in finally.
            compmoSauv++;
            try
            {

                if (FindForm() != null && !(Params.DesignMode) && _SauveBrowseList == true)
                {
                    if (_SauveColList == true)
                        SauvPosCol(Name);

                    if (NomDeSauveGarde.Length == 0)
                        NomDeSauveGarde = FindForm().GetType().ToString() + Parent.Name + Name;


                    string StrToEnr = SauveIcone.ToString() + ";" + _SauveColList.ToString() + ";" + ((int)PosLigneTotal).ToString();

                    if (_UserConfort != null)
                        _UserConfort.SauvParam(NomDeSauveGarde + ".SauveBrowse", StrToEnr);
                }
            }
            finally
            {
                compmoSauv--;
            }
        }

        public event EventHandler EvClosed;

        /// <summary>
        /// Teardown for the hosting form's close: EvClosed is raised before anything is cleared, so
        /// listeners still see the items and columns.
        /// </summary>
        protected virtual void VBrowse_Closed(object sender, EventArgs e)
        {
            _ImediateModification = false;
            if (EvClosed != null)
                EvClosed(this, System.EventArgs.Empty);

            // Removing all four form handlers and dropping _Form keeps the closed form from
            // calling back into this list.
            if (!(Params.DesignMode) && _Form != null)
            {
                _Form.Closed -= OldForm_Closed;
                _Form.Load -= OldForm_Load;
                _Form.Move -= OldForm_Move;
                _Form.Shown -= OldForm_Shown;
                _Form = null;
            }
            // Items and columns are emptied, drop targets switched off, extra column headers
            // removed from bPanel and all tooltips cleared.
            _Items.Purge();
            Columns.Clear();


            benColumnHeader0.AllowDrop = false;
            benColumnCheck0.AllowDrop = false;
            AllowDrop = false;
            foreach (SupColumnHeader c in _SupColumns)
            {
                c.AllowDrop = false;
                bPanel.Controls.Remove(c);
            }
            _BToolTip.RemoveAll();
        }

        /// <summary>
        /// Each tick disables the timer, so it fires once per enabling; the interval is reset from
        /// the user's row-change latency, or 500 ms when that is 0, before the new selection is
        /// announced.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (!(Params.DesignMode))
            {
                timer1.Enabled = false;

                if (Parametre.CurrentUser.Params.LocalComportement.LatenceDeChangementDeLigne != 0)
                    timer1.Interval = Parametre.CurrentUser.Params.LocalComportement.LatenceDeChangementDeLigne;
                else
                    timer1.Interval = (int)500;
                AnnounceNewSelection();
            }




        }

        /// <summary>
        /// Raises SelectedIndexChanged with empty arguments; it is virtual so derived lists can add
        /// to or replace the announcement.
        /// </summary>
        public virtual void AnnounceNewSelection()
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged.Invoke(this, EventArgs.Empty);
        }


        /// <summary>
        /// DefaultValue only informs the designer; the field's actual starting value is set
        /// elsewhere.
        /// </summary>
        [DefaultValue(true)]
        public bool Metro
        {
            get
            {
                return _Metro;
            }
            set
            {
                _Metro = value;
            }
        }
        /// <summary>
        /// Recolours the list for a given background: odd rows get the lighter variant from
        /// FondClair, even rows the colour itself, and all text, including every column's cell
        /// text, turns Snow.
        /// </summary>
        public void BackColorExt(Color BackColor)
        {
            BackColor_ligne1 = VegaControl.Block.MetroColor.FondClair(BackColor);
            BackColor_ligne2 = BackColor;
            bPanel.BackColor = BackColor;
            vPanelRecherche.BackColor = BackColor;
            tPanel.BackColor = BackColor;
            this.BackColor = BackColor;
            this.ForeColor_ligne1 = Color.Snow;
            this.ForeColor_ligne2 = Color.Snow;
            this.ForeColor = Color.Snow;
            ColorTotal = BackColor;
            foreach (BColumnHeader Col in Columns)
            {
                Col.ColForeColor = Color.Snow;
            }
        }

        /// <summary>
        /// Un InputFormatControle est un Templateobjet, ce qui veut dire qu'il intéragi avec XMLConfig en écriture et lecture.
        /// Une zone de controle peut avoir plusieurs Template Objets qui intéragissent sur lui.
        /// UpdateIU est WORKFLOW est appellé par le Controleur. Il met à jours l'AFFICHAGE seulement lors du premier appel.
        ///	Cependant, les ZOCs permettent de changer de UserConfort en cour d'exécution, il faut donc à chacun de ses appels
        ///	actualiser le pointeur vers UserConfort.
        ///	S'il faut faire des opérations sur l'Interface au premier appel du UpdateIU, il faut appeler UpdateIU.
        /// </summary>
        /// <param name="UserConfort"></param>
        /// <remarks></remarks>
        public event EventHandler EvUpdateIUFirst;
        public event EventHandler EvUpdateIU;

        /// <summary>
        /// Does nothing in the designer or with a null UserConfort; otherwise the given UserConfort
        /// replaces the stored one on every call, before the first-call work.
        /// </summary>
        public virtual void UpdateIU(UserConfort UserConfort)
        {




            if (Params.DesignMode || UserConfort == null)
                return;


            _UserConfort = UserConfort;

            if (!Params.DesignMode)
            {
                // Work done on the first call only: set the save key, raise EvUpdateIUFirst, then
                // SauvOriginalPosCol before LoadBrowse, column update and popup creation, in that
                // order.
                if (_First == false)
                {
                    _First = true;
                    if (NomDeSauveGarde.Length == 0 && FindForm() != null)
                        NomDeSauveGarde = FindForm().GetType().ToString() + Parent.Name + Name;

                    if (EvUpdateIUFirst != null)
                        EvUpdateIUFirst(this, System.EventArgs.Empty);

                    SauvOriginalPosCol();
                    LoadBrowse();
                    UpdateColumns();
                    CreatePopUp();
                }
            }
            // EvUpdateIU is raised on every call, before the form check below.
            if (!Params.DesignMode && EvUpdateIU != null)
            {
                EvUpdateIU(this, System.EventArgs.Empty);
            }


            // Everything after this reads Parent and the theme, so a list not yet on a form stops
            // here.
            if (FindForm() == null)
                return;


            this.Font = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre;

            // Row colours are recomputed only when not fixed: in Metro mode they come from the
            // parent's background, otherwise from the theme's two row colours on white panels.
            if (_LigneColorFix == false)
            {

                if (_Metro)
                {
                    BackColor_ligne1 = VegaControl.Block.MetroColor.FondClair(Parent.BackColor);
                    BackColor_ligne2 = Parent.BackColor;
                    bPanel.BackColor = Parent.BackColor;
                    vPanelRecherche.BackColor = Parent.BackColor;
                    tPanel.BackColor = Parent.BackColor;

                    BackColor = Parent.BackColor;
                }
                else
                {
                    BackColor_ligne1 = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurLigne1;
                    BackColor_ligne2 = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurLigne2;
                    bPanel.BackColor = Color.White;
                    vPanelRecherche.BackColor = Color.White;
                    tPanel.BackColor = Color.White;
                    BackColor = Color.White;
                }
                UneLigneSur_2 = (Boolean)Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsUneligneSur2;
            }



            if (_Metro)
            {
                // In Metro mode the grid colour is the parent background run through HLS_Transform
                // with -10 and 0, and a new contour pen is built from it on each call.
                Color BC = Drawsplus.HLS_Transform(Parent.BackColor, -10, 0);
                ColorSelectContour = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurSelect;
                ColorSelectFond = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurSelect;
                ColorFondTotal = Parent.BackColor;
                ColorGrille = BC;
                BackColor = Parent.BackColor;
                _PenContour = new Pen(BC);
                bPanel.BackColor = Parent.BackColor;
            }
            else
            {
                ColorSelectContour = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurSelect;
                ColorSelectFond = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurSelect;
                ColorFondTotal = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurFondTotal;
                ColorGrille = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurGrille;
                var BC = System.Drawing.SystemPens.ControlDark;
            }
            this.ForeColor_ligne1 = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurEcriture;
            this.ForeColor_ligne2 = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurEcriture;
            this.ForeColor = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurEcriture;
            ColorTotal = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurTextTotal;


            // Colours of columns marked _ColorFix are kept, but every column gets the theme header
            // and cell fonts rebuilt with its own current style, so a bold header stays bold.
            foreach (BColumnHeader col in _Columns)
            {
                if (col._ColorFix == false)
                {
                    col.ForeColor = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurText;
                    col.ColForeColor = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsCouleurEcriture;
                }
                col.Font = new Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontEntete, col.Font.Style);
                col.ColFont = new Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontLigne, col._ColFont.Style);

            }

            vPanelRecherche.UpdateIU(_UserConfort);

            // Each auto-size property is set to its own field to run its setter again under the
            // new font, before the header is resized.
            this.TailleHeaderAuto = _TailleHeaderAuto;
            this.TailleLigneAuto = _TailleLigneAuto;
            _SizeHeader();

            // Styles with _FixFont keep their fonts; the others take the theme line font with
            // their own styles.
            foreach (BStyle ss in _StyleCase)
            {
                if (ss._FixFont == false)
                {
                    ss.Font = new Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontLigne, ss._Font.Style);
                    ss.SelectFont = new Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontLigne, ss._SelectFont.Style);
                }
            }

            // A zero latency in the user settings means the default: 100 ms for row changes and
            // 500 ms for typing.
            if (Parametre.CurrentUser.Params.LocalComportement.LatenceDeChangementDeLigne != 0)
                timer1.Interval = Parametre.CurrentUser.Params.LocalComportement.LatenceDeChangementDeLigne;
            else
                timer1.Interval = 100;

            if (Parametre.CurrentUser.Params.LocalComportement.LatenceDeSaisie != 0)
                timer2.Interval = Parametre.CurrentUser.Params.LocalComportement.LatenceDeSaisie;
            else
                timer2.Interval = 500;

            _TimeOutRecherche = Parametre.CurrentUser.Params.LocalComportement.ActiveRechercheAvancer;
            _LimiteTimeOutRecherche = Parametre.CurrentUser.Params.LocalComportement.LantenceRechercheAvancer;

            // Builds a composite format such as "{0:n2}" when TailleDecimal is 2, which formats
            // 1234.567 as 1,234.57 under an English culture.
            _FormatDecimal = "{0:n" + Parametre.CurrentUser.Params.LocalComportement.TailleDecimal + "}";
            // Every column is told the behaviour settings changed, with compmoSauv raised and
            // always lowered in finally.
            compmoSauv++;
            try
            {
                if (Columns != null)
                {
                    for (int i = 0; i < Columns.Count; i++)
                    {
                        Columns[i].OnModificationComportement();
                    }
                }
            }
            finally
            {
                compmoSauv--;
            }

            OnRezisePanlRecherche();
            OkCEstBons();
        }

        /// <summary>
        /// Runs its body once per instance, guarded by unefois: turns on immediate modification,
        /// computes scrolling, places the header at minus the horizontal scroll value, resumes
        /// layout on the panels, scrollbar and control, then repaints them.
        /// </summary>
        private void OkCEstBons()
        {
            if (unefois)
            {
                unefois = false;
                _ImediateModification = true;
                _CalculScroll();
                _CalculPosHeader(-bhScrollBar.Value);
                Invalidate();
                tPanel.ResumeLayout();
                bPanel.ResumeLayout();
                bvScrollBar.ResumeLayout();
                ResumeLayout();

                tPanel.Invalidate();
                bPanel.Invalidate();
                bvScrollBar.Invalidate();
                Invalidate();

            }
        }

        /// <summary>
        /// Each tick disables the timer, resets its interval from the typing latency, or 500 ms
        /// when that is 0, and then applies the pending _TSelected value to Selected.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            if (!(Params.DesignMode))
            {
                timer2.Enabled = false;
                if (Parametre.CurrentUser.Params.LocalComportement.LatenceDeSaisie != 0)
                    timer2.Interval = Parametre.CurrentUser.Params.LocalComportement.LatenceDeSaisie;
                else
                    timer2.Interval = (int)500;
                Selected = _TSelected;
            }
        }

        /// <summary>
        /// Showing or hiding the list cancels any edit in progress.
        /// </summary>
        private void BListView_VisibleChanged(object sender, EventArgs e)
        {
            AnnuleSaisie();
        }
        /// <summary>
        /// The index overloads ignore an out-of-range index such as -1 or Items.Count instead of
        /// throwing.
        /// </summary>
        public void AddRemoveMultiCheck(int Index)
        {
            if (Index >= 0 && Index < Items.Count)
                AddRemoveMultiCheck(Items[Index]);
        }
        public void AddMultiCheck(int Index)
        {
            if (Index >= 0 && Index < Items.Count)
                AddMultiCheck(Items[Index]);
        }
        public void RemoveMultiCheck(int Index)
        {
            if (Index >= 0 && Index < Items.Count)
                RemoveMultiCheck(Items[Index]);
        }
        /// <summary>
        /// The check key of a row is the donnee in the data slot just past the last column. Nothing
        /// happens while a cell is being edited.
        /// </summary>
        public void AddRemoveMultiCheck(BListViewItem Item)
        {
            if (CaseEditActivate == false)
            {
                lock (_MutexMulti)
                {
                    // The clicked row and every other row in _ListeMultiSelect are toggled one by
                    // one, so with A checked and B unchecked both selected, A ends unchecked and B
                    // checked.
                    if (_ListCheck.ContainsKey(Item.data[Columns.Count].donnee))
                        _ListCheck.Remove(Item.data[Columns.Count].donnee);
                    else
                        _ListCheck.Add(Item.data[Columns.Count].donnee, false);
                    foreach (BListViewItem I in _ListeMultiSelect)
                    {
                        if ((BListViewItem)Item != I)
                        {
                            if (_ListCheck.ContainsKey(I.data[Columns.Count].donnee))
                                _ListCheck.Remove(I.data[Columns.Count].donnee);
                            else
                                _ListCheck.Add(I.data[Columns.Count].donnee, false);
                        }
                    }
                    // Unlike the add and remove variants, this one raises the event every time,
                    // even when the selection is empty apart from the clicked row.
                    if (EvMultiSelectCheckChange != null)
                        EvMultiSelectCheckChange(this, System.EventArgs.Empty);
                }
                Invalidate();
            }
        }
        /// <summary>
        /// Adds only missing keys for the row and the other selected rows; already checked rows
        /// stay checked.
        /// </summary>
        public void AddMultiCheck(BListViewItem Item)
        {
            bool changed = false;
            if (CaseEditActivate == false)
            {
                lock (_MutexMulti)
                {
                    if (!_ListCheck.ContainsKey(Item.data[Columns.Count].donnee))
                    {
                        _ListCheck.Add(Item.data[Columns.Count].donnee, false);
                        changed = true;
                    }
                    foreach (BListViewItem I in _ListeMultiSelect)
                    {
                        if ((BListViewItem)Item != I)
                        {
                            if (!_ListCheck.ContainsKey(I.data[Columns.Count].donnee))
                            {
                                _ListCheck.Add(I.data[Columns.Count].donnee, false);
                                changed = true;
                            }
                        }
                    }
                    // The event is raised only when at least one key was actually added.
                    if ((EvMultiSelectCheckChange != null) & changed == true)
                        EvMultiSelectCheckChange(this, System.EventArgs.Empty);
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Replaces the whole check set with one entry per row, stored with true instead of false.
        /// </summary>
        public void AddMultiCheckAll()
        {
            bool changed = false;
            if (CaseEditActivate == false)
            {
                lock (_MutexMulti)
                {
                    this._ListCheck.Clear();
                    for (int i = 0; i < this.Items.Count; i++)
                    {
                        _ListCheck.Add(this.Items[i].data[Columns.Count].donnee, true);
                        // changed is only set inside the loop, so on an empty list the set is
                        // cleared and no event is raised.
                        changed = true;
                    }

                    if ((EvMultiSelectCheckChange != null) & changed == true)
                        EvMultiSelectCheckChange(this, System.EventArgs.Empty);
                }
                Invalidate();
            }
        }

        /// <summary>
        /// changed is set whenever the clicked row or another selected row is removed, and the
        /// event is raised only then.
        /// </summary>
        public void RemoveMultiCheck(BListViewItem Item)
        {
            // Like the other multi-check methods, this does nothing while a cell is being edited,
            // and the repaint comes after the lock is released.
            bool changed = false;
            if (CaseEditActivate == false)
            {
                lock (_MutexMulti)
                {
                    if (_ListCheck.ContainsKey(Item.data[Columns.Count].donnee))
                    {
                        _ListCheck.Remove(Item.data[Columns.Count].donnee);
                        changed = true;
                    }
                    foreach (BListViewItem I in _ListeMultiSelect)
                    {
                        // The clicked row is skipped here because it was already handled above.
                        if ((BListViewItem)Item != I && _ListCheck.ContainsKey(I.data[Columns.Count].donnee))
                        {
                            _ListCheck.Remove(I.data[Columns.Count].donnee);

                            changed = true;
                        }
                    }
                    if ((EvMultiSelectCheckChange != null) & changed == true)
                        EvMultiSelectCheckChange(this, System.EventArgs.Empty);
                }
                Invalidate();
            }
        }

        public event EventHandler<ThemeForm.EventArgsThemeForm> EvEnterPrincipal;
    }
}

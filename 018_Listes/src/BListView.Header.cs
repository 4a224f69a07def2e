/*
 * Lays out and repaints the list control's sub-panels: the scrolling body panel `bPanel`, an
 * optional totals panel `tPanel`, a search panel, the two scroll bars, and the column headers with
 * their optional grouped super-headers. `_SizeHeader` is the full resize path: it sets header
 * heights, places the panels for the totals row position and popup mode, then calls
 * `_CalculScroll` and `_CalculPosHeader`, which in turn calls `_CompositionSupHeader`.
 * `BeginUpdate` clears `_ImediateModification` so header positioning and scroll updates are
 * skipped until `EndUpdate` restores the flag and recomputes everything. The rest keeps a row
 * visible through `_PremierVisible` and the vertical bar, draws the multi-select marks, runs
 * incremental keyboard search, and handles focus with in-cell editors.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using Drawing = System.Drawing;
using utilitaires;
using VegaControl;

namespace Listes
{
    public partial class BListView : Control,TemplateObjet.IUpdateIU
    {
        /// <summary>
        /// Recomputes the whole layout. A `test` of 1 forces the vertical scroll bar and its panel
        /// visible and sets `_TestScroll`. A `test` of 2 hides them and clears it. Any other value
        /// keeps the current scroll visibility, so `bPanel` width follows whatever `_TestScroll`
        /// already holds.
        /// </summary>
        internal void _SizeHeader(int test = 0)
        {
            // Layout is suspended on the control and every child before the many
            // `Left`/`Top`/`Width` assignments below, so no intermediate layout runs. Each one is
            // resumed at the end, innermost first.
            SuspendLayout();
            bPanel.SuspendLayout();
            tPanel.SuspendLayout();
            vPanelRecherche.SuspendLayout();
            vPanelScrollV.SuspendLayout();
            bvScrollBar.SuspendLayout();
            bhScrollBar.SuspendLayout();
            // Header heights are fixed first, before the panels are placed and the headers are
            // positioned horizontally further down.
            _CalculPosHeaderTaille();
            if (test == 1)
            {
                bvScrollBar.Visible = true;
                vPanelScrollV.Visible = true;
                this._TestScroll = true;
            }
            else if (test == 2)
            {
                bvScrollBar.Visible = false;
                vPanelScrollV.Visible = false;
                this._TestScroll = false;
            }
            // `tPanel` is shown only while the totals row is enabled. The visibility checks avoid
            // setting `Visible` to the value it already has.
            if (_LigneTotal == true && tPanel.Visible == false)
                tPanel.Visible = true;
            else if (_LigneTotal == false && tPanel.Visible == true)
                tPanel.Visible = false;
            // In popup mode (`_FenetrePop`) the search panel sits at the top, and every other
            // panel is pushed down by its height through `tailleplus`. Otherwise the offset stays
            // 0.
            int tailleplus = 0;
            vPanelRecherche.Left = 2;
            vPanelRecherche.Width = Width - 4;
            vPanelRecherche.Top = 2;
            if (_FenetrePop == true)
                tailleplus = vPanelRecherche.Height;
            bvScrollBar.Top = 0;
            bPanel.Left = 2;
            tPanel.Left = 2;
            vPanelRecherche.Left = 2;
            vPanelRecherche.Width = Width - 4;
            // The totals panel is one row tall plus 3 pixels. For example, a row height of 20
            // gives a 23-pixel `tPanel`.
            tPanel.Height = _Tailleligne + 3;
            // With the vertical bar shown, the body loses the bar's width and the bar's panel sits
            // right after it. For example, `Width` 300 and a 17-pixel bar give `bPanel.Width` 279
            // and `vPanelScrollV.Left` 281. The 2-pixel margins on each side explain the `-4`.
            if (_TestScroll == true)
                bPanel.Width = Width - 4 - bvScrollBar.Width;
            else
                bPanel.Width = Width - 4;
            vPanelScrollV.Left = 2 + bPanel.Width;
            vPanelScrollV.Width = bvScrollBar.Width;
            bvScrollBar.Left = 0;
            bhScrollBar.Left = 2;
            // Without a totals row, the body and vertical bar panel start under the optional
            // search panel. The vertical panel fills the height minus the 2-pixel top and bottom
            // margins, and the horizontal bar hugs the bottom edge.
            if (!_LigneTotal)
            {
                vPanelScrollV.Top = 2 + tailleplus;
                bPanel.Top = 2 + tailleplus;
                vPanelScrollV.Height = Height - 4 - tailleplus;
                bhScrollBar.Top = Height - bhScrollBar.Height - 2;
            }
            else
            {
                // With totals on top, `tPanel` comes first and the body starts below it. For
                // example, with `tPanel` 23 high and no popup, `bPanel.Top` is 25.
                if (_PosLigneTotal == PosTaille.Haut)
                {
                    bPanel.Top = 2 + tPanel.Height + tailleplus;
                    bhScrollBar.Top = Height - bhScrollBar.Height - 2;
                    tPanel.Top = 2 + tailleplus;
                    vPanelScrollV.Top = 2 + tPanel.Height + tailleplus;
                }
                else if (_PosLigneTotal == PosTaille.Bas)
                {
                    // With totals at the bottom, `tPanel` sits on the bottom edge and the
                    // horizontal bar is raised above it, so the two never overlap.
                    bPanel.Top = 2 + tailleplus;
                    vPanelScrollV.Top = 2 + tailleplus;
                    bhScrollBar.Top = Height - bhScrollBar.Height - 2 - tPanel.Height;
                    tPanel.Top = Height - tPanel.Height - 2;
                }
                // In both totals positions the vertical bar panel excludes `tPanel`'s height.
                vPanelScrollV.Height = Height - 4 - tPanel.Height - tailleplus;
            }
            // `_CalculScroll` must run after `bPanel.Width` is final, because it compares the
            // summed column widths with that width and then sets `bPanel.Height`.
            _CalculScroll();
            bhScrollBar.Width = bPanel.Width;
            tPanel.Width = Width - 4;
            // Headers are offset by the negative horizontal scroll value, so scrolling right
            // slides them left in step with the cells.
            _CalculPosHeader(-bhScrollBar.Value);
            bPanel.Invalidate();
            tPanel.Invalidate();
            vPanelRecherche.Invalidate();
            bhScrollBar.ResumeLayout();
            bvScrollBar.ResumeLayout();
            vPanelScrollV.ResumeLayout();
            vPanelRecherche.ResumeLayout();
            tPanel.ResumeLayout();
            bPanel.ResumeLayout();
            ResumeLayout();
            // Called only after every layout has been resumed, so it sees the final panel sizes.
            OnRezisePanlRecherche();
        }

        /// <summary>
        /// Draws the multi-select mark of one row as a radio button inside `RectangleCase`. A row
        /// counts as checked when its key, the data cell at index `Columns.Count` (one past the
        /// last displayed column), is present in `_ListCheck`. `Checkb` encodes the visual state:
        /// 1–4 are the unchecked normal, hot, pressed and disabled states, 5–8 the same for
        /// checked, and 9–12 for indeterminate.
        /// </summary>
        internal void _CheckBox(Graphics interGraphics, Rectangle RectangleCase, int TailleLigne, int ligne)
        {
            // Guards against a row index outside `_Items` and against a list without columns
            // before indexing the row's data.
            if (ligne < 0 || ligne >= _Items.Count || this.Columns.Count == 0)
                return;
            int Checkb = 0; CheckState check = CheckState.Unchecked;
            // `_ListCheck` is read under `_MutexMulti`, the lock used for the multi-selection set.
            lock (_MutexMulti)
            {
                if (_ListCheck.ContainsKey(_Items[ligne].data[Columns.Count].donnee))
                    check = CheckState.Checked;
            }
            // The mark is inset 2 pixels on every side of the cell. For example, a 20×20 cell at
            // (0,0) gives a 16×16 box at (2,2).
            RECT rectangleswitch = new RECT(new Rectangle(RectangleCase.X + 2, RectangleCase.Y + 2, RectangleCase.Width - 4, RectangleCase.Height - 4));
            switch (check)
            {
                case CheckState.Checked:
                    Checkb = 5;
                    break;
                case CheckState.Unchecked:
                    Checkb = 1;
                    break;
                case CheckState.Indeterminate:
                    Checkb = 9;
                    break;
            }
            // The disabled state takes precedence over hover. The hot state is used only when the
            // mouse is over the control and this row is the preselected one.
            if (!Enabled)
            {
                switch (check)
                {
                    case CheckState.Checked:
                        Checkb = 8;
                        break;
                    case CheckState.Unchecked:
                        Checkb = 4;
                        break;
                    case CheckState.Indeterminate:
                        Checkb = 12;
                        break;
                }
            }
            else if (this._BMouseEnter && ligne == this._PreSelect)
            {
                switch (check)
                {
                    case CheckState.Checked:
                        Checkb = 6;
                        break;
                    case CheckState.Unchecked:
                        Checkb = 2;
                        break;
                    case CheckState.Indeterminate:
                        Checkb = 10;
                        break;
                }
            }

            // The themed renderer is used only when visual styles are active and the body panel's
            // `_AfficheCadreSelecte` flag is set. Otherwise the classic `ControlPaint` drawing
            // below is used.
            if (ThemeRoutines.IsThemeActive() == 1 && bPanel._AfficheCadreSelecte)
            {
                VisualStyleRenderer renderer = null;
                switch (Checkb)
                {
                    case 8:
                        renderer = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.CheckedDisabled);
                        break;
                    case 5:
                        renderer = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.CheckedNormal);
                        break;
                    case 6:
                        renderer = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.CheckedHot);
                        break;
                    case 7:
                        renderer = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.CheckedPressed);
                        break;
                    case 2:
                        renderer = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.UncheckedHot);
                        break;
                    case 4:
                        renderer = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.UncheckedDisabled);
                        break;
                    case 1:
                        renderer = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.UncheckedNormal);
                        break;
                    case 3:
                        renderer = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.UncheckedPressed);
                        break;
                }
                renderer.DrawBackground(interGraphics, rectangleswitch.ToRectangle());
            }
            else
            {
                // `ButtonState` has no hover value, so hot states draw like normal ones and only
                // the checked, pushed and inactive flags differ.
                ButtonState ButEtat = ButtonState.Normal;
                switch (Checkb)
                {
                    case 8:
                        ButEtat = ButtonState.Checked | ButtonState.Inactive;
                        break;
                    case 5:
                        ButEtat = ButtonState.Checked;
                        break;
                    case 6:
                        ButEtat = ButtonState.Checked;
                        break;
                    case 7:
                        ButEtat = ButtonState.Checked | ButtonState.Pushed;
                        break;
                    case 2:
                        ButEtat = ButtonState.Normal;
                        break;
                    case 4:
                        ButEtat = ButtonState.Inactive;
                        break;
                    case 1:
                        ButEtat = ButtonState.Normal;
                        break;
                    case 3:
                        ButEtat = ButtonState.Pushed;
                        break;
                    case 10:
                        ButEtat = ButtonState.Normal;
                        break;
                    case 9:
                        ButEtat = ButtonState.Normal;
                        break;
                    case 11:
                        ButEtat = ButtonState.Pushed;
                        break;
                    case 12:
                        ButEtat = ButtonState.Inactive;
                        break;
                }
                // Classic drawing uses a further 1-pixel inset. The 16×16 box at (2,2) becomes
                // 14×14 at (3,3).
                Rectangle r = rectangleswitch.ToRectangle();
                r.X += 1;
                r.Y += 1;
                r.Width -= 2;
                r.Height -= 2;
                ControlPaint.DrawRadioButton(interGraphics, r, ButEtat);
            }
        }

        /// <summary>
        /// Builds one super-header per run of adjacent columns sharing the same `Lieur`, keeps a
        /// pool of `SupColumnHeader` controls of the same size in `bPanel`, and then positions them
        /// left to right from `depart`. When `RecalculSupHeader` is false, only the positioning
        /// pass runs, reusing the groups from the last recalculation. When super-headers are hidden
        /// or in design mode, all of them are removed from the panel.
        /// </summary>
        private void _CompositionSupHeader(int depart, bool RecalculSupHeader)
        {
            if (this._SupHeaderVisible && !Parametre.Params.DesignMode)
            {
                if (RecalculSupHeader)
                {
                    this._InfosSupEntete.Clear();
                    for (int i = 0; i < this._Columns.Count; i++)
                    {
                        // A new group starts whenever `Lieur` differs from the previous group's,
                        // so only neighbours merge. Columns with `Lieur` values A, A, B, A give
                        // three groups. Columns are expected in display order, which
                        // `_CalculPosHeader` sorts them into before calling here.
                        if (this._InfosSupEntete.Count == 0 || this._InfosSupEntete[_InfosSupEntete.Count - 1].Lieur != this._Columns[i].Lieur)
                        {
                            _SupEnteteInfo sei = new _SupEnteteInfo();
                            sei.Text = this._Columns[i].TitreSuperieur;
                            sei.SFont = this._Columns[i].SFont;
                            sei.SAlign = this._Columns[i].SAlign;
                            sei.Lieur = this._Columns[i].Lieur;
                            this._InfosSupEntete.Add(sei);
                        }
                        // A group's width is the sum of its columns' widths. For example, columns
                        // of 80 and 120 sharing a `Lieur` give a group 200 wide holding both
                        // column headers.
                        this._InfosSupEntete[_InfosSupEntete.Count - 1].Taille += this._Columns[i].Width;
                        this._InfosSupEntete[_InfosSupEntete.Count - 1].BColumnHeaders.Add(this._Columns[i]);
                    }
                    foreach (_SupEnteteInfo sei in this._InfosSupEntete)
                    {
                        if (sei.Text == "" && sei.BColumnHeaders.Count == 1) //S'il n'y a pas de titre on reprend le titre du header seulement s'il n'y a qu'une colonne
                        {
                            sei.Text = sei.BColumnHeaders[0].Text;
                            sei.Unique = true;
                        }
                    }
                    // The control pool is resized to the group count. Surplus controls are removed
                    // from the end, and new ones are wired to `columnHeader_Click` before joining
                    // the panel.
                    if (this._SupColumns.Count > this._InfosSupEntete.Count)  //on enleve les superieurs en trop
                    {
                        for (int i = this._SupColumns.Count - 1; i >= this._InfosSupEntete.Count; i--)
                        {
                            this.bPanel.Controls.Remove(this._SupColumns[i]);
                            this._SupColumns[i].AllowDrop = false;
                            this._SupColumns.RemoveAt(i);
                        }
                    }
                    else if (this._SupColumns.Count < this._InfosSupEntete.Count) //on rajoute les superieurs en moins
                    {
                        for (int i = this._SupColumns.Count; i < this._InfosSupEntete.Count; i++)
                        {
                            SupColumnHeader sch = new SupColumnHeader();
                            sch.Click += new EventHandler(columnHeader_Click);
                            this.bPanel.Controls.Add(sch);
                            sch.AllowDrop = true;
                            this._SupColumns.Add(sch);
                        }
                    }
                }
                // `sizer` starts at `depart` and skips the check column in multi-select mode,
                // matching where `_CalculPosHeader` puts the first column. For example, `depart`
                // -30 and a 20-pixel check column put the first super-header at -10.
                int i1 = 0; int sizer = depart;
                if (this._MultiSelect)
                    sizer += benColumnCheck0.Width;
                foreach (SupColumnHeader sc in this._SupColumns)
                {
                    if (sc.Top != 0) sc.Top = 0;
                    if (RecalculSupHeader == true)
                    {
                        sc.BColumnHeaders = this._InfosSupEntete[i1].BColumnHeaders;
                        sc.SupEnteteInfo = this._InfosSupEntete[i1];
                    }
                    sc.Unique = this._InfosSupEntete[i1].Unique;
                    // A single-column untitled group spans both header rows and is brought to the
                    // front. It therefore covers its column header and takes over its
                    // clickability, image, line wrapping and tooltips.
                    if (this._InfosSupEntete[i1].Unique)
                    {
                        if (sc.Height != _TailleSupHeader + _TailleHeader) sc.Height = _TailleSupHeader + _TailleHeader;
                        sc.Cliquable = sc.BColumnHeaders[0].ControlHeader.Cliquable;
                        sc.ImageAlign = sc.BColumnHeaders[0].ControlHeader.ImageAlign;
                        sc.ImageIndex = sc.BColumnHeaders[0].ControlHeader.ImageIndex;
                        sc.ReturnLigne = sc.BColumnHeaders[0].ReturnLigne;
                        sc.InfoToolTip = sc.BColumnHeaders[0].InfoToolTip;
                        sc.IInfoToolTip = sc.BColumnHeaders[0].IInfoToolTip;
                        sc.BringToFront();
                    }
                    else
                    {
                        // A real group occupies only the top band and is not clickable. It shows
                        // no image or tooltip.
                        sc.ReturnLigne = false;
                        sc.ImageIndex = -1;
                        sc.Cliquable = false;
                        sc.InfoToolTip = "";
                        sc.IInfoToolTip = "";
                        if (sc.Height != _TailleSupHeader) sc.Height = _TailleSupHeader;
                    }
                    if (sc.Width != this._InfosSupEntete[i1].Taille) sc.Width = this._InfosSupEntete[i1].Taille;
                    if (sc.Text != _InfosSupEntete[i1].Text) sc.Text = _InfosSupEntete[i1].Text;
                    sc.Font = _InfosSupEntete[i1].SFont;
                    if (sc.TextAlign != _InfosSupEntete[i1].SAlign) sc.TextAlign = _InfosSupEntete[i1].SAlign;
                    // Each super-header follows the previous one. A first header at -10 that is
                    // 200 wide puts the next at 190.
                    if (sc.Left != sizer) sc.Left = sizer;
                    sizer += sc.Width;
                    sc.Invalidate();
                    i1++;
                }
            }
            else if (this._SupColumns.Count != 0)
            {
                foreach (SupColumnHeader sc in this._SupColumns)
                {
                    sc.AllowDrop = false;
                    bPanel.Controls.Remove(sc);
                }
                this._SupColumns.Clear();
            }
        }

        /// <summary>
        /// Copies the column tooltip onto each single-column super-header. It walks `_SupColumns`
        /// and `_InfosSupEntete` by the same index, so both must have the same count, as
        /// `_CompositionSupHeader` leaves them.
        /// </summary>
        protected void AffecteToolTipMacroColonne()
        {
            int i = 0;
            foreach (SupColumnHeader sc in this._SupColumns)
            {
                if (this._InfosSupEntete[i].Unique)
                    sc.IInfoToolTip = sc.BColumnHeaders[0].IInfoToolTip;
                ++i;
            }
        }

        /// <summary>
        /// Forwards a click to the column header under a clickable super-header. It then copies
        /// that header's image index back, so the super-header shows whatever image the column
        /// click left.
        /// </summary>
        private void columnHeader_Click(object sender, EventArgs e)
        {
            // pour les clics en mode super entete on met a jour le clic du header en question
            if (((SupColumnHeader)sender).Cliquable)
            {
                ((SupColumnHeader)sender).BColumnHeaders[0].PerformClick();
                ((SupColumnHeader)sender).ImageIndex = ((SupColumnHeader)sender).BColumnHeaders[0].ControlHeader.ImageIndex;
            }
        }

        /// <summary>
        /// The default form recomputes the super-header groups as well.
        /// </summary>
        internal void _CalculPosHeader(int depart)
        {
            _CalculPosHeader(depart, true);
        }

        /// <summary>
        /// Places the headers horizontally. It returns at once while updates are deferred
        /// (`_ImediateModification` false). The check column comes first, then each column at the
        /// running sum of the previous widths, then the super-headers, and finally the filler
        /// header `benColumnHeader0`, which covers the rest of the panel width. `depart` is the
        /// negative horizontal scroll offset.
        /// </summary>
        internal void _CalculPosHeader(int depart, bool RecalculSupHeader)
        {
            if (_ImediateModification == false)
                return;
            // repositionne les composants headers
            int droite = depart;
            if (this._MultiSelect)
            {
                if (benColumnCheck0.Left != droite || benColumnCheck0.Width != _TailleCoche)
                {
                    benColumnCheck0.Left = droite;
                    benColumnCheck0.Width = _TailleCoche;
                }
                droite += benColumnCheck0.Width;
            }
            // Sorting reorders `_Columns` itself into display order, so this must not run while a
            // caller is enumerating `_Columns`.
            this._Columns.Sort(new ListColumnHeader.TrieDansLOdreDAffichage());
            for (int i = 0; i < _Columns.Count; ++i)
            {
                BColumnHeader aColumnHeader = _Columns[i];
                if (aColumnHeader.ControlHeader.Left != droite)
                {
                    aColumnHeader.ControlHeader.Left = droite;
                }
                droite += aColumnHeader.ControlHeader.Width;
            }
            _CompositionSupHeader(depart, RecalculSupHeader);
            benColumnHeader0.Left = droite;
            // The filler takes whatever width remains. For example, `bPanel` 400 wide with columns
            // ending at 350 gives a 50-pixel filler, and columns overflowing the panel give 0.
            if (bPanel.Width - droite > 0)
                benColumnHeader0.Width = bPanel.Width - droite;
            else
                benColumnHeader0.Width = 0;
        }

        /// <summary>
        /// Sets the vertical placement of headers. Column headers sit below the super-header band
        /// when it is visible, and at the top otherwise. The check column and filler header span
        /// the full header height given by `_TailleEntete`.
        /// </summary>
        internal void _CalculPosHeaderTaille()
        {
            //on recalcul la taille des headers si les colonnes ont été déplacés
            this._Columns.Sort(new ListColumnHeader.TrieDansLOdreDAffichage());
            foreach (BColumnHeader aColumnHeader in this._Columns)
            {
                if (_SupHeaderVisible == false)
                    aColumnHeader.ControlHeader.Top = 0;
                else
                    aColumnHeader.ControlHeader.Top = this._TailleSupHeader;
                aColumnHeader.ControlHeader.Height = this._TailleHeader;
            }
            int sizeL = _TailleEntete();
            benColumnHeader0.Top = 0;
            benColumnHeader0.Height = sizeL;
            benColumnCheck0.Top = 0;
            benColumnCheck0.Height = sizeL;
        }

        /// <summary>
        /// Decides whether horizontal scrolling is needed from the total width of the columns not
        /// flagged `BoisMort`, plus the check column in multi-select mode. It then sizes `bPanel`,
        /// the horizontal bar range, and the vertical bar height.
        /// </summary>
        private void _CalculScroll()
        {
            int width = 0;
            int maxwidth = 0;
            int tailleplus = 0;

            if (_FenetrePop == true)
                tailleplus = vPanelRecherche.Height;

            //compte les largeurs de colonnes
            if (_MultiSelect)
            {
                width += benColumnCheck0.Width;
                maxwidth += benColumnCheck0.Width;
            }
            foreach (BColumnHeader aColumnHeader in _Columns)
            {
                if (aColumnHeader.ControlHeader.BoisMort == false)
                {
                    width += aColumnHeader.Width;
                    if (maxwidth < bPanel.Width + this.bhScrollBar.Value)
                        maxwidth += aColumnHeader.Width;
                }
            }
            // calcul du scroll horizontal
            if (width > bPanel.Width)
            {
                // Overflowing columns enable the horizontal bar, and the body is shortened by its
                // height plus the totals panel and popup offset.
                bhScrollBar.Actif = true;
                if (!_LigneTotal)
                    bPanel.Height = Height - bhScrollBar.Height - 4 - tailleplus;
                else
                    bPanel.Height = Height - bhScrollBar.Height - 4 - tPanel.Height - tailleplus;
                // When the range shrinks while the view would run past the right end, `Value` is
                // reduced by the amount `Maximum` drops. For example, columns 600 wide in a 400
                // panel give a new maximum of 219. With an old maximum of 300 and `Value` 250,
                // 400+250 > 600, so `Value` becomes 250-81 = 169. The `+19` margin is part of
                // every maximum.
                if (bPanel.Width + bhScrollBar.Value > width && width - bPanel.Width + 19 < bhScrollBar.Maximum && bhScrollBar.Value - (bhScrollBar.Maximum - (width - bPanel.Width + 19)) >= 0)
                    bhScrollBar.Value = bhScrollBar.Value - (bhScrollBar.Maximum - (width - bPanel.Width + 19));
                bhScrollBar.Maximum = width - bPanel.Width + 19;
            }
            else
            {
                // No overflow resets the horizontal scroll to 0, so headers are no longer shifted,
                // and gives the body the full height.
                bhScrollBar.Maximum = 0;
                bhScrollBar.Actif = false;
                bhScrollBar.Value = 0;
                if (!_LigneTotal)
                    bPanel.Height = Height - 4 - tailleplus;
                else
                    bPanel.Height = Height - 4 - tPanel.Height - tailleplus;
            }
            // Without a horizontal bar the vertical bar takes the full available height. Otherwise
            // it matches the shortened body, so it ends above the horizontal bar.
            if (width <= bPanel.Width)
            {
                if (!_LigneTotal)
                    bvScrollBar.Height = Height - 4 - tailleplus;
                else
                    bvScrollBar.Height = Height - 4 - tPanel.Height - tailleplus;
            }
            else
                bvScrollBar.Height = bPanel.Height;
        }

        /// <summary>
        /// Returns the size of the sample string `"yY"` in the given font. The sample has both
        /// ascenders and descenders, so its height suits a line of text. Results are cached in
        /// `DicFont` under `Font.ToString()`, so fonts with the same description share one
        /// measurement and only the first call measures.
        /// </summary>
        static public SizeF GetMeasure(Control Control, Font Font)
        {
            string cle = Font.ToString();
            if (!DicFont.ContainsKey(cle))
            {
                // Without a handle yet, measure on a bitmap: creating the handle here (Mono) lays the
                // headers out, which sorts the columns that the callers are enumerating.
                using (var image = new Bitmap(1, 1))
                using (var graph = Control.IsHandleCreated ? Control.CreateGraphics() : Graphics.FromImage(image))
                {
                    SizeF sizef = graph.MeasureString("yY", Font);
                    DicFont.Add(cle, sizef);
                }
            }
            return DicFont[cle];
        }
        
        /// <summary>
        /// In automatic mode, the header height is the tallest column font measurement, rounded by
        /// `Convert.ToInt32` to the nearest integer (ties to even), plus `_TaillePlusHeader`. For
        /// example, 15.6 plus 4 gives 20. The field is written only when the value changes.
        /// </summary>
        internal void _CalTailleHeader()
        {
            if (_TailleHeaderAuto)
            {
                int aretenir = 0;
                float sizePoliceMax = 0;
                foreach (BColumnHeader aColumnHeader in _Columns)
                {
                    SizeF sPolice = GetMeasure(this, aColumnHeader.Font);
                    if (sPolice.Height > sizePoliceMax)
                        sizePoliceMax = sPolice.Height;
                }
                if (_TailleHeader != Convert.ToInt32(sizePoliceMax) + _TaillePlusHeader)
                {
                    aretenir = Convert.ToInt32(sizePoliceMax) + _TaillePlusHeader;
                    _TailleHeader = aretenir;
                }
            }
        }

        /// <summary>
        /// Same computation for the super-header band, but measured from each column header
        /// control's own font.
        /// </summary>
        internal void _CalSubTailleHeader()
        {
            if (this._TailleSupHeaderAuto)
            {
                int aretenir = 0;
                float sizePoliceMax = 0;
                foreach (BColumnHeader aColumnHeader in _Columns)
                {
                    SizeF sPolice = GetMeasure(this, aColumnHeader.ControlHeader.Font);
                    if (sPolice.Height > sizePoliceMax)
                        sizePoliceMax = sPolice.Height;
                }
                if (_TailleSupHeader != Convert.ToInt32(sizePoliceMax) + _TaillePlusHeader)
                {
                    aretenir = Convert.ToInt32(sizePoliceMax) + _TaillePlusHeader;
                    _TailleSupHeader = aretenir;
                }
            }
        }

        /// <summary>
        /// calcul la taille des lignes si je demande un calcul auto
        /// </summary>
        public void _CalTailleLigne()
        {
            // The field is compared, but the new value goes through the `Tailleligne` property, so
            // whatever that setter does also runs. For example, a tallest `_ColFont` measuring
            // 13.8 and `_TailleEspace` 3 give 14 + 6 = 20.
            if (_TailleLigneAuto)
            {
                int sizeretenir = 0;
                float sizePoliceMax = 0;
                foreach (BColumnHeader aColumnHeader in _Columns)
                {
                    SizeF sPolice = GetMeasure(this, aColumnHeader._ColFont);
                    if (sPolice.Height > sizePoliceMax)
                        sizePoliceMax = sPolice.Height;
                }
                if (_Tailleligne != Convert.ToInt32(sizePoliceMax) + _TailleEspace * 2)
                {
                    sizeretenir = Convert.ToInt32(sizePoliceMax) + _TailleEspace * 2;
                    Tailleligne = sizeretenir;
                }
            }
        }

        /// <summary>
        /// recalcul l'ordre de colonnes pour l'ordre de base
        /// </summary>
        public void ResetOrdre()
        {
            // Gives every column the same `_Index` and `_PosIndex`, taken from its current
            // position in `Columns`. Display order then matches that sequence, and the result is
            // saved through the two calls below.
            int index = 0;
            foreach (BColumnHeader a in Columns)
            {
                a._Index = index; a._PosIndex = index++;
            }
            SauvOriginalPosCol();
            SauveBrowse();
        }

        /// <summary>
        /// recalcul position et dimension
        /// recalcul des scrolls et des headers
        /// enchaine les actions d'un rafraichissement de la liste
        /// </summary>
        public void RefreshPageList(bool RecalculSupHeader = true)
        {
            // While updates are deferred, scroll and header layout are skipped, but the resize
            // event and the invalidation still happen.
            if (_ImediateModification)
            {
                bvScrollBar.SuspendLayout();
                bhScrollBar.SuspendLayout();
                bPanel.SuspendLayout();
                tPanel.SuspendLayout();
                _CalculScroll();
                _CalculPosHeader(-this.bhScrollBar.Value, RecalculSupHeader);
                bPanel.Invalidate();
                tPanel.ResumeLayout();
                bPanel.ResumeLayout();
                bhScrollBar.ResumeLayout();
                bvScrollBar.ResumeLayout();
            }
            if (this.EventResizeColonne != null)
                this.EventResizeColonne(this, EventArgs.Empty);
            Invalidate();
        }

        /// <summary>
        /// action de début de rafraichissement
        /// </summary>
        public void BeginUpdate()
        {
            // Defers layout on the control, its panels, the vertical bar and every column header
            // until `EndUpdate`. In design mode `_ImediateModification` stays set, so the designer
            // keeps laying out.
            SuspendLayout();
            bPanel.SuspendLayout();
            tPanel.SuspendLayout();
            bvScrollBar.SuspendLayout();
            foreach (var item in this._Columns)
                ((BColumnHeader)item).ControlHeader.SuspendLayout();
            if (!Parametre.Params.DesignMode)
                _ImediateModification = false;
        }

        /// <summary>
        /// action de fin de rafraichissement
        /// recalcul position et dimension
        /// recalcul des scrolls et des headers
        /// enchaine les actions d'un rafraichissement de la liste
        /// </summary>
        public void EndUpdate()
        {
            // The vertical scroll range is expressed in item indices, so it is reset from the item
            // count before anything else.
            bvScrollBar.Maximum = _Items.Count - 1;
            // Immediate layout is restored only while `unefois` is false. When it is set,
            // `_CalculPosHeader` and `EnsureVisible` keep skipping their updates.
            if (!unefois)
                _ImediateModification = true;
            foreach (var item in this._Columns)
            {
                ((BColumnHeader)item).ControlHeader.ResumeLayout();
                ((BColumnHeader)item).ControlHeader.Invalidate();
            }
            // Keeps the selected row in view, or returns to the top when there is no valid
            // selection.
            if (_Selected >= 0 && _Selected < _Items.Count)
                EnsureVisible(_Selected);
            else
                _PremierVisible = 0;
            // The scroll range is recomputed before the headers are placed, because header
            // positions use the horizontal bar's possibly clamped `Value`.
            _CalculScroll();
            _CalculPosHeader(-this.bhScrollBar.Value);
            Update();
            tPanel.ResumeLayout();
            bPanel.ResumeLayout();
            bvScrollBar.ResumeLayout();
            ResumeLayout();
            tPanel.Invalidate();
            bPanel.Invalidate();
            bvScrollBar.Invalidate();
            Invalidate();
        }

        /// <summary>
        /// A `BeginUpdate`/`EndUpdate` pair with nothing in between, used to run `EndUpdate`'s full
        /// recomputation of scroll, headers and visible rows.
        /// </summary>
        public void RefreshColumns()
        {
            BeginUpdate();
            try
            {

            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Scrolls the fewest rows needed to show row `index`, clamped to the item range. A row
        /// above the first visible row becomes the first visible row. A row below the last fully
        /// visible row becomes the bottom row. Row heights are summed from the header height
        /// against the body's client height. For example, with a 200-pixel body, a 20-pixel header
        /// and 20-pixel rows, nine rows fit.
        /// </summary>
        public void EnsureVisible(int index)
        {
            int LargeChange1 = bvScrollBar.LargeChange;

            if (_Items.Count == 0)
            {
                return;
            }
            if (index >= _Items.Count)
                index = _Items.Count - 1;
            if (index < 0)
                index = 0;
            if (_PremierVisible < 0)
                _PremierVisible = 0;
            if (index < _PremierVisible)
            {
                _PremierVisible = index;
                if (_ImediateModification)
                    SetValuebvScrollBar(this._PremierVisible);
            }
            else
            {
                // Finds `dernier`, the last row that fits entirely when starting from
                // `_PremierVisible`. With the numbers above and `_PremierVisible` 0, `dernier` is
                // 8.
                int TailleTotale = this._TailleEntete();
                int dernier = _PremierVisible;
                for (int i = _PremierVisible; i < _Items.Count; ++i)
                {
                    TailleTotale += this._Items[i].Height;
                    if (TailleTotale > bPanel.ClientRectangle.Height)
                        break;
                    dernier = i;
                }
                // Walks back from `index` while rows still fit, so `index` ends at the bottom. For
                // `index` 30 with the numbers above, the walk stops when the total reaches 220,
                // leaving `_PremierVisible` at 22.
                if (index > dernier)
                {
                    TailleTotale = this._TailleEntete();
                    for (int i = index; i > -1; --i)
                    {
                        TailleTotale += this._Items[i].Height;
                        if (TailleTotale > bPanel.ClientRectangle.Height)
                            break;
                        _PremierVisible = i;
                    }
                }
                if (_PremierVisible < 0)
                    _PremierVisible = 0;
                // Near the end of the list, the first visible row is pinned to `Count -
                // LargeChange - 1`. For example, 100 items and a `LargeChange` of 10 pin it at 89.
                if (this._PremierVisible >= (this._Items.Count - LargeChange1 - 1) && LargeChange1 > 1)
                    _PremierVisible = this._Items.Count - LargeChange1 - 1;
                if (_PremierVisible < 0)
                    _PremierVisible = 0;
                if (_ImediateModification)
                {
                    // When pinned at the end, the bar is moved to its last position so the thumb
                    // reaches the bottom. Otherwise it follows the first visible row, with the
                    // requested index as the remaining case.
                    if (this._PremierVisible == this._Items.Count - LargeChange1 - 1)
                        SetValuebvScrollBar(this._Items.Count - 1);
                    else if (this._PremierVisible < this._Items.Count - LargeChange1 - 1)
                        SetValuebvScrollBar(this._PremierVisible);
                    else
                        SetValuebvScrollBar(index);
                }
            }
            if (_ImediateModification)
                bPanel.Invalidate();
        }

        /// <summary>
        /// Presetting `_PremierVisible` to `index` sends `EnsureVisible` down its forward path. The
        /// row therefore becomes the first visible one, unless the end-of-list pin moves it back.
        /// </summary>
        public void EnsureVisibleForce(int index)
        {
            this._PremierVisible = index;
            EnsureVisible(index);
        }

        /// <summary>
        /// Clamps `index` into the bar's `Minimum`–`Maximum` range before assigning it.
        /// </summary>
        public void SetValuebvScrollBar(int index)
        {
            if (index >= bvScrollBar.Maximum)
                bvScrollBar.Value = bvScrollBar.Maximum;
            else if (index <= bvScrollBar.Minimum)
                bvScrollBar.Value = bvScrollBar.Minimum;
            else
                bvScrollBar.Value = index;
        }

        /// <summary>
        /// Declared with `new`, so only calls made through a `BListView` reference also repaint the
        /// panels. A call through a `Control` reference reaches the base method alone.
        /// </summary>
        public virtual new void Invalidate()
        {
            if (tPanel.Visible)
                tPanel.Invalidate();
            bPanel.Invalidate();
            base.Invalidate();
        }

        public void ControlCheckTree()
        {
            _ControlCheckTree(this._Items);
        }

        /// <summary>
        /// Rebuilds check counts in a tree list. Each node with children gets its tree-column `Tag`
        /// reset to `Unchecked` and its `_NBChildCheck` cleared. Each checked leaf adds 2 to its
        /// `_Node`'s `NBChildCheck`. It runs only when a tree column with check boxes exists and
        /// the collection has a tree list.
        /// </summary>
        private void _ControlCheckTree(BListViewItemCollection Items)
        {
            if (this._TreeColumn != null && Items.Count > 0 && this._TreeColumn.CheckBox && Items._ListTree != null)
            {
                int index = _TreeColumn.Index;
                for (int i = 0; i < Items._ListTree.Count; i++)
                {
                    if (Items._ListTree[i]._NBChild > 0)
                    {
                        Items._ListTree[i].data[index].Tag = CheckState.Unchecked;
                        Items._ListTree[i]._NBChildCheck = 0;
                    }
                    else
                    {
                        if (Items._ListTree[i].data[index].Check == CheckState.Checked)
                        {
                            if (Items._ListTree[i]._Node != null)
                                Items._ListTree[i]._Node.NBChildCheck += 2;
                        }
                    }
                }
            }
        }

        #region DIVERS
        /// <summary>
        /// evenement de redimensionnement
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BListView_SizeChanged(object sender, EventArgs e)
        {
            // A resize relayouts everything with `test` 0, keeping the current vertical bar
            // visibility.
            _SizeHeader(0);

        }

        /// <summary>
        /// evenement changement de valeur du scroll vertictal
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bvScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // `Update` repaints pending body invalidations immediately, so the rows follow the
            // thumb while it moves.
            bPanel.Update();
            if (tPanel.Visible)
                tPanel.Invalidate();
        }

        /// <summary>
        /// evenement de defilement du scroll
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bvScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Turns the thumb position into the row to show at the bottom: `NewValue +
            // LargeChange`. `_PremierVisible` is reset to 0 first, so `EnsureVisible` measures
            // from the top and walks back from that row. For example, `NewValue` 40 and
            // `LargeChange` 10 show row 50 at the bottom. With 100 items, any value of 90 or more
            // becomes 89, which shows the last row. When only one row is visible, the page size
            // counts as 0.
            int LargeChange = bvScrollBar.LargeChange;
            if (this._PremierVisible - this._DernierVisible == 0)
                LargeChange = 0;
            int NewValue = 0;
            if (e.NewValue >= this._Items.Count - LargeChange)
                NewValue = _Items.Count - 1 - LargeChange;
            else
                NewValue = e.NewValue;
            this._PremierVisible = 0;
            EnsureVisible(NewValue + LargeChange);
        }

        /// <summary>
        /// evenement de perte de focus 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BListView_Leave(object sender, EventArgs e)
        {
            // Ignored while focus stays inside the control, such as in an in-cell editor, or while
            // a validation is running. With an active cell edit, a false result from
            // `ValidetedEdit` hides the editors, and otherwise the selected column's editor gets
            // focus back.
            if (ContainsFocus || _ValidationEncours)
                return;
            if (_SaisieBox && CaseEditActivate)
            {
                int cmd = 0;
                if (ValidetedEdit(EventArgsEdit.SensValidation.Aucun, ref cmd) == false)
                    _ControlSaisies.SetVisibleFalse();
                else
                    _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Focus();
            }
            else
                _ControlSaisies.SetVisibleFalse();
            // Edit mode is cleared on every path that gets this far.
            CaseEditActivate = false;
            bPanel.Invalidate();
        }

        /// <summary>
        /// evenement de prise de focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BListView_Enter(object sender, EventArgs e)
        {
            // On entry with an active cell edit and a valid selection, `ColSelect` moves to the
            // first editable column at or after the current one, starting from 0 when it is 0 or
            // less. The editor's text is selected only when the selected row is in view. With
            // entry boxes but no active edit, editing starts on the first cell, unless focus is
            // already inside.
            if (_SaisieBox && CaseEditActivate)
            {
                if (SelectValide() == true)
                {
                    if (this._ColSelect <= 0)
                        for (int i = 0; i < this._Columns.Count; i++)
                        {
                            if (this._Columns[i].GetColonneEdit(this._Selected))
                            {
                                this.ColSelect = i;
                                break;
                            }
                        }
                    else
                        for (int i = _ColSelect; i < this._Columns.Count; i++)
                        {
                            if (this._Columns[i].GetColonneEdit(this._Selected))
                            {
                                this.ColSelect = i;
                                break;
                            }
                        }
                    if (_ColSelect >= 0 && _Items.Count > 0 && _Columns.Count > 0 && _Selected >= this._PremierVisible && _Selected <= this._DernierVisible)
                        _ControlSaisies[_Columns[this._ColSelect]._TypeSaisie].SelectAll();
                }
            }
            else if (_SaisieBox && !ContainsFocus)
                EditPremiereCase();
            else
                this.Focus();
            bPanel.Invalidate();
        }

        /// <summary>
        /// evenement de desplacement de la roulette de la souris
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BPanel_MouseWheel(object sender, MouseEventArgs e)
        {
            // Each wheel notch scrolls half a page, at least one row's worth of page. For example,
            // a `LargeChange` of 10 moves 5 rows. Scrolling up asks for a row above the first,
            // which `EnsureVisible` makes the new first row. Scrolling down advances
            // `_PremierVisible` first, so `EnsureVisible` keeps it and applies the end-of-list
            // pin.
            int LargeChange = bvScrollBar.LargeChange;
            if (LargeChange == 0)
                LargeChange = 1;
            if (e.Delta > 0)
            {
                if (_Items.Count > 0)
                {
                    if (this._PremierVisible - (LargeChange / 2) >= 0)
                        EnsureVisible(this._PremierVisible - (LargeChange / 2));
                    else if (this._PremierVisible > 0)
                        EnsureVisible(0);
                }
            }
            else
            {
                if (_Items.Count > 0)
                {
                    if (this._PremierVisible + (LargeChange / 2) <= this._Items.Count - 1)
                    {
                        this._PremierVisible += (LargeChange / 2);
                        EnsureVisible(this._PremierVisible);
                    }
                    else if (this._PremierVisible < this._Items.Count - 1)
                        EnsureVisible(this._Items.Count - 1);
                }
            }
            ((HandledMouseEventArgs)e).Handled = true;
        }

        private void BListView_SystemColorsChanged(object sender, EventArgs e)
        {
            // When the fill colour is derived from the contour colour, both selection fills are
            // recomputed in a chain. The selection fill comes from the contour, and the
            // preselection fill comes from that new selection fill.
            if (_CSContour2CSFond)
            {
                this._ColorSelectFond = Drawsplus.HLSSelect(this._ColorSelectContour);
                _ColorPreSelectFond = Drawsplus.HLSSelect(this._ColorSelectFond);
            }
        }

        /// <summary>
        /// recherche
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BListView_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Incremental search by typing while the search panel doesn't have focus and search
            // columns exist. Characters above code 16 are appended, so Backspace (code 8), which
            // `KeyDown` handles, only triggers the search below. With the timeout on, a gap longer
            // than `_LimiteTimeOutRecherche` milliseconds restarts the buffer. For example, with a
            // limit of 1000, typing "a" then "b" 1.5 seconds later searches "B".
            if (this._ColonnesRecherche.Count > 0 && this.vPanelRecherche.ContainsFocus == false)
            {
                if (e.KeyChar > 16)
                {
                    if ((_ChampRecherche.Length > 0) && _TimeOutRecherche)
                    {
                        TimeSpan ts = DateTime.Now - _Oldtime;
                        if (ts.TotalMilliseconds > _LimiteTimeOutRecherche)
                            ChampRecherche = "";
                    }
                    ChampRecherche = ChampRecherche + e.KeyChar;
                    _Oldtime = DateTime.Now;
                }
                // The search is case-insensitive through upper-casing. An emptied buffer clears
                // the search panel text and reselects row 0.
                if (_ChampRecherche.Length > 0)
                    Search(_ChampRecherche.ToUpper(), false);
                else
                {
                    this.vPanelRecherche.SetTextRecherche("");
                    if (_Selected != 0) Selected = 0;
                }
            }
        }

        private void BListView_KeyDown(object sender, KeyEventArgs e)
        {
            // Backspace trims the last character of the search buffer, or empties it when only one
            // is left. The timer restarts, so a character typed right after continues the same
            // buffer.
            if (e.KeyCode == Keys.Back && this.vPanelRecherche.ContainsFocus == false)
            {
                if (_ChampRecherche.Length > 1)
                    ChampRecherche = _ChampRecherche.Substring(0, _ChampRecherche.Length - 1);
                else
                    ChampRecherche = "";
                _Oldtime = DateTime.Now;
            }
        }

        private void BListView_Layout(object sender, LayoutEventArgs e)
        {
            // When the containing form is not the active one, only the body panel is repainted on
            // layout.
            if (FindForm() != Form.ActiveForm)
            {
                bPanel.Invalidate();
            }
        }
        #endregion
    }
}

/*
 * Paints one cell of the list onto a Graphics: it picks the background and ink colors from the row
 * number, the selection state and the cell's optional style, fills the cell, then draws tree
 * connectors and an expand glyph, a check or radio box, a style image and a border, and finally
 * the text. In the cell being edited, it places and focuses an edit control instead of drawing the
 * text. The fields _Selb and _Bush are brushes shared by every call and recolored each time. The
 * caller's StringFormat is changed in place. RectangleCase shrinks as the tree indent and the
 * check box take space, and the image sizes then reduce the text area.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ContentAlignment = System.Drawing.ContentAlignment;

using LoadResources;

using utilitaires;

namespace Listes
{
    /// <summary>
    /// Permet l'impression de cases formatées.
    /// </summary>
    public partial class BListView : Control
    {
        #region Impression d'une case formatée

        /// <summary>
        /// Paints one cell. ligne is the row number, and -3 selects the total-row colors
        /// (_ColorFondTotal, _ColorTotal) and the tPanel tooltip host. multiselect marks the row as
        /// part of a multiple selection. Fond is read only at the end, to judge text contrast.
        /// format has its alignment and flags overwritten, so the caller's object keeps them after
        /// return.
        /// </summary>
        internal void _PrintCase(Graphics interGraphics, Rectangle RectangleCase, BListViewItem item, BColumnHeader column, StringFormat format, int ligne, bool multiselect, SolidBrush Fond)
        {
            // Cell data is addressed by column.Index. indCol, the column's PosIndex, is what gets
            // compared with _ColSelect and with the tree column, so the two numberings must not be
            // mixed.
            int i = column.Index; // indice de la donnée en l'absence de calcul en colonne.
            int indCol = column.PosIndex;
            // The sub-item supplies the formatted text, the style index (Apparence) and, for check
            // columns, the CheckState held in Tag.
            BListViewModule SousItem = item.data[i];
            string DonnText = SousItem.formatText(column); // Texte formaté de la case.
            Font StyleFont;

            // With _VideSiDouble, a cell is blanked while _ForceNondouble is false and its text
            // equals the text the same column shows on the previous row. Any other outcome sets
            // the flag, and this method never clears it.
            if (column._VideSiDouble)
            {
                string DonnTexttemp = "";
                // The previous row is consulted only below the first visible row, so row
                // _PremierVisible is compared with an empty string and always shows its own text.
                if ((ligne - 1) >= 0 && ligne > this._PremierVisible)
                {
                    DonnTexttemp = this.Items[ligne - 1].data[i].formatText(column);
                }
                if (!this._ForceNondouble && DonnTexttemp == DonnText)
                {
                    DonnText = "";
                }
                else
                {
                    this._ForceNondouble = true;
                }
            }

            // Gestion du fond
            if (ligne == -3)
            {
                // The total row takes _ColorFondTotal. Otherwise a valid style whose
                // _ColorStyleDefaut is false supplies its own _BackColor. Failing that,
                // alternating mode uses _BackColor_ligne1 for even rows and _BackColor_ligne2 for
                // odd rows, and non-alternating mode always uses _BackColor_ligne2.
                _Selb.Color = _ColorFondTotal;
            }
            else if (_UneLigneSur_2)
            {
                // This bounds check on Apparence is repeated before every _StyleCase access. An
                // Apparence at or past Count falls back to the column and row defaults.
                if (this._StyleCase.Count > 0 && SousItem.Apparence < this._StyleCase.Count)
                {
                    if (this._StyleCase[SousItem.Apparence]._ColorStyleDefaut)
                    {
                        // The parity test uses the low bit: row 4 gets _BackColor_ligne1 and row 5
                        // gets _BackColor_ligne2.
                        if ((ligne & 1) == 0) { _Selb.Color = _BackColor_ligne1; }
                        else { _Selb.Color = _BackColor_ligne2; }
                    }
                    else
                    {
                        _Selb.Color = this._StyleCase[SousItem.Apparence]._BackColor;
                    }
                }
                else if ((ligne & 1) == 0) { _Selb.Color = _BackColor_ligne1; }
                else { _Selb.Color = _BackColor_ligne2; }
            }
            else
            {
                if (this._StyleCase.Count > 0 && SousItem.Apparence < this._StyleCase.Count)
                {
                    if (this._StyleCase[SousItem.Apparence]._ColorStyleDefaut) { _Selb.Color = _BackColor_ligne2; }
                    else
                    {
                        _Selb.Color = this._StyleCase[SousItem.Apparence]._BackColor;
                    }
                }
                else { _Selb.Color = _BackColor_ligne2; }
            }

            // Selection overrides the background chosen above, for the _Selected row or any
            // multiselected row, and only when _ActiveSelection is on. With the focus elsewhere
            // and no _HyperSelection, the color is a variant of _ColorSelectFond computed by
            // Drawsplus.HLS_Transform. Otherwise the style's _SelectBackColor or _ColorSelectFond
            // is used.
            if (((ligne == _Selected || multiselect) && _ActiveSelection))
            {
                if (!ContainsFocus && !this._HyperSelection) { _Selb.Color = Drawsplus.HLS_Transform(_ColorSelectFond, 0, -100); }
                else
                {
                    if (this._StyleCase.Count > 0 && SousItem.Apparence < this._StyleCase.Count)
                    {
                        if (this._StyleCase[SousItem.Apparence]._ColorStyleDefaut) { _Selb.Color = _ColorSelectFond; }
                        else
                        {
                            _Selb.Color = this._StyleCase[SousItem.Apparence]._SelectBackColor;
                        }
                    }
                    else { _Selb.Color = _ColorSelectFond; }
                }
            }
            else if (ligne == _PreSelect && _ActivePreSelection && !this._DesactiveHeader)
            {
                _Selb.Color = _ColorPreSelectFond;
            }

            // Gestion de l'encre
            if (Enabled)
            {
                // Ink color: a disabled control always uses _ColorDisable. A style whose
                // _EcritureStyleDefaut is false imposes its _ForeColor. Otherwise the column's
                // _ColForeColor is used, or _ColorTotal on the total row.
                if (this._StyleCase.Count > 0 && SousItem.Apparence < this._StyleCase.Count)
                {
                    if (!this._StyleCase[SousItem.Apparence]._EcritureStyleDefaut)
                    {
                        _Bush.Color = this._StyleCase[SousItem.Apparence]._ForeColor;
                    }
                    else
                    {
                        if (ligne != -3)
                        {
                            _Bush.Color = column._ColForeColor;
                        }
                        else { _Bush.Color = _ColorTotal; }
                    }
                }
                else
                {
                    if (ligne != -3)
                    {
                        _Bush.Color = column._ColForeColor;
                    }
                    else { _Bush.Color = _ColorTotal; }
                }
            }
            else
            {
                _Bush.Color = _ColorDisable;
            }

            // Remplissage du fond de la case, mis en évidence pour la case en cours de saisie.
            if (_Selb != null)
            {
                // Only the fill rectangle is shifted left by bPanel._Decalageligne. RectangleCase
                // keeps its position for everything drawn after it.
                Rectangle SelRectangle = RectangleCase;
                SelRectangle.X -= bPanel._Decalageligne;
                // The cell under edit gets a color derived through Drawsplus.HLSSelect. It needs
                // the edit box, the selected row and column, focus inside the control but not in
                // vPanelRecherche, and CaseEditActivate. That same color is later given to the
                // edit control as its BackColor, so the control blends with the cell.
                if (_SaisieBox && ligne == _Selected && indCol == _ColSelect && ContainsFocus && !vPanelRecherche.ContainsFocus && CaseEditActivate)
                {
                    _Selb.Color = Drawsplus.HLSSelect(_Selb.Color);
                }
                interGraphics.FillRectangle(_Selb, SelRectangle);
            }

            // Alignement
            ContentAlignment ColAlign = column._ColAlign;
            // A style overrides the column alignment only when its _AlignCol is false. Without a
            // valid style, the column's _ColAlign is kept.
            if (this._StyleCase.Count > 0 && SousItem.Apparence < this._StyleCase.Count)
            {
                if (!this._StyleCase[SousItem.Apparence]._AlignCol)
                    ColAlign = this._StyleCase[SousItem.Apparence]._TextAlign;
                else
                    ColAlign = column._ColAlign;
            }

            // These four extents reserve room for an image on each side of the text area and stay
            // zero when no image is drawn. Left alignments fill ImageWidth, right alignments fill
            // ImageWidthRight, TopCenter fills ImageHeight and BottomCenter fills
            // ImageHeightBottom. MiddleCenter reserves nothing, so its text lies over the image.
            int ImageWidth = 0;
            int ImageHeight = 0;
            int ImageWidthRight = 0;
            int ImageHeightBottom = 0;
            // Translates the cell alignment into the StringFormat. Top, Middle and Bottom set
            // LineAlignment to Near, Center and Far. Left, Center and Right set Alignment to Near,
            // Center and Far.
            switch (ColAlign)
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

            // Tree connectors and check boxes are drawn only for data rows; the total row (-3)
            // skips them.
            if (ligne >= 0)
            {
                if (this._TreeColumn != null && indCol == this._TreeColumn.PosIndex)
                    // Gestion de l'affichage d'un arbre.
                {
                    // The indent is one row height per absolute level, and the glyph square is the
                    // last square of that indent. With a height of 18 and NiveauAbs 2, ecart is 36
                    // and the square is 18 by 18 at X + 18.
                    int ecart = RectangleCase.Height * (int)item.NiveauAbs;
                    Rectangle rectLogoTree = new Rectangle(RectangleCase.X + ecart - RectangleCase.Height, RectangleCase.Y, RectangleCase.Height, RectangleCase.Height);
                    // A dotted gray pen is created on every call and is used for all connector
                    // lines.
                    Pen colPenPont = new Pen(SystemColors.GrayText, 1);
                    colPenPont.DashStyle = DashStyle.Dot;
                    // Connectors are drawn only when _Niveau is non-zero. The first line is the
                    // horizontal stub from the middle of the glyph square to its right edge.
                    if (item._Niveau != 0) // On affiche les branches.
                    {
                        interGraphics.DrawLine(colPenPont, ((System.Drawing.Rectangle)rectLogoTree).X + (int)(rectLogoTree.Width / 2) + 1, ((System.Drawing.Rectangle)rectLogoTree).Y + (int)(rectLogoTree.Height / 2) - 1, ((System.Drawing.Rectangle)rectLogoTree).X + rectLogoTree.Width - 1, ((System.Drawing.Rectangle)rectLogoTree).Y + (int)(rectLogoTree.Height / 2) - 1);

                        // Walks up the _Node chain, moving one square left at each step. A level
                        // whose node has a _NodeSuivant gets a full-height vertical line. The item
                        // itself, when it has none, gets a half line from the top to the middle,
                        // closing its branch. The loop ends when _Node is null.
                        BListViewItem cur = item;
                        Rectangle UnRect = new Rectangle(((System.Drawing.Rectangle)rectLogoTree).Location, ((System.Drawing.Rectangle)rectLogoTree).Size);
                        do
                        {
                            if (cur._Node != null)
                            {
                                if (cur._NodeSuivant != null) // Descente verticale.
                                {
                                    interGraphics.DrawLine(colPenPont, (UnRect).X + (int)(UnRect.Width / 2) - 1, (UnRect).Y, (UnRect).X + (int)(UnRect.Width / 2) - 1, (UnRect).Y + UnRect.Height - 1);
                                }
                                else if (cur == item) // La derniere branche.
                                {
                                    interGraphics.DrawLine(colPenPont, (UnRect).X + (int)(UnRect.Width / 2) - 1, (UnRect).Y, (UnRect).X + (int)(UnRect.Width / 2) - 1, (UnRect).Y + (int)(UnRect.Height / 2));
                                }
                            }
                            cur = cur._Node;
                            UnRect.X -= UnRect.Height;
                        }
                        while (cur != null);

                        // The expand glyph is shown only for items that have children. A _Niveau
                        // of zero or more draws the opened glyph, or "-", and a negative _Niveau
                        // draws the closed glyph, or "+".
                        if (ligne < this._Items.Count && item._NBChild > 0)
                        // On affiche plus ou moins au avant ou après les branches pour les items ayant des fils.
                        {
                            int y = 0; // 1 -> [+]; 2  -> [-]
                            if (item._Niveau >= 0)
                            {
                                y = 2;
                            }
                            else
                            {
                                y = 1;
                            }

                            // With visual styles active, the themed TreeView glyph is rendered
                            // into the square. Otherwise a centred "-" or "+" is written with the
                            // control's Font and ForeColor.
                            if (ThemeRoutines.IsThemeActive() == 1)
                            {
                                VisualStyleRenderer MonRendu = null;
                                if (item._Niveau >= 0) { MonRendu = new VisualStyleRenderer(VisualStyleElement.TreeView.Glyph.Opened); }
                                else
                                {
                                    MonRendu = new VisualStyleRenderer(VisualStyleElement.TreeView.Glyph.Closed);
                                }

                                MonRendu.DrawBackground(interGraphics, rectLogoTree);
                            }
                            else
                            {
                                StringFormat unformat = new StringFormat();
                                unformat.LineAlignment = StringAlignment.Center;
                                unformat.Alignment = StringAlignment.Center;
                                if (y == 2)
                                {
                                    interGraphics.DrawString("-", Font, new SolidBrush(ForeColor), (RectangleF)rectLogoTree, unformat);
                                }
                                else
                                {
                                    interGraphics.DrawString("+", Font, new SolidBrush(ForeColor), (RectangleF)rectLogoTree, unformat);
                                }
                            }
                        }
                    }

                    // The text area moves right by the full indent even when no connectors were
                    // drawn, because ecart comes from NiveauAbs and not from _Niveau.
                    RectangleCase.X += ecart;
                    RectangleCase.Width -= ecart;
                }

                // The check box is skipped in a cell blanked by _VideSiDouble, so repeated values
                // lose their box as well as their text.
                if (column._CheckBox)
                {
                    if (DonnText != "" || !column._VideSiDouble)
                    {
                        int y = 0; // 0 -> Nothing; 1 -> Uncheck; 2 -> UncheckHot; 3 -> UnckeckPush; 4 -> UncheckDisabled;
                        // 5 -> Check; 6 -> CheckHot; 7 -> CheckPush; 8 -> CheckDisabled;
                        // 9 -> Mixed; 10 -> MixedHot; 11 -> MixedPush; 12 -> MixedDisabled;

                        // Calcul de la taille de l'image:
                        int TailleImage = item.Height - 4;
                        Rectangle zzRect = RectangleCase;

                        CheckState MonChecked = CheckState.Unchecked;
                        // Only a CheckState in Tag counts. Any other Tag, or null, is drawn as
                        // unchecked.
                        if (SousItem.Tag is CheckState) { MonChecked = (CheckState)SousItem.Tag; }
                        // Codes 1, 5 and 9 are the normal unchecked, checked and mixed boxes. A
                        // disabled control moves them to 4, 8 and 12. A hovered cell moves them to
                        // 2, 6 and 10.
                        switch (MonChecked)
                        {
                            case CheckState.Checked:
                                y = 5;
                                break;

                            case CheckState.Unchecked:
                                y = 1;
                                break;

                            case CheckState.Indeterminate:
                                y = 9;
                                break;
                        }
                        if (!Enabled)
                        {
                            switch (MonChecked)
                            {
                                case CheckState.Checked:
                                    y = 8;
                                    break;

                                case CheckState.Unchecked:
                                    y = 4;
                                    break;

                                case CheckState.Indeterminate:
                                    y = 12;
                                    break;
                            }
                        }
                        else
                        {
                            // Hover requires the mouse inside the control and the cell to sit on
                            // the pre-selected row and column. The column is matched by Index (i),
                            // not PosIndex.
                            if (_BMouseEnter && ligne == _PreSelect & i == _PreColSelect)
                            {
                                switch (MonChecked)
                                {
                                    case CheckState.Checked:
                                        y = 6;
                                        break;

                                    case CheckState.Unchecked:
                                        y = 2;
                                        break;

                                    case CheckState.Indeterminate:
                                        y = 10;
                                        break;
                                }
                            }
                        }
                        // The box starts as the cell inset by 2 pixels on every side. _CheckAlign
                        // then trims one or both dimensions to TailleImage, which is the row
                        // height minus 4. With a 20-pixel row, TailleImage is 16, so MiddleLeft
                        // sets Right to Left + 16. MiddleCenter keeps the whole inset area.
                        RECT oReportRect = new RECT(new Rectangle(RectangleCase.X + 2, RectangleCase.Y + 2, RectangleCase.Width - 4, RectangleCase.Height - 4));
                        switch (column._CheckAlign)
                        {
                            case ContentAlignment.BottomCenter:
                                oReportRect.Top = oReportRect.Bottom - TailleImage;
                                break;

                            case ContentAlignment.BottomLeft:
                                oReportRect.Top = oReportRect.Bottom - TailleImage;
                                oReportRect.Right = oReportRect.Left + TailleImage;
                                break;

                            case ContentAlignment.BottomRight:
                                oReportRect.Top = oReportRect.Bottom - TailleImage;
                                oReportRect.Left = oReportRect.Right - TailleImage;
                                break;

                            case ContentAlignment.MiddleLeft:
                                oReportRect.Right = oReportRect.Left + TailleImage;
                                break;

                            case ContentAlignment.MiddleRight:
                                oReportRect.Left = oReportRect.Right - TailleImage;
                                break;

                            case ContentAlignment.TopCenter:
                                oReportRect.Bottom = oReportRect.Top + TailleImage;
                                break;

                            case ContentAlignment.TopLeft:
                                oReportRect.Bottom = oReportRect.Top + TailleImage;
                                oReportRect.Right = oReportRect.Left + TailleImage;
                                break;

                            case ContentAlignment.TopRight:
                                oReportRect.Bottom = oReportRect.Top + TailleImage;
                                oReportRect.Left = oReportRect.Right - TailleImage;
                                break;
                        }

                        // With visual styles active, each code maps to a themed CheckBox element,
                        // or to a RadioButton element when _CheckRond is set. RadioButton has no
                        // mixed state, so codes 9 to 12 reuse its Checked variants.
                        if (ThemeRoutines.IsThemeActive() == 1)
                        {
                            VisualStyleRenderer MonRendu = null;
                            // CheckBox 5 -> CheckedNormal; CheckBox 6 -> CheckedHot; CheckBox 7  -> CheckedPressed; CheckBox 8 -> CheckedDisabled;
                            // CheckBox 1 -> UncheckedNormal; CheckBox 2 -> UncheckedHot; CheckBox 3 -> UncheckedPress; CheckBox 4 -> UncheckedDisabled;
                            // CheckBox 9 -> Mixed; CheckBox 10 -> MixedHot; CheckBox 11 -> MixedPress; CheckBox 12 -> MixedDisabled;
                            if (!column._CheckRond)
                            {
                                switch (y)
                                {
                                    case 8:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.CheckBox.CheckedDisabled);
                                        break;

                                    case 5:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.CheckBox.CheckedNormal);
                                        break;

                                    case 6:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.CheckBox.CheckedHot);
                                        break;

                                    case 7:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.CheckBox.CheckedPressed);
                                        break;

                                    case 2:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.CheckBox.UncheckedHot);
                                        break;

                                    case 4:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.CheckBox.UncheckedDisabled);
                                        break;

                                    case 1:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.CheckBox.UncheckedNormal);
                                        break;

                                    case 3:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.CheckBox.UncheckedPressed);
                                        break;

                                    case 10:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.CheckBox.MixedHot);
                                        break;

                                    case 9:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.CheckBox.MixedNormal);
                                        break;

                                    case 11:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.CheckBox.MixedPressed);
                                        break;

                                    case 12:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.CheckBox.MixedDisabled);
                                        break;
                                }
                            }
                            else
                            {
                                switch (y)
                                {
                                    case 8:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.CheckedDisabled);
                                        break;

                                    case 5:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.CheckedNormal);
                                        break;

                                    case 6:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.CheckedHot);
                                        break;

                                    case 7:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.CheckedPressed);
                                        break;

                                    case 2:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.UncheckedHot);
                                        break;

                                    case 4:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.UncheckedDisabled);
                                        break;

                                    case 1:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.UncheckedNormal);
                                        break;

                                    case 3:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.UncheckedPressed);
                                        break;

                                    case 10:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.CheckedHot);
                                        break;

                                    case 9:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.CheckedNormal);
                                        break;

                                    case 11:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.CheckedPressed);
                                        break;

                                    case 12:
                                        MonRendu = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.CheckedDisabled);
                                        break;
                                }
                            }


                            // The themed element is stretched to the trimmed box rectangle.
                            MonRendu.DrawBackground(interGraphics, oReportRect.ToRectangle());
                        }
                        else
                        {
                            // Without a theme, ControlPaint draws the box from a ButtonState.
                            // Hover has no ButtonState equivalent, so 2, 6 and 10 draw like 1, 5
                            // and 9. Mixed codes draw as unchecked.
                            ButtonState MonEtat = ButtonState.Normal;
                            // CheckBox 5 -> CheckedNormal; CheckBox 6 -> CheckedHot; CheckBox 7  -> CheckedPressed; CheckBox 8 -> CheckedDisabled;
                            // CheckBox 1 -> UncheckedNormal; CheckBox 2 -> UncheckedHot; CheckBox 3 -> UncheckedPress; CheckBox 4 -> UncheckedDisabled;
                            // CheckBox 9 -> Mixed; CheckBox 10 -> MixedHot; CheckBox 11 -> MixedPress; CheckBox 12 -> MixedDisabled;
                            switch (y)
                            {
                                case 8:
                                    MonEtat = ButtonState.Checked | ButtonState.Inactive;
                                    break;

                                case 5:
                                    MonEtat = ButtonState.Checked;
                                    break;

                                case 6:
                                    MonEtat = ButtonState.Checked;
                                    break;

                                case 7:
                                    MonEtat = ButtonState.Checked | ButtonState.Pushed;
                                    break;

                                case 2:
                                    MonEtat = ButtonState.Normal;
                                    break;

                                case 4:
                                    MonEtat = ButtonState.Inactive;
                                    break;

                                case 1:
                                    MonEtat = ButtonState.Normal;
                                    break;

                                case 3:
                                    MonEtat = ButtonState.Pushed;
                                    break;

                                case 10:
                                    MonEtat = ButtonState.Normal;
                                    break;

                                case 9:
                                    MonEtat = ButtonState.Normal;
                                    break;

                                case 11:
                                    MonEtat = ButtonState.Pushed;
                                    break;

                                case 12:
                                    MonEtat = ButtonState.Inactive;
                                    break;
                            }
                            // The classic box is drawn one pixel further inside on every side, so
                            // a 16-pixel box becomes 14 pixels.
                            Rectangle UnZRect = oReportRect.ToRectangle();
                            UnZRect.X += 1;
                            UnZRect.Y += 1;
                            UnZRect.Width -= 2;
                            UnZRect.Height -= 2;
                            if (!column._CheckRond)
                            {
                                ControlPaint.DrawCheckBox(interGraphics, UnZRect, MonEtat);
                            }
                            else
                            {
                                ControlPaint.DrawRadioButton(interGraphics, UnZRect, MonEtat);
                            }
                        }

                        // The text area gives up the box width. For left alignments, X moves right
                        // and the width shrinks. For right alignments, only the width shrinks.
                        // Centred alignments leave the text over the box.
                        switch (column._CheckAlign)
                        {
                            case ContentAlignment.BottomLeft:
                            case ContentAlignment.MiddleLeft:
                            case ContentAlignment.TopLeft:  // Gauche
                                RectangleCase.X += TailleImage;
                                RectangleCase.Width -= TailleImage;
                                break;

                            case ContentAlignment.TopRight:
                            case ContentAlignment.MiddleRight:
                            case ContentAlignment.BottomRight: // Droite
                                RectangleCase.Width -= TailleImage;
                                break;
                        }
                    }
                }
            }

            // Gestion des images.
            if (this._StyleCase.Count > 0 && SousItem.Apparence < this._StyleCase.Count)
            {
                // The image comes from the cell style only. An icon-pack name is loaded through
                // LoadPack.Images at _IconSize when no _Image is cached yet.
                BStyle unStyle = _StyleCase[SousItem.Apparence];
                Bitmap ZBitmap = null;
                if (unStyle._IconPackImg != null && unStyle._IconPackImg != "" && unStyle._Image == null)
                {
                    try
                    {
                        ZBitmap = (Bitmap)LoadPack.Images(unStyle._IconPackImg, unStyle._IconSize);
                        // The loaded bitmap is cached in the style outside design mode. In design
                        // mode, the pack is read again on every paint.
                        if (!Parametre.Params.DesignMode) { unStyle._Image = ZBitmap; }
                    }
                    catch
                    {
                        // Any failure to load the pack image falls back to the "Warning" image at
                        // the same size, which is cached the same way.
                        ZBitmap = (Bitmap)LoadPack.Images("Warning", unStyle._IconSize);
                        if (!Parametre.Params.DesignMode) { unStyle._Image = ZBitmap; }
                    }
                }
                // An image list entry takes precedence when _SmallImageList exists and _ImageIndex
                // is zero or more. An index past the list's end leaves ZBitmap as whatever the
                // pack load produced in this call, or null, and the cached _Image is not used
                // then.
                if (this._SmallImageList != null && unStyle._ImageIndex >= 0)
                {
                    if (unStyle._ImageIndex < this._SmallImageList.Images.Count)
                    {
                        ZBitmap = (Bitmap)this._SmallImageList.Images[unStyle._ImageIndex];
                    }
                }
                else if (unStyle._Image != null)
                {
                    ZBitmap = (Bitmap)unStyle._Image;
                }

                if (ZBitmap != null)
                {
                    // The destination is a square of side Height - 4 placed 2 pixels inside the
                    // cell. The source is a crop of the same size, so the image is not scaled. For
                    // a 16 by 24 bitmap in a 20-pixel row with MiddleLeft, the destination is 16
                    // by 16 at Left + 2, the source is (0, 4, 16, 16), and ImageWidth becomes 16.
                    Rectangle DestinationImage = new Rectangle();
                    Rectangle SourceImage = new Rectangle();

                    ImageAttributes attributes = new ImageAttributes();
                    Point[] FullImage = new Point[3];
                    switch (this._StyleCase[SousItem.Apparence]._ImageAlign)
                    {
                        case ContentAlignment.BottomCenter:
                            ImageHeightBottom = Math.Min(RectangleCase.Height - 4, ZBitmap.Width);
                            DestinationImage = new Rectangle(((System.Drawing.Rectangle)RectangleCase).Left + 2 + (RectangleCase.Width - RectangleCase.Height) / 2, ((System.Drawing.Rectangle)RectangleCase).Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
                            SourceImage = new Rectangle((ZBitmap.Width - (RectangleCase.Height - 4)) / 2, ZBitmap.Height - (RectangleCase.Height - 4), RectangleCase.Height - 4, RectangleCase.Height - 4);
                            break;

                        case ContentAlignment.MiddleCenter:
                            DestinationImage = new Rectangle(((System.Drawing.Rectangle)RectangleCase).Left + 2 + (RectangleCase.Width - RectangleCase.Height) / 2, ((System.Drawing.Rectangle)RectangleCase).Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
                            SourceImage = new Rectangle((ZBitmap.Width - (RectangleCase.Height - 4)) / 2, (ZBitmap.Height - (RectangleCase.Height - 4)) / 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
                            break;

                        case ContentAlignment.TopCenter:
                            ImageHeight = Math.Min(RectangleCase.Height - 4, ZBitmap.Width);
                            DestinationImage = new Rectangle(((System.Drawing.Rectangle)RectangleCase).Left + 2 + (RectangleCase.Width - RectangleCase.Height) / 2, ((System.Drawing.Rectangle)RectangleCase).Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
                            SourceImage = new Rectangle((ZBitmap.Width - (RectangleCase.Height - 4)) / 2, 0, RectangleCase.Height - 4, RectangleCase.Height - 4);
                            break;

                        case ContentAlignment.BottomLeft:
                            ImageWidth = Math.Min(RectangleCase.Height - 4, ZBitmap.Width);
                            DestinationImage = new Rectangle(RectangleCase.Left + 2, RectangleCase.Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
                            SourceImage = new Rectangle(0, ZBitmap.Height - (RectangleCase.Height - 4), RectangleCase.Height - 4, RectangleCase.Height - 4);
                            break;

                        case ContentAlignment.MiddleLeft:
                            ImageWidth = Math.Min(RectangleCase.Height - 4, ZBitmap.Width);
                            DestinationImage = new Rectangle(RectangleCase.Left + 2, RectangleCase.Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
                            SourceImage = new Rectangle(0, (ZBitmap.Height - (RectangleCase.Height - 4)) / 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
                            break;

                        case ContentAlignment.TopLeft:
                            ImageWidth = Math.Min(RectangleCase.Height - 4, ZBitmap.Width);
                            DestinationImage = new Rectangle(RectangleCase.Left + 2, RectangleCase.Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
                            SourceImage = new Rectangle(0, 0, RectangleCase.Height - 4, RectangleCase.Height - 4);
                            break;

                        case ContentAlignment.BottomRight:
                            ImageWidthRight = Math.Min(RectangleCase.Height - 4, ZBitmap.Width);
                            DestinationImage = new Rectangle(RectangleCase.Left + RectangleCase.Width - 2 - ImageWidthRight, RectangleCase.Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
                            SourceImage = new Rectangle(0, ZBitmap.Height - (RectangleCase.Height - 4), RectangleCase.Height - 4, RectangleCase.Height - 4);
                            break;

                        case ContentAlignment.MiddleRight:
                            ImageWidthRight = Math.Min(RectangleCase.Height - 4, ZBitmap.Width);
                            DestinationImage = new Rectangle(RectangleCase.Left + RectangleCase.Width - 2 - ImageWidthRight, RectangleCase.Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
                            SourceImage = new Rectangle(0, (ZBitmap.Height - (RectangleCase.Height - 4)) / 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
                            break;

                        case ContentAlignment.TopRight:
                            ImageWidthRight = Math.Min(RectangleCase.Height - 4, ZBitmap.Width);
                            DestinationImage = new Rectangle(RectangleCase.Left + RectangleCase.Width - 2 - ImageWidthRight, RectangleCase.Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
                            SourceImage = new Rectangle(0, 0, RectangleCase.Height - 4, RectangleCase.Height - 4);
                            break;
                    }
                    if ((ZBitmap.Width - (RectangleCase.Height - 2)) >= 0) { SourceImage = new Rectangle((ZBitmap.Width - (RectangleCase.Height - 4)) / 2, (ZBitmap.Height - (RectangleCase.Height - 2)) / 2, RectangleCase.Height - 4, RectangleCase.Height - 4); }
                    // The three points are the upper-left, upper-right and lower-left corners of
                    // the destination square, as the DrawImage parallelogram overload requires.
                    FullImage[0].X = DestinationImage.X;
                    FullImage[0].Y = DestinationImage.Y;
                    FullImage[1].X = DestinationImage.X + DestinationImage.Width;
                    FullImage[1].Y = DestinationImage.Y;
                    FullImage[2].X = DestinationImage.X;
                    FullImage[2].Y = DestinationImage.Y + DestinationImage.Height;

                    // A disabled control gets gray-text attributes from Drawsplus.CalculDisable.
                    // The _Selected row gets the _MatrixItems color matrix. Multiselected rows are
                    // not recolored.
                    if (!Enabled) { Drawsplus.CalculDisable(ref attributes, SystemColors.GrayText); }
                    if (ligne == _Selected && _ActiveSelection)
                    {
                        ColorMatrix UnMatrixColor = new ColorMatrix(_MatrixItems);
                        attributes.SetColorMatrix(UnMatrixColor, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                        // The compositing mode is set on the shared Graphics and stays set for the
                        // rest of the painting that uses it.
                        interGraphics.CompositingMode = CompositingMode.SourceOver;
                    }
                    interGraphics.DrawImage(ZBitmap, FullImage, SourceImage, GraphicsUnit.Pixel, attributes);
                }

                // A style with its own writing settings uses _ReturnLigne and _Font; otherwise the
                // column's _ReturnLigneCol and _ColFont apply. NoWrap is added only when line
                // return is off. FormatFlags is replaced, not combined with earlier flags.
                if (!unStyle._EcritureStyleDefaut)
                {
                    if (!unStyle._ReturnLigne) { format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap; }
                    else { format.FormatFlags = StringFormatFlags.FitBlackBox; }
                    StyleFont = unStyle._Font;
                }
                else
                {
                    if (!column._ReturnLigneCol) { format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap; }
                    else { format.FormatFlags = StringFormatFlags.FitBlackBox; }
                    StyleFont = column._ColFont;
                }

                // Le cadre.
                if (unStyle._Bordure != AnchorStyles.None)
                {
                    // The border is inset by _DistanceDuCadre on each side, less one more pixel in
                    // width and height: a 100 by 20 cell at the origin with a distance of 2 gives
                    // (2, 2, 95, 15). With the vertical grid, the first column loses one pixel of
                    // width and the others shift one pixel left. Each AnchorStyles flag present
                    // draws one edge with the style's _Pen.
                    int unEspace = unStyle._DistanceDuCadre;
                    Rectangle unRect = new Rectangle(RectangleCase.X + unEspace, RectangleCase.Y + unEspace, RectangleCase.Width - unEspace * 2 - 1, RectangleCase.Height - unEspace * 2 - 1);
                    if (_GrillVertical)
                    {
                        if (column._Index == 0) { unRect.Width -= 1; }
                        else { unRect.X--; }
                    }
                    if ((unStyle._Bordure & AnchorStyles.Top) != AnchorStyles.None)
                    {
                        interGraphics.DrawLine(unStyle._Pen, unRect.Left, unRect.Top, unRect.Right, unRect.Top);
                    }
                    if ((unStyle._Bordure & AnchorStyles.Bottom) != AnchorStyles.None)
                    {
                        interGraphics.DrawLine(unStyle._Pen, unRect.Left, unRect.Bottom - 1, unRect.Right, unRect.Bottom - 1);
                    }
                    if ((unStyle._Bordure & AnchorStyles.Left) != AnchorStyles.None)
                    {
                        interGraphics.DrawLine(unStyle._Pen, unRect.Left + 1, unRect.Top, unRect.Left + 1, unRect.Bottom - 1);
                    }
                    if ((unStyle._Bordure & AnchorStyles.Right) != AnchorStyles.None)
                    {
                        interGraphics.DrawLine(unStyle._Pen, unRect.Right, unRect.Top, unRect.Right, unRect.Bottom - 1);
                    }
                }
            }
            else
            {
                if (!column._ReturnLigneCol) { format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap; }
                else { format.FormatFlags = StringFormatFlags.FitBlackBox; }
                StyleFont = column._ColFont;
            }

            Rectangle ValueArea = new Rectangle();
            // On ajuste le bloc de texte pour les images.
            ValueArea = new Rectangle(RectangleCase.Left + _TailleEspace + ImageWidth, RectangleCase.Top + _TailleEspace + ImageHeight, RectangleCase.Width - _TailleEspace * 2 - ImageWidth - ImageWidthRight, RectangleCase.Height - _TailleEspace * 2 - ImageHeight - ImageHeightBottom);

            // The tooltip is handled for the hovered cell, or for the total row when the column
            // matches _PreColSelect. Its host is tPanel on the total row and bPanel otherwise.
            if (ligne == _PreSelect || ligne == -3)
            {
                if (i == _PreColSelect && DonnText != null)
                {
                    int UneLongueur, UneHauteur;
                    // This overload reports how many characters fit in the text area. Fewer than
                    // the text length means the text is cut, and the tooltip then shows the full
                    // text. Otherwise it is set to an empty string, which clears it.
                    interGraphics.MeasureString(DonnText, StyleFont, new SizeF(ValueArea.Width, ValueArea.Height), (StringFormat)format, out UneLongueur, out UneHauteur);
                    string monText = "";
                    Control UnControl;
                    if (UneLongueur < DonnText.Length)
                    {
                        if (ligne == -3) { monText = DonnText; UnControl = tPanel; }
                        else
                        {
                            monText = DonnText; UnControl = bPanel;
                        }
                    }
                    else
                    {
                        if (ligne == -3)
                        {
                            UnControl = tPanel;
                        }
                        else
                        {
                            UnControl = bPanel;
                        }
                    }
                    // The tooltip is updated only when its text changes, so repeated paints do not
                    // reset it.
                    if (_BToolTip.GetToolTip(UnControl) != monText)
                    {
                        _BToolTip.SetToolTip(UnControl, monText);
                    }
                }
            }

            // The edit control replaces the text when the cell under edit is painted with focus,
            // the header enabled and CaseEditActivate on. The control is chosen by the column's
            // _TypeSaisie. Layout is suspended while its font, color and bounds change and resumed
            // in finally even if a step throws.
            if (_SaisieBox && ContainsFocus && !vPanelRecherche.ContainsFocus && !this._DesactiveHeader && CaseEditActivate && ligne == _Selected && indCol == _ColSelect)
            {
                _ControlSaisies[column._TypeSaisie].SuspendLayout();
                try
                {
                    // The control starts 4 pixels past any left image, and its width shrinks by
                    // both image widths plus 8. Its top moves below a top image, and DefBounds
                    // makes the final adjustment of the rectangle.
                    _RelatifX = ImageWidth + 4;
                    _RelatifW = -ImageWidth - ImageWidthRight - 8;

                    _ControlSaisies[column._TypeSaisie].Font = StyleFont;
                    _ControlSaisies[column._TypeSaisie].BackColor = _Selb.Color;
                    _ControlSaisies[column._TypeSaisie].Bounds = _ControlSaisies[column._TypeSaisie].DefBounds(new Rectangle(RectangleCase.Left + _RelatifX, RectangleCase.Top + ImageHeight, RectangleCase.Width + _RelatifW, RectangleCase.Height - ImageHeight - ImageHeightBottom - 1));
                    // The row, column and value are loaded into the control only when
                    // _ForceLoadEdit is set. The flag is cleared before the control's SelectEdit
                    // and the SelectEdit event run, so a paint reached from them does not reload
                    // the value. The event carries SensValidation.Aucun.
                    if (this._ForceLoadEdit)
                    {
                        _ControlSaisies[column._TypeSaisie].Ligne = _Selected;
                        _ControlSaisies[column._TypeSaisie].Colonne = _ColSelect;
                        // The value is read from the _Selected row by column.Index, the same index
                        // used for the cell data.
                        _ControlSaisies[column._TypeSaisie].Donnee = this._Items[_Selected].data[column.Index].donnee;
                        _ControlSaisies[column._TypeSaisie].SelectAll();
                        this._ForceLoadEdit = false;
                        _ControlSaisies[column._TypeSaisie].SelectEdit(column, _Selected);
                        if (this.SelectEdit != null)
                            this.SelectEdit(this, new EventArgsEdit(EventArgsEdit.SensValidation.Aucun, _ColSelect, _Selected, _ControlSaisies[column._TypeSaisie], column));
                    }
                    // Showing the control first hides every edit control and calls _LectureSaisie,
                    // so only one is visible. A control that is already visible is only refocused
                    // if it lost focus.
                    if (!_ControlSaisies[column._TypeSaisie].Visible)
                    {
                        _ControlSaisies.SetVisibleFalse();

                        _LectureSaisie();
                        _ControlSaisies[column._TypeSaisie].Visible = true;
                        _ControlSaisies[column._TypeSaisie].Focus();
                    }
                    else
                    {
                        if (!_ControlSaisies[column._TypeSaisie].Focused) { _ControlSaisies[column._TypeSaisie].Focus(); }
                    }

                    _ControlSaisies[column._TypeSaisie].Invalidate();
                }
                finally
                {
                    _ControlSaisies[column._TypeSaisie].ResumeLayout();
                }
            }
            else
            {
                // Outside edit mode, the edit cell's control still takes the current cell
                // background, so its color stays in step when it is shown again.
                if (_SaisieBox && ligne == _Selected && indCol == _ColSelect)
                {
                    _ControlSaisies[column._TypeSaisie].BackColor = _Selb.Color;
                }

                // The first search column is drawn in bold when _ActiveBoldRecherche is on and
                // there is more than one column. A new bold Font is built on every paint. The list
                // is locked while it is read.
                lock (ColonnesRecherche)
                {
                    if (ColonnesRecherche.Count > 0 && ColonnesRecherche[0].ColonneRecherche.Index == column.Index && _ActiveBoldRecherche && _Columns.Count > 1)
                    { StyleFont = new Font(StyleFont, StyleFont.Style | FontStyle.Bold); }
                }

                // On a bright background (brightness above 0.7) or a dull one (saturation below
                // 0.3), Snow ink is replaced by a new black brush. The ink step sets _Bush.Color
                // on every call, so black does not carry over to later cells.
                if (Fond.Color.GetBrightness() > 0.7 || Fond.Color.GetSaturation() < 0.3)
                {
                    if (_Bush.Color == Color.Snow) { _Bush = new SolidBrush(Color.Black); }
                }
                interGraphics.DrawString(DonnText, StyleFont, _Bush, ValueArea, format);
            }
        }

        #endregion
    }
}

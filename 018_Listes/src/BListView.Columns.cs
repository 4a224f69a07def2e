using System;
using System.Windows.Forms;
using DalvaFen;
using System.Drawing;
using VegaControl;
using TemplateObjet;
using TemplateObjet.API;
using System.Collections.Generic;
using System.ComponentModel;
using Parametre;
#if VREPORT
using VReport.Constantes;
using VReport;
using VReport.Formaters;
using VReport.ReportDatas;
using VReport.Configuration;
#endif
using Filters;

namespace Listes
{
	public partial class BListView : Control, IUpdateIU
    {
        /// <summary>
        /// Désactive le passage automatique en mode ONE pour la gestion des colonnes <$LANG:fr-FR>False : Le passage en mode one est activé</$LANG:fr-FR><$LANG:en-US>False : The change in ONE mode is active</$LANG:en-US>
        /// </summary>
        [DefaultValue(false)]
        public bool DesactivationAutoOne
        {
            get { return _DesactivationAutoOne; }
            set { _DesactivationAutoOne = value; }
        }

        /// <summary>
        /// When only one column exists it is stretched to fill the control width, less the vertical
        /// scrollbar and the check column when present, and the stored widths are kept in step.
        /// </summary>
        internal void BrowseDynamique_Resize(object sender, EventArgs e)
        {
            if (Columns.Count == 1 && !DesactivationAutoOne && !Parametre.Params.DesignMode && Parent != null)
            {
                int width = 0;
                if (IsVScrollVisible())
                {
                    width = Width - 5 - HauteurScrollBarV;
                }
                else
                {
                    width = Width - 5;
                }
                if (MultiSelect)
                {
                    width -= benColumnCheck0.Width;
                }
                this.Columns.OriginalOrder[0].Width = width;
                this.Columns.OriginalOrder[0].SauvWidth = width;
                if (_SauvPosCol != null)
                {
                    _SauvPosCol[0].Width = width;
                }
            }
        }

        /// <summary>
        /// Toggles the selection state of every item. In multi-select mode the current single
        /// selection is first added so it is inverted as well; the current row then moves to the
        /// last selected item, or -1 when none is left.
        /// </summary>
        public void InverseSelect()
        {
            if (_MultiSelect == true)
            {
                bool IsChange = false;
                if (this._Selected >= 0 && this._Selected < this.Items.Count && this._ListeMultiSelect.IndexOf(this.Items[this._Selected]) == -1)
                {
                    this._ListeMultiSelect.Add(this.Items[this._Selected]);
                    IsChange = true;
                }
                for (int i = 0; i < this.Items.Count; i++)
                {
                    if (this._ListeMultiSelect.IndexOf(this.Items[i]) == -1)
                    {
                        this._ListeMultiSelect.Add(this.Items[i]);
                    }
                    else
                    {
                        this._ListeMultiSelect.Remove(this.Items[i]);
                    }
                    IsChange = true;
                }
                if (this._ListeMultiSelect.Count > 0)
                {
                    this._Selected = this.Items.IndexOf(this._ListeMultiSelect[this._ListeMultiSelect.Count - 1]);
                }
                else
                {
                    this._Selected = -1;
                }
                if (IsChange == true && this.EvMultiSelectChange != null)
                {
                    this.EvMultiSelectChange(this, EventArgs.Empty);
                }
                if (this.SelectedIndexChanged != null)
                {
                    this.SelectedIndexChanged(this, EventArgs.Empty);
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// Handles the column-header menu. The "hide current column" entry hides the column and
        /// unchecks its entry in the show/hide submenu; any other entry toggles the visibility of
        /// the column stored in its Tag.
        /// </summary>
        private void myNewItem_Click(object sender, EventArgs e)
        {
            VegaControl.VMenuItem st = (VegaControl.VMenuItem)sender;
            BColumnHeader bcol = (BColumnHeader)st.Tag;
            if (bcol == null) return;
            if (bcol == menuItemHideCurColumn.Tag)
            {
                bcol.Cacher();
                foreach (VegaControl.VMenuItem subi in this.menuItemShowHideColumns.MenuItems)
                {
                    if (subi.Tag == bcol)
                    {
                        subi.Checked = false;
                        break;
                    }
                }
                this.RefreshPageList(true);
                this.Invalidate(true);
                return;

            }
            st.Checked = !st.Checked;
            if (st.Checked && bcol.IsCacher())
            {
                bcol.Montrer();
                this.RefreshPageList(true);
                this.Invalidate(true);
            }
            else if (!st.Checked && !bcol.IsCacher())
            {
                bcol.Cacher();
                this.RefreshPageList(true);
                this.Invalidate(true);

            }
        }

        public void ShowAllColumns()
        {
            if (this.Columns != null)
            {
                for (int i = 0; i < this.Columns.Count; i++)
                {
                    // Columns with no header text or marked as never visible stay hidden.
                    if (this.Columns[i].IsCacher() && this.Columns[i].Text != "" && (!this.Columns[i].NonVisible))
                    {
                        this.Columns[i].Montrer();
                    }
                }
                this.UpdateColumns();
                this.Invalidate();
            }
        }

        private void menuItemCopyCurColumn_Click(object sender, EventArgs e)
        {
            if (SelectValide())
            {
                // Copies the formatted text of the selected cell in the column last clicked; the
                // clipboard is cleared even when there is nothing to copy.
                int StrC = PreColSelect;
                if (StrC > -1 && StrC < Columns.Count)
                {
                    Clipboard.Clear();
                    if (this.Items[this.Selected].data[StrC].donnee != null)
                    {
                        BListViewModule data = this.Items[this.Selected].data[StrC];
                        string texte = data.formatText(ColumnsIndex[StrC]);
                        if (texte.Length > 0)
                        {
                            Clipboard.SetText(texte, TextDataFormat.Text);
                        }
                    }
                }
            }
        }
        private void menuShowAllColumns_Click(object sender, EventArgs e)
        {
            ShowAllColumns();
        }

        protected internal void UpdateColumns()
        {
        }

        /// <summary>
        /// Converts a colon-separated search text into one typed value per part, so the binary
        /// search compares numbers, dates and article codes in the column's own type. The array
        /// always has one slot per part, but slots stay null when there are no search columns or
        /// fewer search types than parts.
        /// </summary>
        object[] _TypeSaisie(string Recherche)
        {
            List<OInfoRecherche> listOInfort = new List<OInfoRecherche>();
            object[] Saisie = null;
            // "12:ABC" gives two parts, "12" and "ABC"; an empty text gives one empty part.
            string[] ChercheMulti = Recherche.Split(":".ToCharArray());
            Saisie = new object[ChercheMulti.Length];
            if (_ColonnesRecherche.Count > 0)
            {                //.c..déterminer ce qui est taper
                int i;
                // With a tree column the search types come from the configured search infos, or
                // default to one string type per typed part.
                if (TreeColumn != null)
                {
                    //si il y a un seul dim ne prendre que le premier element
                    if (_OInfoRecherches.Count > 0)
                    {
                        //On surcharge les types avec ceux défini pour les recherche
                        foreach (OInfoRecherche oinfosrecherche in _OInfoRecherches)
                        {
                            listOInfort.Add(new OInfoRecherche(null, oinfosrecherche.ColumnCasing, oinfosrecherche.OrdreCroissant));
                        }
                    }
                    else
                    {
                        for (i = 0; i < ChercheMulti.Length; i++)
                        {
                            listOInfort.Add(new OInfoRecherche(null, ColumnCasing.String, true));
                        }
                    }
                }
                else
                {
                    foreach (ORecherche or in _ColonnesRecherche)
                    {
                        if (or.ColonneRecherche != null)
                        {
                            listOInfort.Add(new OInfoRecherche(null, or.ColonneRecherche.FormatChamp, or.OrdreCroissant));
                        }
                    }
                }
                // Fills the slots in search-column order and stops once every typed part has a
                // value, so extra search columns are ignored.
                i = 0;
                foreach (OInfoRecherche oInfoRecherche in listOInfort)
                {
                    switch (oInfoRecherche.ColumnCasing)
                    {
                        case ColumnCasing.TauxEuros:
                        case ColumnCasing.PriceU:
                        case ColumnCasing.PriceD:
                        case ColumnCasing.PriceT:
                        case ColumnCasing.PriceK:
                        case ColumnCasing.PriceTTC:
                            // An unreadable number searches as 0 rather than failing, so a partial
                            // entry still positions the list.
                            double dou = 0;
                            try
                            {
                                dou = Convert.ToDouble(ChercheMulti[i]);
                            }
                            catch
                            {
                            }
                            Saisie[i] = dou;
                            break;
                        case ColumnCasing.ArticleComplet:
                        case ColumnCasing.LigneComplet:
                            //recherche propre à l'article composé et à sa déclinaison
                            string[] articleMulti = ChercheMulti[i].Split(new char[] { ' ', '-' });
                            double article = 0;
                            try
                            {
                                article = Convert.ToDouble(articleMulti[0]);
                            }
                            catch
                            {
                                //recherche réservée a la prochaine saisie de l'article composé
                            }
                            string declinaison = "";
                            object ObjDeclinaison = declinaison;
                            if (articleMulti.Length > 1)
                            {
                                //recherche de déclinaison
                                int iIndexSeparator = ChercheMulti[i].IndexOf(' ');
                                int iIndexTiret = ChercheMulti[i].IndexOf('-');
                                // The declinaison starts after whichever separator comes first;
                                // when there is no space the dash is used instead.
                                if ((iIndexSeparator >= 0 && iIndexTiret >= 0 && iIndexTiret < iIndexSeparator) || iIndexSeparator < 0)
                                {
                                    iIndexSeparator = iIndexTiret;
                                }
                                // The substring keeps everything after the first separator, so
                                // "125-3 A" gives the declinaison "3 A".
                                declinaison = ChercheMulti[i].Substring(iIndexSeparator + 1);
                                if (FormatString.IsNumeric(declinaison))
                                {
                                    ObjDeclinaison = Convert.ToDouble(declinaison);
                                }
                                else
                                {
                                    ObjDeclinaison = declinaison;
                                }
                            }
                            Saisie[i] = new object[] { article, ObjDeclinaison };
                            break;
                        case ColumnCasing.ArticlePersoComplet:
                            //recherche propre à l'article perso composé et à sa déclinaison
                            string[] articlePersoMulti = ChercheMulti[i].Split(new char[] { ' ', '-' });
                            double articlePerso = 0;
                            try
                            {
                                articlePerso = Convert.ToDouble(articlePersoMulti[0]);
                            }
                            catch
                            {
                                //recherche réservée a la prochaine saisie de l'article composé
                            }
                            string declinaisonPerso = "";
                            object ObjDeclinaisonPerso = declinaisonPerso;
                            if (articlePersoMulti.Length > 1)
                            {
                                //recherche de déclinaison
                                int iIndexSeparator = ChercheMulti[i].IndexOf(' ');
                                int iIndexTiret = ChercheMulti[i].IndexOf('-');
                                if ((iIndexSeparator >= 0 && iIndexTiret >= 0 && iIndexTiret < iIndexSeparator) || iIndexSeparator < 0)
                                {
                                    iIndexSeparator = iIndexTiret;
                                }
                                declinaisonPerso = ChercheMulti[i].Substring(iIndexSeparator + 1);
                                if (FormatString.IsNumeric(declinaisonPerso))
                                {
                                    ObjDeclinaisonPerso = Convert.ToDouble(declinaisonPerso);
                                }
                                else
                                {
                                    ObjDeclinaisonPerso = declinaisonPerso;
                                }
                            }

                            Saisie[i] = new object[] { articlePerso, ObjDeclinaisonPerso };
                            break;
                        case ColumnCasing.DateToCalculer:
                            try
                            {
                                try
                                {
                                    DateTime FinDate = FormatDate.GetDate(ChercheMulti[i]);
                                    // These dates are compared in universal time; an unreadable
                                    // date falls back to the current time.
                                    Saisie[i] = FinDate.ToUniversalTime();
                                }
                                catch
                                {
                                    Saisie[i] = DateTime.Now;
                                }
                            }
                            catch { }
                            break;
                        case ColumnCasing.FullDate:
                        case ColumnCasing.ShortDate:
                            try
                            {
                                try
                                {
                                    DateTime ShortDate = FormatDate.GetDate(ChercheMulti[i]);
                                    Saisie[i] = ShortDate;
                                }
                                catch
                                {
                                    Saisie[i] = DateTime.Now;
                                }
                            }
                            catch { }
                            break;
                        case ColumnCasing.ShortTime:
                            try
                            {
                                try
                                {
                                    DateTime ShortTime = FormatDate.GetTime(ChercheMulti[i]);
                                    Saisie[i] = ShortTime;
                                }
                                catch
                                {
                                    Saisie[i] = DateTime.Now;
                                }
                            }
                            catch { }
                            break;

                        default:
                            // Text columns are compared in upper case, which matches how the typed
                            // search text is stored.
                            Saisie[i] = ChercheMulti[i].ToUpper();
                            break;
                    }
                    i++;
                    if (i >= ChercheMulti.Length)
                    {
                        break;
                    }
                }
            }
            return Saisie;
        }

        /// <summary>
        /// Searches either by position (plain text, binary search over the sorted items) or by
        /// pattern (text inside square brackets, regex match over every item). Empty text or no
        /// search columns does nothing.
        /// </summary>
        public virtual void Search(string ChampRecherche, bool Validated)
        {
            if (ChampRecherche.Length == 0 || _ColonnesRecherche.Count == 0)
            {
                return;
            }
            this.FindForm().Cursor = Cursors.WaitCursor;
            // Wildcard input is rewritten to the bracket form so it takes the pattern path. With
            // forced advanced search "AB" becomes "[§AB*]", "*AB" becomes "[**AB*]" and "AB*"
            // becomes "[AB**]".
            if (_ForceAvanceRecherche && ChampRecherche[0] != '[' && ChampRecherche[0] != '*')
            {
                ChampRecherche = "[§" + ChampRecherche + "*]";
            }
            else if (ChampRecherche[0] == '*')
            {
                ChampRecherche = "[*" + ChampRecherche + "*]";
            }
            else if (ChampRecherche[ChampRecherche.Length - 1] == '*')
            {
                ChampRecherche = "[" + ChampRecherche + "*]";
            }
            try
            {
                int Position = 0;
                // Plain text: place the selection on the first item whose search columns sort at
                // or after the typed value.
                if (ChampRecherche[0] != '[')
                {
                    string[] SearchMultis = ChampRecherche.Split(":".ToCharArray());
                    IRecherCheDansUneColonne compare = new IRecherCheDansUneColonne(this);
                    string Valides = "";
                    int NbreCompare = 0;
                    // Binary search over the sorted items with the typed text converted per search
                    // column; a miss returns the bitwise complement of the insertion point, which
                    // the next lines turn back into that point. For example a result of -4 becomes
                    // position 3, the first item that sorts after the typed value.
                    Position = _Items.BinarySearch(_TypeSaisie(Valides + ChampRecherche), compare);
                    if (Position < 0)
                    {
                        Position = (-1) - Position;
                    }
                    // Builds the displayed value of the found item, either as the tree path from
                    // its root ("A:B:C") or as its search columns joined by colons, and keeps the
                    // part matching the first typed part.
                    if ((Position < _Items.Count) && Position >= 0)
                    {
                        string SearchMulti = "";
                        if (TreeColumn != null)
                        {
                            BListViewItem itemTest = _Items[Position];
                            SearchMulti = itemTest.data[TreeColumn.Index].formatText(TreeColumn);
                            while (itemTest._Node != null)
                            {
                                itemTest = itemTest._Node;
                                SearchMulti = itemTest.data[TreeColumn.Index].formatText(TreeColumn) + ":" + SearchMulti;
                            }
                        }
                        else
                        {
                            foreach (ORecherche or in _ColonnesRecherche)
                            {
                                SearchMulti += ":" + _Items[Position].data[or.ColonneRecherche.Index].formatText(or.ColonneRecherche);
                            }
                            SearchMulti = SearchMulti.Substring(1);
                        }
                        string[] ValeurRechercheEffectuees = SearchMulti.Split(":".ToCharArray());
                        if (ValeurRechercheEffectuees.Length > NbreCompare)
                        {
                            Valides += ValeurRechercheEffectuees[NbreCompare] + ":";
                        }
                        NbreCompare++;
                    }
                    // The text kept for display uses the found item's parts and replaces the last
                    // typed part with exactly what the user typed.
                    string[] FinSplitValides = Valides.Split(":".ToCharArray(), SearchMultis.Length);
                    if (SearchMultis.Length <= FinSplitValides.Length)
                    {
                        FinSplitValides[SearchMultis.Length - 1] = SearchMultis[SearchMultis.Length - 1];
                    }
                    Valides = "";
                    foreach (string chk in FinSplitValides)
                    {
                        Valides += ":" + chk;
                    }
                    this.ChampRecherche = Valides.Substring(1).ToUpper();
                    // Past the end of the list, the selection goes to the last item.
                    if (Position >= _Items.Count)
                    {
                        Position = _Items.Count - 1;
                        if (_Selected != Position)
                        {
                            Selected = Position;
                        }
                    }
                    else if (Position >= 0 && Position < this.Items.Count)
                    {
                        if (TreeColumn == null)
                        {
                            string CmpOld = "";
                            foreach (ORecherche or in _ColonnesRecherche)
                            {
                                CmpOld += ":" + _Items[Position].data[or.ColonneRecherche.Index].formatText(or.ColonneRecherche);
                            }
                            // Moves back over preceding items with the same search-column values
                            // so the first of several equal rows is selected.
                            while (Position > 0)
                            {
                                string CmpNew = "";
                                foreach (ORecherche or in _ColonnesRecherche)
                                {
                                    CmpNew += ":" + _Items[Position - 1].data[or.ColonneRecherche.Index].formatText(or.ColonneRecherche);
                                }
                                if (CmpNew != CmpOld)
                                {
                                    break;
                                }
                                Position--;
                            }
                        }
                        if (_Selected != Position)
                        {
                            // The selection change is not applied here; restarting the timer
                            // applies it after a short delay, so fast typing does not trigger a
                            // change for every key.
                            this._TSelected = Position;
                            this.timer2.Enabled = false;
                            this.timer2.Enabled = true;
                        }
                    }
                }
                else if (ChampRecherche[ChampRecherche.Length - 1] == ']')
                {
                    // Pattern search: the brackets are stripped and the text becomes an anchored
                    // regex. Regex metacharacters are escaped first, then '?' matches one
                    // character, '*' any run and '§' any run of digit-then-whitespace pairs. For
                    // example "AB*" becomes "^AB(.*)$".
                    ChampRecherche = ChampRecherche.Trim(new char[] { '[', ']' });
                    string[] SearchMultis = ChampRecherche.Split(":".ToCharArray());
                    string SearchMulti = "";
                    foreach (string ss in SearchMultis)
                    {
                        SearchMulti += ":" + ss;
                    }
                    // Escaping must run before the wildcard replacements, otherwise the
                    // parentheses those replacements add would be escaped too.
                    SearchMulti = SearchMulti.Replace("(", "\\(").Replace(")", "\\)").Replace("[", "\\[").Replace("]", "\\]").Replace(".", "\\.").Replace("^", "\\^").Replace("$", "\\$");
                    SearchMulti = "^" + SearchMulti.Substring(1) + "$";
                    SearchMulti = SearchMulti.Replace("?", "(.)");
                    SearchMulti = SearchMulti.Replace("*", "(.*)");
                    SearchMulti = SearchMulti.Replace("+", "\\+");
                    SearchMulti = SearchMulti.Replace("§", "([0-9]\\s)*");
                    System.Text.RegularExpressions.Regex valide = new System.Text.RegularExpressions.Regex(SearchMulti);
                    bool ChangeEvent = false;
                    if (this._ListeMultiSelect.Count > 0)
                    {
                        this._ListeMultiSelect.Clear();
                        ChangeEvent = true;
                    }
                    for (Position = 0; Position < _Items.Count; Position++)
                    {

                        BListViewItem ItemTest = _Items[Position];
                        string SelectValide = "";
                        if (TreeColumn != null)
                        {
                            SelectValide = ItemTest.data[TreeColumn.Index].formatText(TreeColumn);
                            while (ItemTest._Node != null)
                            {
                                ItemTest = ItemTest._Node;
                                SelectValide = ItemTest.data[TreeColumn.Index].formatText(TreeColumn) + ":" + SelectValide;
                            }
                        }
                        else
                        {
                            foreach (ORecherche or in _ColonnesRecherche)
                            {
                                SelectValide += ":" + _Items[Position].data[or.ColonneRecherche.Index].formatText(or.ColonneRecherche);
                            }
                            SelectValide = SelectValide.Substring(1);
                        }

                        // The item text is upper-cased before matching, so the pattern must be in
                        // upper case to match letters.
                        if (valide.Match(SelectValide.ToUpper()).Length > 0)
                        {
                            this._ListeMultiSelect.Add(_Items[Position]);
                            ChangeEvent = true;
                        }
                    }
                    if (ChangeEvent && this.EvMultiSelectChange != null)
                    {
                        this.EvMultiSelectChange(this, EventArgs.Empty);
                    }
                    // If nothing matches, the first row is selected. In multi-select mode all
                    // matches stay selected and the first is scrolled into view. In single-select
                    // mode only the first match is kept.
                    if (this._ListeMultiSelect.Count == 0)
                    {
                        this.Selected = 0;
                    }
                    else if (this._MultiSelect == true)
                    {
                        this._Selected = this._Items.IndexOf(this._ListeMultiSelect[0]);
                        this.EnsureVisible(this._Selected);
                        this.Invalidate();
                    }
                    else
                    {
                        this.Selected = this.Items.IndexOf(this._ListeMultiSelect[0]);
                        this._ListeMultiSelect.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ULog.AppLog.Error(ex);
            }
            finally
            {
                // The cursor is always reset, including after an exception, which is only logged.
                this.FindForm().Cursor = Cursors.Default;
            }
        }

        public bool SelectValide()
        {
            if (this._Selected >= 0 && this._Selected < this.Items.Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cancels cell editing. Returns false when the pending edit validates successfully (the
        /// value was saved instead of dropped) or when no edit is active.
        /// </summary>
        public bool AnnuleSaisie()
        {
            if (this.Columns == null)
            {
                return true;
            }
            if (CaseEditActivate)
            {
                bool ImFocused = false;
                ControlSaisie CtrlFocused = GetControlSaisie();
                if (CtrlFocused != null)
                {
                    ImFocused = CtrlFocused.Focused;
                }
                bool CaseVisible = this.ControlSaisies.Visible;
                int Erreur = 0;
                if (_ValidationEncours == false && CaseVisible == true && ValidetedEdit(EventArgsEdit.SensValidation.Aucun, ref Erreur) == true)
                {
                    return false;
                }
                CaseEditActivate = false;
                // Gives focus back to the list only if the edit control had it, so focus is not
                // taken from another control.
                if (ImFocused)
                {
                    Focus();
                }
                _ControlSaisies.SetVisibleFalse();
                Refresh();
                this._ForceLoadEdit = true;
                return true;
            }
            return false;

        }

        /// <summary>
        /// Récupère des filtres à virgules pour les inserer dans un titre
        /// </summary>
        /// <returns></returns>
        protected virtual FilterShowData[] GetTextualsFilters(DesignProgress.Traitment ReportComputeTraitment)
        {
            return new FilterShowData[0];
        }

#if VREPORT
        public void PrintPreview()
        {
            VReport.ReportDatas.DataSet reportData = ConstructReport();
            DesignProgress.Traitment traitment = new DesignProgress.Traitment();
            traitment.Title = LoadResources.LoadPack.Translate("Création de l'impression");
            traitment.TraitmentComplete += print_creation_TraitmentComplete;
            traitment.TraitmentProc += print_creation_TraitmentProc;
            traitment.ContextData = reportData;
            traitment.BeginExecute(this.FindForm());
        }

        private void print_creation_TraitmentProc(DesignProgress.Traitment Source, ProgressStats Stats)
        {
            VReport.Formaters.PrintableFormater printable = new VReport.Formaters.PrintableFormater();
            printable.Render((VReport.ReportDatas.DataSet)Source.ContextData);
            Source.ContextReturnData = printable;
        }

        private void print_creation_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                VReport.ReportDatas.DataSet reportData = (VReport.ReportDatas.DataSet)Source.ContextData;
                LienSGBDM.Impressions.VPreviewWindow.CreatePreviewBox((VReport.Formaters.PrintableFormater)Source.ContextReturnData);
            }
        }
#endif

        public virtual string ChampDeQuarantaine()
        {
            return "0";
        }
        public virtual string ChampDeQuarantaine(int Index)
        {
            return "0";
        }
        public virtual string ChampDeQuarantaine(BListViewItem Item)
        {
            return "0";
        }

#if VREPORT
        /// <summary>
        /// Builds one report row: line number, quarantine flag, then one value per column with a
        /// width greater than zero, in the same order as ConstructReport declares the columns.
        /// </summary>
        private object[] GetReportData(BListViewItem Item, int NbColumns, int Ligne)
        {
            object[] values = new object[NbColumns + 1];
            int iVal = 0;
            values[iVal++] = Ligne;
            // An item counts as quarantined unless ChampDeQuarantaine returns "0" or an empty
            // string.
            values[iVal++] = (ChampDeQuarantaine(Item) == "0" || ChampDeQuarantaine(Item) == "" ? false : true);
            foreach (BColumnHeader column in _Columns)
            {
                if (column.Width > 0)
                {
                    BListViewModule data = Item.data[column.Index];
                    switch (column._FormatChamp)
                    {
                        case ColumnCasing.Enum:
                            values[iVal] = data.donnee;
                            break;
                        case ColumnCasing.FullDate:
                        case ColumnCasing.ShortDate:
                        case ColumnCasing.DateToCalculer:
                        case ColumnCasing.ShortTime:
                        case ColumnCasing.PeriodeMois:
                            values[iVal] = data.formatText(column);
                            break;
                        case ColumnCasing.PriceU:
                        case ColumnCasing.PriceD:
                        case ColumnCasing.PriceT:
                        case ColumnCasing.PriceK:
                        case ColumnCasing.PriceTTC:
                        case ColumnCasing.TauxEuros:
                            //  Chaine vide impossible avec un Decimal, on met toujours un null :
                            if (data.donnee != null && !(data.donnee is String))
                                values[iVal] = Convert.ToDecimal(data.donnee);
                            else
                                values[iVal] = null;
                            break;
                        default:
                            if (column != _TreeColumn)
                                values[iVal] = data.formatText(column);
                            else
                            {
                                string suiteBlanc = "";
                                // Tree rows are indented by four spaces per level below the first;
                                // at level 3 the text gets 8 leading spaces.
                                values[iVal] = suiteBlanc.PadLeft((Item.NiveauAbs - 1) * 4) + data.formatText(column);
                            }
                            break;
                    }
                    iVal++;
                }
            }
            return values;
        }

        /// <summary>
        /// Builds the report data for the print preview: line-number level, a hidden quarantine
        /// column, then one column per visible list column, with quarantined rows struck through.
        /// Returns null in design mode.
        /// </summary>
        public VReport.ReportDatas.DataSet ConstructReport()
        {
            if (Parametre.Params.DesignMode)
            {
                return null;
            }
            DesignProgress.Traitment tr = new DesignProgress.Traitment();
            LienSGBDM.ContexteFrontEnd Contexte = new LienSGBDM.ContexteFrontEnd(tr);
            VReport.VReport CurrentReport = new VReport.VReport(Contexte);
            LoadResources.LocalizableString titre = new LoadResources.LocalizableString();
            string title = this.Text;
            //-- Cas particulier des DBBrowse qui n'ont pas la propriété Text remplie ;-)
            if (title == "" || title == Name || title.ToLower().StartsWith("browse") || title.ToLower().StartsWith("blistview"))
            {
                title = this.FindForm().Text;
                if (Parent is ObnoTor.FormFlottante.TabForm)
                {
                    title += " : " + ((ObnoTor.FormFlottante.TabForm)Parent).Titre;
                }
                else if (Parent is VTabPage || Parent is VGroupBox || Parent is TabPage)
                {
                    title += " : " + Parent.Text;
                }
            }
            titre[LoadResources.LoadPack.CurrentCulture] = title;
            CurrentReport.SetName(titre);

            FilterShowData[] showedFilters = GetTextualsFilters(tr);
            CurrentReport.ClearShowedFilters();
            if (showedFilters.Length > 0)
            {
                CurrentReport.AddShowedFilter(showedFilters);
            }
            else
            {
                CurrentReport.AddShowedFilter(FilterShowData.NoFilter(LoadResources.LoadPack.CurrentCulture));
            }

            CurrentReport.Options |= VReport.Constantes.ReportOptions.PrintShowedFilters;

            //si l'utilisateur ADMINISTRATEUR a desactiver les filtres
            try
            {
                // The filter printout is turned off when the user parameter says so; if the
                // parameter cannot be read the option stays on.
                if (!Parametre.CurrentUser.Params.GetBool("VReport_Filters"))
                {
                    CurrentReport.Options &= ~VReport.Constantes.ReportOptions.PrintShowedFilters;
                }
            }
            catch { }

            CurrentReport.Options &= ~VReport.Constantes.ReportOptions.AlwaysLandscape;
            CurrentReport.Options |= VReport.Constantes.ReportOptions.PrintNumLigne;
            CurrentReport.Options |= VReport.Constantes.ReportOptions.ColorElementQuarantine;
            CurrentReport.Options |= VReport.Constantes.ReportOptions.PrintGlobalHeaderText;

            #region Colonnes du relevé
            LevelParameter level = new LevelParameter();
            level.Name[LoadResources.LoadPack.CurrentCulture] = LoadResources.LoadPack.Translate("Numéro de ligne");
            level.Title[LoadResources.LoadPack.CurrentCulture] = LoadResources.LoadPack.Translate("No. Lg.");
            level.Type = ElementFieldType.FieldTypeNumber;
            CurrentReport.LevelsDesc.Add(level);

            ColumnParameter effetColonne = new ColumnParameter();
            effetColonne.Visible = false;
            effetColonne.UID = "{QUARANTAINE}";
            effetColonne.Title[LoadResources.LoadPack.CurrentCulture] = LoadResources.LoadPack.Translate("Eff.");
            effetColonne.Name[LoadResources.LoadPack.CurrentCulture] = LoadResources.LoadPack.Translate("Elément en quarantaine");
            effetColonne.CreateNoFormulaColumns(ElementFieldType.FieldTypeEffect, VReportAgregatMode.NoAggregat);
            CurrentReport.ColumnsDesc.Add(effetColonne);

            //Construction des handle de columns du rapport
            int iColCount = 1;

            foreach (BColumnHeader column in _Columns)
            {
                if (column.Width > 0)
                {
                    ElementFieldType fieldTypeColonne;
                    switch (column._FormatChamp)
                    {
                        case ColumnCasing.Enum:
                            fieldTypeColonne = ElementFieldType.FieldTypeEffect;
                            break;
                        case ColumnCasing.FullDate:
                        case ColumnCasing.ShortDate:
                        case ColumnCasing.DateToCalculer:
                        case ColumnCasing.ShortTime:
                        case ColumnCasing.PeriodeMois:
                            fieldTypeColonne = ElementFieldType.FieldTypeText;
                            break;
                        case ColumnCasing.PriceD:
                        case ColumnCasing.PriceTTC:
                            fieldTypeColonne = ElementFieldType.FieldTypeNumber;
                            break;
                        case ColumnCasing.TauxEuros:
                        case ColumnCasing.PriceU:
                            fieldTypeColonne = ElementFieldType.FieldTypeCurrency;
                            break;
                        case ColumnCasing.PriceT:
                            fieldTypeColonne = ElementFieldType.FieldTypePercent;
                            break;
                        case ColumnCasing.PriceK:
                            fieldTypeColonne = ElementFieldType.FieldTypeDecimal;
                            break;
                        default:
                            fieldTypeColonne = ElementFieldType.FieldTypeText;
                            break;
                    }
                    ColumnParameter newCol = new ColumnParameter();
                    newCol.Title[LoadResources.LoadPack.CurrentCulture] = column.Text;
                    newCol.Name[LoadResources.LoadPack.CurrentCulture] = column.Text;
                    newCol.CreateNoFormulaColumns(fieldTypeColonne, VReportAgregatMode.NoAggregat);
                    newCol.StyleOnCondition.TextStyle = FontStyle.Strikeout;
                    newCol.StyleCondition.IsActive = true;
                    newCol.StyleCondition.Operand1 = effetColonne.UID;
                    newCol.StyleCondition.Operand2 = "true";
                    newCol.StyleCondition.Operator = ConditionOperator.Equality;
                    CurrentReport.ColumnsDesc.Add(newCol);
                    iColCount++;
                }
            }
            #endregion
            VReport.ReportDatas.DataSet rCourant = new VReport.ReportDatas.DataSet(Contexte, CurrentReport, LoadResources.LoadPack.CurrentCulture);
            int numLigne = 0;
            if (_LigneTotal)
            {
                object[] values = GetReportData(donneeTotal, iColCount, numLigne++);
                // In the total row an empty quarantine value is replaced by the label "TOTAL".
                if (values.Length > 1 && values[1] is string && (string)values[1] == "")
                {
                    values[1] = LoadResources.LoadPack.Translate("TOTAL");
                }
                rCourant.AddData(values);
            }
            foreach (BListViewItem item in _Items)
            {
                rCourant.AddData(GetReportData(item, iColCount, numLigne));
                numLigne++;
            }
            rCourant.Linearize(tr);
            return rCourant;
        }
#endif

        /// <summary>
        /// Lecture venant de la bdd pour le controleSaisie
        /// </summary>
        internal void _LectureSaisie()
        {
            this._ForceLoadEdit = true;
            if (this._Selected >= 0 && this._Selected < this.Items.Count && this._ColSelect >= 0 && this._ColSelect < this.Columns.Count)
            {
                this._ControlSaisies[this._Columns[this._ColSelect]._TypeSaisie].Ligne = this._Selected;
                this._ControlSaisies[this._Columns[this._ColSelect]._TypeSaisie].Colonne = this._ColSelect;
                this._ControlSaisies[this._Columns[this._ColSelect]._TypeSaisie].Donnee = this._Items[this._Selected].data[this._Columns[this._ColSelect].Index].donnee;
            }
        }

        public void ForceRelectureSaisie()
        {
            if (this._Selected >= 0 && this._Selected < this.Items.Count && this._ColSelect >= 0 && this._ColSelect < this.Columns.Count)
            {
                this._ControlSaisies[this._Columns[this._ColSelect]._TypeSaisie].Ligne = this._Selected;
                this._ControlSaisies[this._Columns[this._ColSelect]._TypeSaisie].Colonne = this._ColSelect;
                this._ControlSaisies[this._Columns[this._ColSelect]._TypeSaisie].Donnee = this._Items[this._Selected].data[this._Columns[this._ColSelect].Index].donnee;
            }
        }

        /// <summary>
        /// Header height in pixels: zero when the header is hidden; the upper header is added only
        /// when both are visible.
        /// </summary>
        internal int _TailleEntete()
        {
            int intTemp = 0;
            if (this._HeaderVisible == true)
            {
                intTemp = this._TailleHeader;
                if (this._SupHeaderVisible == true)
                {
                    intTemp += this._TailleSupHeader;
                }
            }
            return intTemp;
        }

        private void vAutoResize_Click(object sender, EventArgs e)
        {
            AjustelentDesColonne();
        }

        /// <summary>
        /// Measures the longest formatted text per column on a background step, then sets widths on
        /// completion. ResizeMoyen columns use the first row's length, capped at 10 characters;
        /// forced-size columns are not measured.
        /// </summary>
        protected void AjustelentDesColonne(HashSet<int> Table = null)
        {
            List<BColumnHeader> listcolonne = new List<BColumnHeader>();
            foreach (BColumnHeader ttt in Columns)
            {
                listcolonne.Add((BColumnHeader)ttt);
            }
            BColumnHeader treecolonne = _TreeColumn;
            BListViewItem[] items = (BListViewItem[])Items.ToArray(typeof(BListViewItem));
            int[] TailleColonne = new int[listcolonne.Count];
            {
                DesignProgress.Traitment tr = new DesignProgress.Traitment(LoadResources.LoadPack.Translate("Redimensionnement des colonnes"));
                tr.TraitmentProc += (Trait, state) =>
                {
                    // Restores the parameters afterwards, in case formatting changes them during
                    // measurement.
                    // Parametre.Params is the static settings class: there is no Parameter copy to save and restore.
                    // Parameter Params = Parametre.Params.Clone();
                    if (Table == null)
                    {
                        for (int i = 0; i < items.Length; i += 1)
                        {
                            BListViewItem itt = items[i];
                            for (int j = 0; j < listcolonne.Count; j++)
                            {
                                BColumnHeader col = (BColumnHeader)listcolonne[j];
                                if (TailleColonne.GetValue(j).Equals(0) || treecolonne == col || col.TypeTaille != TypeResizeColonne.ResizeMoyen)
                                {

                                    if (col.TypeTaille != TypeResizeColonne.ResizeForce)
                                    {
                                        string texte = itt.data[col.Index].formatText(col);
                                        if (treecolonne == col)
                                        {
                                            texte = texte.PadLeft((itt.NiveauAbs - 1) * 4, ' ');
                                        }
                                        if (TailleColonne.GetValue(j).Equals(0))
                                        {
                                            TailleColonne[j] = texte.Length;
                                        }
                                        else if (col.TypeTaille != TypeResizeColonne.ResizeMoyen)
                                        {
                                            if (TailleColonne[j] < texte.Length)
                                            {
                                                TailleColonne[j] = texte.Length;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Parametre.Params = Params;
                    }
                };
                tr.TraitmentComplete += (DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled) =>
                {
                    if (Error == null)
                    {

                        for (int j = 0; j < listcolonne.Count; j++)
                        {
                            if (listcolonne[j].TypeTaille != TypeResizeColonne.ResizeForce)
                            {
                                if (!(treecolonne != null && treecolonne == listcolonne[j]))
                                {
                                    bool Montrer = false;
                                    Montrer = listcolonne[j].IsMontrer();
                                    if (listcolonne[j].TypeTaille == TypeResizeColonne.ResizeMoyen)
                                    {
                                        // Width is characters times the character width plus a
                                        // 9-pixel margin. With TailleChar 7, 6 characters give 51
                                        // pixels.
                                        listcolonne[j].Width = (TailleColonne[j] < 10 ? TailleColonne[j] : 10) * FormatageColonne.TailleChar + 9;

                                        // Setting Width can change whether the column is visible,
                                        // so the earlier visibility state is applied again.
                                        if (Montrer)
                                            listcolonne[j].Montrer();
                                        else
                                            listcolonne[j].Cacher();
                                    }
                                    else if (listcolonne[j].IsVisible())
                                    {
                                        listcolonne[j].Width = TailleColonne[j] * FormatageColonne.TailleChar + 9;
                                    }
                                    else if (TailleColonne[j] > 0)
                                    {
                                        listcolonne[j].Montrer();
                                        listcolonne[j].Width = TailleColonne[j] * FormatageColonne.TailleChar + 9;
                                        if (!Montrer)
                                            listcolonne[j].Cacher();
                                    }
                                    if (this._SauvPosCol != null)
                                    {
                                        this._SauvPosCol[j].Width = listcolonne[j].Width;
                                    }
                                }
                            }

                            else if (treecolonne != null && treecolonne == listcolonne[j])
                            {
                            }
                            else if (TailleColonne[j] > 10)
                            {
                                listcolonne[j].Width = TailleColonne[j] * FormatageColonne.TailleChar - 3;
                                if (this._SauvPosCol != null)
                                {
                                    this._SauvPosCol[j].Width = TailleColonne[j] * FormatageColonne.TailleChar + 6;
                                }
                            }
                        }
                        this.Cursor = Cursors.Default;
                        this.RefreshPageList(true);

                        //Cambouis pour réappliquer les contraites du contrôles
                        Anchor = AnchorStyles.None;
                        Anchor = AnchorStyles.Top | AnchorStyles.Left;

                        this.Invalidate();
                    }
                };
                tr.BeginExecute(this.FindForm());
            }
        }

        /// <summary>
        /// Returns the live multi-selection list when there is one; otherwise a new list holding
        /// the single selected row, or empty.
        /// </summary>
        internal System.Collections.Generic.List<BListViewItem> SelectedLines()
        {
            if (_ListeMultiSelect.Count > 0)
                return _ListeMultiSelect;
            else
            {
                List<BListViewItem> ret = new List<BListViewItem>();
                if (SelectValide())
                    ret.Add(Items[_Selected]);
                return ret;
            }
        }

        /// <summary>
        /// Replaces the items without clearing other state: cancels editing, scrolls back to the
        /// top, clamps the selection to the new count and selects the same column again.
        /// </summary>
        public void SetItemSansPurge(BListViewItemCollection value)
        {
            lock (this._ItemMutex)
            {
                this.CaseEditActivate = false;
                this._ControlSaisies.SetVisibleFalse();
                this._Items = value;
                // The column is reset, then assigned again through the property so its side
                // effects run for the new items.
                int OldSel = this._ColSelect;
                this._ColSelect = -1;
                this._Items.ListView = this;
                this._ControlCheckTree(value);
                this._PremierVisible = 0;
                if (this._Selected > this._Items.Count - 1)
                {
                    this.Selected = this._Items.Count - 1;
                }
                this.ColSelect = OldSel;
                this.Invalidate();
            }
        }

        private void vCheckBoxAll_CheckedChanged(object sender, EventArgs e)
        {
            lock (this._MutexMulti)
            {
                if (this.vCheckBoxAll.Checked)
                {
                    bool ChangeEvent = false;
                    foreach (BListViewItem It in this.Items)
                    {
                        // The key of each check entry is the hidden value stored after the last
                        // displayed column.
                        if (!this._ListCheck.ContainsKey(It.data[this.Columns.Count].donnee))
                        {
                            this._ListCheck.Add(It.data[this.Columns.Count].donnee, false);
                            ChangeEvent = true;
                        }
                    }
                    if (ChangeEvent && this.EvMultiSelectCheckChange != null)
                    {
                        this.EvMultiSelectCheckChange(this, EventArgs.Empty);
                    }
                }
                else
                {
                    if (this._ListCheck.Count > 0)
                    {
                        this._ListCheck.Clear();
                        if (this.EvMultiSelectCheckChange != null)
                        {
                            this.EvMultiSelectCheckChange(this, EventArgs.Empty);
                        }
                    }
                }
            }
            this.Invalidate();
        }
    }
}

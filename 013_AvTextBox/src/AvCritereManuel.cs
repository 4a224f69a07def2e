/*
 * A selector that lets the user pick one criterion from a set or choose all of them. A checkbox
 * toggles "all", a drop-down list shows the criteria sorted by a label built from their levels,
 * and two arrow buttons step through them with wrap-around. Criteria are stored in a dictionary
 * keyed by Magic; RefreshList rebuilds a sorted criterion list, a lowercase label list and the
 * combo items from it, and one index is used across all three. Every selection path (combo,
 * arrows, keys, checkbox, SetCritere) ends in _DisplayCritere, which updates the shown text and
 * raises DataChanged when the selected criterion changes or a refresh is forced.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VegaControl;
using Parametre;
using static ralrifen_GestionStock.Metier.Mouvement.MetierModele;
namespace AvTextBox
{
    public partial class AvCritereManuel : VUserControl
    {
        /// <summary>
        /// Set to true by ProcessCmdKey when it handled Home, End, PageUp or PageDown itself, and
        /// reset to false on every command key, so handlers of the events raised during that key
        /// can tell it came from the keyboard.
        /// </summary>
        private bool _ControlKeys;
        [Browsable(false)]
        public bool ControlKeys { get { return _ControlKeys; } }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public VButton Suivant
        {
            get { return vSuivant; }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public VButton Precedent
        {
            get { return vPrecedent; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CritMod CritModSelected
        {
            // Reads the sorted list at the current index, whatever the checkbox state; an index of
            // -1 or past the end gives null.
            get
            {
                CritMod mod = GetCritere(_IndexSelected);
                if (mod == null)
                {
                    return null;
                }
                else return (mod);
            }
        }

        [Description("Retourne ou définit si tous les critères sont sélectionnés")]
        [Category("Base")]
        [Browsable(true)]
        public bool Checked
        {
            get { return vCheckBoxAllCriteres.Checked; }
            // The handler is called directly so the UI and DataChanged are updated even when the
            // value does not change; a change runs it once, through CheckedChanged.
            set { if (vCheckBoxAllCriteres.Checked != value) vCheckBoxAllCriteres.Checked = value; else vCheckBoxAllCriteres_CheckedChanged(vCheckBoxAllCriteres, EventArgs.Empty); }
        }


        [Description("Retourne ou définit l'intitulé du checkbox")]
        [Category("Base")]
        [Browsable(true)]
        public string Intitule
        {
            get { return vCheckBoxAllCriteres.Text; }
            set
            {
                // An empty string falls back to the translated default label. The new text is
                // shown at once only when "all" is checked and the checkbox is visible; otherwise
                // it is used at the next display of the default. The getter reads the checkbox
                // text, which this setter does not change.
                if (value == "")
                    _DefaultValue = LoadResources.LoadPack.Translate("Tous les critères");
                else
                    _DefaultValue = value;
                if (vCheckBoxAllCriteres.Checked && !_bHideCheckBox)
                    vComboBox1.Text = _DefaultValue;
            }
        }


        [Description("Retourne ou définit la longueur de l'intitulé du checkbox (en px)")]
        [Category("Base")]
        [Browsable(true)]
        public int LongueurIntitule
        {
            get { return vCheckBoxAllCriteres.Width; }
            // The checkbox width is stored before the relayout, which places the combo right after
            // it.
            set { vCheckBoxAllCriteres.Width = value; ResizeFromCheckBox(value); }
        }

        private bool _bHideCheckBox;
        [Description("Retourne ou définit si le checkbox doit être caché")]
        [Category("Base")]
        [Browsable(true)]
        public bool HideCheckBox
        {
            get
            {
                return _bHideCheckBox;
            }
            set
            {
                // Hiding the checkbox also enables the combo and arrows through UpdateUI, since a
                // hidden checkbox can no longer be unchecked by the user.
                _bHideCheckBox = value;
                if (_bHideCheckBox)
                {
                    vCheckBoxAllCriteres.Hide();
                }
                else
                {
                    vCheckBoxAllCriteres.Show();
                }
                ResizeFromCheckBox(vCheckBoxAllCriteres.Width);
                UpdateUI();
            }
        }

        public string Libelle
        {
            get { return vComboBox1.Text; }
        }

        public List<CritMod> LCritere
        {
            get { return _LCritere; }
        }

        [Description("Evénement se produisant après le clic sur le bouton précédent")]
        [Browsable(true)]
        [Category("AvCritereManuel")]
        public event EventHandler EvClickPrecedant;
        [Description("Evénement se produisant après le clic sur le bouton suivant")]
        [Browsable(true)]
        [Category("AvCritereManuel")]
        public event EventHandler EvClickSuivant;

        [Description("Evénement produit lors du changement de la sélection")]
        [Category("Polaris Event")]
        [Browsable(true)]
        public event EventHandler DataChanged;

        /// <summary>
        /// Text shown in the combo when no single criterion is selected.
        /// </summary>
        private string _DefaultValue = LoadResources.LoadPack.Translate("Tous les critères");
        /// <summary>
        /// Master store of the criteria, keyed by Magic; a second criterion with an already present
        /// Magic is ignored.
        /// </summary>
        private Dictionary<uint, CritMod> _Criteres = new Dictionary<uint, CritMod>();
        /// <summary>
        /// Lowercase labels in sorted order, rebuilt by RefreshList; IndexOf on it maps a criterion
        /// back to its position in the combo.
        /// </summary>
        private List<string> _ListLibelle = new List<string>();
        private List<CritMod> _LCritere = new List<CritMod>();
        /// <summary>
        /// Target slot for each of the four levels when building a label; empty means the natural
        /// order.
        /// </summary>
        private List<int> _OrderToDisplay = new List<int>();
        /// <summary>
        /// Set while _DisplayCritere changes the combo so the SelectedIndexChanged handler does not
        /// re-enter it.
        /// </summary>
        private bool _ConstructingComboBox;
        /// <summary>
        /// Position in the sorted list of the current criterion; may be -1 when nothing is
        /// selected.
        /// </summary>
        private int _IndexSelected;
        /// <summary>
        /// Last criterion shown, used only to detect a change of selection before raising
        /// DataChanged.
        /// </summary>
        private CritMod _CritereSelected;

        public AvCritereManuel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lays out the combo and arrows from the checkbox width larg. With the designer values
        /// (Width 273, larg 124, buttons 21) the visible case gives minwidth 10+124+21+21+2 = 178,
        /// so the combo sits at x 124 with width 273-178+10 = 105, Precedent at 231 and Suivant at
        /// 252.
        /// </summary>
        private void ResizeFromCheckBox(int larg)
        {
            if (_bHideCheckBox)
            {
                // Hidden case: buttons are right-aligned and the combo takes the width from x 0 up
                // to 2 pixels before Precedent, for example 273-21-21-2 = 229.
                int width = Width;
                width -= vSuivant.Width;
                vSuivant.Location = new Point(width, vSuivant.Location.Y);
                width -= vPrecedent.Width;
                vPrecedent.Location = new Point(width, vSuivant.Location.Y);
                width -= 2;
                vComboBox1.Location = new Point(0, vComboBox1.Location.Y);
                vComboBox1.Width = width;
            }
            else
            {
                int minwidth = 10 + larg + vPrecedent.Width + vSuivant.Width + 2;
                int width = Width - minwidth;
                // The minimum size keeps room for the checkbox, both buttons and a 10-pixel combo.
                MinimumSize = new Size(minwidth, MinimumSize.Height);
                vCheckBoxAllCriteres.Width = larg;
                int widthCtrl = Width;
                widthCtrl -= vSuivant.Width;
                vSuivant.Location = new Point(widthCtrl, vSuivant.Location.Y);
                widthCtrl -= vPrecedent.Width;
                vPrecedent.Location = new Point(widthCtrl, vSuivant.Location.Y);
                widthCtrl -= 2;
                vComboBox1.Location = new Point(larg, vComboBox1.Location.Y);
                vComboBox1.Width = width + 10;
            }
        }

        private void UpdateUI()
        {
            try
            {
                SuspendLayout();
                // The combo and arrows are usable only for a single-criterion choice: checkbox
                // hidden or unchecked.
                bool enabled = (_bHideCheckBox || !vCheckBoxAllCriteres.Checked);
                vComboBox1.Enabled = enabled;
                vPrecedent.Enabled = enabled;
                vSuivant.Enabled = enabled;
            }
            finally
            {
                ResumeLayout();
            }
        }

        private CritMod GetCritere(int index)
        {
            if (0 <= index && index < _LCritere.Count)
            {
                return _LCritere[index];
            }
            return (null);
        }
        private CritMod GetCritere(CritMod critmod)
        {
            // Matches by Magic and returns the stored instance, not the argument.
            if (critmod != null && _Criteres.ContainsKey(critmod.MagicCritMod.Magic))
            {
                return _Criteres[critmod.MagicCritMod.Magic];
            }
            return (null);
        }

        public void ListCriteres(List<CritMod> critmods)
        {
            // Clear leaves _IndexSelected and _CritereSelected as they were; the rebuild that
            // follows resets the displayed choice.
            Clear();
            foreach (CritMod crit in critmods)
            {
                _AddCritere(crit);
            }
            // The break makes this one rebuild, selecting the first criterion of the input; an
            // empty input leaves the combo empty after Clear.
            foreach (CritMod crit in critmods)
            {
                _AddRefresh(crit);
                break;
            }
        }

        /// <summary>
        /// Duplicates by Magic are dropped, keeping the first one added.
        /// </summary>
        private void _AddCritere(CritMod critmod)
        {
            if (!_Criteres.ContainsKey(critmod.MagicCritMod.Magic))
            {
                _Criteres.Add(critmod.MagicCritMod.Magic, critmod);
            }
        }
        /// <summary>
        /// Rebuilds the list selecting the stored criterion with this Magic. When it is the only
        /// one and the combo is active, index 0 is set explicitly.
        /// </summary>
        private void _AddRefresh(CritMod critmod)
        {
            RefreshList(_Criteres[critmod.MagicCritMod.Magic]);
            if (_Criteres.Count == 1)
            {
                if (!Checked || _bHideCheckBox)
                {
                    vComboBox1.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Adds one criterion and rebuilds at once; for many criteria ListCriteres rebuilds only
        /// once.
        /// </summary>
        public void AddCritere(CritMod critmod)
        {
            _AddCritere(critmod);
            _AddRefresh(critmod);
        }

        public void Clear()
        {
            _Criteres.Clear();
            _ListLibelle.Clear();
            _LCritere.Clear();
            vComboBox1.Items.Clear();
        }

        public void RemoveCritere(CritMod critToDel)
        {
            if (critToDel == null)
            {
                return;
            }
            // The position is found by label, not by Magic; if the label is absent the lists are
            // rebuilt from the remaining criteria.
            string critMod = NiveauxToString(critToDel).ToLower();
            int idx = _ListLibelle.IndexOf(critMod);
            uint magic = 0; if (critToDel != null) { magic = critToDel.MagicCritMod.Magic; }
            if (idx < 0)
            {
                _Criteres.Remove(magic);
                RefreshList(null);
                return;
            }
            _Criteres.Remove(magic);
            _ListLibelle.Remove(critMod);
            if (idx < _LCritere.Count)
                _LCritere.RemoveAt(idx);
            // The combo entry is removed at the same index as the label, as both come from the
            // same rebuild.
            vComboBox1.Items.RemoveAt(idx);

            // After removing the last entry, the selection moves back one; with nothing left,
            // _IndexSelected becomes -1 and the default text is shown.
            if (_IndexSelected >= vComboBox1.Items.Count)
                _IndexSelected = vComboBox1.Items.Count - 1;
            if (_IndexSelected >= 0)
                vComboBox1.SelectedIndex = _IndexSelected;
            else
                vComboBox1.Text = _DefaultValue;
        }

        /// <summary>
        /// Rebuilds and reselects the stored criterion so changed levels are reflected in its label
        /// and sort position; an unknown Magic is ignored.
        /// </summary>
        public void UpdateCritere(CritMod critmod)
        {
            CritMod critdb = GetCritere(critmod);
            if (critdb != null)
            {
                RefreshList(critdb);
            }
        }

        /// <summary>
        /// UpdateUI runs first so the combo is enabled before it is given focus.
        /// </summary>
        private void vCheckBoxAllCriteres_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
            if (vCheckBoxAllCriteres.Checked)
            {
                // -1 selects "all": the default text is shown and DataChanged fires if a criterion
                // was shown before.
                _DisplayCritere(-1);
            }
            else
            {
                // Force raises DataChanged even when the same criterion comes back, since the
                // filter changes from all to one.
                _DisplayCritere(_IndexSelected, true);
                vComboBox1.Focus();
                vComboBox1.SelectAll();
            }
        }

        /// <summary>
        /// Wraps backwards: with 3 criteria, index 0 or -1 goes to 2. The event is raised after the
        /// display update.
        /// </summary>
        private void vBPrecedent_Click(object sender, EventArgs e)
        {
            if (_IndexSelected <= 0)
            {
                _IndexSelected = _Criteres.Count - 1;
            }
            else
            {
                _IndexSelected--;
            }
            _DisplayCritere(_IndexSelected);
            EvClickPrecedant?.Invoke(this, EventArgs.Empty);
        }

        private void vSuivant_Click(object sender, EventArgs e)
        {
            // Wraps forwards: with 3 criteria, index 2 goes to 0, and -1 goes to 0.
            if (_IndexSelected == _Criteres.Count - 1)
            {
                _IndexSelected = 0;
            }
            else
            {
                _IndexSelected++;
            }
            _DisplayCritere(_IndexSelected);
            EvClickSuivant?.Invoke(this, EventArgs.Empty);
        }

        private void vComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores the change events caused by _DisplayCritere itself or by rebuilds.
            if (!_ConstructingComboBox)
            {
                _IndexSelected = vComboBox1.SelectedIndex;
                _DisplayCritere(_IndexSelected);
            }
        }

        /// <summary>
        /// Central display step. An index inside the criteria shows that entry; any other index
        /// shows the default text and clears the selection. DataChanged is raised after the guard
        /// flag is reset, so handlers can change the selection again.
        /// </summary>
        private void _DisplayCritere(int index, bool Force = false)
        {
            // Nothing is displayed or raised while in design mode.
            if (Params.DesignMode)
                return;

            bool invokeEvent = false;
            try
            {
                _ConstructingComboBox = true;
                if (index >= 0 && index < _Criteres.Count)
                {
                    CritMod critmod = GetCritere(index);
                    // A change is detected by Magic, so showing the same criterion again raises
                    // nothing unless Force is set.
                    if (_CritereSelected == null || _CritereSelected.MagicCritMod.Magic != critmod.MagicCritMod.Magic)
                    {
                        invokeEvent = true;
                    }
                    _CritereSelected = critmod;
                    vComboBox1.SelectedIndex = index;
                    _IndexSelected = index;
                    vComboBox1.Text = (string)vComboBox1.Items[index];
                }
                else
                {
                    if (_CritereSelected != null)
                    {
                        invokeEvent = true;
                    }
                    vComboBox1.Text = _DefaultValue;
                    _CritereSelected = null;
                }
            }
            finally
            {
                _ConstructingComboBox = false;
            }
            if (DataChanged != null && (invokeEvent || Force))
            {
                DataChanged(this, EventArgs.Empty);
            }

        }

        /// <summary>
        /// NoCritere is converted with Convert.ToInt64, which throws on a non-numeric string; null
        /// matches nothing. On a match the checkbox is unchecked, which redisplays the old index
        /// with DataChanged, and then the matched entry is shown by its label position.
        /// </summary>
        public void SetCritere(string NoCritere)
        {
            foreach (CritMod item in _Criteres.Values)
            {
                if (item.No_CritMod != null && NoCritere != null && item.No_CritMod == Convert.ToInt64(NoCritere))
                {
                    Checked = false;
                    _DisplayCritere(_ListLibelle.IndexOf(NiveauxToString(item).ToLower()));
                    break;
                }
            }
        }

        /// <summary>
        /// Each value is taken modulo the count, so with 4 entries a 5 becomes 1; C# keeps the sign
        /// of a negative value. The caller's list is rewritten in place and kept, not copied.
        /// </summary>
        public void SetOrder(List<int> ordre)
        {
            for (int i = 0; i < ordre.Count; i++)
                ordre[i] = ordre[i] % ordre.Count;
            _OrderToDisplay = ordre;
            if (vComboBox1.Items.Count > 0)
                RefreshList(null);
        }

        /// <summary>
        /// Rebuilds the sorted views from _Criteres and then selects select. When select is given,
        /// its label is looked up in the new list; a missing label gives -1, which clears the combo
        /// selection and shows the default text.
        /// </summary>
        private void RefreshList(CritMod select)
        {
            int oldSelectedIdx = vComboBox1.SelectedIndex;
            // With select null, the entry at the previous index is kept selected across the
            // rebuild, and the lookup uses the list from before the rebuild.
            if (oldSelectedIdx >= 0 && oldSelectedIdx < _LCritere.Count && select == null)
                select = LCritere[oldSelectedIdx];

            vComboBox1.Items.Clear();
            List<CritMod> listMod = new List<CritMod>();
            List<string> listCritMod = new List<string>();
            List<string> listCritToDisplay = new List<string>();
            foreach (KeyValuePair<uint, CritMod> item in _Criteres)
            {
                string critMod = NiveauxToString(item.Value).ToLower();
                listCritToDisplay.Add(NiveauxToString(item.Value));
                listCritMod.Add(critMod);
                listMod.Add(item.Value);
            }
            // The criteria are sorted by lowercase label and the labels are sorted as strings, so
            // one combo index is used for the criterion, its lowercase label and its displayed
            // text.
            listMod.Sort(ComparisonLCritere);
            listCritMod.Sort();
            listCritToDisplay.Sort();
            _ListLibelle = listCritMod;
            _LCritere = listMod;
            foreach (string item in listCritToDisplay)
            {
                vComboBox1.Items.Add(item);
            }
            if (select != null)
            {
                oldSelectedIdx = listCritMod.IndexOf(NiveauxToString(select).ToLower());
                vComboBox1.SelectedIndex = oldSelectedIdx;
                // Called directly because setting SelectedIndex raises no event when the index is
                // unchanged, and the display must still be updated.
                vComboBox1_SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        private int ComparisonLCritere(CritMod x, CritMod y)
        {
            string a = NiveauxToString(x).ToLower();
            string b = NiveauxToString(y).ToLower();
            return a.CompareTo(b);
        }

        /// <summary>
        /// Builds the label by putting each level whose matching user setting is not -1 into its
        /// slot, then joining the non-blank slots with " | ". With order [1,0,2,3], levels A, B, C,
        /// D give "B | A | C | D". With no usable level the translated "Par défaut" is returned.
        /// </summary>
        private string NiveauxToString(CritMod c)
        {
            string[] vs = new string[_OrderToDisplay.Count > 0 ? _OrderToDisplay.Count : 4];
            try
            {
                if (_OrderToDisplay.Count > 0)
                {
                    // With fewer than four order entries, or an entry still negative, the indexing
                    // throws; the exception is logged and the slots already filled are kept.
                    if (CurrentUser.Params.LocalComportement.UNiveau1 != -1)
                    {
                        vs[_OrderToDisplay[0]] = TemplateObjet.API.FormatString.Style(c.Niveau1);
                    }
                    if (CurrentUser.Params.LocalComportement.UNiveau2 != -1)
                    {
                        vs[_OrderToDisplay[1]] = TemplateObjet.API.FormatString.Style(c.Niveau2);
                    }
                    if (CurrentUser.Params.LocalComportement.UNiveau3 != -1)
                    {
                        vs[_OrderToDisplay[2]] = TemplateObjet.API.FormatString.Style(c.Niveau3);
                    }
                    if (CurrentUser.Params.LocalComportement.UNiveau4 != -1)
                    {
                        vs[_OrderToDisplay[3]] = TemplateObjet.API.FormatString.Style(c.Niveau4);
                    }
                }
                else
                {
                    if (CurrentUser.Params.LocalComportement.UNiveau1 != -1)
                    {
                        vs[0] = TemplateObjet.API.FormatString.Style(c.Niveau1);
                    }
                    if (CurrentUser.Params.LocalComportement.UNiveau2 != -1)
                    {
                        vs[1] = TemplateObjet.API.FormatString.Style(c.Niveau2);
                    }
                    if (CurrentUser.Params.LocalComportement.UNiveau3 != -1)
                    {
                        vs[2] = TemplateObjet.API.FormatString.Style(c.Niveau3);
                    }
                    if (CurrentUser.Params.LocalComportement.UNiveau4 != -1)
                    {
                        vs[3] = TemplateObjet.API.FormatString.Style(c.Niveau4);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ULog.AppLog.Warning(ex, "Erreur rencontrée lors du formatage de l'affichage des critères");
            }


            string txt = "";
            foreach (string niv in vs)
            {
                if (niv != null && niv.Trim() != "")
                {
                    txt += niv + " | ";
                }
            }
            if (txt.Length > 0)
            {
                // Removes the trailing " | " left by the loop.
                return txt.Remove(txt.Length - 3);
            }

            return LoadResources.LoadPack.Translate("Par défaut");
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            _ControlKeys = false;
            if (!vCheckBoxAllCriteres.Checked)
            {
                // Key shortcuts work only when a single criterion is being chosen; otherwise keys
                // go to the base handling.
                switch (keyData)
                {
                    case Keys.Home:
                        {
                            _ControlKeys = true;
                            _DisplayCritere(0, false);
                            return true;
                        }
                    case Keys.End:
                        {
                            _ControlKeys = true;
                            _DisplayCritere(_Criteres.Count - 1, false);
                            return true;
                        }
                    // PageUp moves forward through the Suivant button and PageDown moves back, so
                    // the click events fire as for a mouse click.
                    case Keys.PageUp:
                        {
                            _ControlKeys = true;
                            vSuivant.PerformClick();
                            return true;
                        }
                    case Keys.PageDown:
                        {
                            _ControlKeys = true;
                            vPrecedent.PerformClick();
                            return true;
                        }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Shows the first criterion without forcing DataChanged.
        /// </summary>
        public void Home()
        {
            _DisplayCritere(0, false);
        }
        /// <summary>
        /// Goes through the button so the same wrap-around and EvClickPrecedant apply as for a user
        /// click.
        /// </summary>
        public void OnPrecedent()
        {
            vPrecedent.PerformClick();
        }
        public void OnSuivant()
        {
            vSuivant.PerformClick();
        }
    }
}

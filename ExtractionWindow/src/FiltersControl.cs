/*
 * Edits the raw filter of a FilterComponent. The left list shows the component's filterable
 * categories, and the selected category shows either a checked list of its values or a date
 * period. Each user edit is written straight into RAWFilter and then passed to Changed, which
 * invalidates the component and raises EvAffichageChanged. The _Loading flag marks refills done by
 * code, so filling controls never writes back into the filter. Categories reload when the
 * component's query filter changes, and CheckMonnaies separately counts the currencies of the
 * stores that pass the current filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Filters;
using Filters.Extractor;
using LoadResources;
using RepGestionSQL;
using VegaControl;
using QuarantineState = global::Filters.Extractor.Filters.QuarantineState;

namespace ExtractionWindow
{
    /// <summary>
    /// Les catégories que la requête du composant permet de filtrer, et pour celle choisie ses valeurs
    /// (liste à cocher) ou sa période ; chaque changement va aussitôt dans le composant.
    /// </summary>
    public class FiltersControl : VUserControl
    {
        FilterComponent _ExtractComponent;
        readonly ListBox _Categories = new ListBox();
        readonly CheckedListBox _Valeurs = new CheckedListBox();
        readonly Panel _Dates = new Panel();
        readonly CheckBox _DateActive = new CheckBox();
        readonly DateTimePicker _DateDebut = new DateTimePicker();
        readonly DateTimePicker _DateFin = new DateTimePicker();
        readonly ComboBox _Quarantaine = new ComboBox();
        /// <summary>
        /// Every change handler returns early while this is set, so loading values into controls
        /// neither alters the filter nor raises EvAffichageChanged.
        /// </summary>
        bool _Loading;

        public event EventHandler EvAffichageChanged;

        public bool QuarantaineDisabled { get; set; }

        /// <summary>
        /// Catégorie seule proposée (FiltreBouton de type Magasin), null : toutes.
        /// </summary>
        public string OnlyCategory { get; set; }

        public FiltersControl()
        {
            _Categories.Dock = DockStyle.Left;
            _Categories.Width = 180;
            _Categories.SelectedIndexChanged += (s, e) => ShowCategory();
            _Valeurs.Dock = DockStyle.Fill;
            _Valeurs.CheckOnClick = true;
            _Valeurs.ItemCheck += Valeurs_ItemCheck;
            _DateActive.Text = LoadPack.Translate("Filtrer sur la période");
            _DateActive.Dock = DockStyle.Top;
            _DateDebut.Dock = DockStyle.Top;
            _DateFin.Dock = DockStyle.Top;
            _DateActive.CheckedChanged += (s, e) => DateChanged();
            _DateDebut.ValueChanged += (s, e) => DateChanged();
            _DateFin.ValueChanged += (s, e) => DateChanged();
            _Dates.Dock = DockStyle.Fill;
            // Docked controls are laid out from the last added, so _DateActive sits on top, then
            // the start date, then the end date.
            _Dates.Controls.Add(_DateFin);
            _Dates.Controls.Add(_DateDebut);
            _Dates.Controls.Add(_DateActive);
            _Quarantaine.Dock = DockStyle.Bottom;
            _Quarantaine.DropDownStyle = ComboBoxStyle.DropDownList;
            _Quarantaine.Items.AddRange(new object[] { LoadPack.Translate("Sans les données en quarantaine"), LoadPack.Translate("Avec les données en quarantaine") });
            _Quarantaine.SelectedIndexChanged += (s, e) =>
            {
                if (_Loading || _ExtractComponent == null) return;
                _ExtractComponent.RAWFilter.UserQuarantine = _Quarantaine.SelectedIndex == 1 ? QuarantineState.WithQuarantineDatas : QuarantineState.NoQuarantine;
                Changed();
            };
            // The Fill list is added first so it docks last and takes the space left by the
            // category list and the quarantine combo.
            Controls.Add(_Valeurs);
            Controls.Add(_Dates);
            Controls.Add(_Categories);
            Controls.Add(_Quarantaine);
        }

        public FilterComponent ExtractComponent
        {
            get { return _ExtractComponent; }
            set
            {
                // The handler is moved to the new component, so a replaced component no longer
                // reloads this control; setting null just empties the categories.
                if (_ExtractComponent != null)
                    _ExtractComponent.QueryFilterChanged -= ExtractComponent_QueryFilterChanged;
                _ExtractComponent = value;
                if (_ExtractComponent != null)
                    _ExtractComponent.QueryFilterChanged += ExtractComponent_QueryFilterChanged;
                LoadCategories();
            }
        }

        void ExtractComponent_QueryFilterChanged(object sender, EventArgs e)
        {
            LoadCategories();
        }

        void LoadCategories()
        {
            _Loading = true;
            try
            {
                _Categories.Items.Clear();
                if (_ExtractComponent == null) return;
                foreach (ExtractCategory category in _ExtractComponent.Categories)
                {
                    // Categories are skipped when they differ from OnlyCategory
                    // (case-insensitive), are Decimal, or, once a query filter is set, have no SQL
                    // field in it.
                    if (OnlyCategory != null && !string.Equals(category.Id, OnlyCategory, StringComparison.OrdinalIgnoreCase)) continue;
                    if (category.Infos.Kind == ExtractCategoryKind.Decimal) continue;
                    if (_ExtractComponent.FilteredSQLQuery != "" && _ExtractComponent.GetSQLField(category.Id) == null) continue;
                    _Categories.Items.Add(new CategoryItem(category));
                }
                bool quarantine = _ExtractComponent.IncludeQuarantineDatas == QuarantineState.Combobox && !QuarantaineDisabled;
                _Quarantaine.Visible = quarantine;
                // The selection is synced even when the combo is hidden.
                _Quarantaine.SelectedIndex = _ExtractComponent.RAWFilter.UserQuarantine == QuarantineState.WithQuarantineDatas ? 1 : 0;
                // This raises SelectedIndexChanged, but ShowCategory returns at once while
                // _Loading is set; that is why it is called again after the flag is cleared.
                if (_Categories.Items.Count > 0) _Categories.SelectedIndex = 0;
            }
            finally { _Loading = false; }
            ShowCategory();
        }

        ExtractCategory Selected { get { return (_Categories.SelectedItem as CategoryItem)?.Category; } }

        void ShowCategory()
        {
            if (_Loading) return;
            // Setting the flag here keeps ItemCheck and the picker ValueChanged events from
            // writing back while items are added with their check state and dates are assigned.
            _Loading = true;
            try
            {
                ExtractCategory category = Selected;
                _Valeurs.Visible = category != null && category.Infos.Kind == ExtractCategoryKind.Liste;
                _Dates.Visible = category != null && category.Infos.Kind == ExtractCategoryKind.Date;
                _Valeurs.Items.Clear();
                if (category == null) return;
                Filter filter = _ExtractComponent.GetRawFilter(category.Id);
                if (category.Infos.Kind == ExtractCategoryKind.Date)
                {
                    // A missing filter or one that is not a DateFilter counts as no period, so the
                    // box is unchecked and both pickers show today.
                    FilterDateData date = (filter as DateFilter)?.Date;
                    _DateActive.Checked = date != null && date.Mode != FilterDateData.None;
                    _DateDebut.Value = date != null && date.Mode != FilterDateData.None ? date.CalculDateDebut() : DateTime.Today;
                    _DateFin.Value = date != null && date.Mode != FilterDateData.None ? date.CalculDateFin() : DateTime.Today;
                    return;
                }
                foreach (var label in _ExtractComponent.GetLabels(null, category))
                {
                    // With no filter every value is checked; otherwise the value's own mode is
                    // used, falling back to DefaultMode. With DefaultMode exclude and Datas {A:
                    // include}, only A is checked.
                    bool included = filter == null || (filter.Datas.TryGetValue(label.Key, out Filter.FilterMode mode) ? mode == Filter.FilterMode.include : filter.DefaultMode == Filter.FilterMode.include);
                    _Valeurs.Items.Add(new ValueItem(label.Key, label.Value), included);
                }
            }
            finally { _Loading = false; }
        }

        void Valeurs_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the item changes, so e.NewValue is used rather than the
            // item's current state.
            if (_Loading || Selected == null) return;
            ValueItem item = (ValueItem)_Valeurs.Items[e.Index];
            // The first edit on a category creates its filter; each check then includes or
            // excludes only that one key.
            Filter filter = _ExtractComponent.RAWFilter.GetOrCreateFilter(Selected.Id);
            if (e.NewValue == CheckState.Checked) filter.Include(item.Key); else filter.Exclude(item.Key);
            Changed();
        }

        void DateChanged()
        {
            if (_Loading || Selected == null) return;
            DateFilter filter = _ExtractComponent.RAWFilter.GetOrCreateFilter(Selected.Id) as DateFilter;
            if (filter == null) return;
            if (_DateActive.Checked) filter.Date.DefinirDates(_DateDebut.Value, _DateFin.Value);
            else filter.Date.Mode = FilterDateData.None;
            Changed();
        }

        void Changed()
        {
            _ExtractComponent.Invalidate();
            EvAffichageChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Vrai quand les magasins retenus utilisent plusieurs monnaies (les montants ne s'additionnent pas).
        /// </summary>
        public bool CheckMonnaies()
        {
            if (_ExtractComponent == null || _ExtractComponent.Pool == null)
                return false;
            // A copy is filtered so the edited component is left untouched; quarantine is forced
            // on, and the query is narrowed to the magasin table so SQLFilter yields a condition
            // for it.
            FilterComponent magasins = new FilterComponent();
            _ExtractComponent.CopyTo(magasins);
            magasins.IncludeQuarantineDatas = QuarantineState.WithQuarantineDatas;
            magasins.FilterQuery("FROM magasin");
            string where = magasins.SQLFilter;
            int count = 0;
            // An empty filter gives no WHERE clause, so all stores are counted; if no row is read,
            // count stays 0 and the result is false.
            SQLDirectReader reader = new SQLDirectReader(_ExtractComponent.Pool, "SELECT COUNT(DISTINCT no_monnaies) FROM magasin" + (where == "" ? "" : " WHERE " + where));
            reader.DatasTraitment += (r, data) => { while (data.DataReader.Read()) count = Convert.ToInt32(data.DataReader.GetValue(0)); };
            reader.Execute(null);
            return count > 1;
        }

        class CategoryItem
        {
            public readonly ExtractCategory Category;
            public CategoryItem(ExtractCategory Category) { this.Category = Category; }
            public override string ToString() { return LoadPack.Translate(Category.Libelle); }
        }

        class ValueItem
        {
            public readonly string Key;
            readonly string _Label;
            public ValueItem(string Key, string Label) { this.Key = Key; _Label = Label; }
            /// <summary>
            /// A null label falls back to the key, and both are shown trimmed.
            /// </summary>
            public override string ToString() { return (_Label ?? Key).Trim(); }
        }
    }
}

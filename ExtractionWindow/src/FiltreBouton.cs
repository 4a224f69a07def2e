/*
 * A button that edits its FilterComponent's choices in a FiltersWindow and marks itself when the
 * component yields any condition. A click edits a FrontEndFilterComponent copy, so cancelling
 * leaves the original untouched. On OK, only the choices come back, through XMLFilter. Invalidate
 * then raises SelectionChanged, which this button handles with RefreshMenu, and only after that is
 * SelectedFilter raised.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Filters;
using LoadResources;
using VegaControl;

namespace ExtractionWindow
{
    /// <summary>
    /// Bouton qui ouvre les filtres de son composant ; son texte dit si un filtre est actif.
    /// SelectedFilter est levé après un choix validé.
    /// </summary>
    public class FiltreBouton : VButton
    {
        public enum FilterButtonType
        {
            Normal,
            Main,
            Comparative,
            Global,
            Magasin,
            Grid,
            EDITOR,
            FilterNoButton,
            LabelAndModel,
            FiltreBouton
        }

        FilterComponent _FilterComponent;

        public event EventHandler SelectedFilter;
        public event EventHandler BeforeDisplayMenu;

        public FilterButtonType ButtonType { get; set; }
        /// <summary>
        /// Tests the whole SQLFilter, so forced filters and quarantine conditions also mark the
        /// button, not only the user's choices; with no component it is false.
        /// </summary>
        public bool IsFiltre { get { return _FilterComponent != null && _FilterComponent.SQLFilter != ""; } }

        public FilterComponent FilterComponent
        {
            get { return _FilterComponent; }
            set
            {
                // Moves the SelectionChanged subscription from the old component to the new one,
                // so the button stops refreshing for a component it no longer shows.
                if (_FilterComponent != null) _FilterComponent.SelectionChanged -= FilterComponent_SelectionChanged;
                _FilterComponent = value;
                if (_FilterComponent != null) _FilterComponent.SelectionChanged += FilterComponent_SelectionChanged;
                RefreshMenu();
            }
        }

        void FilterComponent_SelectionChanged(object sender, EventArgs e)
        {
            RefreshMenu();
        }

        /// <summary>
        /// Remet le texte du bouton d'après les filtres actifs.
        /// </summary>
        public void RefreshMenu()
        {
            // Comparative and Magasin get their own titles; every other ButtonType shows the plain
            // filters title.
            string titre = ButtonType == FilterButtonType.Comparative ? LoadPack.Translate("Filtres comparatifs")
                : ButtonType == FilterButtonType.Magasin ? LoadPack.Translate("Magasins") : LoadPack.Translate("Filtres");
            bool actif = IsFiltre;
            Text = actif ? titre + " *" : titre;
            Font = new Font(Font, actif ? FontStyle.Bold : FontStyle.Regular);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Raised before the null check, so listeners hear every click even when no component
            // is set.
            BeforeDisplayMenu?.Invoke(this, EventArgs.Empty);
            if (_FilterComponent == null) return;
            FrontEndFilterComponent edit = new FrontEndFilterComponent();
            _FilterComponent.CopyTo(edit);
            using (FiltersWindow win = new FiltersWindow(edit))
            {
                // A Magasin button limits the window to the Magasin category through OnlyCategory.
                if (ButtonType == FilterButtonType.Magasin) win.FiltersControl.OnlyCategory = "Magasin";
                if (win.ShowDialog(FindForm()) != DialogResult.OK) return;
            }
            _FilterComponent.XMLFilter = edit.XMLFilter;
            _FilterComponent.Invalidate();
            SelectedFilter?.Invoke(this, EventArgs.Empty);
        }
    }
}

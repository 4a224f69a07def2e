/*
 * Fills a drop-down-only list with one entry per culture of LoadPack.NeutralCultures, in that
 * array's order, each shown by its native name, and preselects the neutral form of
 * LoadPack.CurrentCulture. Because list indexes equal array indexes, the constructor and
 * SelectedLangCode find an entry with Array.FindIndex on the array and use the result as
 * SelectedIndex. Every selection change raises SelectedCultureChanged with the newly selected
 * culture.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using LoadResources;

namespace AvTextBox
{
    /// <summary>
    /// Sélecteur de la langue dans laquelle les zones liées (AvTextBoxLangue) sont saisies.
    /// </summary>
    public class AvLangage : VegaControl.VComboBox
    {
        public delegate void SelectedCultureChangedEventHandler(AvLangage Source, CultureInfo CultureSelected);

        [Description("Se produit lorsque la langue sélectionnée change"), Category("Action"), Browsable(true)]
        public event SelectedCultureChangedEventHandler SelectedCultureChanged;

        /// <summary>
        /// Usage de la liste des langues, tel que les fenêtres le déclarent.
        /// </summary>
        public enum AvLangageType
        {
            Language,
            Document,
            SelectionneCulture,
            comboBox,
            Available,
            Maximum,
            AvLangageNothingPack,
            /// <summary>
            /// Documentation and Edition are aliases with the same value as Document, so they
            /// compare equal to it.
            /// </summary>
            Documentation = Document,
            Edition = Document
        }

        [DefaultValue(AvLangageType.Language)]
        public AvLangageType TypeList { get; set; }

        public AvLangage()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (CultureInfo c in LoadPack.NeutralCultures)
                Items.Add(new ElementLangue(c));
            // A specific culture such as fr-FR is replaced by its parent, fr, so that it can match
            // a neutral entry by name.
            CultureInfo courante = LoadPack.CurrentCulture.IsNeutralCulture ? LoadPack.CurrentCulture : LoadPack.CurrentCulture.Parent;
            // FindIndex gives -1 when no name matches, and Math.Max turns that into 0, the first
            // language.
            SelectedIndex = Math.Max(0, Array.FindIndex(LoadPack.NeutralCultures, c => c.Name == courante.Name));
        }

        /// <summary>
        /// Langue sélectionnée
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CultureInfo SelectedCulture
        {
            get
            {
                var e = SelectedItem as ElementLangue;
                // With no item selected, the current culture stands in for the selection.
                return e != null ? e.Culture : LoadPack.CurrentCulture;
            }
        }

        /// <summary>
        /// Code (nom) de la langue sélectionnée ; un code connu sélectionne sa langue.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedLangCode
        {
            get { return SelectedCulture.Name; }
            set
            {
                // An unknown code, including null, leaves the selection unchanged.
                int i = Array.FindIndex(LoadPack.NeutralCultures, c => c.Name == value);
                if (i >= 0)
                    SelectedIndex = i;
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // The constructor's own selection raises nothing, since no handler can be attached
            // before construction ends.
            if (SelectedCultureChanged != null)
                SelectedCultureChanged(this, SelectedCulture);
        }

        /// <summary>
        /// Wraps a culture so the combo displays its native name while SelectedCulture gets the
        /// culture back.
        /// </summary>
        private class ElementLangue
        {
            public readonly CultureInfo Culture;

            public ElementLangue(CultureInfo culture)
            {
                Culture = culture;
            }

            public override string ToString()
            {
                return Culture.NativeName;
            }
        }
    }
}

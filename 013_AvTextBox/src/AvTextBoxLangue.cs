using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using LoadResources;

namespace AvTextBox
{
    /// <summary>
    /// Text box whose content is kept per culture in LangElement and swapped when the linked
    /// language selector changes culture.
    /// </summary>
    public class AvTextBoxLangue : VegaControl.VTextBox
    {
        private LoadResources.LocalizableString _LangElement = new LocalizableString();

        /// <summary>
        /// Lie cet objet au sélecteur de langue présent dans la fenêtre affichée
        /// </summary>
        private AvLangage _LangageSelector;

        /// <summary>
        /// Lie cet objet au sélecteur de langue de la fenêtre
        /// </summary>
        [
        Description("Lie cet objet au sélecteur de langue de la fenêtre"),
        Category("Lien"),
        Browsable(true)
        ]
        public AvLangage LangageSelector
        {
            get
            {
                return _LangageSelector;
            }
            set
            {
                // Unhook from the previous selector first, so a replaced selector no longer
                // rewrites this box's text.
                if (_LangageSelector != null)

                    _LangageSelector.SelectedCultureChanged -= _LangageSelector_SelectedCultureChanged;

                _LangageSelector = value;

                if (_LangageSelector != null)

                    _LangageSelector.SelectedCultureChanged += _LangageSelector_SelectedCultureChanged;
            }
        }

        /// <summary>
        /// Lie cet objet à un objet de langage utilisé pour la sauvegarde du contenu dans
        /// la langue active
        /// </summary>
        [
        Description("Lie cet objet à un objet de langage utilisé pour la sauvegarde"),
        Category("Lien"),
        Browsable(true)
        ]
        public LocalizableString LangElement
        {
            get
            {
                return _LangElement;
            }
            set
            {
                _LangElement = value;

                // Si l'objet LangElement n'est pas initialisé
                if (_LangElement == null)
                {
                    // A null value is replaced by an empty store, so LangElement is never null
                    // after a set.
                    _LangElement = new LocalizableString();
                }

                if (_LangElement != null && _LangageSelector != null)
                    this.Text = _LangElement[_LangageSelector.SelectedCulture];
            }
        }

        /// <summary>
        /// Lorsque la langue absolue dans laquelle naviguer est modifié
        /// </summary>
        /// <param name="Source">Source du NavigatorCulture</param>
        /// <param name="CultureSelected">Culture qui a été sélectionnée</param>
        private void _LangageSelector_SelectedCultureChanged(AvLangage Source, CultureInfo CultureSelected)
        {
            // The Text assignment below raises TextChanged, which stores the text again under the
            // selector's current culture.
            if (_LangElement != null)
                this.Text = _LangElement[CultureSelected];
        }

        public AvTextBoxLangue()
        {
            TextChanged += AvTextBoxLangue_TextChanged;
        }

        private void AvTextBoxLangue_TextChanged(object sender, EventArgs e)
        {
            // Edits are only recorded while both a store and a selector are linked; without a
            // selector, typed text is not kept.
            if (_LangElement != null && _LangageSelector != null)
                _LangElement[_LangageSelector.SelectedCulture] = this.Text;
        }
    }
}

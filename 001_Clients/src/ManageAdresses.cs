/*
 * Hosts the client address browser and forwards its selection event to this form's own OnSelect
 * subscribers. Adding or removing a subscriber also decides whether the select button is shown and
 * linked to the browser. Filtre reloads the addresses from the string form of the filter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Templates;

namespace Clients
{
	/// <summary>
	/// Formulaire modale pour la gestion des adresses postales d'un client
	/// </summary>
	public partial class ManageAdresses : ManagingParent
	{
        /// <summary>
        /// Backing delegate for OnSelect; it is null when nobody is subscribed.
        /// </summary>
        private SelectEventHandler _OnSelect;

        public ManageAdresses()
		{
			InitializeComponent();

			// Relays every selection made in the browser to the OnSelect subscribers through the
			// handler below.
			browseAdresses1.BrowseAdresses.EventSelection += BrowseAdresses_EventSelection;
        }

        private void BrowseAdresses_EventSelection(object sender, Listes.BrowseEventDataArgs e)
        {
            _OnSelect(sender, e);
        }

        [Description("Comportement de la fenêtre")]
        [Category("Comportement")]
        [Browsable(true)]
        public override event SelectEventHandler OnSelect
        {
            // The check runs after combining, so the button state follows whether any subscriber
            // remains; removing the last one hides the button and unlinks it from the browser.
            add
            {
                _OnSelect += value;

                if (_OnSelect is null)
                {
                    vButtonSelect.Hide();
                    browseAdresses1.BrowseAdresses.BSelect = null;
                }
                else
                {
                    vButtonSelect.Show();
                    browseAdresses1.BrowseAdresses.BSelect = vButtonSelect;
                }
            }
            remove
            {
                _OnSelect -= value;

                if (_OnSelect is null)
                {
                    vButtonSelect.Hide();
                    browseAdresses1.BrowseAdresses.BSelect = null;
                }
                else
                {
                    vButtonSelect.Show();
                    browseAdresses1.BrowseAdresses.BSelect = vButtonSelect;
                }
            }
        }


		/// <summary>
		/// Filtre utilisé pour rechercher les adresses
		/// </summary>
		/// <param name="Filtre">Filtre à appliquer</param>
		public override void Filtre(object Filtre)
		{
			// A null filter leaves the current address list unchanged.
			if (browseAdresses1 != null && Filtre != null)
				browseAdresses1.LoadFromTabForm(Filtre.ToString());
		}

		private void vButtonClose_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}

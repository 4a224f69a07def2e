using System;
using System.Drawing;
using System.Windows.Forms;

namespace utilitaires
{
    /// <summary>
    /// Affiche une fenêtre surgissante sous un contrôle de saisie sans lui prendre la main : la saisie
    /// continue dans le contrôle, la fenêtre reste ouverte jusqu'à sa fermeture ou au déplacement
    /// de la fenêtre propriétaire.
    /// </summary>
    public class PopupPermanant
    {
        private readonly Control _Saisie;
        private Form _Owner;
        private Form _Popup;

        public PopupPermanant(Control saisie)
        {
            _Saisie = saisie;
        }

        public void ShowPopup(Form owner, Form popup, Point location)
        {
            _Owner = owner;
            _Popup = popup;
            popup.StartPosition = FormStartPosition.Manual;
            popup.Location = location;
            popup.ShowInTaskbar = false;
            popup.FormClosed += Popup_FormClosed;
            if (owner != null)
            {
                owner.Move += Owner_Change;
                owner.Resize += Owner_Change;
                popup.Show(owner);
                owner.Activate();
            }
            else
                popup.Show();
            if (_Saisie != null && _Saisie.CanFocus)
                _Saisie.Focus();
        }

        private void Owner_Change(object sender, EventArgs e)
        {
            if (_Popup != null && !_Popup.IsDisposed)
                _Popup.Close();
        }

        private void Popup_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_Owner != null)
            {
                _Owner.Move -= Owner_Change;
                _Owner.Resize -= Owner_Change;
            }
            _Popup = null;
        }
    }
}

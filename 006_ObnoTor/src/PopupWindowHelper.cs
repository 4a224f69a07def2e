using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObnoTor
{
    /// <summary>
    /// Affiche une fenêtre surgissante appartenant à une autre, à un endroit donné
    /// </summary>
    public class PopupWindowHelper
    {
        /// <summary>
        /// La fenêtre surgissante se ferme dès qu'elle perd l'activation
        /// </summary>
        public bool AutoClose = true;

        public void ShowPopup(Form Owner, Form Popup, Point Location)
        {
            Popup.StartPosition = FormStartPosition.Manual;
            Popup.Location = Location;
            if (AutoClose)
                Popup.Deactivate += delegate { Popup.Close(); };
            Popup.Show(Owner);
        }
    }

    /// <summary>
    /// Gestion des touches d'un clavier relégendable : PressKeys retourne true si la touche a été consommée
    /// </summary>
    public abstract class CodeTouches
    {
        public abstract bool PressKeys(char Touche);
    }
}

using System.Windows.Forms;

namespace VegaControl
{
    public partial class VUserControl : UserControl
    {
        /// <summary>
        /// Ferme la boîte à outils qui contient ce contrôle : la fenêtre qui le porte, quand une autre la possède.
        /// </summary>
        public void CloseToolbox()
        {
            Form f = FindForm();
            if (f != null && f.Owner != null)
                f.Close();
        }
    }
}

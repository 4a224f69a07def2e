using System.Diagnostics;
using System.Windows.Forms;

namespace AvSaisie.Lieur
{
    /// <summary>Ties a list's e-mail column to the mail program: Ctrl+E on a line opens a new mail to the address it shows.</summary>
    public class LieurMail
    {
        readonly Listes.BListView _Liste;
        readonly int _Colonne;

        public LieurMail(Listes.BListView liste, int colonne)
        {
            _Liste = liste;
            _Colonne = colonne;
            _Liste.KeyDown += Liste_KeyDown;
        }

        public string Adresse
        {
            get
            {
                int ligne = _Liste.Selected;
                if (ligne < 0 || ligne >= _Liste.Items.Count || _Colonne < 0 || _Colonne >= _Liste.Items[ligne].data.Length)
                    return "";
                return (_Liste.Items[ligne].data[_Colonne].donnee ?? "").ToString().Trim();
            }
        }

        void Liste_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.E && Adresse.Contains("@"))
                Process.Start("mailto:" + Adresse);
        }
    }
}

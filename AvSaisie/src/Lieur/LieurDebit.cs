using System.Windows.Forms;

namespace AvSaisie.Lieur
{
    /// <summary>
    /// Ties a list's sale-number column to the clipboard: Ctrl+C on a line copies the debit (ticket) number it shows,
    /// or, with Reference, the line's reference (the sale line) when the column is empty.
    /// </summary>
    public class LieurDebit
    {
        readonly Listes.BListView _Liste;
        readonly int _Colonne;
        readonly bool _Reference;

        public LieurDebit(Listes.BListView liste, int colonne, bool reference)
        {
            _Liste = liste;
            _Colonne = colonne;
            _Reference = reference;
            _Liste.KeyDown += Liste_KeyDown;
        }

        public string Debit
        {
            get
            {
                int ligne = _Liste.Selected;
                if (ligne < 0 || ligne >= _Liste.Items.Count || _Colonne < 0 || _Colonne >= _Liste.Items[ligne].data.Length)
                    return "";
                string debit = (_Liste.Items[ligne].data[_Colonne].donnee ?? "").ToString().Trim();
                if (debit == "" && _Reference && _Liste is Listes.ListeAvecBouton l)
                    debit = (l.ChampDeReference ?? "").ToString();
                return debit;
            }
        }

        void Liste_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.C && Debit != "")
                Clipboard.SetText(Debit);
        }
    }
}

using System.Windows.Forms;
using piu_GestionStock.Metier.Mouvement;

namespace AvSaisie.Lieur
{
    /// <summary>
    /// Ties a list's invoice column to the invoice of each line: its number and cancel flag come from the list's
    /// SqlAddColSelect fields ColNoFacture and ColAnnulation; a cancelled invoice's cell is shown in the list's
    /// second style, and Ctrl+C on a line copies the invoice code it shows.
    /// </summary>
    public class LieurFacture
    {
        readonly Browse.Browse _Liste;
        readonly int _Colonne;
        readonly int _ColNoFacture;
        readonly int _ColAnnulation;
        public readonly MetierFacture.TypeFacture Type;

        public LieurFacture(Browse.Browse liste, int colonne, int colNoFacture, int colAnnulation, MetierFacture.TypeFacture type)
        {
            _Liste = liste;
            _Colonne = colonne;
            _ColNoFacture = colNoFacture;
            _ColAnnulation = colAnnulation;
            Type = type;
            _Liste.KeyDown += Liste_KeyDown;
            _Liste.ApresConstructionListe += delegate
            {
                for (int i = 0; i < _Liste.Items.Count; i++)
                    if (true.Equals(_Liste.GetCustomData(i, _ColAnnulation)))
                        _Liste.Items[i].data[_Colonne].Apparence = 1;
            };
        }

        /// <summary>The selected line's invoice number (no_facture), "" when it has none.</summary>
        public string NoFacture
        {
            get { return _Liste.SelectValide() ? (_Liste.GetCustomData(_ColNoFacture) ?? "").ToString() : ""; }
        }

        void Liste_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.C && NoFacture != "")
                Clipboard.SetText((_Liste.Items[_Liste.Selected].data[_Colonne].donnee ?? NoFacture).ToString());
        }
    }
}

/*
 * ListBox control listing each movement type once, with its description shown as the item text.
 * The enum values NonDefini and Tous are left out. Selected reads or sets the selected type, and
 * SelectionChanged passes on the list's own selection event with this control as sender.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TemplateObjet;
using VegaControl;
using ralrifen_GestionStock.Metier.Mouvement;

namespace AvControl
{
    /// <summary>
    /// Liste des types de bons de mouvement (MetierMvt.TypeRealMvt, un par valeur) ; Selected est
    /// le type choisi, NonDefini quand aucun ne l'est.
    /// </summary>
    public class BrowseBonMvtType : VUserControl
    {
        private readonly ListBox _Liste = new ListBox();

        public event EventHandler SelectionChanged;

        public BrowseBonMvtType()
        {
            _Liste.Dock = DockStyle.Fill;
            _Liste.FormattingEnabled = true;
            _Liste.Format += (sender, e) => e.Value = EnumDescription.ReturnDescription(e.ListItem);
            // Enum.GetValues returns one entry per name, so aliases share a value; Distinct keeps
            // a single item for each value.
            foreach (MetierMvt.TypeRealMvt type in Enum.GetValues(typeof(MetierMvt.TypeRealMvt)).Cast<MetierMvt.TypeRealMvt>().Distinct())
                if (type != MetierMvt.TypeRealMvt.NonDefini && type != MetierMvt.TypeRealMvt.Tous)
                    _Liste.Items.Add(type);
            _Liste.SelectedIndexChanged += (sender, e) => SelectionChanged?.Invoke(this, EventArgs.Empty);
            Controls.Add(_Liste);
        }

        public MetierMvt.TypeRealMvt Selected
        {
            // With no row selected, the getter answers NonDefini.
            get { return _Liste.SelectedItem == null ? MetierMvt.TypeRealMvt.NonDefini : (MetierMvt.TypeRealMvt)_Liste.SelectedItem; }
            // A value missing from the list, NonDefini or Tous for example, gives IndexOf -1, and
            // that clears the selection.
            set { _Liste.SelectedIndex = _Liste.Items.IndexOf(value); }
        }
    }
}

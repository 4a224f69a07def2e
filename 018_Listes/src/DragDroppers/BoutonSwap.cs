using System.ComponentModel;
using System.Windows.Forms;
using Drawing = System.Drawing;
using System;
using VegaControl;

namespace Listes.DragDroppers
{
    /// <summary>
    /// BoutonSwap permet depuis le code de construire une petite fenetre avec 2 boutons pour swap dans la position
    /// des elements d'une liste
    /// </summary>
    public partial class BoutonSwap : VegaControl.VUserControl
    {
        /// <summary>
        /// Evenement permettant d'être appelé avant un swap
        /// </summary>
        [Description("Evenement généré avant les swaps"),
        Category("Event polaris"),
        Browsable(true)]
        public event EventHandler<SwapEventArgs> EvAvantSwap;
        /// <summary>
        /// Evenement permettant d'être appelé après un swap
        /// </summary>
        [Description("Evenement généré après les swaps"),
        Category("Event polaris"),
        Browsable(true)]
        public event EventHandler<SwapEventArgs> EvApresSwap;

        /// <summary>
        /// Orientation des boutons Up And Down ou ->
        /// </summary>
        [Description("Orientation des boutons"),
        Category("Apparence"),
        Browsable(true),
        DefaultValue(System.Windows.Forms.Orientation.Horizontal)]
        public Orientation Orientation
        {
            // Reads and writes the split container's orientation directly, so the buttons stay in
            // two panels and only their arrangement changes.
            get
            {
                return vSplitContainerBoutonSwap.Orientation;
            }
            set
            {
                vSplitContainerBoutonSwap.Orientation = value;
            }
        }

        /// <summary>
        /// Must be set before either button is clicked; both click handlers dereference it with no
        /// null check.
        /// </summary>
        BListView _Liste;
        /// <summary>
        /// Liste pour effectuer les swaps
        /// </summary>
        [Description("Liste de données"),
        Category("Comportement"),
        Browsable(true)]
        public BListView Liste
        {
            get { return _Liste; }
            set { _Liste = value; }
        }

        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        public BoutonSwap()
        {

            InitializeComponent();
            // Keeps the control out of focus so clicking an arrow leaves focus and selection on
            // the list.
            SetStyle(ControlStyles.Selectable, false);
        }


        /// <summary>
        /// click sur le bouton Up, on effectue le swap dans la liste
        /// avec appel des evenements avants et apres.
        /// </summary>
        private void vHaut_Click(object sender, EventArgs e)
        {
            // Index 0 has nothing above it, so the up move needs a valid selection that is greater
            // than zero.
            if (_Liste.SelectValide() && _Liste.Selected > 0)
            {

                BListViewItem Item = _Liste.Items[_Liste.Selected];
                int Index = _Liste.Selected;
                //permet de bloquer le Swap avant passage
                // l'index correspond au prochain index de ce qui est envoyé en argument de l'evenement
                if (EvAvantSwap != null)
                {
                    // Raised before the list changes, with the index the item is about to take.
                    // For example, moving from 3 sends 2.
                    EvAvantSwap(this, new SwapEventArgs(Item, Index - 1));
                }


                // Removal comes before insertion so the target index means the same thing either
                // way. Moving from 3 removes at 3 and inserts at 2.
                _Liste.Items.RemoveAt(Index);
                Index--;
                _Liste.Items.Insert(Index, Item);
                // Selection follows the moved item so repeated clicks keep moving the same entry.
                _Liste.Selected = Index;
                _Liste.Invalidate();



                //permet d'effectuer les traitements après un swap déjà effectué
                //l'index correspond au actuel index de ce qui est envoyé en argument de l'evenement
                if (EvApresSwap != null)
                {
                    // Index is already decremented here, so moving up from 3 reports 2, the
                    // item's new position.
                    EvApresSwap(this, new SwapEventArgs(Item, Index));
                }

            }
        }
        /// <summary>
        /// click sur le bouton Bas, on effectue le swap dans la liste
        /// avec appel des evenements avants et apres.
        /// </summary>
        private void vBas_Click(object sender, EventArgs e)
        {
            // The last entry cannot move down, so Selected must be below Count - 1.
            if (_Liste.SelectValide() && _Liste.Selected < _Liste.Items.Count - 1)
            {

                BListViewItem Item = _Liste.Items[_Liste.Selected];
                int Index = _Liste.Selected;
                //permet de bloquer le Swap avant passage
                // l'index correspond au prochain index de ce qui est envoyé en argument de l'evenement
                if (EvAvantSwap != null)
                {
                    // Sends the destination index before the move. For example, moving from 3
                    // sends 4.
                    EvAvantSwap(this, new SwapEventArgs(Item, Index + 1));
                }


                _Liste.Items.RemoveAt(Index);
                // After RemoveAt the list is one shorter, and inserting at Index + 1 places the
                // item just after its old neighbour.
                Index++;
                _Liste.Items.Insert(Index, Item);
                _Liste.Selected = Index;
                _Liste.Invalidate();


                //permet d'effectuer les traitements après un swap déjà effectué
                //l'index correspond au actuel index de ce qui est envoyé en argument de l'evenement
                if (EvApresSwap != null)
                {
                    // Index is already incremented here, so it gives the new position.
                    // Moving down from 3 reports 4.
                    EvApresSwap(this, new SwapEventArgs(Item, Index));
                }
            }
        }
    }
}

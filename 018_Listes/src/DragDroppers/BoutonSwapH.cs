/*
 * Moves the selected row of the BListView assigned to Liste one position up or down when one of
 * the two labels inside the split container is clicked. Each move removes the item, reinserts it
 * at the neighbouring index and reselects it there. It then raises EvAvantSwap, repaints the list
 * and raises EvApresSwap, both with the same item and new index. Liste must be set before any
 * click, because both handlers dereference it without a null check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TemplateObjet;
using VegaControl;

namespace Listes.DragDroppers
{
    public partial class BoutonSwapH : VUserControl
    {
        #region Event

        /// <summary>
        /// Evenement généré avant les swaps
        /// </summary>
        [Description("Evenement généré avant les swaps"),
        Category("Event polaris"),
        Browsable(true)]
        public event System.EventHandler<SwapEventArgs> EvAvantSwap;

        /// <summary>
        /// Evenement généré après les swaps
        /// </summary>
        [Description("Evenement généré après les swaps"),
        Category("Event polaris"),
        Browsable(true)]
        public event System.EventHandler<SwapEventArgs> EvApresSwap;

        #endregion

        #region Public Methods

        /// <summary>
        /// Orientation des boutons
        /// </summary>
        [Description("Orientation des boutons"),
        Category("Apparence"),
        Browsable(true),
        DefaultValue(System.Windows.Forms.Orientation.Horizontal)]
        public Orientation Orientation
        {
            // The orientation is kept only in the split container; this control holds no copy of
            // it.
            get { return vSplitContainerBoutonSwap.Orientation; }
            set { this.vSplitContainerBoutonSwap.Orientation = value; }
        }

        /// <summary>
        /// Liste de données
        /// </summary>
        [Description("Liste de données"),
        Category("Comportement"),
        Browsable(true)]
        public BListView Liste
        {
            get { return _Liste; }
            set { _Liste = value; }
        }

        private BListView _Liste;
        // Constructors
        public BoutonSwapH()
        {
            this.InitializeComponent();
            // The control itself is made non-selectable, so clicking one of its labels does not
            // move focus onto this control.
            this.SetStyle(ControlStyles.Selectable, false);
        }

        // Event Handlers
        private void vHaut_Click(Object sender, EventArgs e)
        {
            // Selected > 0 excludes the first row, which has nothing above it. Example: Selected 3
            // is removed, reinserted at 2 and reselected at 2, and the former row 2 shifts to 3.
            if (_Liste.SelectValide() && _Liste.Selected > 0)
            {
                BListViewItem item = _Liste.Items[_Liste.Selected];

                int newIndex = _Liste.Selected;
                _Liste.Items.RemoveAt(newIndex);
                newIndex -= 1;
                _Liste.Items.Insert(newIndex, item);
                _Liste.Selected = newIndex;
                // Both events fire after the list has been reordered and Selected updated. Only
                // the Invalidate call lies between them.
                EvAvantSwap?.Invoke(this, new SwapEventArgs(item, newIndex));
                _Liste.Invalidate();
                EvApresSwap?.Invoke(this, new SwapEventArgs(item, newIndex));
            }
        }

        private void vBas_Click(Object sender, EventArgs e)
        {
            // This mirrors the up move, and the last row (index Count - 1) is excluded. Example
            // with 5 rows: Selected 1 moves to 2, while Selected 4 does nothing.
            if (_Liste.SelectValide() && _Liste.Selected < _Liste.Items.Count - 1)
            {
                BListViewItem item = _Liste.Items[_Liste.Selected];

                int newIndex = _Liste.Selected;
                _Liste.Items.RemoveAt(newIndex);
                newIndex += 1;
                _Liste.Items.Insert(newIndex, item);
                _Liste.Selected = newIndex;
                this.EvAvantSwap?.Invoke(this, new SwapEventArgs(item, newIndex));

                _Liste.Invalidate();
                this.EvApresSwap?.Invoke(this, new SwapEventArgs(item, newIndex));
            }
        }

        public override void UpdateIU(UserConfort UserConfort)
        {
            base.UpdateIU(UserConfort);

            // Layout is suspended while the fonts change and resumed in finally, so a throw while
            // reading the theme still leaves layout enabled.
            this.SuspendLayout();

            try
            {
                this.Font = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre;
                // Each label uses Wingdings at 1.25 times the theme window font size; for example,
                // 8 pt becomes 10 pt. The control itself takes the theme font unchanged.
                vHaut.Font = new Font("Wingdings", Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.Size * 1.25f, FontStyle.Regular);
                vBas.Font = new Font("Wingdings", Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.Size * 1.25f, FontStyle.Regular);
            }
            finally
            {
                this.ResumeLayout();
            }
        }
        #endregion

    }
}

/*
 * Percentage editor: the user types 0 to 100 with two decimals, while Donnee exchanges a fraction.
 * For example, setting 0.15 puts 15 in the inner control, and reading it back gives 0.15.
 */
using VegaControl;
using System.ComponentModel;
using Listes;
using System.Windows.Forms;

namespace AvTextBox
{
    public class AvRControlP100 : AvRControlNumerique
    {
        private IContainer components;

        public override object Donnee
        {
            get
            {
                // base.Donnee is the inner control's ValueDouble; dividing by 100 undoes the
                // setter's scaling.
                return (((double)(base.Donnee)) / 100); ;
            }
            set
            {
                base.Donnee = (BListView.ConvertDouble(value) * 100);
            }
        }

        public AvRControlP100()
        {
            InitializeComponent();
            AvNumerique.Minimum = 0;
            AvNumerique.Maximum = 100;
            AvNumerique.DecimalPlaces = 2;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}

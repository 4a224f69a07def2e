/*
 * Dialog that lists rows of the "reglement" table in a two-column grid and returns the chosen
 * row's type. The select button, the Enter key (AcceptButton) and a double-click all set an OK
 * result and fill Ret, but only when the grid reports a valid selection.
 */
using System;
using System.Windows.Forms;
using ObnoTor;
using ObnoTor.FormFlottante;
using AxCtrl;
using DalvaFen;
using VegaControl;

namespace Ventes.GestionVente
{
    public partial class AideReglement : VForm
    {
        public string Ret = "";

        public AideReglement()
        {
            InitializeComponent();
        }

        private void vAnnule_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void vSelect_Click(object sender, EventArgs e)
        {
            if (browse1.SelectValide())
            {
                DialogResult = DialogResult.OK;
                // Reads the cell of the first column, bound to type_reg, from the selected grid
                // item.
                Ret = (string)browse1.Items[browse1.Selected].data[browseColumnHeader1.Index].donnee;
            }

            Close();
        }

        private void browse1_DoubleClick(object sender, EventArgs e)
        {
            vSelect_Click(sender, e);
        }
    }
}

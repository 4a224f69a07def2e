/*
 * Dialog that asks for a postal code, read and written through CP. The OK and Cancel buttons set
 * DialogResult and close the form. After activeSaisieForcee is called, the closing handler refuses
 * to close while the box is empty and shows a hot-spot marker on it.
 */
using System;
using System.Windows.Forms;
using LienSGBDM.UIs;
using TemplateObjet;
using Gestionnaires;

namespace Ventes
{
    public partial class SaisieCodePostal : ObnoTor.VForm
    {
        public SaisieCodePostal()
        {
            InitializeComponent();
        }

        public void activeSaisieForcee() { saisieForcee = true; }

        private bool saisieForcee = false;
        private ObnoTor.VCtrlHotSpot controle = null;

        public string CP
        {
            get { return schemaTextBoxCodePostal.Text; }
            set { schemaTextBoxCodePostal.Text = value; }
        }

        private void SaisieCodePostal_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any earlier marker is closed first, so at most one is ever shown.
            if (controle != null)
            {
                controle.Close();
                controle = null;
            }
            // This check covers every close path, including Cancel, so a forced entry cannot be
            // left empty.
            if (schemaTextBoxCodePostal.Text == "" && saisieForcee == true)
            {
                controle = new ObnoTor.VCtrlHotSpot(schemaTextBoxCodePostal, 150994945);
                // Cancelling the close keeps the dialog open until a postal code is typed.
                e.Cancel = true;
            }
        }

        private void vButtonTemplateCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void vButtonTemplateOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}

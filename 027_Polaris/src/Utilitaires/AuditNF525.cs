/*
 * Audit form: OK sends the enum value chosen in the combo box and the typed text to the
 * maintenance audit, and closes the form only when that call succeeds.
 */
using System;
using System.Windows.Forms;

namespace Polaris.Utilitaires
{
    public partial class AuditNF525 : ObnoTor.VForm
    {
        private void vAnnuler_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void vok_Click(object sender, EventArgs e)
        {
            // Without a maintenance id on the current user, the flag is false and an empty id is
            // sent.
            if (new logger.MaitemanceAudit().Audit(((logger.FonctionExposer)avComboBoxEnum1.SelectedItem), vTextBox1.Text,
                LienSGBDM.SGBDM.Replicateur.CurrentUser.MaintenanceId != null,
                LienSGBDM.SGBDM.Replicateur.CurrentUser.MaintenanceId != null ? LienSGBDM.SGBDM.Replicateur.CurrentUser.MaintenanceId : ""))
            {
                this.Close();
            }
            else
            {
                // On failure the form stays open and flags the combo box as an error.
                new ObnoTor.VCtrlHotSpot(avComboBoxEnum1, ObnoTor.VCtrlHotSpot.ColorLevel.Error);
            }
        }

        public AuditNF525()
        {
            InitializeComponent();
        }
    }
}

/*
 * Maps nine checkboxes to and from CronArgsBrouillard.BrouillardOptions flags, limited by the
 * current user's licence rights and by dependencies between boxes. Outside design mode, the
 * constructor unticks the boxes whose rights are missing, and for one right it also disables three
 * boxes. Options only reads or sets a flag through a box that is enabled. Two CheckedChanged
 * handlers keep the Z-related boxes enabled only while the box they depend on is ticked.
 */
using LienSGBDM;
using ManagedReports.Cron;

using System;
using System.Windows.Forms;
using LoadResources;

namespace ElneVel.LocalControls
{
    public partial class BrouillardCaisseParam : VegaControl.VUserControl
    {
        public CronArgsBrouillard.BrouillardOptions Options
        {
            get
            {
                // A box that is ticked but disabled adds nothing. For example, a ticked vCheckEs
                // contributes no flag after vCheckRB has been unticked and its handler has
                // disabled vCheckEs.
                CronArgsBrouillard.BrouillardOptions voOptions = CronArgsBrouillard.BrouillardOptions.None;
                if (vCheckBoxDetail.Checked && vCheckBoxDetail.Enabled)
                    voOptions |= CronArgsBrouillard.BrouillardOptions.Details;
                if (vCheckBoxClients.Checked && vCheckBoxClients.Enabled)
                    voOptions |= CronArgsBrouillard.BrouillardOptions.Clients;
                if (vCheckBoxDocComptable.Checked && vCheckBoxDocComptable.Enabled)
                    voOptions |= CronArgsBrouillard.BrouillardOptions.DocComptable;
                if (vCheckBoxVendeurs.Checked && vCheckBoxVendeurs.Enabled)
                    voOptions |= CronArgsBrouillard.BrouillardOptions.Vendeurs;
                if (vCheckBoxTotal.Checked && vCheckBoxTotal.Enabled)
                    voOptions |= CronArgsBrouillard.BrouillardOptions.TotalGeneral;
                if (vCheckBoxGroupCaisse.Checked && vCheckBoxGroupCaisse.Enabled)
                    voOptions |= CronArgsBrouillard.BrouillardOptions.GroupByCaisseInDocComptable;
                if (vCheckRB.Checked && vCheckRB.Enabled)
                    voOptions |= CronArgsBrouillard.BrouillardOptions.RBsurZ;
                if (vCheckAAA.Checked && vCheckAAA.Enabled)
                    voOptions |= CronArgsBrouillard.BrouillardOptions.AAAemis;
                if (vCheckEs.Checked && vCheckEs.Enabled)
                    voOptions |= CronArgsBrouillard.BrouillardOptions.RBespecesSurZ;
                return voOptions;
            }
            set
            {
                // A disabled box is forced unticked whatever the flag says. The order matters:
                // vCheckBoxTotal is set before vCheckRB, vCheckAAA and vCheckEs, whose Enabled
                // state is driven by its CheckedChanged handler.
                this.vCheckBoxClients.Checked = this.vCheckBoxClients.Enabled && ((value & CronArgsBrouillard.BrouillardOptions.Clients) > 0);
                this.vCheckBoxDetail.Checked = this.vCheckBoxDetail.Enabled && ((value & CronArgsBrouillard.BrouillardOptions.Details) > 0);
                this.vCheckBoxDocComptable.Checked = this.vCheckBoxDocComptable.Enabled && ((value & CronArgsBrouillard.BrouillardOptions.DocComptable) > 0);
                this.vCheckBoxGroupCaisse.Checked = this.vCheckBoxGroupCaisse.Enabled && ((value & CronArgsBrouillard.BrouillardOptions.GroupByCaisseInDocComptable) > 0);
                this.vCheckBoxTotal.Checked = this.vCheckBoxTotal.Enabled && ((value & CronArgsBrouillard.BrouillardOptions.TotalGeneral) > 0);
                this.vCheckBoxVendeurs.Checked = this.vCheckBoxVendeurs.Enabled && ((value & CronArgsBrouillard.BrouillardOptions.Vendeurs) > 0);

                // vCheckRB is set before vCheckEs because vCheckEs is only enabled while vCheckRB
                // is ticked.
                this.vCheckRB.Checked = this.vCheckRB.Enabled && ((value & CronArgsBrouillard.BrouillardOptions.RBsurZ) > 0);
                this.vCheckAAA.Checked = this.vCheckAAA.Enabled && ((value & CronArgsBrouillard.BrouillardOptions.AAAemis) > 0);
                this.vCheckEs.Checked = this.vCheckEs.Enabled && ((value & CronArgsBrouillard.BrouillardOptions.RBespecesSurZ) > 0);
            }
        }

        public BrouillardCaisseParam()
        {
            InitializeComponent();

            // Rights checks are skipped in design mode, so the designer shows the default state.
            if (!Parametre.Params.DesignMode)
            {
                // Pas les bons droits
                if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new IOLicence.CSTRights[] { IOLicence.CSTRights.REFERENCE_UCRDENTETECRIT64 }))
                {
                    // Missing rights uncheck and disable these boxes, so the user
                    // cannot tick them again afterwards.
                    this.vCheckBoxDetail.Checked = false;
                    this.vCheckBoxTotal.Checked = false;
                    this.vCheckBoxClients.Checked = false;
                    this.vCheckBoxDetail.Enabled = false;
                    this.vCheckBoxTotal.Enabled = false;
                    this.vCheckBoxClients.Enabled = false;
                }
                // Pas les bons droits
                if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new IOLicence.CSTRights[] { IOLicence.CSTRights.REFERENCE_UCRDENTETECRIT65 }))
                {
                    // Without this right the box is only unticked, not disabled, so it can still
                    // be ticked afterwards.
                    this.vCheckBoxVendeurs.Checked = false;
                }
                // Pas les bons droits
                if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new IOLicence.CSTRights[] { IOLicence.CSTRights.REFERENCE_UCRDENTETECRIT66 }))
                {
                    // Both accounting-document boxes are unticked but stay enabled.
                    this.vCheckBoxDocComptable.Checked = false;
                    this.vCheckBoxGroupCaisse.Checked = false;
                }
            }
        }

        /// <summary>
        /// Unticking Total disables vCheckAAA, vCheckRB and vCheckEs. vCheckEs also needs vCheckRB
        /// ticked, so with Total on and vCheckRB off it stays disabled.
        /// </summary>
        private void vCheckBoxTotal_CheckedChanged(object sender, EventArgs e)
        {
            this.vCheckAAA.Enabled = this.vCheckBoxTotal.Checked;
            this.vCheckRB.Enabled = this.vCheckBoxTotal.Checked;
            this.vCheckEs.Enabled = this.vCheckBoxTotal.Checked && this.vCheckRB.Checked;
        }
        private void vCheckRB_CheckedChanged(object sender, EventArgs e)
        {
            // Together with the Total handler, this keeps vCheckEs usable only while both Total
            // and vCheckRB are ticked.
            vCheckEs.Enabled = vCheckRB.Checked;
        }
    }
}

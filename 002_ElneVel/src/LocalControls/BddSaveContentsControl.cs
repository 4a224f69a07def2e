/*
 * Exposes four checkboxes, all ticked by default in the designer, as one SauvegardeConfig flag
 * value. Reading Value combines the ticked boxes into flags, and writing Value ticks each box
 * whose flag bit is set in the value. The checkboxes are the only place the state is kept.
 */
using LienSGBDM;
using LoadResources;

using ManagedReports.Cron;

using RepClient.Constantes;

using System.Windows.Forms;

namespace ElneVel.LocalControls
{
    public partial class BddSaveContentsControl : VegaControl.VUserControl
    {
        public SauvegardeConfig Value
        {
            get
            {
                // Starting from None means an all-unticked control yields None. Each ticked box
                // ORs in its flag, so Data and Photos ticked give Data | Photos.
                SauvegardeConfig voCron = SauvegardeConfig.None;
                if (this.vCheckBoxData.Checked)
                    voCron |= SauvegardeConfig.Data;
                if (this.vCheckBoxLogs.Checked)
                    voCron |= SauvegardeConfig.Logs;
                if (this.vCheckBoxPhotos.Checked)
                    voCron |= SauvegardeConfig.Photos;
                if (this.vCheckBoxPJ.Checked)
                    voCron |= SauvegardeConfig.PJ;
                return voCron;
            }
            set
            {
                this.vCheckBoxData.Checked = ((value & SauvegardeConfig.Bdd) > 0);
                this.vCheckBoxLogs.Checked = ((value & SauvegardeConfig.Logs) > 0);
                this.vCheckBoxPhotos.Checked = ((value & SauvegardeConfig.Photos) > 0);
                this.vCheckBoxPJ.Checked = ((value & SauvegardeConfig.PJ) > 0);
            }
        }

        public BddSaveContentsControl()
            : base()
        {
            InitializeComponent();
        }

        
    }
}

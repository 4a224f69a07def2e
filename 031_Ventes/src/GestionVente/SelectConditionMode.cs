/*
 * Dialog that shows the detax condition and mode entries of a detax request result and hands back
 * the one the user picks in ConditionMode with an OK result.
 */
using Listes;
using static solsaVex.ExternalApi.SolPayApi;
using System;
using System.Windows.Forms;

namespace Ventes.GestionVente
{
    public partial class SelectConditionMode : ObnoTor.VForm
    {
        /// <summary>
        /// Stays null unless OK is pressed with a valid selection.
        /// </summary>
        public POSSoftBeginRequestDetaxResult.ConditionMode ConditionMode = null;

        public SelectConditionMode()
        {
            InitializeComponent();
            this.DialogResult = DialogResult.Cancel;
        }

        public SelectConditionMode(POSSoftBeginRequestDetaxResult POSSoftBeginRequestDetaxResult) : this()
        {
            browseConditionMode1.Liste = POSSoftBeginRequestDetaxResult.GetListeDetaxe();
        }

        private void vAnnule_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void vOk_Click(object sender, EventArgs e)
        {
            // Without a valid selection the dialog stays open and nothing is set.
            if (browseConditionMode1.SelectValide())
            {
                this.ConditionMode = (POSSoftBeginRequestDetaxResult.ConditionMode)browseConditionMode1.ChampDeReference;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void browseConditionMode1_DoubleClick(object sender, EventArgs e)
        {
            // A double-click goes through the OK button, so it applies the same check.
            vOk.PerformClick();
        }
    }
}

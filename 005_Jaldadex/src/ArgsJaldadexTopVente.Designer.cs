namespace Jaldadex
{
    partial class ArgsJaldadexTopVente
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            vPanel1 = new VegaControl.VPanel();
            this.vTooltip1 = new VegaControl.VTooltip();
            sendWorkControl2 = new ElneVel.LocalControls.SendWorkControl();
            sendWorkControl1 = new ElneVel.LocalControls.SendWorkControl();
            ((System.Windows.Forms.Control)this.vPanel1).SuspendLayout();
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            vPanel1.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
            vPanel1.BackColor = System.Drawing.SystemColors.Control;
            vPanel1.Location = new System.Drawing.Point(10, 13);
            vPanel1.Name = "vPanel1";
            vPanel1.Size = new System.Drawing.Size(767, 681);
            vPanel1.TabIndex = 2;
            this.vTooltip1.SetToolTip((System.Windows.Forms.Control)vPanel1, "");
            vPanel1.Controls.Add(sendWorkControl1);
            vPanel1.Controls.Add(sendWorkControl2);
            sendWorkControl2.AutoName = true;
            sendWorkControl2.BackColor = System.Drawing.SystemColors.Control;
            sendWorkControl2.Destinataires = "";
            sendWorkControl2.Dock = System.Windows.Forms.DockStyle.Top;
            sendWorkControl2.EMail = "";
            sendWorkControl2.Filename = "Automatique";
            sendWorkControl2.FilePath = "";
            sendWorkControl2.ForceEtatCompression = false;
            sendWorkControl2.Location = new System.Drawing.Point(0, 0);
            sendWorkControl2.MinimumSize = new System.Drawing.Size(398, 400);
            sendWorkControl2.Name = "sendWorkControl2";
            sendWorkControl2.SaisieFilename = false;
            sendWorkControl2.SelectedMethod = RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.FTP;
            sendWorkControl2.Size = new System.Drawing.Size(767, 400);
            sendWorkControl2.Subject = "";
            sendWorkControl2.TabIndex = 28;
            this.vTooltip1.SetToolTip((System.Windows.Forms.Control)sendWorkControl2, "");
            sendWorkControl1.AutoName = true;
            sendWorkControl1.BackColor = System.Drawing.SystemColors.Control;
            sendWorkControl1.Destinataires = "";
            sendWorkControl1.Dock = System.Windows.Forms.DockStyle.Top;
            sendWorkControl1.EMail = "";
            sendWorkControl1.Filename = "Automatique";
            sendWorkControl1.FilePath = "";
            sendWorkControl1.ForceEtatCompression = false;
            sendWorkControl1.Location = new System.Drawing.Point(0, 400);
            sendWorkControl1.MinimumSize = new System.Drawing.Size(398, 400);
            sendWorkControl1.Name = "sendWorkControl1";
            sendWorkControl1.SaisieFilename = false;
            sendWorkControl1.SelectedMethod = RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.FTP;
            sendWorkControl1.Size = new System.Drawing.Size(767, 400);
            sendWorkControl1.Subject = "";
            sendWorkControl1.TabIndex = 27;
            this.vTooltip1.SetToolTip((System.Windows.Forms.Control)sendWorkControl1, "");
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            this.Controls.Add((System.Windows.Forms.Control)this.vPanel1);
            this.Name = "ArgsJaldadexTopVente";
            this.Size = new System.Drawing.Size(789, 700);
            this.vTooltip1.SetToolTip((System.Windows.Forms.Control)this, "");
            ((System.Windows.Forms.Control)this.vPanel1).ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        private VegaControl.VPanel vPanel1;
        private VegaControl.VTooltip vTooltip1;
        private ElneVel.LocalControls.SendWorkControl sendWorkControl1;
        private ElneVel.LocalControls.SendWorkControl sendWorkControl2;
    }
}

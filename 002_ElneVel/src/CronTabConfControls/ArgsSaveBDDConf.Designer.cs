namespace ElneVel.CronTabConfControls
{
    partial class ArgsSaveBDDConf
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.panel1 = new VegaControl.VPanel();
            this.sendWorkControl1 = new ElneVel.LocalControls.SendWorkControl();
            this.saveContents = new ElneVel.LocalControls.BddSaveContentsControl();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.sendWorkControl1);
            this.panel1.Controls.Add(this.saveContents);
            this.panel1.Location = new System.Drawing.Point(14, 13);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(626, 430);
            this.panel1.TabIndex = 3;
            // 
            // sendWorkControl1
            // 
            this.sendWorkControl1.BackColor = System.Drawing.SystemColors.Control;
            this.sendWorkControl1.Destinataires = "";
            this.sendWorkControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.sendWorkControl1.EMail = "";
            this.sendWorkControl1.Filename = "";
            this.sendWorkControl1.FilePath = "";
            this.sendWorkControl1.Location = new System.Drawing.Point(0, 70);
            this.sendWorkControl1.MinimumSize = new System.Drawing.Size(398, 649);
            this.sendWorkControl1.Name = "sendWorkControl1";
            this.sendWorkControl1.SaisieFilename = true;
            this.sendWorkControl1.SelectedMethod = RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.File;
            this.sendWorkControl1.Size = new System.Drawing.Size(626, 649);
            this.sendWorkControl1.Subject = "";
            this.sendWorkControl1.TabIndex = 0;
            // 
            // saveContents
            // 
            this.saveContents.BackColor = System.Drawing.SystemColors.Control;
            this.saveContents.Dock = System.Windows.Forms.DockStyle.Top;
            this.saveContents.Location = new System.Drawing.Point(0, 0);
            this.saveContents.Name = "saveContents";
            this.saveContents.Size = new System.Drawing.Size(626, 70);
            this.saveContents.TabIndex = 4;
            this.saveContents.Value = ((RepClient.Constantes.SauvegardeConfig)(63));
            // 
            // ArgsSaveBDDConf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel1);
            this.Name = "ArgsSaveBDDConf";
            this.Size = new System.Drawing.Size(660, 467);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private VegaControl.VPanel panel1;
        private ElneVel.LocalControls.SendWorkControl sendWorkControl1;
        private ElneVel.LocalControls.BddSaveContentsControl saveContents;
    }
}

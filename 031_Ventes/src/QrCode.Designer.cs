namespace Ventes
{
    partial class QrCode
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

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vCLose = new VegaControl.Templates.VButtonTemplate();
            this.pictureBoxQrCode = new VegaControl.VPictureBox();
            this.vLabel1 = new VegaControl.VLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxQrCode)).BeginInit();
            this.SuspendLayout();
            // 
            // vCLose
            // 
            this.vCLose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.vbtClose;
            this.vCLose.Location = new System.Drawing.Point(238, 342);
            this.vCLose.Name = "vCLose";
            this.vCLose.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vCLose, "Ferme la fenêtre");
            this.vCLose.UseVisualStyleBackColor = true;
            this.vCLose.Click += new System.EventHandler(this.vCLose_Click);
            // 
            // pictureBoxQrCode
            // 
            this.pictureBoxQrCode.BackColor = System.Drawing.Color.White;
            this.pictureBoxQrCode.ImageFromIconPack = null;
            this.pictureBoxQrCode.Location = new System.Drawing.Point(13, 37);
            this.pictureBoxQrCode.Name = "pictureBoxQrCode";
            this.pictureBoxQrCode.Size = new System.Drawing.Size(300, 300);
            this.pictureBoxQrCode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxQrCode.TabIndex = 1;
            this.pictureBoxQrCode.TabStop = false;
            this.vToolTip.SetToolTip(this.pictureBoxQrCode, "");
            // 
            // vLabel1
            // 
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.vLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel1.Location = new System.Drawing.Point(13, 12);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(300, 22);
            this.vLabel1.TabIndex = 1;
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // QrCode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vCLose;
            this.ClientSize = new System.Drawing.Size(325, 377);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.pictureBoxQrCode);
            this.Controls.Add(this.vCLose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "QrCode";
            this.Text = "QR-Code de téléchargement de ticket";
            this.vToolTip.SetToolTip(this, "");
            this.TopMost = true;
            this.Load += new System.EventHandler(this.QrCode_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxQrCode)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private VegaControl.Templates.VButtonTemplate vCLose;
        private VegaControl.VPictureBox pictureBoxQrCode;
        private VegaControl.VLabel vLabel1;
    }
}

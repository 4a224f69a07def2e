using VegaControl.Templates;

namespace Polaris.Utilitaires
{
    partial class QrCode
    {
        private System.ComponentModel.IContainer components;
        private VButtonTemplate vCLose;
        private VegaControl.VPictureBox pictureBoxQrCode;
        private VegaControl.VLabel vLabel1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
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
            this.vCLose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Close;
            this.vCLose.Location = new System.Drawing.Point(238, 349);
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
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel1.Location = new System.Drawing.Point(13, 12);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(300, 22);
            this.vLabel1.TabIndex = 2;
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // QrCode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vCLose;
            this.ClientSize = new System.Drawing.Size(325, 384);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.pictureBoxQrCode);
            this.Controls.Add(this.vCLose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "QrCode";
            this.Text = "Identifiant magasin";
            this.vToolTip.SetToolTip(this, "");
            this.TopMost = true;
            this.Load += new System.EventHandler(this.QrCode_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxQrCode)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

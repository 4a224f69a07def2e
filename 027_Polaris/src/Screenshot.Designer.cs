namespace Polaris
{
    partial class Screenshot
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Screenshot));
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vLabel1 = new VegaControl.VLabel();
            this.vPictureBox2 = new VegaControl.VPictureBox();
            this.vSeparator2 = new VegaControl.VSeparator();
            this.vButtonClose = new VegaControl.VButton();
            this.vButtonSave = new VegaControl.VButton();
            this.vButtonSendTo = new VegaControl.VButton();
            this.vButtonPrint = new VegaControl.VButton();
            this.vPanel1 = new VegaControl.VPanel();
            this.vShoot = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox2)).BeginInit();
            this.vPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vShoot)).BeginInit();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.Location = new System.Drawing.Point(8, 56);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(520, 16);
            this.vSeparator1.TabIndex = 1;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vLabel1
            // 
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(72, 8);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(456, 48);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = resources.GetString("vLabel1.Text");
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vPictureBox2
            // 
            this.vPictureBox2.BackColor = System.Drawing.SystemColors.Control;
            this.vPictureBox2.ImageFromIconPack = "printscreen32";
            this.vPictureBox2.Location = new System.Drawing.Point(16, 8);
            this.vPictureBox2.Name = "vPictureBox2";
            this.vPictureBox2.Size = new System.Drawing.Size(56, 48);
            this.vPictureBox2.TabIndex = 6004;
            this.vPictureBox2.TabStop = false;
            this.vToolTip.SetToolTip(this.vPictureBox2, "");
            // 
            // vSeparator2
            // 
            this.vSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator2.Location = new System.Drawing.Point(8, 384);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new System.Drawing.Size(520, 16);
            this.vSeparator2.TabIndex = 3;
            this.vSeparator2.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vButtonClose
            // 
            this.vButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonClose.IconSize = 32;
            this.vButtonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonClose.ImageFromIconPack = "Fermer";
            this.vButtonClose.Location = new System.Drawing.Point(448, 400);
            this.vButtonClose.MultiLineLabel = true;
            this.vButtonClose.Name = "vButtonClose";
            this.vButtonClose.Size = new System.Drawing.Size(75, 23);
            this.vButtonClose.TabIndex = 7;
            this.vButtonClose.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            this.vButtonClose.Click += new System.EventHandler(this.vButtonClose_Click);
            // 
            // vButtonSave
            // 
            this.vButtonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonSave.IconSize = 32;
            this.vButtonSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonSave.ImageFromIconPack = "sauver";
            this.vButtonSave.Location = new System.Drawing.Point(8, 400);
            this.vButtonSave.MultiLineLabel = true;
            this.vButtonSave.Name = "vButtonSave";
            this.vButtonSave.Size = new System.Drawing.Size(88, 23);
            this.vButtonSave.TabIndex = 4;
            this.vButtonSave.Text = "&Sauver";
            this.vToolTip.SetToolTip(this.vButtonSave, "Sauve cette copie d'écran sur votre disque");
            this.vButtonSave.Click += new System.EventHandler(this.vButtonSave_Click);
            // 
            // vButtonSendTo
            // 
            this.vButtonSendTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonSendTo.IconSize = 32;
            this.vButtonSendTo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonSendTo.ImageFromIconPack = "sendto";
            this.vButtonSendTo.Location = new System.Drawing.Point(192, 400);
            this.vButtonSendTo.MultiLineLabel = true;
            this.vButtonSendTo.Name = "vButtonSendTo";
            this.vButtonSendTo.Size = new System.Drawing.Size(153, 23);
            this.vButtonSendTo.TabIndex = 6;
            this.vButtonSendTo.Text = "&Envoyer au support";
            this.vToolTip.SetToolTip(this.vButtonSendTo, "Envoi un courrier électronique contenant cette copie d'écran en pièce jointe au destinataire de votre choix");
            this.vButtonSendTo.Click += new System.EventHandler(this.vButtonSendTo_Click);
            // 
            // vButtonPrint
            // 
            this.vButtonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonPrint.IconSize = 32;
            this.vButtonPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonPrint.ImageFromIconPack = "imprimer";
            this.vButtonPrint.Location = new System.Drawing.Point(104, 400);
            this.vButtonPrint.MultiLineLabel = true;
            this.vButtonPrint.Name = "vButtonPrint";
            this.vButtonPrint.Size = new System.Drawing.Size(80, 23);
            this.vButtonPrint.TabIndex = 5;
            this.vButtonPrint.Text = "&Imprimer";
            this.vToolTip.SetToolTip(this.vButtonPrint, "Imprime cette copie d'écran");
            this.vButtonPrint.Click += new System.EventHandler(this.vButtonPrint_Click);
            // 
            // vPanel1
            // 
            this.vPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vPanel1.AutoScroll = true;
            this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.vPanel1.Controls.Add(this.vShoot);
            this.vPanel1.Location = new System.Drawing.Point(8, 72);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(520, 312);
            this.vPanel1.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vPanel1, "");
            // 
            // vShoot
            // 
            this.vShoot.Location = new System.Drawing.Point(8, 8);
            this.vShoot.Name = "vShoot";
            this.vShoot.Size = new System.Drawing.Size(112, 50);
            this.vShoot.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.vShoot.TabIndex = 0;
            this.vShoot.TabStop = false;
            this.vToolTip.SetToolTip(this.vShoot, "");
            // 
            // Screenshot
            // 
            this.AcceptButton = this.vButtonSendTo;
            this.CancelButton = this.vButtonClose;
            this.ClientSize = new System.Drawing.Size(536, 435);
            this.Controls.Add(this.vButtonPrint);
            this.Controls.Add(this.vButtonSendTo);
            this.Controls.Add(this.vButtonSave);
            this.Controls.Add(this.vPanel1);
            this.Controls.Add(this.vButtonClose);
            this.Controls.Add(this.vSeparator2);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vPictureBox2);
            this.Controls.Add(this.vLabel1);
            this.Name = "Screenshot";
            this.Text = "Copie d'écran";
            this.vToolTip.SetToolTip(this, "");
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox2)).EndInit();
            this.vPanel1.ResumeLayout(false);
            this.vPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vShoot)).EndInit();
            this.ResumeLayout(false);
        }

        private VegaControl.VSeparator vSeparator1;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VPictureBox vPictureBox2;
        private VegaControl.VSeparator vSeparator2;
        private VegaControl.VButton vButtonClose;
        private VegaControl.VPanel vPanel1;
        private System.Windows.Forms.PictureBox vShoot;
        private VegaControl.VButton vButtonSave;
        private VegaControl.VButton vButtonSendTo;
        private VegaControl.VButton vButtonPrint;
    }
}

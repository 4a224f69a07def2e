namespace ElneVel.CronTabConfControls
{
    partial class ArgsFusion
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
            this.vCheckEmail = new VegaControl.VCheckBox();
            this.vCheckNPT = new VegaControl.VCheckBox();
            this.vLabel2 = new VegaControl.VLabel();
            this.vCheckNT = new VegaControl.VCheckBox();
            this.SuspendLayout();
            // 
            // vCheckEmail
            // 
            this.vCheckEmail.AutoSize = true;
            this.vCheckEmail.ImageFromIconPack = null;
            this.vCheckEmail.Location = new System.Drawing.Point(3, 0);
            this.vCheckEmail.Name = "vCheckEmail";
            this.vCheckEmail.Size = new System.Drawing.Size(148, 17);
            this.vCheckEmail.TabIndex = 6;
            this.vCheckEmail.Text = "Fusion de client par e-mail";
            this.vCheckEmail.UseVisualStyleBackColor = false;
            // 
            // vCheckNPT
            // 
            this.vCheckNPT.AutoSize = true;
            this.vCheckNPT.ImageFromIconPack = null;
            this.vCheckNPT.Location = new System.Drawing.Point(3, 23);
            this.vCheckNPT.Name = "vCheckNPT";
            this.vCheckNPT.Size = new System.Drawing.Size(516, 17);
            this.vCheckNPT.TabIndex = 7;
            this.vCheckNPT.Text = "Fusion des clients ayant le même nom et prénom et téléphone portable (si non renseigné Téléphone fixe)";
            this.vCheckNPT.UseVisualStyleBackColor = false;
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ColorFix = true;
            this.vLabel2.ForeColor = System.Drawing.Color.Red;
            this.vLabel2.Location = new System.Drawing.Point(3, 82);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(639, 25);
            this.vLabel2.TabIndex = 9;
            this.vLabel2.Text = "Attention : La fusion est définitive et le site internet comme PrestaShop supporte mal la fusion.";
            // 
            // vCheckNT
            // 
            this.vCheckNT.AutoSize = true;
            this.vCheckNT.ImageFromIconPack = null;
            this.vCheckNT.Location = new System.Drawing.Point(3, 46);
            this.vCheckNT.Name = "vCheckNT";
            this.vCheckNT.Size = new System.Drawing.Size(466, 17);
            this.vCheckNT.TabIndex = 10;
            this.vCheckNT.Text = "Fusion des clients ayant le même nom et téléphone portable (si non renseigné Téléphone fixe)";
            this.vCheckNT.UseVisualStyleBackColor = false;
            // 
            // ArgsFusion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vCheckNT);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vCheckNPT);
            this.Controls.Add(this.vCheckEmail);
            this.Name = "ArgsFusion";
            this.Size = new System.Drawing.Size(660, 467);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private VegaControl.VCheckBox vCheckEmail;
        private VegaControl.VCheckBox vCheckNPT;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VCheckBox vCheckNT;
    }
}

namespace Polaris.Utilitaires
{
    partial class AuditNF525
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
            this.vAnnuler = new VegaControl.Templates.VButtonTemplate();
            this.vok = new VegaControl.Templates.VButtonTemplate();
            this.vTextBox1 = new VegaControl.VTextBox();
            this.avComboBoxEnum1 = new VegaControl.AvComboBoxEnum();
            this.vLabel1 = new VegaControl.VLabel();
            this.SuspendLayout();
            // 
            // vAnnuler
            // 
            this.vAnnuler.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Cancel;
            this.vAnnuler.Location = new System.Drawing.Point(297, 303);
            this.vAnnuler.Name = "vAnnuler";
            this.vAnnuler.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vAnnuler, "Annule la modification des données et revient aux valeurs précédentes");
            this.vAnnuler.UseVisualStyleBackColor = true;
            this.vAnnuler.Click += new System.EventHandler(this.vAnnuler_Click);
            // 
            // vok
            // 
            this.vok.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.OK;
            this.vok.Location = new System.Drawing.Point(216, 303);
            this.vok.Name = "vok";
            this.vok.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vok, "Valide les modifications et ferme la fenêtre");
            this.vok.UseVisualStyleBackColor = true;
            this.vok.Click += new System.EventHandler(this.vok_Click);
            // 
            // vTextBox1
            // 
            this.vTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBox1.ForceColor = false;
            this.vTextBox1.Location = new System.Drawing.Point(12, 71);
            this.vTextBox1.Multiline = true;
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.Size = new System.Drawing.Size(359, 226);
            this.vTextBox1.SupportTransparency = false;
            this.vTextBox1.TabIndex = 1;
            this.vTextBox1.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBox1, "");
            // 
            // avComboBoxEnum1
            // 
            this.avComboBoxEnum1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnum1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnum1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnum1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnum1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnum1.DropDownWidth = 226;
            this.avComboBoxEnum1.Enumeration = "logger.FonctionExposer, logger";
            this.avComboBoxEnum1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.FormattingEnabled = true;
            this.avComboBoxEnum1.Location = new System.Drawing.Point(12, 44);
            this.avComboBoxEnum1.Name = "avComboBoxEnum1";
            this.avComboBoxEnum1.Size = new System.Drawing.Size(359, 21);
            this.avComboBoxEnum1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.avComboBoxEnum1, "");
            // 
            // vLabel1
            // 
            this.vLabel1.Location = new System.Drawing.Point(12, 9);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(359, 32);
            this.vLabel1.TabIndex = 4;
            this.vLabel1.Text = "Vous devez vous connecter avec un accès maintenance, sauf pour activer le code de maintenance de contrôle fiscal";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // AuditNF525
            // 
            this.AcceptButton = this.vok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vAnnuler;
            this.ClientSize = new System.Drawing.Size(384, 338);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vTextBox1);
            this.Controls.Add(this.avComboBoxEnum1);
            this.Controls.Add(this.vok);
            this.Controls.Add(this.vAnnuler);
            this.Name = "AuditNF525";
            this.Text = "Audit";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private VegaControl.Templates.VButtonTemplate vAnnuler;
        private VegaControl.Templates.VButtonTemplate vok;
        private VegaControl.AvComboBoxEnum avComboBoxEnum1;
        private VegaControl.VTextBox vTextBox1;
        private VegaControl.VLabel vLabel1;
    }
}

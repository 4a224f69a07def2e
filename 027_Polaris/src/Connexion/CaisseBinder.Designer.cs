namespace Polaris.Connexion
{
    partial class CaisseBinder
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
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vButtonOK = new VegaControl.Templates.VButtonTemplate();
            this.vButtonCancel = new VegaControl.Templates.VButtonTemplate();
            this.vSeparator2 = new VegaControl.VSeparator();
            this.vExplainations1 = new VegaControl.Templates.VExplainations();
            this.vLabel1 = new VegaControl.VLabel();
            this.vNoCaisse = new VegaControl.VNumericUpDown();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.Location = new System.Drawing.Point(12, 101);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(338, 10);
            this.vSeparator1.TabIndex = 4;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            this.vSeparator1.Click += new System.EventHandler(this.vSeparator1_Click);
            // 
            // vButtonOK
            // 
            this.vButtonOK.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.OK;
            this.vButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vButtonOK.Location = new System.Drawing.Point(194, 115);
            this.vButtonOK.Name = "vButtonOK";
            this.vButtonOK.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vButtonOK, "Valide les modifications et ferme la fenêtre");
            this.vButtonOK.UseVisualStyleBackColor = true;
            this.vButtonOK.Click += new System.EventHandler(this.vButtonOK_Click);
            // 
            // vButtonCancel
            // 
            this.vButtonCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Cancel;
            this.vButtonCancel.Location = new System.Drawing.Point(275, 115);
            this.vButtonCancel.Name = "vButtonCancel";
            this.vButtonCancel.TabIndex = 6;
            this.vToolTip.SetToolTip(this.vButtonCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonCancel.UseVisualStyleBackColor = true;
            // 
            // vSeparator2
            // 
            this.vSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator2.Location = new System.Drawing.Point(12, 61);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new System.Drawing.Size(338, 10);
            this.vSeparator2.TabIndex = 1;
            this.vSeparator2.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vExplainations1
            // 
            this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations1.Image = null;
            this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations1.Location = new System.Drawing.Point(12, 9);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(338, 49);
            this.vExplainations1.TabIndex = 0;
            this.vExplainations1.Text = "Le service de réplication a détecté que c\'est la première connexion de votre machine. Vous devez spécifier un numéro de caisse UNIQUE qui sera associé à cet ordinateur.";
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations1, "");
            // 
            // vLabel1
            // 
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(171, 79);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(98, 13);
            this.vLabel1.TabIndex = 2;
            this.vLabel1.Text = "Numéro de caisse :";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vNoCaisse
            // 
            this.vNoCaisse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vNoCaisse.BackColor = System.Drawing.SystemColors.Window;
            this.vNoCaisse.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNoCaisse.Location = new System.Drawing.Point(275, 77);
            this.vNoCaisse.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.vNoCaisse.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vNoCaisse.Name = "vNoCaisse";
            this.vNoCaisse.Size = new System.Drawing.Size(75, 20);
            this.vNoCaisse.TabIndex = 3;
            this.vNoCaisse.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.vToolTip.SetToolTip(this.vNoCaisse, "");
            this.vNoCaisse.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // CaisseBinder
            // 
            this.AcceptButton = this.vButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vButtonCancel;
            this.ClientSize = new System.Drawing.Size(362, 150);
            this.Controls.Add(this.vNoCaisse);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vExplainations1);
            this.Controls.Add(this.vSeparator2);
            this.Controls.Add(this.vButtonCancel);
            this.Controls.Add(this.vButtonOK);
            this.Controls.Add(this.vSeparator1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CaisseBinder";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Paramétrage de caisse";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private VegaControl.VSeparator vSeparator1;
        private VegaControl.Templates.VButtonTemplate vButtonOK;
        private VegaControl.Templates.VButtonTemplate vButtonCancel;
        private VegaControl.VSeparator vSeparator2;
        private VegaControl.Templates.VExplainations vExplainations1;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VNumericUpDown vNoCaisse;
    }
}

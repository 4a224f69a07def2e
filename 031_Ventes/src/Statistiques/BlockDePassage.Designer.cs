namespace Ventes.Statistiques
{
    partial class BlockDePassage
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
            this.vPrecedent = new VegaControl.VButton();
            this.vSuivant = new VegaControl.VButton();
            this.vLabel1 = new VegaControl.VLabel();
            this.vTooltip1 = new VegaControl.VTooltip();
            this.SuspendLayout();
            // 
            // vPrecedent
            // 
            this.vPrecedent.IconSize = 32;
            this.vPrecedent.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vPrecedent.ImageFromIconPack = "sqlpc_slow";
            this.vPrecedent.Location = new System.Drawing.Point(0, 0);
            this.vPrecedent.MultiLineLabel = true;
            this.vPrecedent.Name = "vPrecedent";
            this.vPrecedent.Size = new System.Drawing.Size(86, 23);
            this.vPrecedent.TabIndex = 2;
            this.vPrecedent.Text = "&Précédent";
            this.vTooltip1.SetToolTip(this.vPrecedent, "");
            this.vPrecedent.UseVisualStyleBackColor = true;
            this.vPrecedent.Click += new System.EventHandler(this.vPrecedant_Click);
            // 
            // vSuivant
            // 
            this.vSuivant.IconSize = 32;
            this.vSuivant.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vSuivant.ImageFromIconPack = "sqlpc_play";
            this.vSuivant.Location = new System.Drawing.Point(92, 0);
            this.vSuivant.MultiLineLabel = true;
            this.vSuivant.Name = "vSuivant";
            this.vSuivant.Size = new System.Drawing.Size(86, 23);
            this.vSuivant.TabIndex = 3;
            this.vSuivant.Text = "&Suivant";
            this.vTooltip1.SetToolTip(this.vSuivant, "");
            this.vSuivant.UseVisualStyleBackColor = true;
            this.vSuivant.Click += new System.EventHandler(this.vSuivant_Click);
            // 
            // vLabel1
            // 
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel1.AutoEllipsis = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(184, 0);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(303, 23);
            this.vLabel1.TabIndex = 4;
            this.vLabel1.Text = "....";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTooltip1.SetToolTip(this.vLabel1, "");
            // 
            // BlockDePassage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vSuivant);
            this.Controls.Add(this.vPrecedent);
            this.Name = "BlockDePassage";
            this.Size = new System.Drawing.Size(487, 24);
            this.vTooltip1.SetToolTip(this, "");
            this.ResumeLayout(false);

        }

        #endregion

        private VegaControl.VButton vPrecedent;
        private VegaControl.VButton vSuivant;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VTooltip vTooltip1;
    }
}

namespace ElneVel.CronTabConfControls
{
    partial class ArgsPaTemporel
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
            this.vCheckDoublemonnaie = new VegaControl.VCheckBox();
            this.vFinExec = new VegaControl.VCheckBox();
            this.vLinkLabel1 = new VegaControl.VLinkLabel();
            this.vTextBox1 = new VegaControl.VTextBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.vCheckBox2 = new VegaControl.VCheckBox();
            this.vCheckBox1 = new VegaControl.VCheckBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.vCheckDoublemonnaie);
            this.panel1.Controls.Add(this.vFinExec);
            this.panel1.Controls.Add(this.vLinkLabel1);
            this.panel1.Controls.Add(this.vTextBox1);
            this.panel1.Controls.Add(this.vLabel1);
            this.panel1.Controls.Add(this.vCheckBox2);
            this.panel1.Controls.Add(this.vCheckBox1);
            this.panel1.Location = new System.Drawing.Point(14, 13);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(626, 430);
            this.panel1.TabIndex = 3;
            // 
            // vCheckDoublemonnaie
            // 
            this.vCheckDoublemonnaie.AutoSize = true;
            this.vCheckDoublemonnaie.ImageFromIconPack = null;
            this.vCheckDoublemonnaie.Location = new System.Drawing.Point(268, 3);
            this.vCheckDoublemonnaie.Name = "vCheckDoublemonnaie";
            this.vCheckDoublemonnaie.Size = new System.Drawing.Size(231, 17);
            this.vCheckDoublemonnaie.TabIndex = 4;
            this.vCheckDoublemonnaie.Text = "Recalculer les bons dans une autre monnaie";
            this.vCheckDoublemonnaie.UseVisualStyleBackColor = false;
            // 
            // vFinExec
            // 
            this.vFinExec.AutoSize = true;
            this.vFinExec.ImageFromIconPack = null;
            this.vFinExec.Location = new System.Drawing.Point(268, 26);
            this.vFinExec.Name = "vFinExec";
            this.vFinExec.Size = new System.Drawing.Size(302, 17);
            this.vFinExec.TabIndex = 5;
            this.vFinExec.Text = "Modifier les données antérieures à la date de fin d'exercice";
            this.vFinExec.UseVisualStyleBackColor = false;
            // 
            // vLinkLabel1
            // 
            this.vLinkLabel1.AutoSize = true;
            this.vLinkLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLinkLabel1.Location = new System.Drawing.Point(97, 219);
            this.vLinkLabel1.Name = "vLinkLabel1";
            this.vLinkLabel1.Size = new System.Drawing.Size(415, 24);
            this.vLinkLabel1.TabIndex = 4;
            this.vLinkLabel1.TabStop = true;
            this.vLinkLabel1.Text = "Consulter la documentation avant toute utilisation";
            this.vLinkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.vLinkLabel1_LinkClicked);
            // 
            // vTextBox1
            // 
            this.vTextBox1.ForceColor = false;
            this.vTextBox1.Location = new System.Drawing.Point(6, 81);
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.Size = new System.Drawing.Size(324, 20);
            this.vTextBox1.SupportTransparency = false;
            this.vTextBox1.TabIndex = 3;
            this.vTextBox1.TextInterieur = "";
            // 
            // vLabel1
            // 
            this.vLabel1.Location = new System.Drawing.Point(3, 55);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(592, 23);
            this.vLabel1.TabIndex = 2;
            this.vLabel1.Text = "Date et heure à prendre en compte pour le début du recalcul  (au format standard)";
            // 
            // vCheckBox2
            // 
            this.vCheckBox2.AutoSize = true;
            this.vCheckBox2.ImageFromIconPack = null;
            this.vCheckBox2.Location = new System.Drawing.Point(3, 26);
            this.vCheckBox2.Name = "vCheckBox2";
            this.vCheckBox2.Size = new System.Drawing.Size(247, 17);
            this.vCheckBox2.TabIndex = 1;
            this.vCheckBox2.Text = "Recalculer les bons de réceptions de transferts";
            this.vCheckBox2.UseVisualStyleBackColor = false;
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.AutoSize = true;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(3, 3);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(182, 17);
            this.vCheckBox1.TabIndex = 0;
            this.vCheckBox1.Text = "Recalculer les retours fournisseur";
            this.vCheckBox1.UseVisualStyleBackColor = false;
            // 
            // ArgsPaTemporel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel1);
            this.Name = "ArgsPaTemporel";
            this.Size = new System.Drawing.Size(660, 467);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private VegaControl.VPanel panel1;
        private VegaControl.VCheckBox vCheckBox1;
        private VegaControl.VCheckBox vCheckBox2;
        private VegaControl.VTextBox vTextBox1;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VLinkLabel vLinkLabel1;
        private VegaControl.VCheckBox vFinExec;
        private VegaControl.VCheckBox vCheckDoublemonnaie;
    }
}

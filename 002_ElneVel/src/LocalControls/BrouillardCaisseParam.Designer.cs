namespace ElneVel.LocalControls
{
    partial class BrouillardCaisseParam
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
            if (disposing && (components != null)) {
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
            this.vCheckBoxDocComptable = new VegaControl.VCheckBox();
            this.vCheckBoxVendeurs = new VegaControl.VCheckBox();
            this.vCheckBoxTotal = new VegaControl.VCheckBox();
            this.vCheckBoxClients = new VegaControl.VCheckBox();
            this.vCheckBoxDetail = new VegaControl.VCheckBox();
            this.vCheckBoxGroupCaisse = new VegaControl.VCheckBox();
            this.vCheckRB = new VegaControl.VCheckBox();
            this.vCheckAAA = new VegaControl.VCheckBox();
            this.vCheckEs = new VegaControl.VCheckBox();
            this.SuspendLayout();
            // 
            // vCheckBoxDocComptable
            // 
            this.vCheckBoxDocComptable.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxDocComptable.Dock = System.Windows.Forms.DockStyle.Top;
            this.vCheckBoxDocComptable.ImageFromIconPack = null;
            this.vCheckBoxDocComptable.Location = new System.Drawing.Point(4, 140);
            this.vCheckBoxDocComptable.Name = "vCheckBoxDocComptable";
            this.vCheckBoxDocComptable.Size = new System.Drawing.Size(389, 20);
            this.vCheckBoxDocComptable.TabIndex = 10;
            this.vCheckBoxDocComptable.Text = "Obtenir le &document comptable";
            this.vCheckBoxDocComptable.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxVendeurs
            // 
            this.vCheckBoxVendeurs.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxVendeurs.Dock = System.Windows.Forms.DockStyle.Top;
            this.vCheckBoxVendeurs.ImageFromIconPack = null;
            this.vCheckBoxVendeurs.Location = new System.Drawing.Point(4, 120);
            this.vCheckBoxVendeurs.Name = "vCheckBoxVendeurs";
            this.vCheckBoxVendeurs.Size = new System.Drawing.Size(389, 20);
            this.vCheckBoxVendeurs.TabIndex = 9;
            this.vCheckBoxVendeurs.Text = "Obtenir un détail par &vendeur";
            this.vCheckBoxVendeurs.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxTotal
            // 
            this.vCheckBoxTotal.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxTotal.Dock = System.Windows.Forms.DockStyle.Top;
            this.vCheckBoxTotal.ImageFromIconPack = null;
            this.vCheckBoxTotal.Location = new System.Drawing.Point(4, 40);
            this.vCheckBoxTotal.Name = "vCheckBoxTotal";
            this.vCheckBoxTotal.Size = new System.Drawing.Size(389, 20);
            this.vCheckBoxTotal.TabIndex = 8;
            this.vCheckBoxTotal.Text = "Obtenir le &Z de caisse au format A4";
            this.vCheckBoxTotal.UseVisualStyleBackColor = true;
            this.vCheckBoxTotal.CheckedChanged += new System.EventHandler(this.vCheckBoxTotal_CheckedChanged);
            // 
            // vCheckBoxClients
            // 
            this.vCheckBoxClients.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxClients.Dock = System.Windows.Forms.DockStyle.Top;
            this.vCheckBoxClients.ImageFromIconPack = null;
            this.vCheckBoxClients.Location = new System.Drawing.Point(4, 20);
            this.vCheckBoxClients.Name = "vCheckBoxClients";
            this.vCheckBoxClients.Size = new System.Drawing.Size(389, 20);
            this.vCheckBoxClients.TabIndex = 7;
            this.vCheckBoxClients.Text = "Faire &apparaître les clients sur le détail des débits";
            this.vCheckBoxClients.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxDetail
            // 
            this.vCheckBoxDetail.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxDetail.Dock = System.Windows.Forms.DockStyle.Top;
            this.vCheckBoxDetail.ImageFromIconPack = null;
            this.vCheckBoxDetail.Location = new System.Drawing.Point(4, 0);
            this.vCheckBoxDetail.Name = "vCheckBoxDetail";
            this.vCheckBoxDetail.Size = new System.Drawing.Size(389, 20);
            this.vCheckBoxDetail.TabIndex = 6;
            this.vCheckBoxDetail.Text = "O&btenir le détail des débits de la caisse";
            this.vCheckBoxDetail.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxGroupCaisse
            // 
            this.vCheckBoxGroupCaisse.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxGroupCaisse.Dock = System.Windows.Forms.DockStyle.Top;
            this.vCheckBoxGroupCaisse.ImageFromIconPack = null;
            this.vCheckBoxGroupCaisse.Location = new System.Drawing.Point(4, 160);
            this.vCheckBoxGroupCaisse.Name = "vCheckBoxGroupCaisse";
            this.vCheckBoxGroupCaisse.Size = new System.Drawing.Size(389, 20);
            this.vCheckBoxGroupCaisse.TabIndex = 11;
            this.vCheckBoxGroupCaisse.Text = "Grouper les caisses sur le doc. comptable";
            this.vCheckBoxGroupCaisse.UseVisualStyleBackColor = true;
            // 
            // vCheckRB
            // 
            this.vCheckRB.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckRB.Dock = System.Windows.Forms.DockStyle.Top;
            this.vCheckRB.ImageFromIconPack = null;
            this.vCheckRB.Location = new System.Drawing.Point(4, 60);
            this.vCheckRB.Name = "vCheckRB";
            this.vCheckRB.Size = new System.Drawing.Size(389, 20);
            this.vCheckRB.TabIndex = 12;
            this.vCheckRB.Text = "Remise en banque sur Z";
            this.vCheckRB.UseVisualStyleBackColor = true;
            this.vCheckRB.CheckedChanged += new System.EventHandler(this.vCheckRB_CheckedChanged);
            // 
            // vCheckAAA
            // 
            this.vCheckAAA.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckAAA.Dock = System.Windows.Forms.DockStyle.Top;
            this.vCheckAAA.ImageFromIconPack = null;
            this.vCheckAAA.Location = new System.Drawing.Point(4, 100);
            this.vCheckAAA.Name = "vCheckAAA";
            this.vCheckAAA.Size = new System.Drawing.Size(389, 20);
            this.vCheckAAA.TabIndex = 13;
            this.vCheckAAA.Text = "Avoir, Acompte et Arrhes émis";
            this.vCheckAAA.UseVisualStyleBackColor = true;
            // 
            // vCheckEs
            // 
            this.vCheckEs.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckEs.Dock = System.Windows.Forms.DockStyle.Top;
            this.vCheckEs.ImageFromIconPack = null;
            this.vCheckEs.Location = new System.Drawing.Point(4, 80);
            this.vCheckEs.Name = "vCheckEs";
            this.vCheckEs.Size = new System.Drawing.Size(389, 20);
            this.vCheckEs.TabIndex = 14;
            this.vCheckEs.Text = "Remise en banque des espèces sur Z";
            this.vCheckEs.UseVisualStyleBackColor = true;
            // 
            // BrouillardCaisseParam
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vCheckBoxGroupCaisse);
            this.Controls.Add(this.vCheckBoxDocComptable);
            this.Controls.Add(this.vCheckBoxVendeurs);
            this.Controls.Add(this.vCheckAAA);
            this.Controls.Add(this.vCheckEs);
            this.Controls.Add(this.vCheckRB);
            this.Controls.Add(this.vCheckBoxTotal);
            this.Controls.Add(this.vCheckBoxClients);
            this.Controls.Add(this.vCheckBoxDetail);
            this.MinimumSize = new System.Drawing.Size(397, 80);
            this.Name = "BrouillardCaisseParam";
            this.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Size = new System.Drawing.Size(397, 190);
            this.ResumeLayout(false);

        }

        #endregion

        private VegaControl.VCheckBox vCheckBoxDocComptable;
        private VegaControl.VCheckBox vCheckBoxVendeurs;
        private VegaControl.VCheckBox vCheckBoxTotal;
        private VegaControl.VCheckBox vCheckBoxClients;
        private VegaControl.VCheckBox vCheckBoxDetail;
        private VegaControl.VCheckBox vCheckBoxGroupCaisse;
        private VegaControl.VCheckBox vCheckRB;
        private VegaControl.VCheckBox vCheckAAA;
        private VegaControl.VCheckBox vCheckEs;
    }
}

namespace ElneVel.LocalControls
{
    partial class BonsEditConfiguration
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private BonsQuickSelector bonsQuickSelector1;
        private BonsEditControl bonsEditControl1;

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

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.bonsQuickSelector1 = new ElneVel.LocalControls.BonsQuickSelector();
            this.bonsEditControl1 = new BonsEditControl();
            this.SuspendLayout();
            // 
            // bonsQuickSelector1
            // 
            this.bonsQuickSelector1.BackColor = System.Drawing.SystemColors.Control;
            this.bonsQuickSelector1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bonsQuickSelector1.Location = new System.Drawing.Point(0, 0);
            this.bonsQuickSelector1.Name = "bonsQuickSelector1";
            this.bonsQuickSelector1.SelectedTypeMvt = piu_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.BonVenteComptoir;
            this.bonsQuickSelector1.Size = new System.Drawing.Size(690, 575);
            this.bonsQuickSelector1.TabIndex = 2;
            // 
            // bonsEditControl1
            // 
            this.bonsEditControl1.BackColor = System.Drawing.SystemColors.Control;
            this.bonsEditControl1.Dock = System.Windows.Forms.DockStyle.Right;
            this.bonsEditControl1.Location = new System.Drawing.Point(690, 0);
            this.bonsEditControl1.Name = "bonsEditControl1";
            this.bonsEditControl1.Size = new System.Drawing.Size(186, 575);
            this.bonsEditControl1.TabIndex = 3;
            // 
            // BonsEditConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bonsQuickSelector1);
            this.Controls.Add(this.bonsEditControl1);
            this.Name = "BonsEditConfiguration";
            this.Size = new System.Drawing.Size(876, 575);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

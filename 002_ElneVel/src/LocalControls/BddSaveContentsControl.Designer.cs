namespace ElneVel.LocalControls
{
    partial class BddSaveContentsControl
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
            this.vPanelBonsFormatList = new VegaControl.VPanel();
            this.vGroupBox2 = new VegaControl.VGroupBox();
            this.vCheckBoxLogs = new VegaControl.VCheckBox();
            this.vCheckBoxPJ = new VegaControl.VCheckBox();
            this.vCheckBoxPhotos = new VegaControl.VCheckBox();
            this.vCheckBoxData = new VegaControl.VCheckBox();
            this.vPanelBonsFormatList.SuspendLayout();
            this.vGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // vPanelBonsFormatList
            // 
            this.vPanelBonsFormatList.AutoScroll = true;
            this.vPanelBonsFormatList.Controls.Add(this.vGroupBox2);
            this.vPanelBonsFormatList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPanelBonsFormatList.Location = new System.Drawing.Point(0, 0);
            this.vPanelBonsFormatList.Name = "vPanelBonsFormatList";
            this.vPanelBonsFormatList.Size = new System.Drawing.Size(322, 75);
            this.vPanelBonsFormatList.TabIndex = 1;
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox2.Controls.Add(this.vCheckBoxLogs);
            this.vGroupBox2.Controls.Add(this.vCheckBoxPJ);
            this.vGroupBox2.Controls.Add(this.vCheckBoxPhotos);
            this.vGroupBox2.Controls.Add(this.vCheckBoxData);
            this.vGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBox2.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(322, 75);
            this.vGroupBox2.TabIndex = 6;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Contenu de la sauvegarde";
            // 
            // vCheckBoxLogs
            // 
            this.vCheckBoxLogs.AutoSize = true;
            this.vCheckBoxLogs.Checked = true;
            this.vCheckBoxLogs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckBoxLogs.ImageFromIconPack = null;
            this.vCheckBoxLogs.Location = new System.Drawing.Point(147, 23);
            this.vCheckBoxLogs.Name = "vCheckBoxLogs";
            this.vCheckBoxLogs.Size = new System.Drawing.Size(69, 17);
            this.vCheckBoxLogs.TabIndex = 4;
            this.vCheckBoxLogs.Text = "Journaux";
            this.vCheckBoxLogs.UseVisualStyleBackColor = false;
            // 
            // vCheckBoxPJ
            // 
            this.vCheckBoxPJ.AutoSize = true;
            this.vCheckBoxPJ.Checked = true;
            this.vCheckBoxPJ.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckBoxPJ.ImageFromIconPack = null;
            this.vCheckBoxPJ.Location = new System.Drawing.Point(147, 46);
            this.vCheckBoxPJ.Name = "vCheckBoxPJ";
            this.vCheckBoxPJ.Size = new System.Drawing.Size(162, 17);
            this.vCheckBoxPJ.TabIndex = 3;
            this.vCheckBoxPJ.Text = "Pièces jointes de messagerie";
            this.vCheckBoxPJ.UseVisualStyleBackColor = false;
            // 
            // vCheckBoxPhotos
            // 
            this.vCheckBoxPhotos.AutoSize = true;
            this.vCheckBoxPhotos.Checked = true;
            this.vCheckBoxPhotos.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckBoxPhotos.ImageFromIconPack = null;
            this.vCheckBoxPhotos.Location = new System.Drawing.Point(18, 46);
            this.vCheckBoxPhotos.Name = "vCheckBoxPhotos";
            this.vCheckBoxPhotos.Size = new System.Drawing.Size(59, 17);
            this.vCheckBoxPhotos.TabIndex = 1;
            this.vCheckBoxPhotos.Text = "Photos";
            this.vCheckBoxPhotos.UseVisualStyleBackColor = false;
            // 
            // vCheckBoxData
            // 
            this.vCheckBoxData.AutoSize = true;
            this.vCheckBoxData.Checked = true;
            this.vCheckBoxData.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckBoxData.ImageFromIconPack = null;
            this.vCheckBoxData.Location = new System.Drawing.Point(18, 23);
            this.vCheckBoxData.Name = "vCheckBoxData";
            this.vCheckBoxData.Size = new System.Drawing.Size(118, 17);
            this.vCheckBoxData.TabIndex = 0;
            this.vCheckBoxData.Text = "Données générales";
            this.vCheckBoxData.UseVisualStyleBackColor = false;
            // 
            // BddSaveContentsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vPanelBonsFormatList);
            this.Name = "BddSaveContentsControl";
            this.Size = new System.Drawing.Size(322, 75);
            this.vPanelBonsFormatList.ResumeLayout(false);
            this.vGroupBox2.ResumeLayout(false);
            this.vGroupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private VegaControl.VPanel vPanelBonsFormatList;
        private VegaControl.VGroupBox vGroupBox2;
        private VegaControl.VCheckBox vCheckBoxLogs;
        private VegaControl.VCheckBox vCheckBoxPJ;
        private VegaControl.VCheckBox vCheckBoxPhotos;
        private VegaControl.VCheckBox vCheckBoxData;
    }
}

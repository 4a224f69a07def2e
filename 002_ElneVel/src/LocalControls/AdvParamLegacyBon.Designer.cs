namespace ElneVel.LocalControls
{
    partial class AdvParamLegacyBon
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vGroupBox2 = new VegaControl.VGroupBox();
            this.vCheckBoxPVS = new VegaControl.VCheckBox();
            this.vCheckBoxCategories = new VegaControl.VCheckBox();
            this.vCheckBoxMSec = new VegaControl.VCheckBox();
            this.vCheckBoxMarque = new VegaControl.VCheckBox();
            this.vCheckBoxFullRFS = new VegaControl.VCheckBox();
            this.vCB_LibCrit = new VegaControl.VCheckBox();
            this.vCB_LibMod = new VegaControl.VCheckBox();
            this.vCB_PAMP = new VegaControl.VCheckBox();
            this.vCB_DateLiv = new VegaControl.VCheckBox();
            this.vCB_PVTTC = new VegaControl.VCheckBox();
            this.vCB_PAHT = new VegaControl.VCheckBox();
            this.vCB_Mult = new VegaControl.VCheckBox();
            this.vCB_PVUHT = new VegaControl.VCheckBox();
            this.vCB_PAUHT = new VegaControl.VCheckBox();
            this.vButtonTemplateCancel = new VegaControl.Templates.VButtonTemplate();
            this.vButtonTemplateOK = new VegaControl.Templates.VButtonTemplate();
            this.vGroupBoxTra = new VegaControl.VGroupBox();
            this.vCheckBoxHT = new VegaControl.VCheckBox();
            this.vGroupBox2.SuspendLayout();
            this.vGroupBoxTra.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox2.Controls.Add(this.vCheckBoxPVS);
            this.vGroupBox2.Controls.Add(this.vCheckBoxCategories);
            this.vGroupBox2.Controls.Add(this.vCheckBoxMSec);
            this.vGroupBox2.Controls.Add(this.vCheckBoxMarque);
            this.vGroupBox2.Controls.Add(this.vCheckBoxFullRFS);
            this.vGroupBox2.Controls.Add(this.vCB_LibCrit);
            this.vGroupBox2.Controls.Add(this.vCB_LibMod);
            this.vGroupBox2.Controls.Add(this.vCB_PAMP);
            this.vGroupBox2.Controls.Add(this.vCB_DateLiv);
            this.vGroupBox2.Controls.Add(this.vCB_PVTTC);
            this.vGroupBox2.Controls.Add(this.vCB_PAHT);
            this.vGroupBox2.Controls.Add(this.vCB_Mult);
            this.vGroupBox2.Controls.Add(this.vCB_PVUHT);
            this.vGroupBox2.Controls.Add(this.vCB_PAUHT);
            this.vGroupBox2.Location = new System.Drawing.Point(12, 12);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(529, 180);
            this.vGroupBox2.TabIndex = 2;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Options d\'éditions de &bons";
            this.vToolTip.SetToolTip(this.vGroupBox2, "");
            // 
            // vCheckBoxPVS
            // 
            this.vCheckBoxPVS.AutoSize = true;
            this.vCheckBoxPVS.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxPVS.ImageFromIconPack = null;
            this.vCheckBoxPVS.Location = new System.Drawing.Point(264, 151);
            this.vCheckBoxPVS.Name = "vCheckBoxPVS";
            this.vCheckBoxPVS.Size = new System.Drawing.Size(218, 17);
            this.vCheckBoxPVS.TabIndex = 13;
            this.vCheckBoxPVS.Text = "Faire figurer le prix promotionnel en cours";
            this.vToolTip.SetToolTip(this.vCheckBoxPVS, "");
            this.vCheckBoxPVS.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxCategories
            // 
            this.vCheckBoxCategories.AutoSize = true;
            this.vCheckBoxCategories.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxCategories.ImageFromIconPack = null;
            this.vCheckBoxCategories.Location = new System.Drawing.Point(264, 65);
            this.vCheckBoxCategories.Name = "vCheckBoxCategories";
            this.vCheckBoxCategories.Size = new System.Drawing.Size(234, 17);
            this.vCheckBoxCategories.TabIndex = 12;
            this.vCheckBoxCategories.Text = "Inclure les libellés des catégories si existants";
            this.vToolTip.SetToolTip(this.vCheckBoxCategories, "");
            this.vCheckBoxCategories.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxMSec
            // 
            this.vCheckBoxMSec.AutoSize = true;
            this.vCheckBoxMSec.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxMSec.ImageFromIconPack = null;
            this.vCheckBoxMSec.Location = new System.Drawing.Point(264, 128);
            this.vCheckBoxMSec.Name = "vCheckBoxMSec";
            this.vCheckBoxMSec.Size = new System.Drawing.Size(239, 17);
            this.vCheckBoxMSec.TabIndex = 11;
            this.vCheckBoxMSec.Text = "Editer les bons dans leur monnaie secondaire";
            this.vToolTip.SetToolTip(this.vCheckBoxMSec, "");
            this.vCheckBoxMSec.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxMarque
            // 
            this.vCheckBoxMarque.AutoSize = true;
            this.vCheckBoxMarque.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxMarque.ImageFromIconPack = null;
            this.vCheckBoxMarque.Location = new System.Drawing.Point(264, 107);
            this.vCheckBoxMarque.Name = "vCheckBoxMarque";
            this.vCheckBoxMarque.Size = new System.Drawing.Size(186, 17);
            this.vCheckBoxMarque.TabIndex = 10;
            this.vCheckBoxMarque.Text = "Inclure les informations de marque";
            this.vToolTip.SetToolTip(this.vCheckBoxMarque, "");
            this.vCheckBoxMarque.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxFullRFS
            // 
            this.vCheckBoxFullRFS.AutoSize = true;
            this.vCheckBoxFullRFS.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxFullRFS.ImageFromIconPack = null;
            this.vCheckBoxFullRFS.Location = new System.Drawing.Point(264, 86);
            this.vCheckBoxFullRFS.Name = "vCheckBoxFullRFS";
            this.vCheckBoxFullRFS.Size = new System.Drawing.Size(213, 17);
            this.vCheckBoxFullRFS.TabIndex = 9;
            this.vCheckBoxFullRFS.Text = "Utiliser le nom complet des sous-familles";
            this.vToolTip.SetToolTip(this.vCheckBoxFullRFS, "");
            this.vCheckBoxFullRFS.UseVisualStyleBackColor = true;
            // 
            // vCB_LibCrit
            // 
            this.vCB_LibCrit.AutoSize = true;
            this.vCB_LibCrit.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_LibCrit.ImageFromIconPack = null;
            this.vCB_LibCrit.Location = new System.Drawing.Point(264, 44);
            this.vCB_LibCrit.Name = "vCB_LibCrit";
            this.vCB_LibCrit.Size = new System.Drawing.Size(241, 17);
            this.vCB_LibCrit.TabIndex = 8;
            this.vCB_LibCrit.Text = "Inclure le libellé critère (déclinaison) si existant";
            this.vToolTip.SetToolTip(this.vCB_LibCrit, "");
            this.vCB_LibCrit.UseVisualStyleBackColor = true;
            // 
            // vCB_LibMod
            // 
            this.vCB_LibMod.AutoSize = true;
            this.vCB_LibMod.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_LibMod.ImageFromIconPack = null;
            this.vCB_LibMod.Location = new System.Drawing.Point(264, 23);
            this.vCB_LibMod.Name = "vCB_LibMod";
            this.vCB_LibMod.Size = new System.Drawing.Size(184, 17);
            this.vCB_LibMod.TabIndex = 7;
            this.vCB_LibMod.Text = "Inclure le libellé modèle si existant";
            this.vToolTip.SetToolTip(this.vCB_LibMod, "");
            this.vCB_LibMod.UseVisualStyleBackColor = true;
            // 
            // vCB_PAMP
            // 
            this.vCB_PAMP.AutoSize = true;
            this.vCB_PAMP.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_PAMP.ImageFromIconPack = null;
            this.vCB_PAMP.Location = new System.Drawing.Point(18, 149);
            this.vCB_PAMP.Name = "vCB_PAMP";
            this.vCB_PAMP.Size = new System.Drawing.Size(226, 17);
            this.vCB_PAMP.TabIndex = 6;
            this.vCB_PAMP.Text = "Considérer le PAMP au lieu du prix d\'achat";
            this.vToolTip.SetToolTip(this.vCB_PAMP, "");
            this.vCB_PAMP.UseVisualStyleBackColor = true;
            // 
            // vCB_DateLiv
            // 
            this.vCB_DateLiv.AutoSize = true;
            this.vCB_DateLiv.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_DateLiv.ImageFromIconPack = null;
            this.vCB_DateLiv.Location = new System.Drawing.Point(18, 128);
            this.vCB_DateLiv.Name = "vCB_DateLiv";
            this.vCB_DateLiv.Size = new System.Drawing.Size(229, 17);
            this.vCB_DateLiv.TabIndex = 5;
            this.vCB_DateLiv.Text = "Présenter la date de livraison prévisionnelle";
            this.vToolTip.SetToolTip(this.vCB_DateLiv, "");
            this.vCB_DateLiv.UseVisualStyleBackColor = true;
            // 
            // vCB_PVTTC
            // 
            this.vCB_PVTTC.AutoSize = true;
            this.vCB_PVTTC.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_PVTTC.ImageFromIconPack = null;
            this.vCB_PVTTC.Location = new System.Drawing.Point(18, 107);
            this.vCB_PVTTC.Name = "vCB_PVTTC";
            this.vCB_PVTTC.Size = new System.Drawing.Size(212, 17);
            this.vCB_PVTTC.TabIndex = 4;
            this.vCB_PVTTC.Text = "Afficher le total théorique de vente TTC";
            this.vToolTip.SetToolTip(this.vCB_PVTTC, "");
            this.vCB_PVTTC.UseVisualStyleBackColor = true;
            // 
            // vCB_PAHT
            // 
            this.vCB_PAHT.AutoSize = true;
            this.vCB_PAHT.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_PAHT.ImageFromIconPack = null;
            this.vCB_PAHT.Location = new System.Drawing.Point(18, 86);
            this.vCB_PAHT.Name = "vCB_PAHT";
            this.vCB_PAHT.Size = new System.Drawing.Size(171, 17);
            this.vCB_PAHT.TabIndex = 3;
            this.vCB_PAHT.Text = "Afficher le prix d\'achat HT total";
            this.vToolTip.SetToolTip(this.vCB_PAHT, "");
            this.vCB_PAHT.UseVisualStyleBackColor = true;
            // 
            // vCB_Mult
            // 
            this.vCB_Mult.AutoSize = true;
            this.vCB_Mult.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_Mult.ImageFromIconPack = null;
            this.vCB_Mult.Location = new System.Drawing.Point(18, 65);
            this.vCB_Mult.Name = "vCB_Mult";
            this.vCB_Mult.Size = new System.Drawing.Size(187, 17);
            this.vCB_Mult.TabIndex = 2;
            this.vCB_Mult.Text = "Présenter le multiplicateur pratiqué";
            this.vToolTip.SetToolTip(this.vCB_Mult, "");
            this.vCB_Mult.UseVisualStyleBackColor = true;
            // 
            // vCB_PVUHT
            // 
            this.vCB_PVUHT.AutoSize = true;
            this.vCB_PVUHT.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_PVUHT.ImageFromIconPack = null;
            this.vCB_PVUHT.Location = new System.Drawing.Point(18, 44);
            this.vCB_PVUHT.Name = "vCB_PVUHT";
            this.vCB_PVUHT.Size = new System.Drawing.Size(198, 17);
            this.vCB_PVUHT.TabIndex = 1;
            this.vCB_PVUHT.Text = "Afficher le prix de vente TTC unitaire";
            this.vToolTip.SetToolTip(this.vCB_PVUHT, "");
            this.vCB_PVUHT.UseVisualStyleBackColor = true;
            // 
            // vCB_PAUHT
            // 
            this.vCB_PAUHT.AutoSize = true;
            this.vCB_PAUHT.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_PAUHT.ImageFromIconPack = null;
            this.vCB_PAUHT.Location = new System.Drawing.Point(18, 23);
            this.vCB_PAUHT.Name = "vCB_PAUHT";
            this.vCB_PAUHT.Size = new System.Drawing.Size(185, 17);
            this.vCB_PAUHT.TabIndex = 0;
            this.vCB_PAUHT.Text = "Afficher le prix d\'achat HT unitaire";
            this.vToolTip.SetToolTip(this.vCB_PAUHT, "");
            this.vCB_PAUHT.UseVisualStyleBackColor = true;
            // 
            // vButtonTemplateCancel
            // 
            this.vButtonTemplateCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplateCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            this.vButtonTemplateCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonTemplateCancel.IconSize = 32;
            this.vButtonTemplateCancel.Image = null;
            this.vButtonTemplateCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateCancel.ImageFromIconPack = "Annuler";
            this.vButtonTemplateCancel.Location = new System.Drawing.Point(466, 255);
            this.vButtonTemplateCancel.MultiLineLabel = true;
            this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
            this.vButtonTemplateCancel.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateCancel.TabIndex = 3;
            this.vButtonTemplateCancel.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
            this.vButtonTemplateCancel.Click += new System.EventHandler(this.vButtonTemplate1_Click);
            // 
            // vButtonTemplateOK
            // 
            this.vButtonTemplateOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplateOK.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Valider;
            this.vButtonTemplateOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vButtonTemplateOK.IconSize = 32;
            this.vButtonTemplateOK.Image = null;
            this.vButtonTemplateOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateOK.ImageFromIconPack = "Ok";
            this.vButtonTemplateOK.Location = new System.Drawing.Point(385, 255);
            this.vButtonTemplateOK.MultiLineLabel = true;
            this.vButtonTemplateOK.Name = "vButtonTemplateOK";
            this.vButtonTemplateOK.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateOK.TabIndex = 4;
            this.vButtonTemplateOK.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vButtonTemplateOK, "Valide les modifications et ferme la fenêtre");
            this.vButtonTemplateOK.UseVisualStyleBackColor = true;
            this.vButtonTemplateOK.Click += new System.EventHandler(this.vButtonTemplateOK_Click);
            // 
            // vGroupBoxTra
            // 
            this.vGroupBoxTra.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxTra.Controls.Add(this.vCheckBoxHT);
            this.vGroupBoxTra.Location = new System.Drawing.Point(12, 198);
            this.vGroupBoxTra.Name = "vGroupBoxTra";
            this.vGroupBoxTra.Size = new System.Drawing.Size(529, 47);
            this.vGroupBoxTra.TabIndex = 7;
            this.vGroupBoxTra.TabStop = false;
            this.vGroupBoxTra.Text = "Options relatives aux transferts";
            this.vToolTip.SetToolTip(this.vGroupBoxTra, "");
            // 
            // vCheckBoxHT
            // 
            this.vCheckBoxHT.AutoSize = true;
            this.vCheckBoxHT.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxHT.ImageFromIconPack = null;
            this.vCheckBoxHT.Location = new System.Drawing.Point(19, 19);
            this.vCheckBoxHT.Name = "vCheckBoxHT";
            this.vCheckBoxHT.Size = new System.Drawing.Size(217, 17);
            this.vCheckBoxHT.TabIndex = 0;
            this.vCheckBoxHT.Text = "Considérer les prix de vente en hors-taxe";
            this.vToolTip.SetToolTip(this.vCheckBoxHT, "");
            this.vCheckBoxHT.UseVisualStyleBackColor = true;
            // 
            // AdvParamLegacyBon
            // 
            this.AcceptButton = this.vButtonTemplateOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vButtonTemplateCancel;
            this.ClientSize = new System.Drawing.Size(553, 290);
            this.Controls.Add(this.vGroupBoxTra);
            this.Controls.Add(this.vButtonTemplateOK);
            this.Controls.Add(this.vButtonTemplateCancel);
            this.Controls.Add(this.vGroupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvParamLegacyBon";
            this.Text = "Paramétrage avançé des bons";
            this.vToolTip.SetToolTip(this, "");
            this.Load += new System.EventHandler(this.AdvParamLegacyBon_Load);
            this.vGroupBox2.ResumeLayout(false);
            this.vGroupBox2.PerformLayout();
            this.vGroupBoxTra.ResumeLayout(false);
            this.vGroupBoxTra.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private VegaControl.VGroupBox vGroupBox2;
        private VegaControl.VCheckBox vCheckBoxPVS;
        private VegaControl.VCheckBox vCheckBoxCategories;
        private VegaControl.VCheckBox vCheckBoxMSec;
        private VegaControl.VCheckBox vCheckBoxMarque;
        private VegaControl.VCheckBox vCheckBoxFullRFS;
        private VegaControl.VCheckBox vCB_LibCrit;
        private VegaControl.VCheckBox vCB_LibMod;
        private VegaControl.VCheckBox vCB_PAMP;
        private VegaControl.VCheckBox vCB_DateLiv;
        private VegaControl.VCheckBox vCB_PVTTC;
        private VegaControl.VCheckBox vCB_PAHT;
        private VegaControl.VCheckBox vCB_Mult;
        private VegaControl.VCheckBox vCB_PVUHT;
        private VegaControl.VCheckBox vCB_PAUHT;
        private VegaControl.Templates.VButtonTemplate vButtonTemplateCancel;
        private VegaControl.Templates.VButtonTemplate vButtonTemplateOK;
        private VegaControl.VGroupBox vGroupBoxTra;
        private VegaControl.VCheckBox vCheckBoxHT;
    }
}

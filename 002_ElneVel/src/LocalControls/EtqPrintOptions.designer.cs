namespace ElneVel.LocalControls {
    partial class EtqPrintOptions {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EtqPrintOptions));
            this.vCheckBoxSP = new VegaControl.VCheckBox();
            this.vCheckBoxNCB = new VegaControl.VCheckBox();
            this.vCheckBoxSwapMoney = new VegaControl.VCheckBox();
            this.vCheckBoxSecondPrix = new VegaControl.VCheckBox();
            this.vCheckBoxEI = new VegaControl.VCheckBox();
            this.vCheckBoxCutMarque = new VegaControl.VCheckBox();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.vGroupBox2 = new VegaControl.VGroupBox();
            this.vCheckBoxEI2 = new VegaControl.VCheckBox();
            this.vCheckBoxSoldePromo = new VegaControl.VCheckBox();
            this.vCheckBoxPagination = new VegaControl.VCheckBox();
            this.vCheckBoxMag = new VegaControl.VCheckBox();
            this.ControlListTriEtiq = new AvControl.ControlList();
            this.vButtonTemplateOK = new VegaControl.Templates.VButtonTemplate();
            this.vButtonTemplateCancel = new VegaControl.Templates.VButtonTemplate();
            this.vGroupBoxPrepa = new VegaControl.VGroupBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.vTextBox1 = new VegaControl.VTextBox();
            this.vCheckBoxSendTo = new VegaControl.VCheckBox();
            this.avRechFileSendToMag = new AvTextBox.AvRechFile();
            this.vGroupBox1.SuspendLayout();
            this.vGroupBoxPrepa.SuspendLayout();
            this.SuspendLayout();
            // 
            // vCheckBoxSP
            // 
            this.vCheckBoxSP.AutoSize = true;
            this.vCheckBoxSP.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxSP.ImageFromIconPack = null;
            this.vCheckBoxSP.Location = new System.Drawing.Point(159, 19);
            this.vCheckBoxSP.Name = "vCheckBoxSP";
            this.vCheckBoxSP.Size = new System.Drawing.Size(105, 17);
            this.vCheckBoxSP.TabIndex = 29;
            this.vCheckBoxSP.Text = "Sauter une page";
            this.vToolTip.SetToolTip(this.vCheckBoxSP, "Sauter une page avant chaque étiquette intercalaire");
            this.vCheckBoxSP.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxNCB
            // 
            this.vCheckBoxNCB.AutoSize = true;
            this.vCheckBoxNCB.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxNCB.ImageFromIconPack = null;
            this.vCheckBoxNCB.Location = new System.Drawing.Point(6, 154);
            this.vCheckBoxNCB.Name = "vCheckBoxNCB";
            this.vCheckBoxNCB.Size = new System.Drawing.Size(169, 17);
            this.vCheckBoxNCB.TabIndex = 24;
            this.vCheckBoxNCB.Text = "Ne pas éditer les codes barres";
            this.vToolTip.SetToolTip(this.vCheckBoxNCB, "");
            this.vCheckBoxNCB.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxSwapMoney
            // 
            this.vCheckBoxSwapMoney.AutoSize = true;
            this.vCheckBoxSwapMoney.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxSwapMoney.ImageFromIconPack = null;
            this.vCheckBoxSwapMoney.Location = new System.Drawing.Point(6, 132);
            this.vCheckBoxSwapMoney.Name = "vCheckBoxSwapMoney";
            this.vCheckBoxSwapMoney.Size = new System.Drawing.Size(134, 17);
            this.vCheckBoxSwapMoney.TabIndex = 23;
            this.vCheckBoxSwapMoney.Text = "Intervertir les monnaies";
            this.vToolTip.SetToolTip(this.vCheckBoxSwapMoney, "");
            this.vCheckBoxSwapMoney.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxSecondPrix
            // 
            this.vCheckBoxSecondPrix.AutoSize = true;
            this.vCheckBoxSecondPrix.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxSecondPrix.ImageFromIconPack = null;
            this.vCheckBoxSecondPrix.Location = new System.Drawing.Point(6, 111);
            this.vCheckBoxSecondPrix.Name = "vCheckBoxSecondPrix";
            this.vCheckBoxSecondPrix.Size = new System.Drawing.Size(181, 17);
            this.vCheckBoxSecondPrix.TabIndex = 22;
            this.vCheckBoxSecondPrix.Text = "Pas de second prix sur l\'étiquette";
            this.vToolTip.SetToolTip(this.vCheckBoxSecondPrix, "");
            this.vCheckBoxSecondPrix.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxEI
            // 
            this.vCheckBoxEI.AutoSize = true;
            this.vCheckBoxEI.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxEI.ImageFromIconPack = null;
            this.vCheckBoxEI.Location = new System.Drawing.Point(6, 88);
            this.vCheckBoxEI.Name = "vCheckBoxEI";
            this.vCheckBoxEI.Size = new System.Drawing.Size(153, 17);
            this.vCheckBoxEI.TabIndex = 21;
            this.vCheckBoxEI.Text = "Sortir dans l\'ordre des bons";
            this.vToolTip.SetToolTip(this.vCheckBoxEI, "");
            this.vCheckBoxEI.UseVisualStyleBackColor = true;
            this.vCheckBoxEI.CheckedChanged += new System.EventHandler(this.vCheckBoxEI_CheckedChanged);
            // 
            // vCheckBoxCutMarque
            // 
            this.vCheckBoxCutMarque.AutoSize = true;
            this.vCheckBoxCutMarque.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxCutMarque.ImageFromIconPack = null;
            this.vCheckBoxCutMarque.Location = new System.Drawing.Point(6, 42);
            this.vCheckBoxCutMarque.Name = "vCheckBoxCutMarque";
            this.vCheckBoxCutMarque.Size = new System.Drawing.Size(182, 17);
            this.vCheckBoxCutMarque.TabIndex = 30;
            this.vCheckBoxCutMarque.Text = "Générer une planche par marque";
            this.vToolTip.SetToolTip(this.vCheckBoxCutMarque, "");
            this.vCheckBoxCutMarque.UseVisualStyleBackColor = true;
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vGroupBox2);
            this.vGroupBox1.Controls.Add(this.vCheckBoxEI2);
            this.vGroupBox1.Controls.Add(this.vCheckBoxSoldePromo);
            this.vGroupBox1.Controls.Add(this.vCheckBoxPagination);
            this.vGroupBox1.Controls.Add(this.vCheckBoxMag);
            this.vGroupBox1.Controls.Add(this.vCheckBoxSP);
            this.vGroupBox1.Controls.Add(this.vCheckBoxCutMarque);
            this.vGroupBox1.Controls.Add(this.vCheckBoxEI);
            this.vGroupBox1.Controls.Add(this.vCheckBoxSecondPrix);
            this.vGroupBox1.Controls.Add(this.vCheckBoxSwapMoney);
            this.vGroupBox1.Controls.Add(this.vCheckBoxNCB);
            this.vGroupBox1.Location = new System.Drawing.Point(12, 12);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(417, 225);
            this.vGroupBox1.TabIndex = 31;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Options générales";
            this.vToolTip.SetToolTip(this.vGroupBox1, "");
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox2.Location = new System.Drawing.Point(198, 42);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(213, 70);
            this.vGroupBox2.TabIndex = 36;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Options spécifiques d\'impression";
            this.vToolTip.SetToolTip(this.vGroupBox2, "");
            this.vGroupBox2.Visible = false;
            // 
            // vCheckBoxEI2
            // 
            this.vCheckBoxEI2.AutoSize = true;
            this.vCheckBoxEI2.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxEI2.ImageFromIconPack = null;
            this.vCheckBoxEI2.Location = new System.Drawing.Point(6, 19);
            this.vCheckBoxEI2.Name = "vCheckBoxEI2";
            this.vCheckBoxEI2.Size = new System.Drawing.Size(132, 17);
            this.vCheckBoxEI2.TabIndex = 34;
            this.vCheckBoxEI2.Text = "Etiquettes intercalaires";
            this.vToolTip.SetToolTip(this.vCheckBoxEI2, "");
            this.vCheckBoxEI2.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxSoldePromo
            // 
            this.vCheckBoxSoldePromo.AutoSize = true;
            this.vCheckBoxSoldePromo.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxSoldePromo.ImageFromIconPack = null;
            this.vCheckBoxSoldePromo.Location = new System.Drawing.Point(6, 200);
            this.vCheckBoxSoldePromo.Name = "vCheckBoxSoldePromo";
            this.vCheckBoxSoldePromo.Size = new System.Drawing.Size(303, 17);
            this.vCheckBoxSoldePromo.TabIndex = 33;
            this.vCheckBoxSoldePromo.Text = "Sortir les étiquettes de soldes/promotions lorsque pertinent ";
            this.vToolTip.SetToolTip(this.vCheckBoxSoldePromo, "");
            this.vCheckBoxSoldePromo.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxPagination
            // 
            this.vCheckBoxPagination.AutoSize = true;
            this.vCheckBoxPagination.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxPagination.ImageFromIconPack = null;
            this.vCheckBoxPagination.Location = new System.Drawing.Point(6, 177);
            this.vCheckBoxPagination.Name = "vCheckBoxPagination";
            this.vCheckBoxPagination.Size = new System.Drawing.Size(223, 17);
            this.vCheckBoxPagination.TabIndex = 32;
            this.vCheckBoxPagination.Text = "Faire figurer la pagination sur les planches";
            this.vToolTip.SetToolTip(this.vCheckBoxPagination, "");
            this.vCheckBoxPagination.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxMag
            // 
            this.vCheckBoxMag.AutoSize = true;
            this.vCheckBoxMag.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxMag.ImageFromIconPack = null;
            this.vCheckBoxMag.Location = new System.Drawing.Point(6, 65);
            this.vCheckBoxMag.Name = "vCheckBoxMag";
            this.vCheckBoxMag.Size = new System.Drawing.Size(186, 17);
            this.vCheckBoxMag.TabIndex = 31;
            this.vCheckBoxMag.Text = "Générer une planche par magasin";
            this.vToolTip.SetToolTip(this.vCheckBoxMag, "");
            this.vCheckBoxMag.UseVisualStyleBackColor = true;
            // 
            // ControlListTriEtiq
            // 
            this.ControlListTriEtiq.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ControlListTriEtiq.BackColor = System.Drawing.SystemColors.Control;
            this.ControlListTriEtiq.Location = new System.Drawing.Point(435, 12);
            this.ControlListTriEtiq.MinimumSize = new System.Drawing.Size(0, 104);
            this.ControlListTriEtiq.Name = "ControlListTriEtiq";
            this.ControlListTriEtiq.Order = ((System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<object, bool>>)(resources.GetObject("ControlListTriEtiq.Order")));
            this.ControlListTriEtiq.RawValue = new object[0];
            this.ControlListTriEtiq.Size = new System.Drawing.Size(207, 485);
            this.ControlListTriEtiq.TabIndex = 32;
            this.ControlListTriEtiq.Title = "Tri des étiquettes";
            this.vToolTip.SetToolTip(this.ControlListTriEtiq, "");
            this.ControlListTriEtiq.Value = "";
            // 
            // vButtonTemplateOK
            // 
            this.vButtonTemplateOK.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Valider;
            this.vButtonTemplateOK.Location = new System.Drawing.Point(486, 503);
            this.vButtonTemplateOK.Name = "vButtonTemplateOK";
            this.vButtonTemplateOK.TabIndex = 33;
            this.vToolTip.SetToolTip(this.vButtonTemplateOK, "Applique toutes les modifications sans fermer la fenêtre");
            this.vButtonTemplateOK.UseVisualStyleBackColor = true;
            this.vButtonTemplateOK.Click += new System.EventHandler(this.vButtonTemplateOK_Click);
            // 
            // vButtonTemplateCancel
            // 
            this.vButtonTemplateCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Cancel;
            this.vButtonTemplateCancel.Location = new System.Drawing.Point(567, 503);
            this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
            this.vButtonTemplateCancel.TabIndex = 34;
            this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
            this.vButtonTemplateCancel.Click += new System.EventHandler(this.vButtonTemplateCancel_Click);
            // 
            // vGroupBoxPrepa
            // 
            this.vGroupBoxPrepa.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxPrepa.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxPrepa.Controls.Add(this.vLabel1);
            this.vGroupBoxPrepa.Controls.Add(this.vTextBox1);
            this.vGroupBoxPrepa.Controls.Add(this.vCheckBoxSendTo);
            this.vGroupBoxPrepa.Controls.Add(this.avRechFileSendToMag);
            this.vGroupBoxPrepa.Location = new System.Drawing.Point(12, 243);
            this.vGroupBoxPrepa.Name = "vGroupBoxPrepa";
            this.vGroupBoxPrepa.Size = new System.Drawing.Size(417, 254);
            this.vGroupBoxPrepa.TabIndex = 35;
            this.vGroupBoxPrepa.TabStop = false;
            this.vGroupBoxPrepa.Text = "Options de préparation";
            this.vToolTip.SetToolTip(this.vGroupBoxPrepa, "");
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(63)))), ((int)(((byte)(105)))));
            this.vLabel1.Location = new System.Drawing.Point(6, 75);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(210, 13);
            this.vLabel1.TabIndex = 3;
            this.vLabel1.Text = "Message à envoyer avec les préparations :";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vTextBox1
            // 
            this.vTextBox1.AcceptsReturn = true;
            this.vTextBox1.AcceptsTab = true;
            this.vTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBox1.ForceColor = false;
            this.vTextBox1.Location = new System.Drawing.Point(33, 91);
            this.vTextBox1.Multiline = true;
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.Size = new System.Drawing.Size(378, 157);
            this.vTextBox1.SupportTransparency = false;
            this.vTextBox1.TabIndex = 2;
            this.vTextBox1.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBox1, "");
            // 
            // vCheckBoxSendTo
            // 
            this.vCheckBoxSendTo.AutoSize = true;
            this.vCheckBoxSendTo.BackColor = System.Drawing.Color.Transparent;
            this.vCheckBoxSendTo.ImageFromIconPack = null;
            this.vCheckBoxSendTo.Location = new System.Drawing.Point(9, 21);
            this.vCheckBoxSendTo.Name = "vCheckBoxSendTo";
            this.vCheckBoxSendTo.Size = new System.Drawing.Size(239, 17);
            this.vCheckBoxSendTo.TabIndex = 1;
            this.vCheckBoxSendTo.Text = "Envoyer la préparation à un magasin unique :";
            this.vToolTip.SetToolTip(this.vCheckBoxSendTo, "");
            this.vCheckBoxSendTo.UseVisualStyleBackColor = false;
            this.vCheckBoxSendTo.CheckedChanged += new System.EventHandler(this.vCheckBoxSendTo_CheckedChanged);
            // 
            // avRechFileSendToMag
            // 
            this.avRechFileSendToMag.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avRechFileSendToMag.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFileSendToMag.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFileSendToMag.IgnoreRef = "";
            this.avRechFileSendToMag.Location = new System.Drawing.Point(33, 42);
            this.avRechFileSendToMag.MaxLength = 32767;
            this.avRechFileSendToMag.Name = "avRechFileSendToMag";
            this.avRechFileSendToMag.Size = new System.Drawing.Size(378, 23);
            this.avRechFileSendToMag.TabIndex = 0;
            this.avRechFileSendToMag.TableToUse = AvTextBox.AvRechFile.table.MAGASIN;
            this.vToolTip.SetToolTip(this.avRechFileSendToMag, "");
            // 
            // EtqPrintOptions
            // 
            this.AcceptButton = this.vButtonTemplateOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vButtonTemplateCancel;
            this.ClientSize = new System.Drawing.Size(654, 538);
            this.Controls.Add(this.vGroupBoxPrepa);
            this.Controls.Add(this.vButtonTemplateCancel);
            this.Controls.Add(this.vButtonTemplateOK);
            this.Controls.Add(this.ControlListTriEtiq);
            this.Controls.Add(this.vGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(670, 577);
            this.Name = "EtqPrintOptions";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options d\'édition des étiquettes";
            this.vToolTip.SetToolTip(this, "");
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.vGroupBoxPrepa.ResumeLayout(false);
            this.vGroupBoxPrepa.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private VegaControl.VCheckBox vCheckBoxSP;
        private VegaControl.VCheckBox vCheckBoxNCB;
        private VegaControl.VCheckBox vCheckBoxSwapMoney;
        private VegaControl.VCheckBox vCheckBoxSecondPrix;
        private VegaControl.VCheckBox vCheckBoxEI;
        private VegaControl.VCheckBox vCheckBoxCutMarque;
        private VegaControl.VGroupBox vGroupBox1;
        private AvControl.ControlList ControlListTriEtiq;
        private VegaControl.Templates.VButtonTemplate vButtonTemplateOK;
        private VegaControl.Templates.VButtonTemplate vButtonTemplateCancel;
        private VegaControl.VGroupBox vGroupBoxPrepa;
        private VegaControl.VCheckBox vCheckBoxSendTo;
        private AvTextBox.AvRechFile avRechFileSendToMag;
        private VegaControl.VGroupBox vGroupBox2;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VTextBox vTextBox1;
        private VegaControl.VCheckBox vCheckBoxMag;
        private VegaControl.VCheckBox vCheckBoxSoldePromo;
        private VegaControl.VCheckBox vCheckBoxPagination;
        private VegaControl.VCheckBox vCheckBoxEI2;
    }
}

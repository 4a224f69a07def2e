namespace ElneVel.LocalControls
{
    partial class BalanceClientsArgsDesigner
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private VegaControl.Templates.VExplainations vExplainations1;
        private VegaControl.VGroupBox vGroupBox1;
        private VegaControl.VCheckBox vCheckBoxSoldeNul;
        private VegaControl.VGroupBox vGroupBox2;
        private VegaControl.VCheckBox vCheckBoxSoldeCrediteur;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VCheckBox vCheckBoxSoldeZero;
        private VegaControl.VCheckBox vCheckBoxCouleur;
        private VegaControl.VComboBox vComboBoxLib;
        private VegaControl.AvComboBoxEnum avComboBoxEnumSort;
        private ExtractionWindow.FiltersControl filtersControl1;
        private ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent1;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BalanceClientsArgsDesigner));
            this.vExplainations1 = new VegaControl.Templates.VExplainations();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.filtersControl1 = new ExtractionWindow.FiltersControl();
            this.frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
            this.vCheckBoxSoldeCrediteur = new VegaControl.VCheckBox();
            this.vCheckBoxSoldeNul = new VegaControl.VCheckBox();
            this.vGroupBox2 = new VegaControl.VGroupBox();
            this.vComboBoxLib = new VegaControl.VComboBox();
            this.avComboBoxEnumSort = new VegaControl.AvComboBoxEnum();
            this.vLabel2 = new VegaControl.VLabel();
            this.vLabel1 = new VegaControl.VLabel();
            this.vCheckBoxSoldeZero = new VegaControl.VCheckBox();
            this.vCheckBoxCouleur = new VegaControl.VCheckBox();
            this.vGroupBox1.SuspendLayout();
            this.vGroupBox2.SuspendLayout();
            this.SuspendLayout();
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
            this.vExplainations1.Location = new System.Drawing.Point(3, 0);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(550, 46);
            this.vExplainations1.TabIndex = 0;
            this.vExplainations1.Text = resources.GetString("vExplainations1.Text");
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.filtersControl1);
            this.vGroupBox1.Controls.Add(this.vCheckBoxSoldeCrediteur);
            this.vGroupBox1.Controls.Add(this.vCheckBoxSoldeNul);
            this.vGroupBox1.Location = new System.Drawing.Point(6, 49);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(544, 295);
            this.vGroupBox1.TabIndex = 1;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Choix des filtres";
            // 
            // filtersControl1
            // 
            this.filtersControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.filtersControl1.BackColor = System.Drawing.SystemColors.Control;
            this.filtersControl1.ExtractComponent = this.frontEndFilterComponent1;
            this.filtersControl1.Location = new System.Drawing.Point(6, 19);
            this.filtersControl1.MinimumSize = new System.Drawing.Size(507, 205);
            this.filtersControl1.Name = "filtersControl1";
            this.filtersControl1.Size = new System.Drawing.Size(532, 247);
            this.filtersControl1.TabIndex = 0;
            // 
            // frontEndFilterComponent1
            // 
            this.frontEndFilterComponent1.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.IncludeBoth;
            this.frontEndFilterComponent1.Name_OwnedFilter = "";
            this.frontEndFilterComponent1.No_OwnedFilter = "";
            this.frontEndFilterComponent1.XMLFilter = "";
            // 
            // vCheckBoxSoldeCrediteur
            // 
            this.vCheckBoxSoldeCrediteur.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vCheckBoxSoldeCrediteur.AutoSize = true;
            this.vCheckBoxSoldeCrediteur.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxSoldeCrediteur.ImageFromIconPack = null;
            this.vCheckBoxSoldeCrediteur.Location = new System.Drawing.Point(168, 272);
            this.vCheckBoxSoldeCrediteur.Name = "vCheckBoxSoldeCrediteur";
            this.vCheckBoxSoldeCrediteur.Size = new System.Drawing.Size(156, 17);
            this.vCheckBoxSoldeCrediteur.TabIndex = 2;
            this.vCheckBoxSoldeCrediteur.Text = "Clients avec solde créditeur";
            this.vCheckBoxSoldeCrediteur.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxSoldeNul
            // 
            this.vCheckBoxSoldeNul.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vCheckBoxSoldeNul.AutoSize = true;
            this.vCheckBoxSoldeNul.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxSoldeNul.ImageFromIconPack = null;
            this.vCheckBoxSoldeNul.Location = new System.Drawing.Point(6, 272);
            this.vCheckBoxSoldeNul.Name = "vCheckBoxSoldeNul";
            this.vCheckBoxSoldeNul.Size = new System.Drawing.Size(129, 17);
            this.vCheckBoxSoldeNul.TabIndex = 1;
            this.vCheckBoxSoldeNul.Text = "Clients avec solde nul";
            this.vCheckBoxSoldeNul.UseVisualStyleBackColor = true;
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox2.Controls.Add(this.vComboBoxLib);
            this.vGroupBox2.Controls.Add(this.avComboBoxEnumSort);
            this.vGroupBox2.Controls.Add(this.vLabel2);
            this.vGroupBox2.Controls.Add(this.vLabel1);
            this.vGroupBox2.Controls.Add(this.vCheckBoxSoldeZero);
            this.vGroupBox2.Controls.Add(this.vCheckBoxCouleur);
            this.vGroupBox2.Location = new System.Drawing.Point(6, 350);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(544, 95);
            this.vGroupBox2.TabIndex = 2;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Options de présentation";
            // 
            // vComboBoxLib
            // 
            this.vComboBoxLib.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vComboBoxLib.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBoxLib.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxLib.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxLib.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxLib.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxLib.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxLib.FormattingEnabled = true;
            this.vComboBoxLib.Location = new System.Drawing.Point(239, 59);
            this.vComboBoxLib.Name = "vComboBoxLib";
            this.vComboBoxLib.Size = new System.Drawing.Size(287, 21);
            this.vComboBoxLib.TabIndex = 5;
            // 
            // avComboBoxEnumSort
            // 
            this.avComboBoxEnumSort.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnumSort.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumSort.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumSort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnumSort.DropDownWidth = 153;
            this.avComboBoxEnumSort.Enumeration = "EditionsSpec.BalanceClients.BalanceClientsSorts";
            this.avComboBoxEnumSort.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumSort.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumSort.FormattingEnabled = true;
            this.avComboBoxEnumSort.Location = new System.Drawing.Point(15, 59);
            this.avComboBoxEnumSort.Name = "avComboBoxEnumSort";
            this.avComboBoxEnumSort.Size = new System.Drawing.Size(198, 21);
            this.avComboBoxEnumSort.TabIndex = 3;
            // 
            // vLabel2
            // 
            this.vLabel2.AutoSize = true;
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(236, 43);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(96, 13);
            this.vLabel2.TabIndex = 4;
            this.vLabel2.Text = "Libellé des clients :";
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(12, 43);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(104, 13);
            this.vLabel1.TabIndex = 2;
            this.vLabel1.Text = "Trier la balance par :";
            // 
            // vCheckBoxSoldeZero
            // 
            this.vCheckBoxSoldeZero.AutoSize = true;
            this.vCheckBoxSoldeZero.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxSoldeZero.ImageFromIconPack = null;
            this.vCheckBoxSoldeZero.Location = new System.Drawing.Point(239, 19);
            this.vCheckBoxSoldeZero.Name = "vCheckBoxSoldeZero";
            this.vCheckBoxSoldeZero.Size = new System.Drawing.Size(237, 17);
            this.vCheckBoxSoldeZero.TabIndex = 1;
            this.vCheckBoxSoldeZero.Text = "Toujours mentionner les soldes, même si nuls";
            this.vCheckBoxSoldeZero.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxCouleur
            // 
            this.vCheckBoxCouleur.AutoSize = true;
            this.vCheckBoxCouleur.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxCouleur.ImageFromIconPack = null;
            this.vCheckBoxCouleur.Location = new System.Drawing.Point(15, 19);
            this.vCheckBoxCouleur.Name = "vCheckBoxCouleur";
            this.vCheckBoxCouleur.Size = new System.Drawing.Size(198, 17);
            this.vCheckBoxCouleur.TabIndex = 0;
            this.vCheckBoxCouleur.Text = "Clients avec solde débiteur en rouge";
            this.vCheckBoxCouleur.UseVisualStyleBackColor = true;
            // 
            // BalanceClientsArgsDesigner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vGroupBox2);
            this.Controls.Add(this.vGroupBox1);
            this.Controls.Add(this.vExplainations1);
            this.MinimumSize = new System.Drawing.Size(553, 448);
            this.Name = "BalanceClientsArgsDesigner";
            this.Size = new System.Drawing.Size(553, 448);
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.vGroupBox2.ResumeLayout(false);
            this.vGroupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

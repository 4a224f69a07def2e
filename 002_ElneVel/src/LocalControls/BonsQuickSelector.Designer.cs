namespace ElneVel.LocalControls
{
    partial class BonsQuickSelector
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

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vPanel2 = new VegaControl.VPanel();
            this.vGroupBox2 = new VegaControl.VGroupBox();
            this.avCollection1 = new AvTextBox.AvCollection();
            this.avMultiMag1 = new AvControl.AvMultiMag();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.avDate2 = new ObnoTor.AvDate();
            this.avDate1 = new ObnoTor.AvDate();
            this.vLabel3 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.filtreBouton1 = new ExtractionWindow.FiltreBouton();
            this.frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
            this.vRadioButton3 = new VegaControl.VRadioButton();
            this.vRadioButton2 = new VegaControl.VRadioButton();
            this.vLabel1 = new VegaControl.VLabel();
            this.browseBonMvtType1 = new AvControl.BrowseBonMvtType();
            this.vPanel2.SuspendLayout();
            this.vGroupBox2.SuspendLayout();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vPanel2
            // 
            this.vPanel2.Controls.Add(this.vGroupBox2);
            this.vPanel2.Controls.Add(this.vGroupBox1);
            this.vPanel2.Controls.Add(this.filtreBouton1);
            this.vPanel2.Controls.Add(this.vRadioButton3);
            this.vPanel2.Controls.Add(this.vRadioButton2);
            this.vPanel2.Controls.Add(this.vLabel1);
            this.vPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPanel2.Location = new System.Drawing.Point(196, 0);
            this.vPanel2.Name = "vPanel2";
            this.vPanel2.Size = new System.Drawing.Size(692, 629);
            this.vPanel2.TabIndex = 2;
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox2.Controls.Add(this.avCollection1);
            this.vGroupBox2.Controls.Add(this.avMultiMag1);
            this.vGroupBox2.Location = new System.Drawing.Point(32, 130);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(654, 496);
            this.vGroupBox2.TabIndex = 6;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Choix de la collection et des magasins";
            // 
            // avCollection1
            // 
            this.avCollection1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avCollection1.BackColor = System.Drawing.SystemColors.Control;
            this.avCollection1.HideCheckBox = false;
            this.avCollection1.Location = new System.Drawing.Point(6, 19);
            this.avCollection1.LongueurIntitule = 143;
            this.avCollection1.MinimumSize = new System.Drawing.Size(187, 0);
            this.avCollection1.Name = "avCollection1";
            this.avCollection1.Size = new System.Drawing.Size(642, 21);
            this.avCollection1.TabIndex = 7;
            // 
            // avMultiMag1
            // 
            this.avMultiMag1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avMultiMag1.BackColor = System.Drawing.SystemColors.Control;
            this.avMultiMag1.LiaisonFiltre = null;
            this.avMultiMag1.Location = new System.Drawing.Point(6, 46);
            this.avMultiMag1.Name = "avMultiMag1";
            this.avMultiMag1.Size = new System.Drawing.Size(642, 444);
            this.avMultiMag1.TabIndex = 0;
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.avDate2);
            this.vGroupBox1.Controls.Add(this.avDate1);
            this.vGroupBox1.Controls.Add(this.vLabel3);
            this.vGroupBox1.Controls.Add(this.vLabel2);
            this.vGroupBox1.Location = new System.Drawing.Point(32, 80);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(654, 44);
            this.vGroupBox1.TabIndex = 5;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Choix des dates";
            // 
            // avDate2
            // 
            this.avDate2.BackColor = System.Drawing.SystemColors.Control;
            this.avDate2.DateMin = null;
            this.avDate2.Location = new System.Drawing.Point(207, 17);
            this.avDate2.Name = "avDate2";
            this.avDate2.Size = new System.Drawing.Size(101, 21);
            this.avDate2.TabIndex = 8;
            // 
            // avDate1
            // 
            this.avDate1.BackColor = System.Drawing.SystemColors.Control;
            this.avDate1.DateMin = null;
            this.avDate1.Location = new System.Drawing.Point(37, 17);
            this.avDate1.Name = "avDate1";
            this.avDate1.Size = new System.Drawing.Size(101, 21);
            this.avDate1.TabIndex = 7;
            // 
            // vLabel3
            // 
            this.vLabel3.AutoSize = true;
            this.vLabel3.Location = new System.Drawing.Point(149, 20);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(52, 13);
            this.vLabel3.TabIndex = 1;
            this.vLabel3.Text = "jusqu\'au :";
            // 
            // vLabel2
            // 
            this.vLabel2.AutoSize = true;
            this.vLabel2.Location = new System.Drawing.Point(6, 20);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(25, 13);
            this.vLabel2.TabIndex = 0;
            this.vLabel2.Text = "du :";
            // 
            // filtreBouton1
            // 
            this.filtreBouton1.BackColor = System.Drawing.SystemColors.Control;
            this.filtreBouton1.ButtonType = ExtractionWindow.FiltreBouton.FilterButtonType.FiltreBouton;
            this.filtreBouton1.FilterComponent = this.frontEndFilterComponent1;
            this.filtreBouton1.Location = new System.Drawing.Point(205, 27);
            this.filtreBouton1.Name = "filtreBouton1";
            this.filtreBouton1.Size = new System.Drawing.Size(97, 33);
            this.filtreBouton1.TabIndex = 4;
            this.frontEndFilterComponent1.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.exclure;
            this.frontEndFilterComponent1.Name_OwnedFilter = "";
            this.frontEndFilterComponent1.No_OwnedFilter = "";
            this.frontEndFilterComponent1.XMLFilter = "";
            // 
            // vRadioButton3
            // 
            this.vRadioButton3.AutoSize = true;
            this.vRadioButton3.Location = new System.Drawing.Point(13, 35);
            this.vRadioButton3.Name = "vRadioButton3";
            this.vRadioButton3.Size = new System.Drawing.Size(185, 17);
            this.vRadioButton3.TabIndex = 3;
            this.vRadioButton3.TabStop = true;
            this.vRadioButton3.Text = "Une sélection par filtres avançés :";
            this.vRadioButton3.UseVisualStyleBackColor = true;
            this.vRadioButton3.CheckedChanged += new System.EventHandler(this.vRadioButton3_CheckedChanged);
            // 
            // vRadioButton2
            // 
            this.vRadioButton2.AutoSize = true;
            this.vRadioButton2.Location = new System.Drawing.Point(13, 57);
            this.vRadioButton2.Name = "vRadioButton2";
            this.vRadioButton2.Size = new System.Drawing.Size(249, 17);
            this.vRadioButton2.TabIndex = 2;
            this.vRadioButton2.TabStop = true;
            this.vRadioButton2.Text = "Les bons correspondants aux critères suivants :";
            this.vRadioButton2.UseVisualStyleBackColor = true;
            this.vRadioButton2.CheckedChanged += new System.EventHandler(this.vRadioButton2_CheckedChanged);
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.Location = new System.Drawing.Point(10, 13);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(141, 13);
            this.vLabel1.TabIndex = 1;
            this.vLabel1.Text = "Sélection des bons à éditer :";
            // 
            // browseBonMvtType1
            // 
            this.browseBonMvtType1.AllowDrop = true;
            this.browseBonMvtType1.BackColor = System.Drawing.SystemColors.Control;
            this.browseBonMvtType1.Dock = System.Windows.Forms.DockStyle.Left;
            this.browseBonMvtType1.Location = new System.Drawing.Point(0, 0);
            this.browseBonMvtType1.Name = "browseBonMvtType1";
            this.browseBonMvtType1.Selected = ((piu_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt)(0));
            this.browseBonMvtType1.Size = new System.Drawing.Size(196, 629);
            this.browseBonMvtType1.TabIndex = 0;
            this.browseBonMvtType1.SelectionChanged += new System.EventHandler(this.browseBonMvtType1_SelectionChanged);
            // 
            // BonsQuickSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vPanel2);
            this.Controls.Add(this.browseBonMvtType1);
            this.Name = "BonsQuickSelector";
            this.Size = new System.Drawing.Size(888, 629);
            this.vPanel2.ResumeLayout(false);
            this.vPanel2.PerformLayout();
            this.vGroupBox2.ResumeLayout(false);
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private AvControl.BrowseBonMvtType browseBonMvtType1;
        private VegaControl.VPanel vPanel2;
        private VegaControl.VRadioButton vRadioButton3;
        private VegaControl.VRadioButton vRadioButton2;
        private VegaControl.VLabel vLabel1;
        private ExtractionWindow.FiltreBouton filtreBouton1;
        private ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent1;
        private VegaControl.VGroupBox vGroupBox1;
        private ObnoTor.AvDate avDate2;
        private ObnoTor.AvDate avDate1;
        private VegaControl.VLabel vLabel3;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VGroupBox vGroupBox2;
        private AvControl.AvMultiMag avMultiMag1;
        private AvTextBox.AvCollection avCollection1;        
    }
}

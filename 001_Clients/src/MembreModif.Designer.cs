namespace Clients {
    partial class MembreModif {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.vTextBoxPrenom = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelPrenom = new VegaControl.VLabel();
            this.vTextBoxNom = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelNom = new VegaControl.VLabel();
            this.vLabelIdent = new VegaControl.VLabel();
            this.vLabelTel2 = new VegaControl.VLabel();
            this.vLabelTel = new VegaControl.VLabel();
            this.vRadioButtonFemme = new VegaControl.VRadioButton();
            this.vRadioButtonInconnu = new VegaControl.VRadioButton();
            this.vRadioButtonHomme = new VegaControl.VRadioButton();
            this.vGroupBoxCoordTel = new VegaControl.VGroupBox();
            this.avPhoneTelPortable = new AvTextBox.AvPhone();
            this.avPhoneTelBureau = new AvTextBox.AvPhone();
            this.vTextBoxEMail = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelEMail = new VegaControl.VLabel();
            this.vButtonCheckNames = new VegaControl.VButton();
            this.vGroupBoxSexe = new VegaControl.VGroupBox();
            this.vGroupMain = new VegaControl.VGroupBox();
            this.vTextBoxIdent = new VegaControl.VComboBox();
            this.vTabFormConteneur = new ObnoTor.FormFlottante.ConteneurTabForm();
            this.vTabPage1 = new VegaControl.VTabPage();
            this.browseCliDiffusion1 = new Clients.TabForms.BrowseCliDiffusion();
            this.vCompte = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabel1 = new VegaControl.VLabel();
            this.vGroupeCarte = new VegaControl.VGroupBox();
            this.avRechFileCarte = new AvTextBox.AvRechFile();
            this.vGroupBoxInfosComp = new VegaControl.VGroupBox();
            this.avComboMonthMM3 = new AvTextBox.AvComboMonth();
            this.avComboMonthMM2 = new AvTextBox.AvComboMonth();
            this.avComboMonthMM1 = new AvTextBox.AvComboMonth();
            this.vNumericUpDownAge = new VegaControl.VNumericUpDown();
            this.vNumericUpDownAA1 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabelEvt1 = new VegaControl.VLabel();
            this.vNumericUpDownJJ1 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vNumericUpDownAA3 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabelAge = new VegaControl.VLabel();
            this.vLabelNee = new VegaControl.VLabel();
            this.vLabelEvt2 = new VegaControl.VLabel();
            this.vNumericUpDownJJ2 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vNumericUpDownAA2 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vNumericUpDownJJ3 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vGroupBoxCriteres = new VegaControl.VGroupBox();
            this.vLabelCrit3 = new VegaControl.VLabel();
            this.vLabelCrit2 = new VegaControl.VLabel();
            this.vLabelCrit1 = new VegaControl.VLabel();
            this.vNumericUpDownCrit3 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vNumericUpDownCrit1 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vNumericUpDownCrit2 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vSplitContainer1 = new VegaControl.VSplitContainer();
            this.vGroupBoxCoordTel.SuspendLayout();
            this.vGroupBoxSexe.SuspendLayout();
            this.vGroupMain.SuspendLayout();
            this.vTabFormConteneur.SuspendLayout();
            this.vTabPage1.SuspendLayout();
            this.vGroupeCarte.SuspendLayout();
            this.vGroupBoxInfosComp.SuspendLayout();
            this.vGroupBoxCriteres.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
            this.vSplitContainer1.Panel1.SuspendLayout();
            this.vSplitContainer1.Panel2.SuspendLayout();
            this.vSplitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vTextBoxPrenom
            // 
            this.vTextBoxPrenom.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.PRENOM;
            this.vTextBoxPrenom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxPrenom.Champs = "prenom";
            this.vTextBoxPrenom.FileSchema = TableSchema;
            this.vTextBoxPrenom.ForceColor = false;
            this.vTextBoxPrenom.Location = new System.Drawing.Point(210, 35);
            this.vTextBoxPrenom.Name = "vTextBoxPrenom";
            this.vTextBoxPrenom.Size = new System.Drawing.Size(103, 20);
            this.vTextBoxPrenom.SupportTransparency = false;
            this.vTextBoxPrenom.TabIndex = 6;
            this.vTextBoxPrenom.TextInterieur = "";
            this.vTextBoxPrenom.TextChanged += new System.EventHandler(this.vTextBoxPrenom_TextChanged);
            this.vTextBoxPrenom.Leave += new System.EventHandler(this.vTextBoxPrenom_Leave);
            // 
            // vLabelPrenom
            // 
            this.vLabelPrenom.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelPrenom.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelPrenom.Location = new System.Drawing.Point(207, 16);
            this.vLabelPrenom.Name = "vLabelPrenom";
            this.vLabelPrenom.Size = new System.Drawing.Size(62, 16);
            this.vLabelPrenom.TabIndex = 5;
            this.vLabelPrenom.Text = "&Prénom";
            this.vLabelPrenom.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vTextBoxNom
            // 
            this.vTextBoxNom.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.NOM;
            this.vTextBoxNom.Champs = "nom";
            this.vTextBoxNom.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.vTextBoxNom.FileSchema = TableSchema;
            this.vTextBoxNom.ForceColor = false;
            this.vTextBoxNom.Location = new System.Drawing.Point(86, 35);
            this.vTextBoxNom.Name = "vTextBoxNom";
            this.vTextBoxNom.Size = new System.Drawing.Size(91, 20);
            this.vTextBoxNom.SupportTransparency = false;
            this.vTextBoxNom.TabIndex = 3;
            this.vTextBoxNom.TextInterieur = "";
            this.vTextBoxNom.TextChanged += new System.EventHandler(this.vTextBoxNom_TextChanged);
            this.vTextBoxNom.Leave += new System.EventHandler(this.vTextBoxNom_Leave);
            // 
            // vLabelNom
            // 
            this.vLabelNom.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelNom.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelNom.Location = new System.Drawing.Point(83, 16);
            this.vLabelNom.Name = "vLabelNom";
            this.vLabelNom.Size = new System.Drawing.Size(72, 16);
            this.vLabelNom.TabIndex = 2;
            this.vLabelNom.Text = "&Nom";
            this.vLabelNom.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelIdent
            // 
            this.vLabelIdent.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelIdent.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelIdent.Location = new System.Drawing.Point(6, 16);
            this.vLabelIdent.Name = "vLabelIdent";
            this.vLabelIdent.Size = new System.Drawing.Size(40, 16);
            this.vLabelIdent.TabIndex = 0;
            this.vLabelIdent.Text = "Id&ent.";
            this.vLabelIdent.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelTel2
            // 
            this.vLabelTel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelTel2.Location = new System.Drawing.Point(6, 59);
            this.vLabelTel2.Name = "vLabelTel2";
            this.vLabelTel2.Size = new System.Drawing.Size(109, 16);
            this.vLabelTel2.TabIndex = 2;
            this.vLabelTel2.Text = "Téléphone portable";
            this.vLabelTel2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelTel
            // 
            this.vLabelTel.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelTel.Location = new System.Drawing.Point(166, 59);
            this.vLabelTel.Name = "vLabelTel";
            this.vLabelTel.Size = new System.Drawing.Size(103, 16);
            this.vLabelTel.TabIndex = 4;
            this.vLabelTel.Text = "Téléphone fixe";
            this.vLabelTel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vRadioButtonFemme
            // 
            this.vRadioButtonFemme.AutoSize = true;
            this.vRadioButtonFemme.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonFemme.Location = new System.Drawing.Point(190, 19);
            this.vRadioButtonFemme.Name = "vRadioButtonFemme";
            this.vRadioButtonFemme.Size = new System.Drawing.Size(59, 17);
            this.vRadioButtonFemme.TabIndex = 2;
            this.vRadioButtonFemme.TabStop = true;
            this.vRadioButtonFemme.Text = "&Femme";
            this.vRadioButtonFemme.UseVisualStyleBackColor = false;
            this.vRadioButtonFemme.CheckedChanged += new System.EventHandler(this.vRadioButtonFemme_CheckedChanged);
            // 
            // vRadioButtonInconnu
            // 
            this.vRadioButtonInconnu.AutoSize = true;
            this.vRadioButtonInconnu.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonInconnu.Location = new System.Drawing.Point(6, 17);
            this.vRadioButtonInconnu.Name = "vRadioButtonInconnu";
            this.vRadioButtonInconnu.Size = new System.Drawing.Size(64, 17);
            this.vRadioButtonInconnu.TabIndex = 0;
            this.vRadioButtonInconnu.TabStop = true;
            this.vRadioButtonInconnu.Text = "&Inconnu";
            this.vRadioButtonInconnu.UseVisualStyleBackColor = false;
            // 
            // vRadioButtonHomme
            // 
            this.vRadioButtonHomme.AutoSize = true;
            this.vRadioButtonHomme.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonHomme.Location = new System.Drawing.Point(96, 17);
            this.vRadioButtonHomme.Name = "vRadioButtonHomme";
            this.vRadioButtonHomme.Size = new System.Drawing.Size(61, 17);
            this.vRadioButtonHomme.TabIndex = 1;
            this.vRadioButtonHomme.TabStop = true;
            this.vRadioButtonHomme.Text = "&Homme";
            this.vRadioButtonHomme.UseVisualStyleBackColor = false;
            this.vRadioButtonHomme.CheckedChanged += new System.EventHandler(this.vRadioButtonHomme_CheckedChanged);
            // 
            // vGroupBoxCoordTel
            // 
            this.vGroupBoxCoordTel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxCoordTel.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxCoordTel.Controls.Add(this.avPhoneTelPortable);
            this.vGroupBoxCoordTel.Controls.Add(this.avPhoneTelBureau);
            this.vGroupBoxCoordTel.Controls.Add(this.vTextBoxEMail);
            this.vGroupBoxCoordTel.Controls.Add(this.vLabelEMail);
            this.vGroupBoxCoordTel.Controls.Add(this.vLabelTel);
            this.vGroupBoxCoordTel.Controls.Add(this.vLabelTel2);
            this.vGroupBoxCoordTel.Location = new System.Drawing.Point(0, 71);
            this.vGroupBoxCoordTel.Name = "vGroupBoxCoordTel";
            this.vGroupBoxCoordTel.Size = new System.Drawing.Size(319, 112);
            this.vGroupBoxCoordTel.TabIndex = 1;
            this.vGroupBoxCoordTel.TabStop = false;
            this.vGroupBoxCoordTel.Text = "Coordonnées téléphoni&ques";
            // 
            // avPhoneTelPortable
            // 
            this.avPhoneTelPortable.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.TEL;
            this.avPhoneTelPortable.Champs = "tel1";
            this.avPhoneTelPortable.FileSchema = TableSchema;
            this.avPhoneTelPortable.ForceColor = false;
            this.avPhoneTelPortable.Location = new System.Drawing.Point(9, 78);
            this.avPhoneTelPortable.Name = "avPhoneTelPortable";
            this.avPhoneTelPortable.NoPays = null;
            this.avPhoneTelPortable.Number = "";
            this.avPhoneTelPortable.Size = new System.Drawing.Size(155, 20);
            this.avPhoneTelPortable.SupportTransparency = false;
            this.avPhoneTelPortable.TabIndex = 3;
            this.avPhoneTelPortable.TextInterieur = "";
            // 
            // avPhoneTelBureau
            // 
            this.avPhoneTelBureau.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.TEL;
            this.avPhoneTelBureau.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.avPhoneTelBureau.Champs = "tel2";
            this.avPhoneTelBureau.FileSchema = TableSchema;
            this.avPhoneTelBureau.ForceColor = false;
            this.avPhoneTelBureau.Location = new System.Drawing.Point(169, 78);
            this.avPhoneTelBureau.Name = "avPhoneTelBureau";
            this.avPhoneTelBureau.NoPays = null;
            this.avPhoneTelBureau.Number = "";
            this.avPhoneTelBureau.Size = new System.Drawing.Size(143, 20);
            this.avPhoneTelBureau.SupportTransparency = false;
            this.avPhoneTelBureau.TabIndex = 5;
            this.avPhoneTelBureau.TextInterieur = "";
            // 
            // vTextBoxEMail
            // 
            this.vTextBoxEMail.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.INTERNET;
            this.vTextBoxEMail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxEMail.Champs = "mail";
            this.vTextBoxEMail.FileSchema = TableSchema;
            this.vTextBoxEMail.ForceColor = false;
            this.vTextBoxEMail.Location = new System.Drawing.Point(9, 36);
            this.vTextBoxEMail.Name = "vTextBoxEMail";
            this.vTextBoxEMail.Size = new System.Drawing.Size(304, 20);
            this.vTextBoxEMail.SupportTransparency = false;
            this.vTextBoxEMail.TabIndex = 1;
            this.vTextBoxEMail.TextInterieur = "";
            // 
            // vLabelEMail
            // 
            this.vLabelEMail.AutoSize = true;
            this.vLabelEMail.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelEMail.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelEMail.Location = new System.Drawing.Point(6, 16);
            this.vLabelEMail.Name = "vLabelEMail";
            this.vLabelEMail.Size = new System.Drawing.Size(36, 13);
            this.vLabelEMail.TabIndex = 0;
            this.vLabelEMail.Text = "E-Mai&l";
            // 
            // vButtonCheckNames
            // 
            this.vButtonCheckNames.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vButtonCheckNames.IconSize = 32;
            this.vButtonCheckNames.ImageFromIconPack = null;
            this.vButtonCheckNames.Location = new System.Drawing.Point(183, 35);
            this.vButtonCheckNames.MultiLineLabel = true;
            this.vButtonCheckNames.Name = "vButtonCheckNames";
            this.vButtonCheckNames.Size = new System.Drawing.Size(21, 21);
            this.vButtonCheckNames.TabIndex = 4;
            this.vButtonCheckNames.TabStop = false;
            this.vButtonCheckNames.Text = "?";
            this.vButtonCheckNames.UseVisualStyleBackColor = true;
            this.vButtonCheckNames.Click += new System.EventHandler(this.vButtonCheckNames_Click);
            // 
            // vGroupBoxSexe
            // 
            this.vGroupBoxSexe.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxSexe.Controls.Add(this.vRadioButtonFemme);
            this.vGroupBoxSexe.Controls.Add(this.vRadioButtonInconnu);
            this.vGroupBoxSexe.Controls.Add(this.vRadioButtonHomme);
            this.vGroupBoxSexe.Location = new System.Drawing.Point(5, 9);
            this.vGroupBoxSexe.Name = "vGroupBoxSexe";
            this.vGroupBoxSexe.Size = new System.Drawing.Size(257, 43);
            this.vGroupBoxSexe.TabIndex = 0;
            this.vGroupBoxSexe.TabStop = false;
            this.vGroupBoxSexe.Text = "Sexe";
            // 
            // vGroupMain
            // 
            this.vGroupMain.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupMain.Controls.Add(this.vTextBoxIdent);
            this.vGroupMain.Controls.Add(this.vLabelIdent);
            this.vGroupMain.Controls.Add(this.vLabelNom);
            this.vGroupMain.Controls.Add(this.vTextBoxPrenom);
            this.vGroupMain.Controls.Add(this.vButtonCheckNames);
            this.vGroupMain.Controls.Add(this.vTextBoxNom);
            this.vGroupMain.Controls.Add(this.vLabelPrenom);
            this.vGroupMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.vGroupMain.Location = new System.Drawing.Point(0, 0);
            this.vGroupMain.Name = "vGroupMain";
            this.vGroupMain.Size = new System.Drawing.Size(319, 65);
            this.vGroupMain.TabIndex = 0;
            this.vGroupMain.TabStop = false;
            this.vGroupMain.Text = "Identifiant client";
            // 
            // vTextBoxIdent
            // 
            this.vTextBoxIdent.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vTextBoxIdent.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vTextBoxIdent.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vTextBoxIdent.DropDownWidth = 250;
            this.vTextBoxIdent.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vTextBoxIdent.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vTextBoxIdent.FormattingEnabled = true;
            this.vTextBoxIdent.Location = new System.Drawing.Point(9, 34);
            this.vTextBoxIdent.Name = "vTextBoxIdent";
            this.vTextBoxIdent.Size = new System.Drawing.Size(71, 21);
            this.vTextBoxIdent.TabIndex = 1;
            this.vTextBoxIdent.Leave += new System.EventHandler(this.vTextBoxIdent_Leave);
            // 
            // vTabFormConteneur
            // 
            this.vTabFormConteneur.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabFormConteneur.Controls.Add(this.vTabPage1);
            this.vTabFormConteneur.Location = new System.Drawing.Point(0, 189);
            this.vTabFormConteneur.Name = "vTabFormConteneur";
            this.vTabFormConteneur.SelectedIndex = 0;
            this.vTabFormConteneur.Size = new System.Drawing.Size(639, 256);
            this.vTabFormConteneur.TabIndex = 1;
            // 
            // vTabPage1
            // 
            this.vTabPage1.Controls.Add(this.browseCliDiffusion1);
            this.vTabPage1.Controls.Add(this.vCompte);
            this.vTabPage1.Controls.Add(this.vLabel1);
            this.vTabPage1.Controls.Add(this.vGroupeCarte);
            this.vTabPage1.Controls.Add(this.vGroupBoxSexe);
            this.vTabPage1.Location = new System.Drawing.Point(4, 23);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Size = new System.Drawing.Size(631, 229);
            this.vTabPage1.TabIndex = 0;
            this.vTabPage1.Text = "Informations complémentaires";
            // 
            // browseCliDiffusion1
            // 
            this.browseCliDiffusion1.ActiveSelection = false;
            this.browseCliDiffusion1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.browseCliDiffusion1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseCliDiffusion1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseCliDiffusion1.BClone = null;
            this.browseCliDiffusion1.BCreer = null;
            this.browseCliDiffusion1.BModifier = null;
            this.browseCliDiffusion1.BSelect = null;
            this.browseCliDiffusion1.BSupprimer = null;
            this.browseCliDiffusion1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseCliDiffusion1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseCliDiffusion1.ColorGrille = System.Drawing.Color.LightGray;
            this.browseCliDiffusion1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseCliDiffusion1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseCliDiffusion1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseCliDiffusion1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseCliDiffusion1.FenetrePop = false;
            this.browseCliDiffusion1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseCliDiffusion1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseCliDiffusion1.Location = new System.Drawing.Point(268, 9);
            this.browseCliDiffusion1.Metro = false;
            this.browseCliDiffusion1.Name = "browseCliDiffusion1";
            this.browseCliDiffusion1.SelectNiveauTree = 0;
            this.browseCliDiffusion1.Size = new System.Drawing.Size(360, 217);
            this.browseCliDiffusion1.TabIndex = 4;
            this.browseCliDiffusion1.TailleHeader = 6;
            this.browseCliDiffusion1.Tailleligne = 4;
            this.browseCliDiffusion1.TailleSupHeader = 6;
            this.browseCliDiffusion1.Text = "browseCliDiffusion1";
            this.browseCliDiffusion1.TreeColumn = null;
            this.browseCliDiffusion1.TypeFormSaisie = "";
            // 
            // vCompte
            // 
            this.vCompte.BackColor = System.Drawing.SystemColors.Window;
            this.vCompte.Champs = "comptedepart";
            this.vCompte.FileSchema = TableSchema;
            this.vCompte.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vCompte.Location = new System.Drawing.Point(165, 104);
            this.vCompte.Name = "vCompte";
            this.vCompte.Negatif = true;
            this.vCompte.Size = new System.Drawing.Size(97, 21);
            this.vCompte.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vCompte, "Valeur d\'équilibrage des crédits. (saisir la somme que le client vous doit)");
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(8, 104);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(151, 21);
            this.vLabel1.TabIndex = 2;
            this.vLabel1.Text = "Compte débiteur de départ";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vGroupeCarte
            // 
            this.vGroupeCarte.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupeCarte.Controls.Add(this.avRechFileCarte);
            this.vGroupeCarte.Location = new System.Drawing.Point(5, 58);
            this.vGroupeCarte.Name = "vGroupeCarte";
            this.vGroupeCarte.Size = new System.Drawing.Size(257, 43);
            this.vGroupeCarte.TabIndex = 1;
            this.vGroupeCarte.TabStop = false;
            this.vGroupeCarte.Text = "T&ype de carte client par défaut";
            // 
            // avRechFileCarte
            // 
            this.avRechFileCarte.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFileCarte.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFileCarte.IgnoreRef = "";
            this.avRechFileCarte.Location = new System.Drawing.Point(6, 16);
            this.avRechFileCarte.MaxLength = 0;
            this.avRechFileCarte.Name = "avRechFileCarte";
            this.avRechFileCarte.Size = new System.Drawing.Size(243, 20);
            this.avRechFileCarte.TabIndex = 0;
            this.avRechFileCarte.TableToUse = AvTextBox.AvRechFile.table.TypeCarte;
            // 
            // vGroupBoxInfosComp
            // 
            this.vGroupBoxInfosComp.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxInfosComp.Controls.Add(this.avComboMonthMM3);
            this.vGroupBoxInfosComp.Controls.Add(this.avComboMonthMM2);
            this.vGroupBoxInfosComp.Controls.Add(this.avComboMonthMM1);
            this.vGroupBoxInfosComp.Controls.Add(this.vNumericUpDownAge);
            this.vGroupBoxInfosComp.Controls.Add(this.vNumericUpDownAA1);
            this.vGroupBoxInfosComp.Controls.Add(this.vLabelEvt1);
            this.vGroupBoxInfosComp.Controls.Add(this.vNumericUpDownJJ1);
            this.vGroupBoxInfosComp.Controls.Add(this.vNumericUpDownAA3);
            this.vGroupBoxInfosComp.Controls.Add(this.vLabelAge);
            this.vGroupBoxInfosComp.Controls.Add(this.vLabelNee);
            this.vGroupBoxInfosComp.Controls.Add(this.vLabelEvt2);
            this.vGroupBoxInfosComp.Controls.Add(this.vNumericUpDownJJ2);
            this.vGroupBoxInfosComp.Controls.Add(this.vNumericUpDownAA2);
            this.vGroupBoxInfosComp.Controls.Add(this.vNumericUpDownJJ3);
            this.vGroupBoxInfosComp.Dock = System.Windows.Forms.DockStyle.Top;
            this.vGroupBoxInfosComp.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxInfosComp.Name = "vGroupBoxInfosComp";
            this.vGroupBoxInfosComp.Size = new System.Drawing.Size(316, 126);
            this.vGroupBoxInfosComp.TabIndex = 1;
            this.vGroupBoxInfosComp.TabStop = false;
            this.vGroupBoxInfosComp.Text = "Principales &dates";
            // 
            // avComboMonthMM3
            // 
            this.avComboMonthMM3.BackColor = System.Drawing.SystemColors.Control;
            this.avComboMonthMM3.Location = new System.Drawing.Point(160, 96);
            this.avComboMonthMM3.MaximumSize = new System.Drawing.Size(10000, 21);
            this.avComboMonthMM3.MinimumSize = new System.Drawing.Size(10, 21);
            this.avComboMonthMM3.Name = "avComboMonthMM3";
            this.avComboMonthMM3.Size = new System.Drawing.Size(94, 21);
            this.avComboMonthMM3.TabIndex = 12;
            // 
            // avComboMonthMM2
            // 
            this.avComboMonthMM2.BackColor = System.Drawing.SystemColors.Control;
            this.avComboMonthMM2.Location = new System.Drawing.Point(160, 70);
            this.avComboMonthMM2.MaximumSize = new System.Drawing.Size(10000, 21);
            this.avComboMonthMM2.MinimumSize = new System.Drawing.Size(10, 21);
            this.avComboMonthMM2.Name = "avComboMonthMM2";
            this.avComboMonthMM2.Size = new System.Drawing.Size(94, 21);
            this.avComboMonthMM2.TabIndex = 8;
            // 
            // avComboMonthMM1
            // 
            this.avComboMonthMM1.BackColor = System.Drawing.SystemColors.Control;
            this.avComboMonthMM1.Location = new System.Drawing.Point(160, 19);
            this.avComboMonthMM1.MaximumSize = new System.Drawing.Size(10000, 21);
            this.avComboMonthMM1.MinimumSize = new System.Drawing.Size(10, 21);
            this.avComboMonthMM1.Name = "avComboMonthMM1";
            this.avComboMonthMM1.Size = new System.Drawing.Size(94, 21);
            this.avComboMonthMM1.TabIndex = 2;
            this.avComboMonthMM1.DataChanged += new System.EventHandler(this.avComboMonth1_DataChanged);
            // 
            // vNumericUpDownAge
            // 
            this.vNumericUpDownAge.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownAge.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownAge.Location = new System.Drawing.Point(108, 43);
            this.vNumericUpDownAge.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.vNumericUpDownAge.Name = "vNumericUpDownAge";
            this.vNumericUpDownAge.Size = new System.Drawing.Size(46, 20);
            this.vNumericUpDownAge.TabIndex = 5;
            // 
            // vNumericUpDownAA1
            // 
            this.vNumericUpDownAA1.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownAA1.Champs = "aa1";
            this.vNumericUpDownAA1.FileSchema = TableSchema;
            this.vNumericUpDownAA1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownAA1.Location = new System.Drawing.Point(260, 20);
            this.vNumericUpDownAA1.Name = "vNumericUpDownAA1";
            this.vNumericUpDownAA1.Size = new System.Drawing.Size(50, 20);
            this.vNumericUpDownAA1.TabIndex = 3;
            this.vNumericUpDownAA1.ThousandsSeparator = false;
            this.vNumericUpDownAA1.ValueChanged += new System.EventHandler(this.vNumericUpDownAA1_ValueChanged);
            // 
            // vLabelEvt1
            // 
            this.vLabelEvt1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelEvt1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelEvt1.Location = new System.Drawing.Point(6, 69);
            this.vLabelEvt1.Name = "vLabelEvt1";
            this.vLabelEvt1.Size = new System.Drawing.Size(97, 20);
            this.vLabelEvt1.TabIndex = 6;
            this.vLabelEvt1.Text = "Evènement 1";
            this.vLabelEvt1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vNumericUpDownJJ1
            // 
            this.vNumericUpDownJJ1.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownJJ1.Champs = "jj1";
            this.vNumericUpDownJJ1.FileSchema = TableSchema;
            this.vNumericUpDownJJ1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownJJ1.Location = new System.Drawing.Point(108, 19);
            this.vNumericUpDownJJ1.Name = "vNumericUpDownJJ1";
            this.vNumericUpDownJJ1.Size = new System.Drawing.Size(46, 20);
            this.vNumericUpDownJJ1.TabIndex = 1;
            this.vNumericUpDownJJ1.ValueChanged += new System.EventHandler(this.vNumericUpDownJJ1_ValueChanged);
            // 
            // vNumericUpDownAA3
            // 
            this.vNumericUpDownAA3.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownAA3.Champs = "aa3";
            this.vNumericUpDownAA3.FileSchema = TableSchema;
            this.vNumericUpDownAA3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownAA3.Location = new System.Drawing.Point(260, 96);
            this.vNumericUpDownAA3.Name = "vNumericUpDownAA3";
            this.vNumericUpDownAA3.Size = new System.Drawing.Size(50, 20);
            this.vNumericUpDownAA3.TabIndex = 13;
            this.vNumericUpDownAA3.ThousandsSeparator = false;
            this.vNumericUpDownAA3.ValueChanged += new System.EventHandler(this.vNumericUpDownAA3_ValueChanged);
            // 
            // vLabelAge
            // 
            this.vLabelAge.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelAge.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelAge.Location = new System.Drawing.Point(6, 43);
            this.vLabelAge.Name = "vLabelAge";
            this.vLabelAge.Size = new System.Drawing.Size(80, 20);
            this.vLabelAge.TabIndex = 4;
            this.vLabelAge.Text = "Age";
            this.vLabelAge.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabelNee
            // 
            this.vLabelNee.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelNee.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelNee.Location = new System.Drawing.Point(6, 19);
            this.vLabelNee.Name = "vLabelNee";
            this.vLabelNee.Size = new System.Drawing.Size(80, 20);
            this.vLabelNee.TabIndex = 0;
            this.vLabelNee.Text = "Né(e) le";
            this.vLabelNee.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabelEvt2
            // 
            this.vLabelEvt2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelEvt2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelEvt2.Location = new System.Drawing.Point(6, 97);
            this.vLabelEvt2.Name = "vLabelEvt2";
            this.vLabelEvt2.Size = new System.Drawing.Size(97, 20);
            this.vLabelEvt2.TabIndex = 10;
            this.vLabelEvt2.Text = "Evènement 2";
            this.vLabelEvt2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vNumericUpDownJJ2
            // 
            this.vNumericUpDownJJ2.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownJJ2.Champs = "jj2";
            this.vNumericUpDownJJ2.FileSchema = TableSchema;
            this.vNumericUpDownJJ2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownJJ2.Location = new System.Drawing.Point(108, 69);
            this.vNumericUpDownJJ2.Name = "vNumericUpDownJJ2";
            this.vNumericUpDownJJ2.Size = new System.Drawing.Size(46, 20);
            this.vNumericUpDownJJ2.TabIndex = 7;
            this.vNumericUpDownJJ2.ValueChanged += new System.EventHandler(this.vNumericUpDownJJ2_ValueChanged);
            // 
            // vNumericUpDownAA2
            // 
            this.vNumericUpDownAA2.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownAA2.Champs = "mm3";
            this.vNumericUpDownAA2.FileSchema = TableSchema;
            this.vNumericUpDownAA2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownAA2.Location = new System.Drawing.Point(260, 69);
            this.vNumericUpDownAA2.Name = "vNumericUpDownAA2";
            this.vNumericUpDownAA2.Size = new System.Drawing.Size(50, 20);
            this.vNumericUpDownAA2.TabIndex = 9;
            this.vNumericUpDownAA2.ThousandsSeparator = false;
            this.vNumericUpDownAA2.ValueChanged += new System.EventHandler(this.vNumericUpDownAA2_ValueChanged);
            // 
            // vNumericUpDownJJ3
            // 
            this.vNumericUpDownJJ3.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownJJ3.Champs = "jj3";
            this.vNumericUpDownJJ3.FileSchema = TableSchema;
            this.vNumericUpDownJJ3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownJJ3.Location = new System.Drawing.Point(108, 97);
            this.vNumericUpDownJJ3.Name = "vNumericUpDownJJ3";
            this.vNumericUpDownJJ3.Size = new System.Drawing.Size(46, 20);
            this.vNumericUpDownJJ3.TabIndex = 11;
            this.vNumericUpDownJJ3.ValueChanged += new System.EventHandler(this.vNumericUpDownJJ3_ValueChanged);
            // 
            // vGroupBoxCriteres
            // 
            this.vGroupBoxCriteres.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxCriteres.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxCriteres.Controls.Add(this.vLabelCrit3);
            this.vGroupBoxCriteres.Controls.Add(this.vLabelCrit2);
            this.vGroupBoxCriteres.Controls.Add(this.vLabelCrit1);
            this.vGroupBoxCriteres.Controls.Add(this.vNumericUpDownCrit3);
            this.vGroupBoxCriteres.Controls.Add(this.vNumericUpDownCrit1);
            this.vGroupBoxCriteres.Controls.Add(this.vNumericUpDownCrit2);
            this.vGroupBoxCriteres.Location = new System.Drawing.Point(0, 132);
            this.vGroupBoxCriteres.Name = "vGroupBoxCriteres";
            this.vGroupBoxCriteres.Size = new System.Drawing.Size(316, 51);
            this.vGroupBoxCriteres.TabIndex = 0;
            this.vGroupBoxCriteres.TabStop = false;
            // 
            // vLabelCrit3
            // 
            this.vLabelCrit3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCrit3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCrit3.Location = new System.Drawing.Point(209, 4);
            this.vLabelCrit3.Name = "vLabelCrit3";
            this.vLabelCrit3.Size = new System.Drawing.Size(60, 17);
            this.vLabelCrit3.TabIndex = 4;
            this.vLabelCrit3.Text = "Critères 3";
            this.vLabelCrit3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabelCrit2
            // 
            this.vLabelCrit2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCrit2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCrit2.Location = new System.Drawing.Point(106, 4);
            this.vLabelCrit2.Name = "vLabelCrit2";
            this.vLabelCrit2.Size = new System.Drawing.Size(60, 17);
            this.vLabelCrit2.TabIndex = 2;
            this.vLabelCrit2.Text = "Critères 2";
            this.vLabelCrit2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabelCrit1
            // 
            this.vLabelCrit1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCrit1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCrit1.Location = new System.Drawing.Point(3, 4);
            this.vLabelCrit1.Name = "vLabelCrit1";
            this.vLabelCrit1.Size = new System.Drawing.Size(60, 17);
            this.vLabelCrit1.TabIndex = 0;
            this.vLabelCrit1.Text = "C&ritères 1";
            this.vLabelCrit1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vNumericUpDownCrit3
            // 
            this.vNumericUpDownCrit3.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownCrit3.Champs = "crit3";
            this.vNumericUpDownCrit3.FileSchema = TableSchema;
            this.vNumericUpDownCrit3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownCrit3.Location = new System.Drawing.Point(212, 24);
            this.vNumericUpDownCrit3.Name = "vNumericUpDownCrit3";
            this.vNumericUpDownCrit3.Size = new System.Drawing.Size(98, 21);
            this.vNumericUpDownCrit3.TabIndex = 5;
            // 
            // vNumericUpDownCrit1
            // 
            this.vNumericUpDownCrit1.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownCrit1.Champs = "crit1";
            this.vNumericUpDownCrit1.FileSchema = TableSchema;
            this.vNumericUpDownCrit1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownCrit1.Location = new System.Drawing.Point(6, 24);
            this.vNumericUpDownCrit1.Name = "vNumericUpDownCrit1";
            this.vNumericUpDownCrit1.Size = new System.Drawing.Size(97, 21);
            this.vNumericUpDownCrit1.TabIndex = 1;
            // 
            // vNumericUpDownCrit2
            // 
            this.vNumericUpDownCrit2.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownCrit2.Champs = "crit2";
            this.vNumericUpDownCrit2.FileSchema = TableSchema;
            this.vNumericUpDownCrit2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownCrit2.Location = new System.Drawing.Point(109, 24);
            this.vNumericUpDownCrit2.Name = "vNumericUpDownCrit2";
            this.vNumericUpDownCrit2.Size = new System.Drawing.Size(97, 21);
            this.vNumericUpDownCrit2.TabIndex = 3;
            // 
            // vSplitContainer1
            // 
            this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vSplitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.vSplitContainer1.IsSplitterFixed = true;
            this.vSplitContainer1.Location = new System.Drawing.Point(0, 0);
            this.vSplitContainer1.Name = "vSplitContainer1";
            // 
            // vSplitContainer1.Panel1
            // 
            this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel1.Controls.Add(this.vGroupMain);
            this.vSplitContainer1.Panel1.Controls.Add(this.vGroupBoxCoordTel);
            // 
            // vSplitContainer1.Panel2
            // 
            this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel2.Controls.Add(this.vGroupBoxCriteres);
            this.vSplitContainer1.Panel2.Controls.Add(this.vGroupBoxInfosComp);
            this.vSplitContainer1.Size = new System.Drawing.Size(639, 183);
            this.vSplitContainer1.SplitterDistance = 319;
            this.vSplitContainer1.TabIndex = 0;
            this.vSplitContainer1.TabStop = false;
            // 
            // MembreModif
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vSplitContainer1);
            this.Controls.Add(this.vTabFormConteneur);
            this.MinimumSize = new System.Drawing.Size(639, 445);
            this.Name = "MembreModif";
            this.ParentResizable = true;
            this.Size = new System.Drawing.Size(639, 445);
            this.Resize += new System.EventHandler(this.MembreModif_Resize);
            this.vGroupBoxCoordTel.ResumeLayout(false);
            this.vGroupBoxCoordTel.PerformLayout();
            this.vGroupBoxSexe.ResumeLayout(false);
            this.vGroupBoxSexe.PerformLayout();
            this.vGroupMain.ResumeLayout(false);
            this.vGroupMain.PerformLayout();
            this.vTabFormConteneur.ResumeLayout(false);
            this.vTabPage1.ResumeLayout(false);
            this.vGroupeCarte.ResumeLayout(false);
            this.vGroupBoxInfosComp.ResumeLayout(false);
            this.vGroupBoxCriteres.ResumeLayout(false);
            this.vSplitContainer1.Panel1.ResumeLayout(false);
            this.vSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
            this.vSplitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private VegaControl.VButton vButtonCheckNames;
        private ObnoTor.FormFlottante.ConteneurTabForm vTabFormConteneur;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxEMail;
        private VegaControl.VLabel vLabelEMail;
        private VegaControl.VGroupBox vGroupMain;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxPrenom;
        private VegaControl.VLabel vLabelPrenom;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxNom;
        private VegaControl.VLabel vLabelNom;
        private VegaControl.VLabel vLabelIdent;
        private VegaControl.VLabel vLabelTel;
        private VegaControl.VLabel vLabelTel2;
        private VegaControl.VRadioButton vRadioButtonFemme;
        private VegaControl.VRadioButton vRadioButtonInconnu;
        private VegaControl.VRadioButton vRadioButtonHomme;
        private VegaControl.VGroupBox vGroupBoxCoordTel;
        private VegaControl.VGroupBox vGroupBoxInfosComp;
        private AvTextBox.AvComboMonth avComboMonthMM3;
        private AvTextBox.AvComboMonth avComboMonthMM2;
        private AvTextBox.AvComboMonth avComboMonthMM1;
        private VegaControl.VNumericUpDown vNumericUpDownAge;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownAA1;
        private VegaControl.VLabel vLabelEvt1;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownJJ1;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownAA3;
        private VegaControl.VLabel vLabelAge;
        private VegaControl.VLabel vLabelNee;
        private VegaControl.VLabel vLabelEvt2;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownJJ2;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownAA2;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownJJ3;
        private VegaControl.VGroupBox vGroupBoxCriteres;
        private VegaControl.VLabel vLabelCrit3;
        private VegaControl.VLabel vLabelCrit2;
        private VegaControl.VLabel vLabelCrit1;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownCrit3;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownCrit1;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownCrit2;
        private VegaControl.VTabPage vTabPage1;
        private VegaControl.VGroupBox vGroupeCarte;
        private AvTextBox.AvRechFile avRechFileCarte;
        private VegaControl.VSplitContainer vSplitContainer1;
        private VegaControl.VGroupBox vGroupBoxSexe;
        private AvTextBox.AvPhone avPhoneTelPortable;
        private AvTextBox.AvPhone avPhoneTelBureau;
        private LienSGBDM.UIs.SchemaNumericUpDown vCompte;
        private VegaControl.VLabel vLabel1;
        private TabForms.BrowseCliDiffusion browseCliDiffusion1;
        private VegaControl.VComboBox vTextBoxIdent;
    }
}

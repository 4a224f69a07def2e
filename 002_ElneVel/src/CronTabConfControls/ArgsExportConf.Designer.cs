namespace ElneVel.CronTabConfControls {
    partial class ArgsExportConf {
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

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new VegaControl.VPanel();
            this.vGroupBox3 = new VegaControl.VGroupBox();
            this.vSansBuffer = new VegaControl.VCheckBox();
            this.vLabel9 = new VegaControl.VLabel();
            this.avDateNull1 = new ObnoTor.AvDateNull();
            this.vButtonFiltres = new ExtractionWindow.FiltreBouton();
            this.frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
            this.vGroupBox2 = new VegaControl.VGroupBox();
            this.vCheckBoxEOF = new VegaControl.VCheckBox();
            this.vTextBoxSep = new VegaControl.VTextBox();
            this.vTextBoxEncap = new VegaControl.VTextBox();
            this.vLabel8 = new VegaControl.VLabel();
            this.vLabel7 = new VegaControl.VLabel();
            this.vLabel6 = new VegaControl.VLabel();
            this.vLabel4 = new VegaControl.VLabel();
            this.avComboBoxEnumEncapsulation = new VegaControl.AvComboBoxEnum();
            this.avComboBoxEnumEncodage = new VegaControl.AvComboBoxEnum();
            this.sendWorkControl1 = new ElneVel.LocalControls.SendWorkControl();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.panel2 = new VegaControl.VPanel();
            this.vCreer = new VegaControl.Templates.VButtonTemplate();
            this.vSupprimer = new VegaControl.Templates.VButtonTemplate();
            this.vModifier = new VegaControl.Templates.VButtonTemplate();
            this.bListRequete = new ElneVel.CronTabConfControls.BrowseRequete();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.bColumnHeader2 = new Listes.BColumnHeader();
            this.vLabel5 = new VegaControl.VLabel();
            this.vTextBoxSQLNext = new VegaControl.VTextBox();
            this.vButtonExport = new VegaControl.VButton();
            this.vButtonImport = new VegaControl.VButton();
            this.vTooltip1 = new VegaControl.VTooltip();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.panel1.SuspendLayout();
            this.vGroupBox3.SuspendLayout();
            this.vGroupBox2.SuspendLayout();
            this.vGroupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.vGroupBox3);
            this.panel1.Controls.Add(this.vGroupBox2);
            this.panel1.Controls.Add(this.sendWorkControl1);
            this.panel1.Controls.Add(this.vGroupBox1);
            this.panel1.Location = new System.Drawing.Point(10, 13);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(832, 494);
            this.panel1.TabIndex = 3;
            this.vTooltip1.SetToolTip(this.panel1, "");
            // 
            // vGroupBox3
            // 
            this.vGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox3.Controls.Add(this.vSansBuffer);
            this.vGroupBox3.Controls.Add(this.vLabel9);
            this.vGroupBox3.Controls.Add(this.avDateNull1);
            this.vGroupBox3.Controls.Add(this.vButtonFiltres);
            this.vGroupBox3.Location = new System.Drawing.Point(335, 3);
            this.vGroupBox3.Name = "vGroupBox3";
            this.vGroupBox3.Size = new System.Drawing.Size(494, 80);
            this.vGroupBox3.TabIndex = 0;
            this.vGroupBox3.TabStop = false;
            this.vGroupBox3.Text = "Choix des filtres à appliquer à la requête";
            this.vTooltip1.SetToolTip(this.vGroupBox3, "");
            // 
            // vSansBuffer
            // 
            this.vSansBuffer.BackColor = System.Drawing.SystemColors.Control;
            this.vSansBuffer.ImageFromIconPack = null;
            this.vSansBuffer.Location = new System.Drawing.Point(20, 45);
            this.vSansBuffer.Name = "vSansBuffer";
            this.vSansBuffer.Size = new System.Drawing.Size(246, 17);
            this.vSansBuffer.TabIndex = 8;
            this.vSansBuffer.Text = "Sans contrôle sur le téléversement";
            this.vTooltip1.SetToolTip(this.vSansBuffer, "");
            this.vSansBuffer.UseVisualStyleBackColor = true;
            // 
            // vLabel9
            // 
            this.vLabel9.AutoSize = true;
            this.vLabel9.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel9.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel9.Location = new System.Drawing.Point(17, 22);
            this.vLabel9.Name = "vLabel9";
            this.vLabel9.Size = new System.Drawing.Size(138, 13);
            this.vLabel9.TabIndex = 4;
            this.vLabel9.Text = "Forcer la balise <date> au   ";
            this.vTooltip1.SetToolTip(this.vLabel9, "");
            // 
            // avDateNull1
            // 
            this.avDateNull1.BackColor = System.Drawing.SystemColors.Control;
            this.avDateNull1.IsUsed = false;
            this.avDateNull1.Location = new System.Drawing.Point(172, 19);
            this.avDateNull1.Name = "avDateNull1";
            this.avDateNull1.Size = new System.Drawing.Size(163, 20);
            this.avDateNull1.TabIndex = 3;
            this.vTooltip1.SetToolTip(this.avDateNull1, "");
            // 
            // vButtonFiltres
            // 
            this.vButtonFiltres.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonFiltres.BackColor = System.Drawing.SystemColors.Control;
            this.vButtonFiltres.ButtonType = ExtractionWindow.FiltreBouton.FilterButtonType.LabelAndModel;
            this.vButtonFiltres.FilterComponent = this.frontEndFilterComponent1;
            this.vButtonFiltres.Location = new System.Drawing.Point(380, 22);
            this.vButtonFiltres.Name = "vButtonFiltres";
            this.vButtonFiltres.Size = new System.Drawing.Size(95, 34);
            this.vButtonFiltres.TabIndex = 0;
            this.vTooltip1.SetToolTip(this.vButtonFiltres, "");
            // 
            // frontEndFilterComponent1
            // 
            this.frontEndFilterComponent1.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.WithoutQuarantineData;
            this.frontEndFilterComponent1.Name_OwnedFilter = "";
            this.frontEndFilterComponent1.No_OwnedFilter = "";
            this.frontEndFilterComponent1.XMLFilter = "";
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox2.Controls.Add(this.vCheckBoxEOF);
            this.vGroupBox2.Controls.Add(this.vTextBoxSep);
            this.vGroupBox2.Controls.Add(this.vTextBoxEncap);
            this.vGroupBox2.Controls.Add(this.vLabel8);
            this.vGroupBox2.Controls.Add(this.vLabel7);
            this.vGroupBox2.Controls.Add(this.vLabel6);
            this.vGroupBox2.Controls.Add(this.vLabel4);
            this.vGroupBox2.Controls.Add(this.avComboBoxEnumEncapsulation);
            this.vGroupBox2.Controls.Add(this.avComboBoxEnumEncodage);
            this.vGroupBox2.Location = new System.Drawing.Point(3, 365);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(326, 126);
            this.vGroupBox2.TabIndex = 3;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Paramétrage de génération du fichier CSV";
            this.vTooltip1.SetToolTip(this.vGroupBox2, "");
            // 
            // vCheckBoxEOF
            // 
            this.vCheckBoxEOF.AutoSize = true;
            this.vCheckBoxEOF.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxEOF.ImageFromIconPack = null;
            this.vCheckBoxEOF.Location = new System.Drawing.Point(232, 82);
            this.vCheckBoxEOF.Name = "vCheckBoxEOF";
            this.vCheckBoxEOF.Size = new System.Drawing.Size(69, 17);
            this.vCheckBoxEOF.TabIndex = 7;
            this.vCheckBoxEOF.Text = "Tag EOF";
            this.vTooltip1.SetToolTip(this.vCheckBoxEOF, "");
            this.vCheckBoxEOF.UseVisualStyleBackColor = true;
            // 
            // vTextBoxSep
            // 
            this.vTextBoxSep.ForceColor = false;
            this.vTextBoxSep.Location = new System.Drawing.Point(160, 99);
            this.vTextBoxSep.MaxLength = 3;
            this.vTextBoxSep.Name = "vTextBoxSep";
            this.vTextBoxSep.Size = new System.Drawing.Size(59, 20);
            this.vTextBoxSep.SupportTransparency = false;
            this.vTextBoxSep.TabIndex = 5;
            this.vTextBoxSep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.vTextBoxSep.TextInterieur = "";
            this.vTooltip1.SetToolTip(this.vTextBoxSep, "");
            // 
            // vTextBoxEncap
            // 
            this.vTextBoxEncap.ForceColor = false;
            this.vTextBoxEncap.Location = new System.Drawing.Point(160, 78);
            this.vTextBoxEncap.MaxLength = 1;
            this.vTextBoxEncap.Name = "vTextBoxEncap";
            this.vTextBoxEncap.Size = new System.Drawing.Size(59, 20);
            this.vTextBoxEncap.SupportTransparency = false;
            this.vTextBoxEncap.TabIndex = 6;
            this.vTextBoxEncap.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.vTextBoxEncap.TextInterieur = "";
            this.vTooltip1.SetToolTip(this.vTextBoxEncap, "");
            // 
            // vLabel8
            // 
            this.vLabel8.AutoSize = true;
            this.vLabel8.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel8.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel8.Location = new System.Drawing.Point(86, 102);
            this.vLabel8.Name = "vLabel8";
            this.vLabel8.Size = new System.Drawing.Size(68, 13);
            this.vLabel8.TabIndex = 4;
            this.vLabel8.Text = "Séparateur : ";
            this.vLabel8.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.vTooltip1.SetToolTip(this.vLabel8, "");
            // 
            // vLabel7
            // 
            this.vLabel7.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel7.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel7.Location = new System.Drawing.Point(0, 78);
            this.vLabel7.Name = "vLabel7";
            this.vLabel7.Size = new System.Drawing.Size(154, 20);
            this.vLabel7.TabIndex = 3;
            this.vLabel7.Text = "Caractère d\'encapsulation : ";
            this.vLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vTooltip1.SetToolTip(this.vLabel7, "");
            // 
            // vLabel6
            // 
            this.vLabel6.AutoSize = true;
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel6.Location = new System.Drawing.Point(15, 51);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(83, 13);
            this.vLabel6.TabIndex = 3;
            this.vLabel6.Text = "Encapsulation : ";
            this.vTooltip1.SetToolTip(this.vLabel6, "");
            // 
            // vLabel4
            // 
            this.vLabel4.AutoSize = true;
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(15, 24);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(111, 13);
            this.vLabel4.TabIndex = 0;
            this.vLabel4.Text = "Encodage du fichier : ";
            this.vTooltip1.SetToolTip(this.vLabel4, "");
            // 
            // avComboBoxEnumEncapsulation
            // 
            this.avComboBoxEnumEncapsulation.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnumEncapsulation.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumEncapsulation.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumEncapsulation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnumEncapsulation.DropDownWidth = 159;
            this.avComboBoxEnumEncapsulation.Enumeration = "EditionsSpec.Cron.ExportTypeEncapsulationChamps";
            this.avComboBoxEnumEncapsulation.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumEncapsulation.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumEncapsulation.FormattingEnabled = true;
            this.avComboBoxEnumEncapsulation.Location = new System.Drawing.Point(132, 48);
            this.avComboBoxEnumEncapsulation.Name = "avComboBoxEnumEncapsulation";
            this.avComboBoxEnumEncapsulation.Size = new System.Drawing.Size(166, 21);
            this.avComboBoxEnumEncapsulation.TabIndex = 2;
            this.vTooltip1.SetToolTip(this.avComboBoxEnumEncapsulation, "");
            // 
            // avComboBoxEnumEncodage
            // 
            this.avComboBoxEnumEncodage.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnumEncodage.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumEncodage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumEncodage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnumEncodage.DropDownWidth = 111;
            this.avComboBoxEnumEncodage.Enumeration = "EditionsSpec.Cron.ExportEncodage";
            this.avComboBoxEnumEncodage.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumEncodage.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumEncodage.FormattingEnabled = true;
            this.avComboBoxEnumEncodage.Location = new System.Drawing.Point(132, 21);
            this.avComboBoxEnumEncodage.Name = "avComboBoxEnumEncodage";
            this.avComboBoxEnumEncodage.Size = new System.Drawing.Size(121, 21);
            this.avComboBoxEnumEncodage.TabIndex = 1;
            this.vTooltip1.SetToolTip(this.avComboBoxEnumEncodage, "");
            // 
            // sendWorkControl1
            // 
            this.sendWorkControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sendWorkControl1.BackColor = System.Drawing.SystemColors.Control;
            this.sendWorkControl1.Destinataires = "";
            this.sendWorkControl1.EMail = "";
            this.sendWorkControl1.Filename = "";
            this.sendWorkControl1.FilePath = "";
            this.sendWorkControl1.ForceEtatCompression = false;
            this.sendWorkControl1.Location = new System.Drawing.Point(338, 89);
            this.sendWorkControl1.MinimumSize = new System.Drawing.Size(398, 649);
            this.sendWorkControl1.Name = "sendWorkControl1";
            this.sendWorkControl1.SaisieFilename = true;
            this.sendWorkControl1.SelectedMethod = RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.File;
            this.sendWorkControl1.Size = new System.Drawing.Size(494, 744);
            this.sendWorkControl1.Subject = "";
            this.sendWorkControl1.TabIndex = 1;
            this.vTooltip1.SetToolTip(this.sendWorkControl1, "");
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.panel2);
            this.vGroupBox1.Controls.Add(this.vLabel5);
            this.vGroupBox1.Controls.Add(this.vTextBoxSQLNext);
            this.vGroupBox1.Controls.Add(this.vButtonExport);
            this.vGroupBox1.Controls.Add(this.vButtonImport);
            this.vGroupBox1.Location = new System.Drawing.Point(3, 3);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(326, 356);
            this.vGroupBox1.TabIndex = 0;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Requête SQL d\'exportation";
            this.vTooltip1.SetToolTip(this.vGroupBox1, "");
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.Controls.Add(this.vCreer);
            this.panel2.Controls.Add(this.vSupprimer);
            this.panel2.Controls.Add(this.vModifier);
            this.panel2.Controls.Add(this.bListRequete);
            this.panel2.Location = new System.Drawing.Point(6, 22);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(312, 185);
            this.panel2.TabIndex = 23;
            this.vTooltip1.SetToolTip(this.panel2, "");
            // 
            // vCreer
            // 
            this.vCreer.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.BoutonCreer;
            this.vCreer.Location = new System.Drawing.Point(0, 162);
            this.vCreer.Name = "vCreer";
            this.vCreer.TabIndex = 20;
            this.vTooltip1.SetToolTip(this.vCreer, "Crée un nouvel enregistrement");
            this.vCreer.UseVisualStyleBackColor = true;
            // 
            // vSupprimer
            // 
            this.vSupprimer.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.BoutonSupprimer;
            this.vSupprimer.Location = new System.Drawing.Point(162, 162);
            this.vSupprimer.Name = "vSupprimer";
            this.vSupprimer.TabIndex = 22;
            this.vTooltip1.SetToolTip(this.vSupprimer, "Supprime l\'enregistrement actuellement sélectionné");
            this.vSupprimer.UseVisualStyleBackColor = true;
            // 
            // vModifier
            // 
            this.vModifier.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.BoutonModifier;
            this.vModifier.Location = new System.Drawing.Point(81, 162);
            this.vModifier.Name = "vModifier";
            this.vModifier.TabIndex = 21;
            this.vTooltip1.SetToolTip(this.vModifier, "Modifie l\'enregistrement actuellement sélectionné");
            this.vModifier.UseVisualStyleBackColor = true;
            // 
            // bListRequete
            // 
            this.bListRequete.ActiveLecture = false;
            this.bListRequete.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bListRequete.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bListRequete.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListRequete.BClone = null;
            this.bListRequete.BCreer = this.vCreer;
            this.bListRequete.BModifier = this.vModifier;
            this.bListRequete.BSelect = null;
            this.bListRequete.BSupprimer = this.vSupprimer;
            this.bListRequete.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListRequete.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListRequete.ColorGrille = System.Drawing.Color.LightGray;
            this.bListRequete.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.bListRequete.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListRequete.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.bListRequete.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListRequete.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1,
            this.bColumnHeader2});
            this.bListRequete.FenetrePop = false;
            this.bListRequete.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListRequete.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListRequete.Location = new System.Drawing.Point(0, 0);
            this.bListRequete.Metro = false;
            this.bListRequete.Name = "bListRequete";
            this.bListRequete.Quarantaine = false;
            this.bListRequete.SelectNiveauTree = 0;
            this.bListRequete.Size = new System.Drawing.Size(309, 156);
            this.bListRequete.TabIndex = 2;
            this.bListRequete.TailleHeader = 20;
            this.bListRequete.Tailleligne = 18;
            this.bListRequete.TailleSupHeader = 20;
            this.vTooltip1.SetToolTip(this.bListRequete, "");
            this.bListRequete.TreeColumn = null;
            this.bListRequete.TypeFormSaisie = "ElneVel.CronTabConfControls.SaisieRequets, ElneVel";
            this.bListRequete.EventCreation += new Listes.EventData(this.listeAvecBouton1_EventCreation);
            this.bListRequete.EventModification += new Listes.EventData(this.listeAvecBouton1_EventCreation);
            this.bListRequete.EventSuppression += new Listes.EventData(this.listeAvecBouton1_EventCreation);
            this.bListRequete.EventSelection += new Listes.EventData(this.listeAvecBouton1_EventCreation);
            this.bListRequete.ApresConstructionListe += new Listes.EventBrowse(this.bListRequete_ApresConstructionListe);
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColAlign = System.Drawing.ContentAlignment.TopLeft;
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.bListRequete;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Text = "Requête";
            this.bColumnHeader1.Width = 220;
            // 
            // bColumnHeader2
            // 
            this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader2.IconPackImg = null;
            this.bColumnHeader2.ListView = this.bListRequete;
            this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.Text = "Ensemble";
            this.bColumnHeader2.Width = 70;
            // 
            // vLabel5
            // 
            this.vLabel5.AutoSize = true;
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(3, 210);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(19, 13);
            this.vLabel5.TabIndex = 18;
            this.vLabel5.Text = "...";
            this.vTooltip1.SetToolTip(this.vLabel5, "");
            // 
            // vTextBoxSQLNext
            // 
            this.vTextBoxSQLNext.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxSQLNext.ForceColor = false;
            this.vTextBoxSQLNext.Location = new System.Drawing.Point(6, 227);
            this.vTextBoxSQLNext.Multiline = true;
            this.vTextBoxSQLNext.Name = "vTextBoxSQLNext";
            this.vTextBoxSQLNext.Size = new System.Drawing.Size(314, 94);
            this.vTextBoxSQLNext.SupportTransparency = false;
            this.vTextBoxSQLNext.TabIndex = 19;
            this.vTextBoxSQLNext.TextInterieur = "";
            this.vTooltip1.SetToolTip(this.vTextBoxSQLNext, "");
            // 
            // vButtonExport
            // 
            this.vButtonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonExport.IconSize = 32;
            this.vButtonExport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonExport.ImageFromIconPack = "export";
            this.vButtonExport.Location = new System.Drawing.Point(239, 327);
            this.vButtonExport.MultiLineLabel = true;
            this.vButtonExport.Name = "vButtonExport";
            this.vButtonExport.Size = new System.Drawing.Size(81, 23);
            this.vButtonExport.TabIndex = 1;
            this.vButtonExport.Text = "&Exporter";
            this.vTooltip1.SetToolTip(this.vButtonExport, "");
            this.vButtonExport.UseVisualStyleBackColor = true;
            this.vButtonExport.Click += new System.EventHandler(this.vButtonExport_Click);
            // 
            // vButtonImport
            // 
            this.vButtonImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonImport.IconSize = 32;
            this.vButtonImport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonImport.ImageFromIconPack = "import";
            this.vButtonImport.Location = new System.Drawing.Point(152, 327);
            this.vButtonImport.MultiLineLabel = true;
            this.vButtonImport.Name = "vButtonImport";
            this.vButtonImport.Size = new System.Drawing.Size(81, 23);
            this.vButtonImport.TabIndex = 0;
            this.vButtonImport.Text = "&Importer";
            this.vTooltip1.SetToolTip(this.vButtonImport, "");
            this.vButtonImport.UseVisualStyleBackColor = true;
            this.vButtonImport.Click += new System.EventHandler(this.vButtonImport_Click);
            // 
            // vTooltip1
            // 
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            this.vTooltip1.UseAnimation = true;
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "export.xml";
            this.saveFileDialog1.Filter = "Fichiers de configuration|*.export.xml";
            this.saveFileDialog1.RestoreDirectory = true;
            this.saveFileDialog1.SupportMultiDottedExtensions = true;
            this.saveFileDialog1.Title = "Sauvegarde de la configuration d\'exportation";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "export.xml";
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "Fichier de configuration|*.export.xml";
            this.openFileDialog1.RestoreDirectory = true;
            this.openFileDialog1.SupportMultiDottedExtensions = true;
            this.openFileDialog1.Title = "Charger un fichier de configuration d\'exportation";
            // 
            // ArgsExportConf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(852, 467);
            this.Name = "ArgsExportConf";
            this.Size = new System.Drawing.Size(852, 507);
            this.vTooltip1.SetToolTip(this, "");
            this.panel1.ResumeLayout(false);
            this.vGroupBox3.ResumeLayout(false);
            this.vGroupBox3.PerformLayout();
            this.vGroupBox2.ResumeLayout(false);
            this.vGroupBox2.PerformLayout();
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private VegaControl.VPanel panel1;
        private VegaControl.VGroupBox vGroupBox1;
        private VegaControl.VTooltip vTooltip1;
        private ElneVel.LocalControls.SendWorkControl sendWorkControl1;
        private VegaControl.VGroupBox vGroupBox2;
        private VegaControl.VLabel vLabel6;
        private VegaControl.VLabel vLabel4;
        private VegaControl.AvComboBoxEnum avComboBoxEnumEncapsulation;
        private VegaControl.AvComboBoxEnum avComboBoxEnumEncodage;
        private VegaControl.VTextBox vTextBoxSep;
        private VegaControl.VTextBox vTextBoxEncap;
        private VegaControl.VLabel vLabel8;
        private VegaControl.VLabel vLabel7;
        private VegaControl.VGroupBox vGroupBox3;
        private ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent1;
        private ExtractionWindow.FiltreBouton vButtonFiltres;
        private VegaControl.VButton vButtonExport;
        private VegaControl.VButton vButtonImport;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private ObnoTor.AvDateNull avDateNull1;
        private VegaControl.VLabel vLabel9;
        private BrowseRequete bListRequete;
        private VegaControl.VLabel vLabel5;
        private VegaControl.VTextBox vTextBoxSQLNext;
        private VegaControl.Templates.VButtonTemplate vSupprimer;
        private VegaControl.Templates.VButtonTemplate vModifier;
        private VegaControl.Templates.VButtonTemplate vCreer;
        private Listes.BColumnHeader bColumnHeader1;
        private Listes.BColumnHeader bColumnHeader2;
        private VegaControl.VPanel panel2;
        private VegaControl.VCheckBox vCheckBoxEOF;
        private VegaControl.VCheckBox vSansBuffer;
    }
}

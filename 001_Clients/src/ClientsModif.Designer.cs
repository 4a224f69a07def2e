using torbeZo;
namespace Clients
{
    partial class ClientsModif
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vTabFormConteneur = new ObnoTor.FormFlottante.ConteneurTabForm();
            this.vTabPage1 = new VegaControl.VTabPage();
            this.browseCliDiffusion1 = new Clients.TabForms.BrowseCliDiffusion();
            this.vLabelCrit3 = new VegaControl.VLabel();
            this.vCompte = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabelCrit2 = new VegaControl.VLabel();
            this.vLabel1 = new VegaControl.VLabel();
            this.vLabelCrit1 = new VegaControl.VLabel();
            this.vNumericUpDownCrit3 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vGroupeCarte = new VegaControl.VGroupBox();
            this.avRechFileCarte = new AvTextBox.AvRechFile();
            this.vNumericUpDownCrit2 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vNumericUpDownCrit1 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vCheckCompte = new VegaControl.VCheckBox();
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
            this.vGroupBoxSexe = new VegaControl.VGroupBox();
            this.vRadioButtonFemme = new VegaControl.VRadioButton();
            this.vRadioButtonInconnu = new VegaControl.VRadioButton();
            this.vRadioButtonHomme = new VegaControl.VRadioButton();
            this.vTextBoxPrenom = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelPrenom = new VegaControl.VLabel();
            this.vTextBoxNom = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelNom = new VegaControl.VLabel();
            this.vLabelIdent = new VegaControl.VLabel();
            this.vLabelPays = new VegaControl.VLabel();
            this.SchemaAdresses = new LienSGBDM.UIs.FileSchema(this.components);
            this.TableSchemaFamilleClient = new LienSGBDM.UIs.FileSchema(this.components);
            this.vTextBoxAdr3 = new LienSGBDM.UIs.SchemaTextBox();
            this.vTextBoxAdr2 = new LienSGBDM.UIs.SchemaTextBox();
            this.vTextBoxAdr1 = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelCP = new VegaControl.VLabel();
            this.vLabelAdresse = new VegaControl.VLabel();
            this.vLabelTel2 = new VegaControl.VLabel();
            this.vLabelTel = new VegaControl.VLabel();
            this.vGroupBoxCoordTel = new VegaControl.VGroupBox();
            this.vSplitContainer2 = new VegaControl.VSplitContainer();
            this.avPhoneTelPortable = new AvTextBox.AvPhone();
            this.avPhoneTelBureau = new AvTextBox.AvPhone();
            this.avPhoneFax = new AvTextBox.AvPhone();
            this.vLabelTel3 = new VegaControl.VLabel();
            this.vLabelFax = new VegaControl.VLabel();
            this.avPhoneTelAutre = new AvTextBox.AvPhone();
            this.vTextBoxEMail = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelEMail = new VegaControl.VLabel();
            this.vGroupBoxCoord = new VegaControl.VGroupBox();
            this.avVille1 = new AvTextBox.AvVille();
            this.vTextBoxIdent = new VegaControl.VComboBox();
            this.schemaRaison = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabel2 = new VegaControl.VLabel();
            this.avPays1 = new AvTextBox.AvRechFile();
            this.vButtonCheckNames = new VegaControl.VButton();
            this.fileCode_Postal = new LienSGBDM.UIs.FileSchema(this.components);
            this.vLabelMagasin = new VegaControl.VLabel();
            this.vTextBoxCodeClient = new LienSGBDM.UIs.SchemaTextBox();
            this.fileCode = new LienSGBDM.UIs.FileSchema(this.components);
            this.vLabelCodeClient = new VegaControl.VLabel();
            this.vLabelDateCrea = new VegaControl.VLabel();
            this.avDateCrea = new ObnoTor.AvDate();
            this.vLabelTypeClient = new VegaControl.VLabel();
            this.vGroupMain = new VegaControl.VGroupBox();
            this.vCombTypeClient = new VegaControl.AvComboBoxEnum();
            this.avRechercheMagasin = new AvTextBox.AvRechFile();
            this.vSplitContainer1 = new VegaControl.VSplitContainer();
            this.vSplitContainer3 = new VegaControl.VSplitContainer();
            this.vLabel3 = new VegaControl.VLabel();
            this.schemaSIRET = new LienSGBDM.UIs.SchemaTextBox();
            this.schemacode_naf = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabel4 = new VegaControl.VLabel();
            this.schrcs = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabel6 = new VegaControl.VLabel();
            this.vLabel5 = new VegaControl.VLabel();
            this.schematva_intra = new LienSGBDM.UIs.SchemaTextBox();
            this.browseColumnHeaderCPVilleCP = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCPVilleVille = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCPCP = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCPVille = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderVilleCP = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderVilleVille = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderVil = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCode = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCP = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderVille = new Browse.BrowseColumnHeader();
            this.vTabFormConteneur.SuspendLayout();
            this.vTabPage1.SuspendLayout();
            this.vGroupeCarte.SuspendLayout();
            this.vGroupBoxInfosComp.SuspendLayout();
            this.vGroupBoxSexe.SuspendLayout();
            this.vGroupBoxCoordTel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer2)).BeginInit();
            this.vSplitContainer2.Panel1.SuspendLayout();
            this.vSplitContainer2.Panel2.SuspendLayout();
            this.vSplitContainer2.SuspendLayout();
            this.vGroupBoxCoord.SuspendLayout();
            this.vGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
            this.vSplitContainer1.Panel1.SuspendLayout();
            this.vSplitContainer1.Panel2.SuspendLayout();
            this.vSplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer3)).BeginInit();
            this.vSplitContainer3.Panel1.SuspendLayout();
            this.vSplitContainer3.Panel2.SuspendLayout();
            this.vSplitContainer3.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableSchema
            // 
            this.TableSchema.Table = "membre";
            // 
            // vTabFormConteneur
            // 
            this.vTabFormConteneur.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabFormConteneur.Controls.Add(this.vTabPage1);
            this.vTabFormConteneur.Location = new System.Drawing.Point(0, 294);
            this.vTabFormConteneur.Name = "vTabFormConteneur";
            this.vTabFormConteneur.SelectedIndex = 0;
            this.vTabFormConteneur.Size = new System.Drawing.Size(871, 271);
            this.vTabFormConteneur.TabIndex = 1;
            // 
            // vTabPage1
            // 
            this.vTabPage1.Controls.Add(this.browseCliDiffusion1);
            this.vTabPage1.Controls.Add(this.vLabelCrit3);
            this.vTabPage1.Controls.Add(this.vCompte);
            this.vTabPage1.Controls.Add(this.vLabelCrit2);
            this.vTabPage1.Controls.Add(this.vLabel1);
            this.vTabPage1.Controls.Add(this.vLabelCrit1);
            this.vTabPage1.Controls.Add(this.vNumericUpDownCrit3);
            this.vTabPage1.Controls.Add(this.vGroupeCarte);
            this.vTabPage1.Controls.Add(this.vNumericUpDownCrit2);
            this.vTabPage1.Controls.Add(this.vNumericUpDownCrit1);
            this.vTabPage1.Controls.Add(this.vCheckCompte);
            this.vTabPage1.Controls.Add(this.vGroupBoxInfosComp);
            this.vTabPage1.Controls.Add(this.vGroupBoxSexe);
            this.vTabPage1.Location = new System.Drawing.Point(4, 23);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Size = new System.Drawing.Size(863, 244);
            this.vTabPage1.TabIndex = 0;
            this.vTabPage1.Text = "Informations complémentaires";
            // 
            // browseCliDiffusion1
            // 
            this.browseCliDiffusion1.ActiveLecture = false;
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
            this.browseCliDiffusion1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.browseCliDiffusion1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseCliDiffusion1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.browseCliDiffusion1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseCliDiffusion1.FenetrePop = false;
            this.browseCliDiffusion1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseCliDiffusion1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseCliDiffusion1.Location = new System.Drawing.Point(420, 3);
            this.browseCliDiffusion1.Metro = false;
            this.browseCliDiffusion1.Name = "browseCliDiffusion1";
            this.browseCliDiffusion1.SelectNiveauTree = 0;
            this.browseCliDiffusion1.Size = new System.Drawing.Size(435, 175);
            this.browseCliDiffusion1.TabIndex = 12;
            this.browseCliDiffusion1.TailleHeader = 6;
            this.browseCliDiffusion1.Tailleligne = 4;
            this.browseCliDiffusion1.TailleSupHeader = 6;
            this.browseCliDiffusion1.Text = "browseCliDiffusion1";
            this.browseCliDiffusion1.TreeColumn = null;
            this.browseCliDiffusion1.TypeFormSaisie = "";
            // 
            // vLabelCrit3
            // 
            this.vLabelCrit3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCrit3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCrit3.Location = new System.Drawing.Point(6, 211);
            this.vLabelCrit3.Name = "vLabelCrit3";
            this.vLabelCrit3.Size = new System.Drawing.Size(60, 21);
            this.vLabelCrit3.TabIndex = 4;
            this.vLabelCrit3.Text = "Critère 3";
            this.vLabelCrit3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vCompte
            // 
            this.vCompte.BackColor = System.Drawing.SystemColors.Window;
            this.vCompte.Champs = "comptedepart";
            this.vCompte.FileSchema = this.TableSchema;
            this.vCompte.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vCompte.Location = new System.Drawing.Point(171, 130);
            this.vCompte.Name = "vCompte";
            this.vCompte.Negatif = true;
            this.vCompte.Size = new System.Drawing.Size(94, 21);
            this.vCompte.TabIndex = 11;
            this.vToolTip.SetToolTip(this.vCompte, "Valeur d\'équilibrage des crédits. (saisir la somme que le client vous doit)");
            // 
            // vLabelCrit2
            // 
            this.vLabelCrit2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCrit2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCrit2.Location = new System.Drawing.Point(6, 186);
            this.vLabelCrit2.Name = "vLabelCrit2";
            this.vLabelCrit2.Size = new System.Drawing.Size(60, 21);
            this.vLabelCrit2.TabIndex = 2;
            this.vLabelCrit2.Text = "Critère 2";
            this.vLabelCrit2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(6, 130);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(159, 21);
            this.vLabel1.TabIndex = 10;
            this.vLabel1.Text = "Compte débiteur de départ";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabelCrit1
            // 
            this.vLabelCrit1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCrit1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCrit1.Location = new System.Drawing.Point(6, 157);
            this.vLabelCrit1.Name = "vLabelCrit1";
            this.vLabelCrit1.Size = new System.Drawing.Size(60, 21);
            this.vLabelCrit1.TabIndex = 0;
            this.vLabelCrit1.Text = "C&ritère 1";
            this.vLabelCrit1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vNumericUpDownCrit3
            // 
            this.vNumericUpDownCrit3.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownCrit3.Champs = "crit3";
            this.vNumericUpDownCrit3.FileSchema = this.TableSchema;
            this.vNumericUpDownCrit3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownCrit3.Location = new System.Drawing.Point(171, 211);
            this.vNumericUpDownCrit3.Name = "vNumericUpDownCrit3";
            this.vNumericUpDownCrit3.Size = new System.Drawing.Size(94, 21);
            this.vNumericUpDownCrit3.TabIndex = 5;
            // 
            // vGroupeCarte
            // 
            this.vGroupeCarte.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupeCarte.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupeCarte.Controls.Add(this.avRechFileCarte);
            this.vGroupeCarte.Location = new System.Drawing.Point(420, 184);
            this.vGroupeCarte.Name = "vGroupeCarte";
            this.vGroupeCarte.Size = new System.Drawing.Size(435, 51);
            this.vGroupeCarte.TabIndex = 3;
            this.vGroupeCarte.TabStop = false;
            this.vGroupeCarte.Text = "T&ype de carte client par défaut";
            // 
            // avRechFileCarte
            // 
            this.avRechFileCarte.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avRechFileCarte.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFileCarte.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFileCarte.IgnoreRef = "";
            this.avRechFileCarte.Location = new System.Drawing.Point(9, 19);
            this.avRechFileCarte.MaxLength = 0;
            this.avRechFileCarte.Name = "avRechFileCarte";
            this.avRechFileCarte.Size = new System.Drawing.Size(421, 23);
            this.avRechFileCarte.TabIndex = 0;
            this.avRechFileCarte.TableToUse = AvTextBox.AvRechFile.table.Carte;
            // 
            // vNumericUpDownCrit2
            // 
            this.vNumericUpDownCrit2.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownCrit2.Champs = "crit2";
            this.vNumericUpDownCrit2.FileSchema = this.TableSchema;
            this.vNumericUpDownCrit2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownCrit2.Location = new System.Drawing.Point(171, 184);
            this.vNumericUpDownCrit2.Name = "vNumericUpDownCrit2";
            this.vNumericUpDownCrit2.Size = new System.Drawing.Size(94, 21);
            this.vNumericUpDownCrit2.TabIndex = 3;
            // 
            // vNumericUpDownCrit1
            // 
            this.vNumericUpDownCrit1.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownCrit1.Champs = "crit1";
            this.vNumericUpDownCrit1.FileSchema = this.TableSchema;
            this.vNumericUpDownCrit1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownCrit1.Location = new System.Drawing.Point(171, 157);
            this.vNumericUpDownCrit1.Name = "vNumericUpDownCrit1";
            this.vNumericUpDownCrit1.Size = new System.Drawing.Size(94, 21);
            this.vNumericUpDownCrit1.TabIndex = 1;
            // 
            // vCheckCompte
            // 
            this.vCheckCompte.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckCompte.Checked = true;
            this.vCheckCompte.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckCompte.ImageFromIconPack = null;
            this.vCheckCompte.Location = new System.Drawing.Point(271, 130);
            this.vCheckCompte.Name = "vCheckCompte";
            this.vCheckCompte.Size = new System.Drawing.Size(143, 48);
            this.vCheckCompte.TabIndex = 7;
            this.vCheckCompte.Text = "&Utiliser le même compte pour les membres";
            this.vCheckCompte.UseVisualStyleBackColor = true;
            this.vCheckCompte.CheckedChanged += new System.EventHandler(this.vCheckCompte_CheckedChanged);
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
            this.vGroupBoxInfosComp.Location = new System.Drawing.Point(0, 1);
            this.vGroupBoxInfosComp.Name = "vGroupBoxInfosComp";
            this.vGroupBoxInfosComp.Size = new System.Drawing.Size(327, 123);
            this.vGroupBoxInfosComp.TabIndex = 1;
            this.vGroupBoxInfosComp.TabStop = false;
            this.vGroupBoxInfosComp.Text = "Principales &dates";
            // 
            // avComboMonthMM3
            // 
            this.avComboMonthMM3.BackColor = System.Drawing.SystemColors.Control;
            this.avComboMonthMM3.Location = new System.Drawing.Point(171, 96);
            this.avComboMonthMM3.MaximumSize = new System.Drawing.Size(10000, 21);
            this.avComboMonthMM3.MinimumSize = new System.Drawing.Size(10, 21);
            this.avComboMonthMM3.Name = "avComboMonthMM3";
            this.avComboMonthMM3.Size = new System.Drawing.Size(94, 21);
            this.avComboMonthMM3.TabIndex = 12;
            // 
            // avComboMonthMM2
            // 
            this.avComboMonthMM2.BackColor = System.Drawing.SystemColors.Control;
            this.avComboMonthMM2.Location = new System.Drawing.Point(171, 70);
            this.avComboMonthMM2.MaximumSize = new System.Drawing.Size(10000, 21);
            this.avComboMonthMM2.MinimumSize = new System.Drawing.Size(10, 21);
            this.avComboMonthMM2.Name = "avComboMonthMM2";
            this.avComboMonthMM2.Size = new System.Drawing.Size(94, 21);
            this.avComboMonthMM2.TabIndex = 8;
            // 
            // avComboMonthMM1
            // 
            this.avComboMonthMM1.BackColor = System.Drawing.SystemColors.Control;
            this.avComboMonthMM1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.avComboMonthMM1.Location = new System.Drawing.Point(171, 19);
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
            this.vNumericUpDownAge.Location = new System.Drawing.Point(119, 43);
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
            this.vNumericUpDownAA1.FileSchema = this.TableSchema;
            this.vNumericUpDownAA1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownAA1.Location = new System.Drawing.Point(271, 20);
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
            this.vLabelEvt1.Size = new System.Drawing.Size(108, 20);
            this.vLabelEvt1.TabIndex = 6;
            this.vLabelEvt1.Text = "Evènement 1";
            this.vLabelEvt1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vNumericUpDownJJ1
            // 
            this.vNumericUpDownJJ1.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownJJ1.Champs = "jj1";
            this.vNumericUpDownJJ1.FileSchema = this.TableSchema;
            this.vNumericUpDownJJ1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownJJ1.Location = new System.Drawing.Point(119, 19);
            this.vNumericUpDownJJ1.Name = "vNumericUpDownJJ1";
            this.vNumericUpDownJJ1.Size = new System.Drawing.Size(46, 20);
            this.vNumericUpDownJJ1.TabIndex = 1;
            this.vNumericUpDownJJ1.ValueChanged += new System.EventHandler(this.vNumericUpDownJJ1_ValueChanged);
            // 
            // vNumericUpDownAA3
            // 
            this.vNumericUpDownAA3.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownAA3.Champs = "aa3";
            this.vNumericUpDownAA3.FileSchema = this.TableSchema;
            this.vNumericUpDownAA3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownAA3.Location = new System.Drawing.Point(271, 96);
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
            this.vLabelEvt2.Size = new System.Drawing.Size(107, 20);
            this.vLabelEvt2.TabIndex = 10;
            this.vLabelEvt2.Text = "Evènement 2";
            this.vLabelEvt2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vNumericUpDownJJ2
            // 
            this.vNumericUpDownJJ2.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownJJ2.Champs = "jj2";
            this.vNumericUpDownJJ2.FileSchema = this.TableSchema;
            this.vNumericUpDownJJ2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownJJ2.Location = new System.Drawing.Point(119, 69);
            this.vNumericUpDownJJ2.Name = "vNumericUpDownJJ2";
            this.vNumericUpDownJJ2.Size = new System.Drawing.Size(46, 20);
            this.vNumericUpDownJJ2.TabIndex = 7;
            this.vNumericUpDownJJ2.ValueChanged += new System.EventHandler(this.vNumericUpDownJJ2_ValueChanged);
            // 
            // vNumericUpDownAA2
            // 
            this.vNumericUpDownAA2.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownAA2.Champs = "mm3";
            this.vNumericUpDownAA2.FileSchema = this.TableSchema;
            this.vNumericUpDownAA2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownAA2.Location = new System.Drawing.Point(271, 70);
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
            this.vNumericUpDownJJ3.FileSchema = this.TableSchema;
            this.vNumericUpDownJJ3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownJJ3.Location = new System.Drawing.Point(119, 97);
            this.vNumericUpDownJJ3.Name = "vNumericUpDownJJ3";
            this.vNumericUpDownJJ3.Size = new System.Drawing.Size(46, 20);
            this.vNumericUpDownJJ3.TabIndex = 11;
            this.vNumericUpDownJJ3.ValueChanged += new System.EventHandler(this.vNumericUpDownJJ3_ValueChanged);
            // 
            // vGroupBoxSexe
            // 
            this.vGroupBoxSexe.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxSexe.Controls.Add(this.vRadioButtonFemme);
            this.vGroupBoxSexe.Controls.Add(this.vRadioButtonInconnu);
            this.vGroupBoxSexe.Controls.Add(this.vRadioButtonHomme);
            this.vGroupBoxSexe.Location = new System.Drawing.Point(333, 1);
            this.vGroupBoxSexe.Name = "vGroupBoxSexe";
            this.vGroupBoxSexe.Size = new System.Drawing.Size(81, 123);
            this.vGroupBoxSexe.TabIndex = 0;
            this.vGroupBoxSexe.TabStop = false;
            this.vGroupBoxSexe.Text = "Sexe";
            // 
            // vRadioButtonFemme
            // 
            this.vRadioButtonFemme.AutoSize = true;
            this.vRadioButtonFemme.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonFemme.Location = new System.Drawing.Point(9, 95);
            this.vRadioButtonFemme.Name = "vRadioButtonFemme";
            this.vRadioButtonFemme.Size = new System.Drawing.Size(59, 17);
            this.vRadioButtonFemme.TabIndex = 2;
            this.vRadioButtonFemme.TabStop = true;
            this.vRadioButtonFemme.Tag = "2";
            this.vRadioButtonFemme.Text = "&Femme";
            this.vRadioButtonFemme.UseVisualStyleBackColor = false;
            this.vRadioButtonFemme.CheckedChanged += new System.EventHandler(this.vRadioButtonFemme_CheckedChanged);
            // 
            // vRadioButtonInconnu
            // 
            this.vRadioButtonInconnu.AutoSize = true;
            this.vRadioButtonInconnu.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonInconnu.Location = new System.Drawing.Point(9, 19);
            this.vRadioButtonInconnu.Name = "vRadioButtonInconnu";
            this.vRadioButtonInconnu.Size = new System.Drawing.Size(64, 17);
            this.vRadioButtonInconnu.TabIndex = 0;
            this.vRadioButtonInconnu.TabStop = true;
            this.vRadioButtonInconnu.Tag = "0";
            this.vRadioButtonInconnu.Text = "&Inconnu";
            this.vRadioButtonInconnu.UseVisualStyleBackColor = false;
            // 
            // vRadioButtonHomme
            // 
            this.vRadioButtonHomme.AutoSize = true;
            this.vRadioButtonHomme.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonHomme.Location = new System.Drawing.Point(9, 57);
            this.vRadioButtonHomme.Name = "vRadioButtonHomme";
            this.vRadioButtonHomme.Size = new System.Drawing.Size(61, 17);
            this.vRadioButtonHomme.TabIndex = 1;
            this.vRadioButtonHomme.TabStop = true;
            this.vRadioButtonHomme.Tag = "1";
            this.vRadioButtonHomme.Text = "&Homme";
            this.vRadioButtonHomme.UseVisualStyleBackColor = false;
            this.vRadioButtonHomme.CheckedChanged += new System.EventHandler(this.vRadioButtonHomme_CheckedChanged);
            // 
            // vTextBoxPrenom
            // 
            this.vTextBoxPrenom.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Capitalize;
            this.vTextBoxPrenom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxPrenom.Champs = "prenom";
            this.vTextBoxPrenom.FileSchema = this.TableSchema;
            this.vTextBoxPrenom.ForceColor = false;
            this.vTextBoxPrenom.Location = new System.Drawing.Point(222, 58);
            this.vTextBoxPrenom.Name = "vTextBoxPrenom";
            this.vTextBoxPrenom.Size = new System.Drawing.Size(207, 20);
            this.vTextBoxPrenom.SupportTransparency = false;
            this.vTextBoxPrenom.TabIndex = 6;
            this.vTextBoxPrenom.TextInterieur = "";
            // 
            // vLabelPrenom
            // 
            this.vLabelPrenom.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelPrenom.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelPrenom.Location = new System.Drawing.Point(219, 39);
            this.vLabelPrenom.Name = "vLabelPrenom";
            this.vLabelPrenom.Size = new System.Drawing.Size(62, 16);
            this.vLabelPrenom.TabIndex = 4;
            this.vLabelPrenom.Text = "&Prénom";
            this.vLabelPrenom.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vTextBoxNom
            // 
            this.vTextBoxNom.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.UpperCase;
            this.vTextBoxNom.Champs = "nom";
            this.vTextBoxNom.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.vTextBoxNom.FileSchema = this.TableSchema;
            this.vTextBoxNom.ForceColor = false;
            this.vTextBoxNom.Location = new System.Drawing.Point(86, 57);
            this.vTextBoxNom.Name = "vTextBoxNom";
            this.vTextBoxNom.Size = new System.Drawing.Size(103, 20);
            this.vTextBoxNom.SupportTransparency = false;
            this.vTextBoxNom.TabIndex = 3;
            this.vTextBoxNom.TextInterieur = "";
            // 
            // vLabelNom
            // 
            this.vLabelNom.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelNom.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelNom.Location = new System.Drawing.Point(83, 39);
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
            this.vLabelIdent.Location = new System.Drawing.Point(6, 39);
            this.vLabelIdent.Name = "vLabelIdent";
            this.vLabelIdent.Size = new System.Drawing.Size(40, 16);
            this.vLabelIdent.TabIndex = 0;
            this.vLabelIdent.Text = "Id&ent.";
            this.vLabelIdent.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelPays
            // 
            this.vLabelPays.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelPays.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelPays.Location = new System.Drawing.Point(6, 207);
            this.vLabelPays.Name = "vLabelPays";
            this.vLabelPays.Size = new System.Drawing.Size(40, 21);
            this.vLabelPays.TabIndex = 15;
            this.vLabelPays.Text = "Pay&s";
            this.vLabelPays.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SchemaAdresses
            // 
            this.SchemaAdresses.Table = "adresses";
            // 
            // TableSchemaFamilleClient
            // 
            this.TableSchemaFamilleClient.Table = "familleclient";
            // 
            // vTextBoxAdr3
            // 
            this.vTextBoxAdr3.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Normal;
            this.vTextBoxAdr3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxAdr3.Champs = "adresse3";
            this.vTextBoxAdr3.FileSchema = this.SchemaAdresses;
            this.vTextBoxAdr3.ForceColor = false;
            this.vTextBoxAdr3.Location = new System.Drawing.Point(9, 148);
            this.vTextBoxAdr3.Name = "vTextBoxAdr3";
            this.vTextBoxAdr3.Size = new System.Drawing.Size(420, 20);
            this.vTextBoxAdr3.SupportTransparency = false;
            this.vTextBoxAdr3.TabIndex = 12;
            this.vTextBoxAdr3.TextInterieur = "Complément d’adresse";
            // 
            // vTextBoxAdr2
            // 
            this.vTextBoxAdr2.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Normal;
            this.vTextBoxAdr2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxAdr2.Champs = "adresse2";
            this.vTextBoxAdr2.FileSchema = this.SchemaAdresses;
            this.vTextBoxAdr2.ForceColor = false;
            this.vTextBoxAdr2.Location = new System.Drawing.Point(9, 125);
            this.vTextBoxAdr2.Name = "vTextBoxAdr2";
            this.vTextBoxAdr2.Size = new System.Drawing.Size(420, 20);
            this.vTextBoxAdr2.SupportTransparency = false;
            this.vTextBoxAdr2.TabIndex = 11;
            this.vTextBoxAdr2.TextInterieur = "Complément d’adresse";
            // 
            // vTextBoxAdr1
            // 
            this.vTextBoxAdr1.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Normal;
            this.vTextBoxAdr1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxAdr1.Champs = "adresse1";
            this.vTextBoxAdr1.FileSchema = this.SchemaAdresses;
            this.vTextBoxAdr1.ForceColor = false;
            this.vTextBoxAdr1.Location = new System.Drawing.Point(9, 102);
            this.vTextBoxAdr1.Name = "vTextBoxAdr1";
            this.vTextBoxAdr1.Size = new System.Drawing.Size(420, 20);
            this.vTextBoxAdr1.SupportTransparency = false;
            this.vTextBoxAdr1.TabIndex = 10;
            this.vTextBoxAdr1.TextInterieur = "N° et rue";
            this.vToolTip.SetToolTip(this.vTextBoxAdr1, "N° et rue");
            // 
            // vLabelCP
            // 
            this.vLabelCP.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCP.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCP.Location = new System.Drawing.Point(6, 181);
            this.vLabelCP.Name = "vLabelCP";
            this.vLabelCP.Size = new System.Drawing.Size(112, 16);
            this.vLabelCP.TabIndex = 13;
            this.vLabelCP.Text = "&Code postal et ville";
            this.vLabelCP.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelAdresse
            // 
            this.vLabelAdresse.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelAdresse.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelAdresse.Location = new System.Drawing.Point(6, 83);
            this.vLabelAdresse.Name = "vLabelAdresse";
            this.vLabelAdresse.Size = new System.Drawing.Size(100, 16);
            this.vLabelAdresse.TabIndex = 9;
            this.vLabelAdresse.Text = "&Adresse";
            this.vLabelAdresse.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelTel2
            // 
            this.vLabelTel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelTel2.Location = new System.Drawing.Point(-3, 0);
            this.vLabelTel2.Name = "vLabelTel2";
            this.vLabelTel2.Size = new System.Drawing.Size(123, 16);
            this.vLabelTel2.TabIndex = 0;
            this.vLabelTel2.Text = "Téléphone portable";
            this.vLabelTel2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelTel
            // 
            this.vLabelTel.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelTel.Location = new System.Drawing.Point(-3, 42);
            this.vLabelTel.Name = "vLabelTel";
            this.vLabelTel.Size = new System.Drawing.Size(123, 17);
            this.vLabelTel.TabIndex = 2;
            this.vLabelTel.Text = "Téléphone fixe";
            this.vLabelTel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vGroupBoxCoordTel
            // 
            this.vGroupBoxCoordTel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxCoordTel.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxCoordTel.Controls.Add(this.vSplitContainer2);
            this.vGroupBoxCoordTel.Controls.Add(this.vTextBoxEMail);
            this.vGroupBoxCoordTel.Controls.Add(this.vLabelEMail);
            this.vGroupBoxCoordTel.Location = new System.Drawing.Point(2, 0);
            this.vGroupBoxCoordTel.Name = "vGroupBoxCoordTel";
            this.vGroupBoxCoordTel.Size = new System.Drawing.Size(430, 145);
            this.vGroupBoxCoordTel.TabIndex = 1;
            this.vGroupBoxCoordTel.TabStop = false;
            this.vGroupBoxCoordTel.Text = "Coordonnées téléphoni&ques";
            // 
            // vSplitContainer2
            // 
            this.vSplitContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSplitContainer2.IsSplitterFixed = true;
            this.vSplitContainer2.Location = new System.Drawing.Point(9, 58);
            this.vSplitContainer2.Name = "vSplitContainer2";
            // 
            // vSplitContainer2.Panel1
            // 
            this.vSplitContainer2.Panel1.Controls.Add(this.vLabelTel2);
            this.vSplitContainer2.Panel1.Controls.Add(this.avPhoneTelPortable);
            this.vSplitContainer2.Panel1.Controls.Add(this.vLabelTel);
            this.vSplitContainer2.Panel1.Controls.Add(this.avPhoneTelBureau);
            // 
            // vSplitContainer2.Panel2
            // 
            this.vSplitContainer2.Panel2.Controls.Add(this.avPhoneFax);
            this.vSplitContainer2.Panel2.Controls.Add(this.vLabelTel3);
            this.vSplitContainer2.Panel2.Controls.Add(this.vLabelFax);
            this.vSplitContainer2.Panel2.Controls.Add(this.avPhoneTelAutre);
            this.vSplitContainer2.Size = new System.Drawing.Size(415, 87);
            this.vSplitContainer2.SplitterDistance = 202;
            this.vSplitContainer2.TabIndex = 2;
            this.vSplitContainer2.TabStop = false;
            // 
            // avPhoneTelPortable
            // 
            this.avPhoneTelPortable.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Normal;
            this.avPhoneTelPortable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avPhoneTelPortable.Champs = "tel1";
            this.avPhoneTelPortable.FileSchema = this.TableSchema;
            this.avPhoneTelPortable.ForceColor = false;
            this.avPhoneTelPortable.Location = new System.Drawing.Point(0, 19);
            this.avPhoneTelPortable.Name = "avPhoneTelPortable";
            this.avPhoneTelPortable.NoPays = null;
            this.avPhoneTelPortable.Number = "";
            this.avPhoneTelPortable.Size = new System.Drawing.Size(199, 20);
            this.avPhoneTelPortable.SupportTransparency = false;
            this.avPhoneTelPortable.TabIndex = 1;
            this.avPhoneTelPortable.TextInterieur = "";
            // 
            // avPhoneTelBureau
            // 
            this.avPhoneTelBureau.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Normal;
            this.avPhoneTelBureau.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avPhoneTelBureau.Champs = "tel2";
            this.avPhoneTelBureau.FileSchema = this.TableSchema;
            this.avPhoneTelBureau.ForceColor = false;
            this.avPhoneTelBureau.Location = new System.Drawing.Point(0, 62);
            this.avPhoneTelBureau.Name = "avPhoneTelBureau";
            this.avPhoneTelBureau.NoPays = null;
            this.avPhoneTelBureau.Number = "";
            this.avPhoneTelBureau.Size = new System.Drawing.Size(199, 20);
            this.avPhoneTelBureau.SupportTransparency = false;
            this.avPhoneTelBureau.TabIndex = 3;
            this.avPhoneTelBureau.TextInterieur = "";
            // 
            // avPhoneFax
            // 
            this.avPhoneFax.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Normal;
            this.avPhoneFax.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avPhoneFax.Champs = "fax";
            this.avPhoneFax.FileSchema = this.SchemaAdresses;
            this.avPhoneFax.ForceColor = false;
            this.avPhoneFax.Location = new System.Drawing.Point(6, 62);
            this.avPhoneFax.Name = "avPhoneFax";
            this.avPhoneFax.NoPays = null;
            this.avPhoneFax.Number = "";
            this.avPhoneFax.Size = new System.Drawing.Size(203, 20);
            this.avPhoneFax.SupportTransparency = false;
            this.avPhoneFax.TabIndex = 3;
            this.avPhoneFax.TextInterieur = "";
            // 
            // vLabelTel3
            // 
            this.vLabelTel3.AutoSize = true;
            this.vLabelTel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelTel3.Location = new System.Drawing.Point(3, 3);
            this.vLabelTel3.Name = "vLabelTel3";
            this.vLabelTel3.Size = new System.Drawing.Size(91, 13);
            this.vLabelTel3.TabIndex = 0;
            this.vLabelTel3.Text = "Téléphone (autre)";
            this.vLabelTel3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelFax
            // 
            this.vLabelFax.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelFax.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelFax.Location = new System.Drawing.Point(3, 43);
            this.vLabelFax.Name = "vLabelFax";
            this.vLabelFax.Size = new System.Drawing.Size(71, 16);
            this.vLabelFax.TabIndex = 2;
            this.vLabelFax.Text = "Fax";
            this.vLabelFax.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // avPhoneTelAutre
            // 
            this.avPhoneTelAutre.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Normal;
            this.avPhoneTelAutre.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avPhoneTelAutre.Champs = "tel1";
            this.avPhoneTelAutre.FileSchema = this.SchemaAdresses;
            this.avPhoneTelAutre.ForceColor = false;
            this.avPhoneTelAutre.Location = new System.Drawing.Point(6, 18);
            this.avPhoneTelAutre.Name = "avPhoneTelAutre";
            this.avPhoneTelAutre.NoPays = null;
            this.avPhoneTelAutre.Number = "";
            this.avPhoneTelAutre.Size = new System.Drawing.Size(203, 20);
            this.avPhoneTelAutre.SupportTransparency = false;
            this.avPhoneTelAutre.TabIndex = 1;
            this.avPhoneTelAutre.TextInterieur = "";
            // 
            // vTextBoxEMail
            // 
            this.vTextBoxEMail.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Mail;
            this.vTextBoxEMail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxEMail.ForceColor = false;
            this.vTextBoxEMail.Location = new System.Drawing.Point(9, 32);
            this.vTextBoxEMail.Name = "vTextBoxEMail";
            this.vTextBoxEMail.Size = new System.Drawing.Size(415, 20);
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
            // vGroupBoxCoord
            // 
            this.vGroupBoxCoord.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxCoord.Controls.Add(this.avVille1);
            this.vGroupBoxCoord.Controls.Add(this.vTextBoxIdent);
            this.vGroupBoxCoord.Controls.Add(this.schemaRaison);
            this.vGroupBoxCoord.Controls.Add(this.vLabel2);
            this.vGroupBoxCoord.Controls.Add(this.avPays1);
            this.vGroupBoxCoord.Controls.Add(this.vButtonCheckNames);
            this.vGroupBoxCoord.Controls.Add(this.vLabelIdent);
            this.vGroupBoxCoord.Controls.Add(this.vLabelPays);
            this.vGroupBoxCoord.Controls.Add(this.vLabelNom);
            this.vGroupBoxCoord.Controls.Add(this.vTextBoxNom);
            this.vGroupBoxCoord.Controls.Add(this.vLabelPrenom);
            this.vGroupBoxCoord.Controls.Add(this.vTextBoxAdr3);
            this.vGroupBoxCoord.Controls.Add(this.vTextBoxPrenom);
            this.vGroupBoxCoord.Controls.Add(this.vTextBoxAdr2);
            this.vGroupBoxCoord.Controls.Add(this.vTextBoxAdr1);
            this.vGroupBoxCoord.Controls.Add(this.vLabelAdresse);
            this.vGroupBoxCoord.Controls.Add(this.vLabelCP);
            this.vGroupBoxCoord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBoxCoord.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxCoord.Name = "vGroupBoxCoord";
            this.vGroupBoxCoord.Size = new System.Drawing.Size(435, 238);
            this.vGroupBoxCoord.TabIndex = 0;
            this.vGroupBoxCoord.TabStop = false;
            this.vGroupBoxCoord.Text = "Coordonnées postales";
            // 
            // avVille1
            // 
            this.avVille1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avVille1.BackColor = System.Drawing.SystemColors.Control;
            this.avVille1.CodePostal = "";
            this.avVille1.Location = new System.Drawing.Point(123, 181);
            this.avVille1.Name = "avVille1";
            this.avVille1.NoPays = null;
            this.avVille1.Size = new System.Drawing.Size(306, 21);
            this.avVille1.TabIndex = 14;
            this.avVille1.Ville = "";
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
            this.vTextBoxIdent.Location = new System.Drawing.Point(9, 56);
            this.vTextBoxIdent.Name = "vTextBoxIdent";
            this.vTextBoxIdent.Size = new System.Drawing.Size(71, 21);
            this.vTextBoxIdent.TabIndex = 1;
            this.vTextBoxIdent.Leave += new System.EventHandler(this.vTextBoxIdent_Leave);
            // 
            // schemaRaison
            // 
            this.schemaRaison.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Capitalize;
            this.schemaRaison.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schemaRaison.Champs = "raisonsociale";
            this.schemaRaison.FileSchema = this.TableSchema;
            this.schemaRaison.ForceColor = false;
            this.schemaRaison.Location = new System.Drawing.Point(109, 15);
            this.schemaRaison.Name = "schemaRaison";
            this.schemaRaison.Size = new System.Drawing.Size(320, 20);
            this.schemaRaison.SupportTransparency = false;
            this.schemaRaison.TabIndex = 8;
            this.schemaRaison.TextInterieur = "Société";
            this.vToolTip.SetToolTip(this.schemaRaison, "Raison sociale");
            this.schemaRaison.TextChanged += new System.EventHandler(this.schemaRaison_TextChanged);
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(6, 16);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(97, 16);
            this.vLabel2.TabIndex = 7;
            this.vLabel2.Text = "&Raison sociale";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // avPays1
            // 
            this.avPays1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avPays1.BackColor = System.Drawing.SystemColors.Control;
            this.avPays1.FormSize = new System.Drawing.Size(0, 0);
            this.avPays1.IgnoreRef = "";
            this.avPays1.Location = new System.Drawing.Point(123, 207);
            this.avPays1.MaxLength = 0;
            this.avPays1.Name = "avPays1";
            this.avPays1.Size = new System.Drawing.Size(306, 23);
            this.avPays1.TabIndex = 16;
            this.avPays1.TableToUse = AvTextBox.AvRechFile.table.Pays;
            this.avPays1.DataValidated += new System.EventHandler(this.avPays1_DataValidated);
            // 
            // vButtonCheckNames
            // 
            this.vButtonCheckNames.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vButtonCheckNames.IconSize = 32;
            this.vButtonCheckNames.ImageFromIconPack = null;
            this.vButtonCheckNames.Location = new System.Drawing.Point(195, 57);
            this.vButtonCheckNames.MultiLineLabel = true;
            this.vButtonCheckNames.Name = "vButtonCheckNames";
            this.vButtonCheckNames.Size = new System.Drawing.Size(21, 21);
            this.vButtonCheckNames.TabIndex = 5;
            this.vButtonCheckNames.TabStop = false;
            this.vButtonCheckNames.Text = "?";
            this.vButtonCheckNames.UseVisualStyleBackColor = true;
            this.vButtonCheckNames.Click += new System.EventHandler(this.vButtonCheckNames_Click);
            // 
            // fileCode_Postal
            // 
            this.fileCode_Postal.Table = "code_postal";
            // 
            // vLabelMagasin
            // 
            this.vLabelMagasin.AutoSize = true;
            this.vLabelMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMagasin.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMagasin.Location = new System.Drawing.Point(336, 0);
            this.vLabelMagasin.Name = "vLabelMagasin";
            this.vLabelMagasin.Size = new System.Drawing.Size(60, 13);
            this.vLabelMagasin.TabIndex = 4;
            this.vLabelMagasin.Text = "&Magasin lié";
            // 
            // vTextBoxCodeClient
            // 
            this.vTextBoxCodeClient.Champs = "code";
            this.vTextBoxCodeClient.FileSchema = this.fileCode;
            this.vTextBoxCodeClient.ForceColor = false;
            this.vTextBoxCodeClient.Location = new System.Drawing.Point(9, 19);
            this.vTextBoxCodeClient.Name = "vTextBoxCodeClient";
            this.vTextBoxCodeClient.Size = new System.Drawing.Size(184, 20);
            this.vTextBoxCodeClient.SupportTransparency = false;
            this.vTextBoxCodeClient.TabIndex = 1;
            this.vTextBoxCodeClient.TextInterieur = "";
            // 
            // fileCode
            // 
            this.fileCode.Table = "code";
            // 
            // vLabelCodeClient
            // 
            this.vLabelCodeClient.AutoSize = true;
            this.vLabelCodeClient.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCodeClient.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCodeClient.Location = new System.Drawing.Point(6, 4);
            this.vLabelCodeClient.Name = "vLabelCodeClient";
            this.vLabelCodeClient.Size = new System.Drawing.Size(60, 13);
            this.vLabelCodeClient.TabIndex = 0;
            this.vLabelCodeClient.Text = "Code client";
            // 
            // vLabelDateCrea
            // 
            this.vLabelDateCrea.AutoSize = true;
            this.vLabelDateCrea.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDateCrea.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDateCrea.Location = new System.Drawing.Point(196, 1);
            this.vLabelDateCrea.Name = "vLabelDateCrea";
            this.vLabelDateCrea.Size = new System.Drawing.Size(86, 13);
            this.vLabelDateCrea.TabIndex = 2;
            this.vLabelDateCrea.Text = "Date de création";
            // 
            // avDateCrea
            // 
            this.avDateCrea.BackColor = System.Drawing.SystemColors.Control;
            this.avDateCrea.DateMin = ((ObnoTor.AvDate)(null));
            this.avDateCrea.Location = new System.Drawing.Point(199, 19);
            this.avDateCrea.MinimumSize = new System.Drawing.Size(0, 22);
            this.avDateCrea.Name = "avDateCrea";
            this.avDateCrea.Size = new System.Drawing.Size(119, 22);
            this.avDateCrea.TabIndex = 3;
            // 
            // vLabelTypeClient
            // 
            this.vLabelTypeClient.AutoSize = true;
            this.vLabelTypeClient.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTypeClient.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelTypeClient.Location = new System.Drawing.Point(483, 1);
            this.vLabelTypeClient.Name = "vLabelTypeClient";
            this.vLabelTypeClient.Size = new System.Drawing.Size(74, 13);
            this.vLabelTypeClient.TabIndex = 6;
            this.vLabelTypeClient.Text = "&Type du client";
            // 
            // vGroupMain
            // 
            this.vGroupMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupMain.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupMain.Controls.Add(this.vCombTypeClient);
            this.vGroupMain.Controls.Add(this.vLabelTypeClient);
            this.vGroupMain.Controls.Add(this.avDateCrea);
            this.vGroupMain.Controls.Add(this.avRechercheMagasin);
            this.vGroupMain.Controls.Add(this.vLabelMagasin);
            this.vGroupMain.Controls.Add(this.vTextBoxCodeClient);
            this.vGroupMain.Controls.Add(this.vLabelCodeClient);
            this.vGroupMain.Controls.Add(this.vLabelDateCrea);
            this.vGroupMain.Location = new System.Drawing.Point(0, 0);
            this.vGroupMain.Name = "vGroupMain";
            this.vGroupMain.Size = new System.Drawing.Size(871, 44);
            this.vGroupMain.TabIndex = 2;
            this.vGroupMain.TabStop = false;
            // 
            // vCombTypeClient
            // 
            this.vCombTypeClient.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vCombTypeClient.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vCombTypeClient.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vCombTypeClient.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vCombTypeClient.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vCombTypeClient.DropDownWidth = 176;
            this.vCombTypeClient.Enumeration = "DalvaFen.TypeClient,DalvaFen";
            this.vCombTypeClient.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vCombTypeClient.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vCombTypeClient.FormattingEnabled = true;
            this.vCombTypeClient.Location = new System.Drawing.Point(486, 17);
            this.vCombTypeClient.Name = "vCombTypeClient";
            this.vCombTypeClient.Size = new System.Drawing.Size(378, 21);
            this.vCombTypeClient.TabIndex = 7;
            // 
            // avRechercheMagasin
            // 
            this.avRechercheMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.avRechercheMagasin.FormSize = new System.Drawing.Size(0, 0);
            this.avRechercheMagasin.IgnoreRef = "";
            this.avRechercheMagasin.Location = new System.Drawing.Point(339, 18);
            this.avRechercheMagasin.MaxLength = 0;
            this.avRechercheMagasin.Name = "avRechercheMagasin";
            this.avRechercheMagasin.Size = new System.Drawing.Size(141, 23);
            this.avRechercheMagasin.TabIndex = 5;
            this.avRechercheMagasin.TableToUse = AvTextBox.AvRechFile.table.Magasin;
            // 
            // vSplitContainer1
            // 
            this.vSplitContainer1.Action = false;
            this.vSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.IsSplitterFixed = true;
            this.vSplitContainer1.Location = new System.Drawing.Point(0, 50);
            this.vSplitContainer1.Name = "vSplitContainer1";
            // 
            // vSplitContainer1.Panel1
            // 
            this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel1.Controls.Add(this.vGroupBoxCoord);
            // 
            // vSplitContainer1.Panel2
            // 
            this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel2.Controls.Add(this.vSplitContainer3);
            this.vSplitContainer1.Panel2.Controls.Add(this.vGroupBoxCoordTel);
            this.vSplitContainer1.SavOrientation = false;
            this.vSplitContainer1.Size = new System.Drawing.Size(871, 238);
            this.vSplitContainer1.SplitterDistance = 435;
            this.vSplitContainer1.TabIndex = 0;
            this.vSplitContainer1.TabStop = false;
            // 
            // vSplitContainer3
            // 
            this.vSplitContainer3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSplitContainer3.IsSplitterFixed = true;
            this.vSplitContainer3.Location = new System.Drawing.Point(10, 148);
            this.vSplitContainer3.Name = "vSplitContainer3";
            // 
            // vSplitContainer3.Panel1
            // 
            this.vSplitContainer3.Panel1.Controls.Add(this.vLabel3);
            this.vSplitContainer3.Panel1.Controls.Add(this.schemaSIRET);
            this.vSplitContainer3.Panel1.Controls.Add(this.schemacode_naf);
            this.vSplitContainer3.Panel1.Controls.Add(this.vLabel4);
            // 
            // vSplitContainer3.Panel2
            // 
            this.vSplitContainer3.Panel2.Controls.Add(this.schrcs);
            this.vSplitContainer3.Panel2.Controls.Add(this.vLabel6);
            this.vSplitContainer3.Panel2.Controls.Add(this.vLabel5);
            this.vSplitContainer3.Panel2.Controls.Add(this.schematva_intra);
            this.vSplitContainer3.Size = new System.Drawing.Size(415, 90);
            this.vSplitContainer3.SplitterDistance = 202;
            this.vSplitContainer3.TabIndex = 7;
            this.vSplitContainer3.TabStop = false;
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(-2, 2);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(97, 16);
            this.vLabel3.TabIndex = 1;
            this.vLabel3.Text = "Code &NAF (APE):";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // schemaSIRET
            // 
            this.schemaSIRET.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.UpperCase;
            this.schemaSIRET.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schemaSIRET.Champs = "siret";
            this.schemaSIRET.FileSchema = this.TableSchema;
            this.schemaSIRET.ForceColor = false;
            this.schemaSIRET.Location = new System.Drawing.Point(0, 65);
            this.schemaSIRET.Name = "schemaSIRET";
            this.schemaSIRET.Size = new System.Drawing.Size(200, 20);
            this.schemaSIRET.SupportTransparency = false;
            this.schemaSIRET.TabIndex = 4;
            this.schemaSIRET.TextInterieur = "";
            // 
            // schemacode_naf
            // 
            this.schemacode_naf.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.UpperCase;
            this.schemacode_naf.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schemacode_naf.Champs = "code_naf";
            this.schemacode_naf.FileSchema = this.TableSchema;
            this.schemacode_naf.ForceColor = false;
            this.schemacode_naf.Location = new System.Drawing.Point(0, 23);
            this.schemacode_naf.Name = "schemacode_naf";
            this.schemacode_naf.Size = new System.Drawing.Size(200, 20);
            this.schemacode_naf.SupportTransparency = false;
            this.schemacode_naf.TabIndex = 2;
            this.schemacode_naf.TextInterieur = "";
            // 
            // vLabel4
            // 
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(-2, 46);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(97, 16);
            this.vLabel4.TabIndex = 3;
            this.vLabel4.Text = "SIRET";
            this.vLabel4.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // schrcs
            // 
            this.schrcs.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.UpperCase;
            this.schrcs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schrcs.Champs = "rcs";
            this.schrcs.FileSchema = this.TableSchema;
            this.schrcs.ForceColor = false;
            this.schrcs.Location = new System.Drawing.Point(7, 65);
            this.schrcs.Name = "schrcs";
            this.schrcs.Size = new System.Drawing.Size(202, 20);
            this.schrcs.SupportTransparency = false;
            this.schrcs.TabIndex = 8;
            this.schrcs.TextInterieur = "";
            // 
            // vLabel6
            // 
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel6.Location = new System.Drawing.Point(3, 46);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(188, 16);
            this.vLabel6.TabIndex = 7;
            this.vLabel6.Text = "RCS";
            this.vLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(3, 2);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(195, 21);
            this.vLabel5.TabIndex = 5;
            this.vLabel5.Text = "Numéro TVA Intracommunautaire";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // schematva_intra
            // 
            this.schematva_intra.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.UpperCase;
            this.schematva_intra.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schematva_intra.Champs = "tva_intra";
            this.schematva_intra.FileSchema = this.TableSchema;
            this.schematva_intra.ForceColor = false;
            this.schematva_intra.Location = new System.Drawing.Point(7, 23);
            this.schematva_intra.Name = "schematva_intra";
            this.schematva_intra.Size = new System.Drawing.Size(202, 20);
            this.schematva_intra.SupportTransparency = false;
            this.schematva_intra.TabIndex = 6;
            this.schematva_intra.TextInterieur = "";
            // 
            // browseColumnHeaderCPVilleCP
            // 
            this.browseColumnHeaderCPVilleCP.AutoGt = true;
            this.browseColumnHeaderCPVilleCP.ChampSQL = "code_poste";
            this.browseColumnHeaderCPVilleCP.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCPVilleCP.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderCPVilleCP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCPVilleCP.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderCPVilleCP.IconPackImg = null;
            this.browseColumnHeaderCPVilleCP.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderCPVilleCP.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // browseColumnHeaderCPVilleVille
            // 
            this.browseColumnHeaderCPVilleVille.AutoGt = true;
            this.browseColumnHeaderCPVilleVille.ChampSQL = "ville";
            this.browseColumnHeaderCPVilleVille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCPVilleVille.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderCPVilleVille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCPVilleVille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderCPVilleVille.IconPackImg = null;
            this.browseColumnHeaderCPVilleVille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderCPVilleVille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // browseColumnHeaderCPCP
            // 
            this.browseColumnHeaderCPCP.AutoGt = true;
            this.browseColumnHeaderCPCP.ChampSQL = "code_poste";
            this.browseColumnHeaderCPCP.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCPCP.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderCPCP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCPCP.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderCPCP.IconPackImg = null;
            this.browseColumnHeaderCPCP.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderCPCP.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // browseColumnHeaderCPVille
            // 
            this.browseColumnHeaderCPVille.AutoGt = true;
            this.browseColumnHeaderCPVille.ChampSQL = "ville";
            this.browseColumnHeaderCPVille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCPVille.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderCPVille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCPVille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderCPVille.IconPackImg = null;
            this.browseColumnHeaderCPVille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderCPVille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // browseColumnHeaderVilleCP
            // 
            this.browseColumnHeaderVilleCP.AutoGt = true;
            this.browseColumnHeaderVilleCP.ChampSQL = "code_poste";
            this.browseColumnHeaderVilleCP.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderVilleCP.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderVilleCP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderVilleCP.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderVilleCP.IconPackImg = null;
            this.browseColumnHeaderVilleCP.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderVilleCP.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // browseColumnHeaderVilleVille
            // 
            this.browseColumnHeaderVilleVille.AutoGt = true;
            this.browseColumnHeaderVilleVille.ChampSQL = "ville";
            this.browseColumnHeaderVilleVille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderVilleVille.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderVilleVille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderVilleVille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderVilleVille.IconPackImg = null;
            this.browseColumnHeaderVilleVille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderVilleVille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // browseColumnHeaderVil
            // 
            this.browseColumnHeaderVil.AutoGt = true;
            this.browseColumnHeaderVil.ChampSQL = "ville";
            this.browseColumnHeaderVil.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderVil.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderVil.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderVil.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderVil.IconPackImg = null;
            this.browseColumnHeaderVil.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderVil.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderVil.Text = "Ville";
            // 
            // browseColumnHeaderCode
            // 
            this.browseColumnHeaderCode.AutoGt = true;
            this.browseColumnHeaderCode.ChampSQL = "code_poste";
            this.browseColumnHeaderCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCode.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderCode.IconPackImg = null;
            this.browseColumnHeaderCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCode.Text = "Code postal";
            // 
            // browseColumnHeaderCP
            // 
            this.browseColumnHeaderCP.AutoGt = true;
            this.browseColumnHeaderCP.ChampSQL = "code_poste";
            this.browseColumnHeaderCP.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCP.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderCP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCP.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderCP.IconPackImg = null;
            this.browseColumnHeaderCP.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderCP.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCP.Text = "Code postal";
            // 
            // browseColumnHeaderVille
            // 
            this.browseColumnHeaderVille.AutoGt = true;
            this.browseColumnHeaderVille.ChampSQL = "ville";
            this.browseColumnHeaderVille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderVille.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderVille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderVille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderVille.IconPackImg = null;
            this.browseColumnHeaderVille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderVille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderVille.Text = "Ville";
            // 
            // ClientsModif
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vSplitContainer1);
            this.Controls.Add(this.vGroupMain);
            this.Controls.Add(this.vTabFormConteneur);
            this.MinimumSize = new System.Drawing.Size(648, 567);
            this.Name = "ClientsModif";
            this.ParentResizable = true;
            this.Size = new System.Drawing.Size(871, 567);
            this.Resize += new System.EventHandler(this.ClientsModif_Resize);
            this.vTabFormConteneur.ResumeLayout(false);
            this.vTabPage1.ResumeLayout(false);
            this.vGroupeCarte.ResumeLayout(false);
            this.vGroupBoxInfosComp.ResumeLayout(false);
            this.vGroupBoxSexe.ResumeLayout(false);
            this.vGroupBoxSexe.PerformLayout();
            this.vGroupBoxCoordTel.ResumeLayout(false);
            this.vGroupBoxCoordTel.PerformLayout();
            this.vSplitContainer2.Panel1.ResumeLayout(false);
            this.vSplitContainer2.Panel1.PerformLayout();
            this.vSplitContainer2.Panel2.ResumeLayout(false);
            this.vSplitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer2)).EndInit();
            this.vSplitContainer2.ResumeLayout(false);
            this.vGroupBoxCoord.ResumeLayout(false);
            this.vGroupBoxCoord.PerformLayout();
            this.vGroupMain.ResumeLayout(false);
            this.vGroupMain.PerformLayout();
            this.vSplitContainer1.Panel1.ResumeLayout(false);
            this.vSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
            this.vSplitContainer1.ResumeLayout(false);
            this.vSplitContainer3.Panel1.ResumeLayout(false);
            this.vSplitContainer3.Panel1.PerformLayout();
            this.vSplitContainer3.Panel2.ResumeLayout(false);
            this.vSplitContainer3.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer3)).EndInit();
            this.vSplitContainer3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public string Reference {
            get {
                return _Reference as string;
            }
        }
        internal MetierClient _MetierClient;
        private ObnoTor.FormFlottante.ConteneurTabForm vTabFormConteneur;
        public const int MsgError = 150994952;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxPrenom;
        private VegaControl.VLabel vLabelPrenom;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxNom;
        private VegaControl.VLabel vLabelNom;
        private VegaControl.VLabel vLabelIdent;
        private VegaControl.VLabel vLabelPays;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxAdr3;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxAdr2;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxAdr1;
        private VegaControl.VLabel vLabelCP;
        private VegaControl.VLabel vLabelAdresse;
        private VegaControl.VGroupBox vGroupBoxInfosComp;
        private VegaControl.VLabel vLabelTel;
        private VegaControl.VLabel vLabelTel2;
        private VegaControl.VLabel vLabelNee;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownCrit3;
        private VegaControl.VLabel vLabelEvt1;
        private VegaControl.VLabel vLabelEvt2;
        private VegaControl.VRadioButton vRadioButtonFemme;
        private VegaControl.VRadioButton vRadioButtonInconnu;
        private VegaControl.VRadioButton vRadioButtonHomme;
        private VegaControl.VGroupBox vGroupBoxCoordTel;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxEMail;
        private VegaControl.VLabel vLabelEMail;
        private VegaControl.VLabel vLabelAge;
        private VegaControl.VLabel vLabelTel3;
        private VegaControl.VGroupBox vGroupBoxCoord;
        private VegaControl.VGroupBox vGroupBoxSexe;
        private VegaControl.VLabel vLabelMagasin;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxCodeClient;
        private VegaControl.VLabel vLabelCodeClient;
        private VegaControl.VLabel vLabelDateCrea;
        private AvTextBox.AvRechFile avRechercheMagasin;
        private System.ComponentModel.IContainer components;
        private VegaControl.VButton vButtonCheckNames;
        private AvTextBox.AvRechFile avPays1;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownAA3;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownJJ3;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownAA2;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownJJ2;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownAA1;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownJJ1;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownCrit1;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownCrit2;
        private VegaControl.VLabel vLabelFax;
        private LienSGBDM.UIs.FileSchema TableSchemaFamilleClient;
        private ObnoTor.AvDate avDateCrea;
        private VegaControl.VNumericUpDown vNumericUpDownAge;
        private VegaControl.VTabPage vTabPage1;
        private AvTextBox.AvComboMonth avComboMonthMM1;
        private AvTextBox.AvComboMonth avComboMonthMM2;
        private AvTextBox.AvComboMonth avComboMonthMM3;
        private VegaControl.VLabel vLabelTypeClient;
        private VegaControl.AvComboBoxEnum vCombTypeClient;
        private VegaControl.VGroupBox vGroupMain;
        private VegaControl.VLabel vLabelCrit3;
        private VegaControl.VLabel vLabelCrit2;
        private VegaControl.VLabel vLabelCrit1;
        internal VegaControl.VCheckBox vCheckCompte;
        private VegaControl.VGroupBox vGroupeCarte;
        private AvTextBox.AvRechFile avRechFileCarte;
        private LienSGBDM.UIs.FileSchema SchemaAdresses;
        private VegaControl.VSplitContainer vSplitContainer1;
        private AvTextBox.AvPhone avPhoneFax;
        private AvTextBox.AvPhone avPhoneTelPortable;
        private AvTextBox.AvPhone avPhoneTelBureau;
        private AvTextBox.AvPhone avPhoneTelAutre;
        private LienSGBDM.UIs.FileSchema fileCode;
        private Browse.BrowseColumnHeader browseColumnHeaderCP;
        private Browse.BrowseColumnHeader browseColumnHeaderVille;
        private LienSGBDM.UIs.FileSchema fileCode_Postal;
        private Browse.BrowseColumnHeader browseColumnHeaderVil;
        private Browse.BrowseColumnHeader browseColumnHeaderCode;
        private Browse.BrowseColumnHeader browseColumnHeaderCPCP;
        private Browse.BrowseColumnHeader browseColumnHeaderCPVille;
        private Browse.BrowseColumnHeader browseColumnHeaderVilleCP;
        private Browse.BrowseColumnHeader browseColumnHeaderVilleVille;
        private Browse.BrowseColumnHeader browseColumnHeaderCPVilleCP;
        private Browse.BrowseColumnHeader browseColumnHeaderCPVilleVille;
        private LienSGBDM.UIs.SchemaNumericUpDown vCompte;
        private VegaControl.VLabel vLabel1;
        private LienSGBDM.UIs.SchemaTextBox schemaRaison;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VLabel vLabel5;
        private VegaControl.VLabel vLabel4;
        private VegaControl.VLabel vLabel3;
        private LienSGBDM.UIs.SchemaTextBox schematva_intra;
        private LienSGBDM.UIs.SchemaTextBox schemaSIRET;
        private LienSGBDM.UIs.SchemaTextBox schemacode_naf;
        private Clients.TabForms.BrowseCliDiffusion browseCliDiffusion1;
        private VegaControl.VComboBox vTextBoxIdent;
        private AvTextBox.AvVille avVille1;
        private VegaControl.VSplitContainer vSplitContainer2;
        private VegaControl.VSplitContainer vSplitContainer3;
        private LienSGBDM.UIs.SchemaTextBox schrcs;
        private VegaControl.VLabel vLabel6;
    }
}

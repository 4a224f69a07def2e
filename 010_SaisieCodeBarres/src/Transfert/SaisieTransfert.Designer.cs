namespace SaisieCodeBarres.Transfert
{
	partial class SaisieTransfert
	{
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private VegaControl.VSeparator vSeparator1;
		private VegaControl.VGroupBox vGroupBoxNewCB;
		private Browse.BrowseColumnHeader bColCode;
		private Browse.BrowseColumnHeader bColQteD;
		private Browse.BrowseColumnHeader bColMagE;
		private Browse.BrowseColumnHeader bColMagR;
		private Browse.BrowseColumnHeader bColCodeModele;
		private Browse.BrowseColumnHeader bColLibModele;
		private Browse.BrowseColumnHeader bColLibCritere;
		private Browse.BrowseColumnHeader bColTaille;
		private Browse.BrowseColumnHeader bColMarque;
		private Browse.BrowseColumnHeader bColRFS;
		private Browse.BrowseColumnHeader bColCat1;
		private Browse.BrowseColumnHeader bColCat2;
		private Browse.BrowseColumnHeader bColCat3;
		private Browse.BrowseColumnHeader bColCat4;
		private VegaControl.VRetractGroup2 vRetractGroup21;
		private VegaControl.AvComboBoxEnum vComboBoxTypeTra;
		private ObnoTor.AvDate avDate;
		private LienSGBDM.UIs.SchemaTextBox schemaTextBoxLib;
		private AvTextBox.AvRechFile AvRechFileCollection;
		private VegaControl.VLabel vLabelCoef;
		private LienSGBDM.UIs.SchemaNumericUpDown schemaNumUpDownCoef;
		private VegaControl.VLabel vLabelColl;
		private VegaControl.VLabel vLabelType;
		private VegaControl.VLabel vLabelLib;
		private VegaControl.VLabel vLabelDate;
		private LienSGBDM.UIs.SchemaNumericUpDown schemaNumSaisieQte;
		private VegaControl.Templates.VButtonTemplate vButtonBrowseModif;
		private VegaControl.Templates.VButtonTemplate vButtonBrowseDel;
		private Browse.BrowseForceTri browseCb;
		private VegaControl.VLabel vLabelCB;
		private VegaControl.VCheckBox vCheckBoxQteAuto;
		private VegaControl.VLabel vLabelQte;
		private VegaControl.VPanel vPanelSaisieCB;
		private LectureCodeBarres.ControlCode controlCodeBarres;
		private VegaControl.VPanel vPanelEnteteFields;
		private VegaControl.Templates.VButtonTemplate vButtonFermer;
		private LienSGBDM.UIs.FileSchema fileSchemaCode;
		private AvTextBox.AvMagasin avRechFileMagRec;
		private AvTextBox.AvMagasin avRechFileMagEme;
		private VegaControl.VLabel vLabelMagR;
		private VegaControl.VLabel vLabelMagE;
		private VegaControl.VSeparator vSeparator2;
		private VegaControl.VPanel vPanelMain;
		private LienSGBDM.UIs.FileSchema fileEntTraBar;
		private Browse.BrowseColumnHeader bCodeRef;
		private VegaControl.VTabControl vTabControl1;
		private VegaControl.VTabPage vTabSaisie;
		private VegaControl.VTabPage vTabControl;
		private Compare compare1;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaisieTransfert));
			CompareX compareX1 = new CompareX();
			this.vSeparator1 = new VegaControl.VSeparator();
			this.vGroupBoxNewCB = new VegaControl.VGroupBox();
			this.vSeparator2 = new VegaControl.VSeparator();
			this.vLabelMagR = new VegaControl.VLabel();
			this.vLabelMagE = new VegaControl.VLabel();
			this.avRechFileMagRec = new AvTextBox.AvMagasin();
			this.avRechFileMagEme = new AvTextBox.AvMagasin();
			this.controlCodeBarres = new LectureCodeBarres.ControlCode();
			this.fileSchemaCode = new LienSGBDM.UIs.FileSchema(this.components);
			this.vCheckBoxQteAuto = new VegaControl.VCheckBox();
			this.schemaNumSaisieQte = new LienSGBDM.UIs.SchemaNumericUpDown();
			this.vLabelQte = new VegaControl.VLabel();
			this.vLabelCB = new VegaControl.VLabel();
			this.vButtonBrowseModif = new VegaControl.Templates.VButtonTemplate();
			this.vButtonBrowseDel = new VegaControl.Templates.VButtonTemplate();
			this.browseCb = new Browse.BrowseForceTri();
			this.bColCode = new Browse.BrowseColumnHeader();
			this.bColQteD = new Browse.BrowseColumnHeader();
			this.bColMagE = new Browse.BrowseColumnHeader();
			this.bColMagR = new Browse.BrowseColumnHeader();
			this.bColCodeModele = new Browse.BrowseColumnHeader();
			this.bColLibModele = new Browse.BrowseColumnHeader();
			this.bColLibCritere = new Browse.BrowseColumnHeader();
			this.bColTaille = new Browse.BrowseColumnHeader();
			this.bColMarque = new Browse.BrowseColumnHeader();
			this.bColRFS = new Browse.BrowseColumnHeader();
			this.bColCat1 = new Browse.BrowseColumnHeader();
			this.bColCat2 = new Browse.BrowseColumnHeader();
			this.bColCat3 = new Browse.BrowseColumnHeader();
			this.bColCat4 = new Browse.BrowseColumnHeader();
			this.bCodeRef = new Browse.BrowseColumnHeader();
			this.vRetractGroup21 = new VegaControl.VRetractGroup2();
			this.vPanelEnteteFields = new VegaControl.VPanel();
			this.vComboBoxTypeTra = new VegaControl.AvComboBoxEnum();
			this.vLabelDate = new VegaControl.VLabel();
			this.vLabelLib = new VegaControl.VLabel();
			this.vLabelType = new VegaControl.VLabel();
			this.avDate = new ObnoTor.AvDate();
			this.vLabelColl = new VegaControl.VLabel();
			this.schemaTextBoxLib = new LienSGBDM.UIs.SchemaTextBox();
			this.schemaNumUpDownCoef = new LienSGBDM.UIs.SchemaNumericUpDown();
			this.fileEntTraBar = new LienSGBDM.UIs.FileSchema(this.components);
			this.AvRechFileCollection = new AvTextBox.AvRechFile();
			this.vLabelCoef = new VegaControl.VLabel();
			this.vPanelSaisieCB = new VegaControl.VPanel();
			this.vTabControl1 = new VegaControl.VTabControl();
			this.vTabSaisie = new VegaControl.VTabPage();
			this.vTabControl = new VegaControl.VTabPage();
			this.compare1 = new Compare();
			this.vButtonFermer = new VegaControl.Templates.VButtonTemplate();
			this.vPanelMain = new VegaControl.VPanel();
			this.vGroupBoxNewCB.SuspendLayout();
			this.vRetractGroup21.vPanelContainer.SuspendLayout();
			this.vRetractGroup21.SuspendLayout();
			this.vPanelEnteteFields.SuspendLayout();
			this.vPanelSaisieCB.SuspendLayout();
			this.vTabControl1.SuspendLayout();
			this.vTabSaisie.SuspendLayout();
			this.vTabControl.SuspendLayout();
			this.vPanelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// vToolTip
			// 
			this.vToolTip.AutoPopDelay = 4800;
			// 
			// vSeparator1
			// 
			this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
			this.vSeparator1.Dock = System.Windows.Forms.DockStyle.Top;
			this.vSeparator1.Location = new System.Drawing.Point(0, 106);
			this.vSeparator1.Name = "vSeparator1";
			this.vSeparator1.Size = new System.Drawing.Size(736, 10);
			this.vSeparator1.TabIndex = 1;
			this.vSeparator1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSeparator1, "");
			// 
			// vGroupBoxNewCB
			// 
			this.vGroupBoxNewCB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBoxNewCB.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBoxNewCB.Controls.Add(this.vSeparator2);
			this.vGroupBoxNewCB.Controls.Add(this.vLabelMagR);
			this.vGroupBoxNewCB.Controls.Add(this.vLabelMagE);
			this.vGroupBoxNewCB.Controls.Add(this.avRechFileMagRec);
			this.vGroupBoxNewCB.Controls.Add(this.avRechFileMagEme);
			this.vGroupBoxNewCB.Controls.Add(this.controlCodeBarres);
			this.vGroupBoxNewCB.Controls.Add(this.vCheckBoxQteAuto);
			this.vGroupBoxNewCB.Controls.Add(this.schemaNumSaisieQte);
			this.vGroupBoxNewCB.Controls.Add(this.vLabelQte);
			this.vGroupBoxNewCB.Controls.Add(this.vLabelCB);
			this.vGroupBoxNewCB.Location = new System.Drawing.Point(0, 226);
			this.vGroupBoxNewCB.Name = "vGroupBoxNewCB";
			this.vGroupBoxNewCB.Size = new System.Drawing.Size(736, 73);
			this.vGroupBoxNewCB.TabIndex = 0;
			this.vGroupBoxNewCB.TabStop = false;
			this.vGroupBoxNewCB.Text = "Nouveau code barres";
			this.vToolTip.SetToolTip(this.vGroupBoxNewCB, "");
			// 
			// vSeparator2
			// 
			this.vSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
			this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
			this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
			this.vSeparator2.Location = new System.Drawing.Point(285, 19);
			this.vSeparator2.Name = "vSeparator2";
			this.vSeparator2.Size = new System.Drawing.Size(20, 48);
			this.vSeparator2.TabIndex = 4;
			this.vSeparator2.TabStop = false;
			this.vToolTip.SetToolTip(this.vSeparator2, "");
			this.vSeparator2.VerticalSeparator = true;
			// 
			// vLabelMagR
			// 
			this.vLabelMagR.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelMagR.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelMagR.Location = new System.Drawing.Point(6, 46);
			this.vLabelMagR.Name = "vLabelMagR";
			this.vLabelMagR.Size = new System.Drawing.Size(87, 21);
			this.vLabelMagR.TabIndex = 2;
			this.vLabelMagR.Text = "Mag. &récepteur";
			this.vLabelMagR.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vLabelMagR, "");
			// 
			// vLabelMagE
			// 
			this.vLabelMagE.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelMagE.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelMagE.Location = new System.Drawing.Point(6, 19);
			this.vLabelMagE.Name = "vLabelMagE";
			this.vLabelMagE.Size = new System.Drawing.Size(87, 21);
			this.vLabelMagE.TabIndex = 0;
			this.vLabelMagE.Text = "Mag. émette&ur";
			this.vLabelMagE.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vLabelMagE, "");
			// 
			// avRechFileMagRec
			// 
			this.avRechFileMagRec.BackColor = System.Drawing.SystemColors.Control;
			this.avRechFileMagRec.HideCheckBox = true;
			this.avRechFileMagRec.Location = new System.Drawing.Point(93, 46);
			this.avRechFileMagRec.Name = "avRechFileMagRec";
			this.avRechFileMagRec.Size = new System.Drawing.Size(192, 21);
			this.avRechFileMagRec.TabIndex = 3;
			this.avRechFileMagRec.TMagasin = AvTextBox.AvMagasin.TypeAvMagasin.Recepteur;
			this.vToolTip.SetToolTip(this.avRechFileMagRec, "");
			// 
			// avRechFileMagEme
			// 
			this.avRechFileMagEme.BackColor = System.Drawing.SystemColors.Control;
			this.avRechFileMagEme.HideCheckBox = true;
			this.avRechFileMagEme.Location = new System.Drawing.Point(93, 19);
			this.avRechFileMagEme.Name = "avRechFileMagEme";
			this.avRechFileMagEme.Size = new System.Drawing.Size(192, 21);
			this.avRechFileMagEme.TabIndex = 1;
			this.avRechFileMagEme.TMagasin = AvTextBox.AvMagasin.TypeAvMagasin.Emetteur;
			this.vToolTip.SetToolTip(this.avRechFileMagEme, "");
			// 
			// controlCodeBarres
			// 
			this.controlCodeBarres.Champs = "code";
			this.controlCodeBarres.FileSchema = this.fileSchemaCode;
			this.controlCodeBarres.ForceColor = false;
			this.controlCodeBarres.KeepDisplay = true;
			this.controlCodeBarres.Location = new System.Drawing.Point(392, 20);
			this.controlCodeBarres.Name = "controlCodeBarres";
			this.controlCodeBarres.Size = new System.Drawing.Size(140, 20);
			this.controlCodeBarres.SupportTransparency = false;
			this.controlCodeBarres.TabIndex = 6;
			this.controlCodeBarres.TextInterieur = "Rechercher par codes...";
			this.vToolTip.SetToolTip(this.controlCodeBarres, "");
			this.controlCodeBarres.TypeRecherche = LectureCodeBarres.TypeRecherche.Serveur;
			this.controlCodeBarres.EvRechercheTerminee += new System.EventHandler<piu_GestionStock.EventArgsSelect>(this.controlCodeBarres_EvRechercheTerminee);
			// 
			// fileSchemaCode
			// 
			this.fileSchemaCode.Table = "tracode";
			// 
			// vCheckBoxQteAuto
			// 
			this.vCheckBoxQteAuto.AutoSize = true;
			this.vCheckBoxQteAuto.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckBoxQteAuto.Checked = true;
			this.vCheckBoxQteAuto.CheckState = System.Windows.Forms.CheckState.Checked;
			this.vCheckBoxQteAuto.ImageFromIconPack = null;
			this.vCheckBoxQteAuto.Location = new System.Drawing.Point(456, 50);
			this.vCheckBoxQteAuto.Name = "vCheckBoxQteAuto";
			this.vCheckBoxQteAuto.Size = new System.Drawing.Size(73, 17);
			this.vCheckBoxQteAuto.TabIndex = 9;
			this.vCheckBoxQteAuto.TabStop = false;
			this.vCheckBoxQteAuto.Text = "Qté. &auto.";
			this.vToolTip.SetToolTip(this.vCheckBoxQteAuto, "Cocher pour appliquer automatiquement une quantité au code barres");
			this.vCheckBoxQteAuto.UseVisualStyleBackColor = true;
			this.vCheckBoxQteAuto.CheckedChanged += new System.EventHandler(this.vChkBxAuto_CheckedChanged);
			// 
			// schemaNumSaisieQte
			// 
			this.schemaNumSaisieQte.BackColor = System.Drawing.SystemColors.Window;
			this.schemaNumSaisieQte.Champs = "qte_d";
			this.schemaNumSaisieQte.Enabled = false;
			this.schemaNumSaisieQte.FileSchema = this.fileSchemaCode;
			this.schemaNumSaisieQte.ForeColor = System.Drawing.SystemColors.WindowText;
			this.schemaNumSaisieQte.Location = new System.Drawing.Point(392, 47);
			this.schemaNumSaisieQte.Name = "schemaNumSaisieQte";
			this.schemaNumSaisieQte.Size = new System.Drawing.Size(58, 20);
			this.schemaNumSaisieQte.TabIndex = 8;
			this.vToolTip.SetToolTip(this.schemaNumSaisieQte, "");
			this.schemaNumSaisieQte.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.schemaNumSaisieQte.Validated += new System.EventHandler(this.schemaNumSaisieQte_Validated);
			// 
			// vLabelQte
			// 
			this.vLabelQte.AutoSize = true;
			this.vLabelQte.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelQte.Enabled = false;
			this.vLabelQte.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelQte.Location = new System.Drawing.Point(311, 50);
			this.vLabelQte.Name = "vLabelQte";
			this.vLabelQte.Size = new System.Drawing.Size(47, 13);
			this.vLabelQte.TabIndex = 7;
			this.vLabelQte.Text = "&Quantité";
			this.vToolTip.SetToolTip(this.vLabelQte, "");
			// 
			// vLabelCB
			// 
			this.vLabelCB.AutoSize = true;
			this.vLabelCB.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelCB.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelCB.Location = new System.Drawing.Point(311, 23);
			this.vLabelCB.Name = "vLabelCB";
			this.vLabelCB.Size = new System.Drawing.Size(64, 13);
			this.vLabelCB.TabIndex = 5;
			this.vLabelCB.Text = "Code &barres";
			this.vToolTip.SetToolTip(this.vLabelCB, "");
			// 
			// vButtonBrowseModif
			// 
			this.vButtonBrowseModif.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Modifier;
			this.vButtonBrowseModif.Location = new System.Drawing.Point(0, 172);
			this.vButtonBrowseModif.Name = "vButtonBrowseModif";
			this.vButtonBrowseModif.TabIndex = 1;
			this.vToolTip.SetToolTip(this.vButtonBrowseModif, "Modifie l\'enregistrement actuellement sélectionné");
			this.vButtonBrowseModif.UseVisualStyleBackColor = true;
			// 
			// vButtonBrowseDel
			// 
			this.vButtonBrowseDel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Supprimer;
			this.vButtonBrowseDel.Location = new System.Drawing.Point(81, 172);
			this.vButtonBrowseDel.Name = "vButtonBrowseDel";
			this.vButtonBrowseDel.TabIndex = 2;
			this.vToolTip.SetToolTip(this.vButtonBrowseDel, "Supprime l\'enregistrement actuellement sélectionné");
			this.vButtonBrowseDel.UseVisualStyleBackColor = true;
			// 
			// browseCb
			// 
			this.browseCb.ActiveLecture = false;
			this.browseCb.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.browseCb.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.browseCb.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.browseCb.BClone = null;
			this.browseCb.BCreer = null;
			this.browseCb.BLien = null;
			this.browseCb.BModifier = this.vButtonBrowseModif;
			this.browseCb.BSelect = null;
			this.browseCb.BSupprimer = this.vButtonBrowseDel;
			this.browseCb.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browseCb.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.browseCb.ColorGrille = System.Drawing.Color.LightGray;
			this.browseCb.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
			this.browseCb.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browseCb.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
			this.browseCb.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browseCb.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColCode,
            this.bColQteD,
            this.bColMagE,
            this.bColMagR,
            this.bColCodeModele,
            this.bColLibModele,
            this.bColLibCritere,
            this.bColTaille,
            this.bColMarque,
            this.bColRFS,
            this.bColCat1,
            this.bColCat2,
            this.bColCat3,
            this.bColCat4,
            this.bCodeRef});
			this.browseCb.DesActiveFiltre = true;
			this.browseCb.FenetrePop = false;
			this.browseCb.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browseCb.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browseCb.GuidBrowse = "{7864DC9E-F7D1-4C06-9FB4-7B2EC24D53B7}";
			this.browseCb.LigneTotal = true;
			this.browseCb.LinkedTabForms = null;
			this.browseCb.Location = new System.Drawing.Point(0, 0);
			this.browseCb.Metro = false;
			this.browseCb.Name = "browseCb";
			this.browseCb.SelectNiveauTree = 0;
			this.browseCb.SelectParClickDroit = true;
			this.browseCb.Size = new System.Drawing.Size(729, 166);
			this.browseCb.SqlAddColSelect = "t.no_magasinlien, t.no_magasin";
			this.browseCb.SqlAddOrder = "t.no_tracode";
			this.browseCb.SqlAddTable = resources.GetString("browseCb.SqlAddTable");
			this.browseCb.SqlChampDeReference = "t.no_tracode";
			this.browseCb.SQLLien = "";
			this.browseCb.SupportLocalization = false;
			this.browseCb.TabIndex = 0;
			this.browseCb.TailleHeader = 20;
			this.browseCb.Tailleligne = 18;
			this.browseCb.TailleSupHeader = 20;
			this.browseCb.Text = "browseCb";
			this.vToolTip.SetToolTip(this.browseCb, "");
			this.browseCb.TreeColumn = null;
			this.browseCb.TypeFormSaisie = "";
			this.browseCb.EventModification += new Listes.EventData(this.browseCb_EventModification);
			this.browseCb.EventSuppression += new Listes.EventData(this.browseCb_EventSuppression);
			this.browseCb.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseCb_SelectedIndexChanged);
			// 
			// bColCode
			// 
			this.bColCode.AutoGt = true;
			this.bColCode.ChampSQL = "t.code";
			this.bColCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCode.ColForeColor = System.Drawing.Color.Black;
			this.bColCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColCode.FormatChamp = DalvaFen.ColumnCasing.Majuscule;
			this.bColCode.IconPackImg = null;
			this.bColCode.ListView = this.browseCb;
			this.bColCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCode.Text = "Codes barres";
			this.bColCode.Width = 100;
			// 
			// bColQteD
			// 
			this.bColQteD.AutoGt = true;
			this.bColQteD.AutoTotal = true;
			this.bColQteD.ChampSQL = "t.qte_d";
			this.bColQteD.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bColQteD.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColQteD.ColForeColor = System.Drawing.Color.Black;
			this.bColQteD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColQteD.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColQteD.FormatChamp = DalvaFen.ColumnCasing.Normal3;
			this.bColQteD.IconPackImg = null;
			this.bColQteD.ListView = this.browseCb;
			this.bColQteD.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColQteD.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColQteD.Text = "Quantité";
			this.bColQteD.Width = 60;
			// 
			// bColMagE
			// 
			this.bColMagE.AutoGt = true;
			this.bColMagE.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColMagE.ColForeColor = System.Drawing.Color.Black;
			this.bColMagE.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColMagE.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColMagE.IconPackImg = null;
			this.bColMagE.ListView = this.browseCb;
			this.bColMagE.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColMagE.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColMagE.Text = "Magasin émetteur";
			this.bColMagE.Width = 80;
			// 
			// bColMagR
			// 
			this.bColMagR.AutoGt = true;
			this.bColMagR.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColMagR.ColForeColor = System.Drawing.Color.Black;
			this.bColMagR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColMagR.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColMagR.IconPackImg = null;
			this.bColMagR.ListView = this.browseCb;
			this.bColMagR.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColMagR.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColMagR.Text = "Magasin récepteur";
			this.bColMagR.Width = 80;
			// 
			// bColCodeModele
			// 
			this.bColCodeModele.AutoGt = true;
			this.bColCodeModele.ChampSQL = "mod.code_modele";
			this.bColCodeModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCodeModele.ColForeColor = System.Drawing.Color.Black;
			this.bColCodeModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCodeModele.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColCodeModele.IconPackImg = null;
			this.bColCodeModele.ListView = this.browseCb;
			this.bColCodeModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColCodeModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCodeModele.Text = "Code modèle";
			this.bColCodeModele.Width = 70;
			// 
			// bColLibModele
			// 
			this.bColLibModele.AutoGt = true;
			this.bColLibModele.ChampSQL = "mod.libelle";
			this.bColLibModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColLibModele.ColForeColor = System.Drawing.Color.Black;
			this.bColLibModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColLibModele.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColLibModele.IconPackImg = null;
			this.bColLibModele.ListView = this.browseCb;
			this.bColLibModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColLibModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColLibModele.Text = "Libellé modèle";
			this.bColLibModele.Width = 70;
			// 
			// bColLibCritere
			// 
			this.bColLibCritere.AutoGt = true;
			this.bColLibCritere.ChampSQL = "crit.libelle";
			this.bColLibCritere.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColLibCritere.ColForeColor = System.Drawing.Color.Black;
			this.bColLibCritere.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColLibCritere.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColLibCritere.IconPackImg = null;
			this.bColLibCritere.ListView = this.browseCb;
			this.bColLibCritere.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColLibCritere.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColLibCritere.Text = "Libellé critère";
			this.bColLibCritere.Width = 70;
			// 
			// bColTaille
			// 
			this.bColTaille.AutoGt = true;
			this.bColTaille.ChampSQL = "lt.libelle";
			this.bColTaille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColTaille.ColForeColor = System.Drawing.Color.Black;
			this.bColTaille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColTaille.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColTaille.IconPackImg = null;
			this.bColTaille.ListView = this.browseCb;
			this.bColTaille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColTaille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColTaille.Text = "Taille";
			this.bColTaille.Width = 50;
			// 
			// bColMarque
			// 
			this.bColMarque.AutoGt = true;
			this.bColMarque.ChampSQL = "marq.nom";
			this.bColMarque.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColMarque.ColForeColor = System.Drawing.Color.Black;
			this.bColMarque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColMarque.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColMarque.IconPackImg = null;
			this.bColMarque.ListView = this.browseCb;
			this.bColMarque.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColMarque.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColMarque.Text = "Marque";
			this.bColMarque.Width = 60;
			// 
			// bColRFS
			// 
			this.bColRFS.AutoGt = true;
			this.bColRFS.ChampSQL = "rfs.libelle";
			this.bColRFS.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColRFS.ColForeColor = System.Drawing.Color.Black;
			this.bColRFS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColRFS.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColRFS.IconPackImg = null;
			this.bColRFS.ListView = this.browseCb;
			this.bColRFS.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColRFS.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColRFS.Text = "Sous famille";
			this.bColRFS.Width = 60;
			// 
			// bColCat1
			// 
			this.bColCat1.AutoGt = true;
			this.bColCat1.ChampSQL = "c1.libelle";
			this.bColCat1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCat1.ColForeColor = System.Drawing.Color.Black;
			this.bColCat1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCat1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColCat1.IconPackImg = null;
			this.bColCat1.ListView = this.browseCb;
			this.bColCat1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColCat1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCat1.Text = "Catégorie 1";
			this.bColCat1.Width = 60;
			// 
			// bColCat2
			// 
			this.bColCat2.AutoGt = true;
			this.bColCat2.ChampSQL = "c2.libelle";
			this.bColCat2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCat2.ColForeColor = System.Drawing.Color.Black;
			this.bColCat2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCat2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColCat2.IconPackImg = null;
			this.bColCat2.ListView = this.browseCb;
			this.bColCat2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColCat2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCat2.Text = "Catégorie 2";
			this.bColCat2.Width = 60;
			// 
			// bColCat3
			// 
			this.bColCat3.AutoGt = true;
			this.bColCat3.ChampSQL = "c3.libelle";
			this.bColCat3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCat3.ColForeColor = System.Drawing.Color.Black;
			this.bColCat3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCat3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColCat3.IconPackImg = null;
			this.bColCat3.ListView = this.browseCb;
			this.bColCat3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColCat3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCat3.Text = "Catégorie 3";
			this.bColCat3.Width = 60;
			// 
			// bColCat4
			// 
			this.bColCat4.AutoGt = true;
			this.bColCat4.ChampSQL = "c4.libelle";
			this.bColCat4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCat4.ColForeColor = System.Drawing.Color.Black;
			this.bColCat4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCat4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColCat4.IconPackImg = null;
			this.bColCat4.ListView = this.browseCb;
			this.bColCat4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColCat4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCat4.Text = "Catégorie 4";
			this.bColCat4.Width = 60;
			// 
			// bCodeRef
			// 
			this.bCodeRef.AutoGt = true;
			this.bCodeRef.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCodeRef.ColForeColor = System.Drawing.Color.Black;
			this.bCodeRef.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCodeRef.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCodeRef.IconPackImg = null;
			this.bCodeRef.ListView = this.browseCb;
			this.bCodeRef.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCodeRef.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			// 
			// vRetractGroup21
			// 
			this.vRetractGroup21.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
			this.vRetractGroup21.BackColor = System.Drawing.SystemColors.Control;
			this.vRetractGroup21.Dock = System.Windows.Forms.DockStyle.Top;
			this.vRetractGroup21.Location = new System.Drawing.Point(0, 0);
			this.vRetractGroup21.MinimumSize = new System.Drawing.Size(1, 1);
			this.vRetractGroup21.Name = "vRetractGroup21";
			this.vRetractGroup21.Size = new System.Drawing.Size(736, 106);
			this.vRetractGroup21.TabIndex = 2;
			this.vRetractGroup21.Title = "Entête de la saisie";
			this.vToolTip.SetToolTip(this.vRetractGroup21, "");
			// 
			// vRetractGroup21.vPanelContainer
			// 
			this.vRetractGroup21.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
			this.vRetractGroup21.vPanelContainer.Controls.Add(this.vPanelEnteteFields);
			this.vRetractGroup21.vPanelContainer.Location = new System.Drawing.Point(18, 21);
			this.vRetractGroup21.vPanelContainer.Name = "_vPanelContainer";
			this.vRetractGroup21.vPanelContainer.Size = new System.Drawing.Size(531, 85);
			this.vRetractGroup21.vPanelContainer.TabIndex = 2;
			this.vToolTip.SetToolTip(this.vRetractGroup21.vPanelContainer, "");
			// 
			// vPanelEnteteFields
			// 
			this.vPanelEnteteFields.BackColor = System.Drawing.SystemColors.Control;
			this.vPanelEnteteFields.Controls.Add(this.vComboBoxTypeTra);
			this.vPanelEnteteFields.Controls.Add(this.vLabelDate);
			this.vPanelEnteteFields.Controls.Add(this.vLabelLib);
			this.vPanelEnteteFields.Controls.Add(this.vLabelType);
			this.vPanelEnteteFields.Controls.Add(this.avDate);
			this.vPanelEnteteFields.Controls.Add(this.vLabelColl);
			this.vPanelEnteteFields.Controls.Add(this.schemaTextBoxLib);
			this.vPanelEnteteFields.Controls.Add(this.schemaNumUpDownCoef);
			this.vPanelEnteteFields.Controls.Add(this.AvRechFileCollection);
			this.vPanelEnteteFields.Controls.Add(this.vLabelCoef);
			this.vPanelEnteteFields.Dock = System.Windows.Forms.DockStyle.Top;
			this.vPanelEnteteFields.Enabled = false;
			this.vPanelEnteteFields.Location = new System.Drawing.Point(0, 0);
			this.vPanelEnteteFields.Name = "vPanelEnteteFields";
			this.vPanelEnteteFields.Size = new System.Drawing.Size(531, 85);
			this.vPanelEnteteFields.TabIndex = 0;
			this.vToolTip.SetToolTip(this.vPanelEnteteFields, "");
			// 
			// vComboBoxTypeTra
			// 
			this.vComboBoxTypeTra.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.vComboBoxTypeTra.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.vComboBoxTypeTra.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.vComboBoxTypeTra.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.vComboBoxTypeTra.DropDownWidth = 263;
			this.vComboBoxTypeTra.Enumeration = "";
			this.vComboBoxTypeTra.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.vComboBoxTypeTra.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.vComboBoxTypeTra.FormattingEnabled = true;
			this.vComboBoxTypeTra.Location = new System.Drawing.Point(0, 17);
			this.vComboBoxTypeTra.Name = "vComboBoxTypeTra";
			this.vComboBoxTypeTra.Size = new System.Drawing.Size(160, 21);
			this.vComboBoxTypeTra.TabIndex = 1;
			this.vToolTip.SetToolTip(this.vComboBoxTypeTra, "");
			this.vComboBoxTypeTra.SelectedIndexChanged += new System.EventHandler(this.vComboBoxTypeTra_SelectedIndexChanged);
			// 
			// vLabelDate
			// 
			this.vLabelDate.AutoSize = true;
			this.vLabelDate.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelDate.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelDate.Location = new System.Drawing.Point(181, 0);
			this.vLabelDate.Name = "vLabelDate";
			this.vLabelDate.Size = new System.Drawing.Size(30, 13);
			this.vLabelDate.TabIndex = 2;
			this.vLabelDate.Text = "&Date";
			this.vToolTip.SetToolTip(this.vLabelDate, "");
			// 
			// vLabelLib
			// 
			this.vLabelLib.AutoSize = true;
			this.vLabelLib.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelLib.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelLib.Location = new System.Drawing.Point(-3, 43);
			this.vLabelLib.Name = "vLabelLib";
			this.vLabelLib.Size = new System.Drawing.Size(37, 13);
			this.vLabelLib.TabIndex = 6;
			this.vLabelLib.Text = "&Libellé";
			this.vToolTip.SetToolTip(this.vLabelLib, "");
			// 
			// vLabelType
			// 
			this.vLabelType.AutoSize = true;
			this.vLabelType.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelType.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelType.Location = new System.Drawing.Point(-3, 0);
			this.vLabelType.Name = "vLabelType";
			this.vLabelType.Size = new System.Drawing.Size(31, 13);
			this.vLabelType.TabIndex = 0;
			this.vLabelType.Text = "&Type";
			this.vToolTip.SetToolTip(this.vLabelType, "");
			// 
			// avDate
			// 
			this.avDate.BackColor = System.Drawing.SystemColors.Control;
			this.avDate.DateMin = null;
			this.avDate.Location = new System.Drawing.Point(184, 17);
			this.avDate.MinimumSize = new System.Drawing.Size(0, 22);
			this.avDate.Name = "avDate";
			this.avDate.Size = new System.Drawing.Size(160, 22);
			this.avDate.TabIndex = 3;
			this.vToolTip.SetToolTip(this.avDate, "");
			// 
			// vLabelColl
			// 
			this.vLabelColl.AutoSize = true;
			this.vLabelColl.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelColl.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelColl.Location = new System.Drawing.Point(365, 0);
			this.vLabelColl.Name = "vLabelColl";
			this.vLabelColl.Size = new System.Drawing.Size(53, 13);
			this.vLabelColl.TabIndex = 4;
			this.vLabelColl.Text = "&Collection";
			this.vToolTip.SetToolTip(this.vLabelColl, "");
			// 
			// schemaTextBoxLib
			// 
			this.schemaTextBoxLib.ForceColor = false;
			this.schemaTextBoxLib.Location = new System.Drawing.Point(0, 60);
			this.schemaTextBoxLib.Name = "schemaTextBoxLib";
			this.schemaTextBoxLib.Size = new System.Drawing.Size(160, 20);
			this.schemaTextBoxLib.SupportTransparency = false;
			this.schemaTextBoxLib.TabIndex = 7;
			this.schemaTextBoxLib.TextInterieur = "";
			this.vToolTip.SetToolTip(this.schemaTextBoxLib, "");
			// 
			// schemaNumUpDownCoef
			// 
			this.schemaNumUpDownCoef.BackColor = System.Drawing.SystemColors.Window;
			this.schemaNumUpDownCoef.Champs = "coef_pa";
			this.schemaNumUpDownCoef.FileSchema = this.fileEntTraBar;
			this.schemaNumUpDownCoef.ForeColor = System.Drawing.SystemColors.WindowText;
			this.schemaNumUpDownCoef.Increment = new decimal(new int[] {
            1,
            0,
            0,
            327680});
			this.schemaNumUpDownCoef.Location = new System.Drawing.Point(184, 60);
			this.schemaNumUpDownCoef.Name = "schemaNumUpDownCoef";
			this.schemaNumUpDownCoef.Size = new System.Drawing.Size(83, 20);
			this.schemaNumUpDownCoef.TabIndex = 9;
			this.vToolTip.SetToolTip(this.schemaNumUpDownCoef, "");
			// 
			// fileEntTraBar
			// 
			this.fileEntTraBar.Table = "enttrabar";
			// 
			// AvRechFileCollection
			// 
			this.AvRechFileCollection.BackColor = System.Drawing.SystemColors.Control;
			this.AvRechFileCollection.FormSize = new System.Drawing.Size(0, 0);
			this.AvRechFileCollection.IgnoreRef = "";
			this.AvRechFileCollection.Location = new System.Drawing.Point(368, 17);
			this.AvRechFileCollection.MaxLength = 0;
			this.AvRechFileCollection.Name = "AvRechFileCollection";
			this.AvRechFileCollection.Size = new System.Drawing.Size(164, 23);
			this.AvRechFileCollection.TabIndex = 5;
			this.AvRechFileCollection.TableToUse = AvTextBox.AvRechFile.table.collectis;
			this.vToolTip.SetToolTip(this.AvRechFileCollection, "");
			// 
			// vLabelCoef
			// 
			this.vLabelCoef.AutoSize = true;
			this.vLabelCoef.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelCoef.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelCoef.Location = new System.Drawing.Point(181, 42);
			this.vLabelCoef.Name = "vLabelCoef";
			this.vLabelCoef.Size = new System.Drawing.Size(57, 13);
			this.vLabelCoef.TabIndex = 8;
			this.vLabelCoef.Text = "Coe&fficient";
			this.vToolTip.SetToolTip(this.vLabelCoef, "");
			// 
			// vPanelSaisieCB
			// 
			this.vPanelSaisieCB.BackColor = System.Drawing.SystemColors.Control;
			this.vPanelSaisieCB.Controls.Add(this.vGroupBoxNewCB);
			this.vPanelSaisieCB.Controls.Add(this.vTabControl1);
			this.vPanelSaisieCB.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vPanelSaisieCB.Location = new System.Drawing.Point(0, 116);
			this.vPanelSaisieCB.Name = "vPanelSaisieCB";
			this.vPanelSaisieCB.Size = new System.Drawing.Size(736, 299);
			this.vPanelSaisieCB.TabIndex = 0;
			this.vToolTip.SetToolTip(this.vPanelSaisieCB, "");
			// 
			// vTabControl1
			// 
			this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vTabControl1.Controls.Add(this.vTabSaisie);
			this.vTabControl1.Controls.Add(this.vTabControl);
			this.vTabControl1.Location = new System.Drawing.Point(0, 0);
			this.vTabControl1.Name = "vTabControl1";
			this.vTabControl1.SelectedIndex = 0;
			this.vTabControl1.Size = new System.Drawing.Size(737, 220);
			this.vTabControl1.TabIndex = 5;
			this.vToolTip.SetToolTip(this.vTabControl1, "");
			this.vTabControl1.SelectedIndexChanged += new System.EventHandler(this.vTabControl1_SelectedIndexChanged);
			// 
			// vTabSaisie
			// 
			this.vTabSaisie.Controls.Add(this.vButtonBrowseDel);
			this.vTabSaisie.Controls.Add(this.browseCb);
			this.vTabSaisie.Controls.Add(this.vButtonBrowseModif);
			this.vTabSaisie.Location = new System.Drawing.Point(4, 22);
			this.vTabSaisie.Name = "vTabSaisie";
			this.vTabSaisie.Size = new System.Drawing.Size(729, 194);
			this.vTabSaisie.TabIndex = 0;
			this.vTabSaisie.Text = "Codes barres déjà saisis";
			this.vToolTip.SetToolTip(this.vTabSaisie, "");
			// 
			// vTabControl
			// 
			this.vTabControl.Controls.Add(this.compare1);
			this.vTabControl.Location = new System.Drawing.Point(4, 22);
			this.vTabControl.Name = "vTabControl";
			this.vTabControl.Size = new System.Drawing.Size(729, 194);
			this.vTabControl.TabIndex = 1;
			this.vTabControl.Text = "Contrôle des bons";
			this.vToolTip.SetToolTip(this.vTabControl, "");
			// 
			// compare1
			// 
			this.compare1.BackColor = System.Drawing.SystemColors.Control;
			this.compare1.CompareX = compareX1;
			this.compare1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.compare1.Location = new System.Drawing.Point(0, 0);
			this.compare1.Name = "compare1";
			this.compare1.Size = new System.Drawing.Size(729, 194);
			this.compare1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.compare1, "");
			// 
			// vButtonFermer
			// 
			this.vButtonFermer.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.FermerCalqueSimple;
			this.vButtonFermer.Location = new System.Drawing.Point(676, 433);
			this.vButtonFermer.Name = "vButtonFermer";
			this.vButtonFermer.TabIndex = 3;
			this.vToolTip.SetToolTip(this.vButtonFermer, "Ferme la fenêtre");
			this.vButtonFermer.UseVisualStyleBackColor = true;
			this.vButtonFermer.Click += new System.EventHandler(this.vButtonFermer_Click);
			// 
			// vPanelMain
			// 
			this.vPanelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vPanelMain.BackColor = System.Drawing.SystemColors.Control;
			this.vPanelMain.Controls.Add(this.vPanelSaisieCB);
			this.vPanelMain.Controls.Add(this.vSeparator1);
			this.vPanelMain.Controls.Add(this.vRetractGroup21);
			this.vPanelMain.Location = new System.Drawing.Point(15, 12);
			this.vPanelMain.Name = "vPanelMain";
			this.vPanelMain.Size = new System.Drawing.Size(736, 415);
			this.vPanelMain.TabIndex = 4;
			this.vToolTip.SetToolTip(this.vPanelMain, "");
			// 
			// SaisieTransfert
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.vButtonFermer;
			this.ClientSize = new System.Drawing.Size(763, 468);
			this.Controls.Add(this.vPanelMain);
			this.Controls.Add(this.vButtonFermer);
			this.MinimumSize = new System.Drawing.Size(779, 506);
			this.Name = "SaisieTransfert";
			this.Text = "Saisie des codes barres de transfert";
			this.vToolTip.SetToolTip(this, "");
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SaisieTransfert_FormClosing);
			this.Load += new System.EventHandler(this.SaisieTransfert_Load);
			this.Shown += new System.EventHandler(this.SaisieTransfert_Shown);
			this.vGroupBoxNewCB.ResumeLayout(false);
			this.vGroupBoxNewCB.PerformLayout();
			this.vRetractGroup21.vPanelContainer.ResumeLayout(false);
			this.vRetractGroup21.ResumeLayout(false);
			this.vRetractGroup21.PerformLayout();
			this.vPanelEnteteFields.ResumeLayout(false);
			this.vPanelEnteteFields.PerformLayout();
			this.vPanelSaisieCB.ResumeLayout(false);
			this.vTabControl1.ResumeLayout(false);
			this.vTabSaisie.ResumeLayout(false);
			this.vTabControl.ResumeLayout(false);
			this.vPanelMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

	}
}

namespace MReportDesigner.UI.Manager
{
	using System;
	using System.ComponentModel;
	using Libs;
	using Libs.Divers;
	using System.Windows.Forms;
	using System.Drawing;
	using VegaControl;
	using ObnoTor;
	using AvTextBox;
	using Listes;
	using DalvaFen;
	using VegaControl.Templates;
	using Filters.Extractor;

	public class ReportConfig : VForm
	{
		private ReportConfig.ReportNeeds _ConfigurationResult;
		private ReportConfig.ReportNeeds _ExitFlag;

		public ReportConfig.ReportNeeds ConfigurationResult
		{
			get { return _ExitFlag;}
		}

		public ManagedReports.ManagedReport Report
		{
			get { return _OriginalReport;}
		}

		[Obsolete("Ce constructeur est reservé au designer, utilisez ReportConfig(ExtractComponent) au lieu !")]
		public ReportConfig():
			this(null)
		{
		}

		private ManagedReports.ManagedReport _OriginalReport;
		private ManagedReports.ManagedReport _LastLoadedReport;
		private string _BasicFilters = "";

		private ManagedReports.Params.EMEdition _ReportClonedParams;

		public ReportConfig(ManagedReports.ManagedReport ReportToConfig)
		{
			_OriginalReport = ReportToConfig;

			_ReportClonedParams = null;
			
			InitWindow();
			avTextBoxPath.ForbidenChars = new System.Collections.Generic.HashSet<char>(new char[] {'{', '}'});
			if (_OriginalReport != null)
			{
				_ReportClonedParams = (ManagedReports.Params.EMEdition)_OriginalReport.Parametres.Clone();
				_BasicFilters = _OriginalReport.Parametres.EditionBasicFilters;
				avTextBoxTitre.LangElement = _ReportClonedParams.Title;
				avTextBoxPath.LangElement = _ReportClonedParams.Path;
				avTextBoxNotes.LangElement = _ReportClonedParams.Notes;
				vCheckBoxPublic.Checked = (_ReportClonedParams.EMOptions & ManagedReports.Constantes.EMEditionOptions.PublicEdition) > 0;
				
				avComboBoxEnumGraph.SelectedItem = MReportDesigner.Manager.GraphChoix.Aucun;
				if( (_ReportClonedParams.EMOptions & ManagedReports.Constantes.EMEditionOptions.ForCamembert)== ManagedReports.Constantes.EMEditionOptions.ForCamembert)
				{
					avComboBoxEnumGraph.SelectedItem = MReportDesigner.Manager.GraphChoix.Camembert;
				}
				if( (_ReportClonedParams.EMOptions & ManagedReports.Constantes.EMEditionOptions.ForCourbe) == ManagedReports.Constantes.EMEditionOptions.ForCourbe)
				{
					avComboBoxEnumGraph.SelectedItem = MReportDesigner.Manager.GraphChoix.Courbe;
				}
				if( (_ReportClonedParams.EMOptions & ManagedReports.Constantes.EMEditionOptions.ForHisto) == ManagedReports.Constantes.EMEditionOptions.ForHisto)
				{
					avComboBoxEnumGraph.SelectedItem = MReportDesigner.Manager.GraphChoix.Histo;
				}

			}
			RefreshIsDeletable();
		}

		private void InitWindow()
		{
			InitializeComponent();
			vButtonColsAdd.Enabled = LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.AnalysisDesigner);
			vMenuItemCreateNew.Click += new System.EventHandler(this.vMenuItemCreateNew_Click);
			vMenuItemSaveAs.Click += new System.EventHandler(this.vMenuItemSaveAs_Click);
			if (LienSGBDM.SGBDM.CurrentRights().ContainsAll(IOLicence.CSTRights.PowerUser))
			{
				vCheckBoxPublic.Enabled = true;
			}
			else
			{
				vCheckBoxPublic.Enabled = false;
			}
			vSplitContainer1.SplitterDistance = 200;
			vSplitContainer1.Panel1MinSize = 200;
			vSplitContainer1.Panel2MinSize = 160;
		}

	
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;

		
		private VButtonTemplate vButtonTemplateOK;
		private VButtonTemplate vButtonTemplateCancel;
		private VTabControl vTabControl1;
		private VTabPage vTabDatas;
		private VGroupBox vGroupBoxDetails;
		private BListView bListViewDetails;
		private VGroupBox vGroupBoxLevels;
		private VButton vButtonLevelsDel;
		private VButton vButtonLevelsAdd;
		private VButton vButtonLevelsDown;
		private VButton vButtonLevelsUp;
		private BListView bListViewLevels;
		private VGroupBox vGroupBoxCols;
		private BListView bListViewCols;
		private VButton vButtonDetailsDown;
		private VButton vButtonDetailsUp;
		private VButton vButtonDetailsProp;
		private VButton vButtonDetailsDel;
		private VButton vButtonDetailsAdd;
		private VButton vButtonLevelsProp;
		private VButton vButtonColsDown;
		private VButton vButtonColsUp;
		private VButton vButtonColsProp;
		private VButton vButtonColsDel;
		private VButton vButtonColsAdd;
		private VSplitContainer vSplitContainer1;
		private BColumnHeader bColumnHeader1;
		private BColumnHeader bColumnHeader2;
		private BColumnHeader bColumnHeader3;
		private BColumnHeader bColumnHeader4;
		private BColumnHeader bColumnHeader5;
		private BColumnHeader bColumnHeader6;
		private BColumnHeader bColumnHeader7;
		private BColumnHeader bColumnHeader8;
		private BColumnHeader bColumnHeader9;
		private VTabPage vTabTotaux;
		private VegaControl.Templates.VExplainations vExplainations1;
		private VegaControl.Templates.VExplainations vExplainations2;
		private VegaControl.Templates.VExplainations vExplainations3;
		private VegaControl.Templates.VExplainations vExplainations4;
		private VTabPage vTabGeneral;
		private VGroupBox vGroupBox3;
		private VLabel vLabel2;
		private VLabel vLabel1;
		private AvTextBox.AvLangage avLangage1;
		private AvTextBox.AvTextBoxLangue avTextBoxTitre;
		private VGroupBox vGroupBox4;
		private VLabel vLabel3;
		private AvTextBox.AvTextBoxLangue avTextBoxPath;
		private VLabel vLabel4;
		private VGroupBox vGroupBox5;
		private AvTextBox.AvTextBoxLangue avTextBoxNotes;
		private VGroupBox vGroupBox6;
		private VCheckBox vCheckBoxPublic;
		private VButton vButtonSave;
		private VContextMenu vContextMenuSave;
		private VMenuItem vMenuItem3;
		private VMenuItem vMenuItemSaveAs;
		private VMenuItem vMenuItem2;
		private VMenuItem vMenuItemCreateNew;
		private VButtonTemplate vButtonTemplateDelete;
		private VegaControl.Templates.VExplainations vExplainations6;
		private VButton vButtonFFilters;
		private BColumnHeader bColumnHeader11;
		private BColumnHeader bColumnHeader12;
		private BColumnHeader bColumnHeader13;
		private VegaControl.AvComboBoxEnum avComboBoxEnumGraph;

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				
				
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportConfig));
			this.vButtonTemplateOK = new VegaControl.Templates.VButtonTemplate();
			this.vButtonTemplateCancel = new VegaControl.Templates.VButtonTemplate();
			this.vTabControl1 = new VegaControl.VTabControl();
			this.vTabGeneral = new VegaControl.VTabPage();
			this.vGroupBox6 = new VegaControl.VGroupBox();
			this.avComboBoxEnumGraph = new VegaControl.AvComboBoxEnum();
			this.vCheckBoxPublic = new VegaControl.VCheckBox();
			this.vGroupBox5 = new VegaControl.VGroupBox();
			this.avTextBoxNotes = new AvTextBox.AvTextBoxLangue();
			this.avLangage1 = new AvTextBox.AvLangage();
			this.vGroupBox4 = new VegaControl.VGroupBox();
			this.vExplainations6 = new VegaControl.Templates.VExplainations();
			this.vButtonFFilters = new VegaControl.VButton();
			this.vLabel3 = new VegaControl.VLabel();
			this.vGroupBox3 = new VegaControl.VGroupBox();
			this.avTextBoxPath = new AvTextBox.AvTextBoxLangue();
			this.vLabel4 = new VegaControl.VLabel();
			this.vLabel2 = new VegaControl.VLabel();
			this.vLabel1 = new VegaControl.VLabel();
			this.avTextBoxTitre = new AvTextBox.AvTextBoxLangue();
			this.vTabTotaux = new VegaControl.VTabPage();
			this.vSplitContainer1 = new VegaControl.VSplitContainer();
			this.vGroupBoxLevels = new VegaControl.VGroupBox();
			this.vExplainations2 = new VegaControl.Templates.VExplainations();
			this.vButtonLevelsProp = new VegaControl.VButton();
			this.vButtonLevelsDel = new VegaControl.VButton();
			this.vButtonLevelsAdd = new VegaControl.VButton();
			this.vButtonLevelsDown = new VegaControl.VButton();
			this.vButtonLevelsUp = new VegaControl.VButton();
			this.bListViewLevels = new Listes.BListView();
			this.bColumnHeader4 = new Listes.BColumnHeader();
			this.bColumnHeader5 = new Listes.BColumnHeader();
			this.bColumnHeader11 = new Listes.BColumnHeader();
			this.bColumnHeader6 = new Listes.BColumnHeader();
			this.vGroupBoxDetails = new VegaControl.VGroupBox();
			this.vExplainations1 = new VegaControl.Templates.VExplainations();
			this.vButtonDetailsDown = new VegaControl.VButton();
			this.vButtonDetailsUp = new VegaControl.VButton();
			this.vButtonDetailsProp = new VegaControl.VButton();
			this.vButtonDetailsDel = new VegaControl.VButton();
			this.vButtonDetailsAdd = new VegaControl.VButton();
			this.bListViewDetails = new Listes.BListView();
			this.bColumnHeader7 = new Listes.BColumnHeader();
			this.bColumnHeader8 = new Listes.BColumnHeader();
			this.bColumnHeader12 = new Listes.BColumnHeader();
			this.bColumnHeader9 = new Listes.BColumnHeader();
			this.vTabDatas = new VegaControl.VTabPage();
			this.vGroupBoxCols = new VegaControl.VGroupBox();
			this.vExplainations4 = new VegaControl.Templates.VExplainations();
			this.vExplainations3 = new VegaControl.Templates.VExplainations();
			this.vButtonColsDown = new VegaControl.VButton();
			this.vButtonColsUp = new VegaControl.VButton();
			this.vButtonColsProp = new VegaControl.VButton();
			this.vButtonColsDel = new VegaControl.VButton();
			this.vButtonColsAdd = new VegaControl.VButton();
			this.bListViewCols = new Listes.BListView();
			this.bColumnHeader1 = new Listes.BColumnHeader();
			this.bColumnHeader2 = new Listes.BColumnHeader();
			this.bColumnHeader13 = new Listes.BColumnHeader();
			this.bColumnHeader3 = new Listes.BColumnHeader();
			this.vButtonSave = new VegaControl.VButton();
			this.vContextMenuSave = new VegaControl.VContextMenu();
			this.vMenuItem3 = new VegaControl.VMenuItem();
			this.vMenuItemSaveAs = new VegaControl.VMenuItem();
			this.vMenuItem2 = new VegaControl.VMenuItem();
			this.vMenuItemCreateNew = new VegaControl.VMenuItem();
			this.vButtonTemplateDelete = new VegaControl.Templates.VButtonTemplate();
			this.vTabControl1.SuspendLayout();
			this.vTabGeneral.SuspendLayout();
			this.vGroupBox6.SuspendLayout();
			this.vGroupBox5.SuspendLayout();
			this.vGroupBox4.SuspendLayout();
			this.vGroupBox3.SuspendLayout();
			this.vTabTotaux.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
			this.vSplitContainer1.Panel1.SuspendLayout();
			this.vSplitContainer1.Panel2.SuspendLayout();
			this.vSplitContainer1.SuspendLayout();
			this.vGroupBoxLevels.SuspendLayout();
			this.vGroupBoxDetails.SuspendLayout();
			this.vTabDatas.SuspendLayout();
			this.vGroupBoxCols.SuspendLayout();
			this.SuspendLayout();
			// 
			// vButtonTemplateOK
			// 
			this.vButtonTemplateOK.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.OK;
			this.vButtonTemplateOK.Location = new System.Drawing.Point(675, 413);
			this.vButtonTemplateOK.Name = "vButtonTemplateOK";
			this.vButtonTemplateOK.TabIndex = 2;
			this.vToolTip.SetToolTip(this.vButtonTemplateOK, "Valide les modifications et ferme la fenêtre");
			this.vButtonTemplateOK.UseVisualStyleBackColor = true;
			this.vButtonTemplateOK.Click += new System.EventHandler(this.vButtonTemplateOK_Click);
			// 
			// vButtonTemplateCancel
			// 
			this.vButtonTemplateCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Cancel;
			this.vButtonTemplateCancel.Location = new System.Drawing.Point(756, 413);
			this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
			this.vButtonTemplateCancel.TabIndex = 3;
			this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
			this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
			this.vButtonTemplateCancel.Click += new System.EventHandler(this.vButtonTemplateCancel_Click);
			// 
			// vTabControl1
			// 
			this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vTabControl1.Controls.Add(this.vTabGeneral);
			this.vTabControl1.Controls.Add(this.vTabTotaux);
			this.vTabControl1.Controls.Add(this.vTabDatas);
			this.vTabControl1.Location = new System.Drawing.Point(6, 12);
			this.vTabControl1.Name = "vTabControl1";
			this.vTabControl1.SelectedIndex = 0;
			this.vTabControl1.Size = new System.Drawing.Size(825, 395);
			this.vTabControl1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.vTabControl1, "");
			// 
			// vTabGeneral
			// 
			this.vTabGeneral.Controls.Add(this.vGroupBox6);
			this.vTabGeneral.Controls.Add(this.vGroupBox5);
			this.vTabGeneral.Controls.Add(this.vGroupBox4);
			this.vTabGeneral.Controls.Add(this.vGroupBox3);
			this.vTabGeneral.Location = new System.Drawing.Point(4, 22);
			this.vTabGeneral.Name = "vTabGeneral";
			this.vTabGeneral.Size = new System.Drawing.Size(817, 369);
			this.vTabGeneral.TabIndex = 3;
			this.vTabGeneral.Text = "Général";
			this.vToolTip.SetToolTip(this.vTabGeneral, "");
			// 
			// vGroupBox6
			// 
			this.vGroupBox6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vGroupBox6.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox6.Controls.Add(this.avComboBoxEnumGraph);
			this.vGroupBox6.Controls.Add(this.vCheckBoxPublic);
			this.vGroupBox6.Location = new System.Drawing.Point(3, 283);
			this.vGroupBox6.Name = "vGroupBox6";
			this.vGroupBox6.Size = new System.Drawing.Size(298, 83);
			this.vGroupBox6.TabIndex = 3;
			this.vGroupBox6.TabStop = false;
			this.vGroupBox6.Text = "Autres options";
			this.vToolTip.SetToolTip(this.vGroupBox6, "");
			// 
			// avComboBoxEnumGraph
			// 
			this.avComboBoxEnumGraph.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.avComboBoxEnumGraph.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.avComboBoxEnumGraph.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.avComboBoxEnumGraph.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avComboBoxEnumGraph.DropDownWidth = 200;
			this.avComboBoxEnumGraph.Enumeration = "MReportDesigner.Manager.GraphChoix";
			this.avComboBoxEnumGraph.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.avComboBoxEnumGraph.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.avComboBoxEnumGraph.FormattingEnabled = true;
			this.avComboBoxEnumGraph.Location = new System.Drawing.Point(8, 44);
			this.avComboBoxEnumGraph.Name = "avComboBoxEnumGraph";
			this.avComboBoxEnumGraph.Size = new System.Drawing.Size(275, 21);
			this.avComboBoxEnumGraph.TabIndex = 1;
			this.vToolTip.SetToolTip(this.avComboBoxEnumGraph, "");
			// 
			// vCheckBoxPublic
			// 
			this.vCheckBoxPublic.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckBoxPublic.ImageFromIconPack = null;
			this.vCheckBoxPublic.Location = new System.Drawing.Point(8, 19);
			this.vCheckBoxPublic.Name = "vCheckBoxPublic";
			this.vCheckBoxPublic.Size = new System.Drawing.Size(284, 19);
			this.vCheckBoxPublic.TabIndex = 0;
			this.vCheckBoxPublic.Text = "Cette analyse est publique";
			this.vToolTip.SetToolTip(this.vCheckBoxPublic, "Si cette case est cochée, tous les utilisateurs peuvent se servir de cette analys" +
        "e");
			this.vCheckBoxPublic.UseVisualStyleBackColor = true;
			// 
			// vGroupBox5
			// 
			this.vGroupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.vGroupBox5.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox5.Controls.Add(this.avTextBoxNotes);
			this.vGroupBox5.Location = new System.Drawing.Point(3, 140);
			this.vGroupBox5.Name = "vGroupBox5";
			this.vGroupBox5.Size = new System.Drawing.Size(298, 137);
			this.vGroupBox5.TabIndex = 2;
			this.vGroupBox5.TabStop = false;
			this.vGroupBox5.Text = "Notes";
			this.vToolTip.SetToolTip(this.vGroupBox5, "");
			// 
			// avTextBoxNotes
			// 
			this.avTextBoxNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.avTextBoxNotes.ForceColor = false;
			this.avTextBoxNotes.LangageSelector = this.avLangage1;
			this.avTextBoxNotes.LangElement = ((LoadResources.LocalizableString)(resources.GetObject("avTextBoxNotes.LangElement")));
			this.avTextBoxNotes.Location = new System.Drawing.Point(6, 19);
			this.avTextBoxNotes.Multiline = true;
			this.avTextBoxNotes.Name = "avTextBoxNotes";
			this.avTextBoxNotes.Size = new System.Drawing.Size(286, 112);
			this.avTextBoxNotes.SupportTransparency = false;
			this.avTextBoxNotes.TabIndex = 0;
			this.avTextBoxNotes.TextInterieur = "";
			this.vToolTip.SetToolTip(this.avTextBoxNotes, "");
			// 
			// avLangage1
			// 
			this.avLangage1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.avLangage1.BackColor = System.Drawing.SystemColors.Control;
			this.avLangage1.Location = new System.Drawing.Point(134, 19);
			this.avLangage1.MaximumSize = new System.Drawing.Size(4000, 21);
			this.avLangage1.MinimumSize = new System.Drawing.Size(100, 21);
			this.avLangage1.Name = "avLangage1";
			this.avLangage1.Size = new System.Drawing.Size(158, 21);
			this.avLangage1.TabIndex = 4;
			this.vToolTip.SetToolTip(this.avLangage1, "");
			this.avLangage1.TypeList = AvTextBox.AvLangage.AvLangageType.Document;
			// 
			// vGroupBox4
			// 
			this.vGroupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox4.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox4.Controls.Add(this.vExplainations6);
			this.vGroupBox4.Controls.Add(this.vButtonFFilters);
			this.vGroupBox4.Controls.Add(this.vLabel3);
			this.vGroupBox4.Location = new System.Drawing.Point(307, 6);
			this.vGroupBox4.Name = "vGroupBox4";
			this.vGroupBox4.Size = new System.Drawing.Size(507, 360);
			this.vGroupBox4.TabIndex = 0;
			this.vGroupBox4.TabStop = false;
			this.vGroupBox4.Text = "Requête serveur";
			this.vToolTip.SetToolTip(this.vGroupBox4, "");
			// 
			// vExplainations6
			// 
			this.vExplainations6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vExplainations6.BackColor = System.Drawing.SystemColors.Control;
			this.vExplainations6.ColorFix = true;
			this.vExplainations6.ForeColor = System.Drawing.SystemColors.Highlight;
			this.vExplainations6.Image = null;
			this.vExplainations6.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vExplainations6.Location = new System.Drawing.Point(9, 85);
			this.vExplainations6.Name = "vExplainations6";
			this.vExplainations6.Size = new System.Drawing.Size(492, 107);
			this.vExplainations6.TabIndex = 2;
			this.vExplainations6.Text = resources.GetString("vExplainations6.Text");
			this.vExplainations6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vExplainations6, "");
			// 
			// vButtonFFilters
			// 
			this.vButtonFFilters.IconSize = 32;
			this.vButtonFFilters.ImageFromIconPack = null;
			this.vButtonFFilters.Location = new System.Drawing.Point(160, 59);
			this.vButtonFFilters.MultiLineLabel = true;
			this.vButtonFFilters.Name = "vButtonFFilters";
			this.vButtonFFilters.Size = new System.Drawing.Size(141, 23);
			this.vButtonFFilters.TabIndex = 1;
			this.vButtonFFilters.Text = "Filtres fixés d\'édition";
			this.vToolTip.SetToolTip(this.vButtonFFilters, "");
			this.vButtonFFilters.UseVisualStyleBackColor = true;
			this.vButtonFFilters.Click += new System.EventHandler(this.vButtonFFilters_Click);
			// 
			// vLabel3
			// 
			this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel3.Location = new System.Drawing.Point(6, 16);
			this.vLabel3.Name = "vLabel3";
			this.vLabel3.Size = new System.Drawing.Size(295, 42);
			this.vLabel3.TabIndex = 0;
			this.vLabel3.Text = "Indiquez ci-dessous les spécificités modifiant les requêtes serveur générant les d" +
    "onnées de l\'édition:";
			this.vToolTip.SetToolTip(this.vLabel3, "");
			// 
			// vGroupBox3
			// 
			this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox3.Controls.Add(this.avTextBoxPath);
			this.vGroupBox3.Controls.Add(this.vLabel4);
			this.vGroupBox3.Controls.Add(this.vLabel2);
			this.vGroupBox3.Controls.Add(this.vLabel1);
			this.vGroupBox3.Controls.Add(this.avLangage1);
			this.vGroupBox3.Controls.Add(this.avTextBoxTitre);
			this.vGroupBox3.Location = new System.Drawing.Point(3, 6);
			this.vGroupBox3.Name = "vGroupBox3";
			this.vGroupBox3.Size = new System.Drawing.Size(298, 128);
			this.vGroupBox3.TabIndex = 1;
			this.vGroupBox3.TabStop = false;
			this.vGroupBox3.Text = "Identification de l\'édition";
			this.vToolTip.SetToolTip(this.vGroupBox3, "");
			// 
			// avTextBoxPath
			// 
			this.avTextBoxPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.avTextBoxPath.ForceColor = false;
			this.avTextBoxPath.LangageSelector = this.avLangage1;
			this.avTextBoxPath.LangElement = ((LoadResources.LocalizableString)(resources.GetObject("avTextBoxPath.LangElement")));
			this.avTextBoxPath.Location = new System.Drawing.Point(6, 101);
			this.avTextBoxPath.Name = "avTextBoxPath";
			this.avTextBoxPath.Size = new System.Drawing.Size(286, 20);
			this.avTextBoxPath.SupportTransparency = false;
			this.avTextBoxPath.TabIndex = 2;
			this.avTextBoxPath.TextInterieur = "";
			this.vToolTip.SetToolTip(this.avTextBoxPath, "");
			// 
			// vLabel4
			// 
			this.vLabel4.AutoSize = true;
			this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel4.Location = new System.Drawing.Point(3, 85);
			this.vLabel4.Name = "vLabel4";
			this.vLabel4.Size = new System.Drawing.Size(77, 13);
			this.vLabel4.TabIndex = 1;
			this.vLabel4.Text = "&Emplacement :";
			this.vToolTip.SetToolTip(this.vLabel4, "");
			// 
			// vLabel2
			// 
			this.vLabel2.AutoSize = true;
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(3, 45);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(92, 13);
			this.vLabel2.TabIndex = 2;
			this.vLabel2.Text = "&Titre de l\'analyse :";
			this.vToolTip.SetToolTip(this.vLabel2, "");
			// 
			// vLabel1
			// 
			this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vLabel1.AutoSize = true;
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(57, 23);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(71, 13);
			this.vLabel1.TabIndex = 3;
			this.vLabel1.Text = "Travailler en :";
			this.vToolTip.SetToolTip(this.vLabel1, "");
			// 
			// avTextBoxTitre
			// 
			this.avTextBoxTitre.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.avTextBoxTitre.ForceColor = false;
			this.avTextBoxTitre.LangageSelector = this.avLangage1;
			this.avTextBoxTitre.LangElement = ((LoadResources.LocalizableString)(resources.GetObject("avTextBoxTitre.LangElement")));
			this.avTextBoxTitre.Location = new System.Drawing.Point(6, 62);
			this.avTextBoxTitre.Name = "avTextBoxTitre";
			this.avTextBoxTitre.Size = new System.Drawing.Size(286, 20);
			this.avTextBoxTitre.SupportTransparency = false;
			this.avTextBoxTitre.TabIndex = 0;
			this.avTextBoxTitre.TextInterieur = "";
			this.vToolTip.SetToolTip(this.avTextBoxTitre, "");
			// 
			// vTabTotaux
			// 
			this.vTabTotaux.Controls.Add(this.vSplitContainer1);
			this.vTabTotaux.Location = new System.Drawing.Point(4, 22);
			this.vTabTotaux.Name = "vTabTotaux";
			this.vTabTotaux.Size = new System.Drawing.Size(817, 369);
			this.vTabTotaux.TabIndex = 2;
			this.vTabTotaux.Text = "Niveaux de totalisations";
			this.vToolTip.SetToolTip(this.vTabTotaux, "");
			// 
			// vSplitContainer1
			// 
			this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainer1.Location = new System.Drawing.Point(0, 0);
			this.vSplitContainer1.Name = "vSplitContainer1";
			this.vSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// vSplitContainer1.Panel1
			// 
			this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel1.Controls.Add(this.vGroupBoxLevels);
			this.vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
			// 
			// vSplitContainer1.Panel2
			// 
			this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel2.Controls.Add(this.vGroupBoxDetails);
			this.vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
			this.vSplitContainer1.Size = new System.Drawing.Size(817, 369);
			this.vSplitContainer1.SplitterDistance = 199;
			this.vSplitContainer1.TabIndex = 0;
			this.vSplitContainer1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSplitContainer1, "");
			// 
			// vGroupBoxLevels
			// 
			this.vGroupBoxLevels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBoxLevels.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBoxLevels.Controls.Add(this.vExplainations2);
			this.vGroupBoxLevels.Controls.Add(this.vButtonLevelsProp);
			this.vGroupBoxLevels.Controls.Add(this.vButtonLevelsDel);
			this.vGroupBoxLevels.Controls.Add(this.vButtonLevelsAdd);
			this.vGroupBoxLevels.Controls.Add(this.vButtonLevelsDown);
			this.vGroupBoxLevels.Controls.Add(this.vButtonLevelsUp);
			this.vGroupBoxLevels.Controls.Add(this.bListViewLevels);
			this.vGroupBoxLevels.Location = new System.Drawing.Point(3, 3);
			this.vGroupBoxLevels.Name = "vGroupBoxLevels";
			this.vGroupBoxLevels.Size = new System.Drawing.Size(811, 193);
			this.vGroupBoxLevels.TabIndex = 4;
			this.vGroupBoxLevels.TabStop = false;
			this.vGroupBoxLevels.Text = "Niveaux de totalisation";
			this.vToolTip.SetToolTip(this.vGroupBoxLevels, "");
			// 
			// vExplainations2
			// 
			this.vExplainations2.BackColor = System.Drawing.SystemColors.Control;
			this.vExplainations2.ColorFix = true;
			this.vExplainations2.ForeColor = System.Drawing.SystemColors.Highlight;
			this.vExplainations2.Image = null;
			this.vExplainations2.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vExplainations2.Location = new System.Drawing.Point(6, 19);
			this.vExplainations2.Name = "vExplainations2";
			this.vExplainations2.Size = new System.Drawing.Size(156, 140);
			this.vExplainations2.TabIndex = 0;
			this.vExplainations2.Text = resources.GetString("vExplainations2.Text");
			this.vExplainations2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vExplainations2, "");
			// 
			// vButtonLevelsProp
			// 
			this.vButtonLevelsProp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonLevelsProp.IconSize = 32;
			this.vButtonLevelsProp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonLevelsProp.ImageFromIconPack = "filtre";
			this.vButtonLevelsProp.Location = new System.Drawing.Point(683, 164);
			this.vButtonLevelsProp.MultiLineLabel = true;
			this.vButtonLevelsProp.Name = "vButtonLevelsProp";
			this.vButtonLevelsProp.Size = new System.Drawing.Size(91, 23);
			this.vButtonLevelsProp.TabIndex = 4;
			this.vButtonLevelsProp.Text = "Propriétés";
			this.vToolTip.SetToolTip(this.vButtonLevelsProp, "Affiche les propriétés de l\'élément d\'édition sélectionné");
			this.vButtonLevelsProp.UseVisualStyleBackColor = true;
			this.vButtonLevelsProp.Click += new System.EventHandler(this.vButtonLevelsProp_Click);
			// 
			// vButtonLevelsDel
			// 
			this.vButtonLevelsDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonLevelsDel.IconSize = 32;
			this.vButtonLevelsDel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonLevelsDel.ImageFromIconPack = "Supprimer";
			this.vButtonLevelsDel.Location = new System.Drawing.Point(249, 164);
			this.vButtonLevelsDel.MultiLineLabel = true;
			this.vButtonLevelsDel.Name = "vButtonLevelsDel";
			this.vButtonLevelsDel.Size = new System.Drawing.Size(75, 23);
			this.vButtonLevelsDel.TabIndex = 3;
			this.vButtonLevelsDel.Text = "Enlever";
			this.vToolTip.SetToolTip(this.vButtonLevelsDel, "Enlève la donnée sélectionnée de l\'analyse");
			this.vButtonLevelsDel.UseVisualStyleBackColor = true;
			this.vButtonLevelsDel.Click += new System.EventHandler(this.vButtonLevelsDel_Click);
			// 
			// vButtonLevelsAdd
			// 
			this.vButtonLevelsAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonLevelsAdd.IconSize = 32;
			this.vButtonLevelsAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonLevelsAdd.ImageFromIconPack = "Creer";
			this.vButtonLevelsAdd.Location = new System.Drawing.Point(168, 164);
			this.vButtonLevelsAdd.MultiLineLabel = true;
			this.vButtonLevelsAdd.Name = "vButtonLevelsAdd";
			this.vButtonLevelsAdd.Size = new System.Drawing.Size(75, 23);
			this.vButtonLevelsAdd.TabIndex = 2;
			this.vButtonLevelsAdd.Text = "Ajouter";
			this.vToolTip.SetToolTip(this.vButtonLevelsAdd, "Ajoute un niveau de totalisation");
			this.vButtonLevelsAdd.UseVisualStyleBackColor = true;
			this.vButtonLevelsAdd.Click += new System.EventHandler(this.vButtonLevelsAdd_Click);
			// 
			// vButtonLevelsDown
			// 
			this.vButtonLevelsDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonLevelsDown.IconSize = 32;
			this.vButtonLevelsDown.ImageFromIconPack = "FlecheDown";
			this.vButtonLevelsDown.Location = new System.Drawing.Point(780, 50);
			this.vButtonLevelsDown.MultiLineLabel = true;
			this.vButtonLevelsDown.Name = "vButtonLevelsDown";
			this.vButtonLevelsDown.Size = new System.Drawing.Size(25, 25);
			this.vButtonLevelsDown.TabIndex = 6;
			this.vToolTip.SetToolTip(this.vButtonLevelsDown, "Change l\'ordre d\'affichage de l\'élément sélectionné.");
			this.vButtonLevelsDown.UseVisualStyleBackColor = true;
			this.vButtonLevelsDown.Click += new System.EventHandler(this.vButtonLevelsDown_Click);
			// 
			// vButtonLevelsUp
			// 
			this.vButtonLevelsUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonLevelsUp.IconSize = 32;
			this.vButtonLevelsUp.ImageFromIconPack = "FlecheUp";
			this.vButtonLevelsUp.Location = new System.Drawing.Point(780, 19);
			this.vButtonLevelsUp.MultiLineLabel = true;
			this.vButtonLevelsUp.Name = "vButtonLevelsUp";
			this.vButtonLevelsUp.Size = new System.Drawing.Size(25, 25);
			this.vButtonLevelsUp.TabIndex = 5;
			this.vToolTip.SetToolTip(this.vButtonLevelsUp, "Change l\'ordre d\'affichage de l\'élément sélectionné.");
			this.vButtonLevelsUp.UseVisualStyleBackColor = true;
			this.vButtonLevelsUp.Click += new System.EventHandler(this.vButtonLevelsUp_Click);
			// 
			// bListViewLevels
			// 
			this.bListViewLevels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.bListViewLevels.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.bListViewLevels.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bListViewLevels.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bListViewLevels.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bListViewLevels.ColorGrille = System.Drawing.Color.LightGray;
			this.bListViewLevels.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
			this.bListViewLevels.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bListViewLevels.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
			this.bListViewLevels.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bListViewLevels.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader4,
            this.bColumnHeader5,
            this.bColumnHeader11,
            this.bColumnHeader6});
			this.bListViewLevels.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bListViewLevels.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bListViewLevels.Location = new System.Drawing.Point(168, 19);
			this.bListViewLevels.Metro = false;
			this.bListViewLevels.Name = "bListViewLevels";
			this.bListViewLevels.Size = new System.Drawing.Size(606, 139);
			this.bListViewLevels.TabIndex = 1;
			this.bListViewLevels.TailleHeader = 20;
			this.bListViewLevels.Tailleligne = 18;
			this.bListViewLevels.TailleSupHeader = 20;
			this.bListViewLevels.Text = "bListViewLevels";
			this.vToolTip.SetToolTip(this.bListViewLevels, "");
			this.bListViewLevels.TreeColumn = null;
			this.bListViewLevels.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.bListViewLevels_EvCheckBoxChange);
			this.bListViewLevels.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.bListViewLevels_SelectedIndexChanged);
			// 
			// bColumnHeader4
			// 
			this.bColumnHeader4.CheckBox = true;
			this.bColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader4.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader4.FormatChamp = DalvaFen.ColumnCasing.CapsEachWord;
			this.bColumnHeader4.IconPackImg = null;
			this.bColumnHeader4.ListView = this.bListViewLevels;
			this.bColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader4.Text = "Titre";
			this.bColumnHeader4.Width = 100;
			// 
			// bColumnHeader5
			// 
			this.bColumnHeader5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader5.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader5.IconPackImg = null;
			this.bColumnHeader5.ListView = this.bListViewLevels;
			this.bColumnHeader5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader5.Text = "Donnée";
			this.bColumnHeader5.Width = 150;
			// 
			// bColumnHeader11
			// 
			this.bColumnHeader11.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader11.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader11.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader11.IconPackImg = null;
			this.bColumnHeader11.ListView = this.bListViewLevels;
			this.bColumnHeader11.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader11.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader11.Text = "Classe";
			this.bColumnHeader11.Width = 90;
			// 
			// bColumnHeader6
			// 
			this.bColumnHeader6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader6.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader6.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader6.IconPackImg = null;
			this.bColumnHeader6.ListView = this.bListViewLevels;
			this.bColumnHeader6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader6.Text = "Légende affichée";
			this.bColumnHeader6.Width = 140;
			// 
			// vGroupBoxDetails
			// 
			this.vGroupBoxDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBoxDetails.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBoxDetails.Controls.Add(this.vExplainations1);
			this.vGroupBoxDetails.Controls.Add(this.vButtonDetailsDown);
			this.vGroupBoxDetails.Controls.Add(this.vButtonDetailsUp);
			this.vGroupBoxDetails.Controls.Add(this.vButtonDetailsProp);
			this.vGroupBoxDetails.Controls.Add(this.vButtonDetailsDel);
			this.vGroupBoxDetails.Controls.Add(this.vButtonDetailsAdd);
			this.vGroupBoxDetails.Controls.Add(this.bListViewDetails);
			this.vGroupBoxDetails.Location = new System.Drawing.Point(3, 3);
			this.vGroupBoxDetails.Name = "vGroupBoxDetails";
			this.vGroupBoxDetails.Size = new System.Drawing.Size(811, 160);
			this.vGroupBoxDetails.TabIndex = 5;
			this.vGroupBoxDetails.TabStop = false;
			this.vGroupBoxDetails.Text = "Détails par niveau de totalisation";
			this.vToolTip.SetToolTip(this.vGroupBoxDetails, "");
			// 
			// vExplainations1
			// 
			this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
			this.vExplainations1.ColorFix = true;
			this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
			this.vExplainations1.Image = null;
			this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vExplainations1.Location = new System.Drawing.Point(3, 19);
			this.vExplainations1.Name = "vExplainations1";
			this.vExplainations1.Size = new System.Drawing.Size(159, 105);
			this.vExplainations1.TabIndex = 0;
			this.vExplainations1.Text = resources.GetString("vExplainations1.Text");
			this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vExplainations1, "");
			// 
			// vButtonDetailsDown
			// 
			this.vButtonDetailsDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonDetailsDown.IconSize = 32;
			this.vButtonDetailsDown.ImageFromIconPack = "FlecheDown";
			this.vButtonDetailsDown.Location = new System.Drawing.Point(780, 48);
			this.vButtonDetailsDown.MultiLineLabel = true;
			this.vButtonDetailsDown.Name = "vButtonDetailsDown";
			this.vButtonDetailsDown.Size = new System.Drawing.Size(25, 25);
			this.vButtonDetailsDown.TabIndex = 6;
			this.vToolTip.SetToolTip(this.vButtonDetailsDown, "Change l\'ordre d\'affichage de l\'élément sélectionné.");
			this.vButtonDetailsDown.UseVisualStyleBackColor = true;
			this.vButtonDetailsDown.Click += new System.EventHandler(this.vButtonDetailsDown_Click);
			// 
			// vButtonDetailsUp
			// 
			this.vButtonDetailsUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonDetailsUp.IconSize = 32;
			this.vButtonDetailsUp.ImageFromIconPack = "FlecheUp";
			this.vButtonDetailsUp.Location = new System.Drawing.Point(780, 19);
			this.vButtonDetailsUp.MultiLineLabel = true;
			this.vButtonDetailsUp.Name = "vButtonDetailsUp";
			this.vButtonDetailsUp.Size = new System.Drawing.Size(25, 25);
			this.vButtonDetailsUp.TabIndex = 5;
			this.vToolTip.SetToolTip(this.vButtonDetailsUp, "Change l\'ordre d\'affichage de l\'élément sélectionné.");
			this.vButtonDetailsUp.UseVisualStyleBackColor = true;
			this.vButtonDetailsUp.Click += new System.EventHandler(this.vButtonDetailsUp_Click);
			// 
			// vButtonDetailsProp
			// 
			this.vButtonDetailsProp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonDetailsProp.IconSize = 32;
			this.vButtonDetailsProp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonDetailsProp.ImageFromIconPack = "filtre";
			this.vButtonDetailsProp.Location = new System.Drawing.Point(683, 131);
			this.vButtonDetailsProp.MultiLineLabel = true;
			this.vButtonDetailsProp.Name = "vButtonDetailsProp";
			this.vButtonDetailsProp.Size = new System.Drawing.Size(91, 23);
			this.vButtonDetailsProp.TabIndex = 4;
			this.vButtonDetailsProp.Text = "Propriétés";
			this.vToolTip.SetToolTip(this.vButtonDetailsProp, "Affiche les propriétés de l\'élément d\'édition sélectionné");
			this.vButtonDetailsProp.UseVisualStyleBackColor = true;
			this.vButtonDetailsProp.Click += new System.EventHandler(this.vButtonDetailsProp_Click);
			// 
			// vButtonDetailsDel
			// 
			this.vButtonDetailsDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonDetailsDel.IconSize = 32;
			this.vButtonDetailsDel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonDetailsDel.ImageFromIconPack = "Supprimer";
			this.vButtonDetailsDel.Location = new System.Drawing.Point(249, 131);
			this.vButtonDetailsDel.MultiLineLabel = true;
			this.vButtonDetailsDel.Name = "vButtonDetailsDel";
			this.vButtonDetailsDel.Size = new System.Drawing.Size(75, 23);
			this.vButtonDetailsDel.TabIndex = 3;
			this.vButtonDetailsDel.Text = "Enlever";
			this.vToolTip.SetToolTip(this.vButtonDetailsDel, "Enlève la donnée sélectionnée de l\'analyse");
			this.vButtonDetailsDel.UseVisualStyleBackColor = true;
			this.vButtonDetailsDel.Click += new System.EventHandler(this.vButtonDetailsDel_Click);
			// 
			// vButtonDetailsAdd
			// 
			this.vButtonDetailsAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonDetailsAdd.IconSize = 32;
			this.vButtonDetailsAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonDetailsAdd.ImageFromIconPack = "Creer";
			this.vButtonDetailsAdd.Location = new System.Drawing.Point(168, 131);
			this.vButtonDetailsAdd.MultiLineLabel = true;
			this.vButtonDetailsAdd.Name = "vButtonDetailsAdd";
			this.vButtonDetailsAdd.Size = new System.Drawing.Size(75, 23);
			this.vButtonDetailsAdd.TabIndex = 2;
			this.vButtonDetailsAdd.Text = "Ajouter";
			this.vToolTip.SetToolTip(this.vButtonDetailsAdd, "Ajoute un détail de niveau de totalisation");
			this.vButtonDetailsAdd.UseVisualStyleBackColor = true;
			this.vButtonDetailsAdd.Click += new System.EventHandler(this.vButtonDetailsAdd_Click);
			// 
			// bListViewDetails
			// 
			this.bListViewDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.bListViewDetails.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.bListViewDetails.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bListViewDetails.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bListViewDetails.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bListViewDetails.ColorGrille = System.Drawing.Color.LightGray;
			this.bListViewDetails.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
			this.bListViewDetails.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bListViewDetails.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
			this.bListViewDetails.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bListViewDetails.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader7,
            this.bColumnHeader8,
            this.bColumnHeader12,
            this.bColumnHeader9});
			this.bListViewDetails.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bListViewDetails.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bListViewDetails.Location = new System.Drawing.Point(168, 19);
			this.bListViewDetails.Metro = false;
			this.bListViewDetails.Name = "bListViewDetails";
			this.bListViewDetails.Size = new System.Drawing.Size(606, 106);
			this.bListViewDetails.TabIndex = 1;
			this.bListViewDetails.TailleHeader = 20;
			this.bListViewDetails.Tailleligne = 18;
			this.bListViewDetails.TailleSupHeader = 20;
			this.bListViewDetails.Text = "bListViewDetails";
			this.vToolTip.SetToolTip(this.bListViewDetails, "");
			this.bListViewDetails.TreeColumn = null;
			this.bListViewDetails.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.bListViewDetails_EvCheckBoxChange);
			this.bListViewDetails.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.bListViewDetails_SelectedIndexChanged);
			// 
			// bColumnHeader7
			// 
			this.bColumnHeader7.CheckBox = true;
			this.bColumnHeader7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader7.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader7.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader7.FormatChamp = DalvaFen.ColumnCasing.CapsEachWord;
			this.bColumnHeader7.IconPackImg = null;
			this.bColumnHeader7.ListView = this.bListViewDetails;
			this.bColumnHeader7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader7.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader7.Text = "Titre";
			this.bColumnHeader7.Width = 100;
			// 
			// bColumnHeader8
			// 
			this.bColumnHeader8.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader8.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader8.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader8.IconPackImg = null;
			this.bColumnHeader8.ListView = this.bListViewDetails;
			this.bColumnHeader8.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader8.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader8.Text = "Donnée";
			this.bColumnHeader8.Width = 150;
			// 
			// bColumnHeader12
			// 
			this.bColumnHeader12.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader12.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader12.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader12.IconPackImg = null;
			this.bColumnHeader12.ListView = this.bListViewDetails;
			this.bColumnHeader12.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader12.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader12.Text = "Classe";
			this.bColumnHeader12.Width = 90;
			// 
			// bColumnHeader9
			// 
			this.bColumnHeader9.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader9.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader9.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader9.IconPackImg = null;
			this.bColumnHeader9.ListView = this.bListViewDetails;
			this.bColumnHeader9.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader9.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader9.Text = "Légende";
			this.bColumnHeader9.Width = 140;
			// 
			// vTabDatas
			// 
			this.vTabDatas.Controls.Add(this.vGroupBoxCols);
			this.vTabDatas.Location = new System.Drawing.Point(4, 22);
			this.vTabDatas.Name = "vTabDatas";
			this.vTabDatas.Padding = new System.Windows.Forms.Padding(3);
			this.vTabDatas.Size = new System.Drawing.Size(817, 369);
			this.vTabDatas.TabIndex = 1;
			this.vTabDatas.Text = "Données présentées";
			this.vToolTip.SetToolTip(this.vTabDatas, "");
			this.vTabDatas.UseVisualStyleBackColor = true;
			// 
			// vGroupBoxCols
			// 
			this.vGroupBoxCols.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBoxCols.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBoxCols.Controls.Add(this.vExplainations4);
			this.vGroupBoxCols.Controls.Add(this.vExplainations3);
			this.vGroupBoxCols.Controls.Add(this.vButtonColsDown);
			this.vGroupBoxCols.Controls.Add(this.vButtonColsUp);
			this.vGroupBoxCols.Controls.Add(this.vButtonColsProp);
			this.vGroupBoxCols.Controls.Add(this.vButtonColsDel);
			this.vGroupBoxCols.Controls.Add(this.vButtonColsAdd);
			this.vGroupBoxCols.Controls.Add(this.bListViewCols);
			this.vGroupBoxCols.Location = new System.Drawing.Point(3, 6);
			this.vGroupBoxCols.Name = "vGroupBoxCols";
			this.vGroupBoxCols.Size = new System.Drawing.Size(808, 357);
			this.vGroupBoxCols.TabIndex = 3;
			this.vGroupBoxCols.TabStop = false;
			this.vGroupBoxCols.Text = "Données en colonnes";
			this.vToolTip.SetToolTip(this.vGroupBoxCols, "");
			// 
			// vExplainations4
			// 
			this.vExplainations4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vExplainations4.BackColor = System.Drawing.SystemColors.Control;
			this.vExplainations4.ColorFix = true;
			this.vExplainations4.ForeColor = System.Drawing.SystemColors.Highlight;
			this.vExplainations4.Image = null;
			this.vExplainations4.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vExplainations4.Location = new System.Drawing.Point(6, 293);
			this.vExplainations4.Name = "vExplainations4";
			this.vExplainations4.Size = new System.Drawing.Size(763, 61);
			this.vExplainations4.TabIndex = 7;
			this.vExplainations4.Text = resources.GetString("vExplainations4.Text");
			this.vExplainations4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vExplainations4, "");
			// 
			// vExplainations3
			// 
			this.vExplainations3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vExplainations3.BackColor = System.Drawing.SystemColors.Control;
			this.vExplainations3.ColorFix = true;
			this.vExplainations3.ForeColor = System.Drawing.SystemColors.Highlight;
			this.vExplainations3.Image = null;
			this.vExplainations3.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vExplainations3.Location = new System.Drawing.Point(6, 19);
			this.vExplainations3.Name = "vExplainations3";
			this.vExplainations3.Size = new System.Drawing.Size(765, 40);
			this.vExplainations3.TabIndex = 0;
			this.vExplainations3.Text = "Sélectionnez ici les données qui seront disposées en colonnes sur votre édition." +
    " Le bouton propriété vous permet d\'en configurer le rendu et la méthode de calc" +
    "ul. ";
			this.vExplainations3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vExplainations3, "");
			// 
			// vButtonColsDown
			// 
			this.vButtonColsDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonColsDown.IconSize = 32;
			this.vButtonColsDown.ImageFromIconPack = "FlecheDown";
			this.vButtonColsDown.Location = new System.Drawing.Point(777, 93);
			this.vButtonColsDown.MultiLineLabel = true;
			this.vButtonColsDown.Name = "vButtonColsDown";
			this.vButtonColsDown.Size = new System.Drawing.Size(25, 25);
			this.vButtonColsDown.TabIndex = 6;
			this.vToolTip.SetToolTip(this.vButtonColsDown, "Change l\'ordre d\'affichage de l\'élément sélectionné.");
			this.vButtonColsDown.UseVisualStyleBackColor = true;
			this.vButtonColsDown.Click += new System.EventHandler(this.vButtonColsDown_Click);
			// 
			// vButtonColsUp
			// 
			this.vButtonColsUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonColsUp.IconSize = 32;
			this.vButtonColsUp.ImageFromIconPack = "FlecheUp";
			this.vButtonColsUp.Location = new System.Drawing.Point(777, 62);
			this.vButtonColsUp.MultiLineLabel = true;
			this.vButtonColsUp.Name = "vButtonColsUp";
			this.vButtonColsUp.Size = new System.Drawing.Size(25, 25);
			this.vButtonColsUp.TabIndex = 5;
			this.vToolTip.SetToolTip(this.vButtonColsUp, "Change l\'ordre d\'affichage de l\'élément sélectionné.");
			this.vButtonColsUp.UseVisualStyleBackColor = true;
			this.vButtonColsUp.Click += new System.EventHandler(this.vButtonColsUp_Click);
			// 
			// vButtonColsProp
			// 
			this.vButtonColsProp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonColsProp.IconSize = 32;
			this.vButtonColsProp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonColsProp.ImageFromIconPack = "filtre";
			this.vButtonColsProp.Location = new System.Drawing.Point(680, 267);
			this.vButtonColsProp.MultiLineLabel = true;
			this.vButtonColsProp.Name = "vButtonColsProp";
			this.vButtonColsProp.Size = new System.Drawing.Size(91, 23);
			this.vButtonColsProp.TabIndex = 4;
			this.vButtonColsProp.Text = "Propriétés";
			this.vToolTip.SetToolTip(this.vButtonColsProp, "Affiche les propriétés de l\'élément d\'édition sélectionné");
			this.vButtonColsProp.UseVisualStyleBackColor = true;
			this.vButtonColsProp.Click += new System.EventHandler(this.vButtonColsProp_Click);
			// 
			// vButtonColsDel
			// 
			this.vButtonColsDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonColsDel.IconSize = 32;
			this.vButtonColsDel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonColsDel.ImageFromIconPack = "Supprimer";
			this.vButtonColsDel.Location = new System.Drawing.Point(87, 267);
			this.vButtonColsDel.MultiLineLabel = true;
			this.vButtonColsDel.Name = "vButtonColsDel";
			this.vButtonColsDel.Size = new System.Drawing.Size(75, 23);
			this.vButtonColsDel.TabIndex = 3;
			this.vButtonColsDel.Text = "Enlever";
			this.vToolTip.SetToolTip(this.vButtonColsDel, "Enlève la donnée sélectionnée de l\'analyse");
			this.vButtonColsDel.UseVisualStyleBackColor = true;
			this.vButtonColsDel.Click += new System.EventHandler(this.vButtonColsDel_Click);
			// 
			// vButtonColsAdd
			// 
			this.vButtonColsAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonColsAdd.IconSize = 32;
			this.vButtonColsAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonColsAdd.ImageFromIconPack = "Creer";
			this.vButtonColsAdd.Location = new System.Drawing.Point(6, 267);
			this.vButtonColsAdd.MultiLineLabel = true;
			this.vButtonColsAdd.Name = "vButtonColsAdd";
			this.vButtonColsAdd.Size = new System.Drawing.Size(75, 23);
			this.vButtonColsAdd.TabIndex = 2;
			this.vButtonColsAdd.Text = "Ajouter";
			this.vToolTip.SetToolTip(this.vButtonColsAdd, "Ajoute une donnée en colonne à l\'analyse");
			this.vButtonColsAdd.UseVisualStyleBackColor = true;
			this.vButtonColsAdd.Click += new System.EventHandler(this.vButtonColsAdd_Click);
			// 
			// bListViewCols
			// 
			this.bListViewCols.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.bListViewCols.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.bListViewCols.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bListViewCols.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bListViewCols.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bListViewCols.ColorGrille = System.Drawing.Color.LightGray;
			this.bListViewCols.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
			this.bListViewCols.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bListViewCols.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
			this.bListViewCols.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bListViewCols.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1,
            this.bColumnHeader2,
            this.bColumnHeader13,
            this.bColumnHeader3});
			this.bListViewCols.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bListViewCols.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bListViewCols.Location = new System.Drawing.Point(6, 62);
			this.bListViewCols.Metro = false;
			this.bListViewCols.Name = "bListViewCols";
			this.bListViewCols.Size = new System.Drawing.Size(765, 199);
			this.bListViewCols.TabIndex = 1;
			this.bListViewCols.TailleHeader = 20;
			this.bListViewCols.Tailleligne = 18;
			this.bListViewCols.TailleSupHeader = 20;
			this.bListViewCols.Text = "bListViewCols";
			this.vToolTip.SetToolTip(this.bListViewCols, "");
			this.bListViewCols.TreeColumn = null;
			this.bListViewCols.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.bListViewCols_EvCheckBoxChange);
			this.bListViewCols.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.bListViewCols_SelectedIndexChanged);
			// 
			// bColumnHeader1
			// 
			this.bColumnHeader1.CheckBox = true;
			this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader1.FormatChamp = DalvaFen.ColumnCasing.CapsEachWord;
			this.bColumnHeader1.IconPackImg = null;
			this.bColumnHeader1.ListView = this.bListViewCols;
			this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.Text = "Titre";
			this.bColumnHeader1.Width = 100;
			// 
			// bColumnHeader2
			// 
			this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader2.IconPackImg = null;
			this.bColumnHeader2.ListView = this.bListViewCols;
			this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader2.Text = "Donnée";
			this.bColumnHeader2.Width = 160;
			// 
			// bColumnHeader13
			// 
			this.bColumnHeader13.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader13.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader13.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader13.IconPackImg = null;
			this.bColumnHeader13.ListView = this.bListViewCols;
			this.bColumnHeader13.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader13.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader13.Text = "Classe";
			this.bColumnHeader13.Width = 90;
			// 
			// bColumnHeader3
			// 
			this.bColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader3.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader3.IconPackImg = null;
			this.bColumnHeader3.ListView = this.bListViewCols;
			this.bColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader3.Text = "Légende affichée";
			this.bColumnHeader3.Width = 280;
			// 
			// vButtonSave
			// 
			this.vButtonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonSave.IconSize = 32;
			this.vButtonSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonSave.ImageFromIconPack = "sauver";
			this.vButtonSave.Location = new System.Drawing.Point(12, 413);
			this.vButtonSave.MultiLineLabel = true;
			this.vButtonSave.Name = "vButtonSave";
			this.vButtonSave.Size = new System.Drawing.Size(75, 23);
			this.vButtonSave.TabIndex = 3;
			this.vButtonSave.Text = "&Sauver";
			this.vToolTip.SetToolTip(this.vButtonSave, "Sauve l\'analyse en cours");
			this.vButtonSave.UseVisualStyleBackColor = true;
			this.vButtonSave.Click += new System.EventHandler(this.vButtonSave_Click);
			// 
			// vContextMenuSave
			// 
			this.vContextMenuSave.ColorBar = System.Drawing.SystemColors.Highlight;
			this.vContextMenuSave.IconMenu = null;
			this.vContextMenuSave.MenuItems.AddRange(new VegaControl.VMenuItem[] {
            this.vMenuItem3,
            this.vMenuItemSaveAs,
            this.vMenuItem2,
            this.vMenuItemCreateNew});
			// 
			// vMenuItem3
			// 
			this.vMenuItem3.Image = null;
			this.vMenuItem3.ImageFromIconPack = null;
			this.vMenuItem3.Index = 0;
			this.vMenuItem3.OwnerDraw = true;
			this.vMenuItem3.Text = "-Sauver l\'édition :";
			// 
			// vMenuItemSaveAs
			// 
			this.vMenuItemSaveAs.Image = null;
			this.vMenuItemSaveAs.ImageFromIconPack = null;
			this.vMenuItemSaveAs.Index = 1;
			this.vMenuItemSaveAs.OwnerDraw = true;
			this.vMenuItemSaveAs.Text = "Remplacer l\'analyse avec ces paramètres...";
			// 
			// vMenuItem2
			// 
			this.vMenuItem2.Image = null;
			this.vMenuItem2.ImageFromIconPack = null;
			this.vMenuItem2.Index = 2;
			this.vMenuItem2.OwnerDraw = true;
			this.vMenuItem2.Text = "-";
			// 
			// vMenuItemCreateNew
			// 
			this.vMenuItemCreateNew.Image = null;
			this.vMenuItemCreateNew.ImageFromIconPack = null;
			this.vMenuItemCreateNew.Index = 3;
			this.vMenuItemCreateNew.OwnerDraw = true;
			this.vMenuItemCreateNew.Text = "Créer une nouvelle analyse avec ces paramètres...";
			// 
			// vButtonTemplateDelete
			// 
			this.vButtonTemplateDelete.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Delete;
			this.vButtonTemplateDelete.Location = new System.Drawing.Point(93, 413);
			this.vButtonTemplateDelete.Name = "vButtonTemplateDelete";
			this.vButtonTemplateDelete.TabIndex = 1;
			this.vToolTip.SetToolTip(this.vButtonTemplateDelete, "Supprime l\'enregistrement actuellement sélectionné");
			this.vButtonTemplateDelete.UseVisualStyleBackColor = true;
			this.vButtonTemplateDelete.Click += new System.EventHandler(this.vButtonTemplateDelete_Click);
			// 
			// ReportConfig
			// 
			this.AcceptButton = this.vButtonTemplateOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.vButtonTemplateCancel;
			this.ClientSize = new System.Drawing.Size(836, 448);
			this.Controls.Add(this.vButtonTemplateDelete);
			this.Controls.Add(this.vButtonSave);
			this.Controls.Add(this.vTabControl1);
			this.Controls.Add(this.vButtonTemplateCancel);
			this.Controls.Add(this.vButtonTemplateOK);
			this.MinimumSize = new System.Drawing.Size(800, 482);
			this.Name = "ReportConfig";
			this.Text = "Configuration de l\'analyse...";
			this.vToolTip.SetToolTip(this, "");
			this.Shown += new System.EventHandler(this.ReportConfig_Shown);
			this.vTabControl1.ResumeLayout(false);
			this.vTabGeneral.ResumeLayout(false);
			this.vGroupBox6.ResumeLayout(false);
			this.vGroupBox5.ResumeLayout(false);
			this.vGroupBox5.PerformLayout();
			this.vGroupBox4.ResumeLayout(false);
			this.vGroupBox3.ResumeLayout(false);
			this.vGroupBox3.PerformLayout();
			this.vTabTotaux.ResumeLayout(false);
			this.vSplitContainer1.Panel1.ResumeLayout(false);
			this.vSplitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
			this.vSplitContainer1.ResumeLayout(false);
			this.vGroupBoxLevels.ResumeLayout(false);
			this.vGroupBoxDetails.ResumeLayout(false);
			this.vTabDatas.ResumeLayout(false);
			this.vGroupBoxCols.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Membres privés
		private class ParamClass
		{
			public Listes.BListViewItemCollection Collection = new Listes.BListViewItemCollection();
			public System.Collections.Generic.Dictionary<string, Listes.BListViewItem> RootParentsCache = 
				new System.Collections.Generic.Dictionary<string, Listes.BListViewItem>();
		}
		#endregion

		#region Subs: MReportDesigner.UI.Manager.ReportConfig
		private ManagedReports.Params.EMEditionColumn GetColumnElement(Listes.BListViewItem Item)
		{
			return (ManagedReports.Params.EMEditionColumn)Item.data[Item.data.Length - 1].donnee;
		}
	
		private ManagedReports.Params.EMEditionLevel GetLevelElement(Listes.BListViewItem Item)
		{
			return (ManagedReports.Params.EMEditionLevel)Item.data[Item.data.Length - 1].donnee;
		}
	
		private ManagedReports.Params.EMEditionDetail GetDetailElement(Listes.BListViewItem Item)
		{
			return (ManagedReports.Params.EMEditionDetail)Item.data[Item.data.Length - 1].donnee;
		}

		private ManagedReports.Params.EMEditionElement GetElement(Listes.BListViewItem Item)
		{
			return (ManagedReports.Params.EMEditionElement)Item.data[Item.data.Length - 1].donnee;
		}
	
		private void RefreshEditionsList()
		{
			try
			{
				SuspendLayout();
				if (_ReportClonedParams != null)
				{
					RefreshBindColumns();
					RefreshBindLevels();
					RefreshBindDetails();
				}
				vTabControl1.SelectedIndex = 0;
				CoherenceGris();
			}
			finally
			{
				ResumeLayout();
			}
		}
		private void RefreshBindColumns()
		{
			bListViewCols.Items.Clear();
			foreach (ManagedReports.Params.EMEditionColumn i in _ReportClonedParams.Columns)
			{
				if (i.TemplateElement != null)
				{
					Listes.BListViewItem Item = new Listes.BListViewItem(
						new Listes.BListViewModule(i),
						new Listes.BListViewModule(i.TemplateElement.Name.ToString()),
						new Listes.BListViewModule("[" + TemplateObjet.EnumDescription.ReturnDescription(i.TemplateElement.ElementClass) + "]"),
						new Listes.BListViewModule(i.TemplateElement.Legend.ToString()),
						new Listes.BListViewModule(i));
					if (i.Visible == true)
					{
						Item.data[0].Check = CheckState.Checked;
					}
					else
					{
						Item.data[0].Check = CheckState.Unchecked;
					}
					bListViewCols.Items.Add(Item);
				}
			}
		}

		private void RefreshBindLevels()
		{
			bListViewLevels.Items.Clear();
			foreach (ManagedReports.Params.EMEditionLevel i in _ReportClonedParams.Levels)
			{
				if (i.TemplateElement != null)
				{
					Listes.BListViewItem Item = new Listes.BListViewItem(
						new Listes.BListViewModule(i.GetTitle().ToString()),
						new Listes.BListViewModule(i.TemplateElement.Name.ToString()),
						new Listes.BListViewModule("[" + TemplateObjet.EnumDescription.ReturnDescription(i.TemplateElement.ElementClass) + "]"),    
						new Listes.BListViewModule(i.TemplateElement.Legend.ToString()),
						new Listes.BListViewModule(i));
					if (i.Visible == true)
					{
						Item.data[0].Check = CheckState.Checked;
					}
					else
					{
						Item.data[0].Check = CheckState.Unchecked;
					}
					bListViewLevels.Items.Add(Item);
				}
			}
		}
		private void RefreshBindDetails()
		{
			bListViewDetails.Items.Clear();
			foreach (ManagedReports.Params.EMEditionDetail i in _ReportClonedParams.Details)
			{
				if (i.TemplateElement != null)
				{
					Listes.BListViewItem Item = new Listes.BListViewItem(
						new Listes.BListViewModule(i.GetTitle().ToString()),
						new Listes.BListViewModule(i.TemplateElement.Name.ToString()),
						new Listes.BListViewModule("[" + TemplateObjet.EnumDescription.ReturnDescription(i.TemplateElement.ElementClass) + "]"),        
						new Listes.BListViewModule(i.TemplateElement.Legend.ToString()),
						new Listes.BListViewModule(i));
					if (i.Visible == true)
					{
						Item.data[0].Check = CheckState.Checked;
					}
					else
					{
						Item.data[0].Check = CheckState.Unchecked;
					}
					bListViewDetails.Items.Add(Item);
				}
			} 
		}

		private void CoherenceGris()
		{
			try
			{
				this.SuspendLayout();
				if (_OriginalReport == null)
				{ 
					vGroupBoxCols.Enabled = false;
					vGroupBoxDetails.Enabled = false;
					vGroupBoxLevels.Enabled = false;
					return;
				}
				vGroupBoxCols.Enabled = true;
				vGroupBoxDetails.Enabled = true;
				vGroupBoxLevels.Enabled = true;

				if (bListViewLevels.Items.Count == 0)
				{
					vGroupBoxCols.Enabled = false;
					vGroupBoxDetails.Enabled = false;
				}
				else
				{
					vGroupBoxCols.Enabled = true;
					vGroupBoxDetails.Enabled = true;
				}

				if (bListViewCols.Selected < 0 || bListViewCols.Selected >= bListViewCols.Items.Count)
				{
					vButtonColsDel.Enabled = false;
					vButtonColsDown.Enabled = false;
					vButtonColsProp.Enabled = false;
					vButtonColsUp.Enabled = false;
				}
				else
				{
					vButtonColsDel.Enabled = true;
					vButtonColsDown.Enabled = true;
					vButtonColsProp.Enabled = true;
					vButtonColsUp.Enabled = true;
				}

				if (bListViewLevels.Selected < 0 || bListViewLevels.Selected >= bListViewLevels.Items.Count)
				{
					vButtonLevelsDel.Enabled = false;
					vButtonLevelsDown.Enabled = false;
					vButtonLevelsProp.Enabled = false;
					vButtonLevelsUp.Enabled = false;
				}
				else
				{
					vButtonLevelsDel.Enabled = true;
					vButtonLevelsDown.Enabled = true;
					vButtonLevelsProp.Enabled = true;
					vButtonLevelsUp.Enabled = true;
				}

				if (bListViewDetails.Selected < 0 || bListViewDetails.Selected >= bListViewDetails.Items.Count)
				{
					vButtonDetailsDel.Enabled = false;
					vButtonDetailsDown.Enabled = false;
					vButtonDetailsProp.Enabled = false;
					vButtonDetailsUp.Enabled = false;
				}
				else
				{
					vButtonDetailsDel.Enabled = true;
					vButtonDetailsDown.Enabled = true;
					vButtonDetailsProp.Enabled = true;
					vButtonDetailsUp.Enabled = true;
				}
			}
			finally
			{
				this.ResumeLayout();
			}
		}
	
		private void vButtonTemplateOK_Click(object sender, System.EventArgs e)
		{
			if (_OriginalReport == null)
			{
				_OriginalReport = _LastLoadedReport;
				this._ConfigurationResult |= ReportNeeds.NeedRecompute;

			}
			else 
			{

				if (SaveModifications() == false)
				{
					return;
				}
			
				this._ConfigurationResult = this._ExitFlag;
			}
			
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void vButtonTemplateCancel_Click(object sender, System.EventArgs e)
		{
			this._ExitFlag = ReportNeeds.None;
			this._ConfigurationResult = ReportNeeds.None;
			this.Close();
		}

		private void vButtonColsDel_Click(object sender, System.EventArgs e)
		{
			if (bListViewCols.Selected >= 0 && bListViewCols.Selected < bListViewCols.Items.Count)
			{
				_ReportClonedParams.Columns.Remove(GetColumnElement(bListViewCols.Items[bListViewCols.Selected]));
				bListViewCols.Items.RemoveAt(bListViewCols.Selected);
				CoherenceGris();
				this._ExitFlag |= ReportNeeds.NeedRecompute;
			}
		}

		private void vButtonLevelsDel_Click(object sender, System.EventArgs e)
		{
			if (bListViewLevels.Selected >= 0 && bListViewLevels.Selected < bListViewLevels.Items.Count)
			{
				_ReportClonedParams.Levels.Remove(GetLevelElement(bListViewLevels.Items[bListViewLevels.Selected]));
				bListViewLevels.Items.RemoveAt(bListViewLevels.Selected);
				CoherenceGris();
				this._ExitFlag |= ReportNeeds.NeedRecompute;
			}
		}

		private void vButtonDetailsDel_Click(object sender, System.EventArgs e)
		{
			if (bListViewDetails.Selected >= 0 && bListViewDetails.Selected < bListViewDetails.Items.Count)
			{
				_ReportClonedParams.Details.Remove(GetDetailElement(bListViewDetails.Items[bListViewDetails.Selected]));
				bListViewDetails.Items.RemoveAt(bListViewDetails.Selected);
				CoherenceGris();
				this._ExitFlag |= ReportNeeds.NeedRecompute;
			}
		}


		private void vButtonProp(BListView Liste)
		{
			if (Liste.Selected >= 0 && Liste.Selected < Liste.Items.Count)
			{
				ManagedReports.Params.EMEditionElement element = GetElement(Liste.Items[Liste.Selected]);
			
				SetElementProperties Proprietes = new SetElementProperties(_OriginalReport.ElementsCollection, _ReportClonedParams, element);
				
				Proprietes.DisableApply();
				Proprietes.Owner = this;
				Proprietes.PropertiesSetted += new SetElementProperties.PropertiesSettedEventHandler(this.Props_PropertiesSetted);
				Proprietes.ShowOwned();

			}						
		}


		private void Props_PropertiesSetted(SetElementProperties PropertiesSetter, ReportNeeds NeededRecompution)
		{
			this._ExitFlag |= ReportNeeds.NeedRecompute;
		}
	

		private void vButtonColsProp_Click(object sender, System.EventArgs e)
		{
			vButtonProp(bListViewCols);
		}

		private void vButtonDetailsProp_Click(object sender, System.EventArgs e)
		{
			vButtonProp(bListViewDetails);
		}

		private void vButtonLevelsProp_Click(object sender, System.EventArgs e)
		{
			vButtonProp(bListViewLevels);
		}

		private void bListViewCols_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CoherenceGris();
		}

		private void bListViewLevels_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CoherenceGris();
		}

		private void bListViewDetails_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CoherenceGris();
		}
	
		private void ChooseElement(System.Collections.Generic.List<string> UIDs, bool wantRow, SelectElements.SelectedElementEventHandler handler)
		{
			DesignProgress.Traitment t = new DesignProgress.Traitment();
			
			t.OnDo((src, stats) => {
					this._OriginalReport.ElementsCollection = ManagedReports.Elements.EMElementLibrary.CreateFromBdd(new LienSGBDM.ContexteFrontEnd(src), false);
				}
			)
			.OnEnd((DesignProgress.Traitment source, System.Exception error, ref bool handled) => {
					SelectElements s = new SelectElements(this._OriginalReport.ElementsCollection, UIDs, wantRow);
					s.Owner = this;
					s.SelectedElement += handler;
					s.ShowOwned();
				}
			)
			;
		

			t.BeginExecute(this);
			
		}
		
		private void vButtonLevelsAdd_Click(object sender, System.EventArgs e)
		{
			System.Collections.Generic.List<string> l = new System.Collections.Generic.List<string>();
			foreach (ManagedReports.Params.EMEditionLevel i in _ReportClonedParams.Levels)
			{
				l.Add(((ManagedReports.Params.EMEditionElement<VReport.Configuration.LevelParameter>)i).UID_Element);
			}
			ChooseElement(l, true, this.SelectionNewLevel_SelectedElement);
		}
		
		private void vButtonColsAdd_Click(object sender, System.EventArgs e)
		{
			System.Collections.Generic.List<string> l = new System.Collections.Generic.List<string>();
			foreach (ManagedReports.Params.EMEditionColumn i in _ReportClonedParams.Columns)
			{
				l.Add(i.UID_Element);
			}

			ManagedReports.Elements.EMElementLibrary elements = _OriginalReport.ElementsCollection;

			if (!(LienSGBDM.SGBDM.Replicateur.CurrentLicence.HaveOption(IOLicence.IOLicenceOptions.WithQuarantineOption)))
			{
				elements = elements.GetCompatiblesWith(LienSGBDM.SGBDM.ListeConnexions.BaseSchema, _OriginalReport.FilterQuery);
			}

			SelectElements s = new SelectElements(elements, l, false);

			s.Owner = this;
			s.SelectedElement += this.SelectionNewColumn_SelectedElement;
			s.ShowOwned();
		}

		private void vButtonDetailsAdd_Click(object sender, System.EventArgs e)
		{
			System.Collections.Generic.List<string> l = new System.Collections.Generic.List<string>();
			foreach (ManagedReports.Params.EMEditionDetail i in _ReportClonedParams.Details)
			{
				l.Add(((ManagedReports.Params.EMEditionElement<VReport.Configuration.DetailParameter>)i).UID_Element);
			}
			ChooseElement(l, true, this.SelectionNewDetail_SelectedElement);
		}
	
		private void SelectionNewLevel_SelectedElement(SelectElements Source, ManagedReports.Elements.EMElement SelectedElement)
		{
			ManagedReports.Params.EMEditionLevel e = new ManagedReports.Params.EMEditionLevel(SelectedElement.UID);
			e.Initialize(new TemplateObjet.ProgressTraitment(LoadResources.LString.From(""), null, null), LienSGBDM.SGBDM.CurrentRights(), _OriginalReport.ElementsCollection);
			e.ApplyDefaults();
			e.Order = _ReportClonedParams.Levels.Count;
			_ReportClonedParams.Levels.Add(e);
			this._ExitFlag |= ReportNeeds.NeedRecompute;
			RefreshBindLevels();
			CoherenceGris();
		}

		private void SelectionNewDetail_SelectedElement(SelectElements Source, ManagedReports.Elements.EMElement SelectedElement)
		{
			ManagedReports.Params.EMEditionDetail e = new ManagedReports.Params.EMEditionDetail(SelectedElement.UID);
			e.Initialize(new TemplateObjet.ProgressTraitment(LoadResources.LString.From(""), null, null), LienSGBDM.SGBDM.CurrentRights(), _OriginalReport.ElementsCollection);
			e.ApplyDefaults();
			e.Order = _ReportClonedParams.Details.Count;
			_ReportClonedParams.Details.Add(e);
			this._ExitFlag |= ReportNeeds.NeedRecompute;
			RefreshBindDetails();
			CoherenceGris();
		}
	
		private void SelectionNewColumn_SelectedElement(SelectElements Source, ManagedReports.Elements.EMElement SelectedElement)
		{
			ManagedReports.Params.EMEditionColumn e = new ManagedReports.Params.EMEditionColumn(SelectedElement.UID);
			e.Initialize(new TemplateObjet.ProgressTraitment(LoadResources.LString.From(""), null, null), LienSGBDM.SGBDM.CurrentRights(), _OriginalReport.ElementsCollection);
			e.ApplyDefaults();
			e.Order = _ReportClonedParams.Columns.Count;
			_ReportClonedParams.Columns.Add(e);
			this._ExitFlag |= ReportNeeds.NeedRecompute;
			RefreshBindColumns();
			CoherenceGris();
		}
	
		private bool SaveModifications()
		{
			ManagedReports.Params.EMEdition report = _OriginalReport.Parametres;

			if (avTextBoxTitre.LangElement.Translate(null) == "")
			{
				new ObnoTor.VCtrlHotSpot(avTextBoxTitre, 150994945);
				return false;
			}
			if (report.Title.IsSame(avTextBoxTitre.LangElement) == false)
			{
				report.Title.MakeSame(avTextBoxTitre.LangElement);
				this._ExitFlag |= ReportNeeds.NeedRefresh | ReportNeeds.NeedRefreshEditionsList;
			}
			if (report.Path.IsSame(avTextBoxPath.LangElement) == false)
			{
				report.Path.MakeSame(avTextBoxPath.LangElement);
				this._ExitFlag |= ReportNeeds.NeedRefreshEditionsList;
			}
			report.Notes.MakeSame(avTextBoxNotes.LangElement);
			if ((this._ExitFlag & ReportNeeds.NeedRecompute) > 0)
			{
				report.Columns.Clear();
				report.Levels.Clear();
				report.Details.Clear();

				foreach (Listes.BListViewItem i in bListViewCols.Items)
				{
					report.Columns.Add(GetColumnElement(i));
				}
				foreach (Listes.BListViewItem i in bListViewLevels.Items)
				{
					report.Levels.Add(GetLevelElement(i));
				}
				foreach (Listes.BListViewItem i in bListViewDetails.Items)
				{
					report.Details.Add(GetDetailElement(i));
				}
			}

			if (report.EditionBasicFilters != this._BasicFilters)
			{
				report.EditionBasicFilters = this._BasicFilters;
				this._ExitFlag |= ReportNeeds.NeedRecompute;
			}
			
			report.EMOptions &= ~(ManagedReports.Constantes.EMEditionOptions.PublicEdition);
			if (vCheckBoxPublic.Checked == true)
			{
				report.EMOptions |= ManagedReports.Constantes.EMEditionOptions.PublicEdition;
			}
		
			switch((MReportDesigner.Manager.GraphChoix)this.avComboBoxEnumGraph.SelectedItem)
			{
				case MReportDesigner.Manager.GraphChoix.Aucun:
					if  ((report.EMOptions & (ManagedReports.Constantes.EMEditionOptions.ForCamembert|ManagedReports.Constantes.EMEditionOptions.ForCourbe|ManagedReports.Constantes.EMEditionOptions.ForHisto))!= 0)
					{
						report.EMOptions &= ~(ManagedReports.Constantes.EMEditionOptions.ForCamembert|ManagedReports.Constantes.EMEditionOptions.ForCourbe|ManagedReports.Constantes.EMEditionOptions.ForHisto);
						this._ExitFlag |= ReportNeeds.NeedRefresh;
					}
					break;
					
				case MReportDesigner.Manager.GraphChoix.Camembert:
					if  ((report.EMOptions & (ManagedReports.Constantes.EMEditionOptions.ForCamembert))== 0)
					{
						report.EMOptions &= ~(ManagedReports.Constantes.EMEditionOptions.ForCamembert|ManagedReports.Constantes.EMEditionOptions.ForCourbe|ManagedReports.Constantes.EMEditionOptions.ForHisto);
						report.EMOptions |= ManagedReports.Constantes.EMEditionOptions.ForCamembert;
						this._ExitFlag |= ReportNeeds.NeedRefresh;
					}
					break;

				case MReportDesigner.Manager.GraphChoix.Courbe:
					if  ((report.EMOptions & (ManagedReports.Constantes.EMEditionOptions.ForCourbe))== 0)
					{
						report.EMOptions &= ~(ManagedReports.Constantes.EMEditionOptions.ForCamembert|ManagedReports.Constantes.EMEditionOptions.ForCourbe|ManagedReports.Constantes.EMEditionOptions.ForHisto);
						report.EMOptions |= ManagedReports.Constantes.EMEditionOptions.ForCourbe;
						this._ExitFlag |= ReportNeeds.NeedRefresh;
					}
					break;

				case MReportDesigner.Manager.GraphChoix.Histo:
					if  ((report.EMOptions & (ManagedReports.Constantes.EMEditionOptions.ForHisto))== 0)
					{
						report.EMOptions &= ~(ManagedReports.Constantes.EMEditionOptions.ForCamembert|ManagedReports.Constantes.EMEditionOptions.ForCourbe|ManagedReports.Constantes.EMEditionOptions.ForHisto);
						report.EMOptions |= ManagedReports.Constantes.EMEditionOptions.ForHisto;
						this._ExitFlag |= ReportNeeds.NeedRefresh;
					}
					break;
					   	                
			}

			if (this._ExitFlag != ReportNeeds.None)
			{
				report.DateLastModif = DateTime.Now;
			}

			RefreshIsDeletable();
			return true;

		
		}

		private bool SaveChecks()
		{
			if (this.avTextBoxTitre.LangElement.ToString() == "")
			{
				new ObnoTor.VCtrlHotSpot(avTextBoxTitre, 150994945);
				return false;
			}

			return true;
		}

		private void vButtonSave_Click(object sender, System.EventArgs e)
		{
			if (!SaveChecks())
			{
				return;
			}

			ManagedReports.Params.EMEdition report = this._OriginalReport.Parametres;

			if ((report.EMOptions & ManagedReports.Constantes.EMEditionOptions.Protect) > 0 && IOLicence.IOLicence.ZALVARENPrivateKey == null)
			{
				vMenuItemSaveAs.Enabled = false;
				vMenuItemSaveAs.Text = LoadResources.LoadPack.Translate("Vous ne pouvez pas modifier une analyse originale!");
			}
			else if (report.No_Interne == "")
			{
				vMenuItemSaveAs.Enabled = false;
				vMenuItemSaveAs.Text = LoadResources.LoadPack.Translate("Cette analyse n'a jamais été enregistrée...");
			}
			else if ((report.EMOptions & ManagedReports.Constantes.EMEditionOptions.PublicEdition) > 0 && !LienSGBDM.SGBDM.CurrentRights().ContainsAll(IOLicence.CSTRights.PowerUser))
			{
				vMenuItemSaveAs.Enabled = false;
				vMenuItemSaveAs.Text = LoadResources.LoadPack.Translate("Vous ne pouvez pas modifier une analyse publique...");
			}
			else
			{
				vMenuItemSaveAs.Enabled = true;
				vMenuItemSaveAs.Text = LoadResources.LoadPack.Translate("Remplacer l'analyse avec ces paramètres...");
			}
			vContextMenuSave.Show((Control)sender, new System.Drawing.Point(0, 0));
		}
		private void SaveEdition()
		{
			if (!this.SaveModifications())
			{
				return;
			}

			ManagedReports.Params.EMEdition EditionParam = _OriginalReport.Parametres;

			if (!LienSGBDM.SGBDM.CurrentRights().ContainsAll(IOLicence.CSTRights.PowerUser))
			{
				EditionParam.EMOptions &= ~ManagedReports.Constantes.EMEditionOptions.PublicEdition;
				EditionParam.EMOptions &= ~ManagedReports.Constantes.EMEditionOptions.Protect;
				this.vCheckBoxPublic.Checked = false;
			}
			//Enregistrer les informations de l'édition sur la base
			this._ExitFlag |= ReportNeeds.NeedRefreshEditionsList;

			DesignProgress.Traitment t = new DesignProgress.Traitment
			{
				Title = LoadResources.LoadPack.Translate("Sauvegarde de l'analyse")
			};
				
			t.TraitmentProc += (Source, Stats) => {
				LienSGBDM.ContexteFrontEnd done = new LienSGBDM.ContexteFrontEnd(Source);
				
				piu_GestionStock.Metier.BaseSetup.MetierDefinitions Def = piu_GestionStock.Metier.BaseSetup.MetierDefinitions.LoadFromDefinitions(done, EditionParam.EditionUID);
				
				string gcl = EditionParam.ToXml();
				Def.SetDefinitionsFileDescriptor(piu_GestionStock.Metier.BaseSetup.MetierDefinitions.ResolveFileDescription(gcl));
				Def.SetDefinitionsDef(gcl);
			
				ManagedReports.ManagedReport m = new ManagedReports.ManagedReport(done, null, null);
				m.Parametres = EditionParam;
				Def.SetDefinitionsSelector(m.GuessSelector(done));
				
				if ((EditionParam.EMOptions & ManagedReports.Constantes.EMEditionOptions.PublicEdition) == 0)
				{
					Def.SetDefinitionsCreator(Parametre.CurrentUser.Params.No_Profil);
				}
				Def.Sauvegarde(done, true);
				EditionParam.No_Interne = Def.GetDefinitionsNoDefinitions().ToString();
			};
			t.TraitmentComplete += (DesignProgress.Traitment Source, System.Exception Error, ref bool ExceptionHandled) => { 
				
				this._ConfigurationResult |= ReportNeeds.NeedRefreshEditionsList;
				this._ExitFlag |= ReportNeeds.NeedRefreshEditionsList;				
				this.Close();
			};
			t.ContextData = EditionParam;
			t.BeginExecute(this);
		}
		private void vMenuItemSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveEdition();
		}

		private void vMenuItemCreateNew_Click(object sender, System.EventArgs e)
		{
			_OriginalReport.Parametres.ScratchFromThis();
			SaveEdition();
		}
		#endregion

		#region EventHandler: MReportDesigner.UI.Manager.ReportConfig
		private void ReportConfig_Shown(object sender, System.EventArgs e)
		{
			this.RefreshEditionsList();
		}
		private void bListViewLevels_EvCheckBoxChange(object sender, Listes.EventArgsCheckBox e)
		{
			foreach(Listes.BListViewItem i in e.Items)
			{
				GetLevelElement(i).Visible = i.data[0].Check == CheckState.Checked;
				this._ExitFlag |= ReportNeeds.NeedRecompute;
			}
		}
		private void bListViewDetails_EvCheckBoxChange(object sender, Listes.EventArgsCheckBox e)
		{
			foreach(Listes.BListViewItem i in e.Items)
			{
				GetDetailElement(i).Visible = i.data[0].Check == CheckState.Checked;
				this._ExitFlag |= ReportNeeds.NeedRecompute;
			}
		}
		private void bListViewCols_EvCheckBoxChange(object sender, Listes.EventArgsCheckBox e)
		{
			foreach(Listes.BListViewItem i in e.Items)
			{
				GetColumnElement(i).Visible = i.data[0].Check == CheckState.Checked;
				this._ExitFlag |= ReportNeeds.NeedRecompute;
			}
		}
		#endregion

		#region Fonctions: MReportDesigner.UI.Manager.ReportConfig
		private void AssureReportIsLoaded()
		{
		}

		private void vButtonFFilters_Click(object sender, System.EventArgs e)
		{		
			ExtractionWindow.FiltersWindow win = new ExtractionWindow.FiltersWindow();
			
			win._ExtractComponent.RestrictQuarantines = true;
			win._ExtractComponent.FilterQuery(_OriginalReport.FilterQuery);
			win._ExtractComponent.XMLFilter = this._BasicFilters;
			if ((_OriginalReport.Parametres.EMOptions & ManagedReports.Constantes.EMEditionOptions.NoQuarantinne) == 0)
			{
				win._ExtractComponent.IncludeQuarantineDatas = global::Filters.Extractor.Filters.QuarantineState.ConsiderInvalid;
				win._ExtractComponent.Invalidate();
			}
			win.ApresParentReactive +=  new System.EventHandler(this.win_filters_ApresParentReactive);
			win.ShowOwned(this);
		}

		private void win_filters_ApresParentReactive(object sender, System.EventArgs e)
		{
			string s;
			ExtractionWindow.FiltersWindow win = (ExtractionWindow.FiltersWindow)sender;
			s = win._ExtractComponent.XMLFilter;
			this._BasicFilters = s;
		}


		/// <summary>
		/// mettre à jour l'ordre d'un niveau de total
		/// </summary>
		/// <param name="index">indice élément</param>
		/// <param name="dir">direction de l'élément, 1 -> bas, -1 -> haut</param>
		private void ChangeLevel(int index, int dir)
		{
			int Piv = index+dir;
			//normaliser l'ordre (permet de ne pas avoir les memes ordres)
			int cnt = 0;
			foreach (ManagedReports.Params.EMEditionLevel i in _ReportClonedParams.Levels)
			{
				i.Order = cnt++;
			}

			if (Piv < 0 || index < 0 || Piv >= _ReportClonedParams.Levels.Count || index >= _ReportClonedParams.Levels.Count)
			{
				return;
			}

			int order = ((ManagedReports.Params.EMEditionElement<VReport.Configuration.LevelParameter>)_ReportClonedParams.Levels[index]).Order;
			((ManagedReports.Params.EMEditionElement<VReport.Configuration.LevelParameter>)_ReportClonedParams.Levels[index]).Order = ((ManagedReports.Params.EMEditionElement<VReport.Configuration.LevelParameter>)_ReportClonedParams.Levels[Piv]).Order;
			((ManagedReports.Params.EMEditionElement<VReport.Configuration.LevelParameter>)_ReportClonedParams.Levels[Piv]).Order = order;
			_ReportClonedParams.Levels.Sort(ManagedReports.Params.EMEditionLevel.SortByOrder);
			RefreshBindLevels();
			bListViewLevels.Selected = Piv;
			this._ExitFlag |= ReportNeeds.NeedRecompute;
		}

		private void ChangeDetail(int index, int dir)
		{
			int Piv = index+dir;
			//normaliser l'ordre (permet de ne pas avoir les memes ordres)
			int cnt = 0;
			foreach (ManagedReports.Params.EMEditionDetail i in _ReportClonedParams.Details)
			{
				i.Order = cnt++;
			}

			if (Piv < 0 || index < 0 || Piv >= _ReportClonedParams.Details.Count || index >= _ReportClonedParams.Details.Count)
			{
				return;
			}
			int order = ((ManagedReports.Params.EMEditionElement<VReport.Configuration.DetailParameter>)_ReportClonedParams.Details[index]).Order;
			((ManagedReports.Params.EMEditionElement<VReport.Configuration.DetailParameter>)_ReportClonedParams.Details[index]).Order = ((ManagedReports.Params.EMEditionElement<VReport.Configuration.DetailParameter>)_ReportClonedParams.Details[Piv]).Order;
			((ManagedReports.Params.EMEditionElement<VReport.Configuration.DetailParameter>)_ReportClonedParams.Details[Piv]).Order = order;
			_ReportClonedParams.Details.Sort(ManagedReports.Params.EMEditionDetail.SortByOrder);
			RefreshBindDetails();
			bListViewDetails.Selected = Piv;
			this._ExitFlag |= ReportNeeds.NeedRecompute;
		}

		private void ChangeColumn(int index, int dir)
		{
			int Piv = index+dir;
			//normaliser l'ordre (permet de ne pas avoir les memes ordres)
			int cnt = 0;
			foreach (ManagedReports.Params.EMEditionColumn i in _ReportClonedParams.Columns)
			{
				i.Order = cnt++;
			}
			if (Piv < 0 || index < 0 || Piv >= _ReportClonedParams.Columns.Count || index >= _ReportClonedParams.Columns.Count)
			{
				return;
			}

			int order = ((ManagedReports.Params.EMEditionElement<VReport.Configuration.ColumnParameter>)_ReportClonedParams.Columns[index]).Order;
		
			((ManagedReports.Params.EMEditionElement<VReport.Configuration.ColumnParameter>)_ReportClonedParams.Columns[index]).Order = ((ManagedReports.Params.EMEditionElement<VReport.Configuration.ColumnParameter>)_ReportClonedParams.Columns[Piv]).Order;
			((ManagedReports.Params.EMEditionElement<VReport.Configuration.ColumnParameter>)_ReportClonedParams.Columns[Piv]).Order = order;
			_ReportClonedParams.Columns.Sort(ManagedReports.Params.EMEditionColumn.SortByOrder);
			RefreshBindColumns();
			this.bListViewCols.Selected = Piv;
		
			this._ExitFlag |= ReportNeeds.NeedRecompute;
		}

		private void vButtonLevelsUp_Click(object sender, System.EventArgs e)
		{
			if (bListViewLevels.SelectValide())
			{
				this.ChangeLevel(this.bListViewLevels.Selected, -1);
			}
		}

		private void vButtonLevelsDown_Click(object sender, System.EventArgs e)
		{
			if (bListViewLevels.SelectValide())
			{
				this.ChangeLevel(this.bListViewLevels.Selected, 1);
			}
		}

		private void vButtonDetailsUp_Click(object sender, System.EventArgs e)
		{
			if (bListViewDetails.SelectValide())
			{
				this.ChangeDetail(this.bListViewDetails.Selected, -1);
			}
		}

		private void vButtonDetailsDown_Click(object sender, System.EventArgs e)
		{
			if (bListViewDetails.SelectValide())
			{
				this.ChangeDetail(this.bListViewDetails.Selected, 1);
			}
		}

		private void vButtonColsUp_Click(object sender, System.EventArgs e)
		{
			if (bListViewCols.SelectValide())
			{
				this.ChangeColumn(this.bListViewCols.Selected, -1);
			}
		}

		private void vButtonColsDown_Click(object sender, System.EventArgs e)
		{
			if (bListViewCols.SelectValide())
			{
				this.ChangeColumn(this.bListViewCols.Selected, 1);
			}
		}
		
		private void RefreshIsDeletable()
		{
			bool canBeDelete = false;
			if (_OriginalReport != null 
				&& _OriginalReport.Parametres.No_Interne != null && _OriginalReport.Parametres.No_Interne != ""
				&& (_OriginalReport.Parametres.EMOptions & (ManagedReports.Constantes.EMEditionOptions.Protect)) == 0
				&& LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.PowerUser))
			{
				canBeDelete = true;
			}
			vButtonTemplateDelete.Enabled = canBeDelete;
		}

		private void vButtonTemplateDelete_Click(object sender, System.EventArgs e)
		{
		
			if (_OriginalReport == null || _OriginalReport.Parametres.No_Interne == null || _OriginalReport.Parametres.No_Interne == "")
			{
				return;
			}

			if (MessageBox.Show(this, LoadResources.LoadPack.StringFormat(
				"Vous êtes sur le point de supprimer définitivement l'analyse «{0}». Etes-vous certain de vouloir continuer ?", _OriginalReport.Parametres.Title),
				LoadResources.LoadPack.Translate("Attention !"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
			{
				return;
			}

			//On se connecte à la base de données
			DesignProgress.Traitment t = new DesignProgress.Traitment(); 
			t.Title = LoadResources.LoadPack.Translate("Suppression de l'analyse");

			t.TraitmentProc += (Source, Stats) => {
								LienSGBDM.ContexteFrontEnd done = new LienSGBDM.ContexteFrontEnd(Source);

								piu_GestionStock.Metier.BaseSetup.MetierDefinitions Distant = piu_GestionStock.Metier.BaseSetup.MetierDefinitions.LoadFromDefinitions(done, _OriginalReport.Parametres.No_Interne);

								if (Distant != null)
								{
									if (Distant.GetDefinitionsNoDefinitions().HasValue)
									{
										Distant.Delete();
										Distant.Sauvegarde(done, false);
									}
								}
							};
			t.TraitmentComplete += (DesignProgress.Traitment Source, System.Exception Error, ref bool ExceptionHandled) => { 
				RefreshEditionsList();
				this._OriginalReport.Parametres.No_Interne = "";
				this._ReportClonedParams = (ManagedReports.Params.EMEdition)this._OriginalReport.Parametres.Clone();
				RefreshIsDeletable();
								
			};
			t.BeginExecute(this);
		}
		#endregion
		#region Membres: MReportDesigner.UI.Manager.ReportConfig.ReportConfig
		[Flags]
		public enum ReportNeeds
		{
			None = 0,
			NeedRefresh = 1,
			NeedRecompute = 2,
			NeedReload = 4,
			NeedRefreshEditionsList = 8,
			NeedRefreshConditions = 16,
			NeedConfirmDataSet = NeedRefreshConditions,
			NeedReSortAndRecompute = NeedReload
		}
		#endregion
	}
}

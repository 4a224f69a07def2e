namespace MReportDesigner.CustomReportEditor
{
    partial class CREditor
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
            LienSGBDM.Impressions.VPreviewControl.SaveableOptions saveableOptions1 = new LienSGBDM.Impressions.VPreviewControl.SaveableOptions();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.vSplitContainer1 = new VegaControl.VSplitContainer();
            this.vPreviewControl1 = new LienSGBDM.Impressions.VPreviewControl();
            this.vPanel2 = new VegaControl.VPanel();
            this.vTabControl1 = new VegaControl.VTabControl();
            this.tabPage1 = new VegaControl.VTabPage();
            this.vPanel1 = new VegaControl.VPanel();
            this.vButtonChooseFilter = new VegaControl.VButton();
            this.vTabPage1 = new VegaControl.VTabPage();
            this.vListeBalises = new Listes.BListView();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.bColumnHeader2 = new Listes.BColumnHeader();
            this.tabPage2 = new VegaControl.VTabPage();
            this.vPanel4 = new VegaControl.VPanel();
            this.vPanel3 = new VegaControl.VPanel();
            this.vTextBoxPreviewData = new VegaControl.VTextBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.vButtonTemplate1 = new VegaControl.Templates.VButtonTemplate();
            this.vButton1 = new VegaControl.VButton();
            this.vCheckBoxDesignMode = new VegaControl.VCheckBox();
            this.vButtonImport = new VegaControl.VButton();
            this.vButton2 = new VegaControl.VButton();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.vButtonImportOnline = new VegaControl.VButton();
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vButtonExportOnLine = new VegaControl.VButton();
            this.vButtonPublish = new VegaControl.VButton();
            this.vButtonSyncParams = new VegaControl.VButton();
            this.vSeparator2 = new VegaControl.VSeparator();
            this.vBEDefault = new VegaControl.VButton();
            this.crOptionsControl1 = new MReportDesigner.CROptionsControl();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
            this.vSplitContainer1.Panel1.SuspendLayout();
            this.vSplitContainer1.Panel2.SuspendLayout();
            this.vSplitContainer1.SuspendLayout();
            this.vTabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.vPanel1.SuspendLayout();
            this.vTabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.vPanel4.SuspendLayout();
            this.vPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.LineColor = System.Drawing.SystemColors.ControlDark;
            this.propertyGrid1.Location = new System.Drawing.Point(3, 32);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid1.Size = new System.Drawing.Size(371, 482);
            this.propertyGrid1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.propertyGrid1, "");
            this.propertyGrid1.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.propertyGrid1_SelectedGridItemChanged);
            this.propertyGrid1.Validated += new System.EventHandler(this.propertyGrid1_Validated);
            // 
            // vSplitContainer1
            // 
            this.vSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSplitContainer1.Location = new System.Drawing.Point(12, 12);
            this.vSplitContainer1.Name = "vSplitContainer1";
            // 
            // vSplitContainer1.Panel1
            // 
            this.vSplitContainer1.Panel1.Controls.Add(this.vPreviewControl1);
            this.vSplitContainer1.Panel1.Controls.Add(this.vPanel2);
            this.vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
            // 
            // vSplitContainer1.Panel2
            // 
            this.vSplitContainer1.Panel2.Controls.Add(this.vTabControl1);
            this.vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
            this.vSplitContainer1.Size = new System.Drawing.Size(1010, 543);
            this.vSplitContainer1.SplitterDistance = 621;
            this.vSplitContainer1.TabIndex = 1;
            this.vSplitContainer1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSplitContainer1, "");
            // 
            // vPreviewControl1
            // 
            this.vPreviewControl1.BackColor = System.Drawing.SystemColors.Control;
            this.vPreviewControl1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.vPreviewControl1.Cursor = System.Windows.Forms.Cursors.Cross;
            this.vPreviewControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPreviewControl1.Formater = null;
            this.vPreviewControl1.Location = new System.Drawing.Point(0, 29);
            this.vPreviewControl1.Name = "vPreviewControl1";
            this.vPreviewControl1.Options = saveableOptions1;
            this.vPreviewControl1.PageBorder = true;
            this.vPreviewControl1.PreGeneratePages = false;
            this.vPreviewControl1.Size = new System.Drawing.Size(621, 514);
            this.vPreviewControl1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vPreviewControl1, "");
            this.vPreviewControl1.EditMouseMove += new System.Windows.Forms.MouseEventHandler(this.vPreviewControl1_EditMouseMove);
            this.vPreviewControl1.EditMouseClick += new System.Windows.Forms.MouseEventHandler(this.vPreviewControl1_EditMouseClick);
            // 
            // vPanel2
            // 
            this.vPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel2.Location = new System.Drawing.Point(0, 0);
            this.vPanel2.Name = "vPanel2";
            this.vPanel2.Size = new System.Drawing.Size(621, 29);
            this.vPanel2.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vPanel2, "");
            // 
            // vTabControl1
            // 
            this.vTabControl1.Controls.Add(this.tabPage1);
            this.vTabControl1.Controls.Add(this.vTabPage1);
            this.vTabControl1.Controls.Add(this.tabPage2);
            this.vTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vTabControl1.Location = new System.Drawing.Point(0, 0);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(385, 543);
            this.vTabControl1.TabIndex = 11;
            this.vToolTip.SetToolTip(this.vTabControl1, "");
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.propertyGrid1);
            this.tabPage1.Controls.Add(this.vPanel1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(377, 517);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Définition du rapport";
            this.vToolTip.SetToolTip(this.tabPage1, "");
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // vPanel1
            // 
            this.vPanel1.Controls.Add(this.vButtonChooseFilter);
            this.vPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel1.Location = new System.Drawing.Point(3, 3);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(371, 29);
            this.vPanel1.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vPanel1, "");
            // 
            // vButtonChooseFilter
            // 
            this.vButtonChooseFilter.Dock = System.Windows.Forms.DockStyle.Left;
            this.vButtonChooseFilter.IconSize = 32;
            this.vButtonChooseFilter.ImageFromIconPack = null;
            this.vButtonChooseFilter.Location = new System.Drawing.Point(0, 0);
            this.vButtonChooseFilter.MultiLineLabel = true;
            this.vButtonChooseFilter.Name = "vButtonChooseFilter";
            this.vButtonChooseFilter.Size = new System.Drawing.Size(75, 29);
            this.vButtonChooseFilter.TabIndex = 0;
            this.vButtonChooseFilter.Text = "Choisir filtre";
            this.vToolTip.SetToolTip(this.vButtonChooseFilter, "");
            this.vButtonChooseFilter.UseVisualStyleBackColor = true;
            this.vButtonChooseFilter.Visible = false;
            this.vButtonChooseFilter.Click += new System.EventHandler(this.vButtonChooseFilter_Click);
            // 
            // vTabPage1
            // 
            this.vTabPage1.Controls.Add(this.vListeBalises);
            this.vTabPage1.Location = new System.Drawing.Point(4, 22);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Size = new System.Drawing.Size(377, 517);
            this.vTabPage1.TabIndex = 2;
            this.vTabPage1.Text = "Balises disponibles";
            this.vToolTip.SetToolTip(this.vTabPage1, "");
            // 
            // vListeBalises
            // 
            this.vListeBalises.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vListeBalises.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vListeBalises.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.vListeBalises.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.vListeBalises.ColorGrille = System.Drawing.Color.LightGray;
            this.vListeBalises.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.vListeBalises.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.vListeBalises.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.vListeBalises.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.vListeBalises.Columns.AddRange(new Listes.BColumnHeader[] {
        this.bColumnHeader1,
        this.bColumnHeader2});
            this.vListeBalises.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vListeBalises.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vListeBalises.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vListeBalises.Location = new System.Drawing.Point(0, 0);
            this.vListeBalises.Metro = false;
            this.vListeBalises.Name = "vListeBalises";
            this.vListeBalises.Size = new System.Drawing.Size(377, 517);
            this.vListeBalises.TabIndex = 0;
            this.vListeBalises.TailleHeader = 20;
            this.vListeBalises.Tailleligne = 18;
            this.vListeBalises.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.vListeBalises, "");
            this.vListeBalises.TreeColumn = null;
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.FormatChamp = DalvaFen.ColumnCasing.InhibitsCasing;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.vListeBalises;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Text = "Balise";
            this.bColumnHeader1.Width = 100;
            // 
            // bColumnHeader2
            // 
            this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader2.IconPackImg = null;
            this.bColumnHeader2.ListView = this.vListeBalises;
            this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.Text = "Description";
            this.bColumnHeader2.Width = 200;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.vPanel4);
            this.tabPage2.Controls.Add(this.vPanel3);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(377, 517);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Choix des données visionnées";
            this.vToolTip.SetToolTip(this.tabPage2, "");
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // vPanel4
            // 
            this.vPanel4.Controls.Add(this.crOptionsControl1);
            this.vPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPanel4.Location = new System.Drawing.Point(3, 34);
            this.vPanel4.Name = "vPanel4";
            this.vPanel4.Size = new System.Drawing.Size(371, 480);
            this.vPanel4.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vPanel4, "");
            // 
            // vPanel3
            // 
            this.vPanel3.Controls.Add(this.vTextBoxPreviewData);
            this.vPanel3.Controls.Add(this.vLabel1);
            this.vPanel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel3.Location = new System.Drawing.Point(3, 3);
            this.vPanel3.Name = "vPanel3";
            this.vPanel3.Size = new System.Drawing.Size(371, 31);
            this.vPanel3.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vPanel3, "");
            // 
            // vTextBoxPreviewData
            // 
            this.vTextBoxPreviewData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxPreviewData.ForceColor = false;
            this.vTextBoxPreviewData.Location = new System.Drawing.Point(110, 5);
            this.vTextBoxPreviewData.Name = "vTextBoxPreviewData";
            this.vTextBoxPreviewData.Size = new System.Drawing.Size(258, 20);
            this.vTextBoxPreviewData.SupportTransparency = false;
            this.vTextBoxPreviewData.TabIndex = 1;
            this.vTextBoxPreviewData.Text = "65993";
            this.vTextBoxPreviewData.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBoxPreviewData, "");
            this.vTextBoxPreviewData.Validated += new System.EventHandler(this.vTextBoxPreviewData_Validated);
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.Location = new System.Drawing.Point(6, 8);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(99, 13);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Donnée visionnée :";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vButtonTemplate1
            // 
            this.vButtonTemplate1.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Ok_Cancel;
            this.vButtonTemplate1.Location = new System.Drawing.Point(947, 590);
            this.vButtonTemplate1.Name = "vButtonTemplate1";
            this.vButtonTemplate1.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vButtonTemplate1, "Valide les modifications et ferme la fenêtre");
            this.vButtonTemplate1.UseVisualStyleBackColor = true;
            // 
            // vButton1
            // 
            this.vButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButton1.IconSize = 32;
            this.vButton1.ImageFromIconPack = null;
            this.vButton1.Location = new System.Drawing.Point(909, 561);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new System.Drawing.Size(113, 23);
            this.vButton1.TabIndex = 4;
            this.vButton1.Text = "&Rafraîchir";
            this.vToolTip.SetToolTip(this.vButton1, "");
            this.vButton1.UseVisualStyleBackColor = true;
            this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
            // 
            // vCheckBoxDesignMode
            // 
            this.vCheckBoxDesignMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vCheckBoxDesignMode.AutoSize = true;
            this.vCheckBoxDesignMode.ImageFromIconPack = null;
            this.vCheckBoxDesignMode.Location = new System.Drawing.Point(12, 565);
            this.vCheckBoxDesignMode.Name = "vCheckBoxDesignMode";
            this.vCheckBoxDesignMode.Size = new System.Drawing.Size(142, 17);
            this.vCheckBoxDesignMode.TabIndex = 5;
            this.vCheckBoxDesignMode.Text = "Démarquations de rendu";
            this.vToolTip.SetToolTip(this.vCheckBoxDesignMode, "");
            this.vCheckBoxDesignMode.UseVisualStyleBackColor = false;
            this.vCheckBoxDesignMode.CheckedChanged += new System.EventHandler(this.vCheckBoxDesignMode_CheckedChanged);
            // 
            // vButtonImport
            // 
            this.vButtonImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonImport.IconSize = 32;
            this.vButtonImport.ImageFromIconPack = null;
            this.vButtonImport.Location = new System.Drawing.Point(160, 561);
            this.vButtonImport.MultiLineLabel = true;
            this.vButtonImport.Name = "vButtonImport";
            this.vButtonImport.Size = new System.Drawing.Size(110, 23);
            this.vButtonImport.TabIndex = 6;
            this.vButtonImport.Text = "Importer";
            this.vToolTip.SetToolTip(this.vButtonImport, "");
            this.vButtonImport.UseVisualStyleBackColor = true;
            this.vButtonImport.Click += new System.EventHandler(this.vButtonImport_Click);
            // 
            // vButton2
            // 
            this.vButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButton2.IconSize = 32;
            this.vButton2.ImageFromIconPack = null;
            this.vButton2.Location = new System.Drawing.Point(296, 561);
            this.vButton2.MultiLineLabel = true;
            this.vButton2.Name = "vButton2";
            this.vButton2.Size = new System.Drawing.Size(128, 23);
            this.vButton2.TabIndex = 7;
            this.vButton2.Text = "Exporter";
            this.vToolTip.SetToolTip(this.vButton2, "");
            this.vButton2.UseVisualStyleBackColor = true;
            this.vButton2.Click += new System.EventHandler(this.vButton2_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "xml";
            this.openFileDialog1.Filter = "Rapport personnalisé (*.xml)|";
            this.openFileDialog1.RestoreDirectory = true;
            this.openFileDialog1.Title = "Charger la définition d\'un rapport";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "xml";
            this.saveFileDialog1.Filter = "Rapport personnalisé (*.xml)|";
            this.saveFileDialog1.RestoreDirectory = true;
            this.saveFileDialog1.Title = "Exportation de la définition du rapport";
            // 
            // vButtonImportOnline
            // 
            this.vButtonImportOnline.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonImportOnline.IconSize = 32;
            this.vButtonImportOnline.ImageFromIconPack = null;
            this.vButtonImportOnline.Location = new System.Drawing.Point(160, 590);
            this.vButtonImportOnline.MultiLineLabel = true;
            this.vButtonImportOnline.Name = "vButtonImportOnline";
            this.vButtonImportOnline.Size = new System.Drawing.Size(110, 23);
            this.vButtonImportOnline.TabIndex = 8;
            this.vButtonImportOnline.Text = "Importer en ligne";
            this.vToolTip.SetToolTip(this.vButtonImportOnline, "");
            this.vButtonImportOnline.UseVisualStyleBackColor = true;
            this.vButtonImportOnline.Click += new System.EventHandler(this.vButtonImportOnline_Click);
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.Location = new System.Drawing.Point(276, 561);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(14, 52);
            this.vSeparator1.TabIndex = 9;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            this.vSeparator1.VerticalSeparator = true;
            // 
            // vButtonExportOnLine
            // 
            this.vButtonExportOnLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonExportOnLine.IconSize = 32;
            this.vButtonExportOnLine.ImageFromIconPack = null;
            this.vButtonExportOnLine.Location = new System.Drawing.Point(296, 590);
            this.vButtonExportOnLine.MultiLineLabel = true;
            this.vButtonExportOnLine.Name = "vButtonExportOnLine";
            this.vButtonExportOnLine.Size = new System.Drawing.Size(128, 23);
            this.vButtonExportOnLine.TabIndex = 8;
            this.vButtonExportOnLine.Text = "Sauvegarder en ligne";
            this.vToolTip.SetToolTip(this.vButtonExportOnLine, "");
            this.vButtonExportOnLine.UseVisualStyleBackColor = true;
            this.vButtonExportOnLine.Click += new System.EventHandler(this.vButtonExportOnLine_Click);
            // 
            // vButtonPublish
            // 
            this.vButtonPublish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonPublish.IconSize = 32;
            this.vButtonPublish.ImageFromIconPack = null;
            this.vButtonPublish.Location = new System.Drawing.Point(584, 590);
            this.vButtonPublish.MultiLineLabel = true;
            this.vButtonPublish.Name = "vButtonPublish";
            this.vButtonPublish.Size = new System.Drawing.Size(149, 23);
            this.vButtonPublish.TabIndex = 10;
            this.vButtonPublish.Text = "Publier";
            this.vToolTip.SetToolTip(this.vButtonPublish, "");
            this.vButtonPublish.UseVisualStyleBackColor = true;
            this.vButtonPublish.Visible = false;
            this.vButtonPublish.Click += new System.EventHandler(this.vButtonPublish_Click);
            // 
            // vButtonSyncParams
            // 
            this.vButtonSyncParams.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonSyncParams.IconSize = 32;
            this.vButtonSyncParams.ImageFromIconPack = null;
            this.vButtonSyncParams.Location = new System.Drawing.Point(584, 561);
            this.vButtonSyncParams.MultiLineLabel = true;
            this.vButtonSyncParams.Name = "vButtonSyncParams";
            this.vButtonSyncParams.Size = new System.Drawing.Size(149, 23);
            this.vButtonSyncParams.TabIndex = 11;
            this.vButtonSyncParams.Text = "Synchroniser parametres";
            this.vToolTip.SetToolTip(this.vButtonSyncParams, "Envoyer les paramètres disponibles dans Polaris pour être utilisés sur le magasin" +
    " de paramètres");
            this.vButtonSyncParams.UseVisualStyleBackColor = true;
            this.vButtonSyncParams.Click += new System.EventHandler(this.vButtonSyncParams_Click);
            // 
            // vSeparator2
            // 
            this.vSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator2.Location = new System.Drawing.Point(564, 561);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new System.Drawing.Size(14, 52);
            this.vSeparator2.TabIndex = 12;
            this.vSeparator2.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            this.vSeparator2.VerticalSeparator = true;
            // 
            // vBEDefault
            // 
            this.vBEDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vBEDefault.IconSize = 32;
            this.vBEDefault.ImageFromIconPack = null;
            this.vBEDefault.Location = new System.Drawing.Point(430, 561);
            this.vBEDefault.MultiLineLabel = true;
            this.vBEDefault.Name = "vBEDefault";
            this.vBEDefault.Size = new System.Drawing.Size(128, 23);
            this.vBEDefault.TabIndex = 13;
            this.vBEDefault.Text = "Exporter défaut";
            this.vToolTip.SetToolTip(this.vBEDefault, "");
            this.vBEDefault.UseVisualStyleBackColor = true;
            this.vBEDefault.Click += new System.EventHandler(this.vBEDefault_Click);
            // 
            // crOptionsControl1
            // 
            this.crOptionsControl1.AutoScroll = true;
            this.crOptionsControl1.BackColor = System.Drawing.SystemColors.Control;
            this.crOptionsControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crOptionsControl1.Location = new System.Drawing.Point(0, 0);
            this.crOptionsControl1.Name = "crOptionsControl1";
            this.crOptionsControl1.Size = new System.Drawing.Size(371, 480);
            this.crOptionsControl1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.crOptionsControl1, "");
            // 
            // CREditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1034, 619);
            this.Controls.Add(this.vBEDefault);
            this.Controls.Add(this.vSeparator2);
            this.Controls.Add(this.vButtonSyncParams);
            this.Controls.Add(this.vButtonPublish);
            this.Controls.Add(this.vButtonExportOnLine);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vButtonImportOnline);
            this.Controls.Add(this.vButton2);
            this.Controls.Add(this.vButtonImport);
            this.Controls.Add(this.vCheckBoxDesignMode);
            this.Controls.Add(this.vButton1);
            this.Controls.Add(this.vButtonTemplate1);
            this.Controls.Add(this.vSplitContainer1);
            this.MinimumSize = new System.Drawing.Size(950, 613);
            this.Name = "CREditor";
            this.Text = "Editeur de rapport personnalisé";
            this.vToolTip.SetToolTip(this, "");
            this.vSplitContainer1.Panel1.ResumeLayout(false);
            this.vSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
            this.vSplitContainer1.ResumeLayout(false);
            this.vTabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.vPanel1.ResumeLayout(false);
            this.vTabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.vPanel4.ResumeLayout(false);
            this.vPanel3.ResumeLayout(false);
            this.vPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private VegaControl.VSplitContainer vSplitContainer1;
        private LienSGBDM.Impressions.VPreviewControl vPreviewControl1;
        private VegaControl.Templates.VButtonTemplate vButtonTemplate1;
        private VegaControl.VPanel vPanel2;
        private VegaControl.VButton vButton1;
        private VegaControl.VCheckBox vCheckBoxDesignMode;
        private VegaControl.VPanel vPanel1;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VTextBox vTextBoxPreviewData;
        private VegaControl.VButton vButtonImport;
        private VegaControl.VButton vButton2;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private VegaControl.VButton vButtonImportOnline;
        private VegaControl.VSeparator vSeparator1;
        private VegaControl.VButton vButtonExportOnLine;
        private VegaControl.VButton vButtonChooseFilter;
        private VegaControl.VButton vButtonPublish;
        private VegaControl.VTabControl vTabControl1;
        private VegaControl.VTabPage tabPage1;
        private VegaControl.VTabPage tabPage2;
        private VegaControl.VPanel vPanel4;
        private VegaControl.VPanel vPanel3;
        private CROptionsControl crOptionsControl1;
        private VegaControl.VButton vButtonSyncParams;
        private VegaControl.VTabPage vTabPage1;
        private Listes.BListView vListeBalises;
        private Listes.BColumnHeader bColumnHeader1;
        private Listes.BColumnHeader bColumnHeader2;
        private VegaControl.VSeparator vSeparator2;
        private VegaControl.VButton vBEDefault;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;


    }
}

namespace MReportDesigner.UI {

    partial class CustomOrManagedReportSelector {

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.vSC_CorM = new VegaControl.VSplitContainer();
            this.tabControl1 = new VegaControl.VTabControl();
            this.tabPage1 = new VegaControl.VTabPage();
            this.bListViewEdt = new MReportDesigner.Manager.DefinitionsControl();
            this.vGroupBox2 = new VegaControl.VGroupBox();
            this.vButtonTemplateDelete = new VegaControl.Templates.VButtonTemplate();
            this.vExplainations5 = new VegaControl.VLabel();
            this.tabControl2 = new VegaControl.VTabControl();
            this.tabPageManagerReportFilters = new VegaControl.VTabPage();
            this.filtersControl1 = new ExtractionWindow.FiltersControl();
            this.tabPageCustomParameters = new VegaControl.VTabPage();
            this.crOptionsControl1 = new CROptionsControl();
            ((System.ComponentModel.ISupportInitialize)(this.vSC_CorM)).BeginInit();
            this.vSC_CorM.Panel1.SuspendLayout();
            this.vSC_CorM.Panel2.SuspendLayout();
            this.vSC_CorM.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.vGroupBox2.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tabPageManagerReportFilters.SuspendLayout();
            this.tabPageCustomParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSC_CorM
            // 
            this.vSC_CorM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vSC_CorM.Location = new System.Drawing.Point(0, 0);
            this.vSC_CorM.Name = "vSC_CorM";
            // 
            // vSC_CorM.Panel1
            // 
            this.vSC_CorM.Panel1.Controls.Add(this.tabControl1);
            this.vSC_CorM.Panel1MinSize = 250;
            // 
            // vSC_CorM.Panel2
            // 
            this.vSC_CorM.Panel2.AutoScroll = true;
            this.vSC_CorM.Panel2.AutoScrollMinSize = new System.Drawing.Size(507, 135);
            this.vSC_CorM.Panel2.Controls.Add(this.tabControl2);
            this.vSC_CorM.Size = new System.Drawing.Size(800, 300);
            this.vSC_CorM.SplitterDistance = 266;
            this.vSC_CorM.TabIndex = 6;
            this.vSC_CorM.TabStop = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(266, 300);
            this.tabControl1.TabIndex = 4;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.bListViewEdt);
            this.tabPage1.Controls.Add(this.vGroupBox2);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(258, 274);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Choix de l'analyse ou du rapport";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // bListViewEdt
            // 
            this.bListViewEdt.AllowDrop = true;
            this.bListViewEdt.BackColor = System.Drawing.SystemColors.Control;
            this.bListViewEdt.CanCreateManagedReport = false;
            this.bListViewEdt.CategoriesHandled = piu_GestionStock.Metier.BaseSetup.MetierDefinitions.Category.Requete;
            this.bListViewEdt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bListViewEdt.ImgDefaultDossier = "EditionDossier48";
            this.bListViewEdt.Location = new System.Drawing.Point(3, 3);
            this.bListViewEdt.Name = "bListViewEdt";
            this.bListViewEdt.SelectedItem = null;
            this.bListViewEdt.Selectors = null;
            this.bListViewEdt.Size = new System.Drawing.Size(252, 130);
            this.bListViewEdt.TabIndex = 0;
            this.bListViewEdt.SelectedDefinitions += new MReportDesigner.Manager.DefinitionsControl.SelectedDefinitionsEventHandler(this.bListViewEdt_SelectedChanged);
            this.bListViewEdt.SelectedChange += new System.EventHandler(this.bListViewEdt_SelectedChange);
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox2.Controls.Add(this.vButtonTemplateDelete);
            this.vGroupBox2.Controls.Add(this.vExplainations5);
            this.vGroupBox2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.vGroupBox2.Location = new System.Drawing.Point(3, 133);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(252, 138);
            this.vGroupBox2.TabIndex = 0;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Notes sur le rapport sélectionné";
            // 
            // vButtonTemplateDelete
            // 
            this.vButtonTemplateDelete.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Delete;
            this.vButtonTemplateDelete.Location = new System.Drawing.Point(0, 115);
            this.vButtonTemplateDelete.Name = "vButtonTemplateDelete";
            this.vButtonTemplateDelete.TabIndex = 6;
            this.vButtonTemplateDelete.UseVisualStyleBackColor = true;
            this.vButtonTemplateDelete.Click += new System.EventHandler(this.vButtonTemplateDelete_Click);
            // 
            // vExplainations5
            // 
            this.vExplainations5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vExplainations5.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vExplainations5.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations5.Location = new System.Drawing.Point(6, 19);
            this.vExplainations5.Name = "vExplainations5";
            this.vExplainations5.Size = new System.Drawing.Size(240, 92);
            this.vExplainations5.TabIndex = 0;
            this.vExplainations5.Text = "Choisissez votre analyse et validez la fenêtre...";
            // 
            // tabControl2
            // 
            this.tabControl2.Controls.Add(this.tabPageManagerReportFilters);
            this.tabControl2.Controls.Add(this.tabPageCustomParameters);
            this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl2.Location = new System.Drawing.Point(0, 0);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size(530, 300);
            this.tabControl2.TabIndex = 5;
            // 
            // tabPageManagerReportFilters
            // 
            this.tabPageManagerReportFilters.Controls.Add(this.filtersControl1);
            this.tabPageManagerReportFilters.Location = new System.Drawing.Point(4, 22);
            this.tabPageManagerReportFilters.Name = "tabPageManagerReportFilters";
            this.tabPageManagerReportFilters.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageManagerReportFilters.Size = new System.Drawing.Size(522, 274);
            this.tabPageManagerReportFilters.TabIndex = 0;
            this.tabPageManagerReportFilters.Text = "Filtres sur les données";
            this.tabPageManagerReportFilters.UseVisualStyleBackColor = true;
            // 
            // filtersControl1
            // 
            this.filtersControl1.AutoScroll = true;
            this.filtersControl1.BackColor = System.Drawing.SystemColors.Control;
            this.filtersControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filtersControl1.ExtractComponent = null;
            this.filtersControl1.Location = new System.Drawing.Point(3, 3);
            this.filtersControl1.MinimumSize = new System.Drawing.Size(507, 135);
            this.filtersControl1.Name = "filtersControl1";
            this.filtersControl1.Size = new System.Drawing.Size(516, 268);
            this.filtersControl1.TabIndex = 0;
            // 
            // tabPageCustomParameters
            // 
            this.tabPageCustomParameters.Controls.Add(this.crOptionsControl1);
            this.tabPageCustomParameters.Location = new System.Drawing.Point(4, 22);
            this.tabPageCustomParameters.Name = "tabPageCustomParameters";
            this.tabPageCustomParameters.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCustomParameters.Size = new System.Drawing.Size(522, 274);
            this.tabPageCustomParameters.TabIndex = 1;
            this.tabPageCustomParameters.Text = "Paramètres";
            this.tabPageCustomParameters.UseVisualStyleBackColor = true;
            // 
            // crOptionsControl1
            // 
            this.crOptionsControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crOptionsControl1.Location = new System.Drawing.Point(3, 3);
            this.crOptionsControl1.Name = "crOptionsControl1";
            this.crOptionsControl1.Size = new System.Drawing.Size(516, 268);
            this.crOptionsControl1.TabIndex = 0;
            // 
            // CustomOrManagedReportSelector
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.vSC_CorM);
            this.Name = "CustomOrManagedReportSelector";
            this.Size = new System.Drawing.Size(800, 300);
            this.vSC_CorM.Panel1.ResumeLayout(false);
            this.vSC_CorM.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSC_CorM)).EndInit();
            this.vSC_CorM.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.vGroupBox2.ResumeLayout(false);
            this.tabControl2.ResumeLayout(false);
            this.tabPageManagerReportFilters.ResumeLayout(false);
            this.tabPageCustomParameters.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private VegaControl.VGroupBox vGroupBox2;
        private MReportDesigner.Manager.DefinitionsControl bListViewEdt;
        private VegaControl.VLabel vExplainations5;
        private ExtractionWindow.FiltersControl filtersControl1;
        private VegaControl.VTabControl tabControl1;
        private VegaControl.VTabPage tabPage1;
        private VegaControl.VTabControl tabControl2;
        private VegaControl.VTabPage tabPageManagerReportFilters;
        private VegaControl.VTabPage tabPageCustomParameters;
        private CROptionsControl crOptionsControl1;
        private VegaControl.VSplitContainer vSC_CorM;
        private VegaControl.Templates.VButtonTemplate vButtonTemplateDelete;
    }
}

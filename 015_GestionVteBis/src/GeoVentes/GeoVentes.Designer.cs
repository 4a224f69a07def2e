namespace GestionVteBis.GeoVentes
{
    partial class GeoVentes
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vWebBrowserCarte = new global::VegaControl.VWebBrowser();
            this.filtre = new global::ExtractionWindow.FiltreBouton();
            this.frontEndFilterComponent1 = new global::ExtractionWindow.FrontEndFilterComponent(this.components);
            this.vPanelRegroup = new global::VegaControl.VPanel();
            this.vTextBoxCP = new global::VegaControl.VTextBox();
            this.vLabelGroup = new global::VegaControl.VLabel();
            this.vTabControl1 = new global::VegaControl.VTabControl();
            this.tabPageCarte = new global::VegaControl.VTabPage();
            this.tabPageGraph = new global::VegaControl.VTabPage();
            this.vLabelAccueil = new global::VegaControl.VLabel();
            this.vButtonTemplateClose = new global::VegaControl.Templates.VButtonTemplate();
            this.vTimer1 = new global::VegaControl.VTimer();
            this.statistiques = new global::GraphStat.Statistique();
            this.vComboBoxRegroup = new global::VegaControl.AvComboBoxEnum();
            this.vPanelRegroup.SuspendLayout();
            this.vTabControl1.SuspendLayout();
            this.tabPageCarte.SuspendLayout();
            this.tabPageGraph.SuspendLayout();
            this.SuspendLayout();
            // 
            // vWebBrowserCarte
            // 
            this.vWebBrowserCarte.AllowNavigation = false;
            this.vWebBrowserCarte.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vWebBrowserCarte.IsWebBrowserContextMenuEnabled = false;
            this.vWebBrowserCarte.Location = new System.Drawing.Point(3, 3);
            this.vWebBrowserCarte.MinimumSize = new System.Drawing.Size(20, 20);
            this.vWebBrowserCarte.Name = "vWebBrowserCarte";
            this.vWebBrowserCarte.Size = new System.Drawing.Size(1001, 372);
            this.vWebBrowserCarte.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vWebBrowserCarte, "");
            this.vWebBrowserCarte.Url = new System.Uri("", System.UriKind.Relative);
            this.vWebBrowserCarte.WebBrowserShortcutsEnabled = false;
            // 
            // filtre
            // 
            this.filtre.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.filtre.BackColor = System.Drawing.SystemColors.Control;
            this.filtre.ButtonType = default(global::ExtractionWindow.FiltreBouton.FilterButtonType);
            this.filtre.FilterComponent = this.frontEndFilterComponent1;
            this.filtre.Location = new System.Drawing.Point(938, 7);
            this.filtre.Name = "filtre";
            this.filtre.Size = new System.Drawing.Size(97, 33);
            this.filtre.TabIndex = 2;
            this.vToolTip.SetToolTip(this.filtre, "");
            // 
            // frontEndFilterComponent1
            // 
            this.frontEndFilterComponent1.IncludeQuarantineDatas = default(global::Filters.Extractor.Filters.QuarantineState);
            this.frontEndFilterComponent1.Name_OwnedFilter = "";
            this.frontEndFilterComponent1.No_OwnedFilter = "";
            this.frontEndFilterComponent1.XMLFilter = "";
            // 
            // vPanelRegroup
            // 
            this.vPanelRegroup.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelRegroup.Controls.Add(this.vComboBoxRegroup);
            this.vPanelRegroup.Controls.Add(this.vTextBoxCP);
            this.vPanelRegroup.Controls.Add(this.vLabelGroup);
            this.vPanelRegroup.Location = new System.Drawing.Point(2, 34);
            this.vPanelRegroup.Name = "vPanelRegroup";
            this.vPanelRegroup.Size = new System.Drawing.Size(323, 49);
            this.vPanelRegroup.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vPanelRegroup, "");
            // 
            // vTextBoxCP
            // 
            this.vTextBoxCP.ForceColor = false;
            this.vTextBoxCP.Location = new System.Drawing.Point(246, 25);
            this.vTextBoxCP.MaxLength = 8;
            this.vTextBoxCP.Name = "vTextBoxCP";
            this.vTextBoxCP.Size = new System.Drawing.Size(45, 20);
            this.vTextBoxCP.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vTextBoxCP, "");
            this.vTextBoxCP.Visible = false;
            this.vTextBoxCP.TextChanged += new System.EventHandler(this.vTextBoxCP_TextChanged);
            // 
            // vLabelGroup
            // 
            this.vLabelGroup.AutoSize = true;
            this.vLabelGroup.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelGroup.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelGroup.Location = new System.Drawing.Point(6, 6);
            this.vLabelGroup.Name = "vLabelGroup";
            this.vLabelGroup.Size = new System.Drawing.Size(166, 13);
            this.vLabelGroup.TabIndex = 0;
            this.vLabelGroup.Text = "Regrouper ou filtrer les ventes par";
            this.vToolTip.SetToolTip(this.vLabelGroup, "");
            // 
            // vTabControl1
            // 
            this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControl1.Controls.Add(this.tabPageCarte);
            this.vTabControl1.Controls.Add(this.tabPageGraph);
            this.vTabControl1.Location = new System.Drawing.Point(12, 89);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(1015, 404);
            this.vTabControl1.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vTabControl1, "");
            this.vTabControl1.SelectedIndexChanged += new System.EventHandler(this.vTabControl1_SelectedIndexChanged);
            // 
            // tabPageCarte
            // 
            this.tabPageCarte.Controls.Add(this.vWebBrowserCarte);
            this.tabPageCarte.Location = new System.Drawing.Point(4, 22);
            this.tabPageCarte.Name = "tabPageCarte";
            this.tabPageCarte.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCarte.Size = new System.Drawing.Size(1007, 378);
            this.tabPageCarte.TabIndex = 0;
            this.tabPageCarte.Text = "Carte";
            this.vToolTip.SetToolTip(this.tabPageCarte, "");
            this.tabPageCarte.UseVisualStyleBackColor = true;
            // 
            // tabPageGraph
            // 
            this.tabPageGraph.Controls.Add(this.statistiques);
            this.tabPageGraph.Location = new System.Drawing.Point(4, 22);
            this.tabPageGraph.Name = "tabPageGraph";
            this.tabPageGraph.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGraph.Size = new System.Drawing.Size(1007, 378);
            this.tabPageGraph.TabIndex = 1;
            this.tabPageGraph.Text = "Graphique";
            this.vToolTip.SetToolTip(this.tabPageGraph, "");
            this.tabPageGraph.UseVisualStyleBackColor = true;
            // 
            // vLabelAccueil
            // 
            this.vLabelAccueil.AutoSize = true;
            this.vLabelAccueil.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelAccueil.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelAccueil.Location = new System.Drawing.Point(9, 18);
            this.vLabelAccueil.Name = "vLabelAccueil";
            this.vLabelAccueil.Size = new System.Drawing.Size(342, 13);
            this.vLabelAccueil.TabIndex = 0;
            this.vLabelAccueil.Text = "Vous pouvez ici consulter les statistiques de géolocalisation des ventes";
            this.vToolTip.SetToolTip(this.vLabelAccueil, "");
            // 
            // vButtonTemplateClose
            // 
            this.vButtonTemplateClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplateClose.ButtonTemplate = global::VegaControl.Templates.VButtonTemplateType.Fermer;
            this.vButtonTemplateClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonTemplateClose.IconSize = 32;
            this.vButtonTemplateClose.Image = null;
            this.vButtonTemplateClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateClose.ImageFromIconPack = "Fermer";
            this.vButtonTemplateClose.Location = new System.Drawing.Point(952, 500);
            this.vButtonTemplateClose.MultiLineLabel = true;
            this.vButtonTemplateClose.Name = "vButtonTemplateClose";
            this.vButtonTemplateClose.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateClose.TabIndex = 4;
            this.vButtonTemplateClose.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonTemplateClose, "Ferme la fenêtre");
            this.vButtonTemplateClose.UseVisualStyleBackColor = true;
            this.vButtonTemplateClose.Click += new System.EventHandler(this.vButtonTemplateClose_Click);
            // 
            // vTimer1
            // 
            this.vTimer1.Interval = 500;
            this.vTimer1.Tick += new System.EventHandler(this.vTimer1_Tick);
            // 
            // statistiques
            // 
            this.statistiques.BackColor = System.Drawing.SystemColors.Control;
            this.statistiques.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statistiques.Location = new System.Drawing.Point(3, 3);
            this.statistiques.Name = "statistiques";
            this.statistiques.Size = new System.Drawing.Size(1001, 372);
            this.statistiques.TabIndex = 0;
            this.vToolTip.SetToolTip(this.statistiques, "");
            // 
            // vComboBoxRegroup
            // 
            this.vComboBoxRegroup.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBoxRegroup.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxRegroup.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxRegroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxRegroup.DropDownWidth = 144;
            this.vComboBoxRegroup.Enumeration = "GestionVteBis.GeoVentes.TypeFiltreCodePostal";
            this.vComboBoxRegroup.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxRegroup.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxRegroup.FormattingEnabled = true;
            this.vComboBoxRegroup.Location = new System.Drawing.Point(9, 25);
            this.vComboBoxRegroup.Name = "vComboBoxRegroup";
            this.vComboBoxRegroup.Size = new System.Drawing.Size(221, 21);
            this.vComboBoxRegroup.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vComboBoxRegroup, "");
            this.vComboBoxRegroup.SelectedValueChanged += new System.EventHandler(this.vComboBoxRegroup_SelectedValueChanged);
            // 
            // GeoVentes
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vButtonTemplateClose;
            this.ClientSize = new System.Drawing.Size(1038, 533);
            this.Controls.Add(this.vPanelRegroup);
            this.Controls.Add(this.vButtonTemplateClose);
            this.Controls.Add(this.vLabelAccueil);
            this.Controls.Add(this.vTabControl1);
            this.Controls.Add(this.filtre);
            this.MinimumSize = new System.Drawing.Size(870, 478);
            this.Name = "GeoVentes";
            this.Text = "Géolocalisation des ventes";
            this.vToolTip.SetToolTip(this, "");
            this.Load += new System.EventHandler(this.GeoVentes_Load);
            this.vPanelRegroup.ResumeLayout(false);
            this.vPanelRegroup.PerformLayout();
            this.vTabControl1.ResumeLayout(false);
            this.tabPageCarte.ResumeLayout(false);
            this.tabPageGraph.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private global::VegaControl.VWebBrowser vWebBrowserCarte;
        private global::GraphStat.Statistique statistiques;
        private global::ExtractionWindow.FiltreBouton filtre;
        private global::ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent1;
        private global::VegaControl.VPanel vPanelRegroup;
        private global::VegaControl.VLabel vLabelGroup;
        private global::VegaControl.VTextBox vTextBoxCP;
        private global::VegaControl.VTabControl vTabControl1;
        private global::VegaControl.VTabPage tabPageCarte;
        private global::VegaControl.VTabPage tabPageGraph;
        private global::VegaControl.VLabel vLabelAccueil;
        private global::VegaControl.Templates.VButtonTemplate vButtonTemplateClose;
        private global::VegaControl.AvComboBoxEnum vComboBoxRegroup;
        private global::VegaControl.VTimer vTimer1;
    }
}

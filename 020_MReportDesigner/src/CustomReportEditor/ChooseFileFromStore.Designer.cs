namespace MReportDesigner.CustomReportEditor
{
    partial class ChooseFileFromStore
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.vLabelVers = new VegaControl.VLabel();
            this.vButtonTemplateClose = new VegaControl.Templates.VButtonTemplate();
            this.vButtonRevs = new VegaControl.VButton();
            this.vLabelSelectedRev = new VegaControl.VLabel();
            this.browseDefReleaseRevs = new MReportDesigner.CustomReportEditor.BrowseDefRelease();
            this.browseDefRelease1 = new MReportDesigner.CustomReportEditor.BrowseDefRelease();
            this.vButtonOk = new VegaControl.VButton();
            this.SuspendLayout();
            // 
            // vLabelVers
            // 
            this.vLabelVers.AutoSize = true;
            this.vLabelVers.Location = new System.Drawing.Point(12, 9);
            this.vLabelVers.Name = "vLabelVers";
            this.vLabelVers.Size = new System.Drawing.Size(229, 13);
            this.vLabelVers.TabIndex = 0;
            this.vLabelVers.Text = "Versions compatibles de Polaris pour l'élément :";
            this.vToolTip.SetToolTip(this.vLabelVers, "");
            // 
            // vButtonTemplateClose
            // 
            this.vButtonTemplateClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplateClose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            this.vButtonTemplateClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonTemplateClose.IconSize = 32;
            this.vButtonTemplateClose.Image = null;
            this.vButtonTemplateClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateClose.ImageFromIconPack = "Annuler";
            this.vButtonTemplateClose.Location = new System.Drawing.Point(617, 423);
            this.vButtonTemplateClose.MultiLineLabel = true;
            this.vButtonTemplateClose.Name = "vButtonTemplateClose";
            this.vButtonTemplateClose.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateClose.TabIndex = 4;
            this.vButtonTemplateClose.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonTemplateClose, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonTemplateClose.UseVisualStyleBackColor = true;
            this.vButtonTemplateClose.Click += new System.EventHandler(this.vButtonTemplateClose_Click);
            // 
            // vButtonRevs
            // 
            this.vButtonRevs.Enabled = false;
            this.vButtonRevs.IconSize = 32;
            this.vButtonRevs.ImageFromIconPack = null;
            this.vButtonRevs.Location = new System.Drawing.Point(12, 199);
            this.vButtonRevs.MultiLineLabel = true;
            this.vButtonRevs.Name = "vButtonRevs";
            this.vButtonRevs.Size = new System.Drawing.Size(248, 23);
            this.vButtonRevs.TabIndex = 6;
            this.vButtonRevs.Text = "Historique du fichier pour la version spécifiée";
            this.vToolTip.SetToolTip(this.vButtonRevs, "");
            this.vButtonRevs.UseVisualStyleBackColor = true;
            this.vButtonRevs.Click += new System.EventHandler(this.vButtonRevs_Click);
            // 
            // vLabelSelectedRev
            // 
            this.vLabelSelectedRev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vLabelSelectedRev.AutoSize = true;
            this.vLabelSelectedRev.Location = new System.Drawing.Point(12, 433);
            this.vLabelSelectedRev.Name = "vLabelSelectedRev";
            this.vLabelSelectedRev.Size = new System.Drawing.Size(117, 13);
            this.vLabelSelectedRev.TabIndex = 8;
            this.vLabelSelectedRev.Text = "Révision sélectionnée :";
            this.vToolTip.SetToolTip(this.vLabelSelectedRev, "");
            // 
            // browseDefReleaseRevs
            // 
            this.browseDefReleaseRevs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseDefReleaseRevs.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseDefReleaseRevs.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseDefReleaseRevs.BClone = null;
            this.browseDefReleaseRevs.BCreer = null;
            this.browseDefReleaseRevs.BModifier = null;
            this.browseDefReleaseRevs.BSelect = null;
            this.browseDefReleaseRevs.BSupprimer = null;
            this.browseDefReleaseRevs.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseDefReleaseRevs.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseDefReleaseRevs.ColorGrille = System.Drawing.Color.LightGray;
            this.browseDefReleaseRevs.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseDefReleaseRevs.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseDefReleaseRevs.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseDefReleaseRevs.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseDefReleaseRevs.FenetrePop = false;
            this.browseDefReleaseRevs.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseDefReleaseRevs.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseDefReleaseRevs.Location = new System.Drawing.Point(12, 228);
            this.browseDefReleaseRevs.Metro = false;
            this.browseDefReleaseRevs.Name = "browseDefReleaseRevs";
            this.browseDefReleaseRevs.SelectNiveauTree = 0;
            this.browseDefReleaseRevs.Size = new System.Drawing.Size(756, 189);
            this.browseDefReleaseRevs.TabIndex = 7;
            this.browseDefReleaseRevs.TailleHeader = 20;
            this.browseDefReleaseRevs.Tailleligne = 18;
            this.browseDefReleaseRevs.TailleSupHeader = 20;
            this.browseDefReleaseRevs.Text = "browseDefRelease2";
            this.vToolTip.SetToolTip(this.browseDefReleaseRevs, "");
            this.browseDefReleaseRevs.TreeColumn = null;
            this.browseDefReleaseRevs.TypeFormSaisie = "";
            this.browseDefReleaseRevs.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseDefReleaseRevs_SelectedIndexChanged);
            this.browseDefReleaseRevs.Enter += new System.EventHandler(this.browseDefReleaseRevs_Enter);
            // 
            // browseDefRelease1
            // 
            this.browseDefRelease1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseDefRelease1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseDefRelease1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseDefRelease1.BClone = null;
            this.browseDefRelease1.BCreer = null;
            this.browseDefRelease1.BModifier = null;
            this.browseDefRelease1.BSelect = null;
            this.browseDefRelease1.BSupprimer = null;
            this.browseDefRelease1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseDefRelease1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseDefRelease1.ColorGrille = System.Drawing.Color.LightGray;
            this.browseDefRelease1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseDefRelease1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseDefRelease1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseDefRelease1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseDefRelease1.FenetrePop = false;
            this.browseDefRelease1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseDefRelease1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseDefRelease1.Location = new System.Drawing.Point(12, 25);
            this.browseDefRelease1.Metro = false;
            this.browseDefRelease1.Name = "browseDefRelease1";
            this.browseDefRelease1.SelectNiveauTree = 0;
            this.browseDefRelease1.Size = new System.Drawing.Size(756, 168);
            this.browseDefRelease1.TabIndex = 1;
            this.browseDefRelease1.TailleHeader = 20;
            this.browseDefRelease1.Tailleligne = 18;
            this.browseDefRelease1.TailleSupHeader = 20;
            this.browseDefRelease1.Text = "browseDefRelease1";
            this.vToolTip.SetToolTip(this.browseDefRelease1, "");
            this.browseDefRelease1.TreeColumn = null;
            this.browseDefRelease1.TypeFormSaisie = "";
            this.browseDefRelease1.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseDefRelease1_SelectedIndexChanged);
            this.browseDefRelease1.Enter += new System.EventHandler(this.browseDefRelease1_Enter);
            // 
            // vButtonOk
            // 
            this.vButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonOk.IconSize = 32;
            this.vButtonOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonOk.ImageFromIconPack = "Ok";
            this.vButtonOk.Location = new System.Drawing.Point(693, 423);
            this.vButtonOk.MultiLineLabel = true;
            this.vButtonOk.Name = "vButtonOk";
            this.vButtonOk.Size = new System.Drawing.Size(75, 23);
            this.vButtonOk.TabIndex = 9;
            this.vButtonOk.Text = "Valider";
            this.vToolTip.SetToolTip(this.vButtonOk, "");
            this.vButtonOk.UseVisualStyleBackColor = true;
            this.vButtonOk.Click += new System.EventHandler(this.vButtonOk_Click);
            // 
            // ChooseFileFromStore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(780, 458);
            this.Controls.Add(this.vButtonOk);
            this.Controls.Add(this.vLabelSelectedRev);
            this.Controls.Add(this.browseDefReleaseRevs);
            this.Controls.Add(this.vButtonRevs);
            this.Controls.Add(this.vButtonTemplateClose);
            this.Controls.Add(this.browseDefRelease1);
            this.Controls.Add(this.vLabelVers);
            this.MinimumSize = new System.Drawing.Size(796, 497);
            this.Name = "ChooseFileFromStore";
            this.Text = "Choisir parmi les versions ciblées";
            this.vToolTip.SetToolTip(this, "");
            this.Load += new System.EventHandler(this.ChooseParamFromStore_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private VegaControl.VLabel vLabelVers;
        private BrowseDefRelease browseDefRelease1;
        private VegaControl.Templates.VButtonTemplate vButtonTemplateClose;
        private VegaControl.VButton vButtonRevs;
        private BrowseDefRelease browseDefReleaseRevs;
        private VegaControl.VLabel vLabelSelectedRev;
        private VegaControl.VButton vButtonOk;
    }
}

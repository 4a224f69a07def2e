namespace MReportDesigner.CustomReportEditor
{
    partial class ChooseDefFromStore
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
            this.vButtonClose = new VegaControl.VButton();
            this.vButtonOk = new VegaControl.VButton();
            this.browseMemMiniReports1 = new MReportDesigner.CustomReportEditor.BrowseReportInfos();
            this.SuspendLayout();
            // 
            // vButtonClose
            // 
            this.vButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonClose.IconSize = 32;
            this.vButtonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonClose.ImageFromIconPack = "Fermer";
            this.vButtonClose.Location = new System.Drawing.Point(596, 426);
            this.vButtonClose.MultiLineLabel = true;
            this.vButtonClose.Name = "vButtonClose";
            this.vButtonClose.Size = new System.Drawing.Size(75, 23);
            this.vButtonClose.TabIndex = 1;
            this.vButtonClose.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            this.vButtonClose.UseVisualStyleBackColor = true;
            this.vButtonClose.Click += new System.EventHandler(this.vButtonClose_Click);
            // 
            // vButtonOk
            // 
            this.vButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vButtonOk.IconSize = 32;
            this.vButtonOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonOk.ImageFromIconPack = "Ok";
            this.vButtonOk.Location = new System.Drawing.Point(677, 426);
            this.vButtonOk.MultiLineLabel = true;
            this.vButtonOk.Name = "vButtonOk";
            this.vButtonOk.Size = new System.Drawing.Size(75, 23);
            this.vButtonOk.TabIndex = 3;
            this.vButtonOk.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vButtonOk, "Valide les modifications et ferme la fenêtre");
            this.vButtonOk.UseVisualStyleBackColor = true;
            this.vButtonOk.Click += new System.EventHandler(this.vButtonOk_Click);
            // 
            // browseMemMiniReports1
            // 
            this.browseMemMiniReports1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseMemMiniReports1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseMemMiniReports1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseMemMiniReports1.BClone = null;
            this.browseMemMiniReports1.BCreer = null;
            this.browseMemMiniReports1.BModifier = null;
            this.browseMemMiniReports1.BSelect = null;
            this.browseMemMiniReports1.BSupprimer = null;
            this.browseMemMiniReports1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseMemMiniReports1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseMemMiniReports1.ColorGrille = System.Drawing.Color.LightGray;
            this.browseMemMiniReports1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseMemMiniReports1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseMemMiniReports1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseMemMiniReports1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseMemMiniReports1.FenetrePop = false;
            this.browseMemMiniReports1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseMemMiniReports1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseMemMiniReports1.Location = new System.Drawing.Point(12, 12);
            this.browseMemMiniReports1.Metro = false;
            this.browseMemMiniReports1.Name = "browseMemMiniReports1";
            this.browseMemMiniReports1.SelectNiveauTree = 0;
            this.browseMemMiniReports1.Size = new System.Drawing.Size(740, 408);
            this.browseMemMiniReports1.TabIndex = 0;
            this.browseMemMiniReports1.TailleHeader = 20;
            this.browseMemMiniReports1.Tailleligne = 18;
            this.browseMemMiniReports1.TailleSupHeader = 20;
            this.browseMemMiniReports1.Text = "browseMemMiniReports1";
            this.vToolTip.SetToolTip(this.browseMemMiniReports1, "");
            this.browseMemMiniReports1.TreeColumn = null;
            this.browseMemMiniReports1.TypeFormSaisie = "";
            this.browseMemMiniReports1.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseMemMiniReports1_SelectedIndexChanged);
            // 
            // ChooseDefFromStore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(764, 461);
            this.Controls.Add(this.vButtonOk);
            this.Controls.Add(this.vButtonClose);
            this.Controls.Add(this.browseMemMiniReports1);
            this.MinimumSize = new System.Drawing.Size(700, 500);
            this.Name = "ChooseDefFromStore";
            this.Text = "Sélection de la définition d\'un paramètre";
            this.vToolTip.SetToolTip(this, "");
            this.Load += new System.EventHandler(this.ChooseDefFromStore_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private BrowseReportInfos browseMemMiniReports1;
        private VegaControl.VButton vButtonClose;
        private VegaControl.VButton vButtonOk;
    }
}

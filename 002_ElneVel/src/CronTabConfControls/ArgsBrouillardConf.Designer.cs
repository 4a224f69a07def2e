namespace ElneVel.CronTabConfControls
{
    partial class ArgsBrouillardConf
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

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.panel1 = new VegaControl.VPanel();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.vRadioButtonBrouillard = new VegaControl.VRadioButton();
            this.vRadioButtonFJ = new VegaControl.VRadioButton();
            this.brouillardCaisseParam1 = new ElneVel.LocalControls.BrouillardCaisseParam();
            this.vExplainations1 = new VegaControl.Templates.VExplainations();
            this.cronReportConfig1 = new ElneVel.LocalControls.CronReportConfig();
            this.vTooltip1 = new VegaControl.VTooltip();
            this.panel1.SuspendLayout();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Width = 280;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.vGroupBox1);
            this.panel1.Controls.Add(this.vExplainations1);
            this.panel1.Controls.Add(this.cronReportConfig1);
            this.panel1.Location = new System.Drawing.Point(5, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(805, 519);
            this.panel1.TabIndex = 3;
            this.vTooltip1.SetToolTip(this.panel1, "");
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vRadioButtonBrouillard);
            this.vGroupBox1.Controls.Add(this.vRadioButtonFJ);
            this.vGroupBox1.Controls.Add(this.brouillardCaisseParam1);
            this.vGroupBox1.Location = new System.Drawing.Point(454, 3);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(348, 262);
            this.vGroupBox1.TabIndex = 2;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Options de génération du document";
            this.vTooltip1.SetToolTip(this.vGroupBox1, "");
            // 
            // vRadioButtonBrouillard
            // 
            this.vRadioButtonBrouillard.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonBrouillard.Checked = true;
            this.vRadioButtonBrouillard.Location = new System.Drawing.Point(13, 47);
            this.vRadioButtonBrouillard.Name = "vRadioButtonBrouillard";
            this.vRadioButtonBrouillard.Size = new System.Drawing.Size(194, 17);
            this.vRadioButtonBrouillard.TabIndex = 2;
            this.vRadioButtonBrouillard.TabStop = true;
            this.vRadioButtonBrouillard.Text = "Brouillard de caisse";
            this.vTooltip1.SetToolTip(this.vRadioButtonBrouillard, "");
            this.vRadioButtonBrouillard.UseVisualStyleBackColor = true;
            this.vRadioButtonBrouillard.CheckedChanged += new System.EventHandler(this.vRadioButtonBrouillard_CheckedChanged);
            // 
            // vRadioButtonFJ
            // 
            this.vRadioButtonFJ.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonFJ.Location = new System.Drawing.Point(13, 19);
            this.vRadioButtonFJ.Name = "vRadioButtonFJ";
            this.vRadioButtonFJ.Size = new System.Drawing.Size(249, 22);
            this.vRadioButtonFJ.TabIndex = 1;
            this.vRadioButtonFJ.Text = "Feuille de journée";
            this.vTooltip1.SetToolTip(this.vRadioButtonFJ, "");
            this.vRadioButtonFJ.UseVisualStyleBackColor = true;
            this.vRadioButtonFJ.CheckedChanged += new System.EventHandler(this.vRadioButton1_CheckedChanged);
            // 
            // brouillardCaisseParam1
            // 
            this.brouillardCaisseParam1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.brouillardCaisseParam1.BackColor = System.Drawing.SystemColors.Control;
            this.brouillardCaisseParam1.Location = new System.Drawing.Point(6, 70);
            this.brouillardCaisseParam1.MinimumSize = new System.Drawing.Size(200, 80);
            this.brouillardCaisseParam1.Name = "brouillardCaisseParam1";
            this.brouillardCaisseParam1.Options = ManagedReports.Cron.CronArgsBrouillard.BrouillardOptions.TotalDetail;
            this.brouillardCaisseParam1.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.brouillardCaisseParam1.Size = new System.Drawing.Size(336, 186);
            this.brouillardCaisseParam1.TabIndex = 0;
            this.vTooltip1.SetToolTip(this.brouillardCaisseParam1, "");
            // 
            // vExplainations1
            // 
            this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations1.Image = null;
            this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations1.Location = new System.Drawing.Point(454, 268);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(348, 64);
            this.vExplainations1.TabIndex = 1;
            this.vExplainations1.Text = "Utilisez le bouton de choix de filtres dans la \"configuration de sortie\" pour dé" +
                "finir les bornes de date, magasin et caisse à utiliser !";
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTooltip1.SetToolTip(this.vExplainations1, "");
            // 
            // cronReportConfig1
            // 
            this.cronReportConfig1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cronReportConfig1.AutoScroll = true;
            this.cronReportConfig1.BackColor = System.Drawing.SystemColors.Control;
            this.cronReportConfig1.CustomReportXMLOptions = "";
            this.cronReportConfig1.Filename = "";
            this.cronReportConfig1.Location = new System.Drawing.Point(3, 3);
            this.cronReportConfig1.MinimumSize = new System.Drawing.Size(400, 503);
            this.cronReportConfig1.Name = "cronReportConfig1";
            this.cronReportConfig1.ReportFilterActived = true;
            this.cronReportConfig1.ReportFormatage = true;
            this.cronReportConfig1.SaisieFilename = true;
            this.cronReportConfig1.Size = new System.Drawing.Size(445, 503);
            this.cronReportConfig1.TabIndex = 0;
            this.vTooltip1.SetToolTip(this.cronReportConfig1, "");
            // 
            // vTooltip1
            // 
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            this.vTooltip1.UseAnimation = true;
            // 
            // ArgsBrouillardConf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(700, 527);
            this.Name = "ArgsBrouillardConf";
            this.Size = new System.Drawing.Size(813, 527);
            this.vTooltip1.SetToolTip(this, "");
            this.panel1.ResumeLayout(false);
            this.vGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private VegaControl.VPanel panel1;
        private Listes.BColumnHeader bColumnHeader1;
        private VegaControl.VTooltip vTooltip1;
        private LocalControls.CronReportConfig cronReportConfig1;
        private VegaControl.Templates.VExplainations vExplainations1;
        private LocalControls.BrouillardCaisseParam brouillardCaisseParam1;
        private VegaControl.VGroupBox vGroupBox1;
        private VegaControl.VRadioButton vRadioButtonBrouillard;
        private VegaControl.VRadioButton vRadioButtonFJ;
    }
}

namespace ElneVel.CronTabConfControls
{
    partial class ArgsBonsConf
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
            this.vRetractGroup22 = new VegaControl.VRetractGroup2();
            this.cronReportConfig1 = new ElneVel.LocalControls.CronReportConfig();
            this.vRetractGroup21 = new VegaControl.VRetractGroup2();
            this.bonsEditConfiguration1 = new ElneVel.LocalControls.BonsEditConfiguration();
            this.vTooltip1 = new VegaControl.VTooltip();
            this.panel1.SuspendLayout();
            this.vRetractGroup22.vPanelContainer.SuspendLayout();
            this.vRetractGroup22.SuspendLayout();
            this.vRetractGroup21.vPanelContainer.SuspendLayout();
            this.vRetractGroup21.SuspendLayout();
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
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.vRetractGroup22);
            this.panel1.Controls.Add(this.vRetractGroup21);
            this.panel1.Location = new System.Drawing.Point(10, 13);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(700, 893);
            this.panel1.TabIndex = 3;
            this.vTooltip1.SetToolTip(this.panel1, "");
            // 
            // vRetractGroup22
            // 
            this.vRetractGroup22.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractGroup22.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup22.Dock = System.Windows.Forms.DockStyle.Top;
            this.vRetractGroup22.Location = new System.Drawing.Point(0, 530);
            this.vRetractGroup22.MinimumSize = new System.Drawing.Size(1, 1);
            this.vRetractGroup22.Name = "vRetractGroup22";
            this.vRetractGroup22.Size = new System.Drawing.Size(700, 350);
            this.vRetractGroup22.TabIndex = 2;
            this.vRetractGroup22.Title = "Configuration de la sortie";
            this.vTooltip1.SetToolTip(this.vRetractGroup22, "");
            // 
            // vRetractGroup22.vPanelContainer
            // 
            this.vRetractGroup22.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup22.vPanelContainer.Controls.Add(this.cronReportConfig1);
            this.vRetractGroup22.vPanelContainer.Location = new System.Drawing.Point(18, 21);
            this.vRetractGroup22.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractGroup22.vPanelContainer.Size = new System.Drawing.Size(665, 329);
            this.vRetractGroup22.vPanelContainer.TabIndex = 2;
            this.vTooltip1.SetToolTip(this.vRetractGroup22.vPanelContainer, "");
            // 
            // cronReportConfig1
            // 
            this.cronReportConfig1.BackColor = System.Drawing.SystemColors.Control;
            this.cronReportConfig1.CustomReportXMLOptions = "";
            this.cronReportConfig1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cronReportConfig1.Filename = "";
            this.cronReportConfig1.Location = new System.Drawing.Point(0, 0);
            this.cronReportConfig1.MinimumSize = new System.Drawing.Size(400, 503);
            this.cronReportConfig1.Name = "cronReportConfig1";
            this.cronReportConfig1.ReportFilterActived = false;
            this.cronReportConfig1.ReportFormatage = false;
            this.cronReportConfig1.SaisieFilename = true;
            this.cronReportConfig1.Size = new System.Drawing.Size(665, 503);
            this.cronReportConfig1.TabIndex = 0;
            this.vTooltip1.SetToolTip(this.cronReportConfig1, "");
            // 
            // vRetractGroup21
            // 
            this.vRetractGroup21.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractGroup21.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.Dock = System.Windows.Forms.DockStyle.Top;
            this.vRetractGroup21.Location = new System.Drawing.Point(0, 0);
            this.vRetractGroup21.MinimumSize = new System.Drawing.Size(1, 1);
            this.vRetractGroup21.Name = "vRetractGroup21";
            this.vRetractGroup21.Size = new System.Drawing.Size(700, 530);
            this.vRetractGroup21.TabIndex = 1;
            this.vRetractGroup21.Title = "Configuration des bons à sortir";
            this.vTooltip1.SetToolTip(this.vRetractGroup21, "");
            // 
            // vRetractGroup21.vPanelContainer
            // 
            this.vRetractGroup21.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.bonsEditConfiguration1);
            this.vRetractGroup21.vPanelContainer.Location = new System.Drawing.Point(18, 21);
            this.vRetractGroup21.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractGroup21.vPanelContainer.Size = new System.Drawing.Size(665, 509);
            this.vRetractGroup21.vPanelContainer.TabIndex = 2;
            this.vTooltip1.SetToolTip(this.vRetractGroup21.vPanelContainer, "");
            // 
            // bonsEditConfiguration1
            // 
            this.bonsEditConfiguration1.BackColor = System.Drawing.SystemColors.Control;
            this.bonsEditConfiguration1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bonsEditConfiguration1.Location = new System.Drawing.Point(0, 0);
            this.bonsEditConfiguration1.Name = "bonsEditConfiguration1";
            this.bonsEditConfiguration1.Size = new System.Drawing.Size(665, 509);
            this.bonsEditConfiguration1.TabIndex = 0;
            this.vTooltip1.SetToolTip(this.bonsEditConfiguration1, "");
            // 
            // vTooltip1
            // 
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            this.vTooltip1.UseAnimation = true;
            // 
            // ArgsBonsConf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel1);
            this.Name = "ArgsBonsConf";
            this.Size = new System.Drawing.Size(720, 921);
            this.vTooltip1.SetToolTip(this, "");
            this.panel1.ResumeLayout(false);
            this.vRetractGroup22.vPanelContainer.ResumeLayout(false);
            this.vRetractGroup22.ResumeLayout(false);
            this.vRetractGroup22.PerformLayout();
            this.vRetractGroup21.vPanelContainer.ResumeLayout(false);
            this.vRetractGroup21.ResumeLayout(false);
            this.vRetractGroup21.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private VegaControl.VPanel panel1;
        private Listes.BColumnHeader bColumnHeader1;
        private VegaControl.VTooltip vTooltip1;
        private LocalControls.CronReportConfig cronReportConfig1;
        private VegaControl.VRetractGroup2 vRetractGroup22;
        private VegaControl.VRetractGroup2 vRetractGroup21;
        private LocalControls.BonsEditConfiguration bonsEditConfiguration1;
    }
}

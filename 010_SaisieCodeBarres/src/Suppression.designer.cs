namespace SaisieCodeBarres
{
	public partial class Suppression
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	
		#region Code généré par le Concepteur Windows Form
	
		private void InitializeComponent()
		{
            this.avDateFin = new ObnoTor.AvDate();
            this.avDateDebut = new ObnoTor.AvDate();
            this.vGroupBoxDate = new VegaControl.VGroupBox();
            this.vLabelInclus2 = new VegaControl.VLabel();
            this.vLabelInclus1 = new VegaControl.VLabel();
            this.vCheckBoxUntil = new VegaControl.VCheckBox();
            this.vLabelDebut = new VegaControl.VLabel();
            this.vCheckListBoxType = new VegaControl.VCheckedListBox();
            this.vGroupBoxList = new VegaControl.VGroupBox();
            this.vButtonFermer = new VegaControl.Templates.VButtonTemplate();
            this.vButtonSupp = new VegaControl.Templates.VButtonTemplate();
            this.vGroupBoxDate.SuspendLayout();
            this.vGroupBoxList.SuspendLayout();
            this.SuspendLayout();
            // 
            // avDateFin
            // 
            this.avDateFin.BackColor = System.Drawing.SystemColors.Control;
            this.avDateFin.DateMin = null;
            this.avDateFin.Enabled = false;
            this.avDateFin.Location = new System.Drawing.Point(88, 45);
            this.avDateFin.Name = "avDateFin";
            this.avDateFin.Size = new System.Drawing.Size(109, 21);
            this.avDateFin.TabIndex = 1;
            this.vToolTip.SetToolTip(this.avDateFin, "Choisit la fin de période pour la suppression");
            // 
            // avDateDebut
            // 
            this.avDateDebut.BackColor = System.Drawing.SystemColors.Control;
            this.avDateDebut.DateMin = null;
            this.avDateDebut.Location = new System.Drawing.Point(88, 19);
            this.avDateDebut.Name = "avDateDebut";
            this.avDateDebut.Size = new System.Drawing.Size(109, 21);
            this.avDateDebut.TabIndex = 0;
            this.vToolTip.SetToolTip(this.avDateDebut, "Choisit le début de période pour la suppression");
            // 
            // vGroupBoxDate
            // 
            this.vGroupBoxDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxDate.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxDate.Controls.Add(this.vLabelInclus2);
            this.vGroupBoxDate.Controls.Add(this.vLabelInclus1);
            this.vGroupBoxDate.Controls.Add(this.vCheckBoxUntil);
            this.vGroupBoxDate.Controls.Add(this.vLabelDebut);
            this.vGroupBoxDate.Controls.Add(this.avDateDebut);
            this.vGroupBoxDate.Controls.Add(this.avDateFin);
            this.vGroupBoxDate.Location = new System.Drawing.Point(12, 12);
            this.vGroupBoxDate.Name = "vGroupBoxDate";
            this.vGroupBoxDate.Size = new System.Drawing.Size(293, 78);
            this.vGroupBoxDate.TabIndex = 0;
            this.vGroupBoxDate.TabStop = false;
            this.vGroupBoxDate.Text = "Période";
            this.vToolTip.SetToolTip(this.vGroupBoxDate, "");
            // 
            // vLabelInclus2
            // 
            this.vLabelInclus2.AutoSize = true;
            this.vLabelInclus2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelInclus2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelInclus2.Location = new System.Drawing.Point(203, 48);
            this.vLabelInclus2.Name = "vLabelInclus2";
            this.vLabelInclus2.Size = new System.Drawing.Size(40, 13);
            this.vLabelInclus2.TabIndex = 6;
            this.vLabelInclus2.Text = "(inclus)";
            this.vToolTip.SetToolTip(this.vLabelInclus2, "");
            // 
            // vLabelInclus1
            // 
            this.vLabelInclus1.AutoSize = true;
            this.vLabelInclus1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelInclus1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelInclus1.Location = new System.Drawing.Point(203, 22);
            this.vLabelInclus1.Name = "vLabelInclus1";
            this.vLabelInclus1.Size = new System.Drawing.Size(40, 13);
            this.vLabelInclus1.TabIndex = 5;
            this.vLabelInclus1.Text = "(inclus)";
            this.vToolTip.SetToolTip(this.vLabelInclus1, "");
            // 
            // vCheckBoxUntil
            // 
            this.vCheckBoxUntil.AutoSize = true;
            this.vCheckBoxUntil.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxUntil.ImageFromIconPack = null;
            this.vCheckBoxUntil.Location = new System.Drawing.Point(10, 47);
            this.vCheckBoxUntil.Name = "vCheckBoxUntil";
            this.vCheckBoxUntil.Size = new System.Drawing.Size(68, 17);
            this.vCheckBoxUntil.TabIndex = 4;
            this.vCheckBoxUntil.Text = "&Jusqu\'au";
            this.vToolTip.SetToolTip(this.vCheckBoxUntil, "");
            this.vCheckBoxUntil.UseVisualStyleBackColor = true;
            this.vCheckBoxUntil.CheckedChanged += new System.EventHandler(this.vCheckBoxUntil_CheckedChanged);
            // 
            // vLabelDebut
            // 
            this.vLabelDebut.AutoSize = true;
            this.vLabelDebut.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDebut.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDebut.Location = new System.Drawing.Point(7, 22);
            this.vLabelDebut.Name = "vLabelDebut";
            this.vLabelDebut.Size = new System.Drawing.Size(64, 13);
            this.vLabelDebut.TabIndex = 2;
            this.vLabelDebut.Text = "A la &date du";
            this.vToolTip.SetToolTip(this.vLabelDebut, "");
            // 
            // vCheckListBoxType
            // 
            this.vCheckListBoxType.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckListBoxType.CheckOnClick = true;
            this.vCheckListBoxType.FormattingEnabled = true;
            this.vCheckListBoxType.Location = new System.Drawing.Point(6, 26);
            this.vCheckListBoxType.Name = "vCheckListBoxType";
            this.vCheckListBoxType.Size = new System.Drawing.Size(282, 94);
            this.vCheckListBoxType.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vCheckListBoxType, "Choisit les saisies à supprimer");
            // 
            // vGroupBoxList
            // 
            this.vGroupBoxList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxList.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxList.Controls.Add(this.vCheckListBoxType);
            this.vGroupBoxList.Location = new System.Drawing.Point(12, 96);
            this.vGroupBoxList.Name = "vGroupBoxList";
            this.vGroupBoxList.Size = new System.Drawing.Size(294, 129);
            this.vGroupBoxList.TabIndex = 1;
            this.vGroupBoxList.TabStop = false;
            this.vGroupBoxList.Text = "Type de saisie à supprimer";
            this.vToolTip.SetToolTip(this.vGroupBoxList, "");
            // 
            // vButtonFermer
            // 
            this.vButtonFermer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonFermer.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Cancel;
            this.vButtonFermer.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonFermer.IconSize = 32;
            this.vButtonFermer.Image = null;
            this.vButtonFermer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonFermer.ImageFromIconPack = "Fermer";
            this.vButtonFermer.Location = new System.Drawing.Point(231, 231);
            this.vButtonFermer.MultiLineLabel = true;
            this.vButtonFermer.Name = "vButtonFermer";
            this.vButtonFermer.Size = new System.Drawing.Size(75, 23);
            this.vButtonFermer.TabIndex = 3;
            this.vButtonFermer.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonFermer, "Ferme la fenêtre");
            this.vButtonFermer.UseVisualStyleBackColor = true;
            this.vButtonFermer.Click += new System.EventHandler(this.vFermer_Click);
            // 
            // vButtonSupp
            // 
            this.vButtonSupp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonSupp.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Delete;
            this.vButtonSupp.IconSize = 32;
            this.vButtonSupp.Image = null;
            this.vButtonSupp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonSupp.ImageFromIconPack = "Supprimer";
            this.vButtonSupp.Location = new System.Drawing.Point(11, 231);
            this.vButtonSupp.MultiLineLabel = true;
            this.vButtonSupp.Name = "vButtonSupp";
            this.vButtonSupp.Size = new System.Drawing.Size(83, 23);
            this.vButtonSupp.TabIndex = 2;
            this.vButtonSupp.Text = "&Supprimer";
            this.vToolTip.SetToolTip(this.vButtonSupp, "Supprime l\'enregistrement actuellement sélectionné");
            this.vButtonSupp.UseVisualStyleBackColor = true;
            this.vButtonSupp.Click += new System.EventHandler(this.vSupprimer_Click);
            // 
            // Suppression
            // 
            this.AcceptButton = this.vButtonFermer;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vButtonFermer;
            this.ClientSize = new System.Drawing.Size(314, 266);
            this.Controls.Add(this.vButtonSupp);
            this.Controls.Add(this.vButtonFermer);
            this.Controls.Add(this.vGroupBoxList);
            this.Controls.Add(this.vGroupBoxDate);
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = "Suppression";
            this.Text = "Suppression générale";
            this.vToolTip.SetToolTip(this, "");
            this.vGroupBoxDate.ResumeLayout(false);
            this.vGroupBoxDate.PerformLayout();
            this.vGroupBoxList.ResumeLayout(false);
            this.ResumeLayout(false);

		}
	
		#endregion

        private VegaControl.VGroupBox vGroupBoxDate;
        private VegaControl.VLabel vLabelDebut;
        private ObnoTor.AvDate avDateFin;
        private ObnoTor.AvDate avDateDebut;
        private VegaControl.VCheckedListBox vCheckListBoxType;
        private VegaControl.VGroupBox vGroupBoxList;
        private VegaControl.Templates.VButtonTemplate vButtonFermer;
        private VegaControl.Templates.VButtonTemplate vButtonSupp;
        private VegaControl.VCheckBox vCheckBoxUntil;
        private VegaControl.VLabel vLabelInclus2;
        private VegaControl.VLabel vLabelInclus1;
	}
}

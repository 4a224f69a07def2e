namespace ElneVel.CronTabConfControls
{
    partial class SaisieRequets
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
            this.vLabel5 = new VegaControl.VLabel();
            this.vTextBoxSQLNext = new VegaControl.VTextBox();
            this.vLabel3 = new VegaControl.VLabel();
            this.vTextBoxSQLWhere = new VegaControl.VTextBox();
            this.vLabel2 = new VegaControl.VLabel();
            this.vTextBoxSQLFrom = new VegaControl.VTextBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.vTextBoxSQLSelect = new VegaControl.VTextBox();
            this.vSplitContainer1 = new VegaControl.VSplitContainer();
            this.vSplitContainer2 = new VegaControl.VSplitContainer();
            this.vSplitContainer3 = new VegaControl.VSplitContainer();
            this.vAnnuler = new VegaControl.Templates.VButtonTemplate();
            this.vOk = new VegaControl.Templates.VButtonTemplate();
            this.vCheckBox1 = new VegaControl.VCheckBox();
            this.vLabel4 = new VegaControl.VLabel();
            this.avComboBoxEnum1 = new VegaControl.AvComboBoxEnum();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
            this.vSplitContainer1.Panel1.SuspendLayout();
            this.vSplitContainer1.Panel2.SuspendLayout();
            this.vSplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer2)).BeginInit();
            this.vSplitContainer2.Panel1.SuspendLayout();
            this.vSplitContainer2.Panel2.SuspendLayout();
            this.vSplitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer3)).BeginInit();
            this.vSplitContainer3.Panel1.SuspendLayout();
            this.vSplitContainer3.Panel2.SuspendLayout();
            this.vSplitContainer3.SuspendLayout();
            this.SuspendLayout();
            // 
            // vLabel5
            // 
            this.vLabel5.AutoSize = true;
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(-3, 0);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(19, 13);
            this.vLabel5.TabIndex = 16;
            this.vLabel5.Text = "...";
            this.vToolTip.SetToolTip(this.vLabel5, "");
            // 
            // vTextBoxSQLNext
            // 
            this.vTextBoxSQLNext.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxSQLNext.ForceColor = false;
            this.vTextBoxSQLNext.Location = new System.Drawing.Point(0, 17);
            this.vTextBoxSQLNext.MaxLength = 327670;
            this.vTextBoxSQLNext.Multiline = true;
            this.vTextBoxSQLNext.Name = "vTextBoxSQLNext";
            this.vTextBoxSQLNext.Size = new System.Drawing.Size(626, 34);
            this.vTextBoxSQLNext.SupportTransparency = false;
            this.vTextBoxSQLNext.TabIndex = 17;
            this.vTextBoxSQLNext.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBoxSQLNext, "");
            // 
            // vLabel3
            // 
            this.vLabel3.AutoSize = true;
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(-3, 0);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(53, 13);
            this.vLabel3.TabIndex = 14;
            this.vLabel3.Text = "WHERE";
            this.vToolTip.SetToolTip(this.vLabel3, "");
            // 
            // vTextBoxSQLWhere
            // 
            this.vTextBoxSQLWhere.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxSQLWhere.ForceColor = false;
            this.vTextBoxSQLWhere.Location = new System.Drawing.Point(0, 17);
            this.vTextBoxSQLWhere.MaxLength = 327670;
            this.vTextBoxSQLWhere.Multiline = true;
            this.vTextBoxSQLWhere.Name = "vTextBoxSQLWhere";
            this.vTextBoxSQLWhere.Size = new System.Drawing.Size(626, 64);
            this.vTextBoxSQLWhere.SupportTransparency = false;
            this.vTextBoxSQLWhere.TabIndex = 15;
            this.vTextBoxSQLWhere.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBoxSQLWhere, "");
            // 
            // vLabel2
            // 
            this.vLabel2.AutoSize = true;
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(-3, 0);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(42, 13);
            this.vLabel2.TabIndex = 12;
            this.vLabel2.Text = "FROM";
            this.vToolTip.SetToolTip(this.vLabel2, "");
            // 
            // vTextBoxSQLFrom
            // 
            this.vTextBoxSQLFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxSQLFrom.ForceColor = false;
            this.vTextBoxSQLFrom.Location = new System.Drawing.Point(0, 17);
            this.vTextBoxSQLFrom.MaxLength = 327670;
            this.vTextBoxSQLFrom.Multiline = true;
            this.vTextBoxSQLFrom.Name = "vTextBoxSQLFrom";
            this.vTextBoxSQLFrom.Size = new System.Drawing.Size(626, 86);
            this.vTextBoxSQLFrom.SupportTransparency = false;
            this.vTextBoxSQLFrom.TabIndex = 13;
            this.vTextBoxSQLFrom.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBoxSQLFrom, "");
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(-3, 0);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(54, 13);
            this.vLabel1.TabIndex = 10;
            this.vLabel1.Text = "SELECT";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vTextBoxSQLSelect
            // 
            this.vTextBoxSQLSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxSQLSelect.ForceColor = false;
            this.vTextBoxSQLSelect.Location = new System.Drawing.Point(0, 17);
            this.vTextBoxSQLSelect.MaxLength = 327670;
            this.vTextBoxSQLSelect.Multiline = true;
            this.vTextBoxSQLSelect.Name = "vTextBoxSQLSelect";
            this.vTextBoxSQLSelect.Size = new System.Drawing.Size(626, 82);
            this.vTextBoxSQLSelect.SupportTransparency = false;
            this.vTextBoxSQLSelect.TabIndex = 11;
            this.vTextBoxSQLSelect.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBoxSQLSelect, "");
            // 
            // vSplitContainer1
            // 
            this.vSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Location = new System.Drawing.Point(12, 12);
            this.vSplitContainer1.Name = "vSplitContainer1";
            this.vSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // vSplitContainer1.Panel1
            // 
            this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel1.Controls.Add(this.vLabel1);
            this.vSplitContainer1.Panel1.Controls.Add(this.vTextBoxSQLSelect);
            this.vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
            // 
            // vSplitContainer1.Panel2
            // 
            this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel2.Controls.Add(this.vSplitContainer2);
            this.vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
            this.vSplitContainer1.Size = new System.Drawing.Size(626, 354);
            this.vSplitContainer1.SplitterDistance = 101;
            this.vSplitContainer1.TabIndex = 18;
            this.vSplitContainer1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSplitContainer1, "");
            // 
            // vSplitContainer2
            // 
            this.vSplitContainer2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vSplitContainer2.Location = new System.Drawing.Point(0, 0);
            this.vSplitContainer2.Name = "vSplitContainer2";
            this.vSplitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // vSplitContainer2.Panel1
            // 
            this.vSplitContainer2.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer2.Panel1.Controls.Add(this.vTextBoxSQLFrom);
            this.vSplitContainer2.Panel1.Controls.Add(this.vLabel2);
            this.vToolTip.SetToolTip(this.vSplitContainer2.Panel1, "");
            // 
            // vSplitContainer2.Panel2
            // 
            this.vSplitContainer2.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer2.Panel2.Controls.Add(this.vSplitContainer3);
            this.vToolTip.SetToolTip(this.vSplitContainer2.Panel2, "");
            this.vSplitContainer2.Size = new System.Drawing.Size(626, 249);
            this.vSplitContainer2.SplitterDistance = 105;
            this.vSplitContainer2.TabIndex = 0;
            this.vSplitContainer2.TabStop = false;
            this.vToolTip.SetToolTip(this.vSplitContainer2, "");
            // 
            // vSplitContainer3
            // 
            this.vSplitContainer3.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vSplitContainer3.Location = new System.Drawing.Point(0, 0);
            this.vSplitContainer3.Name = "vSplitContainer3";
            this.vSplitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // vSplitContainer3.Panel1
            // 
            this.vSplitContainer3.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer3.Panel1.Controls.Add(this.vLabel3);
            this.vSplitContainer3.Panel1.Controls.Add(this.vTextBoxSQLWhere);
            this.vToolTip.SetToolTip(this.vSplitContainer3.Panel1, "");
            // 
            // vSplitContainer3.Panel2
            // 
            this.vSplitContainer3.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer3.Panel2.Controls.Add(this.vLabel5);
            this.vSplitContainer3.Panel2.Controls.Add(this.vTextBoxSQLNext);
            this.vToolTip.SetToolTip(this.vSplitContainer3.Panel2, "");
            this.vSplitContainer3.Size = new System.Drawing.Size(626, 140);
            this.vSplitContainer3.SplitterDistance = 83;
            this.vSplitContainer3.TabIndex = 0;
            this.vSplitContainer3.TabStop = false;
            this.vToolTip.SetToolTip(this.vSplitContainer3, "");
            // 
            // vAnnuler
            // 
            this.vAnnuler.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            this.vAnnuler.Location = new System.Drawing.Point(563, 399);
            this.vAnnuler.Name = "vAnnuler";
            this.vAnnuler.TabIndex = 19;
            this.vToolTip.SetToolTip(this.vAnnuler, "Annule la modification des données et revient aux valeurs précédentes");
            this.vAnnuler.UseVisualStyleBackColor = true;
            this.vAnnuler.Click += new System.EventHandler(this.vAnnuler_Click);
            // 
            // vOk
            // 
            this.vOk.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Valider;
            this.vOk.Location = new System.Drawing.Point(482, 399);
            this.vOk.Name = "vOk";
            this.vOk.TabIndex = 20;
            this.vToolTip.SetToolTip(this.vOk, "Valide les modifications et ferme la fenêtre");
            this.vOk.UseVisualStyleBackColor = true;
            this.vOk.Click += new System.EventHandler(this.vOk_Click);
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vCheckBox1.AutoSize = true;
            this.vCheckBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(12, 403);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(113, 17);
            this.vCheckBox1.TabIndex = 21;
            this.vCheckBox1.Text = "Rester en création";
            this.vToolTip.SetToolTip(this.vCheckBox1, "");
            this.vCheckBox1.UseVisualStyleBackColor = true;
            // 
            // vLabel4
            // 
            this.vLabel4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vLabel4.AutoSize = true;
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(12, 375);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(61, 13);
            this.vLabel4.TabIndex = 22;
            this.vLabel4.Text = "Ensemble";
            this.vToolTip.SetToolTip(this.vLabel4, "");
            // 
            // avComboBoxEnum1
            // 
            this.avComboBoxEnum1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnum1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnum1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnum1.DisplayMember = "EditionsSpec.Cron.Ensemble, EditionsSpec";
            this.avComboBoxEnum1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnum1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnum1.DropDownWidth = 102;
            this.avComboBoxEnum1.Enumeration = "EditionsSpec.Cron.Ensemble, piu-EditionsSpec";
            this.avComboBoxEnum1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.FormattingEnabled = true;
            this.avComboBoxEnum1.Location = new System.Drawing.Point(114, 372);
            this.avComboBoxEnum1.Name = "avComboBoxEnum1";
            this.avComboBoxEnum1.Size = new System.Drawing.Size(524, 21);
            this.avComboBoxEnum1.TabIndex = 23;
            this.vToolTip.SetToolTip(this.avComboBoxEnum1, "");
            // 
            // SaisieRequets
            // 
            this.AcceptButton = this.vOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vAnnuler;
            this.ClientSize = new System.Drawing.Size(650, 434);
            this.Controls.Add(this.avComboBoxEnum1);
            this.Controls.Add(this.vLabel4);
            this.Controls.Add(this.vCheckBox1);
            this.Controls.Add(this.vOk);
            this.Controls.Add(this.vAnnuler);
            this.Controls.Add(this.vSplitContainer1);
            this.Name = "SaisieRequets";
            this.Text = "Création d\'une requête";
            this.vToolTip.SetToolTip(this, "");
            this.vSplitContainer1.Panel1.ResumeLayout(false);
            this.vSplitContainer1.Panel1.PerformLayout();
            this.vSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
            this.vSplitContainer1.ResumeLayout(false);
            this.vSplitContainer2.Panel1.ResumeLayout(false);
            this.vSplitContainer2.Panel1.PerformLayout();
            this.vSplitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer2)).EndInit();
            this.vSplitContainer2.ResumeLayout(false);
            this.vSplitContainer3.Panel1.ResumeLayout(false);
            this.vSplitContainer3.Panel1.PerformLayout();
            this.vSplitContainer3.Panel2.ResumeLayout(false);
            this.vSplitContainer3.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer3)).EndInit();
            this.vSplitContainer3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private VegaControl.VLabel vLabel5;
        private VegaControl.VTextBox vTextBoxSQLNext;
        private VegaControl.VLabel vLabel3;
        private VegaControl.VTextBox vTextBoxSQLWhere;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VTextBox vTextBoxSQLFrom;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VTextBox vTextBoxSQLSelect;
        private VegaControl.VSplitContainer vSplitContainer1;
        private VegaControl.VSplitContainer vSplitContainer2;
        private VegaControl.VSplitContainer vSplitContainer3;
        private VegaControl.Templates.VButtonTemplate vAnnuler;
        private VegaControl.Templates.VButtonTemplate vOk;
        private VegaControl.VCheckBox vCheckBox1;
        private VegaControl.VLabel vLabel4;
        private VegaControl.AvComboBoxEnum avComboBoxEnum1;
    }
}

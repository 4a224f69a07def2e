namespace MReportDesigner.UI.Manager
{
    partial class ConditionProperties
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
            vGroupBox2 = new VegaControl.VGroupBox();
            vComboBoxOperand2 = new VegaControl.VComboBox();
            vComboBoxOp = new VegaControl.AvComboBoxEnum();
            vComboBoxOperand1 = new VegaControl.VComboBox();
            vCheckBox1 = new VegaControl.VCheckBox();
            vGroupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // vGroupBox2
            // 
            vGroupBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            vGroupBox2.Controls.Add(vComboBoxOperand2);
            vGroupBox2.Controls.Add(vComboBoxOp);
            vGroupBox2.Controls.Add(vComboBoxOperand1);
            vGroupBox2.Controls.Add(vCheckBox1);
            vGroupBox2.Location = new System.Drawing.Point(0, 0);
            vGroupBox2.Name = "vGroupBox2";
            vGroupBox2.Size = new System.Drawing.Size(295, 74);
            vGroupBox2.TabIndex = 2;
            vGroupBox2.TabStop = false;
            vGroupBox2.Text = "Condition";
            // 
            // vComboBoxOperand2
            // 
            vComboBoxOperand2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            vComboBoxOperand2.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            vComboBoxOperand2.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            vComboBoxOperand2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            vComboBoxOperand2.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            vComboBoxOperand2.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            vComboBoxOperand2.FormattingEnabled = true;
            vComboBoxOperand2.Location = new System.Drawing.Point(180, 44);
            vComboBoxOperand2.Name = "vComboBoxOperand2";
            vComboBoxOperand2.Size = new System.Drawing.Size(109, 21);
            vComboBoxOperand2.TabIndex = 7;
            vComboBoxOperand2.Validated += vComboBoxOperand2_Validated;
            vComboBoxOperand2.SelectedIndexChanged += vComboBoxOperand2_SelectedIndexChanged;
            // 
            // vComboBoxOp
            // 
            vComboBoxOp.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            vComboBoxOp.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            vComboBoxOp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            vComboBoxOp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            vComboBoxOp.Enumeration = "VReport.Constantes.ConditionOperator, VReport";
            vComboBoxOp.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            vComboBoxOp.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            vComboBoxOp.FormattingEnabled = true;
            vComboBoxOp.Location = new System.Drawing.Point(113, 44);
            vComboBoxOp.Name = "vComboBoxOp";
            vComboBoxOp.Size = new System.Drawing.Size(61, 21);
            vComboBoxOp.TabIndex = 6;
            vComboBoxOp.SelectedIndexChanged += vComboBoxOp_SelectedIndexChanged;
            // 
            // vComboBoxOperand1
            // 
            vComboBoxOperand1.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            vComboBoxOperand1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            vComboBoxOperand1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            vComboBoxOperand1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            vComboBoxOperand1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            vComboBoxOperand1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            vComboBoxOperand1.FormattingEnabled = true;
            vComboBoxOperand1.Location = new System.Drawing.Point(8, 44);
            vComboBoxOperand1.Name = "vComboBoxOperand1";
            vComboBoxOperand1.Size = new System.Drawing.Size(99, 21);
            vComboBoxOperand1.TabIndex = 5;
            vComboBoxOperand1.SelectedIndexChanged += vComboBoxOperand1_SelectedIndexChanged;
            // 
            // vCheckBox1
            // 
            vCheckBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            vCheckBox1.ImageFromIconPack = null;
            vCheckBox1.Location = new System.Drawing.Point(6, 19);
            vCheckBox1.Name = "vCheckBox1";
            vCheckBox1.Size = new System.Drawing.Size(283, 19);
            vCheckBox1.TabIndex = 4;
            vCheckBox1.Text = "Vérifier la condition suivante :";
            vCheckBox1.UseVisualStyleBackColor = true;
            vCheckBox1.CheckedChanged += new System.EventHandler(vCheckBox1_CheckedChanged_1);
            // 
            // ConditionProperties
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(vGroupBox2);
            Name = "ConditionProperties";
            Size = new System.Drawing.Size(295, 76);
            vGroupBox2.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion

        private VegaControl.VGroupBox vGroupBox2;
        private VegaControl.VComboBox vComboBoxOperand2;
        private VegaControl.AvComboBoxEnum vComboBoxOp;
        private VegaControl.VComboBox vComboBoxOperand1;
        private VegaControl.VCheckBox vCheckBox1;
    }
}

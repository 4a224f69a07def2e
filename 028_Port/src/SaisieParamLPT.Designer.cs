using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Port
{
    partial class SaisieParamLPT
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            vAnnule = new VegaControl.Templates.VButtonTemplate();
            vOk = new VegaControl.Templates.VButtonTemplate();
            vGroupBox1 = new VegaControl.VGroupBox();
            vComboBox1 = new VegaControl.VComboBox();
            vLabel1 = new VegaControl.VLabel();
            vGroupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // vAnnule
            // 
            vAnnule.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vAnnule.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            vAnnule.DialogResult = DialogResult.Cancel;
            vAnnule.IconSize = 32;
            vAnnule.Image = null;
            vAnnule.ImageAlign = ContentAlignment.MiddleLeft;
            vAnnule.ImageFromIconPack = "Annuler";
            vAnnule.Location = new Point(203, 61);
            vAnnule.MultiLineLabel = true;
            vAnnule.Name = "vAnnule";
            vAnnule.Size = new Size(75, 23);
            vAnnule.TabIndex = 2;
            vAnnule.Text = "&Annuler";
            vToolTip.SetToolTip(vAnnule, "Annule la modification des données et revient aux valeurs précédentes");
            vAnnule.UseVisualStyleBackColor = true;
            vAnnule.Click += new EventHandler(vAnnule_Click);
            // 
            // vOk
            // 
            vOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vOk.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Defaut;
            vOk.DialogResult = DialogResult.OK;
            vOk.IconSize = 32;
            vOk.Image = null;
            vOk.ImageAlign = ContentAlignment.MiddleLeft;
            vOk.ImageFromIconPack = "Ok";
            vOk.Location = new Point(122, 61);
            vOk.MultiLineLabel = true;
            vOk.Name = "vOk";
            vOk.Size = new Size(75, 23);
            vOk.TabIndex = 1;
            vOk.Text = "&Valider";
            vToolTip.SetToolTip(vOk, "Valide les modifications et ferme la fenêtre");
            vOk.UseVisualStyleBackColor = true;
            vOk.Click += new EventHandler(vOk_Click);
            // 
            // vGroupBox1
            // 
            vGroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            vGroupBox1.BackColor = SystemColors.Control;
            vGroupBox1.Controls.Add(vComboBox1);
            vGroupBox1.Controls.Add(vLabel1);
            vGroupBox1.Location = new Point(12, 12);
            vGroupBox1.Name = "vGroupBox1";
            vGroupBox1.Size = new Size(266, 43);
            vGroupBox1.TabIndex = 0;
            vGroupBox1.TabStop = false;
            vToolTip.SetToolTip(vGroupBox1, "");
            // 
            // vComboBox1
            // 
            vComboBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            vComboBox1.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            vComboBox1.BackColor_ligne2 = SystemColors.Window;
            vComboBox1.DrawMode = DrawMode.OwnerDrawFixed;
            vComboBox1.ForeColor_ligne1 = SystemColors.WindowText;
            vComboBox1.ForeColor_ligne2 = SystemColors.WindowText;
            vComboBox1.FormattingEnabled = true;
            vComboBox1.Location = new Point(110, 13);
            vComboBox1.Name = "vComboBox1";
            vComboBox1.Size = new Size(150, 21);
            vComboBox1.TabIndex = 1;
            vToolTip.SetToolTip(vComboBox1, "");
            // 
            // vLabel1
            // 
            vLabel1.AutoSize = true;
            vLabel1.BackColor = SystemColors.Control;
            vLabel1.ForeColor = SystemColors.WindowText;
            vLabel1.Location = new Point(6, 16);
            vLabel1.Name = "vLabel1";
            vLabel1.Size = new Size(65, 13);
            vLabel1.TabIndex = 0;
            vLabel1.Text = "&Nom du port";
            vToolTip.SetToolTip(vLabel1, "");
            // 
            // SaisieParamLPT
            // 
            AcceptButton = vOk;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = vAnnule;
            ClientSize = new Size(290, 96);
            Controls.Add(vGroupBox1);
            Controls.Add(vOk);
            Controls.Add(vAnnule);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "SaisieParamLPT";
            Text = "Paramétrage parallèle (LPT/ECP)";
            vToolTip.SetToolTip(this, "");
            vGroupBox1.ResumeLayout(false);
            vGroupBox1.PerformLayout();
            ResumeLayout(false);
        }

        private VegaControl.Templates.VButtonTemplate vAnnule;
        private VegaControl.Templates.VButtonTemplate vOk;
        private VegaControl.VGroupBox vGroupBox1;
        private VegaControl.VComboBox vComboBox1;
        private VegaControl.VLabel vLabel1;
    }
}

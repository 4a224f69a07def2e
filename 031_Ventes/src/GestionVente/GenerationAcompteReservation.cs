/*
 * Shows a small dialog where the user picks between a deposit kind ("Acompte" or "Arrhes") and a
 * percentage from 0 to 100, which the caller reads through Acompte and P100 once the dialog
 * closes. Both choices are stored per user in ConfortParams under NomDeSauveGarde: they are loaded
 * after the XML read event and written back before the XML save event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using Parametre;
using Ventes.GestionVente;
using VegaControl;
using VegaControl.Templates;

namespace Ventes.GestionVente
{
    class GenerationAcompteReservation : VForm
    {
        private IContainer components;
        private VRadioButton vRadioButton1;
        private VRadioButton vRadioButton2;
        private VButtonTemplate vOk;
        private VButtonTemplate vAnnuler;
        private VLabel vLabel1;
        private VNumericUpDown vNumericUpDown1;
        private VGroupBox vGroupBox1;

        public GenerationAcompteReservation()
        {
            InitializeComponent();
            // The dialog starts as Cancel, so any way of closing it other than Valider reports
            // Cancel.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Valeur true si acompte false si arrhes
        /// </summary>
        public bool Acompte
        {
            // The two radio buttons share one group box, so false here means "Arrhes" is checked.
            get { return vRadioButton2.Checked; }
        }

        /// <summary>
        /// Pourcentage de l'acompte ou des arrhes
        /// </summary>
        public decimal P100
        {
            get { return vNumericUpDown1.Value; }
        }

        private void GenerationAcompteResevation_ApresLectureXml(object sender, EventArgs e)
        {
            // When nothing is stored yet, this falls back to "Acompte" and 30 %, and 30 is within
            // the spinner's 0–100 range.
            vRadioButton2.Checked = (bool) CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "Acompte", true);
            vNumericUpDown1.Value = (decimal) CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "p100", 30.00m);
        }

        private void GenerationAcompteResevation_AvantSauvegardXml(object sender, EventArgs e)
        {
            // The values are saved whatever button closes the dialog.
            CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "Acompte", vRadioButton2.Checked);               
            CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "p100", vNumericUpDown1.Value);                   

        }

        private void vAnnuler_Click(object sender, EventArgs e)
        {
           DialogResult = DialogResult.Cancel;
            Close();
        }

        private void vOk_Click(object sender, EventArgs e)
        {
            // The designer already gives this button DialogResult.OK. Setting it here as well
            // keeps the result when the click closes the form itself.
            DialogResult=DialogResult.OK;
            Close();
        }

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
            this.vRadioButton1 = new VRadioButton();
            this.vRadioButton2 = new VRadioButton();
            this.vOk = new VButtonTemplate();
            this.vAnnuler = new VButtonTemplate();
            this.vLabel1 = new VLabel();
            this.vNumericUpDown1 = new VNumericUpDown();
            this.vGroupBox1 = new VGroupBox();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vRadioButton1
            // 
            this.vRadioButton1.AutoSize = true;
            this.vRadioButton1.BackColor = SystemColors.Control;
            this.vRadioButton1.Location = new Point(159, 10);
            this.vRadioButton1.Name = "vRadioButton1";
            this.vRadioButton1.Size = new Size(55, 17);
            this.vRadioButton1.TabIndex = 0;
            this.vRadioButton1.TabStop = true;
            this.vRadioButton1.Text = "Arrhes";
            this.vToolTip.SetToolTip(this.vRadioButton1, "");
            this.vRadioButton1.UseVisualStyleBackColor = true;
            // 
            // vRadioButton2
            // 
            this.vRadioButton2.AutoSize = true;
            this.vRadioButton2.BackColor = SystemColors.Control;
            this.vRadioButton2.Checked = true;
            this.vRadioButton2.Location = new Point(9, 10);
            this.vRadioButton2.Name = "vRadioButton2";
            this.vRadioButton2.Size = new Size(67, 17);
            this.vRadioButton2.TabIndex = 1;
            this.vRadioButton2.TabStop = true;
            this.vRadioButton2.Text = "Acompte";
            this.vToolTip.SetToolTip(this.vRadioButton2, "");
            this.vRadioButton2.UseVisualStyleBackColor = true;
            // 
            // vOk
            // 
            this.vOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vOk.ButtonTemplate = VButtonTemplateType.Ok;
            this.vOk.DialogResult = DialogResult.OK;
            this.vOk.IconSize = 32;
            this.vOk.Image = null;
            this.vOk.ImageAlign = ContentAlignment.MiddleLeft;
            this.vOk.ImageFromIconPack = "Ok";
            this.vOk.Location = new Point(110, 96);
            this.vOk.MultiLineLabel = true;
            this.vOk.Name = "vOk";
            this.vOk.Size = new Size(75, 23);
            this.vOk.TabIndex = 2;
            this.vOk.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vOk, "");
            this.vOk.UseVisualStyleBackColor = true;
            this.vOk.Click += new EventHandler(this.vOk_Click);
            // 
            // vAnnuler
            // 
            this.vAnnuler.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vAnnuler.ButtonTemplate = VButtonTemplateType.Annuler;
            this.vAnnuler.DialogResult = DialogResult.Cancel;
            this.vAnnuler.IconSize = 32;
            this.vAnnuler.Image = null;
            this.vAnnuler.ImageAlign = ContentAlignment.MiddleLeft;
            this.vAnnuler.ImageFromIconPack = "Annuler";
            this.vAnnuler.Location = new Point(191, 96);
            this.vAnnuler.MultiLineLabel = true;
            this.vAnnuler.Name = "vAnnuler";
            this.vAnnuler.Size = new Size(75, 23);
            this.vAnnuler.TabIndex = 3;
            this.vAnnuler.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vAnnuler, "");
            this.vAnnuler.UseVisualStyleBackColor = true;
            this.vAnnuler.Click += new EventHandler(this.vAnnuler_Click);
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = SystemColors.Control;
            this.vLabel1.ForeColor = SystemColors.WindowText;
            this.vLabel1.Location = new Point(6, 42);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new Size(68, 13);
            this.vLabel1.TabIndex = 4;
            this.vLabel1.Text = "Pourcentage";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vNumericUpDown1
            // 
            this.vNumericUpDown1.BackColor = SystemColors.Window;
            this.vNumericUpDown1.ForeColor = SystemColors.WindowText;
            this.vNumericUpDown1.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            this.vNumericUpDown1.Location = new Point(159, 42);
            this.vNumericUpDown1.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.vNumericUpDown1.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.vNumericUpDown1.Name = "vNumericUpDown1";
            this.vNumericUpDown1.SelectionLength = 0;
            this.vNumericUpDown1.SelectionStart = 0;
            this.vNumericUpDown1.Size = new Size(89, 21);
            this.vNumericUpDown1.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vNumericUpDown1, "");
            this.vNumericUpDown1.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.vNumericUpDown1.ValueDouble = 0D;
            this.vNumericUpDown1.ValueInt = 0;
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.BackColor = SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vLabel1);
            this.vGroupBox1.Controls.Add(this.vNumericUpDown1);
            this.vGroupBox1.Controls.Add(this.vRadioButton2);
            this.vGroupBox1.Controls.Add(this.vRadioButton1);
            this.vGroupBox1.Location = new Point(12, 12);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new Size(254, 76);
            this.vGroupBox1.TabIndex = 6;
            this.vGroupBox1.TabStop = false;
            this.vToolTip.SetToolTip(this.vGroupBox1, "");
            // 
            // GenerationAcompteReservation
            // 
            this.AcceptButton = this.vOk;
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.vAnnuler;
            this.ClientSize = new Size(278, 131);
            this.Controls.Add(this.vGroupBox1);
            this.Controls.Add(this.vAnnuler);
            this.Controls.Add(this.vOk);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "GenerationAcompteResevation";
            this.Text = "Générer automatique un acompte ou des arrhes ";
            this.vToolTip.SetToolTip(this, "");
            this.ApresLectureXml += new EventHandler(this.GenerationAcompteResevation_ApresLectureXml);
            this.AvantSauvegardXml += new EventHandler(this.GenerationAcompteResevation_AvantSauvegardXml);
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

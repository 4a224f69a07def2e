/*
 * A user control that picks the filter for a statistics print: all debits, a range of debit
 * numbers, or a time-of-day window, plus an option to print labels. The two radio handlers turn on
 * only the inputs of the chosen mode, and those inputs start disabled. Callers read FiltreD,
 * FiltreH and the bounds through the properties. They call Check first, which returns true when
 * the entry is invalid.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using VegaControl;
using AvControl;
namespace Ventes.Statistiques
{
    public class BlockEditionModele : VUserControl
    {
        private System.ComponentModel.IContainer components;
        private VRadioButton vRadioButton1;
        private VRadioButton vRadioButton2;
        private VRadioButton vRadioButton3;
        private ControlCode vDebitDeb;
        private ControlCode vDebitFin;
        private VLabel vLabel1;
        private VLabel vLabel2;
        private VLabel vLabel3;
        private VLabel vLabel4;
        private VDateTimePicker vTimeDeb;
        private VDateTimePicker vTimeFin;
        private VCheckBox vCheckBox1;

        public BlockEditionModele()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unchecking the range radio disables both number fields again, so values typed earlier
        /// stay in place but cannot be edited.
        /// </summary>
        private void vRadioButton2_CheckedChanged(object sender, EventArgs e)
        {
            vDebitDeb.Enabled = vRadioButton2.Checked;
            vDebitFin.Enabled = vRadioButton2.Checked;
        }

        private void vRadioButton3_CheckedChanged(object sender, EventArgs e)
        {
            vTimeFin.Enabled = vRadioButton3.Checked;
            vTimeDeb.Enabled = vRadioButton3.Checked;
        }

        public bool FiltreH
        {
            get { return vRadioButton3.Checked; }
        }
        public bool EditLibelle
        {
            get { return vCheckBox1.Checked; }
            set { vCheckBox1.Checked = value; }
        }
        public bool FiltreD
        {
            get { return vRadioButton2.Checked; }
        }
        public long DebitDeb
        {
            get { return vDebitDeb.Value; }
        }
        public long DebitFin
        {
            get { return vDebitFin.Value; }
        }
        /// <summary>
        /// The pickers hold local time, and the value is converted to UTC here. Check compares the
        /// unconverted local values.
        /// </summary>
        public DateTime HeureDeb
        {
            get { return this.vTimeDeb.Value.ToUniversalTime(); }
        }
        public DateTime HeureFin
        {
            get { return this.vTimeFin.Value.ToUniversalTime(); }
        }
        /// <summary>
        /// Returns true on error, not on success. Both tests always run, so a bad number range and
        /// a bad time window are both flagged in one call. For example, start 50 and end 10 with
        /// the range chosen gives true. Equal bounds pass.
        /// </summary>
        public bool Check()
        {
            bool c = false;

            if (vRadioButton2.Checked && DebitDeb > DebitFin)
            {
                c = true;
                new ObnoTor.VCtrlHotSpot(this.vDebitDeb, 150994947);
            }
            if (vRadioButton3.Checked)
            {
                // Only the time of day is compared, so the picker's date part is ignored. A start
                // of 22:00 with an end of 06:00 is flagged, which means a window across midnight
                // is rejected.
                if (this.vTimeDeb.Value.TimeOfDay > this.vTimeFin.Value.TimeOfDay)
                {
                    c = true;
                    new ObnoTor.VCtrlHotSpot(this.vTimeDeb, 150994947);
                }
            }
            return c;
        }

        /// <summary>
        /// components is never assigned in InitializeComponent, so this stays null here and only
        /// the base disposal runs.
        /// </summary>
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
            this.vRadioButton3 = new VRadioButton();
            this.vDebitDeb = new ControlCode();
            this.vDebitFin = new ControlCode();
            this.vLabel1 = new VLabel();
            this.vLabel2 = new VLabel();
            this.vLabel3 = new VLabel();
            this.vLabel4 = new VLabel();
            this.vTimeDeb = new VDateTimePicker();
            this.vTimeFin = new VDateTimePicker();
            this.vCheckBox1 = new VCheckBox();
            this.SuspendLayout();
            // 
            // vRadioButton1
            // 
            this.vRadioButton1.AutoSize = true;
            this.vRadioButton1.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButton1.Checked = true;
            this.vRadioButton1.Location = new System.Drawing.Point(3, 3);
            this.vRadioButton1.Name = "vRadioButton1";
            this.vRadioButton1.Size = new System.Drawing.Size(96, 17);
            this.vRadioButton1.TabIndex = 0;
            this.vRadioButton1.TabStop = true;
            this.vRadioButton1.Text = "Tous les débits";
            this.vRadioButton1.UseVisualStyleBackColor = true;
            // 
            // vRadioButton2
            // 
            this.vRadioButton2.AutoSize = true;
            this.vRadioButton2.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButton2.Location = new System.Drawing.Point(3, 26);
            this.vRadioButton2.Name = "vRadioButton2";
            this.vRadioButton2.Size = new System.Drawing.Size(136, 17);
            this.vRadioButton2.TabIndex = 1;
            this.vRadioButton2.Text = "Une sélection de débits";
            this.vRadioButton2.UseVisualStyleBackColor = true;
            this.vRadioButton2.CheckedChanged += new EventHandler(this.vRadioButton2_CheckedChanged);
            // 
            // vRadioButton3
            // 
            this.vRadioButton3.AutoSize = true;
            this.vRadioButton3.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButton3.Location = new System.Drawing.Point(3, 74);
            this.vRadioButton3.Name = "vRadioButton3";
            this.vRadioButton3.Size = new System.Drawing.Size(128, 17);
            this.vRadioButton3.TabIndex = 2;
            this.vRadioButton3.Text = "En fonction de l'heure";
            this.vRadioButton3.UseVisualStyleBackColor = true;
            this.vRadioButton3.CheckedChanged += new EventHandler(this.vRadioButton3_CheckedChanged);
            // 
            // vDebitDeb
            // 
            this.vDebitDeb.Enabled = false;
            this.vDebitDeb.ForceColor = false;
            this.vDebitDeb.Location = new System.Drawing.Point(118, 48);
            this.vDebitDeb.Name = "vDebitDeb";
            this.vDebitDeb.Size = new System.Drawing.Size(92, 20);
            this.vDebitDeb.TabIndex = 3;
            this.vDebitDeb.Value = 0L;
            // 
            // vDebitFin
            // 
            this.vDebitFin.Enabled = false;
            this.vDebitFin.ForceColor = false;
            this.vDebitFin.Location = new System.Drawing.Point(297, 49);
            this.vDebitFin.Name = "vDebitFin";
            this.vDebitFin.Size = new System.Drawing.Size(92, 20);
            this.vDebitFin.TabIndex = 4;
            this.vDebitFin.Value = 0L;
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.Enabled = false;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(218, 52);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(73, 13);
            this.vLabel1.TabIndex = 7;
            this.vLabel1.Text = "Numéro de fin";
            // 
            // vLabel2
            // 
            this.vLabel2.AutoSize = true;
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(23, 52);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(89, 13);
            this.vLabel2.TabIndex = 8;
            this.vLabel2.Text = "Numéro de début";
            // 
            // vLabel3
            // 
            this.vLabel3.AutoSize = true;
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(23, 101);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(84, 13);
            this.vLabel3.TabIndex = 9;
            this.vLabel3.Text = "Heure de début ";
            // 
            // vLabel4
            // 
            this.vLabel4.AutoSize = true;
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(218, 100);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(65, 13);
            this.vLabel4.TabIndex = 10;
            this.vLabel4.Text = "Heure de fin";
            // 
            // vTimeDeb
            // 
            this.vTimeDeb.CustomFormat = "HH:mm";
            this.vTimeDeb.Enabled = false;
            this.vTimeDeb.Format = DateTimePickerFormat.Custom;
            this.vTimeDeb.Location = new System.Drawing.Point(118, 98);
            this.vTimeDeb.Name = "vTimeDeb";
            this.vTimeDeb.ShowUpDown = true;
            this.vTimeDeb.Size = new System.Drawing.Size(92, 20);
            this.vTimeDeb.TabIndex = 14;
            // 
            // vTimeFin
            // 
            this.vTimeFin.CustomFormat = "HH:mm";
            this.vTimeFin.Enabled = false;
            this.vTimeFin.Format = DateTimePickerFormat.Custom;
            this.vTimeFin.Location = new System.Drawing.Point(297, 98);
            this.vTimeFin.Name = "vTimeFin";
            this.vTimeFin.ShowUpDown = true;
            this.vTimeFin.Size = new System.Drawing.Size(92, 20);
            this.vTimeFin.TabIndex = 15;
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.AutoSize = true;
            this.vCheckBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(3, 133);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(103, 17);
            this.vCheckBox1.TabIndex = 16;
            this.vCheckBox1.Text = "Editer les libellés";
            this.vCheckBox1.UseVisualStyleBackColor = true;
            // 
            // BlockEditionModele
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.vCheckBox1);
            this.Controls.Add(this.vTimeFin);
            this.Controls.Add(this.vTimeDeb);
            this.Controls.Add(this.vLabel4);
            this.Controls.Add(this.vLabel3);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vDebitFin);
            this.Controls.Add(this.vDebitDeb);
            this.Controls.Add(this.vRadioButton3);
            this.Controls.Add(this.vRadioButton2);
            this.Controls.Add(this.vRadioButton1);
            this.MinimumSize = new System.Drawing.Size(394, 153);
            this.Name = "BlockEditionModele";
            this.Size = new System.Drawing.Size(394, 153);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Collects options for printing a sheet of labels: how many rows and columns to skip, either all
 * labels or one chosen label, three print flags, and a sort order. Each property reads or writes
 * the controls directly, and PlancheOptions packs the three flag checkboxes into a single flags
 * value and unpacks it again. DataChanged is raised only when the all-labels box or the sort list
 * changes. Check blocks a specific-label choice that has no label picked.
 */
using EditionsSpec.Etiquettes;
using System;
using System.Windows.Forms;
using Array = System.Array;

namespace ElneVel
{
    public class EtiqSelecteur : VegaControl.VUserControl
    {
        private System.ComponentModel.IContainer components;
        private AvControl.ControlList avComboBoxEnumTriEtiq;
        private VegaControl.VGroupBox vGroupBox1;
        private VegaControl.VCheckBox vCheckBox1;
        private VegaControl.VCheckBox vCheckBoxNCB;
        private VegaControl.VCheckBox vCheckBoxSwapMoney;
        private VegaControl.VCheckBox vCheckBoxSecondPrix;
        private AvTextBox.AvRechFile avRechFile2;
        private VegaControl.VLabel vLabel6;
        private VegaControl.VNumericUpDown vNumericUpDown3;
        private VegaControl.VNumericUpDown vNumericUpDown4;
        private VegaControl.VLabel vLabel3;
        private VegaControl.VLabel vLabel5;

        public event EventHandler DataChanged;

        /// <summary>
        /// The designer caps both skip counts at 10000.
        /// </summary>
        public int NbLignesASauter
        {
            get => vNumericUpDown4.ValueInt;
            set => vNumericUpDown4.ValueInt = value;
        }

        public int NbColonnesASauter
        {
            get => vNumericUpDown3.ValueInt;
            set => vNumericUpDown3.ValueInt = value;
        }

        public Array SortEtiquettes
        {
            get => avComboBoxEnumTriEtiq.RawValue;
            set => avComboBoxEnumTriEtiq.RawValue = value;
        }

        public AvControl.ControlList TypeSortingEtiquette => avComboBoxEnumTriEtiq;

        public bool ToutesEtiquettes
        {
            get => vCheckBox1.Checked;
            // The setter sets the enabled state itself instead of relying only on CheckedChanged,
            // so the state is still correct when Checked already held the value.
            set
            {
                vCheckBox1.Checked = value;
                avRechFile2.Enabled = !value;
                vLabel6.Enabled = !value;
            }
        }

        public string NoEtiquetteSpecial
        {
            // Returns an empty string whenever all labels are selected, whatever the picker still
            // holds.
            get => (vCheckBox1.Checked) ? "" : avRechFile2.Choix;
            set
            {
                // A null or empty value switches to all labels. Any other value, such as "A1",
                // unchecks the box and enables the picker before Choix is stored.
                if (value != "" && value != null)
                    ToutesEtiquettes = false;
                else
                    ToutesEtiquettes = true;
                avRechFile2.Choix = value;
            }
        }
        public DalvaFen.PlancheEtiquettesOptions PlancheOptions
        { 
            get
            {
                // Starts from Aucune and ORs in one flag per checked box. For example, NCB plus
                // SwapMoney gives PasCodeBarres | InverserMonnaie.
                DalvaFen.PlancheEtiquettesOptions option = DalvaFen.PlancheEtiquettesOptions.Aucune;
                if (vCheckBoxNCB.Checked == true)
                    option = option | DalvaFen.PlancheEtiquettesOptions.PasCodeBarres;
                if (vCheckBoxSecondPrix.Checked == true)
                    option = option | DalvaFen.PlancheEtiquettesOptions.PasSecondPrix;
                if (vCheckBoxSwapMoney.Checked == true)
                    option = option | DalvaFen.PlancheEtiquettesOptions.InverserMonnaie;
                return option;
            }
            set
            {
                // Each box is set by masking its own flag, and any other bits in the value are
                // ignored.
                vCheckBoxNCB.Checked = ((value & DalvaFen.PlancheEtiquettesOptions.PasCodeBarres) > 0 ? true : false);
                vCheckBoxSecondPrix.Checked = ((value & DalvaFen.PlancheEtiquettesOptions.PasSecondPrix) > 0 ? true : false);
                vCheckBoxSwapMoney.Checked = ((value & DalvaFen.PlancheEtiquettesOptions.InverserMonnaie) > 0 ? true : false);
            }
        }

        public EtiqSelecteur()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the picker and its label start disabled.
            ToutesEtiquettes = true;
            avComboBoxEnumTriEtiq.SetDatas(EditionsSpec.Etiquettes.SortEtiquettesAttribute.TriNormal());
            avComboBoxEnumTriEtiq.ActiveSorting();
            // This is subscribed after the sort data is loaded, so changes raised while loading
            // never reach DataChanged.
            avComboBoxEnumTriEtiq.CheckChanged += (snd, e) =>
            {
                DataChanged?.Invoke(this, EventArgs.Empty);
            };
        }

        private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            avRechFile2.Enabled = !vCheckBox1.Checked;
            vLabel6.Enabled = !vCheckBox1.Checked;
            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool Check()
        {
            bool ok = true;
            // The check fails only when a specific label is wanted and Choix is exactly the empty
            // string. In that case a VCtrlHotSpot is created on the picker.
            if (!vCheckBox1.Checked && avRechFile2.Choix == "")
            {
                var fixHotSpot = new ObnoTor.VCtrlHotSpot(avRechFile2, 150994945);
                ok = false;
            }
            return ok;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The option group is 224 pixels high. The sort list sits below it at y 230 and is
        /// anchored on all sides, so it takes any extra height.
        /// </summary>
        private void InitializeComponent()
        {
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.vCheckBox1 = new VegaControl.VCheckBox();
            this.vCheckBoxNCB = new VegaControl.VCheckBox();
            this.vCheckBoxSwapMoney = new VegaControl.VCheckBox();
            this.vCheckBoxSecondPrix = new VegaControl.VCheckBox();
            this.avRechFile2 = new AvTextBox.AvRechFile();
            this.vLabel6 = new VegaControl.VLabel();
            this.vNumericUpDown3 = new VegaControl.VNumericUpDown();
            this.vNumericUpDown4 = new VegaControl.VNumericUpDown();
            this.vLabel3 = new VegaControl.VLabel();
            this.vLabel5 = new VegaControl.VLabel();
            this.avComboBoxEnumTriEtiq = new AvControl.ControlList();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vCheckBox1);
            this.vGroupBox1.Controls.Add(this.vCheckBoxNCB);
            this.vGroupBox1.Controls.Add(this.vCheckBoxSwapMoney);
            this.vGroupBox1.Controls.Add(this.vCheckBoxSecondPrix);
            this.vGroupBox1.Controls.Add(this.avRechFile2);
            this.vGroupBox1.Controls.Add(this.vLabel6);
            this.vGroupBox1.Controls.Add(this.vNumericUpDown3);
            this.vGroupBox1.Controls.Add(this.vNumericUpDown4);
            this.vGroupBox1.Controls.Add(this.vLabel3);
            this.vGroupBox1.Controls.Add(this.vLabel5);
            this.vGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(333, 224);
            this.vGroupBox1.TabIndex = 13;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Options de l'édition des étiquettes";
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.AutoSize = true;
            this.vCheckBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(12, 75);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(162, 17);
            this.vCheckBox1.TabIndex = 18;
            this.vCheckBox1.Text = "Imprimer toutes les étiquettes";
            this.vCheckBox1.UseVisualStyleBackColor = true;
            this.vCheckBox1.CheckedChanged += new EventHandler(this.vCheckBox1_CheckedChanged);
            // 
            // vCheckBoxNCB
            // 
            this.vCheckBoxNCB.AutoSize = true;
            this.vCheckBoxNCB.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxNCB.ImageFromIconPack = null;
            this.vCheckBoxNCB.Location = new System.Drawing.Point(12, 197);
            this.vCheckBoxNCB.Name = "vCheckBoxNCB";
            this.vCheckBoxNCB.Size = new System.Drawing.Size(169, 17);
            this.vCheckBoxNCB.TabIndex = 13;
            this.vCheckBoxNCB.Text = "Ne pas éditer les codes barres";
            this.vCheckBoxNCB.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxSwapMoney
            // 
            this.vCheckBoxSwapMoney.AutoSize = true;
            this.vCheckBoxSwapMoney.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxSwapMoney.ImageFromIconPack = null;
            this.vCheckBoxSwapMoney.Location = new System.Drawing.Point(12, 174);
            this.vCheckBoxSwapMoney.Name = "vCheckBoxSwapMoney";
            this.vCheckBoxSwapMoney.Size = new System.Drawing.Size(134, 17);
            this.vCheckBoxSwapMoney.TabIndex = 12;
            this.vCheckBoxSwapMoney.Text = "Intervertir les monnaies";
            this.vCheckBoxSwapMoney.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxSecondPrix
            // 
            this.vCheckBoxSecondPrix.AutoSize = true;
            this.vCheckBoxSecondPrix.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxSecondPrix.ImageFromIconPack = null;
            this.vCheckBoxSecondPrix.Location = new System.Drawing.Point(12, 151);
            this.vCheckBoxSecondPrix.Name = "vCheckBoxSecondPrix";
            this.vCheckBoxSecondPrix.Size = new System.Drawing.Size(181, 17);
            this.vCheckBoxSecondPrix.TabIndex = 11;
            this.vCheckBoxSecondPrix.Text = "Pas de second prix sur l'étiquette";
            this.vCheckBoxSecondPrix.UseVisualStyleBackColor = true;
            // 
            // avRechFile2
            // 
            this.avRechFile2.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFile2.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFile2.IgnoreRef = "";
            this.avRechFile2.Location = new System.Drawing.Point(44, 111);
            this.avRechFile2.Name = "avRechFile2";
            this.avRechFile2.Size = new System.Drawing.Size(275, 21);
            this.avRechFile2.TabIndex = 10;
            this.avRechFile2.TableToUse = AvTextBox.AvRechFile.table.Etiquettes;
            // 
            // vLabel6
            // 
            this.vLabel6.AutoSize = true;
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel6.Location = new System.Drawing.Point(41, 95);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(117, 13);
            this.vLabel6.TabIndex = 6;
            this.vLabel6.Text = "Imprimer les étiquettes :";
            // 
            // vNumericUpDown3
            // 
            this.vNumericUpDown3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.vNumericUpDown3.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDown3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDown3.Location = new System.Drawing.Point(191, 40);
            this.vNumericUpDown3.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.vNumericUpDown3.Name = "vNumericUpDown3";
            this.vNumericUpDown3.Size = new System.Drawing.Size(128, 21);
            this.vNumericUpDown3.TabIndex = 5;
            // 
            // vNumericUpDown4
            // 
            this.vNumericUpDown4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.vNumericUpDown4.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDown4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDown4.Location = new System.Drawing.Point(191, 15);
            this.vNumericUpDown4.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.vNumericUpDown4.Name = "vNumericUpDown4";
            this.vNumericUpDown4.Size = new System.Drawing.Size(128, 21);
            this.vNumericUpDown4.TabIndex = 3;
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(24, 44);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(161, 17);
            this.vLabel3.TabIndex = 4;
            this.vLabel3.Text = "Nombre de colonnes à sauter :";
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(41, 19);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(144, 17);
            this.vLabel5.TabIndex = 2;
            this.vLabel5.Text = "Nombre de lignes à sauter :";
            // 
            // avComboBoxEnumTriEtiq
            // 
            this.avComboBoxEnumTriEtiq.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.avComboBoxEnumTriEtiq.BackColor = System.Drawing.SystemColors.Control;
            this.avComboBoxEnumTriEtiq.Location = new System.Drawing.Point(0, 230);
            this.avComboBoxEnumTriEtiq.MinimumSize = new System.Drawing.Size(0, 104);
            this.avComboBoxEnumTriEtiq.Name = "avComboBoxEnumTriEtiq";
            this.avComboBoxEnumTriEtiq.RawValue = new object[0];
            this.avComboBoxEnumTriEtiq.Size = new System.Drawing.Size(333, 105);
            this.avComboBoxEnumTriEtiq.TabIndex = 0;
            this.avComboBoxEnumTriEtiq.Title = "Tri des étiquettes";
            this.avComboBoxEnumTriEtiq.Value = "";
            // 
            // EtiqSelecteur
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.avComboBoxEnumTriEtiq);
            this.Controls.Add(this.vGroupBox1);
            this.MinimumSize = new System.Drawing.Size(333, 338);
            this.Name = "EtiqSelecteur";
            this.Size = new System.Drawing.Size(333, 338);
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

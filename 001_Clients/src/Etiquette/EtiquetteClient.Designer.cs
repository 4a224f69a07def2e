namespace Clients.Etiquette
{
    partial class EtiquetteClient
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.avComboBoxEnumSort = new VegaControl.AvComboBoxEnum();
            this.vLabel2 = new VegaControl.VLabel();
            this.vRadioButtonLivraison = new VegaControl.VRadioButton();
            this.vRadioButtonFacturation = new VegaControl.VRadioButton();
            this.vNumericUpDownEtqNb = new VegaControl.VNumericUpDown();
            this.vLabel1 = new VegaControl.VLabel();
            this.avRechFile2 = new AvTextBox.AvRechFile();
            this.vLabel6 = new VegaControl.VLabel();
            this.vNumericUpDownColumns = new VegaControl.VNumericUpDown();
            this.vNumericUpDownLigne = new VegaControl.VNumericUpDown();
            this.vLabel3 = new VegaControl.VLabel();
            this.vLabel5 = new VegaControl.VLabel();
            this.frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
            this.vButtonFiltres = new VegaControl.VButton();
            this.vButtonEtq = new VegaControl.VButton();
            this.vButtonCancel = new VegaControl.Templates.VButtonTemplate();
            this.vCheckBox1 = new VegaControl.VCheckBox();
            this.vTypeEltron = new VegaControl.VNumericUpDown();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vTypeEltron);
            this.vGroupBox1.Controls.Add(this.vCheckBox1);
            this.vGroupBox1.Controls.Add(this.avComboBoxEnumSort);
            this.vGroupBox1.Controls.Add(this.vLabel2);
            this.vGroupBox1.Controls.Add(this.vRadioButtonLivraison);
            this.vGroupBox1.Controls.Add(this.vRadioButtonFacturation);
            this.vGroupBox1.Controls.Add(this.vNumericUpDownEtqNb);
            this.vGroupBox1.Controls.Add(this.vLabel1);
            this.vGroupBox1.Controls.Add(this.avRechFile2);
            this.vGroupBox1.Controls.Add(this.vLabel6);
            this.vGroupBox1.Controls.Add(this.vNumericUpDownColumns);
            this.vGroupBox1.Controls.Add(this.vNumericUpDownLigne);
            this.vGroupBox1.Controls.Add(this.vLabel3);
            this.vGroupBox1.Controls.Add(this.vLabel5);
            this.vGroupBox1.Location = new System.Drawing.Point(12, 12);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(279, 240);
            this.vGroupBox1.TabIndex = 0;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Positionnement && Format";
            this.vToolTip.SetToolTip(this.vGroupBox1, "");
            // 
            // avComboBoxEnumSort
            // 
            this.avComboBoxEnumSort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnumSort.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnumSort.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumSort.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumSort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnumSort.DropDownWidth = 134;
            this.avComboBoxEnumSort.Enumeration = "EditionsSpec.Etiquettes.SortEtiquettesClient";
            this.avComboBoxEnumSort.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumSort.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumSort.FormattingEnabled = true;
            this.avComboBoxEnumSort.Location = new System.Drawing.Point(106, 208);
            this.avComboBoxEnumSort.Name = "avComboBoxEnumSort";
            this.avComboBoxEnumSort.Size = new System.Drawing.Size(161, 21);
            this.avComboBoxEnumSort.TabIndex = 10;
            this.vToolTip.SetToolTip(this.avComboBoxEnumSort, "");
            // 
            // vLabel2
            // 
            this.vLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vLabel2.AutoSize = true;
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(6, 211);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(97, 13);
            this.vLabel2.TabIndex = 9;
            this.vLabel2.Text = "Tri des étiquettes : ";
            this.vToolTip.SetToolTip(this.vLabel2, "");
            // 
            // vRadioButtonLivraison
            // 
            this.vRadioButtonLivraison.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vRadioButtonLivraison.AutoSize = true;
            this.vRadioButtonLivraison.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonLivraison.Location = new System.Drawing.Point(127, 181);
            this.vRadioButtonLivraison.Name = "vRadioButtonLivraison";
            this.vRadioButtonLivraison.Size = new System.Drawing.Size(100, 17);
            this.vRadioButtonLivraison.TabIndex = 8;
            this.vRadioButtonLivraison.Text = "Etq. de livraison";
            this.vToolTip.SetToolTip(this.vRadioButtonLivraison, "");
            this.vRadioButtonLivraison.UseVisualStyleBackColor = true;
            // 
            // vRadioButtonFacturation
            // 
            this.vRadioButtonFacturation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vRadioButtonFacturation.AutoSize = true;
            this.vRadioButtonFacturation.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonFacturation.Checked = true;
            this.vRadioButtonFacturation.Location = new System.Drawing.Point(9, 181);
            this.vRadioButtonFacturation.Name = "vRadioButtonFacturation";
            this.vRadioButtonFacturation.Size = new System.Drawing.Size(112, 17);
            this.vRadioButtonFacturation.TabIndex = 7;
            this.vRadioButtonFacturation.TabStop = true;
            this.vRadioButtonFacturation.Text = "Etq. de facturation";
            this.vToolTip.SetToolTip(this.vRadioButtonFacturation, "");
            this.vRadioButtonFacturation.UseVisualStyleBackColor = true;
            // 
            // vNumericUpDownEtqNb
            // 
            this.vNumericUpDownEtqNb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vNumericUpDownEtqNb.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownEtqNb.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownEtqNb.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vNumericUpDownEtqNb.Location = new System.Drawing.Point(206, 77);
            this.vNumericUpDownEtqNb.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.vNumericUpDownEtqNb.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vNumericUpDownEtqNb.Name = "vNumericUpDownEtqNb";
            this.vNumericUpDownEtqNb.SelectionLength = 0;
            this.vNumericUpDownEtqNb.SelectionStart = 0;
            this.vNumericUpDownEtqNb.Size = new System.Drawing.Size(61, 21);
            this.vNumericUpDownEtqNb.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vNumericUpDownEtqNb, "Nombre de colonnes que le programme va laisser passer sur la première planche d'étiquettes avant de commencer l'impression.");
            this.vNumericUpDownEtqNb.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vNumericUpDownEtqNb.ValueDouble = 1D;
            this.vNumericUpDownEtqNb.ValueInt = 1;
            // 
            // vLabel1
            // 
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(39, 81);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(161, 17);
            this.vLabel1.TabIndex = 4;
            this.vLabel1.Text = "Nombre d'étiquettes :";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // avRechFile2
            // 
            this.avRechFile2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.avRechFile2.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFile2.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFile2.IgnoreRef = "";
            this.avRechFile2.Location = new System.Drawing.Point(9, 124);
            this.avRechFile2.Name = "avRechFile2";
            this.avRechFile2.Size = new System.Drawing.Size(258, 21);
            this.avRechFile2.TabIndex = 16;
            this.avRechFile2.TableToUse = AvTextBox.AvRechFile.table.Etiquettes;
            this.vToolTip.SetToolTip(this.avRechFile2, "");
            // 
            // vLabel6
            // 
            this.vLabel6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel6.AutoSize = true;
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel6.Location = new System.Drawing.Point(6, 108);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(101, 13);
            this.vLabel6.TabIndex = 6;
            this.vLabel6.Text = "Etiquettes à utiliser :";
            this.vToolTip.SetToolTip(this.vLabel6, "");
            // 
            // vNumericUpDownColumns
            // 
            this.vNumericUpDownColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vNumericUpDownColumns.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownColumns.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownColumns.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vNumericUpDownColumns.Location = new System.Drawing.Point(206, 50);
            this.vNumericUpDownColumns.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.vNumericUpDownColumns.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNumericUpDownColumns.Name = "vNumericUpDownColumns";
            this.vNumericUpDownColumns.SelectionLength = 0;
            this.vNumericUpDownColumns.SelectionStart = 0;
            this.vNumericUpDownColumns.Size = new System.Drawing.Size(61, 21);
            this.vNumericUpDownColumns.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vNumericUpDownColumns, "Nombre de colonnes que le programme va laisser passer sur la première planche d'étiquettes avant de commencer l'impression.");
            this.vNumericUpDownColumns.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNumericUpDownColumns.ValueDouble = 0D;
            this.vNumericUpDownColumns.ValueInt = 0;
            // 
            // vNumericUpDownLigne
            // 
            this.vNumericUpDownLigne.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vNumericUpDownLigne.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownLigne.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownLigne.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vNumericUpDownLigne.Location = new System.Drawing.Point(206, 23);
            this.vNumericUpDownLigne.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.vNumericUpDownLigne.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNumericUpDownLigne.Name = "vNumericUpDownLigne";
            this.vNumericUpDownLigne.SelectionLength = 0;
            this.vNumericUpDownLigne.SelectionStart = 0;
            this.vNumericUpDownLigne.Size = new System.Drawing.Size(61, 21);
            this.vNumericUpDownLigne.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vNumericUpDownLigne, "Nombre de lignes que le programme va laisser passer sur la première planche d'étiquettes avant de commencer l'impression.");
            this.vNumericUpDownLigne.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNumericUpDownLigne.ValueDouble = 0D;
            this.vNumericUpDownLigne.ValueInt = 0;
            // 
            // vLabel3
            // 
            this.vLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(39, 54);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(161, 17);
            this.vLabel3.TabIndex = 2;
            this.vLabel3.Text = "Nombre de colonnes à sauter :";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.vToolTip.SetToolTip(this.vLabel3, "");
            // 
            // vLabel5
            // 
            this.vLabel5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(56, 27);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(144, 17);
            this.vLabel5.TabIndex = 0;
            this.vLabel5.Text = "Nombre de lignes à sauter :";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.vToolTip.SetToolTip(this.vLabel5, "");
            // 
            // frontEndFilterComponent1
            // 
            this.frontEndFilterComponent1.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.None;
            this.frontEndFilterComponent1.Name_OwnedFilter = "";
            this.frontEndFilterComponent1.No_OwnedFilter = "";
            this.frontEndFilterComponent1.XMLFilter = "";
            // 
            // vButtonFiltres
            // 
            this.vButtonFiltres.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonFiltres.IconSize = 32;
            this.vButtonFiltres.ImageFromIconPack = null;
            this.vButtonFiltres.Location = new System.Drawing.Point(12, 258);
            this.vButtonFiltres.MultiLineLabel = true;
            this.vButtonFiltres.Name = "vButtonFiltres";
            this.vButtonFiltres.Size = new System.Drawing.Size(100, 23);
            this.vButtonFiltres.TabIndex = 1;
            this.vButtonFiltres.Text = "Changer &filtres";
            this.vToolTip.SetToolTip(this.vButtonFiltres, "");
            this.vButtonFiltres.UseVisualStyleBackColor = true;
            this.vButtonFiltres.Click += new System.EventHandler(this.vButtonFiltres_Click);
            // 
            // vButtonEtq
            // 
            this.vButtonEtq.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonEtq.IconSize = 32;
            this.vButtonEtq.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonEtq.ImageFromIconPack = "imprimer";
            this.vButtonEtq.Location = new System.Drawing.Point(118, 258);
            this.vButtonEtq.MultiLineLabel = true;
            this.vButtonEtq.Name = "vButtonEtq";
            this.vButtonEtq.Size = new System.Drawing.Size(92, 23);
            this.vButtonEtq.TabIndex = 2;
            this.vButtonEtq.Text = "&Etiquette(s)";
            this.vToolTip.SetToolTip(this.vButtonEtq, "");
            this.vButtonEtq.UseVisualStyleBackColor = true;
            this.vButtonEtq.Click += new System.EventHandler(this.vButtonEtq_Click);
            // 
            // vButtonCancel
            // 
            this.vButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Fermer;
            this.vButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonCancel.IconSize = 32;
            this.vButtonCancel.Image = null;
            this.vButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonCancel.ImageFromIconPack = "Fermer";
            this.vButtonCancel.Location = new System.Drawing.Point(216, 258);
            this.vButtonCancel.MultiLineLabel = true;
            this.vButtonCancel.Name = "vButtonCancel";
            this.vButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.vButtonCancel.TabIndex = 3;
            this.vButtonCancel.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonCancel, "Ferme la fenêtre");
            this.vButtonCancel.UseVisualStyleBackColor = true;
            this.vButtonCancel.Click += new System.EventHandler(this.vButtonCancel_Click);
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(9, 151);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(191, 21);
            this.vCheckBox1.TabIndex = 17;
            this.vCheckBox1.Text = "Sur imprimante de type Eltron";
            this.vToolTip.SetToolTip(this.vCheckBox1, "");
            this.vCheckBox1.UseVisualStyleBackColor = true;
            this.vCheckBox1.CheckedChanged += new System.EventHandler(this.vCheckBox1_CheckedChanged);
            // 
            // vTypeEltron
            // 
            this.vTypeEltron.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vTypeEltron.BackColor = System.Drawing.SystemColors.Window;
            this.vTypeEltron.Enabled = false;
            this.vTypeEltron.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vTypeEltron.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vTypeEltron.Location = new System.Drawing.Point(204, 151);
            this.vTypeEltron.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.vTypeEltron.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vTypeEltron.Name = "vTypeEltron";
            this.vTypeEltron.SelectionLength = 0;
            this.vTypeEltron.SelectionStart = 0;
            this.vTypeEltron.Size = new System.Drawing.Size(61, 21);
            this.vTypeEltron.TabIndex = 18;
            this.vToolTip.SetToolTip(this.vTypeEltron, "Type d'étiquette sur eltron");
            this.vTypeEltron.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vTypeEltron.ValueDouble = 1D;
            this.vTypeEltron.ValueInt = 1;
            // 
            // EtiquetteClient
            // 
            this.AcceptButton = this.vButtonEtq;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vButtonCancel;
            this.ClientSize = new System.Drawing.Size(303, 293);
            this.Controls.Add(this.vButtonCancel);
            this.Controls.Add(this.vButtonEtq);
            this.Controls.Add(this.vButtonFiltres);
            this.Controls.Add(this.vGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "EtiquetteClient";
            this.Text = "Editions des étiquettes clients";
            this.vToolTip.SetToolTip(this, "");
            this.ApresLectureXml += new System.EventHandler(this.EtiquetteClient_ApresLectureXml);
            this.AvantSauvegardXml += new System.EventHandler(this.EtiquetteClient_AvantSauvegardXml);
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private VegaControl.VGroupBox vGroupBox1;
        private AvTextBox.AvRechFile avRechFile2;
        private VegaControl.VLabel vLabel6;
        private VegaControl.VNumericUpDown vNumericUpDownColumns;
        private VegaControl.VNumericUpDown vNumericUpDownLigne;
        private VegaControl.VLabel vLabel3;
        private VegaControl.VLabel vLabel5;
        private VegaControl.VNumericUpDown vNumericUpDownEtqNb;
        private VegaControl.VLabel vLabel1;
        private ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent1;
        private VegaControl.VButton vButtonFiltres;
        private VegaControl.VButton vButtonEtq;
        private VegaControl.Templates.VButtonTemplate vButtonCancel;
        private VegaControl.VRadioButton vRadioButtonLivraison;
        private VegaControl.VRadioButton vRadioButtonFacturation;
        private VegaControl.VLabel vLabel2;
        private VegaControl.AvComboBoxEnum avComboBoxEnumSort;
        private VegaControl.VNumericUpDown vTypeEltron;
        private VegaControl.VCheckBox vCheckBox1;
    }
}

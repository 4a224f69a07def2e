using AvControl;
using ObnoTor;
using ExtractionWindow;
using LienSGBDM;
using LienSGBDM.UIs;
using Listes;
using VegaControl;

namespace Clients.Carte
{
    partial class ParamChAutoModif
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
            this.components = new System.ComponentModel.Container();
            this.vLibelle = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.extractComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
            this.vFiltre = new VegaControl.VTabPage();
            this.filters = new ExtractionWindow.FiltersControl();
            this.vPanel = new VegaControl.VPanel();
            this.vCheckFiltre = new VegaControl.VCheckBox();
            this.vCheckArtErr = new VegaControl.VCheckBox();
            this.vmMagasin = new VegaControl.VTabPage();
            this.avMultiMagasin = new AvControl.AvMultiMag();
            this.vCommun = new VegaControl.VTabPage();
            this.vDFgroupBox = new VegaControl.VGroupBox();
            this.avDFDatefixe = new ObnoTor.AvDate();
            this.vDFxjour = new VegaControl.VRadioButton();
            this.vDFNjour = new VegaControl.VNumericUpDown();
            this.vDFDatefixe = new VegaControl.VRadioButton();
            this.vDDgroupBox = new VegaControl.VGroupBox();
            this.avDDDatefixe = new ObnoTor.AvDate();
            this.vDDxjour = new VegaControl.VRadioButton();
            this.vDDNjour = new VegaControl.VNumericUpDown();
            this.vDDDatefixe = new VegaControl.VRadioButton();
            this.vLabel5 = new VegaControl.VLabel();
            this.vLabel4 = new VegaControl.VLabel();
            this.avDateNullfin = new ObnoTor.AvDateNull();
            this.avDateNulldeb = new ObnoTor.AvDateNull();
            this.avOptionCalcul = new VegaControl.AvComboBoxEnum();
            this.vLabel3 = new VegaControl.VLabel();
            this.vSansRemise = new VegaControl.VCheckBox();
            this.vChAutoPaliers = new VegaControl.VNumericUpDown();
            this.vLabel7 = new VegaControl.VLabel();
            this.vSeparator3 = new VegaControl.VSeparator();
            this.vSansFedilisation = new VegaControl.VCheckBox();
            this.vLabel2 = new VegaControl.VLabel();
            this.avAction = new VegaControl.AvComboBoxEnum();
            this.vChAutoRepate = new VegaControl.VCheckBox();
            this.ListeChAutoSeuil = new Listes.BListView();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.bChAutoSeuil = new Listes.BColumnHeader();
            this.bChPalier = new Listes.BColumnHeader();
            this.vTabTypeCarte = new VegaControl.VTabControl();
            this.vTArrondi = new VegaControl.VTabPage();
            this.controlArrondi1 = new Parametrage.Controls.ControlArrondi();
            this.vFiltre.SuspendLayout();
            this.vPanel.SuspendLayout();
            this.vmMagasin.SuspendLayout();
            this.vCommun.SuspendLayout();
            this.vDFgroupBox.SuspendLayout();
            this.vDDgroupBox.SuspendLayout();
            this.vTabTypeCarte.SuspendLayout();
            this.vTArrondi.SuspendLayout();
            this.SuspendLayout();
            // 
            // vLibelle
            // 
            this.vLibelle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.vLibelle.Champs = "libelle";
            this.vLibelle.ForceColor = false;
            this.vLibelle.Location = new System.Drawing.Point(333, 3);
            this.vLibelle.Name = "vLibelle";
            this.vLibelle.Size = new System.Drawing.Size(277, 20);
            this.vLibelle.SupportTransparency = false;
            this.vLibelle.TabIndex = 1;
            this.vLibelle.TextInterieur = "";
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(3, 6);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(283, 13);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Nom de la génération des bons de remise en automatique";
            // 
            // extractComponent1
            // 
            this.extractComponent1.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.Include;
            this.extractComponent1.Name_OwnedFilter = "";
            this.extractComponent1.No_OwnedFilter = "";
            this.extractComponent1.XMLFilter = "";
            // 
            // vFiltre
            // 
            this.vFiltre.Controls.Add(this.filters);
            this.vFiltre.Controls.Add(this.vPanel);
            this.vFiltre.Location = new System.Drawing.Point(4, 22);
            this.vFiltre.Name = "vFiltre";
            this.vFiltre.Size = new System.Drawing.Size(602, 408);
            this.vFiltre.TabIndex = 4;
            this.vFiltre.Text = "Filtre";
            // 
            // filters
            // 
            this.filters.BackColor = System.Drawing.SystemColors.Control;
            this.filters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filters.ExtractComponent = this.extractComponent1;
            this.filters.Location = new System.Drawing.Point(0, 23);
            this.filters.MinimumSize = new System.Drawing.Size(507, 135);
            this.filters.Name = "filters";
            this.filters.QuarantaineDisabled = true;
            this.filters.Size = new System.Drawing.Size(602, 385);
            this.filters.TabIndex = 1;
            // 
            // vPanel
            // 
            this.vPanel.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel.Controls.Add(this.vCheckFiltre);
            this.vPanel.Controls.Add(this.vCheckArtErr);
            this.vPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel.Location = new System.Drawing.Point(0, 0);
            this.vPanel.Name = "vPanel";
            this.vPanel.Size = new System.Drawing.Size(602, 23);
            this.vPanel.TabIndex = 3;
            // 
            // vCheckFiltre
            // 
            this.vCheckFiltre.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckFiltre.ImageFromIconPack = null;
            this.vCheckFiltre.Location = new System.Drawing.Point(12, 3);
            this.vCheckFiltre.Name = "vCheckFiltre";
            this.vCheckFiltre.Size = new System.Drawing.Size(249, 17);
            this.vCheckFiltre.TabIndex = 0;
            this.vCheckFiltre.Text = "Filtrer les articles vendus";
            this.vCheckFiltre.UseVisualStyleBackColor = true;
            this.vCheckFiltre.DataChanged += new System.EventHandler(this._DataChanged);
            // 
            // vCheckArtErr
            // 
            this.vCheckArtErr.AutoSize = true;
            this.vCheckArtErr.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckArtErr.ImageFromIconPack = null;
            this.vCheckArtErr.Location = new System.Drawing.Point(267, 3);
            this.vCheckArtErr.Name = "vCheckArtErr";
            this.vCheckArtErr.Size = new System.Drawing.Size(244, 17);
            this.vCheckArtErr.TabIndex = 2;
            this.vCheckArtErr.Text = "Tenir compte des ventes des articles en erreur";
            this.vCheckArtErr.UseVisualStyleBackColor = true;
            // 
            // vmMagasin
            // 
            this.vmMagasin.Controls.Add(this.avMultiMagasin);
            this.vmMagasin.Location = new System.Drawing.Point(4, 22);
            this.vmMagasin.Name = "vmMagasin";
            this.vmMagasin.Size = new System.Drawing.Size(602, 408);
            this.vmMagasin.TabIndex = 5;
            this.vmMagasin.Text = "Magasins";
            // 
            // avMultiMagasin
            // 
            this.avMultiMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.avMultiMagasin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.avMultiMagasin.LiaisonFiltre = null;
            this.avMultiMagasin.Location = new System.Drawing.Point(0, 0);
            this.avMultiMagasin.Name = "avMultiMagasin";
            this.avMultiMagasin.Size = new System.Drawing.Size(602, 408);
            this.avMultiMagasin.TabIndex = 0;
            this.avMultiMagasin.BrowseGenerated += new System.EventHandler(this.avMultiMagasin_BrowseGenerated);
            // 
            // vCommun
            // 
            this.vCommun.Controls.Add(this.vDFgroupBox);
            this.vCommun.Controls.Add(this.vDDgroupBox);
            this.vCommun.Controls.Add(this.vLabel5);
            this.vCommun.Controls.Add(this.vLabel4);
            this.vCommun.Controls.Add(this.avDateNullfin);
            this.vCommun.Controls.Add(this.avDateNulldeb);
            this.vCommun.Controls.Add(this.avOptionCalcul);
            this.vCommun.Controls.Add(this.vLabel3);
            this.vCommun.Controls.Add(this.vSansRemise);
            this.vCommun.Controls.Add(this.vChAutoPaliers);
            this.vCommun.Controls.Add(this.vLabel7);
            this.vCommun.Controls.Add(this.vSeparator3);
            this.vCommun.Controls.Add(this.vSansFedilisation);
            this.vCommun.Controls.Add(this.vLabel2);
            this.vCommun.Controls.Add(this.avAction);
            this.vCommun.Controls.Add(this.vChAutoRepate);
            this.vCommun.Controls.Add(this.ListeChAutoSeuil);
            this.vCommun.Location = new System.Drawing.Point(4, 22);
            this.vCommun.Name = "vCommun";
            this.vCommun.Size = new System.Drawing.Size(602, 408);
            this.vCommun.TabIndex = 0;
            this.vCommun.Text = "Commun";
            // 
            // vDFgroupBox
            // 
            this.vDFgroupBox.BackColor = System.Drawing.SystemColors.Control;
            this.vDFgroupBox.Controls.Add(this.avDFDatefixe);
            this.vDFgroupBox.Controls.Add(this.vDFxjour);
            this.vDFgroupBox.Controls.Add(this.vDFNjour);
            this.vDFgroupBox.Controls.Add(this.vDFDatefixe);
            this.vDFgroupBox.Location = new System.Drawing.Point(9, 323);
            this.vDFgroupBox.Name = "vDFgroupBox";
            this.vDFgroupBox.Size = new System.Drawing.Size(298, 66);
            this.vDFgroupBox.TabIndex = 11;
            this.vDFgroupBox.TabStop = false;
            this.vDFgroupBox.Text = "Date de fin de la validité du bon";
            // 
            // avDFDatefixe
            // 
            this.avDFDatefixe.BackColor = System.Drawing.SystemColors.Control;
            this.avDFDatefixe.DateMin = null;
            this.avDFDatefixe.Enabled = false;
            this.avDFDatefixe.Location = new System.Drawing.Point(173, 42);
            this.avDFDatefixe.Name = "avDFDatefixe";
            this.avDFDatefixe.Size = new System.Drawing.Size(119, 21);
            this.avDFDatefixe.TabIndex = 3;
            // 
            // vDFxjour
            // 
            this.vDFxjour.AutoSize = true;
            this.vDFxjour.Checked = true;
            this.vDFxjour.Location = new System.Drawing.Point(6, 19);
            this.vDFxjour.Name = "vDFxjour";
            this.vDFxjour.Size = new System.Drawing.Size(145, 17);
            this.vDFxjour.TabIndex = 0;
            this.vDFxjour.TabStop = true;
            this.vDFxjour.Text = "Plus X jour après la vente";
            this.vDFxjour.UseVisualStyleBackColor = true;
            this.vDFxjour.CheckedChanged += new System.EventHandler(this.vDFxjour_CheckedChanged);
            // 
            // vDFNjour
            // 
            this.vDFNjour.BackColor = System.Drawing.SystemColors.Window;
            this.vDFNjour.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vDFNjour.Location = new System.Drawing.Point(173, 16);
            this.vDFNjour.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.vDFNjour.Name = "vDFNjour";
            this.vDFNjour.Size = new System.Drawing.Size(119, 20);
            this.vDFNjour.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vDFNjour, "Zéro pour le comportement par défaut");
            // 
            // vDFDatefixe
            // 
            this.vDFDatefixe.AutoSize = true;
            this.vDFDatefixe.Location = new System.Drawing.Point(6, 42);
            this.vDFDatefixe.Name = "vDFDatefixe";
            this.vDFDatefixe.Size = new System.Drawing.Size(67, 17);
            this.vDFDatefixe.TabIndex = 2;
            this.vDFDatefixe.TabStop = true;
            this.vDFDatefixe.Text = "Date fixe";
            this.vDFDatefixe.UseVisualStyleBackColor = true;
            // 
            // vDDgroupBox
            // 
            this.vDDgroupBox.BackColor = System.Drawing.SystemColors.Control;
            this.vDDgroupBox.Controls.Add(this.avDDDatefixe);
            this.vDDgroupBox.Controls.Add(this.vDDxjour);
            this.vDDgroupBox.Controls.Add(this.vDDNjour);
            this.vDDgroupBox.Controls.Add(this.vDDDatefixe);
            this.vDDgroupBox.Location = new System.Drawing.Point(9, 251);
            this.vDDgroupBox.Name = "vDDgroupBox";
            this.vDDgroupBox.Size = new System.Drawing.Size(298, 66);
            this.vDDgroupBox.TabIndex = 10;
            this.vDDgroupBox.TabStop = false;
            this.vDDgroupBox.Text = "Date de début de la validité du bon";
            // 
            // avDDDatefixe
            // 
            this.avDDDatefixe.BackColor = System.Drawing.SystemColors.Control;
            this.avDDDatefixe.DateMin = null;
            this.avDDDatefixe.Enabled = false;
            this.avDDDatefixe.Location = new System.Drawing.Point(173, 42);
            this.avDDDatefixe.Name = "avDDDatefixe";
            this.avDDDatefixe.Size = new System.Drawing.Size(119, 21);
            this.avDDDatefixe.TabIndex = 3;
            // 
            // vDDxjour
            // 
            this.vDDxjour.AutoSize = true;
            this.vDDxjour.Checked = true;
            this.vDDxjour.Location = new System.Drawing.Point(6, 19);
            this.vDDxjour.Name = "vDDxjour";
            this.vDDxjour.Size = new System.Drawing.Size(145, 17);
            this.vDDxjour.TabIndex = 0;
            this.vDDxjour.TabStop = true;
            this.vDDxjour.Text = "Plus X jour après la vente";
            this.vDDxjour.UseVisualStyleBackColor = true;
            this.vDDxjour.CheckedChanged += new System.EventHandler(this.vDDxjour_CheckedChanged);
            // 
            // vDDNjour
            // 
            this.vDDNjour.BackColor = System.Drawing.SystemColors.Window;
            this.vDDNjour.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vDDNjour.Location = new System.Drawing.Point(173, 16);
            this.vDDNjour.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.vDDNjour.Name = "vDDNjour";
            this.vDDNjour.Size = new System.Drawing.Size(119, 20);
            this.vDDNjour.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vDDNjour, "Zéro pour le comportement par défaut");
            // 
            // vDDDatefixe
            // 
            this.vDDDatefixe.AutoSize = true;
            this.vDDDatefixe.Location = new System.Drawing.Point(6, 42);
            this.vDDDatefixe.Name = "vDDDatefixe";
            this.vDDDatefixe.Size = new System.Drawing.Size(67, 17);
            this.vDDDatefixe.TabIndex = 2;
            this.vDDDatefixe.TabStop = true;
            this.vDDDatefixe.Text = "Date fixe";
            this.vDDDatefixe.UseVisualStyleBackColor = true;
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(6, 215);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(170, 20);
            this.vLabel5.TabIndex = 8;
            this.vLabel5.Text = "Date de  fin";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel4
            // 
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(6, 189);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(170, 20);
            this.vLabel4.TabIndex = 6;
            this.vLabel4.Text = "Date de  début";
            this.vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // avDateNullfin
            // 
            this.avDateNullfin.BackColor = System.Drawing.SystemColors.Control;
            this.avDateNullfin.IsUsed = false;
            this.avDateNullfin.Location = new System.Drawing.Point(182, 215);
            this.avDateNullfin.Name = "avDateNullfin";
            this.avDateNullfin.Size = new System.Drawing.Size(125, 20);
            this.avDateNullfin.TabIndex = 9;
            // 
            // avDateNulldeb
            // 
            this.avDateNulldeb.BackColor = System.Drawing.SystemColors.Control;
            this.avDateNulldeb.IsUsed = false;
            this.avDateNulldeb.Location = new System.Drawing.Point(182, 189);
            this.avDateNulldeb.Name = "avDateNulldeb";
            this.avDateNulldeb.Size = new System.Drawing.Size(125, 20);
            this.avDateNulldeb.TabIndex = 7;
            // 
            // avOptionCalcul
            // 
            this.avOptionCalcul.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avOptionCalcul.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avOptionCalcul.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avOptionCalcul.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avOptionCalcul.DropDownWidth = 444;
            this.avOptionCalcul.Enumeration = "torbeZo.CalculChAuto,piu-Clients";
            this.avOptionCalcul.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avOptionCalcul.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avOptionCalcul.FormattingEnabled = true;
            this.avOptionCalcul.Location = new System.Drawing.Point(9, 93);
            this.avOptionCalcul.Name = "avOptionCalcul";
            this.avOptionCalcul.Size = new System.Drawing.Size(298, 21);
            this.avOptionCalcul.TabIndex = 3;
            this.avOptionCalcul.DataChanged += new System.EventHandler(this._DataChanged);
            // 
            // vLabel3
            // 
            this.vLabel3.AutoSize = true;
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(6, 68);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(89, 13);
            this.vLabel3.TabIndex = 2;
            this.vLabel3.Text = "Options de calcul";
            // 
            // vSansRemise
            // 
            this.vSansRemise.BackColor = System.Drawing.SystemColors.Control;
            this.vSansRemise.Checked = true;
            this.vSansRemise.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vSansRemise.ImageFromIconPack = null;
            this.vSansRemise.Location = new System.Drawing.Point(9, 156);
            this.vSansRemise.Name = "vSansRemise";
            this.vSansRemise.Size = new System.Drawing.Size(298, 30);
            this.vSansRemise.TabIndex = 5;
            this.vSansRemise.Text = "Ne pas générer de bons de remise si une remise caisse est saisie";
            this.vSansRemise.UseVisualStyleBackColor = true;
            // 
            // vChAutoPaliers
            // 
            this.vChAutoPaliers.BackColor = System.Drawing.SystemColors.Window;
            this.vChAutoPaliers.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vChAutoPaliers.Location = new System.Drawing.Point(472, 8);
            this.vChAutoPaliers.Name = "vChAutoPaliers";
            this.vChAutoPaliers.Size = new System.Drawing.Size(115, 21);
            this.vChAutoPaliers.TabIndex = 14;
            this.vChAutoPaliers.DataChanged += new System.EventHandler(this.vChAutoPaliers_DataChanged);
            // 
            // vLabel7
            // 
            this.vLabel7.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel7.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel7.Location = new System.Drawing.Point(326, 8);
            this.vLabel7.Name = "vLabel7";
            this.vLabel7.Size = new System.Drawing.Size(101, 21);
            this.vLabel7.TabIndex = 13;
            this.vLabel7.Text = "Nombre de paliers";
            this.vLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vSeparator3
            // 
            this.vSeparator3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.vSeparator3.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator3.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator3.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator3.Location = new System.Drawing.Point(313, 0);
            this.vSeparator3.Name = "vSeparator3";
            this.vSeparator3.Size = new System.Drawing.Size(10, 405);
            this.vSeparator3.TabIndex = 12;
            this.vSeparator3.TabStop = false;
            this.vSeparator3.VerticalSeparator = true;
            // 
            // vSansFedilisation
            // 
            this.vSansFedilisation.BackColor = System.Drawing.SystemColors.Control;
            this.vSansFedilisation.Checked = true;
            this.vSansFedilisation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vSansFedilisation.ImageFromIconPack = null;
            this.vSansFedilisation.Location = new System.Drawing.Point(9, 120);
            this.vSansFedilisation.Name = "vSansFedilisation";
            this.vSansFedilisation.Size = new System.Drawing.Size(298, 30);
            this.vSansFedilisation.TabIndex = 4;
            this.vSansFedilisation.Text = "Ne pas générer de bons de remise si un autre système de fidélisation est utilisé " +
    "lors de la vente";
            this.vSansFedilisation.UseVisualStyleBackColor = true;
            // 
            // vLabel2
            // 
            this.vLabel2.AutoSize = true;
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(6, 12);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(274, 13);
            this.vLabel2.TabIndex = 0;
            this.vLabel2.Text = "Type de génération des bons de remise en automatique";
            // 
            // avAction
            // 
            this.avAction.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avAction.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avAction.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avAction.DropDownWidth = 342;
            this.avAction.Enumeration = "torbeZo.TypeChAuto,piu-Clients";
            this.avAction.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avAction.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avAction.FormattingEnabled = true;
            this.avAction.Location = new System.Drawing.Point(9, 35);
            this.avAction.Name = "avAction";
            this.avAction.Size = new System.Drawing.Size(298, 21);
            this.avAction.TabIndex = 1;
            this.avAction.DataChanged += new System.EventHandler(this._DataChanged);
            // 
            // vChAutoRepate
            // 
            this.vChAutoRepate.BackColor = System.Drawing.SystemColors.Control;
            this.vChAutoRepate.ImageFromIconPack = null;
            this.vChAutoRepate.Location = new System.Drawing.Point(329, 300);
            this.vChAutoRepate.Name = "vChAutoRepate";
            this.vChAutoRepate.Size = new System.Drawing.Size(273, 17);
            this.vChAutoRepate.TabIndex = 16;
            this.vChAutoRepate.Text = "Répéter X fois le palier maximum";
            this.vChAutoRepate.UseVisualStyleBackColor = true;
            // 
            // ListeChAutoSeuil
            // 
            this.ListeChAutoSeuil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ListeChAutoSeuil.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.ListeChAutoSeuil.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.ListeChAutoSeuil.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.ListeChAutoSeuil.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.ListeChAutoSeuil.ColorGrille = System.Drawing.Color.LightGray;
            this.ListeChAutoSeuil.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.ListeChAutoSeuil.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.ListeChAutoSeuil.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.ListeChAutoSeuil.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.ListeChAutoSeuil.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1,
            this.bChAutoSeuil,
            this.bChPalier});
            this.ListeChAutoSeuil.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.ListeChAutoSeuil.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.ListeChAutoSeuil.Location = new System.Drawing.Point(329, 35);
            this.ListeChAutoSeuil.Metro = false;
            this.ListeChAutoSeuil.Name = "ListeChAutoSeuil";
            this.ListeChAutoSeuil.SaisieBox = true;
            this.ListeChAutoSeuil.Size = new System.Drawing.Size(258, 262);
            this.ListeChAutoSeuil.TabIndex = 15;
            this.ListeChAutoSeuil.TailleHeader = 20;
            this.ListeChAutoSeuil.Tailleligne = 18;
            this.ListeChAutoSeuil.TailleSupHeader = 20;
            this.ListeChAutoSeuil.Text = "bListView1";
            this.ListeChAutoSeuil.TreeColumn = null;
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.AutoTrie = false;
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.FormatChamp = DalvaFen.ColumnCasing.Inchange;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.ListeChAutoSeuil;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Text = "Paliers";
            this.bColumnHeader1.Width = 50;
            // 
            // bChAutoSeuil
            // 
            this.bChAutoSeuil.AutoTrie = false;
            this.bChAutoSeuil.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bChAutoSeuil.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bChAutoSeuil.ColForeColor = System.Drawing.Color.Black;
            this.bChAutoSeuil.ColonneEdit = true;
            this.bChAutoSeuil.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bChAutoSeuil.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bChAutoSeuil.FormatChamp = DalvaFen.ColumnCasing.Currency;
            this.bChAutoSeuil.IconPackImg = null;
            this.bChAutoSeuil.ListView = this.ListeChAutoSeuil;
            this.bChAutoSeuil.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bChAutoSeuil.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bChAutoSeuil.Text = "Seuil";
            this.bChAutoSeuil.TypeSaisie = 1;
            this.bChAutoSeuil.Width = 90;
            // 
            // bChPalier
            // 
            this.bChPalier.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bChPalier.ColForeColor = System.Drawing.Color.Black;
            this.bChPalier.ColonneEdit = true;
            this.bChPalier.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bChPalier.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bChPalier.FormatChamp = DalvaFen.ColumnCasing.Currency;
            this.bChPalier.IconPackImg = null;
            this.bChPalier.ListView = this.ListeChAutoSeuil;
            this.bChPalier.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bChPalier.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bChPalier.Text = "Remise";
            this.bChPalier.TypeSaisie = 1;
            this.bChPalier.Width = 90;
            // 
            // vTabTypeCarte
            // 
            this.vTabTypeCarte.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabTypeCarte.Controls.Add(this.vCommun);
            this.vTabTypeCarte.Controls.Add(this.vmMagasin);
            this.vTabTypeCarte.Controls.Add(this.vFiltre);
            this.vTabTypeCarte.Controls.Add(this.vTArrondi);
            this.vTabTypeCarte.Location = new System.Drawing.Point(0, 30);
            this.vTabTypeCarte.Name = "vTabTypeCarte";
            this.vTabTypeCarte.SelectedIndex = 0;
            this.vTabTypeCarte.Size = new System.Drawing.Size(610, 434);
            this.vTabTypeCarte.TabIndex = 2;
            // 
            // vTArrondi
            // 
            this.vTArrondi.Controls.Add(this.controlArrondi1);
            this.vTArrondi.Location = new System.Drawing.Point(4, 22);
            this.vTArrondi.Name = "vTArrondi";
            this.vTArrondi.Size = new System.Drawing.Size(602, 408);
            this.vTArrondi.TabIndex = 7;
            this.vTArrondi.Text = "Arrondi";
            // 
            // controlArrondi1
            // 
            this.controlArrondi1.BackColor = System.Drawing.SystemColors.Control;
            this.controlArrondi1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlArrondi1.Location = new System.Drawing.Point(0, 0);
            this.controlArrondi1.Name = "controlArrondi1";
            this.controlArrondi1.Size = new System.Drawing.Size(602, 408);
            this.controlArrondi1.TabIndex = 0;
            // 
            // ParamChAutoModif
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vTabTypeCarte);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vLibelle);
            this.Name = "ParamChAutoModif";
            this.Size = new System.Drawing.Size(610, 464);
            this.Load += new System.EventHandler(this.ParamChAutoModif_Load);
            this.vFiltre.ResumeLayout(false);
            this.vPanel.ResumeLayout(false);
            this.vPanel.PerformLayout();
            this.vmMagasin.ResumeLayout(false);
            this.vCommun.ResumeLayout(false);
            this.vCommun.PerformLayout();
            this.vDFgroupBox.ResumeLayout(false);
            this.vDFgroupBox.PerformLayout();
            this.vDDgroupBox.ResumeLayout(false);
            this.vDDgroupBox.PerformLayout();
            this.vTabTypeCarte.ResumeLayout(false);
            this.vTArrondi.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private SchemaTextBox vLibelle;
        private VLabel vLabel1;
        private VTabPage vFiltre;
        private FiltersControl filters;
        private VTabPage vmMagasin;
        private VTabPage vCommun;
        private VCheckBox vCheckFiltre;
        private AvMultiMag avMultiMagasin;
        private FrontEndFilterComponent extractComponent1;
        private VTabControl vTabTypeCarte;
        private BListView ListeChAutoSeuil;
        private VCheckBox vChAutoRepate;
        private Listes.BColumnHeader bColumnHeader1;
        private Listes.BColumnHeader bChAutoSeuil;
        private VLabel vLabel2;
        private VCheckBox vCheckArtErr;
        private AvComboBoxEnum avAction;
        private VCheckBox vSansFedilisation;
        private VSeparator vSeparator3;
        private VLabel vLabel7;
        private VNumericUpDown vChAutoPaliers;
        private VCheckBox vSansRemise;
        private AvComboBoxEnum avOptionCalcul;
        private VLabel vLabel3;
        private BColumnHeader bChPalier;
        private VPanel vPanel;
        private VTabPage vTArrondi;
        private Parametrage.Controls.ControlArrondi controlArrondi1;
        private VLabel vLabel5;
        private VLabel vLabel4;
        private AvDateNull avDateNullfin;
        private AvDateNull avDateNulldeb;
        private VGroupBox vDDgroupBox;
        private AvDate avDDDatefixe;
        private VRadioButton vDDxjour;
        private VNumericUpDown vDDNjour;
        private VRadioButton vDDDatefixe;
        private VGroupBox vDFgroupBox;
        private AvDate avDFDatefixe;
        private VRadioButton vDFxjour;
        private VNumericUpDown vDFNjour;
        private VRadioButton vDFDatefixe;

    }
}

using System;
using System.Windows.Forms;
using VegaControl;
using VegaControl.Templates;
using AvTextBox;
using Clients.TabForms;

namespace Clients.Masse {
    partial class ModificationMassif {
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

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vOk = new VegaControl.Templates.VButtonTemplate();
            this.vAnnuler = new VegaControl.Templates.VButtonTemplate();
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vLabel1 = new VegaControl.VLabel();
            this.vTabControl1 = new VegaControl.VTabControl();
            this.vTabPage1 = new VegaControl.VTabPage();
            this.vFlowLayoutPanel1 = new VegaControl.VFlowLayoutPanel();
            this.vPanelIdent = new VegaControl.VPanelFlow();
            this.vCheckIdent = new VegaControl.VCheckBox();
            this.avRechIdentifiant = new AvTextBox.AvRecherche();
            this.browseIdentColumnHeader1 = new Browse.BrowseColumnHeader();
            this.vPanelCodePostal = new VegaControl.VPanelFlow();
            this.vCheckCodePostal = new VegaControl.VCheckBox();
            this.avRechCodePostal = new AvTextBox.AvRecherche();
            this.browseCPColumnHeader1 = new Browse.BrowseColumnHeader();
            this.browseCPColumnHeader2 = new Browse.BrowseColumnHeader();
            this.vPanelVille = new VegaControl.VPanelFlow();
            this.vCheckVilles = new VegaControl.VCheckBox();
            this.avRechVille = new AvTextBox.AvRecherche();
            this.vPanelPays = new VegaControl.VPanelFlow();
            this.vCheckBoxPays = new VegaControl.VCheckBox();
            this.avRecherchePays = new AvTextBox.AvRecherche();
            this.browsePaysColumnHeader1 = new Browse.BrowseColumnHeader();
            this.vPanelMagasin = new VegaControl.VPanelFlow();
            this.vCheckMagasin = new VegaControl.VCheckBox();
            this.avRechMagasin = new AvTextBox.AvRecherche();
            this.browseMagasinsColumnHeader2 = new Browse.BrowseColumnHeader();
            this.browseMagasinsColumnHeader1 = new Browse.BrowseColumnHeader();
            this.vPanelTarification = new VegaControl.VPanelFlow();
            this.vCheckTarification = new VegaControl.VCheckBox();
            this.vPanelCrit1 = new VegaControl.VPanelFlow();
            this.vCheckCrit1 = new VegaControl.VCheckBox();
            this.avRechCrit1 = new AvTextBox.AvRecherche();
            this.browseCrit1ColumnHeader1 = new Browse.BrowseColumnHeader();
            this.vPanelCrit2 = new VegaControl.VPanelFlow();
            this.vCheckCrit2 = new VegaControl.VCheckBox();
            this.avRechCrit2 = new AvTextBox.AvRecherche();
            this.browseCrit2ColumnHeader1 = new Browse.BrowseColumnHeader();
            this.vPanelCrit3 = new VegaControl.VPanelFlow();
            this.vCheckCrit3 = new VegaControl.VCheckBox();
            this.avRechCrit3 = new AvTextBox.AvRecherche();
            this.vPanelDateAnniv2 = new VegaControl.VPanelFlow();
            this.vCheckBoxDateAnniv2 = new VegaControl.VCheckBox();
            this.vDateTimeDateAnniv2 = new VegaControl.VDateTimePicker();
            this.vPanelDateAnniv3 = new VegaControl.VPanelFlow();
            this.vCheckBoxDateAnniv3 = new VegaControl.VCheckBox();
            this.vDateTimeDateAnniv3 = new VegaControl.VDateTimePicker();
            this.vPanelMDP = new VegaControl.VPanelFlow();
            this.vCheckBoxMDP = new VegaControl.VCheckBox();
            this.vPanelTypeCarte = new VegaControl.VPanelFlow();
            this.vCheckTypeCarte = new VegaControl.VCheckBox();
            this.avRechTypeCarte = new AvTextBox.AvRecherche();
            this.browseTypeCarteColumnHeader1 = new Browse.BrowseColumnHeader();
            this.vPanelNArt = new VegaControl.VPanelFlow();
            this.avRControlNumeriqueNArt = new AvTextBox.AvRControlNumerique();
            this.vCheckBoxNArt = new VegaControl.VCheckBox();
            this.vPanelNPoint = new VegaControl.VPanelFlow();
            this.avRControlNumeriqueNPoints = new AvTextBox.AvRControlNumerique();
            this.vCheckBoxNPoint = new VegaControl.VCheckBox();
            this.vPanelNPassages = new VegaControl.VPanelFlow();
            this.avRControlNumeriqueNPassage = new AvTextBox.AvRControlNumerique();
            this.vCheckBoxNPassage = new VegaControl.VCheckBox();
            this.vPanelTotalVente = new VegaControl.VPanelFlow();
            this.avRControlNumeriqueTotalVente = new AvTextBox.AvRControlNumerique();
            this.vCheckBoxTotalVente = new VegaControl.VCheckBox();
            this.vPanelMontantCadeaux = new VegaControl.VPanelFlow();
            this.avRControlNumeriqueMontantCadeaux = new AvTextBox.AvRControlNumerique();
            this.vCheckBoxMontantCadeaux = new VegaControl.VCheckBox();
            this.vPanelFlow1 = new VegaControl.VPanelFlow();
            this.vCheckDateValidite = new VegaControl.VCheckBox();
            this.avDateNull1 = new ObnoTor.AvDateNull();
            this.vPanelFlow2 = new VegaControl.VPanelFlow();
            this.vCheckBonus = new VegaControl.VCheckBox();
            this.avCptBonus = new AvTextBox.AvRControlNumerique();
            this.vPanelFlow3 = new VegaControl.VPanelFlow();
            this.vCheckCarteIndex = new VegaControl.VCheckBox();
            this.avCarteIndex = new AvTextBox.AvRControlNumerique();
            this.vTabPage2 = new VegaControl.VTabPage();
            this.radioButton1 = new VegaControl.VRadioButton();
            this.vLabel3 = new VegaControl.VLabel();
            this.vCheckFD = new VegaControl.VCheckBox();
            this.vCheckAD = new VegaControl.VRadioButton();
            this.browseCliDiffusion1 = new Clients.TabForms.BrowseCliDiffusion();
            this.browseTarificationColumnHeader1 = new Browse.BrowseColumnHeader();
            this.browseCrit3ColumnHeader1 = new Browse.BrowseColumnHeader();
            this.vLabel2 = new VegaControl.VLabel();
            this.filtreBouton1 = new ExtractionWindow.FiltreBouton();
            this.frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
            this.vComboBoxOperateurCarte = new VegaControl.VComboBox();
            this.vPanelOpeCarte = new VegaControl.VPanel();
            this.vLabelOperateurCarte = new VegaControl.VLabel();
            this.vTabControl1.SuspendLayout();
            this.vTabPage1.SuspendLayout();
            this.vFlowLayoutPanel1.SuspendLayout();
            this.vPanelIdent.SuspendLayout();
            this.vPanelCodePostal.SuspendLayout();
            this.vPanelVille.SuspendLayout();
            this.vPanelPays.SuspendLayout();
            this.vPanelMagasin.SuspendLayout();
            this.vPanelTarification.SuspendLayout();
            this.vPanelCrit1.SuspendLayout();
            this.vPanelCrit2.SuspendLayout();
            this.vPanelCrit3.SuspendLayout();
            this.vPanelDateAnniv2.SuspendLayout();
            this.vPanelDateAnniv3.SuspendLayout();
            this.vPanelMDP.SuspendLayout();
            this.vPanelTypeCarte.SuspendLayout();
            this.vPanelNArt.SuspendLayout();
            this.vPanelNPoint.SuspendLayout();
            this.vPanelNPassages.SuspendLayout();
            this.vPanelTotalVente.SuspendLayout();
            this.vPanelMontantCadeaux.SuspendLayout();
            this.vPanelFlow1.SuspendLayout();
            this.vPanelFlow2.SuspendLayout();
            this.vPanelFlow3.SuspendLayout();
            this.vTabPage2.SuspendLayout();
            this.vPanelOpeCarte.SuspendLayout();
            this.SuspendLayout();
            // 
            // vToolTip
            // 
            this.vToolTip.AutoPopDelay = 4800;
            // 
            // vOk
            // 
            this.vOk.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Normal;
            this.vOk.Location = new System.Drawing.Point(480, 540);
            this.vOk.Name = "vOk";
            this.vOk.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vOk, "Valide les modifications et ferme la fenêtre");
            this.vOk.UseVisualStyleBackColor = true;
            this.vOk.Click += new System.EventHandler(this.vOk_Click);
            // 
            // vAnnuler
            // 
            this.vAnnuler.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            this.vAnnuler.Location = new System.Drawing.Point(561, 540);
            this.vAnnuler.Name = "vAnnuler";
            this.vAnnuler.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vAnnuler, "Annule la modification des données et revient aux valeurs précédentes");
            this.vAnnuler.UseVisualStyleBackColor = true;
            this.vAnnuler.Click += new System.EventHandler(this.vAnnuler_Click);
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.Location = new System.Drawing.Point(8, 107);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(619, 10);
            this.vSeparator1.TabIndex = 15;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vLabel1
            // 
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ColorFix = true;
            this.vLabel1.ForeColor = System.Drawing.Color.Red;
            this.vLabel1.Location = new System.Drawing.Point(12, 9);
            this.vLabel1.MinimumSize = new System.Drawing.Size(615, 55);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(615, 55);
            this.vLabel1.TabIndex = 5;
            this.vLabel1.Text = "Attention : ";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vTabControl1
            // 
            this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControl1.Controls.Add(this.vTabPage1);
            this.vTabControl1.Controls.Add(this.vTabPage2);
            this.vTabControl1.Location = new System.Drawing.Point(12, 123);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(619, 407);
            this.vTabControl1.TabIndex = 4;
            this.vToolTip.SetToolTip(this.vTabControl1, "");
            // 
            // vTabPage1
            // 
            this.vTabPage1.Controls.Add(this.vFlowLayoutPanel1);
            this.vTabPage1.Location = new System.Drawing.Point(4, 22);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Size = new System.Drawing.Size(611, 381);
            this.vTabPage1.TabIndex = 0;
            this.vTabPage1.Text = "Types de modification";
            this.vToolTip.SetToolTip(this.vTabPage1, "");
            // 
            // vFlowLayoutPanel1
            // 
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelIdent);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelCodePostal);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelVille);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelPays);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelMagasin);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelTarification);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelCrit1);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelCrit2);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelCrit3);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelDateAnniv2);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelDateAnniv3);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelMDP);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelTypeCarte);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelNArt);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelNPoint);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelNPassages);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelTotalVente);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelMontantCadeaux);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelFlow1);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelFlow2);
            this.vFlowLayoutPanel1.Controls.Add(this.vPanelFlow3);
            this.vFlowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vFlowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.vFlowLayoutPanel1.Name = "vFlowLayoutPanel1";
            this.vFlowLayoutPanel1.Size = new System.Drawing.Size(611, 381);
            this.vFlowLayoutPanel1.TabIndex = 14;
            this.vToolTip.SetToolTip(this.vFlowLayoutPanel1, "");
            // 
            // vPanelIdent
            // 
            this.vPanelIdent.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelIdent.Controls.Add(this.vCheckIdent);
            this.vPanelIdent.Controls.Add(this.avRechIdentifiant);
            this.vPanelIdent.ListPos = -1;
            this.vPanelIdent.Location = new System.Drawing.Point(3, 3);
            this.vPanelIdent.MinWidth = 1;
            this.vPanelIdent.Name = "vPanelIdent";
            this.vPanelIdent.Size = new System.Drawing.Size(298, 27);
            this.vPanelIdent.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vPanelIdent, "");
            // 
            // vCheckIdent
            // 
            this.vCheckIdent.AutoSize = true;
            this.vCheckIdent.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckIdent.ImageFromIconPack = null;
            this.vCheckIdent.Location = new System.Drawing.Point(3, 3);
            this.vCheckIdent.Name = "vCheckIdent";
            this.vCheckIdent.Size = new System.Drawing.Size(72, 17);
            this.vCheckIdent.TabIndex = 1;
            this.vCheckIdent.Text = "Identifiant";
            this.vToolTip.SetToolTip(this.vCheckIdent, "");
            this.vCheckIdent.UseVisualStyleBackColor = true;
            this.vCheckIdent.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // avRechIdentifiant
            // 
            this.avRechIdentifiant.BackColor = System.Drawing.SystemColors.Control;
            this.avRechIdentifiant.BaseModifier = "";
            this.avRechIdentifiant.Champ = "ident";
            this.avRechIdentifiant.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseIdentColumnHeader1});
            this.avRechIdentifiant.FormSize = new System.Drawing.Size(0, 0);
            this.avRechIdentifiant.GuidBrowse = "{D6674134-E612-4086-80AD-79BB37AC12BD}";
            this.avRechIdentifiant.IgnoreRef = "";
            this.avRechIdentifiant.Location = new System.Drawing.Point(146, 0);
            this.avRechIdentifiant.MaxLength = 0;
            this.avRechIdentifiant.Name = "avRechIdentifiant";
            this.avRechIdentifiant.PreActiveRechereche = false;
            this.avRechIdentifiant.RefInterne = "ident";
            this.avRechIdentifiant.Size = new System.Drawing.Size(152, 23);
            this.avRechIdentifiant.SqlAddTable = "membre";
            this.avRechIdentifiant.SqlChampDeReference = "ident";
            this.avRechIdentifiant.SqlUseDistinct = true;
            this.avRechIdentifiant.TabIndex = 0;
            this.avRechIdentifiant.Table = "membre";
            this.avRechIdentifiant.Titre = "Identifiants";
            this.vToolTip.SetToolTip(this.avRechIdentifiant, "");
            // 
            // browseIdentColumnHeader1
            // 
            this.browseIdentColumnHeader1.AutoGt = true;
            this.browseIdentColumnHeader1.ChampSQL = "ident";
            this.browseIdentColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseIdentColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseIdentColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseIdentColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseIdentColumnHeader1.IconPackImg = null;
            this.browseIdentColumnHeader1.ImageIndex = 0;
            this.browseIdentColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseIdentColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseIdentColumnHeader1.Text = "Identifiant";
            this.browseIdentColumnHeader1.Width = 120;
            // 
            // vPanelCodePostal
            // 
            this.vPanelCodePostal.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelCodePostal.Controls.Add(this.vCheckCodePostal);
            this.vPanelCodePostal.Controls.Add(this.avRechCodePostal);
            this.vPanelCodePostal.ListPos = -1;
            this.vPanelCodePostal.Location = new System.Drawing.Point(307, 3);
            this.vPanelCodePostal.MinWidth = 1;
            this.vPanelCodePostal.Name = "vPanelCodePostal";
            this.vPanelCodePostal.Size = new System.Drawing.Size(298, 27);
            this.vPanelCodePostal.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vPanelCodePostal, "");
            // 
            // vCheckCodePostal
            // 
            this.vCheckCodePostal.AutoSize = true;
            this.vCheckCodePostal.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckCodePostal.ImageFromIconPack = null;
            this.vCheckCodePostal.Location = new System.Drawing.Point(3, 3);
            this.vCheckCodePostal.Name = "vCheckCodePostal";
            this.vCheckCodePostal.Size = new System.Drawing.Size(82, 17);
            this.vCheckCodePostal.TabIndex = 1;
            this.vCheckCodePostal.Text = "Code postal";
            this.vToolTip.SetToolTip(this.vCheckCodePostal, "");
            this.vCheckCodePostal.UseVisualStyleBackColor = true;
            this.vCheckCodePostal.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // avRechCodePostal
            // 
            this.avRechCodePostal.BackColor = System.Drawing.SystemColors.Control;
            this.avRechCodePostal.BaseModifier = "";
            this.avRechCodePostal.Champ = "code_postal";
            this.avRechCodePostal.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseCPColumnHeader1,
            this.browseCPColumnHeader2});
            this.avRechCodePostal.FormSize = new System.Drawing.Size(0, 0);
            this.avRechCodePostal.GuidBrowse = "{46A8AE0F-40F9-4A44-80A6-22C8C1B1E39B}";
            this.avRechCodePostal.IgnoreRef = "";
            this.avRechCodePostal.Location = new System.Drawing.Point(146, 0);
            this.avRechCodePostal.MaxLength = 0;
            this.avRechCodePostal.Name = "avRechCodePostal";
            this.avRechCodePostal.PreActiveRechereche = false;
            this.avRechCodePostal.RefInterne = "code_postal";
            this.avRechCodePostal.Size = new System.Drawing.Size(152, 23);
            this.avRechCodePostal.SqlAddTable = "adresses";
            this.avRechCodePostal.SqlAddWhere = "code_postal != \'\'";
            this.avRechCodePostal.SqlChampDeReference = "code_postal";
            this.avRechCodePostal.SqlUseDistinct = true;
            this.avRechCodePostal.TabIndex = 0;
            this.avRechCodePostal.Table = "adresses";
            this.avRechCodePostal.Titre = "Codes postaux";
            this.vToolTip.SetToolTip(this.avRechCodePostal, "");
            // 
            // browseCPColumnHeader1
            // 
            this.browseCPColumnHeader1.AutoGt = true;
            this.browseCPColumnHeader1.ChampSQL = "code_postal";
            this.browseCPColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseCPColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseCPColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseCPColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseCPColumnHeader1.IconPackImg = null;
            this.browseCPColumnHeader1.ImageIndex = 0;
            this.browseCPColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseCPColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseCPColumnHeader1.Text = "Code postal";
            this.browseCPColumnHeader1.Width = 100;
            // 
            // browseCPColumnHeader2
            // 
            this.browseCPColumnHeader2.AutoGt = true;
            this.browseCPColumnHeader2.ChampSQL = "ville";
            this.browseCPColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseCPColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseCPColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseCPColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseCPColumnHeader2.IconPackImg = null;
            this.browseCPColumnHeader2.ImageIndex = 0;
            this.browseCPColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseCPColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseCPColumnHeader2.Text = "Ville";
            this.browseCPColumnHeader2.Width = 400;
            // 
            // vPanelVille
            // 
            this.vPanelVille.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelVille.Controls.Add(this.vCheckVilles);
            this.vPanelVille.Controls.Add(this.avRechVille);
            this.vPanelVille.ListPos = -1;
            this.vPanelVille.Location = new System.Drawing.Point(3, 36);
            this.vPanelVille.MinWidth = 1;
            this.vPanelVille.Name = "vPanelVille";
            this.vPanelVille.Size = new System.Drawing.Size(298, 27);
            this.vPanelVille.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vPanelVille, "");
            // 
            // vCheckVilles
            // 
            this.vCheckVilles.AutoSize = true;
            this.vCheckVilles.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckVilles.ImageFromIconPack = null;
            this.vCheckVilles.Location = new System.Drawing.Point(3, 3);
            this.vCheckVilles.Name = "vCheckVilles";
            this.vCheckVilles.Size = new System.Drawing.Size(45, 17);
            this.vCheckVilles.TabIndex = 1;
            this.vCheckVilles.Text = "Ville";
            this.vToolTip.SetToolTip(this.vCheckVilles, "");
            this.vCheckVilles.UseVisualStyleBackColor = true;
            this.vCheckVilles.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // avRechVille
            // 
            this.avRechVille.BackColor = System.Drawing.SystemColors.Control;
            this.avRechVille.BaseModifier = "";
            this.avRechVille.Champ = "ville";
            this.avRechVille.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseCPColumnHeader2,
            this.browseCPColumnHeader1});
            this.avRechVille.FormSize = new System.Drawing.Size(0, 0);
            this.avRechVille.GuidBrowse = "{59F75053-8332-49D8-AC34-ED96E18D7C79}";
            this.avRechVille.IgnoreRef = "";
            this.avRechVille.Location = new System.Drawing.Point(146, 0);
            this.avRechVille.MaxLength = 0;
            this.avRechVille.Name = "avRechVille";
            this.avRechVille.PreActiveRechereche = false;
            this.avRechVille.RefInterne = "ville";
            this.avRechVille.Size = new System.Drawing.Size(152, 23);
            this.avRechVille.SqlAddTable = "adresses";
            this.avRechVille.SqlAddWhere = "ville != \'\'";
            this.avRechVille.SqlChampDeReference = "ville";
            this.avRechVille.SqlUseDistinct = true;
            this.avRechVille.TabIndex = 0;
            this.avRechVille.Table = "adresses";
            this.avRechVille.Titre = "Villes";
            this.vToolTip.SetToolTip(this.avRechVille, "");
            // 
            // vPanelPays
            // 
            this.vPanelPays.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelPays.Controls.Add(this.vCheckBoxPays);
            this.vPanelPays.Controls.Add(this.avRecherchePays);
            this.vPanelPays.ListPos = -1;
            this.vPanelPays.Location = new System.Drawing.Point(307, 36);
            this.vPanelPays.MinWidth = 1;
            this.vPanelPays.Name = "vPanelPays";
            this.vPanelPays.Size = new System.Drawing.Size(298, 27);
            this.vPanelPays.TabIndex = 8;
            this.vToolTip.SetToolTip(this.vPanelPays, "");
            // 
            // vCheckBoxPays
            // 
            this.vCheckBoxPays.AutoSize = true;
            this.vCheckBoxPays.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxPays.ImageFromIconPack = null;
            this.vCheckBoxPays.Location = new System.Drawing.Point(3, 3);
            this.vCheckBoxPays.Name = "vCheckBoxPays";
            this.vCheckBoxPays.Size = new System.Drawing.Size(49, 17);
            this.vCheckBoxPays.TabIndex = 1;
            this.vCheckBoxPays.Text = "Pays";
            this.vToolTip.SetToolTip(this.vCheckBoxPays, "");
            this.vCheckBoxPays.UseVisualStyleBackColor = true;
            this.vCheckBoxPays.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // avRecherchePays
            // 
            this.avRecherchePays.BackColor = System.Drawing.SystemColors.Control;
            this.avRecherchePays.BaseModifier = "";
            this.avRecherchePays.Champ = "pays";
            this.avRecherchePays.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browsePaysColumnHeader1});
            this.avRecherchePays.FormSize = new System.Drawing.Size(0, 0);
            this.avRecherchePays.GuidBrowse = "{0A9A9CA1-C8B6-44F5-AB5E-283CB5870778}";
            this.avRecherchePays.IgnoreRef = "";
            this.avRecherchePays.Location = new System.Drawing.Point(146, 0);
            this.avRecherchePays.MaxLength = 0;
            this.avRecherchePays.Name = "avRecherchePays";
            this.avRecherchePays.PreActiveRechereche = false;
            this.avRecherchePays.RefInterne = "no_pays";
            this.avRecherchePays.Size = new System.Drawing.Size(152, 23);
            this.avRecherchePays.SqlAddTable = "pays";
            this.avRecherchePays.SqlChampDeReference = "no_pays";
            this.avRecherchePays.TabIndex = 0;
            this.avRecherchePays.Table = "pays";
            this.avRecherchePays.Titre = "Pays";
            this.vToolTip.SetToolTip(this.avRecherchePays, "");
            // 
            // browsePaysColumnHeader1
            // 
            this.browsePaysColumnHeader1.AutoGt = true;
            this.browsePaysColumnHeader1.ChampSQL = "pays";
            this.browsePaysColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browsePaysColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browsePaysColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browsePaysColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browsePaysColumnHeader1.IconPackImg = null;
            this.browsePaysColumnHeader1.ImageIndex = 0;
            this.browsePaysColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browsePaysColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browsePaysColumnHeader1.Text = "Pays";
            this.browsePaysColumnHeader1.Width = 300;
            // 
            // vPanelMagasin
            // 
            this.vPanelMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelMagasin.Controls.Add(this.vCheckMagasin);
            this.vPanelMagasin.Controls.Add(this.avRechMagasin);
            this.vPanelMagasin.ListPos = -1;
            this.vPanelMagasin.Location = new System.Drawing.Point(3, 69);
            this.vPanelMagasin.MinWidth = 1;
            this.vPanelMagasin.Name = "vPanelMagasin";
            this.vPanelMagasin.Size = new System.Drawing.Size(298, 27);
            this.vPanelMagasin.TabIndex = 7;
            this.vToolTip.SetToolTip(this.vPanelMagasin, "");
            // 
            // vCheckMagasin
            // 
            this.vCheckMagasin.AutoSize = true;
            this.vCheckMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckMagasin.ImageFromIconPack = null;
            this.vCheckMagasin.Location = new System.Drawing.Point(3, 3);
            this.vCheckMagasin.Name = "vCheckMagasin";
            this.vCheckMagasin.Size = new System.Drawing.Size(66, 17);
            this.vCheckMagasin.TabIndex = 1;
            this.vCheckMagasin.Text = "Magasin";
            this.vToolTip.SetToolTip(this.vCheckMagasin, "");
            this.vCheckMagasin.UseVisualStyleBackColor = true;
            this.vCheckMagasin.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // avRechMagasin
            // 
            this.avRechMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.avRechMagasin.BaseModifier = "";
            this.avRechMagasin.Champ = "nom";
            this.avRechMagasin.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseMagasinsColumnHeader2,
            this.browseMagasinsColumnHeader1});
            this.avRechMagasin.FormSize = new System.Drawing.Size(0, 0);
            this.avRechMagasin.GuidBrowse = "{58A6A0E7-BB79-4AD0-9DC5-D0B3AA48785B}";
            this.avRechMagasin.IgnoreRef = "";
            this.avRechMagasin.Location = new System.Drawing.Point(146, 0);
            this.avRechMagasin.MaxLength = 0;
            this.avRechMagasin.Name = "avRechMagasin";
            this.avRechMagasin.PreActiveRechereche = false;
            this.avRechMagasin.RefInterne = "no_magasin";
            this.avRechMagasin.Size = new System.Drawing.Size(152, 23);
            this.avRechMagasin.SqlAddTable = "magasin";
            this.avRechMagasin.SqlChampDeReference = "no_magasin";
            this.avRechMagasin.TabIndex = 0;
            this.avRechMagasin.Table = "magasin";
            this.avRechMagasin.Titre = "Magasins";
            this.vToolTip.SetToolTip(this.avRechMagasin, "");
            // 
            // browseMagasinsColumnHeader2
            // 
            this.browseMagasinsColumnHeader2.AutoGt = true;
            this.browseMagasinsColumnHeader2.ChampSQL = "code_magasin";
            this.browseMagasinsColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseMagasinsColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseMagasinsColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseMagasinsColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseMagasinsColumnHeader2.IconPackImg = null;
            this.browseMagasinsColumnHeader2.ImageIndex = 0;
            this.browseMagasinsColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseMagasinsColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseMagasinsColumnHeader2.Text = "Code";
            this.browseMagasinsColumnHeader2.Width = 120;
            // 
            // browseMagasinsColumnHeader1
            // 
            this.browseMagasinsColumnHeader1.AutoGt = true;
            this.browseMagasinsColumnHeader1.ChampSQL = "nom";
            this.browseMagasinsColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseMagasinsColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseMagasinsColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseMagasinsColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseMagasinsColumnHeader1.IconPackImg = null;
            this.browseMagasinsColumnHeader1.ImageIndex = 0;
            this.browseMagasinsColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseMagasinsColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseMagasinsColumnHeader1.Text = "Nom";
            this.browseMagasinsColumnHeader1.Width = 300;
            // 
            // vPanelTarification
            // 
            this.vPanelTarification.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelTarification.Controls.Add(this.vCheckTarification);
            this.vPanelTarification.ListPos = -1;
            this.vPanelTarification.Location = new System.Drawing.Point(307, 69);
            this.vPanelTarification.MinWidth = 1;
            this.vPanelTarification.Name = "vPanelTarification";
            this.vPanelTarification.Size = new System.Drawing.Size(298, 27);
            this.vPanelTarification.TabIndex = 13;
            this.vToolTip.SetToolTip(this.vPanelTarification, "");
            this.vPanelTarification.Visible = false;
            // 
            // vCheckTarification
            // 
            this.vCheckTarification.AutoSize = true;
            this.vCheckTarification.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckTarification.ImageFromIconPack = null;
            this.vCheckTarification.Location = new System.Drawing.Point(3, 3);
            this.vCheckTarification.Name = "vCheckTarification";
            this.vCheckTarification.Size = new System.Drawing.Size(78, 17);
            this.vCheckTarification.TabIndex = 1;
            this.vCheckTarification.Text = "Tarification";
            this.vToolTip.SetToolTip(this.vCheckTarification, "");
            this.vCheckTarification.UseVisualStyleBackColor = true;
            this.vCheckTarification.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // vPanelCrit1
            // 
            this.vPanelCrit1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelCrit1.Controls.Add(this.vCheckCrit1);
            this.vPanelCrit1.Controls.Add(this.avRechCrit1);
            this.vPanelCrit1.ListPos = -1;
            this.vPanelCrit1.Location = new System.Drawing.Point(3, 102);
            this.vPanelCrit1.MinWidth = 1;
            this.vPanelCrit1.Name = "vPanelCrit1";
            this.vPanelCrit1.Size = new System.Drawing.Size(298, 27);
            this.vPanelCrit1.TabIndex = 9;
            this.vToolTip.SetToolTip(this.vPanelCrit1, "");
            // 
            // vCheckCrit1
            // 
            this.vCheckCrit1.AutoSize = true;
            this.vCheckCrit1.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckCrit1.ImageFromIconPack = null;
            this.vCheckCrit1.Location = new System.Drawing.Point(3, 3);
            this.vCheckCrit1.Name = "vCheckCrit1";
            this.vCheckCrit1.Size = new System.Drawing.Size(65, 17);
            this.vCheckCrit1.TabIndex = 1;
            this.vCheckCrit1.Text = "Critère 1";
            this.vToolTip.SetToolTip(this.vCheckCrit1, "");
            this.vCheckCrit1.UseVisualStyleBackColor = true;
            this.vCheckCrit1.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // avRechCrit1
            // 
            this.avRechCrit1.BackColor = System.Drawing.SystemColors.Control;
            this.avRechCrit1.BaseModifier = "";
            this.avRechCrit1.Champ = "crit1";
            this.avRechCrit1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseCrit1ColumnHeader1});
            this.avRechCrit1.FormSize = new System.Drawing.Size(0, 0);
            this.avRechCrit1.GuidBrowse = "{9D29923B-BA71-4437-B8B2-B5E42C01FB20}";
            this.avRechCrit1.IgnoreRef = "";
            this.avRechCrit1.Location = new System.Drawing.Point(146, 0);
            this.avRechCrit1.MaxLength = 0;
            this.avRechCrit1.Name = "avRechCrit1";
            this.avRechCrit1.PreActiveRechereche = false;
            this.avRechCrit1.RefInterne = "crit1";
            this.avRechCrit1.Size = new System.Drawing.Size(152, 23);
            this.avRechCrit1.SqlAddTable = "membre";
            this.avRechCrit1.SqlChampDeReference = "crit1";
            this.avRechCrit1.SqlUseDistinct = true;
            this.avRechCrit1.TabIndex = 0;
            this.avRechCrit1.Table = "membre";
            this.avRechCrit1.Titre = "Critères";
            this.vToolTip.SetToolTip(this.avRechCrit1, "");
            // 
            // browseCrit1ColumnHeader1
            // 
            this.browseCrit1ColumnHeader1.AutoGt = true;
            this.browseCrit1ColumnHeader1.ChampSQL = "crit1";
            this.browseCrit1ColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseCrit1ColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseCrit1ColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseCrit1ColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseCrit1ColumnHeader1.IconPackImg = null;
            this.browseCrit1ColumnHeader1.ImageIndex = 0;
            this.browseCrit1ColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseCrit1ColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseCrit1ColumnHeader1.Text = "Critère";
            this.browseCrit1ColumnHeader1.Width = 300;
            // 
            // vPanelCrit2
            // 
            this.vPanelCrit2.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelCrit2.Controls.Add(this.vCheckCrit2);
            this.vPanelCrit2.Controls.Add(this.avRechCrit2);
            this.vPanelCrit2.ListPos = -1;
            this.vPanelCrit2.Location = new System.Drawing.Point(307, 102);
            this.vPanelCrit2.MinWidth = 1;
            this.vPanelCrit2.Name = "vPanelCrit2";
            this.vPanelCrit2.Size = new System.Drawing.Size(298, 27);
            this.vPanelCrit2.TabIndex = 11;
            this.vToolTip.SetToolTip(this.vPanelCrit2, "");
            // 
            // vCheckCrit2
            // 
            this.vCheckCrit2.AutoSize = true;
            this.vCheckCrit2.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckCrit2.ImageFromIconPack = null;
            this.vCheckCrit2.Location = new System.Drawing.Point(3, 3);
            this.vCheckCrit2.Name = "vCheckCrit2";
            this.vCheckCrit2.Size = new System.Drawing.Size(65, 17);
            this.vCheckCrit2.TabIndex = 1;
            this.vCheckCrit2.Text = "Critère 2";
            this.vToolTip.SetToolTip(this.vCheckCrit2, "");
            this.vCheckCrit2.UseVisualStyleBackColor = true;
            this.vCheckCrit2.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // avRechCrit2
            // 
            this.avRechCrit2.BackColor = System.Drawing.SystemColors.Control;
            this.avRechCrit2.BaseModifier = "";
            this.avRechCrit2.Champ = "crit2";
            this.avRechCrit2.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseCrit2ColumnHeader1});
            this.avRechCrit2.FormSize = new System.Drawing.Size(0, 0);
            this.avRechCrit2.GuidBrowse = "{80C03CFA-76C2-4555-8075-2EC44484AEC8}";
            this.avRechCrit2.IgnoreRef = "";
            this.avRechCrit2.Location = new System.Drawing.Point(146, 0);
            this.avRechCrit2.MaxLength = 0;
            this.avRechCrit2.Name = "avRechCrit2";
            this.avRechCrit2.PreActiveRechereche = false;
            this.avRechCrit2.RefInterne = "crit2";
            this.avRechCrit2.Size = new System.Drawing.Size(152, 23);
            this.avRechCrit2.SqlAddTable = "membre";
            this.avRechCrit2.SqlChampDeReference = "crit2";
            this.avRechCrit2.SqlUseDistinct = true;
            this.avRechCrit2.TabIndex = 0;
            this.avRechCrit2.Table = "membre";
            this.avRechCrit2.Titre = "Critères";
            this.vToolTip.SetToolTip(this.avRechCrit2, "");
            // 
            // browseCrit2ColumnHeader1
            // 
            this.browseCrit2ColumnHeader1.AutoGt = true;
            this.browseCrit2ColumnHeader1.ChampSQL = "crit2";
            this.browseCrit2ColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseCrit2ColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseCrit2ColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseCrit2ColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseCrit2ColumnHeader1.IconPackImg = null;
            this.browseCrit2ColumnHeader1.ImageIndex = 0;
            this.browseCrit2ColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseCrit2ColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseCrit2ColumnHeader1.Text = "Critère";
            this.browseCrit2ColumnHeader1.Width = 300;
            // 
            // vPanelCrit3
            // 
            this.vPanelCrit3.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelCrit3.Controls.Add(this.vCheckCrit3);
            this.vPanelCrit3.Controls.Add(this.avRechCrit3);
            this.vPanelCrit3.ListPos = -1;
            this.vPanelCrit3.Location = new System.Drawing.Point(3, 135);
            this.vPanelCrit3.MinWidth = 1;
            this.vPanelCrit3.Name = "vPanelCrit3";
            this.vPanelCrit3.Size = new System.Drawing.Size(298, 27);
            this.vPanelCrit3.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vPanelCrit3, "");
            // 
            // vCheckCrit3
            // 
            this.vCheckCrit3.AutoSize = true;
            this.vCheckCrit3.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckCrit3.ImageFromIconPack = null;
            this.vCheckCrit3.Location = new System.Drawing.Point(3, 3);
            this.vCheckCrit3.Name = "vCheckCrit3";
            this.vCheckCrit3.Size = new System.Drawing.Size(65, 17);
            this.vCheckCrit3.TabIndex = 1;
            this.vCheckCrit3.Text = "Critère 3";
            this.vToolTip.SetToolTip(this.vCheckCrit3, "");
            this.vCheckCrit3.UseVisualStyleBackColor = true;
            this.vCheckCrit3.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // avRechCrit3
            // 
            this.avRechCrit3.BackColor = System.Drawing.SystemColors.Control;
            this.avRechCrit3.BaseModifier = "";
            this.avRechCrit3.Champ = "crit3";
            this.avRechCrit3.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseCrit3ColumnHeader1});
            this.avRechCrit3.FormSize = new System.Drawing.Size(0, 0);
            this.avRechCrit3.GuidBrowse = "{825B59C5-28FB-4509-9B29-7535A82FCA2E}";
            this.avRechCrit3.IgnoreRef = "";
            this.avRechCrit3.Location = new System.Drawing.Point(146, 0);
            this.avRechCrit3.MaxLength = 0;
            this.avRechCrit3.Name = "avRechCrit3";
            this.avRechCrit3.PreActiveRechereche = false;
            this.avRechCrit3.RefInterne = "crit3";
            this.avRechCrit3.Size = new System.Drawing.Size(152, 23);
            this.avRechCrit3.SqlAddTable = "membre";
            this.avRechCrit3.SqlChampDeReference = "crit3";
            this.avRechCrit3.SqlUseDistinct = true;
            this.avRechCrit3.TabIndex = 0;
            this.avRechCrit3.Table = "membre";
            this.avRechCrit3.Titre = "Critères";
            this.vToolTip.SetToolTip(this.avRechCrit3, "");
            // 
            // vPanelDateAnniv2
            // 
            this.vPanelDateAnniv2.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelDateAnniv2.Controls.Add(this.vCheckBoxDateAnniv2);
            this.vPanelDateAnniv2.Controls.Add(this.vDateTimeDateAnniv2);
            this.vPanelDateAnniv2.ListPos = -1;
            this.vPanelDateAnniv2.Location = new System.Drawing.Point(307, 135);
            this.vPanelDateAnniv2.MinWidth = 1;
            this.vPanelDateAnniv2.Name = "vPanelDateAnniv2";
            this.vPanelDateAnniv2.Size = new System.Drawing.Size(298, 27);
            this.vPanelDateAnniv2.TabIndex = 6;
            this.vToolTip.SetToolTip(this.vPanelDateAnniv2, "");
            // 
            // vCheckBoxDateAnniv2
            // 
            this.vCheckBoxDateAnniv2.AutoSize = true;
            this.vCheckBoxDateAnniv2.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxDateAnniv2.ImageFromIconPack = null;
            this.vCheckBoxDateAnniv2.Location = new System.Drawing.Point(3, 3);
            this.vCheckBoxDateAnniv2.Name = "vCheckBoxDateAnniv2";
            this.vCheckBoxDateAnniv2.Size = new System.Drawing.Size(118, 17);
            this.vCheckBoxDateAnniv2.TabIndex = 16;
            this.vCheckBoxDateAnniv2.Text = "Date anniversaire 2";
            this.vToolTip.SetToolTip(this.vCheckBoxDateAnniv2, "");
            this.vCheckBoxDateAnniv2.UseVisualStyleBackColor = true;
            this.vCheckBoxDateAnniv2.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // vDateTimeDateAnniv2
            // 
            this.vDateTimeDateAnniv2.Location = new System.Drawing.Point(127, 0);
            this.vDateTimeDateAnniv2.Name = "vDateTimeDateAnniv2";
            this.vDateTimeDateAnniv2.Size = new System.Drawing.Size(168, 20);
            this.vDateTimeDateAnniv2.TabIndex = 15;
            this.vToolTip.SetToolTip(this.vDateTimeDateAnniv2, "");
            this.vDateTimeDateAnniv2.Value = new System.DateTime(2013, 1, 8, 16, 25, 10, 558);
            // 
            // vPanelDateAnniv3
            // 
            this.vPanelDateAnniv3.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelDateAnniv3.Controls.Add(this.vCheckBoxDateAnniv3);
            this.vPanelDateAnniv3.Controls.Add(this.vDateTimeDateAnniv3);
            this.vPanelDateAnniv3.ListPos = -1;
            this.vPanelDateAnniv3.Location = new System.Drawing.Point(3, 168);
            this.vPanelDateAnniv3.MinWidth = 1;
            this.vPanelDateAnniv3.Name = "vPanelDateAnniv3";
            this.vPanelDateAnniv3.Size = new System.Drawing.Size(298, 27);
            this.vPanelDateAnniv3.TabIndex = 15;
            this.vToolTip.SetToolTip(this.vPanelDateAnniv3, "");
            // 
            // vCheckBoxDateAnniv3
            // 
            this.vCheckBoxDateAnniv3.AutoSize = true;
            this.vCheckBoxDateAnniv3.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxDateAnniv3.ImageFromIconPack = null;
            this.vCheckBoxDateAnniv3.Location = new System.Drawing.Point(3, 3);
            this.vCheckBoxDateAnniv3.Name = "vCheckBoxDateAnniv3";
            this.vCheckBoxDateAnniv3.Size = new System.Drawing.Size(118, 17);
            this.vCheckBoxDateAnniv3.TabIndex = 16;
            this.vCheckBoxDateAnniv3.Text = "Date anniversaire 3";
            this.vToolTip.SetToolTip(this.vCheckBoxDateAnniv3, "");
            this.vCheckBoxDateAnniv3.UseVisualStyleBackColor = true;
            this.vCheckBoxDateAnniv3.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // vDateTimeDateAnniv3
            // 
            this.vDateTimeDateAnniv3.Location = new System.Drawing.Point(127, 0);
            this.vDateTimeDateAnniv3.Name = "vDateTimeDateAnniv3";
            this.vDateTimeDateAnniv3.Size = new System.Drawing.Size(168, 20);
            this.vDateTimeDateAnniv3.TabIndex = 15;
            this.vToolTip.SetToolTip(this.vDateTimeDateAnniv3, "");
            this.vDateTimeDateAnniv3.Value = new System.DateTime(2013, 1, 8, 16, 25, 10, 573);
            // 
            // vPanelMDP
            // 
            this.vPanelMDP.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelMDP.Controls.Add(this.vCheckBoxMDP);
            this.vPanelMDP.ListPos = -1;
            this.vPanelMDP.Location = new System.Drawing.Point(307, 168);
            this.vPanelMDP.MinWidth = 1;
            this.vPanelMDP.Name = "vPanelMDP";
            this.vPanelMDP.Size = new System.Drawing.Size(298, 27);
            this.vPanelMDP.TabIndex = 16;
            this.vToolTip.SetToolTip(this.vPanelMDP, "");
            // 
            // vCheckBoxMDP
            // 
            this.vCheckBoxMDP.AutoSize = true;
            this.vCheckBoxMDP.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxMDP.ImageFromIconPack = null;
            this.vCheckBoxMDP.Location = new System.Drawing.Point(3, 3);
            this.vCheckBoxMDP.Name = "vCheckBoxMDP";
            this.vCheckBoxMDP.Size = new System.Drawing.Size(203, 17);
            this.vCheckBoxMDP.TabIndex = 16;
            this.vCheckBoxMDP.Text = "Réinitialiser le mot de passe internet ?";
            this.vToolTip.SetToolTip(this.vCheckBoxMDP, "");
            this.vCheckBoxMDP.UseVisualStyleBackColor = true;
            this.vCheckBoxMDP.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // vPanelTypeCarte
            // 
            this.vPanelTypeCarte.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelTypeCarte.Controls.Add(this.vCheckTypeCarte);
            this.vPanelTypeCarte.Controls.Add(this.avRechTypeCarte);
            this.vPanelTypeCarte.ListPos = -1;
            this.vPanelTypeCarte.Location = new System.Drawing.Point(3, 201);
            this.vPanelTypeCarte.MinWidth = 1;
            this.vPanelTypeCarte.Name = "vPanelTypeCarte";
            this.vPanelTypeCarte.Size = new System.Drawing.Size(298, 27);
            this.vPanelTypeCarte.TabIndex = 4;
            this.vToolTip.SetToolTip(this.vPanelTypeCarte, "");
            // 
            // vCheckTypeCarte
            // 
            this.vCheckTypeCarte.AutoSize = true;
            this.vCheckTypeCarte.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckTypeCarte.ImageFromIconPack = null;
            this.vCheckTypeCarte.Location = new System.Drawing.Point(3, 3);
            this.vCheckTypeCarte.Name = "vCheckTypeCarte";
            this.vCheckTypeCarte.Size = new System.Drawing.Size(92, 17);
            this.vCheckTypeCarte.TabIndex = 1;
            this.vCheckTypeCarte.Text = "Type de carte";
            this.vToolTip.SetToolTip(this.vCheckTypeCarte, "");
            this.vCheckTypeCarte.UseVisualStyleBackColor = true;
            this.vCheckTypeCarte.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // avRechTypeCarte
            // 
            this.avRechTypeCarte.BackColor = System.Drawing.SystemColors.Control;
            this.avRechTypeCarte.BaseModifier = "";
            this.avRechTypeCarte.Champ = "libelle";
            this.avRechTypeCarte.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseTypeCarteColumnHeader1});
            this.avRechTypeCarte.FormSize = new System.Drawing.Size(0, 0);
            this.avRechTypeCarte.GuidBrowse = "{C8EF793F-A8D1-4699-8C16-B150CCE5DDD6}";
            this.avRechTypeCarte.IgnoreRef = "";
            this.avRechTypeCarte.Location = new System.Drawing.Point(146, 0);
            this.avRechTypeCarte.MaxLength = 0;
            this.avRechTypeCarte.Name = "avRechTypeCarte";
            this.avRechTypeCarte.PreActiveRechereche = false;
            this.avRechTypeCarte.RefInterne = "no_typecarte";
            this.avRechTypeCarte.Size = new System.Drawing.Size(152, 23);
            this.avRechTypeCarte.SqlAddTable = "typecarte";
            this.avRechTypeCarte.SqlChampDeReference = "no_typecarte";
            this.avRechTypeCarte.TabIndex = 0;
            this.avRechTypeCarte.Table = "typecarte";
            this.avRechTypeCarte.Titre = "Types de cartes";
            this.vToolTip.SetToolTip(this.avRechTypeCarte, "");
            // 
            // browseTypeCarteColumnHeader1
            // 
            this.browseTypeCarteColumnHeader1.AutoGt = true;
            this.browseTypeCarteColumnHeader1.ChampSQL = "libelle";
            this.browseTypeCarteColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseTypeCarteColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseTypeCarteColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseTypeCarteColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseTypeCarteColumnHeader1.IconPackImg = null;
            this.browseTypeCarteColumnHeader1.ImageIndex = 0;
            this.browseTypeCarteColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseTypeCarteColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseTypeCarteColumnHeader1.Text = "Libellé";
            this.browseTypeCarteColumnHeader1.Width = 300;
            // 
            // vPanelNArt
            // 
            this.vPanelNArt.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelNArt.Controls.Add(this.avRControlNumeriqueNArt);
            this.vPanelNArt.Controls.Add(this.vCheckBoxNArt);
            this.vPanelNArt.ListPos = -1;
            this.vPanelNArt.Location = new System.Drawing.Point(307, 201);
            this.vPanelNArt.MinWidth = 1;
            this.vPanelNArt.Name = "vPanelNArt";
            this.vPanelNArt.Size = new System.Drawing.Size(298, 27);
            this.vPanelNArt.TabIndex = 18;
            this.vToolTip.SetToolTip(this.vPanelNArt, "");
            // 
            // avRControlNumeriqueNArt
            // 
            this.avRControlNumeriqueNArt.Donnee = ((object)(0d));
            this.avRControlNumeriqueNArt.Location = new System.Drawing.Point(183, 3);
            this.avRControlNumeriqueNArt.Name = "avRControlNumeriqueNArt";
            this.avRControlNumeriqueNArt.SelectionLength = 0;
            this.avRControlNumeriqueNArt.SelectionStart = 0;
            this.avRControlNumeriqueNArt.Size = new System.Drawing.Size(113, 20);
            this.avRControlNumeriqueNArt.TabIndex = 18;
            this.avRControlNumeriqueNArt.TailleMin = 20;
            this.vToolTip.SetToolTip(this.avRControlNumeriqueNArt, "");
            this.avRControlNumeriqueNArt.Value = 0;
            this.avRControlNumeriqueNArt.Visible = false;
            // 
            // vCheckBoxNArt
            // 
            this.vCheckBoxNArt.AutoSize = true;
            this.vCheckBoxNArt.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxNArt.ImageFromIconPack = null;
            this.vCheckBoxNArt.Location = new System.Drawing.Point(3, 3);
            this.vCheckBoxNArt.Name = "vCheckBoxNArt";
            this.vCheckBoxNArt.Size = new System.Drawing.Size(141, 17);
            this.vCheckBoxNArt.TabIndex = 17;
            this.vCheckBoxNArt.Text = "Carte : Nombre d\'articles";
            this.vToolTip.SetToolTip(this.vCheckBoxNArt, "");
            this.vCheckBoxNArt.UseVisualStyleBackColor = true;
            this.vCheckBoxNArt.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // vPanelNPoint
            // 
            this.vPanelNPoint.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelNPoint.Controls.Add(this.avRControlNumeriqueNPoints);
            this.vPanelNPoint.Controls.Add(this.vCheckBoxNPoint);
            this.vPanelNPoint.ListPos = -1;
            this.vPanelNPoint.Location = new System.Drawing.Point(3, 234);
            this.vPanelNPoint.MinWidth = 1;
            this.vPanelNPoint.Name = "vPanelNPoint";
            this.vPanelNPoint.Size = new System.Drawing.Size(298, 27);
            this.vPanelNPoint.TabIndex = 19;
            this.vToolTip.SetToolTip(this.vPanelNPoint, "");
            // 
            // avRControlNumeriqueNPoints
            // 
            this.avRControlNumeriqueNPoints.Donnee = ((object)(0d));
            this.avRControlNumeriqueNPoints.Location = new System.Drawing.Point(183, 3);
            this.avRControlNumeriqueNPoints.Name = "avRControlNumeriqueNPoints";
            this.avRControlNumeriqueNPoints.SelectionLength = 0;
            this.avRControlNumeriqueNPoints.SelectionStart = 0;
            this.avRControlNumeriqueNPoints.Size = new System.Drawing.Size(113, 20);
            this.avRControlNumeriqueNPoints.TabIndex = 18;
            this.avRControlNumeriqueNPoints.TailleMin = 20;
            this.vToolTip.SetToolTip(this.avRControlNumeriqueNPoints, "");
            this.avRControlNumeriqueNPoints.Value = 0;
            this.avRControlNumeriqueNPoints.Visible = false;
            // 
            // vCheckBoxNPoint
            // 
            this.vCheckBoxNPoint.AutoSize = true;
            this.vCheckBoxNPoint.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxNPoint.ImageFromIconPack = null;
            this.vCheckBoxNPoint.Location = new System.Drawing.Point(3, 3);
            this.vCheckBoxNPoint.Name = "vCheckBoxNPoint";
            this.vCheckBoxNPoint.Size = new System.Drawing.Size(143, 17);
            this.vCheckBoxNPoint.TabIndex = 17;
            this.vCheckBoxNPoint.Text = "Carte : Nombre de points";
            this.vToolTip.SetToolTip(this.vCheckBoxNPoint, "");
            this.vCheckBoxNPoint.UseVisualStyleBackColor = true;
            this.vCheckBoxNPoint.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // vPanelNPassages
            // 
            this.vPanelNPassages.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelNPassages.Controls.Add(this.avRControlNumeriqueNPassage);
            this.vPanelNPassages.Controls.Add(this.vCheckBoxNPassage);
            this.vPanelNPassages.ListPos = -1;
            this.vPanelNPassages.Location = new System.Drawing.Point(307, 234);
            this.vPanelNPassages.MinWidth = 1;
            this.vPanelNPassages.Name = "vPanelNPassages";
            this.vPanelNPassages.Size = new System.Drawing.Size(298, 27);
            this.vPanelNPassages.TabIndex = 20;
            this.vToolTip.SetToolTip(this.vPanelNPassages, "");
            // 
            // avRControlNumeriqueNPassage
            // 
            this.avRControlNumeriqueNPassage.Donnee = ((object)(0d));
            this.avRControlNumeriqueNPassage.Location = new System.Drawing.Point(183, 3);
            this.avRControlNumeriqueNPassage.Name = "avRControlNumeriqueNPassage";
            this.avRControlNumeriqueNPassage.SelectionLength = 0;
            this.avRControlNumeriqueNPassage.SelectionStart = 0;
            this.avRControlNumeriqueNPassage.Size = new System.Drawing.Size(113, 20);
            this.avRControlNumeriqueNPassage.TabIndex = 18;
            this.avRControlNumeriqueNPassage.TailleMin = 20;
            this.vToolTip.SetToolTip(this.avRControlNumeriqueNPassage, "");
            this.avRControlNumeriqueNPassage.Value = 0;
            this.avRControlNumeriqueNPassage.Visible = false;
            // 
            // vCheckBoxNPassage
            // 
            this.vCheckBoxNPassage.AutoSize = true;
            this.vCheckBoxNPassage.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxNPassage.ImageFromIconPack = null;
            this.vCheckBoxNPassage.Location = new System.Drawing.Point(3, 3);
            this.vCheckBoxNPassage.Name = "vCheckBoxNPassage";
            this.vCheckBoxNPassage.Size = new System.Drawing.Size(160, 17);
            this.vCheckBoxNPassage.TabIndex = 17;
            this.vCheckBoxNPassage.Text = "Carte : Nombre de passages";
            this.vToolTip.SetToolTip(this.vCheckBoxNPassage, "");
            this.vCheckBoxNPassage.UseVisualStyleBackColor = true;
            this.vCheckBoxNPassage.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // vPanelTotalVente
            // 
            this.vPanelTotalVente.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelTotalVente.Controls.Add(this.avRControlNumeriqueTotalVente);
            this.vPanelTotalVente.Controls.Add(this.vCheckBoxTotalVente);
            this.vPanelTotalVente.ListPos = -1;
            this.vPanelTotalVente.Location = new System.Drawing.Point(3, 267);
            this.vPanelTotalVente.MinWidth = 1;
            this.vPanelTotalVente.Name = "vPanelTotalVente";
            this.vPanelTotalVente.Size = new System.Drawing.Size(298, 27);
            this.vPanelTotalVente.TabIndex = 21;
            this.vToolTip.SetToolTip(this.vPanelTotalVente, "");
            // 
            // avRControlNumeriqueTotalVente
            // 
            this.avRControlNumeriqueTotalVente.Donnee = ((object)(0d));
            this.avRControlNumeriqueTotalVente.Location = new System.Drawing.Point(183, 3);
            this.avRControlNumeriqueTotalVente.Name = "avRControlNumeriqueTotalVente";
            this.avRControlNumeriqueTotalVente.SelectionLength = 0;
            this.avRControlNumeriqueTotalVente.SelectionStart = 0;
            this.avRControlNumeriqueTotalVente.Size = new System.Drawing.Size(113, 20);
            this.avRControlNumeriqueTotalVente.TabIndex = 18;
            this.avRControlNumeriqueTotalVente.TailleMin = 20;
            this.vToolTip.SetToolTip(this.avRControlNumeriqueTotalVente, "");
            this.avRControlNumeriqueTotalVente.Value = 0;
            this.avRControlNumeriqueTotalVente.Visible = false;
            // 
            // vCheckBoxTotalVente
            // 
            this.vCheckBoxTotalVente.AutoSize = true;
            this.vCheckBoxTotalVente.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxTotalVente.ImageFromIconPack = null;
            this.vCheckBoxTotalVente.Location = new System.Drawing.Point(3, 3);
            this.vCheckBoxTotalVente.Name = "vCheckBoxTotalVente";
            this.vCheckBoxTotalVente.Size = new System.Drawing.Size(139, 17);
            this.vCheckBoxTotalVente.TabIndex = 17;
            this.vCheckBoxTotalVente.Text = "Carte : Total des ventes";
            this.vToolTip.SetToolTip(this.vCheckBoxTotalVente, "");
            this.vCheckBoxTotalVente.UseVisualStyleBackColor = true;
            this.vCheckBoxTotalVente.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // vPanelMontantCadeaux
            // 
            this.vPanelMontantCadeaux.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelMontantCadeaux.Controls.Add(this.avRControlNumeriqueMontantCadeaux);
            this.vPanelMontantCadeaux.Controls.Add(this.vCheckBoxMontantCadeaux);
            this.vPanelMontantCadeaux.ListPos = -1;
            this.vPanelMontantCadeaux.Location = new System.Drawing.Point(307, 267);
            this.vPanelMontantCadeaux.MinWidth = 1;
            this.vPanelMontantCadeaux.Name = "vPanelMontantCadeaux";
            this.vPanelMontantCadeaux.Size = new System.Drawing.Size(298, 27);
            this.vPanelMontantCadeaux.TabIndex = 22;
            this.vToolTip.SetToolTip(this.vPanelMontantCadeaux, "");
            // 
            // avRControlNumeriqueMontantCadeaux
            // 
            this.avRControlNumeriqueMontantCadeaux.Donnee = ((object)(0d));
            this.avRControlNumeriqueMontantCadeaux.Location = new System.Drawing.Point(183, 3);
            this.avRControlNumeriqueMontantCadeaux.Name = "avRControlNumeriqueMontantCadeaux";
            this.avRControlNumeriqueMontantCadeaux.SelectionLength = 0;
            this.avRControlNumeriqueMontantCadeaux.SelectionStart = 0;
            this.avRControlNumeriqueMontantCadeaux.Size = new System.Drawing.Size(113, 20);
            this.avRControlNumeriqueMontantCadeaux.TabIndex = 18;
            this.avRControlNumeriqueMontantCadeaux.TailleMin = 20;
            this.vToolTip.SetToolTip(this.avRControlNumeriqueMontantCadeaux, "");
            this.avRControlNumeriqueMontantCadeaux.Value = 0;
            this.avRControlNumeriqueMontantCadeaux.Visible = false;
            // 
            // vCheckBoxMontantCadeaux
            // 
            this.vCheckBoxMontantCadeaux.AutoSize = true;
            this.vCheckBoxMontantCadeaux.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxMontantCadeaux.ImageFromIconPack = null;
            this.vCheckBoxMontantCadeaux.Location = new System.Drawing.Point(3, 3);
            this.vCheckBoxMontantCadeaux.Name = "vCheckBoxMontantCadeaux";
            this.vCheckBoxMontantCadeaux.Size = new System.Drawing.Size(143, 17);
            this.vCheckBoxMontantCadeaux.TabIndex = 17;
            this.vCheckBoxMontantCadeaux.Text = "Carte : Montant cadeaux";
            this.vToolTip.SetToolTip(this.vCheckBoxMontantCadeaux, "");
            this.vCheckBoxMontantCadeaux.UseVisualStyleBackColor = true;
            this.vCheckBoxMontantCadeaux.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // vPanelFlow1
            // 
            this.vPanelFlow1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelFlow1.Controls.Add(this.avDateNull1);
            this.vPanelFlow1.Controls.Add(this.vCheckDateValidite);
            this.vPanelFlow1.ListPos = -1;
            this.vPanelFlow1.Location = new System.Drawing.Point(3, 300);
            this.vPanelFlow1.MinWidth = 1;
            this.vPanelFlow1.Name = "vPanelFlow1";
            this.vPanelFlow1.Size = new System.Drawing.Size(298, 27);
            this.vPanelFlow1.TabIndex = 23;
            this.vToolTip.SetToolTip(this.vPanelFlow1, "");
            // 
            // avDateNull1
            // 
            this.avDateNull1.BackColor = System.Drawing.SystemColors.Control;
            this.avDateNull1.IsUsed = false;
            this.avDateNull1.Location = new System.Drawing.Point(183, 3);
            this.avDateNull1.MinimumSize = new System.Drawing.Size(0, 22);
            this.avDateNull1.Name = "avDateNull1";
            this.avDateNull1.Size = new System.Drawing.Size(115, 22);
            this.avDateNull1.TabIndex = 18;
            this.vToolTip.SetToolTip(this.avDateNull1, "");
            // 
            // vCheckDateValidite
            // 
            this.vCheckDateValidite.AutoSize = true;
            this.vCheckDateValidite.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckDateValidite.ImageFromIconPack = null;
            this.vCheckDateValidite.Location = new System.Drawing.Point(3, 3);
            this.vCheckDateValidite.Name = "vCheckDateValidite";
            this.vCheckDateValidite.Size = new System.Drawing.Size(134, 17);
            this.vCheckDateValidite.TabIndex = 17;
            this.vCheckDateValidite.Text = "Carte : Date de validité";
            this.vToolTip.SetToolTip(this.vCheckDateValidite, "");
            this.vCheckDateValidite.UseVisualStyleBackColor = true;
            // 
            // vPanelFlow2
            // 
            this.vPanelFlow2.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelFlow2.Controls.Add(this.avCptBonus);
            this.vPanelFlow2.Controls.Add(this.vCheckBonus);
            this.vPanelFlow2.ListPos = -1;
            this.vPanelFlow2.Location = new System.Drawing.Point(307, 300);
            this.vPanelFlow2.MinWidth = 1;
            this.vPanelFlow2.Name = "vPanelFlow2";
            this.vPanelFlow2.Size = new System.Drawing.Size(298, 27);
            this.vPanelFlow2.TabIndex = 23;
            this.vToolTip.SetToolTip(this.vPanelFlow2, "");
            // 
            // vCheckBonus
            // 
            this.vCheckBonus.AutoSize = true;
            this.vCheckBonus.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBonus.ImageFromIconPack = null;
            this.vCheckBonus.Location = new System.Drawing.Point(3, 6);
            this.vCheckBonus.Name = "vCheckBonus";
            this.vCheckBonus.Size = new System.Drawing.Size(138, 17);
            this.vCheckBonus.TabIndex = 17;
            this.vCheckBonus.Text = "Carte : Compteur Bonus";
            this.vToolTip.SetToolTip(this.vCheckBonus, "");
            this.vCheckBonus.UseVisualStyleBackColor = true;
            this.vCheckBonus.CheckedChanged += new System.EventHandler(this.vCheckCollection_CheckedChanged);
            // 
            // avCptBonus
            // 
            this.avCptBonus.Donnee = ((object)(0d));
            this.avCptBonus.Location = new System.Drawing.Point(183, 3);
            this.avCptBonus.Name = "avCptBonus";
            this.avCptBonus.SelectionLength = 0;
            this.avCptBonus.SelectionStart = 0;
            this.avCptBonus.Size = new System.Drawing.Size(113, 20);
            this.avCptBonus.TabIndex = 18;
            this.avCptBonus.TailleMin = 20;
            this.vToolTip.SetToolTip(this.avCptBonus, "");
            this.avCptBonus.Value = 0;
            this.avCptBonus.Visible = false;
            // 
            // vPanelFlow3
            // 
            this.vPanelFlow3.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelFlow3.Controls.Add(this.avCarteIndex);
            this.vPanelFlow3.Controls.Add(this.vCheckCarteIndex);
            this.vPanelFlow3.ListPos = -1;
            this.vPanelFlow3.Location = new System.Drawing.Point(3, 333);
            this.vPanelFlow3.MinWidth = 1;
            this.vPanelFlow3.Name = "vPanelFlow3";
            this.vPanelFlow3.Size = new System.Drawing.Size(298, 27);
            this.vPanelFlow3.TabIndex = 24;
            this.vToolTip.SetToolTip(this.vPanelFlow3, "");
            // 
            // vCheckCarteIndex
            // 
            this.vCheckCarteIndex.AutoSize = true;
            this.vCheckCarteIndex.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckCarteIndex.ImageFromIconPack = null;
            this.vCheckCarteIndex.Location = new System.Drawing.Point(3, 6);
            this.vCheckCarteIndex.Name = "vCheckCarteIndex";
            this.vCheckCarteIndex.Size = new System.Drawing.Size(122, 17);
            this.vCheckCarteIndex.TabIndex = 17;
            this.vCheckCarteIndex.Text = "Carte : Niveau Carte";
            this.vToolTip.SetToolTip(this.vCheckCarteIndex, "");
            this.vCheckCarteIndex.UseVisualStyleBackColor = true;
            this.vCheckCarteIndex.CheckedChanged += new System.EventHandler(this.vCheckCarteIndex_CheckedChanged);
            // 
            // avCarteIndex
            // 
            this.avCarteIndex.Donnee = ((object)(0d));
            this.avCarteIndex.Location = new System.Drawing.Point(183, 3);
            this.avCarteIndex.Name = "avCarteIndex";
            this.avCarteIndex.SelectionLength = 0;
            this.avCarteIndex.SelectionStart = 0;
            this.avCarteIndex.Size = new System.Drawing.Size(113, 20);
            this.avCarteIndex.TabIndex = 18;
            this.avCarteIndex.TailleMin = 20;
            this.vToolTip.SetToolTip(this.avCarteIndex, "");
            this.avCarteIndex.Value = 0;
            this.avCarteIndex.Visible = false;
            // 
            // vTabPage2
            // 
            this.vTabPage2.Controls.Add(this.radioButton1);
            this.vTabPage2.Controls.Add(this.vLabel3);
            this.vTabPage2.Controls.Add(this.vCheckFD);
            this.vTabPage2.Controls.Add(this.vCheckAD);
            this.vTabPage2.Controls.Add(this.browseCliDiffusion1);
            this.vTabPage2.Location = new System.Drawing.Point(4, 22);
            this.vTabPage2.Name = "vTabPage2";
            this.vTabPage2.Size = new System.Drawing.Size(611, 381);
            this.vTabPage2.TabIndex = 1;
            this.vTabPage2.Text = "Listes de diffusion";
            this.vToolTip.SetToolTip(this.vTabPage2, "");
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Enabled = false;
            this.radioButton1.Location = new System.Drawing.Point(30, 57);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(149, 17);
            this.radioButton1.TabIndex = 17;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Fixer les listes de diffusion ";
            this.vToolTip.SetToolTip(this.radioButton1, "");
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // vLabel3
            // 
            this.vLabel3.AutoSize = true;
            this.vLabel3.ColorFix = true;
            this.vLabel3.ForeColor = System.Drawing.Color.Red;
            this.vLabel3.Location = new System.Drawing.Point(6, 10);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(395, 13);
            this.vLabel3.TabIndex = 16;
            this.vLabel3.Text = "Attention : pour respecter le RGPD, vous devez avoir l\'accord explicite des client" +
    "s.";
            this.vToolTip.SetToolTip(this.vLabel3, "");
            // 
            // vCheckFD
            // 
            this.vCheckFD.AutoSize = true;
            this.vCheckFD.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckFD.ImageFromIconPack = null;
            this.vCheckFD.Location = new System.Drawing.Point(9, 35);
            this.vCheckFD.Name = "vCheckFD";
            this.vCheckFD.Size = new System.Drawing.Size(167, 17);
            this.vCheckFD.TabIndex = 15;
            this.vCheckFD.Text = "Modifier les listes de diffusions";
            this.vToolTip.SetToolTip(this.vCheckFD, "");
            this.vCheckFD.UseVisualStyleBackColor = true;
            this.vCheckFD.CheckedChanged += new System.EventHandler(this.vCheckFD_CheckedChanged);
            // 
            // vCheckAD
            // 
            this.vCheckAD.AutoSize = true;
            this.vCheckAD.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckAD.Enabled = false;
            this.vCheckAD.Location = new System.Drawing.Point(30, 80);
            this.vCheckAD.Name = "vCheckAD";
            this.vCheckAD.Size = new System.Drawing.Size(266, 17);
            this.vCheckAD.TabIndex = 14;
            this.vCheckAD.Text = "Ajouter une option de diffusion à la liste de diffusion";
            this.vToolTip.SetToolTip(this.vCheckAD, "");
            this.vCheckAD.UseVisualStyleBackColor = true;
            // 
            // browseCliDiffusion1
            // 
            this.browseCliDiffusion1.ActiveLecture = false;
            this.browseCliDiffusion1.ActiveSelection = false;
            this.browseCliDiffusion1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseCliDiffusion1.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.browseCliDiffusion1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseCliDiffusion1.BClone = null;
            this.browseCliDiffusion1.BCreer = null;
            this.browseCliDiffusion1.BModifier = null;
            this.browseCliDiffusion1.BSelect = null;
            this.browseCliDiffusion1.BSupprimer = null;
            this.browseCliDiffusion1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseCliDiffusion1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseCliDiffusion1.ColorGrille = System.Drawing.Color.LightGray;
            this.browseCliDiffusion1.ColorPreSelectFond = System.Drawing.Color.FromArgb(224, 238, 249);
            this.browseCliDiffusion1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseCliDiffusion1.ColorSelectFond = System.Drawing.Color.FromArgb(160, 208, 246);
            this.browseCliDiffusion1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseCliDiffusion1.Enabled = false;
            this.browseCliDiffusion1.FenetrePop = false;
            this.browseCliDiffusion1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseCliDiffusion1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseCliDiffusion1.Location = new System.Drawing.Point(9, 116);
            this.browseCliDiffusion1.Metro = false;
            this.browseCliDiffusion1.Name = "browseCliDiffusion1";
            this.browseCliDiffusion1.SelectNiveauTree = 0;
            this.browseCliDiffusion1.Size = new System.Drawing.Size(304, 230);
            this.browseCliDiffusion1.TabIndex = 13;
            this.browseCliDiffusion1.TailleHeader = 6;
            this.browseCliDiffusion1.Tailleligne = 4;
            this.browseCliDiffusion1.TailleSupHeader = 6;
            this.browseCliDiffusion1.Text = "browseCliDiffusion1";
            this.vToolTip.SetToolTip(this.browseCliDiffusion1, "");
            this.browseCliDiffusion1.TreeColumn = null;
            this.browseCliDiffusion1.TypeFormSaisie = "";
            // 
            // browseTarificationColumnHeader1
            // 
            this.browseTarificationColumnHeader1.AutoGt = true;
            this.browseTarificationColumnHeader1.ChampSQL = "libelle";
            this.browseTarificationColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseTarificationColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseTarificationColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseTarificationColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseTarificationColumnHeader1.IconPackImg = null;
            this.browseTarificationColumnHeader1.ImageIndex = 0;
            this.browseTarificationColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseTarificationColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseTarificationColumnHeader1.Text = "Libellé";
            this.browseTarificationColumnHeader1.Width = 300;
            // 
            // browseCrit3ColumnHeader1
            // 
            this.browseCrit3ColumnHeader1.AutoGt = true;
            this.browseCrit3ColumnHeader1.ChampSQL = "crit3";
            this.browseCrit3ColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseCrit3ColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseCrit3ColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseCrit3ColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseCrit3ColumnHeader1.IconPackImg = null;
            this.browseCrit3ColumnHeader1.ImageIndex = 0;
            this.browseCrit3ColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseCrit3ColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseCrit3ColumnHeader1.Text = "Critère";
            this.browseCrit3ColumnHeader1.Width = 300;
            // 
            // vLabel2
            // 
            this.vLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vLabel2.AutoSize = true;
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(9, 91);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(174, 13);
            this.vLabel2.TabIndex = 16;
            this.vLabel2.Text = "Sélectionner votre filtre de données";
            this.vToolTip.SetToolTip(this.vLabel2, "");
            // 
            // filtreBouton1
            // 
            this.filtreBouton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.filtreBouton1.BackColor = System.Drawing.SystemColors.Control;
            this.filtreBouton1.ButtonType = ExtractionWindow.FiltreBouton.FilterButtonType.Grid;
            this.filtreBouton1.FilterComponent = this.frontEndFilterComponent1;
            this.filtreBouton1.Location = new System.Drawing.Point(525, 71);
            this.filtreBouton1.Name = "filtreBouton1";
            this.filtreBouton1.Size = new System.Drawing.Size(97, 33);
            this.filtreBouton1.TabIndex = 17;
            this.vToolTip.SetToolTip(this.filtreBouton1, "");
            // 
            // frontEndFilterComponent1
            // 
            this.frontEndFilterComponent1.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.NO_INCLUDE;
            this.frontEndFilterComponent1.Name_OwnedFilter = "";
            this.frontEndFilterComponent1.No_OwnedFilter = "";
            this.frontEndFilterComponent1.XMLFilter = "";
            // 
            // vComboBoxOperateurCarte
            // 
            this.vComboBoxOperateurCarte.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.vComboBoxOperateurCarte.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxOperateurCarte.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxOperateurCarte.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxOperateurCarte.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxOperateurCarte.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxOperateurCarte.FormattingEnabled = true;
            this.vComboBoxOperateurCarte.Items.AddRange(new object[] {
            "=",
            "-",
            "+"});
            this.vComboBoxOperateurCarte.Location = new System.Drawing.Point(321, 3);
            this.vComboBoxOperateurCarte.Name = "vComboBoxOperateurCarte";
            this.vComboBoxOperateurCarte.Size = new System.Drawing.Size(67, 21);
            this.vComboBoxOperateurCarte.TabIndex = 19;
            this.vToolTip.SetToolTip(this.vComboBoxOperateurCarte, "");
            // 
            // vPanelOpeCarte
            // 
            this.vPanelOpeCarte.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vPanelOpeCarte.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelOpeCarte.Controls.Add(this.vLabelOperateurCarte);
            this.vPanelOpeCarte.Controls.Add(this.vComboBoxOperateurCarte);
            this.vPanelOpeCarte.Location = new System.Drawing.Point(25, 535);
            this.vPanelOpeCarte.Name = "vPanelOpeCarte";
            this.vPanelOpeCarte.Size = new System.Drawing.Size(391, 27);
            this.vPanelOpeCarte.TabIndex = 20;
            this.vToolTip.SetToolTip(this.vPanelOpeCarte, "");
            // 
            // vLabelOperateurCarte
            // 
            this.vLabelOperateurCarte.AutoSize = true;
            this.vLabelOperateurCarte.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelOperateurCarte.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelOperateurCarte.Location = new System.Drawing.Point(3, 6);
            this.vLabelOperateurCarte.Name = "vLabelOperateurCarte";
            this.vLabelOperateurCarte.Size = new System.Drawing.Size(253, 13);
            this.vLabelOperateurCarte.TabIndex = 20;
            this.vLabelOperateurCarte.Text = "Opérateur à appliquer sur les informations des cartes";
            this.vToolTip.SetToolTip(this.vLabelOperateurCarte, "");
            // 
            // ModificationMassif
            // 
            this.AcceptButton = this.vOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vAnnuler;
            this.ClientSize = new System.Drawing.Size(643, 575);
            this.Controls.Add(this.vPanelOpeCarte);
            this.Controls.Add(this.filtreBouton1);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vTabControl1);
            this.Controls.Add(this.vOk);
            this.Controls.Add(this.vAnnuler);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ModificationMassif";
            this.Text = "Modification massive des clients";
            this.vToolTip.SetToolTip(this, "");
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ModificationMassif_FormClosed);
            this.Load += new System.EventHandler(this.ModificationMassif_Load);
            this.vTabControl1.ResumeLayout(false);
            this.vTabPage1.ResumeLayout(false);
            this.vFlowLayoutPanel1.ResumeLayout(false);
            this.vPanelIdent.ResumeLayout(false);
            this.vPanelIdent.PerformLayout();
            this.vPanelCodePostal.ResumeLayout(false);
            this.vPanelCodePostal.PerformLayout();
            this.vPanelVille.ResumeLayout(false);
            this.vPanelVille.PerformLayout();
            this.vPanelPays.ResumeLayout(false);
            this.vPanelPays.PerformLayout();
            this.vPanelMagasin.ResumeLayout(false);
            this.vPanelMagasin.PerformLayout();
            this.vPanelTarification.ResumeLayout(false);
            this.vPanelTarification.PerformLayout();
            this.vPanelCrit1.ResumeLayout(false);
            this.vPanelCrit1.PerformLayout();
            this.vPanelCrit2.ResumeLayout(false);
            this.vPanelCrit2.PerformLayout();
            this.vPanelCrit3.ResumeLayout(false);
            this.vPanelCrit3.PerformLayout();
            this.vPanelDateAnniv2.ResumeLayout(false);
            this.vPanelDateAnniv2.PerformLayout();
            this.vPanelDateAnniv3.ResumeLayout(false);
            this.vPanelDateAnniv3.PerformLayout();
            this.vPanelMDP.ResumeLayout(false);
            this.vPanelMDP.PerformLayout();
            this.vPanelTypeCarte.ResumeLayout(false);
            this.vPanelTypeCarte.PerformLayout();
            this.vPanelNArt.ResumeLayout(false);
            this.vPanelNArt.PerformLayout();
            this.vPanelNPoint.ResumeLayout(false);
            this.vPanelNPoint.PerformLayout();
            this.vPanelNPassages.ResumeLayout(false);
            this.vPanelNPassages.PerformLayout();
            this.vPanelTotalVente.ResumeLayout(false);
            this.vPanelTotalVente.PerformLayout();
            this.vPanelMontantCadeaux.ResumeLayout(false);
            this.vPanelMontantCadeaux.PerformLayout();
            this.vPanelFlow1.ResumeLayout(false);
            this.vPanelFlow1.PerformLayout();
            this.vPanelFlow2.ResumeLayout(false);
            this.vPanelFlow2.PerformLayout();
            this.vPanelFlow3.ResumeLayout(false);
            this.vPanelFlow3.PerformLayout();
            this.vTabPage2.ResumeLayout(false);
            this.vTabPage2.PerformLayout();
            this.vPanelOpeCarte.ResumeLayout(false);
            this.vPanelOpeCarte.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AvTextBox.AvRecherche avRechIdentifiant;
        private VegaControl.Templates.VButtonTemplate vAnnuler;
        private VegaControl.Templates.VButtonTemplate vOk;
        private VCheckBox vCheckIdent;
        private VTabControl vTabControl1;
        private VTabPage vTabPage1;
        private VFlowLayoutPanel vFlowLayoutPanel1;
        private VPanelFlow vPanelIdent;
        private VPanelFlow vPanelCrit3;
        private VCheckBox vCheckCrit3;
        private AvRecherche avRechCrit3;
        private VPanelFlow vPanelCodePostal;
        private VCheckBox vCheckCodePostal;
        private AvRecherche avRechCodePostal;
        private VPanelFlow vPanelTypeCarte;
        private VCheckBox vCheckTypeCarte;
        private AvRecherche avRechTypeCarte;
        private VPanelFlow vPanelVille;
        private VCheckBox vCheckVilles;
        private AvRecherche avRechVille;
        private VPanelFlow vPanelMagasin;
        private VCheckBox vCheckMagasin;
        private AvRecherche avRechMagasin;
        private VPanelFlow vPanelCrit1;
        private VCheckBox vCheckCrit1;
        private AvRecherche avRechCrit1;
        private VPanelFlow vPanelCrit2;
        private VCheckBox vCheckCrit2;
        private AvRecherche avRechCrit2;
        private VPanelFlow vPanelTarification;
        private VCheckBox vCheckTarification;
        private VLabel vLabel1;
        private VSeparator vSeparator1;
        private VLabel vLabel2;
        public ExtractionWindow.FiltreBouton filtreBouton1;
        private ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent1;
        private Browse.BrowseColumnHeader browseMagasinsColumnHeader1;
        private Browse.BrowseColumnHeader browseMagasinsColumnHeader2;
        private Browse.BrowseColumnHeader browseIdentColumnHeader1;
        private Browse.BrowseColumnHeader browseCPColumnHeader1;
        private Browse.BrowseColumnHeader browseCPColumnHeader2;
        private Browse.BrowseColumnHeader browseTarificationColumnHeader1;
        private Browse.BrowseColumnHeader browseTypeCarteColumnHeader1;
        private Browse.BrowseColumnHeader browseCrit1ColumnHeader1;
        private Browse.BrowseColumnHeader browseCrit2ColumnHeader1;
        private Browse.BrowseColumnHeader browseCrit3ColumnHeader1;
        private Browse.BrowseColumnHeader browsePaysColumnHeader1;
        private VPanelFlow vPanelPays;
        private VCheckBox vCheckBoxPays;
        private AvRecherche avRecherchePays;
        private VDateTimePicker vDateTimeDateAnniv2;
        private VPanelFlow vPanelDateAnniv2;
        private VCheckBox vCheckBoxDateAnniv2;
        private VPanelFlow vPanelDateAnniv3;
        private VCheckBox vCheckBoxDateAnniv3;
        private VDateTimePicker vDateTimeDateAnniv3;
        private VPanelFlow vPanelMDP;
        private VCheckBox vCheckBoxMDP;
        private VPanelFlow vPanelNArt;
        private VCheckBox vCheckBoxNArt;
        private AvRControlNumerique avRControlNumeriqueNArt;
        private VPanelFlow vPanelNPoint;
        private VComboBox vComboBoxOperateurCarte;
        private AvRControlNumerique avRControlNumeriqueNPoints;
        private VCheckBox vCheckBoxNPoint;
        private VPanel vPanelOpeCarte;
        private VLabel vLabelOperateurCarte;
        private VPanelFlow vPanelNPassages;
        private AvRControlNumerique avRControlNumeriqueNPassage;
        private VCheckBox vCheckBoxNPassage;
        private VPanelFlow vPanelTotalVente;
        private AvRControlNumerique avRControlNumeriqueTotalVente;
        private VCheckBox vCheckBoxTotalVente;
        private VPanelFlow vPanelMontantCadeaux;
        private AvRControlNumerique avRControlNumeriqueMontantCadeaux;
        private VCheckBox vCheckBoxMontantCadeaux;
        private VPanelFlow vPanelFlow1;
        private VCheckBox vCheckDateValidite;
        private ObnoTor.AvDateNull avDateNull1;
        private VPanelFlow vPanelFlow2;
        private AvRControlNumerique avCptBonus;
        private VCheckBox vCheckBonus;
        private VTabPage vTabPage2;
        private VCheckBox vCheckFD;
        private VRadioButton vCheckAD;
        private BrowseCliDiffusion browseCliDiffusion1;
        private VLabel vLabel3;
        private VRadioButton radioButton1;
        private VPanelFlow vPanelFlow3;
        private AvRControlNumerique avCarteIndex;
        private VCheckBox vCheckCarteIndex;
    }
}

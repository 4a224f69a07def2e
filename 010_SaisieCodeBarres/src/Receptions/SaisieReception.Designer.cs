namespace SaisieCodeBarres.Receptions
{
    partial class SaisieReception
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaisieReception));
            CompareX compareX1 = new CompareX();
            this.vSeparator1 = new VegaControl.VSeparator();
            this.fileSchemaCode = new LienSGBDM.UIs.FileSchema(this.components);
            this.fileRecCode = new LienSGBDM.UIs.FileSchema(this.components);
            this.vButtonBrowseModif = new VegaControl.Templates.VButtonTemplate();
            this.vButtonBrowseDel = new VegaControl.Templates.VButtonTemplate();
            this.browseCb = new Browse.BrowseForceTri();
            this.bColCode = new Browse.BrowseColumnHeader();
            this.bColQteD = new Browse.BrowseColumnHeader();
            this.bColPA = new Browse.BrowseColumnHeader();
            this.bColPV = new Browse.BrowseColumnHeader();
            this.bColCodeModele = new Browse.BrowseColumnHeader();
            this.bColLibModele = new Browse.BrowseColumnHeader();
            this.bColLibCritere = new Browse.BrowseColumnHeader();
            this.bColTaille = new Browse.BrowseColumnHeader();
            this.bColMarque = new Browse.BrowseColumnHeader();
            this.bColRFS = new Browse.BrowseColumnHeader();
            this.bColCat1 = new Browse.BrowseColumnHeader();
            this.bColCat2 = new Browse.BrowseColumnHeader();
            this.bColCat3 = new Browse.BrowseColumnHeader();
            this.bColCat4 = new Browse.BrowseColumnHeader();
            this.bCodeRef = new Browse.BrowseColumnHeader();
            this.vRetractGroup21 = new VegaControl.VRetractGroup2();
            this.vPanelEnteteFields = new VegaControl.VPanel();
            this.vComboBoxTypeRec = new VegaControl.AvComboBoxEnum();
            this.vLabelDate = new VegaControl.VLabel();
            this.vLabelLib = new VegaControl.VLabel();
            this.vLabelType = new VegaControl.VLabel();
            this.avDate = new ObnoTor.AvDate();
            this.vLabelColl = new VegaControl.VLabel();
            this.schemaTextBoxLib = new LienSGBDM.UIs.SchemaTextBox();
            this.fileEntRecBar = new LienSGBDM.UIs.FileSchema(this.components);
            this.schemaNumUpDownCoef = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.AvRechFileCollection = new AvTextBox.AvRechFile();
            this.vLabelMag = new VegaControl.VLabel();
            this.vLabelCoef = new VegaControl.VLabel();
            this.AvRechFileMagasin = new AvTextBox.AvRechFile();
            this.vButtonEntModif = new VegaControl.VButton();
            this.vButtonEntSave = new VegaControl.VButton();
            this.vPanelSaisieCB = new VegaControl.VPanel();
            this.vTabControl1 = new VegaControl.VTabControl();
            this.vTabSaisie = new VegaControl.VTabPage();
            this.vTabControl = new VegaControl.VTabPage();
            this.compare1 = new Compare();
            this.vGroupBoxNewCB = new VegaControl.VGroupBox();
            this.vbVerrouPv = new AvControl.VBVerrouNext();
            this.schemaNumUpDownPV = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vbVerrouPA = new AvControl.VBVerrouNext();
            this.schemaNumUpDownPA = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.controlCodeBarres = new LectureCodeBarres.ControlCode();
            this.vCheckBoxQteAuto = new VegaControl.VCheckBox();
            this.schemaNumSaisieQte = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabelQte = new VegaControl.VLabel();
            this.vLabelCB = new VegaControl.VLabel();
            this.vButtonFermer = new VegaControl.Templates.VButtonTemplate();
            this.vPanelMain = new VegaControl.VPanel();
            this.vRetractGroup21.vPanelContainer.SuspendLayout();
            this.vRetractGroup21.SuspendLayout();
            this.vPanelEnteteFields.SuspendLayout();
            this.vPanelSaisieCB.SuspendLayout();
            this.vTabControl1.SuspendLayout();
            this.vTabSaisie.SuspendLayout();
            this.vTabControl.SuspendLayout();
            this.vGroupBoxNewCB.SuspendLayout();
            this.vPanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vSeparator1.Location = new System.Drawing.Point(0, 139);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(754, 10);
            this.vSeparator1.TabIndex = 1;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // fileSchemaCode
            // 
            this.fileSchemaCode.Table = "code";
            // 
            // fileRecCode
            // 
            this.fileRecCode.Table = "reccode";
            // 
            // vButtonBrowseModif
            // 
            this.vButtonBrowseModif.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Modifier;
            this.vButtonBrowseModif.Location = new System.Drawing.Point(0, 122);
            this.vButtonBrowseModif.Name = "vButtonBrowseModif";
            this.vButtonBrowseModif.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vButtonBrowseModif, "Modifie l'enregistrement actuellement sélectionné");
            this.vButtonBrowseModif.UseVisualStyleBackColor = true;
            // 
            // vButtonBrowseDel
            // 
            this.vButtonBrowseDel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Supprimer;
            this.vButtonBrowseDel.Location = new System.Drawing.Point(81, 122);
            this.vButtonBrowseDel.Name = "vButtonBrowseDel";
            this.vButtonBrowseDel.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vButtonBrowseDel, "Supprime l'enregistrement actuellement sélectionné");
            this.vButtonBrowseDel.UseVisualStyleBackColor = true;
            // 
            // browseCb
            // 
            this.browseCb.ActiveLecture = false;
            this.browseCb.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseCb.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseCb.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseCb.BClone = null;
            this.browseCb.BCreer = null;
            this.browseCb.BLien = null;
            this.browseCb.BModifier = this.vButtonBrowseModif;
            this.browseCb.BSelect = null;
            this.browseCb.BSupprimer = this.vButtonBrowseDel;
            this.browseCb.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseCb.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseCb.ColorGrille = System.Drawing.Color.LightGray;
            this.browseCb.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseCb.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseCb.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseCb.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseCb.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColCode,
            this.bColQteD,
            this.bColPA,
            this.bColPV,
            this.bColCodeModele,
            this.bColLibModele,
            this.bColLibCritere,
            this.bColTaille,
            this.bColMarque,
            this.bColRFS,
            this.bColCat1,
            this.bColCat2,
            this.bColCat3,
            this.bColCat4,
            this.bCodeRef});
            this.browseCb.DesActiveFiltre = true;
            this.browseCb.FenetrePop = false;
            this.browseCb.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseCb.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseCb.GuidBrowse = "{C95C0DB4-2F83-4E96-A61E-533B19DA82D7}";
            this.browseCb.LigneTotal = true;
            this.browseCb.LinkedTabForms = null;
            this.browseCb.Location = new System.Drawing.Point(0, 0);
            this.browseCb.Metro = false;
            this.browseCb.MultiSelect = true;
            this.browseCb.Name = "browseCb";
            this.browseCb.SelectNiveauTree = 0;
            this.browseCb.SelectParClickDroit = true;
            this.browseCb.Size = new System.Drawing.Size(651, 116);
            this.browseCb.SqlAddOrder = "r.no_reccode";
            this.browseCb.SqlAddTable = resources.GetString("browseCb.SqlAddTable");
            this.browseCb.SqlChampDeReference = "r.no_reccode";
            this.browseCb.SQLLien = "";
            this.browseCb.SupportLocalization = false;
            this.browseCb.TabIndex = 0;
            this.browseCb.TailleHeader = 20;
            this.browseCb.Tailleligne = 18;
            this.browseCb.TailleSupHeader = 20;
            this.browseCb.Text = "browseCb";
            this.vToolTip.SetToolTip(this.browseCb, "");
            this.browseCb.TreeColumn = null;
            this.browseCb.TypeFormSaisie = "";
            this.browseCb.EventModification += new Listes.EventData(this.browseCb_EventModification);
            this.browseCb.EventSuppression += new Listes.EventData(this.browseCb_EventSuppression);
            this.browseCb.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseCb_SelectedIndexChanged);
            // 
            // bColCode
            // 
            this.bColCode.AutoGt = true;
            this.bColCode.ChampSQL = "r.code";
            this.bColCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCode.ColForeColor = System.Drawing.Color.Black;
            this.bColCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCode.FormatChamp = DalvaFen.ColumnCasing.Upper;
            this.bColCode.IconPackImg = null;
            this.bColCode.ListView = this.browseCb;
            this.bColCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCode.Text = "Codes barres";
            this.bColCode.Width = 100;
            // 
            // bColQteD
            // 
            this.bColQteD.AutoGt = true;
            this.bColQteD.AutoTotal = true;
            this.bColQteD.ChampSQL = "r.qte_d";
            this.bColQteD.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bColQteD.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColQteD.ColForeColor = System.Drawing.Color.Black;
            this.bColQteD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColQteD.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColQteD.FormatChamp = DalvaFen.ColumnCasing.Integer;
            this.bColQteD.IconPackImg = null;
            this.bColQteD.ListView = this.browseCb;
            this.bColQteD.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColQteD.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColQteD.Text = "Quantité";
            this.bColQteD.Width = 60;
            // 
            // bColPA
            // 
            this.bColPA.AutoGt = true;
            this.bColPA.ChampSQL = "r.pa";
            this.bColPA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColPA.ColForeColor = System.Drawing.Color.Black;
            this.bColPA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColPA.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColPA.FormatChamp = DalvaFen.ColumnCasing.Decimal;
            this.bColPA.IconPackImg = null;
            this.bColPA.ListView = this.browseCb;
            this.bColPA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColPA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColPA.Text = "Prix d'achat";
            this.bColPA.Width = 60;
            // 
            // bColPV
            // 
            this.bColPV.AutoGt = true;
            this.bColPV.ChampSQL = "r.PV";
            this.bColPV.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColPV.ColForeColor = System.Drawing.Color.Black;
            this.bColPV.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColPV.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColPV.FormatChamp = DalvaFen.ColumnCasing.Decimal;
            this.bColPV.IconPackImg = null;
            this.bColPV.ListView = this.browseCb;
            this.bColPV.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColPV.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColPV.Text = "Prix de vente";
            this.bColPV.Width = 60;
            // 
            // bColCodeModele
            // 
            this.bColCodeModele.AutoGt = true;
            this.bColCodeModele.ChampSQL = "mod.code_modele";
            this.bColCodeModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCodeModele.ColForeColor = System.Drawing.Color.Black;
            this.bColCodeModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCodeModele.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCodeModele.IconPackImg = null;
            this.bColCodeModele.ListView = this.browseCb;
            this.bColCodeModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCodeModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCodeModele.Text = "Code modèle";
            this.bColCodeModele.Width = 70;
            // 
            // bColLibModele
            // 
            this.bColLibModele.AutoGt = true;
            this.bColLibModele.ChampSQL = "mod.libelle";
            this.bColLibModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibModele.ColForeColor = System.Drawing.Color.Black;
            this.bColLibModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibModele.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColLibModele.IconPackImg = null;
            this.bColLibModele.ListView = this.browseCb;
            this.bColLibModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColLibModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibModele.Text = "Libellé modèle";
            this.bColLibModele.Width = 70;
            // 
            // bColLibCritere
            // 
            this.bColLibCritere.AutoGt = true;
            this.bColLibCritere.ChampSQL = "crit.libelle";
            this.bColLibCritere.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibCritere.ColForeColor = System.Drawing.Color.Black;
            this.bColLibCritere.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibCritere.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColLibCritere.IconPackImg = null;
            this.bColLibCritere.ListView = this.browseCb;
            this.bColLibCritere.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColLibCritere.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibCritere.Text = "Libellé critère";
            this.bColLibCritere.Width = 70;
            // 
            // bColTaille
            // 
            this.bColTaille.AutoGt = true;
            this.bColTaille.ChampSQL = "lt.libelle";
            this.bColTaille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColTaille.ColForeColor = System.Drawing.Color.Black;
            this.bColTaille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColTaille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColTaille.IconPackImg = null;
            this.bColTaille.ListView = this.browseCb;
            this.bColTaille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColTaille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColTaille.Text = "Taille";
            this.bColTaille.Width = 50;
            // 
            // bColMarque
            // 
            this.bColMarque.AutoGt = true;
            this.bColMarque.ChampSQL = "marq.nom";
            this.bColMarque.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMarque.ColForeColor = System.Drawing.Color.Black;
            this.bColMarque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMarque.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColMarque.IconPackImg = null;
            this.bColMarque.ListView = this.browseCb;
            this.bColMarque.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColMarque.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMarque.Text = "Marque";
            this.bColMarque.Width = 60;
            // 
            // bColRFS
            // 
            this.bColRFS.AutoGt = true;
            this.bColRFS.ChampSQL = "rfs.libelle";
            this.bColRFS.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColRFS.ColForeColor = System.Drawing.Color.Black;
            this.bColRFS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColRFS.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColRFS.IconPackImg = null;
            this.bColRFS.ListView = this.browseCb;
            this.bColRFS.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColRFS.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColRFS.Text = "Sous famille";
            this.bColRFS.Width = 60;
            // 
            // bColCat1
            // 
            this.bColCat1.AutoGt = true;
            this.bColCat1.ChampSQL = "c1.libelle";
            this.bColCat1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat1.ColForeColor = System.Drawing.Color.Black;
            this.bColCat1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCat1.IconPackImg = null;
            this.bColCat1.ListView = this.browseCb;
            this.bColCat1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCat1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat1.Text = "Catégorie 1";
            this.bColCat1.Width = 60;
            // 
            // bColCat2
            // 
            this.bColCat2.AutoGt = true;
            this.bColCat2.ChampSQL = "c2.libelle";
            this.bColCat2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat2.ColForeColor = System.Drawing.Color.Black;
            this.bColCat2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCat2.IconPackImg = null;
            this.bColCat2.ListView = this.browseCb;
            this.bColCat2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCat2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat2.Text = "Catégorie 2";
            this.bColCat2.Width = 60;
            // 
            // bColCat3
            // 
            this.bColCat3.AutoGt = true;
            this.bColCat3.ChampSQL = "c3.libelle";
            this.bColCat3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat3.ColForeColor = System.Drawing.Color.Black;
            this.bColCat3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCat3.IconPackImg = null;
            this.bColCat3.ListView = this.browseCb;
            this.bColCat3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCat3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat3.Text = "Catégorie 3";
            this.bColCat3.Width = 60;
            // 
            // bColCat4
            // 
            this.bColCat4.AutoGt = true;
            this.bColCat4.ChampSQL = "c4.libelle";
            this.bColCat4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat4.ColForeColor = System.Drawing.Color.Black;
            this.bColCat4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCat4.IconPackImg = null;
            this.bColCat4.ListView = this.browseCb;
            this.bColCat4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCat4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat4.Text = "Catégorie 4";
            this.bColCat4.Width = 60;
            // 
            // bCodeRef
            // 
            this.bCodeRef.AutoGt = true;
            this.bCodeRef.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCodeRef.ColForeColor = System.Drawing.Color.Black;
            this.bCodeRef.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCodeRef.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCodeRef.IconPackImg = null;
            this.bCodeRef.ListView = this.browseCb;
            this.bCodeRef.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCodeRef.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // vRetractGroup21
            // 
            this.vRetractGroup21.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractGroup21.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.Dock = System.Windows.Forms.DockStyle.Top;
            this.vRetractGroup21.Location = new System.Drawing.Point(0, 0);
            this.vRetractGroup21.MinimumSize = new System.Drawing.Size(1, 1);
            this.vRetractGroup21.Name = "vRetractGroup21";
            this.vRetractGroup21.Size = new System.Drawing.Size(754, 139);
            this.vRetractGroup21.TabIndex = 0;
            this.vRetractGroup21.Title = "Entête de la saisie";
            this.vToolTip.SetToolTip(this.vRetractGroup21, "");
            // 
            // vRetractGroup21.vPanelContainer
            // 
            this.vRetractGroup21.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vPanelEnteteFields);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vButtonEntModif);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vButtonEntSave);
            this.vRetractGroup21.vPanelContainer.Location = new System.Drawing.Point(18, 21);
            this.vRetractGroup21.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractGroup21.vPanelContainer.Size = new System.Drawing.Size(534, 118);
            this.vRetractGroup21.vPanelContainer.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vRetractGroup21.vPanelContainer, "");
            // 
            // vPanelEnteteFields
            // 
            this.vPanelEnteteFields.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelEnteteFields.Controls.Add(this.vComboBoxTypeRec);
            this.vPanelEnteteFields.Controls.Add(this.vLabelDate);
            this.vPanelEnteteFields.Controls.Add(this.vLabelLib);
            this.vPanelEnteteFields.Controls.Add(this.vLabelType);
            this.vPanelEnteteFields.Controls.Add(this.avDate);
            this.vPanelEnteteFields.Controls.Add(this.vLabelColl);
            this.vPanelEnteteFields.Controls.Add(this.schemaTextBoxLib);
            this.vPanelEnteteFields.Controls.Add(this.schemaNumUpDownCoef);
            this.vPanelEnteteFields.Controls.Add(this.AvRechFileCollection);
            this.vPanelEnteteFields.Controls.Add(this.vLabelMag);
            this.vPanelEnteteFields.Controls.Add(this.vLabelCoef);
            this.vPanelEnteteFields.Controls.Add(this.AvRechFileMagasin);
            this.vPanelEnteteFields.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanelEnteteFields.Enabled = false;
            this.vPanelEnteteFields.Location = new System.Drawing.Point(0, 0);
            this.vPanelEnteteFields.Name = "vPanelEnteteFields";
            this.vPanelEnteteFields.Size = new System.Drawing.Size(534, 85);
            this.vPanelEnteteFields.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vPanelEnteteFields, "");
            // 
            // vComboBoxTypeRec
            // 
            this.vComboBoxTypeRec.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBoxTypeRec.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxTypeRec.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxTypeRec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxTypeRec.DropDownWidth = 196;
            this.vComboBoxTypeRec.Enabled = false;
            this.vComboBoxTypeRec.Enumeration = "DalvaFen.OpRec, DalvaFen";
            this.vComboBoxTypeRec.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeRec.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeRec.FormattingEnabled = true;
            this.vComboBoxTypeRec.Location = new System.Drawing.Point(0, 17);
            this.vComboBoxTypeRec.Name = "vComboBoxTypeRec";
            this.vComboBoxTypeRec.Size = new System.Drawing.Size(160, 21);
            this.vComboBoxTypeRec.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vComboBoxTypeRec, "");
            // 
            // vLabelDate
            // 
            this.vLabelDate.AutoSize = true;
            this.vLabelDate.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDate.Location = new System.Drawing.Point(181, 0);
            this.vLabelDate.Name = "vLabelDate";
            this.vLabelDate.Size = new System.Drawing.Size(30, 13);
            this.vLabelDate.TabIndex = 2;
            this.vLabelDate.Text = "&Date";
            this.vToolTip.SetToolTip(this.vLabelDate, "");
            // 
            // vLabelLib
            // 
            this.vLabelLib.AutoSize = true;
            this.vLabelLib.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelLib.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelLib.Location = new System.Drawing.Point(-3, 43);
            this.vLabelLib.Name = "vLabelLib";
            this.vLabelLib.Size = new System.Drawing.Size(37, 13);
            this.vLabelLib.TabIndex = 6;
            this.vLabelLib.Text = "&Libellé";
            this.vToolTip.SetToolTip(this.vLabelLib, "");
            // 
            // vLabelType
            // 
            this.vLabelType.AutoSize = true;
            this.vLabelType.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelType.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelType.Location = new System.Drawing.Point(-3, 0);
            this.vLabelType.Name = "vLabelType";
            this.vLabelType.Size = new System.Drawing.Size(31, 13);
            this.vLabelType.TabIndex = 0;
            this.vLabelType.Text = "&Type";
            this.vToolTip.SetToolTip(this.vLabelType, "");
            // 
            // avDate
            // 
            this.avDate.BackColor = System.Drawing.SystemColors.Control;
            this.avDate.DateMin = null;
            this.avDate.Location = new System.Drawing.Point(184, 17);
            this.avDate.Name = "avDate";
            this.avDate.Size = new System.Drawing.Size(160, 21);
            this.avDate.TabIndex = 3;
            this.vToolTip.SetToolTip(this.avDate, "");
            // 
            // vLabelColl
            // 
            this.vLabelColl.AutoSize = true;
            this.vLabelColl.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelColl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelColl.Location = new System.Drawing.Point(365, 0);
            this.vLabelColl.Name = "vLabelColl";
            this.vLabelColl.Size = new System.Drawing.Size(53, 13);
            this.vLabelColl.TabIndex = 4;
            this.vLabelColl.Text = "&Collection";
            this.vToolTip.SetToolTip(this.vLabelColl, "");
            // 
            // schemaTextBoxLib
            // 
            this.schemaTextBoxLib.Champs = "libelle";
            this.schemaTextBoxLib.FileSchema = this.fileEntRecBar;
            this.schemaTextBoxLib.ForceColor = false;
            this.schemaTextBoxLib.Location = new System.Drawing.Point(0, 60);
            this.schemaTextBoxLib.Name = "schemaTextBoxLib";
            this.schemaTextBoxLib.Size = new System.Drawing.Size(160, 20);
            this.schemaTextBoxLib.SupportTransparency = false;
            this.schemaTextBoxLib.TabIndex = 7;
            this.schemaTextBoxLib.TextInterieur = "";
            this.vToolTip.SetToolTip(this.schemaTextBoxLib, "");
            // 
            // fileEntRecBar
            // 
            this.fileEntRecBar.Table = "entrecbar";
            // 
            // schemaNumUpDownCoef
            // 
            this.schemaNumUpDownCoef.BackColor = System.Drawing.SystemColors.Window;
            this.schemaNumUpDownCoef.Champs = "coef_pa";
            this.schemaNumUpDownCoef.FileSchema = this.fileEntRecBar;
            this.schemaNumUpDownCoef.ForeColor = System.Drawing.SystemColors.WindowText;
            this.schemaNumUpDownCoef.Increment = new decimal(new int[] {
            1,
            0,
            0,
            327680});
            this.schemaNumUpDownCoef.Location = new System.Drawing.Point(368, 60);
            this.schemaNumUpDownCoef.Name = "schemaNumUpDownCoef";
            this.schemaNumUpDownCoef.Size = new System.Drawing.Size(83, 20);
            this.schemaNumUpDownCoef.TabIndex = 11;
            this.vToolTip.SetToolTip(this.schemaNumUpDownCoef, "");
            // 
            // AvRechFileCollection
            // 
            this.AvRechFileCollection.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileCollection.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileCollection.IgnoreRef = "";
            this.AvRechFileCollection.Location = new System.Drawing.Point(368, 17);
            this.AvRechFileCollection.MaxLength = 0;
            this.AvRechFileCollection.Name = "AvRechFileCollection";
            this.AvRechFileCollection.Size = new System.Drawing.Size(164, 21);
            this.AvRechFileCollection.TabIndex = 5;
            this.AvRechFileCollection.TableToUse = AvTextBox.AvRechFile.table.collection;
            this.vToolTip.SetToolTip(this.AvRechFileCollection, "");
            // 
            // vLabelMag
            // 
            this.vLabelMag.AutoSize = true;
            this.vLabelMag.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMag.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMag.Location = new System.Drawing.Point(181, 43);
            this.vLabelMag.Name = "vLabelMag";
            this.vLabelMag.Size = new System.Drawing.Size(47, 13);
            this.vLabelMag.TabIndex = 8;
            this.vLabelMag.Text = "Ma&gasin";
            this.vToolTip.SetToolTip(this.vLabelMag, "");
            // 
            // vLabelCoef
            // 
            this.vLabelCoef.AutoSize = true;
            this.vLabelCoef.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCoef.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCoef.Location = new System.Drawing.Point(365, 42);
            this.vLabelCoef.Name = "vLabelCoef";
            this.vLabelCoef.Size = new System.Drawing.Size(57, 13);
            this.vLabelCoef.TabIndex = 10;
            this.vLabelCoef.Text = "Coe&fficient";
            this.vToolTip.SetToolTip(this.vLabelCoef, "");
            // 
            // AvRechFileMagasin
            // 
            this.AvRechFileMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileMagasin.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileMagasin.IgnoreRef = "";
            this.AvRechFileMagasin.Location = new System.Drawing.Point(184, 60);
            this.AvRechFileMagasin.MaxLength = 0;
            this.AvRechFileMagasin.Name = "AvRechFileMagasin";
            this.AvRechFileMagasin.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileMagasin.TabIndex = 9;
            this.AvRechFileMagasin.TableToUse = AvTextBox.AvRechFile.table.magasin;
            this.vToolTip.SetToolTip(this.AvRechFileMagasin, "");
            // 
            // vButtonEntModif
            // 
            this.vButtonEntModif.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonEntModif.Enabled = false;
            this.vButtonEntModif.IconSize = 32;
            this.vButtonEntModif.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonEntModif.ImageFromIconPack = "Modifier";
            this.vButtonEntModif.Location = new System.Drawing.Point(331, 92);
            this.vButtonEntModif.MultiLineLabel = true;
            this.vButtonEntModif.Name = "vButtonEntModif";
            this.vButtonEntModif.Size = new System.Drawing.Size(108, 23);
            this.vButtonEntModif.TabIndex = 1;
            this.vButtonEntModif.Text = "M&odifier l'entête";
            this.vToolTip.SetToolTip(this.vButtonEntModif, "");
            this.vButtonEntModif.UseVisualStyleBackColor = true;
            this.vButtonEntModif.Click += new System.EventHandler(this.vButtonEntModif_Click);
            // 
            // vButtonEntSave
            // 
            this.vButtonEntSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonEntSave.Enabled = false;
            this.vButtonEntSave.IconSize = 32;
            this.vButtonEntSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonEntSave.ImageFromIconPack = "Ok";
            this.vButtonEntSave.Location = new System.Drawing.Point(445, 92);
            this.vButtonEntSave.MultiLineLabel = true;
            this.vButtonEntSave.Name = "vButtonEntSave";
            this.vButtonEntSave.Size = new System.Drawing.Size(87, 23);
            this.vButtonEntSave.TabIndex = 2;
            this.vButtonEntSave.Text = "&Enregistrer";
            this.vToolTip.SetToolTip(this.vButtonEntSave, "");
            this.vButtonEntSave.UseVisualStyleBackColor = true;
            this.vButtonEntSave.Click += new System.EventHandler(this.vButtonEntSave_Click);
            // 
            // vPanelSaisieCB
            // 
            this.vPanelSaisieCB.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelSaisieCB.Controls.Add(this.vTabControl1);
            this.vPanelSaisieCB.Controls.Add(this.vGroupBoxNewCB);
            this.vPanelSaisieCB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPanelSaisieCB.Location = new System.Drawing.Point(0, 149);
            this.vPanelSaisieCB.Name = "vPanelSaisieCB";
            this.vPanelSaisieCB.Size = new System.Drawing.Size(754, 246);
            this.vPanelSaisieCB.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vPanelSaisieCB, "");
            // 
            // vTabControl1
            // 
            this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControl1.Controls.Add(this.vTabSaisie);
            this.vTabControl1.Controls.Add(this.vTabControl);
            this.vTabControl1.Location = new System.Drawing.Point(0, 0);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(754, 171);
            this.vTabControl1.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vTabControl1, "");
            this.vTabControl1.SelectedIndexChanged += new System.EventHandler(this.vTabControl1_SelectedIndexChanged);
            // 
            // vTabSaisie
            // 
            this.vTabSaisie.Controls.Add(this.vButtonBrowseDel);
            this.vTabSaisie.Controls.Add(this.browseCb);
            this.vTabSaisie.Controls.Add(this.vButtonBrowseModif);
            this.vTabSaisie.Location = new System.Drawing.Point(4, 22);
            this.vTabSaisie.Name = "vTabSaisie";
            this.vTabSaisie.Size = new System.Drawing.Size(650, 145);
            this.vTabSaisie.TabIndex = 0;
            this.vTabSaisie.Text = "Codes barres déjà saisis";
            this.vToolTip.SetToolTip(this.vTabSaisie, "");
            // 
            // vTabControl
            // 
            this.vTabControl.Controls.Add(this.compare1);
            this.vTabControl.Location = new System.Drawing.Point(4, 22);
            this.vTabControl.Name = "vTabControl";
            this.vTabControl.Size = new System.Drawing.Size(746, 145);
            this.vTabControl.TabIndex = 1;
            this.vTabControl.Text = "Contrôle des bons";
            this.vToolTip.SetToolTip(this.vTabControl, "");
            // 
            // compare1
            // 
            this.compare1.BackColor = System.Drawing.SystemColors.Control;
            this.compare1.CompareX = compareX1;
            this.compare1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.compare1.Location = new System.Drawing.Point(0, 0);
            this.compare1.Name = "compare1";
            this.compare1.Size = new System.Drawing.Size(746, 145);
            this.compare1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.compare1, "");
            // 
            // vGroupBoxNewCB
            // 
            this.vGroupBoxNewCB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxNewCB.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxNewCB.Controls.Add(this.vbVerrouPv);
            this.vGroupBoxNewCB.Controls.Add(this.vbVerrouPA);
            this.vGroupBoxNewCB.Controls.Add(this.controlCodeBarres);
            this.vGroupBoxNewCB.Controls.Add(this.vCheckBoxQteAuto);
            this.vGroupBoxNewCB.Controls.Add(this.schemaNumSaisieQte);
            this.vGroupBoxNewCB.Controls.Add(this.vLabelQte);
            this.vGroupBoxNewCB.Controls.Add(this.schemaNumUpDownPA);
            this.vGroupBoxNewCB.Controls.Add(this.schemaNumUpDownPV);
            this.vGroupBoxNewCB.Controls.Add(this.vLabelCB);
            this.vGroupBoxNewCB.Location = new System.Drawing.Point(0, 169);
            this.vGroupBoxNewCB.Name = "vGroupBoxNewCB";
            this.vGroupBoxNewCB.Size = new System.Drawing.Size(754, 77);
            this.vGroupBoxNewCB.TabIndex = 0;
            this.vGroupBoxNewCB.TabStop = false;
            this.vGroupBoxNewCB.Text = "Nouveau code barres";
            this.vToolTip.SetToolTip(this.vGroupBoxNewCB, "");
            // 
            // vbVerrouPv
            // 
            this.vbVerrouPv.Appearance = System.Windows.Forms.Appearance.Button;
            this.vbVerrouPv.BackColor = System.Drawing.SystemColors.Control;
            this.vbVerrouPv.ControlVerrouille = this.schemaNumUpDownPV;
            this.vbVerrouPv.Droit = IOLicence.CSTRights.MODIF_PV_RECEPTION;
            this.vbVerrouPv.FlatAppearance.BorderSize = 0;
            this.vbVerrouPv.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
            this.vbVerrouPv.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.vbVerrouPv.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.vbVerrouPv.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.vbVerrouPv.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vbVerrouPv.ImageFromIconPack = null;
            this.vbVerrouPv.ImageIndex = 0;
            this.vbVerrouPv.Location = new System.Drawing.Point(233, 51);
            this.vbVerrouPv.Name = "vbVerrouPv";
            this.vbVerrouPv.Question = IOLicence.CSTRights.QUESTION_PV_RECEPTION;
            this.vbVerrouPv.Size = new System.Drawing.Size(102, 20);
            this.vbVerrouPv.TabIndex = 12;
            this.vbVerrouPv.TabStop = false;
            this.vbVerrouPv.Text = "Pri&x de vente";
            this.vbVerrouPv.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vToolTip.SetToolTip(this.vbVerrouPv, "");
            this.vbVerrouPv.UseVisualStyleBackColor = true;
            this.vbVerrouPv.CheckedChanged += new System.EventHandler(this.vbVerrouPv_CheckedChanged);
            // 
            // schemaNumUpDownPV
            // 
            this.schemaNumUpDownPV.BackColor = System.Drawing.SystemColors.Window;
            this.schemaNumUpDownPV.Champs = "pv";
            this.schemaNumUpDownPV.Enabled = false;
            this.schemaNumUpDownPV.FileSchema = this.fileRecCode;
            this.schemaNumUpDownPV.ForeColor = System.Drawing.SystemColors.WindowText;
            this.schemaNumUpDownPV.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.schemaNumUpDownPV.Location = new System.Drawing.Point(339, 51);
            this.schemaNumUpDownPV.Name = "schemaNumUpDownPV";
            this.schemaNumUpDownPV.Size = new System.Drawing.Size(58, 20);
            this.schemaNumUpDownPV.TabIndex = 9;
            this.vToolTip.SetToolTip(this.schemaNumUpDownPV, "");
            this.schemaNumUpDownPV.Validated += new System.EventHandler(this.schemaNumUpDownPV_Validated);
            // 
            // vbVerrouPA
            // 
            this.vbVerrouPA.Appearance = System.Windows.Forms.Appearance.Button;
            this.vbVerrouPA.BackColor = System.Drawing.SystemColors.Control;
            this.vbVerrouPA.ControlVerrouille = this.schemaNumUpDownPA;
            this.vbVerrouPA.Droit = IOLicence.CSTRights.MODIF_PA_RECEPTION;
            this.vbVerrouPA.FlatAppearance.BorderSize = 0;
            this.vbVerrouPA.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
            this.vbVerrouPA.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.vbVerrouPA.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.vbVerrouPA.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.vbVerrouPA.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vbVerrouPA.ImageFromIconPack = null;
            this.vbVerrouPA.ImageIndex = 0;
            this.vbVerrouPA.Location = new System.Drawing.Point(233, 25);
            this.vbVerrouPA.Name = "vbVerrouPA";
            this.vbVerrouPA.Question = IOLicence.CSTRights.QUESTION_PA_RECEPTION;
            this.vbVerrouPA.Size = new System.Drawing.Size(100, 20);
            this.vbVerrouPA.TabIndex = 11;
            this.vbVerrouPA.TabStop = false;
            this.vbVerrouPA.Text = "Prix d'ac&hat";
            this.vbVerrouPA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vToolTip.SetToolTip(this.vbVerrouPA, "");
            this.vbVerrouPA.UseVisualStyleBackColor = true;
            this.vbVerrouPA.CheckedChanged += new System.EventHandler(this.vbVerrouPA_CheckedChanged);
            // 
            // schemaNumUpDownPA
            // 
            this.schemaNumUpDownPA.BackColor = System.Drawing.SystemColors.Window;
            this.schemaNumUpDownPA.Champs = "pa";
            this.schemaNumUpDownPA.Enabled = false;
            this.schemaNumUpDownPA.FileSchema = this.fileRecCode;
            this.schemaNumUpDownPA.ForeColor = System.Drawing.SystemColors.WindowText;
            this.schemaNumUpDownPA.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.schemaNumUpDownPA.Location = new System.Drawing.Point(339, 25);
            this.schemaNumUpDownPA.Name = "schemaNumUpDownPA";
            this.schemaNumUpDownPA.Size = new System.Drawing.Size(58, 20);
            this.schemaNumUpDownPA.TabIndex = 6;
            this.vToolTip.SetToolTip(this.schemaNumUpDownPA, "");
            this.schemaNumUpDownPA.Validated += new System.EventHandler(this.schemaNumUpDownPA_Validated);
            // 
            // controlCodeBarres
            // 
            this.controlCodeBarres.Champs = "code";
            this.controlCodeBarres.FileSchema = this.fileSchemaCode;
            this.controlCodeBarres.ForceColor = false;
            this.controlCodeBarres.KeepDisplay = true;
            this.controlCodeBarres.Location = new System.Drawing.Point(76, 25);
            this.controlCodeBarres.Name = "controlCodeBarres";
            this.controlCodeBarres.Size = new System.Drawing.Size(151, 20);
            this.controlCodeBarres.SupportTransparency = false;
            this.controlCodeBarres.TabIndex = 1;
            this.controlCodeBarres.TextInterieur = "Rechercher par codes...";
            this.vToolTip.SetToolTip(this.controlCodeBarres, "");
            this.controlCodeBarres.TypeRecherche = LectureCodeBarres.TypeRecherche.ParCode;
            this.controlCodeBarres.EvRechercheTerminee += new System.EventHandler<piu_GestionStock.EventArgsSelect>(this.controlCodeBarres_EvRechercheTerminee);
            // 
            // vCheckBoxQteAuto
            // 
            this.vCheckBoxQteAuto.AutoSize = true;
            this.vCheckBoxQteAuto.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxQteAuto.Checked = true;
            this.vCheckBoxQteAuto.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckBoxQteAuto.ImageFromIconPack = null;
            this.vCheckBoxQteAuto.Location = new System.Drawing.Point(140, 54);
            this.vCheckBoxQteAuto.Name = "vCheckBoxQteAuto";
            this.vCheckBoxQteAuto.Size = new System.Drawing.Size(73, 17);
            this.vCheckBoxQteAuto.TabIndex = 4;
            this.vCheckBoxQteAuto.TabStop = false;
            this.vCheckBoxQteAuto.Text = "Qté. &auto.";
            this.vToolTip.SetToolTip(this.vCheckBoxQteAuto, "Cocher pour appliquer automatiquement une quantité au code barres");
            this.vCheckBoxQteAuto.UseVisualStyleBackColor = true;
            this.vCheckBoxQteAuto.CheckedChanged += new System.EventHandler(this.vChkBxAuto_CheckedChanged);
            // 
            // schemaNumSaisieQte
            // 
            this.schemaNumSaisieQte.BackColor = System.Drawing.SystemColors.Window;
            this.schemaNumSaisieQte.Champs = "qte_d";
            this.schemaNumSaisieQte.Enabled = false;
            this.schemaNumSaisieQte.FileSchema = this.fileRecCode;
            this.schemaNumSaisieQte.ForeColor = System.Drawing.SystemColors.WindowText;
            this.schemaNumSaisieQte.Location = new System.Drawing.Point(76, 51);
            this.schemaNumSaisieQte.Name = "schemaNumSaisieQte";
            this.schemaNumSaisieQte.Size = new System.Drawing.Size(58, 20);
            this.schemaNumSaisieQte.TabIndex = 3;
            this.vToolTip.SetToolTip(this.schemaNumSaisieQte, "");
            this.schemaNumSaisieQte.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.schemaNumSaisieQte.Validated += new System.EventHandler(this.schemaNumSaisieQte_Validated);
            // 
            // vLabelQte
            // 
            this.vLabelQte.AutoSize = true;
            this.vLabelQte.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelQte.Enabled = false;
            this.vLabelQte.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelQte.Location = new System.Drawing.Point(6, 55);
            this.vLabelQte.Name = "vLabelQte";
            this.vLabelQte.Size = new System.Drawing.Size(47, 13);
            this.vLabelQte.TabIndex = 2;
            this.vLabelQte.Text = "&Quantité";
            this.vToolTip.SetToolTip(this.vLabelQte, "");
            // 
            // vLabelCB
            // 
            this.vLabelCB.AutoSize = true;
            this.vLabelCB.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCB.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCB.Location = new System.Drawing.Point(6, 28);
            this.vLabelCB.Name = "vLabelCB";
            this.vLabelCB.Size = new System.Drawing.Size(64, 13);
            this.vLabelCB.TabIndex = 0;
            this.vLabelCB.Text = "Code &barres";
            this.vToolTip.SetToolTip(this.vLabelCB, "");
            // 
            // vButtonFermer
            // 
            this.vButtonFermer.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Fermer;
            this.vButtonFermer.Location = new System.Drawing.Point(691, 413);
            this.vButtonFermer.Name = "vButtonFermer";
            this.vButtonFermer.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vButtonFermer, "Ferme la fenêtre");
            this.vButtonFermer.UseVisualStyleBackColor = true;
            this.vButtonFermer.Click += new System.EventHandler(this.vButtonFermer_Click);
            // 
            // vPanelMain
            // 
            this.vPanelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vPanelMain.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelMain.Controls.Add(this.vPanelSaisieCB);
            this.vPanelMain.Controls.Add(this.vSeparator1);
            this.vPanelMain.Controls.Add(this.vRetractGroup21);
            this.vPanelMain.Location = new System.Drawing.Point(12, 12);
            this.vPanelMain.Name = "vPanelMain";
            this.vPanelMain.Size = new System.Drawing.Size(754, 395);
            this.vPanelMain.TabIndex = 4;
            this.vToolTip.SetToolTip(this.vPanelMain, "");
            // 
            // SaisieReception
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vButtonFermer;
            this.ClientSize = new System.Drawing.Size(771, 452);
            this.Controls.Add(this.vPanelMain);
            this.Controls.Add(this.vButtonFermer);
            this.MinimumSize = new System.Drawing.Size(787, 486);
            this.Name = "SaisieReception";
            this.Text = "Saisie des codes barres de réception";
            this.vToolTip.SetToolTip(this, "");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SaisieReception_FormClosing);
            this.vRetractGroup21.vPanelContainer.ResumeLayout(false);
            this.vRetractGroup21.ResumeLayout(false);
            this.vRetractGroup21.PerformLayout();
            this.vPanelEnteteFields.ResumeLayout(false);
            this.vPanelEnteteFields.PerformLayout();
            this.vPanelSaisieCB.ResumeLayout(false);
            this.vTabControl1.ResumeLayout(false);
            this.vTabSaisie.ResumeLayout(false);
            this.vTabControl.ResumeLayout(false);
            this.vGroupBoxNewCB.ResumeLayout(false);
            this.vGroupBoxNewCB.PerformLayout();
            this.vPanelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private VegaControl.VSeparator vSeparator1;
        private Browse.BrowseColumnHeader bColCode;
        private Browse.BrowseColumnHeader bColQteD;
        private Browse.BrowseColumnHeader bColPA;
        private Browse.BrowseColumnHeader bColPV;
        private VegaControl.VRetractGroup2 vRetractGroup21;
        private VegaControl.AvComboBoxEnum vComboBoxTypeRec;
        private ObnoTor.AvDate avDate;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxLib;
        private AvTextBox.AvRechFile AvRechFileCollection;
        private VegaControl.VLabel vLabelCoef;
        private AvTextBox.AvRechFile AvRechFileMagasin;
        private VegaControl.VLabel vLabelMag;
        private LienSGBDM.UIs.SchemaNumericUpDown schemaNumUpDownCoef;
        private VegaControl.VLabel vLabelColl;
        private VegaControl.VLabel vLabelType;
        private VegaControl.VLabel vLabelLib;
        private VegaControl.VLabel vLabelDate;
        private VegaControl.Templates.VButtonTemplate vButtonBrowseModif;
        private VegaControl.Templates.VButtonTemplate vButtonBrowseDel;
        private Browse.BrowseForceTri browseCb;
        private VegaControl.VPanel vPanelSaisieCB;
        private VegaControl.VButton vButtonEntSave;
        private VegaControl.VButton vButtonEntModif;
        private VegaControl.VPanel vPanelEnteteFields;
        private VegaControl.Templates.VButtonTemplate vButtonFermer;
        private LienSGBDM.UIs.FileSchema fileSchemaCode;
        private VegaControl.VPanel vPanelMain;
        private Browse.BrowseColumnHeader bColCodeModele;
        private Browse.BrowseColumnHeader bColLibModele;
        private Browse.BrowseColumnHeader bColLibCritere;
        private Browse.BrowseColumnHeader bColTaille;
        private Browse.BrowseColumnHeader bColMarque;
        private Browse.BrowseColumnHeader bColRFS;
        private Browse.BrowseColumnHeader bColCat1;
        private Browse.BrowseColumnHeader bColCat2;
        private Browse.BrowseColumnHeader bColCat3;
        private Browse.BrowseColumnHeader bColCat4;
        private LienSGBDM.UIs.FileSchema fileEntRecBar;
        private LienSGBDM.UIs.FileSchema fileRecCode;
        private VegaControl.VGroupBox vGroupBoxNewCB;
        private AvControl.VBVerrouNext vbVerrouPv;
        private AvControl.VBVerrouNext vbVerrouPA;
        private LectureCodeBarres.ControlCode controlCodeBarres;
        private VegaControl.VCheckBox vCheckBoxQteAuto;
        private LienSGBDM.UIs.SchemaNumericUpDown schemaNumSaisieQte;
        private VegaControl.VLabel vLabelQte;
        private LienSGBDM.UIs.SchemaNumericUpDown schemaNumUpDownPA;
        private LienSGBDM.UIs.SchemaNumericUpDown schemaNumUpDownPV;
        private VegaControl.VLabel vLabelCB;
        private Browse.BrowseColumnHeader bCodeRef;
        private VegaControl.VTabControl vTabControl1;
        private VegaControl.VTabPage vTabSaisie;
        private VegaControl.VTabPage vTabControl;
        private Compare compare1;
    }
}

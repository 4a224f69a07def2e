namespace SaisieCodeBarres.Inventaire
{
    partial class SaisieInventaire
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

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaisieInventaire));
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vGroupBoxNewCB = new VegaControl.VGroupBox();
            this.controlCodeBarres = new LectureCodeBarres.ControlCode();
            this.fileSchemaCode = new LienSGBDM.UIs.FileSchema(this.components);
            this.vCheckBoxQteAuto = new VegaControl.VCheckBox();
            this.schemaNumSaisieQte = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabelQte = new VegaControl.VLabel();
            this.vLabelCB = new VegaControl.VLabel();
            this.vButtonBrowseModif = new VegaControl.Templates.VButtonTemplate();
            this.vButtonBrowseDel = new VegaControl.Templates.VButtonTemplate();
            this.browseCb = new Browse.BrowseForceTri();
            this.bColCode = new Browse.BrowseColumnHeader();
            this.bColQteD = new Browse.BrowseColumnHeader();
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
            this.vGroupBoxListCB = new VegaControl.VGroupBox();
            this.vRetractGroup21 = new VegaControl.VRetractGroup2();
            this.vPanelEnteteFields = new VegaControl.VPanel();
            this.vLabelInv = new VegaControl.VLabel();
            this.AvRechFileInv = new AvTextBox.AvRechFile();
            this.vLabelDate = new VegaControl.VLabel();
            this.vLabelLib = new VegaControl.VLabel();
            this.avDate = new ObnoTor.AvDate();
            this.schemaTextBoxLib = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelMag = new VegaControl.VLabel();
            this.AvRechFileMagasin = new AvTextBox.AvRechFile();
            this.vButtonEntModif = new VegaControl.VButton();
            this.vButtonEntSave = new VegaControl.VButton();
            this.bColumnInvDate = new Browse.BrowseColumnHeader();
            this.bColumnInvLibelle = new Browse.BrowseColumnHeader();
            this.vPanelSaisieCB = new VegaControl.VPanel();
            this.vButtonFermer = new VegaControl.Templates.VButtonTemplate();
            this.vPanelMain = new VegaControl.VPanel();
            this.bCodeRef = new Browse.BrowseColumnHeader();
            this.vGroupBoxNewCB.SuspendLayout();
            this.vGroupBoxListCB.SuspendLayout();
            this.vRetractGroup21.vPanelContainer.SuspendLayout();
            this.vRetractGroup21.SuspendLayout();
            this.vPanelEnteteFields.SuspendLayout();
            this.vPanelSaisieCB.SuspendLayout();
            this.vPanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vSeparator1.Location = new System.Drawing.Point(0, 134);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(552, 10);
            this.vSeparator1.TabIndex = 1;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vGroupBoxNewCB
            // 
            this.vGroupBoxNewCB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxNewCB.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxNewCB.Controls.Add(this.controlCodeBarres);
            this.vGroupBoxNewCB.Controls.Add(this.vCheckBoxQteAuto);
            this.vGroupBoxNewCB.Controls.Add(this.schemaNumSaisieQte);
            this.vGroupBoxNewCB.Controls.Add(this.vLabelQte);
            this.vGroupBoxNewCB.Controls.Add(this.vLabelCB);
            this.vGroupBoxNewCB.Location = new System.Drawing.Point(0, 222);
            this.vGroupBoxNewCB.Name = "vGroupBoxNewCB";
            this.vGroupBoxNewCB.Size = new System.Drawing.Size(552, 52);
            this.vGroupBoxNewCB.TabIndex = 0;
            this.vGroupBoxNewCB.TabStop = false;
            this.vGroupBoxNewCB.Text = "Nouveau code barres";
            this.vToolTip.SetToolTip(this.vGroupBoxNewCB, "");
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
            this.controlCodeBarres.TypeRecherche = LectureCodeBarres.TypeRecherche.Article;
            this.controlCodeBarres.EvRechercheTerminee += new System.EventHandler<piu_GestionStock.EventArgsSelect>(this.controlCodeBarres_EvRechercheTerminee);
            // 
            // fileSchemaCode
            // 
            this.fileSchemaCode.Table = "invcode";
            // 
            // vCheckBoxQteAuto
            // 
            this.vCheckBoxQteAuto.AutoSize = true;
            this.vCheckBoxQteAuto.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxQteAuto.Checked = true;
            this.vCheckBoxQteAuto.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckBoxQteAuto.ImageFromIconPack = null;
            this.vCheckBoxQteAuto.Location = new System.Drawing.Point(378, 27);
            this.vCheckBoxQteAuto.Name = "vCheckBoxQteAuto";
            this.vCheckBoxQteAuto.Size = new System.Drawing.Size(73, 17);
            this.vCheckBoxQteAuto.TabIndex = 4;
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
            this.schemaNumSaisieQte.FileSchema = this.fileSchemaCode;
            this.schemaNumSaisieQte.ForeColor = System.Drawing.SystemColors.WindowText;
            this.schemaNumSaisieQte.Location = new System.Drawing.Point(314, 24);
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
            this.vLabelQte.Location = new System.Drawing.Point(261, 28);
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
            // vButtonBrowseModif
            // 
            this.vButtonBrowseModif.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.ModifierBrowse;
            this.vButtonBrowseModif.Location = new System.Drawing.Point(6, 187);
            this.vButtonBrowseModif.Name = "vButtonBrowseModif";
            this.vButtonBrowseModif.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vButtonBrowseModif, "Modifie l\'enregistrement actuellement sélectionné");
            this.vButtonBrowseModif.UseVisualStyleBackColor = true;
            // 
            // vButtonBrowseDel
            // 
            this.vButtonBrowseDel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.NetoyerBrowse;
            this.vButtonBrowseDel.Location = new System.Drawing.Point(87, 187);
            this.vButtonBrowseDel.Name = "vButtonBrowseDel";
            this.vButtonBrowseDel.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vButtonBrowseDel, "Supprime l\'enregistrement actuellement sélectionné");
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
            this.browseCb.Columns.AddRange(new Browse.BrowseColumnHeader[] {
            this.bColCode,
            this.bColQteD,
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
            this.browseCb.GuidBrowse = "{6424EFF9-CFF8-4814-A961-B2AA8CD1E9A8}";
            this.browseCb.LigneTotal = true;
            this.browseCb.LinkedTabForms = null;
            this.browseCb.Location = new System.Drawing.Point(9, 19);
            this.browseCb.Metro = false;
            this.browseCb.Name = "browseCb";
            this.browseCb.SelectNiveauTree = 0;
            this.browseCb.SelectParClickDroit = true;
            this.browseCb.Size = new System.Drawing.Size(537, 162);
            this.browseCb.SqlAddOrder = "i.no_invcode";
            this.browseCb.SqlAddTable = resources.GetString("browseCb.SqlAddTable");
            this.browseCb.SqlChampDeReference = "i.no_invcode";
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
            this.bColCode.ChampSQL = "i.code";
            this.bColCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCode.ColForeColor = System.Drawing.Color.Black;
            this.bColCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCode.FormatChamp = DalvaFen.ColumnCasing.ToupperAll;
            this.bColCode.IconPackImg = null;
            this.bColCode.ListView = this.browseCb;
            this.bColCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCode.Text = "Codes barres";
            this.bColCode.Width = 150;
            // 
            // bColQteD
            // 
            this.bColQteD.AutoGt = true;
            this.bColQteD.AutoTotal = true;
            this.bColQteD.ChampSQL = "i.qte_d";
            this.bColQteD.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bColQteD.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColQteD.ColForeColor = System.Drawing.Color.Black;
            this.bColQteD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColQteD.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColQteD.FormatChamp = DalvaFen.ColumnCasing.numeric;
            this.bColQteD.IconPackImg = null;
            this.bColQteD.ListView = this.browseCb;
            this.bColQteD.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColQteD.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColQteD.Text = "Quantité";
            this.bColQteD.Width = 60;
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
            // vGroupBoxListCB
            // 
            this.vGroupBoxListCB.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxListCB.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxListCB.Controls.Add(this.browseCb);
            this.vGroupBoxListCB.Controls.Add(this.vButtonBrowseDel);
            this.vGroupBoxListCB.Controls.Add(this.vButtonBrowseModif);
            this.vGroupBoxListCB.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxListCB.Name = "vGroupBoxListCB";
            this.vGroupBoxListCB.Size = new System.Drawing.Size(552, 216);
            this.vGroupBoxListCB.TabIndex = 1;
            this.vGroupBoxListCB.TabStop = false;
            this.vGroupBoxListCB.Text = "Codes barres déjà saisis";
            this.vToolTip.SetToolTip(this.vGroupBoxListCB, "");
            // 
            // vRetractGroup21
            // 
            this.vRetractGroup21.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractGroup21.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.Dock = System.Windows.Forms.DockStyle.Top;
            this.vRetractGroup21.Location = new System.Drawing.Point(0, 0);
            this.vRetractGroup21.MinimumSize = new System.Drawing.Size(1, 1);
            this.vRetractGroup21.Name = "vRetractGroup21";
            this.vRetractGroup21.Size = new System.Drawing.Size(552, 134);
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
            this.vRetractGroup21.vPanelContainer.Size = new System.Drawing.Size(534, 113);
            this.vRetractGroup21.vPanelContainer.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vRetractGroup21.vPanelContainer, "");
            // 
            // vPanelEnteteFields
            // 
            this.vPanelEnteteFields.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelEnteteFields.Controls.Add(this.vLabelInv);
            this.vPanelEnteteFields.Controls.Add(this.AvRechFileInv);
            this.vPanelEnteteFields.Controls.Add(this.vLabelDate);
            this.vPanelEnteteFields.Controls.Add(this.vLabelLib);
            this.vPanelEnteteFields.Controls.Add(this.avDate);
            this.vPanelEnteteFields.Controls.Add(this.schemaTextBoxLib);
            this.vPanelEnteteFields.Controls.Add(this.vLabelMag);
            this.vPanelEnteteFields.Controls.Add(this.AvRechFileMagasin);
            this.vPanelEnteteFields.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanelEnteteFields.Enabled = false;
            this.vPanelEnteteFields.Location = new System.Drawing.Point(0, 0);
            this.vPanelEnteteFields.Name = "vPanelEnteteFields";
            this.vPanelEnteteFields.Size = new System.Drawing.Size(534, 86);
            this.vPanelEnteteFields.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vPanelEnteteFields, "");
            // 
            // vLabelInv
            // 
            this.vLabelInv.AutoSize = true;
            this.vLabelInv.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelInv.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelInv.Location = new System.Drawing.Point(-3, 43);
            this.vLabelInv.Name = "vLabelInv";
            this.vLabelInv.Size = new System.Drawing.Size(54, 13);
            this.vLabelInv.TabIndex = 6;
            this.vLabelInv.Text = "&Inventaire";
            this.vToolTip.SetToolTip(this.vLabelInv, "");
            // 
            // AvRechFileInv
            // 
            this.AvRechFileInv.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileInv.FormSize = new System.Drawing.Size(500, 300);
            this.AvRechFileInv.IgnoreRef = "";
            this.AvRechFileInv.Location = new System.Drawing.Point(0, 60);
            this.AvRechFileInv.MaxLength = 0;
            this.AvRechFileInv.Name = "AvRechFileInv";
            this.AvRechFileInv.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileInv.TabIndex = 7;
            this.AvRechFileInv.TableToUse = AvTextBox.AvRechFile.table.INVENTAIRE;
            this.vToolTip.SetToolTip(this.AvRechFileInv, "");
            // 
            // vLabelDate
            // 
            this.vLabelDate.AutoSize = true;
            this.vLabelDate.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDate.Location = new System.Drawing.Point(-3, 0);
            this.vLabelDate.Name = "vLabelDate";
            this.vLabelDate.Size = new System.Drawing.Size(30, 13);
            this.vLabelDate.TabIndex = 0;
            this.vLabelDate.Text = "&Date";
            this.vToolTip.SetToolTip(this.vLabelDate, "");
            // 
            // vLabelLib
            // 
            this.vLabelLib.AutoSize = true;
            this.vLabelLib.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelLib.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelLib.Location = new System.Drawing.Point(369, 0);
            this.vLabelLib.Name = "vLabelLib";
            this.vLabelLib.Size = new System.Drawing.Size(37, 13);
            this.vLabelLib.TabIndex = 4;
            this.vLabelLib.Text = "&Libellé";
            this.vToolTip.SetToolTip(this.vLabelLib, "");
            // 
            // avDate
            // 
            this.avDate.BackColor = System.Drawing.SystemColors.Control;
            this.avDate.DateMin = null;
            this.avDate.Location = new System.Drawing.Point(0, 17);
            this.avDate.Name = "avDate";
            this.avDate.Size = new System.Drawing.Size(160, 21);
            this.avDate.TabIndex = 1;
            this.vToolTip.SetToolTip(this.avDate, "");
            // 
            // schemaTextBoxLib
            // 
            this.schemaTextBoxLib.ForceColor = false;
            this.schemaTextBoxLib.Location = new System.Drawing.Point(372, 17);
            this.schemaTextBoxLib.Name = "schemaTextBoxLib";
            this.schemaTextBoxLib.Size = new System.Drawing.Size(160, 20);
            this.schemaTextBoxLib.SupportTransparency = false;
            this.schemaTextBoxLib.TabIndex = 5;
            this.schemaTextBoxLib.TextInterieur = "";
            this.vToolTip.SetToolTip(this.schemaTextBoxLib, "");
            // 
            // vLabelMag
            // 
            this.vLabelMag.AutoSize = true;
            this.vLabelMag.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMag.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMag.Location = new System.Drawing.Point(181, 0);
            this.vLabelMag.Name = "vLabelMag";
            this.vLabelMag.Size = new System.Drawing.Size(47, 13);
            this.vLabelMag.TabIndex = 2;
            this.vLabelMag.Text = "Ma&gasin";
            this.vToolTip.SetToolTip(this.vLabelMag, "");
            // 
            // AvRechFileMagasin
            // 
            this.AvRechFileMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileMagasin.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileMagasin.IgnoreRef = "";
            this.AvRechFileMagasin.Location = new System.Drawing.Point(184, 17);
            this.AvRechFileMagasin.MaxLength = 0;
            this.AvRechFileMagasin.Name = "AvRechFileMagasin";
            this.AvRechFileMagasin.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileMagasin.TabIndex = 3;
            this.AvRechFileMagasin.TableToUse = AvTextBox.AvRechFile.table.MAGASIN;
            this.vToolTip.SetToolTip(this.AvRechFileMagasin, "");
            // 
            // vButtonEntModif
            // 
            this.vButtonEntModif.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonEntModif.Enabled = false;
            this.vButtonEntModif.IconSize = 32;
            this.vButtonEntModif.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonEntModif.ImageFromIconPack = "Modifier";
            this.vButtonEntModif.Location = new System.Drawing.Point(331, 87);
            this.vButtonEntModif.MultiLineLabel = true;
            this.vButtonEntModif.Name = "vButtonEntModif";
            this.vButtonEntModif.Size = new System.Drawing.Size(108, 23);
            this.vButtonEntModif.TabIndex = 1;
            this.vButtonEntModif.Text = "M&odifier l\'entête";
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
            this.vButtonEntSave.Location = new System.Drawing.Point(445, 87);
            this.vButtonEntSave.MultiLineLabel = true;
            this.vButtonEntSave.Name = "vButtonEntSave";
            this.vButtonEntSave.Size = new System.Drawing.Size(87, 23);
            this.vButtonEntSave.TabIndex = 2;
            this.vButtonEntSave.Text = "&Enregistrer";
            this.vToolTip.SetToolTip(this.vButtonEntSave, "");
            this.vButtonEntSave.UseVisualStyleBackColor = true;
            this.vButtonEntSave.Click += new System.EventHandler(this.vButtonEntSave_Click);
            // 
            // bColumnInvDate
            // 
            this.bColumnInvDate.AutoGt = true;
            this.bColumnInvDate.ChampSQL = "date";
            this.bColumnInvDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnInvDate.ColForeColor = System.Drawing.Color.Black;
            this.bColumnInvDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnInvDate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnInvDate.FormatChamp = DalvaFen.ColumnCasing.date;
            this.bColumnInvDate.IconPackImg = null;
            this.bColumnInvDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnInvDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnInvDate.Text = "Date";
            this.bColumnInvDate.Width = 100;
            // 
            // bColumnInvLibelle
            // 
            this.bColumnInvLibelle.AutoGt = true;
            this.bColumnInvLibelle.ChampSQL = "libelle";
            this.bColumnInvLibelle.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnInvLibelle.ColForeColor = System.Drawing.Color.Black;
            this.bColumnInvLibelle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnInvLibelle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnInvLibelle.IconPackImg = null;
            this.bColumnInvLibelle.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnInvLibelle.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnInvLibelle.Text = "Libellé";
            this.bColumnInvLibelle.Width = 140;
            // 
            // vPanelSaisieCB
            // 
            this.vPanelSaisieCB.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelSaisieCB.Controls.Add(this.vGroupBoxListCB);
            this.vPanelSaisieCB.Controls.Add(this.vGroupBoxNewCB);
            this.vPanelSaisieCB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPanelSaisieCB.Location = new System.Drawing.Point(0, 144);
            this.vPanelSaisieCB.Name = "vPanelSaisieCB";
            this.vPanelSaisieCB.Size = new System.Drawing.Size(552, 274);
            this.vPanelSaisieCB.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vPanelSaisieCB, "");
            // 
            // vButtonFermer
            // 
            this.vButtonFermer.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Right;
            this.vButtonFermer.Location = new System.Drawing.Point(489, 436);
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
            this.vPanelMain.Size = new System.Drawing.Size(552, 418);
            this.vPanelMain.TabIndex = 4;
            this.vToolTip.SetToolTip(this.vPanelMain, "");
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
            // SaisieInventaire
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vButtonFermer;
            this.ClientSize = new System.Drawing.Size(584, 475);
            this.Controls.Add(this.vPanelMain);
            this.Controls.Add(this.vButtonFermer);
            this.MinimumSize = new System.Drawing.Size(592, 511);
            this.Name = "SaisieInventaire";
            this.Text = "Saisie des codes barres d\'inventaire";
            this.vToolTip.SetToolTip(this, "");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SaisieInventaire_FormClosing);
            this.vGroupBoxNewCB.ResumeLayout(false);
            this.vGroupBoxNewCB.PerformLayout();
            this.vGroupBoxListCB.ResumeLayout(false);
            this.vRetractGroup21.vPanelContainer.ResumeLayout(false);
            this.vRetractGroup21.ResumeLayout(false);
            this.vRetractGroup21.PerformLayout();
            this.vPanelEnteteFields.ResumeLayout(false);
            this.vPanelEnteteFields.PerformLayout();
            this.vPanelSaisieCB.ResumeLayout(false);
            this.vPanelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private VegaControl.VSeparator vSeparator1;
        private VegaControl.VGroupBox vGroupBoxNewCB;
        private VegaControl.VGroupBox vGroupBoxListCB;
        
        private Browse.BrowseColumnHeader bColCode;
        private Browse.BrowseColumnHeader bColQteD;
        private VegaControl.VRetractGroup2 vRetractGroup21;
        private ObnoTor.AvDate avDate;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxLib;
		private AvTextBox.AvRechFile AvRechFileMagasin;
		private VegaControl.VLabel vLabelMag;
        private VegaControl.VLabel vLabelLib;
        private VegaControl.VLabel vLabelDate;
		private LienSGBDM.UIs.SchemaNumericUpDown schemaNumSaisieQte;
		private VegaControl.Templates.VButtonTemplate vButtonBrowseModif;
		private VegaControl.Templates.VButtonTemplate vButtonBrowseDel;
		private Browse.BrowseForceTri browseCb;
        private VegaControl.VLabel vLabelCB;
        private VegaControl.VCheckBox vCheckBoxQteAuto;
        private VegaControl.VLabel vLabelQte;
        private VegaControl.VPanel vPanelSaisieCB;
        private VegaControl.VButton vButtonEntSave;
        private LectureCodeBarres.ControlCode controlCodeBarres;
        private VegaControl.VButton vButtonEntModif;
        private VegaControl.VPanel vPanelEnteteFields;
        private VegaControl.Templates.VButtonTemplate vButtonFermer;
        private LienSGBDM.UIs.FileSchema fileSchemaCode;
        private VegaControl.VLabel vLabelInv;
        private AvTextBox.AvRechFile AvRechFileInv;
        private Browse.BrowseColumnHeader bColumnInvDate;
        private Browse.BrowseColumnHeader bColumnInvLibelle;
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
        private Browse.BrowseColumnHeader bCodeRef;
    }
}

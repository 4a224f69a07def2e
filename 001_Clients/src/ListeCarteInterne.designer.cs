namespace Clients
{
    partial class ListeCarteInterne
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListeCarteInterne));
            this.browseCartes = new Browse.Browse();
            this.vButtonCreateCarte = new VegaControl.Templates.VButtonTemplate();
            this.vButtonModifyCarte = new VegaControl.Templates.VButtonTemplate();
            this.vButtonDeleteCarte = new VegaControl.Templates.VButtonTemplate();
            this.bCode = new Browse.BrowseColumnHeader();
            this.bTypedecarte = new Browse.BrowseColumnHeader();
            this.bNom = new Browse.BrowseColumnHeader();
            this.bPrenom = new Browse.BrowseColumnHeader();
            this.bMontant = new Browse.BrowseColumnHeader();
            this.bDebut = new Browse.BrowseColumnHeader();
            this.bValidite = new Browse.BrowseColumnHeader();
            this.bCreation = new Browse.BrowseColumnHeader();
            this.bPassage = new Browse.BrowseColumnHeader();
            this.bCiculation = new Browse.BrowseColumnHeader();
            this.bVerrou = new Browse.BrowseColumnHeader();
            this.vButton1 = new VegaControl.VButton();
            this.SuspendLayout();
            // 
            // browseCartes
            // 
            this.browseCartes.ActiveGroupeBy = true;
            this.browseCartes.ActiveLecture = false;
            this.browseCartes.AllowDrop = true;
            this.browseCartes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseCartes.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseCartes.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseCartes.BCreer = this.vButtonCreateCarte;
            this.browseCartes.BLien = null;
            this.browseCartes.BModifier = this.vButtonModifyCarte;
            this.browseCartes.BSelect = null;
            this.browseCartes.BSupprimer = this.vButtonDeleteCarte;
            this.browseCartes.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseCartes.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseCartes.ColorGrille = System.Drawing.Color.LightGray;
            this.browseCartes.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseCartes.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseCartes.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseCartes.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseCartes.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bCode,
            this.bTypedecarte,
            this.bNom,
            this.bPrenom,
            this.bMontant,
            this.bDebut,
            this.bValidite,
            this.bCreation,
            this.bPassage,
            this.bCiculation,
            this.bVerrou});
            this.browseCartes.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseCartes.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseCartes.LinkedTabForms = null;
            this.browseCartes.Location = new System.Drawing.Point(0, 0);
            this.browseCartes.Name = "browseCartes";
            this.browseCartes.Rights = ((IOLicence.CSTRights)((((IOLicence.CSTRights.Affich_Active | IOLicence.CSTRights.CanCreate)
            | IOLicence.CSTRights.CanDelete)
            | IOLicence.CSTRights.CanValid)));
            this.browseCartes.SelectNiveauTree = 0;
            this.browseCartes.Size = new System.Drawing.Size(488, 110);
            this.browseCartes.SqlAddTable = resources.GetString("browseCartes.SqlAddTable");
            this.browseCartes.SqlChampDeReference = "c.no_cp_carte";
            this.browseCartes.GuidBrowse = "{B0188398-4AEB-44CE-97CC-1E4755D62AAB}";
            this.browseCartes.SQLLien = "";
            this.browseCartes.SupportLocalization = false;
            this.browseCartes.TabIndex = 0;
            this.browseCartes.TailleHeader = 20;
            this.browseCartes.Tailleligne = 18;
            this.browseCartes.TailleSupHeader = 20;
            this.browseCartes.Text = "browseCartes";
            this.vToolTip.SetToolTip(this.browseCartes, "");
            this.browseCartes.TreeColumn = null;
            this.browseCartes.TypeFormSaisie = "GestionVteBis.Cartepaiement.ModifCartePaiement, GestionVteBis";
            this.browseCartes.EventModification += new Listes.EventData(this.browseCartes_EventCreation);
            this.browseCartes.EventCreation += new Listes.EventData(this.browseCartes_EventCreation);
            this.browseCartes.EventSuppression += new Listes.EventData(this.browseCartes_EventCreation);
            // 
            // vButtonCreateCarte
            // 
            this.vButtonCreateCarte.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonCreateCarte.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Creer;
            this.vButtonCreateCarte.IconSize = 32;
            this.vButtonCreateCarte.Image = null;
            this.vButtonCreateCarte.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonCreateCarte.ImageFromIconPack = "Creer";
            this.vButtonCreateCarte.Location = new System.Drawing.Point(0, 116);
            this.vButtonCreateCarte.MultiLineLabel = true;
            this.vButtonCreateCarte.Name = "vButtonCreateCarte";
            this.vButtonCreateCarte.Size = new System.Drawing.Size(75, 23);
            this.vButtonCreateCarte.TabIndex = 1;
            this.vButtonCreateCarte.Text = "&Créer";
            this.vToolTip.SetToolTip(this.vButtonCreateCarte, "Crée un nouvel enregistrement");
            // 
            // vButtonModifyCarte
            // 
            this.vButtonModifyCarte.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonModifyCarte.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Modifier;
            this.vButtonModifyCarte.IconSize = 32;
            this.vButtonModifyCarte.Image = null;
            this.vButtonModifyCarte.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonModifyCarte.ImageFromIconPack = "Modifier";
            this.vButtonModifyCarte.Location = new System.Drawing.Point(81, 116);
            this.vButtonModifyCarte.MultiLineLabel = true;
            this.vButtonModifyCarte.Name = "vButtonModifyCarte";
            this.vButtonModifyCarte.Size = new System.Drawing.Size(75, 23);
            this.vButtonModifyCarte.TabIndex = 2;
            this.vButtonModifyCarte.Text = "&Modifier";
            this.vToolTip.SetToolTip(this.vButtonModifyCarte, "Modifie l\'enregistrement actuellement sélectionné");
            // 
            // vButtonDeleteCarte
            // 
            this.vButtonDeleteCarte.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonDeleteCarte.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Supprimer;
            this.vButtonDeleteCarte.IconSize = 32;
            this.vButtonDeleteCarte.Image = null;
            this.vButtonDeleteCarte.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonDeleteCarte.ImageFromIconPack = "Supprimer";
            this.vButtonDeleteCarte.Location = new System.Drawing.Point(162, 116);
            this.vButtonDeleteCarte.MultiLineLabel = true;
            this.vButtonDeleteCarte.Name = "vButtonDeleteCarte";
            this.vButtonDeleteCarte.Size = new System.Drawing.Size(83, 23);
            this.vButtonDeleteCarte.TabIndex = 3;
            this.vButtonDeleteCarte.Text = "&Supprimer";
            this.vToolTip.SetToolTip(this.vButtonDeleteCarte, "Supprime l\'enregistrement actuellement sélectionné");
            this.vButtonDeleteCarte.Visible = false;
            // 
            // bCode
            // 
            this.bCode.ChampSQL = "MAX(cod.code)";
            this.bCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCode.ColForeColor = System.Drawing.Color.Black;
            this.bCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCode.IconPackImg = null;
            this.bCode.ListView = this.browseCartes;
            this.bCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCode.Text = "Code barres de la carte";
            this.bCode.Width = 80;
            // 
            // bTypedecarte
            // 
            this.bTypedecarte.ChampSQL = "cp.libelle";
            this.bTypedecarte.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTypedecarte.ColForeColor = System.Drawing.Color.Black;
            this.bTypedecarte.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTypedecarte.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTypedecarte.IconPackImg = null;
            this.bTypedecarte.ListView = this.browseCartes;
            this.bTypedecarte.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTypedecarte.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTypedecarte.Text = "Type de carte";
            this.bTypedecarte.Width = 90;
            // 
            // bNom
            // 
            this.bNom.ChampSQL = "m.nom";
            this.bNom.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNom.ColForeColor = System.Drawing.Color.Black;
            this.bNom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bNom.IconPackImg = null;
            this.bNom.ListView = this.browseCartes;
            this.bNom.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bNom.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNom.Text = "Nom du membre";
            this.bNom.Width = 75;
            // 
            // bPrenom
            // 
            this.bPrenom.ChampSQL = "m.prenom";
            this.bPrenom.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPrenom.ColForeColor = System.Drawing.Color.Black;
            this.bPrenom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPrenom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPrenom.IconPackImg = null;
            this.bPrenom.ListView = this.browseCartes;
            this.bPrenom.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPrenom.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPrenom.Text = "Prénom";
            this.bPrenom.Width = 75;
            // 
            // bMontant
            // 
            this.bMontant.ChampSQL = "c.valeur, mon.symbole";
            this.bMontant.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bMontant.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMontant.ColForeColor = System.Drawing.Color.Black;
            this.bMontant.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMontant.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMontant.FormatChamp = DalvaFen.ColumnCasing.Price;
            this.bMontant.IconPackImg = null;
            this.bMontant.InfoToolTip = "Montant sur la carte pré-payée";
            this.bMontant.ListView = this.browseCartes;
            this.bMontant.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMontant.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMontant.Text = "Montant";
            this.bMontant.Width = 60;
            // 
            // bDebut
            // 
            this.bDebut.ChampSQL = "c.date_depart";
            this.bDebut.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDebut.ColForeColor = System.Drawing.Color.Black;
            this.bDebut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDebut.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDebut.FormatChamp = DalvaFen.ColumnCasing.DateHeavy;
            this.bDebut.IconPackImg = null;
            this.bDebut.ListView = this.browseCartes;
            this.bDebut.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDebut.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDebut.Text = "Date de début de validité";
            this.bDebut.Width = 60;
            // 
            // bValidite
            // 
            this.bValidite.ChampSQL = "c.date_validite";
            this.bValidite.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bValidite.ColForeColor = System.Drawing.Color.Black;
            this.bValidite.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bValidite.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bValidite.FormatChamp = DalvaFen.ColumnCasing.DateHeavy;
            this.bValidite.IconPackImg = null;
            this.bValidite.ListView = this.browseCartes;
            this.bValidite.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bValidite.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bValidite.Text = "Date de validité";
            this.bValidite.Width = 110;
            // 
            // bCreation
            // 
            this.bCreation.ChampSQL = "c.date_emit";
            this.bCreation.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCreation.ColForeColor = System.Drawing.Color.Black;
            this.bCreation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCreation.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCreation.FormatChamp = DalvaFen.ColumnCasing.DateHeavy;
            this.bCreation.IconPackImg = null;
            this.bCreation.ListView = this.browseCartes;
            this.bCreation.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCreation.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCreation.Text = "Création de la carte";
            this.bCreation.Width = 115;
            // 
            // bPassage
            // 
            this.bPassage.ChampSQL = "c.date_passage";
            this.bPassage.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPassage.ColForeColor = System.Drawing.Color.Black;
            this.bPassage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPassage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPassage.FormatChamp = DalvaFen.ColumnCasing.DateHeavy;
            this.bPassage.IconPackImg = null;
            this.bPassage.ListView = this.browseCartes;
            this.bPassage.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPassage.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPassage.Text = "Dernier passage";
            this.bPassage.Width = 95;
            // 
            // bCiculation
            // 
            this.bCiculation.ChampSQL = "c.vendue";
            this.bCiculation.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCiculation.ColForeColor = System.Drawing.Color.Black;
            this.bCiculation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCiculation.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCiculation.FormatChamp = DalvaFen.ColumnCasing.Checkbox;
            this.bCiculation.IconPackImg = null;
            this.bCiculation.ListView = this.browseCartes;
            this.bCiculation.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCiculation.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCiculation.Text = "En circulation";
            this.bCiculation.Width = 60;
            // 
            // bVerrou
            // 
            this.bVerrou.ChampSQL = "c.verrou";
            this.bVerrou.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVerrou.ColForeColor = System.Drawing.Color.Black;
            this.bVerrou.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVerrou.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bVerrou.FormatChamp = DalvaFen.ColumnCasing.Checkbox;
            this.bVerrou.IconPackImg = null;
            this.bVerrou.ListView = this.browseCartes;
            this.bVerrou.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bVerrou.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVerrou.Text = "Vérrouillée";
            this.bVerrou.Width = 60;
            // 
            // vButton1
            // 
            this.vButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButton1.IconSize = 32;
            this.vButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButton1.ImageFromIconPack = "imprimer";
            this.vButton1.Location = new System.Drawing.Point(363, 116);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new System.Drawing.Size(125, 23);
            this.vButton1.TabIndex = 4;
            this.vButton1.Text = "Impression Eltron";
            this.vToolTip.SetToolTip(this.vButton1, "Imprime le code barres du client sur un imprimante de type ELtron");
            this.vButton1.UseVisualStyleBackColor = true;
            this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
            // 
            // ListeCarteInterne
            // 
            this.Controls.Add(this.vButton1);
            this.Controls.Add(this.browseCartes);
            this.Controls.Add(this.vButtonDeleteCarte);
            this.Controls.Add(this.vButtonModifyCarte);
            this.Controls.Add(this.vButtonCreateCarte);
            this.FormHeight = 150;
            this.FormMinimumSize = new System.Drawing.Size(470, 150);
            this.FormSize = new System.Drawing.Size(470, 150);
            this.FormWidth = 470;
            this.Name = "ListeCarteInterne";
            this.Size = new System.Drawing.Size(488, 139);
            this.Titre = "Cartes pré-payées";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

        }
        #endregion

        private Browse.BrowseColumnHeader bValidite;
        private Browse.BrowseColumnHeader bPassage;
        private Browse.BrowseColumnHeader bCreation;
        private VegaControl.Templates.VButtonTemplate vButtonDeleteCarte;
        private VegaControl.Templates.VButtonTemplate vButtonCreateCarte;
        private VegaControl.Templates.VButtonTemplate vButtonModifyCarte;
        private Browse.BrowseColumnHeader bNom;
        private Browse.BrowseColumnHeader bPrenom;
        private Browse.BrowseColumnHeader bCode;
        private VegaControl.VButton vButton1;
        private Browse.BrowseColumnHeader bMontant;
        private Browse.BrowseColumnHeader bDebut;
        private Browse.BrowseColumnHeader bCiculation;
        private Browse.BrowseColumnHeader bVerrou;
        private Browse.BrowseColumnHeader bTypedecarte;
    }
}

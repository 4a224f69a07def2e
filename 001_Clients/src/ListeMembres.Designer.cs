namespace Clients
{
    partial class ListeMembres
    {
        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.browseMembres = new Browse.Browse();
            this.vButtonCreateMembre = new VegaControl.Templates.VButtonTemplate();
            this.vButtonModifyMembre = new VegaControl.Templates.VButtonTemplate();
            this.vButtonDeleteMembre = new VegaControl.Templates.VButtonTemplate();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader4 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderMail = new Browse.BrowseColumnHeader();
            this.browseColumnHeader6 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader7 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader8 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader9 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader10 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader11 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader12 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader13 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader14 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader15 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader16 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader17 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader18 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader19 = new Browse.BrowseColumnHeader();
            this.bTarification = new Browse.BrowseColumnHeader();
            this.browseColumnHeader21 = new Browse.BrowseColumnHeader();
            this.bStyle1 = new Listes.BStyle();
            this.vButtonToChef = new VegaControl.VButton();
            this.vLabelNbMembres = new VegaControl.VLabel();
            this.vDefClient = new VegaControl.VButton();
            this.vDefMembre = new VegaControl.VButton();
            this.vButtonEtq = new VegaControl.VButton();
            this.vFusion = new VegaControl.VButton();
            this.SuspendLayout();
            // 
            // browseMembres
            // 
            this.browseMembres.ActiveGroupeBy = true;
            this.browseMembres.ActiveLecture = false;
            this.browseMembres.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));

            this.browseMembres.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseMembres.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseMembres.BClone = null;
            this.browseMembres.BCreer = this.vButtonCreateMembre;
            this.browseMembres.BLien = null;
            this.browseMembres.BModifier = this.vButtonModifyMembre;
            this.browseMembres.BSelect = null;
            this.browseMembres.BSupprimer = this.vButtonDeleteMembre;
            this.browseMembres.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseMembres.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseMembres.ColorGrille = System.Drawing.Color.LightGray;
            this.browseMembres.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.browseMembres.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseMembres.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.browseMembres.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseMembres.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeader1,
            this.browseColumnHeader2,
            this.browseColumnHeader3,
            this.browseColumnHeader4,
            this.browseColumnHeaderMail,
            this.browseColumnHeader6,
            this.browseColumnHeader7,
            this.browseColumnHeader8,
            this.browseColumnHeader9,
            this.browseColumnHeader10,
            this.browseColumnHeader11,
            this.browseColumnHeader12,
            this.browseColumnHeader13,
            this.browseColumnHeader14,
            this.browseColumnHeader15,
            this.browseColumnHeader16,
            this.browseColumnHeader17,
            this.browseColumnHeader18,
            this.browseColumnHeader19,
            this.bTarification,
            this.browseColumnHeader21});
            this.browseMembres.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseMembres.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseMembres.GuidBrowse = "{20197BEF-05DF-4BE1-8828-FAE2F124DB4C}";
            this.browseMembres.LinkedTabForms = null;
            this.browseMembres.Location = new System.Drawing.Point(0, 0);
            this.browseMembres.Metro = false;
            this.browseMembres.Name = "browseMembres";
            this.browseMembres.Rights = ((IOLicence.CSTRights)(61));
            this.browseMembres.SauveIcone = true;
            this.browseMembres.SelectNiveauTree = 0;
            this.browseMembres.Size = new System.Drawing.Size(824, 275);
            this.browseMembres.SqlAddColSelect = "m.chef, m.no_familleclient";
            this.browseMembres.SqlAddTable = "membre AS m LEFT JOIN carte AS cc ON (cc.no_membre = m.no_membre) LEFT JOIN codecar" +
    "te AS co ON (cc.no_carte = co.no_carte) LEFT JOIN code AS cod ON (co.no_code = c" +
    "od.no_code)";
            this.browseMembres.SqlChampDeReference = "m.no_membre";
            this.browseMembres.SQLLien = "";
            this.browseMembres.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyle1});
            this.browseMembres.SupportLocalization = false;
            this.browseMembres.TabIndex = 0;
            this.browseMembres.TailleHeader = 20;
            this.browseMembres.Tailleligne = 18;
            this.browseMembres.TailleSupHeader = 20;
            this.browseMembres.Text = "browseMembres";
            this.vToolTip.SetToolTip(this.browseMembres, "");
            this.browseMembres.TreeColumn = null;
            this.browseMembres.TypeFormSaisie = "Clients.MembreModif,Clients";
            this.browseMembres.EventCreation += new Listes.EventData(this.browseMembres_EventCreationModification);
            this.browseMembres.EventModification += new Listes.EventData(this.browseMembres_EventCreationModification);
            this.browseMembres.ApresConstructionListe += new Listes.EventBrowse(this.browseMembres_ApresConstructionListe);
            this.browseMembres.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseMembres_SelectedIndexChanged);
            // 
            // vButtonCreateMembre
            // 
            this.vButtonCreateMembre.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.NouveauDoc;
            this.vButtonCreateMembre.Location = new System.Drawing.Point(0, 281);
            this.vButtonCreateMembre.Name = "vButtonCreateMembre";
            this.vButtonCreateMembre.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vButtonCreateMembre, "Crée un nouvel enregistrement");
            // 
            // vButtonModifyMembre
            // 
            this.vButtonModifyMembre.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.ModifyDoc;
            this.vButtonModifyMembre.Location = new System.Drawing.Point(81, 281);
            this.vButtonModifyMembre.Name = "vButtonModifyMembre";
            this.vButtonModifyMembre.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vButtonModifyMembre, "Modifie l\'enregistrement actuellement sélectionné");
            // 
            // vButtonDeleteMembre
            // 
            this.vButtonDeleteMembre.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Supprimer;
            this.vButtonDeleteMembre.Location = new System.Drawing.Point(162, 281);
            this.vButtonDeleteMembre.Name = "vButtonDeleteMembre";
            this.vButtonDeleteMembre.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vButtonDeleteMembre, "Supprime l\'enregistrement actuellement sélectionné");
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.AutoGt = true;
            this.browseColumnHeader1.ChampSQL = "m.ident";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ListView = this.browseMembres;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.Text = "Identifiant";
            this.browseColumnHeader1.Width = 61;
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.AutoGt = true;
            this.browseColumnHeader2.ChampSQL = "m.nom";
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader2.FormatChamp = DalvaFen.ColumnCasing.MAJUSCULE;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ImageIndex = 0;
            this.browseColumnHeader2.ListView = this.browseMembres;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.Text = "Nom";
            this.browseColumnHeader2.Width = 100;
            // 
            // browseColumnHeader3
            // 
            this.browseColumnHeader3.AutoGt = true;
            this.browseColumnHeader3.ChampSQL = "m.prenom";
            this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader3.FormatChamp = DalvaFen.ColumnCasing.FIRSTCAP;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.ImageIndex = 0;
            this.browseColumnHeader3.ListView = this.browseMembres;
            this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.Text = "Prénom";
            this.browseColumnHeader3.Width = 100;
            // 
            // browseColumnHeader4
            // 
            this.browseColumnHeader4.AutoGt = true;
            this.browseColumnHeader4.ChampSQL = "m.tel1";
            this.browseColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader4.IconPackImg = null;
            this.browseColumnHeader4.ListView = this.browseMembres;
            this.browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.Text = "Téléphone portable";
            this.browseColumnHeader4.Width = 75;
            // 
            // browseColumnHeaderMail
            // 
            this.browseColumnHeaderMail.AutoGt = true;
            this.browseColumnHeaderMail.ChampSQL = "m.mail";
            this.browseColumnHeaderMail.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMail.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMail.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMail.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMail.IconPackImg = null;
            this.browseColumnHeaderMail.ListView = this.browseMembres;
            this.browseColumnHeaderMail.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMail.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMail.Text = "E-Mail";
            this.browseColumnHeaderMail.Width = 75;
            // 
            // browseColumnHeader6
            // 
            this.browseColumnHeader6.AutoGt = true;
            this.browseColumnHeader6.ChampSQL = "m.jj1";
            this.browseColumnHeader6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader6.FormatChamp = DalvaFen.ColumnCasing.DATE;
            this.browseColumnHeader6.IconPackImg = null;
            this.browseColumnHeader6.ListView = this.browseMembres;
            this.browseColumnHeader6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.Text = "Jour 1";
            this.browseColumnHeader6.Width = 60;
            // 
            // browseColumnHeader7
            // 
            this.browseColumnHeader7.AutoGt = true;
            this.browseColumnHeader7.ChampSQL = "m.mm1";
            this.browseColumnHeader7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader7.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader7.FormatChamp = DalvaFen.ColumnCasing.DATE;
            this.browseColumnHeader7.IconPackImg = null;
            this.browseColumnHeader7.ListView = this.browseMembres;
            this.browseColumnHeader7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader7.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader7.Text = "Mois 1";
            this.browseColumnHeader7.Width = 60;
            // 
            // browseColumnHeader8
            // 
            this.browseColumnHeader8.AutoGt = true;
            this.browseColumnHeader8.ChampSQL = "m.aa1";
            this.browseColumnHeader8.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader8.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader8.FormatChamp = DalvaFen.ColumnCasing.DATE;
            this.browseColumnHeader8.IconPackImg = null;
            this.browseColumnHeader8.ListView = this.browseMembres;
            this.browseColumnHeader8.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader8.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader8.Text = "Année 1";
            this.browseColumnHeader8.Width = 60;
            // 
            // browseColumnHeader9
            // 
            this.browseColumnHeader9.AutoGt = true;
            this.browseColumnHeader9.ChampSQL = "CASE WHEN m.aa1 > 0 THEN date_part(\'year\', age(\'now\', (\'0001-01-01\'::date + make_i" +
    "nterval(m.aa1 - 1,m.mm1 - 1,days =>(m.jj1 - 1)))::date)) ELSE 0 END";
            this.browseColumnHeader9.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader9.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader9.FormatChamp = DalvaFen.ColumnCasing.DATE;
            this.browseColumnHeader9.IconPackImg = null;
            this.browseColumnHeader9.ListView = this.browseMembres;
            this.browseColumnHeader9.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader9.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader9.Text = "Age";
            this.browseColumnHeader9.Width = 50;
            // 
            // browseColumnHeader10
            // 
            this.browseColumnHeader10.AutoGt = true;
            this.browseColumnHeader10.ChampSQL = "m.jj2";
            this.browseColumnHeader10.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader10.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader10.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader10.FormatChamp = DalvaFen.ColumnCasing.DATE;
            this.browseColumnHeader10.IconPackImg = null;
            this.browseColumnHeader10.ListView = this.browseMembres;
            this.browseColumnHeader10.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader10.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader10.Text = "Jour 2";
            this.browseColumnHeader10.Width = 60;
            // 
            // browseColumnHeader11
            // 
            this.browseColumnHeader11.AutoGt = true;
            this.browseColumnHeader11.ChampSQL = "m.mm2";
            this.browseColumnHeader11.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader11.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader11.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader11.FormatChamp = DalvaFen.ColumnCasing.DATE;
            this.browseColumnHeader11.IconPackImg = null;
            this.browseColumnHeader11.ListView = this.browseMembres;
            this.browseColumnHeader11.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader11.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader11.Text = "Mois 2";
            this.browseColumnHeader11.Width = 60;
            // 
            // browseColumnHeader12
            // 
            this.browseColumnHeader12.AutoGt = true;
            this.browseColumnHeader12.ChampSQL = "m.aa2";
            this.browseColumnHeader12.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader12.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader12.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader12.FormatChamp = DalvaFen.ColumnCasing.DATE;
            this.browseColumnHeader12.IconPackImg = null;
            this.browseColumnHeader12.ListView = this.browseMembres;
            this.browseColumnHeader12.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader12.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader12.Text = "Année 2";
            this.browseColumnHeader12.Width = 60;
            // 
            // browseColumnHeader13
            // 
            this.browseColumnHeader13.AutoGt = true;
            this.browseColumnHeader13.ChampSQL = "m.jj3";
            this.browseColumnHeader13.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader13.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader13.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader13.FormatChamp = DalvaFen.ColumnCasing.DATE;
            this.browseColumnHeader13.IconPackImg = null;
            this.browseColumnHeader13.ListView = this.browseMembres;
            this.browseColumnHeader13.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader13.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader13.Text = "Jour 3";
            this.browseColumnHeader13.Width = 60;
            // 
            // browseColumnHeader14
            // 
            this.browseColumnHeader14.AutoGt = true;
            this.browseColumnHeader14.ChampSQL = "m.mm3";
            this.browseColumnHeader14.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader14.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader14.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader14.FormatChamp = DalvaFen.ColumnCasing.DATE;
            this.browseColumnHeader14.IconPackImg = null;
            this.browseColumnHeader14.ListView = this.browseMembres;
            this.browseColumnHeader14.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader14.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader14.Text = "Mois 3";
            this.browseColumnHeader14.Width = 60;
            // 
            // browseColumnHeader15
            // 
            this.browseColumnHeader15.AutoGt = true;
            this.browseColumnHeader15.ChampSQL = "m.aa3";
            this.browseColumnHeader15.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader15.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader15.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader15.FormatChamp = DalvaFen.ColumnCasing.DATE;
            this.browseColumnHeader15.IconPackImg = null;
            this.browseColumnHeader15.ListView = this.browseMembres;
            this.browseColumnHeader15.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader15.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader15.Text = "Année 3";
            this.browseColumnHeader15.Width = 60;
            // 
            // browseColumnHeader16
            // 
            this.browseColumnHeader16.AutoGt = true;
            this.browseColumnHeader16.ChampSQL = "m.sexe";
            this.browseColumnHeader16.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader16.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader16.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader16.IconPackImg = null;
            this.browseColumnHeader16.ListView = this.browseMembres;
            this.browseColumnHeader16.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader16.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader16.Text = "Sexe";
            this.browseColumnHeader16.Width = 50;
            // 
            // browseColumnHeader17
            // 
            this.browseColumnHeader17.AutoGt = true;
            this.browseColumnHeader17.ChampSQL = "m.crit1";
            this.browseColumnHeader17.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader17.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader17.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader17.FormatChamp = DalvaFen.ColumnCasing.DATE;
            this.browseColumnHeader17.IconPackImg = null;
            this.browseColumnHeader17.ListView = this.browseMembres;
            this.browseColumnHeader17.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader17.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader17.Text = "Critère 1";
            this.browseColumnHeader17.Width = 60;
            // 
            // browseColumnHeader18
            // 
            this.browseColumnHeader18.AutoGt = true;
            this.browseColumnHeader18.ChampSQL = "m.crit2";
            this.browseColumnHeader18.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader18.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader18.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader18.FormatChamp = DalvaFen.ColumnCasing.DATE;
            this.browseColumnHeader18.IconPackImg = null;
            this.browseColumnHeader18.ListView = this.browseMembres;
            this.browseColumnHeader18.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader18.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader18.Text = "Critère 2";
            this.browseColumnHeader18.Width = 60;
            // 
            // browseColumnHeader19
            // 
            this.browseColumnHeader19.AutoGt = true;
            this.browseColumnHeader19.ChampSQL = "m.crit3";
            this.browseColumnHeader19.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader19.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader19.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader19.FormatChamp = DalvaFen.ColumnCasing.DATE;
            this.browseColumnHeader19.IconPackImg = null;
            this.browseColumnHeader19.ListView = this.browseMembres;
            this.browseColumnHeader19.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader19.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader19.Text = "Critère 3";
            this.browseColumnHeader19.Width = 60;
            // 
            // bTarification
            // 
            this.bTarification.AutoGt = true;
            this.bTarification.ChampSQL = "m.tarification";
            this.bTarification.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTarification.ColForeColor = System.Drawing.Color.Black;
            this.bTarification.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTarification.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTarification.FormatChamp = DalvaFen.ColumnCasing.CONST;
            this.bTarification.IconPackImg = null;
            this.bTarification.ListView = this.browseMembres;
            this.bTarification.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTarification.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTarification.Text = "Tarification";
            this.bTarification.Width = 60;
            // 
            // browseColumnHeader21
            // 
            this.browseColumnHeader21.AutoGt = true;
            this.browseColumnHeader21.ChampSQL = "MAX(cod.code)";
            this.browseColumnHeader21.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader21.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader21.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader21.IconPackImg = null;
            this.browseColumnHeader21.ListView = this.browseMembres;
            this.browseColumnHeader21.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader21.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader21.Text = "Code EAN Carte";
            this.browseColumnHeader21.Width = 100;
            // 
            // bStyle1
            // 
            this.bStyle1.BackColor = System.Drawing.Color.White;
            this.bStyle1.CadreColor = System.Drawing.Color.Black;
            this.bStyle1.EcritureStyleDefaut = false;
            this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.ForeColor = System.Drawing.Color.Red;
            this.bStyle1.IconPackImg = null;
            this.bStyle1.IconSize = 32;
            this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // vButtonToChef
            // 
            this.vButtonToChef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonToChef.Enabled = false;
            this.vButtonToChef.IconSize = 32;
            this.vButtonToChef.ImageFromIconPack = null;
            this.vButtonToChef.Location = new System.Drawing.Point(740, 281);
            this.vButtonToChef.MultiLineLabel = true;
            this.vButtonToChef.Name = "vButtonToChef";
            this.vButtonToChef.Size = new System.Drawing.Size(84, 23);
            this.vButtonToChef.TabIndex = 7;
            this.vButtonToChef.Text = "&Nommer chef";
            this.vToolTip.SetToolTip(this.vButtonToChef, "Définit le membre sélectionner comme étant le chef de famille");
            this.vButtonToChef.UseVisualStyleBackColor = true;
            this.vButtonToChef.Click += new System.EventHandler(this.vButtonToChef_Click);
            // 
            // vLabelNbMembres
            // 
            this.vLabelNbMembres.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelNbMembres.AutoEllipsis = true;
            this.vLabelNbMembres.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelNbMembres.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelNbMembres.Location = new System.Drawing.Point(251, 281);
            this.vLabelNbMembres.Name = "vLabelNbMembres";
            this.vLabelNbMembres.Size = new System.Drawing.Size(171, 23);
            this.vLabelNbMembres.TabIndex = 4;
            this.vLabelNbMembres.Text = ".";
            this.vToolTip.SetToolTip(this.vLabelNbMembres, "");
            // 
            // vDefClient
            // 
            this.vDefClient.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vDefClient.IconSize = 32;
            this.vDefClient.ImageFromIconPack = null;
            this.vDefClient.Location = new System.Drawing.Point(671, 281);
            this.vDefClient.MultiLineLabel = true;
            this.vDefClient.Name = "vDefClient";
            this.vDefClient.Size = new System.Drawing.Size(63, 23);
            this.vDefClient.TabIndex = 6;
            this.vDefClient.Text = "En c&lient";
            this.vToolTip.SetToolTip(this.vDefClient, "Définit le membre comme nouveau client");
            this.vDefClient.UseVisualStyleBackColor = true;
            this.vDefClient.Click += new System.EventHandler(this.vDefClient_Click);
            // 
            // vDefMembre
            // 
            this.vDefMembre.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vDefMembre.IconSize = 32;
            this.vDefMembre.ImageFromIconPack = null;
            this.vDefMembre.Location = new System.Drawing.Point(590, 281);
            this.vDefMembre.MultiLineLabel = true;
            this.vDefMembre.Name = "vDefMembre";
            this.vDefMembre.Size = new System.Drawing.Size(75, 23);
            this.vDefMembre.TabIndex = 5;
            this.vDefMembre.Text = "Mem&bre de";
            this.vToolTip.SetToolTip(this.vDefMembre, "Change le client en membre d\'un autre client");
            this.vDefMembre.UseVisualStyleBackColor = true;
            this.vDefMembre.Click += new System.EventHandler(this.vDefMembre_Click);
            // 
            // vButtonEtq
            // 
            this.vButtonEtq.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonEtq.IconSize = 32;
            this.vButtonEtq.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonEtq.ImageFromIconPack = "imprimer";
            this.vButtonEtq.Location = new System.Drawing.Point(428, 281);
            this.vButtonEtq.MultiLineLabel = true;
            this.vButtonEtq.Name = "vButtonEtq";
            this.vButtonEtq.Size = new System.Drawing.Size(75, 23);
            this.vButtonEtq.TabIndex = 8;
            this.vButtonEtq.Text = "Etiquette";
            this.vToolTip.SetToolTip(this.vButtonEtq, "Sort une étiquette pour le membre sélectionné");
            this.vButtonEtq.UseVisualStyleBackColor = true;
            this.vButtonEtq.Click += new System.EventHandler(this.vButtonEtq_Click);
            // 
            // vFusion
            // 
            this.vFusion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vFusion.IconSize = 32;
            this.vFusion.ImageFromIconPack = null;
            this.vFusion.Location = new System.Drawing.Point(509, 281);
            this.vFusion.MultiLineLabel = true;
            this.vFusion.Name = "vFusion";
            this.vFusion.Size = new System.Drawing.Size(75, 23);
            this.vFusion.TabIndex = 9;
            this.vFusion.Text = "Fusion vers";
            this.vToolTip.SetToolTip(this.vFusion, "Fusion entre deux clients");
            this.vFusion.UseVisualStyleBackColor = true;
            this.vFusion.Click += new System.EventHandler(this.vFusion_Click);

            // 
            // ListeMembres
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vFusion);
            this.Controls.Add(this.vButtonEtq);
            this.Controls.Add(this.vDefMembre);
            this.Controls.Add(this.vDefClient);
            this.Controls.Add(this.browseMembres);
            this.Controls.Add(this.vButtonDeleteMembre);
            this.Controls.Add(this.vButtonToChef);
            this.Controls.Add(this.vLabelNbMembres);
            this.Controls.Add(this.vButtonCreateMembre);
            this.Controls.Add(this.vButtonModifyMembre);
            this.FormHeight = 150;
            this.FormMinimumSize = new System.Drawing.Size(470, 150);
            this.FormSize = new System.Drawing.Size(470, 150);
            this.FormWidth = 470;
            this.Name = "ListeMembres";
            this.Size = new System.Drawing.Size(824, 304);
            this.Titre = "Membres";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

        }

        #endregion

        public Browse.Browse browseMembres;
        private Browse.BrowseColumnHeader browseColumnHeader1;
        private Browse.BrowseColumnHeader browseColumnHeader2;
        private Browse.BrowseColumnHeader browseColumnHeader3;
        private Browse.BrowseColumnHeader browseColumnHeader4;
        private Browse.BrowseColumnHeader browseColumnHeaderMail;
        private Browse.BrowseColumnHeader browseColumnHeader6;
        private Browse.BrowseColumnHeader browseColumnHeader7;
        private Browse.BrowseColumnHeader browseColumnHeader8;
        private Browse.BrowseColumnHeader browseColumnHeader9;
        private Browse.BrowseColumnHeader browseColumnHeader10;
        private Browse.BrowseColumnHeader browseColumnHeader11;
        private Browse.BrowseColumnHeader browseColumnHeader12;
        private Browse.BrowseColumnHeader browseColumnHeader13;
        private Browse.BrowseColumnHeader browseColumnHeader14;
        private Browse.BrowseColumnHeader browseColumnHeader15;
        private Browse.BrowseColumnHeader browseColumnHeader16;
        private Browse.BrowseColumnHeader browseColumnHeader17;
        private Browse.BrowseColumnHeader browseColumnHeader18;
        private Browse.BrowseColumnHeader browseColumnHeader19;
        private Browse.BrowseColumnHeader bTarification;
        private Browse.BrowseColumnHeader browseColumnHeader21;
        private VegaControl.Templates.VButtonTemplate vButtonDeleteMembre;
        private VegaControl.Templates.VButtonTemplate vButtonCreateMembre;
        private VegaControl.Templates.VButtonTemplate vButtonModifyMembre;
        private VegaControl.VButton vButtonToChef;
        private VegaControl.VLabel vLabelNbMembres;
        private Listes.BStyle bStyle1;
        private VegaControl.VButton vDefClient;
        private VegaControl.VButton vDefMembre;
        private VegaControl.VButton vButtonEtq;
        private VegaControl.VButton vFusion;
    }
}

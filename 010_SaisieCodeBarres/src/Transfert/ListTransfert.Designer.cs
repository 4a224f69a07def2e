namespace SaisieCodeBarres.Transfert
{
    partial class ListTransfert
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListTransfert));
            this.browseTra = new Browse.Browse();
            this.bColColllection = new Browse.BrowseColumnHeader();
            this.bColCodeEntete = new Browse.BrowseColumnHeader();
            this.bColDate = new Browse.BrowseColumnHeader();
            this.bColType = new Browse.BrowseColumnHeader();
            this.bColLibelle = new Browse.BrowseColumnHeader();
            this.bMagasin = new Browse.BrowseColumnHeader();
            this.bMagasinLien = new Browse.BrowseColumnHeader();
            this.bColQteDemandee = new Browse.BrowseColumnHeader();
            this.vEmis = new VegaControl.VRadioButton();
            this.imageMenu = new System.Windows.Forms.ImageList(this.components);
            this.vRecep = new VegaControl.VRadioButton();
            this.vMonmagasin = new VegaControl.VCheckBox();
            this.vToolTip = new VegaControl.VTooltip();
            this.panel1 = new VegaControl.VPanel();
            this.vButtonBonsTra = new VegaControl.VButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // browseTra
            // 
            this.browseTra.ActiveGroupeBy = true;
            this.browseTra.ActiveLecture = false;
            this.browseTra.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseTra.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseTra.BClone = null;
            this.browseTra.BCreer = null;
            this.browseTra.BLien = null;
            this.browseTra.BModifier = null;
            this.browseTra.BSelect = null;
            this.browseTra.BSupprimer = null;
            this.browseTra.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseTra.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseTra.ColorGrille = System.Drawing.Color.LightGray;
            this.browseTra.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseTra.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseTra.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseTra.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseTra.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColColllection,
            this.bColCodeEntete,
            this.bColDate,
            this.bColType,
            this.bColLibelle,
            this.bMagasin,
            this.bMagasinLien,
            this.bColQteDemandee});
            this.browseTra.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browseTra.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseTra.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseTra.GuidBrowse = "{5F2AC12D-2D2C-4C33-8F87-3D65949FF696}";
            this.browseTra.LinkedTabForms = null;
            this.browseTra.Location = new System.Drawing.Point(0, 45);
            this.browseTra.Metro = false;
            this.browseTra.MultiSelect = true;
            this.browseTra.Name = "browseTra";
            this.browseTra.SelectNiveauTree = 0;
            this.browseTra.Size = new System.Drawing.Size(589, 291);
            this.browseTra.SqlAddTable = resources.GetString("browseTra.SqlAddTable");
            this.browseTra.SqlChampDeReference = "mm.no_mvtmagasin";
            this.browseTra.SQLLien = "";
            this.browseTra.SupportLocalization = false;
            this.browseTra.TabIndex = 0;
            this.browseTra.TailleHeader = 20;
            this.browseTra.Tailleligne = 18;
            this.browseTra.TailleSupHeader = 20;
            this.browseTra.Text = "browse2";
            this.vToolTip.SetToolTip(this.browseTra, "");
            this.browseTra.TreeColumn = null;
            this.browseTra.TypeFormSaisie = "";
            // 
            // bColColllection
            // 
            this.bColColllection.AutoGt = true;
            this.bColColllection.ChampSQL = "c.libelle";
            this.bColColllection.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColColllection.ColForeColor = System.Drawing.Color.Black;
            this.bColColllection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColColllection.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColColllection.IconPackImg = null;
            this.bColColllection.ListView = this.browseTra;
            this.bColColllection.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColColllection.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColColllection.Text = "Collection";
            this.bColColllection.Width = 75;
            // 
            // bColCodeEntete
            // 
            this.bColCodeEntete.AutoGt = true;
            this.bColCodeEntete.ChampSQL = "mm.code_ent";
            this.bColCodeEntete.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCodeEntete.ColForeColor = System.Drawing.Color.Black;
            this.bColCodeEntete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCodeEntete.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCodeEntete.FormatChamp = DalvaFen.ColumnCasing.Numeric;
            this.bColCodeEntete.IconPackImg = null;
            this.bColCodeEntete.ImageIndex = 0;
            this.bColCodeEntete.Lieur = 1;
            this.bColCodeEntete.ListView = this.browseTra;
            this.bColCodeEntete.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCodeEntete.ReturnLigne = true;
            this.bColCodeEntete.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCodeEntete.Text = "N° de transfert";
            this.bColCodeEntete.Width = 75;
            // 
            // bColDate
            // 
            this.bColDate.AutoGt = true;
            this.bColDate.ChampSQL = "mm.datevaleur";
            this.bColDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColDate.ColForeColor = System.Drawing.Color.Black;
            this.bColDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColDate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColDate.FormatChamp = DalvaFen.ColumnCasing.Date;
            this.bColDate.IconPackImg = null;
            this.bColDate.ImageIndex = 1;
            this.bColDate.Lieur = 2;
            this.bColDate.ListView = this.browseTra;
            this.bColDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColDate.ReturnLigne = true;
            this.bColDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColDate.Text = "Date de transfert";
            this.bColDate.Width = 75;
            // 
            // bColType
            // 
            this.bColType.AutoGt = true;
            this.bColType.ChampSQL = "mm.soustype";
            this.bColType.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColType.ColForeColor = System.Drawing.Color.Black;
            this.bColType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColType.IconPackImg = null;
            this.bColType.Lieur = 5;
            this.bColType.ListView = this.browseTra;
            this.bColType.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColType.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColType.Text = "Type";
            this.bColType.Width = 55;
            // 
            // bColLibelle
            // 
            this.bColLibelle.AutoGt = true;
            this.bColLibelle.ChampSQL = "e.libelle";
            this.bColLibelle.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibelle.ColForeColor = System.Drawing.Color.Black;
            this.bColLibelle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibelle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColLibelle.IconPackImg = null;
            this.bColLibelle.Lieur = 6;
            this.bColLibelle.ListView = this.browseTra;
            this.bColLibelle.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColLibelle.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibelle.Text = "Libellé";
            this.bColLibelle.Width = 75;
            // 
            // bMagasin
            // 
            this.bMagasin.AutoGt = true;
            this.bMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.ColForeColor = System.Drawing.Color.Black;
            this.bMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMagasin.IconPackImg = null;
            this.bMagasin.ListView = this.browseTra;
            this.bMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.Width = 80;
            // 
            // bMagasinLien
            // 
            this.bMagasinLien.AutoGt = true;
            this.bMagasinLien.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasinLien.ColForeColor = System.Drawing.Color.Black;
            this.bMagasinLien.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasinLien.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMagasinLien.IconPackImg = null;
            this.bMagasinLien.ListView = this.browseTra;
            this.bMagasinLien.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMagasinLien.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasinLien.Width = 80;
            // 
            // bColQteDemandee
            // 
            this.bColQteDemandee.AutoGt = true;
            this.bColQteDemandee.ChampSQL = "mm.t_qt_cde - mm.t_qt_mvtcde - mm.t_qt_a";
            this.bColQteDemandee.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bColQteDemandee.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColQteDemandee.ColForeColor = System.Drawing.Color.Black;
            this.bColQteDemandee.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColQteDemandee.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColQteDemandee.FormatChamp = DalvaFen.ColumnCasing.Numeric;
            this.bColQteDemandee.IconPackImg = null;
            this.bColQteDemandee.Lieur = 7;
            this.bColQteDemandee.ListView = this.browseTra;
            this.bColQteDemandee.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColQteDemandee.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bColQteDemandee.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColQteDemandee.Text = "Qté Restantes";
            this.bColQteDemandee.Width = 75;
            // 
            // vEmis
            // 
            this.vEmis.Appearance = System.Windows.Forms.Appearance.Button;
            this.vEmis.AutoSize = true;
            this.vEmis.Dock = System.Windows.Forms.DockStyle.Left;
            this.vEmis.ImageList = this.imageMenu;
            this.vEmis.Location = new System.Drawing.Point(0, 0);
            this.vEmis.Name = "vEmis";
            this.vEmis.Size = new System.Drawing.Size(137, 45);
            this.vEmis.TabIndex = 3;
            this.vEmis.Text = "Préparations de tra&nsferts";
            this.vEmis.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.vToolTip.SetToolTip(this.vEmis, "Liste tous les bons de commande internes ou de préparations pour votre magasin");
            this.vEmis.UseVisualStyleBackColor = false;
            this.vEmis.CheckedChanged += new System.EventHandler(this.vEmis_CheckedChanged);
            // 
            // imageMenu
            // 
            this.imageMenu.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageMenu.ImageSize = new System.Drawing.Size(32, 32);
            this.imageMenu.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // vRecep
            // 
            this.vRecep.Appearance = System.Windows.Forms.Appearance.Button;
            this.vRecep.AutoSize = true;
            this.vRecep.Dock = System.Windows.Forms.DockStyle.Left;
            this.vRecep.ImageList = this.imageMenu;
            this.vRecep.Location = new System.Drawing.Point(137, 0);
            this.vRecep.Name = "vRecep";
            this.vRecep.Size = new System.Drawing.Size(132, 45);
            this.vRecep.TabIndex = 4;
            this.vRecep.Text = "Récep&tions de transferts";
            this.vRecep.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.vToolTip.SetToolTip(this.vRecep, "Liste tous les bons de transferts à recevoir pour votre magasin ");
            this.vRecep.UseVisualStyleBackColor = false;
            this.vRecep.CheckedChanged += new System.EventHandler(this.vRecep_CheckedChanged);
            // 
            // vMonmagasin
            // 
            this.vMonmagasin.Dock = System.Windows.Forms.DockStyle.Right;
            this.vMonmagasin.ImageFromIconPack = null;
            this.vMonmagasin.Location = new System.Drawing.Point(488, 0);
            this.vMonmagasin.Name = "vMonmagasin";
            this.vMonmagasin.Size = new System.Drawing.Size(101, 45);
            this.vMonmagasin.TabIndex = 5;
            this.vMonmagasin.Text = "Mon magasin";
            this.vToolTip.SetToolTip(this.vMonmagasin, "Liste que les bons du magasin du réplicateur");
            this.vMonmagasin.UseVisualStyleBackColor = false;
            this.vMonmagasin.CheckedChanged += new System.EventHandler(this.vMonmagasin_CheckedChanged);
            // 
            // vToolTip
            // 
            this.vToolTip.AutoPopDelay = 5000;
            this.vToolTip.ToolTipTitle = "";
            this.vToolTip.UseAnimation = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.vButtonBonsTra);
            this.panel1.Controls.Add(this.vMonmagasin);
            this.panel1.Controls.Add(this.vRecep);
            this.panel1.Controls.Add(this.vEmis);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(589, 45);
            this.panel1.TabIndex = 6;
            this.vToolTip.SetToolTip(this.panel1, "");
            // 
            // vButtonBonsTra
            // 
            this.vButtonBonsTra.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonBonsTra.IconSize = 32;
            this.vButtonBonsTra.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonBonsTra.ImageFromIconPack = "imprimer";
            this.vButtonBonsTra.Location = new System.Drawing.Point(407, 10);
            this.vButtonBonsTra.MultiLineLabel = true;
            this.vButtonBonsTra.Name = "vButtonBonsTra";
            this.vButtonBonsTra.Size = new System.Drawing.Size(75, 23);
            this.vButtonBonsTra.TabIndex = 7;
            this.vButtonBonsTra.Text = "&Bons";
            this.vToolTip.SetToolTip(this.vButtonBonsTra, "");
            this.vButtonBonsTra.UseVisualStyleBackColor = true;
            this.vButtonBonsTra.Click += new System.EventHandler(this.vButtonBonsTra_Click);
            // 
            // ListTransfert
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.browseTra);
            this.Controls.Add(this.panel1);
            this.Name = "ListTransfert";
            this.Size = new System.Drawing.Size(589, 336);
            this.vToolTip.SetToolTip(this, "");
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private Browse.Browse browseTra;
        private Browse.BrowseColumnHeader bColColllection;
        private Browse.BrowseColumnHeader bColCodeEntete;
        private Browse.BrowseColumnHeader bColDate;
        private Browse.BrowseColumnHeader bColType;
        private Browse.BrowseColumnHeader bColLibelle;
        private Browse.BrowseColumnHeader bColQteDemandee;
        private VegaControl.VRadioButton vEmis;
        private VegaControl.VRadioButton vRecep;
        private VegaControl.VCheckBox vMonmagasin;
        private VegaControl.VTooltip vToolTip;
        private Browse.BrowseColumnHeader bMagasin;
        private Browse.BrowseColumnHeader bMagasinLien;
        private System.Windows.Forms.ImageList imageMenu;
        private VegaControl.VPanel panel1;
        private VegaControl.VButton vButtonBonsTra;
    }
}

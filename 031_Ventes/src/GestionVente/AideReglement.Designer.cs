namespace Ventes.GestionVente
{
    partial class AideReglement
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
            this.vAnnule = new VegaControl.Templates.VButtonTemplate();
            this.vSelect = new VegaControl.Templates.VButtonTemplate();
            this.browse1 = new Browse.Browse();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
            this.SuspendLayout();
            // 
            // vAnnule
            // 
            this.vAnnule.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right;
            this.vAnnule.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Vl_Rouge;
            this.vAnnule.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            this.vAnnule.IconSize = 32;
            this.vAnnule.Image = global::Resources.Resources.resDoublePic.Annuler;
            this.vAnnule.ImageAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            this.vAnnule.ImageFromIconPack = "Annuler";
            this.vAnnule.Location = new global::System.Drawing.Point(248, 231);
            this.vAnnule.MultiLineLabel = true;
            this.vAnnule.Name = "vAnnule";
            this.vAnnule.Size = new global::System.Drawing.Size(75, 23);
            this.vAnnule.TabIndex = 0;
            this.vAnnule.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vAnnule, "Annule la modification des données et revient aux valeurs précédentes");
            this.vAnnule.UseVisualStyleBackColor = true;
            this.vAnnule.Click += new global::System.EventHandler(this.vAnnule_Click);
            // 
            // vSelect
            // 
            this.vSelect.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right;
            this.vSelect.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Vl_Bleu;
            this.vSelect.IconSize = 32;
            this.vSelect.Image = global::Resources.Resources.resDoublePic.Ok;
            this.vSelect.ImageAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            this.vSelect.ImageFromIconPack = "Ok";
            this.vSelect.Location = new global::System.Drawing.Point(151, 231);
            this.vSelect.MultiLineLabel = true;
            this.vSelect.Name = "vSelect";
            this.vSelect.Size = new global::System.Drawing.Size(91, 23);
            this.vSelect.TabIndex = 1;
            this.vSelect.Text = "Sé&lectionner";
            this.vToolTip.SetToolTip(this.vSelect, "Sélectionne l\'élément");
            this.vSelect.UseVisualStyleBackColor = true;
            this.vSelect.Click += new global::System.EventHandler(this.vSelect_Click);
            // 
            // browse1
            // 
            this.browse1.AllowDrop = true;
            this.browse1.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom)
                        | global::System.Windows.Forms.AnchorStyles.Left)
                        | global::System.Windows.Forms.AnchorStyles.Right)));
            this.browse1.BackColor_ligne1 = global::System.Drawing.Color.FromArgb(220, 232, 255);
            this.browse1.BackColor_ligne2 = global::System.Drawing.SystemColors.Window;
            this.browse1.BCreer = null;
            this.browse1.BLien = null;
            this.browse1.BModifier = null;
            this.browse1.BSelect = null;
            this.browse1.BSupprimer = null;
            this.browse1.ColorDisable = global::System.Drawing.SystemColors.GrayText;
            this.browse1.ColorFondTotal = global::System.Drawing.SystemColors.Window;
            this.browse1.ColorGrille = global::System.Drawing.Color.LightGray;
            this.browse1.ColorPreSelectFond = global::System.Drawing.Color.FromArgb(231, 237, 245);
            this.browse1.ColorSelectContour = global::System.Drawing.SystemColors.Highlight;
            this.browse1.ColorSelectFond = global::System.Drawing.Color.FromArgb(185, 203, 231);
            this.browse1.ColorTotal = global::System.Drawing.SystemColors.WindowText;
            this.browse1.Columns.AddRange(new Browse.BrowseColumnHeader[] {
            this.browseColumnHeader1,
            this.browseColumnHeader2});
            this.browse1.DropBeforeItem = null;
            this.browse1.ForeColor_ligne1 = global::System.Drawing.SystemColors.WindowText;
            this.browse1.ForeColor_ligne2 = global::System.Drawing.SystemColors.WindowText;
            this.browse1.LinkedTabForms = null;
            this.browse1.Location = new global::System.Drawing.Point(12, 12);
            this.browse1.Name = "browse1";
            this.browse1.Size = new global::System.Drawing.Size(311, 213);
            this.browse1.SqlAddTable = "reglement";
            this.browse1.SqlChampDeReference = "no_reglement";
            this.browse1.GuidBrowse = "{3AC4206F-E711-456B-9456-30416C063E7E}";
            this.browse1.SQLLien = "";
            this.browse1.SqlUseDistinct = false;
            this.browse1.SupportLocalization = false;
            this.browse1.TabIndex = 2;
            this.browse1.TailleHeader = 20;
            this.browse1.Tailleligne = 18;
            this.browse1.Text = "browse1";
            this.vToolTip.SetToolTip(this.browse1, "");
            this.browse1.TreeColumn = null;
            this.browse1.TypeFormSaisie = "";
            this.browse1.DoubleClick += new global::System.EventHandler(this.browse1_DoubleClick);
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.ChampSQL = "type_reg";
            this.browseColumnHeader1.ColFont = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ColForeColor = global::System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.FormatChamp = DalvaFen.ColumnCasing.UpperCase;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ImageIndex = 0;
            this.browseColumnHeader1.InfoToolTip = "Type de règlements";
            this.browseColumnHeader1.ListView = this.browse1;
            this.browseColumnHeader1.MargeColumn = new global::System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.PosIndex = 0;
            this.browseColumnHeader1.Text = "Type";
            this.browseColumnHeader1.Width = 60;
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.ChampSQL = "libelle";
            this.browseColumnHeader2.ColFont = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ColForeColor = global::System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ListView = this.browse1;
            this.browseColumnHeader2.MargeColumn = new global::System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.PosIndex = 1;
            this.browseColumnHeader2.Text = "Libellés règlements";
            this.browseColumnHeader2.Width = 224;
            // 
            // AideReglement
            // 
            this.AcceptButton = this.vSelect;
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vAnnule;
            this.ClientSize = new global::System.Drawing.Size(335, 266);
            this.Controls.Add(this.browse1);
            this.Controls.Add(this.vSelect);
            this.Controls.Add(this.vAnnule);
            this.MinimumSize = new global::System.Drawing.Size(300, 200);
            this.Name = "AideReglement";
            this.Text = "Recherche d\'un règlement";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

        }

        #endregion

        private VegaControl.Templates.VButtonTemplate vAnnule;

        private VegaControl.Templates.VButtonTemplate vSelect;
        private Browse.Browse browse1;
        private Browse.BrowseColumnHeader browseColumnHeader1;
        private Browse.BrowseColumnHeader browseColumnHeader2;
    }
}

using DalvaFen;
using System.Windows.Forms;
using Browse;

namespace Clients
{
    partial class AdresseMembre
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
            this.bType = new Browse.BrowseColumnHeader();
            this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
            this.badr1 = new Browse.BrowseColumnHeader();
            this.badr2 = new Browse.BrowseColumnHeader();
            this.badr3 = new Browse.BrowseColumnHeader();
            this.bcodepostal = new Browse.BrowseColumnHeader();
            this.bville = new Browse.BrowseColumnHeader();
            this.bpays = new Browse.BrowseColumnHeader();
            this.browseColumnHeader9 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader10 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader11 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader12 = new Browse.BrowseColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
            this.vTabControl.SuspendLayout();
            this.vTabPageMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vLabelTxt
            // 
            this.vLabelTxt.Text = "Sélectionnez ou créer ci-dessous une adresse alternative pour le client";
            this.vToolTip.SetToolTip(this.vLabelTxt, "");
            // 
            // vButtonClose
            // 
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            // 
            // vButtonSelect
            // 
            this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l\'élément");
            // 
            // vButtonCreate
            // 
            this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
            // 
            // vButtonModify
            // 
            this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l\'enregistrement actuellement sélectionné");
            // 
            // vButtonDelete
            // 
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l\'enregistrement actuellement sélectionné");
            // 
            // vPictureBox
            // 
            this.vPictureBox.ImageFromIconPack = "paramCodePostal";
            this.vToolTip.SetToolTip(this.vPictureBox, "");
            // 
            // vTabControl
            // 
            this.vToolTip.SetToolTip(this.vTabControl, "");
            // 
            // vTabPageMain
            // 
            this.vToolTip.SetToolTip(this.vTabPageMain, "");
            // 
            // browse
            // 
            this.browse.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bType,
            this.browseColumnHeader3,
            this.browseColumnHeader2,
            this.badr1,
            this.badr2,
            this.badr3,
            this.bcodepostal,
            this.bville,
            this.bpays,
            this.browseColumnHeader9,
            this.browseColumnHeader10,
            this.browseColumnHeader11,
            this.browseColumnHeader12});
            this.browse.SqlAddColSelect = "p.no_pays";
            this.browse.SqlAddTable = "adresses AS ad LEFT JOIN membre AS m ON(m.no_membre = ad.no_membre) LEFT JOIN pays " +
    "AS p ON(p.no_pays = ad.no_pays)";
            this.browse.SqlAddWhere = "ad.no_membre = \'0\'";
            this.browse.SqlChampDeReference = "no_adresses";
            this.browse.GuidBrowse = "{2B902313-5663-43D4-974C-3BADF6A63A65}";
            this.browse.TailleHeader = 20;
            this.browse.Tailleligne = 18;
            this.vToolTip.SetToolTip(this.browse, "");
            this.browse.TypeFormSaisie = "Clients.ModifAdresses,Clients";
            this.browse.EventModification += new Listes.EventData(this.browse_EventCreation);
            this.browse.EventCreation += new Listes.EventData(this.browse_EventCreation);
            // 
            // bType
            // 
            this.bType.ChampSQL = "ad.typeadresse";
            this.bType.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bType.ColForeColor = System.Drawing.Color.Black;
            this.bType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bType.FormatChamp = DalvaFen.ColumnCasing.NumEnumToLib;
            this.bType.IconPackImg = null;
            this.bType.ListView = this.browse;
            this.bType.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bType.PosIndex = 0;
            this.bType.Text = "Type d\'adresse";
            this.bType.Width = 90;
            // 
            // browseColumnHeader3
            // 
            this.browseColumnHeader3.ChampSQL = "ad.libelle";
            this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.ListView = this.browse;
            this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.PosIndex = 1;
            this.browseColumnHeader3.Text = "Nom de l\'adresse";
            this.browseColumnHeader3.Width = 90;
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.ChampSQL = "ad.raisonsociale";
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ListView = this.browse;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.PosIndex = 2;
            this.browseColumnHeader2.Text = "Raison sociale";
            this.browseColumnHeader2.Width = 90;
            // 
            // badr1
            // 
            this.badr1.ChampSQL = "ad.adresse1";
            this.badr1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.badr1.ColForeColor = System.Drawing.Color.Black;
            this.badr1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.badr1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.badr1.IconPackImg = null;
            this.badr1.ListView = this.browse;
            this.badr1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.badr1.PosIndex = 3;
            this.badr1.Text = "Adresse (1)";
            this.badr1.Width = 90;
            // 
            // badr2
            // 
            this.badr2.ChampSQL = "ad.adresse2";
            this.badr2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.badr2.ColForeColor = System.Drawing.Color.Black;
            this.badr2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.badr2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.badr2.IconPackImg = null;
            this.badr2.ListView = this.browse;
            this.badr2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.badr2.PosIndex = 4;
            this.badr2.Text = "Adresse (2)";
            this.badr2.Width = 90;
            // 
            // badr3
            // 
            this.badr3.ChampSQL = "ad.adresse3";
            this.badr3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.badr3.ColForeColor = System.Drawing.Color.Black;
            this.badr3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.badr3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.badr3.IconPackImg = null;
            this.badr3.ListView = this.browse;
            this.badr3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.badr3.PosIndex = 5;
            this.badr3.Text = "Adresse (3)";
            this.badr3.Width = 90;
            // 
            // bcodepostal
            // 
            this.bcodepostal.ChampSQL = "ad.code_postal";
            this.bcodepostal.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bcodepostal.ColForeColor = System.Drawing.Color.Black;
            this.bcodepostal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bcodepostal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bcodepostal.IconPackImg = null;
            this.bcodepostal.ListView = this.browse;
            this.bcodepostal.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bcodepostal.PosIndex = 6;
            this.bcodepostal.Text = "Code postal";
            this.bcodepostal.Width = 90;
            // 
            // bville
            // 
            this.bville.ChampSQL = "ad.ville";
            this.bville.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bville.ColForeColor = System.Drawing.Color.Black;
            this.bville.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bville.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bville.IconPackImg = null;
            this.bville.ListView = this.browse;
            this.bville.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bville.PosIndex = 7;
            this.bville.Text = "Ville";
            this.bville.Width = 90;
            // 
            // bpays
            // 
            this.bpays.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bpays.ColForeColor = System.Drawing.Color.Black;
            this.bpays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bpays.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bpays.IconPackImg = null;
            this.bpays.ListView = this.browse;
            this.bpays.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bpays.PosIndex = 8;
            // 
            // browseColumnHeader9
            // 
            this.browseColumnHeader9.ChampSQL = "ad.tel1";
            this.browseColumnHeader9.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader9.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader9.IconPackImg = null;
            this.browseColumnHeader9.ListView = this.browse;
            this.browseColumnHeader9.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader9.PosIndex = 9;
            this.browseColumnHeader9.Text = "Téléphone";
            this.browseColumnHeader9.Width = 70;
            // 
            // browseColumnHeader10
            // 
            this.browseColumnHeader10.ChampSQL = "ad.fax";
            this.browseColumnHeader10.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader10.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader10.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader10.IconPackImg = null;
            this.browseColumnHeader10.ListView = this.browse;
            this.browseColumnHeader10.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader10.PosIndex = 10;
            this.browseColumnHeader10.Text = "Fax";
            this.browseColumnHeader10.Width = 70;
            // 
            // browseColumnHeader11
            // 
            this.browseColumnHeader11.ChampSQL = "m.nom";
            this.browseColumnHeader11.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader11.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader11.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader11.IconPackImg = null;
            this.browseColumnHeader11.ListView = this.browse;
            this.browseColumnHeader11.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader11.PosIndex = 11;
            this.browseColumnHeader11.Text = "Nom";
            this.browseColumnHeader11.Width = 90;
            // 
            // browseColumnHeader12
            // 
            this.browseColumnHeader12.ChampSQL = "m.prenom";
            this.browseColumnHeader12.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader12.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader12.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader12.IconPackImg = null;
            this.browseColumnHeader12.ListView = this.browse;
            this.browseColumnHeader12.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader12.PosIndex = 12;
            this.browseColumnHeader12.Text = "Prénom";
            this.browseColumnHeader12.Width = 90;
            // 
            // AdresseMembre
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 286);
            this.Intro = "Adresse du client";
            this.Name = "AdresseMembre";
            this.Picture = "paramCodePostal";
            this.Text = "Liste des adresses clients";
            this.vToolTip.SetToolTip(this, "");
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
            this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Browse.BrowseColumnHeader bType;
        private Browse.BrowseColumnHeader browseColumnHeader2;
        private Browse.BrowseColumnHeader browseColumnHeader3;
        private Browse.BrowseColumnHeader badr1;
        private Browse.BrowseColumnHeader badr2;
        private Browse.BrowseColumnHeader badr3;
        private Browse.BrowseColumnHeader bcodepostal;
        private Browse.BrowseColumnHeader bville;
        private Browse.BrowseColumnHeader browseColumnHeader9;
        private Browse.BrowseColumnHeader browseColumnHeader10;
        private Browse.BrowseColumnHeader browseColumnHeader11;
        private Browse.BrowseColumnHeader browseColumnHeader12;
        private Browse.BrowseColumnHeader bpays;
    }
}

using ObnoTor;
using Browse;
using DesignProgress;
using IOLicence;
using LienSGBDM;
using Listes;
using MReportDesigner;
using MReportDesigner.CustomReportEditor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TemplateObjet;
using VegaControl;
using VegaControl.Templates;

namespace MReportDesigner.UI
{
    partial class ElementsManager
    {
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader4 = new Browse.BrowseColumnHeader();
            this.vLabelVariante = new VegaControl.VLabel();
            this.avEnumVariante = new VegaControl.AvComboBoxEnum();
            this.vButtonPublish = new VegaControl.VButton();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
            this.vTabControl.SuspendLayout();
            this.vTabPageMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vSeparator1.Size = new System.Drawing.Size(528, 16);
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vSeparator2.Location = new System.Drawing.Point(8, 252);
            this.vSeparator2.Size = new System.Drawing.Size(584, 10);
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vLabelTxt
            // 
            this.vLabelTxt.Size = new System.Drawing.Size(528, 40);
            this.vLabelTxt.Text = "Un élément d\'édition est une \"brique\" qui vous permet de construire une édition s" +
    "ur-mesure à partir des données de la base.";
            this.vToolTip.SetToolTip(this.vLabelTxt, "");
            // 
            // vButtonClose
            // 
            this.vButtonClose.Location = new System.Drawing.Point(517, 266);
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            // 
            // vButtonSelect
            // 
            this.vButtonSelect.Location = new System.Drawing.Point(420, 266);
            this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l\'élément");
            // 
            // vButtonCreate
            // 
            this.vButtonCreate.Location = new System.Drawing.Point(7, 266);
            this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
            // 
            // vButtonModify
            // 
            this.vButtonModify.Location = new System.Drawing.Point(88, 266);
            this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l\'enregistrement actuellement sélectionné");
            // 
            // vButtonDelete
            // 
            this.vButtonDelete.Location = new System.Drawing.Point(169, 266);
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l\'enregistrement actuellement sélectionné");
            // 
            // vPictureBox
            // 
            this.vPictureBox.ImageFromIconPack = "EditionType";
            this.vToolTip.SetToolTip(this.vPictureBox, "");
            // 
            // vTabControl
            // 
            this.vTabControl.Size = new System.Drawing.Size(584, 194);
            this.vToolTip.SetToolTip(this.vTabControl, "");
            // 
            // vTabPageMain
            // 
            this.vTabPageMain.Size = new System.Drawing.Size(576, 168);
            this.vToolTip.SetToolTip(this.vTabPageMain, "");
            // 
            // browse
            // 
            this.browse.BSelect = this.vButtonSelect;
            this.browse.Columns.AddRange(new Browse.BrowseColumnHeader[] {
            this.browseColumnHeader2,
            this.browseColumnHeader4,
            this.browseColumnHeader1,
            this.browseColumnHeader3});
            this.browse.SauveIcone = true;
            this.browse.Size = new System.Drawing.Size(576, 168);
            this.browse.SqlAddColSelect = "e.def, e.category, e.protected, e.uid";
            this.browse.SqlAddTable = "definitions AS e";
            this.browse.SqlChampDeReference = "e.no_definitions";
            this.browse.SupportLocalization = true;
            this.browse.TailleHeader = 20;
            this.browse.Tailleligne = 18;
            this.browse.TailleSupHeader = 20;
            this.browse.GuidBrowse = "{DAFE167E-3DDD-4545-9865-F3C94761D1D2}";
            this.vToolTip.SetToolTip(this.browse, "");
            this.browse.TypeFormSaisie = "MReportDesigner.UI.SQLElementsModif, MReportDesigner";
            this.browse.ApresConstructionListe += new Listes.EventBrowse(this.browse_ApresConstructionListe);
            this.browse.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browse_SelectedIndexChanged);
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.ChampSQL = "libelle";
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ImageIndex = 1;
            this.browseColumnHeader2.ListView = this.browse;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.Text = "Nom de la donnée";
            this.browseColumnHeader2.Width = 200;
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.ChampSQL = "libelle";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ListView = this.browse;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.Text = "Abréviation";
            this.browseColumnHeader1.Width = 100;
            // 
            // browseColumnHeader3
            // 
            this.browseColumnHeader3.ChampSQL = "libelle";
            this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.ListView = this.browse;
            this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.Text = "Légende";
            this.browseColumnHeader3.Width = 400;
            // 
            // browseColumnHeader4
            // 
            this.browseColumnHeader4.ChampSQL = "uid";
            this.browseColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader4.FormatChamp = (DalvaFen.ColumnCasing)(2);
            this.browseColumnHeader4.IconPackImg = null;
            this.browseColumnHeader4.InfoToolTip = "Numéro d\'identification unique";
            this.browseColumnHeader4.ListView = this.browse;
            this.browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.Text = "GUID";
            this.browseColumnHeader4.Width = 0;
            // 
            // vLabelVariante
            // 
            this.vLabelVariante.AutoSize = true;
            this.vLabelVariante.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelVariante.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelVariante.Location = new System.Drawing.Point(142, 56);
            this.vLabelVariante.Name = "vLabelVariante";
            this.vLabelVariante.Size = new System.Drawing.Size(55, 13);
            this.vLabelVariante.TabIndex = 1;
            this.vLabelVariante.Text = "Variante : ";
            this.vToolTip.SetToolTip(this.vLabelVariante, "");
            this.vLabelVariante.Visible = false;
            // 
            // avEnumVariante
            // 
            this.avEnumVariante.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avEnumVariante.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avEnumVariante.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avEnumVariante.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avEnumVariante.DropDownWidth = 150;
            this.avEnumVariante.Enumeration = "VReport.Constantes.VReportAgregatMode, VReport";
            this.avEnumVariante.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avEnumVariante.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avEnumVariante.FormattingEnabled = true;
            this.avEnumVariante.Location = new System.Drawing.Point(204, 52);
            this.avEnumVariante.Name = "avEnumVariante";
            this.avEnumVariante.Size = new System.Drawing.Size(169, 21);
            this.avEnumVariante.TabIndex = 6010;
            this.vToolTip.SetToolTip(this.avEnumVariante, "");
            this.avEnumVariante.Visible = false;
            // 
            // vButtonPublish
            // 
            this.vButtonPublish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonPublish.IconSize = 32;
            this.vButtonPublish.ImageFromIconPack = null;
            this.vButtonPublish.Location = new System.Drawing.Point(258, 266);
            this.vButtonPublish.MultiLineLabel = true;
            this.vButtonPublish.Name = "vButtonPublish";
            this.vButtonPublish.Size = new System.Drawing.Size(75, 23);
            this.vButtonPublish.TabIndex = 6011;
            this.vButtonPublish.Text = "Publier";
            this.vToolTip.SetToolTip(this.vButtonPublish, "");
            this.vButtonPublish.UseVisualStyleBackColor = true;
            this.vButtonPublish.Click += new System.EventHandler(this.vButtonPublish_Click);
            // 
            // ElementsManager
            // 
            this.ClientSize = new System.Drawing.Size(600, 301);
            this.Controls.Add(this.vButtonPublish);
            this.Controls.Add(this.avEnumVariante);
            this.Controls.Add(this.vLabelVariante);
            this.Intro = "Un élément d\'édition est une \"brique\" qui vous permet de construire une édition s" +
    "ur-mesure à partir des données de la base.";
            this.MinimumSize = new System.Drawing.Size(608, 325);
            this.Name = "ElementsManager";
            this.Picture = "EditionType";
            this.Rights = IOLicence.CSTRights.ManageReports;
            this.Text = "Fenêtre des éléments d\'édition";
            this.vToolTip.SetToolTip(this, "");
            this.Controls.SetChildIndex(this.vSeparator2, 0);
            this.Controls.SetChildIndex(this.vButtonClose, 0);
            this.Controls.SetChildIndex(this.vButtonSelect, 0);
            this.Controls.SetChildIndex(this.vButtonCreate, 0);
            this.Controls.SetChildIndex(this.vButtonModify, 0);
            this.Controls.SetChildIndex(this.vButtonDelete, 0);
            this.Controls.SetChildIndex(this.vLabelTxt, 0);
            this.Controls.SetChildIndex(this.vPictureBox, 0);
            this.Controls.SetChildIndex(this.vSeparator1, 0);
            this.Controls.SetChildIndex(this.vTabControl, 0);
            this.Controls.SetChildIndex(this.vLabelVariante, 0);
            this.Controls.SetChildIndex(this.avEnumVariante, 0);
            this.Controls.SetChildIndex(this.vButtonPublish, 0);
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
            this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Browse.BrowseColumnHeader browseColumnHeader1;
        private Browse.BrowseColumnHeader browseColumnHeader2;
        private Browse.BrowseColumnHeader browseColumnHeader3;
        private Browse.BrowseColumnHeader browseColumnHeader4;
        private VegaControl.VLabel vLabelVariante;
        private VegaControl.AvComboBoxEnum avEnumVariante;
        private VButton vButtonPublish;
    }
}

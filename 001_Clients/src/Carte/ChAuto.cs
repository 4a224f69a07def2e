/*
 * Sets up an inherited list window over the paramchauto table. The browse keys rows by
 * no_paramchauto, shows the libelle field under the Nom header, and opens records in the form type
 * named by TypeFormSaisie. Everything else here only sets captions, the icon and blank tooltips.
 */
using IOLicence;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Templates;
using Browse;
using VegaControl;
// Références internes
using Parametre;
using Parametrage;
using evroBex.Ventes;

namespace Clients.Carte
{
    public class ChAuto : ManagingWindow
    {
        public ChAuto()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Frees the designer components only on an explicit Dispose call, then lets the base class
        /// release its own controls.
        /// </summary>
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
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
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
            this.vLabelTxt.Text = "Liste des générations des bons de remise en automatique (RB)";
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
            this.vPictureBox.ImageFromIconPack = "paramCarteFidel";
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
            this.browseColumnHeader1});
            this.browse.GuidBrowse = "{C9187D11-3784-42D4-B933-2597B2DBE5E2}";
            this.browse.SqlAddTable = "paramchauto";
            this.browse.SqlChampDeReference = "no_paramchauto";
            this.browse.TailleHeader = 20;
            this.browse.Tailleligne = 18;
            this.browse.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browse, "");
            this.browse.TypeFormSaisie = "Clients.Carte.ParamChAutoModif,Clients";
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.AutoGt = true;
            this.browseColumnHeader1.ChampSQL = "libelle";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ListView = this.browse;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.Text = "Nom";
            this.browseColumnHeader1.Width = 408;
            // 
            // ChAuto
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 286);
            this.Intro = "Liste des générations des bons de remise en automatique (RB)";
            this.Name = "ChAuto";
            this.Picture = "paramCarteFidel";
            this.Rights = ((IOLicence.CSTRights)(196));
            this.Text = "Bons de remise en automatique";
            this.vToolTip.SetToolTip(this, "");
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
            this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The browse's only column; it is created at the start of InitializeComponent because
        /// Columns.AddRange needs it.
        /// </summary>
        private BrowseColumnHeader browseColumnHeader1;
    }
}

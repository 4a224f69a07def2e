using LienSGBDM.UIs;
using Listes;
using evroBex;

namespace Ventes.GestionVente
{
    partial class ListArticle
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
            this.vAnnuler = new VegaControl.Templates.VButtonTemplate();
            this.fileSchema1 = new FileSchema(this.components);
            this.bDetailVenteSelect1 = new Ventes.GestionVente.BDetailVenteSelect();
            this.vRetour = new VegaControl.VButton();
            this.vRetourD = new VegaControl.VButton();
            this.SuspendLayout();
            // 
            // vAnnuler
            // 
            this.vAnnuler.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Cancel;
            this.vAnnuler.Location = new System.Drawing.Point(459, 371);
            this.vAnnuler.Name = "vAnnuler";
            this.vAnnuler.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vAnnuler, "Annule la modification des données et revient aux valeurs précédentes");
            this.vAnnuler.UseVisualStyleBackColor = true;
            this.vAnnuler.Click += new System.EventHandler(this.vAnnuler_Click);
            // 
            // fileSchema1
            // 
            this.fileSchema1.Table = "ligvte";
            // 
            // bDetailVenteSelect1
            // 
            this.bDetailVenteSelect1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bDetailVenteSelect1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bDetailVenteSelect1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bDetailVenteSelect1.BClone = null;
            this.bDetailVenteSelect1.BCreer = null;
            this.bDetailVenteSelect1.BModifier = null;
            this.bDetailVenteSelect1.BSelect = null;
            this.bDetailVenteSelect1.BSupprimer = null;
            this.bDetailVenteSelect1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bDetailVenteSelect1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bDetailVenteSelect1.ColorGrille = System.Drawing.Color.LightGray;
            this.bDetailVenteSelect1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.bDetailVenteSelect1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bDetailVenteSelect1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.bDetailVenteSelect1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bDetailVenteSelect1.FenetrePop = false;
            this.bDetailVenteSelect1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bDetailVenteSelect1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bDetailVenteSelect1.Location = new System.Drawing.Point(8, 8);
            this.bDetailVenteSelect1.Metro = false;
            this.bDetailVenteSelect1.MultiSelect = true;
            this.bDetailVenteSelect1.Name = "bDetailVenteSelect1";
            this.bDetailVenteSelect1.SelectNiveauTree = 0;
            this.bDetailVenteSelect1.Size = new System.Drawing.Size(526, 357);
            this.bDetailVenteSelect1.TabIndex = 0;
            this.bDetailVenteSelect1.TailleHeader = 40;
            this.bDetailVenteSelect1.TailleHeaderAuto = false;
            this.bDetailVenteSelect1.Tailleligne = 40;
            this.bDetailVenteSelect1.TailleLigneAuto = false;
            this.bDetailVenteSelect1.TailleSupHeader = 20;
            this.bDetailVenteSelect1.TailleSupHeaderAuto = false;
            this.bDetailVenteSelect1.Text = "bDetailVenteSelect1";
            this.vToolTip.SetToolTip(this.bDetailVenteSelect1, "");
            this.bDetailVenteSelect1.TreeColumn = null;
            this.bDetailVenteSelect1.TypeFormSaisie = "";
            this.bDetailVenteSelect1.ControleLigneParLigne += new Listes.BrowseMem<evroBex.MetierDebit.DetVte>.TControleLigneParLigne(this.bDetailVenteSelect1_ControleLigneParLigne);
            this.bDetailVenteSelect1.DoubleClick += new System.EventHandler(this.bDetailVenteSelect1_DoubleClick);
            // 
            // vRetour
            // 
            this.vRetour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vRetour.IconSize = 32;
            this.vRetour.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vRetour.ImageFromIconPack = "Ok";
            this.vRetour.Location = new System.Drawing.Point(369, 371);
            this.vRetour.MultiLineLabel = true;
            this.vRetour.Name = "vRetour";
            this.vRetour.Size = new System.Drawing.Size(84, 23);
            this.vRetour.TabIndex = 2;
            this.vRetour.Text = "Retour";
            this.vToolTip.SetToolTip(this.vRetour, "Retours des articles sélectionnés");
            this.vRetour.UseVisualStyleBackColor = true;
            this.vRetour.Click += new System.EventHandler(this.vRetour_Click);
            // 
            // vRetourD
            // 
            this.vRetourD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vRetourD.IconSize = 32;
            this.vRetourD.ImageFromIconPack = null;
            this.vRetourD.Location = new System.Drawing.Point(8, 371);
            this.vRetourD.MultiLineLabel = true;
            this.vRetourD.Name = "vRetourD";
            this.vRetourD.Size = new System.Drawing.Size(129, 23);
            this.vRetourD.TabIndex = 1;
            this.vRetourD.Text = "Retour défectueux";
            this.vToolTip.SetToolTip(this.vRetourD, "Retours des articles sélectionnés en défectueux");
            this.vRetourD.UseVisualStyleBackColor = true;
            this.vRetourD.Click += new System.EventHandler(this.vRetourD_Click);
            // 
            // ListArticle
            // 
            this.AcceptButton = this.vRetour;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vAnnuler;
            this.ClientSize = new System.Drawing.Size(546, 406);
            this.Controls.Add(this.vRetourD);
            this.Controls.Add(this.vRetour);
            this.Controls.Add(this.bDetailVenteSelect1);
            this.Controls.Add(this.vAnnuler);
            this.Name = "ListArticle";
            this.Text = "Liste des articles du ticket";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

        }

        #endregion

        private BDetailVenteSelect bDetailVenteSelect1;
        private VegaControl.Templates.VButtonTemplate vAnnuler;
        private FileSchema fileSchema1;
        private VegaControl.VButton vRetour;
        private VegaControl.VButton vRetourD;
    }
}

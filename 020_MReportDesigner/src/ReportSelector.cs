/*
 * Shows a dialog where the user picks one report definition from a list of free-edition
 * definitions and confirms or cancels. The list control is filled when the form is first shown.
 * The caller can set Selectors before that. Each selection change copies the chosen DefinitionItem
 * into SelectedReport. The OK and Cancel buttons set DialogResult and close the form, so the
 * caller reads SelectedReport after ShowDialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using MReportDesigner.Manager;
using piu_GestionStock.Metier.BaseSetup;

namespace MReportDesigner
{
    /// <summary>
    /// Fenetre affichant la liste des états ou des classeurs
    /// </summary>
    public class ReportSelector : VForm
    {
        #region Attributs

        /// <summary>
        /// Stays null until a DefinitionItem is selected. A later empty or non-DefinitionItem
        /// selection keeps the previous value.
        /// </summary>
        public DefinitionItem SelectedReport;

        protected VegaControl.Templates.VButtonTemplate vButtonCancel;
        protected VegaControl.Templates.VButtonTemplate vButtonOk;
        private DefinitionsControl definitionsCtrl;
        private IContainer components;

        #endregion Attributs

        #region Constructeur

        /// <summary>
        /// Fenetre affichant la liste des états ou des classeurs
        /// </summary>
        public ReportSelector()
        {
            InitializeComponent();
            // Loading on Shown instead of here lets Selectors and the category set after
            // construction apply to the first refresh.
            this.Shown += delegate
            {
                definitionsCtrl.RefreshListe();
            };

            // Limits the listed definitions to the EditionLibre category; this runs before the
            // Shown refresh.
            definitionsCtrl.CategoriesHandled = MetierDefinitions.Category.EditionLibre;

            definitionsCtrl.SelectedChange += delegate
            {
                if(definitionsCtrl.SelectedItem != null)
                {
                    DefinitionItem def = definitionsCtrl.SelectedItem as DefinitionItem;
                    if(def != null)
                    {
                        SelectedReport = def;
                    }
                }

            };
        }
        #endregion Constructeur

        #region Events

        private void vButtonOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void vButtonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion Events

        /// <summary>
        /// Selecteurs disponibles
        /// </summary>
        public string[] Selectors
        {
            // Delegates to the list control; the form keeps no copy of its own.
            get {
                return definitionsCtrl.Selectors;}
            set {
                definitionsCtrl.Selectors = value;}
        }

        /// <summary>
        /// Frees the designer's component container and then the base form's resources.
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

        ///// <summary>
        ///// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        ///// le contenu de cette méthode avec l'éditeur de code.
        ///// </summary>
        private void InitializeComponent()
        {
            this.definitionsCtrl = new MReportDesigner.Manager.DefinitionsControl();
            this.vButtonCancel = new VegaControl.Templates.VButtonTemplate();
            this.vButtonOk = new VegaControl.Templates.VButtonTemplate();
            this.SuspendLayout();
            // 
            // definitionsCtrl
            // 
            this.definitionsCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.definitionsCtrl.BackColor = System.Drawing.SystemColors.Control;
            this.definitionsCtrl.CategoriesHandled = MetierDefinitions.Category.EditionLibre;
            this.definitionsCtrl.ImgDefaultDossier = "EditionDossier48";
            this.definitionsCtrl.Location = new System.Drawing.Point(0, 0);
            this.definitionsCtrl.Name = "definitionsCtrl";
            this.definitionsCtrl.SelectedItem = null;
            this.definitionsCtrl.Size = new System.Drawing.Size(576, 310);
            this.definitionsCtrl.TabIndex = 0;
            this.vToolTip.SetToolTip(this.definitionsCtrl, "");
            // 
            // vButtonCancel
            // 
            this.vButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.CancelCrossIcon_32;
            this.vButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonCancel.IconSize = 32;
            this.vButtonCancel.Image = null;
            this.vButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonCancel.ImageFromIconPack = "Annuler";
            this.vButtonCancel.Location = new System.Drawing.Point(496, 312);
            this.vButtonCancel.MultiLineLabel = true;
            this.vButtonCancel.Name = "vButtonCancel";
            this.vButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.vButtonCancel.TabIndex = 4;
            this.vButtonCancel.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonCancel.Click += new System.EventHandler(this.vButtonCancel_Click);
            // 
            // vButtonOk
            // 
            this.vButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonOk.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.BlueBigArrow_32;
            this.vButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vButtonOk.IconSize = 32;
            this.vButtonOk.Image = null;
            this.vButtonOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonOk.ImageFromIconPack = "Ok";
            this.vButtonOk.Location = new System.Drawing.Point(415, 312);
            this.vButtonOk.MultiLineLabel = true;
            this.vButtonOk.Name = "vButtonOk";
            this.vButtonOk.Size = new System.Drawing.Size(75, 23);
            this.vButtonOk.TabIndex = 3;
            this.vButtonOk.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vButtonOk, "Valide les modifications et ferme la fenêtre");
            this.vButtonOk.Click += new System.EventHandler(this.vButtonOk_Click);
            // 
            // ReportSelecter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(576, 341);
            this.Controls.Add(this.vButtonCancel);
            this.Controls.Add(this.vButtonOk);
            this.Controls.Add(this.definitionsCtrl);
            this.Name = "ReportSelecter";
            this.Text = "Sélectionnez une analyse ou un rapport à ajouter";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

        }

        #endregion
    }
}

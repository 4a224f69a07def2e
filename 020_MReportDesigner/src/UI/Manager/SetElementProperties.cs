/*
 * Dialog that shows one property grid for a selected report element and applies its edits.
 * PublishDatas picks the grid from the element's runtime type. PublishEPG then places that grid
 * alone in vPanelController, sizes the window to it and listens to its Change event. Each change
 * runs a dry-run CheckApply(false), and OK and Apply are enabled only when the grids report
 * pending work. OK and Apply both call CheckApply(true), which commits through every grid in the
 * panel and raises PropertiesSetted with their combined needs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VReport.Configuration;
using ManagedReports.Params;
using ManagedReports.Elements;

namespace MReportDesigner.UI.Manager
{
    /// Cette fenêtre permet de modifier les propriétés des éléments sélectionnés
    public class SetElementProperties : ObnoTor.VForm
    {
        /// Paramètres d'édition
        ManagedReports.Params.EMEditionElement _Element = null;
        /// Collection d'Elements
        ManagedReports.Elements.EMElementLibrary ElementsCollection;

        private System.ComponentModel.IContainer components = null;
        private VegaControl.Templates.VButtonTemplate vButtonCancel;
        private VegaControl.Templates.VButtonTemplate vButtonOK;
        private VegaControl.Templates.VButtonTemplate vButtonApply;
        /// <summary>
        /// Holds the element grid; PublishEPG clears it first, so it has at most one child at a
        /// time.
        /// </summary>
        private VegaControl.VPanel vPanelController;

        public SetElementProperties()
        {
            InitializeComponent();
        }

        /// Gère les modifications aux éléments composants un RPG
        public SetElementProperties(ManagedReports.Elements.EMElementLibrary ElementsCollection, ManagedReports.Params.EMEdition Edition, ManagedReports.Params.EMEditionElement Element)
        {
            // The panel must exist and ElementsCollection must be set before PublishDatas runs,
            // because PublishDatas passes the collection to the grid it creates.
            InitializeComponent();
            this.ElementsCollection = ElementsCollection;

            PublishDatas(Edition, Element);
            Shown += new EventHandler(SetElementProperties_Shown);
        }

        /// Masque le bouton des application de changement
        public void DisableApply()
        {
            vButtonApply.Visible = false;
        }

        /// A l'affichage de la fenêtre
        void SetElementProperties_Shown(object sender, EventArgs e)
        {
            if (vPanelController.Controls.Count > 0)
            {
                // Runs the placement again for the grid already in the panel, so the window size
                // and title are applied again once the form is displayed.
                PublishEPG(vPanelController.Controls[0] as ElementPropertyGrid);
            }
        }

        /// Publie les données sur la fenêtre pour modification
        public void PublishDatas(ManagedReports.Params.EMEdition Edition, ManagedReports.Params.EMEditionElement Element)
        {
            _Element = Element;

            // The first matching type test wins. An element of none of the three types leaves EPG
            // null, so the panel is emptied and the window keeps its current size and title.
            ElementPropertyGrid EPG = null;
            if (Element is ManagedReports.Params.EMEditionColumn)
            {
                EPG = new ColumnProperties(ElementsCollection, Edition, Element as ManagedReports.Params.EMEditionColumn);
            }
            else if (Element is ManagedReports.Params.EMEditionLevel)
            {
                EPG = new LevelProperties(ElementsCollection, Edition, Element as ManagedReports.Params.EMEditionLevel);
            }
            else if (Element is ManagedReports.Params.EMEditionDetail)
            {
                EPG = new DetailProperties(ElementsCollection, Edition, Element as ManagedReports.Params.EMEditionDetail);
            }

            PublishEPG(EPG);
        }

        /// Publie le <see cref="ElementPropertyGrid"/> sur la fenêtre
        private void PublishEPG(ElementPropertyGrid EPG)
        {
            try
            {
                SuspendLayout();
                vPanelController.Controls.Clear();

                if (EPG != null)
                {
                    EPG.Change += new EventHandler(EPG_Change);

                    // Adds a fixed margin around the grid: a 295 by 140 grid gives a 301 by 196
                    // window, which leaves room under the panel for the buttons.
                    this.Size = new Size(EPG.Width + 6, EPG.Height + 56);
                    vPanelController.Controls.Add(EPG);
                    // The window title is copied from the grid's own Text.
                    Text = vPanelController.Controls[0].Text;
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        #region "Gestion EPG"

        /// <summary>
        /// Evènement déclenché sur modification d'une valeur
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EPG_Change(object sender, EventArgs e)
        {
            // Dry run: nothing is written, and the combined needs only decide whether there is
            // anything to validate.
            if (CheckApply(false) == ReportConfig.ReportNeeds.None)
            {
                vButtonOK.Enabled = false;
                vButtonApply.Enabled = false;
            }
            else
            {
                vButtonOK.Enabled = true;
                vButtonApply.Enabled = true;
            }
        }

        /// <summary>
        /// Evènement déclenché sur modification d'une valeur, informe l'utilisateur du besoin de recalculer le rapport
        /// </summary>
        public event PropertiesSettedEventHandler PropertiesSetted;

        public delegate void PropertiesSettedEventHandler(SetElementProperties PropertiesSetter, ReportConfig.ReportNeeds NeededRecompution);

        /// Vérifie les modifications apportées à l'édition et applique les modifications si nécessaire
        private ReportConfig.ReportNeeds CheckApply(bool Apply)
        {
            ReportConfig.ReportNeeds NeededRecompute;
            NeededRecompute = ReportConfig.ReportNeeds.None;

            foreach (Control C in vPanelController.Controls)
            {
                if (C is ElementPropertyGrid)
                {
                    // Needs from every grid in the panel are OR-combined, so a single grid needing
                    // work is enough to return a value other than None.
                    NeededRecompute |= ((ElementPropertyGrid)C).CheckApply(Apply);
                }
            }
            if (Apply)
            {
                // After a commit no edit is pending, so both buttons stay disabled until the next
                // Change.
                vButtonOK.Enabled = false;
                vButtonApply.Enabled = false;

                // Raised on every commit, even when the combined value is None.
                if (PropertiesSetted != null) PropertiesSetted(this, NeededRecompute);
            }

            return NeededRecompute;
        }

        #endregion

        #region VForm Events

        private void vButtonTemplate2_Click(object sender, EventArgs e)
        {
            // OK commits the edits, then closes the window.
            CheckApply(true);
            Close();
        }
        private void vButtonTemplate1_Click(object sender, EventArgs e)
        {
            // Cancel closes without calling CheckApply, so no edit reaches the element.
            Close();
        }
        private void vButtonTemplate3_Click(object sender, EventArgs e)
        {
            // Apply commits the edits but keeps the window open for further changes.
            CheckApply(true);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK and Apply start disabled until EPG_Change sees a pending edit. AcceptButton and
        /// CancelButton map Enter to OK and Escape to Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.vButtonCancel = new VegaControl.Templates.VButtonTemplate();
            this.vButtonOK = new VegaControl.Templates.VButtonTemplate();
            this.vButtonApply = new VegaControl.Templates.VButtonTemplate();
            this.vPanelController = new VegaControl.VPanel();
            this.SuspendLayout();
            // 
            // vButtonCancel
            // 
            this.vButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Cancel;
            this.vButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonCancel.IconSize = 32;
            this.vButtonCancel.Image = null;
            this.vButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonCancel.ImageFromIconPack = "Annuler";
            this.vButtonCancel.Location = new System.Drawing.Point(214, 143);
            this.vButtonCancel.MultiLineLabel = true;
            this.vButtonCancel.Name = "vButtonCancel";
            this.vButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.vButtonCancel.TabIndex = 3;
            this.vButtonCancel.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonCancel.UseVisualStyleBackColor = true;
            this.vButtonCancel.Click += new System.EventHandler(this.vButtonTemplate1_Click);
            // 
            // vButtonOK
            // 
            this.vButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonOK.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Ok;
            this.vButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vButtonOK.Enabled = false;
            this.vButtonOK.IconSize = 32;
            this.vButtonOK.Image = null;
            this.vButtonOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonOK.ImageFromIconPack = "Ok";
            this.vButtonOK.Location = new System.Drawing.Point(133, 143);
            this.vButtonOK.MultiLineLabel = true;
            this.vButtonOK.Name = "vButtonOK";
            this.vButtonOK.Size = new System.Drawing.Size(75, 23);
            this.vButtonOK.TabIndex = 2;
            this.vButtonOK.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vButtonOK, "Valide les modifications et ferme la fenêtre");
            this.vButtonOK.UseVisualStyleBackColor = true;
            this.vButtonOK.Click += new System.EventHandler(this.vButtonTemplate2_Click);
            // 
            // vButtonApply
            // 
            this.vButtonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonApply.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Apply;
            this.vButtonApply.Enabled = false;
            this.vButtonApply.IconSize = 32;
            this.vButtonApply.Image = null;
            this.vButtonApply.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonApply.ImageFromIconPack = "Appliquer";
            this.vButtonApply.Location = new System.Drawing.Point(52, 143);
            this.vButtonApply.MultiLineLabel = true;
            this.vButtonApply.Name = "vButtonApply";
            this.vButtonApply.Size = new System.Drawing.Size(75, 23);
            this.vButtonApply.TabIndex = 1;
            this.vButtonApply.Text = "A&ppliquer";
            this.vToolTip.SetToolTip(this.vButtonApply, "Applique toutes les modifications sans fermer la fenêtre");
            this.vButtonApply.UseVisualStyleBackColor = true;
            this.vButtonApply.Click += new System.EventHandler(this.vButtonTemplate3_Click);
            // 
            // vPanelController
            // 
            this.vPanelController.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vPanelController.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelController.Location = new System.Drawing.Point(0, 0);
            this.vPanelController.Name = "vPanelController";
            this.vPanelController.Size = new System.Drawing.Size(295, 140);
            this.vPanelController.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vPanelController, "");
            // 
            // SetElementProperties
            // 
            this.AcceptButton = this.vButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vButtonCancel;
            this.ClientSize = new System.Drawing.Size(295, 172);
            this.Controls.Add(this.vPanelController);
            this.Controls.Add(this.vButtonApply);
            this.Controls.Add(this.vButtonOK);
            this.Controls.Add(this.vButtonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SetElementProperties";
            this.Text = "Fenêtre de Propriétés";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
        }
    }
}

/*
 * A Windows Forms dialog lets the user set a data filter and pick one of three grouping levels
 * (zones only, zones plus rayons, zones plus familles), then builds a PhotoTop report and previews
 * it. The filter XML and the level are stored in the current user's preferences under the form's
 * save name. The level is saved on each radio change and the filter when Edit is clicked, and both
 * are restored on UpdateIU and Load. The report is built inside a Traitment, whose OnDo step
 * creates it and whose OnEnd step sets its presentation and previews it. A plugin class adds the
 * dialog to the analyses menu.
 */
using System;
using velleMex;
using DesignProgress;

namespace Jaldadex
{
    using System.Windows.Forms;

    using ObnoTor;

    using IOLicence;

    using LienSGBDM.Impressions;

    using LoadResources;

    using Parametre;

    using PlugIns;

    using TemplateObjet;

    using VegaControl;
    using VegaControl.Templates;

    internal class EditionsPhotoTop : VForm
    {
        private System.ComponentModel.IContainer components;
        private VButtonTemplate vButtonTemplateEdit;
        private VButtonTemplate vButtonTemplateCancel;
        private VGroupBox vGroupBox2;
        private ExtractionWindow.FiltersControl filtersControl1;
        private ExtractionWindow.FrontEndFilterComponent
            frontEndFilterComponent1;
        private VRadioButton vFamille;
        private VRadioButton vRayon;
        private VRadioButton vZone;

        public EditionsPhotoTop()
        {
            this.InitializeComponent();
            // InitializeComponent must run first so that filtersControl1 and its ExtractComponent
            // exist before the filter is limited to PhotoTop's query.
            this.filtersControl1.ExtractComponent.FilterQuery(
                PhotoTop.GetQueryForFilter());
        }

        private void vButtonTemplateCancel_Click(
            object sender,
            EventArgs e)
        {
            this.Close();
        }

        private EditionsPhotosPresentations GetOptPresentation()
        {
            // Returns the same fixed presentation option whatever the form's state, and OnEnd
            // applies it to each PhotoTop built.
            return (EditionsPhotosPresentations) 3;
        }

        public override void UpdateIU(UserConfort UserConfort)
        {
            base.UpdateIU(UserConfort);
            // With no saved level the default 2 checks vFamille. A stored value outside 0 to 2
            // leaves the radio buttons as they are.
            switch ((int) Parametre.CurrentUser.ConfortParams.GetParam(
                    this.NomDeSauveGarde,
                    "niveaux",
                    2))
            {
                case 0:
                    this.vZone.Checked = true;
                    break;
                case 1:
                    this.vRayon.Checked = true;
                    break;
                case 2:
                    this.vFamille.Checked = true;
                    break;
            }
        }

        private void vButtonTemplateEdit_Click(
            object sender,
            EventArgs e)
        {
            // The filter is saved before the report is built, so the next Load restores it even if
            // building fails.
            Parametre.CurrentUser.ConfortParams.SetParam(
                this.NomDeSauveGarde,
                "filtre",
                this.filtersControl1.ExtractComponent.XMLFilter);
            // Same mapping as vZone_CheckedChanged and the reverse of UpdateIU: vRayon gives 1,
            // vFamille gives 2, and vZone or no checked button gives 0.
            var niveaux = 0;
            if (this.vRayon.Checked)
            {
                niveaux = 1;
            }
            else
            {
                if (this.vFamille.Checked)
                {
                    niveaux = 2;
                }
            }
            // Both lambdas capture this variable: OnDo assigns it and OnEnd reads it. If OnDo
            // stops before the assignment, it stays null and no preview is shown.
            VReport.VReport edition = null;
            new Traitment()
                .OnDo(
                    (
                        src,
                        stats) =>
                    {
                        var ct =
                            new LienSGBDM
                               .ContexteFrontEnd(
                                src);
                        // The level chosen at click time is captured here, so later radio changes
                        // do not affect this run.
                        edition =
                            new PhotoTop(
                                            ct,
                                            niveaux);
                    })
                .OnEnd(
                    (
                        Traitment src,
                        Exception ex,
                        ref bool handled) =>
                    {
                        {
                            // The filter, pixel density and presentation option are set after
                            // construction, in OnEnd; the filter is the same component the form's
                            // control edits.
                            if (edition as PhotoTop
                                is { } presentation)
                            {
                                presentation.Filter =
                                    this
                                       .filtersControl1
                                       .ExtractComponent;
                                presentation
                                   .NbPointsParPixel =
                                    0;
                                presentation
                                   .OptionPresentation =
                                    this
                                       .GetOptPresentation();
                            }
                            // The ex argument is not inspected and handled is left unchanged; the
                            // preview runs whenever a report object exists.
                            if (edition
                                is { } report)
                            {
                                VReporter
                                   .BuildAndPreview(
                                        this,
                                        report,
                                        LoadPack
                                           .CurrentCulture);
                            }
                        }
                    })
                .BeginExecute(this);
        }

        /// <summary>
        /// All three radio buttons share this handler. One click raises it for the button that
        /// unchecks and for the one that checks, so the last write holds the newly checked level.
        /// </summary>
        private void vZone_CheckedChanged(
            object sender,
            EventArgs e)
        {
            var niveaux = 0;
            if (this.vRayon.Checked)
            {
                niveaux = 1;
            }
            else
            {
                if (this.vFamille.Checked)
                {
                    niveaux = 2;
                }
            }
            Parametre.CurrentUser.ConfortParams.SetParam(
                this.NomDeSauveGarde,
                "niveaux",
                niveaux);
        }

        private void EditionsPhotoTop_Load(
            object sender,
            EventArgs e)
        {
            // The empty-string default stands for no saved filter.
            this.filtersControl1.ExtractComponent.XMLFilter =
                (string) Parametre.CurrentUser.ConfortParams.GetParam(
                    this.NomDeSauveGarde,
                    "filtre",
                    "");
        }

        protected override void Dispose(bool disposing)
        {
            if (((disposing) && (this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components =
                new System.ComponentModel.Container();
            vButtonTemplateEdit = new VButtonTemplate();
            vButtonTemplateCancel = new VButtonTemplate();
            vGroupBox2 = new VGroupBox();
            vFamille = new VRadioButton();
            vRayon = new VRadioButton();
            vZone = new VRadioButton();
            filtersControl1 = new ExtractionWindow.FiltersControl();
            frontEndFilterComponent1 =
                new ExtractionWindow.FrontEndFilterComponent(
                    components);
            vGroupBox2.SuspendLayout();
            SuspendLayout();
            vButtonTemplateEdit.Anchor =
                (
                    (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            vButtonTemplateEdit.ButtonTemplate =
                ((VegaControl.Templates.VButtonTemplateType)11);
            vButtonTemplateEdit.DialogResult =
                DialogResult.OK;
            vButtonTemplateEdit.IconSize = 32;
            vButtonTemplateEdit.Image = null;
            vButtonTemplateEdit.ImageAlign =
                System.Drawing.ContentAlignment.MiddleLeft;
            vButtonTemplateEdit.ImageFromIconPack = "imprimer";
            vButtonTemplateEdit.Location =
                new System.Drawing.Point(542, 498);
            vButtonTemplateEdit.MultiLineLabel = true;
            vButtonTemplateEdit.Name = "vButtonTemplateEdit";
            vButtonTemplateEdit.Size =
                new System.Drawing.Size(75, 23);
            vButtonTemplateEdit.TabIndex = 7;
            vButtonTemplateEdit.Text = "&Editer";
            vToolTip.SetToolTip(
                vButtonTemplateEdit,
                "Valide les modifications et prépare l\'impression des informations");
            vButtonTemplateEdit.UseVisualStyleBackColor =
                true;
            vButtonTemplateEdit.Click +=
                new EventHandler(vButtonTemplateEdit_Click);
            vButtonTemplateCancel.Anchor =
                (
                    (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            vButtonTemplateCancel.ButtonTemplate =
                ((VegaControl.Templates.VButtonTemplateType)4);
            vButtonTemplateCancel.DialogResult =
                DialogResult.Cancel;
            vButtonTemplateCancel.IconSize = 32;
            vButtonTemplateCancel.Image = null;
            vButtonTemplateCancel.ImageAlign =
                System.Drawing.ContentAlignment.MiddleLeft;
            vButtonTemplateCancel.ImageFromIconPack = "Fermer";
            vButtonTemplateCancel.Location =
                new System.Drawing.Point(623, 498);
            vButtonTemplateCancel.MultiLineLabel = true;
            vButtonTemplateCancel.Name = "vButtonTemplateCancel";
            vButtonTemplateCancel.Size =
                new System.Drawing.Size(75, 23);
            vButtonTemplateCancel.TabIndex = 8;
            vButtonTemplateCancel.Text = "&Fermer";
            vToolTip.SetToolTip(
                vButtonTemplateCancel,
                "Ferme la fenêtre");
            vButtonTemplateCancel.UseVisualStyleBackColor =
                true;
            vButtonTemplateCancel.Click +=
                new EventHandler(vButtonTemplateCancel_Click);
            vGroupBox2.Anchor =
                (
                    (AnchorStyles)(((((AnchorStyles.Top | AnchorStyles.Bottom)
                    | AnchorStyles.Left)
                    | AnchorStyles.Right))));
            vGroupBox2.BackColor =
                System.Drawing.SystemColors.Control;
            vGroupBox2.Controls.Add(vFamille);
            vGroupBox2.Controls.Add(vRayon);
            vGroupBox2.Controls.Add(vZone);
            vGroupBox2.Controls.Add(filtersControl1);
            vGroupBox2.Location =
                new System.Drawing.Point(12, 12);
            vGroupBox2.Name = "vGroupBox2";
            vGroupBox2.Size = new System.Drawing.Size(691, 480);
            vGroupBox2.TabIndex = 6;
            vGroupBox2.TabStop = false;
            vGroupBox2.Text =
                "Filtrage des données à éditer";
            vToolTip.SetToolTip(vGroupBox2, "");
            vFamille.AutoSize = true;
            vFamille.Location =
                new System.Drawing.Point(447, 19);
            vFamille.Name = "vFamille";
            vFamille.Size =
                new System.Drawing.Size(144, 17);
            vFamille.TabIndex = 3;
            vFamille.TabStop = true;
            vFamille.Text =
                "Niveaux zones + Familles";
            vToolTip.SetToolTip(vFamille, "");
            vFamille.UseVisualStyleBackColor = true;
            vFamille.CheckedChanged +=
                new EventHandler(vZone_CheckedChanged);
            vRayon.AutoSize = true;
            vRayon.Location =
                new System.Drawing.Point(235, 19);
            vRayon.Name = "vRayon";
            vRayon.Size =
                new System.Drawing.Size(143, 17);
            vRayon.TabIndex = 2;
            vRayon.TabStop = true;
            vRayon.Text =
                "Niveaux zones + Rayons";
            vToolTip.SetToolTip(vRayon, "");
            vRayon.UseVisualStyleBackColor = true;
            vRayon.CheckedChanged +=
                new EventHandler(vZone_CheckedChanged);
            vZone.AutoSize = true;
            vZone.Location =
                new System.Drawing.Point(6, 19);
            vZone.Name = "vZone";
            vZone.Size =
                new System.Drawing.Size(146, 17);
            vZone.TabIndex = 1;
            vZone.TabStop = true;
            vZone.Text =
                "Niveaux zones seulement";
            vToolTip.SetToolTip(vZone, "");
            vZone.UseVisualStyleBackColor = true;
            vZone.CheckedChanged +=
                new EventHandler(vZone_CheckedChanged);
            filtersControl1.Anchor =
                (
                    (AnchorStyles)(((((AnchorStyles.Top | AnchorStyles.Bottom)
                    | AnchorStyles.Left)
                    | AnchorStyles.Right))));
            filtersControl1.BackColor =
                System.Drawing.SystemColors.Control;
            filtersControl1.ExtractComponent =
                frontEndFilterComponent1;
            filtersControl1.Location =
                new System.Drawing.Point(6, 42);
            filtersControl1.MinimumSize =
                new System.Drawing.Size(507, 205);
            filtersControl1.Name =
                "filtersControl1";
            filtersControl1.Size =
                new System.Drawing.Size(679, 432);
            filtersControl1.TabIndex = 0;
            vToolTip.SetToolTip(filtersControl1, "");
            frontEndFilterComponent1
               .IncludeQuarantineDatas =
                (Filters.Extractor.Filters.QuarantineState)
                (0);
            frontEndFilterComponent1.Name_OwnedFilter =
                "";
            frontEndFilterComponent1.No_OwnedFilter =
                "";
            frontEndFilterComponent1.XMLFilter = "";
            AutoScaleMode =
                AutoScaleMode.None;
            ClientSize =
                new System.Drawing.Size(710, 533);
            Controls.Add(vGroupBox2);
            Controls.Add(vButtonTemplateCancel);
            Controls.Add(vButtonTemplateEdit);
            MinimumSize =
                new System.Drawing.Size(726, 451);
            Name = "EditionsPhotoTop";
            Text =
                "Top des ventes du groupe Jaldadex";
            vToolTip.SetToolTip(this, "");
            Load +=
                new EventHandler(
                    EditionsPhotoTop_Load);
            vGroupBox2.ResumeLayout(false);
            vGroupBox2.PerformLayout();
            ResumeLayout(false);
        }
    }

    /// <summary>
    /// Classe qui permet la gestion des éditions et fonctionnalités qui lui sont spécifiques.
    /// </summary>
    public class
        PluginParametrage
        : Plugin
    {
        /// <summary>
        /// Passes the parameter set on to the base class unchanged.
        /// </summary>
        public override void SetParamsList(
            TemplateObjet.ParamsControl
                       .ParamsSet
                Params)
        {
            base.SetParamsList(
                Params);
        }

        protected override string GetSpecificsNeed()
        {
            return
                "jaldadex";
        }

        protected override int GetPriority()
        {
            return 10000;
        }

        protected override string GetName()
        {
            return "Jaldadex";
        }

        protected override PluginEntry[] GetEntries()
        {
            // Both menu paths share this translated prefix, and "|" separates the levels of the
            // menu path.
            var Rayon =
                LoadPack.Translate(
                    "A&nalyses") + "|";
            // Declares a single menu entry that opens EditionsPhotoTop and requires the listed
            // right.
            return
                new PluginEntry[]
                {
                    new PluginMenuEntry(
                        Rayon + LoadPack.Translate(
                            "&Gestionnaire d\'analyses"),
                        Rayon + LoadPack.Translate(
                            "&Top photos"),
                        typeof(
                            EditionsPhotoTop),
                        true,
                        new CSTRights[]
                        {
                            (CSTRights) 199
                        }),
                };
        }
    }
}

/*
 * Hosts two report editors, one for managed reports and one for custom reports, and keeps just one
 * of them visible at a time. When the form is shown, it either loads a start report by UID through
 * a Traitment, or opens a chooser dialog whose result decides which editor is shown and what it
 * loads. A filter passed in the plug-in parameters is copied into the managed editor's main
 * filter. Saveable options go to and from the user's comfort parameters as XML under the form's
 * save name, and the managed editor's first-report-load event is relayed to this form's
 * subscribers.
 */
using ObnoTor;
using DesignProgress;
using Filters;
using LienSGBDM;
using LoadResources;
using ManagedReports;
using MReportDesigner.Manager;
using Parametre;
using RepMetier;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using TemplateObjet;

namespace MReportDesigner.UI.Manager
{
    public class ReportBuilder : VForm
    {
        #region Variables

        /// <summary>
        /// Report to open on first show; ReportBuilder_Shown clears it once the load has started,
        /// so it is used a single time.
        /// </summary>
        private string _StartReportUID;
        private string _StartReportBasicXML;
        /// <summary>
        /// Passed to LoadReport only for the start report; reports picked in the chooser are always
        /// loaded with false.
        /// </summary>
        private bool _StartRestrictQuarantines;
        /// <summary>
        /// Set only when a managed report is loaded; a custom report selection leaves it false, so
        /// cancelling the chooser afterwards still closes the form.
        /// </summary>
        private bool _HasSelectedManagedReportOneTimes;
        private FilterComponent _FilterComponent;
        private IContainer components;
        private ReportManagerReportBuilderControl managedReportBuilderControl1;
        private CustomReportBuilderControl customReportBuilderControl1;

        /// <summary>
        /// Raised whenever the managed editor raises its own AfterFirstReportLoad, with the same
        /// arguments.
        /// </summary>
        public event AfterFirstReportLoadEventHandler AfterFirstReportLoad;

        #endregion

        #region Declarations

        public ReportBuilder()
        {
            InitializeComponent();

            EvPlugIn += (sender, e) =>
            {
                // The filter is taken only when ParamPlug is an object array whose second element
                // is a FilterComponent; its XMLFilter then replaces the managed editor's main
                // filter.
                var paramplugs = ParamPlug as object[];
                if (paramplugs != null && paramplugs.Length > 1 && paramplugs[1] is FilterComponent)
                {
                    this._FilterComponent = paramplugs[1] as FilterComponent;
                    ((FilterComponent)managedReportBuilderControl1.FilterMainComponent).XMLFilter = this._FilterComponent.XMLFilter;
                }
            };

            managedReportBuilderControl1.AfterFirstReportLoad += new AfterFirstReportLoadEventHandler((e) =>
            {
                if (AfterFirstReportLoad != null)
                    AfterFirstReportLoad(e);
            });

            // Either editor asking for another analysis reopens the chooser.
            managedReportBuilderControl1.ChoixAutreAnalyseEvent += (src, e) => { this.ChooseEdition(); };
            customReportBuilderControl1.ChoixAutreAnalyseEvent += (src, e) => { this.ChooseEdition(); };
            
            Shown += ReportBuilder_Shown;

            // The managed editor is the default view until a chooser selection changes it.
            managedReportBuilderControl1.Visible = true;
            customReportBuilderControl1.Visible = false;
        }

        /// <summary>
        /// Stores the start report; nothing loads until the form is first shown.
        /// </summary>
        public ReportBuilder(string ReportUID, string XMLFilter)
            : this()
        {
            this._StartReportUID = ReportUID;
            this._StartReportBasicXML = XMLFilter;
        }

        public ReportBuilder(string ReportUID, string XMLFilter, bool RestrictQuarantines)
            : this()
        {
            this._StartReportUID = ReportUID;
            this._StartReportBasicXML = XMLFilter;
            this._StartRestrictQuarantines = RestrictQuarantines;
        }
        #endregion

        #region Form

        void ReportBuilder_Shown(object sender, EventArgs e)
        {
            // The report system is restarted before both the start-report path and the chooser
            // path.
            managedReportBuilderControl1.RestartReportSystem();

            if (_StartReportUID != null && _StartReportUID != "")
            {
                ManagedReport selectedReport = null;
                // Copied to locals because the fields are cleared right after BeginExecute, while
                // the closures may still read the values later.
                string startreportuid = _StartReportUID;
                string startreportbasicxml = _StartReportBasicXML;

                Traitment trLoad = new Traitment(LoadPack.Translate("Chargement de l'analyse"));
                trLoad.TraitmentProc += (Source, Stats) =>
                {
                    // Default empty report; it is replaced only when the definition's category is
                    // ManagedReport, otherwise this empty report is the one loaded.
                    selectedReport = new ManagedReport(new ContexteFrontEnd(Source), null, null);
                    var def = piu_GestionStock.Metier.BaseSetup.MetierDefinitions.LoadFromDefinitions(new ContexteFrontEnd(Source), startreportuid);
                    // Throwing here reaches TraitmentComplete as Error, which closes the form.
                    if (def == null || def.GetDefinitionsNoDefinitions() == null)
                        throw new Exception(LoadPack.Translate("Rapport ou analyse introuvable !"));
                    if (def.GetDefinitionsCategory() == piu_GestionStock.Metier.BaseSetup.MetierDefinitions.Category.ManagedReport)
                        selectedReport = def.CreateReport(new ContexteFrontEnd(Source), null);
                };

                trLoad.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
                {
                    if (Error == null)
                    {
                        this._HasSelectedManagedReportOneTimes = true;
                        managedReportBuilderControl1.LoadReport(selectedReport, startreportbasicxml, _StartRestrictQuarantines);
                    }
                    else
                    {
                        this.Close();
                    }
                };

                trLoad.BeginExecute(this.FindForm());

                _StartReportUID = null;
                _StartReportBasicXML = null;
            }
            else
                this.ChooseEdition();
        }

        public void ChooseEdition()
        {
            // The chooser works on the managed editor's main filter component, so filter edits
            // made there are shared.
            var configManager = new ReportChoose((FilterComponent)managedReportBuilderControl1.FilterMainComponent);
            configManager.Owner = this.FindForm();
            configManager.ApresParentReactive += (object sender, EventArgs e) =>
            {
                // Anything other than OK is treated as a cancel.
                if (configManager.DialogResult == DialogResult.OK)
                {
                    CustomOrManagedReportSelector.Selection selection = configManager.Selection;

                    // An OK with nothing selected leaves both editors as they were.
                    if (selection.SelectionQuelqueChose)
                    {
                        this.SuspendLayout();
                        try
                        {
                            managedReportBuilderControl1.Visible = false;
                            customReportBuilderControl1.Visible = false;

                            // If both selections are set, the custom editor is the visible one,
                            // yet both LoadReport calls below still run.
                            if (selection.SelectionCustomReport != null)
                                customReportBuilderControl1.Visible = true;
                            else
                                managedReportBuilderControl1.Visible = true;
                        }
                        finally
                        {
                            this.ResumeLayout();
                        }

                        if (selection.SelectionManagedReport != null)
                        {
                            this._HasSelectedManagedReportOneTimes = true;
                            managedReportBuilderControl1.LoadReport(selection.SelectionManagedReport, null, false);
                        }

                        if (selection.SelectionCustomReport != null)
                        {
                            customReportBuilderControl1.LoadReport(selection.SelectionCustomReport, selection.OptionsDeRapport);
                        }
                    }
                }
                else if (!this._HasSelectedManagedReportOneTimes)
                    this.Close();
            };
            // Non-modal; the handler above runs when the chooser hands control back to its owner.
            configManager.ShowOwned();
        }

        //gere la creation d'un elt xml pour serialiser les options sauvegardables
        private void ReportBuilder_AvantSauvegardXml(object sender, EventArgs e)
        {
            // Only the managed editor's options are saved, under key SaveableOptions of this
            // form's save name.
            SaveableOptionsXml opts = new SaveableOptionsXml();
            managedReportBuilderControl1.SaveWinOptions(opts);

            Parametre.CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "SaveableOptions", opts.ToXml());
        }

        //gere la lecture du xml des options sauvegardables
        private void ReportBuilder_ApresLectureXml(object sender, EventArgs e)
        {
            // When nothing is stored yet, the XML of a new default SaveableOptionsXml is parsed,
            // so LoadWinOptions always gets an object.
            SaveableOptionsXml opts = SaveableOptionsXml.LoadFromXML(
                (string)Parametre.CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "SaveableOptions", new SaveableOptionsXml().ToXml()));

            managedReportBuilderControl1.LoadWinOptions(opts);
        }
        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both editors fill the same client area at the same location, so only their Visible flags
        /// decide which one appears; the two XML events wire the save and load handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.managedReportBuilderControl1 = new ReportManagerReportBuilderControl();
            this.customReportBuilderControl1 = new CustomReportBuilderControl();
            this.SuspendLayout();
            // 
            // managedReportBuilderControl1
            // 
            this.managedReportBuilderControl1.BackColor = SystemColors.Control;
            this.managedReportBuilderControl1.Dock = DockStyle.Fill;
            this.managedReportBuilderControl1.Location = new Point(2, 2);
            this.managedReportBuilderControl1.MinimumSize = new Size(790, 455);
            this.managedReportBuilderControl1.Name = "managedReportBuilderControl1";
            this.managedReportBuilderControl1.Size = new Size(849, 455);
            this.managedReportBuilderControl1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.managedReportBuilderControl1, "");
            // 
            // customReportBuilderControl1
            // 
            this.customReportBuilderControl1.BackColor = SystemColors.Control;
            this.customReportBuilderControl1.Dock = DockStyle.Fill;
            this.customReportBuilderControl1.Location = new Point(2, 2);
            this.customReportBuilderControl1.Name = "customReportBuilderControl1";
            this.customReportBuilderControl1.Size = new Size(849, 447);
            this.customReportBuilderControl1.TabIndex = 1;
            this.vToolTip.SetToolTip(this.customReportBuilderControl1, "");
            // 
            // ReportBuilder
            // 
            this.AuthorizePlugin = false;
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(853, 451);
            this.Controls.Add(this.customReportBuilderControl1);
            this.Controls.Add(this.managedReportBuilderControl1);
            this.MinimumSize = new Size(790, 455);
            this.Name = "ReportBuilder";
            this.NomDeSauveGarde = "ReportBuilder";
            this.Text = "Gestionnaire d'analyses";
            this.vToolTip.SetToolTip(this, "");
            this.ApresLectureXml += new EventHandler(this.ReportBuilder_ApresLectureXml);
            this.AvantSauvegardXml += new EventHandler(this.ReportBuilder_AvantSauvegardXml);
            this.ResumeLayout(false);
        }

        #endregion

        #region Options Xml
        /// <summary>
        /// Root of the stored XML, holding a single SaveableOptionsReport.
        /// </summary>
        public class SaveableOptionsXml : SerializableXml<SaveableOptionsXml>
        {
            public SaveableOptionsReport SaveableOptions = new SaveableOptionsReport();
        }
        public class SaveableOptionsReport
        {
            /// <summary>
            /// These field initializers are the values used when no options were saved.
            /// </summary>
            public bool CollapsePanLateralDroit = false;
            public string XMLFilter = "";
            public LienSGBDM.Impressions.VPreviewControl.SaveableOptions OptionsPreview = new LienSGBDM.Impressions.VPreviewControl.SaveableOptions();
        }
        #endregion
        /// <summary>
        /// Carries the report passed on with AfterFirstReportLoad.
        /// </summary>
        public class AfterFirstReportLoadEventArgs
        {
            public ManagedReport Report;
        }
        public delegate void AfterFirstReportLoadEventHandler(AfterFirstReportLoadEventArgs e);
    }
}

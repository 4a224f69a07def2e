/*
 * Lets the user pick a saved query, a new query or a dynamic envelope (custom report) from the
 * definitions list, then shows the matching right-hand tab: data filters for a saved managed
 * report, or parameters for a custom report that has options. A list selection builds a fresh
 * Selection inside a background Traitment, then ApresSelection rebuilds the tabs, loads and
 * precomputes a saved managed report in a second Traitment, pushes its filter query into the
 * shared FilterComponent and raises SelectionChanged. _CurrentSelection is the state every handler
 * reads. RefreshIsDeletable recomputes the delete button after selections and list refreshes, and
 * deletion runs in its own Traitment before resetting the selection and reloading the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MReportDesigner.Documents.Renders;
using MReportDesigner.Documents.Renders.Viewers;
using Listes;
using VReport;
using TemplateObjet;
using ManagedReports;
using RepMetier;
using TemplateObjet.Interfaces;
using LienSGBDM;
using VegaControl.ListViewEdit;
using ExtractionWindow;
using VegaControl;
using MReportDesigner.Manager;
using DesignProgress;
using IOLicence;
using VegaControl.Templates;
using CustomReports.Description;
using CustomReports;
using piu_GestionStock.Metier.BaseSetup;
using RepGestionBase;
using ManagedReports.Elements;
using LoadResources;
using ManagedReports.Params;
using System.Collections.ObjectModel;
using Filters;




namespace MReportDesigner.UI {
    public partial class CustomOrManagedReportSelector : VUserControl{

        /// <summary>
        /// When true and the selection came from a double-click, ApresSelection skips loading a
        /// saved managed report and raises SelectionChanged at once.
        /// </summary>
        public bool DoubleClicFermeture;

        /// <summary>
        /// Raised once the selection is usable: right away for custom and new reports, and for
        /// saved managed reports only after a successful load.
        /// </summary>
        public delegate void SelectionChangedEventHandler(SelectionChangedEventArgs changeEvents);
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Replaced by a new instance on every list selection and after a deletion; the list
        /// handler assigns the empty instance before filling it in the background.
        /// </summary>
        Selection _CurrentSelection = new Selection();
        public Selection CurrentSelection {
            get {
                return _CurrentSelection;
            }
            set {
                _CurrentSelection = value;
            }
        }

        /// <summary>
        /// The setter ignores null, so the parameterless constructor leaves the filters control's
        /// own value in place.
        /// </summary>
        public FilterComponent ExtractComponent {
            get {
                return filtersControl1.ExtractComponent;
            }
            set {
                if (value != null) {
                    filtersControl1.ExtractComponent = value;

                }


            }
        }

        public CustomOrManagedReportSelector() : this(null) {


        }

        /// <summary>
        /// Widens the list to queries and dynamic envelopes and allows the new-report entry.
        /// Filters stay disabled until a report finishes loading, and the final ApresSelection with
        /// an empty selection removes both right-hand tabs and shows the prompt text.
        /// </summary>
        public CustomOrManagedReportSelector(FilterComponent Extractor) {
            InitializeComponent();

            bListViewEdt.CanCreateManagedReport = true;
            bListViewEdt.AjoutRestriction(MetierDefinitions.Category.EnveloppeDynamique, "!");
            bListViewEdt.CategoriesHandled = MetierDefinitions.Category.Requete | MetierDefinitions.Category.EnveloppeDynamique;
            filtersControl1.Enabled = false;
            ExtractComponent = Extractor;


            ApresSelection();
        }

        /// <summary>
        /// The list reload does not call ApresSelection, so the right-hand tabs keep their current
        /// state; only the delete button is recomputed.
        /// </summary>
        public void RefreshListe() {
            bListViewEdt.RefreshListe();
            RefreshIsDeletable();
        }

        /// <summary>
        /// Builds a Traitment with two progress steps, the report as ContextData and LoadReport as
        /// its work; ApresSelection adds PreCompute as a further handler after it.
        /// </summary>
        public static Traitment GetLoadTraitment(ManagedReport Report) {
            Traitment tr = new Traitment();

            tr.Title = LoadResources.LoadPack.StringFormat("Initialisation de l'édition '{0}'", Report.Parametres.Title);
            tr.Stats.AddStep(new ProgressStep(LoadPack.Translate("Droits d'édition"), LoadPack.Translate("Le programme charge vos droits d'analyses..."), false));
            tr.Stats.AddStep(new ProgressStep(LoadPack.Translate("Initialisation des éléments"), LoadPack.Translate("Le programme charge et calcule les briques de base nécessaires au calcul de l'édition..."), false));
            tr.ContextData = Report;
            tr.TraitmentProc += Report.LoadReport;
            return tr;
        }

        /// <summary>
        /// Both tabs are removed first so that at most the one matching the new selection is added
        /// back, all inside SuspendLayout with ResumeLayout in finally. An empty selection returns
        /// early, so neither SelectionChanged nor RefreshIsDeletable runs.
        /// </summary>
        private void ApresSelection(bool doubleClick = false) {

            this.SuspendLayout();
            try {
                tabControl2.TabPages.Remove(this.tabPageManagerReportFilters);
                tabControl2.TabPages.Remove(this.tabPageCustomParameters);
                // The filters tab is added only for a managed report with a non-empty No_Interne;
                // the new-report entry gets no filters tab.
                if (_CurrentSelection.SelectionCustomReport == null && _CurrentSelection.SelectionManagedReport == null) {
                    this.vExplainations5.Text = LoadPack.Translate("Choisissez votre analyse ou votre rapport et validez la fenêtre...");
                    return;
                }
                else
                if (_CurrentSelection.SelectionManagedReport != null && _CurrentSelection.SelectionManagedReport.Parametres.No_Interne != "") tabControl2.TabPages.Add(tabPageManagerReportFilters);
                // The parameters tab appears only when the custom report describes at least one
                // option; a null or empty options array leaves the right panel empty.
                if (_CurrentSelection.SelectionCustomReport != null &&
                    _CurrentSelection.SelectionCustomReport.ReportDescription.OptionsDescription != null &&
                    _CurrentSelection.SelectionCustomReport.ReportDescription.OptionsDescription.Length > 0) tabControl2.TabPages.Add(tabPageCustomParameters);
            }
            finally {
                this.ResumeLayout();
            }
            bool doubleClick2 = doubleClick;

            if (_CurrentSelection.SelectionCustomReport != null) {
                // A custom report needs no loading, so the options control is initialised and the
                // event raised immediately.
                crOptionsControl1.InitFor(_CurrentSelection.SelectionCustomReport.ReportDescription.OptionsDescription, _CurrentSelection.OptionsDeRapport, ExtractComponent);
                if (SelectionChanged != null) SelectionChanged(new SelectionChangedEventArgs(doubleClick2));
            }
            if (_CurrentSelection.SelectionManagedReport != null) {

                EMEdition edition = _CurrentSelection.SelectionManagedReport.Parametres;
                // An empty No_Interne takes the create-new-report branch at the end, which raises
                // the event without loading anything.
                if (edition.No_Interne != "") {
                    vExplainations5.Text = edition.Title + " :\n" + edition.Notes;
                    // Loading is skipped only when both the selection was a double-click and
                    // DoubleClicFermeture is set; in every other case the report is loaded and
                    // precomputed with filters disabled meanwhile.
                    if (!doubleClick2 || !DoubleClicFermeture) {
                        // Jeton de controle pour que l'utilisateur reviens bien sur le rapport qui vient d'être chargé...
                        ManagedReport selectedReport = _CurrentSelection.SelectionManagedReport;
                        this.filtersControl1.Enabled = false;
                        if (selectedReport != null) {
                            Traitment t = GetLoadTraitment(selectedReport);
                            t.TraitmentProc += delegate (Traitment Source2, ProgressStats Stats) {
                                selectedReport.PreCompute(new ContexteFrontEnd(Source2));
                            };
                            t.TraitmentComplete += delegate (Traitment Source2, Exception Error2, ref bool ExceptionHandled2) {
                                // selectedReport is compared by reference with the current
                                // selection, so if the user picked another item before the load
                                // completes, the stale result neither filters data nor raises the
                                // event. On error or without an ExtractComponent, filters stay
                                // disabled and no event is raised.
                                if (Error2 == null && filtersControl1.ExtractComponent != null && selectedReport!=null && selectedReport == _CurrentSelection.SelectionManagedReport) {
                                    filtersControl1.ExtractComponent.FilterQuery(selectedReport.FilterQuery); 
                                    this.filtersControl1.Enabled = true;
                                    if (SelectionChanged != null) SelectionChanged(new SelectionChangedEventArgs(doubleClick2));
                                }
                            };
                            t.BeginExecute(FindForm());
                        }
                        else
                            this.filtersControl1.Enabled = false;
                    }
                    else if (SelectionChanged != null) SelectionChanged(new SelectionChangedEventArgs(doubleClick2));
                } else {
                    vExplainations5.Text = LoadPack.Translate("Créer un nouveau rapport");
                    SelectionChangedEventArgs evt = new SelectionChangedEventArgs(doubleClick2);
                    if (SelectionChanged != null) SelectionChanged(evt);

                }
            }
            RefreshIsDeletable();
        }

        /// <summary>
        /// The list's new empty Selection replaces the current one before the background work fills
        /// it. Example: picking a dynamic envelope deserialises its XML into a CustomReport with
        /// fresh options, then ApresSelection adds the Paramètres tab if options exist. Categories
        /// other than the two handled leave sel empty. OnEnd calls ApresSelection whatever Error
        /// holds.
        /// </summary>
        private void bListViewEdt_SelectedChanged(DefinitionsControl Parent, DefinitionsControl.SelectedDefinitionsEventArgs args) {
             Selection sel = new Selection();
             _CurrentSelection = sel;
            MetierDefinitions def = args.SelectedDefinition;
            // Nothing selected and not the new-report entry: the empty selection is applied
            // synchronously, without a Traitment.
            if (!args.SelectedItem.NewCommand && def == null) {
                ApresSelection(args.DoubleClick);
                return;
            }
            new Traitment()
            .OnDo((src, stats) => {
                if (args.SelectedItem.NewCommand) {
                    sel.SelectionManagedReport = new ManagedReport(new ContexteFrontEnd(src), null, null);
                }
                else {
                    switch (def.GetDefinitionsCategory()) {
                        case MetierDefinitions.Category.Requete: sel.SelectionManagedReport = def.CreateReport(new ContexteFrontEnd(src), null); break;
                        case MetierDefinitions.Category.EnveloppeDynamique:
                            sel.SelectionCustomReport = new CustomReport(TemplateObjet.SerializableXml<CustomReports.Description.CustomReportDesc>.LoadFromXML(def.GetDefinitionsDef()));
                            sel.OptionsDeRapport = new CustomReports.CustomReportOptions();
                            break;
                    }
                }

            }).OnEnd((Traitment Source, Exception Error, ref bool ExceptionHandled) => {
                ApresSelection(args.DoubleClick);
            }).BeginExecute(this.FindForm());


        }

        /// <summary>
        /// Enabled only for a saved report (non-null, non-empty No_Interne) whose Public option bit
        /// is clear, and only when current rights contain ANALYSEUR_MANAGER. Example: a saved
        /// report with the Public bit set stays disabled whatever the rights.
        /// </summary>
        private void RefreshIsDeletable() {
            bool ok = false;
            if (_CurrentSelection != null) {
                var rep = _CurrentSelection.SelectionManagedReport;
                if (rep != null && rep.Parametres.No_Interne != null && rep.Parametres.No_Interne != "" && (rep.Parametres.EMOptions & ManagedReports.Constantes.EMEditionOptions.Public) == 0) {
                    if (SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.ANALYSEUR_MANAGER)) ok = true;
                }

            }
            vButtonTemplateDelete.Enabled = ok;

        }

        /// <summary>
        /// Rechecks that a saved report is selected and requires an explicit Yes. The definition is
        /// reloaded by No_Interne and deleted only when it has a definitions number; completion
        /// resets the selection and reloads the list whatever Error holds.
        /// </summary>
        private void vButtonTemplateDelete_Click(object sender, EventArgs e) {
            ManagedReport _OriginalReport = _CurrentSelection.SelectionManagedReport;
            if (_OriginalReport == null || _OriginalReport.Parametres.No_Interne == null || _OriginalReport.Parametres.No_Interne == "") return;
            if (MessageBox.Show(this, LoadPack.StringFormat("Vous êtes sur le point de supprimer définitivement l'analyse «{0}». Etes-vous certain de vouloir continuer ?", _OriginalReport.Parametres.Title), LoadPack.Translate("Attention !"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;

            Traitment tr = new Traitment();
            tr.Title = LoadPack.Translate("Suppression de l'analyse");
            tr.TraitmentProc += delegate (Traitment Source, ProgressStats Stats) {
                ContexteFrontEnd ctx = new ContexteFrontEnd(Source);
                MetierDefinitions def = MetierDefinitions.LoadFromDefinitions(ctx, _OriginalReport.Parametres.No_Interne);
                if (def != null) {
                    // Une def réelle ?
                    if (def.GetDefinitionsNoDefinitions() != null) {

                        def.Delete();
                        def.Sauvegarde(ctx, false);
                    }
                }
            };
            tr.TraitmentComplete += delegate (Traitment Source, Exception Error, ref bool ExceptionHandled) {
                _CurrentSelection = new Selection();
                RefreshListe();
            };
            tr.BeginExecute(this.FindForm());

        }

        private class ParamClass {
            public BListViewItemCollection Collection =
                new BListViewItemCollection();
            public Dictionary<string, BListViewItem> RootParentsCache = new Dictionary<string, BListViewItem>();
        }


        /// <summary>
        /// One list selection sets either the managed or the custom report; OptionsDeRapport is set
        /// only together with a custom report.
        /// </summary>
        public class Selection {
            public bool SelectionQuelqueChose { get { return SelectionCustomReport != null || SelectionManagedReport != null; } }
            public ManagedReport SelectionManagedReport;
            public CustomReport SelectionCustomReport;
            public CustomReportOptions OptionsDeRapport;
        }

        private void bListViewEdt_SelectedChange(object sender, EventArgs e) {

        }

        public class SelectionChangedEventArgs {
            public readonly bool DoubleClicked;
            public bool Continuer = true;

            /// <summary>
            /// Internal, so only this assembly creates these arguments; DoubleClicked passes on
            /// whether the originating list selection was a double-click.
            /// </summary>
            internal SelectionChangedEventArgs(bool doubleClicked) {
                DoubleClicked = doubleClicked;
            }
        }



    }
}

/*
 * Lets the user pick a movement type in the left browser, then choose which bons to select: either
 * simple criteria (date range, collection, stores) or an advanced filter edited through
 * filtreBouton1. GetSelectedFilter builds a new FrontEndFilterComponent from whichever mode is
 * checked and restricts it to the selected type. SaveTo writes that filter's XML into the args'
 * report options, and LoadFrom parses the XML back, keeping simple mode only when every key can be
 * shown by the simple controls. A change of type re-queries the advanced filter component and
 * raises TypeBonChange. The collection list is filled by a background Traitment on Load, and the
 * user's default collection is applied when it completes.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Forms;
using AvControl;
using DesignProgress;
using VegaControl;
using Filters;
using TemplateObjet;
using Listes;
using Filters.Extractor;
using Parametre;
using piu_GestionStock.Metier.Mouvement;
using piu_GestionStock.Metier;
using EditionsSpec.Bons;
using ManagedReports.Design;
using ExtractionWindow;

namespace ElneVel.LocalControls
{
    public partial class BonsQuickSelector : VUserControl
    {
        /// <summary>
        /// Last query string passed to frontEndFilterComponent1, so the component is re-queried
        /// only when the query for the new type differs; it starts null, so the first selection
        /// change always queries.
        /// </summary>
        string _OldQueryForFilter;

        #region Proprietes

        public MetierMvt.TypeRealMvt SelectedTypeMvt
        {
            get { return browseBonMvtType1.Selected; }
            set { browseBonMvtType1.Selected = value; }
        }

        /// <summary>
        /// XML of the filter built by GetSelectedFilter, or an empty string when neither radio
        /// button is checked and that method returns null.
        /// </summary>
        public string XMLFilterChoosed
        {
            get
            {         
                Filters.FilterComponent filtre;
                if ((filtre=GetSelectedFilter())!=null)
                {
                    return filtre.XMLFilter;
                }
                return "";
            }
        }
        #endregion


        #region Events

        /// <summary>
        /// Raised on every selection change in the type browser, after the advanced filter
        /// component has been re-queried.
        /// </summary>
        public event EventHandler TypeBonChange;

        #endregion


        public BonsQuickSelector()
        {
            InitializeComponent();
            // In design mode only the designer layout is built: no extraction rule, no default
            // mode and no database load.
            if (!Params.DesignMode)
            {
                // The type cannot be edited in the advanced filter; GetSelectedFilter removes this
                // rule on its copy and then applies the type itself.
                frontEndFilterComponent1.AddImpossibleExtraction("TypeRealMvt");
                // Checking this raises CheckedChanged, which runs HandleSelectionBon, so simple
                // mode starts with its criteria groups enabled and the filter button disabled.
                vRadioButton2.Checked = true;
                // The load is deferred to Load so that FindForm can return the hosting form for
                // BeginExecute.
                Load += (sender, e) =>
                {
                    Traitment BDDProcess = new Traitment();
                    BDDProcess.TraitmentProc += (Source, Stats) =>
                    {
                        avCollection1.RemplissageTCollNoThread(Source);
                    };
                    BDDProcess.TraitmentComplete += BDDProcess_TraitmentComplete;
                    BDDProcess.BeginExecute(FindForm());
                };
              
            }

        }

        /// <summary>
        /// Applies the user's default collection only when the load ended without error; on error
        /// the choice is left as it is and ExceptionHandled is not changed.
        /// </summary>
        private void BDDProcess_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                avCollection1.Choix = Parametre.CurrentUser.Params.LocalComportement.CollectionDefaut;
            }
        }

        private void browseBonMvtType1_SelectionChanged(object sender, EventArgs e)
        {
            string newFilter = NeoBonMaker.GetFilterForMvt(browseBonMvtType1.Selected);
            if(_OldQueryForFilter!=newFilter)
            {
                frontEndFilterComponent1.FilterQuery(newFilter);
                _OldQueryForFilter = newFilter;
            }
            if(TypeBonChange!=null)
            {
                TypeBonChange(this, EventArgs.Empty);
            }
        }

        #region Methodes Publics

        /// <summary>
        /// Returns null when neither mode is checked. Otherwise both modes start from the query for
        /// the selected type; advanced mode then copies the extraction rules and XML of the
        /// designer component, while simple mode adds dates, stores and collection from the
        /// controls.
        /// </summary>
        public FilterComponent GetSelectedFilter()
        {
            if (vRadioButton2.Checked || vRadioButton3.Checked)
            {
                FilterComponent newFilter = new FrontEndFilterComponent();
                newFilter.FilterQuery(NeoBonMaker.GetFilterForMvt(browseBonMvtType1.Selected));
                if (vRadioButton3.Checked)
                {

                    newFilter.MakeSameExtractionThan(frontEndFilterComponent1);
                    // The copied rule would otherwise make TypeRealMvt impossible to extract, and
                    // the type restriction added below depends on that key.
                    newFilter.RevomeImpossibleExtraction("TypeRealMvt");
                    newFilter.XMLFilter = frontEndFilterComponent1.XMLFilter;
                }
                else
                {
                    // The date key depends on the type: BonCommande and BonApprovisionnement use
                    // Date.EntMvt, DemandeInterne uses Date.EntCde, and every other type uses
                    // Date.MvtMagasin.
                    DateFilter filterDates = null;
                        switch (browseBonMvtType1.Selected)
                        {
                            case MetierMvt.TypeRealMvt.BonCommande:
                            case MetierMvt.TypeRealMvt.BonApprovisionnement:
                                filterDates = newFilter.RAWFilter.GetOrCreateFilter("Date.EntMvt") as DateFilter;//Normalement c'est juste les dates d'entete
                                break;
                            case MetierMvt.TypeRealMvt.DemandeInterne:
                                filterDates = newFilter.RAWFilter.GetOrCreateFilter("Date.EntCde") as DateFilter;
                                break;
                            default:
                                filterDates = newFilter.RAWFilter.GetOrCreateFilter("Date.MvtMagasin") as DateFilter;
                        break;
                        }
                            

                    // The cast yields null when the existing filter under that key is not a
                    // DateFilter; in that case no dates are set.
                    if (filterDates != null)
                    {
                        filterDates.Date.DefinirDates(avDate1.Date, avDate2.Date);
                    }

                    var list = avMultiMag1.GetListMags();
                    // An empty list adds no store restriction, so every store stays included.
                    if (list.Count > 0)
                    {
                        newFilter.ExcludeAll("Magasin");
                        foreach (string entry in list)
                        {
                            newFilter.Include("Magasin", entry);
                        }
                    }


                    // When the box is checked, or no collection is chosen, no collection
                    // restriction is added.
                    if (!avCollection1.Checked && avCollection1.Choix != null && avCollection1.Choix != "")
                    {
                        newFilter.ExcludeAll("Collection");
                        newFilter.Include("Collection", avCollection1.Choix);
                    }

                }

                // The type is always forced to one value, written as the enum's integer in decimal
                // text; LoadFrom reads it back with Convert.ToInt32.
                newFilter.ExcludeAll("TypeRealMvt");
                newFilter.Include("TypeRealMvt", Convert.ToInt32(browseBonMvtType1.Selected).ToString());
                return newFilter;
            }
            

            return null;
        }
        #endregion


        #region Methodes privées

        /// <summary>
        /// When neither button is checked, nothing is enabled or disabled.
        /// </summary>
        void HandleSelectionBon()
        {
            if (vRadioButton2.Checked)
            {
                vGroupBox1.Enabled = true;
                vGroupBox2.Enabled = true;
                filtreBouton1.Enabled = false;
            }
            else if (vRadioButton3.Checked)
            {
                vGroupBox1.Enabled = false;
                vGroupBox2.Enabled = false;
                filtreBouton1.Enabled = true;
            }
        }

        #endregion

        private void vRadioButton1_CheckedChanged(object sender, EventArgs e)
        {
            HandleSelectionBon();
        }

        private void vRadioButton3_CheckedChanged(object sender, EventArgs e)
        {
            HandleSelectionBon();
        }

        private void vRadioButton2_CheckedChanged(object sender, EventArgs e)
        {
            HandleSelectionBon();
        }

        /// <summary>
        /// Does nothing when ReportOptions is null; otherwise stores the XML of the current
        /// selection.
        /// </summary>
        public void SaveTo(ralrifen_GestionStock.Metier.CronArgsBon Args)
        {
            if (Args.ReportOptions != null)
            {
                Args.ReportOptions.Filters = GetSelectedFilter().XMLFilter;
            }
        }


        /// <summary>
        /// Returns the key only when exactly one entry is in include mode. For example, {A:
        /// include, B: exclude} gives A, while two includes or no include gives null.
        /// </summary>
        string GetNoFromFilter(Filter filter)
        {
            string clef = null;
            foreach (var data in filter.Datas)
            {
                if (data.Value == Filter.FilterMode.include)
                {
                    if (clef != null)
                        return null;
                    clef = data.Key;
                }
            }

            return clef;
        }

        /// <summary>
        /// True when no entry has a mode other than include, so an empty Datas also counts as all.
        /// </summary>
        bool IsAll(Filter filter)
        {
            foreach (var data in filter.Datas)
            {
                if (data.Value != Filter.FilterMode.include)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Works in two passes over the parsed filter. The first pass decides the mode and the
        /// second fills the simple controls only if simple mode was kept.
        /// </summary>
        public void LoadFrom(ralrifen_GestionStock.Metier.CronArgsBon Args)
        {
            browseBonMvtType1.Selected = NeoBonMaker.GuessMvtTypeFromParamName(Args.FormatBon);
            FilterComponent filter = new FrontEndFilterComponent();

            filter.MakeSameExtractionThan(frontEndFilterComponent1);
            filter.XMLFilter = Args.ReportOptions.Filters;
         
            // Unchecking 3 before checking 2 leaves HandleSelectionBon with simple mode enabled as
            // the starting state.
            vRadioButton3.Checked = false;
            vRadioButton2.Checked = true;
            foreach (var key in filter.RAWFilter.Keys)
            {

                switch(key)
                {
                    case "Date.EntCde":
                    case "Date.EntMvt":
                    case "Date.MvtMagasin":
                        var a = filter.RAWFilter[key] as DateFilter;
                        if (a == null)
                            continue;

                        // Only a custom date range (datePerso) can be shown in the two date boxes;
                        // any other date mode needs the advanced filter.
                        if (a.Date.Mode != FilterDateData.DateMode.datePerso)
                        {
                            vRadioButton3.Checked = true;
                            vRadioButton2.Checked = false;
                        }
                        break;
                    case "Collection":
                        // A collection filter that is not all-include stays simple only when it
                        // includes exactly one collection.
                        if (!IsAll(filter.RAWFilter[key]))
                        {
                            if (GetNoFromFilter(filter.RAWFilter[key]) == null)
                            {
                                vRadioButton3.Checked = true;
                                vRadioButton2.Checked = false;
                            }
                        }
                        break;
                    // Any store selection can be shown by avMultiMag1, so stores never force
                    // advanced mode.
                    case "Magasin":
                        break;
                    case "TypeRealMvt":
                        if (GetNoFromFilter(filter.RAWFilter[key]) == null)
                        {
                            vRadioButton3.Checked = true;
                            vRadioButton2.Checked = false;
                        }                        
                        break;
                    // Any key not listed here cannot be shown by the simple controls.
                    default:
                        vRadioButton3.Checked = true;
                        vRadioButton2.Checked = false;
                        break;
                }
          
                // Stops at the first key that switched to advanced mode; the remaining keys cannot
                // change that choice.
                if(!vRadioButton2.Checked)
                {
                    break;
                }
            }

            if (vRadioButton3.Checked)
            {
                // In advanced mode the saved XML goes straight to the designer component, and the
                // simple controls are left as they are.
                frontEndFilterComponent1.XMLFilter = Args.ReportOptions.Filters;
                return;
            }

            // Starts as all collections; it is unchecked below only when the filter includes a
            // single collection.
            avCollection1.Checked = true;
            List<string> no_magasins = new List<string>();
            foreach (var key in filter.RAWFilter.Keys)
            {

                switch (key)
                {
                    case "Date.EntCde":
                    case "Date.EntMvt":
                    case "Date.MvtMagasin":
                        var a = filter.RAWFilter[key] as DateFilter;
                        if (a == null)
                            continue;

                        if (a.Date.Mode == FilterDateData.DateMode.datePerso)
                        {
                            avDate1.Date = a.Date.DatePersoDebut;
                            avDate2.Date = a.Date.DatePersoFin;
                        }

                        break;
                    case "Collection":                        
                        if (GetNoFromFilter(filter.RAWFilter[key]) != null)
                        {
                            avCollection1.Checked = false;
                            avCollection1.Choix = GetNoFromFilter(filter.RAWFilter[key]);
                        }
                        break;
                    case "Magasin":
                        foreach (var line in filter.RAWFilter[key].Datas)
                        {
                            if (line.Value == Filter.FilterMode.include)
                                no_magasins.Add(line.Key);
                        }
                        break;
                    case "TypeRealMvt":
                        // The first pass only keeps simple mode when this key includes exactly one
                        // value, so the value parsed here is that key.
                        SelectedTypeMvt = (MetierMvt.TypeRealMvt)Convert.ToInt32(GetNoFromFilter(filter.RAWFilter[key]));
                        break;
                }

            }

            // When no store is included, every store is selected instead.
            if (no_magasins.Count == 0)
            {
                avMultiMag1.SelectTousMagasin();
                return;
            }

            // The included stores are applied from the BrowseGenerated handler, so they are set
            // only after GeneListe has built the store list.
            avMultiMag1.BrowseGenerated += (a, b) =>
            {
                avMultiMag1.IncludeListMags(no_magasins);
            };
            avMultiMag1.GeneListe();
        }

    }
}

/*
 * Lists report definitions in a categorized browser and reports which one the user picks.
 * OnRefreshListe gathers the items in a background Traitment: an optional command entry for a new
 * analysis, then each file from MetierDefinitions.ListFiles for the handled categories and
 * preferred selectors, filtered by any path restrictions added through AjoutRestriction. When that
 * work ends, the list is replaced, and LoadListDone lets subscribers decide whether GenListe
 * rebuilds the view. Selection changes and double clicks both go through OnDefinitionSelected,
 * which loads the full definition in the background before raising SelectedDefinitions.
 */
using AvControl;
using DesignProgress;
using IOLicence;
using LienSGBDM;
using LoadResources;
using RepGestionBase;
using piu_GestionStock.Metier.BaseSetup;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TemplateObjet;
using TemplateObjet.Interfaces;

namespace MReportDesigner.Manager
{
    public class DefinitionsControl : Categoriseur
    {
        public delegate void SelectedDefinitionsEventHandler(DefinitionsControl source, SelectedDefinitionsEventArgs args);

        /// <summary>
        /// SelectedDefinition is null for the new-analysis command entry; for any other item it is
        /// the definition loaded from the item's Id.
        /// </summary>
        public class SelectedDefinitionsEventArgs
        {
            public MetierDefinitions SelectedDefinition;
            public DefinitionItem SelectedItem;
            public bool DoubleClick;

            internal SelectedDefinitionsEventArgs(MetierDefinitions def, DefinitionItem item, bool doubleClick)
            {
                SelectedDefinition = def;
                SelectedItem = item;
                DoubleClick = doubleClick;
            }
        }

        /// <summary>
        /// This count follows _Categories only through the CategoriesHandled setter, and the
        /// initial values here are set separately, so changing one initializer means changing the
        /// other.
        /// </summary>
        private int _NbCategoriesHandled = 2;
        private MetierDefinitions.Category _Categories = (MetierDefinitions.Category)6;
        private bool _CanCreateManagedReport;
        private string[] _PreferedSelectors;
        /// <summary>
        /// Maps each category to the trimmed, lower-cased paths an item must match to be listed; it
        /// stays null until the first AjoutRestriction call, and while null no category is
        /// filtered.
        /// </summary>
        Dictionary<MetierDefinitions.Category, System.Collections.Generic.HashSet<string>> _RestrictionsPathPourCategories;
        private IContainer components;

        public string[] Selectors
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return _PreferedSelectors;
            }
            [System.Diagnostics.DebuggerHidden]
            set
            {
                _PreferedSelectors = value;
            }
        }

        public MetierDefinitions.Category CategoriesHandled
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _Categories;
            }
            set
            {
                _Categories = value;
                // Counts each enum member other than Inconnu that shares a bit with the new mask;
                // for example, if exactly two members overlap the mask the count is 2, and a count
                // of 1 changes how OnRefreshListe places uncategorized reports.
                _NbCategoriesHandled = 0;
#pragma warning disable CS0618 // Le type ou le membre est obsolète
                foreach (MetierDefinitions.Category myCat 
                    in Enum.GetValues(typeof(MetierDefinitions.Category)))
#pragma warning restore CS0618 // Le type ou le membre est obsolète
                {
                    if ((myCat != MetierDefinitions.Category.Inconnu) && ((_Categories & myCat) > 0))
                    {
                        _NbCategoriesHandled++;
                    }
                }
            }
        }

        public int NbCategoriesHandled
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _NbCategoriesHandled;
            }
        }

        public bool CanCreateManagedReport
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _CanCreateManagedReport;
            }
            set
            {
                if (_CanCreateManagedReport != value)
                {
                    _CanCreateManagedReport = value;
                }
            }
        }
        public event SelectedDefinitionsEventHandler SelectedDefinitions;
        public delegate void LoadListDoneEventHandler(DefinitionsControl Source, LoadListDoneEventArgs Args);
        public event LoadListDoneEventHandler LoadListDone;
        public class LoadListDoneEventArgs
        {
            /// <summary>
            /// Subscribers set this to false to stop OnLoadDone from calling GenListe after a
            /// reload.
            /// </summary>
            public bool RefreshList = true;
            public LoadListDoneEventArgs()
            {
            }
        }

        public DefinitionsControl()
            : base()
        {
            InitializeComponent();
            base.ImgDefaultDossier = "EditionDossier48";
            // Both selection routes report the same item; only the double-click flag differs.
            base.SelectedChange += delegate {
                OnDefinitionSelected(base.SelectedItem as DefinitionItem, false);
            };
            base.DoubleClic += delegate {
                OnDefinitionSelected(base.SelectedItem as DefinitionItem, true);
            };
        }

        /// <summary>
        /// Paths are stored trimmed and lower-cased to match how item paths are normalized during
        /// filtering; a duplicate path collapses in the set, and a null path throws on Trim.
        /// </summary>
        public void AjoutRestriction(MetierDefinitions.Category pour, string cheminRestreint)
        {
            if (_RestrictionsPathPourCategories == null)
                _RestrictionsPathPourCategories = new Dictionary<MetierDefinitions.Category, System.Collections.Generic.HashSet<string>>();

            if (!_RestrictionsPathPourCategories.ContainsKey(pour))
                _RestrictionsPathPourCategories.Add(pour, new System.Collections.Generic.HashSet<string>());

            _RestrictionsPathPourCategories[pour].Add(cheminRestreint.Trim().ToLower());
        }

        protected override void OnRefreshListe()
        {
            List<ICategorizableItem> items = new List<ICategorizableItem>();
            // The rights are read before the background work starts and are reused by AddItems
            // once it ends.
            Rights currentRights = SGBDM.CurrentRights();

            // The new-analysis entry is added before any file, and only when the user has the
            // interface module right, the licence has the multi-dictionary option and
            // CanCreateManagedReport is set.
            if (SGBDM.CurrentRights().ContainsAll(CSTRights.RIGHT_MODULE_INTERFACE)
                && SGBDM.Replicateur.CurrentLicence.HaveOption(IOLicenceOptions.OPTION_MULTIDICTIONNAIRE)
                && _CanCreateManagedReport)
            {
                items.Add(DefinitionItem.CreateNewWithImage("new-managedreport", LoadPack.Translate("Nouvelle analyse"), "EditionType48"));
            }

            // The profile number is captured here, on the calling thread, and passed to ListFiles
            // inside the background delegate.
            string currentUserNoProfil = LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil;
            new Traitment().OnDo(delegate (Traitment src, ProgressStats stats) {
                ContexteFrontEnd ctx = new ContexteFrontEnd(src);
                bool catHandeledIsOnlyOne = (NbCategoriesHandled == 1);
                string pathDeRacineDefinition = LoadPack.Translate("Rapports");

                foreach (MetierDefinitions.FileDescriptor file in MetierDefinitions.ListFiles(ctx, currentUserNoProfil, _Categories, false, null, _PreferedSelectors, null))
                {
                    DefinitionItem item = new DefinitionItem(file);

                    // restrictions 
                    if (_RestrictionsPathPourCategories != null && _RestrictionsPathPourCategories.ContainsKey(item.Category))
                    {
                        // Within a restricted category, an item is kept only when its path equals
                        // an entry, lies under an entry with "|" as separator, or is non-empty
                        // when the entry is "!"; for example, entry "ventes" keeps "Ventes" and
                        // "ventes|mois" but not "ventesx". Items of categories with no entries
                        // pass unfiltered.
                        bool canAdd = true;
                        foreach(string restrictedPath in _RestrictionsPathPourCategories[item.Category])
                        {
                            string itemPth = item.CategoryPath.ToLower().Trim();
                            if (itemPth == restrictedPath
                                || itemPth.StartsWith(restrictedPath + "|")
                                || (restrictedPath == "!" && itemPth != ""))
                            {
                                canAdd = false;
                            }
                        }
                        // canAdd is still true when no entry matched, so the item is skipped.
                        if (canAdd)
                            continue;
                    }

                    //if only one cat choosen, create path for non categorized item. Otherwise, return in component will show a Mixed category
                    if (catHandeledIsOnlyOne == false && item.Category == MetierDefinitions.Category.Rapport && item.CategoryPath == "")
                        item.CategoryPath = pathDeRacineDefinition;

                    items.Add(item);
                }
            
            }).OnEnd(delegate (Traitment src, Exception ex, ref bool errorHandled) {
                // Once the background work ends, the whole list is replaced with the gathered
                // items before subscribers are notified.
                ClearItems();
                AddItems(currentRights, items);
                OnLoadDone();
            }).BeginExecute(FindForm());
        }

        /// <summary>
        /// Nothing happens without a subscriber or a selected item. The "new analysis" entry is
        /// raised at once with a null definition. Any other item is loaded by its Id in the
        /// background, and the event fires when that load succeeds.
        /// </summary>
        private void OnDefinitionSelected(DefinitionItem selectedItem, bool doubleClick)
        {
            if (SelectedDefinitions == null || selectedItem == null)
                return;

            if (selectedItem.Id == "new-managedreport")
            {
                SelectedDefinitions(this, new SelectedDefinitionsEventArgs(null, selectedItem, doubleClick));
                return;
            }

            // args is assigned only inside the background delegate, so if the load throws before
            // the assignment, args stays null and no event is raised.
            SelectedDefinitionsEventArgs args = null;
            new Traitment(LoadPack.Translate("Chargement des définitions")).OnDo(delegate (Traitment src, ProgressStats stats) 
            {
                args = new SelectedDefinitionsEventArgs(MetierDefinitions.LoadFromDefinitions(new ContexteFrontEnd(src), selectedItem.Id), selectedItem, doubleClick);
            }).OnEnd(delegate (Traitment traitment, System.Exception ex, ref bool handleException)
            {
                if (args != null)
                    SelectedDefinitions(this, args);
            }).BeginExecute(FindForm());
        }

        /// <summary>
        /// Item edits are ignored; DefinitionItem always reports IsEditable as false.
        /// </summary>
        protected override void OnModify(ICategorizableItem[] ModifiedItems)
        {
        }

        private void OnLoadDone()
        {
            // Each load creates a new args object with RefreshList set to true, so GenListe runs
            // unless a subscriber clears it.
            LoadListDoneEventArgs myArgs = new LoadListDoneEventArgs();
            LoadListDone?.Invoke(this, myArgs);
            if (myArgs.RefreshList == true)
                GenListe();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
#pragma warning disable CS0618 // Le type ou le membre est obsolète
            base.Dispose(disposing);
#pragma warning restore CS0618 // Le type ou le membre est obsolète
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
#pragma warning disable CS0618 // Le type ou le membre est obsolète
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
#pragma warning restore CS0618 // Le type ou le membre est obsolète
        }
    }
}

/*
 * Edits the arguments of the client balance report. The Args getter builds a BalanceClientsArgs
 * from the filter component, checkboxes, sort combo and label combo, and the setter pushes one
 * back into them. Populate sets up the filter and loads the label combo through a
 * DesignProgress.Traitment: OnDo collects queries into a list, and OnEnd moves them into the
 * combo. The combo may still be empty when Args is set, so the wanted label query is kept in
 * pendingClientsLib and applied again once OnEnd has filled the items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EditionsSpec.BalanceClients;

namespace ElneVel.LocalControls
{
    public partial class BalanceClientsArgsDesigner : VegaControl.VUserControl
    {
        /// <summary>
        /// Holds the label query from the last Args assignment made while the combo had no items,
        /// and is null otherwise. Only Populate's OnEnd reads it.
        /// </summary>
        private string pendingClientsLib;

        public EditionsSpec.BalanceClients.BalanceClientsArgs Args
        {
            get
            {
                EditionsSpec.BalanceClients.BalanceClientsArgs args = new EditionsSpec.BalanceClients.BalanceClientsArgs();

                args.Filter = frontEndFilterComponent1.XMLFilter;

                args.Options = BalanceClientsOptions.None;

                if (vCheckBoxCouleur.Checked)
                    args.Options |= BalanceClientsOptions.SoldeDebiteurCouleur;

                if (vCheckBoxSoldeZero.Checked)
                    args.Options |= BalanceClientsOptions.SoldeZeroToujours;

                // These two flags are set when their box is unchecked: clearing SoldeCrediteur
                // adds AchatsSeulement, and clearing SoldeNul adds AfficherClientsSoldeNull. The
                // setter mirrors this with == 0 tests.
                if (!vCheckBoxSoldeCrediteur.Checked)
                    args.Options |= BalanceClientsOptions.AchatsSeulement;

                if (!vCheckBoxSoldeNul.Checked)
                    args.Options |= BalanceClientsOptions.AfficherClientsSoldeNull;

                args.Sort = (BalanceClientsSorts)avComboBoxEnumSort.SelectedItem;

                ManagedReports.Elements.EMSQLQuery Lib = (ManagedReports.Elements.EMSQLQuery)this.vComboBoxLib.SelectedItem;
                // When nothing is selected, the getter selects the first item, so reading Args can
                // change the combo. With an empty combo, ClientsLib keeps whatever value a new
                // BalanceClientsArgs gives it.
                if (Lib != null)
                {
                    args.ClientsLib = Lib.SQLQuery;
                }
                else if (this.vComboBoxLib.Items.Count > 0)
                {
                    this.vComboBoxLib.SelectedItem = this.vComboBoxLib.Items[0];
                    args.ClientsLib = ((ManagedReports.Elements.EMSQLQuery)this.vComboBoxLib.Items[0]).SQLQuery;
                }

                return args;
            }
            set
            {
                this.vCheckBoxCouleur.Checked = (value.Options & BalanceClientsOptions.SoldeDebiteurCouleur) != 0;
                this.vCheckBoxSoldeZero.Checked = (value.Options & BalanceClientsOptions.SoldeZeroToujours) != 0;
                this.vCheckBoxSoldeCrediteur.Checked = (value.Options & BalanceClientsOptions.AchatsSeulement) == 0;
                this.vCheckBoxSoldeNul.Checked = (value.Options & BalanceClientsOptions.AfficherClientsSoldeNull) == 0;

                this.frontEndFilterComponent1.XMLFilter = value.Filter;

                this.avComboBoxEnumSort.SelectedItem = value.Sort;

                // This is checked before matching: an empty combo means the items are not loaded
                // yet, so the value is held for OnEnd. When items are present, the pending value
                // is cleared and the value is matched below by its SQL text.
                this.pendingClientsLib = this.vComboBoxLib.Items.Count == 0 ? value.ClientsLib : null;

                foreach (ManagedReports.Elements.EMSQLQuery Elt in this.vComboBoxLib.Items)
                {
                    if (Elt.SQLQuery == value.ClientsLib)
                    {
                        this.vComboBoxLib.SelectedItem = Elt;
                        break;
                    }
                }
                // A ClientsLib that matches no item falls back to the first item.
                if (this.vComboBoxLib.SelectedItem == null && this.vComboBoxLib.Items.Count > 0)
                {
                    this.vComboBoxLib.SelectedItem = this.vComboBoxLib.Items[0];
                }
            }
        }

        public BalanceClientsArgsDesigner()
        {
            InitializeComponent();
        }

        public void Populate()
        {
            frontEndFilterComponent1.IncludeAll("Magasin");
            frontEndFilterComponent1.IncludeAll("Caisse");

            frontEndFilterComponent1.ExcludeId.AddRange(new string[] {"Magasin", "Caisse"});

            frontEndFilterComponent1.FilterQuery("FROM entvte, membre, carte, familleclient");

            BalanceClients.SafeFilter(frontEndFilterComponent1);

            //Rempissage de la combo des libellés dynamiques
            vComboBoxLib.Items.Clear();
            // Shared by both callbacks: OnDo fills it and OnEnd copies it into the combo.
            List<ManagedReports.Elements.EMSQLQuery> libs = new List<ManagedReports.Elements.EMSQLQuery>();
            DesignProgress.Traitment t = new DesignProgress.Traitment();
            t.OnDo((DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats) =>
                {
                    ManagedReports.Elements.EMElement lib =
                        ManagedReports.Elements.EMElementLibrary.CreateFromBdd(new LienSGBDM.ContexteFrontEnd(Source), false)["{b8b91ec6-eebd-4601-833f-88c88be8daa0}"];

                    // Takes the row-label queries of the library element found under the fixed
                    // key. If that element is absent, libs stays empty and the default below is
                    // used.
                    if (lib != null)
                        libs.AddRange(lib.SQLGetRowLibs);

                    // The fallback label selects no_membre, an empty column, and the upper-cased
                    // nom joined to the capitalised prenom from membre.
                    if (libs.Count <= 0)
                    {
                        // Création d'une query par défaut
                        ManagedReports.Elements.EMSQLQuery newQry = new ManagedReports.Elements.EMSQLQuery();
                        newQry.UID = "{DEFAULT}";
                        newQry.Name[LoadResources.LoadPack.CurrentCulture] = LoadResources.LoadPack.Translate("Nom et prénom");

                        //Initialisation de la valeur de la query
                        newQry.SQLQuery = @"" +
                            @"SELECT no_membre, '', CONCAT(UPPER(nom)::varchar, ' '::varchar, INITCAP(prenom)::varchar) " +
                            @"FROM membre" +
                            @"";

                        libs.Add(newQry);
                    }
                })
            .OnEnd((DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled) =>
                {
                    //Affectation des résultats dans la comboBox
                    vComboBoxLib.Items.Clear();
                    // Items are added before Args is read, so the getter, finding no selection
                    // after Clear, picks the first item as ClientsLib.
                    this.vComboBoxLib.Items.AddRange(libs.ToArray());

                    //Modification des informations utiles à la classe d'arguments
                    EditionsSpec.BalanceClients.BalanceClientsArgs current = Args;
                    // A label held from an earlier assignment replaces that default. Reassigning
                    // Args then matches it against the loaded items and clears pendingClientsLib.
                    if (this.pendingClientsLib != null)
                        current.ClientsLib = this.pendingClientsLib;
                    this.Args = current;
                })
            .BeginExecute(this.FindForm());
        }
        /// <summary>
        /// Returns true only when CheckMonnaies returns false.
        /// </summary>
        public bool ControlCheck()
        {
            return !filtersControl1.CheckMonnaies();
        }
    }
}

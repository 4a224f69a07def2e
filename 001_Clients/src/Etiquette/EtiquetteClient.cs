/*
 * Prints client address labels for the clients chosen through a filter component, either on an
 * Eltron printer or as a label sheet shown in a report preview. The filter starts from a query
 * over members, and the constructors that take client numbers narrow it to just those clients. The
 * print button takes one of two paths: the Eltron path hands the filter and a sort flag to the
 * configured port, while the sheet path loads a label format, builds the sheet inside a background
 * task and previews it when the task ends. The Eltron checkbox and its type value are restored and
 * saved through per-user parameters, hooked to the form's XML read and save events.
 */
#region Using Directives

using ObnoTor;
using AvTextBox;
using DesignProgress;
using EditionsSpec.Etiquettes;
using ExtractionWindow;
using Filters;
using Filters.Extractor;
using Filters.Extractor.Filters;
using ImpressionDirect;
using LienSGBDM;
using LienSGBDM.Impressions;
using LoadResources;
using logger;
using PlugIns;
using RepClient;
using RepGestionBase;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using TemplateObjet;
using VegaControl;
using VReport;
using VReport.Etiquette;

#endregion Using Directives

namespace Clients.Etiquette
{
    public partial class EtiquetteClient : VForm
    {
        /// <summary>
        /// Empty by default; the setter disables both billing and delivery radio buttons for any
        /// other value, which sends the print button down the mailing branch.
        /// </summary>
        string _No_EntMail = "";

        public string No_EntMail
        {
            get { return _No_EntMail; }
            set
            {
                _No_EntMail = value;
                if (_No_EntMail == "")
                {
                    this.vRadioButtonFacturation.Enabled = true;
                    this.vRadioButtonLivraison.Enabled = true;
                }
                else
                {
                    this.vRadioButtonFacturation.Enabled = false;
                    this.vRadioButtonLivraison.Enabled = false;
                }
            }
        }

        #region Constructeur

        /// <summary>
        /// Appelé par le designer
        /// </summary>
        public EtiquetteClient()
        {
            InitializeComponent();

            // Every instance starts from this base query, so the constructors that take client
            // numbers narrow it only after this call.
            frontEndFilterComponent1.FilterQuery("FROM membre");
            this.Shown += new EventHandler(EtiquetteClient_Shown);
        }


        void EtiquetteClient_Shown(object sender, EventArgs e)
        {
            // A user-level default label format fills the search box when the form is shown,
            // unless it is empty.
            string etqDefautClient = Parametre.CurrentUser.Params.GetString("EtqClientDefaut");
            if (etqDefautClient != "")
            {
                avRechFile2.Choix = etqDefautClient;
            }
        }



        /// <summary>
        /// Appelé par les autres fenêtres
        /// </summary>
        /// <param name="no_membre"></param>
        public EtiquetteClient(string no_membre)
            : this(new string[] { no_membre })
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the base query exists before the
        /// Client criterion is cleared and each given number is included.
        /// </summary>
        public EtiquetteClient(IEnumerable<string> no_membres)
            : this()
        {
            this.frontEndFilterComponent1.ExcludeAll("Client");
            foreach (string no_membre in no_membres)
                this.frontEndFilterComponent1.Include("Client", no_membre);
        }
        #endregion

        private void vButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void vButtonFiltres_Click(object sender, EventArgs e)
        {
            new FiltersWindow(frontEndFilterComponent1).ShowOwned(this);
        }

        private void vButtonEtq_Click(object sender, EventArgs e)
        {
            if (vCheckBox1.Checked)
            {
                // When the Eltron option is off, clicking does nothing; the sort flag is true only
                // for the ByCPTown order.
                if (ParamIDirect.OptionIDirect.EltronCli)
                {
                    SGBDM.Action(WindowsManager.Manager.MainWindow, c =>
                        ParamIDirect.OptionIDirect.PortEltronCli.PrintEtiquetteClient(c,
                        new Port.OptionClients(frontEndFilterComponent1,
                            (SortEtiquettesClient)avComboBoxEnumSort.SelectedItem == SortEtiquettesClient.ByCPTown)));
                }
            }
            else
            {
                // The sheet path needs an existing label format; if the check fails, nothing is
                // printed.
                if (avRechFile2.CheckMustExist(true))
                {
                    string no_etiq = Convert.ToString(avRechFile2.Choix);
                    ConfigurationPlanche cfg = new ConfigurationPlanche();
                    cfg.SortingClient = (SortEtiquettesClient)avComboBoxEnumSort.SelectedItem;
                    cfg.DecalageLine = vNumericUpDownLigne.ValueInt;
                    cfg.DecalageColumn = vNumericUpDownColumns.ValueInt;

                    String nbEtq = vNumericUpDownEtqNb.ValueInt.ToString();

                    // A disabled radio button counts as unchecked, so both flags are false
                    // whenever No_EntMail is set, and the mailing sheet is built instead.
                    bool facturation = vRadioButtonFacturation.Checked && this.vRadioButtonFacturation.Enabled;
                    bool livraison = vRadioButtonLivraison.Checked && this.vRadioButtonLivraison.Enabled;

                    // Set inside OnDo and read in OnEnd, so the preview sees the sheet built by
                    // the task.
                    PlancheEtiquettes pe = null;
                    new Traitment()
                        .OnDo((src, stats) =>
                        {
                            Etiquettes lgEtq = PlancheEtiquettes.LoadEtiquetteFormat(src, SGBDM.ListeConnexions, no_etiq, false);
                            if (facturation == false && livraison == false)
                            {
                                cfg.ConstructPlancheMailing(src, Parametre.CurrentUser.Params, SGBDM.ListeConnexions,
                                    lgEtq.Solde2, this._No_EntMail, null, frontEndFilterComponent1.XMLFilter, nbEtq);
                            }
                            else
                            {
                                // Billing uses the format's Normal layout and delivery its Solde
                                // layout, while the mailing branch above uses Solde2.
                                cfg.ConstructPlancheClient(src, Parametre.CurrentUser.Params, SGBDM.ListeConnexions,
                                    facturation ? lgEtq.Normal : lgEtq.Solde, null,
                                    frontEndFilterComponent1.XMLFilter, nbEtq);
                            }
                            pe = cfg.CreatePlanche(new ContexteFrontEnd(src));
                            pe.SetName(LoadPack.Translate("Planche d'étiquettes client(s)"));
                        })
                        .OnEnd((Traitment Source, Exception Error, ref bool ExceptionHandled) =>
                        {
                            // The preview opens only when the task raised no error and actually
                            // produced a sheet.
                            if (Error == null && pe != null)
                                VReporter.BuildAndPreview(this, pe, LoadPack.CurrentCulture);
                        })
                        .BeginExecute(WindowsManager.Manager.MainWindow);
                }
            }
        }

        private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            vTypeEltron.Enabled = vCheckBox1.Checked;
            // In Eltron mode, the label format chooser is unused by the print path, so it is
            // disabled while the type box is enabled.
            avRechFile2.Enabled = !vCheckBox1.Checked;
        }

        private void EtiquetteClient_ApresLectureXml(object sender, EventArgs e)
        {
            // Defaults of 1 and false apply when nothing was saved; the casts match the decimal
            // and bool values stored by the save handler below.
            vTypeEltron.Value = (decimal)Parametre.CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "vTypeEltron", 1M);
            this.vCheckBox1.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "vCheckEltron", false);
        }

        private void EtiquetteClient_AvantSauvegardXml(object sender, EventArgs e)
        {
            Parametre.CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "vTypeEltron", vTypeEltron.Value);
            Parametre.CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "vCheckEltron", this.vCheckBox1.Checked);
        }
    }
}

/*
 * Shows a dialog where the user picks one cash-register utility, then runs it over a date range, a
 * set of stores, and either a register range or all registers. The utilities are the Z report,
 * brouillard, turnover analyses, model edition, day sheet, return labels and the MajVteNF525
 * update. Choosing a utility shows its option controls in the lower panel through OptionsPlus. On
 * validation, Control runs first; vOk_Click then either sends the update query to the server or
 * passes the criteria to SansDebitAttentOK, which prints, previews or opens an analysis window.
 * Option values are read from the user's comfort parameters after XML loading and written back
 * before saving, when the label sort changes and on closing.
 */
namespace Ventes.Statistiques
{
    using AvControl;
    using ObnoTor;
    using AvTextBox;
    using ElneVel.LocalControls;
    using DesignProgress;
    using EditionsSpec.Brouillard;
    using EditionsSpec.Etiquettes;
    using EditionsSpec.FeuilleJournee;
    using Filters;
    using ImpressionDirect;
    using Listes;
    using LoadResources;
    using LienSGBDM;
    using LienSGBDM.Impressions;
    using LienSGBDM.UIs;
    using ManagedReports.Cron;
    using NetworkLayer.Comm;
    using Port;
    using RepClient;
    using RepClient.RepMessaging;
    using DalvaFen;
    using RepGestionBase;
    using RepGestionSQL;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using TemplateObjet;
    using VegaControl;
    using VegaControl.Templates;
    using IOLicence;

    public class UtilitairesNF525 : VForm
    {
        /// <summary>
        /// Stores preset by DataContextChange; when the store browser is generated they are
        /// preselected, and when the list is empty all stores are selected instead.
        /// </summary>
        private System.Collections.Generic.List<string> _ListeMagasin = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Persisted checkbox and brouillard options, restored in Utilitaires_ApresLectureXml and
        /// written in Utilitaires_AvantSauvegardXml, which relies on it having been set first.
        /// </summary>
        private UtilitairesNF525.Options _Param;
        private IContainer components;
        private VButtonTemplate vAnnuler;
        private VButtonTemplate vOk;
        private AvMultiMag avMagasin;
        private AvDate avDateFin;
        private AvDate avDateDeb;
        private SchemaNumericUpDown vCaisseDeb;
        private SchemaNumericUpDown vCaisseFin;
        private VLabel vLabel4;
        private VLabel vLabel3;
        private VLabel vLabel2;
        private VLabel vLabel1;
        private FileSchema fileEntvte;
        private VCheckBox vAllCaisse;
        private AvListEnum avAction;
        private VLabel vLabel5;
        private VGroupBox vGroupBox1;
        private VTabControl vTabControl1;
        private VTabPage vTabPage1;
        private VSplitContainer vSplitContainer1;
        private VExplainations vExplainations1;
        private VPanel vPanel1;
        private ControlCorrectionNF525 controlCorrection1;
        private BrouillardCaisseParam brouillardCaisseParam1;
        private VCheckBox vBanque;
        private ElneVel.EtiqSelecteur etiqSelecteur1;
        private BlockEditionModele blockEditionModele1;
        private VCheckBox vBon;
        private VCheckBox vCheckEs;

        /// <summary>
        /// Builds the controls, limits the utility list to the allowed enum values and wires the
        /// label selector so sort changes are saved at once.
        /// </summary>
        public UtilitairesNF525()
        {
            this.InitializeComponent();
            // Only the tools whose right (TagDroit) the user holds are offered.
            this.avAction.Enumeration = typeof(ListAction).AssemblyQualifiedName;
            List<object> outils = new List<object>();
            foreach (ListAction outil in Enum.GetValues(typeof(ListAction)))
                if (SGBDM.Replicateur.CurrentRights.ContainsAll(TagDroit.Return(outil)))
                    outils.Add(outil);
            this.avAction.Filter(outils.ToArray());
            // The label sort order is saved each time the selector's data changes, not in the
            // save-before-XML handler.
            this.etiqSelecteur1.DataChanged += new EventHandler(this.SauveTriEtiquettes);
        }

        private void vAnnuler_Click(object sender, EventArgs e) => 
            base.Close();

        /// <summary>
        /// When all registers are chosen, the start and end register fields are disabled; Control
        /// then skips their range checks.
        /// </summary>
        private void vAllCaisse_CheckedChanged(object sender, EventArgs e)
        {
            if (this.vAllCaisse.Checked)
            {
                this.vCaisseDeb.Enabled = false;
                this.vCaisseFin.Enabled = false;
            }
            else
            {
                this.vCaisseDeb.Enabled = true;
                this.vCaisseFin.Enabled = true;
            }
        }

        /// <summary>
        /// Validation handler: Control returns true when the input is invalid, so nothing runs in
        /// that case. Otherwise the criteria are copied into a ParameCaisse, and the selected
        /// utility decides the path taken.
        /// </summary>
        private void vOk_Click(object sender, EventArgs e)
        {
            if (this.Control())
            {
                return;
            }
            ParameCaisse parameCaisse = new ParameCaisse();
            parameCaisse.DateDeb = this.avDateDeb.Date;
            parameCaisse.DateFin = this.avDateFin.Date;
            parameCaisse.ListMagasin = this.avMagasin.GetListMags();
            parameCaisse.CaisseDeb = this.vCaisseDeb.ValueInt;
            parameCaisse.CaisseFin = this.vCaisseFin.ValueInt;
            parameCaisse.AllCaisse = this.vAllCaisse.Checked;
            // SelectedItem cannot be null here, because Control returns true when nothing is
            // selected.
            ListAction selectedItem = (ListAction)this.avAction.SelectedItem;
            switch (selectedItem)
            {
                case ListAction.Z:
                case ListAction.Brouillard:
                case ListAction.CA:
                case ListAction.CAGeneral:
                case ListAction.CAHoraire:
                case ListAction.EditModele:
                case ListAction.FeuilleJournee:
                case ListAction.EtiquetteRetour:
                    this.SansDebitAttentOK(parameCaisse);
                    return;

                // This entry does no work; it only closes the form.
                case ListAction.DebutTicket:
                    base.Kill();
                    return;

                case ListAction.Maj:
                    RepMessage aut;
                    // The automatic correction settings are copied only when an option other than
                    // RIEN is chosen; otherwise ParameCaisse keeps its own defaults for them.
                    if (this.controlCorrection1.OptionAuto != ParameCaisse.TOptionAuto.RIEN)
                    {
                        parameCaisse.OptionAuto = this.controlCorrection1.OptionAuto;
                        // The sub-family number is sent only when the RFS box is checked; an empty
                        // string is sent otherwise.
                        if (this.controlCorrection1.CheckRFS)
                        {
                            parameCaisse.No_SousFamille = this.controlCorrection1.No_Sous_Famille;
                        }
                        else
                        {
                            parameCaisse.No_SousFamille = "";
                        }
                        // Only the stores ticked in the correction control go into ListMagasinTra,
                        // by store code; an empty list is sent if none are ticked.
                        List<int> lst = new List<int>();
                        foreach (AvMagOrdre.DonneeMag mag in this.controlCorrection1.ListMagasin)
                        {
                            if (mag.Check)
                            {
                                lst.Add(mag.Code_Magasin);
                            }
                        }
                        parameCaisse.ListMagasinTra = lst;
                    }
                    parameCaisse.Cloture = this.controlCorrection1.CheckCloture;
                    // Closing days needs confirmation; the dialog defaults to No (Button2), and
                    // answering No abandons the whole update before anything is sent.
                    if (parameCaisse.Cloture && (MessageBox.Show(LoadPack.Translate("Votre ou vos journées(s) de ventes, dont la date de création est supérieure à la date de fin d'exercice de référence, vont être clôturées. \nVoulez-vous continuer ?"), LoadPack.Translate("Attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No))
                    {
                        return;
                    }
                    aut = null;
                    // The criteria are serialised to XML and sent as the MajVteNF525 query. Any
                    // answer other than OK is turned into a RepException, so the failure goes
                    // through SGBDM.Action's error path. The end callback then shows the journal
                    // built from the answer.
                    SGBDM.Action(this.FindForm(), delegate (ContexteFrontEnd c) {
                        VNWPacket packet = VNWPacket.BuildQuery("MajVteNF525", parameCaisse.ToXml());
                        aut = SGBDM.Replicateur.Send(c.ProgressTraitment, packet);
                        if ((aut != null) && (aut.AnswerCode != RepAnswerCode.OK))
                        {
                            throw new RepException(aut);
                        }
                    }, delegate (Traitment t) {
                        Journal.ViewJournal(aut, this, false, false, true);
                    }, null);
                    return;
            }
        }

        /// <summary>
        /// Runs every utility that prints or previews without going through the server update. The
        /// checkbox and edition-block values are read here first, so the delegates given to
        /// SGBDM.Action use the values present at the moment of the click.
        /// </summary>
        private void SansDebitAttentOK(ParameCaisse ParameCaisse)
        {
            bool banque = this.vBanque.Checked;
            bool bon = this.vBon.Checked;
            bool checkEs = this.vCheckEs.Checked;
            bool editLibelle = this.blockEditionModele1.EditLibelle;
            bool filtreH = this.blockEditionModele1.FiltreH;
            DateTime heureDeb = this.blockEditionModele1.HeureDeb;
            DateTime heureFin = this.blockEditionModele1.HeureFin;
            bool filtreD = this.blockEditionModele1.FiltreD;
            long debitDeb = this.blockEditionModele1.DebitDeb;
            long debitFin = this.blockEditionModele1.DebitFin;
            ListAction selectedItem = (ListAction) this.avAction.SelectedItem;
            ListAction action = selectedItem;
            switch (action)
            {
                // The Z report is printed through the ticket port with the register criteria and
                // the bank, cash and voucher options; the end callback closes the form.
                case ListAction.Z:
                    SGBDM.Action(this.Owner, delegate (ContexteFrontEnd c) {
                        ParamIDirect.OptionIDirect.PortTicket.PrintZ(c, ParameCaisse.DateDeb, ParameCaisse.DateFin, ParameCaisse.ListMagasin, ParameCaisse.AllCaisse, ParameCaisse.CaisseDeb, ParameCaisse.CaisseFin, banque, bon, checkEs, true);
                    }, delegate (Traitment t) {
                        this.Kill();
                    }, null);
                    return;

                // The brouillard does not use the ParameCaisse. It builds an entvte filter
                // straight from the same controls and previews a BrouillardCaisse report with the
                // chosen options.
                case ListAction.Brouillard:
                    CronArgsBrouillard.BrouillardOptions brouillardOptions = this.brouillardCaisseParam1.Options;
                    FilterComponent brouillardFilters = FilterComponent.CreateForEntvte(SGBDM.ListeConnexions, Parametre.CurrentUser.Params, this.avDateDeb.Date, this.avDateFin.Date, this.vAllCaisse.Checked, this.vCaisseDeb.ValueInt, this.vCaisseFin.ValueInt, this.avMagasin.GetListMags());
                    VReporter.BuildAndPreview(this, new VReporter.VReportGiverHandlerSingle(delegate (ContexteFrontEnd ctx) {
                        return new BrouillardCaisse(ctx) {
                            BrouillardOptions = brouillardOptions,
                            Filters = brouillardFilters
                        };
                    }), LoadPack.CurrentCulture);
                    return;

                // Model edition passes the label flag plus the optional hour and debit filters
                // from the edition block; the form is closed when the work ends.
                case ListAction.EditModele:
                    SGBDM.Action(this.Owner, delegate (ContexteFrontEnd c) {
                        ParamIDirect.OptionIDirect.PortTicket.EditionDesVente(c, ParameCaisse.DateDeb, ParameCaisse.DateFin, ParameCaisse.ListMagasin, ParameCaisse.AllCaisse, ParameCaisse.CaisseDeb, ParameCaisse.CaisseFin, editLibelle, filtreH, heureDeb, heureFin, filtreD, debitDeb, debitFin);
                    }, delegate (Traitment t) {
                        this.Kill();
                    }, null);
                    return;

                // The three analysis entries open an owned window fed by the ParameCaisse, and
                // this form stays open.
                case ListAction.CA:
                    new AnalyseRFS(ParameCaisse).ShowOwned(this);
                    return;

                case ListAction.CAGeneral:
                    new AnalyseGeneral(ParameCaisse).ShowOwned(this);
                    return;

                case ListAction.CAHoraire:
                    new AnalyseCaTrancheHoraire(ParameCaisse).ShowOwned(this);
                    return;

                // Nothing happens unless the label selector's own check passes. The query core
                // selects sale details that have an article and a negative quantity (returns) on
                // lines that are neither annulled nor linked to an annulled line.
                case ListAction.EtiquetteRetour:
                    if (this.etiqSelecteur1.Check())
                    {
                        StringBuilder sqlQuery = new StringBuilder();
                        sqlQuery.Append("FROM detvte AS d LEFT JOIN ligvte AS l ON (l.no_ligvte = d.no_ligvte) LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) ");
                        sqlQuery.Append("LEFT JOIN critmod AS c ON (c.no_critmod = d.no_critmod) LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) ");
                        sqlQuery.Append("WHERE d.no_article IS NOT NULL AND d.qt_vte < 0 and l.annulation = false and l.no_ligvteann is null");
                        // When a single label is chosen, its number is added as a literal with
                        // single quotes doubled, so a value such as O'B becomes 'O''B' in the SQL.
                        if (!this.etiqSelecteur1.ToutesEtiquettes)
                        {
                            sqlQuery.Append(" AND m.no_etiquette = '");
                            sqlQuery.Append((this.etiqSelecteur1.NoEtiquetteSpecial ?? "").Replace("'", "''"));
                            sqlQuery.Append("'");
                        }
                        // The standard date, store and register filter is built for entvte and
                        // checked against the query text. The IsVenteValide criterion is excluded,
                        // and the rest is ANDed on only when it is not empty.
                        FilterComponent monFiltre = FilterComponent.CreateForEntvte(SGBDM.ListeConnexions, Parametre.CurrentUser.Params, this.avDateDeb.Date, this.avDateFin.Date, this.vAllCaisse.Checked, this.vCaisseDeb.ValueInt, this.vCaisseFin.ValueInt, this.avMagasin.GetListMags());
                        monFiltre.FilterQuery(sqlQuery.ToString());
                        monFiltre.Exclude("IsVenteValide", "true");
                        if (monFiltre.SQLFilter != "")
                        {
                            sqlQuery.Append(" AND (");
                            sqlQuery.Append(monFiltre.SQLFilter);
                            sqlQuery.Append(")");
                        }
                        List<SortEtiquettesStock> list = new List<SortEtiquettesStock>();
                        foreach (object obj3 in this.etiqSelecteur1.SortEtiquettes)
                        {
                            list.Add((SortEtiquettesStock) obj3);
                        }
                        SortEtiquettesStock[] sortingEtq = list.ToArray();
                        // Two output paths: direct printing on the Eltron label printer, or label
                        // sheets previewed as reports. The direct path needs a configured printer
                        // port and stops with a message if none is set.
                        if (ParamIDirect.OptionIDirect.EltronBon)
                        {
                            if (ParamIDirect.OptionIDirect.PortEltron.TypeDePort == Port.TypeDePort.Non_défini)
                            {
                                MessageBox.Show(this.FindForm(), LoadPack.Translate("Aucun port d'imprimante de paramétré"), LoadPack.Translate("Erreur de paramétrage"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            else
                            {
                                // In the background the query becomes a SELECT of label, article
                                // and summed quantity, grouped by label and article, and each
                                // article is listed once per returned unit. Example: a sum of -3
                                // adds the article three times, because Math.Abs turns -3 into 3.
                                // Each label then gets one bon print call holding its whole
                                // article list, with Qte 1 and no separators.
                                new Traitment().OnDo(delegate (Traitment src, ProgressStats stats) {
                                    Dictionary<string, List<string>> artByEtq = new Dictionary<string, List<string>>();
                                    sqlQuery.Insert(0, "SELECT m.no_etiquette, d.no_article, SUM(d.qt_vte) ");
                                    sqlQuery.Append(" GROUP BY m.no_etiquette, d.no_article");
                                    new SQLDirectReader(SGBDM.ListeConnexions, sqlQuery.ToString()).OnData(delegate (SQLDirectReader reader, SQLReaderResult result) {
                                        while (result.DataReader.Read())
                                        {
                                            // Checks for a user cancel between rows, so a long
                                            // read can be stopped.
                                            reader.CancelCheck();
                                            string key = result.DataReader.GetString(0);
                                            string str2 = result.DataReader.GetString(1);
                                            if (!artByEtq.ContainsKey(key))
                                            {
                                                artByEtq.Add(key, new List<string>());
                                            }
                                            for (int i = 0; i < Math.Abs(result.DataReader.GetInt32(2)); i++)
                                            {
                                                artByEtq[key].Add(str2);
                                            }
                                        }
                                    }).Execute(src, new object[0]);
                                    foreach (KeyValuePair<string, List<string>> pair in artByEtq)
                                    {
                                        OptionBons opts = new OptionBons();
                                        opts.Ligne = pair.Value;
                                        opts.SortingEtiquettesStock = sortingEtq;
                                        opts.Mode = OptionBons.Modes.Edition;
                                        opts.No_Etiquette = pair.Key;
                                        opts.Intercalaire = false;
                                        opts.Qte = 1;
                                        ParamIDirect.OptionIDirect.PortEltron.PrintEtiquetteBon(new ContexteFrontEnd(src), opts);
                                    }
                                }).BeginExecute(this, new object[0]);
                            }
                        }
                        else
                        {
                            // Sheet path: the three dictionaries are keyed by label number and
                            // filled by the background work, then read in OnEnd to build one
                            // report per label.
                            Dictionary<string, ConfigurationPlanche> planches = new Dictionary<string, ConfigurationPlanche>();
                            Dictionary<string, string> formats = new Dictionary<string, string>();
                            Dictionary<string, List<string>> articles = new Dictionary<string, List<string>>();
                            new Traitment().OnDo(delegate (Traitment src, ProgressStats stats) {
                                // DISTINCT keeps one row per label and article, so each returned
                                // article appears once on the sheet, whatever quantity was
                                // returned.
                                sqlQuery.Insert(0, "SELECT DISTINCT m.no_etiquette, d.no_article ");
                                new SQLDirectReader(SGBDM.ListeConnexions, sqlQuery.ToString()).OnData(delegate (SQLDirectReader reader, SQLReaderResult result) {
                                    while (result.DataReader.Read())
                                    {
                                        reader.CancelCheck();
                                        string key = result.DataReader.GetString(0);
                                        if (!planches.ContainsKey(key))
                                        {
                                            planches.Add(key, new ConfigurationPlanche());
                                        }
                                        if (!articles.ContainsKey(key))
                                        {
                                            articles.Add(key, new List<string>());
                                        }
                                        articles[key].Add(result.DataReader.GetString(1));
                                    }
                                }).Execute(src, new object[0]);
                                // Each label's format is loaded so its Libelle can name the
                                // report; the sheet is then built from the articles and the filter
                                // XML.
                                foreach (KeyValuePair<string, ConfigurationPlanche> pair in planches)
                                {
                                    VReport.Etiquette.Etiquettes tetq = PlancheEtiquettes.LoadEtiquetteFormat(src, SGBDM.ListeConnexions, pair.Key, false);
                                    formats.Add(pair.Key, tetq.Libelle);
                                    pair.Value.ConstructPlancheRetourMarchandise(src, Parametre.CurrentUser.Params, SGBDM.ListeConnexions, tetq.Normal, articles[pair.Key], monFiltre.XMLFilter, null, pair.Key);
                                }
                            }).OnEnd(delegate (Traitment src, Exception error, ref bool exceptionHandled) {
                                // The reports are only built when the background work ended
                                // without an error. The sort order, skipped rows and columns, and
                                // sheet options are applied from the selector, and an empty result
                                // produces an information message instead of a preview.
                                if (error == null)
                                {
                                    List<VReport.VReport> reports = new List<VReport.VReport>();
                                    foreach (KeyValuePair<string, ConfigurationPlanche> pair in planches)
                                    {
                                        pair.Value.SortingStock = sortingEtq;
                                        pair.Value.DecalageLine = this.etiqSelecteur1.NbLignesASauter;
                                        pair.Value.DecalageColumn = this.etiqSelecteur1.NbColonnesASauter;
                                        pair.Value.CalculOptions = this.etiqSelecteur1.PlancheOptions;
                                        PlancheEtiquettes item = pair.Value.CreatePlanche(new ContexteFrontEnd(new Traitment()));
                                        item.SetName(LoadPack.StringFormat("Etiquettes, format {0}, des articles en retours", new object[] { formats[pair.Key] }));
                                        reports.Add(item);
                                    }
                                    if (reports.Count > 0)
                                    {
                                        VReporter.BuildAndPreview(this, reports, LoadPack.CurrentCulture);
                                    }
                                    else
                                    {
                                        MessageBox.Show(this.FindForm(), LoadPack.Translate("Aucune étiquette de retour à éditer"), LoadPack.Translate("Traitement terminé"), MessageBoxButtons.OK);
                                    }
                                }
                            }).BeginExecute(this, new object[0]);
                        }
                    }
                    return;

                // The day sheet, like the brouillard, previews a report using a filter built
                // directly from the criteria controls.
                case ListAction.FeuilleJournee:
                    FilterComponent feuilleFilters = FilterComponent.CreateForEntvte(SGBDM.ListeConnexions, Parametre.CurrentUser.Params, this.avDateDeb.Date, this.avDateFin.Date, this.vAllCaisse.Checked, this.vCaisseDeb.ValueInt, this.vCaisseFin.ValueInt, this.avMagasin.GetListMags());
                    VReporter.BuildAndPreview(this, new VReporter.VReportGiverHandlerSingle(delegate (ContexteFrontEnd ctx) {
                        return new FeuilleJournee(ctx) {
                            Filter = feuilleFilters
                        };
                    }), LoadPack.CurrentCulture);
                    return;
            }
        }

        /// <summary>
        /// Presets the dialog to one date, one store and one register. The store is only applied
        /// when the store browser is generated, through avMagasin_BrowseGenerated.
        /// </summary>
        public void DataContextChange(DateTime date, string no_magasin, int caisse)
        {
            this.vCaisseDeb.ValueInt = caisse;
            this.vCaisseFin.ValueInt = caisse;
            this._ListeMagasin.Clear();
            this._ListeMagasin.Add(no_magasin);
            this.avDateDeb.Date = date;
            this.avDateFin.Date = date;
            this.vAllCaisse.Checked = false;
        }

        /// <summary>
        /// Validates the input and returns true when something is wrong, marking each faulty
        /// control with a hot spot. Most checks keep going, so all errors are shown together.
        /// </summary>
        private bool Control()
        {
            bool flag = true;
            // With a register range in use, both ends must lie between 0 and 0x270f (9999) and the
            // end must not be below the start; for example 5 to 3 marks both fields.
            if (!this.vAllCaisse.Checked)
            {
                if ((this.vCaisseDeb.ValueInt < 0) || (this.vCaisseDeb.ValueInt > 0x270f))
                {
                    new VCtrlHotSpot(this.vCaisseDeb, 0x9000001);
                    flag = false;
                }
                if ((this.vCaisseFin.ValueInt < 0) || (this.vCaisseFin.ValueInt > 0x270f))
                {
                    new VCtrlHotSpot(this.vCaisseFin, 0x9000001);
                    flag = false;
                }
                if (this.vCaisseFin.ValueInt < this.vCaisseDeb.ValueInt)
                {
                    new VCtrlHotSpot(this.vCaisseDeb, 0x9000001);
                    new VCtrlHotSpot(this.vCaisseFin, 0x9000001);
                    flag = false;
                }
            }
            // Dates on or before 01/01/1800 are treated as not entered.
            if (this.avDateDeb.Date <= Convert.ToDateTime("01/01/1800"))
            {
                new VCtrlHotSpot(this.avDateDeb, 0x9000001);
                flag = false;
            }
            if (this.avDateFin.Date <= Convert.ToDateTime("01/01/1800"))
            {
                new VCtrlHotSpot(this.avDateFin, 0x9000001);
                flag = false;
            }
            if (this.avDateFin.Date < this.avDateDeb.Date)
            {
                new VCtrlHotSpot(this.avDateDeb, 0x9000001);
                new VCtrlHotSpot(this.avDateFin, 0x9000001);
                flag = false;
            }
            // With no utility selected the list is marked and the method returns at once, so the
            // store and utility-specific checks never run.
            if (this.avAction.SelectedItem == null)
            {
                new VCtrlHotSpot(this.avAction, 0x9000001);
                return true;
            }
            ListAction selectedItem = (ListAction) this.avAction.SelectedItem;
            ListAction action = selectedItem;
            // The store selection is checked with argument false for the update and the return
            // labels, and with true for every other utility. ControlSaisie returning true means an
            // error.
            if (action != ListAction.Maj)
            {
                if (action == ListAction.EtiquetteRetour)
                {
                    if (this.avMagasin.ControlSaisie(false))
                    {
                        flag = false;
                    }
                    // Eltron printing cannot be combined with the "all labels" choice.
                    if (this.etiqSelecteur1.ToutesEtiquettes && ParamIDirect.OptionIDirect.EltronBon)
                    {
                        new VCtrlHotSpot(this.etiqSelecteur1, 0x9000051);
                        flag = false;
                    }
                }
                else if (this.avMagasin.ControlSaisie(true))
                {
                    flag = false;
                }
            }
            else if (this.avMagasin.ControlSaisie(false))
            {
                flag = false;
            }
            action = (ListAction) this.avAction.SelectedItem;
            // The update also needs the correction control's own validation to pass.
            if (action == ListAction.Maj)
            {
                if (this.controlCorrection1.CheckValidate())
                {
                    flag = false;
                }
            }
            else if (action == ListAction.EditModele)
            {
                this.blockEditionModele1.Check();
            }
            return !flag;
        }

        /// <summary>
        /// Raised when the store browser is built: preset stores from DataContextChange are
        /// included, and when there are none, all stores are selected.
        /// </summary>
        private void avMagasin_BrowseGenerated(object sender, EventArgs e)
        {
            if (this._ListeMagasin.Count != 0)
            {
                this.avMagasin.IncludeListMags(this._ListeMagasin);
            }
            else
            {
                this.avMagasin.SelectTousMagasin();
            }
        }

        private void avAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.OptionsPlus();
        }

        /// <summary>
        /// Hides every option control in the lower panel, then shows only the ones for the selected
        /// utility; utilities without options leave the panel empty. Layout is suspended during the
        /// change and always resumed in the finally block.
        /// </summary>
        private void OptionsPlus()
        {
            try
            {
                base.SuspendLayout();
                foreach (Control control in this.vPanel1.Controls)
                {
                    control.Visible = false;
                }
                switch (((ListAction) this.avAction.SelectedItem))
                {
                    case ListAction.Z:
                        this.vBanque.Visible = true;
                        this.vCheckEs.Visible = true;
                        this.vBon.Visible = true;
                        break;

                    case ListAction.Brouillard:
                        this.brouillardCaisseParam1.Visible = true;
                        break;

                    case ListAction.Maj:
                        this.controlCorrection1.Visible = true;
                        // The correction control's docking depends on the panel height, so it is
                        // set again as soon as it becomes visible.
                        this._ControleParam();
                        break;

                    case ListAction.EditModele:
                        this.blockEditionModele1.Visible = true;
                        break;

                    case ListAction.EtiquetteRetour:
                        this.etiqSelecteur1.Visible = true;
                        break;
                }
            }
            finally
            {
                base.ResumeLayout();
            }
        }

        /// <summary>
        /// Reads the saved options with the serialised defaults as fallback, and uses a fresh
        /// Options object if the XML yields null.
        /// </summary>
        private void Utilitaires_ApresLectureXml(object sender, EventArgs e)
        {
            this._Param = TemplateObjet.SerializableXml<UtilitairesNF525.Options>.LoadFromXML((string) Parametre.CurrentUser.ConfortParams.GetParam(base.NomDeSauveGarde, "En Options", new UtilitairesNF525.Options().ToXml()));
            if (this._Param == null)
            {
                this._Param = new UtilitairesNF525.Options();
            }
            this.vBanque.Checked = this._Param.RemiseBanque;
            this.vCheckEs.Checked = this._Param.RemiseEs;
            this.vBon.Checked = this._Param.Bons;
            this.brouillardCaisseParam1.Options = this._Param.Brouillard;
            UtilisateurParam confortParams = Parametre.CurrentUser.ConfortParams;
            RepConnectedUser currentUser = SGBDM.Replicateur.CurrentUser;
            // Correction, model-edition and return-label settings are only restored for users
            // whose profile token is set and is neither Telecharg nor EQUIPE; the same rule
            // applies when they are saved.
            if (((currentUser != null) && (currentUser.ProfilToken != TokenKind.None)) && ((currentUser.ProfilToken != TokenKind.Telecharg) && (currentUser.ProfilToken != TokenKind.EQUIPE)))
            {
                this.controlCorrection1.OptionAuto = (ParameCaisse.TOptionAuto) confortParams.GetParam(base.NomDeSauveGarde, "ParameCaisse.TOptionAuto", ParameCaisse.TOptionAuto.REEDITEZ);
                this.controlCorrection1.No_Sous_Famille = (string) confortParams.GetParam(base.NomDeSauveGarde, "No_Sous_Famille", "");
                this.controlCorrection1.CheckRFS = (bool) confortParams.GetParam(base.NomDeSauveGarde, "CheckRFS", false);
                this.controlCorrection1.CheckCloture = (bool) confortParams.GetParam(base.NomDeSauveGarde, "CheckCloture", false);
                // The store list is stored as XML of SauveList. A value that fails to load is
                // ignored, and the control keeps its current list.
                string str = (string) confortParams.GetParam(base.NomDeSauveGarde, "ListMagasin", "");
                this.blockEditionModele1.EditLibelle = (bool) confortParams.GetParam(base.NomDeSauveGarde, "EditLiBelle", false);
                try
                {
                    if (str != "")
                    {
                        this.controlCorrection1.ListMagasin = TemplateObjet.SerializableXml<UtilitairesNF525.SauveList>.LoadFromXML(str).List;
                    }
                }
                catch
                {
                }
                this.etiqSelecteur1.PlancheOptions = (PlancheEtiquettesOptions) confortParams.GetParam(base.NomDeSauveGarde, "etiqRetourPlancheOptions", 0);
                List<SortEtiquettesStock> list = new List<SortEtiquettesStock>();
                // The sort order is stored as integers separated by commas with a trailing ", ",
                // so blank pieces are skipped. Example: "2, 0, " splits into "2", " 0", " " and
                // gives sorts 2 and 0.
                foreach (string str2 in ((string) confortParams.GetParam(base.NomDeSauveGarde, "etiqRetourSE", "")).Split(new char[] { ',' }))
                {
                    if (str2.Trim() != "")
                    {
                        list.Add((SortEtiquettesStock) Convert.ToInt32(str2.Trim()));
                    }
                }
                this.etiqSelecteur1.SortEtiquettes = list.ToArray();
                this.etiqSelecteur1.ToutesEtiquettes = (bool) confortParams.GetParam(base.NomDeSauveGarde, "etiqRetourTEtq", true);
                // The special label number is only read when a single label is selected.
                if (!this.etiqSelecteur1.ToutesEtiquettes)
                {
                    this.etiqSelecteur1.NoEtiquetteSpecial = (string) confortParams.GetParam(base.NomDeSauveGarde, "etiqRetourEtqSpecial", "");
                }
            }
        }

        /// <summary>
        /// Writes the checkbox and brouillard options back as XML under "En Options". The
        /// profile-gated settings are written with the same rule as on loading, except the sort
        /// order, which SauveTriEtiquettes stores.
        /// </summary>
        private void Utilitaires_AvantSauvegardXml(object sender, EventArgs e)
        {
            this._Param.RemiseBanque = this.vBanque.Checked;
            this._Param.RemiseEs = this.vCheckEs.Checked;
            this._Param.Bons = this.vBon.Checked;
            this._Param.Brouillard = this.brouillardCaisseParam1.Options;
            Parametre.CurrentUser.ConfortParams.SetParam(base.NomDeSauveGarde, "En Options", this._Param.ToXml());
            UtilisateurParam confortParams = Parametre.CurrentUser.ConfortParams;
            RepConnectedUser currentUser = SGBDM.Replicateur.CurrentUser;
            if (((currentUser != null) && (currentUser.ProfilToken != TokenKind.None)) && ((currentUser.ProfilToken != TokenKind.Telecharg) && (currentUser.ProfilToken != TokenKind.EQUIPE)))
            {
                confortParams.SetParam(base.NomDeSauveGarde, "ParameCaisse.TOptionAuto", this.controlCorrection1.OptionAuto);
                confortParams.SetParam(base.NomDeSauveGarde, "No_Sous_Famille", this.controlCorrection1.No_Sous_Famille);
                confortParams.SetParam(base.NomDeSauveGarde, "CheckRFS", this.controlCorrection1.CheckRFS);
                confortParams.SetParam(base.NomDeSauveGarde, "CheckCloture", this.controlCorrection1.CheckCloture);
                confortParams.SetParam(base.NomDeSauveGarde, "EditLiBelle", this.blockEditionModele1.EditLibelle);
                confortParams.SetParam(base.NomDeSauveGarde, "etiqRetourPlancheOptions", (int) this.etiqSelecteur1.PlancheOptions);
                confortParams.SetParam(base.NomDeSauveGarde, "etiqRetourTEtq", this.etiqSelecteur1.ToutesEtiquettes);
                confortParams.SetParam(base.NomDeSauveGarde, "etiqRetourEtqSpecial", this.etiqSelecteur1.NoEtiquetteSpecial);
            }
        }

        /// <summary>
        /// Lets the correction control finish its own work when the form closes.
        /// </summary>
        private void Utilitaires_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.controlCorrection1.CloseCheck();
        }

        /// <summary>
        /// Re-evaluates the correction control's docking whenever the panel is resized.
        /// </summary>
        private void vPanel1_Resize(object sender, EventArgs e)
        {
            this._ControleParam();
        }

        /// <summary>
        /// For the update only: when the panel is shorter than the correction control's minimum
        /// height (220 in the designer), the control is docked to the top so the auto-scrolling
        /// panel can scroll it. Otherwise it fills the panel. Dock is only assigned when it differs
        /// from the current value.
        /// </summary>
        private void _ControleParam()
        {
            if (this.avAction.SelectedItem != null)
            {
                if (((ListAction) this.avAction.SelectedItem) == ListAction.Maj)
                {
                    if (this.vPanel1.Height < this.controlCorrection1.MinimumSize.Height)
                    {
                        if (this.controlCorrection1.Dock != DockStyle.Top)
                        {
                            this.controlCorrection1.Dock = DockStyle.Top;
                        }
                    }
                    else if (this.controlCorrection1.Dock != DockStyle.Fill)
                    {
                        this.controlCorrection1.Dock = DockStyle.Fill;
                    }
                }
            }
        }

        /// <summary>
        /// Cash remittance can only be chosen together with bank remittance; it starts disabled in
        /// the designer.
        /// </summary>
        private void vBanque_CheckedChanged(object sender, EventArgs e)
        {
            this.vCheckEs.Enabled = this.vBanque.Checked;
        }

        /// <summary>
        /// Saves the correction control's store list and its count on every close while a
        /// replication user is connected, without the profile check used by the other settings.
        /// </summary>
        private void Utilitaires_FormClosing(object sender, FormClosingEventArgs e)
        {
            UtilisateurParam confortParams = Parametre.CurrentUser.ConfortParams;
            if (SGBDM.Replicateur.CurrentUser != null)
            {
                confortParams.SetParam(base.NomDeSauveGarde, "Taille", this.controlCorrection1.ListMagasin.Count);
                UtilitairesNF525.SauveList list = new UtilitairesNF525.SauveList();
                list.List = this.controlCorrection1.ListMagasin;
                confortParams.SetParam(base.NomDeSauveGarde, "ListMagasin", list.ToXml());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: avDateFin uses avDateDeb as its minimum date, a double click in the
        /// utility list triggers Validate, the option controls are all docked to the top of the
        /// scrolling panel, and the form's load, save and close handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UtilitairesNF525));
            this.vAnnuler = new VegaControl.Templates.VButtonTemplate();
            this.vOk = new VegaControl.Templates.VButtonTemplate();
            this.vAllCaisse = new VegaControl.VCheckBox();
            this.vLabel4 = new VegaControl.VLabel();
            this.vLabel3 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.vLabel1 = new VegaControl.VLabel();
            this.vCaisseDeb = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.fileEntvte = new LienSGBDM.UIs.FileSchema(this.components);
            this.vCaisseFin = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.avMagasin = new AvControl.AvMultiMag();
            this.avDateFin = new ObnoTor.AvDate();
            this.avDateDeb = new ObnoTor.AvDate();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.vLabel5 = new VegaControl.VLabel();
            this.vTabControl1 = new VegaControl.VTabControl();
            this.vTabPage1 = new VegaControl.VTabPage();
            this.vSplitContainer1 = new VegaControl.VSplitContainer();
            this.avAction = new AvTextBox.AvListEnum();
            this.vPanel1 = new VegaControl.VPanel();
            this.vBon = new VegaControl.VCheckBox();
            this.vCheckEs = new VegaControl.VCheckBox();
            this.vBanque = new VegaControl.VCheckBox();
            this.controlCorrection1 = new ControlCorrectionNF525();
            this.brouillardCaisseParam1 = new ElneVel.LocalControls.BrouillardCaisseParam();
            this.etiqSelecteur1 = new ElneVel.EtiqSelecteur();
            this.blockEditionModele1 = new BlockEditionModele();
            this.vExplainations1 = new VegaControl.Templates.VExplainations();
            this.vGroupBox1.SuspendLayout();
            this.vTabControl1.SuspendLayout();
            this.vTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.vSplitContainer1).BeginInit();
            this.vSplitContainer1.Panel1.SuspendLayout();
            this.vSplitContainer1.Panel2.SuspendLayout();
            this.vSplitContainer1.SuspendLayout();
            this.vPanel1.SuspendLayout();
            base.SuspendLayout();
            this.vAnnuler.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.vAnnuler.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.cancel;
            this.vAnnuler.DialogResult = DialogResult.Cancel;
            this.vAnnuler.IconSize = 0x20;
            this.vAnnuler.Image = null;
            this.vAnnuler.ImageAlign = ContentAlignment.MiddleLeft;
            this.vAnnuler.ImageFromIconPack = "Annuler";
            this.vAnnuler.Location = new System.Drawing.Point(0x205, 0x23b);
            this.vAnnuler.MultiLineLabel = true;
            this.vAnnuler.Name = "vAnnuler";
            this.vAnnuler.Size = new System.Drawing.Size(0x4b, 0x17);
            this.vAnnuler.TabIndex = 3;
            this.vAnnuler.Text = "&Annuler";
            vToolTip.SetToolTip(this.vAnnuler, "Annule la modification des données et revient aux valeurs précédentes");
            this.vAnnuler.UseVisualStyleBackColor = true;
            this.vAnnuler.Click += new EventHandler(this.vAnnuler_Click);
            this.vOk.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.vOk.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.ok;
            this.vOk.DialogResult = DialogResult.OK;
            this.vOk.IconSize = 0x20;
            this.vOk.Image = null;
            this.vOk.ImageAlign = ContentAlignment.MiddleLeft;
            this.vOk.ImageFromIconPack = "Ok";
            this.vOk.Location = new System.Drawing.Point(0x1b4, 0x23b);
            this.vOk.MultiLineLabel = true;
            this.vOk.Name = "vOk";
            this.vOk.Size = new System.Drawing.Size(0x4b, 0x17);
            this.vOk.TabIndex = 2;
            this.vOk.Text = "&Valider";
            vToolTip.SetToolTip(this.vOk, "Valide les modifications et ferme la fenêtre");
            this.vOk.UseVisualStyleBackColor = true;
            this.vOk.Click += new EventHandler(this.vOk_Click);
            this.vAllCaisse.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.vAllCaisse.BackColor = SystemColors.Control;
            this.vAllCaisse.ImageFromIconPack = null;
            this.vAllCaisse.Location = new System.Drawing.Point(6, 0xae);
            this.vAllCaisse.Name = "vAllCaisse";
            this.vAllCaisse.Size = new System.Drawing.Size(0xce, 0x11);
            this.vAllCaisse.TabIndex = 5;
            this.vAllCaisse.Text = "&Sélectionner toutes les caisses";
            vToolTip.SetToolTip(this.vAllCaisse, "");
            this.vAllCaisse.UseVisualStyleBackColor = true;
            this.vAllCaisse.CheckedChanged += new EventHandler(this.vAllCaisse_CheckedChanged);
            this.vLabel4.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.vLabel4.BackColor = SystemColors.Control;
            this.vLabel4.ForeColor = SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(0xef, 0xab);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(100, 20);
            this.vLabel4.TabIndex = 6;
            this.vLabel4.Text = "Caisse de début";
            this.vLabel4.TextAlign = ContentAlignment.MiddleLeft;
            vToolTip.SetToolTip(this.vLabel4, "");
            this.vLabel3.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.vLabel3.BackColor = SystemColors.Control;
            this.vLabel3.ForeColor = SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(0x19b, 0xab);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(0x51, 20);
            this.vLabel3.TabIndex = 8;
            this.vLabel3.Text = "Caisse de fin";
            this.vLabel3.TextAlign = ContentAlignment.MiddleLeft;
            vToolTip.SetToolTip(this.vLabel3, "");
            this.vLabel2.BackColor = SystemColors.Control;
            this.vLabel2.ForeColor = SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(3, 0x10);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(0x54, 20);
            this.vLabel2.TabIndex = 0;
            this.vLabel2.Text = "&Date de début";
            this.vLabel2.TextAlign = ContentAlignment.MiddleLeft;
            vToolTip.SetToolTip(this.vLabel2, "");
            this.vLabel1.BackColor = SystemColors.Control;
            this.vLabel1.ForeColor = SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(218, 0x10);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(0x40, 20);
            this.vLabel1.TabIndex = 2;
            this.vLabel1.Text = "Date de fin";
            this.vLabel1.TextAlign = ContentAlignment.MiddleLeft;
            vToolTip.SetToolTip(this.vLabel1, "");
            this.vCaisseDeb.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.vCaisseDeb.BackColor = SystemColors.Window;
            this.vCaisseDeb.Champs = "caisse";
            this.vCaisseDeb.FileSchema = this.fileEntvte;
            this.vCaisseDeb.ForeColor = SystemColors.WindowText;
            this.vCaisseDeb.Location = new System.Drawing.Point(0x159, 0xab);
            this.vCaisseDeb.Name = "vCaisseDeb";
            this.vCaisseDeb.Size = new System.Drawing.Size(60, 20);
            this.vCaisseDeb.TabIndex = 7;
            vToolTip.SetToolTip(this.vCaisseDeb, "");
            this.fileEntvte.Table = "entvte";
            this.vCaisseFin.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.vCaisseFin.BackColor = SystemColors.Window;
            this.vCaisseFin.Champs = "caisse";
            this.vCaisseFin.FileSchema = this.fileEntvte;
            this.vCaisseFin.ForeColor = SystemColors.WindowText;
            this.vCaisseFin.Location = new System.Drawing.Point(0x1f2, 0xab);
            this.vCaisseFin.Name = "vCaisseFin";
            this.vCaisseFin.Size = new System.Drawing.Size(0x3f, 20);
            this.vCaisseFin.TabIndex = 9;
            vToolTip.SetToolTip(this.vCaisseFin, "");
            this.avMagasin.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.avMagasin.BackColor = SystemColors.Control;
            this.avMagasin.Location = new System.Drawing.Point(6, 0x2b);
            this.avMagasin.Name = "avMagasin";
            this.avMagasin.Size = new System.Drawing.Size(0x22b, 0x7a);
            this.avMagasin.TabIndex = 4;
            vToolTip.SetToolTip(this.avMagasin, "");
            this.avMagasin.BrowseGenerated += new EventHandler(this.avMagasin_BrowseGenerated);
            this.avDateFin.BackColor = SystemColors.Control;
            this.avDateFin.DateMin = this.avDateDeb;
            this.avDateFin.Location = new System.Drawing.Point(0x120, 0x10);
            this.avDateFin.Name = "avDateFin";
            this.avDateFin.Size = new System.Drawing.Size(0x65, 0x15);
            this.avDateFin.TabIndex = 3;
            vToolTip.SetToolTip(this.avDateFin, "");
            this.avDateDeb.BackColor = SystemColors.Control;
            this.avDateDeb.DateMin = null;
            this.avDateDeb.Location = new System.Drawing.Point(0x5d, 0x10);
            this.avDateDeb.Name = "avDateDeb";
            this.avDateDeb.Size = new System.Drawing.Size(0x65, 0x15);
            this.avDateDeb.TabIndex = 1;
            vToolTip.SetToolTip(this.avDateDeb, "");
            this.vGroupBox1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.vGroupBox1.BackColor = SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vAllCaisse);
            this.vGroupBox1.Controls.Add(this.vLabel4);
            this.vGroupBox1.Controls.Add(this.vLabel3);
            this.vGroupBox1.Controls.Add(this.vLabel2);
            this.vGroupBox1.Controls.Add(this.vLabel1);
            this.vGroupBox1.Controls.Add(this.vCaisseDeb);
            this.vGroupBox1.Controls.Add(this.vCaisseFin);
            this.vGroupBox1.Controls.Add(this.avMagasin);
            this.vGroupBox1.Controls.Add(this.avDateFin);
            this.vGroupBox1.Controls.Add(this.avDateDeb);
            this.vGroupBox1.Location = new System.Drawing.Point(0, 0x8f);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(0x237, 0xc5);
            this.vGroupBox1.TabIndex = 2;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Critères de recherche";
            vToolTip.SetToolTip(this.vGroupBox1, "");
            this.vLabel5.AutoSize = true;
            this.vLabel5.BackColor = SystemColors.Control;
            this.vLabel5.ForeColor = SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(5, 7);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(140, 13);
            this.vLabel5.TabIndex = 0;
            this.vLabel5.Text = "Choisissez ici votre &utilitaire :";
            vToolTip.SetToolTip(this.vLabel5, "");
            this.vTabControl1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.vTabControl1.Controls.Add(this.vTabPage1);
            this.vTabControl1.Location = new System.Drawing.Point(12, 12);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(0x245, 0x228);
            this.vTabControl1.TabIndex = 0;
            this.vTabControl1.TabStop = false;
            vToolTip.SetToolTip(this.vTabControl1, "");
            this.vTabPage1.Controls.Add(this.vSplitContainer1);
            this.vTabPage1.Location = new System.Drawing.Point(4, 0x16);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Padding = new Padding(3);
            this.vTabPage1.Size = new System.Drawing.Size(0x23d, 0x20e);
            this.vTabPage1.TabIndex = 0;
            this.vTabPage1.Text = "Utilitaire et plage de données";
            vToolTip.SetToolTip(this.vTabPage1, "");
            this.vTabPage1.UseVisualStyleBackColor = true;
            this.vSplitContainer1.Action = false;
            this.vSplitContainer1.Dock = DockStyle.Fill;
            this.vSplitContainer1.Location = new System.Drawing.Point(3, 3);
            this.vSplitContainer1.Name = "vSplitContainer1";
            this.vSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.vSplitContainer1.Panel1.BackColor = SystemColors.Control;
            this.vSplitContainer1.Panel1.Controls.Add(this.vGroupBox1);
            this.vSplitContainer1.Panel1.Controls.Add(this.avAction);
            this.vSplitContainer1.Panel1.Controls.Add(this.vLabel5);
            vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
            this.vSplitContainer1.Panel1MinSize = 250;
            this.vSplitContainer1.Panel2.BackColor = SystemColors.Control;
            this.vSplitContainer1.Panel2.Controls.Add(this.vPanel1);
            this.vSplitContainer1.Panel2.Controls.Add(this.vExplainations1);
            vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
            this.vSplitContainer1.SavOrientation = false;
            this.vSplitContainer1.Size = new System.Drawing.Size(0x237, 0x208);
            this.vSplitContainer1.SplitterDistance = 0x157;
            this.vSplitContainer1.TabIndex = 0;
            this.vSplitContainer1.TabStop = false;
            vToolTip.SetToolTip(this.vSplitContainer1, "");
            this.avAction.BackColor_ligne1 = Color.FromArgb(220, 0xe8, 0xff);
            this.avAction.BackColor_ligne2 = SystemColors.Window;
            this.avAction.ColorDisable = SystemColors.GrayText;
            this.avAction.ColorFondTotal = SystemColors.Window;
            this.avAction.ColorGrille = Color.LightGray;
            this.avAction.ColorPreSelectFond = Color.FromArgb(0xe9, 0xf2, 250);
            this.avAction.ColorSelectContour = SystemColors.Highlight;
            this.avAction.ColorSelectFond = Color.FromArgb(0xbd, 0xdb, 0xf8);
            this.avAction.ColorTotal = SystemColors.WindowText;
            this.avAction.ColumnMove = false;
            this.avAction.DoubleClic = this.vOk;
            this.avAction.Enumeration = "";
            this.avAction.FenetrePop = false;
            this.avAction.ForeColor_ligne1 = SystemColors.WindowText;
            this.avAction.ForeColor_ligne2 = SystemColors.WindowText;
            this.avAction.GrillVertical = false;
            this.avAction.HeaderCliquable = false;
            this.avAction.HeaderVisible = false;
            this.avAction.Location = new System.Drawing.Point(0x97, 7);
            this.avAction.Metro = false;
            this.avAction.Name = "avAction";
            this.avAction.SelectedItem = null;
            this.avAction.Size = new System.Drawing.Size(410, 130);
            this.avAction.TabIndex = 1;
            this.avAction.TailleHeader = 20;
            this.avAction.Tailleligne = 0x12;
            this.avAction.TailleSupHeader = 20;
            vToolTip.SetToolTip(this.avAction, "");
            this.avAction.TreeColumn = null;
            this.avAction.SelectedIndexChanged += new BListView.PSelectedIndexChanged(this.avAction_SelectedIndexChanged);
            this.vPanel1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.vPanel1.AutoScroll = true;
            this.vPanel1.BackColor = SystemColors.Control;
            this.vPanel1.Controls.Add(this.vBon);
            this.vPanel1.Controls.Add(this.vCheckEs);
            this.vPanel1.Controls.Add(this.vBanque);
            this.vPanel1.Controls.Add(this.controlCorrection1);
            this.vPanel1.Controls.Add(this.brouillardCaisseParam1);
            this.vPanel1.Controls.Add(this.etiqSelecteur1);
            this.vPanel1.Controls.Add(this.blockEditionModele1);
            this.vPanel1.Location = new System.Drawing.Point(0, 0x27);
            this.vPanel1.Margin = new Padding(10);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(0x237, 0x89);
            this.vPanel1.TabIndex = 6;
            vToolTip.SetToolTip(this.vPanel1, "");
            this.vPanel1.Resize += new EventHandler(this.vPanel1_Resize);
            this.vBon.BackColor = SystemColors.Control;
            this.vBon.Dock = DockStyle.Top;
            this.vBon.ImageFromIconPack = null;
            this.vBon.Location = new System.Drawing.Point(0, 0x464);
            this.vBon.Name = "vBon";
            this.vBon.Padding = new Padding(4, 0, 0, 0);
            this.vBon.Size = new System.Drawing.Size(550, 0x18);
            this.vBon.TabIndex = 4;
            this.vBon.Text = "Avoir, Acompte et Arrhes émis";
            vToolTip.SetToolTip(this.vBon, "Editer la remise en banque chèques et cartes");
            this.vBon.UseVisualStyleBackColor = true;
            this.vCheckEs.BackColor = SystemColors.Control;
            this.vCheckEs.Dock = DockStyle.Top;
            this.vCheckEs.Enabled = false;
            this.vCheckEs.ImageFromIconPack = null;
            this.vCheckEs.Location = new System.Drawing.Point(0, 0x44c);
            this.vCheckEs.Name = "vCheckEs";
            this.vCheckEs.Padding = new Padding(4, 0, 0, 0);
            this.vCheckEs.Size = new System.Drawing.Size(550, 0x18);
            this.vCheckEs.TabIndex = 5;
            this.vCheckEs.Text = "Remise des espèces";
            vToolTip.SetToolTip(this.vCheckEs, "Editer la remise en banque espèces");
            this.vCheckEs.UseVisualStyleBackColor = true;
            this.vBanque.BackColor = SystemColors.Control;
            this.vBanque.Dock = DockStyle.Top;
            this.vBanque.ImageFromIconPack = null;
            this.vBanque.Location = new System.Drawing.Point(0, 0x434);
            this.vBanque.Name = "vBanque";
            this.vBanque.Padding = new Padding(4, 0, 0, 0);
            this.vBanque.Size = new System.Drawing.Size(550, 0x18);
            this.vBanque.TabIndex = 0;
            this.vBanque.Text = "Remise en banque";
            vToolTip.SetToolTip(this.vBanque, "Editer la remise en banque chèques et cartes");
            this.vBanque.UseVisualStyleBackColor = true;
            this.vBanque.CheckedChanged += new EventHandler(this.vBanque_CheckedChanged);
            this.controlCorrection1.BackColor = SystemColors.Control;
            this.controlCorrection1.Dock = DockStyle.Top;
            this.controlCorrection1.Location = new System.Drawing.Point(0, 0x2a4);
            this.controlCorrection1.MinimumSize = new System.Drawing.Size(0, 220);
            this.controlCorrection1.Name = "controlCorrection1";
            this.controlCorrection1.Size = new System.Drawing.Size(550, 400);
            this.controlCorrection1.TabIndex = 2;
            vToolTip.SetToolTip(this.controlCorrection1, "");
            this.brouillardCaisseParam1.BackColor = SystemColors.Control;
            this.brouillardCaisseParam1.Dock = DockStyle.Top;
            this.brouillardCaisseParam1.Location = new System.Drawing.Point(0, 0x1eb);
            this.brouillardCaisseParam1.MinimumSize = new System.Drawing.Size(0x18d, 0xa4);
            this.brouillardCaisseParam1.Name = "brouillardCaisseParam1";
            this.brouillardCaisseParam1.Options = CronArgsBrouillard.BrouillardOptions.InformationsFactures;
            this.brouillardCaisseParam1.Padding = new Padding(4, 0, 4, 0);
            this.brouillardCaisseParam1.Size = new System.Drawing.Size(550, 0xb9);
            this.brouillardCaisseParam1.TabIndex = 1;
            vToolTip.SetToolTip(this.brouillardCaisseParam1, "");
            this.etiqSelecteur1.Dock = DockStyle.Top;
            this.etiqSelecteur1.Location = new System.Drawing.Point(0, 0x99);
            this.etiqSelecteur1.MinimumSize = new System.Drawing.Size(0x14d, 0x152);
            this.etiqSelecteur1.Name = "etiqSelecteur1";
            this.etiqSelecteur1.NbColonnesASauter = 0;
            this.etiqSelecteur1.NbLignesASauter = 0;
            this.etiqSelecteur1.NoEtiquetteSpecial = "";
            this.etiqSelecteur1.Size = new System.Drawing.Size(550, 0x152);
            this.etiqSelecteur1.SortEtiquettes = new object[0];
            this.etiqSelecteur1.TabIndex = 1;
            vToolTip.SetToolTip(this.etiqSelecteur1, "");
            this.etiqSelecteur1.ToutesEtiquettes = false;
            this.etiqSelecteur1.Visible = false;
            this.blockEditionModele1.BackColor = SystemColors.Control;
            this.blockEditionModele1.Dock = DockStyle.Top;
            this.blockEditionModele1.EditLibelle = false;
            this.blockEditionModele1.Location = new System.Drawing.Point(0, 0);
            this.blockEditionModele1.MinimumSize = new System.Drawing.Size(0x18a, 0x99);
            this.blockEditionModele1.Name = "blockEditionModele1";
            this.blockEditionModele1.Size = new System.Drawing.Size(550, 0x99);
            this.blockEditionModele1.TabIndex = 3;
            vToolTip.SetToolTip(this.blockEditionModele1, "");
            this.vExplainations1.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.vExplainations1.BackColor = SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = SystemColors.Highlight;
            this.vExplainations1.Image = null;
            this.vExplainations1.ImageAlign = ContentAlignment.TopLeft;
            this.vExplainations1.Location = new System.Drawing.Point(0, 0);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(0x237, 0x27);
            this.vExplainations1.TabIndex = 0;
            this.vExplainations1.Text = resources.GetString("vExplainations1.Text");
            this.vExplainations1.TextAlign = ContentAlignment.MiddleLeft;
            vToolTip.SetToolTip(this.vExplainations1, "");
            base.AcceptButton = this.vOk;
            base.AutoScaleMode = AutoScaleMode.None;
            base.CancelButton = this.vAnnuler;
            base.ClientSize = new System.Drawing.Size(0x264, 0x25e);
            base.Controls.Add(this.vTabControl1);
            base.Controls.Add(this.vOk);
            base.Controls.Add(this.vAnnuler);
            base.MinimumSize = new System.Drawing.Size(0x26c, 500);
            base.Name = "Utilitaires";
            this.Text = "Statistiques et utilitaires de caisses";
            vToolTip.SetToolTip(this, "");
            base.ApresLectureXml += new EventHandler(this.Utilitaires_ApresLectureXml);
            base.AvantSauvegardXml += new EventHandler(this.Utilitaires_AvantSauvegardXml);
            base.FormClosing += new FormClosingEventHandler(this.Utilitaires_FormClosing);
            base.FormClosed += new FormClosedEventHandler(this.Utilitaires_FormClosed);
            this.vGroupBox1.ResumeLayout(false);
            this.vTabControl1.ResumeLayout(false);
            this.vTabPage1.ResumeLayout(false);
            this.vSplitContainer1.Panel1.ResumeLayout(false);
            this.vSplitContainer1.Panel1.PerformLayout();
            this.vSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.vSplitContainer1).EndInit();
            this.vSplitContainer1.ResumeLayout(false);
            this.vPanel1.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Saves the label sort order as integers each followed by ", ", under the same profile
        /// rule as the other return-label settings; Utilitaires_ApresLectureXml parses this format
        /// back.
        /// </summary>
        private void SauveTriEtiquettes(object snd, EventArgs e)
        {
            UtilisateurParam confortParams = Parametre.CurrentUser.ConfortParams;
            if (SGBDM.Replicateur != null)
            {
                RepConnectedUser currentUser = SGBDM.Replicateur.CurrentUser;
                if (((currentUser != null) && (currentUser.ProfilToken != TokenKind.None)) && ((currentUser.ProfilToken != TokenKind.Telecharg) && (currentUser.ProfilToken != TokenKind.EQUIPE)))
                {
                    StringBuilder builder = new StringBuilder();
                    foreach (object obj2 in this.etiqSelecteur1.SortEtiquettes)
                    {
                        builder.Append((int)obj2);
                        builder.Append(", ");
                    }
                    confortParams.SetParam(base.NomDeSauveGarde, "etiqRetourSE", builder.ToString());
                }
            }
        }

        /// <summary>
        /// Checkbox and brouillard options serialised as one XML value. The Brouillard default
        /// applies when nothing has been saved yet.
        /// </summary>
        public class Options : TemplateObjet.SerializableXml<UtilitairesNF525.Options>
        {
            public bool RemiseBanque;
            public bool RemiseEs;
            public bool Bons;
            public CronArgsBrouillard.BrouillardOptions Brouillard = (CronArgsBrouillard.BrouillardOptions.CommununicationAll | CronArgsBrouillard.BrouillardOptions.Articles | CronArgsBrouillard.BrouillardOptions.ModeDesTickets);
        }

        /// <summary>
        /// Wrapper that lets the correction control's store list be serialised to and from one XML
        /// string.
        /// </summary>
        public class SauveList : TemplateObjet.SerializableXml<UtilitairesNF525.SauveList>
        {
            public List<AvMagOrdre.DonneeMag> List;
        }
    }
}

/*
 * Lists the cards of a member, or of every member sharing that member's family, and prints the
 * selected card. ContextControlChanged turns the control it is given into a SQL WHERE fragment and
 * applies it to browseCartes before rebuilding the list. The member number found there is kept in
 * _No_Membre and handed to the card edit form on create, modify and delete. PrintCarte picks one
 * of two print routes from parameters: custom reports grouped by card type, or one direct label
 * per card.
 */
namespace Clients
{
    using ObnoTor;
    using ObnoTor.FormFlottante;
    using Browse;
    using Browse.Requetage;
    using DesignProgress;
    using LectureCodeBarres;
    using IOLicence;
    using ImpressionDirect;
    using Listes;
    using LienSGBDM;
    using LienSGBDM.Impressions;
    using Parametrage;
    using Parametre;
    using Port;
    using DalvaFen;
    using RepGestionBase;
    using RepGestionSQL;
    using RepMetier;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using VegaControl;
    using VegaControl.Templates;
    using System.Text;
    using System.Windows.Forms;
    using System.Linq;
    using CustomReports;
    using ManagedReports.Elements;
    using CustomReports.Description;
    using TemplateObjet;
    
    /// <summary>
    /// Tab page hosting the card browse. It reacts to the record shown by its context control
    /// rather than holding its own selection.
    /// </summary>
    public class ListeCartes : TabForm
    {
        public Browse browseCartes;
        private BrowseColumnHeader browseColumnHeader1;
        private BrowseColumnHeader browseColumnHeader12;
        private BrowseColumnHeader browseColumnHeader2;
        private BrowseColumnHeader browseColumnHeader3;
        private BrowseColumnHeader browseColumnHeader4;
        private BrowseColumnHeader browseColumnHeader5;
        private BrowseColumnHeader browseColumnHeader6;
        private BrowseColumnHeader browseColumnHeader7;
        private BrowseColumnHeader browseColumnHeader8;
        private BrowseColumnHeader browseColumnHeader9;
        private BrowseColumnHeader browseColumnHeader10;
        private BrowseColumnHeader browseColumnHeader11;
        private VButtonTemplate vButtonCreateCarte;
        private VButtonTemplate vButtonModifyCarte;
        private BrowseColumnHeader browseColumnHeader13;
        private BrowseColumnHeader browseColumnHeader14;
        private BrowseColumnHeader browseColumnHeader15;
        private BrowseColumnHeader browseColumnHeader16;
        private BrowseColumnHeader browseColumnHeader17;
        private BrowseColumnHeader browseColumnHeader18;
        private VButton vButton1;
        /// <summary>
        /// Last WHERE fragment that ContextControlChanged handed to the browse.
        /// </summary>
        private string _cacheRef = "";
        /// <summary>
        /// Member number taken from the context control and passed as BrowseContext to the edit
        /// events.
        /// </summary>
        private string _No_Membre = "";

        /// <summary>
        /// InitializeComponent must run first because it creates the headers configured below. The
        /// hidden columns are the member's last and first name. The "mon" alias matches the
        /// mon.symbole field in the monetary columns' ChampSQL. The print button is enabled only
        /// when one of the two routes tested in PrintCarte is active.
        /// </summary>
        public ListeCartes()
        {
            this.InitializeComponent();
            this.browseColumnHeader1.ImageIndex = 0;
            this.browseColumnHeader2.ImageIndex = 0;
            this.browseColumnHeader14.Cacher();
            this.browseColumnHeader15.Cacher();
            AutoFormat.ForceFormat(this.browseColumnHeader3, FormatHeaderType.Monetaire, new string[] { "mon" });
            AutoFormat.ForceFormat(this.browseColumnHeader5, FormatHeaderType.Monetaire, new string[] { "mon" });
            AutoFormat.ForceFormat(this.browseColumnHeader6, FormatHeaderType.Monetaire, new string[] { "mon" });
            vButton1.Enabled = Parametre.CurrentUser.Params.GetBool("cf-use-windows-printer") || ParamIDirect.OptionIDirect.EltronCli;
            this.browseCartes.GetFilterComponent().AddImpossibleExtraction("magasin");
        }

        /// <summary>
        /// The Windows-printer parameter wins over the EltronCli option. When neither is set, the
        /// call does nothing.
        /// </summary>
        public static void PrintCarte(Form parentForm, params string[] nos_carte)
        {
            if (Parametre.CurrentUser.Params.GetBool("cf-use-windows-printer"))
            {
                VReporter.LoadPrintEnvAndLaunch(parentForm as VForm, delegate (ContexteMetier ctx)
                {
                    Dictionary<string, List<string>> cartesParType = new Dictionary<string, List<string>>();
                    Dictionary<string, CustomReportDesc> specificReports = new Dictionary<string, CustomReportDesc>();
                    Dictionary<string, string> customFormat = new Dictionary<string, string>();
                    // Reads each card's type, number and type format uid, then groups the numbers
                    // by type. For example, cards A and B of type T1 and card C of type T2 give
                    // {T1:[A,B], T2:[C]}, and one report is produced per type.
                    new SQLDirectReader(ctx.Pool, $"SELECT carte.no_typecarte, carte.no_carte, typecarte.format_def_uid FROM carte LEFT JOIN typecarte ON (typecarte.no_typecarte = carte.no_typecarte) WHERE no_carte IN ({StringSQL.GenerationIN(nos_carte)})").OnData(delegate (SQLDirectReader reader, SQLReaderResult result)
                    {
                        while (result.DataReader.Read())
                        {
                            reader.CancelCheck();
                            var typecarte = result.DataReader.GetString(0);
                            if (!cartesParType.ContainsKey(typecarte)) cartesParType.Add(typecarte, new List<string>());
                            cartesParType[typecarte].Add(result.DataReader.GetString(1));
                            // Only the first format uid read for a type is kept.
                            if (!customFormat.ContainsKey(typecarte)) customFormat.Add(typecarte, result.DataReader.GetString(2));
                        }
                    }).Execute(ctx.ProgressTraitment);

                    // No matching card rows means null is returned instead of a formatter.
                    if (cartesParType.Count == 0)
                    {
                        return null;
                    }

                    foreach(var customformat in customFormat)
                    {
                        // A type with a null or empty format uid gets no specific report and uses
                        // the default one below.
                        if (customformat.Value != null && customformat.Value != "")
                        {
                            specificReports[customformat.Key] = CustomReport.GetConfigurationFor(ctx, customformat.Value, false);
                        }
                    }

                    // A single formatter is shared by every type's report, so all cards render
                    // into the one output.
                    CustomReportFormater formater = new CustomReportFormater(ctx.IsolatedMode || ctx.ModeEcoleCaisse, "BROUILLON");
                    CustomReportDesc defaultReport = CustomReport.GetConfigurationFor(ctx, "CARTE_FIDELITE_DEFAUT", true);
                    foreach(KeyValuePair<string, List<string>> carte in cartesParType)
                    {
                        CustomReport _report;
                        // A missing entry and a null specific configuration both fall back to the
                        // default report.
                        if (specificReports.ContainsKey(carte.Key) && specificReports[carte.Key] != null)
                            _report = new CustomReport(specificReports[carte.Key]);
                        else
                            _report = new CustomReport(defaultReport);

                        _report.Build(ctx, null, null, carte.Value.ToArray());

                        _report.RenderInto(ctx, formater);
                    }

                    return formater;
                });
            }
            else if (ParamIDirect.OptionIDirect.EltronCli)
            {
                // The options are built before the Action call so the delegate prints one label
                // per card number given.
                List<OptionClients> opts = new List<OptionClients>();
                foreach (String no in nos_carte)
                    opts.Add(new OptionClients(no));

                LienSGBDM.SGBDM.Action(parentForm, delegate (ContexteFrontEnd c)
                {
                    foreach (OptionClients opt in opts)
                        ImpressionDirect.ParamIDirect.OptionIDirect.PortEltronCli.PrintEtiquetteClient(c, opt);
                }, null, null);
            }
        }

        /// <summary>
        /// Doubles single quotes and turns null into an empty string before the value is placed
        /// inside a quoted SQL literal. For example, O'Neil becomes O''Neil.
        /// </summary>
        private static string EchapperSQL(string valeur)
        {
            return valeur == null ? "" : valeur.Replace("'", "''");
        }

        /// <summary>
        /// A ClientsModif or MembreModif context with an empty Reference does not filter the list.
        /// Instead it anchors the page if in window mode, removes the tab page and returns.
        /// </summary>
        public override void ContextControlChanged(Control ContextControl, bool IsVisible)
        {
            if (ContextControl is ClientsModif)
            {
                if ((ContextControl as ClientsModif).Reference == "")
                {
                    if (base.ModeFenetre)
                    {
                        base.Encrage();
                    }
                    if (base.TabPageInsert.Parent != null)
                    {
                        (base.TabPageInsert.Parent as VTabControl).TabPages.Remove(base.TabPageInsert);
                    }
                    return;
                }
            }
            else if ((ContextControl is Clients.MembreModif) && ((ContextControl as Clients.MembreModif).Reference == ""))
            {
                if (base.ModeFenetre)
                {
                    base.Encrage();
                }
                if (base.TabPageInsert.Parent != null)
                {
                    (base.TabPageInsert.Parent as VTabControl).TabPages.Remove(base.TabPageInsert);
                }
                return;
            }
            // Filtering happens only when the page is visible; otherwise the previous condition
            // stays in place.
            if (IsVisible)
            {
                string condition = "";
                if (ContextControl is Browse)
                {
                    Browse browse = ContextControl as Browse;
                    if (browse.SelectValide())
                    {
                        // Expects the browse to sit on a ListeClients form, because the cast
                        // throws otherwise. When the checkbox is checked, only that member's cards
                        // are shown. When it is unchecked, the cards of every member with the same
                        // no_familleclient are shown: member 42 in family 7 with member 43 shows
                        // both members' cards.
                        if (((ListeClients)ContextControl.FindForm()).vCheckBoxChefs.Checked)
                        {
                            condition = string.Format("m.no_membre = '{0}'", EchapperSQL(Convert.ToString(browse.ChampDeReference)));
                        }
                        else
                        {
                            condition = string.Format("m.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN" +
                                "(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))"
                                , EchapperSQL(Convert.ToString(browse.ChampDeReference)));
                        }

                        _No_Membre = Convert.ToString(browse.ChampDeReference);
                    }
                    else
                    {
                        // "false" as a WHERE clause matches no row, so the list comes up empty
                        // when nothing is selected.
                        condition = "false";
                    }
                }
                else if (ContextControl is Clients.ClientsModif)
                {
                    ClientsModif browser = ContextControl as ClientsModif;
                    condition = "m.no_membre = '" + EchapperSQL(browser.Reference) + "' ";
                    // Here a checked vCheckCompte widens the filter to the family, which is the
                    // opposite sense of the ListeClients checkbox above.
                    if (browser.vCheckCompte.Checked)
                    {
                        condition = string.Format("m.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN" +
                                "(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))", EchapperSQL(browser.Reference));
                    }
                    else
                    {
                        condition = string.Format("m.no_membre = '{0}'", EchapperSQL(browser.Reference));
                    }

                    _No_Membre = browser.Reference;
                }
                else if (ContextControl is Clients.MembreModif)
                {
                    MembreModif browser = ContextControl as MembreModif;
                    condition = string.Format("m.no_membre = '{0}'", EchapperSQL(browser.Reference));
                    _No_Membre = browser.Reference;
                }
                // Any other context control type leaves the condition empty and so also shows no
                // rows.
                if (condition == "")
                {
                    condition = "false";
                }
                this._cacheRef = condition;
                // SqlAddWhere must be set before GeneListe, otherwise the list is rebuilt with the
                // old filter.
                this.browseCartes.SqlAddWhere = condition;
                this.browseCartes.GeneListe();
            }
        }

        private void browseCartes_EventCreation(object sender, BrowseEventDataArgs e)
        {
            // Used for creation, modification and deletion alike, so the edit form named in
            // TypeFormSaisie always receives the member number.
            e.BrowseContext = _No_Membre;
        }

        private void vButton1_Click(object sender, EventArgs e)
        {
            // Requires a selected row; its reference is the c.no_carte value, printed as a single
            // card.
            if (browseCartes.SelectValide())
            {
                Form form = FindForm();
                // Falls back to the main window when the page is not hosted in a form.
                ListeCartes.PrintCarte(form == null ? WindowsManager.Manager.MainWindow : form, Convert.ToString(browseCartes.ChampDeReference));
            }
        }

        /// <summary>
        /// Designer layout. The ChampSQL values use the aliases c, tc, m, mon and cod, which the
        /// SqlAddTable resource string must provide. Only the create and modify buttons are bound
        /// to the browse, and all three data events share one handler.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ListeCartes));
            this.browseCartes = new Browse();
            this.vButtonCreateCarte = new VButtonTemplate();
            this.vButtonModifyCarte = new VButtonTemplate();
            this.browseColumnHeader1 = new BrowseColumnHeader();
            this.browseColumnHeader12 = new BrowseColumnHeader();
            this.browseColumnHeader2 = new BrowseColumnHeader();
            this.browseColumnHeader3 = new BrowseColumnHeader();
            this.browseColumnHeader4 = new BrowseColumnHeader();
            this.browseColumnHeader5 = new BrowseColumnHeader();
            this.browseColumnHeader6 = new BrowseColumnHeader();
            this.browseColumnHeader7 = new BrowseColumnHeader();
            this.browseColumnHeader8 = new BrowseColumnHeader();
            this.browseColumnHeader9 = new BrowseColumnHeader();
            this.browseColumnHeader10 = new BrowseColumnHeader();
            this.browseColumnHeader11 = new BrowseColumnHeader();
            this.browseColumnHeader13 = new BrowseColumnHeader();
            this.browseColumnHeader14 = new BrowseColumnHeader();
            this.browseColumnHeader15 = new BrowseColumnHeader();
            this.browseColumnHeader16 = new BrowseColumnHeader();
            this.browseColumnHeader17 = new BrowseColumnHeader();
            this.browseColumnHeader18 = new BrowseColumnHeader();
            this.vButton1 = new VButton();
            base.SuspendLayout();
            this.vToolTip.AutoPopDelay = 0x12c0;
            this.browseCartes.ActiveGroupeBy = true;
            this.browseCartes.ActiveLecture = false;
            this.browseCartes.Anchor = AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Top;
            this.browseCartes.BackColor_ligne1 = Color.FromArgb(220, 232, 0xff);
            this.browseCartes.BackColor_ligne2 = SystemColors.Window;
            this.browseCartes.BClone = null;
            this.browseCartes.BCreer = this.vButtonCreateCarte;
            this.browseCartes.BLien = null;
            this.browseCartes.BModifier = this.vButtonModifyCarte;
            this.browseCartes.BSelect = null;
            this.browseCartes.BSupprimer = null;
            this.browseCartes.ColorDisable = SystemColors.GrayText;
            this.browseCartes.ColorFondTotal = SystemColors.Window;
            this.browseCartes.ColorGrille = Color.LightGray;
            this.browseCartes.ColorPreSelectFond = Color.FromArgb(224, 0xee, 0xf9);
            this.browseCartes.ColorSelectContour = SystemColors.Highlight;
            this.browseCartes.ColorSelectFond = Color.FromArgb(160, 0xd0, 0xf6);
            this.browseCartes.ColorTotal = SystemColors.WindowText;
            this.browseCartes.Columns.AddRange(new BrowseColumnHeader[] { this.browseColumnHeader1, this.browseColumnHeader12,
                this.browseColumnHeader2, this.browseColumnHeader3, this.browseColumnHeader4, this.browseColumnHeader5, this.browseColumnHeader6,
                this.browseColumnHeader7, this.browseColumnHeader8, this.browseColumnHeader9, this.browseColumnHeader10, this.browseColumnHeader11,
                this.browseColumnHeader13, this.browseColumnHeader14, this.browseColumnHeader15, this.browseColumnHeader16, this.browseColumnHeader17,
                this.browseColumnHeader18 });
            this.browseCartes.ForeColor_ligne1 = SystemColors.WindowText;
            this.browseCartes.ForeColor_ligne2 = SystemColors.WindowText;
            this.browseCartes.GuidBrowse = "{432F6A88-FFA9-4ADF-88FF-CB3995318CE0}";
            this.browseCartes.Join_collapse_limit = 10;
            this.browseCartes.LinkedTabForms = null;
            this.browseCartes.Location = new Point(0, 0);
            this.browseCartes.Metro = false;
            this.browseCartes.Name = "browseCartes";
            this.browseCartes.Rights = (CSTRights)0x107;
            this.browseCartes.SelectNiveauTree = 0;
            this.browseCartes.Size = new Size(0x546, 110);
            this.browseCartes.SqlAddTable = resources.GetString("browseCartes.SqlAddTable");
            this.browseCartes.SqlChampDeReference = "c.no_carte";
            this.browseCartes.SQLLien = "";
            this.browseCartes.SupportLocalization = false;
            this.browseCartes.TabIndex = 0;
            this.browseCartes.TailleHeader = 20;
            this.browseCartes.Tailleligne = 0x12;
            this.browseCartes.TailleSupHeader = 20;
            this.browseCartes.Text = "browseCartes";
            this.vToolTip.SetToolTip(this.browseCartes, "");
            this.browseCartes.TreeColumn = null;
            this.browseCartes.TypeFormSaisie = "Clients.ModifCarte,Clients";
            this.browseCartes.EventCreation += new EventData(this.browseCartes_EventCreation);
            this.browseCartes.EventModification += new EventData(this.browseCartes_EventCreation);
            this.browseCartes.EventSuppression += new EventData(this.browseCartes_EventCreation);
            this.vButtonCreateCarte.ButtonTemplate = VButtonTemplateType.Nouveau;
            this.vButtonCreateCarte.Location = new Point(0, 0x74);
            this.vButtonCreateCarte.Name = "vButtonCreateCarte";
            this.vButtonCreateCarte.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vButtonCreateCarte, "Crée un nouvel enregistrement");
            this.vButtonModifyCarte.ButtonTemplate = VButtonTemplateType.Modifier;
            this.vButtonModifyCarte.Location = new Point(0x51, 0x74);
            this.vButtonModifyCarte.Name = "vButtonModifyCarte";
            this.vButtonModifyCarte.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vButtonModifyCarte, "Modifie l'enregistrement actuellement sélectionné");
            this.browseColumnHeader1.AutoGt = true;
            this.browseColumnHeader1.ChampSQL = "c.date_validite";
            this.browseColumnHeader1.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader1.ColForeColor = Color.Black;
            this.browseColumnHeader1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader1.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader1.FormatChamp = ColumnCasing.Date;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ListView = this.browseCartes;
            this.browseColumnHeader1.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader1.Text = "Date de validité";
            this.browseColumnHeader1.Width = 110;
            this.browseColumnHeader12.AutoGt = true;
            this.browseColumnHeader12.ChampSQL = "tc.libelle";
            this.browseColumnHeader12.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader12.ColForeColor = Color.Black;
            this.browseColumnHeader12.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader12.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader12.IconPackImg = null;
            this.browseColumnHeader12.ListView = this.browseCartes;
            this.browseColumnHeader12.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader12.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader12.Text = "Type de carte";
            this.browseColumnHeader12.Width = 75;
            this.browseColumnHeader2.AutoGt = true;
            this.browseColumnHeader2.ChampSQL = "c.n_article";
            this.browseColumnHeader2.ColAlign = ContentAlignment.MiddleRight;
            this.browseColumnHeader2.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader2.ColForeColor = Color.Black;
            this.browseColumnHeader2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader2.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader2.FormatChamp = ColumnCasing.numérique;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ListView = this.browseCartes;
            this.browseColumnHeader2.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader2.Text = "Nb articles sur carte";
            this.browseColumnHeader2.Width = 125;
            this.browseColumnHeader3.AutoGt = true;
            this.browseColumnHeader3.ChampSQL = "c.vente, mon.symbole";
            this.browseColumnHeader3.ColAlign = ContentAlignment.MiddleRight;
            this.browseColumnHeader3.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader3.ColForeColor = Color.Black;
            this.browseColumnHeader3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader3.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader3.FormatChamp = ColumnCasing.Monetaire;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.ListView = this.browseCartes;
            this.browseColumnHeader3.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader3.Text = "Total des ventes sur la carte";
            this.browseColumnHeader3.Width = 130;
            this.browseColumnHeader4.AutoGt = true;
            this.browseColumnHeader4.ChampSQL = "c.n_passage";
            this.browseColumnHeader4.ColAlign = ContentAlignment.MiddleRight;
            this.browseColumnHeader4.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader4.ColForeColor = Color.Black;
            this.browseColumnHeader4.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader4.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader4.FormatChamp = ColumnCasing.numérique;
            this.browseColumnHeader4.IconPackImg = null;
            this.browseColumnHeader4.ListView = this.browseCartes;
            this.browseColumnHeader4.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader4.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader4.Text = "Nb de passages";
            this.browseColumnHeader4.Width = 95;
            this.browseColumnHeader5.AutoGt = true;
            this.browseColumnHeader5.ChampSQL = "c.montant_cadeaux, mon.symbole";
            this.browseColumnHeader5.ColAlign = ContentAlignment.MiddleRight;
            this.browseColumnHeader5.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader5.ColForeColor = Color.Black;
            this.browseColumnHeader5.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader5.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader5.FormatChamp = ColumnCasing.Monetaire;
            this.browseColumnHeader5.IconPackImg = null;
            this.browseColumnHeader5.ListView = this.browseCartes;
            this.browseColumnHeader5.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader5.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader5.Text = "Montant des cadeaux";
            this.browseColumnHeader5.Width = 120;
            this.browseColumnHeader6.AutoGt = true;
            this.browseColumnHeader6.ChampSQL = "c.total_vente, mon.symbole";
            this.browseColumnHeader6.ColAlign = ContentAlignment.MiddleRight;
            this.browseColumnHeader6.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader6.ColForeColor = Color.Black;
            this.browseColumnHeader6.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader6.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader6.FormatChamp = ColumnCasing.Monetaire;
            this.browseColumnHeader6.IconPackImg = null;
            this.browseColumnHeader6.ListView = this.browseCartes;
            this.browseColumnHeader6.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader6.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader6.Text = "Total des ventes avec la carte";
            this.browseColumnHeader6.Width = 130;
            this.browseColumnHeader7.AutoGt = true;
            this.browseColumnHeader7.ChampSQL = "c.total_article";
            this.browseColumnHeader7.ColAlign = ContentAlignment.MiddleRight;
            this.browseColumnHeader7.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader7.ColForeColor = Color.Black;
            this.browseColumnHeader7.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader7.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader7.FormatChamp = ColumnCasing.numérique;
            this.browseColumnHeader7.IconPackImg = null;
            this.browseColumnHeader7.ListView = this.browseCartes;
            this.browseColumnHeader7.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader7.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader7.Text = "Total des articles vendus";
            this.browseColumnHeader7.Width = 130;
            this.browseColumnHeader8.AutoGt = true;
            this.browseColumnHeader8.ChampSQL = "c.total_passage";
            this.browseColumnHeader8.ColAlign = ContentAlignment.MiddleRight;
            this.browseColumnHeader8.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader8.ColForeColor = Color.Black;
            this.browseColumnHeader8.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader8.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader8.FormatChamp = ColumnCasing.numérique;
            this.browseColumnHeader8.IconPackImg = null;
            this.browseColumnHeader8.ListView = this.browseCartes;
            this.browseColumnHeader8.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader8.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader8.Text = "Total des passages";
            this.browseColumnHeader8.Width = 110;
            this.browseColumnHeader9.AutoGt = true;
            this.browseColumnHeader9.ChampSQL = "c.n_point";
            this.browseColumnHeader9.ColAlign = ContentAlignment.MiddleRight;
            this.browseColumnHeader9.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader9.ColForeColor = Color.Black;
            this.browseColumnHeader9.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader9.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader9.FormatChamp = ColumnCasing.numérique;
            this.browseColumnHeader9.IconPackImg = null;
            this.browseColumnHeader9.ListView = this.browseCartes;
            this.browseColumnHeader9.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader9.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader9.Text = "Nombre de points";
            this.browseColumnHeader9.Width = 105;
            this.browseColumnHeader10.AutoGt = true;
            this.browseColumnHeader10.ChampSQL = "c.date_passage";
            this.browseColumnHeader10.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader10.ColForeColor = Color.Black;
            this.browseColumnHeader10.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader10.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader10.FormatChamp = ColumnCasing.Date;
            this.browseColumnHeader10.IconPackImg = null;
            this.browseColumnHeader10.ListView = this.browseCartes;
            this.browseColumnHeader10.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader10.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader10.Text = "Dernier passage";
            this.browseColumnHeader10.Width = 95;
            this.browseColumnHeader11.AutoGt = true;
            this.browseColumnHeader11.ChampSQL = "c.date_emit";
            this.browseColumnHeader11.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader11.ColForeColor = Color.Black;
            this.browseColumnHeader11.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader11.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader11.FormatChamp = ColumnCasing.Date;
            this.browseColumnHeader11.IconPackImg = null;
            this.browseColumnHeader11.ListView = this.browseCartes;
            this.browseColumnHeader11.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader11.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader11.Text = "Création de la carte";
            this.browseColumnHeader11.Width = 115;
            this.browseColumnHeader13.AutoGt = true;
            this.browseColumnHeader13.ChampSQL = "c.p_rem / 100";
            this.browseColumnHeader13.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader13.ColForeColor = Color.Black;
            this.browseColumnHeader13.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader13.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader13.FormatChamp = ColumnCasing.pourcent;
            this.browseColumnHeader13.IconPackImg = null;
            this.browseColumnHeader13.ListView = this.browseCartes;
            this.browseColumnHeader13.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader13.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader13.Text = "% de remise";
            this.browseColumnHeader13.Width = 75;
            this.browseColumnHeader14.AutoGt = true;
            this.browseColumnHeader14.ChampSQL = "m.nom";
            this.browseColumnHeader14.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader14.ColForeColor = Color.Black;
            this.browseColumnHeader14.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader14.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader14.IconPackImg = null;
            this.browseColumnHeader14.ListView = this.browseCartes;
            this.browseColumnHeader14.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader14.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader14.Text = "Nom";
            this.browseColumnHeader14.Width = 75;
            this.browseColumnHeader15.AutoGt = true;
            this.browseColumnHeader15.ChampSQL = "m.prenom";
            this.browseColumnHeader15.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader15.ColForeColor = Color.Black;
            this.browseColumnHeader15.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader15.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader15.IconPackImg = null;
            this.browseColumnHeader15.ListView = this.browseCartes;
            this.browseColumnHeader15.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader15.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader15.Text = "Prénom";
            this.browseColumnHeader15.Width = 75;
            this.browseColumnHeader16.AutoGt = true;
            this.browseColumnHeader16.ChampSQL = "MAX(cod.code)";
            this.browseColumnHeader16.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader16.ColForeColor = Color.Black;
            this.browseColumnHeader16.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader16.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader16.IconPackImg = null;
            this.browseColumnHeader16.ListView = this.browseCartes;
            this.browseColumnHeader16.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader16.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader16.Text = "Code barres de la carte";
            this.browseColumnHeader16.Width = 80;
            this.browseColumnHeader17.AutoGt = true;
            this.browseColumnHeader17.ChampSQL = "COALESCE(c.cptbonus, 0)";
            this.browseColumnHeader17.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader17.ColForeColor = Color.Black;
            this.browseColumnHeader17.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader17.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader17.FormatChamp = ColumnCasing.numérique;
            this.browseColumnHeader17.IconPackImg = null;
            this.browseColumnHeader17.ListView = this.browseCartes;
            this.browseColumnHeader17.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader17.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader17.Text = "Compteur de bonus déjà affectés";
            this.browseColumnHeader17.Width = 60;
            this.browseColumnHeader18.AutoGt = true;
            this.browseColumnHeader18.ChampSQL = "COALESCE(c.carteindex, 0)";
            this.browseColumnHeader18.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader18.ColForeColor = Color.Black;
            this.browseColumnHeader18.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader18.ForeColor = SystemColors.ControlText;
            this.browseColumnHeader18.FormatChamp = ColumnCasing.numérique;
            this.browseColumnHeader18.IconPackImg = null;
            this.browseColumnHeader18.ListView = this.browseCartes;
            this.browseColumnHeader18.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.browseColumnHeader18.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.browseColumnHeader18.Text = "Niveau de carte utilisée";
            this.browseColumnHeader18.Width = 60;
            this.vButton1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vButton1.IconSize = 32;
            this.vButton1.ImageAlign = ContentAlignment.MiddleLeft;
            this.vButton1.ImageFromIconPack = "imprimer";
            this.vButton1.Location = new Point(0x4c9, 0x74);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new Size(0x7d, 0x17);
            this.vButton1.TabIndex = 4;
            this.vButton1.Text = "&Imprimer carte";
            this.vToolTip.SetToolTip(this.vButton1, "Imprime le code barres du client sur un imprimante de type ELtron");
            this.vButton1.UseVisualStyleBackColor = true;
            this.vButton1.Click += new EventHandler(this.vButton1_Click);
            base.Controls.Add(this.vButton1);
            base.Controls.Add(this.browseCartes);
            base.Controls.Add(this.vButtonModifyCarte);
            base.Controls.Add(this.vButtonCreateCarte);
            base.FormHeight = 150;
            base.FormMinimumSize = new Size(470, 150);
            base.FormSize = new Size(470, 150);
            base.FormWidth = 470;
            base.Name = "ListeCartes";
            base.Size = new Size(0x546, 0x8b);
            base.Titre = "Cartes";
            this.vToolTip.SetToolTip(this, "");
            base.ResumeLayout(false);
        }
    }
}

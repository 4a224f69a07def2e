/*
 * Builds the cash register journal report, or the Z report when the Ticket option is set.
 * ConstructSqlQueries makes one SQL query per data block that BrouillardOptions selects and tags
 * each with a numeric UID. OnBuild declares the report columns, creates a BrouillardDataSet, runs
 * the queries through an SQLDirectReader and sends each result set, by its UID, into pages keyed
 * by date, store and till. The column counts measured while the queries are built (the _nbDatas*
 * fields) are shared with the reader delegate, so the queries must be built in the same call
 * before any row is parsed. Once both payment result sets with UID 160 are read, bank-deposit
 * details are offset against another accounting detail on pages that hold both.
 */
using static ManagedReports.Cron.CronArgsBrouillard;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Globalization;
using TemplateObjet;
using TemplateObjet.API;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Formaters;
using VReport.Modules;
using VReport.ReportDatas;
using static DalvaFen.ProcedureFormatage;


namespace EditionsSpec.Brouillard
{
    /// <summary>Renderer for the cash register journal</summary>
    public class BrouillardCaisse : VReport.VReport
    {
        /// <summary>
        /// Till number range seen in the rows. It is filled only when both CumuleZ and Ticket are
        /// set; otherwise it stays at the extremes written in OnBuild, with CaisseMin at
        /// int.MaxValue and CaisseMax at int.MinValue.
        /// </summary>
        internal int CaisseMin;
        internal int CaisseMax;
        /// <summary>
        /// Distinct store numbers met in cumulative Z mode, in first-seen order. OnBuild clears it
        /// at the start of each build, so repeated builds do not pile up stores.
        /// </summary>
        internal List<string> ListMagasin = new List<string>();
        /// <summary>
        /// Earliest and latest sale dates in cumulative Z mode. They start at DateTime.MaxValue and
        /// DateTime.MinValue, so if no row is read DateMin stays later than DateMax.
        /// </summary>
        internal DateTime DateMin;
        internal DateTime DateMax;

        /// <summary>
        /// Payment flags are ANDed with MaskCirculation and the result is compared for equality
        /// with the Circulation* values, both in the SQL of the UID 160 queries and in the row
        /// handler. FlagMoneyBox is instead tested as a bit of its own.
        /// </summary>
        private const int MaskCirculation = 133693440;
        private const int CirculationRemiseBq = 2097152;
        private const int CirculationSortieBq = 1048576;
        private const int CirculationCashDrawer = 5767168;
        private const int FlagMoneyBox = 4096;

        /// <summary>Options du brouillard sous les noms de ses formateurs.</summary>
        public static class OPTIONS
        {
            /// <summary>
            /// Public aliases of BrouillardOptions members. Z_JOURNALIER maps to ModeTicket, not to
            /// Ticket, which is the flag that ToString and OnBuild test.
            /// </summary>
            public const BrouillardOptions Z_JOURNALIER = BrouillardOptions.ModeTicket;
            public const BrouillardOptions FORCE_TYPE_RENDERER = BrouillardOptions.ForceTypeRenderer;
            public const BrouillardOptions PASSWORD_EDITION = BrouillardOptions.PasswordEdition;
            public const BrouillardOptions AddComptable = BrouillardOptions.Comptable;
        }

        /// <summary> Brouillard Options </summary>
        public BrouillardOptions BrouillardOptions
        {
            // Plain accessor over _BrouillardOptions. The value is read when the queries are built
            // and again for every row, so changing it while OnBuild runs would mix two settings in
            // one report.
            get { return _BrouillardOptions; }
            set { _BrouillardOptions = value; }
        }

        /// <summary>
        /// Default selection is the detail queries (UID 20 and 21) plus the per-ticket query (UID
        /// 40) and the Z totals. Vendor and payment blocks stay off until their flags are added.
        /// </summary>
        private BrouillardOptions _BrouillardOptions = BrouillardOptions.Details | BrouillardOptions.LTickets;

        /// <summary>
        /// Number of reader columns taken by each multi-column formatted field list (vendor, model,
        /// sub-family, store, member). Each is set while the queries are built, as
        /// AnalytiqueVirgule of the list plus one. It is then used both as the count given to
        /// ExtractObjects and to move the column index past the list.
        /// </summary>
        private int _nbDatasVendeur = 0;
        private int _nbDatasModele = 0;
        private int _nbDatasRFS = 0;
        private int _nbDatasMagasins = 0;
        private int _nbDatasClient = 0;

        /// <summary>
        /// Width of each column section declared in OnBuild, counted with NumCol from the section's
        /// {REF.n} column onward; for example, the vendor section holds 10 columns.
        /// </summary>
        private int _nbColsDetailsBrouillard = 0;
        private int _nbColsDetailsVendeur = 0;
        private int _nbColsTotalBrouillard = 0;
        private int _nbColsDocComptable = 0;

        /// <summary>
        /// Initialise une instance de la classe.
        /// </summary>
        public BrouillardCaisse(ContexteMetier ctx) : base(ctx) { }

        /// <summary>
        /// The title depends only on the Ticket flag: when it is set the translated Z title is
        /// returned, otherwise the journal title. OnBuild puts this text into the report name.
        /// </summary>
        public override string ToString()
        {
            if ((BrouillardOptions & BrouillardOptions.Ticket) == BrouillardOptions.Ticket)
            {
                return LoadResources.LoadPack.Translate("Z de caisse");
            }
            return LoadResources.LoadPack.Translate("Brouillard de caisse");
        }

        public override VReportFormater CreateDefaultFormater()
        {
            return new PFormatBrouillardCaisse();
        }

        /// <summary>
        /// Optional filter component. When it is not null every query built below is filtered
        /// through it, and OnBuild also passes it to ZCaisse.
        /// </summary>
        public Filters.FilterComponent Filters;

        #region implémentation des interfaces

        /// <summary>
        /// Création de la barre d'état / Complément d'initialisation
        /// </summary>
        public override void OnCreateTraitment(TemplateObjet.ProgressTraitment TraitmentToUpdate)
        {
            // Sets the title and two progress steps, loading and then formatting, shown while the
            // report is produced.
            TraitmentToUpdate.Title = LoadResources.LoadPack.Translate("Edition du brouillard de caisse...");

            TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Chargement des données"),
                LoadResources.LoadPack.Translate("Téléchargement des informations et construction du brouillard..."),
                false));
            TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Mise en forme des données"),
                LoadResources.LoadPack.Translate("Les données collectées sont triées et mises en forme pour vous être présentées..."),
                false));
        }

        /// <summary>Générer les queries SQLQueries pour le parser</summary>
        protected SQLQuery[] ConstructSqlQueries(CultureInfo Culture)
        {
            // Each query carries a UID that the row handler in OnBuild switches on. The select
            // fields of each query must stay in the exact order the handler reads them, because
            // columns are read by position.
            List<SQLQuery> Queries = new List<SQLQuery>();

            //----------------------------------
            Filters.PreciseTableToUse("Magasin", "entvte");
            // Store lookup. The formatted store field list starts at column 2, after the store
            // number and the currency name, and its width is kept for ExtractObjects in the
            // handler.
            string MagasinAlias = ChampSqlMagasin("m", "s");
            _nbDatasMagasins = StringSQL.AnalytiqueVirgule(MagasinAlias) +1;
           // Built as a plain SQLQuery with UID 0, so it gets no filter here. The handler deals
           // with UID 0 on its own path because its rows carry no date, store and till prefix.
           var query = new SQLQuery(0, @"SELECT m.no_magasin, mon.nom, "+ MagasinAlias + @" FROM magasin AS m LEFT JOIN monnaies AS mon ON (mon.no_monnaies = m.no_monnaies) "+
                "LEFT JOIN societe AS s ON (s.no_societe = m.no_societe)");
            Queries.Add(query);
            //----------------------------------

            SQLSelectQuery Query = new SQLSelectQuery(9999);

            // UID 9999 gives one label (entvte.libelle) per distinct day, store and till. The
            // handler keeps only the first label found for each key.
            Query.AddSelectField("DISTINCT UPPER(e.date_vte)");
            Query.AddSelectField("e.no_magasin");
            Query.AddSelectField("e.caisse");
            Query.AddSelectField("e.libelle");

            // Quarantined detail rows are dropped inside the RIGHT JOIN condition rather than in
            // the WHERE clause.
            Query.FromClause = "ligvte AS l RIGHT JOIN detvte AS d ON (d.no_ligvte = l.no_ligvte AND d.quarantaine = 0) "
                             + "LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) LEFT JOIN vendeur AS v ON (v.no_vendeur = d.no_vendeur)";

            Query.WhereClause = "e.no_magasin is not null";

            // Ex appel proc Filters
            if (Filters != null)
            {
                // The quarantine setting is placed on the filter before the first FilterQuery call
                // and stays set for every later query built here.
                Filters.IncludeQuarantineDatas = global::Filters.Extractor.Filters.QuarantineState.IgnorerLesDonnneesTemporaires;
                // FilterQuery gets the query's own FROM clause, and SQLFilter is read right after,
                // so each query receives the filter worked out for its own joins. The same pattern
                // repeats for every query below.
                Filters.FilterQuery("FROM " + Query.FromClause);
                Query.FiltersClause = Filters.SQLFilter;
            }

            Queries.Add(Query);

            //---------------------------------- 
            //vendeurs
            if ((_BrouillardOptions & BrouillardOptions.Vendors) > 0)
            {
                // UID 80 returns one row per day, store, till and vendor field list, followed by
                // six values in order: ticket count, sold quantity, returned quantity, gross
                // amount, sale-status gap and discount.
                SQLSelectQuery QueryE = new SQLSelectQuery(80);

                QueryE.AddSelectField("UPPER(e.date_vte)");
                QueryE.AddSelectField("e.no_magasin");
                QueryE.AddSelectField("e.caisse");

                // The vendor fields begin at column 3, and their count decides where the handler
                // resumes reading the aggregates.
                string vendeur = ChampSqlVendeur("v");
                _nbDatasVendeur = StringSQL.AnalytiqueVirgule(vendeur) + 1;
                QueryE.AddSelectField(vendeur);

                QueryE.AddSelectField("COUNT(DISTINCT d.no_ligvte)");
                // Positive quantities count as sold and negative ones as returned, in absolute
                // value; quantities 2, -1 and 3 give 5 sold and 1 returned.
                QueryE.AddSelectField("SUM(CASE WHEN d.qt_vte >= 0 THEN (d.qt_vte) ELSE (0) END)");
                QueryE.AddSelectField("SUM(CASE WHEN d.qt_vte < 0 THEN ABS(d.qt_vte) ELSE (0) END)");
                QueryE.AddSelectField("SUM(d.qt_vte * d.pv)");

                // For sale status 1 or 2 the gap between list value and line total is reported
                // here. With pv 20, qt_vte 2 and pvt 30 this adds 10; status 3 sends the same gap
                // to the discount column instead.
                QueryE.AddSelectField ("SUM(CASE WHEN statutvte = 1 or statutvte = 2 THEN COALESCE(((d.pv * d.qt_vte) - d.pvt), 0) ELSE 0 END)");

                // Discount column: the stored remise plus, for status 3 only, the list value minus
                // pvt. A remise of 5 with a gap of 10 gives 15.
                QueryE.AddSelectField("SUM(COALESCE(d.remise, 0) + CASE WHEN statutvte = 3 THEN COALESCE(((d.pv * d.qt_vte) - d.pvt), 0) ELSE 0 END)");

                QueryE.FromClause = "ligvte AS l RIGHT JOIN detvte AS d ON (d.no_ligvte = l.no_ligvte) "
                                  + "LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) "
                                  + "LEFT JOIN vendeur AS v ON (v.no_vendeur = d.no_vendeur)";

                // Cancelled lines, and lines that cancel another line (no_ligvteann set), are left
                // out of vendor totals. Quarantine is tested in the WHERE clause here.
                QueryE.WhereClause = @"e.no_magasin is not null AND COALESCE(d.quarantaine, 0) = 0 and l.annulation = false and l.no_ligvteann is null "; 

                if (Filters != null)
                {
                    Filters.FilterQuery("FROM " + QueryE.FromClause);
                    QueryE.FiltersClause = Filters.SQLFilter;
                }

                Queries.Add(QueryE);
            }
            //---------------------------------- 
            //Ltickets
            if ((_BrouillardOptions & BrouillardOptions.LTickets) > 0)
            {
                // UID 40 only lists the day, store and till keys present in entvte, so each key
                // gets a page even when it has no detail or payment row.
                SQLSelectQuery QueryE = new SQLSelectQuery(40);

                QueryE.AddSelectField("UPPER(e.date_vte)");
                QueryE.AddSelectField("e.no_magasin");
                QueryE.AddSelectField("e.caisse");

                QueryE.FromClause = @"entvte AS e  ";

                QueryE.WhereClause = "e.no_magasin is not null ";

                if (Filters != null)
                {
                    Filters.FilterQuery("FROM " + QueryE.FromClause);
                    QueryE.FiltersClause = Filters.SQLFilter;
                }

                Queries.Add(QueryE);
            }
            //---------------------------------- 
            //detailsbrouilard
            if ((_BrouillardOptions & BrouillardOptions.Details) > 0)
            {
                // UID 20 returns one row per article line of a ticket. The ticket-level columns
                // after l.no_ligvte are read only for the first row of each ticket and skipped for
                // the others, while the article columns are read on every row.
                SQLSelectQuery QueryD = new SQLSelectQuery(20);

                QueryD.AddSelectField("UPPER(e.date_vte)");
                QueryD.AddSelectField("e.no_magasin");
                QueryD.AddSelectField("e.caisse");

                QueryD.AddSelectField("l.no_ligvte");
                QueryD.AddSelectField("l.n_debit");
                QueryD.AddSelectField("v1.code_vendeur");

                // The member field list sits right after cli.no_membre. The handler skips it by
                // _nbDatasClient whether or not client details are shown.
                string clientList = ProcedureFormatage.ChampSqlMembre("cli");
                _nbDatasClient = StringSQL.AnalytiqueVirgule(clientList) + 1;
                QueryD.AddSelectField("cli.no_membre");
                QueryD.AddSelectField(clientList);
                // MAX over the card code joins leaves a single card code per row.
                QueryD.AddSelectField("MAX(COALESCE(cd.code, ''))");

                QueryD.AddSelectField("COALESCE(l.libelle, '')");
                // True when the ticket line is cancelled or when either of the two lowest bits of
                // l.flag is set. The handler reads it into DebitAnnule.
                QueryD.AddSelectField("(l.annulation = true or (l.flag & 3) <> 0)");
                QueryD.AddSelectField("l.no_ligvteann is not null");
                QueryD.AddSelectField("l.exterieur");

                // 'Detail de l'article
                QueryD.AddSelectField("v2.code_vendeur");
                QueryD.AddSelectField("COALESCE(d.code, '')");
                QueryD.AddSelectField("COALESCE(d.defectueux, false)");
                QueryD.AddSelectField("c.no_critmod");
                // Model fields come from modele and the four level tables. Their width,
                // _nbDatasModele, is always skipped after the optional StoreRef.
                string CritereList = ProcedureFormatage.ChampModele("m", "c", "n1", "n2", "n3", "n4");
                _nbDatasModele = StringSQL.AnalytiqueVirgule(CritereList) + 1;
                QueryD.AddSelectField(CritereList);
                QueryD.AddSelectField("rfs.no_sous_famille");
                string RFSList = ProcedureFormatage.ChampSqlSousFamille("rfs");
                _nbDatasRFS = StringSQL.AnalytiqueVirgule(RFSList) + 1;
                QueryD.AddSelectField(RFSList);
                QueryD.AddSelectField("COALESCE(lt.libelle, '')");
                // COALESCE keeps ticket lines that have no detvte row (from the LEFT JOIN)
                // readable. Such lines yield quantity 0, and the handler drops those article
                // entries.
                QueryD.AddSelectField("COALESCE(d.qt_vte, 0)");
                QueryD.AddSelectField("COALESCE(d.pv * d.qt_vte, 0)");
                // Same status split as in the vendor query, applied to each article instead of
                // summed.
                QueryD.AddSelectField("CASE WHEN statutvte = 1 or statutvte = 2 THEN COALESCE(((d.pv * d.qt_vte) - d.pvt), 0) ELSE 0 END");
                QueryD.AddSelectField("COALESCE(d.remise, 0) + CASE WHEN statutvte = 3 THEN COALESCE(((d.pv * d.qt_vte) - d.pvt), 0) ELSE 0 END");
                QueryD.AddSelectField("COALESCE(d.no_detvte, 0)");

                // The LEFT JOINs keep every ticket line even when no card, member, article or size
                // matches. Members in quarantine are excluded in the join itself, so such tickets
                // show no member.
                QueryD.FromClause = "ligvte AS l LEFT JOIN detvte AS d ON (d.no_ligvte = l.no_ligvte) "
                                  + "LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) "
                                  + "LEFT JOIN carte AS car ON (car.no_carte = l.no_carte) "
                                  + "LEFT JOIN codecarte AS cc ON (cc.no_carte = car.no_carte) "
                                  + "LEFT JOIN code AS cd ON (cc.no_code = cd.no_code) "
                                  + "LEFT JOIN membre AS cli ON (cli.no_membre = car.no_membre AND cli.quarantaine = 0) "
                                  + "LEFT JOIN article AS a ON (a.no_article = d.no_article) "
                                  + "LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) "
                                  + "LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) "
                                  + "LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = c.no_niveau1) "
                                  + "LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = c.no_niveau2) "
                                  + "LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = c.no_niveau3) "
                                  + "LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = c.no_niveau4) "
                                  + "LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) "
                                  + "LEFT JOIN sous_famille AS rfs ON (rfs.no_sous_famille = d.no_sous_famille) "
                                  + "LEFT JOIN vendeur AS v1 ON (v1.no_vendeur = l.no_vendeur) "
                                  + "LEFT JOIN vendeur AS v2 ON (v2.no_vendeur = d.no_vendeur) ";

                QueryD.WhereClause = "e.no_magasin is not null";

                if (Filters != null)
                {
                    Filters.FilterQuery("FROM " + QueryD.FromClause);
                    QueryD.FiltersClause = Filters.SQLFilter;
                }

                Queries.Add(QueryD);
                //---
                QueryD = new SQLSelectQuery(21);

                // UID 21 attaches payments to ticket lines. Its column 3, l.no_ligvte, matches the
                // KeyDetail under which UID 20 rows store their lines.
                QueryD.AddSelectField("UPPER(e.date_vte)");
                QueryD.AddSelectField("e.no_magasin");
                QueryD.AddSelectField("e.caisse");

                QueryD.AddSelectField("l.no_ligvte");
                QueryD.AddSelectField("COALESCE(r.libelle, '')");
                QueryD.AddSelectField("r.flag");
                QueryD.AddSelectField("cd.code");
                // Sum of payment amounts for each ticket line, payment and code; the handler
                // discards rows that sum to zero.
                QueryD.AddSelectField("SUM(mr.rg)");

                // A voucher is joined either by its own number or by the payment row it was
                // created from.
                QueryD.FromClause = "modreg AS mr LEFT JOIN reglement AS r ON (r.no_reglement = mr.no_reglement) "
                                  + "LEFT JOIN ligvte AS l ON (mr.no_ligvte = l.no_ligvte) "
                                  + "LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) "
                                  + "LEFT JOIN bon AS b ON (b.no_bon = mr.no_bon OR b.no_modreg = mr.no_modreg) "
                                  + "LEFT JOIN code AS cd ON (cd.no_code = b.no_code) ";

                QueryD.WhereClause = "e.no_magasin is not null AND COALESCE(mr.quarantaine, 0) = 0";

                if (Filters != null)
                {
                    Filters.FilterQuery("FROM " + QueryD.FromClause);
                    QueryD.FiltersClause = Filters.SQLFilter;
                }

                Queries.Add(QueryD);
            }
            //---------------------------------- 
            //reglements
            if ((_BrouillardOptions & BrouillardOptions.Payment) > 0)
            {
                // First UID 160 query: every payment whose circulation bits differ from
                // CirculationRemiseBq, with the row count, the sum of positive amounts and the sum
                // of negative amounts.
                SQLSelectQuery QueryRJzBqV = new SQLSelectQuery(160);

                QueryRJzBqV.AddSelectField("UPPER(e.date_vte)");
                QueryRJzBqV.AddSelectField("e.no_magasin");
                QueryRJzBqV.AddSelectField("e.caisse");

                QueryRJzBqV.AddSelectField("mr.no_reglement");
                QueryRJzBqV.AddSelectField("r.remiseaveugle");
                QueryRJzBqV.AddSelectField("r.flag");
                QueryRJzBqV.AddSelectField("COUNT(mr.no_modreg)");
                // Positive and negative amounts are summed apart, so a payment row of +100 and
                // another of -40 give entries of 100 and exits of -40.
                QueryRJzBqV.AddSelectField("SUM(CASE WHEN rg > 0 THEN rg ELSE 0 END)");
                QueryRJzBqV.AddSelectField("SUM(CASE WHEN rg < 0 THEN rg ELSE 0 END)");

                QueryRJzBqV.FromClause = "modreg AS mr LEFT JOIN ligvte AS l ON (mr.no_ligvte = l.no_ligvte) "
                                       + "LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) "
                                       + "LEFT JOIN reglement AS r ON (r.no_reglement = mr.no_reglement)";

                QueryRJzBqV.WhereClause = "COALESCE(mr.quarantaine, 0) = 0 AND (r.flag & " + MaskCirculation + ") <> "
                                           + CirculationRemiseBq + " and l.annulation = false and l.no_ligvteann is null ";

                if (Filters != null)
                {
                    Filters.FilterQuery("FROM " + QueryRJzBqV.FromClause);
                    QueryRJzBqV.FiltersClause = Filters.SQLFilter;
                }

                Queries.Add(QueryRJzBqV);

                //-------------------------------------------------

                QueryRJzBqV = new SQLSelectQuery(160);

                QueryRJzBqV.AddSelectField("UPPER(e.date_vte)");
                QueryRJzBqV.AddSelectField("e.no_magasin");
                QueryRJzBqV.AddSelectField("e.caisse");

                QueryRJzBqV.AddSelectField("mr.no_reglement");
                QueryRJzBqV.AddSelectField("r.remiseaveugle");
                QueryRJzBqV.AddSelectField("r.flag");
                // The second UID 160 query uses the same column layout with a constant count of 1,
                // and takes its signs on the per-line total. So +100 and -40 on one ticket line
                // give entries of 60 and exits of 0. mr.no_ligvte is added after the columns the
                // handler reads.
                QueryRJzBqV.AddSelectField("1");
                QueryRJzBqV.AddSelectField("CASE WHEN SUM(rg) > 0 THEN SUM(rg) ELSE 0 END");
                QueryRJzBqV.AddSelectField("CASE WHEN SUM(rg) < 0 THEN SUM(rg) ELSE 0 END");
                QueryRJzBqV.AddSelectField("mr.no_ligvte");

                QueryRJzBqV.FromClause = "modreg AS mr LEFT JOIN ligvte AS l ON (mr.no_ligvte = l.no_ligvte) "
                                       + "LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) "
                                       + "LEFT JOIN reglement AS r ON (r.no_reglement = mr.no_reglement)";

                // Only payments whose circulation bits equal CirculationRemiseBq, excluding sale
                // type 1. Both UID 160 queries share one UID, so their rows feed the same
                // accounting details.
                QueryRJzBqV.WhereClause = "COALESCE(mr.quarantaine, 0) = 0 AND (r.flag & " + MaskCirculation + ") = " + CirculationRemiseBq
                                         + " and l.annulation = false and l.no_ligvteann is null and l.typevente != 1";

                if (Filters != null)
                {
                    Filters.FilterQuery("FROM " + QueryRJzBqV.FromClause);
                    QueryRJzBqV.FiltersClause = Filters.SQLFilter;
                }

                Queries.Add(QueryRJzBqV);

                //---
                QueryRJzBqV = new SQLSelectQuery(161); // Remise En Banque ==> La caisse est calculée à partir du total de la remise en banque

                // UID 161 sums remiseaveugle amounts per day, store, till and payment. It joins
                // entvte directly rather than through ticket lines, and its rows feed AddRemiseBq.
                QueryRJzBqV.AddSelectField("UPPER(e.date_vte)");
                QueryRJzBqV.AddSelectField("e.no_magasin");
                QueryRJzBqV.AddSelectField("e.caisse");

                QueryRJzBqV.AddSelectField("ra.no_reglement");
                QueryRJzBqV.AddSelectField("r.flag");
                QueryRJzBqV.AddSelectField("SUM(ra.montant)");

                QueryRJzBqV.FromClause = "remiseaveugle AS ra LEFT JOIN entvte AS e ON (e.no_entvte = ra.no_entvte) "
                                       + "LEFT JOIN reglement AS r ON (r.no_reglement = ra.no_reglement)";

                if (Filters != null)
                {
                    Filters.FilterQuery("FROM " + QueryRJzBqV.FromClause);
                    QueryRJzBqV.FiltersClause = Filters.SQLFilter;
                }

                Queries.Add(QueryRJzBqV);
            }

            //--------------------------------

            return Queries.ToArray();
        }

        /// <summary>
        /// Traitement de la présentation des données
        /// </summary>
        protected override DataSet OnBuild(ContexteMetier ctx, CultureInfo RenderCulture)
        {
            ctx.ProgressTraitment.Stats.ChangeToStep(0, 3);

            //====================================================================
            // Initialisation des options: Désactivation des filtres par défaut
            //====================================================================
            Options &= ~(ReportOptions)1024;
          
            // The name uses ToString, so it follows the Ticket flag as it stands at build time.
            SetName(LoadResources.LoadPack.StringFormat("Edition des {0}", ToString()));

            // Each statement clears one bit of the inherited report options and leaves the other
            // bits untouched.
            Options &= ~(ReportOptions)256;
            Options &= ~(ReportOptions)4;
            Options &= ~(ReportOptions)2048;
            Options &= ~(ReportOptions)1;

            //=====================
            int CurrentIndex = 0;
            // CurrentIndex numbers every column across all sections, while NumCol restarts at each
            // section to measure its width into the _nbCols* fields.
            int NumCol = 0;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "{REF.0}", LoadResources.LoadPack.Translate(RenderCulture, "Total par vendeur"), "", "", ElementFieldType.String, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Rep. C.A."), "", "", ElementFieldType.ListeValues, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Nb. Tickets."), "", "", ElementFieldType.Integer, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Panier Moyen"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Q. Vts"), "", "", ElementFieldType.Integer, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Q. Retour"), "", "", ElementFieldType.Integer, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "C.A. Brut"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Solde"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Remise"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "C.A. Net"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            _nbColsDetailsVendeur = NumCol;
            //=====================
            NumCol = 0;
            // Detail section of 13 columns, starting at {REF.1}.
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "{REF.1}", LoadResources.LoadPack.Translate(RenderCulture, "Débit"), "", "", ElementFieldType.String, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Vd."), "", "", ElementFieldType.String, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Code"), "", "", ElementFieldType.String, VReportAgregatMode.None));
            NumCol++;
            // {REDIM.1} is given to the reference column only.
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "{REDIM.1}", LoadResources.LoadPack.Translate(RenderCulture, "Référence"), "", "", ElementFieldType.String, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Taille"), "", "", ElementFieldType.String, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Qté."), "", "", ElementFieldType.Integer, VReportAgregatMode.None));
            NumCol++;

            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "C.A. Brut"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Promo/Soldes"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Remises"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "C.A. Net"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;

            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Remise\nCaisse"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Mouvements\nCaisse"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Montant"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            _nbColsDetailsBrouillard = NumCol;
            //=====================
            NumCol = 0;
            // Z total section of 5 columns; the fourth column has an empty translated header.
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "{REF.2}", LoadResources.LoadPack.Translate(RenderCulture, "Z de caisse"), "", "", ElementFieldType.String, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "  En +  "), "", "", ElementFieldType.Integer, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "  En -  "), "", "", ElementFieldType.Integer, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, ""), "", "", ElementFieldType.Integer, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Montant"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            _nbColsTotalBrouillard = NumCol;
            //=====================
            NumCol = 0;

            // Accounting document section of 8 columns. Its first column is kept in ZonesEdit so
            // its label request can be loaded against the data set once that set exists.
            ColumnParameter ZonesEdit = new ColumnParameter(RenderCulture, CurrentIndex++, "{REF.3}", LoadResources.LoadPack.Translate(RenderCulture, "Document comptable"), "", "",
                default(ElementFieldType), VReportAgregatMode.None);
            NumCol++;
            ColumnsDesc.Add(ZonesEdit);
            // Labels for this column come from the reglement table, with the first letter
            // upper-cased.
            ZonesEdit.LibRequest = "SELECT no_reglement, libelle, libelle FROM reglement";
            ZonesEdit.TextTransformation = TextTransformations.UcFirst;

            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Répartition"), "", "", ElementFieldType.ListeValues, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Qté."), "", "", ElementFieldType.Integer, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Entrées"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Sorties"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Solde"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Remises en banque"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "", LoadResources.LoadPack.Translate(RenderCulture, "Différence"), "", "", ElementFieldType.Money, VReportAgregatMode.None));
            NumCol++;
            // Marks the last column added, Différence, as a difference column.
            ColumnsDesc[ColumnsDesc.Count - 1].DataAreDiff = true; // différence

            _nbColsDocComptable = NumCol;

            //=====================
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, CurrentIndex++, "{REF.X}", "", "", "", ElementFieldType.String, VReportAgregatMode.None));
            //======================================
            BrouillardDataSet Set = new BrouillardDataSet(ctx, this, RenderCulture);

            #region Remplissage des abaques

            // Sized from the final column count, so it has to come after the last ColumnsDesc.Add.
            Set.MaxsDetail = new string[ColumnsDesc.Count];

            // chargement des paramètres en cas de référents
            ZonesEdit.LoadAllRefs(ctx, Set);

            /////////////////////////////////////////
            // initialisation des index de définition de la couche
            int currentIndex = 1;
            // DataStockIndex restarts at 1 at each {REF column. The vendor section gets 1 to 10,
            // the detail section 1 to 13, the Z section 1 to 5, the accounting section 1 to 8, and
            // {REF.X} gets 1.
            foreach (ColumnParameter elementColumn in ColumnsDesc)
            {
                // les références ne sont pas sur cette couche
                if (elementColumn.UID.StartsWith("{REF"))
                    currentIndex = 1;

                // index sur la base 1
                elementColumn.DataStockIndex = currentIndex++;
            }

            #endregion

            // Starts from an empty page map, so a rebuild does not mix with earlier data.
            Set.BrouillardDatas.Clear();

            // When both flags are set, every row is folded into a single cumulative page further
            // down.
            bool modeTicket = (_BrouillardOptions & BrouillardOptions.Ticket) == BrouillardOptions.Ticket;
            bool cumuleZ = (_BrouillardOptions & BrouillardOptions.CumuleZ) == BrouillardOptions.CumuleZ;

            // Valeur du z total
            if ((_BrouillardOptions & BrouillardOptions.LTickets) > 0)
            {
                // ZCaisse computes the Z totals with its own loading, before the journal queries
                // run. modeTicket & cumuleZ evaluates both sides and is true only in cumulative Z
                // mode.
                Set.Z = new Brouillard.ZCaisse(UserParams, RenderCulture, Filters,
                    true,
                    (_BrouillardOptions & BrouillardOptions.Timbres) > 0,
                    (_BrouillardOptions & BrouillardOptions.Mouvement) > 0,
                    (_BrouillardOptions & BrouillardOptions.SansRA) > 0,
                    modeTicket & cumuleZ);
                Set.Z.Load(ctx.ProgressTraitment, ctx.Pool);
            }

            // Reset to extremes so that the first row read in cumulative Z mode replaces each
            // bound.
            CaisseMin = int.MaxValue;
            CaisseMax = int.MinValue;
            ListMagasin.Clear();
            DateMin = DateTime.MaxValue;
            DateMax = DateTime.MinValue;
          
            #region Exécution des requêtes

            // Building the queries here also sets the _nbDatas* widths that the delegate uses, so
            // this has to happen before Execute.
            SQLDirectReader DirectReader = new SQLDirectReader(ctx.Pool, ConstructSqlQueries(RenderCulture));
            // Counts the result sets with UID 160 handled so far. The closure shares it across
            // delegate calls, so the offset step runs once, after the second set.
            int nbLectures160 = 0;

            // Called with one result set at a time; the query UID decides how each of its rows is
            // parsed.
            DirectReader.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                BrouillardDataSet Abaque = Set;
                CultureInfo Culture = RenderCulture;

                //---------------------------------
                if (SqlDataResult.Query.UID == 0)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        string IndexCol0 = SqlDataResult.DataReader.GetString(0);
                        string CaisseR = LoadResources.LoadPack.StringFormat("{0}, en {1}", DalvaFen.ProcedureFormatage.PMagasin(UserParams, null, ExtractObjects(SqlDataResult.DataReader, 2, _nbDatasMagasins)), SqlDataResult.DataReader.GetString(1));
                        Abaque.StoreRef(Abaque.Magasins, IndexCol0, CaisseR);
                    }
                    return;
                }



                //On récupère la date du jour et le numéro de caisse
                while (SqlDataResult.DataReader.Read())
                {

                    Reader.CancelCheck();

                    int indexR = 0;

                    DateMagCaisseIndex DateMagCaisse = default(DateMagCaisseIndex);
                    // Every other query starts with date, store and till in columns 0 to 2, which
                    // form the page key. indexR then points at column 3.
                    DateMagCaisse.date = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(indexR++));
                    // The real sale date is kept aside because the key date may be replaced just
                    // below, and the activation date test for UID 160 needs the real one.
                    DateTime dateLigne = DateMagCaisse.date;
                    DateMagCaisse.no_magasin = SqlDataResult.DataReader.GetString(indexR++);
                    DateMagCaisse.caisse = SqlDataResult.DataReader.GetInt32(indexR++);

                    // In cumulative Z mode the ranges of tills, stores and dates are recorded, and
                    // the key is then replaced by one fixed key. All rows of all days, stores and
                    // tills therefore fill a single page.
                    if (((_BrouillardOptions & BrouillardOptions.CumuleZ) > 0) && ((_BrouillardOptions & BrouillardOptions.Ticket) > 0))
                    {
                        if (DateMagCaisse.caisse < CaisseMin)
                            CaisseMin = DateMagCaisse.caisse;
                        if (DateMagCaisse.caisse > CaisseMax)
                            CaisseMax = DateMagCaisse.caisse;

                        if (!ListMagasin.Contains(DateMagCaisse.no_magasin))
                            ListMagasin.Add(DateMagCaisse.no_magasin);

                        if (DateMagCaisse.date < DateMin)
                            DateMin = DateMagCaisse.date;
                        if (DateMagCaisse.date > DateMax)
                            DateMax = DateMagCaisse.date;

                        //initialiser cumul total
                        DateMagCaisse.date = DateTime.MaxValue;
                        DateMagCaisse.no_magasin = "16384";
                        DateMagCaisse.caisse = 0;
                    }


                    PageResult Page; //PageResult : resultat jour
                    DataLine_Detail Line_Details = null;
                    // Each case reads the remaining columns in its query's select order; one
                    // mismatch would shift every later read in that row.
                    switch (SqlDataResult.Query.UID)
                    {
                        case 9999:
                            // Only the first label for each key is kept; in cumulative mode that
                            // means one label for the whole page.
                            if (!Abaque.LibelleJournees.ContainsKey(DateMagCaisse))
                                Abaque.LibelleJournees.Add(DateMagCaisse, SqlDataResult.DataReader.GetString(indexR).Style());
                            break;
                        case 40:
                            // Creates an empty page when none exists yet, so keys with no other
                            // rows still have a page.
                            if (!Abaque.BrouillardDatas.ContainsKey(DateMagCaisse))
                                Abaque.BrouillardDatas.Add(DateMagCaisse, new PageResult(Culture, DateMagCaisse));
                            break;
                        #region Vendeurs

                        case 80:
                            // Arguments are evaluated left to right. ExtractObjects reads the
                            // vendor fields from column 3 before indexR += _nbDatasVendeur moves
                            // on to the ticket count. With two vendor fields, the count is read at
                            // column 5 and the five following values at columns 6 to 10.
                            Abaque.AddDetailsVendeur(Culture, DateMagCaisse,
                                DalvaFen.ProcedureFormatage.PVendeur(UserParams, null, ExtractObjects(SqlDataResult.DataReader, indexR, _nbDatasVendeur)),
                                SqlDataResult.DataReader.GetInt32(indexR += _nbDatasVendeur),
                                SqlDataResult.DataReader.GetInt32(++indexR),
                                SqlDataResult.DataReader.GetInt32(++indexR),
                                SqlDataResult.DataReader.GetDecimal(++indexR),
                                SqlDataResult.DataReader.GetDecimal(++indexR),
                                SqlDataResult.DataReader.GetDecimal(++indexR));
                            break;
                        #endregion Vendeurs
                        #region detailsbrouilard

                        case 20:
                            {
                                #region détails brouillard

                                // The ticket line number keys the detail line inside the page, so
                                // several article rows of one ticket reuse the same
                                // DataLine_Detail.
                                string KeyDetail = SqlDataResult.DataReader.GetString(indexR++);
                                if (Abaque.BrouillardDatas.ContainsKey(DateMagCaisse))
                                    Page = Abaque.BrouillardDatas[DateMagCaisse];
                                else
                                {
                                    Page = new PageResult(Culture, DateMagCaisse);
                                    Abaque.BrouillardDatas.Add(DateMagCaisse, Page);
                                }

                                if (Page.DetailsBrouillard.ContainsKey(KeyDetail))
                                    Line_Details = Page.DetailsBrouillard[KeyDetail];
                                if (Line_Details == null)
                                {
                                    Line_Details = new DataLine_Detail();
                                    Page.DetailsBrouillard.Add(KeyDetail, Line_Details);

                                    // n_debit is first read as a number without moving indexR,
                                    // then read again as a string for PCode, which moves past it.
                                    Line_Details.nCodeDebit = SqlDataResult.DataReader.GetInt64(indexR);
                                    Line_Details.CodeDebit = DalvaFen.ProcedureFormatage.PCode(UserParams, null,
                                        new object[] { SqlDataResult.DataReader.GetString(indexR++) }).Trim();

                                    Line_Details.CodeCaissier = SqlDataResult.DataReader.GetString(indexR++);
                                    // Without DetailsClient the member number and code are not
                                    // kept, but indexR still moves, so later columns stay aligned.
                                    if ((_BrouillardOptions & BrouillardOptions.DetailsClient) == BrouillardOptions.DetailsClient)
                                        Line_Details.NoClient = SqlDataResult.DataReader.GetString(indexR++);
                                    else
                                    {
                                        Line_Details.NoClient = null;
                                        indexR++;
                                    }
                                    // A missing member becomes an empty string and no label is
                                    // stored; otherwise the formatted member fields are stored
                                    // under the member number.
                                    if (Line_Details.NoClient == null)
                                        Line_Details.NoClient = "";
                                    else
                                        Abaque.StoreRef(Abaque.Clients, Line_Details.NoClient,
                                            DalvaFen.ProcedureFormatage.PMembre(UserParams, null,
                                            ExtractObjects(SqlDataResult.DataReader, indexR, _nbDatasClient)));
                                    indexR += _nbDatasClient;
                                    if ((_BrouillardOptions & BrouillardOptions.DetailsClient) == BrouillardOptions.DetailsClient)
                                        Line_Details.CodeClient = SqlDataResult.DataReader.GetString(indexR++);
                                    else
                                    {
                                        Line_Details.CodeClient = "";
                                        indexR++;
                                    }
                                    Line_Details.Motif = SqlDataResult.DataReader.GetString(indexR++);
                                    Line_Details.DebitAnnule = SqlDataResult.DataReader.GetBoolean(indexR++);
                                    Line_Details.Annulation = SqlDataResult.DataReader.GetBoolean(indexR++);
                                    Line_Details.Exterieur = SqlDataResult.DataReader.GetBoolean(indexR++);
                                }
                                else
                                    indexR += 8 + _nbDatasClient;

                                var Line_DetailArticle = new DataLine_DetailArticle();
                                Line_DetailArticle.code_vendeur = SqlDataResult.DataReader.GetString(indexR++);
                                Line_DetailArticle.code_barre = SqlDataResult.DataReader.GetString(indexR++).Trim();
                                Line_DetailArticle.retour_defectueux = SqlDataResult.DataReader.GetBoolean(indexR++);
                                Line_DetailArticle.no_critere = SqlDataResult.DataReader.GetString(indexR++);

                                // Model and sub-family labels are stored only when their key is
                                // not null, but their field lists are always skipped.
                                if (Line_DetailArticle.no_critere != null)
                                    Abaque.StoreRef(Abaque.Modeles, Line_DetailArticle.no_critere,
                                        DalvaFen.ProcedureFormatage.PModele(UserParams, null,
                                        ExtractObjects(SqlDataResult.DataReader, indexR, _nbDatasModele)));

                                indexR += _nbDatasModele;

                                Line_DetailArticle.no_rfs = SqlDataResult.DataReader.GetString(indexR++);
                                if (Line_DetailArticle.no_rfs != null)
                                    Abaque.StoreRef(Abaque.RFS, Line_DetailArticle.no_rfs,
                                            DalvaFen.ProcedureFormatage.PSousFamille(UserParams, null,
                                            ExtractObjects(SqlDataResult.DataReader, indexR, _nbDatasRFS)));
                                indexR += _nbDatasRFS;

                                Line_DetailArticle.taille = SqlDataResult.DataReader.GetString(indexR++).ToUpper();
                                Line_DetailArticle.quantity = SqlDataResult.DataReader.GetInt32(indexR++);
                                Line_DetailArticle.Brut = SqlDataResult.DataReader.GetDecimal(indexR++);
                                Line_DetailArticle.Solde = SqlDataResult.DataReader.GetDecimal(indexR++);
                                Line_DetailArticle.Remise = SqlDataResult.DataReader.GetDecimal(indexR++);
                                Line_DetailArticle.no_detail_article = SqlDataResult.DataReader.GetInt64(indexR++);

                                // Article entries with quantity 0, such as the empty detail of a
                                // ticket line without detvte, are not added. The ticket line
                                // itself stays on the page.
                                if (Line_DetailArticle.quantity != 0)
                                {
                                    Line_Details.DetailsArticle.Add(Line_DetailArticle);
                                }

                                #endregion détails brouillard
                                break;
                            }

                        case 21:
                            //détails reglement
                            #region Reglement aux détails

                            if (Abaque.BrouillardDatas.ContainsKey(DateMagCaisse))
                                Page = Abaque.BrouillardDatas[DateMagCaisse];
                            else
                            {
                                Page = new PageResult(Culture, DateMagCaisse);
                                Abaque.BrouillardDatas.Add(DateMagCaisse, Page);
                            }

                            // This key only finds a line stored by UID 20 rows. When none exists
                            // on this page the payment row is dropped, so these rows have to be
                            // read after the UID 20 rows.
                            string Key = SqlDataResult.DataReader.GetString(indexR++);
                            if (Page.DetailsBrouillard.ContainsKey(Key))
                                Line_Details = Page.DetailsBrouillard[Key];

                            if (Line_Details != null)
                            {
                                var r = new DataLine_DetailReg();
                                r.Regl = SqlDataResult.DataReader.GetString(indexR++).Style();
                                r.Flags = (DalvaFen.ComportementReglement)SqlDataResult.DataReader.GetInt32(indexR++);
                                r.Code = SqlDataResult.DataReader.GetString(indexR++);
                                r.Montant = SqlDataResult.DataReader.GetDecimal(indexR++);


                                // Payments that net to zero on a ticket line are not listed.
                                if (r.Montant != 0)
                                    Line_Details.DetailsReglements.Add(r);
                            }
                            #endregion Reglement aux détails
                            break;
                        #endregion detailsbrouilard
                        #region reglements

                        case 160: //read reglementjz bqv
                              
                            #region Doc Comptable
                            if (Abaque.BrouillardDatas.ContainsKey(DateMagCaisse))
                                Page = Abaque.BrouillardDatas[DateMagCaisse];
                            else
                            {
                                Page = new PageResult(Culture, DateMagCaisse);
                                Abaque.BrouillardDatas.Add(DateMagCaisse, Page);
                            }

                            // The payment number is kept as a raw object because it serves only as
                            // a key for GetDetail.
                            object noreg = SqlDataResult.DataReader.GetValue(indexR++);
                            bool remiseAveugle = SqlDataResult.DataReader.GetBoolean(indexR++);
                            var reglementFlags = (DalvaFen.ComportementReglement)SqlDataResult.DataReader.GetInt32(indexR++);

                            // Rows whose flags carry FlagMoneyBox are ignored entirely, along with
                            // their remaining columns.
                            if (((int)reglementFlags & FlagMoneyBox) != FlagMoneyBox)
                            {
                                if (UserParams.LocalComportement.RbRemise)
                                {
                                    DateTime DateDActivation = UserParams.LocalComportement.DateDActivation;
                                    // When RbRemise is on, cash drawer rows dated on or after the
                                    // activation date are left out. The break leaves the switch,
                                    // not the row loop, so reading goes on with the next row.
                                    if ((DateDActivation.Date <= dateLigne) &&
                                        (((int)reglementFlags & MaskCirculation) == CirculationCashDrawer))
                                    {
                                        break;
                                    }
                                }

                                // Looks up through GetDetail the accounting detail for this
                                // payment, blind-deposit state and flags; the row's count and sums
                                // are then added to it.
                                Detail_Comptable CurrentDetail = Page.DocumentComptable.GetDetail(noreg, remiseAveugle, reglementFlags);

                                if (((int)reglementFlags & MaskCirculation) != CirculationSortieBq)
                                    CurrentDetail.AddInOut(SqlDataResult.DataReader.GetInt32(indexR++), SqlDataResult.DataReader.GetDecimal(indexR++), SqlDataResult.DataReader.GetDecimal(indexR++));
                                else // remise en banque
                                {
                                    // For CirculationSortieBq the two sums swap places and change
                                    // sign. With the count at column k, entries get minus column
                                    // k+2 and exits get minus column k+1, so sums of +50 and -30
                                    // become entries of 30 and exits of -50. The last indexR++
                                    // leaves indexR past both sums, as in the other branch.
                                    CurrentDetail.AddInOut(SqlDataResult.DataReader.GetInt32(indexR++), -SqlDataResult.DataReader.GetDecimal(indexR + 1), -SqlDataResult.DataReader.GetDecimal(indexR++));
                                    indexR++;
                                }
                            }
                            #endregion "Doc Comptable"
                            break;
                        case 161: // RemiseAveugle d'un jeton de caisse
                            #region DocComptable

                            if (Abaque.BrouillardDatas.ContainsKey(DateMagCaisse))
                                Page = Abaque.BrouillardDatas[DateMagCaisse];
                            else
                            {
                                Page = new PageResult(Culture, DateMagCaisse);
                                Abaque.BrouillardDatas.Add(DateMagCaisse, Page);
                            }

                            object noreg2 = SqlDataResult.DataReader.GetValue(indexR++);
                            var reglementFlags2 = (DalvaFen.ComportementReglement)SqlDataResult.DataReader.GetInt32(indexR++);

                            // The blind deposit amount goes to the detail fetched with
                            // remiseAveugle set to true.
                            Page.DocumentComptable.GetDetail(noreg2, true, reglementFlags2).AddRemiseBq(SqlDataResult.DataReader.GetDecimal(indexR++));
                            #endregion "DocComptable"
                            
                            break;
                        #endregion reglements
                    }
                }

                // This runs once, after all rows of both 160 queries have been read. Each page's detail
                // under one mask is reduced by the quantity and entries of the detail under the
                // other mask, and its bank deposit is subtracted. Pages lacking either detail are
                // left unchanged. It must follow the full read, since partial totals would be
                // subtracted otherwise.
                if (SqlDataResult.Query.UID == 160 && ++nbLectures160 == 2) // Knock out
                {
                    // Keys looked up in each page's DocumentComptable through GetOrNull; a null
                    // result means the page has no such detail.
                    const long peudoMask = 98304L;
                    const long kodMask = 212992L;

                    foreach (var PageResult in Abaque.BrouillardDatas.Values)
                    {
                        Detail_Comptable detailRemiseBq = PageResult.DocumentComptable.GetOrNull(kodMask);
                        if (detailRemiseBq != null)
                        {
                            Detail_Comptable detailPseudoEsp = PageResult.DocumentComptable.GetOrNull(peudoMask);
                            if (detailPseudoEsp != null)
                            {
                                // ferme l'entrée
                                detailPseudoEsp.AddInOut(-detailRemiseBq.Qte, 0, detailRemiseBq.In);                              
                                // RemiseBq holds only the deposits added so far, through UID 161
                                // rows read before this point.
                                detailPseudoEsp.AddRemiseBq(-detailRemiseBq.RemiseBq);
                            }
                        }
                    }
                }
            };

            // Runs all queries, calling the delegate for each result set, before the filled data
            // set is returned.
            DirectReader.Execute(ctx.ProgressTraitment);
            #endregion

            return Set;
        }

        #endregion
    }
}

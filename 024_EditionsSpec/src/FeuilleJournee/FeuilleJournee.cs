/*
 * Builds a daily sales sheet from sale headers (entvte), debits (ligvte), sale details (detvte),
 * payments and cash-desk figures. ConstructReport sets the report options, the levels and the
 * columns, then returns five SQL queries, each tagged with an EnumDataType UID and each restricted
 * by the shared Filter when one is set. EasyReadDatas is then called once per query result and
 * dispatches on that UID. The detail rows go into the DataSet with a computed line nature. The
 * other results fill _JourneeExtraDatas (per-journée data keyed by entvte id) and _DescReglements
 * (payment types). level_GetLibelle labels the day levels from the per-journée data, and
 * GetReglementDesc exposes the payment types.
 */
using EditionsSpec.Utils;
using System;
using System.Collections.Generic;
using System.Text;
using Templates;
using Filters;
using InfosReaders;
using Filters.UI;
using VReport;
using VReport.ReportDatas;
using VReport.Configuration;
using RepGestionBase;
using RepGestionSQL;
using VReport.Constantes;
using TemplateObjet;
using VReport.Formaters;
using DalvaFen;
using Filters.Extractor.Filters;
using System.Globalization;
using Filters.Extractor;
using TemplateObjet.API;
using System.Linq;
using LoadResources;

namespace EditionsSpec.FeuilleJournee
{
    /// <summary>
    /// Feuille de journée
    /// </summary>
    public class FeuilleJournee : EasyVReport
    {
        /// <summary>
        /// When null, no WHERE clause is added to any query and no textual filters are shown.
        /// </summary>
        public FilterComponent Filter = null;

        internal FeuilleJourneeColumnsDescriber _ColumnsDescriber = new FeuilleJourneeColumnsDescriber();
        /// <summary>
        /// Keyed by the entvte id, which is the value in data column 0; it holds store, date, cash
        /// desk, debits and payments per journée.
        /// </summary>
        internal Dictionary<object, FeuilleJourneeJourneeData> _JourneeExtraDatas = new Dictionary<object, FeuilleJourneeJourneeData>();
        /// <summary>
        /// Keyed by the no_reglement value read from the payment-type query; it is refilled each
        /// time that result is read.
        /// </summary>
        internal Dictionary<object, ReglementDesc> _DescReglements = new Dictionary<object, ReglementDesc>();

        /// <summary>
        /// Loaded in ConstructReport and used by EasyReadDatas to resolve store numbers, so
        /// ConstructReport must run first.
        /// </summary>
        private InfosMagasins _Magasins;

        #region Constructeur
        public FeuilleJournee(ContexteMetier ctx)
            : base(ctx)
        {
            SetName(LoadPack.Translate("Feuille de journée"));
        }
        #endregion

        public override VReportFormater CreateDefaultFormater()
        {
            return new FeuilleJourneeFormater();
        }

        /// <summary>
        /// Donnée les infos sur un type de règlement
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public ReglementDesc GetReglementDesc(Object Id)
        {
            // Unknown ids give null rather than an exception, so callers must handle null.
            if (_DescReglements.ContainsKey(Id))
                return _DescReglements[Id];
            return null;
        }

        /// <summary>
        /// Requete de base utilisée pour le filtre
        /// </summary>
        /// <returns></returns>
        public static string GetQueryForFilter()
        {
            // Base FROM clause the filter is built against; the data queries below also alias
            // entvte as e.
            return "FROM entvte";
        }

        #region Datatable query
        /// <summary>
        /// Construit la requete sql pour construire le rapport
        /// </summary>
        /// <param name="BuildTraitment"></param>
        /// <param name="SqlPool"></param>
        /// <param name="RenderCulture"></param>
        /// <returns></returns>
        protected override SQLQuery[] ConstructReport(ProgressTraitment BuildTraitment, ISqlConnectionsPool SqlPool, CultureInfo RenderCulture)
        {
            // One slot per EnumDataType query. EasyReadDatas dispatches on these UIDs, not on the
            // array position.
            SQLQuery[] p_SQLQuery = new SQLQuery[5];

            // Active les stats
            Options |= ReportOptions.OPT_HASSTATS;

            // Permet la confusion [parent/fils année/mois/etc...] si même libellé
            Options |= ReportOptions.OPT_AVOIDENTITLABELCONFUSION;

            Options |= ReportOptions.OPT_GENERATEFOOTER;

            // on enleve la disponibilité sur les feuilles de journées
            Options &= ~ReportOptions.OPT_STOCKDATE;
            Options &= ~ReportOptions.OPT_TOTALS;
            Options &= ~ReportOptions.OPT_TOTALSLINECOLONLY;

            #region Construction du filtre

            // Adds the filter's human-readable description to the report header text.
            if (Filter != null)
                TextualShowedFilters.AddRange(Filter.GetTextualFilters(BuildTraitment, RenderCulture, false));

            int iCol = 0;

            // The first two levels both group on the journée. This one starts a new page per
            // journée, and the next one prints its total at the bottom. Both read the entvte id,
            // which is why the SELECT repeats e.no_entvte for columns 0 and 1.
            var pParameterInt = new LevelParameter(RenderCulture, iCol, "{DAY}", LoadPack.Translate("Journée"), "", "", ElementFieldType.Text);
            pParameterInt.GetLibelle += new VReport.Configuration.ElementParameter.GetLibelleHandler(level_GetLibelle);
            pParameterInt.BreakPage = true;
            pParameterInt.DataIndex = iCol++;
            LevelsDesc.Add(pParameterInt);

            pParameterInt = new LevelParameter(RenderCulture, iCol, "{DAY}", LoadPack.Translate("Journée"), "", "", ElementFieldType.Text);
            pParameterInt.GetLibelle += new VReport.Configuration.ElementParameter.GetLibelleHandler(level_GetLibelle);
            pParameterInt.PositionTotal = PositionTotal.BOTTOM;
            pParameterInt.DataIndex = iCol++;
            LevelsDesc.Add(pParameterInt);

            // Groups the detail lines of a journée by debit, with a total below each debit.
            pParameterInt = new LevelParameter(RenderCulture, iCol, "{VTE/DEB}", LoadPack.Translate("Débit"), "", "", ElementFieldType.Identif);
            pParameterInt.PositionTotal = PositionTotal.BOTTOM;
            pParameterInt.DataIndex = iCol++;
            LevelsDesc.Add(pParameterInt);

            // Innermost level: one entry per sale detail line.
            pParameterInt = new LevelParameter(RenderCulture, iCol, "{VTE/DET}", LoadPack.Translate("Détail vte."), "", "", ElementFieldType.Identif);
            pParameterInt.DataIndex = iCol++;
            LevelsDesc.Add(pParameterInt);

            _ColumnsDescriber.Vendeur = EasyCreateColumn(RenderCulture, "{6fb488cf-8689-493e-9576-d1826e110612}", "{519bf021-0f3b-41ea-902b-4ac3310ad7c3}");
            _ColumnsDescriber.Marque = EasyCreateColumn(RenderCulture, "{d5ec042c-e1fe-4d17-aa07-f356643aed6d}", "{d0285783-41e2-48af-b597-f87634facd44}");
            _ColumnsDescriber.RFS = EasyCreateColumn(RenderCulture, "{c89dca8f-b44e-46be-ac46-c83b59352965}", "{a4260d07-9418-4aa1-894c-3604a5bf440d}");
            _ColumnsDescriber.Critere = EasyCreateColumn(RenderCulture, "{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}", "{6ea3523a-52cc-419f-9640-221114d3fea5}");
            _ColumnsDescriber.Taille = EasyCreateColumn(RenderCulture, "{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}");
            _ColumnsDescriber.Taille.TextTransformation = TextTransformations.TT_FIRST2CHAR_UPDATE;
            // Quantity, prices, gap, nature, discount and payment are plain columns. AddToReport
            // later reassigns their DataIndex, so the index passed here is not the one used to
            // read rows.
            _ColumnsDescriber.Qte = new VReport.Configuration.ColumnParameter(RenderCulture, iCol++, "{QTY}", LoadPack.Translate("Qté."), "", "", ElementFieldType.Int32);
            _ColumnsDescriber.Qte.CreateNoFormulaColumns(_ColumnsDescriber.Qte.DataType, _ColumnsDescriber.Qte.Agregat);
            _ColumnsDescriber.PrixTheorique = new VReport.Configuration.ColumnParameter(RenderCulture, iCol++, "{PT}", LoadPack.Translate("PVThéo."), "", "", ElementFieldType.Decimal);
            _ColumnsDescriber.PrixTheorique.CreateNoFormulaColumns(_ColumnsDescriber.PrixTheorique.DataType, _ColumnsDescriber.PrixTheorique.Agregat);
            _ColumnsDescriber.PrixVente = new VReport.Configuration.ColumnParameter(RenderCulture, iCol++, "{PV}", LoadPack.Translate("PVTTC."), "", "", ElementFieldType.Decimal);
            _ColumnsDescriber.PrixVente.CreateNoFormulaColumns(_ColumnsDescriber.PrixVente.DataType, _ColumnsDescriber.PrixVente.Agregat);
            _ColumnsDescriber.Ecart = new VReport.Configuration.ColumnParameter(RenderCulture, iCol++, "{ECART}", LoadPack.Translate("Ecart"), "", "", ElementFieldType.Decimal);
            _ColumnsDescriber.Ecart.CreateNoFormulaColumns(_ColumnsDescriber.Ecart.DataType, _ColumnsDescriber.Ecart.Agregat);
            // AGR_NONE keeps the nature out of any aggregate. The raw SQL string in this slot is
            // replaced by a FeuilleJourneeTypeLigne value in EasyReadDatas.
            _ColumnsDescriber.NatureVente = new VReport.Configuration.ColumnParameter(RenderCulture, iCol++, "{NATURE}", LoadPack.Translate("Nature"), "", "", ElementFieldType.EnumInt32, VReportAgregatMode.AGR_NONE);
            _ColumnsDescriber.NatureVente.CreateNoFormulaColumns(_ColumnsDescriber.NatureVente.DataType, _ColumnsDescriber.NatureVente.Agregat);
            _ColumnsDescriber.NatureVente.EnumType = typeof(FeuilleJourneeTypeLigne);

            _ColumnsDescriber.RemiseCaisse = new VReport.Configuration.ColumnParameter(RenderCulture, iCol++, "{REM.C.}", LoadPack.Translate("Remise Caisse"), "", "", ElementFieldType.Decimal);
            _ColumnsDescriber.RemiseCaisse.CreateNoFormulaColumns(_ColumnsDescriber.RemiseCaisse.DataType, _ColumnsDescriber.RemiseCaisse.Agregat);
            _ColumnsDescriber.MontantReglement = new VReport.Configuration.ColumnParameter(RenderCulture, iCol++, "{REG}", LoadPack.Translate("Reglement"), "", "", ElementFieldType.Decimal);
            _ColumnsDescriber.MontantReglement.CreateNoFormulaColumns(_ColumnsDescriber.MontantReglement.DataType, _ColumnsDescriber.MontantReglement.Agregat);

            // Must run after every column above is created. It numbers the columns in its own
            // fixed order, and the SELECT list below must follow the four levels and then that
            // order, or values land in the wrong columns.
            _ColumnsDescriber.AddToReport(this);

            AutoSizeableColumn = 3;

            // requete des données
            StringBuilder sQuery = new StringBuilder();
            // Column order: four level keys (entvte twice, debit, detail), then vendeur, marque,
            // sous-famille, critère, taille, quantity, theoretical price, sale price, gap, nature,
            // discount and payment.
            sQuery.Append("SELECT ");
            sQuery.Append("e.no_entvte, ");
            sQuery.Append("e.no_entvte, ");
            sQuery.Append("l.n_debit, ");// 3
            sQuery.Append("d.no_detvte, ");
            sQuery.Append("d.no_vendeur, ");
            sQuery.Append("m.no_marque, ");
            sQuery.Append("d.no_sous_famille, ");
            sQuery.Append("c.no_critmod, ");
            sQuery.Append("a.no_libtaille, ");
            sQuery.Append("d.qt_vte, ");
            // The theoretical price is quantity times unit price. For example, 2 × 30 gives 60.
            sQuery.Append("(d.qt_vte * d.pv), ");
            sQuery.Append("d.pvt, ");
            // The gap is always positive. With qty 2, pv 30 and pvt 50 it is |60 − 50| = 10.
            sQuery.Append("ABS(d.qt_vte * d.pv - d.pvt), "); // 13
            // Packs status, defect flag and quarantine into one text such as "status,true,0",
            // using PostgreSQL casts. EasyReadDatas splits it on commas.
            sQuery.Append("CONCAT(d.statutvte::varchar, ','::varchar, CONCAT((SELECT CASE WHEN d.defectueux THEN 'true' ELSE 'false' END)::varchar, ','::varchar, d.quarantaine::varchar)), "); // 14
            sQuery.Append("d.remise, ");
            // Constant zero fills the payment column of each detail row.
            sQuery.Append("0 ");
            sQuery.Append("FROM entvte AS e ");
            sQuery.Append("LEFT JOIN ligvte AS l ON (e.no_entvte = l.no_entvte) ");
            // Only non-quarantined details are joined. A debit with none still yields a row with
            // NULL detail fields.
            sQuery.Append("LEFT JOIN detvte AS d ON (l.no_ligvte = d.no_ligvte and d.quarantaine = 0) ");
            sQuery.Append("LEFT JOIN critmod AS c ON (c.no_critmod = d.no_critmod) ");
            sQuery.Append("LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) ");
            sQuery.Append("LEFT JOIN article AS a ON (a.no_article = d.no_article) ");
            if (Filter != null)
            {
                // Set on the shared Filter before the first FilterQuery call. The same object is
                // reused for the queries below.
                Filter.IncludeQuarantineDatas = QuarantineState.QS_QUARANTINE;
                
                // FilterQuery is given this query's text without a WHERE clause, and SQLFilter is
                // read right after, so the call is repeated for each query.
                Filter.FilterQuery(sQuery.ToString());
                if (Filter.SQLFilter != "")
                {
                    sQuery.Append(" WHERE ");
                    sQuery.Append(Filter.SQLFilter);
                }
            }
            p_SQLQuery[0] = new SQLQuery((int)EnumDataType.QT_DATA, sQuery.ToString());


            // infos supplémentaires sur les debits
            sQuery = new StringBuilder();
            // One row per debit. MAX(d.heure) gives the time of its latest detail. COALESCE turns
            // a missing label or name into an empty string before GetString reads it.
            sQuery.Append("SELECT l.no_entvte, l.n_debit, COALESCE(l.libelle, ''), m.no_membre, COALESCE(m.nom, ''), COALESCE(m.prenom, ''), MAX(d.heure), l.annulation, l.no_ligvteann is not null, l.exterieur ");
            sQuery.Append("FROM ligvte AS l LEFT JOIN detvte AS d ON (d.no_ligvte = l.no_ligvte and d.quarantaine = 0) LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) LEFT JOIN carte AS c ON (c.no_carte = l.no_carte) LEFT JOIN membre AS m ON (m.no_membre = c.no_membre) ");
            if (Filter != null)
            {
                Filter.FilterQuery(sQuery.ToString());
                if (Filter.SQLFilter != "")
                {
                    sQuery.Append(" WHERE ");
                    sQuery.Append(Filter.SQLFilter);
                }
            }
            // GROUP BY must follow the optional WHERE, so it is appended after the filter.
            sQuery.Append(" GROUP BY l.no_entvte, l.n_debit, l.libelle, m.no_membre, m.nom, m.prenom, l.annulation, l.no_ligvteann is not null, l.exterieur ");
            p_SQLQuery[1] = new SQLQuery((int)EnumDataType.QT_LIGNE, sQuery.ToString());


            // infos supplémentaires sur les règlements des debits
            sQuery = new StringBuilder();
            // Payment rows of each debit: entvte id, debit number, payment type and amount. Debits
            // with no payment give NULL payment fields through the LEFT JOIN.
            sQuery.Append("SELECT l.no_entvte, l.n_debit, m.no_reglement, rg ");
            sQuery.Append("FROM ligvte AS l LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) LEFT JOIN modreg AS m ON (l.no_ligvte = m.no_ligvte and m.quarantaine = 0) ");
            if (Filter != null)
            {
                Filter.FilterQuery(sQuery.ToString());
                if (Filter.SQLFilter != "")
                {
                    sQuery.Append(" WHERE ");
                    sQuery.Append(Filter.SQLFilter);
                }
            }
            p_SQLQuery[2] = new SQLQuery((int)EnumDataType.QT_REGLEMENT, sQuery.ToString());


            // descriptions des types de règlement
            p_SQLQuery[3] = new SQLQuery((int)EnumDataType.QT_TYPE_REGLEMENT, "SELECT no_reglement, libellecourt, flag, type_reg FROM reglement");

            // Store list used to resolve e.no_magasin when the cash-desk figures are read.
            _Magasins = InfosMagasin.CreateFromBase(BuildTraitment, SqlPool);

            // fonds de caisse et remises en banque des journées
            sQuery = new StringBuilder();
            // Per sale header, the sums of cash float and cash banked from gestioncaisse rows in
            // the store's currency. Headers with no such rows still appear through the LEFT JOIN.
            sQuery.Append("SELECT e.no_entvte, e.date_vte, e.no_magasin, e.caisse, SUM(gc.fondcaisse), SUM(gc.remiseespece) ");
            sQuery.Append("FROM entvte AS e LEFT JOIN magasin AS m ON (m.no_magasin = e.no_magasin) LEFT JOIN gestioncaisse AS gc ON (gc.no_entvte = e.no_entvte AND gc.no_monnaies = m.no_monnaies) ");
            if (Filter != null)
            {
                Filter.FilterQuery(sQuery.ToString());
                if (Filter.SQLFilter != "")
                {
                    sQuery.Append(" WHERE ");
                    sQuery.Append(Filter.SQLFilter);
                }
            }
            // Grouping on the header columns gives one row per entvte.
            sQuery.Append(" GROUP BY e.no_entvte, e.date_vte, e.no_magasin, e.caisse");
            p_SQLQuery[4] = new SQLQuery((int)EnumDataType.QT_FONDCAISSE, sQuery.ToString());

            return p_SQLQuery;
        }
        /// <summary>
        /// Label for both journée levels. It stays empty when the journée has no extra data or no
        /// store was resolved. Order is set to the same text, so journées sort by the label.
        /// </summary>
        private void level_GetLibelle(ElementParameter Source, object Data, ref ElementParameter.ElementLib Libelle)
        {
            Libelle = new ElementParameter.ElementLib("", "");
            if (_JourneeExtraDatas.ContainsKey(Data))
            {
                FeuilleJourneeJourneeData jd = _JourneeExtraDatas[Data];
                // Store code left-padded to three digits, then date, then a three-digit cash desk.
                // Code "7" and desk 2 give "007/<date>/002".
                if (jd.Magasin != null)
                    Libelle.Libelle = jd.Magasin.CodeMagasin.PadLeft(3, '0') + "/" + StringSQL.FormatSQLDate(jd.Date) + "/" + string.Format("{0:000}", jd.NoCaisse);
            }
            Libelle.Order = Libelle.Libelle;
        }

        /// <summary>
        /// Récupère les données SQL classé par DataType.
        /// </summary>
        /// <param name="Reader"></param>
        /// <param name="DataSet"></param>
        /// <param name="SqlDataResult"></param>
        protected override void EasyReadDatas(SQLDirectReader Reader, DataSet DataSet, SQLReaderResult SqlDataResult)
        {
            // One buffer sized to what the DataSet expects, refilled on each read.
            object[] row = new object[DataSet.NbDataWaited];

            if (SqlDataResult.Query.UID == (int)EnumDataType.QT_DATA)
            {
                // Cleared only here, so the entries made by the debit and payment results only
                // persist if those results are read after this one.
                _JourneeExtraDatas.Clear();

                while (SqlDataResult.DataReader.Read())
                {
                    // Lets a cancelled build stop between rows.
                    Reader.CancelCheck();

                    SqlDataResult.DataReader.GetValues(row);


                    Boolean defectueux = false, quarantaine = false;
                    if (row[_ColumnsDescriber.NatureVente.DataIndex] != DBNull.Value && row[_ColumnsDescriber.NatureVente.DataIndex] != null)
                    {
                        string[] statDatas = Convert.ToString(row[_ColumnsDescriber.NatureVente.DataIndex]).Split(new char[] { ',' });
                        // A NULL detail gives a comma-only CONCAT with an empty status, counted as a normal sale.
                        // Any other value with no comma counts as a normal sale.
                        if (statDatas.Length <= 1 || statDatas[0].Trim() == "")
                            row[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Normale;
                        else
                        {
                            // Parts are status, defect flag ("true"/"false") and quarantine
                            // integer, in that order.
                            Int16 statutVte = Convert.ToInt16(statDatas[0].Trim());
                            defectueux = Convert.ToBoolean(statDatas[1].Trim());
                            quarantaine = Convert.ToInt16(statDatas[2].Trim()) != 0;

                            // A negative quantity marks a return whatever the status. Other
                            // quantities map the sale status through the switch.
                            if (row[_ColumnsDescriber.Qte.DataIndex] != DBNull.Value && row[_ColumnsDescriber.Qte.DataIndex] != null && Convert.ToInt32(row[_ColumnsDescriber.Qte.DataIndex]) < 0)
                                row[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Retour;
                            else
                                switch ((StatutVte)statutVte)
                                {
                                    case StatutVte.AV_NORMALE:
                                        row[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Normale;
                                        break;
                                    case StatutVte.AV_SOLDEDEFINITIF:
                                        row[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Solde;
                                        break;
                                    case StatutVte.AV_PROMOTION:
                                        row[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Promotion;
                                        break;
                                    case StatutVte.AV_REMISEACPTEE:
                                        row[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Remise;
                                        break;
                                }
                        }
                    }
                    else
                    {
                        row[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Normale;
                    }

                    // Overrides, highest first: quarantined → Annule, then defective with negative
                    // quantity → Defectueux, then zero sale price → Gratuit. For example, qty −1
                    // with "…,true,0" is first set to Retour, then replaced by Defectueux.
                    if (quarantaine)
                    {
                        row[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Annule;
                    }
                    else if (defectueux && Convert.ToInt32(row[_ColumnsDescriber.Qte.DataIndex]) < 0)
                    {
                        row[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Defectueux;
                    }
                    else if (row[_ColumnsDescriber.PrixVente.DataIndex] != DBNull.Value && row[_ColumnsDescriber.PrixVente.DataIndex] != null && Convert.ToDecimal(row[_ColumnsDescriber.PrixVente.DataIndex]) == 0M)
                    {
                        row[_ColumnsDescriber.NatureVente.DataIndex] = FeuilleJourneeTypeLigne.Gratuit;
                    }

                    // Charge les informations de la ligne dans la structure DataSet
                    DataSet.AddData(row);

                    // Creates the journée entry on its first detail row, then feeds every row to
                    // it.
                    if (!_JourneeExtraDatas.ContainsKey(row[0]))
                        _JourneeExtraDatas.Add(row[0], new FeuilleJourneeJourneeData());
                    _JourneeExtraDatas[row[0]].AddDebitLine(_ColumnsDescriber, row);
                }
            }
            else if (SqlDataResult.Query.UID == (int)EnumDataType.QT_LIGNE)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    // Debit rows for journées with no detail rows are skipped.
                    object entvteId = SqlDataResult.DataReader.GetValue(0);
                    if (!_JourneeExtraDatas.ContainsKey(entvteId))
                        continue;
                    FeuilleJourneeJourneeData jd = _JourneeExtraDatas[entvteId];
                    object noDebit = SqlDataResult.DataReader.GetValue(1);
                    // Within a journée, debits are keyed by their n_debit value.
                    if (!jd.Debits.ContainsKey(noDebit))
                        jd.Debits.Add(noDebit, new FeuilleJourneeDebitData());
                    FeuilleJourneeDebitData dd = jd.Debits[noDebit];

                    // Génération du numéro de debit
                    long iNoDebit = Convert.ToInt64(noDebit);
                    // Low 14 bits, then the remaining high bits in six digits. Debit 81923 (5 ×
                    // 16384 + 3) gives "3-000005".
                    dd.NoDebit = String.Format("{0}-{1:000000}", (iNoDebit & 16383), (iNoDebit >> 14));
                    dd.Libelle = SqlDataResult.DataReader.GetString(2);
                    object membreId = SqlDataResult.DataReader.GetString(3);
                    if (membreId != null)
                    {
                        // First name through StylePrenom, then the upper-cased last name, trimmed
                        // so a missing first name leaves no leading space.
                        dd.ClientNomPrenom = (SqlDataResult.DataReader.GetString(5).StylePrenom() + " " + SqlDataResult.DataReader.GetString(4).ToUpper()).Trim();
                        // Each member is recorded once per journée, however many debits they have.
                        if (!jd.ClientsAvecAchat.ContainsKey(membreId))
                            jd.ClientsAvecAchat.Add(membreId, true);
                    }
                    if (SqlDataResult.DataReader.GetString(6) != null)
                        dd.HeureDebit = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(6)).ToShortTimeString();
                    // Column 7 is l.annulation, column 8 is whether l.no_ligvteann is set, and
                    // column 9 is l.exterieur.
                    dd.DebitAnnule = SqlDataResult.DataReader.GetBoolean(7);
                    dd.Annulation = SqlDataResult.DataReader.GetBoolean(8);
                    dd.Exterieur = SqlDataResult.DataReader.GetBoolean(9);
                }
            }
            else if (SqlDataResult.Query.UID == (int)EnumDataType.QT_REGLEMENT)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    object entvteId = SqlDataResult.DataReader.GetValue(0);
                    if (_JourneeExtraDatas.ContainsKey(entvteId))
                        _JourneeExtraDatas[entvteId].AddReglement(SqlDataResult.DataReader.GetValue(1), SqlDataResult.DataReader.GetValue(2), SqlDataResult.DataReader.GetDecimal(3));
                }
            }
            else if (SqlDataResult.Query.UID == (int)EnumDataType.QT_TYPE_REGLEMENT)
            {
                // Refilled from scratch on each read. A duplicate id keeps its first description.
                _DescReglements.Clear();
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();

                    object regId = SqlDataResult.DataReader.GetValue(0);
                    if (!_DescReglements.ContainsKey(regId))
                    {
                        // Code is type_reg upper-cased; Libelle is that code plus the styled short
                        // label; flag is cast to ComportementReglement.
                        _DescReglements.Add(regId, new ReglementDesc(Convert.ToString(regId),
                            SqlDataResult.DataReader.GetString(3).ToUpper(),
                            SqlDataResult.DataReader.GetString(3).ToUpper() + " " + FormatString.Style(SqlDataResult.DataReader.GetString(1)),
                            (ComportementReglement)SqlDataResult.DataReader.GetInt32(2)));
                    }
                }
            }
            else if (SqlDataResult.Query.UID == (int)EnumDataType.QT_FONDCAISSE)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    object entvteId = SqlDataResult.DataReader.GetValue(0);
                    // Unlike the debit and payment results, this one creates a missing journée, so
                    // journées with no sale line still get a date and store.
                    if (!_JourneeExtraDatas.ContainsKey(entvteId))
                        _JourneeExtraDatas.Add(entvteId, new FeuilleJourneeJourneeData());

                    FeuilleJourneeJourneeData jd = _JourneeExtraDatas[entvteId];
                    jd.Date = SqlDataResult.DataReader.GetDateTime(1);
                    // Resolves the store from the list loaded in ConstructReport.
                    jd.Magasin = _Magasins.GetByNo(SqlDataResult.DataReader.GetString(2));
                    jd.NoCaisse = SqlDataResult.DataReader.GetInt32(3);
                    jd.FondCaisseInitial = SqlDataResult.DataReader.GetDecimal(4);
                    jd.RemiseEnBanqueEspece = SqlDataResult.DataReader.GetDecimal(5);
                }
            }
        }
        #endregion
        #endregion


        #region Structures de donnés internes a l'edition

        /// <summary>
        /// Payment type description: id as text, code, display label and behaviour.
        /// </summary>
        public class ReglementDesc
        {
            public string Id = "";
            public string Code = "";
            public string Libelle = "";
            public ComportementReglement Comportement;

            public ReglementDesc(string Id, string Code, string Libelle, ComportementReglement Comportement)
            {
                this.Id = Id;
                this.Code = Code;
                this.Libelle = Libelle;
                this.Comportement = Comportement;
            }
        }
        #endregion
    }
}

/*
 * Builds a per-client balance report with one row per client: an opening balance, the period's
 * debits and credits, and a closing balance. The constructor reads the user's XML filter once to
 * fix the period bounds, which then label the title and column headers and bound the queries.
 * OnBuild sets the export options and calls ConstructReport to describe one level and four
 * columns. It then fills one DataSet through GetSoldes (amounts before the period plus each
 * member's starting account) and GetDebitsAndCreditsPeriode (movements selected by the user
 * filter), both writing into the same member keys.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DalvaFen;
using RepGestionBase;
using TemplateObjet;
using VReport;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Formaters;
using VReport.ReportDatas;
using RepGestionSQL;
using InfosReaders;
using Filters.Extractor;
using LoadResources;

namespace EditionsSpec.BalanceClients
{
    /// <summary>
    /// Rapport de balance des clients
    /// </summary>
    public class BalanceClients : VReport.VReport
    {
        #region Private variables
        /// <summary>
        /// Les arguments
        /// </summary>
        private readonly BalanceClientsArgs _Args;

        /// <summary>
        /// Date du début de période
        /// </summary>
        private readonly DateTime _DateDeb;

        /// <summary>
        /// Date de fin de période
        /// </summary>
        private readonly DateTime _DateFin;

        /// <summary>
        /// Reglements de retour
        /// </summary>
        private readonly string[] _OpComptablesRetour = new string[]
        {
            "rc", "ra", "rr", "rp"
        };

        /// <summary>
        /// Reglements d'émission
        /// </summary>
        private readonly string[] _OpComptablesEmm = new string[]
        {
            "ec", "ea", "er", "era", "ep", "epa"
        };

        /// <summary>
        /// Les règlements pour la colonne des débits
        /// </summary>
        private readonly string[] _OpComptablesDebit = new string[]
        {
            "ec", "ra", "rr", "rp"
        };

        /// <summary>
        /// Les règlements pour la colonne des crédits
        /// </summary>
        private readonly string[] _OpComptablesCredit = new string[]
        {
            "rc", "ea", "er", "era", "ep", "epa"
        };
        #endregion

        #region Constructors
        /// <summary>
        /// Constructeur standard
        /// </summary>
        /// <param name="ctx">Le contexte métier</param>
        /// <param name="args">Les arguments</param>
        public BalanceClients(ContexteMetier ctx, BalanceClientsArgs args) : base(ctx)
        {
            _Args = args;
            // This filter is only read for its date criteria. SafeFilter and FilterQuery are
            // applied before XMLFilter is assigned, in the same order the data queries use.
            var fullfilter = new Filters.UserFilterComponent(ctx.Pool, UserParams, UserParams.XmlFilter);
            BalanceClients.SafeFilter(fullfilter);
            fullfilter.FilterQuery("FROM modreg LEFT JOIN ligvte USING(no_ligvte) LEFT JOIN entvte USING(no_entvte)");
            fullfilter.XMLFilter = _Args.Filter;
            // Without a usable date criterion, the period runs from a fixed early start to the
            // moment of construction. The bounds are frozen here and reused by the title, the
            // column headers and the SQL.
            _DateDeb = new DateTime(1990, 1, 1);
            _DateFin = DateTime.Now;
            bool dateFound = false;
            // A Date.Mouvement criterion takes precedence, and dateFound stops the Date.Vte branch
            // from overriding it. A criterion whose mode is None counts as absent. With only a
            // Date.Vte criterion set, the first branch is skipped and Date.Vte supplies both
            // bounds. Each entry is cast to DateFilter, so these keys must map to date criteria.
            if (fullfilter.RAWFilter.TryGetValue("Date.Mouvement", out Filter filter))
            {
                var datefilter = (DateFilter)filter;
                if (datefilter.Date.Mode != Filters.Extractor.FilterDateData.None)
                {
                    _DateDeb = datefilter.Date.CalculDateDebut();
                    _DateFin = datefilter.Date.CalculDateFin();
                    dateFound = true;
                }
            }
            if (!dateFound && fullfilter.RAWFilter.TryGetValue("Date.Vte", out filter))
            {
                var ventefilter = (DateFilter)filter;
                if (ventefilter.Date.Mode != Filters.Extractor.FilterDateData.None)
                {
                    _DateDeb = ventefilter.Date.CalculDateDebut();
                    _DateFin = ventefilter.Date.CalculDateFin();
                }
            }
        }
        #endregion


        #region Private methods
        /// <summary>
        /// Construction du tableau
        /// </summary>
        /// <param name="LoadTraitment">Le traitement de fond</param>
        /// <param name="Culture">La culture</param>
        private void ConstructReport(ProgressTraitment LoadTraitment, System.Globalization.CultureInfo Culture)
        {
            // Rebuilds the layout from scratch. The three descriptor lists are cleared first so
            // repeated calls don't stack levels or columns. Idx and IndexCol give the level order
            // 0 and the columns the orders 0 to 3.
            int Idx = 0;
            int IndexCol = 0;
            LevelParameter Level = null;
            ColumnParameter Column = null;

            ColumnsDesc.Clear();
            LevelsDesc.Clear();
            DetailsDesc.Clear();

            SetName(Culture, this.ToString(Culture));
            Description[Culture] = this.ToString(Culture);
            RefTitle[Culture] = LoadPack.Translate(Culture, "Client");

            // Client
            Level = new LevelParameter();
            Level.Order = Idx++;
            Level.Type = ElementFieldType.LibRequest;
            Level.Title[Culture] = LoadPack.Translate(Culture, "Client");
            Level.Name[Culture] = LoadPack.Translate(Culture, "Client");
            Level.LibRequest = _Args.ClientsLib;
            Level.ProvideTotal = true;
            Level.Visible = true;
            Level.StyleOnCondition.TextColor = System.Drawing.Color.Crimson;

            // ParSoldeCrediteur sorts on the closing-balance column ascending and ParSoldeDebiteur
            // descending, each with an empty secondary key. ParNom leaves SortDescription unset.
            // Any other value, such as an integer outside the enum read from XML, throws
            // NotSupportedException.
            switch (_Args.Sort)
            {
                case BalanceClientsSorts.ParSoldeCrediteur:
                    Level.SortDescription = new DataSetSorter(new[] { new DataSetSorter.Descriptor("{SOLDE_FINAL}", ReportSortOrder.Ascending), new DataSetSorter.Descriptor("", ReportSortOrder.Ascending)});
                    break;
                case BalanceClientsSorts.ParSoldeDebiteur:
                    Level.SortDescription = new DataSetSorter(new[] { new DataSetSorter.Descriptor("{SOLDE_FINAL}", ReportSortOrder.Descending), new DataSetSorter.Descriptor("", ReportSortOrder.Ascending)});
                    break;
                case BalanceClientsSorts.ParNom:
                    break;
                default:
                    throw new NotSupportedException();
            }

            // With AvecCouleur the style condition is active for clients whose {SOLDE_FINAL} is
            // below 0. Per the column legend, those are debit balances, where the client owes
            // money.
            if ((_Args.Options & BalanceClientsOptions.AvecCouleur) != 0)
            {
                Level.StyleCondition.IsActive = true;
                Level.StyleCondition.Operand1 = "{SOLDE_FINAL}";
                Level.StyleCondition.Operand2 = "0";
                Level.StyleCondition.Operator = ConditionOperator.Less;
            }

            // Both exclusion flags share one show condition comparing {SOLDE_FINAL} with 0: both
            // flags give Less, ExclureSoldeCrediteur alone gives LessOrEqual, and ExclureSoldeNul
            // alone gives NotEqual. A closing balance of 0 passes LessOrEqual but fails Less and
            // NotEqual. The BalanceClientsArgs defaults set ExclureSoldeNul, so NotEqual applies
            // unless the options change.
            if ((_Args.Options & (BalanceClientsOptions.ExclureSoldeNul | BalanceClientsOptions.ExclureSoldeCrediteur)) != 0)
            {
                Level.ShowCondition.IsActive = true;
                Level.ShowCondition.Operand1 = "{SOLDE_FINAL}";
                Level.ShowCondition.Operand2 = "0";
                if ((_Args.Options & (BalanceClientsOptions.ExclureSoldeNul | BalanceClientsOptions.ExclureSoldeCrediteur)) == (BalanceClientsOptions.ExclureSoldeNul | BalanceClientsOptions.ExclureSoldeCrediteur))
                {
                    Level.ShowCondition.Operator = ConditionOperator.Less;
                }
                else if ((_Args.Options & BalanceClientsOptions.ExclureSoldeCrediteur) == BalanceClientsOptions.ExclureSoldeCrediteur)
                {
                    Level.ShowCondition.Operator = ConditionOperator.LessOrEqual;
                }
                else if ((_Args.Options & BalanceClientsOptions.ExclureSoldeNul) == BalanceClientsOptions.ExclureSoldeNul)
                {
                    Level.ShowCondition.Operator = ConditionOperator.NotEqual;
                }
            }

            LevelsDesc.Add(Level);

            // Solde début
            Column = new ColumnParameter();
            // Column 0 holds the balance before _DateDeb. Both balance columns set DataAreDiff and
            // hide zeros unless SoldeAvecZero is set. The four values passed to AddData follow
            // this column order.
            Column.CreateNoFormulaColumns(ElementFieldType.BigFloat, VReportAgregatMode.Pagride);
            Column.Order = IndexCol++;
            Column.Type = ElementFieldType.BigFloat;
            Column.Title[Culture] = LoadPack.StringLangFormat(Culture, "Solde au {0}", _DateDeb.ToString("d", Culture));
            Column.Name[Culture] = LoadPack.StringLangFormat(Culture, "Solde au {0}", _DateDeb.ToString("d", Culture));
            Column.Legend[Culture] = LoadPack.Translate(Culture, "un montant positif indique un solde créditeur, i.e., vous devez de l'argent au client.");
            Column.Visible = true;
            Column.ClearZeros = ((_Args.Options & BalanceClientsOptions.SoldeAvecZero) == 0);
            Column.DataAreDiff = true;
            ColumnsDesc.Add(Column);

            // Débits
            Column = new ColumnParameter();
            // Columns 1 and 2 receive the debit-list and negated credit-list totals from
            // GetDebitsAndCreditsPeriode. GetSoldes passes null for both.
            Column.CreateNoFormulaColumns(ElementFieldType.BigFloat, VReportAgregatMode.Pagride);
            Column.Order = IndexCol++;
            Column.Type = ElementFieldType.BigFloat;
            Column.Title[Culture] = LoadPack.Translate(Culture, "Débits");
            Column.Name[Culture] = LoadPack.Translate(Culture, "Débits");
            Column.Visible = true;
            ColumnsDesc.Add(Column);

            // Credits
            Column = new ColumnParameter();
            Column.CreateNoFormulaColumns(ElementFieldType.BigFloat, VReportAgregatMode.Pagride);
            Column.Order = IndexCol++;
            Column.Type = ElementFieldType.BigFloat;
            Column.Title[Culture] = LoadPack.Translate(Culture, "Crédits");
            Column.Name[Culture] = LoadPack.Translate(Culture, "Crédits");
            Column.Visible = true;
            ColumnsDesc.Add(Column);

            // Solde fin
            Column = new ColumnParameter();
            Column.CreateNoFormulaColumns(ElementFieldType.BigFloat, VReportAgregatMode.Pagride);
            // The UID {SOLDE_FINAL} is the name that the level's sort descriptors, style condition
            // and show condition refer to. Renaming it requires changing those strings too.
            Column.UID = "{SOLDE_FINAL}";
            Column.Order = IndexCol++;
            Column.Type = ElementFieldType.BigFloat;
            Column.Title[Culture] = LoadPack.StringLangFormat(Culture, "Solde au {0}", _DateFin.ToString("d", Culture));
            Column.Name[Culture] = LoadPack.StringLangFormat(Culture, "Solde au {0}", _DateFin.ToString("d", Culture));
            Column.Legend[Culture] = LoadPack.Translate(Culture, "un montant positif indique un solde créditeur, i.e., vous devez de l'argent au client.");
            Column.Visible = true;
            Column.ClearZeros = ((_Args.Options & BalanceClientsOptions.SoldeAvecZero) == 0);
            Column.DataAreDiff = true;
            ColumnsDesc.Add(Column);
        }

        /// <summary>
        /// Adds, per member, the debit and credit totals and the movement of the closing balance.
        /// Rows are limited to the return and emission type lists and to uncancelled sale lines,
        /// then narrowed by the user filter. The method also fixes the dataset's currency label.
        /// </summary>
        private void GetDebitsAndCreditsPeriode(ProgressTraitment LoadTraitment, ISqlConnectionsPool SqlPool, DataSet dataSet)
        {
            var sql = new StringBuilder();
            sql.Append("SELECT ca.no_membre, SUM(");
            // The first SUM gives 0 for a return type. An emission type contributes its amount
            // only when all of these hold: it has expired by _DateFin (its validity date, or sale
            // date plus five years when absent) or its bon is quarantined; its n_retour is a
            // non-null 0; and no matching return exists. Other types would count their full
            // amount, but the WHERE clause here excludes them.
            sql.Append($"CASE WHEN r.type_reg IN ({StringSQL.GenerationINCote(_OpComptablesRetour)}) THEN 0 ELSE (");
            sql.Append($"CASE WHEN r.type_reg IN ({StringSQL.GenerationINCote(_OpComptablesEmm)}) THEN (");
            sql.Append($"CASE WHEN (COALESCE(b.date_validite, e.date_vte + interval '5 year' ) < '{StringSQL.FormatSQLDate(_DateFin)}' or  COALESCE(b.quarantaine, 0) = 1) and (COALESCE(b.n_retour, 0) = 0 and b.n_retour is not null");
            sql.Append(" AND ");
            sql.Append("( ");
            sql.Append("SELECT count(*) FROM modreg as m2 LEFT JOIN reglement as r2 USING(no_reglement) LEFT JOIN ligvte AS l2 USING(no_ligvte) ");
            // 'r' || substring(r.type_reg, 2) replaces the first letter with r, so ec becomes rc.
            // The match also requires m2.rg = -c.rg on an uncancelled line of the same card
            // without a bon, so an emission of 50 is offset only by a return row of -50.
            sql.Append("WHERE l2.annulation = false and m2.no_bon is null and r2.type_reg = 'r' || substring(r.type_reg, 2) and m2.rg = -c.rg and l2.no_carte = l.no_carte ");
            sql.Append(") = 0 ");
            sql.Append(") THEN c.rg ELSE 0 END) ");
            sql.Append("ELSE c.rg END) ");
            sql.Append("END) ");
            // After the first SUM come SUM(c.rg), the credit-list sum and the debit-list sum, read
            // as columns 1 to 4. The debit and credit arrays hold the same ten codes as the return
            // and emission arrays, except that ec sits with debits and rc with credits.
            sql.Append($", SUM(c.rg), SUM(CASE WHEN r.type_reg IN ({StringSQL.GenerationINCote(_OpComptablesCredit)}) THEN c.rg ELSE 0 END), SUM(CASE WHEN r.type_reg IN ({StringSQL.GenerationINCote(_OpComptablesDebit)}) THEN c.rg ELSE 0 END) FROM membre AS me " +
                       " LEFT JOIN carte AS ca USING(no_membre) LEFT JOIN ligvte AS l USING(no_carte) LEFT JOIN modreg AS c USING(no_ligvte) LEFT JOIN reglement as r USING(no_reglement) " +
                       " LEFT JOIN entvte as e USING(no_entvte) LEFT JOIN familleclient AS f USING(no_familleclient) FULL JOIN bon as b USING(no_modreg) WHERE (COALESCE(c.quarantaine, 0) = 0)");
            sql.Append($" AND (r.type_reg IN ({StringSQL.GenerationINCote(_OpComptablesRetour)}, {StringSQL.GenerationINCote(_OpComptablesEmm)}))");

            var filter = new Filters.UserFilterComponent(SqlPool, UserParams, UserParams.XmlFilter);
            BalanceClients.SafeFilter(filter);
            // FilterQuery receives the query text built so far, before the cancellation clause,
            // SQLFilter and GROUP BY are appended. The generated SQLFilter is joined with AND only
            // when it is not empty.
            filter.FilterQuery(sql.ToString());
            filter.XMLFilter = _Args.Filter;
            filter.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.Combobox;
            sql.Append(" AND l.annulation = false ");
            if (filter.SQLFilter != "")
            {
                sql.Append(" AND ");
                sql.Append(filter.SQLFilter);
            }

            sql.Append(" GROUP BY ca.no_membre");

            // The currency label comes from the shops selected by the filter. More than one
            // currency throws ArgumentException before the data query runs, and none leaves an
            // empty label.
            var magasin = InfosMagasin.CreateFromBase(LoadTraitment, SqlPool);
            var monnaies = magasin.GetSelectedMonnaies(filter);
            if (monnaies.Length > 1)
            {
                throw new ArgumentException(LoadPack.Translate("La balance ne peut pas être demandée pour des magasins aux monnaies différentes !"));
            }
            if (monnaies.Length > 0)
            {
                dataSet.SetLibelleMonnaie(monnaies[0].Nom);
            }
            else
            {
                dataSet.SetLibelleMonnaie("");
            }

            var reader = new SQLDirectReader(SqlPool, sql.ToString());
            reader.ContextData = dataSet;
            // The handler runs inside Execute and reads every grouped row. The closing movement is
            // credit minus debit, that is the first SUM minus SUM(c.rg). An unexpired emission of
            // 50 gives 0 - 50 = -50, and the same emission, once expired with no matching return,
            // gives 50 - 50 = 0. A return row of 20 gives 0 - 20 = -20.
            reader.DatasTraitment += (Reader, SqlDataResult) =>
            {
                while (SqlDataResult.DataReader.Read())
                {
                    var membreId = SqlDataResult.DataReader.GetValue(0);
                    var credit = SqlDataResult.DataReader.GetDecimal(1);
                    var debit = SqlDataResult.DataReader.GetDecimal(2);
                    var credit2 = SqlDataResult.DataReader.GetDecimal(3);
                    var debit2 = SqlDataResult.DataReader.GetDecimal(4);
                    dataSet.AddData(membreId, null, debit2, -credit2, credit - debit);
                }
            };
            reader.Execute(LoadTraitment);
        }

        /// <summary>
        /// Computes each member's balance before the period: the net amounts of sales dated before
        /// _DateDeb plus the negated starting account. Both are merged in dicinfo, and each total
        /// is written to the opening and closing columns.
        /// </summary>
        private void GetSoldes(ProgressTraitment LoadTraitment, ISqlConnectionsPool SqlPool, DataSet dataSet)
        {
            var sql = new StringBuilder();
            // Uses the same first-SUM logic as the period query, with SUM(c.rg) subtracted
            // directly in SQL, so each row is already a net figure. The expiry test compares with
            // _DateFin, as in the period query. Types outside both lists give rg - rg = 0.
            sql.Append($"SELECT ca.no_membre, SUM(");
            sql.Append($"CASE WHEN r.type_reg IN ({StringSQL.GenerationINCote(_OpComptablesRetour)}) THEN 0 ELSE (");
            sql.Append($"CASE WHEN r.type_reg IN ({StringSQL.GenerationINCote(_OpComptablesEmm)}) THEN (");
            sql.Append($"CASE WHEN (COALESCE(b.date_validite, e.date_vte + interval '5 year' ) < '{StringSQL.FormatSQLDate(_DateFin)}' or  COALESCE(b.quarantaine, 0) = 1) and (COALESCE(b.n_retour, 0) = 0 and b.n_retour is not null");
            sql.Append(" AND ");
            sql.Append("( ");
            sql.Append("SELECT count(*) FROM modreg as m2 LEFT JOIN reglement as r2 USING(no_reglement) LEFT JOIN ligvte AS l2 USING(no_ligvte) ");
            sql.Append("WHERE l2.annulation = false and m2.no_bon is null and r2.type_reg = 'r' || substring(r.type_reg, 2) and m2.rg = -c.rg and l2.no_carte = l.no_carte ");
            sql.Append(") = 0 ");
            sql.Append(") THEN c.rg ELSE 0 END) ");
            sql.Append("ELSE c.rg END) ");
            sql.Append("END) ");
            sql.Append("- SUM(c.rg) FROM membre AS me LEFT JOIN familleclient AS f USING(no_familleclient) " +
                       "LEFT JOIN carte AS ca USING(no_membre) LEFT JOIN ligvte AS l USING(no_carte) LEFT JOIN modreg AS c USING(no_ligvte) LEFT JOIN reglement as r USING(no_reglement) " +
                       " LEFT JOIN entvte as e USING(no_entvte) FULL JOIN bon as b USING(no_modreg) WHERE (COALESCE(c.quarantaine, 0) = 0)");
            // Only sales dated strictly before _DateDeb count toward the opening balance.
            sql.Append($" AND (e.date_vte < '{StringSQL.FormatSQLDate(_DateDeb)}')");

            var filter = new Filters.UserFilterComponent(SqlPool, UserParams, UserParams.XmlFilter);
            BalanceClients.SafeFilter(filter);
            // Removing Date.Mouvement and Date.Vte keeps the user's period criteria from narrowing
            // this query, whose only date bound is the one added above.
            filter.AddImpossibleExtraction(new[] { "Date.Mouvement" });
            filter.AddImpossibleExtraction(new[] { "Date.Vte" });
            filter.FilterQuery(sql.ToString());
            filter.XMLFilter = _Args.Filter;
            filter.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.Combobox;
            sql.Append(" AND l.annulation = false ");
            if (filter.SQLFilter != "")
            {
                sql.Append(" AND ");
                sql.Append(filter.SQLFilter);
            }

            sql.Append($" GROUP BY ca.no_membre");

            // dicinfo merges the sales balance and the starting account per member. Add sees each
            // member once, because the query groups by member.
            var dicinfo = new Dictionary<long, decimal>();
            var readersolde = new SQLDirectReader(SqlPool, sql.ToString());
            readersolde.DatasTraitment += (Reader, SqlDataResult) =>
            {
                 while (SqlDataResult.DataReader.Read())
                 {
                     var membreId = SqlDataResult.DataReader.GetInt64(0);
                     var somme = SqlDataResult.DataReader.GetDecimal(1);
                     dicinfo.Add(membreId, somme);
                 }
             };
            readersolde.Execute(LoadTraitment);

            #region compte départ

            sql = new StringBuilder();
            // A starting account counts only while its date plus five years is not before
            // _DateFin; a null date falls back to an early default. For example, an amount of 40
            // recorded six years before _DateFin gives 0, while one recorded two years before
            // gives -40. DISTINCT removes the duplicates that the carte join creates for members
            // with several cards.
            sql.Append($"SELECT distinct me.no_membre, -CASE WHEN (COALESCE(me.datecomptedepart, '1900-01-01'::date) + interval '5 year') < '{StringSQL.FormatSQLDate(_DateFin)}' THEN 0 ELSE COALESCE(me.comptedepart, 0) END  ");
            sql.Append(" FROM membre AS me LEFT JOIN familleclient AS f USING(no_familleclient) LEFT JOIN carte AS ca USING(no_membre) ");
            // The same filter object is reused with the new FROM text. Its SQLFilter opens the
            // WHERE clause because this query has no other condition.
            filter.FilterQuery(sql.ToString());
            if (filter.SQLFilter != "")
            {
                sql.Append(" WHERE ");
                sql.Append(filter.SQLFilter);
            }

            var readercomptedepart = new SQLDirectReader(SqlPool, sql.ToString());
            readercomptedepart.DatasTraitment += (Reader, SqlDataResult) =>
            {
                while (SqlDataResult.DataReader.Read())
                {
                    var membreId = SqlDataResult.DataReader.GetInt64(0);
                    var somme = SqlDataResult.DataReader.GetDecimal(1);
                    // A member with only a starting account is inserted; otherwise the amount is
                    // added to the sales balance. For example, 120 from sales and -40 give 80.
                    if (!dicinfo.ContainsKey(membreId))
                    {
                        dicinfo.Add(membreId, somme);
                    }
                    else
                    {
                        dicinfo[membreId] += somme;
                    }
                }
            };
            readercomptedepart.Execute(LoadTraitment);

            #endregion

            // Each merged total fills both the opening column and the closing column. The closing
            // column also receives the period movement from GetDebitsAndCreditsPeriode.
            foreach (var item in dicinfo)
            {
                dataSet.AddData(item.Key, item.Value, null, null, item.Value);
            }
        }

        #endregion

        #region Public methods


        /// <summary>
        /// Méthode appelée lors de la création du traitement de fond
        /// </summary>
        /// <param name="TraitmentToUpdate">Le traitement à personnaliser</param>
        public override void OnCreateTraitment(ProgressTraitment TraitmentToUpdate)
        {
            // OnBuild addresses the two steps added here by index 0 and 1, so their order must
            // stay in sync with it.
            TraitmentToUpdate.Title = ToString();

            TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Chargement des données"), LoadPack.Translate("Téléchargement des informations et construction de la balance..."), false));
            TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Mise en forme des données"), LoadPack.Translate("Les données collectées sont triées et mises en forme pour vous être présentées"), false));
        }


        /// <summary>
        /// Méthode appelée lors de la création du rapport
        /// </summary>
        /// <param name="ctx">le status du traitement de fond</param>
        /// <param name="RenderCulture">Culture utilisée pour le rendu</param>
        /// <returns>le dataset généré par le rapport</returns>
        protected override DataSet OnBuild(ContexteMetier ctx, System.Globalization.CultureInfo RenderCulture)
        {
            // Step 0 covers layout and data loading, and step 1 the final formatting.
            // CurrentNbMade advances after each stage.
            ctx.ProgressTraitment.Stats.ChangeToStep(0, 3);

            // Options générales rapport
            Options &= ~ReportOptions.GenerateExcell;
            // Direct Excel, PDF and HTML generation is turned off, while Excel, CSV and HTML
            // plugin compatibility is turned on. Clearing DisableAntiOrphaningCore leaves the
            // anti-orphaning core enabled.
            Options |= ReportOptions.Plugin_Excell_Compatible;

            Options &= ~ReportOptions.GeneratePDFDoc;

            Options |= ReportOptions.Plugin_CSV_Compatible;

            Options &= ~ReportOptions.GenerateHTML;
            Options |= ReportOptions.Plugin_HTML_Compatible;

            Options &= ~ReportOptions.DisableAntiOrphaningCore;

            ctx.ProgressTraitment.Stats.CurrentNbMade++;

            // ConstructReport runs before the DataSet is created from this report, so the level
            // and the four columns exist when data is added.
            ConstructReport(ctx.ProgressTraitment, RenderCulture);

            DataSet rawDatas = new DataSet(ctx, this, RenderCulture);

            ctx.ProgressTraitment.Stats.CurrentNbMade++;

            // GetSoldes runs first. GetDebitsAndCreditsPeriode then adds period values to the same
            // members and sets the currency label, throwing when the filter spans several
            // currencies.
            GetSoldes(ctx.ProgressTraitment, ctx.Pool, rawDatas);
            GetDebitsAndCreditsPeriode(ctx.ProgressTraitment, ctx.Pool, rawDatas);

            ctx.ProgressTraitment.Stats.ChangeToStep(1, 2);

            ctx.ProgressTraitment.Stats.CurrentNbMade++;

            return rawDatas;
        }

        /// <summary>
        /// Création du formatteur par défaut
        /// </summary>
        /// <returns>le formatteur de rapport</returns>
        public override VReportFormater CreateDefaultFormater()
        {
            return (base.CreateDefaultFormater());
        }


        /// <summary>
        /// Obtention de l'identifiant du rapport
        /// </summary>
        /// <returns>string avec le nom court du rapport</returns>
        public override  string ToString()
        {
            return ToString(LoadPack.CurrentCulture);
        }


        /// <summary>
        /// Obtention de l'identifiant du rapport
        /// </summary>
        /// <param name="culture">la culture utilisée pour le texte</param>
        /// <returns>string avec le nom court du rapport</returns>
        public string ToString(System.Globalization.CultureInfo culture)
        {
            // The title embeds the period bounds fixed in the constructor, formatted as short
            // dates in the given culture. ConstructReport uses it for the report name and
            // description, and OnCreateTraitment for the progress title.
            return LoadPack.StringLangFormat(culture, "Balance clients du {0} au {1}", _DateDeb.ToString("d", culture), _DateFin.ToString("d", culture));
        }

        /// <summary>
        /// Certaines informations ne doivent être extraites que sur certains contextes
        /// Cette méthode retire du filtre fourni les paramètres interdits
        /// </summary>
        /// <param name="filter">filtre utilisateur</param>
        public static void SafeFilter(Filters.FilterComponent filter)
        {
            // Called on every filter this report creates, before FilterQuery. It drops the Caisse,
            // Reglements, Date.ModDif and Magasin criteria from extraction.
            filter.AddImpossibleExtraction(new[] { "Caisse", "Reglements", "Date.ModDif", "Magasin" });
        }
        #endregion
    }
}

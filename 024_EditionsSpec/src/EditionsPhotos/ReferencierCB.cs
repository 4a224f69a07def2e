/*
 * Builds a grouped barcode report for product photo editions, with one SQL query over product,
 * size, theme, markdown and barcode tables, grouped first by one level and then by a second.
 * ConstructReport sets the report options, creates the two grouping levels and the columns held by
 * a shared column describer, and then writes the SQL text. The formatter gets that same describer
 * instance, so it sees the columns that ConstructReport assigns. Markdown prices come from a
 * nested SQL CASE built by two recursive helpers, or from a fixed promotion number when one is
 * given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Text;
using LoadResources;
using TemplateObjet;
using RepGestionBase;
using RepGestionSQL;
using VReport.Presenters;
using VReport.Constantes;
using VReport.Percentor;
using VReport.Formaters;
using VReport.Visuals;
using VReport.Configuration;
using VReport.CustomActions;
using Filters;
using EditionsSpec.Utils;
using DalvaFen;

namespace EditionsSpec.EditionsPhotos
{
    public class ReferencierCB : EasyVReport
    {
        /// <summary>
        /// Its string form, lowercased, is appended to "a.pv" to choose which per-article sale
        /// price column feeds the PV column.
        /// </summary>
        public Tarification Tarification;
        /// <summary>
        /// When set to a non-zero integer, the markdown price comes from this promotion, not from
        /// the date-based lookup.
        /// </summary>
        public string SpecificPromoNo;

        public EditionsPhotosPresentations OptionPresentation;
        /// <summary>
        /// ConstructReport sets this to false for good when the user lacks rights on the PA column,
        /// so later builds also leave purchase prices out.
        /// </summary>
        public bool OptionPA = true;
        public bool OptionPV = true;
        public bool OptionPVSolde = true;
        /// <summary>
        /// Markdown tier read by the promotion-number branch only; values outside 1 to 6 are
        /// replaced by 1.
        /// </summary>
        public int SpecificPromoDemarque = 1;
        /// <summary>
        /// Set once when the object is built, so it holds that moment and not the time the report
        /// runs.
        /// </summary>
        public DateTime SpecificPromoDate = DateTime.Now;

        /// <summary>
        /// Optional; when null the query has no WHERE clause and no filter text is shown.
        /// </summary>
        public FilterComponent Filter;

        EditionsPhotosColumnsDescriber _ColumnsDescriber = new EditionsPhotosColumnsDescriber();

        public ReferencierCB(ContexteMetier ctx)
            :base(ctx)
        {
            SetName(LoadPack.Translate("Référencier Codes barres"));
        }

        public override VReport.Formaters.VReportFormater CreateDefaultFormater()
        {
            // Passes the describer instance that ConstructReport fills, so the formatter reads the
            // columns created there.
            return new ReferencierCBFormater(_ColumnsDescriber, OptionPresentation);
        }

        /// <summary>
        /// Returns SQL for the start date of markdown tier demarque, falling back through nearby
        /// tiers while a date is NULL; sens is -1 or +1 and moves demarque toward 1 or past 6,
        /// which ends the recursion. Example: (3,-1) gives CASE sm.date3 NULL THEN (CASE sm.date2
        /// NULL THEN sm.date1 ELSE sm.date2) ELSE sm.date3.
        /// </summary>
        string _DateForDemarque(
            int demarque,
            int sens)
        {
            if (demarque < 2)
            {
                return "sm.date1";
            }
            else if(demarque > 6)
            {
                return "sm.date_fin";
            }

            return string.Format("(CASE WHEN (sm.date{0} IS NULL) THEN {1} ELSE sm.date{0} END)", demarque, _DateForDemarque(demarque + sens, sens));
        }

        /// <summary>
        /// Builds nested CASE expressions that return ps.pvsN for the first tier N from demarque up
        /// to 6 whose window holds the date, and SQL null when none does. The window starts at tier
        /// N's date, falling back to earlier tiers, and ends before tier N+1's date, falling back
        /// to later tiers and finally sm.date_fin.
        /// </summary>
        string _SoldeDatePrix(
            int demarque,
            DateTime date)
        {
            if (demarque > 6)
            {
                // Past tier 6 there is no price column, so the innermost ELSE yields SQL null.
                return "null";
            }

            return string.Format(
                "(CASE WHEN ('{0}'::DATE >= {2} AND '{0}'::DATE < {3} AND pe.quarantaine = 0 AND sm.quarantaine = 0) THEN ps.pvs{1} ELSE ",
                DalvaFen.StringSQL.FormatSQLDate(date),
                demarque,
                _DateForDemarque(demarque, -1),
                _DateForDemarque(demarque + 1, 1)) + _SoldeDatePrix(demarque + 1, date) + " END)";
        }

        protected override SQLQuery[] ConstructReport(
            ProgressTraitment BuildTraitment,
            ISqlConnectionsPool SqlPool,
            CultureInfo RenderCulture)
        {
            SetName(LoadPack.Translate("Référencier Codes barres"));
            // Turns off column headers, multiple formats and the document header, and turns on
            // grouping, before any level or column is created.
            Options &= ~VReport.Constantes.ReportOptions.ShowColumnHeaders;
            Options |= VReport.Constantes.ReportOptions.Group;
            Options &= ~VReport.Constantes.ReportOptions.MultiFormats;
            Options &= ~VReport.Constantes.ReportOptions.ShowDocumentHeader;

            if (Filter != null)
            {
                // Adds the filter's readable text to the report so the printed output shows which
                // filters were used.
                TextualShowedFilters.AddRange(Filter.GetTextualFilters(BuildTraitment, RenderCulture, false));
            }

            // Requete SQL
            var SelectClause = new StringBuilder();
            var MainQuery = new StringBuilder();

            // Each level gets the next data index: 0 for the outer level, 1 for the inner one.
            var LevelDataIndex = 0;

            var LevelA = EasyCreateLevel(RenderCulture, "{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}", "");
            LevelA.DataIndex = (LevelDataIndex++);
            LevelsDesc.Add(LevelA);

            var LevelB = EasyCreateLevel(RenderCulture, "{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "");
            LevelB.DataIndex = (LevelDataIndex++);
            LevelsDesc.Add(LevelB);

            _ColumnsDescriber.RFS = EasyCreateColumn(RenderCulture, "{c89dca8f-b44e-46be-ac46-c83b59352965}", "{6a587953-0832-40a8-bf1f-cd2d1f952d24}");

            _ColumnsDescriber.Collection = EasyCreateColumn(RenderCulture, "{a28ab520-f3c7-4cfe-9e05-06479a77083e}", "{5916878b-5593-41d1-9cf5-589133281133}", VReport.Constantes.VReportAgregatMode.Concat);

            _ColumnsDescriber.Marque = EasyCreateColumn(RenderCulture, "{d5ec042c-e1fe-4d17-aa07-f356643aed6d}", "{d0285783-41e2-48af-b597-f87634facd44}");

            _ColumnsDescriber.Saison = EasyCreateColumn(RenderCulture, "{f0855dea-2e44-484b-a5c3-ac14d38603bd}", "{723d69dd-1ff7-4ec7-a94a-137c2f585647}", VReport.Constantes.VReportAgregatMode.Concat);

            _ColumnsDescriber.Categorie1 = EasyCreateColumn(RenderCulture, "{c0c10f6e-1cfb-4841-943b-f1aee1d58d55}", "{9e798faf-48c1-4c51-aa79-facd63a094b7}");
            
            _ColumnsDescriber.Categorie2 = EasyCreateColumn(RenderCulture, "{5c7af48a-3dde-4d10-8252-51a26c4c062a}", "{d8db105a-9127-4644-b9f1-95cb375a98c4}");

            _ColumnsDescriber.Categorie3 = EasyCreateColumn(RenderCulture, "{fce0c47e-1cfb-4f11-a7d8-d7d0c4240a74}", "{56e1caae-d2b7-4565-8b41-92b6e85d85c6}");

            _ColumnsDescriber.Categorie4 = EasyCreateColumn(RenderCulture, "{73495368-4b9f-4765-85ef-7f14b39b47e9}", "{c8e55bb2-9de4-4597-bafa-61c377887193}");

            _ColumnsDescriber.Criteres = EasyCreateColumn(RenderCulture, "{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}", "{80963c1c-55ca-4ea0-afb9-40e8de8be9c4}", VReportAgregatMode.Concat);

            _ColumnsDescriber.CodeModele = EasyCreateColumn(RenderCulture, "{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}", "{709f9489-2387-488f-a89c-db3968fb867b}");

            _ColumnsDescriber.LibelleModele = EasyCreateColumn(RenderCulture, "{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}", "{839b52a3-f601-4232-8675-25fe31f89590}");

            _ColumnsDescriber.Themes = EasyCreateColumn(RenderCulture, "{2e880bfa-cf3d-41f4-aa75-33b51dd5dfb3}", "{bc43cc34-1842-4a8f-a5e9-7c955c48c186}", VReportAgregatMode.Concat);

            _ColumnsDescriber.Photo = EasyCreateColumn(RenderCulture, "{f1636086-1128-41be-8211-2c614b4ac796}", (string)null);

            _ColumnsDescriber.PA = EasyCreateColumn(
                RenderCulture,
                "{1dec8db2-a658-4d51-ab9f-78f51f4cec13}",
                VReport.Constantes.VReportAgregatMode.Min);

            _ColumnsDescriber.PV = EasyCreateColumn(
                RenderCulture,
                "{9b4351b5-cd33-4393-8609-673e84c6427e}",
                VReport.Constantes.VReportAgregatMode.Min);

            _ColumnsDescriber.PVS = EasyCreateColumn(
                RenderCulture,
                "{10ad265d-db62-4938-b0b3-607010c43b9c}",
                VReport.Constantes.VReportAgregatMode.Min);

            _ColumnsDescriber.Taille = EasyCreateColumn(RenderCulture, "{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}", VReportAgregatMode.None);
            _ColumnsDescriber.Taille.TextTransformation = TextTransformations.UpperCase;
            _ColumnsDescriber.EAN13 = EasyCreateColumn(RenderCulture, "{b58fc05d-5cce-4f40-9fa2-76524aaec39c}", VReportAgregatMode.Distinct);

            // Registers every describer column with this report; the describer fields must be
            // assigned first.
            _ColumnsDescriber.AddToReport(this);

            // Outer groups are sorted by model code and inner groups by EAN13, both ascending.
            LevelA.SortDescription = new DataSetSorter(
                new DataSetSorter.Descriptor[]
                {
                    new DataSetSorter.Descriptor(_ColumnsDescriber.CodeModele.UID, ReportSortOrder.Asc)
                });
            LevelB.SortDescription = new DataSetSorter(
                new DataSetSorter.Descriptor[]
                {
                    new DataSetSorter.Descriptor(_ColumnsDescriber.EAN13.UID, ReportSortOrder.Asc)
                });

            // Fifteen non-aggregated expressions; the same builder is appended again after GROUP
            // BY, so grouping always matches this list.
            SelectClause.Append("c.no_critmod,");
            SelectClause.Append("a.no_libtaille,");
            SelectClause.Append("m.no_sous_famille,");
            SelectClause.Append("c.no_collection,");
            SelectClause.Append("m.no_marque,");
            SelectClause.Append("c.no_saison,");
            SelectClause.Append("m.no_categorie1,");
            SelectClause.Append("m.no_categorie2,");
            SelectClause.Append("m.no_categorie3,");
            SelectClause.Append("m.no_categorie4,");
            SelectClause.Append("c.no_critmod,");
            SelectClause.Append("c.no_modele,");
            SelectClause.Append("c.no_modele,");
            SelectClause.Append("mt.no_theme,");
            SelectClause.Append("c.no_sequencephoto");

            // Query
            MainQuery.Append("SELECT ");
            MainQuery.Append(SelectClause);

            // PA
            if (!HaveRightsFor(_ColumnsDescriber.PA.UID))
            {
                // Changes the public option itself, so a caller's request for PA is overridden
                // when rights are missing.
                OptionPA = false;
            }
            if (OptionPA)
            {
                MainQuery.Append(",MIN(a.pamp)");
            }
            else
            {
                // A constant 0 keeps the column in place, so later columns do not shift when a
                // price is turned off.
                MainQuery.Append(",0");
            }

            // PV
            if (OptionPV)
            {
                // A per-article price of 0 counts as unset and falls back to a.pva; MIN keeps the
                // lowest across the grouped rows.
                MainQuery.AppendFormat(",MIN(CASE WHEN {0} = 0 THEN a.pva ELSE {0} END)", "a.pv" + Tarification.ToString().ToLower());
            }
            else
            {
                MainQuery.Append(",0");
            }

            // PVSolde
            if (OptionPVSolde)
            {
                var Demarque = SpecificPromoDemarque;
                if(Demarque < 1 || Demarque > 6)
                {
                    // Example: a value of 0 or 7 becomes tier 1, so only ps.pvs1 through ps.pvs6
                    // are ever named.
                    Demarque = 1;
                }

                long PromoNo;
                MainQuery.Append(",MIN(");
                // A null, empty or "0" string, or one that is not an integer, uses the date-based
                // lookup; parsing uses the invariant culture so the result does not depend on the
                // user's locale.
                if (SpecificPromoNo != null && SpecificPromoNo != "" && SpecificPromoNo != "0"
                    && long.TryParse(SpecificPromoNo, NumberStyles.Integer, CultureInfo.InvariantCulture, out PromoNo))
                {
                    MainQuery.AppendFormat(CultureInfo.InvariantCulture, "CASE WHEN (pe.no_soldeentete = {0}) THEN ps.pvs{1} ELSE null END", PromoNo, Demarque);
                } else {
                    // Starts at tier 1 so every tier from 1 to 6 is checked against
                    // SpecificPromoDate.
                    MainQuery.Append(_SoldeDatePrix(1, SpecificPromoDate));
                }
                MainQuery.Append(")");
            }
            else
            {
                MainQuery.Append(",0");
            }
            
            // Other selects
            MainQuery.Append(",");
            MainQuery.Append("MIN(a.no_libtaille),");
            // MAX over type-0 codes gives one barcode value per group even when a size has several
            // codes.
            MainQuery.Append("MAX(co.code)");
            MainQuery.Append(" ");

            // From
            MainQuery.Append("FROM critmod AS c ");
            MainQuery.Append("LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) ");
            MainQuery.Append("LEFT JOIN article AS a ON (a.no_critmod = c.no_critmod) ");
            MainQuery.Append("LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) ");
            MainQuery.Append("LEFT JOIN thememodele AS mt ON (mt.no_modele = m.no_modele) ");
            // The markdown joins keep only rows whose quarantaine is 0, and they are LEFT joins,
            // so articles without a markdown still appear with a null price.
            MainQuery.Append("LEFT JOIN soldeprix AS ps ON (ps.no_article = a.no_article AND ps.quarantaine = 0) ");
            MainQuery.Append("LEFT JOIN soldemagasin AS sm ON (sm.no_soldemagasin = ps.no_soldemagasin AND sm.quarantaine = 0) ");
            MainQuery.Append("LEFT JOIN soldeentete AS pe ON (pe.no_soldeentete = sm.no_soldeentete AND pe.quarantaine = 0) ");
            MainQuery.Append("LEFT JOIN critcode cc ON (cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            MainQuery.Append("LEFT JOIN code co ON (co.type = 0 AND co.no_code = cc.no_code) ");

            if (Filter != null)
            {
                // Gets the query text built so far, before any WHERE is added; its SQLFilter, when
                // not empty, becomes the whole WHERE condition.
                Filter.FilterQuery(MainQuery.ToString());

                if (Filter.SQLFilter != "")
                {
                    MainQuery.Append("WHERE ");
                    MainQuery.Append(Filter.SQLFilter);
                }

            }

            // Group by
            MainQuery.Append(" GROUP BY ");
            MainQuery.Append(SelectClause);

            // Returns a single query with index 0; the report reads its data from this one result
            // set.
            return new[] {
                new SQLQuery(0, MainQuery.ToString())
            };
        }
    }
}

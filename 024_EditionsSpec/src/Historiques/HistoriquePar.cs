/*
 * Builds a month-by-month history report that compares a window of NbMonths months, ending on the
 * last day of DateRef's month, with the same window one year earlier. ConstructReport sets the
 * options and builds one SQL query covering both windows. It also declares three grouping levels
 * and one column per month, and fills _MonthMap. EasyReadDatas reads rows sorted by the chosen
 * reference and accumulates each row into a per-reference HistoCalculs, split by year. Whenever
 * the reference changes, GenerateDataSet turns the accumulators into fixed rows of monthly values,
 * running totals, ratios and year-over-year variations.
 */
using EditionsSpec.EditionsPhotos;
using EditionsSpec.Utils;
using Filters;
using LoadResources;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using TemplateObjet;
using TemplateObjet.API;
using VReport;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Formaters;

namespace EditionsSpec.Historiques
{
    public class HistoriquePar : EasyVReport
    {
        /// <summary>Liens SQL en ligne : une option que ce moteur de rapports n'a pas.</summary>
        const ReportOptions SQLInlineLinks = 0;

        public FilterComponent Filter;
        /// <summary>
        /// Number of month columns. Each accumulator array is sized from it, and ConstructReport
        /// creates exactly this many columns.
        /// </summary>
        public int NbMonths = 12;
        public HistoriqueParChoix ChoixRef = HistoriqueParChoix.RFS;

        /// <summary>
        /// Defaults to the last day of the current month: first of the month, plus one month, minus
        /// one day.
        /// </summary>
        private System.DateTime _DateRef = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, 1).AddMonths(1).AddDays(-1);
        public System.DateTime DateRef
        {
            get { return _DateRef; }
            // Any date is normalised to the last day of its month. A mid-February value becomes
            // the 28th or 29th of February, so the SQL windows always end on a month's last day.
            set { _DateRef = new System.DateTime(value.Year, value.Month, 1).AddMonths(1).AddDays(-1); }
        }

        /// <summary>
        /// Indexed by calendar month minus one; holds the report column of that month, or -1 when
        /// the month is outside the window. It is only filled in ConstructReport, so reading data
        /// before that maps every month to column 0.
        /// </summary>
        protected readonly int[] _MonthMap = new int[12];

        #region Constructeurs

        /// <summary>
        /// Defaults to the current date, the RFS reference and a twelve-month window.
        /// </summary>
        public HistoriquePar(ContexteMetier ctx) : this(ctx, System.DateTime.Now, HistoriqueParChoix.RFS, 12) { }
        public HistoriquePar(ContexteMetier ctx, System.DateTime DateReferente, HistoriqueParChoix ReferencePage, int NbMonths)
            : base(ctx)
        {
            SetName(LoadPack.Translate("Historiques généraux"));

            this.NbMonths = NbMonths;
            this.ChoixRef = ReferencePage;
            // Goes through the DateRef setter, so the given date is moved to the end of its month.
            this.DateRef = DateReferente;
        }

        #endregion

        public override string ToString()
        {
            return LoadPack.Translate("Planche contact");
        }

        public override VReportFormater CreateDefaultFormater()
        {
            return new HistoriqueParFormater();
        }

        #region Calcul

        #region Definitions

        public enum HistoParts
        {
            [Description("Ventes")]
            Ventes = 0,
            [Description("Livraisons")]
            Livraisons = 1,
            [Description("Stock")]
            Stock = 2,
            [Description("Rentabilité")]
            Rentabilite = 3,
        }

        /// <summary>
        /// The numeric value of each line is written into the third cell of a data row and handed
        /// back to the GetLibelle handler of the details level. Bit 0 set (odd values such as 401
        /// or 1203) makes HistoCalculParDate emit running totals instead of monthly values.
        /// </summary>
        public enum HistoLignes
        {
            [Description("Quantité totale")]
            VentesQteTotale = 200,
            [Description("Cumul")]
            VentesQteTotaleCumul = 401,
            [Description("Quantité soldée")]
            VentesQteSoldes = 600,
            [Description("Cumul")]
            VentesQteSoldesCumul = 801,
            [Description("CA Net TTC")]
            VentesCANet = 1002,
            [Description("Cumul")]
            VentesCANetCumul = 1203,

            [Description("Quantité totale A-1")]
            VentesQteTotaleA1 = 1400,
            [Description("%var. Qté. totale A-1")]
            VentesVarQteTotaleA1 = 1604,
            [Description("Cumul")]
            VentesVarQteTotaleA1Cumul = 1805,
            [Description("%var. CA Net A-1")]
            VentesVarCATotaleA1 = 2004,
            [Description("Cumul")]
            VentesVarCATotaleA1Cumul = 2205,

            [Description("Quantité")]
            LivQte = 2400,
            [Description("Cumul")]
            LivQteCumul = 2601,
            [Description("PAHT")]
            LivPA = 2802,
            [Description("Cumul")]
            LivPACumul = 3003,
            [Description("PVTTC")]
            LivPV = 3202,
            [Description("Cumul")]
            LivPVCumul = 3403,
            [Description("%var. Qté.")]
            LivVarA1Qte = 3604,
            [Description("Cumul")]
            LivVarA1QteCumul = 3805,

            [Description("Quantité")]
            StockQte = 4000,
            [Description("PAHT")]
            StockPA = 4402,
            [Description("PVTTC")]
            StockPV = 4802,
            [Description("Marge théorique")]
            StockMarge = 5202,
            [Description("%var. Qté.")]
            StockVarQte = 5604,
            [Description("%var. PAHT.")]
            StockVarPA = 6004,

            [Description("Marge réelle")]
            RentMargeReelle = 6402,
            [Description("Cumul")]
            RentMargeReelleCumul = 6803,
            [Description("% Marge réelle")]
            RentPMargeReelle = 7204,
            [Description("Cumul")]
            RentPMargeReelleCumul = 7605,
            [Description("% Marge théorique")]
            RentPMargeBrut = 8004,
            [Description("Cumul")]
            RentPMargeBrutCumul = 8405,
            [Description("%var. Remises")]
            RentVarA1Remises = 8804,
            [Description("%var. Marge réelle")]
            RentVarA1MargeReelle = 9204,
            [Description("Cumul")]
            RentVarA1MargeReelleCumul = 9605,
        };

        /// <summary>
        /// One measure over the month columns, kept both as per-month values and as running totals.
        /// The operators combine two measures cell by cell into a new instance, leaving both
        /// operands unchanged.
        /// </summary>
        private class HistoCalculParDate
        {
            /// <summary>
            /// Tested against the HistoLignes value in GenerateDataSet to pick Cumuls over Values.
            /// </summary>
            private const int CumulMask = 1;

            ///<summary>Valeurs du mois</summary>
            private decimal[] Values;
            ///<summary>Valeurs cumulées jusqu'à la fin du mois (la valeur de fin d'année est dans la dernière case)</summary>
            private decimal[] Cumuls;

            /// <summary>
            /// Relative variation of a against b, computed separately on monthly values and on
            /// running totals. A cell stays 0 where b is 0. Example: a = 120, b = 100 gives (120 -
            /// 100) / 100 = 0.2.
            /// </summary>
            public static HistoCalculParDate operator %(HistoCalculParDate a, HistoCalculParDate b)
            {
                HistoCalculParDate Result = new HistoCalculParDate(a.Values.Length);

                for (int i = 0; i < a.Values.Length; i++)
                {
                    if (b.Values[i] != 0)
                        Result.Values[i] = (a.Values[i] - b.Values[i]) / b.Values[i];

                    if (b.Cumuls[i] != 0)
                        Result.Cumuls[i] = (a.Cumuls[i] - b.Cumuls[i]) / b.Cumuls[i];
                }

                return Result;
            }

            /// <summary>
            /// Cell-by-cell ratio a / b for values and for running totals. A cell stays 0 where the
            /// divisor is 0, so empty months give 0 instead of throwing.
            /// </summary>
            public static HistoCalculParDate operator /(HistoCalculParDate a, HistoCalculParDate b)
            {
                HistoCalculParDate Result = new HistoCalculParDate(a.Values.Length);

                for (int i = 0; i < a.Values.Length; i++)
                    if (b.Values[i] != 0)
                        Result.Values[i] = a.Values[i] / b.Values[i];

                for (int i = 0; i < a.Values.Length; i++)
                    if (b.Cumuls[i] != 0)
                        Result.Cumuls[i] = a.Cumuls[i] / b.Cumuls[i];

                return Result;
            }

            /// <summary>
            /// Cell-by-cell difference; used for the margin and discount series.
            /// </summary>
            public static HistoCalculParDate operator -(HistoCalculParDate a, HistoCalculParDate b)
            {
                HistoCalculParDate Result = new HistoCalculParDate(a.Values.Length);

                for (int i = 0; i < a.Values.Length; i++)
                    Result.Values[i] = a.Values[i] - b.Values[i];

                for (int i = 0; i < a.Values.Length; i++)
                    Result.Cumuls[i] = a.Cumuls[i] - b.Cumuls[i];

                return Result;
            }

            /// <summary>
            /// Adds Value to the column of Date's month, and to that column's running total and
            /// every later one. Example with 12 columns: adding 5 in column 3 raises Values[3] by 5
            /// and Cumuls[3] through Cumuls[11] by 5, so the last cell holds the window total.
            /// </summary>
            public void Add(HistoriquePar Parent, System.DateTime Date, decimal Value)
            {
                int Index = Parent.GetColumnIndexForDate(Date);

                // Months outside the window map to -1 and are dropped.
                if (Index < 0)
                    return;

                Values[Index] += Value;

                for (int i = Index; i < Cumuls.Length; i++)
                    Cumuls[i] += Value;
            }

            /// <summary>
            /// Produces one report row: reference, part and line as integers, then one decimal per
            /// month column. The line's low bit chooses running totals or monthly values.
            /// </summary>
            public object[] GenerateDataSet(object Ref, HistoParts Parts, HistoLignes Ligne)
            {
                // Three leading cells match the reference, section and details levels declared in
                // ConstructReport.
                object[] Result = new object[3 + Values.Length];
                int ColRes = 0;

                Result[ColRes++] = Ref;
                Result[ColRes++] = (int)Parts;
                Result[ColRes++] = (int)Ligne;

                if (((int)Ligne & CumulMask) == CumulMask)
                    for (int i = 0; i < Cumuls.Length; i++)
                        Result[ColRes++] = Cumuls[i];
                else
                    for (int i = 0; i < Values.Length; i++)
                        Result[ColRes++] = Values[i];

                return Result;
            }

            #region Constructeurs

            /// <summary>
            /// Arrays take the parent's NbMonths at construction time, which must equal the number
            /// of columns built in ConstructReport.
            /// </summary>
            public HistoCalculParDate(HistoriquePar Parent) : this(Parent.NbMonths) { }
            private HistoCalculParDate(int nb)
            {
                Values = new decimal[nb];
                Cumuls = new decimal[nb];
            }

            #endregion
        }

        /// <summary>
        /// All measures for one reference and one year window. The derived margin and discount
        /// properties build a new series on each read.
        /// </summary>
        private class HistoDetail
        {
            public HistoCalculParDate VteQteTotale;
            public HistoCalculParDate VteQteSolde;
            public HistoCalculParDate VteCAnet;
            public HistoCalculParDate VteCAbrut;
            public HistoCalculParDate VtePA;

            public HistoCalculParDate LivQte;
            public HistoCalculParDate LivPA;
            public HistoCalculParDate LivPV;

            public HistoCalculParDate StockQte;
            public HistoCalculParDate StockPA;
            public HistoCalculParDate StockPV;

            /// <summary>
            /// Actual margin: net turnover minus purchase value, per month and per running total.
            /// </summary>
            public HistoCalculParDate MargeNet
            {
                get
                {
                    return VteCAnet - VtePA;
                }
            }

            /// <summary>
            /// Theoretical margin: gross turnover minus purchase value.
            /// </summary>
            public HistoCalculParDate MargeBrut
            {
                get
                {
                    return VteCAbrut - VtePA;
                }
            }

            /// <summary>
            /// Discounts: gross minus net turnover. Example: gross 200 and net 180 give 20.
            /// </summary>
            public HistoCalculParDate Remises
            {
                get
                {
                    return VteCAbrut - VteCAnet;
                }
            }

            public HistoDetail(HistoriquePar Parent)
            {
                VteQteTotale = new HistoCalculParDate(Parent);
                VteQteSolde = new HistoCalculParDate(Parent);
                VteCAnet = new HistoCalculParDate(Parent);
                VteCAbrut = new HistoCalculParDate(Parent);
                VtePA = new HistoCalculParDate(Parent);

                LivQte = new HistoCalculParDate(Parent);
                LivPA = new HistoCalculParDate(Parent);
                LivPV = new HistoCalculParDate(Parent);

                StockQte = new HistoCalculParDate(Parent);
                StockPA = new HistoCalculParDate(Parent);
                StockPV = new HistoCalculParDate(Parent);
            }

            /// <summary>
            /// Feeds each series the same date. Integer quantities are converted to decimal before
            /// accumulation.
            /// </summary>
            public void Add(HistoriquePar Parent, System.DateTime Date, int QteVte, int QteSolde, int QteLiv, int QteStock,
                decimal CAnet, decimal LivPA, decimal LivPV, decimal StockPA, decimal StockPV, decimal CAbrut, decimal VtePA)
            {
                VteQteTotale.Add(Parent, Date, Convert.ToDecimal(QteVte));
                VteQteSolde.Add(Parent, Date, Convert.ToDecimal(QteSolde));
                VteCAnet.Add(Parent, Date, CAnet);

                VteCAbrut.Add(Parent, Date, CAbrut);
                this.VtePA.Add(Parent, Date, VtePA);

                LivQte.Add(Parent, Date, Convert.ToDecimal(QteLiv));
                this.LivPA.Add(Parent, Date, Convert.ToDecimal(LivPA));
                this.LivPV.Add(Parent, Date, Convert.ToDecimal(LivPV));

                StockQte.Add(Parent, Date, Convert.ToDecimal(QteStock));
                this.StockPA.Add(Parent, Date, Convert.ToDecimal(StockPA));
                this.StockPV.Add(Parent, Date, Convert.ToDecimal(StockPV));
            }
        }

        /// <summary>
        /// Splits one reference's rows between the current window (Annee0) and the same window a
        /// year earlier (Annee1).
        /// </summary>
        private class HistoCalculs
        {
            public readonly HistoDetail Annee0;
            public readonly HistoDetail Annee1;

            public void Add(HistoriquePar Parent, System.DateTime Date, int QteVte, int QteSolde, int QteLiv, int QteStock,
                decimal CAnet, decimal LivPA, decimal LivPV, decimal StockPA, decimal StockPV, decimal CAbrut, decimal VtePA)
            {
                HistoDetail Destination;

                // With DateRef at the end of March, a row dated exactly one year earlier goes to
                // Annee1, while a row dated the following day starts Annee0. This matches the two
                // BETWEEN ranges of the query.
                if (Date > Parent.DateRef.AddYears(-1))
                    Destination = Annee0;
                else
                    Destination = Annee1;

                Destination.Add(Parent, Date, QteVte, QteSolde, QteLiv, QteStock, CAnet, LivPA, LivPV, StockPA, StockPV, CAbrut, VtePA);
            }

            public HistoCalculs(HistoriquePar HistoParent)
            {
                Annee0 = new HistoDetail(HistoParent);
                Annee1 = new HistoDetail(HistoParent);
            }
        }

        #endregion

        public static string GetQueryForFilter()
        {
            return "FROM historique";
        }

        /// <summary>
        /// Uses only the month number, which is unambiguous because each window spans at most
        /// twelve consecutive months. The result is -1 for months not shown.
        /// </summary>
        internal int GetColumnIndexForDate(System.DateTime Date)
        {
            return _MonthMap[Date.Month - 1];
        }

        /// <summary>
        /// Must run before EasyReadDatas: it fills _MonthMap, which every Add relies on.
        /// </summary>
        protected override SQLQuery[] ConstructReport(ProgressTraitment BuildTraitment, ISqlConnectionsPool SqlPool, System.Globalization.CultureInfo RenderCulture)
        {
            // Options are forced here on every build, overriding what was set before.
            Options &= ~ReportOptions.Aggrandissement;
            Options &= ~ReportOptions.Columns;
            Options &= ~ReportOptions.ReportTitle;
            Options |= SQLInlineLinks | ReportOptions.NoHeader | ReportOptions.Font6;

            // The title shows DateRef's month and year, using the "Y" year-month pattern.
            SetName(LoadPack.StringLangFormat(RenderCulture, "Historiques généraux pour {0}", FormatString.Style(_DateRef.ToString("Y"))));
            RefTitle[RenderCulture] = "-";

            if (Filter != null)
                TextualShowedFilters.AddRange(Filter.GetTextualFilters(BuildTraitment, RenderCulture, false));

            StringBuilder HistoSQL = new StringBuilder();

            // The attribute on the chosen ChoixRef value supplies the grouping field used in
            // SELECT and ORDER BY, plus the level identifiers.
            ChoixHistoriqueParAttribute ConfigChoix = (ChoixHistoriqueParAttribute)EnumDescription.ReturnAttribute(typeof(ChoixHistoriqueParAttribute), ChoixRef);

            HistoSQL.Append("SELECT ");
            // The grouping field comes first so that EasyReadDatas reads the reference at index 0;
            // the twelve following fields keep the order read back there.
            HistoSQL.Append(ConfigChoix.SqlField);
            HistoSQL.Append(", h.date, h.qt_vte, h.qt_vts, h.qt_liv, h.qt_st, h.v_pv_r, ");
            HistoSQL.Append("h.r_pa, h.r_pv, h.s_pa, h.s_pv, h.v_pv_t, h.v_pa");
            // Two windows of NbMonths months each: the current one and the same one a year
            // earlier. With DateRef at the end of March and NbMonths = 12, the current window runs
            // from the first of April of the previous year to the end of March.
            HistoSQL.AppendFormat(" FROM historique AS h LEFT JOIN sous_famille AS rfs ON (rfs.no_sous_famille = h.no_sous_famille) LEFT JOIN famille AS f ON (f.no_famille = rfs.no_famille) WHERE ((h.date BETWEEN '{0}' AND '{1}') OR (h.date BETWEEN '{2}' AND '{3}'))",
                StringSQL.FormatSQLDate(_DateRef.AddMonths(-NbMonths).AddDays(1)), StringSQL.FormatSQLDate(_DateRef), StringSQL.FormatSQLDate(_DateRef.AddMonths(-NbMonths).AddDays(1).AddYears(-1)), StringSQL.FormatSQLDate(_DateRef.AddYears(-1)));

            // The filter's SQL is joined with AND after the date condition, so it narrows both
            // windows alike.
            if (Filter != null)
            {
                Filter.FilterQuery("FROM historique AS h");

                if (Filter.SQLFilter != "")
                {
                    HistoSQL.Append(" AND ");
                    HistoSQL.Append(Filter.SQLFilter);
                }
            }

            // Sorting by the reference keeps each reference's rows together, which the group break
            // in EasyReadDatas needs.
            HistoSQL.Append(" ORDER BY ");
            HistoSQL.Append(ConfigChoix.SqlField);

            #region Design

            int NextIndex = 0;
            // Top level: one reference per page, printed in upper case; it reads data cell 0.
            LevelParameter ModelDR = EasyCreateLevel(RenderCulture, ConfigChoix.UID, ConfigChoix.LibUID);
            ModelDR.TextTransformation = TextTransformations.AllUpper;
            ModelDR.BreakPage = true;
            ModelDR.DataIndex = NextIndex++;
            LevelsDesc.Add(ModelDR);

            // Second level reads data cell 1 and labels it with the HistoParts description.
            LevelParameter PartDR = new LevelParameter(RenderCulture, NextIndex, "{PARTS}", LoadPack.Translate("Section"), LoadPack.Translate("Section"), "", ElementFieldType.TFIXED);
            PartDR.DataIndex = NextIndex++;
            PartDR.GetLibelle += delegate (ElementParameter Source, object Data, ref ElementParameter.ElementLib Libelle)
            {
                Libelle = new ElementParameter.ElementLib(Convert.ToInt32(Data), EnumDescription.ReturnDescription((HistoParts)Data));
            };
            LevelsDesc.Add(PartDR);

            // Third level reads data cell 2 and labels it with the HistoLignes description.
            ModelDR = new LevelParameter(RenderCulture, NextIndex, "{LIGNES}", LoadPack.Translate("Détails"), LoadPack.Translate("Détails"), "", ElementFieldType.TFIXED);
            ModelDR.DataIndex = NextIndex++;
            ModelDR.GetLibelle += delegate (ElementParameter Source, object Data, ref ElementParameter.ElementLib Libelle)
            {
                Libelle = new ElementParameter.ElementLib(Convert.ToInt32(Data), EnumDescription.ReturnDescription((HistoLignes)Data));
            };
            LevelsDesc.Add(ModelDR);

            int Drawed = 0;
            // Reset first so that, with fewer than twelve months, months outside the window map to
            // -1 instead of keeping old columns.
            for (int i = 0; i < 12; i++)
                _MonthMap[i] = -1;

            // Counts down so the oldest month gets column 0 and DateRef's month the last column.
            // With DateRef in March and NbMonths = 12, i = 11 maps April to column 0, and i = 0
            // maps March to column 11.
            for (int i = NbMonths - 1; i >= 0; i--)
            {
                _MonthMap[_DateRef.AddMonths(-i).Month - 1] = Drawed;

                ColumnParameter Column = new ColumnParameter(
                    RenderCulture,
                    Drawed++,
                    "{MONTH " + i.ToString() + "}",
                    FormatString.Style(_DateRef.AddMonths(-i).ToString("MMM", RenderCulture)),
                    FormatString.Style(_DateRef.AddMonths(-i).ToString("MMM", RenderCulture)),
                    "",
                    ElementFieldType.DECIMAL,
                    VReportAgregatMode.NoTotal);

                Column.CreateNoFormulaColumns(ElementFieldType.HTML, VReportAgregatMode.NoTotal);

                ColumnsDesc.Add(Column);
            }

            #endregion

            // A single query, index 0, whose rows EasyReadDatas consumes.
            return new SQLQuery[] { new SQLQuery(0, HistoSQL.ToString()) };
        }

        /// <summary>
        /// Emits every row for one reference in a fixed order. Plain and cumulative lines share the
        /// same series, and the line's low bit selects which array is printed. Year-over-year rows
        /// apply % between Annee0 and Annee1 cell by cell.
        /// </summary>
        private void GenerateDataSet(VReport.ReportDatas.DataSet DataSet, object Ref, HistoCalculs Calculs)
        {
            DataSet.AddData(Calculs.Annee0.VteQteTotale.GenerateDataSet(Ref, HistoParts.Ventes, HistoLignes.VentesQteTotale));
            DataSet.AddData(Calculs.Annee0.VteQteTotale.GenerateDataSet(Ref, HistoParts.Ventes, HistoLignes.VentesQteTotaleCumul));
            DataSet.AddData(Calculs.Annee0.VteQteSolde.GenerateDataSet(Ref, HistoParts.Ventes, HistoLignes.VentesQteSoldes));
            DataSet.AddData(Calculs.Annee0.VteQteSolde.GenerateDataSet(Ref, HistoParts.Ventes, HistoLignes.VentesQteSoldesCumul));
            DataSet.AddData(Calculs.Annee0.VteCAnet.GenerateDataSet(Ref, HistoParts.Ventes, HistoLignes.VentesCANet));
            DataSet.AddData(Calculs.Annee0.VteCAnet.GenerateDataSet(Ref, HistoParts.Ventes, HistoLignes.VentesCANetCumul));

            DataSet.AddData(Calculs.Annee1.VteQteTotale.GenerateDataSet(Ref, HistoParts.Ventes, HistoLignes.VentesQteTotaleA1));
            DataSet.AddData((Calculs.Annee0.VteQteTotale % Calculs.Annee1.VteQteTotale).GenerateDataSet(Ref, HistoParts.Ventes, HistoLignes.VentesVarQteTotaleA1));
            DataSet.AddData((Calculs.Annee0.VteQteTotale % Calculs.Annee1.VteQteTotale).GenerateDataSet(Ref, HistoParts.Ventes, HistoLignes.VentesVarQteTotaleA1Cumul));
            DataSet.AddData((Calculs.Annee0.VteCAnet % Calculs.Annee1.VteCAnet).GenerateDataSet(Ref, HistoParts.Ventes, HistoLignes.VentesVarCATotaleA1));
            DataSet.AddData((Calculs.Annee0.VteCAnet % Calculs.Annee1.VteCAnet).GenerateDataSet(Ref, HistoParts.Ventes, HistoLignes.VentesVarCATotaleA1Cumul));

            DataSet.AddData(Calculs.Annee0.LivQte.GenerateDataSet(Ref, HistoParts.Livraisons, HistoLignes.LivQte));
            DataSet.AddData(Calculs.Annee0.LivQte.GenerateDataSet(Ref, HistoParts.Livraisons, HistoLignes.LivQteCumul));
            DataSet.AddData(Calculs.Annee0.LivPA.GenerateDataSet(Ref, HistoParts.Livraisons, HistoLignes.LivPA));
            DataSet.AddData(Calculs.Annee0.LivPA.GenerateDataSet(Ref, HistoParts.Livraisons, HistoLignes.LivPACumul));
            DataSet.AddData(Calculs.Annee0.LivPV.GenerateDataSet(Ref, HistoParts.Livraisons, HistoLignes.LivPV));
            DataSet.AddData(Calculs.Annee0.LivPV.GenerateDataSet(Ref, HistoParts.Livraisons, HistoLignes.LivPVCumul));

            DataSet.AddData((Calculs.Annee0.LivQte % Calculs.Annee1.LivQte).GenerateDataSet(Ref, HistoParts.Livraisons, HistoLignes.LivVarA1Qte));
            DataSet.AddData((Calculs.Annee0.LivQte % Calculs.Annee1.LivQte).GenerateDataSet(Ref, HistoParts.Livraisons, HistoLignes.LivVarA1QteCumul));

            DataSet.AddData(Calculs.Annee0.StockQte.GenerateDataSet(Ref, HistoParts.Stock, HistoLignes.StockQte));
            DataSet.AddData(Calculs.Annee0.StockPA.GenerateDataSet(Ref, HistoParts.Stock, HistoLignes.StockPA));
            DataSet.AddData(Calculs.Annee0.StockPV.GenerateDataSet(Ref, HistoParts.Stock, HistoLignes.StockPV));
            // Theoretical stock margin per month: sale value minus purchase value of the stock.
            DataSet.AddData((Calculs.Annee0.StockPV - Calculs.Annee0.StockPA).GenerateDataSet(Ref, HistoParts.Stock, HistoLignes.StockMarge));

            DataSet.AddData((Calculs.Annee0.StockQte % Calculs.Annee1.StockQte).GenerateDataSet(Ref, HistoParts.Stock, HistoLignes.StockVarQte));
            DataSet.AddData((Calculs.Annee0.StockPA % Calculs.Annee1.StockPA).GenerateDataSet(Ref, HistoParts.Stock, HistoLignes.StockVarPA));

            DataSet.AddData(Calculs.Annee0.MargeNet.GenerateDataSet(Ref, HistoParts.Rentabilite, HistoLignes.RentMargeReelle));
            DataSet.AddData(Calculs.Annee0.MargeNet.GenerateDataSet(Ref, HistoParts.Rentabilite, HistoLignes.RentMargeReelleCumul));
            // Actual margin as a share of net turnover; for example, margin 30 on net turnover 150
            // gives 0.2.
            DataSet.AddData((Calculs.Annee0.MargeNet / Calculs.Annee0.VteCAnet).GenerateDataSet(Ref, HistoParts.Rentabilite, HistoLignes.RentPMargeReelle));
            DataSet.AddData((Calculs.Annee0.MargeNet / Calculs.Annee0.VteCAnet).GenerateDataSet(Ref, HistoParts.Rentabilite, HistoLignes.RentPMargeReelleCumul));
            DataSet.AddData((Calculs.Annee0.MargeBrut / Calculs.Annee0.VteCAbrut).GenerateDataSet(Ref, HistoParts.Rentabilite, HistoLignes.RentPMargeBrut));
            DataSet.AddData((Calculs.Annee0.MargeBrut / Calculs.Annee0.VteCAbrut).GenerateDataSet(Ref, HistoParts.Rentabilite, HistoLignes.RentPMargeBrutCumul));

            // Discount rate per year is discounts divided by gross turnover. Gross 200 with net
            // 180 gives 0.1; the row then shows the relative change between the two years' rates.
            HistoCalculParDate Remises0 = Calculs.Annee0.Remises / Calculs.Annee0.VteCAbrut;
            HistoCalculParDate Remises1 = Calculs.Annee1.Remises / Calculs.Annee1.VteCAbrut;

            DataSet.AddData((Remises0 % Remises1).GenerateDataSet(Ref, HistoParts.Rentabilite, HistoLignes.RentVarA1Remises));
            DataSet.AddData((Calculs.Annee0.MargeNet % Calculs.Annee1.MargeNet).GenerateDataSet(Ref, HistoParts.Rentabilite, HistoLignes.RentVarA1MargeReelle));
            DataSet.AddData((Calculs.Annee0.MargeNet % Calculs.Annee1.MargeNet).GenerateDataSet(Ref, HistoParts.Rentabilite, HistoLignes.RentVarA1MargeReelleCumul));
        }

        /// <summary>
        /// Rows arrive sorted by reference. Each run of rows with the same reference is
        /// accumulated, then flushed through GenerateDataSet when the reference changes or the
        /// reader ends.
        /// </summary>
        protected override void EasyReadDatas(SQLDirectReader Reader, VReport.ReportDatas.DataSet DataSet, SQLReaderResult SqlDataResult)
        {
            HistoCalculs CurrentData = null;
            object CurrentRef = null;

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                object Ref = SqlDataResult.DataReader.GetValue(0);
                // On the first row CurrentRef is null, so a new accumulator is always created
                // before the first Add.
                if (!Ref.Equals(CurrentRef))
                {
                    if (CurrentData != null)
                    {
                        GenerateDataSet(DataSet, CurrentRef, CurrentData);
                    }

                    CurrentRef = Ref;
                    CurrentData = new HistoCalculs(this);
                }

                // Column positions follow the SELECT order: date, four integer quantities, then
                // seven decimal amounts.
                CurrentData.Add(this, SqlDataResult.DataReader.GetDateTime(1),
                    SqlDataResult.DataReader.GetInt32(2),
                    SqlDataResult.DataReader.GetInt32(3),
                    SqlDataResult.DataReader.GetInt32(4),
                    SqlDataResult.DataReader.GetInt32(5),
                    SqlDataResult.DataReader.GetDecimal(6),
                    SqlDataResult.DataReader.GetDecimal(7),
                    SqlDataResult.DataReader.GetDecimal(8),
                    SqlDataResult.DataReader.GetDecimal(9),
                    SqlDataResult.DataReader.GetDecimal(10),
                    SqlDataResult.DataReader.GetDecimal(11),
                    SqlDataResult.DataReader.GetDecimal(12));
            }

            // Flushes the last reference, which no change of reference would otherwise emit; with
            // no rows, nothing is written.
            if (CurrentData != null)
            {
                GenerateDataSet(DataSet, CurrentRef, CurrentData);
            }
        }

        #endregion
    };
}

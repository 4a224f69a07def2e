/*
 * Describes one report data column: its header, an optional formula, an optional detail element
 * that splits the column into keyed sub-columns, an aggregation mode and a relative presentation
 * such as percentages, cumuls or deviation from the average. The constructors build a single
 * component with its aggregation and a default label format. InitColumn then binds the column to
 * its data index and storage slot, compiles the formula and, when a detail element is set, creates
 * the keyed ExDataInfos table. ResolveResolvables copies flags from the presentation's attribute,
 * and Format and DetailedFormat read those flags to print percentages or signed differences.
 * Titles and legends combine an aggregation symbol with a presentation prefix, and the operand UID
 * joins UID, presentation and aggregation so a formula operand can be matched back to this column.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using DynamicCodes;
using LoadResources;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using VReport.Constantes;
using VReport.ReportDatas;
using VReport.Utilitaires;

namespace VReport.Configuration
{
    /// <summary>
    /// This ColumnParameter Class define a data to be showed on report
    /// </summary>
    [Serializable]
    public class ColumnParameter : VisualElementParameter, IDynamicCaller
    {
        public LocalizableString Header = new LocalizableString();
        public string Formula = "";
        /// <summary>
        /// When set, InitColumn gives this column the data index after the detail element's, and
        /// each detail value becomes one ExtendedInfo entry in ExDataInfos.
        /// </summary>
        public DetailParameter DetailsElement;
        public bool FormulaHandleNull;
        /// <summary>
        /// When true, Format, DetailedFormat and FormatImage return empty output for a zero
        /// decimal, short, int or long; zeros of other types such as double are not matched and are
        /// still printed.
        /// </summary>
        public bool ClearZeros = true;
        public bool ShowOnGraphics = true;
        public string FixedSizeTo;
        public ReportRelativeOp Presentation;
        public ElementCondition ShowLineMultiColumnsCondition = new ElementCondition();
        /// <summary>
        /// The aggregation-related members here read only element 0, and NbDataUsed reports the
        /// array length, which is 1 after CreateNoFormulaColumns.
        /// </summary>
        public ColumnComposanteParameter[] Composantes;

        [XmlIgnore]
        [NonClone]
        public List<ColumnParameter> SameDetailColumns;

        [XmlIgnore]
        [NonClone]
        public int DataStockIndex;

        [XmlIgnore]
        [NonClone]
        public ExtendedInfos ExDataInfos;

        [XmlIgnore]
        [NonClone]
        public List<object> ExDataInfosSortedKeys;

        [XmlIgnore]
        internal bool resolvedNeedOriginalData;
        [XmlIgnore]
        internal bool resolvedIsPercentage;

        [XmlIgnore]
        public DynamicMathFormula DynFormula;



        /// <summary>
        /// One detail sub-column. DataIndex locates its value inside a data row list, MergeKey
        /// identifies it, and BiggestValue tracks its widest formatted value; InitBiggestValue
        /// clears it and SearchBiggestValue recreates it on demand.
        /// </summary>
        public class ExtendedInfo
        {
            public readonly int DataIndex;
            public readonly object MergeKey;
            public BiggestValueInfo BiggestValue;

            internal ExtendedInfo(int Index, object Data)
            {
                DataIndex = Index;
                BiggestValue = null;
                MergeKey = Data;
            }
        }



        public class ExtendedInfos : HashedList<ExtendedInfo>
        {
            /// <summary>
            /// Keys the list by MergeKey, so each detail value maps to at most one entry.
            /// </summary>
            protected override object GetKey(ExtendedInfo item)
            {
                return item.MergeKey;
            }
        }



        [XmlIgnore]
        public override int NbDataUsed
        {
            get { return Composantes.Length; }
        }



        /// <summary>
        /// Composantes stays unset here, so members that read Composantes[0] need it to be filled
        /// before use.
        /// </summary>
        public ColumnParameter()
            : base()
        {
            LibFormat = InitDefaultLibFormat(Type);
        }


        public ColumnParameter(CultureInfo Culture, int Order, string UID, string Title, string Name, string Legend, ElementFieldType DataType, VReportAgregatMode Agregat = VReportAgregatMode.Sum)
            : base(Culture, Order, UID, Title, Name, Legend, DataType)
        {
            // Creates exactly one component with the requested aggregation before the default
            // label format is chosen from the now-set Type.
            CreateNoFormulaColumns(DataType, Agregat);
            LibFormat = InitDefaultLibFormat(Type);
        }


        public ColumnParameter(CultureInfo Culture, int Order, string UID, string Title, string Name, string Legend, ElementFieldType DataType, VReportAgregatMode Agregat, string LibRequest)
            : this(Culture, Order, UID, Title, Name, Legend, DataType, Agregat)
        {
            this.LibRequest = LibRequest;
            LibFormat = InitDefaultLibFormat(Type);
        }


        /// <summary>
        /// Type et agrégat de la colonne simple (son unique composante).
        /// </summary>
        public ElementFieldType DataType { get { return Type; } }

        public VReportAgregatMode Agregat { get { return Composantes[0].AgregatMode; } }

        /// <summary>
        /// Replaces every component with a single one of the given type. RestrictAgregat runs after
        /// the requested mode is assigned, so it works on that mode.
        /// </summary>
        public void CreateNoFormulaColumns(ElementFieldType Type, VReportAgregatMode Agregat)
        {
            this.Type = Type;
            Composantes = new ColumnComposanteParameter[1] { new ColumnComposanteParameter(Type) };

            Composantes[0].AgregatMode = Agregat;
            Composantes[0].RestrictAgregat();
            LibFormat = InitDefaultLibFormat(this.Type);
        }



        /// <summary>
        /// Reference, date and the numeric types listed get the shortest label format; every other
        /// type, for example Texte, Percentage or Multiplic, gets the longest.
        /// </summary>
        public static ReportLibFormat InitDefaultLibFormat(ElementFieldType Type)
        {
            switch (Type)
            {
                case ElementFieldType.Reference:
                case ElementFieldType.Date:
                case ElementFieldType.Money:
                case ElementFieldType.UnitPrice:
                case ElementFieldType.Quantity:
                case ElementFieldType.Decimal:
                    return ReportLibFormat.Shortest;
                default:
                    return ReportLibFormat.Longest;
            }
        }


        /// <summary>
        /// Invariant aggregation and formula columns use Name alone, without a Title fallback. The
        /// other columns use Name, or Title when Name is empty, inside "{0} de {1}" with the
        /// aggregation's description. Example: a Sum column "Ventes" shown RelativeFromTotal with
        /// legend "HT" gives "&lt;sum description&gt; de Ventes en % par rapport au total général
        /// (HT)". The four deviation cases lower-case the whole text built so far.
        /// </summary>
        public override string GetCompleteLegend(CultureInfo Culture)
        {
            string column = "";

            if (Composantes[0].AgregatMode.Base() == VReportAgregatMode.Invariant || Formula != "") column += Name[Culture];
            else
            {
                column += Name[Culture];

                if (column == "")
                    column += Title[Culture];

                column = LoadPack.StringLangFormat(Culture, "{0} de {1}", EnumDescription.ReturnDescription(Culture, Composantes[0].AgregatMode.Base()), column);
            }

            switch (Presentation)
            {
                case ReportRelativeOp.RelativeFromLevel:
                    column = LoadPack.StringLangFormat(Culture, "{0} en % par rapport au niveau supérieur", column);
                    break;

                case ReportRelativeOp.RelativeFromTotal:
                    column = LoadPack.StringLangFormat(Culture, "{0} en % par rapport au total général", column);
                    break;

                case ReportRelativeOp.RelativeFromColumn:
                    column = LoadPack.StringLangFormat(Culture, "{0} en % par rapport au total de la colonne", column);
                    break;

                case ReportRelativeOp.Cumul:
                    column = LoadPack.StringLangFormat(Culture, "{0} en données cumulées", column);
                    break;

                case ReportRelativeOp.CumulForEachLevel:
                    column = LoadPack.StringLangFormat(Culture, "{0} en données cumulées par niveau", column);
                    break;

                case ReportRelativeOp.PercentageCumulFromLevel:
                    column = LoadPack.StringLangFormat(Culture, "{0} en % de données cumulées relatives au niveau supérieur", column);
                    break;

                case ReportRelativeOp.PercentageCumulFromTotal:
                    column = LoadPack.StringLangFormat(Culture, "{0} en % de données cumulées relatives au total général", column);
                    break;

                case ReportRelativeOp.EcartMoyenneFromTotal:
                    column = LoadPack.StringLangFormat(Culture, "Ecart de la moyenne par rapport au total de {0}", column.ToLower());
                    break;

                case ReportRelativeOp.EcartMoyenneFromLevel:
                    column = LoadPack.StringLangFormat(Culture, "Ecart de la moyenne par rapport au niveau supérieur de {0}", column.ToLower());
                    break;

                case ReportRelativeOp.PercentageEcartMoyenneFromTotal:
                    column = LoadPack.StringLangFormat(Culture, "% d'écart de la moyenne par rapport au total de {0}", column.ToLower());
                    break;

                case ReportRelativeOp.PercentageEcartMoyenneFromLevel:
                    column = LoadPack.StringLangFormat(Culture, "% d'écart de la moyenne par rapport au niveau supérieur de {0}", column.ToLower());
                    break;
            }

            string legend = Legend[Culture];

            if (legend != "")
                column += " (" + legend + ")";

            return column;
        }


        /// <summary>
        /// Null, DBNull and "-" produce no image. Zeros are also skipped when ClearZeros is set.
        /// Any other value is converted to a string to look up a photo, and any exception during
        /// that lookup also yields no image.
        /// </summary>
        public Image FormatImage(object Data)
        {
            // Returns no pictures if data is null
            if (Data == null || Data is DBNull || (Data is string && (string)Data == "-"))
                return null;

            if (ClearZeros)
            {
                // Returns no pictures if data is zero
                if ((Data is decimal && decimal.Zero.Equals(Data)) || (Data is short && (short)Data == (short)0) || (Data is int && (int)Data == 0) || (Data is long && (long)Data == 0) || Data == null)
                    return null;
            }

            try
            {
                return _TmpPhotoData.GetPhoto(Convert.ToString(Data));
            }
            catch
            {
                // Returns no pictures if Data not string ;-(
                return null;
            }
        }


        /// <summary>
        /// For percentage presentations this formats with "p2" even for RelativeFromColumn with a
        /// detail element, which Format leaves unformatted as a percentage. All other presentations
        /// go to Format. Example: 0.125 with the difference flag set prints "+12.50 %", with the
        /// exact layout depending on RenderCulture.
        /// </summary>
        public PrintableString DetailedFormat(object Data)
        {
            if (resolvedIsPercentage)
            {
                if (Data is DBNull)
                    return new PrintableString("");

                if (ClearZeros)
                {
                    if ((Data is decimal && decimal.Zero.Equals(Data)) || (Data is short && (short)Data == (short)0) || (Data is int && (int)Data == 0) || (Data is long && (long)Data == 0) || Data == null)
                        return new PrintableString("");
                }

                if (resolvedDataAreDiff && (decimal)Data > decimal.Zero)
                    return new PrintableString("+" + string.Format(RenderCulture, "{0:p2}", Data));
                else
                    return new PrintableString(string.Format(RenderCulture, "{0:p2}", Data));
            }
            else
                return Format(Data);
        }


        /// <summary>
        /// Checks run in this order: null, zero clearing, percentage, average of quantities, list
        /// aggregation, and finally the base formatter. The first check that matches decides the
        /// text.
        /// </summary>
        public override PrintableString Format(object Data)
        {
            // Returns 'nothing' if data is null
            if (Data == null || Data is DBNull)
                return new PrintableString("");

            if (ClearZeros)
            {
                // Returns 'nothing' if data is zero
                if ((Data is decimal && decimal.Zero.Equals(Data)) || (Data is short && (short)Data == (short)0) || (Data is int && (int)Data == 0) || (Data is long && (long)Data == 0) || Data == null)
                    return new PrintableString("");
            }

            if (resolvedIsPercentage && Data is decimal)
            {
                // RelativeFromColumn with a detail element is not formatted as a percentage here
                // and falls through to the later branches; DetailedFormat is the path that prints
                // it as a percentage.
                if (Presentation != ReportRelativeOp.RelativeFromColumn || DetailsElement == null)
                {
                    if (resolvedDataAreDiff && (decimal)Data > decimal.Zero)
                        return new PrintableString(TransformText("+" + string.Format(RenderCulture, "{0:p2}", Data)));
                    else
                        return new PrintableString(TransformText(string.Format(RenderCulture, "{0:p2}", Data)));
                }
            }

            // Averaged quantities use the "n" format with the user's decimal count. Example:
            // TailleDecimal 3 builds "{0:n3}", which prints 1.25 as 1.250; a positive difference
            // gets a leading "+".
            if (Composantes[0].AgregatMode.Base() == VReportAgregatMode.Average && Type == ElementFieldType.Quantity)
            {
                if (Data == null)
                    return new PrintableString("");

                if (resolvedDataAreDiff && (decimal)Data > decimal.Zero)
                    return new PrintableString(TransformText("+" + string.Format(RenderCulture, "{0:n" + UserParams.LocalComportement.TailleDecimal.ToString() + "}", Data)));
                else
                    return new PrintableString(TransformText(string.Format(RenderCulture, "{0:n" + UserParams.LocalComportement.TailleDecimal.ToString() + "}", Data)));
            }
            else if (Composantes[0].AgregatMode.Base() == VReportAgregatMode.List && Data is List<object>)
            {
                // Each list item goes through the base formatter and empty results are dropped.
                // Every kept text is prefixed with ", ", and the first two characters are removed
                // at the end. Example: items giving "A", "" and "B" build ", A, B", which returns
                // "A, B".
                var ret = new StringBuilder();

                foreach (object item in ((List<object>)Data))
                {
                    string add = base.Format(item).Text;

                    if (add != "")
                    {
                        ret.Append(", ");
                        ret.Append(add);
                    }
                }

                if (ret.Length >= 2)
                    return new PrintableString(ret.ToString(2, ret.Length - 2));

                return new PrintableString("");
            }

            return base.Format(Data);
        }


        /// <summary>
        /// With a detail element, the detail reads DataIndex and the column itself reads DataIndex
        /// + 1, so the detail value comes just before the column value in the row. Without one, all
        /// detail state is cleared.
        /// </summary>
        internal void InitColumn(CultureInfo RenderCulture, ContexteMetier ctx, int DataIndex, int DataStockIndex)
        {
            this.DataStockIndex = DataStockIndex;

            if (DetailsElement != null)
            {
                Init(RenderCulture, ctx, DataIndex + 1);
                ExDataInfos = new ExtendedInfos();

                DetailsElement.Init(RenderCulture, ctx, DataIndex);
            }
            else
            {
                Init(RenderCulture, ctx, DataIndex);
                ExDataInfos = null;
                ExDataInfosSortedKeys = null;
                SameDetailColumns = null;
            }

            if (Formula != "")
            {
                try
                {
                    // Compiled formulas come from a cache keyed by the formula text. On failure
                    // the error is logged and the "null" formula is used instead, so
                    // initialization still completes.
                    DynFormula = DynamicMathFormula.CacheDynamicMathFormula(Formula);
                }
                catch (Exception e)
                {
                    ctx.Logs.Warning(e, "Erreur sur la formule de la donnée «{0} - {1}», les données issues de cette formule seront manquantes!", Title + "", Name + "");

                    // on va donc gérer ça avec une formule indiquant qu'elle est invalide
                    DynFormula = DynamicMathFormula.CacheDynamicMathFormula("null");
                }
            }
        }


        /// <summary>
        /// Clears every detail entry's widest value; SearchBiggestValue creates new trackers the
        /// next time it sees that entry.
        /// </summary>
        internal void InitBiggestValue()
        {
            foreach (ExtendedInfo ExDataInfo in ExDataInfos)
                ExDataInfo.BiggestValue = null;
        }



        /// <summary>
        /// Search the Biggest value of the detail level corresponding at the Column and return its formatted size
        /// </summary>
        internal int SearchBiggestValue(List<object> Datas, int Index)
        {
            // Records the main cell first, then every detail cell whose DataIndex falls inside
            // this row, and returns the largest formatted size. Entries with a negative index or
            // one past the row's end are skipped. Example: main size 8 with detail sizes 5 and 11
            // returns 11.
            int max = BiggestValue.Add(this, Datas[Index]);

            if (DetailsElement != null)
            {
                int dataLength = Datas.Count;

                foreach (ExtendedInfo info in ExDataInfos)
                {
                    if (info.DataIndex >= 0 && info.DataIndex < dataLength)
                    {
                        if (info.BiggestValue == null)
                            info.BiggestValue = new BiggestValueInfo();

                        int DetSize = info.BiggestValue.AddDetailed(this, Datas[info.DataIndex]);

                        if (DetSize > max)
                            max = DetSize;
                    }
                }
            }

            return max;
        }


        public override void ResolveTitle(VReport parentReport)
        {
            // The aggregation symbol is shown only for non-formula columns and only when the
            // report options lack NoColumnTotalizationSigle. Passing false for sumSymbole leaves
            // Sum without "Σ" here, unlike ToString.
            CompleteLocalizedTitle = ComputeCompleteTitle(RenderCulture, ElementParameter.ComputeCompleteTitle(RenderCulture, this), Formula == "" && (parentReport.Options & ReportOptions.NoColumnTotalizationSigle) == 0, Composantes[0].AgregatMode, Presentation, false);
        }


        public override string ToString()
        {
            // Shows the aggregation symbol for every non-formula column, including "Σ" for Sum.
            return ComputeCompleteTitle(RenderCulture, ElementParameter.ComputeCompleteTitle(RenderCulture, this), Formula == "", Composantes[0].AgregatMode, Presentation);
        }


        public static string GetTitleWithAgregat(CultureInfo renderCulture, VReportAgregatMode aggrMode, string baseTitre, bool sumSymbole = true)
        {
            // Prefixes a symbol for Sum (only when sumSymbole is true), Average, Maximum and
            // Minimum; every other mode returns the title unchanged.
            switch (aggrMode)
            {
                case VReportAgregatMode.Sum:
                    if (sumSymbole)
                        return "Σ" + baseTitre;
                    else
                        return baseTitre;

                case VReportAgregatMode.Average:
                    return "≈" + baseTitre;

                case VReportAgregatMode.Maximum:
                    return "↑" + baseTitre;

                case VReportAgregatMode.Minimum:
                    return "↓" + baseTitre;

                default:
                    return baseTitre;
            }
        }


        /// <summary>
        /// The aggregation symbol is applied first, and the presentation prefix is then placed in
        /// front of it. Example: "CA" with Sum and RelativeFromTotal becomes "ΣCA" and then "%ΣCA".
        /// </summary>
        public static string ComputeCompleteTitle(CultureInfo renderCulture, string baseTitre, bool showAggr, VReportAgregatMode aggrMode, ReportRelativeOp opMode, bool sumSymbole = true)
        {
            var ret = baseTitre;

            if (showAggr)
                ret = GetTitleWithAgregat(renderCulture, aggrMode, ret, sumSymbole);

            if (opMode == ReportRelativeOp.Normal)
                return ret;

            switch (opMode)
            {
                case ReportRelativeOp.RelativeFromColumn:
                    ret = "%o." + ret;
                    break;

                case ReportRelativeOp.RelativeFromLevel:
                    ret = "%n." + ret;
                    break;

                case ReportRelativeOp.RelativeFromTotal:
                    ret = "%" + ret;
                    break;

                case ReportRelativeOp.Cumul:
                    ret = "(c) " + ret;
                    break;

                case ReportRelativeOp.CumulForEachLevel:
                    ret = "(cn) " + ret;
                    break;

                case ReportRelativeOp.PercentageCumulFromLevel:
                    ret = "(%cn) " + ret;
                    break;

                case ReportRelativeOp.PercentageCumulFromTotal:
                    ret = "(%c) " + ret;
                    break;

                case ReportRelativeOp.EcartMoyenneFromTotal:
                    ret = "[+/-] " + ret;
                    break;

                case ReportRelativeOp.EcartMoyenneFromLevel:
                    ret = "(+/-) " + ret;
                    break;

                case ReportRelativeOp.PercentageEcartMoyenneFromTotal:
                    ret = "[%+/-] " + ret;
                    break;

                case ReportRelativeOp.PercentageEcartMoyenneFromLevel:
                    ret = "(%+/-) " + ret;
                    break;
            }

            return ret;
        }


        /// <summary>
        /// Does nothing when there is no detail table. Reference details are sorted by
        /// DetailsElement.OrderKey, with each key paired to its order key so the original key can
        /// be read back after sorting. Other detail types are sorted by the keys themselves.
        /// </summary>
        public void GenerateSortedDKeyList()
        {
            if (ExDataInfos != null)
            {
                ExDataInfosSortedKeys = new List<object>();

                if (DetailsElement.Type == ElementFieldType.Reference)
                {
                    List<object[]> tmp = new List<object[]>();

                    foreach (ExtendedInfo ExDataInfo in ExDataInfos)
                        tmp.Add(new object[2] { ExDataInfo.MergeKey, DetailsElement.OrderKey(ExDataInfo.MergeKey) });

                    tmp.Sort(ColumnDetailsSorter);

                    foreach (object[] item in tmp)
                        ExDataInfosSortedKeys.Add(item[0]);
                }
                else
                {
                    foreach (ExtendedInfo ExDataInfo in ExDataInfos)
                        ExDataInfosSortedKeys.Add(ExDataInfo.MergeKey);

                    ExDataInfosSortedKeys.Sort(ExDataInfosComparer);
                }
            }
        }


        /// <summary>
        /// DBNull and "¤" are treated like null, and nulls sort first. Any two non-null keys must
        /// be of one mutually comparable type, or CompareTo fails.
        /// </summary>
        private int ExDataInfosComparer(object Obj1, object Obj2)
        {
            if (Obj1 is DBNull)
                Obj1 = null;

            if (Obj2 is DBNull)
                Obj2 = null;

            if (Obj1 is string && (string)Obj1 == "¤")
                Obj1 = null;

            if (Obj2 is string && (string)Obj2 == "¤")
                Obj2 = null;

            if (Obj1 == null || Obj2 == null)
            {
                if (Obj1 == null && Obj2 != null)
                    return -1;
                else if (Obj1 != null && Obj2 == null)
                    return +1;
                else
                    return 0;
            }
            else
                return ((IComparable)Obj1).CompareTo(Obj2);
        }


        private int ColumnDetailsSorter(object[] obj1, object[] obj2)
        {
            // Compares the order keys stored in slot 1 of each pair.
            return ((IComparable)obj1[1]).CompareTo(obj2[1]);
        }


        public string GetUIDForOperand()
        {
            // Example: UID "X" with Cumul presentation and Sum aggregation gives "X/Cumul/Sum".
            return UID + "/" + Presentation.ToString() + "/" + Composantes[0].AgregatMode.ToString();
        }


        public bool IsColumnSearchedForOperandResolution(string OperandUID)
        {
            // With three or more parts, UID, presentation and aggregation must all match, and any
            // extra parts are ignored. With fewer parts, only a plain UID comparison is made.
            // Enum.Parse throws when a part is not a member name.
            string[] terms = OperandUID.Split('/');

            if (terms.Length > 2)
            {
                if (terms[0] != UID)
                    return false;

                if ((ReportRelativeOp)Enum.Parse(typeof(ReportRelativeOp), terms[1]) != Presentation)
                    return false;

                if ((VReportAgregatMode)Enum.Parse(typeof(VReportAgregatMode), terms[2]) != Composantes[0].AgregatMode)
                    return false;

                return true;
            }
            else
                return UID == OperandUID;
        }


        internal void ResolveResolvables()
        {
            // The presentation's attribute states whether original data must be kept, whether the
            // result is a percentage and whether it is a difference.
            ReportRelativeOpComportementAttribute attrib = ReportRelativeOpComportementAttribute.ReturnAttribute(Presentation);

            if (attrib != null)
            {
                resolvedNeedOriginalData = attrib.NeedOriginalDataBackup;
                resolvedIsPercentage = attrib.IsPercentage;
                resolvedDataAreDiff = attrib.IsDataDiff;
            }
        }


        public static object[] GetAvailablePresentations(ElementFieldType type)
        {
            // Normal is always first. Decimal, money, multiplier, quantity and percentage types
            // get every option, unit prices get only the deviation and relative options, and all
            // other types get Normal alone.
            var list = new List<object>();
            list.Add(ReportRelativeOp.Normal);

            switch (type)
            {
                case ElementFieldType.Decimal:
                case ElementFieldType.Money:
                case ElementFieldType.Multiplic:
                case ElementFieldType.Quantity:
                case ElementFieldType.Percentage:
                    list.Add(ReportRelativeOp.Cumul);
                    list.Add(ReportRelativeOp.PercentageCumulFromTotal);
                    list.Add(ReportRelativeOp.CumulForEachLevel);
                    list.Add(ReportRelativeOp.PercentageCumulFromLevel);
                    list.Add(ReportRelativeOp.EcartMoyenneFromTotal);
                    list.Add(ReportRelativeOp.EcartMoyenneFromLevel);
                    list.Add(ReportRelativeOp.PercentageEcartMoyenneFromTotal);
                    list.Add(ReportRelativeOp.PercentageEcartMoyenneFromLevel);
                    list.Add(ReportRelativeOp.RelativeFromColumn);
                    list.Add(ReportRelativeOp.RelativeFromLevel);
                    list.Add(ReportRelativeOp.RelativeFromTotal);
                    break;

                case ElementFieldType.UnitPrice:
                    list.Add(ReportRelativeOp.EcartMoyenneFromTotal);
                    list.Add(ReportRelativeOp.EcartMoyenneFromLevel);
                    list.Add(ReportRelativeOp.PercentageEcartMoyenneFromTotal);
                    list.Add(ReportRelativeOp.PercentageEcartMoyenneFromLevel);
                    list.Add(ReportRelativeOp.RelativeFromColumn);
                    list.Add(ReportRelativeOp.RelativeFromLevel);
                    list.Add(ReportRelativeOp.RelativeFromTotal);
                    break;
            }

            return list.ToArray();
        }


        public PrintableString GetFormatedFromResultLine(DataSetLine line)
        {
            // Formats the value stored at this column's slot in the result line.
            return Format(line.ColumnsDatas[DataStockIndex]);
        }


        public Image GetImageFromResultLine(DataSetLine line)
        {
            return FormatImage(line.ColumnsDatas[DataStockIndex]);
        }
    }
}

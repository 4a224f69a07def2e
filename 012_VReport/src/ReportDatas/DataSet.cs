/*
 * Holds a report's data as a tree of lines under one total line, laid out from the parent report's
 * level, detail, survey and column descriptions. Init gives each description its position, first
 * in the flat row that AddData expects and then in the data stored on each line, and then builds
 * an empty total line. AddData checks and converts each row before handing it to the total line.
 * Linearize resolves, sorts, finalizes, relativizes and flattens the tree into a cached list that
 * enumeration, dumps and biggest-value setup then read. Column calculations come from an attribute
 * on the column's presentation value and run over that flat list or over each group of sibling
 * lines.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Data;

using RepGestionSQL;
using RepGestionBase;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Graphs;
using VReport.Graphs.TypeDonnees;
using System.Globalization;
using System.Reflection;
using LoadResources;
using TemplateObjet;

namespace VReport.ReportDatas
{
    /// <summary>
    /// Enumerates the cached linear list, so Linearize or Resort must run before the set is
    /// enumerated or dumped.
    /// </summary>
    public class DataSet : IEnumerable<DataSetLine>
    {
        /// <summary>
        /// Contient la valeur dite de base (la plus grande...)
        /// </summary>
        public BiggestValueInfo BiggestReferenceValue;
        #region Donnees membres
        /// <summary>
        /// Row length AddData requires: one position per level, detail and survey, plus each
        /// column's values and one extra position per column with a details element.
        /// </summary>
        internal int _nbWaitedDatas = 0;
        internal int _nbLevels = 0;
        internal int _nbDetails = 0;
        internal int _nbSurveys = 0;
        /// <summary>
        /// Count of values stored per line: survey values plus column values, without the level,
        /// detail and survey key positions.
        /// </summary>
        internal int _nbDatas = 0;
        internal int _nbExtendedDatas = 0;
        internal int _nbAddedDataRows = 0;
        /// <summary>
        /// Reset to 1 by Clear and used as the starting capacity of the linear list.
        /// </summary>
        internal int _nbApproxRow = 0;
        internal int _indexDetails = 0;
        internal int _indexLevels = 0;
        /// <summary>
        /// Every parameter, in the order levels, details, surveys, columns; ChangeCulture walks
        /// this array.
        /// </summary>
        internal ElementParameter[] _AllsDef;
        internal ColumnParameter[] _ColumnsDef;
        /// <summary>
        /// Columns that have a details element, gathered by Init and grouped by
        /// RegroupDetailedColumns.
        /// </summary>
        internal ColumnParameter[] _DetailedColumnsDef;
        internal LevelParameter[] _LevelsDef;
        internal DetailParameter[] _DetailsDef;
        internal SurveyParameter[] _SurveysDef;

        internal VReport _parentReport;
        /// <summary>
        /// Root of the data tree; recreated by Clear, so references taken before a Clear point to
        /// the old tree.
        /// </summary>
        internal DataSetLine _TotalLevel = null;

        /// <summary>
        /// Guards DataFinalize so it runs once per Clear, however many times Linearize is called.
        /// </summary>
        private bool _DataFinalized;
        /// <summary>
        /// Null after Clear and after every added row, until Linearize or Resort rebuilds it.
        /// </summary>
        private List<DataSetLine> _CacheDatas;
        internal ProgressTraitment _ComputeTraitment;
        internal bool _HandleGT;
        #endregion

        public virtual List<DataSetLine> Datas { get { return _CacheDatas; } }
        /// <summary>
        /// Gives each data index seen a sequential number in first-seen order; emptied at the start
        /// of each Linearize.
        /// </summary>
        private readonly Dictionary<int, int> _CorrelColumnToOriginalData = new Dictionary<int, int>();

        /// <summary>
        /// Never null after SetLibelleMonnaie, which turns null into an empty string.
        /// </summary>
        protected string _LibelleMonnaie = "";

        /// <summary>
        /// Accès au rapport parent
        /// </summary>
        public VReport Report { get { return _parentReport; } }


        /* Public */



        /// <summary>
        /// Gets the nb data waited.
        /// </summary>
        /// <value>
        /// The nb data waited.
        /// </value>
        public int NbDataWaited { get { return _nbWaitedDatas; } }
        /// <summary>
        /// Gets the nb added data rows.
        /// </summary>
        /// <value>
        /// The nb added data rows.
        /// </value>
        public int NbAddedDataRows { get { return _nbAddedDataRows; } }
        /// <summary>
        /// Gets the nb generated rows.
        /// </summary>
        /// <value>
        /// The nb generated rows.
        /// </value>
        public int NbGeneratedRows { get { return _nbApproxRow; } }
        /// <summary>
        /// Gets the libelle monnaie.
        /// </summary>
        /// <value>
        /// The libelle monnaie.
        /// </value>
        public string LibelleMonnaie
        {
            get
            {
                return _LibelleMonnaie;
            }
        }
        /// <summary>
        /// Root total line, exposed for graph building and callers that walk the tree.
        /// </summary>
        public DataSetLine MainTotalLevelLine { get { return _TotalLevel; } }
        /// <summary>
        /// Obtains the infos.
        /// </summary>
        /// <param name="nbLevels">The nb levels.</param>
        /// <param name="nbDetails">The nb details.</param>
        public void ObtainInfos(out int nbLevels, out int nbDetails)
        {
            // Both counts are set by Init from the report's level and detail descriptions.
            nbLevels = _nbLevels;
            nbDetails = _nbDetails;
        }

        /// <summary>
        /// The field initializer is replaced by the constructor argument before Init runs.
        /// </summary>
        public CultureInfo RenderCulture = LoadPack.CurrentCulture;
        /// <summary>
        /// Sets the culture before Init because Init passes RenderCulture to every parameter's
        /// initialization.
        /// </summary>
        public DataSet(ContexteMetier ctx, VReport ParentReport, CultureInfo CultureProvider)
        {
            RenderCulture = CultureProvider;
            this.Init(ctx, ParentReport);
        }

        /// <summary>
        /// Inits the element values.
        /// </summary>
        public virtual void InitBiggestValues()
        {
            // Resets the biggest-value trackers of levels and columns before the lines fill them
            // again.
            foreach (LevelParameter lp in _LevelsDef)
            {
                lp.BiggestValue = new BiggestValueInfo();
            }

            foreach (ColumnParameter cp in _ColumnsDef)
                cp.BiggestValue = new BiggestValueInfo();

            // When the report hides its main total line, that line is left out so its sums cannot
            // become the biggest value.
            if ((_parentReport.Options & ReportOptions.NoMainTotalLine) > 0)
            {
                foreach (DataSetLine dsl in this.Datas)
                {
                    if (dsl != this._TotalLevel)
                        dsl.InitBiggestValue();

                }
            }
            else
            {
                // Reads Datas, so this needs a linearized set.
                foreach (DataSetLine dsl in this.Datas)
                {
                    dsl.InitBiggestValue();

                }
            }

            foreach (SurveyParameter sp in _SurveysDef)
            {
                sp.OnInitBiggestValue(this);
            }

            //décide du grand arbitre du biggest
            BiggestReferenceValue = new BiggestValueInfo();
            // The reference value is the largest of the per-level biggest values; column and
            // survey values take no part in it.
            foreach (LevelParameter lp in _LevelsDef)
            {
                BiggestReferenceValue.TakeBiggest(lp.BiggestValue);
            }
        }

        /// <summary>
        /// Consolidates the data.
        /// </summary>
        /// <param name="ctx">The CTX.</param>
        public void ConsolidateData(ContexteMetier ctx)
        {
            // Grouping runs first so columns that share a details element have merged ExDataInfos
            // before they consolidate.
            RegroupDetailedColumns();
            // Walks the report's own description lists, which can be ordered differently from the
            // local arrays after ReOrganizeLevels or ReOrganizeDetails.
            foreach (ColumnParameter cp in _parentReport.ColumnsDesc)
            {
                cp.ConsolidateData(ctx, this, null);
                // A column's details element consolidates with that column passed as the third
                // argument, unlike all other calls here.
                if (cp.DetailsElement != null)
                    cp.DetailsElement.ConsolidateData(ctx, this, cp);
            }
            foreach (LevelParameter lp in _parentReport.LevelsDesc)
                lp.ConsolidateData(ctx, this, null);

            foreach (DetailParameter dp in _parentReport.DetailsDesc)
                dp.ConsolidateData(ctx, this, null);

            foreach (SurveyParameter sp in _parentReport.SurveysDesc)
                sp.ConsolidateData(ctx, this, null);
        }
        /// <summary>
        /// Called when [linearize].
        /// </summary>
        /// <param name="Traitment">The traitment.</param>
        /// <returns></returns>
        protected virtual List<DataSetLine> OnLinearize(ProgressTraitment Traitment)
        {
            // Fills a new list from the tree each time, so Resort never reuses the previous list.
            List<DataSetLine> ret = new List<DataSetLine>(_nbApproxRow);
            _TotalLevel.RepopulateOriginalData();
            _TotalLevel.Linearize(ret);
            // Calculations run after flattening because they read and write lines through the flat
            // list.
            CalculColumnsAdditions(Traitment, ret);

            return ret;

        }

        /// <summary>
        /// Calculs the columns additions.
        /// </summary>
        /// <param name="CalculTraitment">The calcul traitment.</param>
        /// <param name="publishingList">The publishing list.</param>
        private void CalculColumnsAdditions(ProgressTraitment CalculTraitment, List<DataSetLine> publishingList)
        {
            foreach (ColumnParameter c in _ColumnsDef)
            {
                // Plain columns need no calculation; other presentations are looked up by their
                // enum attribute.
                if (c.Presentation == ReportRelativeOp.Normal)
                    continue;

                DataSetCalculInfosAttribute attr = DataSetCalculInfosAttribute.ReturnAttribute(c.Presentation);
                // A presentation value without the attribute is skipped silently.
                if (attr == null)
                    continue;

                DataSetCalcul calc = attr.CreateDataSetCalcul(this, c);
                // FromTotal uses one context across the whole list; FromLevel restarts it for each
                // group of sibling lines.
                switch (attr.Method)
                {
                    case DataSetCalculInfosAttribute.DataSetCalculMethod.FromTotal:
                        calc.CalculOnSameContext(CalculTraitment, publishingList);
                        break;
                    case DataSetCalculInfosAttribute.DataSetCalculMethod.FromLevel:
                        calc.CalculOnLevelContext(CalculTraitment, publishingList);
                        break;
                    default:
                        continue;

                }
            }
        }


        /// <summary>
        /// Linearizes this instance.
        /// </summary>
        /// <returns></returns>
        public List<DataSetLine> Linearize(ProgressTraitment Traitment)
        {
            // Numbering of original data indexes restarts with every linearization.
            _CorrelColumnToOriginalData.Clear();
            foreach (ColumnParameter ep in _ColumnsDef)
                ep.ResolveResolvables();


            List<DataSetLine> ret;
            this._ComputeTraitment = Traitment;

            // The order matters: sorts are prepared before the tree is finalized and flattened,
            // and relativization runs on the finalized tree before calculations read it.
            PrepareDataSort();

            // Finalization is not repeated on later calls; only Clear makes it run again.
            if (!_DataFinalized)
            {
                _TotalLevel.DataFinalize();
                _DataFinalized = true;

            }

            DataRelativize();


            ret = OnLinearize(Traitment);

            // Sorted detail key lists are built after the linearization that fills them.
            foreach (ColumnParameter ep in _ColumnsDef)
                ep.GenerateSortedDKeyList();


            this._CacheDatas = ret;
            return this._CacheDatas;
        }

        /// <summary>
        /// Gets the differents columns details values.
        /// </summary>
        /// <param name="ep">The ep.</param>
        /// <returns></returns>
        public List<object> GetDifferentColumnsDetailsValues(ColumnParameter ep)
        {
            // Includes the entries RegroupDetailedColumns merged in from columns sharing the same
            // details element.
            List<object> cache = new List<object>(ep.ExDataInfos.Count);

            foreach (ColumnParameter.ExtendedInfo ei in ep.ExDataInfos)
                cache.Add(ei.MergeKey);


            return cache;
        }
        /// <summary>
        /// Gets the differents values.
        /// </summary>
        /// <param name="ep">Element parameter for total that refer or who's a family</param>
        /// <returns></returns>
        public List<object> GetDifferentValues(ElementParameter ep)
        {
            // The dictionary serves as a set, so each distinct value appears once, in the
            // dictionary's enumeration order.
            Dictionary<object, bool> cache = new Dictionary<object, bool>();
            if (ep is ColumnParameter)
            {
                // Columns are looked up by their position in the stored data, not their position
                // in the row.
                this._TotalLevel.GetDifferentValuesOnColumn(((ColumnParameter)ep).DataStockIndex, cache);
            }
            else if (ep is DetailParameter)
            {
                // Detail and level lookups use a 1-based position; for the second detail, lid is
                // 2. A parameter not in the array gives the array length.
                int lid = 0;
                foreach (DetailParameter dp in _DetailsDef)
                {
                    lid++;
                    if (dp == ep)
                        break;
                }
                _TotalLevel.GetDifferentValuesOnDetail(lid, cache);
            }
            else if (ep is LevelParameter)
            {
                int lid = 0;
                foreach (LevelParameter lp in _LevelsDef)
                {
                    lid++;
                    if (lp == ep)
                        break;
                }
                this._TotalLevel.GetDifferentValuesOnLevel(lid, cache);
            }
            else if (ep is SurveyParameter)
                return null;

            List<object> ret = new List<object>();
            ret.AddRange(cache.Keys);
            return ret;
        }

        /// <summary>
        /// Datas the relativize.
        /// </summary>
        private void DataRelativize()
        {
            // The tree is relativized only when at least one column shows values relative to a
            // column, a level or the total.
            bool RelativeDemanded = false;
            foreach (ColumnParameter cp in _ColumnsDef)
            {
                if (cp.Presentation == ReportRelativeOp.RelativeFromColumn ||
                    cp.Presentation == ReportRelativeOp.RelativeFromLevel ||
                    cp.Presentation == ReportRelativeOp.RelativeFromTotal)
                {
                    RelativeDemanded = true;
                    break;
                }
            }
            if (!RelativeDemanded)
                return;

            this._TotalLevel.Relativize();
        }

        /// <summary>
        /// Prepares the data sort.
        /// </summary>
        private void PrepareDataSort()
        {
            // Details are prepared before levels; each sort description receives the whole set.
            foreach (DetailParameter dp in _DetailsDef)
            {
                dp.SortDescription.PrepareSort(this);
            }
            foreach (LevelParameter lp in _LevelsDef)
            {
                lp.SortDescription.PrepareSort(this);
            }
        }

        /// <summary>
        /// Resorts this instance.
        /// </summary>
        /// <returns></returns>
        public List<DataSetLine> Resort(ProgressTraitment Traitment)
        {
            // Unlike Linearize, this neither resolves columns, finalizes nor relativizes; it sorts
            // and flattens again and reruns the column calculations.
            this._ComputeTraitment = Traitment;
            PrepareDataSort();
            this._CacheDatas = OnLinearize(Traitment);

            return this._CacheDatas;
        }

        /// <summary>
        /// Changes the culture.
        /// </summary>
        /// <param name="NewRenderCulture">The new render culture.</param>
        public void ChangeCulture(CultureInfo NewRenderCulture)
        {
            // Titles are resolved again with the new culture; stored line data and the cached list
            // stay as they were.
            this.RenderCulture = NewRenderCulture;
            foreach (ElementParameter ep in this._AllsDef)
            {
                ep.RenderCulture = NewRenderCulture;
                ep.ResolveTitle(this.Report);
            }
        }
        /// <summary>
        /// Raws the dump.
        /// </summary>
        /// <param name="Format">if set to <c>true</c> [format].</param>
        /// <returns></returns>
        public string RawDump(bool Format)
        {
            // One line of text per linearized line, with formatting chosen by Format.
            StringBuilder sb = new StringBuilder();
            foreach (DataSetLine dsl in Datas)
                sb.AppendLine(dsl.ToString(Format));

            return sb.ToString();
        }
        /// <summary>
        /// Re organize columns.
        /// </summary>
        public void ReOrganizeColumns()
        {
            // Sorts a copy of the local array and also sorts the report's own column list in place
            // by the same order.
            List<ColumnParameter> cp = new List<ColumnParameter>(_ColumnsDef);
            cp.Sort(VisualElementParameter.SortByOrder);
            _parentReport.ColumnsDesc.Sort(VisualElementParameter.SortByOrder);
            this._ColumnsDef = cp.ToArray();
        }
        /// <summary>
        /// Re organize levels.
        /// </summary>
        public void ReOrganizeLevels()
        {
            // Only the local array is reordered; the report's level list keeps its order.
            List<LevelParameter> lp = new List<LevelParameter>(_LevelsDef);
            lp.Sort(VisualElementParameter.SortByOrder);
            this._LevelsDef = lp.ToArray();
        }
        /// <summary>
        /// Re organize details.
        /// </summary>
        public void ReOrganizeDetails()
        {
            // Only the local array is reordered; the report's detail list keeps its order.
            List<DetailParameter> dp = new List<DetailParameter>(_DetailsDef);
            dp.Sort(VisualElementParameter.SortByOrder);
            this._DetailsDef = dp.ToArray();
        }

        /// <summary>
        /// Refreshes the conditions.
        /// </summary>
        public void RefreshConditions()
        {
            // Only active conditions resolve their operands against this set; columns have a style
            // and a multi-column line condition, levels and details a style and a show condition.
            foreach (ColumnParameter cp in _ColumnsDef)
            {
                if (cp.StyleCondition.IsActive)
                    cp.StyleCondition.ResolveOperandes(this);
                if (cp.ShowLineMultiColumnsCondition.IsActive)
                    cp.ShowLineMultiColumnsCondition.ResolveOperandes(this);
            }

            foreach (LevelParameter lp in _LevelsDef)
            {
                if (lp.StyleCondition.IsActive)
                    lp.StyleCondition.ResolveOperandes(this);

                if (lp.ShowCondition.IsActive)
                    lp.ShowCondition.ResolveOperandes(this);
            }

            foreach (DetailParameter dp in _DetailsDef)
            {
                if (dp.StyleCondition.IsActive)
                    dp.StyleCondition.ResolveOperandes(this);

                if (dp.ShowCondition.IsActive)
                    dp.ShowCondition.ResolveOperandes(this);
            }

        }
        /// <summary>
        /// Re organize columns, details and levels.
        /// </summary>
        public void ReOrganizeAll()
        {
            // Columns, then details, then levels; each sort is independent of the others.
            this.ReOrganizeColumns();
            this.ReOrganizeDetails();
            this.ReOrganizeLevels();
        }
        /// <summary>
        /// Init all references infos
        /// </summary>
        /// <param name="ctx">Instance des données</param>
        public void Init(ContexteMetier ctx, VReport ParentReport)
        {
            // Position of the next column in _ColumnsDef.
            int cid;

            this._parentReport = ParentReport;
            // Sized for every description of the report, filled in the order levels, details,
            // surveys, columns.
            this._AllsDef = new ElementParameter[_parentReport.LevelsDesc.Count + _parentReport.DetailsDesc.Count +
                _parentReport.ColumnsDesc.Count + _parentReport.SurveysDesc.Count];
            int i = 0;

            //Infos sur le niveau
            _nbLevels = 0;
            _LevelsDef = new LevelParameter[_parentReport.LevelsDesc.Count];
            foreach (LevelParameter Elp in _parentReport.LevelsDesc)
            {
                _LevelsDef[_nbLevels] = Elp;
                _AllsDef[i] = Elp;
                // Levels take row positions 0 to _nbLevels - 1.
                Elp.Init(this.RenderCulture, ctx, _nbLevels++);


                i++;
            }

            //Infos sur le détail
            _nbDetails = 0;
            _DetailsDef = new DetailParameter[_parentReport.DetailsDesc.Count];
            foreach (DetailParameter Edp in _parentReport.DetailsDesc)
            {
                _DetailsDef[_nbDetails] = Edp;
                _AllsDef[i] = Edp;

                // Details take the row positions that follow the levels.
                Edp.Init(this.RenderCulture, ctx, _nbLevels + _nbDetails++);

                i++;
            }

            _indexLevels = 0;
            // Detail keys start right after the level keys in the row.
            _indexDetails = _indexLevels + _nbLevels;


            // Running offset in the stored data; surveys fill it first, then columns continue from
            // it.
            int CumulDataSurvey = 0;
            //Infos sur les traitements
            _nbSurveys = 0;
            _SurveysDef = new SurveyParameter[_parentReport.SurveysDesc.Count];
            foreach (SurveyParameter Esp in _parentReport.SurveysDesc)
            {
                _SurveysDef[_nbSurveys] = Esp;
                _AllsDef[i] = Esp;
                // Each survey takes one row position, while its NbDataUsed values take stored-data
                // positions.
                Esp.SurveyInit(this.RenderCulture, ctx, _nbLevels + _nbDetails + _nbSurveys++, CumulDataSurvey);
                CumulDataSurvey += Esp.NbDataUsed;

                i++;
            }

            //Infos sur les colonnes
            _nbExtendedDatas = 0;
            cid = 0;
            _ColumnsDef = new ColumnParameter[_parentReport.ColumnsDesc.Count];
            // Row position of the first column value, just after the level, detail and survey
            // keys.
            int IndexData = _nbLevels + _nbDetails + _nbSurveys;
            List<ColumnParameter> lstColDetailed = new List<ColumnParameter>();
            foreach (ColumnParameter ecp in _parentReport.ColumnsDesc)
            {
                _ColumnsDef[cid++] = ecp;
                _AllsDef[i] = ecp;
                // Receives both the row position and the stored-data position. With 2 levels, 1
                // detail, no survey, a column A using 1 value and then a column B with a details
                // element using 2 values: A gets row 3 and stored 0; B gets row 4 and stored 1;
                // the row ends up with 7 positions and the lines store 3 values.
                ecp.InitColumn(this.RenderCulture, ctx, IndexData, CumulDataSurvey);
                if (ecp.DetailsElement != null)
                {
                    // A column with a details element takes one extra row position that does not
                    // count in the stored data.
                    IndexData++;
                    lstColDetailed.Add(ecp);
                }

                int ndu = ecp.NbDataUsed;
                IndexData += ndu;
                CumulDataSurvey += ndu;

                i++;
            }
            _DetailedColumnsDef = lstColDetailed.ToArray();
            // Conditions resolve only after every parameter has been initialized, since their
            // operands can refer to any of them.
            this.RefreshConditions();

            _nbDatas = CumulDataSurvey;
            _nbWaitedDatas = IndexData;
            //On initialise la ligne de total
            this.Clear();
        }
        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear() // RAZ des colonnes
        {
            // A new root at level 0 with key "TOTAL" and room for every stored value; the old tree
            // is released.
            _TotalLevel = new DataSetLine(this, null, 0, 0, "TOTAL", this._nbDatas);
            _DataFinalized = false;
            this._CacheDatas = null;
            _nbApproxRow = 1;
            _nbAddedDataRows = 0;
        }
        /// <summary>
        /// Adds the data.
        /// </summary>
        /// <param name="Mode">The data relevance.</param>
        /// <param name="Datas">The datas.</param>
        public void AddData2(DataRelevance Mode, params object[] Datas)
        {
            // The row must match the layout built by Init exactly; a row of 6 values for 7
            // positions throws before anything is changed.
            if (Datas.Length != this._nbWaitedDatas)
                throw new ArgumentException(LoadPack.StringFormat("Nombre incorrect de données (Passées : {0}, nécessaires : {1} !",
                    Datas.Length, _nbWaitedDatas));

            // In the key positions, the "¤" marker string becomes null.
            for (int j = 0; j < _nbLevels + _nbDetails + _nbSurveys; j++)
            {
                if ((Datas[j] is string) && ((string)Datas[j] == "¤"))
                {
                    Datas[j] = null;
                    continue;
                }
            }
            this._nbAddedDataRows++;
            // Any earlier linear list is dropped, so Linearize must run again before reading
            // Datas.
            this._CacheDatas = null;
            foreach (ColumnParameter cp in this._ColumnsDef)
            {
                for (int z = 0; z < cp.NbDataUsed; z++)
                {
                    int pos = cp.DataIndex + z;
                    // Database nulls become plain nulls before conversion.
                    if (Datas[pos] is DBNull)
                        Datas[pos] = null;

                    object v = Datas[pos];
                    if (v != null)
                    {
                        try
                        {
                            // Numeric column types are stored as decimal and text types as string,
                            // converted from whatever the caller passed.
                            switch (cp.Composantes[z].Type)
                            {
                                case ElementFieldType.Money:
                                case ElementFieldType.UnitPrice:
                                case ElementFieldType.Quantity:
                                case ElementFieldType.Percentage:
                                case ElementFieldType.Multiplic:
                                case ElementFieldType.Decimal:
                                    if (!(v is decimal))
                                        Datas[pos] = System.Convert.ToDecimal(v);
                                    break;
                                case ElementFieldType.Texte:
                                    if (!(v is string))
                                        Datas[pos] = v.ToString();
                                    break;

                            }
                        }
                        catch { }
                    }
                }

            }
            // The row array is changed in place, so a caller passing its own array sees the nulls
            // and conversions.
            _TotalLevel.AddData(Datas, Mode);


        }

        /// <summary>
        /// Adds the data.
        /// </summary>
        /// <param name="Datas">The datas.</param>
        public void AddData(params object[] Datas)
        {
            // Rows added here are always of primary relevance.
            this.AddData2(DataRelevance.Primary, Datas);
        }
        /// <summary>
        /// Types the of synthetic graph.
        /// </summary>
        /// <param name="Options">The options.</param>
        /// <returns></returns>
        public TypeGraphSerie TypeOfSyntheticGraph(ReportOptions Options)
        {
            // Reads the first level description, so the report must have at least one level.
            TypeGraphSerie TypeSerie = TypeGraphSerie.Histogramme;
            ElementFieldType eft = this.Report.LevelsDesc[0].Type;

            if ((eft == ElementFieldType.Date) || (eft == ElementFieldType.PTime) ||
                (eft == ElementFieldType.QTime) || (eft == ElementFieldType.NTime) || (eft == ElementFieldType.Time))
                TypeSerie = TypeGraphSerie.Ligne;

            // With neither PrimaryCourbe nor PrimaryHistogramme set, a date level goes from Ligne
            // to Histogramme and back to Ligne, and any other level from Histogramme to Ligne.
            if (((Options & ReportOptions.PrimaryCourbe) == 0) && TypeSerie == TypeGraphSerie.Ligne)
                TypeSerie = TypeGraphSerie.Histogramme;

            if (((Options & ReportOptions.PrimaryHistogramme) == 0) && TypeSerie == TypeGraphSerie.Histogramme)
                TypeSerie = TypeGraphSerie.Ligne;
            return TypeSerie;
        }
        /// <summary>
        /// Makes the synthetic graph.
        /// </summary>
        /// <param name="StatGraph">The statistic graph.</param>
        /// <param name="Options">The options.</param>
        /// <returns></returns>
        public Stat MakeSyntheticGraph(Stat StatGraph, ReportOptions Options)
        {
            // With no children, or more than 200, a new empty Stat is returned and the caller's
            // Stat is left untouched.
            if ((this.MainTotalLevelLine == null) || (MainTotalLevelLine.Childs == null) || (MainTotalLevelLine.Childs.Count == 0)
                || (MainTotalLevelLine.Childs.Count > 200))
                return new Stat();

            Stat st = StatGraph;
            if (st == null) { st = new Stat(); }
            // BeginStat is matched by EndStat in the finally block on every path that reaches this
            // point.
            st.BeginStat();
            try
            {
                st.Clear();
                if ((this == null) || (this.MainTotalLevelLine == null))
                    return st;

                // Keeps only visible columns marked for graphics whose type is numeric.
                List<ColumnParameter> CololnesInterressantes = new List<ColumnParameter>();
                foreach (ColumnParameter cp in this.Report.ColumnsDesc)
                {
                    if (cp.Visible && cp.ShowOnGraphics)
                    {
                        cp.ResolveTitle(this.Report);
                        ElementFieldType eft = cp.Type;
                        if ((eft == ElementFieldType.Money) || (eft == ElementFieldType.UnitPrice) ||
                            (eft == ElementFieldType.Quantity) || (eft == ElementFieldType.Percentage) || (eft == ElementFieldType.Multiplic) ||
                            (eft == ElementFieldType.Decimal))
                            CololnesInterressantes.Add(cp);
                    }
                }
                if ((CololnesInterressantes.Count > 0) && (this.Report.LevelsDesc.Count > 0) && (MainTotalLevelLine.Childs != null))
                {
                    // Money, UnitPrice and Multiplic columns use "#0.00" and Quantity "#0";
                    // Percentage and Decimal columns keep the format left by the column before
                    // them, starting from "#0.00".
                    String FmtDefault = "#0.00";
                    TypeGraphSerie TypeSerie = TypeOfSyntheticGraph(Options);

                    // One series per selected column, each holding one point per child of the
                    // total line.
                    Dictionary<ColumnParameter, Serie> listOfSeries = new Dictionary<ColumnParameter, Serie>();

                    foreach (ColumnParameter cp in CololnesInterressantes)
                    {
                        ElementFieldType eft = cp.Type;
                        switch (eft)
                        {
                            case ElementFieldType.Money:
                            case ElementFieldType.UnitPrice:
                            case ElementFieldType.Multiplic:
                                FmtDefault = "#0.00"; break;
                            case ElementFieldType.Quantity:
                                FmtDefault = "#0"; break;
                        }
                        foreach (DataSetLine dsl in MainTotalLevelLine.Childs)
                        {
                            // Each point is labelled with the child's key formatted by the first
                            // level description.
                            string L = this.Report.LevelsDesc[0].Format(dsl.Key).Text;
                            if (!listOfSeries.ContainsKey(cp))
                                listOfSeries.Add(cp, new Serie(cp.CompleteLocalizedTitle, FmtDefault, TypeSerie));
                            // Cells holding the string "-" add no point; other values that cannot
                            // be converted add a point of 0.
                            if ((!(dsl.ColumnsDatas[cp.DataStockIndex] is string)) || ((string)dsl.ColumnsDatas[cp.DataStockIndex] != "-"))
                            {
                                decimal d = default(decimal);
                                try { d = Convert.ToDecimal(dsl.ColumnsDatas[cp.DataStockIndex]); }
                                catch { }
                                listOfSeries[cp].Add(L, d);
                            }
                        }
                    }
                    if (listOfSeries.Count > 0)
                    {
                        foreach (KeyValuePair<ColumnParameter, Serie> kSer in listOfSeries)
                            st.Add(kSer.Key.Type.ToString(), kSer.Value);
                        return st;
                    }
                }

            }
            finally
            {
                st.EndStat();
            }
            return st;


        }
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"></see> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<DataSetLine> GetEnumerator()
        {
            // Throws a NullReferenceException while Datas is null.
            return Datas.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Datas.GetEnumerator();
        }


        /// <summary>
        /// Sets the libelle monnaie.
        /// </summary>
        /// <param name="LibelleMonnaie">The libelle monnaie.</param>
        public void SetLibelleMonnaie(string LibelleMonnaie)
        {
            this._LibelleMonnaie = LibelleMonnaie;
            if (_LibelleMonnaie == null) { _LibelleMonnaie = ""; }
        }

        /// <summary>
        /// Groups the detailed columns.
        /// </summary>
        private void RegroupDetailedColumns()
        {
            // For each column with a details element, collects the other such columns sharing the
            // same details element UID; the list stays null when there is none.
            foreach (ColumnParameter cp in _DetailedColumnsDef)
            {
                cp.SameDetailColumns = null;
                foreach (ColumnParameter cpdet in _DetailedColumnsDef)
                {
                    if (cp == cpdet)
                        continue;
                    if (cpdet.DetailsElement.UID == cp.DetailsElement.UID)
                    {
                        if (cp.SameDetailColumns == null)
                        {
                            cp.SameDetailColumns = new List<ColumnParameter>();
                        }
                        cp.SameDetailColumns.Add(cpdet);
                        // Merge keys of the partner columns are appended with data index -1; the
                        // calculations skip these entries, since they have no data of their own.
                        foreach (ColumnParameter.ExtendedInfo exi in cpdet.ExDataInfos)
                            if (!(cp.ExDataInfos.Contains(exi)))
                                cp.ExDataInfos.Add(new ColumnParameter.ExtendedInfo(-1, exi.MergeKey));
                    }
                }
            }
        }

        /// <summary>
        /// Associes a specified data index correlation to DataTable ES/ED/EP column
        /// </summary>
        /// <param name="DataIndex">Index de la donnée</param>
        /// <returns></returns>
        public int AssureExistsAndGetOriginalDataIndex(int DataIndex)
        {
            // The lock guards the map between lookup and insertion.
            lock (_CorrelColumnToOriginalData)
            {
                if (_CorrelColumnToOriginalData.ContainsKey(DataIndex))
                    return _CorrelColumnToOriginalData[DataIndex];
                // New indexes are numbered from the current count: seeing 7, then 3, then 7 gives
                // 0, 1, 0.
                int r = _CorrelColumnToOriginalData.Count;
                _CorrelColumnToOriginalData.Add(DataIndex, r);
                return r;

            }
        }
        /// <summary>
        /// Control the specified data index correlation to DataTable ES/ED/EP column
        /// </summary>
        /// <param name="DataIndex">Index of the data.</param>
        /// <returns></returns>
        public bool OriginalDataIndexExists(int DataIndex)
        {
            lock (_CorrelColumnToOriginalData)
            {
                // Checks without registering, unlike AssureExistsAndGetOriginalDataIndex.
                if (_CorrelColumnToOriginalData.ContainsKey(DataIndex))
                    return true;
                return false;

            }
        }

    }

    /// <summary>
    /// Base of column calculations, built by DataSetCalculInfosAttribute and run through one of two
    /// entry points chosen by the attribute's method.
    /// </summary>
    public abstract class DataSetCalcul
    {

        protected readonly DataSet _Set;
        protected readonly ColumnParameter _Column;

        /// <summary>
        /// Calculs the on same context.
        /// </summary>
        /// <param name="CalculTraitment">The calcul traitment.</param>
        /// <param name="publishingList">The publishing list.</param>
        public abstract void CalculOnSameContext(ProgressTraitment CalculTraitment, List<DataSetLine> publishingList);
        /// <summary>
        /// Calculs the on level context.
        /// </summary>
        /// <param name="CalculTraitment">The calcul traitment.</param>
        /// <param name="publishingList">The publishing list.</param>
        public abstract void CalculOnLevelContext(ProgressTraitment CalculTraitment, List<DataSetLine> publishingList);

        /// <summary>
        /// Derived types need a public constructor taking exactly a DataSet and a ColumnParameter,
        /// since Activator builds them from those two arguments.
        /// </summary>
        public DataSetCalcul(DataSet set, ColumnParameter column)
        {
            _Set = set;
            _Column = column;
        }
    }
    /// <summary>
    /// Multi-pass calculation: OnDataSetCalculInit returns the number of passes and a fresh
    /// context, and OnDataSetCalculPass is then called for each matching line on each pass, sharing
    /// that context.
    /// </summary>
    public abstract class DataSetCalcul<T> : DataSetCalcul
    {
        public DataSetCalcul(DataSet set, ColumnParameter column)
            : base(set, column)
        { }

        /// <summary>
        /// Called when [data set calcul init].
        /// </summary>
        /// <param name="contextData">The context data.</param>
        /// <returns></returns>
        protected abstract int OnDataSetCalculInit(out T contextData);
        /// <summary>
        /// Called when [data set calcul pass].
        /// </summary>
        /// <param name="dataLine">The data line.</param>
        /// <param name="dataStockIndex">Index of the data stock.</param>
        /// <param name="contextData">The context data.</param>
        /// <param name="noPass">The no pass.</param>
        protected abstract void OnDataSetCalculPass(DataSetLine dataLine, int dataStockIndex, T contextData, int noPass);

        /// <summary>
        /// Calculs the on same context.
        /// </summary>
        /// <param name="CalculTraitment">The calcul traitment.</param>
        /// <param name="publishingList">The publishing list.</param>
        public override void CalculOnSameContext(ProgressTraitment CalculTraitment, List<DataSetLine> publishingList)
        {
            // Runs on the column's main stored position, then on each extra position of a detailed
            // column.
            _CalculOnSameContext(CalculTraitment, publishingList, _Column.DataStockIndex);
            if (_Column.DetailsElement != null)
            {
                foreach (ColumnParameter.ExtendedInfo inf in _Column.ExDataInfos)
                {
                    // Merged entries with data index -1 have no stored data and are skipped.
                    if (inf.DataIndex >= 0)
                        _CalculOnSameContext(CalculTraitment, publishingList, inf.DataIndex);

                }

            }
        }
        /// <summary>
        /// Calculs the on same context.
        /// </summary>
        /// <param name="CalculTraitment">The calcul traitment.</param>
        /// <param name="publishingList">The publishing list.</param>
        /// <param name="dataStockIndex">Index of the data stock.</param>
        private void _CalculOnSameContext(ProgressTraitment CalculTraitment, IEnumerable publishingList, int dataStockIndex)
        {
            if (publishingList == null)
                return;

            // Levels are handled from the deepest up to 0, and detail levels from the highest down
            // to 0.
            for (int lvl = _Set._LevelsDef.Length; lvl >= 0; lvl--)
            {
                for (int dline = _Set._DetailsDef.Length; dline >= 0; dline--)
                {
                    if (dline > 0)
                    {
                        // Each detail line of the total line at this detail level starts its own
                        // context and passes.
                        foreach (DataSetLine dsl in this._Set._TotalLevel.Details)
                        {
                            if (dsl.DetailLevel == dline)
                            {
                                object key = dsl.Key;


                                T contextData;
                                int nbPasses = OnDataSetCalculInit(out contextData);

                                for (int pass = 1; pass <= nbPasses; pass++)
                                {
                                    int passNo = pass;
                                    foreach (DataSetLine dlsCalc in publishingList)
                                    {
                                        // Cancellation is checked on every line visited in every
                                        // pass.
                                        CalculTraitment.CancelCheck();
                                        object dataToCompute = dlsCalc.ColumnsDatas[dataStockIndex];
                                        if ((dlsCalc.Level == lvl) && (dlsCalc.DetailLevel == dline) && (dlsCalc.Key == key)
                                            && dline == 0)
                                        {
                                            OnDataSetCalculPass(dlsCalc, dataStockIndex, contextData, passNo);

                                        }


                                    }

                                }
                            }
                        }
                    }
                    else
                    {
                        // One context covers all lines of this level in the given list, so with 3
                        // passes over 10 such lines the pass method is called 30 times.
                        T contextData;
                        int nbPasses = OnDataSetCalculInit(out contextData);

                        for (int pass = 1; pass <= nbPasses; pass++)
                        {
                            int passNo = pass;
                            foreach (DataSetLine dlsCalc in publishingList)
                            {
                                CalculTraitment.CancelCheck();
                                object dataToCompute = dlsCalc.ColumnsDatas[dataStockIndex];
                                // Only plain level lines, with detail level 0, are passed to the
                                // calculation.
                                if ((dlsCalc.Level == lvl) && (dlsCalc.DetailLevel == dline) && dline == 0)
                                {
                                    OnDataSetCalculPass(dlsCalc, dataStockIndex, contextData, passNo);

                                }


                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Calculs the on level context.
        /// </summary>
        /// <param name="CalculTraitment">The calcul traitment.</param>
        /// <param name="publishingList">The publishing list.</param>
        public override void CalculOnLevelContext(ProgressTraitment CalculTraitment, List<DataSetLine> publishingList)
        {
            // An empty list leaves every line unchanged.
            if ((publishingList == null) || (publishingList.Count < 1))
                return;

            // Starts from the first published line alone and then follows child lists down the
            // tree.
            _CalculOnLevelContext(CalculTraitment, new DataSetLine[] { publishingList[0] }, _Column.DataStockIndex);
            if (_Column.DetailsElement != null)
            {
                foreach (ColumnParameter.ExtendedInfo inf in _Column.ExDataInfos)
                {
                    if (inf.DataIndex >= 0)
                        _CalculOnLevelContext(CalculTraitment, new DataSetLine[] { publishingList[0] }, inf.DataIndex);

                }

            }
        }

        /// <summary>
        /// Calculs the on level context.
        /// </summary>
        /// <param name="CalculTraitment">The calcul traitment.</param>
        /// <param name="publishingList">The publishing list.</param>
        /// <param name="dataStockIndex">Index of the data stock.</param>
        private void _CalculOnLevelContext(ProgressTraitment CalculTraitment, IEnumerable publishingList, int dataStockIndex)
        {
            if (publishingList == null)
                return;

            // Calculates over this group of siblings first, so each context spans only lines
            // sharing one parent.
            _CalculOnSameContext(CalculTraitment, publishingList, dataStockIndex);



            // With a root holding A and B, and A holding a1 and a2, the groups are [root], then
            // [A, B], then [a1, a2], then B's children; each gets its own context.
            foreach (DataSetLine dlsChild in publishingList)
            {
                if (dlsChild.Childs != null)
                    _CalculOnLevelContext(CalculTraitment, dlsChild.Childs, dataStockIndex);

            }
        }

    }

    /// <summary>
    /// Attached to enum fields to name the calculation type and the way it runs.
    /// </summary>
    public class DataSetCalculInfosAttribute : Attribute
    {
        public readonly DataSetCalculMethod Method;
        public enum DataSetCalculMethod
        {
            FromTotal, FromLevel
        }
        /// <summary>
        /// Must derive from DataSetCalcul and have a constructor taking a DataSet and a
        /// ColumnParameter.
        /// </summary>
        public readonly Type CalculType;
        public DataSetCalculInfosAttribute(Type CalculType, DataSetCalculMethod Method)
        {
            this.CalculType = CalculType;
            this.Method = Method;
        }
        /// <summary>
        /// Creates the data set calcul.
        /// </summary>
        /// <param name="set">The set.</param>
        /// <returns></returns>
        public DataSetCalcul CreateDataSetCalcul(DataSet set, ColumnParameter column)
        {
            // Activator picks the constructor that matches the two arguments and throws if there
            // is none.
            return (DataSetCalcul)Activator.CreateInstance(CalculType, new object[] { set, column });
        }

        public static DataSetCalculInfosAttribute ReturnAttribute(object value)
        {
            try
            {
                // Reads the attribute from the enum field named by the value; a null value, a
                // value with no name or a field without the attribute all end in the catch and
                // give null.
                return (DataSetCalculInfosAttribute)value.GetType()
                    .GetField(Enum.GetName(value.GetType(), value))
                    .GetCustomAttributes(typeof(DataSetCalculInfosAttribute), false)[0];
            }
            catch
            {
                return null;
            }
        }

    }
}

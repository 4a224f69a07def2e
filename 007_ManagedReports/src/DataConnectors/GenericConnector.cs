/*
 * Base class for report data connectors. Init takes a connector description and turns each field
 * into a FieldDataDefinition backed by one or more FieldDataComposante entries, each under a
 * unique UID; fields detailed by another element also get a DetailedDataInfo. Subclasses supply
 * rows through OnFetchDatas and an optional total row through OnFetchTotal. FetchDatas runs OnInit
 * and the described sort once, fetches the total when a field needs it, then has every definition
 * declare its raw values to its LibWrapper so labels can later be loaded in one batch. Init must
 * come before FetchDatas, because the first fetch reads the description's sort order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Collections.Concurrent;


using LoadResources;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using DynamicCodes;
using VReport;
using VReport.Constantes;
using static VReport.Configuration.ElementParameter;
using VReport.ReportDatas;
using IOLicence;



using ManagedReports.Elements;

namespace ManagedReports.DataConnectors
{
    /// <summary>
    /// Subclasses implement TotalRows, OnFetchTotal and OnFetchDatas; OnSort, OnChangeWhereData,
    /// OnInit, OnCreateComposante and the invalidation methods are optional hooks.
    /// </summary>
    public abstract class GenericConnector
    {
        /// <summary>
        /// Set once by Init; a second Init call throws while this is non-null.
        /// </summary>
        public ConnectorDesc GlobalDefinition;
        
        /// <summary>
        /// True once at least one composante has been registered, that is, once some field resolved
        /// to a SQL or operation element.
        /// </summary>
        public bool Inited { get { return DataComposantes.Count > 0; } }

        /// <summary>
        /// Set when any field uses DispatchFromTotal, so FetchDatas knows it must load the total
        /// row.
        /// </summary>
        private bool _Totalize;
        /// <summary>
        /// Whether _TotalRow is current; InvalidateCache clears it so the next FetchDatas reloads
        /// the total.
        /// </summary>
        private bool _HaveTotalized;

        /// <summary>
        /// Field definitions keyed by the field UID after FindUniqueElementUID has made it unique.
        /// </summary>
        private ConcurrentDictionary<string, FieldDataDefinition> __DataDefinitions =
            new ConcurrentDictionary<string, FieldDataDefinition>();

        /// <summary>
        /// Composantes keyed by unique UID; each DataIndex is this dictionary's count at
        /// registration, so indices follow registration order.
        /// </summary>
        protected ConcurrentDictionary<string, FieldDataComposante> DataComposantes =
            new ConcurrentDictionary<string, FieldDataComposante>();

        /// <summary>
        /// Fields of the current sort order; OnSort replaces it, and invalid fields are filtered
        /// out before it is set.
        /// </summary>
        protected SComputedField[] SortingFields = null;
        /// <summary>
        /// Detail info keyed by field UID; stays null unless some field has DetailBy.
        /// </summary>
        protected ConcurrentDictionary<string, DetailedDataInfo> _Details;

        /// <summary>
        /// Cleared after the first FetchDatas has run OnInit and the initial sort.
        /// </summary>
        private bool _DoInitialization = true;

        private readonly EMElementLibrary _ElementsLibrary = null;
        private readonly Rights _UserRights = null;
        /// <summary>
        /// Values set through SetAutoFilterData, keyed by filter key; a later value for the same
        /// key replaces the earlier one.
        /// </summary>
        private ConcurrentDictionary<string, object> _AutoFiltersDatas = new ConcurrentDictionary<string, object>();

        public abstract int TotalRows { get; }

        public GenericConnector(EMElementLibrary library, Rights userRights)
        {
            _ElementsLibrary = library;
            _UserRights = userRights;
        }

        /// <summary>
        /// Only switches totals on; there is no call that switches them off again.
        /// </summary>
        public void Totalize()
        {
            _Totalize = true;
        }

        /// <summary>
        /// Throws when GlobalDefinition is already set; otherwise stores the description and builds
        /// every field.
        /// </summary>
        public void Init(ConnectorDesc connectorDescription)
        {
            if (GlobalDefinition != null)
                throw new LException("Connecteur de données déjà initialisé !");

            GlobalDefinition = connectorDescription;
            _Init();
        }

        /// <summary>
        /// Works in two passes because the FieldDataDefinition constructor looks up _Details for
        /// fields with DetailBy, so every detail entry has to exist before the first AddNewField
        /// call.
        /// </summary>
        private void _Init()
        {
            // Each detailed field gets the next index, in field order: 0, 1, 2 and so on.
            int detailIndex = 0;
            foreach(ConnectorDesc.Field f in GlobalDefinition.Fields)
            {
                if (f.ValueRecompute == ValueTransformation.DispatchFromTotal)
                {
                    this.Totalize();
                }

                if(f.DetailBy != null)
                {
                    if(_Details == null)
                        _Details = new ConcurrentDictionary<string, DetailedDataInfo>();

                    DetailedDataInfo di = new DetailedDataInfo(detailIndex++);
                    di.DetailField = new ComputedField(_ElementsLibrary, f.DetailBy.UID, f.DetailBy.LibUID, f.DetailBy.CustomElement);
                    di.CustomSQL = f.CustomDetailSQLForKeys;

                    // TryAdd keeps the first entry when two fields share a UID.
                    _Details.TryAdd(f.UID, di);
                }
            }

            foreach (ConnectorDesc.Field f in GlobalDefinition.Fields)
            {
               AddNewField(_ElementsLibrary, f);
            }
        }

        /// <summary>
        /// Null entries and fields whose element does not resolve to a SQL element are dropped; an
        /// empty or null list gives an empty sort order.
        /// </summary>
        public void Sort(EMElementLibrary library, params ConnectorDesc.SortingField[] sortingFields)
        {
            List<SComputedField> sortElements = new List<SComputedField>();

            if (sortingFields != null)
            {
                foreach (ConnectorDesc.SortingField cdf in sortingFields)
                {
                    if(cdf != null)
                    {
                        SComputedField scf = new SComputedField(library, cdf.UID, cdf.LibUID, cdf.CustomElement, cdf.Ascending);

                        if (scf.IsValid)
                            sortElements.Add(scf);
                    }
                }
            }

            // Invalidating after OnSort makes the next FetchDatas reload the total row.
            this.OnSort(library, sortElements.ToArray());
            this.InvalidateCache();
        }

        protected virtual void OnSort(EMElementLibrary library, SComputedField[] sortElements)
        {
            SortingFields = sortElements;
        }

        /// <summary>
        /// Returns the UID unchanged when it is free; otherwise it drops the text after the last
        /// slash and tries numbered suffixes from 2 upward. For example, if "A/1" is taken the stem
        /// is "A" and "A/2", then "A/3" and so on are tried; if "A" is taken (no slash) the stem is
        /// "A" itself and the first try is "A/2".
        /// </summary>
        private string FindUniqueComposanteUID(string originalUID)
        {
            if (!DataComposantes.ContainsKey(originalUID)) return originalUID;

            string uidt = "";
            int indice = 1;
            int pos = originalUID.LastIndexOf('/');
            if (pos >= 0)
                uidt = originalUID.Substring(0, pos);
            else uidt = originalUID;

            indice++;
            while (DataComposantes.ContainsKey(uidt + "/" + indice.ToString())) indice++;

            return uidt + "/" + indice.ToString();
        }

        /// <summary>
        /// Same numbering scheme as FindUniqueComposanteUID, checked against the definition
        /// dictionary instead of the composantes.
        /// </summary>
        private string FindUniqueElementUID(string originalUID)
        {
            if (!__DataDefinitions.ContainsKey(originalUID)) return originalUID;

            string uidt = "";
            int indice = 1;
            int pos = originalUID.LastIndexOf('/');
            if (pos >= 0)
                uidt = originalUID.Substring(0, pos);
            else uidt = originalUID;

            indice++;
            while (__DataDefinitions.ContainsKey(uidt + "/" + indice.ToString())) indice++;

            return uidt + "/" + indice.ToString();
        }

        /// <summary>
        /// Builds the definition for one field, registers its composantes, then registers the
        /// definition itself under a UID that is made unique. The field's UID is rewritten to that
        /// UID, so GetFieldDataDefinitionFor finds the definition with the same field object.
        /// Duplicate keys on TryAdd throw NotSupportedException.
        /// </summary>
        protected void AddNewField(EMElementLibrary library, ConnectorDesc.Field field)
        {
            // Called first so that field.Element is resolved before the definition copies it.
            field.Init(library);

            FieldDataDefinition fdd = new FieldDataDefinition(library, this, field);
            fdd.Rights = library.GetRight(_UserRights, field.Element);

            if (field.Element != null)
            {
                if (field.DataOperation == DataOperation.None) // Opération par défaut
                    field.DataOperation = ConnectorDesc.Field.GetDefaultOperationFor(field.Element.Type);

                // A reference field with no label query chosen gets one from the element; because
                // the loop overwrites on every pass, the last query in SQLGetRowLibs wins.
                if (field.Type == ElementFieldType.Reference)
                {
                    if (field.LibUID == "" || field.LibUID == null)
                    {
                        if (fdd.Element.SQLGetRowLibs.Length > 0)
                            foreach (EMSQLQuery data in fdd.Element.SQLGetRowLibs)
                                field.LibUID = data.UID;
                    }
                }

                // Only fields with a label query get a LibWrapper, and only those collect keys in
                // ScanDatas.
                if (field.LibUID != null && field.LibUID != "")
                {
                    fdd.LibWrapper = new LibWrapper(field.Element, field.LibUID);
                }
            }

            // A plain SQL element gives exactly one composante, using the field's own UID and
            // operation.
            EMSQLElement element = fdd.Element as EMSQLElement;
            if (element != null)
            {
                FieldDataComposante fieldComp = OnCreateComposante(new FieldDataComposante(
                            FindUniqueComposanteUID(fdd.OriginalDefinition.UID),
                            fdd,
                            this.DataComposantes.Count,
                            element,
                            fdd.OriginalDefinition.DataOperation));
                
                if (!this.DataComposantes.TryAdd(fieldComp.UID, fieldComp))
                    throw new NotSupportedException("Identifiant déjà distribué !");

                fdd.Composantes = new FieldDataComposante[] { fieldComp };
            }
            else
            {
                // An operation element gives one composante per primary data item, each with the
                // operation derived from that item's aggregate mode. An element of neither kind
                // registers no composante.
                EMOperationElement opElt = fdd.Element as EMOperationElement;

                if (opElt != null)
                {
                    fdd.Composantes = new FieldDataComposante[opElt.PrimaryData.Length];

                    for(int i = 0; i < opElt.PrimaryData.Length; i++)
                    {
                        EMOperationComposante opc = opElt.PrimaryData[i];
                        DataOperation DOp = SqlConnector.AggregatModeToDataOperation(opc.AgregatMode);

                        FieldDataComposante fieldComp = OnCreateComposante(new FieldDataComposante(
                            FindUniqueComposanteUID(opc.SqlElement.UID),
                            fdd,
                            this.DataComposantes.Count,
                            opc.SqlElement,
                            DOp));

                        if (!this.DataComposantes.TryAdd(fieldComp.UID, fieldComp))
                            throw new NotSupportedException("Identifiant déjà distribué !");

                        fdd.Composantes[i] = fieldComp;
                    }
                }
            }

            string eluid;
            eluid = FindUniqueElementUID(fdd.OriginalDefinition.UID);
            fdd.OriginalDefinition.UID = eluid;


            if (!__DataDefinitions.TryAdd(eluid, fdd))
                throw new NotSupportedException("Identifiant déjà distribué !");
        }

        /// <summary>
        /// Adds or replaces one filter value, then passes every stored filter to OnChangeWhereData.
        /// </summary>
        public void SetAutoFilterData(string filterKey, object value)
        {
            this._AutoFiltersDatas.AddOrUpdate(filterKey, value, (o,n)=>{return value;});

            OnChangeWhereData(this._AutoFiltersDatas.ToArray());
        }

        /// <summary>
        /// Unlike the single-key overload, only the pairs given here are passed to
        /// OnChangeWhereData, although all of them are also stored.
        /// </summary>
        public void SetAutoFilterData(params KeyValuePair<string, object>[] values)
        {
            foreach (KeyValuePair<string, object> value in values)
                this._AutoFiltersDatas.AddOrUpdate(value.Key, value.Value, (o, n) => { return value.Value; });
            
           OnChangeWhereData(values);
        }

        /// <summary>
        /// A missing key returns null. A string sequence is joined with '§', so ["A","B"] becomes
        /// "A§B". A plain string is not an IEnumerable&lt;string&gt; and is returned as it is.
        /// </summary>
        public object GetAutoFilterData(string filterKey)
        {
            object returned = null;
            _AutoFiltersDatas.TryGetValue(filterKey, out returned);

            if(returned is IEnumerable<string>)
            {
                StringBuilder sb = new StringBuilder();
                int i = 0;
                foreach(string v in (returned as IEnumerable<string>))
                {
                    if (i > 0) sb.Append('§');
                    sb.Append(v);
                    i++;
                }

                return sb.ToString();
            }

            return returned;
        }

        public KeyValuePair<string, object>[] GetAutoFilterData()
        {
            return this._AutoFiltersDatas.ToArray();
        }

        /// <summary>
        /// Row returned by OnFetchTotal; DispatchFromTotal fields divide their row values by the
        /// matching value on this row.
        /// </summary>
        private MetierData _TotalRow = null;
        public MetierData TotalRow
        {
            get
            {
                return _TotalRow;
            }
        }

        protected abstract MetierData OnFetchTotal(ContexteMetier context);

        protected abstract List<MetierData> OnFetchDatas(ContexteMetier context, int start, int len);

        /// <summary>
        /// The default only invalidates the cache, which makes the next fetch reload the total.
        /// </summary>
        protected virtual void OnChangeWhereData(KeyValuePair<string, object>[] filtersData)
        {
            this.InvalidateCache();
        }

        protected virtual void OnInit(ContexteMetier context, EMElementLibrary library)
        {
            this.InvalidateCache();
        }

        /// <summary>
        /// Matches on field.UID, which AddNewField may have rewritten to its unique form; returns
        /// null when no definition exists.
        /// </summary>
        public FieldDataDefinition GetFieldDataDefinitionFor(ConnectorDesc.Field field)
        {
            FieldDataDefinition returned = null;
            if (__DataDefinitions.TryGetValue(field.UID, out returned))
                return returned;

            return null;
        }

        /// <summary>
        /// len of -1 means all rows from start on; any positive len limits the count. Any other len
        /// gives an empty list, but the one-time initialisation and the total fetch still run. A
        /// negative start is treated as 0.
        /// </summary>
        public List<MetierData> FetchDatas(ContexteMetier context, int start=0, int len=-1)
        {
            if (this._DoInitialization)
            {
                OnInit(context, _ElementsLibrary);
                // Fails if Init was never called, because GlobalDefinition is still null.
                this.Sort(_ElementsLibrary, GlobalDefinition.SortBy);

                _DoInitialization = false;
            }

            if (this._Totalize && !this._HaveTotalized)
            {
                _HaveTotalized = true;

                _TotalRow = OnFetchTotal(context);
            }

            if (start < 0) start = 0;

            if(len > 0 || len == -1)
            {
                List<MetierData> datas = OnFetchDatas(context, start, len);

                // Declares the fetched values in each definition's LibWrapper so labels can later
                // be loaded in one query.
                foreach (FieldDataDefinition fdd in __DataDefinitions.Values)
                    fdd.ScanDatas(context, datas);

                return datas;
            }

            return new List<MetierData>();
        }

        /// <summary>
        /// Empties the detail keys of every detailed field so they can be collected again.
        /// </summary>
        public virtual void InvalidateDetails()
        {
            if(this._Details != null)
                foreach (DetailedDataInfo cdi in _Details.Values)
                    cdi.Clean();
        }

        public virtual void InvalidateCache()
        {
            this._HaveTotalized = false;
        }

        public override string ToString()
        {
            if (this.GlobalDefinition == null) return "??";
            return this.GlobalDefinition.ToString();
        }

        /// <summary>
        /// Hook that lets subclasses wrap or replace each composante before it is registered; the
        /// default returns it unchanged.
        /// </summary>
        protected virtual FieldDataComposante OnCreateComposante(FieldDataComposante primaryDefinition) { return primaryDefinition; }

        /// <summary>
        /// One SQL element read on behalf of a field definition; rows are read by UID and SQL field
        /// name.
        /// </summary>
        public class FieldDataComposante
        {
            public readonly string UID;
            public readonly DataOperation Operation;
            public readonly FieldDataDefinition Parent;
            public readonly int DataIndex;
            public readonly EMSQLElement Element;

            /// <summary>
            /// Copy constructor, for subclasses that build their own composante from the one given
            /// to OnCreateComposante.
            /// </summary>
            public FieldDataComposante(FieldDataComposante other)
            {
                this.UID = other.UID;
                this.Operation = other.Operation;
                this.DataIndex = other.DataIndex;
                this.Element = other.Element;
                this.Parent = other.Parent;
            }

            public FieldDataComposante(string uid, FieldDataDefinition parent, int index, EMSQLElement element, DataOperation operation)
            {
                this.UID = uid;
                this.Operation = operation;
                this.Parent = parent;
                this.DataIndex = index;
                this.Element = element;

                // A SQL field that already contains an aggregate always gets Unique, whatever
                // operation was requested.
                if (this.Element.SQLField.ContainsAgreggat)
                    this.Operation = DataOperation.Unique;
            }
        }

        /// <summary>
        /// Runtime view of one described field: resolved element, composantes, optional formula,
        /// detail info, label wrapper and read rights.
        /// </summary>
        public class FieldDataDefinition : IDynamicCaller
        {
            public readonly GenericConnector ParentConnector;
            public readonly ConnectorDesc.Field OriginalDefinition;
            public readonly EMElement Element;
            public readonly EMElement AvgElement;
            public readonly DetailedDataInfo DetailedData = null;
            public readonly DynamicMathFormula DynamicFormula = null;
            public LibWrapper LibWrapper = null;
            public FieldDataComposante[] Composantes;

            public bool Rights = false;
            
            public FieldDataDefinition(EMElementLibrary library, GenericConnector parentConnector, ConnectorDesc.Field originalDefinition)
            {
                this.ParentConnector = parentConnector;
                this.OriginalDefinition = originalDefinition;
                this.Element = originalDefinition.Element;

                // A DetailBy field expects _Details to have been built in _Init's first pass;
                // without a matching entry, DetailedData stays null.
                if (originalDefinition.DetailBy != null)
                {
                    if (parentConnector._Details.ContainsKey(originalDefinition.UID))
                        DetailedData = parentConnector._Details[originalDefinition.UID];
                }

                AvgElement = null;

                // Any text after the last slash is dropped before the library lookup, as long as
                // that slash is not the first character: "X/2" looks up "X".
                if (originalDefinition.AverageUID != null && originalDefinition.AverageUID != "")
                {
                    string avgEltUID = originalDefinition.AverageUID;
                    int poslastslash = avgEltUID.LastIndexOf('/');
                    if (poslastslash > 0) avgEltUID = avgEltUID.Substring(0, poslastslash);
                    AvgElement = library[avgEltUID];
                }

                EMOperationElement operationElement = this.Element as EMOperationElement;
                if(operationElement != null)
                {
                    // If the formula cannot be cached, DynamicFormula stays null and GetRawData
                    // reads the first composante directly.
                    try
                    {
                        this.DynamicFormula = DynamicMathFormula.CacheDynamicMathFormula(operationElement.ExecutableFormula);
                    }
                    catch { }
                }
            }

            /// <summary>
            /// Declares the value of each row, and one value per detail key when the field is
            /// detailed, so LibWrapper can load all their labels together.
            /// </summary>
            internal void ScanDatas(ContexteMetier context, IEnumerable<MetierData> dataList)
            {
                if (LibWrapper == null) return;

                foreach (MetierData row in dataList)
                {
                    LibWrapper.Declare(GetRawData(context, row));

                    if (DetailedData != null)
                        foreach (object ikey in DetailedData)
                            LibWrapper.Declare(GetRawData(context, row, ikey));
                }
            }

            /// <summary>
            /// Returns null when rights are missing or any step throws. Without a formula, it reads
            /// the first composante. With one, it reads every composante and passes the list to the
            /// formula; null inputs are replaced by the type's transformed null object unless the
            /// element handles nulls. indice selects a detail key.
            /// </summary>
            public object GetRawData(ContexteMetier context, MetierData row, object indice=null, bool transform=true)
            {
                try
                {
                    if (!Rights) return null;

                    object rtnvalue = null;
                    if(DynamicFormula == null)
                    {
                        if (Composantes.Length > 0)
                            rtnvalue = row.GetElement(Composantes[0].UID, Composantes[0].Element.SQLField.SQLField, indice);
                    }
                    else
                    {
                        EMOperationElement asOpElt = Element as EMOperationElement;
                        bool handleNull = false;
                        if (asOpElt != null)
                            handleNull = asOpElt.FormulaHandleNull;

                        object[] pdatas = new object[Composantes.Length];
                        for(int i=0; i < Composantes.Length; i++)
                        {
                            object txtdata = row.GetElement(Composantes[i].UID, Composantes[i].Element.SQLField.SQLField, indice);
                            if (txtdata != null || handleNull)
                            {
                                pdatas[i] = txtdata;
                                continue;
                            }

                            pdatas[i] = DataSetLine.GetTransformedNullObject(asOpElt.Type);
                        }
                        rtnvalue = DynamicFormula.Evaluate(this, pdatas);
                    }

                    // Dispatch divides the row value by the same field's value on the total row,
                    // read with transform off so the lookup does not recurse. Row 25 with total
                    // 200 gives 0.125; a zero total gives 0; a missing total row or total value
                    // gives null.
                    if (transform && OriginalDefinition.ValueRecompute == ValueTransformation.DispatchFromTotal)
                    {
                        MetierData totalRow = ParentConnector._TotalRow;
                        if (totalRow != null)
                        {
                            object totalValue = this.GetRawData(context, totalRow, indice, false);

                            if (totalValue != null)
                            {
                                decimal tvalue = Convert.ToDecimal(totalValue);
                                if (tvalue != 0) return Convert.ToDecimal(rtnvalue) / tvalue;

                                return 0.0m;
                            }
                            else rtnvalue = null;
                        }
                        else rtnvalue = null;
                    }

                    return rtnvalue;
                }
                catch { return null; }
            }

            /// <summary>
            /// Returns "" when there is no element and "-" when rights are missing; otherwise
            /// formats the raw value with the user's culture and the label wrapper.
            /// </summary>
            public string GetFormatedData(ContexteMetier context, MetierData row, object indice=null)
            {
                if (Element == null) return "";
                if (!Rights) return "-";

                return OriginalDefinition.GetFormatedData(
                    GetRawData(context, row, indice),
                    context.UserParams.ProfilCulture, LibWrapper, null, context);
            }
        }

        /// <summary>
        /// Resolves a SQL element by UID, or takes the custom element given, plus the optional
        /// label query whose UID matches libuid.
        /// </summary>
        public class ComputedField
        {
            public readonly EMSQLElement Element;
            public readonly EMSQLQuery LibQuerySelected;

            public bool IsValid
            {
                get
                {
                    return Element != null;
                }
            }

            public ComputedField(EMElementLibrary library, string uid, string libuid=null, EMSQLElement customElt=null)
            {
                // The library lookup is cast to EMSQLElement, so a UID naming any other kind of
                // element leaves the field invalid.
                if (customElt == null)
                    Element = library[uid] as EMSQLElement;
                else Element = customElt;

                if (Element != null)
                {
                    if(libuid != null && Element.SQLGetRowLibs != null)
                    {
                        foreach(EMSQLQuery sq in Element.SQLGetRowLibs)
                        {
                            if(sq.UID == libuid)
                            {
                                this.LibQuerySelected = sq;
                                break;
                            }
                        }
                    }
                }
            }

            public override string ToString()
            {
                if (Element != null) return Element.ToString();
                return base.ToString();
            }
        }

        /// <summary>
        /// Sort key: a computed field plus its direction.
        /// </summary>
        protected class SComputedField : ComputedField
        {
            public bool Ascending = true;

            public SComputedField(EMElementLibrary library, string uid, string libuid=null, EMSQLElement customElt=null, bool ascending=true) : 
                base(library, uid, libuid, customElt)
            {
                this.Ascending = ascending;
            }
        }

        /// <summary>
        /// Gives each distinct detail key a dense index in order of first use and enumerates the
        /// keys in that order.
        /// </summary>
        public class DetailedDataInfo : IEnumerable<object>
        {
            /// <summary>
            /// Position of this detailed field among all detailed fields, as numbered in _Init.
            /// </summary>
            public readonly int IndexDetail;
            public ComputedField DetailField = null;
            public string CustomSQL;

            public int Count { get { return _OrderedKeys.Count; } }

            private List<object> _OrderedKeys = new List<object>();
            private Dictionary<object, int> _UsedKeys = new Dictionary<object, int>();

            internal DetailedDataInfo(int indexDetail)
            {
                this.IndexDetail = indexDetail;
            }

            /// <summary>
            /// Returns -1 for a key that was never created.
            /// </summary>
            public int GetKeyIndice(object key)
            {
                if (this._UsedKeys.ContainsKey(key))
                    return this._UsedKeys[key];

                return -1;
            }

            /// <summary>
            /// Returns the existing index or appends the key; for keys "X", "Y", "X" the results
            /// are 0, 1, 0.
            /// </summary>
            public int CreateKeyIndice(object key)
            {
                int returned = 0;
                if (!this._UsedKeys.ContainsKey(key))
                {
                    returned = this._UsedKeys.Count;

                    this._UsedKeys.Add(key, returned);
                    this._OrderedKeys.Add(key);
                }
                else returned = this._UsedKeys[key];

                return returned;
            }

            /// <summary>
            /// Both collections are cleared together so that indices restart at 0 and stay in line
            /// with the ordered list.
            /// </summary>
            public void Clean()
            {
                this._OrderedKeys.Clear();
                this._UsedKeys.Clear();
            }

            public IEnumerator<object> GetEnumerator()
            {
                return _OrderedKeys.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return _OrderedKeys.GetEnumerator();
            }

            public override string ToString()
            {
                if (DetailField != null) return DetailField.ToString();
                return base.ToString();
            }
        }
    }
}

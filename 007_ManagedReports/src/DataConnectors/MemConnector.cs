/*
 * In-memory connector: rows added through Add are kept in a list, and all access to that list
 * happens under a lock on it. Sorting is lazy. OnSort stores the fields and marks the list
 * unsorted, and the next OnFetchDatas sorts it once before slicing out the requested page.
 * OnFetchTotal always returns null, so fields that divide by the total come out null.
 */
using System;
using System.Collections.Generic;

using RepGestionBase;
using RepMetier;
using ManagedReports.Elements;
using IOLicence;
using VReport.Constantes;

namespace ManagedReports.DataConnectors
{
    public class MemConnector : GenericConnector
    {
        private readonly List<MetierData> _Datas = new List<MetierData>();

        public override int TotalRows
        {
            get
            {
                return _Datas.Count;
            }
        }

        /// <summary>
        /// Cleared by OnSort, ClearData and Add; set once the list has been sorted.
        /// </summary>
        private bool _Sorted = false;

        public MemConnector(EMElementLibrary library, Rights userRights) : base(library, userRights)
        {
        }

        protected override void OnSort(EMElementLibrary library, SComputedField[] sortElements)
        {
            lock (_Datas)
            {
                base.OnSort(library, sortElements);
                _Sorted = false;
            }
        }

        protected override MetierData OnFetchTotal(ContexteMetier context)
        {
            return null;
        }

        /// <summary>
        /// Compares rows field by field, moving to the next sort field on a tie. Non-null values
        /// come before nulls in ascending order and after them in descending order. Numeric and
        /// date types are compared as decimals, and other types as strings. A field with a label
        /// query selected leaves compare at 0, so it never changes the order.
        /// </summary>
        private void Sort(ContexteMetier context)
        {
            lock (_Datas)
            {
                if (SortingFields != null)
                {
                    _Datas.Sort((md1, md2) =>
                    {
                        if (SortingFields != null)
                            foreach (SComputedField sf in SortingFields)
                            {
                                int fmod = 1;
                                if (!sf.Ascending) fmod = -1;

                                object st1 = md1.GetElement(sf.Element.UID, sf.Element.SQLField.SQLField);
                                object st2 = md2.GetElement(sf.Element.UID, sf.Element.SQLField.SQLField);

                                if (st1 != null && st2 == null)
                                    return -1 * fmod;
                                else if (st2 != null && st1 == null)
                                    return 1 * fmod;
                                else if (st1 != null && st2 != null)
                                {
                                    int compare = 0;
                                    if (sf.LibQuerySelected == null)
                                    {
                                        switch (sf.Element.Type)
                                        {
                                            case ElementFieldType.Decimal:
                                            case ElementFieldType.LongMoney:
                                            case ElementFieldType.ShortDate:
                                            case ElementFieldType.ShortDateTime:
                                            case ElementFieldType.LongDate:
                                            case ElementFieldType.LongTime:
                                            case ElementFieldType.LongDatePartition:
                                                compare = Convert.ToDecimal(st1).CompareTo(Convert.ToDecimal(st2));
                                                break;

                                            default: compare = Convert.ToString(st1).CompareTo(Convert.ToString(st2)); break;
                                        }
                                    }

                                    if (compare != 0) return compare * fmod;
                                }
                            }

                        return 0;
                    });
                }

                _Sorted = true;
            }
        }

        /// <summary>
        /// Copies rows from start up to start + len, or to the end when len is -1. For example,
        /// start 10 with len 5 on 12 rows returns rows 10 and 11, and a start past the end returns
        /// an empty list.
        /// </summary>
        protected override List<MetierData> OnFetchDatas(ContexteMetier context, int start, int len)
        {
            List<MetierData> returned = new List<MetierData>();

            lock(_Datas)
            {
                if (!_Sorted) Sort(context);

                int max = _Datas.Count; // Pas plus que le max
                if (len >= 0 && max > start + len) max = start + len;

                for (int i = start; i < max; i++)
                    returned.Add(_Datas[i]);
            }

            return returned;
        }

        public void ClearData()
        {
            lock(_Datas)
            {
                _Datas.Clear();
                _Sorted = false;
            }
        }

        /// <summary>
        /// Forwards to the enumerable overload, so both overloads take the same lock and both mark
        /// the list unsorted.
        /// </summary>
        public void Add(params MetierData[] datas)
        {
            Add((IEnumerable<MetierData>) datas);
        }

        public void Add(IEnumerable<MetierData> datas)
        {
            lock(_Datas)
            {
                foreach(MetierData md in datas)
                    _Datas.Add(md);

                _Sorted = false;
            }
        }
    }
}

/*
 * Orders report data lines by a chain of sort descriptors, and reads a flag attribute back from
 * enum values. DataSetSorter keeps its descriptors in ToSort. PrepareSort must run before Sorter,
 * because it stores the DataSet and binds each descriptor's ColumnUID to a column definition, and
 * the comparison helpers read both. Sorter tries the descriptors in list order and returns the
 * first non-zero result, so earlier descriptors take priority.
 * ReportRelativeOpComportementAttribute carries three flags on enum fields, and ReturnAttribute
 * looks them up from an enum value.
 */
using System;
using System.Collections.Generic;
using Zen.Barcode;
using VReport.Constantes;
using piu.Systeme;
using System.Data.SqlClient;
using LoadResources;
using VReport.Configuration;
using VReport.ReportDatas;
using VReport.Configuration.RelativeQueries;
using RepGestionBase.DataEngines;
using RepGestionBase.ModuleConfig;
using VReport.Configuration.CmpntOps;
using VReport.Configuration.Forms_Builder;
using VReport.ReportComponent.UIForms;

using DalvaFen.Forms;
using VReport.Configuration.Filtres;

namespace VReport
{
    namespace Configuration
    {
        [Serializable()]
        public class DataSetSorter
        {
            // classe gérant le tri d'un dataset grâce à la sauvegarde de plusieurs descripteurs de tri, 
            // qui peuvent être désactivés

            #region sérialisé

            [Serializable()]
            public class Descriptor
            {
                public Constantes.ReportSortOrder Order;

                /// <summary>
                /// Set only by PrepareSort from ColumnUID and cleared on each call; it stays null
                /// when the UID is empty or matches no column definition.
                /// </summary>
                internal ColumnParameter Column;

                /// <summary>
                /// An empty UID means the descriptor sorts on each line's Key instead of a column
                /// value.
                /// </summary>
                public string ColumnUID = "";

                public Descriptor(string UID, Constantes.ReportSortOrder Order)
                {
                    this.Order = Order;
                    this.ColumnUID = UID;
                }

                public Descriptor() { }
            }

            /// <summary>
            /// Serialized view of ToSort: the getter returns a new array, and the setter clears
            /// ToSort and refills it with the given descriptors, whose order becomes the sort
            /// priority.
            /// </summary>
            public Descriptor[] SortInformation
            {
                set
                {
                    ToSort.Clear();
                    ToSort.AddRange(value);
                }
                get { return ToSort.ToArray(); }
            }

            #endregion

            /// <summary>
            /// Live descriptor list; its order is the priority Sorter follows.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public readonly List<Descriptor> ToSort = new List<Descriptor>();

            /// <summary>
            /// Set by PrepareSort; InternalSorterOnKey reads level definitions from it.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            private DataSet ParentReportDS;

            public DataSetSorter() { }

            public DataSetSorter(params Descriptor[] SortDescriptors)
            {
                this.ToSort.AddRange(SortDescriptors);
            }

            /// <summary>
            /// Returns the first descriptor with this UID. Otherwise it returns a new descriptor
            /// that is not added to ToSort and keeps Order at the enum default, so it has no effect
            /// on sorting until a caller adds it.
            /// </summary>
            public Descriptor FindDescriptor(string UID)
            {
                foreach (Descriptor s in ToSort)
                {
                    if (s.ColumnUID == UID)
                    {
                        return s;
                    }
                }

                return new Descriptor() { ColumnUID = UID };
            }

            public Descriptor FindDescriptor(ColumnParameter Column)
            {
                return FindDescriptor(Column.UID);
            }

            /// <summary>
            /// Must be called with the data set before Sorter is used, and again whenever the
            /// descriptors or column definitions change, because Column is resolved only here by a
            /// linear search on UID.
            /// </summary>
            public void PrepareSort(DataSet ReportDataSet)
            {
                this.ParentReportDS = ReportDataSet;

                foreach (Descriptor d in this.ToSort)
                {
                    // Reset first so a descriptor whose UID no longer matches does not keep a
                    // column from an earlier data set.
                    d.Column = null;

                    if (d.ColumnUID != "")
                    {
                        foreach (ColumnParameter c in this.ParentReportDS._ColumnsDef)
                        {
                            if (c.UID == d.ColumnUID)
                            {
                                d.Column = c;
                                break;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Comparison for two lines: each active descriptor is tried in list order and the
            /// first non-zero result is returned, and a descriptor with a UID but no resolved
            /// column is skipped. Example: with descriptors [key Ascending, column A Descending],
            /// two lines with equal keys fall through to column A.
            /// </summary>
            public int Sorter(DataSetLine Line1, DataSetLine Line2)
            {
                foreach (Descriptor sort in this.ToSort)
                {
                    if (sort.Order != ReportSortOrder.NotSorted)
                    {
                        int retour = 0;

                        if (sort.ColumnUID == "")
                        {
                            retour = this.InternalSorterOnKey(sort, Line1, Line2);
                        }
                        else if (sort.Column != null)
                        {
                            retour = this.InternalSorter(sort, Line1, Line2);
                        }
                        if (retour != 0)
                        {
                            return retour;
                        }
                    }
                }

                return 0;
            }

            /// <summary>
            ///     Permet de tester deux dataLine sur le contenu de leurs clefs.
            /// </summary>
            /// <param name="sort_descriptor">le descripteur de tri</param>
            /// <param name="Line1">Une dataLine</param>
            /// <param name="Line2">Une dataLine</param>
            /// <returns></returns>
            internal int InternalSorterOnKey(Descriptor sort_descriptor, DataSetLine Line1, DataSetLine Line2)
            {
                if (sort_descriptor.Order != ReportSortOrder.NotSorted)
                {
                    LevelParameter level;

                    // The level definition is picked from Line1 alone and applied to both keys:
                    // DetailLevel counts from 1 into _DetailsDef, otherwise Level counts from 1
                    // into _LevelsDef, so Line1 needs one of them to be at least 1.
                    if (Line1.DetailLevel > 0)
                    {
                        level = this.ParentReportDS._DetailsDef[Line1.DetailLevel - 1];
                    }
                    else
                    {
                        level = this.ParentReportDS._LevelsDef[Line1.Level - 1];
                    }

                    object val1, val2;

                    // Descending order is obtained by swapping the operands rather than by
                    // negating the result.
                    if (sort_descriptor.Order == ReportSortOrder.Ascending)
                    {
                        val1 = Line1.Key;
                        val2 = Line2.Key;
                    }
                    else
                    {
                        val1 = Line2.Key;
                        val2 = Line1.Key;
                    }

                    // Null or DBNull ranks below any value in the swapped pair, so a null key
                    // sorts first when ascending and the swap puts it last when descending.
                    // Example: ascending with keys null and 5 gives -1, so Line1 comes first.
                    if ((val1 == null || val1 is DBNull) && (val2 == null || val2 is DBNull))
                    {
                        return 0;
                    }
                    else if ((val2 == null || val2 is DBNull) && (val1 != null && !(val1 is DBNull)))
                    {
                        return 1;
                    }
                    else if ((val1 == null || val1 is DBNull) && (val2 != null && !(val2 is DBNull)))
                    {
                        return -1;
                    }

                    // For text, CodeBon and Enum levels the keys are mapped through OrderKey
                    // before comparing, and the mapped values may be null again, hence the second
                    // null check.
                    if (level.Type == ElementFieldType.Texte || level.Type == ElementFieldType.CodeBon || level.Type == ElementFieldType.Enum)
                    {
                        val1 = level.OrderKey(val1);
                        val2 = level.OrderKey(val2);
                        if ((val1 == null || val1 is DBNull) && (val2 == null || val2 is DBNull))
                        {
                            return 0;
                        }
                        else if ((val2 == null || val2 is DBNull) && (val1 != null && !(val1 is DBNull)))
                        {
                            return 1;
                        }
                        else if ((val1 == null || val1 is DBNull) && (val2 != null && !(val2 is DBNull)))
                        {
                            return -1;
                        }
                    }

                    // Both values must implement IComparable and be comparable with each other,
                    // otherwise the cast or CompareTo throws out of the sort.
                    return ((IComparable)val1).CompareTo(val2);

                }
                else
                {
                    return 0;
                }
            }

            /// <summary>
            /// Follows the same rules as InternalSorterOnKey, but on the cell at the column's
            /// DataStockIndex in each line, with the type test and OrderKey taken from the column
            /// definition; Column must already be bound by PrepareSort.
            /// </summary>
            internal int InternalSorter(Descriptor sort_descriptor, DataSetLine Line1, DataSetLine Line2)
            {
                ReportSortOrder RealOrder = sort_descriptor.Order;
              
                if (RealOrder != ReportSortOrder.NotSorted)
                {
                    ColumnParameter C = sort_descriptor.Column;

                    object val1, val2;

                    if (RealOrder == ReportSortOrder.Ascending)
                    {
                        val1 = Line1.ColumnsDatas[C.DataStockIndex];
                        val2 = Line2.ColumnsDatas[C.DataStockIndex];
                    }
                    else
                    {
                        val1 = Line2.ColumnsDatas[C.DataStockIndex];
                        val2 = Line1.ColumnsDatas[C.DataStockIndex];
                    }

                   if ((val1 == null || val1 is DBNull) && (val2 == null || val2 is DBNull))
                    {
                        return 0;
                    }
                    else if ((val2 == null || val2 is DBNull) && (val1 != null && !(val1 is DBNull)))
                    {
                        return 1;
                    }
                    else if ((val1 == null || val1 is DBNull) && (val2 != null && !(val2 is DBNull)))
                    {
                        return -1;
                    }

                    if (C.Type == ElementFieldType.Texte || C.Type == ElementFieldType.CodeBon || C.Type == ElementFieldType.Enum)
                    {
                        val1 = C.OrderKey(val1);
                        val2 = C.OrderKey(val2);

                        if ((val1 == null || val1 is DBNull) && (val2 == null || val2 is DBNull))
                        {
                            return 0;
                        }
                        else if ((val2 == null || val2 is DBNull) && (val1 != null && !(val1 is DBNull)))
                        {
                            return 1;
                        }
                        else if ((val1 == null || val1 is DBNull) && (val2 != null && !(val2 is DBNull)))
                        {
                            return -1;
                        }
                    }

                    return ((IComparable)val1).CompareTo(val2);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Attribute placed on enum fields; ReturnAttribute reads it back for a given enum value.
        /// </summary>
        public class ReportRelativeOpComportementAttribute : Attribute
        {
            public bool NeedOriginalDataBackup;

            public bool IsPercentage;

            public bool IsDataDiff;

            public ReportRelativeOpComportementAttribute(bool NeedOrignalDataBackup, bool IsPercentage, bool IsDataDiff)
            {
                this.NeedOriginalDataBackup = NeedOrignalDataBackup;
                this.IsPercentage = IsPercentage;
                this.IsDataDiff = IsDataDiff;
            }

            /// <summary>
            /// Finds the enum field named after value and returns its first attribute of this type.
            /// Any failure, such as a null value, a value with no enum name or a field without the
            /// attribute, is caught and yields null.
            /// </summary>
            public static ReportRelativeOpComportementAttribute ReturnAttribute(Object value)
            {
                try
                {
                    ReportRelativeOpComportementAttribute[] attribs =
                        (ReportRelativeOpComportementAttribute[])
                        value.GetType().GetField(Enum.GetName(value.GetType(), value)).GetCustomAttributes(typeof(ReportRelativeOpComportementAttribute), false);

                    return attribs[0];
                }
                catch
                {
                    return null;
                }
            }
        }
    }
    

}

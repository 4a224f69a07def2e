/*
 * Turns a numeric column into a running total over the dataset lines the base class feeds it, and
 * optionally into the ratio of that total to a reference line. OnDataSetCalculInit creates the
 * args that carry the running sum and returns the pass count: 1 for a plain cumul, 2 when
 * relative. Pass 1 adds each decimal cell to the sum and overwrites the cell with the sum so far.
 * Pass 2 divides each cell by the value SafeGetOriginalData returns for either the topmost
 * ancestor line or the parent line. The two subclasses fix the relative mode to one of these
 * references.
 */
using System;
using VReport.ReportDatas;

namespace VReport.ReportDatas
{
    public class DataSetCalculCumul : DataSetCalcul<DataSetCalculCumul.CalculsCumulArgs>
    {
        public class CalculsCumulArgs
        {
            /// <summary>
            /// Running sum, carried from one pass-1 call to the next for as long as the base class
            /// hands over the same args instance.
            /// </summary>
            public decimal Cumul = 0;
            public CalculsCumulArgs() { }
        }

        bool _Perc;
        /// <summary>
        /// Chooses the reference for the relative pass: the top line when true, the parent line
        /// when false. It is ignored when _Perc is false.
        /// </summary>
        bool _FromMainTotal = true;

        public DataSetCalculCumul(DataSet set, Configuration.ColumnParameter column)
            : base(set, column)
        {
        }

        public DataSetCalculCumul(DataSet set, Configuration.ColumnParameter column, bool Relative, bool FromMainTotal)
            : base(set, column)
        {
            _Perc = Relative;
            _FromMainTotal = FromMainTotal;
        }

        /// <summary>
        /// The returned value is the number of passes, so the relative pass only runs when _Perc is
        /// set.
        /// </summary>
        protected override int OnDataSetCalculInit(out CalculsCumulArgs args)
        {
            args = new CalculsCumulArgs();
            if (_Perc)
                return 2;
            else
                return 1;
        }

        protected override void OnDataSetCalculPass(DataSetLine dataLine, int dataStockIndex, DataSetCalculCumul.CalculsCumulArgs args, int noPass)
        {
            if (noPass == 1)
            {
                object _Data = dataLine.ColumnsDatas[dataStockIndex];
                // A null or non-decimal cell adds nothing but is still overwritten with the
                // current sum; values 5, null, 3 become 5, 5, 8.
                if (_Data != null && _Data is decimal)
                {
                    args.Cumul += (decimal)_Data;
                }
                dataLine.ColumnsDatas[dataStockIndex] = args.Cumul;
            }
            else
            if (_Perc)
            {
                decimal _Reference=0;
                if (dataLine != null)
                {
                    // Follows Parent links up to the line that has no parent, and uses that line
                    // as the reference.
                    if (_FromMainTotal == true)
                    {
                        DataSetLine _TotalLine = dataLine;
                        while (_TotalLine.Parent != null)
                            _TotalLine = _TotalLine.Parent;
                        if (_TotalLine.ColumnsDatas[dataStockIndex] != null)
                        {
                            _Reference = Convert.ToDecimal(_TotalLine.SafeGetOriginalData(dataStockIndex));
                        }
                    }
                    else
                    {
                        // A line without a parent uses its own value as the reference.
                        if (dataLine.Parent == null)
                        {
                            if (dataLine.ColumnsDatas[dataStockIndex] != null)
                            {
                                _Reference = Convert.ToDecimal(dataLine.SafeGetOriginalData(dataStockIndex));
                            }
                        }
                        else
                        {
                            if (dataLine.Parent.ColumnsDatas[dataStockIndex] != null)
                            {
                                _Reference = Convert.ToDecimal(dataLine.Parent.SafeGetOriginalData(dataStockIndex));
                            }
                        }
                    }

                    // A zero reference gives 0 instead of dividing by zero. Otherwise a cell of 30
                    // with a reference of 120 becomes 0.25.
                    if (_Reference == decimal.Zero)
                    {
                        dataLine.ColumnsDatas[dataStockIndex] = decimal.Zero;
                    }
                    else
                    {
                        if (dataLine.ColumnsDatas[dataStockIndex] != null)
                        {
                            // The cast holds because pass 1 stored args.Cumul, a decimal, in this
                            // cell.
                            dataLine.ColumnsDatas[dataStockIndex] = (decimal)dataLine.ColumnsDatas[dataStockIndex] / _Reference;
                        }
                        else
                            dataLine.ColumnsDatas[dataStockIndex] = decimal.Zero;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Relative cumul measured against the topmost ancestor line.
    /// </summary>
    public class DataSetCalculCumulRelFromTotal : DataSetCalculCumul
    {
        public DataSetCalculCumulRelFromTotal(DataSet set, Configuration.ColumnParameter column)
            : base(set, column, true, true)
        {
        }
    }

    /// <summary>
    /// Relative cumul measured against the parent line; a top-level line is measured against
    /// itself.
    /// </summary>
    public class DataSetCalculCumulRelFromLevel : DataSetCalculCumul
    {
        public DataSetCalculCumulRelFromLevel(DataSet set, Configuration.ColumnParameter column)
            : base(set, column, true, false)
        {
        }
    }

}

/*
 * Replaces each decimal cell of a column with its deviation from the column mean, either as a
 * difference or as a fraction of the mean. OnDataSetCalculInit always asks for two passes that
 * share one args object. Pass 1 sums the decimal cells and counts them. Pass 2 subtracts the mean
 * and, in relative mode, divides the result by the mean. Null or non-decimal cells are skipped in
 * both passes and keep their value.
 */
using VReport.ReportDatas;
using VReport.Configuration;

namespace VReport.ReportDatas
{
    public abstract class DataSetCalculEcartMoyenne : DataSetCalcul<DataSetCalculEcartMoyenne.CalculsMoyenneArgs>
    {
        public class CalculsMoyenneArgs
        {
            public decimal Cumul = 0;
            public int NbEchantillon = 0;

            /// <summary>
            /// Returns 0 when no sample was counted. Otherwise it returns the plain mean, so 10, 20
            /// and 30 give 20.
            /// </summary>
            public decimal GetAverage()
            {
                if (NbEchantillon == 0)
                    return decimal.Zero;
                return Cumul / NbEchantillon;
            }
        }
            
        bool _Perc;
        public DataSetCalculEcartMoyenne(DataSet set, Configuration.ColumnParameter column, bool percentage)
            : base(set, column)
        {
            _Perc = percentage;
        }

        protected override int OnDataSetCalculInit(out CalculsMoyenneArgs contextData)
        {
            contextData = new CalculsMoyenneArgs();
            return 2;
        }

        protected override void OnDataSetCalculPass(DataSetLine dataLine, int dataStockIndex, DataSetCalculEcartMoyenne.CalculsMoyenneArgs contextData, int noPass)
        {
            object _Data = dataLine.ColumnsDatas[dataStockIndex];
            if (_Data != null && _Data is decimal)
            {
                if (noPass == 1)
                {
                    contextData.Cumul += (decimal) _Data;
                    contextData.NbEchantillon++;
                }
                else
                {
                    // Relative deviation: a value of 30 with a mean of 20 gives 0.5. A mean of 0
                    // sets the cell to 0 instead of dividing by zero.
                    if (_Perc)
                    {
                        decimal _Moyenne = (decimal)contextData.GetAverage();
                        if (_Moyenne == decimal.Zero)
                        {
                            dataLine.ColumnsDatas[dataStockIndex] = decimal.Zero;
                        }
                        else
                        {
                            dataLine.ColumnsDatas[dataStockIndex] = ((decimal)dataLine.ColumnsDatas[dataStockIndex] - _Moyenne) / _Moyenne;
                        }
                    }
                    else
                    {
                        // Absolute deviation: a value of 30 with a mean of 20 gives 10.
                        dataLine.ColumnsDatas[dataStockIndex] = (decimal)dataLine.ColumnsDatas[dataStockIndex] - contextData.GetAverage();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Deviation from the mean as a plain difference.
    /// </summary>
    public class DataSetCalculEcartMoyenneAbs : DataSetCalculEcartMoyenne
    {
        public DataSetCalculEcartMoyenneAbs(DataSet set, Configuration.ColumnParameter column)
            : base(set, column, false)
        {

        }
    }

    /// <summary>
    /// Deviation from the mean as a fraction of the mean.
    /// </summary>
    public class DataSetCalculEcartMoyenneRel : DataSetCalculEcartMoyenne
    {
        public DataSetCalculEcartMoyenneRel(DataSet set, Configuration.ColumnParameter column)
            : base(set, column, true)
        {

        }
    }

}

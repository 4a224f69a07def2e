/*
 * Describes the scale of one scale name. It holds bounds that always include zero, a display
 * format, the span between the bounds, and the share of that span above zero. RecalMax rounds a
 * maximum up to a tidier axis top.
 */
using System;

namespace VReport.Graphs.TypeDonnees
{
    public class SerieEchelle
    {
        private string _Format="";
        private string _Name="";
        private decimal _Max;
        private decimal _Min;

        #region Property
        public string Format { get { return _Format; } }
        public string Name { get { return _Name; } }
        public decimal Max { get { return _Max; } }
        public decimal Min { get { return _Min; } }

        public decimal Delta { get { return _Max - _Min; } }

        /// <summary>
        /// The share of the range that lies above zero, or 0 when the range is empty. With Max 30
        /// and Min -10 it is 30 / 40 = 0.75.
        /// </summary>
        public decimal P100Plus { get { return (_Max - _Min != 0)?_Max / (_Max - _Min):0.0M; } }
        #endregion

        #region Constructeur
        public SerieEchelle(string Name, decimal Max, decimal Min, string Format)
        {
            // Bounds are clamped to zero: a positive Min or a negative Max stays 0. All-positive
            // data with Min 5 and Max 20 gives Min 0 and Max 20.
            if (Min < 0)
            {
                _Min = Min;
            }
            if (Max > 0)
            {
                _Max = Max;
            }
            _Name = Name;
            _Format = Format;
        }
        #endregion

        #region Methode
        /// <summary>
        /// Rounds Max up to a rounder value. For example, 1234 takes the smaller of 2000 and 1700
        /// (its first two digits plus 5), which is 1700; a value of two significant digits, such
        /// as 37 or 1200, is returned as it is.
        /// </summary>
        public decimal RecalMax(decimal Max)
        {
            // Example 345: PosDecimal gives 2, so Puissance1 is 100 and Puissance2 is 10. Because
            // 345 is not a multiple of 10, Max2 is 400 and Max3 is (34 + 5) × 10 = 390, and 390 is
            // returned.
            int MaxPos = PosDecimal(Max);
            double Puissance1 = Math.Pow(10.0, (double)MaxPos);
            double Puissance2 = Math.Pow(10.0, (double)MaxPos - 1);
            if (Max == (decimal)((Math.Truncate((double)Max / Puissance2)) * Puissance2))
            {
                return Max;
            }
            else
            {
                decimal Max2 = (decimal)((Math.Truncate((double)Max / Puissance1) + 1) * Puissance1);
                decimal Max3 = (decimal)((Math.Truncate((double)Max / Puissance2) + 5) * Puissance2);
                if (Max2 < Max3)
                {
                    return Max2;
                }
                else
                {
                    return Max3; ;
                }
            }
        }
        /// <summary>
        /// Finds the power of ten of the leading digit. It divides by 10 while the value exceeds
        /// 10, or multiplies by 10 while the value is below 1. So 1234 gives 3 and 0.05 gives -2.
        /// </summary>
        private int PosDecimal(decimal Num)
        {
            int Puissance = 0;
            if (Num < 1)
            {
                Puissance = 0;
                while (Num < 1)
                {
                    Puissance--;
                    Num = Num * 10;
                }
                return Puissance;
            }
            else
            {
                Puissance = 0;
                while (Num > 10)
                {
                    Puissance++;
                    Num = Num / 10;
                }
                return Puissance;

            }
        }
        #endregion
    }
}

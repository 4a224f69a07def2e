using System;
using System.Drawing.Printing;
using PdfSharp.Drawing;

namespace VReport.Utilitaires
{
    /// <summary>
    /// Structure représentant des espaces de marges
    /// </summary>
    public struct XMargins
    {
        /// <summary>
        /// Marge de gauche
        /// </summary>
        public double Left;
        /// <summary>
        /// Marge de droite
        /// </summary>
        public double Right;
        /// <summary>
        /// Marge du haut
        /// </summary>
        public double Top;
        /// <summary>
        /// Marge du bas
        /// </summary>
        public double Bottom;

        /// <summary>
        /// La somme des marges de gauche et de droite
        /// </summary>
        public double Width
        {
            get
            {
                return Left + Right;
            }
        }

        /// <summary>
        /// La somme des marges du haut et du bas
        /// </summary>
        public double Height
        {
            get
            {
                return Top + Bottom;
            }
        }
        public XMargins(double Left, double Right, double Top, double Bottom)
        {
            this.Left = Left;
            this.Right = Right;
            this.Top = Top;
            this.Bottom = Bottom;
        }

        public static XMargins Null
        {
            get
            {
                return new XMargins(0, 0, 0, 0);
            }
        }
        /// <summary>
        /// Convertie un objet margin .Net en Marge XMargins
        /// </summary>
        /// <param name="MMMargin">MARGES en millimètre</param>
        /// <returns>Un objet XMargins</returns>
        public static XMargins FromMMMargin(Margins MMMargin)
        {
            // XMargins values are in points. Example: 10 mm is about 28.35 pt.
            return new XMargins(XUnit.FromMillimeter((double)MMMargin.Left).Point,
                                             XUnit.FromMillimeter((double)MMMargin.Right).Point,
                                             XUnit.FromMillimeter((double)MMMargin.Top).Point,
                                             XUnit.FromMillimeter((double)MMMargin.Bottom).Point);
        }

        /// <summary>
        /// Margins holds hundredths of an inch, so an inch value of 100 gives 72 pt.
        /// </summary>
        public static XMargins FromCInchMargin(Margins CInchMargin)
        {
            return new XMargins(XUnit.FromInch((double)CInchMargin.Left).Point / 100,
                                             XUnit.FromInch((double)CInchMargin.Right).Point / 100,
                                             XUnit.FromInch((double)CInchMargin.Top).Point / 100,
                                             XUnit.FromInch((double)CInchMargin.Bottom).Point / 100);
        }

        public static XMargins FromSquareMM(double MM)
        {
            double _MM = XUnit.FromMillimeter(MM).Point;
            return new XMargins(_MM, _MM, _MM, _MM);
        }

        /// <summary>
        /// Convertie un objet marge XMargins en objet margin .Net
        /// </summary>
        /// <returns>Un objet margin .Net en centième de pouce</returns>
        public Margins ToCInchMargins()
        {
            // Scaled by 100 first to get hundredths of an inch. Example: 72 pt gives 100. The
            // result is rounded by Convert.ToInt32.
            return new Margins((int)Convert.ToInt32(XUnit.FromPoint(this.Left * 100).Inch),
                                 (int)Convert.ToInt32(XUnit.FromPoint(this.Right * 100).Inch),
                                 (int)Convert.ToInt32(XUnit.FromPoint(this.Top * 100).Inch),
                                 (int)Convert.ToInt32(XUnit.FromPoint(this.Bottom * 100).Inch));
        }
        /// <summary>
        /// Convertie un objet marge XMargins en objet margin .Net
        /// </summary>
        /// <returns>Un objet margin .Net en millimètre</returns>
        public Margins ToMMMargins()
        {
            return new Margins((int)Convert.ToInt32(XUnit.FromPoint(this.Left).Millimeter),
                                 (int)Convert.ToInt32(XUnit.FromPoint(this.Right).Millimeter),
                                 (int)Convert.ToInt32(XUnit.FromPoint(this.Top).Millimeter),
                                 (int)Convert.ToInt32(XUnit.FromPoint(this.Bottom).Millimeter));

        }
    }

}

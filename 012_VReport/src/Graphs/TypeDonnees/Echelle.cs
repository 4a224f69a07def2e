/*
 * Groups series by scale name, so that Stat can ask per scale whether any visible series uses it
 * and what value range and format to draw it with. Stat fills the dictionary in Add and queries it
 * in ReturnSeriesEchelle.
 */
using System.Collections.Generic;

namespace VReport.Graphs.TypeDonnees
{
    internal class Echelle : Dictionary<string, List<Serie>>
    {
        #region Methode
        /// <summary>
        /// Returns true as soon as one series under Name is visible, and the loop stops at that
        /// series. An unknown name throws, as the dictionary indexer does.
        /// </summary>
        public bool Afficher(string Name)
        {
            int Somme = 0;
            foreach (Serie Uns in this[Name])
            {
                if (Uns.Visible)
                {
                    Somme++;
                    break;
                }
            }
            return Somme != 0;
        }
        /// <summary>
        /// Reads only visible series. Max and Min start at the opposite extremes, so the first data
        /// point replaces both. Format ends as the last visible series' format, and the return
        /// value counts the visible series. Visible points 4, -2 and 9 give Max 9 and Min -2.
        /// </summary>
        public int Borme(string Name, out decimal Max, out decimal Min, ref string Format)
        {
            int NumSerie = 0;
            Max = -decimal.MaxValue;
            Min = -decimal.MinValue;
            bool Debut = true;
            foreach (Serie Uns in this[Name])
            {
                if (Uns.Visible)
                {
                    foreach (Donnee Item in Uns)
                    {
                        if (Max < Item.Valeur) Max = Item.Valeur;
                        if (Min > Item.Valeur) Min = Item.Valeur;
                        Debut = false;
                    }
                    Format = Uns.FormatText;
                    NumSerie++;
                }
            }
            // No visible data point was seen, so the starting extremes are replaced by zero.
            if (Debut)
            {
                Max = 0.0M;
                Min = 0.0M;
            }
            return NumSerie;
        }
        #endregion
    }
}

/*
 * Splits one group on the Element separator into fields and restores escaped characters from the
 * placeholders inserted by _ReadEDI.
 */
using System.Collections.Generic;

namespace fenroLix.NextGenEDI
{
    public partial class NextGenEDI
    {
        internal class _ChampSegment
        {
            public string Champ="";
            public static List<_ChampSegment> Extraction(UNA UNA, string Ligne)
            {
                List<_ChampSegment> Ret = new List<_ChampSegment>();
                string[] Ret1 = Ligne.Split(UNA.Element);
                foreach (string Ligne2 in Ret1)
                {
                    _ChampSegment Champ = new _ChampSegment();
                    // Restores each escaped character; with default separators, text read as ?:
                    // becomes a literal : inside the field instead of a split point.
                    string Champ1 = Ligne2.Replace(TagTerminaison, UNA.Terminaison.ToString()).Replace(TagDonnee, UNA.Donnee.ToString()).Replace(TagElement, UNA.Element.ToString()).Replace(TagDecimal, UNA.Decimal.ToString()).Replace(TagSuspensif, UNA.Suspensif.ToString());
                    Champ.Champ = Champ1;
                    Ret.Add(Champ);
                }
                return Ret;
            }

        }
    }
}

/*
 * Splits segment text on the Donnee separator into groups and hands each to
 * _ChampSegment.Extraction; empty input still yields one group holding one empty field.
 */
using System.Collections.Generic;

namespace fenroLix.NextGenEDI
{
    public partial class NextGenEDI
    {
        internal class _Segment
        {
            public List<_ChampSegment> ChampSegments;

            public static List<_Segment> Extraction( UNA UNA, string Ligne)
            {
                List<_Segment> Ret = new List<_Segment>();
                string[] Ret1 = Ligne.Split(UNA.Donnee);
                foreach (string Ligne2 in Ret1)
                {
                    _Segment Segment = new _Segment();
                    Segment.ChampSegments = _ChampSegment.Extraction(UNA, Ligne2);
                    Ret.Add(Segment);
                }
                return Ret;
            }
        }
    }
}

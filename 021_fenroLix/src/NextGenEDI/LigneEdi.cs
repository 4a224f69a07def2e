/*
 * Turns one raw segment text into a two-level list of fields: the text after the first terminator
 * is set aside, _Segment.Extraction splits the rest on the Donnee separator, and
 * _ChampSegment.Extraction splits each group on the Element separator. The parser reads the
 * segment's code through CodeSegment and turns the line into a Segment from a template.
 */
using fenroLix.NextGenEDI.Structure;
using System.Collections.Generic;

namespace fenroLix.NextGenEDI {
    public partial class NextGenEDI {
        private class LigneEdi
        {
            public List<_Segment> Segments;
            public string Commentaire="";
            /// <summary>
            /// First field of the first group, e.g. "NAD" for NAD+BY+123:9 with the default
            /// separators; an empty string when the line has no group or field.
            /// </summary>
            public string CodeSegment
            {
                get
                {
                    string Code1 = "";
                    try
                    {
                        Code1 = Segments[0].ChampSegments[0].Champ;
                    }
                    catch
                    {

                    }
                    return Code1;
                }
            }

            public static LigneEdi Extraction(UNA UNA, string Ligne)
            {
                LigneEdi LigneEdi = new LigneEdi();
                // Text after the first terminator, if any, is kept as the comment; only what
                // precedes it is parsed.
                string[] Coms = Ligne.Split(UNA.Terminaison);
                if (Coms.Length > 1)
                {
                    LigneEdi.Commentaire = Coms[1];
                }
                LigneEdi.Segments = _Segment.Extraction(UNA, Coms[0]);
                return LigneEdi;
            }

            public Segment ToSegment(Segment Segment, NextGenEDI NextGenEDI)
            {
                return Segment.ToSegment( NextGenEDI, Segments);
            }

            public Segment ToSegment(string Code, NextGenEDI NextGenEDI)
            {
                Segment S = new Segment()
                {
                    Code = Code,
                };
                S.Construction();
                return S;
            }
        }
    }
}

/*
 * Writes an EDIFACT functional group. WriteEDI builds the UNG header from the group fields and
 * composite elements, and FinUN builds the matching UNE trailer. The group's UNH messages are held
 * in UNHs, whose count goes into the trailer, so FinUN belongs after every message has been added.
 * Both methods return null when no UNA is set.
 */
using System;
using System.Linq;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    internal class UNG : UN
    {
        public string IdentificationDeGroupeFonctionnel = "";
        private ListUNA<UNH> _UNHs;
        public ListUNA<UNH> UNHs{get{return _UNHs;}}

        public S006 S006 = new S006();
        public S007 S007 = new S007();
        public S004 S004 = new S004();
        public string NumDeReferenceDuGroupeFonctionnel = "";
        public string AgenceDeControle = "";
        public S008 S008 = new S008();
        public string MotDePasseDeLApplication = "";

    #region Constructeur
        public UNG(UNA UNA):base(UNA)
        {
            _UNHs = new ListUNA<UNH>(_UNA); 
        }
    #endregion

    /// <summary>
    /// Each element goes through UNA.FiltreService with its length limit, such as 35 for the group
    /// identification. Trailing separators are trimmed before the segment terminator is added, so
    /// empty final elements drop out: with "+" and ":" as separators, a header ending "+++" ends at
    /// its last filled element.
    /// </summary>
    public override string WriteEDI()
    {
        if(UNA == null) return null;
        StringBuilder EDI = new StringBuilder();
        EDI.Append("UNG");EDI.Append(UNA.Separateur);
        EDI.Append(UNA.FiltreService(IdentificationDeGroupeFonctionnel,35));
        EDI.Append(S006.WriteEDI(UNA));
        EDI.Append(S007.WriteEDI(UNA));
        EDI.Append(S004.WriteEDI(UNA));
        EDI.Append(UNA.Separateur); EDI.Append(UNA.FiltreService(NumDeReferenceDuGroupeFonctionnel,14));
        EDI.Append(UNA.Separateur); EDI.Append(UNA.FiltreService(AgenceDeControle,2));
        EDI.Append(S008.WriteEDI(UNA));
        EDI.Append(UNA.Separateur);EDI.Append(UNA.FiltreService(MotDePasseDeLApplication,14));
        return EDI.ToString().TrimEnd(_UNA.Separateur,_UNA.SerparateurInterne) + _UNA.FinSegment.ToString();
    }
    /// <summary>
    /// The trailer repeats NumDeReferenceDuGroupeFonctionnel so it matches the header. Its first
    /// element is the number of messages in UNHs, so three messages give 3.
    /// </summary>
    public override string FinUN()
    {
        if(UNA == null) return null;
        int NumeroDeReferenceDeMessageDE = _UNHs.Count;
        StringBuilder EDI = new StringBuilder();
        EDI.Append("UNE");
        EDI.Append(UNA.Separateur);
        EDI.Append(UNA.FiltreService(NumeroDeReferenceDeMessageDE.ToString(),6));
        EDI.Append(UNA.Separateur);
        EDI.Append(UNA.FiltreService(NumDeReferenceDuGroupeFonctionnel,14));
        return EDI.ToString().TrimEnd(_UNA.Separateur,_UNA.SerparateurInterne) + _UNA.FinSegment.ToString();

    }

    }
}

/*
 * Builds the text of a BGM segment: the tag, the C002 composite, then three simple fields, each
 * after a UNA.Separateur and passed through UNA.FiltreService with its own number.
 */
using System;
using System.Text;

namespace mellaNia.EDI.Block
{
    class BGM : SegmentEDIFACT
    {
        public BGM(UNA UNA)
            : base(UNA)
        {
        }
        public C002 C002 = new C002();
        public string NumeroDuDocumentOuMessage = "";
        public string FonctionDuMessage = "";
        public string TypeDeReponse = "";


        public override string WriteEDI()
        {
            // With no _UNA there are no separators to write with, so the method returns null
            // instead of a segment, and callers must allow for that.
            if (_UNA == null) return null;

            StringBuilder res = new StringBuilder();
            res.Append("BGM");

            res.Append(this.C002.WriteEDI(_UNA));

            res.Append(_UNA.Separateur);
            res.Append(_UNA.FiltreService(NumeroDuDocumentOuMessage, 35));

            res.Append(_UNA.Separateur);
            res.Append(_UNA.FiltreService(FonctionDuMessage, 3));

            res.Append(_UNA.Separateur);
            res.Append(_UNA.FiltreService(TypeDeReponse, 3));

            // Trimming the whole segment also drops C002's trailing separator; with every field
            // empty the result is just BGM followed by UNA.FinSegment.
            return res.ToString().TrimEnd(new char[] { _UNA.Separateur, _UNA.SerparateurInterne }) + _UNA.FinSegment;
        }

    }
}

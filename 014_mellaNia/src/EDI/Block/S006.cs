/*
 * Writes the S006 composite: an identification (35) and a code qualifier (4), each passed through
 * UNA.FiltreService and joined by UNA.SerparateurInterne after a UNA.Separateur.
 */
using System.Text;

namespace mellaNia.EDI.Block
{
    //3.2.6 S006 : Identification de l'application émettrice
    internal class S006 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(IdentificationDeLEmetteur, 35));

            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(QualifiantDuCodeDIdentificationEmetteur, 4));

            // An empty qualifier is trimmed off with its separator; both empty gives an empty
            // string.
            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });
        }

        public string IdentificationDeLEmetteur = "";
        public string QualifiantDuCodeDIdentificationEmetteur = "";
    }
}

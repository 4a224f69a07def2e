/*
 * Writes the S003 composite: a recipient identification (35), a code qualifier (4) and a routing
 * address (14), each passed through UNA.FiltreService and joined by UNA.SerparateurInterne after a
 * UNA.Separateur.
 */
using System.Text;

namespace mellaNia.EDI.Block
{
    //3.2.3 S003 : Identification du destinataire
    internal class S003 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(IdentificationDuDestinataire, 35));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(QualifiantDuCodeIdentificationDestinataire, 4));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(AdresseDeRoutage, 14));

            // Trailing empty fields and their separators are trimmed; all empty yields an empty
            // string.
            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });
        }

        public string IdentificationDuDestinataire = "";
        public string QualifiantDuCodeIdentificationDestinataire = "";
        public string AdresseDeRoutage = "";
    }

}

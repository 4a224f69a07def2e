/*
 * Writes the S007 composite: a recipient identification (35) and a code qualifier (4), each passed
 * through UNA.FiltreService and joined by UNA.SerparateurInterne after a UNA.Separateur.
 */
using System.Text;

namespace mellaNia.EDI.Block
{
    //3.2.7 S007 : Identification du destinataire de l'application
    internal class S007 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(IdentificationDuDestinataireDeLApplication, 35));

            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(QualifiantDuCodeDIdentificationApplication, 4));

            // Trailing empty values are trimmed with their separators, and both empty yields an
            // empty string.
            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });
        }

        public string IdentificationDuDestinataireDeLApplication = "";
        public string QualifiantDuCodeDIdentificationApplication = "";
    }
}

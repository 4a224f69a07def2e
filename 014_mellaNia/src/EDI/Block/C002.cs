/*
 * Writes the C002 composite that BGM places after its tag: a leading UNA.Separateur, then four
 * values joined by UNA.SerparateurInterne, each passed through UNA.FiltreService with its own
 * number.
 */
using System.Text;

namespace mellaNia.EDI.Block
{
    internal class C002 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(NomDuDocumentOuMessageEnCode, 3));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(QualifiantDeLaListeDeCodes, 3));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(OrganismeResponsableDeLaListeDeCodes, 3));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(NomDuDocumentOuMessage, 35));

            // The leading separator is cut off before trimming and added back afterwards, so only
            // trailing components drop; with all four empty the result is a lone Separateur, which
            // still marks the element's place.
            return UNA.Separateur + res.ToString(1, res.Length - 1).TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });
        }

        public string NomDuDocumentOuMessageEnCode = "";
        public string QualifiantDeLaListeDeCodes = "";
        public string OrganismeResponsableDeLaListeDeCodes = "";
        public string NomDuDocumentOuMessage = "";
    }
}

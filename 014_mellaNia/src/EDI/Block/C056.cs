/*
 * Writes a two-value composite as a leading UNA.Separateur, then both values joined by
 * UNA.SerparateurInterne, each passed through UNA.FiltreService with 35.
 */
using System.Text;

namespace mellaNia.EDI.Block
{
    internal class C056 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(IdentificationDuDerviceOuDuDollaborateur, 35));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(ServiceOuCollaborateur, 35));

            // If both values are empty, the leading Separateur is trimmed too and the result is an
            // empty string.
            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });
        }

        public string IdentificationDuDerviceOuDuDollaborateur = "";
        public string ServiceOuCollaborateur = "";
    }
}

/*
 * Writes the C082 composite: an identification passed through UNA.FiltreService with 35, then two
 * code fields with 3 each, joined by UNA.SerparateurInterne after a leading UNA.Separateur.
 */
using System.Text;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Identification de l'intervenant
    /// </summary>
    internal class C082 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(IdentificationDeLintervenant, 35));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(QualifiantDeLaListeDeCodes, 3));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(OrganismeResponsableDeLaListeDeCodes, 3));

            // Setting only the identification gives Separateur plus that value; with all three
            // empty the result is an empty string.
            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });
        }

        public string IdentificationDeLintervenant = "";
        public string QualifiantDeLaListeDeCodes = "";
        public string OrganismeResponsableDeLaListeDeCodes = "";
    }
}

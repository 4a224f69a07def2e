/*
 * Writes the C212 composite: an object code (35), then three code fields (3 each), joined by
 * UNA.SerparateurInterne after a leading UNA.Separateur.
 */
using System.Text;

namespace mellaNia.EDI.Block
{
    internal class C212 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(CodeDeLObjet, 35));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(TypeDeCodeDeLObjet, 3));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(QualifiantDeLaListDeCodes, 3));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(OrganismeResponsableDeLaListeDeCodes, 3));

            // Only SerparateurInterne is trimmed here, so the leading Separateur always remains;
            // with all four fields empty the result is a lone Separateur.
            return res.ToString().TrimEnd(new char[] { UNA.SerparateurInterne });
        }

        public string CodeDeLObjet = "";
        public string TypeDeCodeDeLObjet = "";
        public string QualifiantDeLaListDeCodes = "";
        public string OrganismeResponsableDeLaListeDeCodes = "";
    }
}

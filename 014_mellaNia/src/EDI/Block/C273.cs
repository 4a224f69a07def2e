/*
 * Writes the C273 composite: a description passed through UNA.FiltreService with 17 and two code
 * fields with 3, after a leading UNA.Separateur. It lives in the fenroLix.EDI.Block namespace, so
 * code in mellaNia.EDI.Block needs that namespace to use it.
 */
using System.Text;

namespace fenroLix.EDI.Block
{
    internal class C273 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(ItemDecritpion, 17));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(QualifiantDeLaListeDeCodes, 3));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(OrganismeResponsableDeLaListeDeCodes, 3));

            // Trailing empty fields are trimmed; all empty gives an empty string.
            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });

        }

        public string ItemDecritpion = "";
        public string QualifiantDeLaListeDeCodes = "";
        public string OrganismeResponsableDeLaListeDeCodes = "";

    }
}

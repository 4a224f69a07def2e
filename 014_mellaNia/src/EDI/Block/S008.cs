/*
 * Writes the S008 composite: a version number (3), an edition number (3) and an association code
 * (6), each passed through UNA.FiltreService and joined by UNA.SerparateurInterne after a
 * UNA.Separateur.
 */
using System.Text;

namespace mellaNia.EDI.Block
{
    //3.2.8 S008 : Identification de l'application associée
    internal class S008 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(NumeroDeLaVersionDuMessage, 3));

            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(NumeroDEdition, 3));

            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(CodeAttribueParLAssociation, 6));

            // Only trailing empty fields drop; an empty version between set fields keeps its slot.
            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });
        }

        public string NumeroDeLaVersionDuMessage = "";
        public string NumeroDEdition = "";
        public string CodeAttribueParLAssociation = "";
    }
}

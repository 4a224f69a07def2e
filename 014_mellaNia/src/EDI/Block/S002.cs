/*
 * Writes the S002 composite: a sender identification (35), a code qualifier (4) and a return
 * routing address (14), each passed through UNA.FiltreService and joined by UNA.SerparateurInterne
 * after a UNA.Separateur.
 */
using System.Text;

namespace mellaNia.EDI.Block
{
    //3.2.2 S002 : Identification de l'émetteur
    internal class S002 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(IdentificationDeLEmetteur, 35));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(QualifiantDuCodeIdentificationEmetteur, 4));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(AdresseDAcheminementEnRetour, 14));

            // Empty trailing fields drop. Example: with no routing address and no qualifier, the
            // output is Separateur plus the identification.
            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });
        }


        public string IdentificationDeLEmetteur = "";
        public string QualifiantDuCodeIdentificationEmetteur = "";
        public string AdresseDAcheminementEnRetour = "";

    }
}

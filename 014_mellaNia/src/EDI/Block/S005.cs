/*
 * Writes the S005 composite: a reference or password (14) and its qualifier (2), each passed
 * through UNA.FiltreService and joined by UNA.SerparateurInterne after a UNA.Separateur.
 */
using System.Text;

namespace mellaNia.EDI.Block
{
    //3.2.5 S005 : Référence ou mot de passe du destinataire
    internal class S005 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(MotDePasseOuReferenceDuDestinataire, 14));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(QualifiantDuMotDePasseOuReferenceDuDestinataire, 2));

            // Without a qualifier, only Separateur plus the reference remains; with both empty the
            // result is an empty string.
            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });
        }

        public string MotDePasseOuReferenceDuDestinataire = "";
        public string QualifiantDuMotDePasseOuReferenceDuDestinataire = "";
    }

}

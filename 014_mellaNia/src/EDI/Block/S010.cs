/*
 * Writes the S010 composite: a sequence number (2) and a first-or-last flag (1), each passed
 * through UNA.FiltreService and joined by UNA.SerparateurInterne after a UNA.Separateur.
 */
using System.Text;

namespace mellaNia.EDI.Block
{
    //3.2.10 S010 : Numéro de séquence de transfert de message
    internal class S010 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(NumerodeSequenceDeTransfertDeMessage, 2));

            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(PremierOuDernierTransfert, 1));

            // An empty flag is trimmed with its separator; both empty yields an empty string.
            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });
        }

        public string NumerodeSequenceDeTransfertDeMessage = "";
        public string PremierOuDernierTransfert = "";
    }
}

/*
 * Writes the S009 composite of five fields, each passed through UNA.FiltreService and joined by
 * UNA.SerparateurInterne after a UNA.Separateur, with three fields prefilled.
 */
using System.Text;

namespace mellaNia.EDI.Block
{
    //3.2.9 S009 : Identification du type de message

    internal class S009 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(IdentificationTypeDeMessage, 6));

            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(NumeroDeLaVersionDuMessage, 3));

            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(NumeroDEdition, 3));

            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(AgenceDeControle, 24));

            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(CodeAttribueParLAssociation, 6));

            // Example with the defaults and an empty type: Separateur, SerparateurInterne, D,
            // SerparateurInterne, 96A, SerparateurInterne, UN; only the empty association code is
            // trimmed, while the empty type keeps its slot.
            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });
        }

        public string IdentificationTypeDeMessage = "";
        /// <summary>
        /// The prefilled D, 96A and UN appear in every output unless the caller clears or replaces
        /// them.
        /// </summary>
        public string NumeroDeLaVersionDuMessage = "D";
        public string NumeroDEdition = "96A";
        public string AgenceDeControle = "UN";
        public string CodeAttribueParLAssociation = "";
    }
}

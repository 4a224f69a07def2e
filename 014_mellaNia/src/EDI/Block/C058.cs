using System.Text;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Nom et adresse
    /// </summary>
    internal class C058 : ISegment
    {
        /// <summary>
        /// Five name and address lines of up to 35 characters each. Empty lines in the middle keep
        /// their separators, so each line stays at its position; only trailing empty ones are
        /// removed.
        /// </summary>
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(LigneDuNomEtDeLAdresse0, 35));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(LigneDuNomEtDeLAdresse1, 35));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(LigneDuNomEtDeLAdresse2, 35));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(LigneDuNomEtDeLAdresse3, 35));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(LigneDuNomEtDeLAdresse4, 35));


            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });
        }

        public string LigneDuNomEtDeLAdresse0 = "";
        public string LigneDuNomEtDeLAdresse1 = "";
        public string LigneDuNomEtDeLAdresse2 = "";
        public string LigneDuNomEtDeLAdresse3 = "";
        public string LigneDuNomEtDeLAdresse4 = "";
    }
}

using System.Text;

namespace mellaNia.EDI.Block
{
    internal class C059 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(RueEtNumeroOuBoitePostale0, 35));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(RueEtNumeroOuBoitePostale1, 35));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(RueEtNumeroOuBoitePostale2, 35));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(RueEtNumeroOuBoitePostale3, 35));

            // Empty lines at the end are trimmed away, but empty lines between set ones keep their
            // slot; with all four lines empty the result is an empty string.
            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });
        }

        public string RueEtNumeroOuBoitePostale0 = "";
        public string RueEtNumeroOuBoitePostale1 = "";
        public string RueEtNumeroOuBoitePostale2 = "";
        public string RueEtNumeroOuBoitePostale3 = "";
    }
}

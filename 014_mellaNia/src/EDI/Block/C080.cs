/*
 * Writes the C080 composite: five name lines, each passed through UNA.FiltreService with 35, then
 * a format code with 3, all joined by UNA.SerparateurInterne after a leading UNA.Separateur.
 */
using System.Text;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Nom de l'intervenant
    /// </summary>
    internal class C080 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(NomDeLIntervenant0, 35));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(NomDeLIntervenant1, 35));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(NomDeLIntervenant2, 35));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(NomDeLIntervenant3, 35));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(NomDeLIntervenant4, 35));
            res.Append(UNA.SerparateurInterne);
            // The format code comes last, so once it is set, all five name slots stay in the
            // output, empty or not.
            res.Append(UNA.FiltreService(FormatDuNomDeLIntervenant, 3));

            // Without a format code, trailing empty name lines are trimmed; with every field empty
            // the result is an empty string.
            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });

        }

        public string NomDeLIntervenant0 = "";
        public string NomDeLIntervenant1 = "";
        public string NomDeLIntervenant2 = "";
        public string NomDeLIntervenant3 = "";
        public string NomDeLIntervenant4 = "";
        public string FormatDuNomDeLIntervenant = "";
    }
}

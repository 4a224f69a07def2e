/*
 * Writes the C186 composite: a qualifier (3), a quantity (15) and a unit qualifier (3), each
 * through UNA.FiltreService, after a leading UNA.Separateur.
 */
using System.Text;

namespace mellaNia.EDI.Block
{
    //Quantité
    internal class C186 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(QualifiantDeQuantite, 3));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(Quantite, 15));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(QualifiantDeLUniteDeMesure, 3));

            // If the unit qualifier is empty, its separator is trimmed, and so on backwards; all
            // empty gives an empty string.
            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });

        }

        public string QualifiantDeQuantite = "";
        /// <summary>
        /// The quantity is a string, so the caller formats the number before setting it.
        /// </summary>
        public string Quantite = "";
        public string QualifiantDeLUniteDeMesure = "";

    }
}

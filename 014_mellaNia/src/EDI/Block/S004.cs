/*
 * Writes the S004 composite: a preparation date (6) and time (4), each passed through
 * UNA.FiltreService, after a UNA.Separateur.
 */
using System.Text;

namespace mellaNia.EDI.Block
{
    //3.2.4 S004 : Date et heure de préparation
    internal class S004 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(DateDePreparation, 6));
            res.Append(UNA.SerparateurInterne);
            res.Append(UNA.FiltreService(HeureDePreparation, 4));

            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });
        }

        /// <summary>
        /// Both values are plain strings, so the caller must format the date and the time itself.
        /// </summary>
        public string DateDePreparation = "";
        public string HeureDePreparation = "";
    }
}

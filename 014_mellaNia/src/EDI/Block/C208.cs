/*
 * Writes the single-value C208 composite: a UNA.Separateur, then the number passed through
 * UNA.FiltreService with 32.
 */
using System.Text;

namespace mellaNia.EDI.Block
{
    ///<summary>N° d'identification</summary> 
    internal class C208 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            var res = new StringBuilder();
            res.Append(UNA.Separateur);
            res.Append(UNA.FiltreService(NumeroDIdentification, 32));

            // An empty number trims away the separator too and returns an empty string.
            return res.ToString().TrimEnd(new char[] { UNA.Separateur, UNA.SerparateurInterne });
        }

        public string NumeroDIdentification = "";
    }
}

using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite element C208
	/// </summary>
	internal class C208 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Single component with a maximum length of 32, so no internal separator is written.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(NumeroDIdentification, 32));

			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Numero d'identification
		/// </summary>
		public string NumeroDIdentification = "";
	}
}

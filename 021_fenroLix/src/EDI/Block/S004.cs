using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite S004
	/// </summary>
	internal class S004 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Two components: date with a maximum length of 6 and time with a maximum length of 4,
			// both passed through FiltreService. The value is written as given, with no date
			// check.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(DateDePreparation, 6));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(HeureDePreparation, 4));

			// Trailing empty components are trimmed, so an empty time leaves only the date.
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Date de preparation
		/// </summary>
		public string DateDePreparation = "";

		/// <summary>
		/// Heure de preparation
		/// </summary>
		public string HeureDePreparation = "";
	}
}

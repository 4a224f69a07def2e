using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite element C058
	/// </summary>
	internal class C058 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Five name and address lines, each with a maximum length of 35. Positions are fixed,
			// so an empty line in the middle still takes its internal separator.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(LigneDuNomEtDeLAdresse0, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(LigneDuNomEtDeLAdresse1, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(LigneDuNomEtDeLAdresse2, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(LigneDuNomEtDeLAdresse3, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(LigneDuNomEtDeLAdresse4, 35));

			// Only trailing empty lines are trimmed; for example, filling only line 0 writes the
			// separator and line 0.
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Ligne du nom et de l'adresse
		/// </summary>
		public string LigneDuNomEtDeLAdresse0 = "";

		/// <summary>
		/// Ligne du nom et de l'adresse
		/// </summary>
		public string LigneDuNomEtDeLAdresse1 = "";

		/// <summary>
		/// Ligne du nom et de l'adresse
		/// </summary>
		public string LigneDuNomEtDeLAdresse2 = "";

		/// <summary>
		/// Ligne du nom et de l'adresse
		/// </summary>
		public string LigneDuNomEtDeLAdresse3 = "";

		/// <summary>
		/// Ligne du nom et de l'adresse
		/// </summary>
		public string LigneDuNomEtDeLAdresse4 = "";
	}
}

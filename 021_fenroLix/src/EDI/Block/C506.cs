using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite element C506 
	/// </summary>
	internal class C506 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Qualifier with a maximum length of 3, number with a maximum length of 35, line with
			// a maximum length of 6 and version with a maximum length of 35, in fixed positions.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(QualifiantDeLaReference, 3));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(NumeroDeLaReference, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(NumeroDeLaLigne, 6));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(NumeroDeVersionDeLaReference, 35));

			// A version without a line number keeps an empty slot for the line.
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Qualifiant de la reference
		/// </summary>
		public string QualifiantDeLaReference = "";

		/// <summary>
		/// Numero de la reference
		/// </summary>
		public string NumeroDeLaReference = "";

		/// <summary>
		/// Numero de la ligne
		/// </summary>
		public string NumeroDeLaLigne = "";

		/// <summary>
		/// Numero de la version de la reference
		/// </summary>
		public string NumeroDeVersionDeLaReference = "";
	}
}

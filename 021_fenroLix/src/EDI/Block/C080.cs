using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite element C080 
	/// </summary>
	internal class C080 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Five name lines, each with a maximum length of 35, then a format code with a maximum
			// length of 3. The format code is last, so setting it keeps every separator before it.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(NomDeLIntervenant0, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(NomDeLIntervenant1, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(NomDeLIntervenant2, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(NomDeLIntervenant3, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(NomDeLIntervenant4, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(FormatDuNomDeLIntervenant, 3));

			// Without a format code, trailing empty names are trimmed.
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Nom de l'intervenant
		/// </summary>
		public string NomDeLIntervenant0 = "";

		/// <summary>
		/// Nom de l'intervenant
		/// </summary>
		public string NomDeLIntervenant1 = "";

		/// <summary>
		/// Nom de l'intervenant
		/// </summary>
		public string NomDeLIntervenant2 = "";

		/// <summary>
		/// Nom de l'intervenant
		/// </summary>
		public string NomDeLIntervenant3 = "";

		/// <summary>
		/// Nom de l'intervenant
		/// </summary>
		public string NomDeLIntervenant4 = "";

		/// <summary>
		/// Format du nom de l'intervenant
		/// </summary>
		public string FormatDuNomDeLIntervenant = "";
	}
}

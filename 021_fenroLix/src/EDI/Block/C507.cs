using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite element C507 
	/// </summary>
	internal class C507 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Qualifier with a maximum length of 3, value with a maximum length of 35 and format
			// with a maximum length of 3. The value is written as given, without checking it
			// against the format.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(QualifiantDeLaDateOuHeureOuPeriode, 3));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(DateOuHeureOuPeriode, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(QualifiantDuFormatDeLaDateOuHeureOuPeriode, 3));

			// An empty format qualifier is trimmed off the end.
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Qualifiant de la date ou heure ou période 
		/// </summary>
		public string QualifiantDeLaDateOuHeureOuPeriode = "";

		/// <summary>
		/// Date ou heure ou période 
		/// </summary>
		public string DateOuHeureOuPeriode = "";

		/// <summary>
		/// Qualifiant du format de la date ou heure ou période 
		/// </summary>
		public string QualifiantDuFormatDeLaDateOuHeureOuPeriode = "";
	}
}

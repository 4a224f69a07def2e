using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite element C504 
	/// </summary>
	internal class C504 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Four components with maximum lengths 3, 3, 3 and 4. The exchange-rate base is text
			// and is not checked as a number.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(QualifiantDeLUtilisationDeLaMonnaie, 3));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(Monnaie, 3));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(QualifiantDeLaMonnaie, 3));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(BaseDuTauxDeChange, 4));

			// Trailing empty components are removed, and an empty composite returns "".
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Qualifiant de l'utilisation de la monnaie
		/// </summary>
		public string QualifiantDeLUtilisationDeLaMonnaie = "";

		/// <summary>
		/// Valeur de la monnaie
		/// </summary>
		public string Monnaie = "";

		/// <summary>
		/// Qualifiant de la monnaie
		/// </summary>
		public string QualifiantDeLaMonnaie = "";

		/// <summary>
		/// Base du taux de change
		/// </summary>
		public string BaseDuTauxDeChange = "";
	}
}

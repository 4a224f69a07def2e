using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite element C186
	/// </summary>
	internal class C186 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Qualifier with a maximum length of 3, quantity with a maximum length of 15 (kept as
			// text) and unit with a maximum length of 3.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(QualifiantDeQuantite, 3));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(Quantite, 15));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(QualifiantDeLUniteDeMesure, 3));

			// An empty unit is trimmed off the end.
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Qualifiant de la quantite
		/// </summary>
		public string QualifiantDeQuantite = "";

		/// <summary>
		/// Quantié cmmandee
		/// </summary>
		public string Quantite = "";

		/// <summary>
		/// Qualifiantt de l'unite de mesure
		/// </summary>
		public string QualifiantDeLUniteDeMesure = "";
	}
}

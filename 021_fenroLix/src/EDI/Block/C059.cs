using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite element C059
	/// </summary>
	internal class C059 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Four street lines, each with a maximum length of 35, joined by the internal
			// separator in field order.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(RueEtNumeroOuBoitePostale0, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(RueEtNumeroOuBoitePostale1, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(RueEtNumeroOuBoitePostale2, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(RueEtNumeroOuBoitePostale3, 35));

			// Trailing empty lines are removed, and an empty earlier line keeps its position.
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Rue et numero ou boite postale
		/// </summary>
		public string RueEtNumeroOuBoitePostale0 = "";

		/// <summary>
		/// Rue et numero ou boite postale
		/// </summary>
		public string RueEtNumeroOuBoitePostale1 = "";

		/// <summary>
		/// Rue et numero ou boite postale
		/// </summary>
		public string RueEtNumeroOuBoitePostale2 = "";

		/// <summary>
		/// Rue et numero ou boite postale
		/// </summary>
		public string RueEtNumeroOuBoitePostale3 = "";
	}
}

using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite C212
	/// </summary>
	internal class C212 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Code with a maximum length of 35, then type, list qualifier and agency with a
			// maximum length of 3 each, in that fixed order.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(CodeDeLObjet, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(TypeDeCodeDeLObjet, 3));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(QualifiantDeLaListDeCodes, 3));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(OrganismeResponsableDeLaListeDeCodes, 3));

			// Only trailing empties are trimmed; an empty type before a set qualifier keeps its
			// empty slot.
			return str.ToString().TrimEnd(UNA.SerparateurInterne);
		}

		/// <summary>
		/// reference/ code
		/// </summary>
		public string CodeDeLObjet = "";

		/// <summary>
		/// typ de code
		/// </summary>
		public string TypeDeCodeDeLObjet = "";

		/// <summary>
		/// Qualifiant de la liste de codes
		/// </summary>
		public string QualifiantDeLaListDeCodes = "";

		/// <summary>
		/// Organisme responsable de a liste de codes
		/// </summary>
		public string OrganismeResponsableDeLaListeDeCodes = "";
	}
}

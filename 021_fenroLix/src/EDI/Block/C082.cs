using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite element C082 
	/// </summary>
	internal class C082 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Identifier with a maximum length of 35, then a list qualifier and an agency code
			// with a maximum length of 3 each.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(IdentificationDeLintervenant, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(QualifiantDeLaListeDeCodes, 3));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(OrganismeResponsableDeLaListeDeCodes, 3));

			// An empty agency and qualifier are trimmed, leaving the identifier alone.
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Identification de l'intervneant
		/// </summary>
		public string IdentificationDeLintervenant = "";

		/// <summary>
		/// Qualifiant de la liste de code
		/// </summary>
		public string QualifiantDeLaListeDeCodes = "";

		/// <summary>
		/// Organisme responsable de la liste de codes
		/// </summary>
		public string OrganismeResponsableDeLaListeDeCodes = "";
	}
}

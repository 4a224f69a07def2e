using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite element C002
	/// </summary>
	internal class C002 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Four components with maximum lengths 3, 3, 3 and 35. BGM writes this composite right
			// after the tag, so its leading separator separates it from the tag.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(NomDuDocumentOuMessageEnCode, 3));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(QualifiantDeLaListeDeCodes, 3));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(OrganismeResponsableDeLaListeDeCodes, 3));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(NomDuDocumentOuMessage, 35));

			// Empty trailing components are trimmed, and an empty middle component keeps its
			// internal separator so later positions stay put. The leading separator always stays.
			return UNA.Separateur + str.ToString(1, str.Length - 1).TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Nom du document ou message en code
		/// </summary>
		public string NomDuDocumentOuMessageEnCode = "";

		/// <summary>
		/// Qualifient de la lsite de codes
		/// </summary>
		public string QualifiantDeLaListeDeCodes = "";

		/// <summary>
		/// Organisme responsable de la liste de code
		/// </summary>
		public string OrganismeResponsableDeLaListeDeCodes = "";

		/// <summary>
		/// nom du message
		/// </summary>
		public string NomDuDocumentOuMessage = "";
	}
}

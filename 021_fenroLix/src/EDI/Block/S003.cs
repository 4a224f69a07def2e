using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite S003
	/// </summary>
	internal class S003 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Same layout as S002: element separator, then components joined by the internal
			// separator, with maximum lengths 35, 4 and 14.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(IdentificationDuDestinataire, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(QualifiantDuCodeIdentificationDestinataire, 4));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(AdresseDeRoutage, 14));

			// Trailing empty components are dropped, and an all-empty composite yields "".
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Identification du destinataire
		/// </summary>
		public string IdentificationDuDestinataire = "";

		/// <summary>
		/// Qualifiant du code d'identification du destinataire
		/// </summary>
		public string QualifiantDuCodeIdentificationDestinataire = "";

		/// <summary>
		/// Adresse de routage
		/// </summary>
		public string AdresseDeRoutage = "";
	}
}

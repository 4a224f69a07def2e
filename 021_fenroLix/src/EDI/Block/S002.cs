using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite S002
	/// </summary>
	internal class S002 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Output starts with the element separator; empty trailing components are trimmed off.
			// Each component is passed to FiltreService with its maximum length (35, 4, 14).
			StringBuilder str = new StringBuilder();


			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(IdentificationDeLEmetteur, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(QualifiantDuCodeIdentificationEmetteur, 4));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(AdresseDAcheminementEnRetour, 14));


			// When every component is empty, only the leading separator is left and it is trimmed
			// too, so the result is "".
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Identification de l'emetteur
		/// </summary>
		public string IdentificationDeLEmetteur = "";

		/// <summary>
		/// Qualifiant du code d'identification
		/// </summary>
		public string QualifiantDuCodeIdentificationEmetteur = "";

		/// <summary>
		/// Adresse d'acheminement en retour
		/// </summary>
		public string AdresseDAcheminementEnRetour = "";
	}
}

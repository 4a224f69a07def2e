using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite S007 
	/// </summary>
	internal class S007 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Application recipient identifier with a maximum length of 35 and qualifier with a
			// maximum length of 4, each filtered through FiltreService.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(IdentificationDuDestinataireDeLApplication, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(QualifiantDuCodeDIdentificationApplication, 4));

			// An all-empty composite returns an empty string instead of a lone separator.
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Identification du destinataire de l'application
		/// </summary>
		public string IdentificationDuDestinataireDeLApplication = "";

		/// <summary>
		/// Qualifiant du code d'identification
		/// </summary>
		public string QualifiantDuCodeDIdentificationApplication = "";
	}
}

using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite S006
	/// </summary>
	internal class S006 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Identifier with a maximum length of 35 and qualifier with a maximum length of 4,
			// each passed through FiltreService.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(IdentificationDeLEmetteur, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(QualifiantDuCodeDIdentificationEmetteur, 4));

			// The trailing trim drops empty components, so an empty qualifier leaves just the
			// identifier.
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Identification de l'émetteur
		/// </summary>
		public string IdentificationDeLEmetteur = "";

		/// <summary>
		/// Qualifiant du code d'identification
		/// </summary>
		public string QualifiantDuCodeDIdentificationEmetteur = "";
	}
}

using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite element C056
	/// </summary>
	internal class C056 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Two components, each with a maximum length of 35 and passed through FiltreService.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(IdentificationDuDerviceOuDuDollaborateur, 35));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(ServiceOuCollaborateur, 35));

			// An empty second component is dropped, and an all-empty composite becomes "".
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Identification du service ou du collaborateur
		/// </summary>
		public string IdentificationDuDerviceOuDuDollaborateur = "";

		/// <summary>
		/// Service ou collaborateur
		/// </summary>
		public string ServiceOuCollaborateur = "";
	}
}

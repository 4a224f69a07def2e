using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite S005
	/// </summary>
	internal class S005 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Reference with a maximum length of 14 and qualifier with a maximum length of 2, each
			// passed to FiltreService, joined by the internal separator.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur); 
			str.Append(UNA.FiltreService(MotDePasseOuReferenceDuDestinataire, 14));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(QualifiantDuMotDePasseOuReferenceDuDestinataire, 2));

			// An empty qualifier is trimmed off, and an all-empty composite returns an empty
			// string.
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Mot de passe ou reference du destinataire
		/// </summary>
		public string MotDePasseOuReferenceDuDestinataire = "";

		/// <summary>
		/// Qualifiant du mot de passe ou reference du destinataire
		/// </summary>
		public string QualifiantDuMotDePasseOuReferenceDuDestinataire = "";
	}
}

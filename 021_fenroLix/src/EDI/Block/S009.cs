using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite S009
	/// </summary>
	internal class S009 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Five components with maximum lengths 6, 3, 3, 24 and 6. Version, edition and agency
			// default to "D", "96A" and "UN".
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(IdentificationTypeDeMessage, 6));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(NumeroDeLaVersionDuMessage, 3));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(NumeroDEdition, 3));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(AgenceDeControle, 24));
			str.Append(UNA.SerparateurInterne);
			// An empty association code is trimmed off, while an empty message type still leaves a
			// leading internal separator before the defaults.
			str.Append(UNA.FiltreService(CodeAttribueParLAssociation, 6));

			// The defaults mean this composite is never empty unless they are cleared.
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Identification type de message
		/// </summary>
		public string IdentificationTypeDeMessage = "";

		/// <summary>
		/// Numero de la version du message
		/// </summary>
		public string NumeroDeLaVersionDuMessage = "D";

		/// <summary>
		/// Numero d'edition
		/// </summary>
		public string NumeroDEdition = "96A";

		/// <summary>
		/// Agence de controle
		/// </summary>
		public string AgenceDeControle = "UN";

		/// <summary>
		/// Code attribue par l'association
		/// </summary>
		public string CodeAttribueParLAssociation = "";
	}
}

using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite S008
	/// </summary>
	internal class S008 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Three components with maximum lengths 3, 3 and 6. An empty component in the middle
			// keeps its internal separator; only trailing empties are removed.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(NumeroDeLaVersionDuMessage, 3));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(NumeroDEdition, 3));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(CodeAttribueParLAssociation, 6));

			// For example, version "D" with nothing else gives the element separator followed by
			// "D".
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Numero de la version du message
		/// </summary>
		public string NumeroDeLaVersionDuMessage = "";

		/// <summary>
		/// Numero d'edition
		/// </summary>
		public string NumeroDEdition = "";

		/// <summary>
		/// Code attribue par l'association
		/// </summary>
		public string CodeAttribueParLAssociation = "";
	}
}

using System.Windows.Forms;

namespace SaisieCodeBarres {
	/// <summary>
	/// Résumé de Saisie des code barres. Liste Changement sous forme de hiérarchie
	/// </summary>
	public class ListeSaisieChangement : ListeSaisie {

		public ListeSaisieChangement()
		{
			// The list shows only price change entries; InitSpecific sets the filter once, at
			// construction.
			this.InitSpecific(ListeSaisie.ListeSaisieType.ChangementDePrix);
		}
	}
}

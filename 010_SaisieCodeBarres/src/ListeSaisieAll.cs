using System.Windows.Forms;

namespace SaisieCodeBarres {
	/// <summary>
	/// Résumé de Saisie des code barres. Liste Toutes les saisies sous forme de hiérarchie
	/// </summary>
	public class ListeSaisieAll : ListeSaisie {

		public ListeSaisieAll()
		{
			// The list shows only entries of kind All; InitSpecific sets the filter once, at
			// construction.
			this.InitSpecific(ListeSaisie.ListeSaisieType.All);
		}
	}
}

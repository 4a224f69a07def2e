using System.Windows.Forms;

namespace SaisieCodeBarres {
	/// <summary>
	/// Résumé de Saisie des code barres. Liste Reception sous forme de hiérarchie
	/// </summary>
	public class ListeSaisieRecept : ListeSaisie {

		public ListeSaisieRecept()
		{
			// The list shows only goods received entries; InitSpecific sets the filter once, at
			// construction.
			this.InitSpecific(ListeSaisie.ListeSaisieType.Reception);
		}
	}
}

using System.Windows.Forms;

namespace SaisieCodeBarres {
	/// <summary>
	/// Résumé de Saisie des code barres. Liste Inventaire sous forme de hiérarchie
	/// </summary>
	public class ListeSaisieInv : ListeSaisie {

		public ListeSaisieInv()
		{
			// The list shows only stock count entries; InitSpecific sets the filter once, at
			// construction.
			this.InitSpecific(ListeSaisie.ListeSaisieType.Inventaire);
		}
	}
}

using System.Windows.Forms;

namespace SaisieCodeBarres {
	/// <summary>
	/// Résumé de Saisie des code barres. Liste Transfert sous forme de hiérarchie
	/// </summary>
	public class ListeSaisieTrf : ListeSaisie {

		public ListeSaisieTrf()
		{
			// The list shows only transfer entries; InitSpecific sets the filter once, at
			// construction.
			this.InitSpecific(ListeSaisie.ListeSaisieType.Transfert);
		}
	}
}

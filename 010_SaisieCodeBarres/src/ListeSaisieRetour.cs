using System.Windows.Forms;

namespace SaisieCodeBarres {
	/// <summary>
	/// Résumé de Saisie des code barres. Liste Retour sous forme de hiérarchie
	/// </summary>
	public class ListeSaisieRetour : ListeSaisie {

		public ListeSaisieRetour()
		{
			// The list shows only supplier return entries; InitSpecific sets the filter once, at
			// construction.
			this.InitSpecific(ListeSaisie.ListeSaisieType.RetourFournisseur);
		}
	}
}

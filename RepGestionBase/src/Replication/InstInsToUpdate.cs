using System;
using System.Linq;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Ajoute la ligne, ou met à jour le dernier champ de celle qui a déjà les mêmes valeurs pour
	/// les champs qui le précèdent (la clé de la ligne).
	/// </summary>
	[Serializable]
	public class InstInsToUpdate : InstInsertToUpdateMagic
	{
		public InstInsToUpdate() { }
		public InstInsToUpdate(string Table, params Field[] Fields)
			: base(Table, Fields.Take(Fields.Length - 1).Select(f => f.Name).ToArray(), Fields) { }
	}
}

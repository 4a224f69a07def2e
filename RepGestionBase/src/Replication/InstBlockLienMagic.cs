using System;
using System.Collections.Generic;
using System.Linq;
using RepGestionBase;
using RepGestionBase.Replication;

namespace RepClient.Metier
{
	/// <summary>
	/// Réécrit d'un bloc les lignes d'une table de liens qui appartiennent à une même ligne (ChampLien,
	/// pris dans la première ligne, éventuellement par son magique) : les anciennes sont effacées,
	/// les lignes données ajoutées dans l'ordre.
	/// </summary>
	[Serializable]
	public class InstBlockLienMagic : InstructionIU
	{
		public string ChampLien;
		public List<Fields> Lignes = new List<Fields>();

		public InstBlockLienMagic() { }
		public InstBlockLienMagic(string Table, Fields[] Lignes, string ChampLien) : base(Table, null)
		{
			this.ChampLien = ChampLien;
			this.Lignes.AddRange(Lignes);
		}

		protected override void Execute(ContexteExecution Contexte)
		{
			if (Lignes.Count == 0)
				return;
			Field lien = Lignes[0].FirstOrDefault(f => f.Name == ChampLien);
			if (lien == null)
				throw new RepException(LoadResources.LoadPack.StringFormat("Champ de lien '{0}' absent des lignes de '{1}'", ChampLien, Table));
			List<object> v = new List<object>();
			Contexte.Executer(string.Format("DELETE FROM {0} WHERE {1} = {2}", Table, ChampLien, Contexte.Parametre(v, Convert.ToInt64(Contexte.Valeur(lien, Table)))), v);
			Fields tous = Fields;
			try
			{
				foreach (Fields ligne in Lignes)
				{
					Fields = ligne;
					Inserer(Contexte, false);
				}
			}
			finally { Fields = tous; }
		}
	}
}

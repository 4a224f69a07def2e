using System;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Après une fusion, l'ancien numéro (vno_interne) d'une ligne de la table nomtable est
	/// remplacé par rno_interne : une ligne de la table mappage.
	/// </summary>
	[Serializable]
	public class InstMappage : InstructionIU
	{
		public InstMappage() { }
		public InstMappage(Field[] Fields) : base("mappage", Fields) { }
		protected override void Execute(ContexteExecution Contexte)
		{
			Inserer(Contexte, false);
		}
	}
}

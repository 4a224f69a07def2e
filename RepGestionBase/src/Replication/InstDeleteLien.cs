using System;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Efface les liens (lignes d'une table de liens) d'un numéro : DELETE FROM Table WHERE Champ = No.
	/// Ne pas en trouver n'est pas une erreur.
	/// </summary>
	[Serializable]
	public class InstDeleteLien : InstructionDeleteWithCondition
	{
		public InstDeleteLien() { }
		public InstDeleteLien(string Table, string No, string Champ) : base(Table, Champ + " = {0}", new[] { new Field(Champ, Convert.ToInt64(No)) })
		{
			Erreur = false;
		}
	}
}

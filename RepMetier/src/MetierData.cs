namespace RepMetier
{
	/// <summary>
	/// Donnée métier lue dans une ligne d'objet métier (ParentClassTable).
	/// </summary>
	public class MetierData
	{
		public readonly TClassTable ParentClassTable;

		public MetierData(TClassTable ParentClassTable)
		{
			this.ParentClassTable = ParentClassTable;
		}

		/// <summary>
		/// Clé de la ligne.
		/// </summary>
		public virtual object GetId()
		{
			return ParentClassTable?[ParentClassTable.ChampCle];
		}
		/// <summary>
		/// Valeur d'une propriété, lue dans le champ sqlField (ou de même nom) de la ligne.
		/// </summary>
		public virtual object GetElement(string propriete, string sqlField = null, object indice = null)
		{
			return ParentClassTable?[sqlField ?? propriete];
		}
	}
}

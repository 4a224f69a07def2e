namespace RepMetier
{
	/// <summary>
	/// Manière d'écrire une table d'objet métier (none : ajout ou mise à jour selon IsCreation).
	/// </summary>
	public enum TypeInsWrite
	{
		none = 0,
		None = none,
		/// <summary>Lignes ajoutées seulement, jamais mises à jour.</summary>
		Insert = 1,
		Ins = 2,
		/// <summary>Table de liens, sans numéro propre : ajoutée avec les numéros qu'elle porte, effacée par eux.</summary>
		noinsert = 3,
		NO = 4,
		Update = 5,
		/// <summary>Ligne reprise si elle existe déjà (mêmes valeurs), créée sinon.</summary>
		GetOrCreate = 6,
		InsertIfNotFind = 7,
		IfExiste = 8,
		AvantWrite = 9,
		ApresWrite = 10,
		DeleteTable = 11,
		HighThanType2 = 12,
		HighThanType3 = 13,
	}
}

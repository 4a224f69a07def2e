namespace LectureCodeBarres
{
	/// <summary>
	/// Ce qu'un ControlCode cherche.
	/// </summary>
	public enum TypeRecherche
	{
		Tous,
		Article,
		CodeBarres,
		ParCode,
		ReferenceProduit,
		CodePourCategorie,
		Critères,
		AllCrit,
		Mouvement,
		SaisieRapide,
		Serveur
	}
}

namespace EmbeddedHttpServer.Constants
{
	using System;

	/// <summary>
	/// Etat du client
	/// </summary>
	[Flags]
	public enum HttpClientStatus : int
	{
		/// <summary>
		/// En attente de requête sur connexion ouverte 
		/// </summary>
		Idle = 0,
		/// <summary>
		/// Chargement de données
		/// </summary>
		Reading = 1,
		/// <summary>
		/// Envoi de données
		/// </summary>
		Writing = 2,

		/// <summary>
		/// Lecture des en-têtes de requête
		/// </summary>
		ReadingRequest = 4,
		/// <summary>
		/// Reconstruction réduite de l'environnement de travail
		/// </summary>
		CollectingEnv = 8,
		/// <summary>
		/// Exécution d'une fonction ou recherche de ressource
		/// </summary>
		Executing = 16,
		/// <summary>
		/// Envoi des en-têtes de réponse
		/// </summary>
		WritingResponse = 32,
		/// <summary>
		/// Fermeture de la connexion soit de l'équivalent d'une session HTTP
		/// </summary>
		Closing = 64
	}
}

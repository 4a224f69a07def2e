using TemplateObjet;

namespace piu_GestionStock.Utilitaire
{
	/// <summary>
	/// Réglages de la tâche de recalcul des prix d'achat dans le temps.
	/// </summary>
	public class ParametrePATemporel : SerializableXml<ParametrePATemporel>
	{
		public bool recalculRF;
		public bool reclaculTransfertFull;
		public bool modifFinExercice;
		public bool calDoublemonnaies;
	}

	/// <summary>
	/// Réglages de la tâche des articles défectueux (aucun).
	/// </summary>
	public class ParametreDefectueux : SerializableXml<ParametreDefectueux>
	{
	}
}

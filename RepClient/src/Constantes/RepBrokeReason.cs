using System.ComponentModel;

namespace RepClient.Constantes
{
	/// <summary>
	/// Pourquoi la liaison a été fermée.
	/// </summary>
	public enum RepBrokeReason
	{
		[Description("Aucune erreur")]
		NoError = 0,
		[Description("Déconnexion après une trop longue inactivité")]
		Inactivty,
		[Description("La liaison avec le service de réplication a été perdue")]
		ConnectionLost
	}
}

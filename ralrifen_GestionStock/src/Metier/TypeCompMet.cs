using DalvaFen;

namespace ralrifen_GestionStock.Metier
{
	/// <summary>
	/// Types de règlement reconnus par les opérations de vente.
	/// </summary>
	public static class TypeCompMet
	{
		public const ComportementReglement ACHAT_CADEAUX = ComportementReglement.ACHAT_CADEAUX;
	}
}

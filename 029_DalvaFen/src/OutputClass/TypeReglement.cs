namespace DalvaFen.OutputClass
{
	/// <summary>
	/// Types de règlement recherchés par les opérations de vente.
	/// </summary>
	public static class TypeReglement
	{
		/// <summary>
		/// Remise fidélité (remise en pourcentage par caisse, de type remise fidélité).
		/// </summary>
		public const ComportementReglement LOY_FID_TYPE = ComportementReglement.RemiseFid | ComportementReglement.RemisePoucentageParCaisse;
	}
}

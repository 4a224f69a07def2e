namespace RepMetier
{
	/// <summary>
	/// Donnée de référence gardée par un objet métier (magasin, monnaie...).
	/// </summary>
	public interface IMetierData
	{
	}
}

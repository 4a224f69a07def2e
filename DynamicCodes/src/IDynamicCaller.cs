namespace DynamicCodes
{
	/// <summary>
	/// Ce qui évalue une formule dynamique (une colonne d'édition, un champ de connecteur).
	/// </summary>
	public interface IDynamicCaller
	{
	}
}

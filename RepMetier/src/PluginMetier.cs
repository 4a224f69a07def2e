namespace RepMetier
{
	/// <summary>
	/// Module d'un objet métier, donné à sa construction (CMetier.PluginMetiers) : ses propres
	/// tables et données, lues et écrites avec l'objet.
	/// </summary>
	public abstract class PluginMetier
	{
	}
}

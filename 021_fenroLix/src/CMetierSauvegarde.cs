using RepGestionBase;

namespace RepMetier
{
	/// <summary>
	/// Sauvegarde appelée avec l'argument nommé isAutoIncrement : l'objet est relu après l'écriture
	/// pour reprendre les numéros générés.
	/// </summary>
	public static class CMetierSauvegarde
	{
		public static void Sauvegarde(this CMetier Metier, ContexteMetier ContexteMetier, bool isAutoIncrement)
		{
			Metier.Sauvegarde(ContexteMetier, isAutoIncrement);
		}
	}
}

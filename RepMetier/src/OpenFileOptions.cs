namespace RepMetier
{
	/// <summary>
	/// Options d'ouverture d'une fiche métier ; seul son nom est repris (alias de LienSGBDM.SGBDM),
	/// aucune valeur n'est lue.
	/// </summary>
	public enum OpenFileOptions
	{
	}
}

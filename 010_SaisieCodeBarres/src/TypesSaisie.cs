namespace SaisieCodeBarres
{
	/// <summary>
	/// Position of a column's entry control in its list's ControlSaisies (BColumnHeader.TypeSaisie): Aucune, no entry.
	/// </summary>
	public class TypesSaisie
	{
		public const int Aucune = 0;
	}
}

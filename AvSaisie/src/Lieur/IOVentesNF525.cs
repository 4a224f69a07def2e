namespace AvSaisie.Lieur
{
	/// <summary>
	/// The point-of-sale controller (031 Ventes.OVentesNF525) as the record links know it; nothing
	/// is called through it.
	/// </summary>
	public interface IOVentesNF525
	{
	}
}

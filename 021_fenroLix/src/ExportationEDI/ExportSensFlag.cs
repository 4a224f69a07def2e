using DalvaFen;

namespace fenroLix.ExportationEDI
{
	/// <summary>
	/// Sens des mouvements comptés par les exports de stock (detmvt.t_flag_type) : jusqu'aux
	/// réceptions, les entrées ; les retours au fournisseur à part.
	/// </summary>
	public enum ExportSensFlag
	{
		Reception = TypeMvt.RC,
		Retour = TypeMvt.RF,
	}
}

using System;

namespace ralrifen_GestionStock.Metier.Vente
{
	/// <summary>
	/// Drapeaux d'une vente (ligvte.flag).
	/// </summary>
	[Flags]
	public enum DebitFlags
	{
		None = 0,
		/// <summary>
		/// Vente mise en attente.
		/// </summary>
		ENATTENTE = 0x01
	}
}

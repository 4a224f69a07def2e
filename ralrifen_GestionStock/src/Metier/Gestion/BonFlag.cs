using System;

namespace ralrifen_GestionStock.Metier.Gestion
{
	/// <summary>
	/// Drapeaux d'un bon (bon.flag).
	/// </summary>
	[Flags]
	public enum BonFlag
	{
		None = 0,
		/// <summary>
		/// Avoir émis pour un retour Dorrilix.
		/// </summary>
		BFTypeDorrilix = 0x01
	}
}

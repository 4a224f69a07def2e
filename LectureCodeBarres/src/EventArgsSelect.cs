using System;

namespace piu_GestionStock
{
	/// <summary>
	/// La réponse choisie d'une recherche QueVeuxTu (rendue par ControlCode et Ambiguite).
	/// </summary>
	public class EventArgsSelect : EventArgs
	{
		public readonly QueVeuxTu.RetourRecherche Parametre;

		public EventArgsSelect(QueVeuxTu.RetourRecherche Parametre)
		{
			this.Parametre = Parametre;
		}
	}
}

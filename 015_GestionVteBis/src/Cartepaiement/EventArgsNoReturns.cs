using System;

namespace GestionVteBis.Cartepaiement
{
	/// <summary>
	/// Arguments of an event raised after a save that returns nothing.
	/// </summary>
	public class EventArgsNoReturns : EventArgs
	{
	}
}

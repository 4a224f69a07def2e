using System.Collections.Generic;

namespace GestionVte.Tactile
{
	/// <summary>
	/// One key of a touch keypad: its caption and the keystrokes it sends (SendKeys syntax).
	/// </summary>
	public class ToucheTactile
	{
		public string Libelle;
		public string Touches;
	}

	/// <summary>
	/// The keys of one touch keypad, in display order.
	/// </summary>
	public class ToucheTactiles : List<ToucheTactile>
	{
	}
}

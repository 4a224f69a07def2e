/*
 * Event data carrying one pressed key and a settable Traiter flag, which is false until a handler
 * sets it.
 */
using System;
using System.Windows.Forms;

namespace Ventes
{
	public class EventArgProcessCmdKey : EventArgs
	{
		private Keys _Keys;

		private bool _Traiter;

		public Keys Keys
		{
			get
			{
				return this._Keys;
			}
		}

		public bool Traiter
		{
			get
			{
				return this._Traiter;
			}
			set
			{
				this._Traiter = value;
			}
		}

		public EventArgProcessCmdKey(Keys Keys)
		{
			this._Keys = Keys;
		}
	}
}

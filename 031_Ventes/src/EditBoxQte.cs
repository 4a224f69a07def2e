/*
 * Quantity editor whose Donnee is a two-slot array: slot 0 holds the quantity and slot 1 a marker
 * that is either empty or OVentesNF525.Abandon. Typing the abandon word stores quantity 0 with
 * that marker. The typed word stays on screen because the setter skips the redraw when the marker
 * is set. A value that is not an object array falls back to {0, ""}.
 */
using System;
using System.Windows.Forms;
using Listes;
using GestionVte.Client;

namespace Ventes
{
	public class EditBoxQte : AvRControlQte, iDefaut
	{
		public override bool OnValidating()
		{
			bool flag = this._Edit.Text.ToUpper() == OVentesNF525.Abandon;
			bool result;
			if (flag)
			{
				this.Donnee = new object[] { 0, OVentesNF525.Abandon };
				result = true;
			}
			else
			{
				result = base.OnValidating();
			}
			return result;
		}

		public virtual void Defaut()
		{
			this.Donnee = new object[] { 0, "" };
		}

		public override object Donnee
		{
			get
			{
				return base.Donnee;
			}
			set
			{
				try
				{
					this._Donnee = (object[])value;
				}
				catch
				{
					this._Donnee = new object[] { 0, "" };
				}
				if (((object[])this._Donnee)[1].ToString().ToUpper() != OVentesNF525.Abandon)
				{
					this._Edit.Text = Convert.ToInt32(((object[])this._Donnee)[0]).ToString();
				}
			}
		}
	}
}

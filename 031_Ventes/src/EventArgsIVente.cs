using AvControl;
using ObnoTor;
using AvTextBox;
using Listes;
using System;
using System.Windows.Forms;
using TemplateObjet.ParamsControl;
using VegaControl;

namespace Ventes
{
	/// <summary>
	/// Event argument that carries an untyped payload for the sales screen.
	/// </summary>
	public class EventArgsIVente : EventArgs
	{
		public object Donnees
		{
			get
			{
				return this._Donnees;
			}
		}

		public EventArgsIVente(object Donnees)
		{
			this._Donnees = Donnees;
		}

		private object _Donnees;
	}
}

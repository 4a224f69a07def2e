/*
 * Declares private nested holders: a line with a string identifier that owns a list of entries,
 * each a decimal with a type string.
 */
using ObnoTor;
using System.Collections.Generic;

namespace Ventes
{
    public partial class ListeVentesNF525 : VForm
	{
		private class _Ligne
		{
			public string No_LigVte;

			public List<_Reg> Regs;

			/// <summary>
			/// Starts with an empty identifier and an empty list, so entries can be added without a
			/// null check.
			/// </summary>
			public _Ligne()
			{
				this.No_LigVte = "";
				this.Regs = new List<_Reg>();
			}
		}

		private class _Reg
		{
			public decimal Rg;

			public string Type;

			public _Reg()
			{
				this.Type = "";
			}
		}
	}
}

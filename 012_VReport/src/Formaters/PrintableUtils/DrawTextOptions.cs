#region Using directives
using System;
#endregion

namespace VReport.Formaters.PrintableUtils
{
	/// <summary>
	/// Options permettant d'écrire du texte
	/// </summary>
	[Flags]
	public enum DrawTextOptions
	{
		/// <summary>
		/// Pas d'options
		/// </summary>
		None					= 0x00000000,
		/// <summary>
		/// Retour à la ligne automatique.
		/// </summary>
		AutoReturn				= 0x00000001,
		Autoshrink				= 0x00000002,
		/// <summary>
		/// Name of the custom reports for the automatic line return, cut with "…" past the area.
		/// </summary>
		TruncateOnOverflow		= AutoReturn,
	}
}

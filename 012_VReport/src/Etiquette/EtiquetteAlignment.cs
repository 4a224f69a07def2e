/*
 * Label alignments near, centered and far, numbered 0 to 2 as in System.Drawing.StringAlignment.
 */
#region Using directives
using System.ComponentModel;
#endregion

namespace VReport.Etiquette
{
	public enum EtiquetteAlignment
	{
		[Description("Proche")]
		Near,

		[Description("Centré")]
		Center,

		[Description("Eloigné")]
		Far
	}
}

/*
 * Bit flags for render modes; only Render (bit 1) is defined.
 */
#region Using directives
using System;
#endregion

namespace VReport.Constantes
{
	[FlagsAttribute]
	public enum ReportRenderMode
	{
		Render = 0x00000001,
	}
}

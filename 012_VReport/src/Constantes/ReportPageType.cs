/*
 * Bit flags for page kinds; Paire and Garde can combine, giving 3.
 */
using System;

namespace VReport.Constantes
{
	[Flags]
	public enum ReportPageType
	{
		Paire			= 0x00000001,
		Garde			= 0x00000002,
	}
}

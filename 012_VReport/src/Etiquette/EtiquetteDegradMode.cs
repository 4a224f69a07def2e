/*
 * Gradient directions whose explicit values 0 to 3 match
 * System.Drawing.Drawing2D.LinearGradientMode, so a cast keeps the direction.
 */
#region Using directives
using System.ComponentModel;
#endregion

namespace VReport.Etiquette
{
	public enum EtiquetteDegradMode
	{
		[Description("Biais à gauche")]
		BackwardDiagonal = 3,
		[Description("Biais à droite")]
		ForwardDiagonal = 2,
		[Description("Horizontal")]
		Horizontal = 0,
		[Description("Vertical")]
		Vertical = 1
	}
}

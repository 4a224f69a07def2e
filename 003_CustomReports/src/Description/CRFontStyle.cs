using System.ComponentModel;

namespace CustomReports.Description
{
	/// <summary>
	/// Use flags so several styles can be combined
	/// </summary>
	[System.Flags]
	public enum CRFontStyle
    {
		/// <summary>
		/// Normal is 0, so it cannot be tested with HasFlag; compare to zero instead.
		/// </summary>
		[Description("Normal")]
		Normal = 0,
		[Description("Gras")]
		Bold = 1,
		[Description("Italique")]
		Italic = 2,
		[Description("Souligné")]
		Underlined = 4,
		[Description("Barré")]
		Striked = 8,
		[Description("Détourage léger")]
		Outlined1 = 16,
		[Description("Détourage important")]
		Outlined2 = 32
    }
}

#region Using directives
using System;
using System.ComponentModel;
#endregion

namespace VReport.Constantes
{
	/// <summary>
	/// Options de rendu du rapport
	/// </summary>
	[FlagsAttribute]
	public enum ReportOptions
	{
		[Description("Afficher les légendes des colonnes")]
		Legends					= 0x00000001,
		[Description("Afficher la description")]
		Description				= 0x00000002,
		[Description("Afficher les filtres s'il y en a")]
		Filters					= 0x00000004,
		/// <summary>
		/// Each member is one bit and may be combined with |. Bit 0x8 is unassigned.
		/// </summary>
		[Description("Tri désactivé")]
		NoSort					= 0x00000010,
		[Description("Références en majuscules")]
		UpCaseRef				= 0x00000020,
		[Description("Sortie FAX")]
		Fax						= 0x00000040,
		[Description("Pas de lignes vides")]
		ClearEmptyLines			= 0x00000080,
		[Description("Pas de ligne de totalisation")]
		NoMainTotalLine			= 0x00000100,
		[Description("Pas de colonne de référence")]
		NoRefColumn				= 0x00000200,
		[Description("Mode paysage")]
		Landscape				= 0x00000400,
		[Description("Légende des tris")]
		SortLegend				= 0x00000800,
		[Description("Pas de sigle sur les colonnes")]
		NoColumnTotalizationSigle = 0x00001000,		
		/// <summary>
		/// The chart members have no Description, so they get no label in lists built from
		/// descriptions.
		/// </summary>
		PrimaryHistogramme		= 0x00002000,
		PrimaryCourbe			= 0x00004000,
		PrimaryCamembert		= 0x00008000,
		/// <summary>
		/// A mask of the three chart bits: test with (options &amp; PrimaryGraph) != 0 to see
		/// whether any chart is requested.
		/// </summary>
		PrimaryGraph			= PrimaryHistogramme | PrimaryCourbe | PrimaryCamembert,
		Brouillon				= 0x00010000,
		NoSpecialFirstPage		= 0x00020000,
		SkipPagesHeader			= 0x00040000,
		NoTotalWhenZeroLines	= 0x00080000,
		TableHeader				= 0x00100000,
		HasReportFooter			= 0x00200000
	}
}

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
		HasReportFooter			= 0x00200000,
		// Names of the report designer (MReportDesigner): the synthetic graph's parts and the print
		// options of its previews; the others name options above.
		ShowResult				= 0x00400000,
		ShowBilan				= 0x00800000,
		ShowBilMensuel			= 0x01000000,
		PrintShowMargin			= 0x02000000,
		PrintCropMargin			= 0x04000000,
		PrintShowData			= 0x08000000,
		PrintQuiet				= 0x10000000,
		PrintHideMargin			= 0x20000000,
		ShowCaptions			= Legends,
		ShowFilters				= Filters,
		NoEmptyLines			= ClearEmptyLines,
		// Names of the special reports (EditionsSpec). Two are read by their formaters; the
		// options this engine does not have are 0, so setting or clearing them changes nothing.
		SansCaractereSpecial	= 0x00000008,
		DisplayBestCopies		= 0x40000000,
		All						= -1,
		ModeCopy				= Fax,
		NoHeader				= SkipPagesHeader,
		OPT_GENERATEFOOTER		= HasReportFooter,
		Aggrandissement = 0, Columns = 0, ReportTitle = 0, Font6 = 0, AutoBilan = 0, DateImpression = 0,
		OPT_HASSTATS = 0, OPT_AVOIDENTITLABELCONFUSION = 0, OPT_STOCKDATE = 0, OPT_TOTALS = 0, OPT_TOTALSLINECOLONLY = 0,
		AutoEmptyDetails = 0, AutoDataTitle = 0, AutoReportTitle = 0, AutoPageHeader = 0, LimitedToOnePage = 0,
		ReRenderOnPriorDataChangedWhenNotBuilding = 0, CalcPageCountGivesBuildStats = 0, IncludeLimitedLenDataset = 0,
		ExpandCompress = 0, UseValueFormatting = 0, UseLongFormat = 0, BreakOnLevel = 0, AutoSetWidth = 0,
		KeepEmptyLines = 0, TotalUnderLevels = 0, GenerateExcell = 0, Plugin_Excell_Compatible = 0, GeneratePDFDoc = 0,
		Plugin_CSV_Compatible = 0, GenerateHTML = 0, Plugin_HTML_Compatible = 0, DisableAntiOrphaningCore = 0,
		HaveEmbededPictures = 0, QtyOmmitZeroForSurveys = 0, QtyOmmitDisplayIfOneColumn = 0, UnlimitedLineSize = 0,
		SoustartQtyOnZeroForSurveys = 0, Totals = 0, Group = 0, MultiFormats = 0, ShowColumnHeaders = 0,
		ShowDocumentHeader = 0,
		// Names of the top-sales photo report (velleMex): RemoveWhiteLine is ClearEmptyLines; the others are 0 as above.
		RemoveWhiteLine = ClearEmptyLines, AutoBrowse = 0, ShowSlaveBandWhenEmpty = 0, NoDetails = 0,
		// Names of the lists' print preview (Listes): PrintShowedFilters is Filters; the others are 0 as above.
		PrintShowedFilters = Filters, AlwaysLandscape = 0, PrintNumLigne = 0, ColorElementQuarantine = 0, PrintGlobalHeaderText = 0,
	}
}

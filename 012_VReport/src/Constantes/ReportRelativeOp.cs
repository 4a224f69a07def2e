/*
 * Lists the ways a value can be shown against others. Each value has a Description label and a
 * three-flag ReportRelativeOpComportement. The cumulative and mean-gap modes also use
 * DataSetCalculInfos to name a calculation class and whether it works from the grand total or from
 * the parent level.
 */
#region Using directives
using System.ComponentModel;

using VReport.Configuration;
using VReport.ReportDatas;
#endregion

namespace VReport.Constantes
{
	/// <summary>
	/// Comportement relatif d'un type de donnée
	/// </summary>
	public enum ReportRelativeOp
	{
		/// <summary>
		/// Normal is the only value whose three flags are all false, and it has no calculation
		/// class.
		/// </summary>
		[Description("Normale")]
		[ReportRelativeOpComportement(false, false, false)]
		Normal,

		/// <summary>
		/// The three relative modes share the flags (false, true, false) and have no calculation
		/// class; only their Description tells them apart.
		/// </summary>
		[Description("En relatif du total général")]
		[ReportRelativeOpComportement(false, true, false)]
		RelativeFromTotal,

		[Description("En relatif du niveau supérieur")]
		[ReportRelativeOpComportement(false, true, false)]
		RelativeFromLevel,

		[Description("En relatif du total de colonne")]
		[ReportRelativeOpComportement(false, true, false)]
		RelativeFromColumn,

		/// <summary>
		/// Cumul and CumulForEachLevel use the same class, DataSetCalculCumul, and differ only in
		/// FromTotal versus FromLevel.
		/// </summary>
		[Description("Données cumulées")]
		[ReportRelativeOpComportement(true, false, false)]
		[DataSetCalculInfos(typeof(DataSetCalculCumul), DataSetCalculInfosAttribute.DataSetCalculMethod.FromTotal)]
		Cumul,

		/// <summary>
		/// Cumulative percentages have one class per base, and their first and second flags are
		/// true.
		/// </summary>
		[Description("Données cumulées en relatif du total général")]
		[DataSetCalculInfos(typeof(DataSetCalculCumulRelFromTotal), DataSetCalculInfosAttribute.DataSetCalculMethod.FromTotal)]
		[ReportRelativeOpComportement(true, true, false)]
		PercentageCumulFromTotal,

		[Description("Données cumulées par niveau")]
		[ReportRelativeOpComportement(true, false, false)]
		[DataSetCalculInfos(typeof(DataSetCalculCumul), DataSetCalculInfosAttribute.DataSetCalculMethod.FromLevel)]
		CumulForEachLevel,

		[Description("Données cumulées en relatif du niveau supérieur")]
		[DataSetCalculInfos(typeof(DataSetCalculCumulRelFromLevel), DataSetCalculInfosAttribute.DataSetCalculMethod.FromLevel)]
		[ReportRelativeOpComportement(true, true, false)]
		PercentageCumulFromLevel,

		/// <summary>
		/// The absolute gap modes share DataSetCalculEcartMoyenneAbs and set the first and third
		/// flags; the percentage gap variants below set all three.
		/// </summary>
		[Description("Ecart avec la moyenne du total général")]
		[DataSetCalculInfos(typeof(DataSetCalculEcartMoyenneAbs), DataSetCalculInfosAttribute.DataSetCalculMethod.FromTotal)]
		[ReportRelativeOpComportement(true, false, true)]
		EcartMoyenneFromTotal,

		[Description("Ecart avec la moyenne du niveau supérieur")]
		[DataSetCalculInfos(typeof(DataSetCalculEcartMoyenneAbs), DataSetCalculInfosAttribute.DataSetCalculMethod.FromLevel)]
		[ReportRelativeOpComportement(true, false, true)]
		EcartMoyenneFromLevel,

		[Description("% d'écart avec la moyenne du total général")]
		[DataSetCalculInfos(typeof(DataSetCalculEcartMoyenneRel), DataSetCalculInfosAttribute.DataSetCalculMethod.FromTotal)]
		[ReportRelativeOpComportement(true, true, true)]
		PercentageEcartMoyenneFromTotal,

		[Description("% d'écart avec la moyenne du niveau supérieur")]
		[DataSetCalculInfos(typeof(DataSetCalculEcartMoyenneRel), DataSetCalculInfosAttribute.DataSetCalculMethod.FromLevel)]
		[ReportRelativeOpComportement(true, true, true)]
		PercentageEcartMoyenneFromLevel,

		// Names of the report designer (MReportDesigner) for the percentages above, with their
		// attributes: the name of a value may be any of its names.
		[Description("En relatif du total général")]
		[ReportRelativeOpComportement(false, true, false)]
		Percent = RelativeFromTotal,
		/// <summary>
		/// Repeating the target's attributes keeps lookups by this name in step, so
		/// PercentOfVertical reads like RelativeFromTotal.
		/// </summary>
		[Description("En relatif du total général")]
		[ReportRelativeOpComportement(false, true, false)]
		PercentOfVertical = RelativeFromTotal,
		/// <summary>
		/// PercentOfHorizontal maps to the column-total mode, not to the grand total as the
		/// vertical name does.
		/// </summary>
		[Description("En relatif du total de colonne")]
		[ReportRelativeOpComportement(false, true, false)]
		PercentOfHorizontal = RelativeFromColumn,
		[Description("En relatif du niveau supérieur")]
		[ReportRelativeOpComportement(false, true, false)]
		PercentOfGroup = RelativeFromLevel,
		[Description("En relatif du niveau supérieur")]
		[ReportRelativeOpComportement(false, true, false)]
		PercentOfCategory = RelativeFromLevel
	}
}

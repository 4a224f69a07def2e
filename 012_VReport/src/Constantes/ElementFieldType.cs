#region Using directives
using System;
using System.ComponentModel;
#endregion

namespace VReport.Constantes
{
	/// <summary>
	/// Différents rendus possibles pour la donnée affichée
	/// </summary>
	public enum ElementFieldType
	{
		/// <summary>
		/// ColumnComposanteParameter sets its default and allowed aggregates per member; a new
		/// member is unrestricted and defaults to Sum. Reference is 0, the value of an unset field.
		/// </summary>
		[Description("Référence")]
		Reference,
		[Description("Texte")]
		Texte,
		[Description("Date")]
		Date,
		[Description("Monétaire")]
		Money,
		[Description("Prix unitaire")]
		UnitPrice,
		[Description("Quantité")]
		Quantity,
		[Description("Pourcentage")]
		Percentage,
		[Description("Multiplicateur")]
		Multiplic,
		[Description("Oui/Non")]
		Bool,
		[Description("Code Bon")]
		CodeBon,
		[Description("Enumération")]
		Enum,
		[Description("Semaine")]
		Semaine,
		[Description("Quinzaine")]
		Quinzaine,
		[Description("Mois")]
		Mois,
		[Description("Trimestre")]
		Trimestre,
		[Description("Heure")]
		Heure,
		[Description("Image")]
		Image,
		[Description("Réf. de photo")]
		RefPhoto,
		[Description("Décimal")]
		Decimal,
		None,
		Total,
		TextFromDateHourCumul,
		Chrono,
		Count,
		UInt,
		Int,
		Long,
		PTime,
		QTime,
		NTime,
		Time,
		Float,
		Vat,
		DateTime,
		RIO,
		URL,
		Progress,
		EAN13,
		Double,
		Double_Et_Libelle,
		CppMoney,
		LongMoney,
		ShortDate,
		ShortDateTime,
		LongDate,
		LongTime,
		LongDatePartition,
		ChampCode,
		ChampAssCode
	}
}

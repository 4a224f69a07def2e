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
		ChampAssCode,
		// Types of the custom reports and charts (CustomReports): a photo sequence id, a rate, an
		// event or revision entity; the others name types above.
		SequencePhoto,
		Rate,
		EVENEMENT,
		REVISION,
		PHOTO = SequencePhoto,
		TEXT = Texte,
		DATE = Date,
		DATETIME = DateTime,
		Month = Mois,
		// Types of the report designer (MReportDesigner): rows, tables, database and web-service
		// fields, QR codes; the others name types above.
		Row = 100,
		Table,
		Database,
		WebService,
		QRCode,
		ENUM = Enum,
		REFERENCE = Reference,
		STRING = Texte,
		String = Texte,
		chaine = Texte,
		Percent = Percentage,
		Photo = SequencePhoto,
		// Names of the special reports (EditionsSpec): texts, labelled references, counts, amounts.
		Text = Texte,
		text = Texte,
		libelle = Texte,
		Item = Texte,
		Marque = Texte,
		Saison = Texte,
		code = Texte,
		HTML = Texte,
		TFIXED = Texte,
		ListeValues = Texte,
		LevelNameAndData = Texte,
		EFT_GENERALFIELD = Texte,
		Identif = Reference,
		Lib = Reference,
		LibRequest = Reference,
		NoCalculField = Reference,
		Integer = Quantity,
		Int32 = Quantity,
		Number = Quantity,
		number = Quantity,
		Numeric = Quantity,
		EFT_NUMERICFIELD = Quantity,
		BigFloat = Decimal,
		DECIMAL = Decimal,
		MeanOrCalcField = Decimal,
		Currency = Money,
		Monetary = Money,
		EnumInt32 = Enum,
		// Types of the lists' print preview (Listes), each a value of its own (after QRCode),
		// rendered like Texte, Quantity, Money, Percentage, Decimal and Texte.
		FieldTypeText = 105,
		FieldTypeNumber,
		FieldTypeCurrency,
		FieldTypePercent,
		FieldTypeDecimal,
		FieldTypeEffect,
	}
}

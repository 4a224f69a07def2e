#region Using directives
using System.ComponentModel;
#endregion

namespace VReport.Constantes
{
	/// <summary>
	/// Signifification:
	/// Op1[] Opérateur[] Op2
	/// Op1: émetteur
	/// [*]: doit être remplacé par un opérateur du premier ou du deuxième cadre
	/// Op2: valeur de référence
	/// </summary>
	public enum ConditionOperator
	{
		/// <summary>
		/// The Description is the symbol shown to the user. Values follow declaration order, so
		/// reordering changes the numbers stored for each operator.
		/// </summary>
		[Description("=")]
		Equality,
		[Description("<")]
		Op1LowerThanOp2,
		[Description(">")]
		Op1HigherThanOp2,
		[Description("<=")]
		Op1LowerOrEqualThanOp2,
		[Description(">=")]
		Op1HigherOrEqualThanOp2,
		[Description("<>")]
		NotEqual,
		[Description("Changement")]
		OnChange,
		[Description("Et")]
		And,
		[Description("Or")]
		Or,
		// Names of the same operators in the custom reports (CRCondition).
		Equal = Equality,
		Different = NotEqual,
		Greater = Op1HigherThanOp2,
		GreaterOrEqual = Op1HigherOrEqualThanOp2,
		Less = Op1LowerThanOp2,
		LessOrEqual = Op1LowerOrEqualThanOp2,
		RecordChanged = OnChange,
	}
}

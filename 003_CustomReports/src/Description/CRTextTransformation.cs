/*
 * Text case transformations with values 0 to 4: none, lower, upper, capitalized words, capitalized
 * first letter.
 */
using System.ComponentModel;

namespace CustomReports.Description
{
	public enum CRTextTransformation
	{
		[Description("Aucune")]
		None = 0,
		[Description("Tout en minuscule")]
		LowerCase,
		[Description("Tout en majuscules")]
		UpperCase,
		[Description("Chaque début de mot en majuscules")]
		UcWords,
		[Description("La première lettre en majuscule")]
		UcFirst
	}
}

#region Using directives
using System.ComponentModel;
#endregion

namespace VReport.Constantes
{
	/// <summary>
	/// Différentes transformations possibles sur le texte.
	/// </summary>
	public enum TextTransformations
	{
		[Description("Aucune")]
		None,
		[Description("Majuscules")]
		Upper,
		[Description("Minuscules")]
		Lower,
		[Description("Capitaliser")]
		Capitalize,
		[Description("Capitaliser tout")]
		CapitalizeAllWords,
		/// <summary>
		/// Unlike the case changes above, the members from here on change how the value is drawn,
		/// not its letters.
		/// </summary>
		[Description("Code-barres EAN13")]
		EAN13,
		[Description("Prix d'achat codé")]
		EncodedPrice,
		[Description("Icônes, si disponibles")]
		Iconize,
		/// <summary>
		/// These three apply to yes/no values; each pairs one way of showing Oui with one for Non.
		/// </summary>
		[Description("'Oui' coché, 'Non' caché")]
		IconizeYes,
		[Description("'Non' marqué, 'Oui' caché")]
		IconizeNo,
		[Description("'Oui' coché, 'Non' marqué")]
		IconizeYesNo,
		[Description("QR-Code")]
		qrcode,
		// Names of the special reports (EditionsSpec); the amounts and codes show as they are.
		AllUpper = Upper,
		UpperCase = Upper,
		TT_FIRST2CHAR_UPDATE = Upper,
		Capitaliser = Capitalize,
		UcFirst = Capitalize,
		MinPremLettre = Capitalize,
		Human = None,
		MonnaieSymbole = None,
	}
}

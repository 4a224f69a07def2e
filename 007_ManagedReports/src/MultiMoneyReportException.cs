using System;
using LoadResources;

namespace ManagedReports
{
	/// <summary>
	/// Exception levée quand un report calculé ou un tri financier est mis sur un champ multi-monnaie dans une analyse !
	/// </summary>
	public class MultiMoneyReportException : Exception
	{
		/// <summary>
		/// The message goes through LoadPack.Translate, so the text shown is the translation for
		/// the user's language, not this literal.
		/// </summary>
		public MultiMoneyReportException() : base(LoadPack.Translate("L'édition ne peut pas mélanger plusieurs monnaies : vous devez choisir une monnaie d'analyse !"))
		{

		}
	}
}

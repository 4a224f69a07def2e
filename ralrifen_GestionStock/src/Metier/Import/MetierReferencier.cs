/*
 * Loads one param_referencier row by its number and lets callers replace its donneexml text.
 */
using RepGestionBase;
using RepMetier;

namespace ralrifen_GestionStock.Metier.Import
{
	/// <summary>
	/// Paramétrage de référencier (param_referencier) : ses options d'importation en XML.
	/// </summary>
	public class MetierReferencier : CMetier
	{
		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			return new[] { new TClassTable(Parent, new TRefTable("param_referencier"), ContexteCMetier) };
		}

		public static MetierReferencier LoadReferencier(ContexteMetier ContexteMetier, long No_Param_Referencier)
		{
			MetierReferencier m = new MetierReferencier();
			// The number is formatted straight into the load condition.
			m.Load(ContexteMetier, new ChampWhere("param_referencier", string.Format("param_referencier.no_param_referencier = {0}", No_Param_Referencier)));
			return m;
		}

		/// <summary>
		/// Write-only; a null value is stored as an empty string.
		/// </summary>
		public string DonneeXml { set { ClassTables[0]["donneexml"] = value ?? ""; } }
	}
}

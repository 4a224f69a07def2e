using piu_GestionStock.Metier.BaseSetup;
using RepGestionBase;
using ManagedReports.Elements;
using ManagedReports.Params;

namespace ManagedReports
{
	/// <summary>
	/// L'analyse enregistrée dans une définition (table definitions).
	/// </summary>
	public static class ManagedReportDefinitions
	{
		/// <summary>
		/// L'analyse de la définition, avec son numéro interne.
		/// </summary>
		public static ManagedReport CreateReport(this MetierDefinitions Def, ContexteMetier ctx, EMElementLibrary ElementsCollection)
		{
			ManagedReport report = new ManagedReport(ctx, ElementsCollection);
			report.Parametres = (EMEdition)Def.GetDefinitionsObjectFromDef();
			report.Parametres.No_Interne = Def.GetDefinitionsNoDefinitions().ToString();
			return report;
		}
	}
}

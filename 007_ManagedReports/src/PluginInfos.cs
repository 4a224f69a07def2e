/*
 * Registers the "ManagedReports" plugin's settings: an "Analyses" category under "Theme", a
 * drawing-options subcategory beneath it, and three user-level boolean defaults, all true, for
 * column legends, the filter summary and dropping fully blank lines. The plugin exposes no
 * entries.
 */
using System;
using PlugIns;
using TemplateObjet.ParamsControl;
using VReport;
using LoadResources;


namespace ManagedReports
{
	public class PluginInfos : Plugin
	{
		protected override string GetName()
		{
			return "ManagedReports";
		}

		public override void SetParamsList(ParamsSet Params)
		{
			base.SetParamsList(Params);
			Params.AddCategory(new ParamCategory("Theme", "VReport",LoadPack.Translate("Analyses"),""));
			// Its first key is the one created on the line above, and the three parameters below
			// name "VReportO", so these registrations form one chain.
			Params.AddCategory(new ParamCategory("VReport", "VReportO",LoadPack.Translate("Options de dessin"),""));
			Params.AddParam(new Param("VReportO", "VReport_Legends", LoadPack.Translate("Légendes des données"), ParamType.Boolean, true, ParamLocation.User, LoadPack.Translate("Par défaut, édite les légendes des colonnes sur les éditions")));
			Params.AddParam(new Param("VReportO", "VReport_Filters", LoadPack.Translate("Filtres des données"), ParamType.Boolean, true, ParamLocation.User, LoadPack.Translate("Par défaut, édite le résumé des filtres des données sur les éditions")));
			Params.AddParam(new Param("VReportO", "VReport_NoEmptyLines", LoadPack.Translate("Oter les lignes vides des analyses"), ParamType.Boolean, true, ParamLocation.User, LoadPack.Translate("Par défaut, n'édite pas les lignes entièrement vierges lors des analyses")));
		}

		protected override PluginEntry[] GetEntries() { return new PluginEntry[]{}; }

	}
}

/*
 * Registers three plugins that add report-designer entries to the application menus. Each menu
 * path is a chain of translated labels joined by "|", and each entry names the form type it opens
 * and the rights it needs. The first two plugins put element editing, export and import under the
 * work-base analysis configuration menu. The third adds the analysis menu, model and client
 * selectors, and the drawing and miscellaneous settings.
 */
using System.Collections.Generic;
using ObnoTor;
using IOLicence;
using PlugIns;
using LoadResources;
using TemplateObjet.ParamsControl;
using MReportDesigner.UI.Manager;
using MReportDesigner.UI;

namespace ManagedReports
{
    /// <summary>
    /// classe du plug in
    /// </summary>
    public class PluginInfosElement : Plugin
    {

        protected override int GetPriority()
        {
            // PluginPUInfosElement returns the same value, 9000; PluginInfos does not override it
            // and keeps the base priority.
            return 9000;
        }
        protected override string GetName()
        {
            return "MReportDesignerE";
        }
        protected override IOLicenceOptions[] GetLicenceNeed()
        {
            // Only this plugin requires the studio licence; the import plugin and PluginInfos keep
            // the base licence requirement.
            return new IOLicenceOptions[] { IOLicenceOptions.LiApplicationStudio };
        }

        protected override PluginEntry[] GetEntries()
        {
            // The trailing "|" lets a label be appended as a child. For example, strSubMenu plus
            // "Briques élémentaires" gives a four-level path: work base, analysis configuration,
            // edition elements, elementary bricks.
            string strMenu = LoadPack.Translate("&Base de travail") + "|" + LoadPack.Translate("&Configuration des analyses") + "|";
            string strSubMenu = strMenu + LoadPack.Translate("&Eléments d'édition") + "|";
            // Every entry here needs RTbuildstudio. The separator on strMenu comes after the
            // submenu entries, so it sits between the edition elements submenu and the export
            // entry.
            return new PluginEntry[] 
            {
                new VFormPluginEntry("", strSubMenu+ LoadPack.Translate("&Briques élémentaires"), "", typeof(SQLElementsManager), new CSTRights[]{CSTRights.RTbuildstudio}),
                new VFormPluginEntry("", strSubMenu+LoadPack.Translate("&Calculs d'édition"), "", typeof(OperationElementsManager), new CSTRights[]{CSTRights.RTbuildstudio}),
                new PluginMenuSeparator(strMenu,new CSTRights[] { CSTRights.RTbuildstudio}),
                new VFormPluginEntry("", strMenu+LoadPack.Translate("&Exporter des éléments"), "", typeof(ElementExportForm), new CSTRights[]{CSTRights.RTbuildstudio}),
            };
        }
    }

    public class PluginPUInfosElement : Plugin
    {
        protected override int GetPriority()
        {
            return 9000;
        }
        protected override string GetName()
        {
            return "MReportDesignerEP";
        }
        protected override PluginEntry[] GetEntries()
        {
            // Uses the same menu path as the export entry, so import and export show up in the
            // same menu even though they belong to different plugins.
            string strMenu = LoadPack.Translate("&Base de travail") + "|" + LoadPack.Translate("&Configuration des analyses") + "|";
            return new PluginEntry[] 
            {
                new VFormPluginEntry("", strMenu+LoadPack.Translate("&Importer des éléments"), "", typeof(ElementImportForm), new CSTRights[]{CSTRights.RTbuildstudio}),
            };
        }
    }
    /// <summary>
    /// classe du plug in
    /// </summary>
    public class PluginInfos : Plugin
    {
        protected override string GetName()
        {
            return "MReportDesigner";
        }
        protected override PluginEntry[] GetEntries()
        {
            string strMenu = LoadPack.Translate("A&nalyses") + "|";
            List <PluginEntry> lstEntries = new List<PluginEntry>()
            {
                
                new PluginMenuSeparator(strMenu,new CSTRights[] { CSTRights.RTstat}),
                new PluginMenuEntry("", strMenu + LoadPack.Translate("&Gestionnaire d'analyses"), "analyses", typeof(ReportBuilder), new CSTRights[]{CSTRights.RTbuildstat}),
                new PluginMenuEntry("", strMenu + LoadPack.Translate("&Interrogation de la base de données"), "executesql", typeof(QueryLauncher), new CSTRights[]{CSTRights.RTsql}),
                new PluginSelectModele(LoadPack.Translate("Gestionnaire d'analyses"),typeof(ReportBuilder), new CSTRights[]{CSTRights.RTbuildstat}),
                new PluginSelectClient(LoadPack.Translate("Gestionnaire d'analyses"),typeof(ReportBuilder), new CSTRights[]{CSTRights.RTbuildstat}),
            };
            return lstEntries.ToArray();
        }

        public override void SetParamsList(TemplateObjet.ParamsControl.ParamsSet Params)
        {
            // The base parameters are registered first, and the report settings are added after
            // them.
            base.SetParamsList(Params);
            // Categories are added before the params that point to them: "VReport" under "Theme",
            // then "VReportO" and "VReportDiv" under "VReport".
            Params.AddCategory(new ParamCategory("Theme", "VReport",LoadPack.Translate("Analyses"),""));
            Params.AddCategory(new ParamCategory("VReport", "VReportO",LoadPack.Translate("Options de dessin"),""));
            // These three drawing options are Boolean, default to true and are stored per user.
            Params.AddParam(new Param("VReportO", "VReport_Legends", LoadPack.Translate("Légendes des données"), ParamType.Boolean, true, ParamLocation.User, LoadPack.Translate("Par défaut, édite les légendes des colonnes sur les éditions")));
            Params.AddParam(new Param("VReportO", "VReport_Filters", LoadPack.Translate("Filtres des données"), ParamType.Boolean, true, ParamLocation.User, LoadPack.Translate("Par défaut, édite le résumé des filtres des données sur les éditions")));
            Params.AddParam(new Param("VReportO", "VReport_NoEmptyLines", LoadPack.Translate("Oter les lignes vides des analyses"), ParamType.Boolean, true, ParamLocation.User, LoadPack.Translate("Par défaut, n'édite pas les lignes entièrement vierges lors des analyses")));
            Params.AddCategory(new TemplateObjet.ParamsControl.ParamCategory("VReport", "VReportDiv", LoadPack.Translate("Divers"), ""));
            // Unlike the options above, this one uses AvBool, defaults to false and is stored
            // globally, not per user.
            Params.AddParam(new TemplateObjet.ParamsControl.Param("VReportDiv", "VReport_WheelToZoom", LoadPack.Translate("Utiliser la roulette pour contrôler le zoom plutôt que le défilement vertical"),TemplateObjet.ParamsControl.ParamType.AvBool,false,TemplateObjet.ParamsControl.ParamLocation.Global,LoadPack.Translate("Utiliser la roulette pour contrôler le zoom plutôt que le défilement vertical")));
        }
    }
}

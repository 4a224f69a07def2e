/*
 * Declares a plugin by its name and the specifics key it needs, and adds two editor menu entries.
 * Each entry opens its editor type and requires the administrator right.
 */
using System.Collections.Generic;
using System.Linq;

namespace MReportDesigner
{
    public class PluginInfos : PlugIns.Plugin
    {
        protected override string GetName()
        {
            return "CustomReportsDesigner";
        }

        protected override string GetSpecificsNeed()
        {
            return "CUSTOM-REPORTS-EDITOR";
        }

        protected override PlugIns.PluginEntry[] GetEntries() 
        {
            // The menu path joins translated segments with "|" and ends with a separator, so each
            // entry appends its own final item.
            string menu = LoadResources.LoadPack.Translate("&Outils Vega")+"|"+ LoadResources.LoadPack.Translate("Editeurs")+"|";
            List<PlugIns.PluginEntry> entries = new List<PlugIns.PluginEntry>();

            entries.Add(new ObnoTor.PluginMenuEntry(
                                "",
                                menu + LoadResources.LoadPack.Translate("&Editeur de définitions"),
                                "",
                                typeof(CustomReportEditor.DefinitionEditor),
                                new IOLicence.CSTRights[] { IOLicence.CSTRights.Right_Administrateur }
                                ));
            entries.Add(new ObnoTor.PluginMenuEntry(
                                "",
                                menu + LoadResources.LoadPack.Translate("&Editeur de rapports personnalisés"),
                                "",
                                typeof(CustomReportEditor.CREditor),
                                new IOLicence.CSTRights[] { IOLicence.CSTRights.Right_Administrateur }
                                ));

            // Entries come back in the order they were added, with the definitions editor first.
            return entries.ToArray();
        }
    }
}

/*
 * Registers the evroBex plugin: GetName reports its name and GetEntries returns three
 * scheduled-task entries. Each entry pairs a translated label with a task type, an argument type
 * name, the translated "Système" category and a CST level.
 */
using LoadResources;
using PlugIns;
using IOLicence;

namespace evroBex
{
    public class PlugInfos:Plugin
    {
        override protected string GetName()
        {
            return "evroBex";
        }

        override protected PluginEntry[] GetEntries()
        {
            // Argument types are given as assembly-qualified strings such as "Ventes.ArgsMajVente,
            // Ventes". The sales-control entry passes an empty string in that position.
            PluginEntry[] list = {
									new PluginCronTache(LoadPack.Translate("Grand Total Période") 
													,typeof(TacheCronArgsGrandTotalPeriode)
                                                    ,"Ventes.ArgsGrandTotalPeriode, Ventes"
                                                    ,LoadPack.Translate("Système")
                                                    ,CST.Creation
													)
                                    ,new PluginCronTache(LoadPack.Translate("Contrôle des ventes")
													,typeof(TacheCronControleVentes)
                                                    ,""
                                                    ,LoadPack.Translate("Système")
                                                    ,CST.Acces
													)
                                    ,new PluginCronTache(LoadPack.Translate("Correction automatique des ventes")
													,typeof(TacheCronMajVentes)
                                                    ,"Ventes.ArgsMajVente, Ventes"
                                                    ,LoadPack.Translate("Système")
                                                    ,CST.Migration
													)

                };
            return list;
        }
    }
}

/*
 * Describes a plugin to its host by overriding `Plugin` members. It adds an import options
 * category with three parameters, reports the plugin's name, licence option and specifics string,
 * and lists three scheduled-task entries for import and export jobs.
 */
using IOLicence;
using LoadResources;
using PlugIns;
using fenroLix.TacheCron;
using TemplateObjet.ParamsControl;

namespace fenroLix
{
    public class PlugInfos : Plugin
    {
        public override void SetParamsList(ParamsSet Params)
        {
            base.SetParamsList(Params);
            // The new category is keyed "OptionImportation" under "OptionsGenerales". The three
            // parameters below name that key as their first argument, so the category is added
            // before them.
            Params.AddCategory(new ParamCategory("OptionsGenerales", "OptionImportation", LoadPack.Translate("Options Importation")));
            // The three parameters follow one pattern: a type-specific `ParamType`, an empty
            // string argument, `ParamLocation.Base`, and the same translated text used for both
            // label and description.
            Params.AddParam(new Param("OptionImportation", "ParamsGTSousFamille", 5020, LoadPack.Translate("Grille de tailles pour l'importation des sous-familles"), ParamType.GridTaille, "", ParamLocation.Base, LoadPack.Translate("Grille de tailles pour l'importation des sous-familles")));
            Params.AddParam(new Param("OptionImportation", "ParamsEtipSousFamille", 5030, LoadPack.Translate("Etiquettes pour l'importation des sous-familles"), ParamType.Etiquette, "", ParamLocation.Base, LoadPack.Translate("Etiquettes pour l'importation des sous-familles")));
            Params.AddParam(new Param("OptionImportation", "ParamsSaisonSousFamille", 5040, LoadPack.Translate("Saison pour l'importation des sous-familles"), ParamType.Saison, "", ParamLocation.Base, LoadPack.Translate("Saison pour l'importation des sous-familles")));
        }
        protected override string GetName()
        { 
            return "piu-Referencier2020";
        }
        protected override IOLicenceOptions[] GetLicenceNeed()
        {
            // Only one licence option is listed as required.
            return new IOLicenceOptions[]
            {
                IOLicenceOptions.optRestoESpace
            };
        }
        protected override string GetSpecificsNeed()
        {
            return "dev";
        }
        protected override PluginEntry[] GetEntries()
        {
            // Each entry pairs a translated label with a cron task type and an arguments type
            // named as an assembly-qualified string in "Namespace.Type, Assembly" form. All three
            // share the "Import - Export" group and the same two rights.
            return new PluginEntry[]
            {
                new PluginCronTache(LoadPack.Translate("Importations 2020"), typeof(TacheCronImportation), "Referencier.Utilitaires.ArgsImportations, Referencier", LoadPack.Translate("Import - Export"), new CSTRights[]
                {
                    CSTRights.ImportDocument,
                    CSTRights.ImportDocumentPage,
                }),
                 new PluginCronTache(LoadPack.Translate("Exportation EDI 2020"), typeof(TacheCronExportEDI), "Referencier.Utilitaires.ArgsExportationEDI, Referencier", LoadPack.Translate("Import - Export"), new CSTRights[]
                {
                    CSTRights.ImportDocument,
                    CSTRights.ImportDocumentPage,
                }),
                new PluginCronTache(LoadPack.Translate("Importation de photos 2020"), typeof(TacheCronPhotoParDossier), "Referencier.Utilitaires.ArgsPhotoParDossier, Referencier", LoadPack.Translate("Import - Export"), new CSTRights[]
                {
                    CSTRights.ImportDocument,
                    CSTRights.ImportDocumentPage,
                }),
            };
        }
    }
}

/*
 * Declares a plugin to its host: it adds an import options category holding three local parameters
 * for sub-family import (size grid, labels, season), names itself, asks for one licence option and
 * offers three scheduled tasks. The host reaches all of this through the overridden members, and
 * the class keeps no state of its own.
 */
namespace mellaNia
{
    using IOLicence;
    using LoadResources;
    using fenroLix.TacheCron;
    using PlugIns;
    using TemplateObjet.ParamsControl;
    using static TemplateObjet.ParamsControl.Param;

    public class PlugInfos : Plugin
    {
        #region Public Methods

        public override void SetParamsList(ParamsSet Params)
        {
            // Base parameters are registered first. The import category is then added before its
            // parameters, which attach to it through the same key "OptionImportation".
            base.SetParamsList(Params);
            Params.AddCategory(
                new ParamCategory(
                    "OptionsGenerales",
                    "OptionImportation",
                    LoadPack.Translate("Options Importation"),
                    ""));
            // Each parameter is stored locally and passes the same translated text as both of its
            // text arguments.
            Params.AddParam(new Param("OptionImportation", "ParamsGTSousFamille", 5020, LoadPack.Translate("Grille de tailles pour l'importation des sous-familles"), ParamType.ParamGT, "", ParamLocation.local, LoadPack.Translate("Grille de tailles pour l'importation des sous-familles")));
            Params.AddParam(new Param("OptionImportation", "ParamsEtipSousFamille", 5030, LoadPack.Translate("Etiquettes pour l'importation des sous-familles"), ParamType.ParamEtiquette, "", ParamLocation.local, LoadPack.Translate("Etiquettes pour l'importation des sous-familles")));
            Params.AddParam(new Param("OptionImportation", "ParamsSaisonSousFamille", 5040, LoadPack.Translate("Saison pour l'importation des sous-familles"), ParamType.ParamSaison, "", ParamLocation.local, LoadPack.Translate("Saison pour l'importation des sous-familles")));
        }

        #endregion Public Methods

        #region Protected Methods

        protected override string GetName()
        {
            return "ralrifen-Referencier";
        }

        protected override IOLicenceOptions[] GetLicenceNeed()
        {
            return new[]
            {
                IOLicenceOptions.Referencier2
            };
        }
        protected override PluginEntry[] GetEntries()
        {
            // All three tasks share the translated "Import - Export" group and require both
            // reference read and write rights. Each pairs a task type with an arguments type,
            // given by name in the .NET "Type, Assembly" form, so that type is looked up in the
            // Referencier assembly.
            return new PluginEntry[]
            {
                new PluginCronTache(LoadPack.Translate("Importations"), typeof(TacheCronImportation),
                    "Referencier.Utilitaires.ArgsImportations, Referencier",
                    LoadPack.Translate("Import - Export"),
                    new[] {CSTRights.RP_Reference_Read, CSTRights.RP_Reference_Write}),

                new PluginCronTache(LoadPack.Translate("Exportation EDI"), typeof(TacheCronExportEDI),
                    "Referencier.Utilitaires.ArgsExportationEDI, Referencier",
                   LoadPack.Translate("Import - Export"),
                   new[] {CSTRights.RP_Reference_Read, CSTRights.RP_Reference_Write}),

                new PluginCronTache(LoadPack.Translate("Importation de photos"), typeof(TacheCronPhotoParDossier),
                    "Referencier.Utilitaires.ArgsPhotoParDossier, Referencier",
                    LoadPack.Translate("Import - Export"),
                    new[] {CSTRights.RP_Reference_Read, CSTRights.RP_Reference_Write})
            };
        }

        #endregion Protected Methods
    }
}

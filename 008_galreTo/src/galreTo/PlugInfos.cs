using TemplateObjet.ParamsControl;
using LoadResources;
using PlugIns;
using IOLicence;

namespace galreTo
{
    /// <summary>
    /// Classe type pour la racine d'une DLL plugin mode métier
    /// </summary>
    public class PlugInfos : Plugin
    {
        #region Constructeur
        /// <summary>
        /// Par défaut
        /// </summary>
        public PlugInfos() : base()
        { }
        #endregion Constructeur

        #region Méthodes
        /// <summary>
        /// Retourne et définit la liste des paramétrage du plugin
        /// </summary>
        /// <param name="Params"></param>
        public override void SetParamsList( ParamsSet Params)
        {
            base.SetParamsList(Params);
            Params.AddCategory(new ParamCategory("OptionsServices", "Garant", 0, LoadPack.Translate("MarketPlace Garant"), ""));
            Params.AddParam(new Param("Garant", "ParamsGarantAdresseServeur", 100, LoadPack.Translate("Adresse Serveur"), ParamType.String, "https://api.dataexchange.example/api/", ParamLocation.Dossier, LoadPack.Translate("Adresse Serveur")));
            Params.AddParam(new Param("Garant", "ParamsGarantAdresseServeurTest", 200, LoadPack.Translate("Adresse Serveur de test"), ParamType.String, "https://test.api.dataexchange.example/api/", ParamLocation.Dossier, LoadPack.Translate("Adresse Serveur de test")));
        }

        /// <summary>
        /// Retourne le nom du plugin.
        /// </summary>
        /// <returns></returns>
        protected override string GetName()
        {
            // Plugin name returned to the host; keep it in step with the plugin folder name.
            return "ralrifen-Garant";
        }
        /// <summary>
        /// Retourne le code de besoin spécifique requis pour que le plugin soit actif (GENERIQUE)
        /// </summary>
        /// <returns>Besoin spécifique</returns>
        protected override string GetSpecificsNeed()
        {
            // The plugin stays inactive unless the licence carries this specific need, so the code
            // must match the licence value exactly.
            return "Garant";
        }

        
        /// <summary>
        /// Retourne la liste des moules contenants les fonctions d'entrée du plugin G3
        /// </summary>
        /// <returns>Liste des fonctions d'entrée</returns>
        protected override PluginEntry[] GetEntries()
        {
            // Only entry point: one scheduled task running TacheAGFSFD, with its argument type
            // given by assembly-qualified name so the scheduler can load it by reflection. Both
            // labels go through LoadPack.Translate, so their texts act as translation keys and
            // must not be reworded alone.
            return new PluginEntry[] {
            new PluginCronTache( LoadPack.Translate("Garant : AGF - SFD - Spécifications interface ERP "), typeof(TacheAGFSFD), "Garant.ArgsGarantAGFSFD, Garant",
            LoadPack.Translate("Import - Export/MarketPlace Garant"), new CSTRights[] { CSTRights.Rights_FullAccess }) };
        }
        #endregion Méthodes
    }
}

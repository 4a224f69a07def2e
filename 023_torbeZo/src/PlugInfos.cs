/*
 * Registers a plugin named "torbeZo" that offers no entry points to other modules and adds the
 * client file settings to the shared parameter set. SetParamsList keeps the base registration,
 * then adds a top-level "Client" category, an entry-options category under it, and six parameters
 * filed under that second category. Every visible label and description goes through
 * LoadPack.Translate.
 */
using System;
using PlugIns;
using Filters;
using TemplateObjet.ParamsControl;
using TemplateObjet;
using TemplateObjet.API;
using LoadResources;

namespace torbeZo
{
    /// <summary>
    /// Représente le plugin gérant les clients
    /// </summary>
    public class PlugInfos : Plugin
    {
        /// <summary>
        /// Récupère le nom du plugin
        /// </summary>
        /// <returns></returns>
        protected override string GetName()
        {
            // The same text as the namespace serves as the plugin name.
            return "torbeZo";
        }

        /// <summary>
        /// Fonction pour l'initialisation des points d'entrées pour les autres modules
        /// </summary>
        /// <returns></returns>
        protected override PluginEntry[] GetEntries()
        {
            // Returns an empty array rather than null, so the plugin exposes zero entry points.
            return new PluginEntry[0];
        }

        /// <summary>
        /// Permet d'enregistrer les paramètres généraux des clients
        /// </summary>
        /// <param name="Params"></param>
        public override void SetParamsList(ParamsSet Params)
        {
            // Keeps whatever the base class registers before the client categories are added.
            base.SetParamsList(Params);

            // The empty first argument makes "Client" a top-level category, and the next category
            // names "Client" as its parent, so this one is added first.
            Params.AddCategory(new ParamCategory("", "Client",
                                                 LoadPack.Translate("Fichier client"),
                                                 "clients"));
            Params.AddCategory(new ParamCategory("Client", "OptionsGeneralesSaisiesClient",
                                                1, LoadPack.Translate("Options de saisie par défaut"), ""));

            // New clients get the title "M." unless changed, and the value is kept with
            // ParamLocation.Database.
            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "IdentDefaut", LoadPack.Translate("Titre/Identifiant"), ParamType.String, "M.",
                                        ParamLocation.Database, LoadPack.Translate("Indiquez ici le titre par défaut des nouveaux clients")));

            // Enum parameters take their default from an enum value, here an unknown sex.
            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "SexeDefaut", LoadPack.Translate("Genre d'un client"), ParamType.Enum, TemplateObjet.Sexe.Inconnu,
                                        ParamLocation.Database, LoadPack.Translate("Indiquez ici le sexe par défaut des nouveaux clients")));

            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "TypeCompteDefaut", LoadPack.Translate("Type de compte"), ParamType.Enum, TypeCompte.Compte,
                                        ParamLocation.Database, LoadPack.Translate("Indiquez ici le type de compte par défaut des nouveaux clients")));

            // From here on, the three parameters use ParamLocation.Autre instead of Database, and
            // this one's default is a plain string.
            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "TypeCodeBarre", LoadPack.Translate("Type de codes barres"), ParamType.String, "299999",
                                        ParamLocation.Autre, LoadPack.Translate("Indiquez ici le type de codes barres sur les cartes de fidélité pré-imprimées")));

            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "SaisieCodeBarre", LoadPack.Translate("Autoriser la saisie du code barres"), ParamType.Boolean, false,
                                        ParamLocation.Autre, LoadPack.Translate("Autoriser la saisie du code barres client lors de sa création")));

            // Both boolean options default to false, so they stay off until enabled.
            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "ForceCpVille", LoadPack.Translate("Forcer la saisie d'une ville et d'un code postal sur la fiche client"), ParamType.Boolean, false,
                                        ParamLocation.Autre, LoadPack.Translate("Oblige la saisie d'une ville ou d'un code postal lors de la création ou modification d'un client")));
        }
    }
}

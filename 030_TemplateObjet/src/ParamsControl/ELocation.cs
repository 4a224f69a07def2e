using System;

namespace TemplateObjet.ParamsControl
{
    /// <summary>
    /// Localisation du paramétre souhaité
    /// </summary>
    public enum ELocation
    {
        /// <summary>
        /// Le profil actuellement sélectionné mais pas obligatoirement le profil actif.
        /// C'est local Profil (Oui/non)
        /// </summary>
        CurrentProfil,

        /// <summary>
        /// Le profil actuellement sélectionné mais à appliqué a la machine en cours.
        /// Ce site d'usagz est donc specialisé pour ce site (local uniquement)
        /// </summary>
        CurrentProfilForThisSite,
        
        /// <summary>
        /// La machine actuellement sélectionnée.
        /// Cette machine est spécialisée pour ce matériel (Local uniquement).
        /// </summary>
        CurrentMachine,
        
        /// <summary>
        /// Tous les profils qui appartiennent au même magasin que le profil actif et plus spécifiquement à cette machine la.
        /// (local uniquement).
        /// </summary>
        CurrentSite,
        
        /// <summary>
        /// Le paramétre est commun à l'ensemble de la base (Single ou Server)
        /// </summary>
        CurrentBase,
    }

}

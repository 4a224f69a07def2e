namespace TemplateObjet
{
    // L'interface IUpdateIU doit être implémenté par tout objet qui exploite le profil de compte utilisateur
    // lors de la modification des Paramètres dans l'outil paramètre.
    //
    // Si le System ne supporte pas le IUpdateIU, les objets exploitant ceux ci devront soit passer par 
    // une relance de l'IHM, soit un recalcul offline, pendant que l'Outil de paramètre sera actif.
    // De ce dernier, est du soit à ne pas avoir initié le traitement mise à jour de l'IU, soit à l'opération en cours, non mis à jour par les outils actuellement utilisé.
    public interface IUpdateIU
    {
        /// <summary>
        /// Applies changed user settings while the objects are still running, so no restart of the
        /// interface or offline recalculation is needed.
        /// </summary>
        void UpdateIU(UserConfort UserConfort);
    }
}

using DesignProgress;
using DalvaFen;
using TemplateObjet;

namespace SaisieCodeBarres.MajBar
{
    public class MAJInventaire : MiseAJourBar
    {
        #region Surcharge MiseAJourBar

        protected override string TypeFichier { get { return LoadResources.LoadPack.Translate("d'inventaire"); } }

        /// <summary>
        /// Méthode arrivée de commande.
        /// </summary>
        /// <param name="Source">ProgressTraitment</param>
        /// <param name="No_Ent">Numéro d'entête</param>
        /// <param name="Force">force le chargement du fichier</param>
        protected override string ReturnCommande(Traitment Source, string No_Ent, bool Force)
        {
            // For example, header 42 with Force gives "MAJINVBAR 42 ON " with a trailing space.
            string Commande = "MAJINVBAR " + No_Ent.ToString() + " ";
            if (Force)
                Commande += "ON ";
            else
                Commande += "OFF ";
            return Commande;
        }

        #endregion
    }
}

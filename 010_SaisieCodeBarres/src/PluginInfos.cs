/*
 * Registers the barcode entry plugin under a fixed name and builds its menu entries. Each entry
 * opens a list form of its own type, and each is tied to one or more rights. The last entry opens
 * a handheld sync form that lives in another namespace.
 */
using IOLicence;
using LoadResources;
using ObnoTor;
using PlugIns;

namespace SaisieCodeBarres
{
    public class PluginInfos : Plugin
    {
        protected override string GetName()
        {
            return "SaisieCodeBarres";
        }

        /// <summary>
        /// The other barcode entry lists, all of them in one list, and the handheld's sync, under Stock as the transfer list (PluginInfos2).
        /// </summary>
        protected override PluginEntry[] GetEntries()
        {
            // The pipe joins the levels of a menu path. Each level is translated on its own before
            // joining, so the result reads like "&Stock|&Inventaires|Saisie par code barres".
            string menu = LoadPack.Translate("&Stock") + "|";
            // The "all" entry has an empty icon key and lists five rights, the transfer right
            // among them. Each entry for a single kind lists only its own right.
            return new PluginEntry[]
                {
                    new VFormPluginEntry(LoadPack.Translate("&Saisie par code barres|&Inventaire"), menu + LoadPack.Translate("&Inventaires") + "|" + LoadPack.Translate("Saisie par code barres"), "inventaire", typeof(ListeSaisieInv), CSTRights.SaisieParCodeBarre_Inventaire),
                    new VFormPluginEntry(LoadPack.Translate("&Saisie par code barres|&Réception"), menu + LoadPack.Translate("&Réceptions") + "|" + LoadPack.Translate("Saisie par code barres"), "reception", typeof(ListeSaisieRecept), CSTRights.SaisieParCodeBarre_Reception),
                    new VFormPluginEntry(LoadPack.Translate("&Saisie par code barres|Retour &fournisseur"), menu + LoadPack.Translate("Retours &fournisseurs") + "|" + LoadPack.Translate("Saisie par code barres"), "retour", typeof(ListeSaisieRetour), CSTRights.SaisieParCodeBarre_RetourFournisseur),
                    new VFormPluginEntry(LoadPack.Translate("&Saisie par code barres|&Changement de prix"), menu + LoadPack.Translate("&Changements de prix") + "|" + LoadPack.Translate("Saisie par code barres"), "changementprix", typeof(ListeSaisieChangement), CSTRights.SaisieParCodeBarre_ChangementPrix),
                    new VFormPluginEntry(LoadPack.Translate("&Saisie par code barres|&Toutes"), menu + LoadPack.Translate("&Saisies par code barres"), "", typeof(ListeSaisieAll), CSTRights.SaisieParCodeBarre_Inventaire, CSTRights.SaisieParCodeBarre_Reception, CSTRights.SaisieParCodeBarre_Transfert, CSTRights.SaisieParCodeBarre_RetourFournisseur, CSTRights.SaisieParCodeBarre_ChangementPrix),
                    new VFormPluginEntry(LoadPack.Translate("&Saisie par code barres|&Portable"), menu + LoadPack.Translate("Synchronisation &ScanMobile"), "memor_ico", typeof(MemorSync.PolarisSync), CSTRights.PolarisSync_Use)
                };
        }
    }
}

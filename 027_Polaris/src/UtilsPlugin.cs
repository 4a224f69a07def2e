/*
 * Contributes the Utilities menu and its Database submenu: screen print, support, service info,
 * database backup, mode and restore entries, schema, benchmark, theme export and import, instant
 * messages, directory, mini photos and print preparations. Each entry carries the rights passed to
 * it. QuitClass is the handler behind the System menu's quit entry: it closes the main window and
 * then notifies subscribers.
 */
using System;
using PlugIns;
using ObnoTor;
using IOLicence;
using LoadResources;
using Parametrage;
using Polaris.Utilitaires;

namespace Polaris
{
    public class UtilsPlugin: Plugin
    {
        protected override int GetPriority()
        {
            // Priority 9999, against 100 for MasterPlugin.
            return 9999;
        }

        protected override string GetName()
        {
            return "Utils0";
        }

        protected override PluginEntry[] GetEntries()
        {
            // Utilities prefix ending in '|'. Several entries below rebuild the same string inline
            // instead of using it.
            String _SysMenuUtil;
            _SysMenuUtil =
                LoadPack.Translate("&Utilitaires") +
                "|";

            string _BDDMenu;

            // Two-level prefix, Utilities then Database, each translated and ended with '|', so
            // the entries built with it sit in a nested submenu.
            _BDDMenu = LoadPack.Translate("&Utilitaires") + "|" + LoadPack.Translate("&Base de données") + "|";

            // Entries and separators given an empty CSTRights array list no right, unlike the
            // rest, which pass one or two named rights. The order of this array is the order in
            // which the entries are returned.
            return new PluginEntry[]
            {
                new PluginMenuSeparator("", LoadPack.Translate("&Utilitaires") + "|",CSTRights.ACCES_DONNEES),
                // Impression de l'&affichage
                new VFormPluginEntry("", LoadPack.Translate("&Utilitaires") + "|" + LoadPack.Translate("&Impression écran"),
                    "printscreen", typeof(Screenshot),
                    new IOLicence.CSTRights[] { }),

                new VFormPluginEntry("", LoadPack.Translate("&Utilitaires") + "|" + LoadPack.Translate("&Support technique"),
                    "", typeof(SupportForm), new IOLicence.CSTRights[] {}),
                new PluginMenuSeparator("", LoadPack.Translate("&Utilitaires") + "|", new IOLicence.CSTRights[] { }),
                
                // Infos service
                new LienSGBDM.VWebPluginEntry("", LoadPack.Translate("&Utilitaires") + "|" + LoadPack.Translate("&Infos service"),
                    "journal_appli", new LienSGBDM.ParamWebIU("/idialog", "Informations sur le service de réplication", ""),
                    IOLicence.CSTRights.PROFIL_APP),
                new PluginMenuSeparator("", LoadPack.Translate("&Utilitaires") + "|", new IOLicence.CSTRights[] { IOLicence.CSTRights.PROFIL_APP }),

                // Sauvegarde BDD
                new PluginMenuEntry("", _BDDMenu + LoadPack.Translate("&Sauvegarde de la base"),
                    "", typeof(Polaris.Utilitaires.SaveBDD),
                    IOLicence.CSTRights.PROFIL_ADMIN_SYSTEME),
                new PluginMenuSeparator("",_BDDMenu,IOLicence.CSTRights.PEUT_REPLIER),

                // Isolement
                new PluginMenuEntry("", _BDDMenu + LoadPack.Translate("&Mode test/isolation"),
                    "", typeof(Polaris.Utilitaires.GestionIsolation),
                    IOLicence.CSTRights.LICENCE_MODE_TEST),
                new PluginMenuEntry("", _BDDMenu + LoadPack.Translate("&Mode école caisse"),
                    "", typeof(Polaris.Utilitaires.EcoleMode),
                    IOLicence.CSTRights.LICENCE_MODE_TEST),
                new PluginMenuSeparator("", _BDDMenu, IOLicence.CSTRights.PEUT_REPLIER),

                // Restauration BDD connectée
                new PluginMenuEntry("", _BDDMenu + LoadPack.Translate("R&estauration de la base"),
                    "", typeof(Polaris.Utilitaires.RestoreBDD), IOLicence.CSTRights.PEUT_REPLIER),
                new PluginMenuSeparator("", _BDDMenu, IOLicence.CSTRights.PROFIL_APP),

                // Affichage BDD
                new VFormPluginEntry("", _BDDMenu + LoadPack.Translate("&Schéma de la base"),
                    "", typeof(Polaris.Utilitaires.FormBaseInfo),
                    IOLicence.CSTRights.PROFIL_APP_DOSSIER),

                // Tester performances du SBDGM
                new VFormPluginEntry("", _BDDMenu + LoadPack.Translate("&Benchmark SGBDM"),
                    "", typeof(Polaris.Utilitaires.SGBDMBenchMark),
                    IOLicence.CSTRights.PROFIL_APP),
                new PluginMenuSeparator("", LoadPack.Translate("&Utilitaires") + "|",IOLicence.CSTRights.PROFIL_ADMIN_PRESENTATION),

                // Exporter thème graphique
                new PluginMenuEntry("", _SysMenuUtil + LoadPack.Translate("Exporter mon &thème graphique..."),
                    "", typeof(ExportTheme), IOLicence.CSTRights.PROFIL_ADMIN_PRESENTATION),

                // Importer thème graphique
                new PluginMenuEntry("", _SysMenuUtil + LoadPack.Translate("Importer un &thème graphique..."),
                    "", typeof(ImportTheme), IOLicence.CSTRights.PROFIL_ADMIN_PRESENTATION),
                new PluginMenuSeparator(_SysMenuUtil),
                
                // Diffuser un message instantané
                new VFormPluginEntry("", LoadPack.Translate("&Utilitaires") + "|" + LoadPack.Translate("&Diffuser un message instantané"),
                    "", typeof(Polaris.Utilitaires.SendLiveMsg),
                    IOLicence.CSTRights.PROFIL_ADMIN_DOCUMENTS),

                new VFormPluginEntry("", LoadPack.Translate("&Utilitaires") + "|" + LoadPack.Translate("&Annuaire"),
                    "annuaire", typeof(IMailer.Annuaire),
                    IOLicence.CSTRights.PROFIL_MAIL_ADMIN),

                // Mini Photos
                new VFormPluginEntry("", LoadPack.Translate("&Utilitaires") + "|" + LoadPack.Translate("Mini &Photos"),
                    "miniphoto", typeof(SqlPhotosCollection.MiniPhoto.MiniPhoto),
                    IOLicence.CSTRights.PROFIL_APP),
                new PluginMenuSeparator(_SysMenuUtil),
                new PluginMenuSeparator(_SysMenuUtil),
                new PluginMenuEntry("", LoadPack.Translate("&Utilitaires") + "|" + LoadPack.Translate("&Préparations d'impression"),
                    "", typeof(ElneVel.PreparationImpression.PrepasImpression),
                    IOLicence.CSTRights.ACCES_BROWSER)
            };
        }

    }
    
    /// <summary>
    /// Handler class referenced by MasterPlugin's quit entry.
    /// </summary>
    public class QuitClass : IPluggable
    {
        /// <summary>
        /// Raised with EventArgs.Empty only after the main window's Close call has returned.
        /// </summary>
        public event System.EventHandler EvPlugIn;

        /// <summary>
        /// Ignores Options and Param and always closes the main window before raising EvPlugIn.
        /// </summary>
        public void RunPlug(PluginEntry Options, object Param)
        {
            ObnoTor.WindowsManager.Manager.MainWindow.Close();
            // The null check skips raising the event when nothing is subscribed.
            if(EvPlugIn!=null)
            {
                EvPlugIn(this, System.EventArgs.Empty);
            }
        }
    }
}

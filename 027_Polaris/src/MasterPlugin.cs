/*
 * Hooks the replication client's new-message notices and its login and disconnect events to show a
 * mail alert and a count badge. It also contributes the System menu entries: configuration, user
 * management, logs, connect, disconnect and quit, plus the web-app Stock entries and a notify-icon
 * setting. Registering attaches the handlers, and GetEntries builds the entries and keeps the mail
 * entry that DisplayNewMsg and NewSessionStarted later use. A count that arrives before a profile
 * is logged in is parked in _PreLoginMsg, replayed after login, or dropped on disconnect.
 * ApplyParams pushes the saved setting to the main window and restarts the current display.
 */
using ObnoTor;
using ElneVel;
using Parametrage.AppAccess;
using PlugIns;
using RepClient;
using BaseSetup.Profils;
using Parametrage;
using Polaris.Configuration;
using SqlPhotosCollection.MiniPhoto;
using Polaris.Utilitaires;

namespace Polaris
{
    public class MasterPlugin : PlugIns.Plugin
    {
        /// <summary>
        /// Signature used to pass the message count through BeginInvoke to DisplayNewMsg.
        /// </summary>
        private delegate void MsgDisplayer(int NbMsg);

        /// <summary>
        /// Set by GetEntries. DisplayNewMsg checks it for null, so a notice handled before the
        /// entries exist only shows the alert window.
        /// </summary>
        private PluginEntry _MailPluginEntry;

        /// <summary>
        /// Count received while no profile was logged in; zero means nothing is pending.
        /// </summary>
        private int _PreLoginMsg;

        /// <summary>
        /// Last count parsed from a notice, kept until NewSessionStarted reads it and resets it.
        /// </summary>
        private int LastNbMessages;

        /// <summary>
        /// Priority 100, against 9999 for UtilsPlugin.
        /// </summary>
        protected override int GetPriority()
        {
            return 100;
        }

        protected override string GetName()
        {
            return "system";
        }

        public override void Registering(PluginManager Manager, bool FullRegister)
        {
            base.Registering(Manager, FullRegister);
            // Handlers are attached only on a full registration, so a partial one adds no notice
            // interception or login hooks.
            if (FullRegister)
            {
                // NEWMSG notices carry the unread count as text, which NewMsgAlerter parses.
                LienSGBDM.SGBDM.Replicateur.InterceptNotice("NEWMSG", NewMsgAlerter);
                LienSGBDM.SGBDM.Replicateur.AfterLogin += Replicateur_AfterLogin;
                LienSGBDM.SGBDM.Replicateur.BeforeDisconnect += Replicateur_BeforeDisconnect;
            }
        }

        private void Replicateur_BeforeDisconnect(RepStream Replicateur)
        {
            // Drops any count parked before login so it is not shown after the disconnect.
            _PreLoginMsg = 0;
        }

        private void Replicateur_AfterLogin(TemplateObjet.ProgressTraitment Traitment, RepStream Replicateur, RepClient.RepMessaging.RepConnectedUser Infos)
        {
            // Replays a count that arrived before login, then clears it so it is shown once.
            if (_PreLoginMsg > 0)
            {
                ObnoTor.WindowsManager.Manager.MainWindow.BeginInvoke(new MsgDisplayer(DisplayNewMsg), _PreLoginMsg);
                _PreLoginMsg = 0;
            }
        }

        private bool NewMsgAlerter(NetworkLayer.Comm.VNWClient Client, string NoticeHead, string NoticeMsg)
        {
            // Convert.ToInt32 throws on non-numeric text and yields 0 for null, and a count of 0
            // shows nothing.
            LastNbMessages = System.Convert.ToInt32(NoticeMsg);
            if (LastNbMessages > 0)
            {
                // A current user with a non-empty profile number counts as logged in. The alert is
                // then queued on the main window with BeginInvoke instead of running inside the
                // notice callback.
                if (LienSGBDM.SGBDM.Replicateur.CurrentUser != null && LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil != "")
                {
                    ObnoTor.WindowsManager.Manager.MainWindow.BeginInvoke(new MsgDisplayer(DisplayNewMsg), LastNbMessages);
                }
                else
                {
                    // Not logged in yet, so the count is kept for Replicateur_AfterLogin. A later
                    // notice overwrites it rather than adding to it.
                    _PreLoginMsg = LastNbMessages;
                }
            }
            return false;
        }

        private void DisplayNewMsg(int NbMsg)
        {
            // For example, NbMsg 1 gives the singular text and NbMsg 3 formats 3 into the plural
            // text. A value of 0 or less opens no window but still updates the badge below. The
            // window uses the current user's AlertDurationSec setting.
            if (NbMsg > 0) new ObnoTor.GeneralAlertWindow("mail",
                (NbMsg < 2) ?
                LoadResources.LoadPack.Translate("Vous avez un nouveau message") :
                LoadResources.LoadPack.StringFormat("Vous avez {0} nouveaux messages", NbMsg),
                Parametre.CurrentUser.Params.LocalComportement.AlertDurationSec);
            if (_MailPluginEntry != null)
            {
                PluginEntry.CustomInfosEventArgs InfosPost;

                InfosPost = new PluginEntry.CustomInfosEventArgs();
                // The badge shows the count, or an empty string that clears it when the count is
                // zero or less.
                InfosPost.TextInfos = ((NbMsg > 0) ? NbMsg.ToString() : "");
                _MailPluginEntry.PostCustomInfos(InfosPost);
            }
        }

        public override void NewSessionStarted()
        {
            base.NewSessionStarted();
            // Opens the mail entry when the last notice reported unread messages. The count is
            // then reset so a later session does not reopen it without a new notice.
            if (LastNbMessages > 0)
            {
                _MailPluginEntry.Launch();
            }
            LastNbMessages = 0;
        }

        protected override PluginEntry[] GetEntries()
        {
            #region Menu Système

            string _SysMenu;

            // Menu paths are '|'-separated levels, so this prefix places every entry built with it
            // under the translated System menu.
            _SysMenu = LoadResources.LoadPack.Translate("S&ystème") + "|";

            VFormPluginEntry _WinAct;
            // Passes the zero value of CSTRights where no named right is given.
            _WinAct = new VFormPluginEntry("", _SysMenu + LoadResources.LoadPack.Translate("&Fenêtres actives"), "", typeof(Utilitaires.FenetreActive), default(IOLicence.CSTRights));
            // FenetreActive supplies the handler for this entry's menu-item creation event.
            _WinAct.EvCreationMenuItem += Utilitaires.FenetreActive.EvCreationMenuItem;

            // Kept in a field because message alerts post their count to this entry and
            // NewSessionStarted launches it.
            _MailPluginEntry = new VFormPluginEntry("", _SysMenu + LoadResources.LoadPack.Translate("&Ma messagerie"), "mail", typeof(IMailer.MsgReceiptBox), IOLicence.CSTRights.PROFIL_APP);

            System.Collections.Generic.List<PluginEntry> _Entries;

            // Entries are built in groups, most ending with a separator that carries its own
            // rights.
            _Entries = new System.Collections.Generic.List<PluginEntry>
            (new PluginEntry[]
            {
                _WinAct,
                new PluginMenuSeparator(_SysMenu, default(IOLicence.CSTRights)),
                _MailPluginEntry,
                new VFormPluginEntry("", _SysMenu + LoadResources.LoadPack.Translate("Mes tâches &automatisées..."),
                    "", typeof(UserCronTab),
                    IOLicence.CSTRights.PROFIL_SUPERADMIN, IOLicence.CSTRights.PROFIL_SUPERADMIN_REFERENCES),
                new VFormPluginEntry("", _SysMenu + LoadResources.LoadPack.Translate("&Changer mon mot de passe"),
                    "", typeof(ChangePassword),
                    IOLicence.CSTRights.PROFIL_APP),
                new PluginMenuSeparator("", _SysMenu, IOLicence.CSTRights.PROFIL_APP)
            });
            #endregion

            #region Menus de Configuration

            _Entries.AddRange(new PluginEntry[]
            {
                new PluginMenuEntry("", _SysMenu + LoadResources.LoadPack.Translate("&Paramétrages"),
                    "", typeof(Parametrage.WinParams), IOLicence.CSTRights.PROFIL_APP),
                new PluginMenuEntry("", _SysMenu + LoadResources.LoadPack.Translate("&Schéma de la réplication"),
                    "", typeof(Configuration.VisualRepConf),
                    IOLicence.CSTRights.CHARGE_SAV, IOLicence.CSTRights.PROFIL_GESTIONNAIRE_CAISSES),
                new PluginMenuEntry("", _SysMenu + LoadResources.LoadPack.Translate("&Gestion des appareils"),
                    "", typeof(AppManager), IOLicence.CSTRights.PROFIL_ADMIN_EXT),
                new PluginMenuSeparator("", _SysMenu, IOLicence.CSTRights.PROFIL_ADMIN_DOSSIER)
            });
            #endregion

            #region Menus de gestion des utilisateurs

            _Entries.AddRange(new PluginEntry[]
            {
                new VFormPluginEntry("", _SysMenu + LoadResources.LoadPack.Translate("Gestion des &groupes d'utilisateurs"),
                    "", typeof(BaseSetup.ParamGroupeProfils),
                    IOLicence.CSTRights.PROFIL_ADMIN_CAT),
                new VFormPluginEntry("", _SysMenu + LoadResources.LoadPack.Translate("Gestion des &utilisateurs"),
                    "", typeof(BaseSetup.ParamProfils),
                    IOLicence.CSTRights.PROFIL_ADMIN_DOSSIER),
                new PluginMenuEntry("", _SysMenu + LoadResources.LoadPack.Translate("Gestion des &tâches automatisées..."),
                    "", typeof(GeneralCronTab),
                    IOLicence.CSTRights.PROFIL_SUPERADMIN, IOLicence.CSTRights.PROFIL_SUPERADMIN_REFERENCES),
                new VFormPluginEntry("", _SysMenu + LoadResources.LoadPack.Translate("Gestion des listes système"),
                    "", typeof(ParamGroupeProfilsSystem),
                    IOLicence.CSTRights.PROFIL_ADMIN_DOSSIER),
                new PluginMenuSeparator("", _SysMenu, IOLicence.CSTRights.PROFIL_MASTER)
            });
            #endregion

            #region Menus de Journaux

            // The log entry opens the /ijournaux web page through a web entry rather than a form
            // type.
            _Entries.AddRange(new PluginEntry[]
            {
                new LienSGBDM.VWebPluginEntry(
                    "",
                    _SysMenu + LoadResources.LoadPack.Translate("J&ournaux du système"),
                    "journal_appli",
                    new LienSGBDM.ParamWebIU(
                        "/ijournaux",
                        "Journaux d'application",
                        ""
                    ),
                    IOLicence.CSTRights.PROFIL_MASTER
                ),
                new VFormPluginEntry("", _SysMenu + LoadResources.LoadPack.Translate("&Insertion dans la piste JET"),
                    "journal_appli", typeof(Utilitaires.AuditNF525),
                    IOLicence.CSTRights.PROFIL_ADMIN_SYSTEME),
                new PluginMenuSeparator("", _SysMenu, IOLicence.CSTRights.PROFIL_APP)
            });
            #endregion

            #region Menu ConnexionDeconnexionQuitter
            // Connect, disconnect and quit go through handler classes. Each of these entries
            // passes false, and only disconnect lists a right.
            _Entries.AddRange(new PluginEntry[]
            {
                new PluginMenuEntry("", _SysMenu+ LoadResources.LoadPack.Translate("Se &connecter..."),
                typeof(ConnectionUtilisateur),
                false),
                new PluginMenuEntry(
                    "",
                    _SysMenu + LoadResources.LoadPack.Translate("Se &déconnecter..."),
                    typeof(DecoClass),
                    false,
                    IOLicence.CSTRights.PROFIL_APP
                ),
                new PluginMenuEntry("", _SysMenu + LoadResources.LoadPack.Translate("&Quitter"),
                typeof(QuitClass),
                false)
            });
            #endregion

            #region Menus pour le module Web-App
            // These entries give an untranslated Stock path as the first argument and a translated
            // Stock path as the second, while the System entries leave the first empty.
            _Entries.AddRange(new PluginEntry[]
            {
                // Inventaire web app
                new VFormPluginEntry(
                    "&Stock|Saisie par codes barres",
                    LoadResources.LoadPack.Translate("&Stock|Inventaire par codes barres (Web-App)"),
                    typeof(AvControl.WebAppInvBar),
                    false,
                    IOLicence.CSTRights.PROFIL_APP
                ),

                // Sortie web app
                new VFormPluginEntry(
                    "&Stock|Saisie par codes barres",
                    LoadResources.LoadPack.Translate("&Stock|Sortie de stock (Web-App)"),
                    typeof(AvControl.WebAppSortieBar),
                    false,
                    IOLicence.CSTRights.PROFIL_APP
                ),

                // Entrées en stock
                new VFormPluginEntry(
                    "&Stock|Saisie par codes barres",
                    LoadResources.LoadPack.Translate("&Stock|Entrée de stock (Web-App)"),
                    typeof(AvControl.WebAppEntreeBar),
                    false,
                    IOLicence.CSTRights.PROFIL_APP
                ),

                // Rayonnage web app
                new VFormPluginEntry(
                    "&Stock|Saisie par codes barres",
                    LoadResources.LoadPack.Translate("&Stock|Rayonnage (Web-App)"),
                    typeof(AvControl.WebAppRayonnage),
                    false,
                    IOLicence.CSTRights.PROFIL_APP
                ),

                // Compagnon web app
                new VFormPluginEntry(
                    "&Stock|Saisie par codes barres",
                    LoadResources.LoadPack.Translate("&Stock|Compagnon (Web-App)"),
                    typeof(AvControl.WebAppCompagnon),
                    false,
                    IOLicence.CSTRights.PROFIL_APP
                ),
            });
            #endregion

            // Onglet des tâches automatisées dans la fiche utilisateur
            _Entries.Add(new PluginWindowsAddonTab("BaseSetup.ParamProfilsModif", "vContainer", "-",
                typeof(CronTabUserList), IOLicence.CSTRights.PROFIL_APP));

            // Returns the accumulated groups as an array in the order they were added.
            return _Entries.ToArray();
        }

        public override void SetParamsList(TemplateObjet.ParamsControl.ParamsSet Params)
        {
            base.SetParamsList(Params);
            // Declares the per-user yes/no option, default false, that ApplyParams reads back as
            // GeneralEnableNotifyIcon.
            Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsGenerales", "GeneralEnableNotifyIcon",
                                LoadResources.LoadPack.Translate("Montrer l'icône de notification"),
                                TemplateObjet.ParamsControl.ParamType.LogicalYesNo, false, TemplateObjet.ParamsControl.ParamLocation.User,
                                LoadResources.LoadPack.Translate("Polaris doit-il apparaître dans la barre des icônes de notifications ?")));
        }

        public override void ApplyParams(TemplateObjet.ParamsControl.IParamsValues ParamsValues)
        {
            base.ApplyParams(ParamsValues);
            formPolaris _Parent;
            // The cast throws InvalidCastException if the main window is not a formPolaris.
            _Parent = (formPolaris)ObnoTor.WindowsManager.Manager.MainWindow;
            _Parent.EnableNotify(ParamsValues.GetBool("GeneralEnableNotifyIcon"));

            // The current display is cancelled and ended before BeginExecute restarts it on the
            // main window after the settings change.
            ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.SystemCancel();
            ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.EndExecute();
            ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.BeginExecute(ObnoTor.WindowsManager.Manager.MainWindow);

            // Refreshes the main window's log layer last, after the notify icon and the display
            // have been reapplied.
            _Parent.UpdateLogsLayer();
        }
    }
}

using ObnoTor;
using PlugIns;
using System;
using System.Windows.Forms;
using System.Drawing;
using VegaControl;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using IOLicence;
using AvControl;

namespace Ventes
{
    /// <summary>
    /// Plugin de la puce affichant les tâches
    /// </summary>
    public class ITask : Plugin
    {
        /// <summary>
        /// Cached after the first successful lookup; stays null while no task entry is registered,
        /// so the scan is repeated on every read until one appears.
        /// </summary>
        private static PluginEntry _PWebAppTask;

        public static PluginEntry PWebAppTask
        {
            get
            {
                // Scans all registered entries and keeps the first whose call entry is the
                // WebAppTask type.
                if (_PWebAppTask == null)
                    //On recherche le plugin du démon de tâche s'il existe
                    foreach (PluginEntry plugin in PluginManager.DefaultManager.GetAllEntries())
                        //Si c'est le bon
                        if (plugin.CallEntry == typeof(WebAppTask))
                        {
                            //Je le stocke
                            _PWebAppTask = plugin;
                            return _PWebAppTask;
                        }

                return _PWebAppTask;
            }
        }

		#region Code standard du Plugin : méthodes abstraites et methode appelée après initialisation

		override protected string GetName()
        {
            // This string is the plugin's name as returned to the plugin framework.
            return "TaskPuce";
        }

        /// <summary>
        /// Entrées du plugin
        /// </summary>
        /// <returns></returns>
        override protected PluginEntry[] GetEntries()
        {
            // Declares no entries of its own; the task button is added only through
            // InsertMessageBubble.
            return new PluginEntry[] { };
        }

		#endregion

		#region Méthode qui ajoute un bouton de tâches sur les barres de boutons de la MDI demandée

		/// <summary>
		/// Méthode qui ajoute un bouton de tâches sur toutes les barres de boutons de la MDI demandée
		/// </summary>
		/// <param name="parentForm">MDI</param>
		/// <returns>Si l'ajout a été fait</returns>
		public static bool InsertMessageBubble(VForm parentForm)
        {
            // Stops at the first top-level control whose subtree receives a button, so only one
            // toolbar per form gets it.
            foreach (Control c in parentForm.Controls)
                if (InsertMessageBubble(parentForm, c))
                {
                    //Appel le calcul pour avoir le bon nb de tache
                    PluginParametrage.Calcul();
                    // Recomputes the task count right after insertion so the badge is not left
                    // empty.
                    return true;
                }

            return false;
        }

        /// <summary>
        /// Walks the control tree depth first, returning true at the first toolbar that accepts the
        /// button.
        /// </summary>
        public static bool InsertMessageBubble(VForm parentForm, Control ctrl)
        { 
            bool ret = false;
            // The result of the recursive call into non-toolbar children is kept, so ret also
            // reflects toolbars found deeper in the tree.
            foreach (Control c in ctrl.Controls)
            {
                //S'il est de type barre d'outils
                if (c is VToolStrip)
                    ret = InsertMessageBubble(parentForm, c as VToolStrip);
                else
                    ret = InsertMessageBubble(parentForm, c);

                if (ret)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Méthode qui ajoute un bouton de tâches sur une barre de bouton
        /// </summary>
        /// <param name="parentForm">MDI</param>
        /// <param name="toolstripbar">Barre d'outils</param>
        /// <returns>Si l'ajout a été fait</returns>
        public static bool InsertMessageBubble(VForm parentForm, VToolStrip toolstripbar)
        {
            // Without the task entry no button is created and the toolbar is left untouched.
            PluginEntry pWebAppTask = PWebAppTask;
            if (pWebAppTask == null)
                return false;

            VToolStripButton cdeButton = new VToolStripButton();
            cdeButton.Text = LoadPack.Translate("Tâches ?");
            cdeButton.Image = LoadPack.Images("rss32");
            cdeButton.ImageAlign = ContentAlignment.TopCenter;
            cdeButton.TextAlign = ContentAlignment.BottomCenter;
            cdeButton.TextImageRelation = TextImageRelation.ImageAboveText;
            cdeButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            (cdeButton as VToolStripButton).PuceText = "";
            (cdeButton as VToolStripButton).PuceColor = Color.Crimson;
            (cdeButton as VToolStripButton).PuceTextColor = Color.White;
            //Sur le click du bouton
            cdeButton.Click += delegate (object snd, EventArgs e)
            {
                //A des droits (389)
                if (SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.VENTE_ACCESS_TACHES))
                {
                    //On fait apparaître la fenêtre de tâches
                    object CSTlaunch = pWebAppTask.reLaunch(WindowsManager.Manager.MainWindow);
                    // The count is recomputed when the parent window comes back after the task
                    // window closes.
                    if (CSTlaunch != null && CSTlaunch is VForm)
                        //A la fermeture de la fenêtre rapide, on réaffiche la fenêtre principale
                        (CSTlaunch as VForm).ApresParentReactive += delegate (object sender, EventArgs ee)
                        {
                            PluginParametrage.Calcul();
                        };
                }
                else
                    MessageBox.Show(cdeButton.GetCurrentParent().FindForm(),
                                    LoadPack.Translate("Vous n'avez pas les droits suffisants pour traiter les tâches"),
                                    LoadPack.Translate("Droits !!"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            };

            //On s'abonne à l'evenement indiquant les infos customs pour la puce
            PluginEntry.CustomInfosEventHandler cde_DisplayInfo = delegate (PluginEntry pluginEntry, PluginEntry.CustomInfosEventArgs args)
            {
                (cdeButton as VToolStripButton).PuceText = args == null ? "" : args.TextInfos;
                // Forces a redraw so the new badge text shows at once.
                cdeButton.Invalidate();
            };
            // The handler captures this button; it is removed on form close to keep the entry from
            // holding a closed form's button.
            pWebAppTask.CustomInfos += cde_DisplayInfo;

            //On bidouille la toolstipStrip
            toolstripbar.Items.Insert(0, new ToolStripSeparator());
            // Inserted at index 0 after the separator, so the order ends up as button then
            // separator at the left of the bar.
            toolstripbar.Items.Insert(0, cdeButton);

            //On se désabonne de l'event
            parentForm.FormClosed += delegate (object sender, FormClosedEventArgs e)
            {
                //On se désabonne des evenements du plugin.
                pWebAppTask.CustomInfos -= cde_DisplayInfo;
            };
            //On réaffecte la puce surement abonnée à tort à l'event custom infos
            pWebAppTask.RepostCustomInfos();
            // Asking the entry to repost its infos makes the freshly subscribed badge show the
            // current value immediately.
            return true;
        }

        #endregion

        protected override void OnInitialization()
        {
            base.OnInitialization();
        }
    }
}

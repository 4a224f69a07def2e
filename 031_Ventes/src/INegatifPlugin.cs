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
using RepGestionBase;

namespace Ventes
{
    /// <summary>
    /// Plugin du calcul des commandes negatives
    /// </summary>
    public class INegatifPlugin : Plugin
    {
        /// <summary>
        /// Public static counter shared by all users of this class.
        /// </summary>
        public static int Negatif;
        private static PluginEntry _NegatifEntry;

        #region Puce

        public static PluginEntry NegatifEntry
        {
            get
            {
                // No entry ever matches in the loop, so this property always returns null and
                // InsertMessageBubble always returns false.
                if (_NegatifEntry == null)
                    foreach (PluginEntry plugin in PluginManager.DefaultManager.GetAllEntries())
                    {
                    }

                return _NegatifEntry;
            }
        }

        #endregion

        #region Code standard du Plugin : méthodes abstraites et methode appelée après initialisation

        /// <summary>
        /// Nom du plugin
        /// </summary>
        /// <returns></returns>
        override protected string GetName()
        {
            return "NegatifPuce";
        }

        /// <summary>
        /// Entrées du plugin
        /// </summary>
        /// <returns></returns>
        override protected PluginEntry[] GetEntries()
        {
            return new PluginEntry[] { };
        }

        /// <summary>
        /// Permet de rajouter une puce a un bouton donné
        /// </summary>
        /// <param name="parentForm"></param>
        /// <param name="cdeButton"></param>
        /// <returns></returns>
        public static bool InsertMessageBubble(VForm parentForm, VToolStripButton cdeButton)
        {
            // When no entry is found nothing is subscribed and the caller gets false.
            PluginEntry negatifcal = NegatifEntry;
            if (negatifcal == null)
                return false;

            //On s'abonne à l'evenement indiquant les infos customs pour la puce
            PluginEntry.CustomInfosEventHandler cde_DisplayInfo = delegate (PluginEntry pluginEntry, PluginEntry.CustomInfosEventArgs args)
            {
                // A null argument clears the badge.
                cdeButton.PuceText = args == null ? "" : args.TextInfos;
                cdeButton.Invalidate();
            };
            // Removed again when the parent form closes so the entry does not keep a reference to
            // this button.
            negatifcal.CustomInfos += cde_DisplayInfo;

            //On se désabonne de l'event
            parentForm.FormClosed += delegate (object sender, FormClosedEventArgs e)
            {
                //On se désabonne des evenements du plugin.
                negatifcal.CustomInfos -= cde_DisplayInfo;
            };
            //On réaffecte la puce surement abonnée à tort à l'event custom infos
            negatifcal.RepostCustomInfos();
            // Reposting pushes the current value to the handler just added.
            return true;
        }

        #endregion

        protected override void OnInitialization()
        {
            base.OnInitialization();
        }


        private static void Calcul()
        { 
        }

        /// <summary>
        /// Reentrancy guard for the toolbar-button overload; a call made while a count is pending
        /// is dropped, not queued.
        /// </summary>
        private static bool _Re1 = false;

        /// <summary>
        /// Compte les stocks negatifs
        /// </summary>
        /// <param name="Form"></param>
        /// <param name="cdeButton"></param>
        public static void CountNegatif(Form Form, VToolStripButton cdeButton)
        { 
            // The flag is reset only in the success or error callback, so a callback that never
            // runs leaves later calls ignored.
            if (_Re1)
                 return;
                _Re1 = true;
            long qte = 0;
            // Counts articles with negative stock for the current store number of the business
            // context.
            SGBDM.Action(Form,
                c => qte = (long)((ContexteMetier)c).SQLReader("SELECT count(no_article) FROM article where stock < 0 and no_magasin = " + Convert.ToInt64(((ContexteMetier)c).RepNoMagasin)),
                delegate (Traitment t)
                {
                    // Zero clears the badge; otherwise the count is shown negated, for example 3
                    // articles shows "-3".
                    if (qte == 0)
                        cdeButton.PuceText = "";
                    else
                        cdeButton.PuceText = (-qte).ToString();
                    cdeButton.Invalidate();
                    _Re1 = false;
                },
                delegate (Traitment t, Exception Error) 
                {
                    // Clears the guard on failure too; returning false leaves the error to the
                    // caller.
                    _Re1 = false;
                    //On gère l'erreur 
                    return false; // Si on retourne false on gère l'erreur dans l'appellant
                });
        }

        /// <summary>
        /// Separate guard so the plain-button overload can run concurrently with the toolbar
        /// overload.
        /// </summary>
        private static bool _Re2 = false;

        /// <summary>
        /// Compte les stocks negatifs
        /// </summary>
        /// <param name="Form"></param>
        /// <param name="cdeButton"></param>
        public static void CountNegatif(Form Form, VButton cdeButton)
        {
            if (_Re2)
                return;
            _Re2 = true;

            long qte = 0;
            SGBDM.Action(Form,
                c => qte = (long)((ContexteMetier)c).SQLReader("SELECT count(no_article) FROM article where stock < 0 and no_magasin = " + Convert.ToInt64(((ContexteMetier)c).RepNoMagasin)),
                delegate (Traitment t)
                {
                    // The button text states the count negated, for example 4 articles gives
                    // "Anomalie de stock : -4".
                    if (qte == 0)
                        cdeButton.Text = LoadPack.StringFormat("Aucune anomalie de stock");
                    else
                        cdeButton.Text = LoadPack.StringFormat("Anomalie de stock : {0}", (-qte));
                    cdeButton.Invalidate();
                    _Re2 = false;
                },
                delegate (Traitment t, Exception Error)
                {
                    // Clears the guard on failure; returning false leaves the error to the caller.
                    _Re2 = false;
                    //On gère l'erreur 
                    return false; // Si on retourne false on gère l'erreur dans l'appellant
                });
        }
    }
}

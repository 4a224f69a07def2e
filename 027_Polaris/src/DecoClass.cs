/*
 * Logs an application-stop audit entry for the current user, then runs a one-step progress task
 * that closes the replicator connection and opens the user login window once the task completes.
 * RunPlug calls Quit and then raises EvPlugIn to any subscribers. The Reason field is read inside
 * the task delegate, so it must be set before RunPlug or Quit is called.
 */
using logger;
using System;
using PlugIns;
using Listes;
using LienSGBDM;
using LoadResources;
using LoadResources.Constantes;
using RepClient.Constantes;

using ObnoTor;
using RepClient;

namespace Polaris
{
    /// <summary>
    /// Plugin de déconnexion
    /// </summary>
    public class DecoClass : IPluggable
    {
        public void RunPlug(PluginEntry Options, object Param)
        {
            Quit();
            if(EvPlugIn != null)
            {
                EvPlugIn(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Passed to Replicateur.Close when the task body runs. It is read at that moment, not when
        /// Quit is called.
        /// </summary>
        public RepBrokeReason Reason;

        public event EventHandler EvPlugIn;

        public void Quit()
        {
            //Enregistrement de NF525 arrêt applicatif
            logger.ULog.AppLog.NF525.Audit40_ArretApplicatif(Parametre.CurrentUser.Params.Username);

            DesignProgress.Traitment t = new DesignProgress.Traitment();
            t.Title = LoadResources.LoadPack.Translate("Déconnexion...");
            t.Stats.AddStep(new TemplateObjet.ProgressStep(LoadResources.LoadPack.Translate("Déconnexion du service de réplication"), LoadResources.LoadPack.Translate("Le programme est en train de se déconnecter du service de réplication, merci de bien vouloir patienter..."), false));
            t.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(delegate(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
            {
                LienSGBDM.SGBDM.Replicateur.Close(this.Reason);
            });
            t.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(delegate(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // Error and ExceptionHandled are ignored here, so the login window opens even if
                // closing the replicator threw.
                new ConnectionUtilisateur().Show();
            });
            t.BeginExecute(WindowsManager.Manager.MainWindow);
        }
    }

}

/*
 * Shows a confirmation dialog for a local database resynchronisation. Confirming runs a background
 * Traitment that sends one "localresync" query through the replicator. The dialog closes only when
 * that step finishes without error; cancelling simply closes it.
 */
using System;
using DesignProgress;
using RepClient;
using RepGestionBase;
using TemplateObjet;

namespace Polaris.Utilitaires
{
    public partial class LocalResync : ObnoTor.VForm
    {
        public LocalResync()
        {
            //
            // Requis pour la prise en charge du Concepteur Windows Forms
            //
            InitializeComponent();
        }

        private void vButtonTemplate1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void vButtonTemplate2_Click(object sender, EventArgs e)
        {

            // The request runs as a Traitment with a single progress step, so the user sees a
            // progress window while the server replies.
            Traitment EnvoiCmd = new Traitment();
            EnvoiCmd.Title = LoadResources.LoadPack.Translate("Resynchonisation locale");
            EnvoiCmd.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Démarrage de la resynchronisation locale..."), LoadResources.LoadPack.Translate("La demande de resynchronisation a été envoyée, le serveur accorde quelques minutes à tous les utilisateurs pour qu'ils puissent sauver leur travaux..."), false));
            EnvoiCmd.TraitmentProc += new Traitment.TraitmentEventHandler(EnvoiCmd_TraitmentProc);
            EnvoiCmd.TraitmentComplete += EnvoiCmd_TraitmentComplete;

            // BeginExecute takes this form as its owner. EnvoiCmd_TraitmentProc does the actual
            // send, and EnvoiCmd_TraitmentComplete reacts to the outcome.
            EnvoiCmd.BeginExecute(this);
        }

        private void EnvoiCmd_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // If Error is set, the dialog stays open so the user can retry or cancel.
            if (Error == null)
            {
                Close();
            }
        }

        private void EnvoiCmd_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            RepMessage reponse = LienSGBDM.SGBDM.Replicateur.Send(Source, NetworkLayer.Comm.VNWPacket.BuildQuery("localresync"));
            // Any answer code other than OK becomes a RepException. That exception reaches
            // TraitmentComplete as Error, which keeps the form open.
            if (reponse.AnswerCode != RepAnswerCode.OK) throw new RepException(reponse);
        }
    }
}

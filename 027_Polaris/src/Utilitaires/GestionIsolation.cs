/*
 * Lets the user move the replication service between normal mode and isolated (test) mode. The
 * constructor keeps only the tab that matches the service's current mode. Each action button
 * builds a `Traitment` with one progress step and attaches a procedure that sends an `ISOLATION`
 * query through `Replicateur.Send`. All four actions share one completion handler, which closes
 * the form only when the procedure reported no error. When the form is shown, school mode
 * (`ModeEcoleCaisse`) blocks the whole dialog.
 */
using System;
using System.Windows.Forms;
using DesignProgress;
using LoadResources;
using NetworkLayer.Comm;
using TemplateObjet;
using VegaControl.Templates;

namespace Polaris.Utilitaires
{
    public partial class GestionIsolation : ObnoTor.VForm
    {
        /// <summary>
        /// The mode is read once here and is not read again, so the visible tab reflects the state
        /// at construction time.
        /// </summary>
        public GestionIsolation()
        {
            InitializeComponent();

            // En mode isolé ...
            if (LienSGBDM.SGBDM.Replicateur.CurrentService.IsolatedMode)
                vTabControl1.TabPages.Remove(vtabPageNormal);
            else
                vTabControl1.TabPages.Remove(vtabPageIsolated);
        }

        private void vButtonTemplateClose_Click(System.Object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Sends `RESET`, the "discard my changes" way back to normal mode. It uses the same
        /// completion handler as the isolate actions, so the form closes only on success.
        /// </summary>
        private void vButtonReset_Click(object sender, EventArgs e)
        {
            Traitment traitement = new Traitment();
            traitement.Title = LoadPack.Translate("Retour en mode normal en cours...");
            traitement.Stats.AddStep(
                new ProgressStep(
                    LoadPack.Translate("Retour en mode normal en cours..."),
                    LoadPack.Translate("La procédure de retour est entammée, la restauration " +
                    "du système à son état d\'origine est en cours..."), false));
            traitement.TraitmentProc += new Traitment.TraitmentEventHandler(this.resetProc_TraitmentProc);
            traitement.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(this.isolateProc_TraitmentComplete);
            traitement.BeginExecute(this);
        }

        /// <summary>
        /// Sends `REJOIN`, the "keep my changes" way back to normal mode. It is built the same way
        /// as the reset action apart from the texts and the command sent.
        /// </summary>
        private void vButtonRejoin_Click(object sender, EventArgs e)
        {
            Traitment traitement = new Traitment();
            traitement.Title = LoadPack.Translate("Isolation en cours...");
            traitement.Stats.AddStep(
                new ProgressStep(
                    LoadPack.Translate("Retour en mode normal en cours..."),
                    LoadPack.Translate("Le service de réplication procède au retour des communications..."), false));
            traitement.TraitmentProc += new Traitment.TraitmentEventHandler(this.rejoinProc_TraitmentProc);
            traitement.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(this.isolateProc_TraitmentComplete);
            traitement.BeginExecute(this);
        }

        /// <summary>
        /// Both handlers are attached before `BeginExecute`, so they are in place when the
        /// processing runs.
        /// </summary>
        private void vButtonIsolate_Click(object sender, EventArgs e)
        {
            Traitment traitement = new Traitment();
            traitement.Title = LoadPack.Translate("Isolation en cours...");
            traitement.Stats.AddStep(
                new ProgressStep(
                    LoadPack.Translate("Isolation du service en cours..."),
                    LoadPack.Translate("La procédure d\'isolation est en cours, une sauvegarde " +
                    "de votre système est effectuée..."), false));
            traitement.TraitmentProc += new Traitment.TraitmentEventHandler(this.isolateProc_TraitmentProc);
            traitement.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(this.isolateProc_TraitmentComplete);
            traitement.BeginExecute(this);
        }

        /// <summary>
        /// On error the form stays open, so the user can try again. `ExceptionHandled` is left as
        /// it is.
        /// </summary>
        private void isolateProc_TraitmentComplete(
            Traitment Source,
            System.Exception Error,
            ref bool ExceptionHandled)
        {
            if (Error == null)
                Close();
        }

        /// <summary>
        /// `Source` is passed to `Send` along with the query, so the request is tied to the running
        /// `Traitment`. The `Stats` argument is not used.
        /// </summary>
        private void isolateProc_TraitmentProc(
            Traitment Source,
            ProgressStats Stats)
        {
            LienSGBDM.SGBDM.Replicateur.Send(Source, VNWPacket.BuildQuery("ISOLATION", "ISOLATE"));
        }

        private void resetProc_TraitmentProc(
            Traitment Source,
            ProgressStats Stats)
        {
            LienSGBDM.SGBDM.Replicateur.Send(Source, VNWPacket.BuildQuery("ISOLATION", "RESET"));
        }

        private void rejoinProc_TraitmentProc(
           Traitment Source,
           ProgressStats Stats)
        {
            LienSGBDM.SGBDM.Replicateur.Send(Source, VNWPacket.BuildQuery("ISOLATION", "REJOIN"));
        }

        /// <summary>
        /// This check runs in `Shown`, after the form is already on screen, whichever tab is
        /// displayed. In school mode an error box is shown before `Kill` is called.
        /// </summary>
        private void GestionIsolation_Shown(object sender, EventArgs e)
        {
            if (LienSGBDM.SGBDM.Replicateur.CurrentService.ModeEcoleCaisse)
            {
                MessageBox.Show(this.FindForm(), LoadPack.Translate("La base est en mode école. " +
                     "Il est impossible de passer en mode isolé"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Kill();
            }
        }

        /// <summary>
        /// Same step, texts and completion handler as `vButtonIsolate_Click`. Only the attached
        /// procedure differs: it sends `ISOLATERAPIDE` instead of `ISOLATE`.
        /// </summary>
        private void vIsoltionRapide_Click(object sender, EventArgs e)
        {
            Traitment traitement = new Traitment();
            traitement.Title = LoadPack.Translate("Isolation en cours...");
            traitement.Stats.AddStep(
                new ProgressStep(
                    LoadPack.Translate("Isolation du service en cours..."),
                    LoadPack.Translate("La procédure d\'isolation est en cours, une sauvegarde " +
                    "de votre système est effectuée..."), false));
            traitement.TraitmentProc += new Traitment.TraitmentEventHandler(this.isolateProcrapide_TraitmentProc);
            traitement.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(this.isolateProc_TraitmentComplete);
            traitement.BeginExecute(this);
        }

        private void isolateProcrapide_TraitmentProc(
            Traitment Source,
            ProgressStats Stats)
        {
            LienSGBDM.SGBDM.Replicateur.Send(Source, VNWPacket.BuildQuery("ISOLATION", "ISOLATERAPIDE"));
        }
    }
}

/*
 * Restores the whole database from a ".rensaren.sav" file by handing it to the replication
 * service. The OK handler checks the profile name and the file, asks for confirmation, then starts
 * a Traitment with three progress steps and an object array holding the file path, profile and
 * password. The worker callback opens an emergency-mode RepStream to Host and Port, uploads the
 * file and sends a restore command. The completion callback closes the form only when no error
 * occurred.
 */
using System;
using System.Windows.Forms;
using System.IO;
using RepClient;
using RepGestionBase;
using LoadResources;
using DesignProgress;
using TemplateObjet;

namespace Rensaren.Utilitaires
{
    public partial class UrgencyMode : ObnoTor.VForm
    {
        /// <summary>
        /// Host and Port are passed to RepStream.Open by the worker; they stay empty and zero
        /// unless the caller assigns them before OK is pressed.
        /// </summary>
        public string Host = "";
        public int Port;

#region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        public UrgencyMode()
        {
            InitializeComponent();
        }

#endregion

        private void vButtonTemplateCancel_Click(object sender, System.EventArgs e)
        {
            /////////////// Template d'un VButtonTemplate de type Cancel ////////
            this.Close() ; // to terminate the form
        }
 
#region Check File
        /// <summary>
        /// Only the suffix is tested, so any path ending in it is accepted, including a bare
        /// ".rensaren.sav".
        /// </summary>
        private bool CheckFile(string PathFileName)
        {
            // The comparison ignores case, so "X.RENSAREN.SAV" is accepted.
            if (!PathFileName.ToLower().EndsWith(".rensaren.sav"))
                return false;
            return true;
        }
#endregion

        private void vButtonTemplateOK_Click(object sender, System.EventArgs e)
        {
            // The checks run in order (profile, file presence, suffix); each marks the offending
            // control and returns. The password is not checked and may be empty.
            if (vTextBoxProfil.Text == "")
            {
                new ObnoTor.VCtrlHotSpot(vTextBoxProfil, 150994945);
                return;
            }
            // An empty or missing file stops here, so CheckFile only ever sees an existing path.
            if ((avFichier1.Fichier == "") || (!File.Exists(avFichier1.Fichier)) )
            {
                new ObnoTor.VCtrlHotSpot(avFichier1, 150994945);
                return;
            }
            if (!CheckFile(avFichier1.Fichier))
            {
                new ObnoTor.VCtrlHotSpot(avFichier1, 150994993);
                return;
            }

            // Answering No closes the dialog without restoring. Yes starts the work and leaves the
            // form open until the completion callback runs.
            if (MessageBox.Show(LoadResources.LoadPack.Translate("Vous êtes sur le point de détruire l'intégralité de vos données sur tous les postes pour les remplacer par celles que vous souhaitez restaurer.\n"+
                                                                 "Cette opération est irréversible.\n"+
                                                                 "Est-ce bien ce que vous souhaitez ?"), LoadResources.LoadPack.Translate("Attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes )
            {
                Traitment restoreTraitment = new Traitment();
                restoreTraitment.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Connexion en mode URGENCE"),
                                                                LoadResources.LoadPack.Translate("Pour remplacer la base défectueuse, le programme se connecte en mode d'urgence..."),
                                                                true));
                restoreTraitment.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Envoi du fichier de restauration au service de réplication"),
                                                                LoadResources.LoadPack.Translate("Le fichier de restauration est envoyé au service de réplication pour que ce dernier déploie la mise à jour..."),
                                                                true));
                restoreTraitment.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Déploiement de la restauration"), 
                                                                LoadResources.LoadPack.Translate("Le service de réplication installe la base de restauration"), 
                                                                false));
                restoreTraitment.TraitmentComplete += restoreTraitment_TraitmentComplete;
                restoreTraitment.TraitmentProc += restoreTraitment_TraitmentProc;
                // The array order (file, profile, password) must match the indexes 0, 1 and 2 that
                // the worker reads back from ContextDatas.
                restoreTraitment.BeginExecute(this, new object[] { avFichier1.Fichier, vTextBoxProfil.Text, vTextBoxPassword.Text });
            }
            else
                Close();
        }

        void restoreTraitment_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            RepStream s = new RepStream();
            OpenConfig config = new OpenConfig();
            config.LogInEmergencyMode = true;
            config.ignore_certificate = false;

            Stats.ChangeToStep(0, 3);
            Stats.CurrentNbMade++;
            s.Open(Source, Host, (string)((object[])Source.ContextDatas)[1], (string)((object[])Source.ContextDatas)[2], config, Port);
            Stats.ChangeToStep(1, 100);
            string EmergencyFile = ((object[])Source.ContextDatas)[0] as string;
            // The file is stored under "restore/" plus its bare name. The returned name F is what
            // both the restore command and the cleanup refer to.
            string F = s.UploadFile(Source, EmergencyFile, "restore/" + Path.GetFileName(EmergencyFile), true, 10);
            // Only failures after the upload delete the uploaded file; errors in Open or
            // UploadFile propagate without cleanup. The rethrow makes Error non-null in the
            // completion callback.
            try
            {
                Stats.ChangeToStep(2, 3);
                Stats.CurrentNbMade++;
                RepMessage Answer = s.Send(Source, "restore " + F);
                if (Answer.AnswerCode != RepAnswerCode.OK)
                    throw new RepException(Answer);
            }
            catch (Exception)
            {
                s.DeleteFile(Source, F);
                throw ;
            }
        }

        /// <summary>
        /// On error the form stays open so the user can retry, and ExceptionHandled is left as
        /// received.
        /// </summary>
        void restoreTraitment_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
                Close();
        }
    }
}

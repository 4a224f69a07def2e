/*
 * Shows a dialog for requesting remote help. On validation it runs the Windows msra.exe tool to
 * save an invitation file protected by a fresh eight-character password. It then posts the file's
 * contents, base64-encoded, to a support web service along with the password and the name the user
 * typed. The generation and upload run in a DesignProgress.Traitment started from the OK handler,
 * which also swaps the OK and Cancel buttons for Stop. The msra processes found after launch are
 * kept in _MsraProcesses for KillProcess, which the Stop button calls and the form-closed handler
 * calls after a Yes answer.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;

namespace Polaris.Utilitaires
{
    public class RemoteAssistance : ObnoTor.VForm
    {
        /// <summary>
        /// Holds every process named msra found after the invitation was written, not only the one
        /// started here; it is null until a request has run and again after KillProcess.
        /// </summary>
        private Process[] _MsraProcesses;
        private IContainer components;
        private VegaControl.Templates.VButtonTemplate vButtonTemplateOK;
        private VegaControl.Templates.VButtonTemplate vButtonTemplateCancel;
        private VegaControl.Templates.VExplainations vExplainations1;
        private VegaControl.VLabel vLabelName;
        private VegaControl.VTextBox vTextBoxName;
        private VegaControl.VButton vButtonStop;
        /// <summary>
        /// Password of the latest invitation, regenerated on each request.
        /// </summary>
        private string _Pwd = "";

        public RemoteAssistance()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prefills the name with the licence option, " - ", then the styled current user name,
        /// only when a licence is loaded.
        /// </summary>
        private void RemoteAssistance_Load(object sender, EventArgs e)
        {
            if (LienSGBDM.SGBDM.Replicateur.CurrentLicence != null)
            {
                var CodeOuEmail = LienSGBDM.SGBDM.Replicateur.CurrentLicence.GetOption(IOLicence.IOLicenceOptions.CodeOuEmail);
                CodeOuEmail += " - " + TemplateObjet.API.FormatString.StylePrenom(LienSGBDM.SGBDM.Replicateur.CurrentUser.Name);
                vTextBoxName.Text = CodeOuEmail;
            }
        }

        private void vButtonTemplateCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void vButtonTemplateOK_Click(object sender, EventArgs e)
        {
            // With an empty name a hotspot is shown on the text box and nothing is launched.
            if (vTextBoxName.Text == "")
            {
                new ObnoTor.VCtrlHotSpot(vTextBoxName, 150994945);
                return;
            }

            var Name = vTextBoxName.Text;
            
            // After this swap, OK and Cancel come back only through KillProcess(true), called by
            // the Stop button.
            vButtonTemplateOK.Visible = false;
            vButtonTemplateCancel.Visible = false;
            vButtonStop.Visible = true;

            var tConstructionCooperative = new DesignProgress.Traitment(LoadResources.LoadPack.Translate("Génération de la demande d'assistance."));
            tConstructionCooperative.TraitmentProc += (Source, Stats) =>
            {
                // msra.exe /saveasfile "%TEMP%\polaris.msrcincident" xxxxx
                // xxxxx = Password
                var FilePath = Path.GetTempPath() + "polaris.msrcincident";
                // Removes any invitation left from an earlier run so the wait below only sees the
                // new file.
                File.Delete(FilePath);

                // msra gets this password as its last command-line argument, and the service gets
                // it in the pwd field.
                _Pwd = TemplateObjet.API.Password.CreateRandomPassword(8);
                new Process
                {
                    StartInfo = new ProcessStartInfo(Environment.GetFolderPath(Environment.SpecialFolder.System) + Path.DirectorySeparatorChar + "msra.exe", "/saveasfile \"" + FilePath + "\" " + _Pwd)
                }.Start();

                // msra needs time to write the file, so a fixed pause comes before polling; the
                // File.Exists test below decides what follows.
                Thread.Sleep(3000);
                WaitFileDisponibility(FilePath);

                // Processes are looked up by name rather than kept from the Process started above,
                // so any msra already running is included too.
                var FoundProcesses = Process.GetProcessesByName("msra");
                if (FoundProcesses.Length > 0)
                {
                    _MsraProcesses = FoundProcesses;
                }
                else
                {
                    throw new InvalidOperationException(LoadResources.LoadPack.Translate("Impossible de trouver le processus d'assistance !"));
                }

                if (File.Exists(FilePath))
                {
                    var MyWebClient = new WebClient();
                    var PostValues = new NameValueCollection();
                    PostValues.Add("action", "raticket");
                    using (var SourceFile = new StreamReader(FilePath))
                    {
                        // The whole invitation file is read as text and sent base64-encoded in the
                        // xml field.
                        PostValues.Add("xml", Convert.ToBase64String(Encoding.UTF8.GetBytes(SourceFile.ReadToEnd())));
                    }

                    PostValues.Add("pwd", _Pwd);
                    PostValues.Add("name", Name);

                    var RequestResult = Encoding.UTF8.GetString(MyWebClient.UploadValues("https://support-host.example/licence-validation/", "POST", PostValues));
                    // A response starting with "fail" raises an error that carries the response
                    // text; the temp file is then kept because the delete below is skipped.
                    if (RequestResult.StartsWith("fail"))
                    {
                        throw new InvalidOperationException(LoadResources.LoadPack.Translate("Echec d'envoi de la demande d'assistance " + RequestResult));
                    }

                    File.Delete(FilePath);
                }
                else
                {
                    throw new InvalidOperationException(LoadResources.LoadPack.Translate("Impossible de générer une demande d'assistance !"));
                }
            };
            tConstructionCooperative.BeginExecute(FindForm());
        }

        /// <summary>
        /// Polls until the file opens for reading with a non-zero length. Only failed opens count,
        /// so ten exceptions (about five seconds of 500 ms sleeps) end the loop with false.
        /// </summary>
        public bool WaitFileDisponibility(string Path)
        {
            var Retry = 0;
            var Finded = false;

            while (Retry < 10 && Finded == false)
            {
                FileStream MyFile = null;

                try
                {
                    MyFile = File.Open(Path, FileMode.Open, FileAccess.Read);
                    if (MyFile.Length > 0)
                    {
                        Finded = true;
                    }
                }
                catch
                {
                    Retry++;
                    Thread.Sleep(500);
                }
                finally
                {
                    // The handle is closed on every pass so msra and the later StreamReader can
                    // use the file.
                    if (MyFile != null)
                    {
                        MyFile.Close();
                    }
                }
            }

            return Finded;
        }

        private void vButtonStop_Click(object sender, EventArgs e)
        {
            KillProcess(true);
        }

        /// <summary>
        /// Kills each stored process, ignoring any that fail (for example one that already exited),
        /// then clears the array so a later call finds nothing to kill.
        /// </summary>
        private void KillProcess(bool UpdateUI)
        {
            if (_MsraProcesses != null && _MsraProcesses.Length > 0)
            {
                foreach (var aproc in _MsraProcesses)
                {
                    try
                    {
                        aproc.Kill();
                    }
                    catch
                    {
                        // ignored
                    }
                }

                _MsraProcesses = null;
            }

            if (UpdateUI)
            {
                vButtonTemplateOK.Visible = true;
                vButtonTemplateCancel.Visible = true;
                vButtonStop.Visible = false;
            }
        }

        private void RemoteAssistance_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The question is asked only while processes are stored; answering No leaves msra
            // running after the dialog closes.
            if (_MsraProcesses != null && _MsraProcesses.Length > 0 && MessageBox.Show(FindForm(), LoadResources.LoadPack.Translate("Voulez-vous mettre fin à l'assistance à distance ?"), LoadResources.LoadPack.Translate("Fin de l'assistance à distance"), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                KillProcess(false);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Stop is placed exactly where Cancel is and starts hidden, so the two buttons swap in
        /// place.
        /// </summary>
        private void InitializeComponent()
        {
            vTextBoxName = new VegaControl.VTextBox();
            vLabelName = new VegaControl.VLabel();
            vExplainations1 = new VegaControl.Templates.VExplainations();
            vButtonTemplateCancel = new VegaControl.Templates.VButtonTemplate();
            vButtonTemplateOK = new VegaControl.Templates.VButtonTemplate();
            vButtonStop = new VegaControl.VButton();
            SuspendLayout();
            // 
            // vTextBoxName
            // 
            vTextBoxName.ForceColor = false;
            vTextBoxName.Location = new Point(96, 71);
            vTextBoxName.Name = "vTextBoxName";
            vTextBoxName.Size = new Size(227, 20);
            vTextBoxName.TabIndex = 4;
            vToolTip.SetToolTip(vTextBoxName, "");
            // 
            // vLabelName
            // 
            vLabelName.AutoSize = true;
            vLabelName.BackColor = SystemColors.Control;
            vLabelName.Location = new Point(12, 74);
            vLabelName.Name = "vLabelName";
            vLabelName.Size = new Size(78, 13);
            vLabelName.TabIndex = 3;
            vLabelName.Text = "Nom à indiquer";
            vToolTip.SetToolTip(vLabelName, "");
            // 
            // vExplainations1
            // 
            vExplainations1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            vExplainations1.BackColor = SystemColors.Control;
            vExplainations1.ColorFix = true;
            vExplainations1.ForeColor = SystemColors.Highlight;
            vExplainations1.Image = null;
            vExplainations1.ImageAlign = ContentAlignment.TopLeft;
            vExplainations1.Location = new Point(12, 9);
            vExplainations1.Name = "vExplainations1";
            vExplainations1.Size = new Size(326, 52);
            vExplainations1.TabIndex = 2;
            vExplainations1.Text = "Vous pouvez ici envoyer une demande d'assistance au technicien Polaris que vous avez en ligne. Une fenêtre va apparaître ne la fermez pas tant que vous souhaitez obtenir de l'assistance.";
            vExplainations1.TextAlign = ContentAlignment.MiddleLeft;
            vToolTip.SetToolTip(vExplainations1, "");
            // 
            // vButtonTemplateCancel
            // 
            vButtonTemplateCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vButtonTemplateCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            vButtonTemplateCancel.DialogResult = DialogResult.Cancel;
            vButtonTemplateCancel.IconSize = 32;
            vButtonTemplateCancel.Image = null;
            vButtonTemplateCancel.ImageAlign = ContentAlignment.MiddleLeft;
            vButtonTemplateCancel.ImageFromIconPack = "Annuler";
            vButtonTemplateCancel.Location = new Point(263, 109);
            vButtonTemplateCancel.MultiLineLabel = true;
            vButtonTemplateCancel.Name = "vButtonTemplateCancel";
            vButtonTemplateCancel.Size = new Size(75, 23);
            vButtonTemplateCancel.TabIndex = 1;
            vButtonTemplateCancel.Text = "&Annuler";
            vToolTip.SetToolTip(vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
            vButtonTemplateCancel.UseVisualStyleBackColor = true;
            vButtonTemplateCancel.Click += vButtonTemplateCancel_Click;
            // 
            // vButtonTemplateOK
            // 
            vButtonTemplateOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vButtonTemplateOK.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Valider;
            vButtonTemplateOK.DialogResult = DialogResult.OK;
            vButtonTemplateOK.IconSize = 32;
            vButtonTemplateOK.Image = null;
            vButtonTemplateOK.ImageAlign = ContentAlignment.MiddleLeft;
            vButtonTemplateOK.ImageFromIconPack = "Ok";
            vButtonTemplateOK.Location = new Point(182, 109);
            vButtonTemplateOK.MultiLineLabel = true;
            vButtonTemplateOK.Name = "vButtonTemplateOK";
            vButtonTemplateOK.Size = new Size(75, 23);
            vButtonTemplateOK.TabIndex = 0;
            vButtonTemplateOK.Text = "&Valider";
            vToolTip.SetToolTip(vButtonTemplateOK, "Valide les modifications et ferme la fenêtre");
            vButtonTemplateOK.UseVisualStyleBackColor = true;
            vButtonTemplateOK.Click += vButtonTemplateOK_Click;
            // 
            // vButtonStop
            // 
            vButtonStop.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vButtonStop.IconSize = 32;
            vButtonStop.ImageFromIconPack = null;
            vButtonStop.Location = new Point(263, 109);
            vButtonStop.MultiLineLabel = true;
            vButtonStop.Name = "vButtonStop";
            vButtonStop.Size = new Size(75, 23);
            vButtonStop.TabIndex = 5;
            vButtonStop.Text = "Terminer";
            vToolTip.SetToolTip(vButtonStop, "");
            vButtonStop.UseVisualStyleBackColor = true;
            vButtonStop.Visible = false;
            vButtonStop.Click += vButtonStop_Click;
            // 
            // RemoteAssistance
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(350, 144);
            Controls.Add(vButtonStop);
            Controls.Add(vTextBoxName);
            Controls.Add(vLabelName);
            Controls.Add(vExplainations1);
            Controls.Add(vButtonTemplateCancel);
            Controls.Add(vButtonTemplateOK);
            MaximizeBox = false;
            MaximumSize = new Size(366, 182);
            MinimizeBox = false;
            MinimumSize = new Size(366, 182);
            Name = "RemoteAssistance";
            SizeGripStyle = SizeGripStyle.Hide;
            Text = "Assistance à distance";
            vToolTip.SetToolTip(this, "");
            FormClosed += RemoteAssistance_FormClosed;
            Load += RemoteAssistance_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

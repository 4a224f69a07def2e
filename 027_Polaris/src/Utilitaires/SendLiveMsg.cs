/*
 * Dialog that broadcasts a typed message as a live message. Clicking OK starts a background
 * Traitment whose context data holds a "YES"/"NO" propagation flag and the message text. Its
 * worker sends a LIVEMSG query through the replicator and throws if the answer is not Executed.
 * The completion handler closes the form only when no error occurred.
 */
using System;
using System.Windows.Forms;
using DesignProgress;
using NetworkLayer.Comm;
using RepClient;
using RepGestionBase;
using TemplateObjet;
using VegaControl;
using VegaControl.Templates;

namespace Polaris.Utilitaires
{
    /// <summary>
    ///     Envoi un message instantané
    /// </summary>
    public class SendLiveMsg : ObnoTor.VForm
    {
        private System.ComponentModel.IContainer components = null;
        private VButtonTemplate vButtonTemplateCancel;

        private VButtonTemplate vButtonTemplateOK;
        private VCheckBox vCheckBox1;
        private VExplainations vExplainations1;
        private VGroupBox vGroupBox1;
        private VSeparator vSeparator1;
        private VTextBox vTextBox1;

        /// <summary>
        ///     Constructeur
        /// </summary>
        public SendLiveMsg()
        {
            InitializeComponent();
        }

        private void vButtonTemplateCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void vButtonTemplateOK_Click(object sender, EventArgs e)
        {
            var Source = new Traitment();

            Source.Title = LoadResources.LoadPack.Translate("Envoi d'un LiveMessage");
            Source.TraitmentComplete += sendLiveMsg_TraitmentComplete;
            Source.TraitmentProc += sendLiveMsg_TraitmentProc;
            var ToAll = "";
            if (vCheckBox1.Checked)
                ToAll = "YES";
            else
                ToAll = "NO";
            // The context array order matters: index 0 is the flag and index 1 is the text, and
            // sendLiveMsg_TraitmentProc reads them by these positions.
            Source.BeginExecute(this, new object[] { ToAll, vTextBox1.Text });
        }

        private void sendLiveMsg_TraitmentProc(Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            // The query argument is the flag, then a single space, then the raw text. For example,
            // a checked box and "Bonjour" give "YES Bonjour". The flag goes first because the text
            // may contain spaces.
            var Answer = LienSGBDM.SGBDM.Replicateur.Send(Source, VNWPacket.BuildQuery("LIVEMSG", (string) ((object[]) Source.ContextData)[0] + " " + (string) ((object[]) Source.ContextData)[1]));

            // Any non-Executed answer becomes a RepException, which reaches
            // sendLiveMsg_TraitmentComplete as Error.
            if (Answer.AnswerCode != RepMessage.EnumAnswerMessages.Executed) throw new RepException(Answer);
        }

        private void sendLiveMsg_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // On failure the form stays open with its text intact so the send can be retried, and
            // ExceptionHandled is left unchanged.
            if (Error == null) Close();
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.vButtonTemplateOK = new VegaControl.Templates.VButtonTemplate();
            this.vButtonTemplateCancel = new VegaControl.Templates.VButtonTemplate();
            this.vExplainations1 = new VegaControl.Templates.VExplainations();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.vCheckBox1 = new VegaControl.VCheckBox();
            this.vTextBox1 = new VegaControl.VTextBox();
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vButtonTemplateOK
            // 
            this.vButtonTemplateOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplateOK.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.OK;
            this.vButtonTemplateOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vButtonTemplateOK.IconSize = 32;
            this.vButtonTemplateOK.Image = null;
            this.vButtonTemplateOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateOK.ImageFromIconPack = "Ok";
            this.vButtonTemplateOK.Location = new System.Drawing.Point(209, 215);
            this.vButtonTemplateOK.MultiLineLabel = true;
            this.vButtonTemplateOK.Name = "vButtonTemplateOK";
            this.vButtonTemplateOK.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateOK.TabIndex = 3;
            this.vButtonTemplateOK.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vButtonTemplateOK, "Valide les modifications et ferme la fenêtre");
            this.vButtonTemplateOK.UseVisualStyleBackColor = true;
            this.vButtonTemplateOK.Click += new System.EventHandler(this.vButtonTemplateOK_Click);
            // 
            // vButtonTemplateCancel
            // 
            this.vButtonTemplateCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplateCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Cancel;
            this.vButtonTemplateCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonTemplateCancel.IconSize = 32;
            this.vButtonTemplateCancel.Image = null;
            this.vButtonTemplateCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateCancel.ImageFromIconPack = "Annuler";
            this.vButtonTemplateCancel.Location = new System.Drawing.Point(290, 215);
            this.vButtonTemplateCancel.MultiLineLabel = true;
            this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
            this.vButtonTemplateCancel.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateCancel.TabIndex = 4;
            this.vButtonTemplateCancel.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
            this.vButtonTemplateCancel.Click += new System.EventHandler(this.vButtonTemplateCancel_Click);
            // 
            // vExplainations1
            // 
            this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations1.Image = null;
            this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations1.Location = new System.Drawing.Point(12, 9);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(353, 46);
            this.vExplainations1.TabIndex = 0;
            this.vExplainations1.Text = "Cet utilitaire vous permet de diffuser un message rapidement à tous les connectés" +
    " du système, qu\'ils soient connectés au site local, ou bien à n\'importe quel si" +
    "te actuellement interconnecté.";
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations1, "");
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vCheckBox1);
            this.vGroupBox1.Controls.Add(this.vTextBox1);
            this.vGroupBox1.Location = new System.Drawing.Point(15, 74);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(350, 135);
            this.vGroupBox1.TabIndex = 2;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Message à diffuser (max. 800 caractères)";
            this.vToolTip.SetToolTip(this.vGroupBox1, "");
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(6, 112);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(338, 17);
            this.vCheckBox1.TabIndex = 1;
            this.vCheckBox1.Text = "Propager le message à tous les sites actuellement connectés";
            this.vToolTip.SetToolTip(this.vCheckBox1, "Envoi le message à tous les sites actuellement connectés");
            this.vCheckBox1.UseVisualStyleBackColor = true;
            // 
            // vTextBox1
            // 
            this.vTextBox1.AcceptsReturn = true;
            this.vTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBox1.ForceColor = false;
            this.vTextBox1.Location = new System.Drawing.Point(6, 19);
            this.vTextBox1.MaxLength = 800;
            this.vTextBox1.Multiline = true;
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.Size = new System.Drawing.Size(338, 87);
            this.vTextBox1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vTextBox1, "");
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.InverseColor = true;
            this.vSeparator1.Location = new System.Drawing.Point(15, 58);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(350, 10);
            this.vSeparator1.TabIndex = 1;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // SendLiveMsg
            // 
            this.AcceptButton = this.vButtonTemplateOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vButtonTemplateCancel;
            this.ClientSize = new System.Drawing.Size(377, 250);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vGroupBox1);
            this.Controls.Add(this.vExplainations1);
            this.Controls.Add(this.vButtonTemplateCancel);
            this.Controls.Add(this.vButtonTemplateOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "SendLiveMsg";
            this.Text = "Diffuser un message instantané";
            this.vToolTip.SetToolTip(this, "");
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

/*
 * A WinForms control for editing and testing POP3 server settings: host, port, user name and
 * password. The Configuration property converts between the text boxes and a VNWURL. Reading it
 * builds a new object from the boxes, and writing it fills the boxes, replacing null with
 * localhost on port 110. The check button starts a DesignProgress.Traitment on the parent form.
 * Its work handler opens and closes a Pop3MailClient with the current Configuration, and its
 * completion handler reports success only when no error came back.
 */
using System;
using System.Windows.Forms;
using VegaControl;
using System.ComponentModel;
using Browse;
using NetworkLayer.Utilitaires;
using NetworkLayer.Utilitaires.MailClients;

namespace ElneVel.LocalControls
{
    /// <summary>
	/// Contrôle permettant de configurer le serveur POP3 d'importation des requêtes
	/// </summary>
    public class SOAPImportConfigurator : VegaControl.VUserControl
    {
        private System.ComponentModel.IContainer components;
        private VegaControl.VTooltip vTooltip1;
        private VegaControl.VTextBox vTextBoxPass;
        private VegaControl.VTextBox vTextBoxUser;
        private VegaControl.VTextBox vTextBoxHost;
        private VegaControl.VButton vButtonCheck;
        private VegaControl.VLabel vLabel4;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VGroupBox vGroupBox1;
        private VegaControl.VTextBox vTextBoxPort;


        #region Public properties

        /// <summary>
        /// Configuration du lien
        /// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public VNWURL Configuration
        {
            get
            {
                VNWURL src = new VNWURL();
                // The protocol is fixed here, and the setter never reads it, so any other protocol
                // in a stored value is replaced by "pop3" on the next read.
                src.Protocol = "pop3";
                src.Host = vTextBoxHost.Text;
                // Convert.ToUInt16 accepts only 0 to 65535. For example, "110" gives 110, "70000"
                // throws OverflowException, and "abc" or "" throws FormatException.
                src.Port = Convert.ToUInt16(vTextBoxPort.Text);
                src.User = vTextBoxUser.Text;
                src.Password = vTextBoxPass.Text;
                return src;
            }
            set
            {
              VNWURL src = value;
              // A null value falls back to localhost on port 110.
              if (value == null) src = new VNWURL("localhost", 110);
              vTextBoxHost.Text = src.Host;
              vTextBoxUser.Text = src.User;
              vTextBoxPass.Text = src.Password;
              vTextBoxPort.Text = Convert.ToString(src.Port);
            }
        }

        #endregion Public properties

        #region Public methods

        /// <summary>Constructeur</summary>
        public SOAPImportConfigurator()
        {
            // Cet appel est requis par le Concepteur Windows Form.
            InitializeComponent();
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Cliquer sur le bouton pour vérifier la connexion
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vButtonCheck_Click(object sender, System.EventArgs e)
        {
            // vérifier les informations de connexion
            DesignProgress.Traitment TraitmentSav = new DesignProgress.Traitment();
            TraitmentSav.Title = LoadResources.LoadPack.Translate("Connexion au serveur...");
            TraitmentSav.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(checkPOP_TraitmentProc);
            TraitmentSav.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(checkPOP_TraitmentComplete);
            // BeginExecute receives the containing form. The two handlers attached above do the
            // work and report its result.
            TraitmentSav.BeginExecute(FindForm());
        }

        /// <summary>
        /// Traitement terminé, vérifié si pas d'erreur
        /// </summary>
        private void checkPOP_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // A non-null Error is not handled here, and ExceptionHandled is left as it is.
            if (Error == null) MessageBox.Show(LoadResources.LoadPack.Translate("Félicitations, le serveur a répondu favorablement à votre connexion !"), LoadResources.LoadPack.Translate("Test réussi!"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Lancer la connexion POP3
        /// </summary>
        private void checkPOP_TraitmentProc(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            Pop3MailClient src = new Pop3MailClient();
            // Configuration is read when the work runs, not when the button is clicked, so a bad
            // port makes the exception rise inside this handler.
            src.Connect(Source, Configuration);
            // The test only opens and closes a session; no mail is read.
            src.Disconnect(Source);
        }

        #endregion Private methods

        #region Designer

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Owned components are released only on an explicit Dispose, not during finalization.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vTooltip1 = new VegaControl.VTooltip();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.vTextBoxPort = new VegaControl.VTextBox();
            this.vTextBoxPass = new VegaControl.VTextBox();
            this.vTextBoxUser = new VegaControl.VTextBox();
            this.vTextBoxHost = new VegaControl.VTextBox();
            this.vButtonCheck = new VegaControl.VButton();
            this.vLabel4 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.vLabel1 = new VegaControl.VLabel();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vTextBoxPort);
            this.vGroupBox1.Controls.Add(this.vTextBoxPass);
            this.vGroupBox1.Controls.Add(this.vTextBoxUser);
            this.vGroupBox1.Controls.Add(this.vTextBoxHost);
            this.vGroupBox1.Controls.Add(this.vButtonCheck);
            this.vGroupBox1.Controls.Add(this.vLabel4);
            this.vGroupBox1.Controls.Add(this.vLabel2);
            this.vGroupBox1.Controls.Add(this.vLabel1);
            this.vGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(396, 109);
            this.vGroupBox1.TabIndex = 0;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Importation des requêtes";
            this.vTooltip1.SetToolTip(this.vGroupBox1, "");
            // 
            // vTextBoxPort
            // 
            this.vTextBoxPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxPort.ForceColor = false;
            this.vTextBoxPort.Location = new System.Drawing.Point(337, 22);
            this.vTextBoxPort.Name = "vTextBoxPort";
            this.vTextBoxPort.Size = new System.Drawing.Size(51, 20);
            this.vTextBoxPort.TabIndex = 2;
            this.vTooltip1.SetToolTip(this.vTextBoxPort, "");
            // 
            // vTextBoxPass
            // 
            this.vTextBoxPass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxPass.ForceColor = false;
            this.vTextBoxPass.Location = new System.Drawing.Point(179, 75);
            this.vTextBoxPass.Name = "vTextBoxPass";
            this.vTextBoxPass.Size = new System.Drawing.Size(113, 20);
            this.vTextBoxPass.TabIndex = 6;
            this.vTooltip1.SetToolTip(this.vTextBoxPass, "");
            this.vTextBoxPass.UseSystemPasswordChar = true;
            // 
            // vTextBoxUser
            // 
            this.vTextBoxUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxUser.ForceColor = false;
            this.vTextBoxUser.Location = new System.Drawing.Point(179, 49);
            this.vTextBoxUser.Name = "vTextBoxUser";
            this.vTextBoxUser.Size = new System.Drawing.Size(113, 20);
            this.vTextBoxUser.TabIndex = 4;
            this.vTooltip1.SetToolTip(this.vTextBoxUser, "");
            // 
            // vTextBoxHost
            // 
            this.vTextBoxHost.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxHost.ForceColor = false;
            this.vTextBoxHost.Location = new System.Drawing.Point(179, 22);
            this.vTextBoxHost.Name = "vTextBoxHost";
            this.vTextBoxHost.Size = new System.Drawing.Size(152, 20);
            this.vTextBoxHost.TabIndex = 1;
            this.vTooltip1.SetToolTip(this.vTextBoxHost, "");
            // 
            // vButtonCheck
            // 
            this.vButtonCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonCheck.IconSize = 32;
            this.vButtonCheck.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.vButtonCheck.ImageFromIconPack = "regarder";
            this.vButtonCheck.Location = new System.Drawing.Point(298, 50);
            this.vButtonCheck.MultiLineLabel = true;
            this.vButtonCheck.Name = "vButtonCheck";
            this.vButtonCheck.Size = new System.Drawing.Size(90, 45);
            this.vButtonCheck.TabIndex = 7;
            this.vButtonCheck.Text = "&Vérifier";
            this.vButtonCheck.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.vTooltip1.SetToolTip(this.vButtonCheck, "Vérifie que les informations FTP sont cohérentes");
            this.vButtonCheck.UseVisualStyleBackColor = true;
            this.vButtonCheck.Click += new System.EventHandler(this.vButtonCheck_Click);
            // 
            // vLabel4
            // 
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(61, 76);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(112, 17);
            this.vLabel4.TabIndex = 5;
            this.vLabel4.Text = "&Mot de passe :";
            this.vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vTooltip1.SetToolTip(this.vLabel4, "");
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(49, 50);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(124, 17);
            this.vLabel2.TabIndex = 3;
            this.vLabel2.Text = "&Nom d\'utilisateur :";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vTooltip1.SetToolTip(this.vLabel2, "");
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(37, 24);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(136, 15);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "&Adresse du serveur POP3 :";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vTooltip1.SetToolTip(this.vLabel1, "");
            // 
            // SOAPImportConfigurator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vGroupBox1);
            this.Name = "SOAPImportConfigurator";
            this.Size = new System.Drawing.Size(396, 112);
            this.vTooltip1.SetToolTip(this, "");
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
		#endregion
		#endregion Designer
    }
}

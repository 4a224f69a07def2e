/*
 * Lets the user choose how a produced result is delivered: by email, as a file on the server,
 * through an FTP-style URL, or by internal messaging. Only the section for the chosen method is
 * shown. The enum combo box holds the choice. SelectedMethod, URLAddress, UpdateWay and CheckData
 * all cast its SelectedItem to SendWorkMethods and branch on it. SetProtocol turns a stored VNWURL
 * back into a selection plus field values. LoadProfil fills empty recipient fields, one of them
 * through an asynchronous query. CheckData checks only the fields that the selected method needs
 * and flags each failing control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VegaControl;
using VegaControl.Templates;
using VegaControl.Filtres;
using RepMetier.Templates;
using LienSGBDM;
using RepGestionSQL;
using RepGestionBase.Personnalisation;
using AvControl;
using RepGestionBase.Graphismes;
using VegaControl.Fonctions;
using TemplateObjet.API;
using TemplateRecord;
using ObnoTor;
using RepGestionBase.Generique;
using RepGestionBase.Utilitaire;
using RepClient.Clients;
using NetworkLayer.Utilitaires;
using RepGestionBase;
using RepGestionBase.Utilitaire.TacheCron;
using System.Net.Mail;
using DesignProgress;
using Parametre;

namespace ElneVel.LocalControls
{
    public partial class SendWorkControl : VUserControl
    {
        /// <summary>
        /// Write-only property: it sets the caption of the top group box.
        /// </summary>
        public string NomDuChamp { set { vGroupBox1.Text = value; } }

        [Description("Active ou non la saisie du nom de fichier")]
        [Category("Comportement")]
        public bool SaisieFilename
        {
            get { return vTextBoxFileName.Enabled; }
            // Disabling the filename box also disables its label and the explanation text.
            set { vTextBoxFileName.Enabled = value; vLabel1.Enabled = value; vExplainations1.Enabled = value; }
        }
        public string Filename 
        {
            // Slashes and backslashes are removed on both read and write, so "sub/dir\out.csv"
            // becomes "subdirout.csv" and the name carries no folder separators.
            get { return vTextBoxFileName.Text.Replace("/", "").Replace(@"\", ""); }
            set { vTextBoxFileName.Text = value.Replace("/", "").Replace(@"\", ""); ; } 
        }
        public string FilePath {get { return vTextBoxPath.Text; } set { vTextBoxPath.Text = value; } }
        public string EMail { get { return vTextBoxEM.Text; } set { vTextBoxEM.Text = value; } }
        public string Subject { get { return vTextBoxMailSubject.Text; } set { vTextBoxMailSubject.Text = value; } }
        /// <summary>
        /// The recipient list travels as a single string, converted by the IMailDestinataires
        /// control in both directions.
        /// </summary>
        public string Destinataires { get { return iMailDestinataires1.GetDestinatairesList(); } set { iMailDestinataires1.SetDestinatairesList(value); } }
        [Browsable(false), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public VNWURL URLAddress
        {
            get
            {
                // For Email, the SMTP fields are packed into a VNWURL. Protocol is "emails" when
                // Start SSL is checked and "email" otherwise, and the sender address goes into
                // Path. Every other method, including File and IMsg, returns the FTP
                // configurator's URL.
                if ((SendWorkMethods)avComboBoxEnum1.SelectedItem == SendWorkMethods.Email)
                {
                    return new VNWURL()
                    {
                        Host = vTextBoxHost.Text,
                        User = vTextBoxUser.Text,
                        Password = vTextBoxPass.Text,
                        Protocol = vCheckBoxSSL.Checked?"emails":"email",
                        Path = vTextAdressEmetteur.Text
                    };
                }

                return ftpConfigurator1.URL;
            }
            set
            {
                // The setter routes the value by the method selected at the time of the call, so
                // SelectedMethod must be set first. Any protocol other than "emails" clears the
                // SSL box.
                if ((SendWorkMethods)avComboBoxEnum1.SelectedItem == SendWorkMethods.Email)
                {
                    vTextBoxHost.Text = value.Host;
                    vTextBoxUser.Text = value.User;
                    vTextBoxPass.Text = value.Password;
                    if (value.Protocol == "emails")
                        vCheckBoxSSL.Checked = true;
                    else
                        vCheckBoxSSL.Checked = false;
                    vTextAdressEmetteur.Text = value.Path;
                    return;
                }
                
                ftpConfigurator1.URL = value;
            }
        }
        public SendWorkMethods SelectedMethod
        {
            get { return (SendWorkMethods)avComboBoxEnum1.SelectedItem; }
            set { avComboBoxEnum1.SelectedItem = value; }
        }
        /// <summary>
        /// The default of true matches the designer, which starts the compression box disabled.
        /// True locks the box at its current state; false lets the user toggle it.
        /// </summary>
        bool _ForceEtatCompression = true;
        [Category("SendWorkControl")]
        [Description("Force l'état de la compression a son état actuel")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool ForceEtatCompression
        {
            get { return _ForceEtatCompression; }
            set 
            {
                _ForceEtatCompression = value;
                if (_ForceEtatCompression)
                    vCompresser.Enabled = false;
                else
                    vCompresser.Enabled = true;
            }
        }

        [Category("SendWorkControl")]
        [Description("état de la compression ")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool Compression
        {
            // Reads the check state even while the box is disabled, so a forced state is still
            // reported.
            get { return vCompresser.Checked; }
            set
            {
                vCompresser.Checked = value;
            }
        }

        bool _AutoName;
        [Category("SendWorkControl")]
        [Browsable(true)]
        [Description("Détermine si le nom des fichiers est automatique")]
        [DefaultValue(false)]
        public bool AutoName
        {
            get { return _AutoName; }
            set 
            {
                _AutoName = value;
                // In automatic mode, the filename box is locked and shows the translated
                // "Automatique" text. Switching back re-enables the box but leaves that text in
                // it, and CheckData treats that text as a filled name.
                if (value)
                {
                    vTextBoxFileName.Enabled = false;
                    vTextBoxFileName.Text = LoadResources.LoadPack.Translate("Automatique");
                }
                else
                    vTextBoxFileName.Enabled = true;
            }
        }
        public SendWorkControl()
        {
            InitializeComponent();
            // UpdateWay runs right after InitializeComponent so that the visible section and the
            // Height match the combo's starting selection. Recipient setup waits for Load.
            UpdateWay();
            this.Load += SendWorkControl_Load;
        }
        /// <summary>
        /// Replaces the internal-message recipients with the given list, then adds the recipient
        /// tied to NoProfil.
        /// </summary>
        public void SetDestinataireNoList(System.Windows.Forms.Form Parent, string Destinataires, string NoProfil)
        {
            iMailDestinataires1.SetDestinatairesList(Destinataires);
            iMailDestinataires1.AddDestinataireWithNo(NoProfil);
        }
        public void LoadProfil(string NoProfil)
        {
            // In design mode the method returns at once, so the designer never starts a database
            // query.
            if (Parametre.Params.DesignMode)
                return;

            // The query runs only when the recipient address is empty, so an address already set
            // through SetProtocol is kept. Single quotes are doubled to stay inside the SQL
            // literal: O'Brien becomes O''Brien. A null NoProfil is treated as empty.
            if (EMail == "")
            {
                SQLReader Lecteur = new SQLReader(RepGestionSQL.TypeQuery.Query,
                    "SELECT email FROM profil WHERE no_profil = '" + (NoProfil ?? "").Replace("'", "''") + "'");
                // The result arrives later, in EmailFromProfil_DatasReady.
                Lecteur.DatasReady += new SQLReader.DataReadyEventHandler(EmailFromProfil_DatasReady);
                Lecteur.BeginExecute(this.FindForm());
            }
            if (iMailDestinataires1.GetDestinatairesList() == "" && LienSGBDM.SGBDM.Replicateur.CurrentUser != null)
            {
                iMailDestinataires1.SetDestinatairesList(LienSGBDM.SGBDM.Replicateur.CurrentUser.Name);
            }
        }

        void EmailFromProfil_DatasReady(SQLReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
        {
            // Checks again because the field may have been filled between BeginExecute and this
            // callback. A null scalar becomes an empty string through Convert.ToString.
            if (EMail == "")
            {
                EMail = Convert.ToString(SqlDataResult.ScalarResult);
            }
        }
        /// <summary>
        /// Methods is a flag combination. Each set bit keeps that value in the combo, so Email|FTP
        /// leaves two choices. UpdateWay then resyncs the layout with whatever item is selected
        /// after filtering.
        /// </summary>
        public void ConsiderOnly(SendWorkMethods Methods)
        {
            List<object> Source = new List<object>();
            if ((Methods & SendWorkMethods.Email) > 0)
                Source.Add(SendWorkMethods.Email);
            if ((Methods & SendWorkMethods.File) > 0)
                Source.Add(SendWorkMethods.File);
            if ((Methods & SendWorkMethods.FTP) > 0)
                Source.Add(SendWorkMethods.FTP);
            if ((Methods & SendWorkMethods.IMsg) > 0)
                Source.Add(SendWorkMethods.IMsg);
            avComboBoxEnum1.Filter(Source.ToArray());
            UpdateWay();
        }
        private void avComboBoxEnum1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Does nothing while no item is selected, because UpdateWay casts SelectedItem to the
            // enum.
            if (avComboBoxEnum1.SelectedItem != null)
                UpdateWay();
        }
        private void UpdateWay()
        {
            try
            {
                // All four sections and their spacer panels are hidden first, then one section and
                // its spacer are shown. Height adds the top group, that section, the 10-pixel
                // spacer and 2. For File that is 177 + 73 + 10 + 2 = 262; for Email it is 177 +
                // 180 + 10 + 2 = 369. An unmatched value leaves everything hidden and Height
                // unchanged.
                this.SuspendLayout();
                ftpConfigurator1.Visible = false;
                vGroupBoxFile.Visible = false;
                vGroupBoxEmail.Visible = false;
                vGroupBoxIMsg.Visible = false;
                vPanel1.Visible = false;
                vPanel2.Visible = false;
                vPanel3.Visible = false;
                vPanel4.Visible = false;
                switch ((SendWorkMethods)avComboBoxEnum1.SelectedItem)
                {
                    case SendWorkMethods.File:
                        vPanel1.Visible = true;
                        vGroupBoxFile.Visible = true;
                        Height = vGroupBox1.Height + vGroupBoxFile.Height + vPanel1.Height + 2;
                        break;
                    case SendWorkMethods.FTP:
                        vPanel3.Visible = true;
                        ftpConfigurator1.Visible = true;
                        Height = vGroupBox1.Height + ftpConfigurator1.Height + vPanel3.Height + 2;
                        break;
                    case SendWorkMethods.Email:
                        vPanel2.Visible = true;
                        vGroupBoxEmail.Visible = true;
                        Height = vGroupBox1.Height + vGroupBoxEmail.Height + vPanel2.Height + 2;
                        break;
                    case SendWorkMethods.IMsg:
                        vPanel4.Visible = true;
                        vGroupBoxIMsg.Visible = true;
                        Height = vGroupBox1.Height + vGroupBoxIMsg.Height + vPanel4.Height + 2;
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        private bool IsEmailCorrect()
        {
            string[] sp = vTextBoxEM.Text.ToLower().Split(';');
            foreach (string s in sp)
            {
                string Test = s.Trim();
                if (Test != "" && !FormatString.IsMail(Test))
                {
                    new ObnoTor.VCtrlHotSpot(vTextBoxEM, 150994970);
                    return false;
                }
            }
            return true;
        }

        private void vTextBox1_Validated(object sender, EventArgs e)
        {
            // The result is discarded: on leaving the field, the check only flags a bad address.
            IsEmailCorrect();
        }
        public bool CheckData()
        {
            // Every check runs instead of returning early, so each invalid control is flagged in
            // one pass. The filename is required whatever the method.
            bool R = true;
            if (vTextBoxFileName.Text == "")
            {
                new ObnoTor.VCtrlHotSpot(vTextBoxFileName, 150994945);
                R = false;
            }
            switch ((SendWorkMethods)avComboBoxEnum1.SelectedItem)
            {
                case SendWorkMethods.Email:
                    if (vTextBoxEM.Text == "")
                    {
                        new ObnoTor.VCtrlHotSpot(vTextBoxEM, 150994945);
                        R = false;
                    }
                    else if(!IsEmailCorrect())
                        R = false;
                    // The sender address is optional and is checked only when filled in.
                    if (vTextAdressEmetteur.Text != "" && !FormatString.IsMail(vTextAdressEmetteur.Text))
                    {
                        new VCtrlHotSpot(vTextAdressEmetteur, 150994945);
                        R = false;
                    }
                    break;
                case SendWorkMethods.File:
                    if (vTextBoxPath.Text == "")
                    {
                        new ObnoTor.VCtrlHotSpot(vTextBoxPath, 150994945);
                        R = false;
                    }
                    break;
                case SendWorkMethods.FTP:
                    // For FTP, only a non-empty host is required.
                    if (ftpConfigurator1.URL.Host == "")
                    {
                        new ObnoTor.VCtrlHotSpot(ftpConfigurator1, 150994945);
                        R = false;
                    }
                    break;
                case SendWorkMethods.IMsg:
                    if (iMailDestinataires1.GetDestinatairesList() == "")
                    {
                        new ObnoTor.VCtrlHotSpot(iMailDestinataires1, 150994945);
                        R = false;
                    }
                    break;
                default:
                    break;
            }
            return R;
        }
        public void SetText(string Text)
        {
            // Replaces the explanation text that was loaded from resources.
            vExplainations1.Text = Text;
        }

        void SendWorkControl_Load(object sender, EventArgs e)
        {
            if (Parametre.Params.DesignMode)
                return;

            // Runs in Load rather than the constructor because FindForm returns null until the
            // control is placed on a form.
            iMailDestinataires1.Init(this.FindForm(), null, false);
        }
        public void SetProtocol(VNWURL URL, string FileName, string Email, string Sujet, string Destinataires)
        {
            // The FTP-family and imap protocols select FTP. "file" selects File and copies the
            // path. "imsg" selects IMsg with its recipients. "email", "emails" and any unknown
            // protocol fall back to Email with address and subject. The method is selected before
            // URLAddress is assigned so that the setter routes the URL correctly.
            switch (URL.Protocol)
            {
                case "sftp":
                case "ftp":
                case "pftp":
                case "ftps":
                case "pftps":
                case "imap":
                case "imaps":
                    SelectedMethod = SendWorkMethods.FTP;
                    break;
                case "file":
                    SelectedMethod = SendWorkMethods.File;
                    FilePath = URL.Path;
                    break;
                case "imsg":
                    SelectedMethod = SendWorkMethods.IMsg;
                    this.Destinataires = Destinataires;
                    break;
                case "email":
                case "emails":
                default:
                    SelectedMethod = SendWorkMethods.Email;
                    EMail = Email;
                    Subject = Sujet;
                    break;
            }
            URLAddress = URL;
            // An empty FileName keeps the current name, for example the automatic placeholder.
            if (FileName != "")
                Filename = FileName;
        }

        /// <summary>
        /// The host may be written as "server" or "server:port". A non-numeric port makes
        /// Convert.ToInt32 throw, and that is reported as a connection error.
        /// </summary>
        private void vButtonCheck_Click(object sender, EventArgs e)
        {
            bool Erreur = false;
            try
            {
                // "host:587" gives a host and port 587; a value without ':' uses the SmtpClient
                // default port.
                string[] Serveurs = vTextBoxHost.Text.Split(':');
                SmtpClient client;
                if (Serveurs.Length == 1)
                    client = new SmtpClient(Serveurs[0]);
                else
                    client = new SmtpClient(Serveurs[0], Convert.ToInt32(Serveurs[1]));
                client.DeliveryMethod = SmtpDeliveryMethod.Network;
                client.EnableSsl = vCheckBoxSSL.Checked;
                client.Credentials = new System.Net.NetworkCredential(vTextBoxUser.Text, vTextBoxPass.Text);

                MailMessage message = new MailMessage();
                // Each non-empty piece becomes a To address. MailAddress throws on a malformed
                // piece, and with no recipients at all, To[0] throws. Both are caught below.
                foreach (string Adresse in vTextBoxEM.Text.Split(';'))
                    if (Adresse.Trim() != "")
                        message.To.Add(new MailAddress(Adresse.Trim()));
                // The sender is optional: without one, the first recipient sends the test.
                message.From = vTextAdressEmetteur.Text != "" ? new MailAddress(vTextAdressEmetteur.Text) : message.To[0];
                // Sends a real message with no subject or body as the test, so success means the
                // server accepted a delivery, not just a connection.
                client.Send(message);
            }
            catch(Exception  ex)
            {
                // Parse, address and SMTP failures all end here and show the exception text. The
                // flag suppresses the success box.
                Erreur = true;
                MessageBox.Show(FindForm(), ex.Message, LoadResources.LoadPack.StringFormat("Erreur de connection"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if(!Erreur)
            {
                MessageBox.Show(FindForm(), LoadResources.LoadPack.StringFormat("Connexion réalisée sur : {0}", vTextBoxHost.Text),
                    LoadResources.LoadPack.StringFormat("Connection"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}

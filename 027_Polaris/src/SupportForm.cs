/*
 * Shows a support dialog with a screenshot, a read-only block of system details plus the tail of
 * the application log, and a box where the user describes the problem. The constructor fills the
 * screenshot and the system text once. From there the user can print the screenshot in landscape
 * or email it together with both texts. Sending encodes the screenshot as a JPEG into the _Img
 * stream, which stays open until the mail sender raises Finish. sim_Finish then closes the stream,
 * and closes the form only when no error was reported.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using System.Net.NetworkInformation;

using DesignProgress;
using Microsoft.Win32;
using LoadResources;
using VegaControl;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using System.Drawing.Imaging;
using ULOG = logger.ULog;
using LienSGBDM;
using TRANSPORT_LINK = DalvaFen.Constantes.StreamState;

namespace Polaris
{
	//// Classe : Formulaire contenant les images capturées.
	public class SupportForm : ObnoTor.VForm
	{
		// Declaration des objets.
		private VSeparator vSeparator1;
		private VLabel vLabel1;
		private VPictureBox vPictureBox2;
		private VSeparator vSeparator2;
		private VButton vButtonClose;
		private VPanel vPanel1;
		private System.Windows.Forms.PictureBox vShoot;
		private VButton vButtonSendTo;
		private VButton vButtonPrint;
		private VGroupBox vGroupBox1;
		private VGroupBox vGroupBox2;
		private VGroupBox vGroupBox3;
		private VTextBox vTextBoxIS;
		private VTextBox vTextBoxPB;
		
		/// <summary>
		/// JPEG bytes of the screenshot used as the mail attachment. A new stream is created on
		/// each send and closed either when encoding fails or in sim_Finish.
		/// </summary>
		private System.IO.MemoryStream _Img;

		public SupportForm()
		{
            bCanBeScreenshoot = false;
			// Required for Windows Form Designer support
			InitializeComponent();
            // Both steps run during construction, before the form is displayed, so the system text
            // and image are fixed when the dialog opens.
            CollectSystemInformation();

            PublishImage();
		}


        /// <summary>
        /// Lets a caller replace the captured image. Printing and sending always use whatever
        /// vShoot.Image holds at that moment.
        /// </summary>
        public void PublishImage(Image myImage)
        {
            vShoot.Image = myImage;
        }
        public void PublishImage()
        {
            vShoot.Image = Screenshot.GetScreenShot();
        }


        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// vShoot is AutoSize inside the AutoScroll panel vPanel1, so a full-size screenshot can be
        /// scrolled rather than shrunk.
        /// </summary>
        private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupportForm));
			this.vSeparator1 = new VegaControl.VSeparator();
			this.vLabel1 = new VegaControl.VLabel();
			this.vPictureBox2 = new VegaControl.VPictureBox();
			this.vSeparator2 = new VegaControl.VSeparator();
			this.vButtonClose = new VegaControl.VButton();
			this.vButtonSendTo = new VegaControl.VButton();
			this.vButtonPrint = new VegaControl.VButton();
			this.vPanel1 = new VegaControl.VPanel();
			this.vShoot = new System.Windows.Forms.PictureBox();
			this.vGroupBox1 = new VegaControl.VGroupBox();
			this.vGroupBox2 = new VegaControl.VGroupBox();
			this.vTextBoxPB = new VegaControl.VTextBox();
			this.vGroupBox3 = new VegaControl.VGroupBox();
			this.vTextBoxIS = new VegaControl.VTextBox();
			((System.ComponentModel.ISupportInitialize)(this.vPictureBox2)).BeginInit();
			this.vPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.vShoot)).BeginInit();
			this.vGroupBox1.SuspendLayout();
			this.vGroupBox2.SuspendLayout();
			this.vGroupBox3.SuspendLayout();
			this.SuspendLayout();
			// vSeparator1
			this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
			this.vSeparator1.Location = new System.Drawing.Point(8, 56);
			this.vSeparator1.Name = "vSeparator1";
			this.vSeparator1.Size = new System.Drawing.Size(600, 16);
			this.vSeparator1.TabIndex = 1;
			this.vSeparator1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSeparator1, "");
			// vLabel1
			this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(72, 8);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(536, 48);
			this.vLabel1.TabIndex = 0;
			this.vLabel1.Text = resources.GetString("vLabel1.Text");
			this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vLabel1, "");
			// vPictureBox2
			this.vPictureBox2.BackColor = System.Drawing.SystemColors.Control;
			this.vPictureBox2.ImageFromIconPack = "printscreen32";
			this.vPictureBox2.Location = new System.Drawing.Point(16, 8);
			this.vPictureBox2.Name = "vPictureBox2";
			this.vPictureBox2.Size = new System.Drawing.Size(56, 48);
			this.vPictureBox2.TabIndex = 6004;
			this.vPictureBox2.TabStop = false;
			this.vToolTip.SetToolTip(this.vPictureBox2, "");
			// vSeparator2
			this.vSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
			this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
			this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
			this.vSeparator2.Location = new System.Drawing.Point(8, 384);
			this.vSeparator2.Name = "vSeparator2";
			this.vSeparator2.Size = new System.Drawing.Size(600, 16);
			this.vSeparator2.TabIndex = 5;
			this.vSeparator2.TabStop = false;
			this.vToolTip.SetToolTip(this.vSeparator2, "");
			// vButtonClose
			this.vButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButtonClose.IconSize = 32;
			this.vButtonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonClose.ImageFromIconPack = "Fermer";
			this.vButtonClose.Location = new System.Drawing.Point(528, 400);
			this.vButtonClose.MultiLineLabel = true;
			this.vButtonClose.Name = "vButtonClose";
			this.vButtonClose.Size = new System.Drawing.Size(75, 23);
			this.vButtonClose.TabIndex = 8;
			this.vButtonClose.Text = "&Fermer";
			this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
			this.vButtonClose.Click += new System.EventHandler(this.vButtonClose_Click);
			// vButtonSendTo
			this.vButtonSendTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonSendTo.IconSize = 32;
			this.vButtonSendTo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonSendTo.ImageFromIconPack = "sendto";
			this.vButtonSendTo.Location = new System.Drawing.Point(384, 400);
			this.vButtonSendTo.MultiLineLabel = true;
			this.vButtonSendTo.Name = "vButtonSendTo";
			this.vButtonSendTo.Size = new System.Drawing.Size(138, 23);
			this.vButtonSendTo.TabIndex = 7;
			this.vButtonSendTo.Text = "&Envoyer au support";
			this.vToolTip.SetToolTip(this.vButtonSendTo, "Envoi le problème au support technique de votre distributeur par courrier électro" +
                    "nique");
			this.vButtonSendTo.Click += new System.EventHandler(this.vButtonSendTo_Click);
			// vButtonPrint
			this.vButtonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonPrint.IconSize = 32;
			this.vButtonPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonPrint.ImageFromIconPack = "imprimer";
			this.vButtonPrint.Location = new System.Drawing.Point(298, 400);
			this.vButtonPrint.MultiLineLabel = true;
			this.vButtonPrint.Name = "vButtonPrint";
			this.vButtonPrint.Size = new System.Drawing.Size(80, 23);
			this.vButtonPrint.TabIndex = 6;
			this.vButtonPrint.Text = "&Imprimer";
			this.vToolTip.SetToolTip(this.vButtonPrint, "Imprime le rapport de ce problème");
			this.vButtonPrint.Click += new System.EventHandler(this.vButtonPrint_Click);
			// vPanel1
			this.vPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vPanel1.AutoScroll = true;
			this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
			this.vPanel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.vPanel1.Controls.Add(this.vShoot);
			this.vPanel1.Location = new System.Drawing.Point(8, 16);
			this.vPanel1.Name = "vPanel1";
			this.vPanel1.Size = new System.Drawing.Size(304, 288);
			this.vPanel1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.vPanel1, "");
			// vShoot
			this.vShoot.Location = new System.Drawing.Point(8, 8);
			this.vShoot.Name = "vShoot";
			this.vShoot.Size = new System.Drawing.Size(112, 50);
			this.vShoot.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.vShoot.TabIndex = 0;
			this.vShoot.TabStop = false;
			this.vToolTip.SetToolTip(this.vShoot, "Copie de votre écran. Vérifiez bien que vous n\'avez pas de données compromettant" +
                    "e avant de nous envoyer le formulaire");
			// vGroupBox1
			this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox1.Controls.Add(this.vPanel1);
			this.vGroupBox1.Location = new System.Drawing.Point(8, 72);
			this.vGroupBox1.Name = "vGroupBox1";
			this.vGroupBox1.Size = new System.Drawing.Size(320, 312);
			this.vGroupBox1.TabIndex = 2;
			this.vGroupBox1.TabStop = false;
			this.vGroupBox1.Text = "Copie d\'écran";
			this.vToolTip.SetToolTip(this.vGroupBox1, "");
			// vGroupBox2
			this.vGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox2.Controls.Add(this.vTextBoxPB);
			this.vGroupBox2.Location = new System.Drawing.Point(336, 232);
			this.vGroupBox2.Name = "vGroupBox2";
			this.vGroupBox2.Size = new System.Drawing.Size(272, 152);
			this.vGroupBox2.TabIndex = 4;
			this.vGroupBox2.TabStop = false;
			this.vGroupBox2.Text = "Votre problème ?";
			this.vToolTip.SetToolTip(this.vGroupBox2, "");
			// vTextBoxPB
			this.vTextBoxPB.AcceptsReturn = true;
			this.vTextBoxPB.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxPB.ForceColor = false;
			this.vTextBoxPB.Location = new System.Drawing.Point(8, 16);
			this.vTextBoxPB.MaxLength = 100000;
			this.vTextBoxPB.Multiline = true;
			this.vTextBoxPB.Name = "vTextBoxPB";
			this.vTextBoxPB.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.vTextBoxPB.Size = new System.Drawing.Size(256, 128);
			this.vTextBoxPB.TabIndex = 0;
			this.vToolTip.SetToolTip(this.vTextBoxPB, "Renseignez votre problème ou posez votre question ici.");
			// vGroupBox3
			this.vGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox3.Controls.Add(this.vTextBoxIS);
			this.vGroupBox3.Location = new System.Drawing.Point(336, 72);
			this.vGroupBox3.Name = "vGroupBox3";
			this.vGroupBox3.Size = new System.Drawing.Size(272, 152);
			this.vGroupBox3.TabIndex = 3;
			this.vGroupBox3.TabStop = false;
			this.vGroupBox3.Text = "Informations systèmes";
			this.vToolTip.SetToolTip(this.vGroupBox3, "");
			// vTextBoxIS
			this.vTextBoxIS.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxIS.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.vTextBoxIS.ForceColor = false;
			this.vTextBoxIS.Location = new System.Drawing.Point(8, 16);
			this.vTextBoxIS.MaxLength = 100000;
			this.vTextBoxIS.Multiline = true;
			this.vTextBoxIS.Name = "vTextBoxIS";
			this.vTextBoxIS.ReadOnly = true;
			this.vTextBoxIS.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.vTextBoxIS.Size = new System.Drawing.Size(256, 128);
			this.vTextBoxIS.TabIndex = 0;
			this.vToolTip.SetToolTip(this.vTextBoxIS, "Ici sont collectées des informations sur votre système afin de nous permettre de mieux comprendre votre problème.");
			// SupportForm
			this.AcceptButton = this.vButtonSendTo;
			this.CancelButton = this.vButtonClose;
			this.ClientSize = new System.Drawing.Size(616, 435);
			this.Controls.Add(this.vGroupBox2);
			this.Controls.Add(this.vGroupBox1);
			this.Controls.Add(this.vButtonPrint);
			this.Controls.Add(this.vButtonSendTo);
			this.Controls.Add(this.vButtonClose);
			this.Controls.Add(this.vSeparator2);
			this.Controls.Add(this.vSeparator1);
			this.Controls.Add(this.vPictureBox2);
			this.Controls.Add(this.vLabel1);
			this.Controls.Add(this.vGroupBox3);
			this.Name = "SupportForm";
			this.Text = "Fenêtre de Support technique";
			this.vToolTip.SetToolTip(this, "");
			((System.ComponentModel.ISupportInitialize)(this.vPictureBox2)).EndInit();
			this.vPanel1.ResumeLayout(false);
			this.vPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.vShoot)).EndInit();
			this.vGroupBox1.ResumeLayout(false);
			this.vGroupBox2.ResumeLayout(false);
			this.vGroupBox2.PerformLayout();
			this.vGroupBox3.ResumeLayout(false);
			this.vGroupBox3.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		//// Fermer le formulaire.
		private void vButtonClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

        //// Imprimer le formulaire.
        private void vButtonPrint_Click(object sender, System.EventArgs e)
        {
            // The print dialog and the document share one PrinterSettings object, so the printer
            // chosen in the dialog is the one pdoc prints to.
            PrintDialog pd = new PrintDialog();
            PrintDocument pdoc = new PrintDocument();
            PrinterSettings ps = new PrinterSettings();
            PageSettings pgs = new System.Drawing.Printing.PageSettings();
            pgs.Landscape = true;
            pdoc.DefaultPageSettings = pgs;
            pdoc.PrinterSettings = ps;
            // The handler never sets HasMorePages, so the printout is always a single page.
            pdoc.PrintPage += new PrintPageEventHandler(this.myPrinting_PrintPage);
            pd.PrinterSettings = ps;

            pd.AllowPrintToFile = true; //Enable print to file check box
            pd.AllowSelection = false; //Disable page range radio button and from-to fields
            pd.AllowSomePages = false;
            pd.ShowNetwork = true;

            //Dialog box with default Print button activated
            if (pd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                pdoc.Print();
            }
        }

        //// Collecte et affichage des informations systèmes.
        public void CollectSystemInformation()
		{
            StringBuilder sb = new StringBuilder();
            try
            {
                TemplateObjet.SystemInformations si = TemplateObjet.SystemInformations.Collect();
                System.GC.Collect();

                sb.Append("---- ");
                sb.Append(LoadPack.Translate("Environnement"));
                sb.AppendLine(" ----");
                sb.AppendLine(LoadPack.StringFormat("Version OS : {0}", si.OSVersion.ToString()));
                sb.AppendLine(LoadPack.StringFormat("Version Framework : {0}", si.FrameworkVersion.ToString()));
                sb.AppendLine(LoadPack.StringFormat("Nom Netbios de la machine : {0}", si.sMachineName));
                sb.AppendLine(LoadPack.StringFormat("Démarée depuis : {0}h {1}m {2}s", si.tsDuration.Hours, si.tsDuration.Minutes, si.tsDuration.Seconds));
                sb.AppendLine();
                sb.Append("---- ");
                sb.Append(LoadPack.Translate("Mémoire"));
                sb.AppendLine(" ----");
                sb.AppendLine(LoadPack.StringFormat("Mémoire physique disponible : {0} Mégas.", si.PhysicalMemory.ToString()));
                sb.AppendLine(LoadPack.StringFormat("Mémoire swap occupée : {0:F2} %.", si.lSwapUsedMemory));
                // Divides by 1,000,000 rather than 1,048,576, so 52,480,000 bytes is reported as
                // 52.
                sb.AppendLine(LoadPack.StringFormat("Mémoire occupée : {0} Mégas.", (si.lAllocatedPolarisMemory / 1000000).ToString()));
                sb.AppendLine();
                sb.Append("---- ");
                sb.Append(LoadPack.Translate("Disques"));
                sb.AppendLine(" ----");
                sb.AppendLine(LoadPack.StringFormat("Place disponible sur le disque système : {0} Mégas.", si.SystemDiskSpace));
                sb.AppendLine(LoadPack.StringFormat("Place disponible sur le disque de l'application : {0} Mégas.", si.AppDiskSpace));
                sb.AppendLine();
                sb.Append("---- ");
                sb.Append(LoadPack.Translate("Extrait du journal"));
                sb.AppendLine(" ----");
                // The log is opened relative to the current working directory and named after the
                // product. If opening fails, the outer catch swallows the error and the text box
                // shows only the sections already appended.
                StreamReader sr = new StreamReader("./" + LoadPack.ProductName + ".log");
                try
                {
                    // Lit la totalité des lignes
                    long i = 0;
                    // First pass only counts the lines, because a StreamReader cannot be read
                    // backwards to find the last 100.
                    while (!sr.EndOfStream)
                    {
                        sr.ReadLine();
                        i++;
                    }
                    sr.Close();

                    // Relit, mais en ne prenant que les 100 dernières
                    sr = new StreamReader("./" + LoadPack.ProductName + ".log");
                    // Skips i-100 lines so that only the last 100 are copied. With 250 lines it
                    // skips 150; with 100 lines or fewer the condition is false at once and every
                    // line is copied.
                    for(long j = 0; j < i-100; j++)
                    {
                        sr.ReadLine();
                    }
                    while(!sr.EndOfStream)
                    {
                        sb.AppendLine(sr.ReadLine());
                    }
                }
                catch (Exception ex)
                {
                    // Log read errors are written into the report itself instead of being raised,
                    // so the system details above them are kept.
                    sb.AppendLine(LoadPack.Translate("Erreur avec le journal disque : ") + ex.Message);
                }
                finally
                {
                    sr.Close();
                }
            }
            catch { }
            this.vTextBoxIS.Text = sb.ToString();
		}
			
        //// Envoyer le compte-rendu au support.
        private void vButtonSendTo_Click(object sender, System.EventArgs e)
		{
            // Nothing is built or sent unless the user answers Yes.
            if (MessageBox.Show(
                    this,
                    LoadPack.StringFormat("Vous êtes sur le point d'envoyer un rapport de problème à {0}. ", LoadPack.PublisherName) +
                    LoadPack.Translate("Avec ce rapport seront transmis la copie d'écran présentée ainsi que le relevé des informations systèmes. ") +
                    LoadPack.Translate("Souhaitez-vous continuer ?"),
                    LoadPack.Translate("Attention!"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                try
                {
                    MailMessage email = new MailMessage();

                    email.Attachments.Clear();
                    try
                    {
                        // If vShoot.Image is null or encoding fails, the catch closes and clears
                        // the stream, and the mail is still sent without an attachment.
                        _Img = new System.IO.MemoryStream();
                        vShoot.Image.Save(_Img, ImageFormat.Jpeg);

                        // Rewinds the stream after Save left the position at the end, so the
                        // attachment reads the whole image.
                        _Img.Seek(0, SeekOrigin.Begin);
                        email.Attachments.Add(new System.Net.Mail.Attachment(_Img, "Copie d'écran.jpg"));
                    }
                    catch { if (_Img != null) _Img.Close(); _Img = null; }
                    email.BodyEncoding = Encoding.UTF8;
                    email.Subject = String.Format("Rapport de problème {0}", this.ProductName.ToUpper());
                    email.To.Add(LoadPack.SupportEmail);

                    email.Body = "";

                    email.Body += "--- Client ---\r\n";
                    // LinkState is tested as a bit flag. Licence, user and token details are read
                    // only while the connection-opened bit is set.
                    if ((LienSGBDM.SGBDM.Replicateur.LinkState & TRANSPORT_LINK.CONNECTION_OPENED) > 0)
                    {
                        email.Body += String.Format("Licence ID : {0}\r\n", LienSGBDM.SGBDM.Replicateur.CurrentLicence.LicenceID);
                        email.Body += String.Format("Nom du client : {1} / {0}\r\n", LienSGBDM.SGBDM.Replicateur.CurrentLicence.Name, LienSGBDM.SGBDM.Replicateur.CurrentUser.Name);
                        email.Body += String.Format("Jeton utilisé : {0} sur le NUR {1}\r\n", LienSGBDM.SGBDM.Replicateur.CurrentUser.ProfilToken.ToString(), LienSGBDM.SGBDM.Replicateur.CurrentService.NUR);
                    }
                    else
                        email.Body += String.Format("Licence ID : n/a");

                    email.Body += "\r\n--- Problème ---\r\n";
                    email.Body += this.vTextBoxPB.Text;
                    email.Body += "\r\n--- Relevé d'informations systèmes ---\r\n";
                    email.Body += this.vTextBoxIS.Text;

                    string sEmail = "";
                    try
                    {
                        // If the current user or its email cannot be read, the sender address
                        // stays an empty string and sending continues.
                        sEmail = LienSGBDM.SGBDM.Replicateur.CurrentUser.Email;
                    }
                    catch { }

                    // The outcome is reported through the Finish event rather than by this call,
                    // so cleanup is done in sim_Finish.
                    SendInternetMail sim = new SendInternetMail(
                        "mail.support.example",
                        sEmail);

                    sim.Finish += new DesignProgress.Traitment.TraitmentCompleteEventHandler(sim_Finish);

                    sim.Send(this, email);
                }
                catch (Exception ex)
                {
                    // Failures before or during Send are only logged, and the form stays open.
                    logger.ULog.AppLog.Error(ex);
                }
            }
		}

		/// <summary>
		/// A failed send leaves the form open so the user can retry. The stream is closed in both
		/// cases, since _Img is recreated on each send.
		/// </summary>
		void sim_Finish(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if (Error == null) Close();
            if (_Img != null)
                _Img.Close();
		}

          // Boucle d'impression sur une page
        private void myPrinting_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Stretches the image to the page margin rectangle, so its aspect ratio is not
            // preserved.
            e.Graphics.DrawImage(vShoot.Image, e.MarginBounds);
        }
    }
}

/*
 * Shows one log entry in a dialog. The Line setter fills the labels, tab pages and exception list,
 * and builds a plain-text report that it keeps in _ErrorTxt. Clipboard copy (menu or Ctrl+C) and
 * the support mail both reuse that report, so it is empty until Line has been set. Detailled and
 * the toggle button switch the form between a fixed compact height and a fixed expanded height
 * through UpdateShow. Sending to support hides the form, takes a screenshot, mails the report
 * asynchronously, and cancels the send if the form closes first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using logger;
using RepGestionBase;
using LoadResources;
using LienSGBDM;
using System.Text;
using System.Net.Mail;
using System.Drawing.Imaging;
using System.IO;
using System.Data.SqlClient;
using RepClient;
using IOLicence;
using TemplateObjet.API;
using Listes;

namespace Polaris
{
    public partial class ErrorWindow : ObnoTor.VForm
    {
		/// <summary>
		/// Write-only property: each assignment rebuilds the visible content and the report from
		/// the given entry.
		/// </summary>
		public logger.LogLine Line
		{
			set
			{
                // Layout stays suspended while many controls change, and the finally block always
                // resumes it. The empty catch swallows any failure, so a partly filled window
                // still shows and _ErrorTxt keeps its previous value.
                this.SuspendLayout();
                try
                {
                    StringBuilder lStrBld = new StringBuilder(1500);

                    string lErrNo = value.ErrorNo;
                    RepException lRepE = null;
                    // Scans the exceptions from first to end and stops at the first RepException
                    // whose RepError is set. Only that case switches the window to the replication
                    // layout.
                    foreach(Exception lEx in value.GetExceptionsFirstToEnd())
                    {
                        if (lEx is RepException && ((RepException)lEx).RepError != null)
                        {
                            lRepE = (RepException)lEx;
                            break;
                        }
                    }

                    // Replication layout: the cause and repair tabs are removed and the formatted
                    // replication message goes into the detail text box.
                    if (lRepE != null)
                    {
                        vLabel1.Text = LoadPack.Translate("Erreur sur le service de réplication :");
                        vTabControl1.TabPages.Remove(vTabPage1);
                        vTabControl1.TabPages.Remove(vTabPage2);

                        // TextBox.Lines needs an array, so splitting on '\n' turns the formatted
                        // message into one line per entry. GetFormated is called with an empty
                        // argument here and with two spaces for the report below.
                        vTextBox1.Lines = (LoadPack.Translate("Erreur survenue sur le service de réplication : ") + "\n" + lRepE.GetFormated("")).Split('\n');
                        vLabel2.Text = lRepE.Message;

                        lStrBld.AppendLine("--- Error ---");
                        lStrBld.AppendLine(vLabel1.Text);
                        lStrBld.AppendLine();
                        lStrBld.AppendLine("--- Description ---");
                        lStrBld.AppendLine(vLabel2.Text);
                        lStrBld.AppendLine();
                        lStrBld.AppendLine("--- Rep Msg ---");
                        lStrBld.AppendLine(lRepE.GetFormated("  "));
                        lStrBld.AppendLine();
                    }
                    else
                    {
                        // Every other entry drops the replication detail tab.
                        vTabControl1.TabPages.Remove(vTabPage4);

                        // Cause and solution come from the FENBEZO_Exception's UError. A tab is
                        // removed when its text is empty or just "*"; without such an exception,
                        // both tabs are removed.
                        if (value.PertinentException is FENBEZO_Exception)
                        {
                            vLabel3.Text = ((FENBEZO_Exception)value.PertinentException).UError.Cause;
                            vLabel4.Text = ((FENBEZO_Exception)value.PertinentException).UError.Solution;

                            if (vLabel3.Text == "" || vLabel3.Text == "*")
                                vTabControl1.TabPages.Remove(vTabPage1);

                            if (vLabel4.Text == "" || vLabel4.Text == "*")
                                vTabControl1.TabPages.Remove(vTabPage2);
                        }
                        else
                        {
                            vTabControl1.TabPages.Remove(vTabPage1);
                            vTabControl1.TabPages.Remove(vTabPage2);
                        }


                        // A null or empty ErrorNo falls back to the generic label text.
                        if (lErrNo != null && lErrNo != "")
                        {
                            vLabel1.Text = LoadPack.StringFormat("Entrée n°{0}", lErrNo);
                        }
                        else
                        {
                            vLabel1.Text = LoadPack.Translate("Entrée générique");
                        }

                        vLabel2.Text = value.Message;

                        lStrBld.AppendLine("--- Error ---");
                        lStrBld.AppendLine(vLabel1.Text);
                        lStrBld.AppendLine();
                        lStrBld.AppendLine("--- Description ---");
                        lStrBld.AppendLine(vLabel2.Text);
                        lStrBld.AppendLine();
                    }
                    // The designer icon-pack name is cleared before Image is assigned according to
                    // the level.
                    vPictureBoxErr.ImageFromIconPack = "";

                    // Level picks both the icon and the window title. Any level not listed here
                    // gets the error icon and a title built from the product name.
                    switch (value.Level)
                    {
                        case LogLevel.CRITICAL:
                            vPictureBoxErr.Image = LoadPack.Images("IconCritical", 48);
                            this.Text = LoadPack.Translate("Erreur critique !");
                            break;
                        case LogLevel.DEBUG:
                            vPictureBoxErr.Image = LoadPack.Images("IconDebug", 48);
                            this.Text = LoadPack.Translate("Message de débogage...");
                            break;
                        case LogLevel.INFO:
                            vPictureBoxErr.Image = LoadPack.Images("IconNotice", 48);
                            this.Text = LoadPack.Translate("Notification !");
                            break;
                        case LogLevel.WARNING:
                            vPictureBoxErr.Image = LoadPack.Images("IconWarning", 48);
                            this.Text = LoadPack.Translate("Attention !");
                            break;
                        default:
                            vPictureBoxErr.Image = LoadPack.Images("IconError", 48);
                            this.Text = LoadPack.StringFormat("{0} a rencontré une erreur...", LoadPack.ProductName);
                            break;
                    }

                    // From here on the report sections are the same for both layouts and are
                    // appended after the error and description blocks.
                    lStrBld.AppendLine("--- Type ---");
                    lStrBld.AppendLine(value.Level.ToString());
                    lStrBld.AppendLine();

                    lStrBld.AppendLine("--- Software Version ---");
                    lStrBld.Append(LoadPack.ProductName);
                    lStrBld.Append(" ");
                    lStrBld.Append(LoadPack.ProductVersionToString());
                    lStrBld.AppendLine();
                    lStrBld.AppendLine();

                    lStrBld.AppendLine("--- OS Version ---");
                    lStrBld.Append("OS : ");
                    lStrBld.AppendLine(TemplateObjet.API.VersionOs.NameOs(Environment.OSVersion));

                    lStrBld.Append("Runtime version : ");
                    lStrBld.AppendLine(Environment.Version.ToString());

                    lStrBld.Append("#CPU : ");
                    lStrBld.AppendLine(Environment.ProcessorCount.ToString());

                    lStrBld.Append("RAM utilisée : ");
                    // WorkingSet is in bytes, and two integer divisions by 1024 give whole
                    // megabytes. For example, 157,286,400 bytes gives 150.
                    lStrBld.AppendLine((Environment.WorkingSet / 1024 / 1024).ToString() + "mo");

                    lStrBld.AppendLine();


                    lStrBld.AppendLine("--- Exceptions cascade ---");

                    // Walks the exceptions in the reverse of the search order above. Each one adds
                    // a list row and a report block. A missing TargetSite shows as an empty cell,
                    // and null Source, TargetSite or StackTrace are left out of the report.
                    foreach (Exception lExcep in value.GetExceptionsEndToFirst())
                    {
                        string lInfoException = "";
                        if (lExcep.TargetSite != null)
                            lInfoException = lExcep.TargetSite.ToString();

                        bListView1.Items.Add(new BListViewItem(new BListViewModule(lExcep.Message),
                                                                    new BListViewModule(lExcep.Source),
                                                                    new BListViewModule(lInfoException),
                                                                    new BListViewModule(lExcep.StackTrace)));

                        lStrBld.AppendLine("----");
                        lStrBld.AppendLine(lExcep.Message);
                        lStrBld.AppendLine();
                        if (lExcep.Source != null)
                        {
                            lStrBld.Append("Source : ");
                            lStrBld.Append(lExcep.Source);
                            lStrBld.Append(" - ");
                        }
                        if (lExcep.TargetSite != null)
                            lStrBld.AppendLine(lExcep.TargetSite.ToString());
                        if (lExcep.StackTrace != null)
                        {
                            lStrBld.AppendLine("-- Stack : ");
                            lStrBld.AppendLine(lExcep.StackTrace);
                        }
                        lStrBld.AppendLine();
                    }

                    lStrBld.AppendLine();
                    lStrBld.AppendLine("--- End ---");

                    // The report is stored only when the whole build succeeded.
                    _ErrorTxt = lStrBld.ToString();
                }
                catch { }
                finally
                {
                    this.ResumeLayout();
                    // Forces a repaint so the new label text and the rest of the form are redrawn
                    // after the resumed layout.
                    vLabel2.Invalidate(true);
                    this.Invalidate(true);
                }
            }
		}

		/// <summary>
		/// Backing field for Detailled. The toggle button flips it directly and then calls
		/// UpdateShow, which has the same effect as the property setter.
		/// </summary>
		private bool _Detailled;
		public bool Detailled
		{
			get
			{
				return _Detailled;
			}
			set
			{
				_Detailled = value;
				UpdateShow();
			}
		}
        /// <summary>
        /// Report text produced by the Line setter. The copy actions and SendToSupport read it.
        /// </summary>
        private string _ErrorTxt = "";

        /// <summary>
        /// Calling UpdateShow here applies the compact height limits before the form is first
        /// shown.
        /// </summary>
        public ErrorWindow()
        {
            InitializeComponent();
			UpdateShow();
            this.Shown += new EventHandler(ErrorWindow_Shown);
            this.Closed += new EventHandler(ErrorWindow_Closed);
        }

        public override DialogResult ShowDialog()
        {
            Refresh();
            return base.ShowDialog();
        }

        /// <summary>
        /// Non-null only while a mail send is pending; the completion handler sets it back to null.
        /// </summary>
        System.Net.Mail.SmtpClient _SMTPCli = null;
        void ErrorWindow_Closed(object sender, EventArgs e)
        {
            // Cancelling a pending send makes the completion handler see Cancelled, so no message
            // box appears after the form is closed.
            if (_SMTPCli != null)
                _SMTPCli.SendAsyncCancel();
        }

		void ErrorWindow_Shown(object sender, EventArgs e)
		{
			// Runs the resize logic once the form is visible, so the label wrap widths match the
			// real panel and form sizes.
			vPanel1_Resize(this, EventArgs.Empty);
            Refresh();
		}

		private void vButtonTemplate1_Click(object sender, EventArgs e)
		{
			Kill();
		}

		private void vButton1_Click(object sender, EventArgs e)
		{
			_Detailled = !_Detailled;
			UpdateShow();
		}

		/// <summary>
		/// Fixes the height by making the minimum and maximum equal: 345 when detailed, 164
		/// otherwise. The width can still vary from 500 to 10000.
		/// </summary>
		private void UpdateShow()
		{
			int lHeight;
			if(_Detailled)
			{
				lHeight = 345;
				vButton1.Text = LoadPack.Translate("Simple");
				vSeparator2.Visible = true;
			}
			else
			{
				lHeight = 164;
				vButton1.Text = LoadPack.Translate("Détails");
				vSeparator2.Visible = false;
			}

			this.MinimumSize = new Size(500, lHeight);
			this.MaximumSize = new Size(10000, lHeight);
		}
		/// <summary>
		/// Sets the widths at which the labels wrap, while a height of 10000 leaves them
		/// effectively unbounded vertically. vLabel2 stays 40 px narrower than the panel, for
		/// example 400 for a 440-wide panel; vLabel3 and vLabel4 stay 80 px narrower than the form.
		/// </summary>
		void vPanel1_Resize(object sender, EventArgs e)
		{
            vLabel2.MaximumSize = new System.Drawing.Size(vPanel1.Width - 40, 10000);
            vLabel3.MaximumSize = new System.Drawing.Size(Width - 80, 10000);
            vLabel4.MaximumSize = vLabel3.MaximumSize;
		}

        private void vButtonCopy_Click(object sender, EventArgs e)
        {
            // Opens the action menu anchored at the button's top-left corner.
            vContextMenu1.Show(vButtonCopy, new Point(0,0));
        }

        /// <summary>
        /// Builds and sends the support mail. The action button and progress indicator stay in
        /// their busy state until _SMTPCli_SendCompleted restores them.
        /// </summary>
        void SendToSupport()
        {
            vButtonCopy.Enabled = false;
            vPanelWaiter1.ShowProgress = true;
            Image lScreenShot = null;
            // The form is hidden so the screenshot does not include it, and DoEvents lets the hide
            // be processed first. The finally block shows the form again even if the capture
            // throws.
            Hide();
            try
            {
                Application.DoEvents();
                lScreenShot = Screenshot.GetScreenShot();
            }
            finally
            {
                Show();
            }

            // The sender's display name is the licence name when a licence is loaded, otherwise a
            // fixed "unidentified client" text.
            MailAddress lFrom = new MailAddress("support@vendor-support.example", "Client non identifié");
            if (SGBDM.Replicateur.CurrentLicence != null)
                lFrom = new MailAddress("support@vendor-support.example", SGBDM.Replicateur.CurrentLicence.Name);

            MailMessage lMail = new MailMessage(lFrom, new MailAddress("support@vendor-support.example", "Support Polaris"));

            lMail.SubjectEncoding = Encoding.UTF8;
            lMail.BodyEncoding = Encoding.UTF8;
            StringBuilder lStrB = new StringBuilder();

            lMail.Subject = "Rapport de problèmes";

            lStrB.AppendLine("Bonjour,");
            lStrB.AppendLine();
            lStrB.AppendLine("Veuillez trouver ci-joint mon rapport de problème :");
            lStrB.AppendLine();

            lStrB.AppendLine("--- Identification client ---");
            IOLicence.IOLicence lLin = SGBDM.Replicateur.CurrentLicence;
            RepClient.RepMessaging.RepServerInfos lService = SGBDM.Replicateur.CurrentService;
            // With a licence, the subject is replaced by one carrying the licence ID and name. The
            // NUR line reads "Inconnu" when no service information is available.
            if (lLin != null)
            {
                lMail.Subject = string.Format("PBM [{0}] {1}", lLin.LicenceID, lLin.Name);

                lStrB.Append("Licence ID : ");
                lStrB.AppendLine(lLin.LicenceID);
                lStrB.Append("Licence accordée à : ");
                lStrB.AppendLine(lLin.Name);

                lStrB.Append("NUR: ");
                if (lService != null)
                    lStrB.AppendLine(SGBDM.Replicateur.CurrentService.NUR.ToString());
                else
                    lStrB.AppendLine("Inconnu");
            }
            else
            {
                lStrB.AppendLine("Client inconnu");
            }

            lStrB.AppendLine();

            lStrB.AppendLine(_ErrorTxt);
            
            lMail.Body = lStrB.ToString();

            // The screenshot is encoded as JPEG into memory. The stream is rewound to position 0
            // so the attachment reads it from the start.
            if (lScreenShot != null)
            {
                MemoryStream lIm = new MemoryStream();
                lScreenShot.Save(lIm, ImageFormat.Jpeg);
                lIm.Seek(0, SeekOrigin.Begin);

                lMail.Attachments.Add(new System.Net.Mail.Attachment(lIm, "Copie d'écran.jpg", "image/jpeg"));
            }


            // SendAsync returns at once and passes the client as the user token; the result
            // arrives in _SMTPCli_SendCompleted.
            _SMTPCli = new SmtpClient("mail.vendor-relay.example");
            _SMTPCli.DeliveryMethod = SmtpDeliveryMethod.Network;
            _SMTPCli.SendCompleted += new SendCompletedEventHandler(_SMTPCli_SendCompleted);
            _SMTPCli.SendAsync(lMail, _SMTPCli);
        }

        /// <summary>
        /// Restores the idle state in all cases. A message box appears only when the send was not
        /// cancelled: a success notice, or the error message.
        /// </summary>
        void _SMTPCli_SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            _SMTPCli = null;
            vButtonCopy.Enabled = true;
            vPanelWaiter1.ShowProgress = false;
            if (!e.Cancelled)
            {
                if (e.Error == null)
                {
                    MessageBox.Show(LoadPack.StringFormat("Le rapport à bien été envoyé à votre distributeur. Vous pouvez l'appeler ou lui envoyer un mail d'explication à {0} pour lui détailler le problème en détail.", LoadPack.SupportEmail),
                                LoadPack.Translate("Envoi terminé !"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(LoadPack.StringFormat("Une erreur s'est produite lors de la tentative d'envoi du rapport : {0}", e.Error.Message),
                                LoadPack.Translate("Impossible d'envoyer le rapport !"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+C copies the report and is consumed even when the report is empty. F12 triggers
            // the screenshot menu action. Every other key goes to the base handling.
            if (keyData == (Keys.Control | Keys.C))
            {
                if (_ErrorTxt != null && _ErrorTxt != "")
                {
                    Clipboard.SetText(_ErrorTxt.ToString());
                }
                return true;
            }
            else if (keyData == Keys.F12)
            {
                vMenuItemScreenCopy_Click(vMenuItemScreenCopy, EventArgs.Empty); 
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }


        private void vMenuItemErrSend_Click(object sender, EventArgs e)
        {
            SendToSupport();
        }

        private void vMenuItemErrCopy_Click(object sender, EventArgs e)
        {
            // An empty or null report leaves the clipboard untouched.
            if (_ErrorTxt != null && _ErrorTxt != "")
            {
                Clipboard.SetText(_ErrorTxt.ToString());
            }
        }

        private void vMenuItemScreenCopy_Click(object sender, EventArgs e)
        {
            // Lets pending UI messages run before opening the Screenshot window.
            Application.DoEvents();
            new Screenshot().Show();
        }


		#region Visual Studio Automatique

		/// <summary>
		/// Disposes the designer component container, then the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Designer layout. All four tab pages are added here, and the Line setter removes the ones
		/// an entry does not use.
		/// </summary>
		private void InitializeComponent()
		{
            this.vButtonTemplate1 = new VegaControl.Templates.VButtonTemplate();
            this.vPictureBoxErr = new VegaControl.VPictureBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.vPanel1 = new VegaControl.VPanel();
            this.vSeparator2 = new VegaControl.VSeparator();
            this.vButton1 = new VegaControl.VButton();
            this.vTabControl1 = new VegaControl.VTabControl();
            this.vTabPage1 = new VegaControl.VTabPage();
            this.vLabel3 = new VegaControl.VLabel();
            this.vTabPage2 = new VegaControl.VTabPage();
            this.vLabel4 = new VegaControl.VLabel();
            this.vTabPage3 = new VegaControl.VTabPage();
            this.bListView1 = new Listes.BListView();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.bColumnHeader2 = new Listes.BColumnHeader();
            this.bColumnHeader3 = new Listes.BColumnHeader();
            this.bColumnHeader4 = new Listes.BColumnHeader();
            this.vTabPage4 = new VegaControl.VTabPage();
            this.vTextBox1 = new VegaControl.VTextBox();
            this.vButtonCopy = new VegaControl.VButton();
            this.vPanelWaiter1 = new DesignProgress.VPanelWaiter();
            this.vContextMenu1 = new VegaControl.VContextMenu();
            this.vMenuItemErrCopy = new VegaControl.VMenuItem();
            this.vMenuItemErrSend = new VegaControl.VMenuItem();
            this.vMenuItemScreenCopy = new VegaControl.VMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBoxErr)).BeginInit();
            this.vPanel1.SuspendLayout();
            this.vTabControl1.SuspendLayout();
            this.vTabPage1.SuspendLayout();
            this.vTabPage2.SuspendLayout();
            this.vTabPage3.SuspendLayout();
            this.vTabPage4.SuspendLayout();
            this.SuspendLayout();
            // 
            // vButtonTemplate1
            // 
            this.vButtonTemplate1.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Close;
            this.vButtonTemplate1.Location = new System.Drawing.Point(440, 303);
            this.vButtonTemplate1.Name = "vButtonTemplate1";
            this.vButtonTemplate1.TabIndex = 6;
            this.vToolTip.SetToolTip(this.vButtonTemplate1, "Ferme la fenêtre");
            this.vButtonTemplate1.UseVisualStyleBackColor = true;
            this.vButtonTemplate1.Click += new System.EventHandler(this.vButtonTemplate1_Click);
            // 
            // vPictureBoxErr
            // 
            this.vPictureBoxErr.BackColor = System.Drawing.SystemColors.Control;
            this.vPictureBoxErr.ImageFromIconPack = "IconError48";
            this.vPictureBoxErr.Location = new System.Drawing.Point(4, 4);
            this.vPictureBoxErr.Name = "vPictureBoxErr";
            this.vPictureBoxErr.Size = new System.Drawing.Size(68, 67);
            this.vPictureBoxErr.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.vPictureBoxErr.TabIndex = 2;
            this.vPictureBoxErr.TabStop = false;
            this.vToolTip.SetToolTip(this.vPictureBoxErr, "");
            // 
            // vLabel1
            // 
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ColorFix = true;
            this.vLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.vLabel1.Location = new System.Drawing.Point(16, 308);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(219, 17);
            this.vLabel1.TabIndex = 4;
            this.vLabel1.Text = "vLabel1";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vLabel2
            // 
            this.vLabel2.AutoSize = true;
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(3, 3);
            this.vLabel2.MaximumSize = new System.Drawing.Size(336, 0);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(45, 13);
            this.vLabel2.TabIndex = 0;
            this.vLabel2.Text = "vLabel2";
            this.vToolTip.SetToolTip(this.vLabel2, "");
            // 
            // vPanel1
            // 
            this.vPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vPanel1.AutoScroll = true;
            this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel1.Controls.Add(this.vLabel2);
            this.vPanel1.Location = new System.Drawing.Point(71, 6);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(440, 65);
            this.vPanel1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vPanel1, "");
            this.vPanel1.Resize += new System.EventHandler(this.vPanel1_Resize);
            // 
            // vSeparator2
            // 
            this.vSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator2.Location = new System.Drawing.Point(12, 77);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new System.Drawing.Size(503, 8);
            this.vSeparator2.TabIndex = 1;
            this.vSeparator2.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vButton1
            // 
            this.vButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButton1.IconSize = 32;
            this.vButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButton1.ImageFromIconPack = "downmenu";
            this.vButton1.Location = new System.Drawing.Point(359, 303);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new System.Drawing.Size(75, 23);
            this.vButton1.TabIndex = 5;
            this.vButton1.Text = "&Détails";
            this.vToolTip.SetToolTip(this.vButton1, "");
            this.vButton1.UseVisualStyleBackColor = true;
            this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
            // 
            // vTabControl1
            // 
            this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControl1.Controls.Add(this.vTabPage1);
            this.vTabControl1.Controls.Add(this.vTabPage2);
            this.vTabControl1.Controls.Add(this.vTabPage3);
            this.vTabControl1.Controls.Add(this.vTabPage4);
            this.vTabControl1.Location = new System.Drawing.Point(12, 91);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(503, 206);
            this.vTabControl1.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vTabControl1, "");
            // 
            // vTabPage1
            // 
            this.vTabPage1.AutoScroll = true;
            this.vTabPage1.Controls.Add(this.vLabel3);
            this.vTabPage1.Location = new System.Drawing.Point(4, 22);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Size = new System.Drawing.Size(495, 180);
            this.vTabPage1.TabIndex = 2;
            this.vTabPage1.Text = "Causes connues";
            this.vToolTip.SetToolTip(this.vTabPage1, "");
            // 
            // vLabel3
            // 
            this.vLabel3.AutoSize = true;
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(8, 8);
            this.vLabel3.MaximumSize = new System.Drawing.Size(360, 0);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(38, 13);
            this.vLabel3.TabIndex = 0;
            this.vLabel3.Text = "label1";
            this.vToolTip.SetToolTip(this.vLabel3, "");
            // 
            // vTabPage2
            // 
            this.vTabPage2.AutoScroll = true;
            this.vTabPage2.Controls.Add(this.vLabel4);
            this.vTabPage2.Location = new System.Drawing.Point(4, 22);
            this.vTabPage2.Name = "vTabPage2";
            this.vTabPage2.Size = new System.Drawing.Size(495, 180);
            this.vTabPage2.TabIndex = 3;
            this.vTabPage2.Text = "Réparer";
            this.vToolTip.SetToolTip(this.vTabPage2, "");
            // 
            // vLabel4
            // 
            this.vLabel4.AutoSize = true;
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(8, 8);
            this.vLabel4.MaximumSize = new System.Drawing.Size(360, 0);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(38, 13);
            this.vLabel4.TabIndex = 0;
            this.vLabel4.Text = "label2";
            this.vToolTip.SetToolTip(this.vLabel4, "");
            // 
            // vTabPage3
            // 
            this.vTabPage3.Controls.Add(this.bListView1);
            this.vTabPage3.Location = new System.Drawing.Point(4, 22);
            this.vTabPage3.Name = "vTabPage3";
            this.vTabPage3.Size = new System.Drawing.Size(495, 180);
            this.vTabPage3.TabIndex = 4;
            this.vTabPage3.Text = "Tracé de l\'erreur";
            this.vToolTip.SetToolTip(this.vTabPage3, "");
            // 
            // bListView1
            // 
            this.bListView1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bListView1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListView1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListView1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListView1.ColorGrille = System.Drawing.Color.LightGray;
            this.bListView1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.bListView1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListView1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.bListView1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListView1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1,
            this.bColumnHeader2,
            this.bColumnHeader3,
            this.bColumnHeader4});
            this.bListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bListView1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListView1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListView1.Location = new System.Drawing.Point(0, 0);
            this.bListView1.Metro = false;
            this.bListView1.Name = "bListView1";
            this.bListView1.Size = new System.Drawing.Size(495, 180);
            this.bListView1.TabIndex = 0;
            this.bListView1.TailleHeader = 20;
            this.bListView1.Tailleligne = 18;
            this.bListView1.TailleSupHeader = 20;
            this.bListView1.Text = "bListView1";
            this.vToolTip.SetToolTip(this.bListView1, "");
            this.bListView1.TreeColumn = null;
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.bListView1;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Text = "Erreur";
            this.bColumnHeader1.Width = 200;
            // 
            // bColumnHeader2
            // 
            this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader2.IconPackImg = null;
            this.bColumnHeader2.ListView = this.bListView1;
            this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.Text = "Source";
            this.bColumnHeader2.Width = 100;
            // 
            // bColumnHeader3
            // 
            this.bColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader3.IconPackImg = null;
            this.bColumnHeader3.ListView = this.bListView1;
            this.bColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.Text = "Méthode";
            this.bColumnHeader3.Width = 0;
            // 
            // bColumnHeader4
            // 
            this.bColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader4.IconPackImg = null;
            this.bColumnHeader4.ListView = this.bListView1;
            this.bColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.Text = "Etat des appels";
            this.bColumnHeader4.Width = 100;
            // 
            // vTabPage4
            // 
            this.vTabPage4.AutoScroll = true;
            this.vTabPage4.Controls.Add(this.vTextBox1);
            this.vTabPage4.Location = new System.Drawing.Point(4, 22);
            this.vTabPage4.Name = "vTabPage4";
            this.vTabPage4.Size = new System.Drawing.Size(495, 180);
            this.vTabPage4.TabIndex = 5;
            this.vTabPage4.Text = "Détail de l\'erreur";
            this.vToolTip.SetToolTip(this.vTabPage4, "");
            // 
            // vTextBox1
            // 
            this.vTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vTextBox1.ForceColor = false;
            this.vTextBox1.Location = new System.Drawing.Point(0, 0);
            this.vTextBox1.Multiline = true;
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.ReadOnly = true;
            this.vTextBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.vTextBox1.Size = new System.Drawing.Size(495, 180);
            this.vTextBox1.SupportTransparency = false;
            this.vTextBox1.TabIndex = 0;
            this.vTextBox1.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBox1, "");
            // 
            // vButtonCopy
            // 
            this.vButtonCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonCopy.IconSize = 32;
            this.vButtonCopy.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonCopy.ImageFromIconPack = "sendto";
            this.vButtonCopy.Location = new System.Drawing.Point(272, 303);
            this.vButtonCopy.MultiLineLabel = true;
            this.vButtonCopy.Name = "vButtonCopy";
            this.vButtonCopy.Size = new System.Drawing.Size(81, 23);
            this.vButtonCopy.TabIndex = 7;
            this.vButtonCopy.Text = "&Action";
            this.vToolTip.SetToolTip(this.vButtonCopy, "Déclenche une action en relation avec l\'erreur");
            this.vButtonCopy.UseVisualStyleBackColor = true;
            this.vButtonCopy.Click += new System.EventHandler(this.vButtonCopy_Click);
            // 
            // vPanelWaiter1
            // 
            this.vPanelWaiter1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vPanelWaiter1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelWaiter1.Location = new System.Drawing.Point(241, 303);
            this.vPanelWaiter1.Name = "vPanelWaiter1";
            this.vPanelWaiter1.ShowProgress = false;
            this.vPanelWaiter1.Size = new System.Drawing.Size(25, 23);
            this.vPanelWaiter1.TabIndex = 8;
            this.vPanelWaiter1.Title = "";
            this.vToolTip.SetToolTip(this.vPanelWaiter1, "");
            // 
            // vContextMenu1
            // 
            this.vContextMenu1.ColorBar = System.Drawing.SystemColors.Highlight;
            this.vContextMenu1.IconMenu = ((System.Windows.Forms.ImageList)(null));
            this.vContextMenu1.MenuItems.AddRange(new VegaControl.VMenuItem[] {
            this.vMenuItemErrCopy,
            this.vMenuItemErrSend,
            this.vMenuItemScreenCopy});
            // 
            // vMenuItemErrCopy
            // 
            this.vMenuItemErrCopy.Image = null;
            this.vMenuItemErrCopy.ImageFromIconPack = null;
            this.vMenuItemErrCopy.Index = 0;
            this.vMenuItemErrCopy.OwnerDraw = true;
            this.vMenuItemErrCopy.Text = "Copier l\'erreur dans le presse-papier...";
            this.vMenuItemErrCopy.Click += new System.EventHandler(this.vMenuItemErrCopy_Click);
            // 
            // vMenuItemErrSend
            // 
            this.vMenuItemErrSend.Image = null;
            this.vMenuItemErrSend.ImageFromIconPack = null;
            this.vMenuItemErrSend.Index = 1;
            this.vMenuItemErrSend.OwnerDraw = true;
            this.vMenuItemErrSend.Text = "Envoyer l\'erreur à votre distributeur...";
            this.vMenuItemErrSend.Click += new System.EventHandler(this.vMenuItemErrSend_Click);
            // 
            // vMenuItemScreenCopy
            // 
            this.vMenuItemScreenCopy.Image = null;
            this.vMenuItemScreenCopy.ImageFromIconPack = null;
            this.vMenuItemScreenCopy.Index = 2;
            this.vMenuItemScreenCopy.OwnerDraw = true;
            this.vMenuItemScreenCopy.Text = "Prendre une copie d\'écran...";
            this.vMenuItemScreenCopy.Click += new System.EventHandler(this.vMenuItemScreenCopy_Click);
            // 
            // ErrorWindow
            // 
            this.AcceptButton = this.vButtonTemplate1;
            this.AuthorizePlugin = false;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vButtonTemplate1;
            this.ClientSize = new System.Drawing.Size(522, 334);
            this.Controls.Add(this.vPanelWaiter1);
            this.Controls.Add(this.vButtonCopy);
            this.Controls.Add(this.vTabControl1);
            this.Controls.Add(this.vButton1);
            this.Controls.Add(this.vSeparator2);
            this.Controls.Add(this.vPanel1);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vPictureBoxErr);
            this.Controls.Add(this.vButtonTemplate1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 39);
            this.Name = "ErrorWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Fenêtre d\'Erreur";
            this.vToolTip.SetToolTip(this, "");
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBoxErr)).EndInit();
            this.vPanel1.ResumeLayout(false);
            this.vPanel1.PerformLayout();
            this.vTabControl1.ResumeLayout(false);
            this.vTabPage1.ResumeLayout(false);
            this.vTabPage1.PerformLayout();
            this.vTabPage2.ResumeLayout(false);
            this.vTabPage2.PerformLayout();
            this.vTabPage3.ResumeLayout(false);
            this.vTabPage4.ResumeLayout(false);
            this.vTabPage4.PerformLayout();
            this.ResumeLayout(false);

		}

		#region Designer VisualStudio

		private VegaControl.Templates.VButtonTemplate vButtonTemplate1;
		private VegaControl.VPictureBox vPictureBoxErr;
		private VegaControl.VLabel vLabel1;
		private VegaControl.VLabel vLabel2;
		private VegaControl.VPanel vPanel1;
		private VegaControl.VSeparator vSeparator2;
		private VegaControl.VButton vButton1;
        /// <summary>
        /// Tab pages: 1 holds the cause label, 2 the repair label, 3 the exception list, 4 the
        /// replication detail text box.
        /// </summary>
        private VegaControl.VTabControl vTabControl1;
        private VegaControl.VTabPage vTabPage1;
        private VegaControl.VTabPage vTabPage2;
        private VegaControl.VTabPage vTabPage3;
        private VegaControl.VTabPage vTabPage4;
        private Listes.BListView bListView1;
        private Listes.BColumnHeader bColumnHeader1;
        private Listes.BColumnHeader bColumnHeader2;
        private Listes.BColumnHeader bColumnHeader3;
        private VegaControl.VLabel vLabel3;
        private VegaControl.VLabel vLabel4;
        private Listes.BColumnHeader bColumnHeader4;
        private VegaControl.VTextBox vTextBox1;
        private VegaControl.VButton vButtonCopy;
        private DesignProgress.VPanelWaiter vPanelWaiter1;
        private VegaControl.VContextMenu vContextMenu1;
        private VegaControl.VMenuItem vMenuItemErrCopy;
        private VegaControl.VMenuItem vMenuItemErrSend;
        private VegaControl.VMenuItem vMenuItemScreenCopy;


		#endregion


        #endregion
    }
}

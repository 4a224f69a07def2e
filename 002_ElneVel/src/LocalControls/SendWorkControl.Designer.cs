namespace ElneVel.LocalControls
{
    partial class SendWorkControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendWorkControl));
            this.vGroupBoxFile = new VegaControl.VGroupBox();
            this.vLabel3 = new VegaControl.VLabel();
            this.vTextBoxPath = new VegaControl.VTextBox();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.vCompresser = new VegaControl.VCheckBox();
            this.avComboBoxEnum1 = new VegaControl.AvComboBoxEnum();
            this.vLabel2 = new VegaControl.VLabel();
            this.vTextBoxFileName = new VegaControl.VTextBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.vExplainations1 = new VegaControl.Templates.VExplainations();
            this.vGroupBoxEmail = new VegaControl.VGroupBox();
            this.vTextAdressEmetteur = new VegaControl.VTextBox();
            this.vLabel7 = new VegaControl.VLabel();
            this.vCheckBoxSSL = new VegaControl.VCheckBox();
            this.vTextBoxPass = new VegaControl.VTextBox();
            this.vTextBoxUser = new VegaControl.VTextBox();
            this.vTextBoxHost = new VegaControl.VTextBox();
            this.vLabel4 = new VegaControl.VLabel();
            this.vLabel5 = new VegaControl.VLabel();
            this.vLabel6 = new VegaControl.VLabel();
            this.vTextBoxMailSubject = new VegaControl.VTextBox();
            this.vLabelMailSubject = new VegaControl.VLabel();
            this.vTextBoxEM = new VegaControl.VTextBox();
            this.vLabelMailAddr = new VegaControl.VLabel();
            this.vPanel1 = new VegaControl.VPanel();
            this.vPanel2 = new VegaControl.VPanel();
            this.vPanel3 = new VegaControl.VPanel();
            this.vPanel4 = new VegaControl.VPanel();
            this.vGroupBoxIMsg = new VegaControl.VGroupBox();
            this.iMailDestinataires1 = new AvControl.IMailDestinataires();
            this.ftpConfigurator1 = new AvControl.FTPConfigurator();
            this.vButtonCheck = new VegaControl.VButton();
            this.vGroupBoxFile.SuspendLayout();
            this.vGroupBox1.SuspendLayout();
            this.vGroupBoxEmail.SuspendLayout();
            this.vGroupBoxIMsg.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupBoxFile
            // 
            this.vGroupBoxFile.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxFile.Controls.Add(this.vLabel3);
            this.vGroupBoxFile.Controls.Add(this.vTextBoxPath);
            this.vGroupBoxFile.Dock = System.Windows.Forms.DockStyle.Top;
            this.vGroupBoxFile.Location = new System.Drawing.Point(0, 537);
            this.vGroupBoxFile.Name = "vGroupBoxFile";
            this.vGroupBoxFile.Size = new System.Drawing.Size(398, 73);
            this.vGroupBoxFile.TabIndex = 6;
            this.vGroupBoxFile.TabStop = false;
            this.vGroupBoxFile.Text = "Sauvegarde en local sur le serveur";
            // 
            // vLabel3
            // 
            this.vLabel3.AutoSize = true;
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(15, 24);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(48, 13);
            this.vLabel3.TabIndex = 0;
            this.vLabel3.Text = "C&hemin :";
            // 
            // vTextBoxPath
            // 
            this.vTextBoxPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxPath.ForceColor = false;
            this.vTextBoxPath.Location = new System.Drawing.Point(18, 41);
            this.vTextBoxPath.Name = "vTextBoxPath";
            this.vTextBoxPath.Size = new System.Drawing.Size(361, 20);
            this.vTextBoxPath.SupportTransparency = false;
            this.vTextBoxPath.TabIndex = 1;
            this.vTextBoxPath.TextInterieur = "";
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vCompresser);
            this.vGroupBox1.Controls.Add(this.avComboBoxEnum1);
            this.vGroupBox1.Controls.Add(this.vLabel2);
            this.vGroupBox1.Controls.Add(this.vTextBoxFileName);
            this.vGroupBox1.Controls.Add(this.vLabel1);
            this.vGroupBox1.Controls.Add(this.vExplainations1);
            this.vGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(398, 177);
            this.vGroupBox1.TabIndex = 0;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Envoi ou stockage du résultat";
            // 
            // vCompresser
            // 
            this.vCompresser.AutoSize = true;
            this.vCompresser.BackColor = System.Drawing.SystemColors.Control;
            this.vCompresser.Enabled = false;
            this.vCompresser.ImageFromIconPack = null;
            this.vCompresser.Location = new System.Drawing.Point(163, 154);
            this.vCompresser.Name = "vCompresser";
            this.vCompresser.Size = new System.Drawing.Size(139, 17);
            this.vCompresser.TabIndex = 5;
            this.vCompresser.Text = "&Compresser les fichiers  ";
            this.vCompresser.UseVisualStyleBackColor = true;
            // 
            // avComboBoxEnum1
            // 
            this.avComboBoxEnum1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnum1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnum1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnum1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnum1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnum1.DropDownWidth = 258;
            this.avComboBoxEnum1.Enumeration = "RepGestionBase.Utilitaire.TacheCron.SendWorkMethods, RepGestionBase";
            this.avComboBoxEnum1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.FormattingEnabled = true;
            this.avComboBoxEnum1.Location = new System.Drawing.Point(163, 127);
            this.avComboBoxEnum1.Name = "avComboBoxEnum1";
            this.avComboBoxEnum1.Size = new System.Drawing.Size(229, 21);
            this.avComboBoxEnum1.TabIndex = 4;
            this.avComboBoxEnum1.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnum1_SelectedIndexChanged);
            // 
            // vLabel2
            // 
            this.vLabel2.AutoSize = true;
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(15, 130);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(132, 13);
            this.vLabel2.TabIndex = 3;
            this.vLabel2.Text = "Méthode de sau&vegarde : ";
            // 
            // vTextBoxFileName
            // 
            this.vTextBoxFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxFileName.ForceColor = false;
            this.vTextBoxFileName.Location = new System.Drawing.Point(102, 26);
            this.vTextBoxFileName.Name = "vTextBoxFileName";
            this.vTextBoxFileName.Size = new System.Drawing.Size(290, 20);
            this.vTextBoxFileName.SupportTransparency = false;
            this.vTextBoxFileName.TabIndex = 1;
            this.vTextBoxFileName.TextInterieur = "";
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(15, 29);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(81, 13);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Nom d&u fichier :";
            // 
            // vExplainations1
            // 
            this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations1.Image = null;
            this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations1.Location = new System.Drawing.Point(18, 49);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(374, 75);
            this.vExplainations1.TabIndex = 2;
            this.vExplainations1.Text = resources.GetString("vExplainations1.Text");
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vGroupBoxEmail
            // 
            this.vGroupBoxEmail.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxEmail.Controls.Add(this.vButtonCheck);
            this.vGroupBoxEmail.Controls.Add(this.vTextAdressEmetteur);
            this.vGroupBoxEmail.Controls.Add(this.vLabel7);
            this.vGroupBoxEmail.Controls.Add(this.vCheckBoxSSL);
            this.vGroupBoxEmail.Controls.Add(this.vTextBoxPass);
            this.vGroupBoxEmail.Controls.Add(this.vTextBoxUser);
            this.vGroupBoxEmail.Controls.Add(this.vTextBoxHost);
            this.vGroupBoxEmail.Controls.Add(this.vLabel4);
            this.vGroupBoxEmail.Controls.Add(this.vLabel5);
            this.vGroupBoxEmail.Controls.Add(this.vLabel6);
            this.vGroupBoxEmail.Controls.Add(this.vTextBoxMailSubject);
            this.vGroupBoxEmail.Controls.Add(this.vLabelMailSubject);
            this.vGroupBoxEmail.Controls.Add(this.vTextBoxEM);
            this.vGroupBoxEmail.Controls.Add(this.vLabelMailAddr);
            this.vGroupBoxEmail.Dock = System.Windows.Forms.DockStyle.Top;
            this.vGroupBoxEmail.Location = new System.Drawing.Point(0, 187);
            this.vGroupBoxEmail.Name = "vGroupBoxEmail";
            this.vGroupBoxEmail.Size = new System.Drawing.Size(398, 180);
            this.vGroupBoxEmail.TabIndex = 2;
            this.vGroupBoxEmail.TabStop = false;
            this.vGroupBoxEmail.Text = "Adresse email d'envoi";
            // 
            // vTextAdressEmetteur
            // 
            this.vTextAdressEmetteur.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextAdressEmetteur.ForceColor = false;
            this.vTextAdressEmetteur.Location = new System.Drawing.Point(123, 152);
            this.vTextAdressEmetteur.Name = "vTextAdressEmetteur";
            this.vTextAdressEmetteur.Size = new System.Drawing.Size(265, 20);
            this.vTextAdressEmetteur.SupportTransparency = false;
            this.vTextAdressEmetteur.TabIndex = 22;
            this.vTextAdressEmetteur.TextInterieur = "";
            // 
            // vLabel7
            // 
            this.vLabel7.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel7.Location = new System.Drawing.Point(6, 152);
            this.vLabel7.Name = "vLabel7";
            this.vLabel7.Size = new System.Drawing.Size(111, 20);
            this.vLabel7.TabIndex = 21;
            this.vLabel7.Text = "Adresse émetteur";
            this.vLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // vCheckBoxSSL
            // 
            this.vCheckBoxSSL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBoxSSL.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxSSL.ImageFromIconPack = null;
            this.vCheckBoxSSL.Location = new System.Drawing.Point(260, 127);
            this.vCheckBoxSSL.Name = "vCheckBoxSSL";
            this.vCheckBoxSSL.Size = new System.Drawing.Size(128, 19);
            this.vCheckBoxSSL.TabIndex = 19;
            this.vCheckBoxSSL.Text = "Start SSL";
            this.vCheckBoxSSL.UseVisualStyleBackColor = true;
            // 
            // vTextBoxPass
            // 
            this.vTextBoxPass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxPass.ForceColor = false;
            this.vTextBoxPass.Location = new System.Drawing.Point(123, 126);
            this.vTextBoxPass.Name = "vTextBoxPass";
            this.vTextBoxPass.Size = new System.Drawing.Size(130, 20);
            this.vTextBoxPass.SupportTransparency = false;
            this.vTextBoxPass.TabIndex = 18;
            this.vTextBoxPass.TextInterieur = "";
            this.vTextBoxPass.UseSystemPasswordChar = true;
            // 
            // vTextBoxUser
            // 
            this.vTextBoxUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxUser.ForceColor = false;
            this.vTextBoxUser.Location = new System.Drawing.Point(123, 98);
            this.vTextBoxUser.Name = "vTextBoxUser";
            this.vTextBoxUser.Size = new System.Drawing.Size(130, 20);
            this.vTextBoxUser.SupportTransparency = false;
            this.vTextBoxUser.TabIndex = 16;
            this.vTextBoxUser.TextInterieur = "";
            // 
            // vTextBoxHost
            // 
            this.vTextBoxHost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxHost.ForceColor = false;
            this.vTextBoxHost.Location = new System.Drawing.Point(123, 72);
            this.vTextBoxHost.Name = "vTextBoxHost";
            this.vTextBoxHost.Size = new System.Drawing.Size(264, 20);
            this.vTextBoxHost.SupportTransparency = false;
            this.vTextBoxHost.TabIndex = 14;
            this.vTextBoxHost.TextInterieur = "";
            // 
            // vLabel4
            // 
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(24, 127);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(93, 17);
            this.vLabel4.TabIndex = 17;
            this.vLabel4.Text = "&Mot de passe";
            this.vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(12, 97);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(105, 20);
            this.vLabel5.TabIndex = 15;
            this.vLabel5.Text = "&Nom d'utilisateur";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // vLabel6
            // 
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel6.Location = new System.Drawing.Point(3, 71);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(114, 20);
            this.vLabel6.TabIndex = 13;
            this.vLabel6.Text = "&Adresse de serveur";
            this.vLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // vTextBoxMailSubject
            // 
            this.vTextBoxMailSubject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxMailSubject.ForceColor = false;
            this.vTextBoxMailSubject.Location = new System.Drawing.Point(123, 46);
            this.vTextBoxMailSubject.Name = "vTextBoxMailSubject";
            this.vTextBoxMailSubject.Size = new System.Drawing.Size(265, 20);
            this.vTextBoxMailSubject.SupportTransparency = false;
            this.vTextBoxMailSubject.TabIndex = 3;
            this.vTextBoxMailSubject.TextInterieur = "";
            // 
            // vLabelMailSubject
            // 
            this.vLabelMailSubject.AutoSize = true;
            this.vLabelMailSubject.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMailSubject.Location = new System.Drawing.Point(23, 49);
            this.vLabelMailSubject.Name = "vLabelMailSubject";
            this.vLabelMailSubject.Size = new System.Drawing.Size(94, 13);
            this.vLabelMailSubject.TabIndex = 2;
            this.vLabelMailSubject.Text = " Sujet du message";
            this.vLabelMailSubject.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // vTextBoxEM
            // 
            this.vTextBoxEM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxEM.ForceColor = false;
            this.vTextBoxEM.Location = new System.Drawing.Point(123, 19);
            this.vTextBoxEM.Name = "vTextBoxEM";
            this.vTextBoxEM.Size = new System.Drawing.Size(265, 20);
            this.vTextBoxEM.SupportTransparency = false;
            this.vTextBoxEM.TabIndex = 1;
            this.vTextBoxEM.TextInterieur = "";
            this.vTextBoxEM.Validated += new System.EventHandler(this.vTextBox1_Validated);
            // 
            // vLabelMailAddr
            // 
            this.vLabelMailAddr.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMailAddr.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMailAddr.Location = new System.Drawing.Point(3, 22);
            this.vLabelMailAddr.Name = "vLabelMailAddr";
            this.vLabelMailAddr.Size = new System.Drawing.Size(114, 17);
            this.vLabelMailAddr.TabIndex = 0;
            this.vLabelMailAddr.Text = "&Adresse destinataire";
            this.vLabelMailAddr.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // vPanel1
            // 
            this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel1.Location = new System.Drawing.Point(0, 527);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(398, 10);
            this.vPanel1.TabIndex = 7;
            // 
            // vPanel2
            // 
            this.vPanel2.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel2.Location = new System.Drawing.Point(0, 177);
            this.vPanel2.Name = "vPanel2";
            this.vPanel2.Size = new System.Drawing.Size(398, 10);
            this.vPanel2.TabIndex = 1;
            // 
            // vPanel3
            // 
            this.vPanel3.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel3.Location = new System.Drawing.Point(0, 367);
            this.vPanel3.Name = "vPanel3";
            this.vPanel3.Size = new System.Drawing.Size(398, 10);
            this.vPanel3.TabIndex = 3;
            // 
            // vPanel4
            // 
            this.vPanel4.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel4.Location = new System.Drawing.Point(0, 610);
            this.vPanel4.Name = "vPanel4";
            this.vPanel4.Size = new System.Drawing.Size(398, 10);
            this.vPanel4.TabIndex = 8;
            // 
            // vGroupBoxIMsg
            // 
            this.vGroupBoxIMsg.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxIMsg.Controls.Add(this.iMailDestinataires1);
            this.vGroupBoxIMsg.Dock = System.Windows.Forms.DockStyle.Top;
            this.vGroupBoxIMsg.Location = new System.Drawing.Point(0, 620);
            this.vGroupBoxIMsg.Name = "vGroupBoxIMsg";
            this.vGroupBoxIMsg.Size = new System.Drawing.Size(398, 127);
            this.vGroupBoxIMsg.TabIndex = 9;
            this.vGroupBoxIMsg.TabStop = false;
            this.vGroupBoxIMsg.Text = "Envoi par messagerie interne";
            // 
            // iMailDestinataires1
            // 
            this.iMailDestinataires1.BackColor = System.Drawing.SystemColors.Control;
            this.iMailDestinataires1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.iMailDestinataires1.Location = new System.Drawing.Point(3, 16);
            this.iMailDestinataires1.MinimumSize = new System.Drawing.Size(392, 108);
            this.iMailDestinataires1.Name = "iMailDestinataires1";
            this.iMailDestinataires1.Size = new System.Drawing.Size(392, 108);
            this.iMailDestinataires1.TabIndex = 0;
            // 
            // ftpConfigurator1
            // 
            this.ftpConfigurator1.BackColor = System.Drawing.SystemColors.Control;
            this.ftpConfigurator1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ftpConfigurator1.Location = new System.Drawing.Point(0, 377);
            this.ftpConfigurator1.Name = "ftpConfigurator1";
            this.ftpConfigurator1.Size = new System.Drawing.Size(398, 150);
            this.ftpConfigurator1.TabIndex = 5;
            // 
            // vButtonCheck
            // 
            this.vButtonCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonCheck.IconSize = 32;
            this.vButtonCheck.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonCheck.ImageFromIconPack = "regarder16";
            this.vButtonCheck.Location = new System.Drawing.Point(260, 98);
            this.vButtonCheck.MultiLineLabel = true;
            this.vButtonCheck.Name = "vButtonCheck";
            this.vButtonCheck.Size = new System.Drawing.Size(128, 20);
            this.vButtonCheck.TabIndex = 23;
            this.vButtonCheck.Text = "&Vérifier";
            this.vButtonCheck.UseVisualStyleBackColor = true;
            this.vButtonCheck.Click += new System.EventHandler(this.vButtonCheck_Click);
            // 
            // SendWorkControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vGroupBoxIMsg);
            this.Controls.Add(this.vPanel4);
            this.Controls.Add(this.vGroupBoxFile);
            this.Controls.Add(this.vPanel1);
            this.Controls.Add(this.ftpConfigurator1);
            this.Controls.Add(this.vPanel3);
            this.Controls.Add(this.vGroupBoxEmail);
            this.Controls.Add(this.vPanel2);
            this.Controls.Add(this.vGroupBox1);
            this.MinimumSize = new System.Drawing.Size(398, 339);
            this.Name = "SendWorkControl";
            this.Size = new System.Drawing.Size(398, 649);
            this.vGroupBoxFile.ResumeLayout(false);
            this.vGroupBoxFile.PerformLayout();
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.vGroupBoxEmail.ResumeLayout(false);
            this.vGroupBoxEmail.PerformLayout();
            this.vGroupBoxIMsg.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private AvControl.FTPConfigurator ftpConfigurator1;
        private VegaControl.VGroupBox vGroupBoxFile;
        private VegaControl.VLabel vLabel3;
        private VegaControl.VTextBox vTextBoxPath;
        private VegaControl.VGroupBox vGroupBox1;
        private VegaControl.AvComboBoxEnum avComboBoxEnum1;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VTextBox vTextBoxFileName;
        private VegaControl.VLabel vLabel1;
        private VegaControl.Templates.VExplainations vExplainations1;
        private VegaControl.VGroupBox vGroupBoxEmail;
        private VegaControl.VLabel vLabelMailAddr;
        private VegaControl.VTextBox vTextBoxEM;
        private VegaControl.VPanel vPanel1;
        private VegaControl.VPanel vPanel2;
        private VegaControl.VPanel vPanel3;
        private VegaControl.VPanel vPanel4;
        private VegaControl.VGroupBox vGroupBoxIMsg;
        private VegaControl.VCheckBox vCompresser;
        private AvControl.IMailDestinataires iMailDestinataires1;
        private VegaControl.VTextBox vTextBoxMailSubject;
        private VegaControl.VLabel vLabelMailSubject;
        private VegaControl.VTextBox vTextAdressEmetteur;
        private VegaControl.VLabel vLabel7;
        private VegaControl.VCheckBox vCheckBoxSSL;
        private VegaControl.VTextBox vTextBoxPass;
        private VegaControl.VTextBox vTextBoxUser;
        private VegaControl.VTextBox vTextBoxHost;
        private VegaControl.VLabel vLabel4;
        private VegaControl.VLabel vLabel5;
        private VegaControl.VLabel vLabel6;
        private VegaControl.VButton vButtonCheck;
    }
}

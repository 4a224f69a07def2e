/*
 * Asks the user what to do with an unknown certificate presented by the replication service: the
 * caller passes the certificate to the constructor, shows the dialog, then reads DialogResult and
 * Choice. Each radio button maps to one Choice value from 1 to 3. The session-only option starts
 * disabled and the refuse option starts checked, so an untouched dialog reports 3. The view button
 * opens the system certificate viewer on the stored certificate.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using VegaControl;
using VegaControl.Templates;

namespace Polaris.GestionConnexions
{
    public class CertificatValidation : ObnoTor.VForm
    {
        /// <summary>
        /// Le certificat soumis à l'acceptation de l'utilisateur.
        /// </summary>
        public readonly X509Certificate2 Certificat;

        /// <summary>
        /// Renvoie l'indice de choix de l'utilisateur :
        /// <list type="bullet">
        /// <item>1 : Accepter le certificat pour la session</item>
        /// <item>2 : Accepter définitivement le certificat</item>
        /// <item>3 : Annuler.</item>
        /// <item>0 : Aucun choix</item>
        /// </list>
        /// </summary>
        public int Choice
        {
            get
            {
                // The first checked button wins; 0 comes back only when none is checked.
                if (vRadioButton1.Checked)
                    return 1;
                if (vRadioButton2.Checked)
                    return 2;
                if (vRadioButton3.Checked)
                    return 3;
                return 0;
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Leaves Certificat null; the other constructor is the one that supplies a certificate to
        /// view.
        /// </summary>
        public CertificatValidation() => InitializeComponent();

        public CertificatValidation(X509Certificate2 Certificat)
        {
            // Certificat is readonly, so it can only be set here, before the controls are built.
            this.Certificat = Certificat;
            InitializeComponent();
        }

        private void vButton1_Click(object sender, EventArgs e) => X509Certificate2UI.DisplayCertificate(Certificat);

        private void vButtonTemplate1_Click(object sender, EventArgs e)
        {
            // OK and Cancel only report whether the user confirmed; the option itself is read from
            // Choice, which can still be 3 after OK.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void vButtonTemplate2_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificatValidation));
            this.vExplainations1 = new VegaControl.Templates.VExplainations();
            this.vPictureBox1 = new VegaControl.VPictureBox();
            this.vRadioButton1 = new VegaControl.VRadioButton();
            this.vRadioButton2 = new VegaControl.VRadioButton();
            this.vRadioButton3 = new VegaControl.VRadioButton();
            this.vLabel1 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vButton1 = new VegaControl.VButton();
            this.vButtonTemplate1 = new VegaControl.Templates.VButtonTemplate();
            this.vButtonTemplate2 = new VegaControl.Templates.VButtonTemplate();
            this.vSeparator2 = new VegaControl.VSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).BeginInit();
            this.SuspendLayout();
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
            this.vExplainations1.Location = new System.Drawing.Point(76, 7);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(403, 32);
            this.vExplainations1.TabIndex = 0;
            this.vExplainations1.Text = "Le certificat présenté par le service de réplication auquel vous essayez de vous " +
    "connecter est inconnu !";
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations1, "");
            // 
            // vPictureBox1
            // 
            this.vPictureBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vPictureBox1.ImageFromIconPack = "licence";
            this.vPictureBox1.Location = new System.Drawing.Point(12, 6);
            this.vPictureBox1.Name = "vPictureBox1";
            this.vPictureBox1.Size = new System.Drawing.Size(58, 42);
            this.vPictureBox1.TabIndex = 5;
            this.vPictureBox1.TabStop = false;
            this.vToolTip.SetToolTip(this.vPictureBox1, "");
            // 
            // vRadioButton1
            // 
            this.vRadioButton1.AutoSize = true;
            this.vRadioButton1.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButton1.Enabled = false;
            this.vRadioButton1.Location = new System.Drawing.Point(107, 139);
            this.vRadioButton1.Name = "vRadioButton1";
            this.vRadioButton1.Size = new System.Drawing.Size(252, 17);
            this.vRadioButton1.TabIndex = 4;
            this.vRadioButton1.Text = "Accepter ce certificat pour la session en cours...";
            this.vToolTip.SetToolTip(this.vRadioButton1, "En choisissant cette option, le certificat sera considéré comme valide pour la se" +
    "ssion en cours. Une fois déconnecté, ce certificat sera de nouveau inconnu.");
            this.vRadioButton1.UseVisualStyleBackColor = true;
            // 
            // vRadioButton2
            // 
            this.vRadioButton2.AutoSize = true;
            this.vRadioButton2.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButton2.Location = new System.Drawing.Point(107, 162);
            this.vRadioButton2.Name = "vRadioButton2";
            this.vRadioButton2.Size = new System.Drawing.Size(194, 17);
            this.vRadioButton2.TabIndex = 5;
            this.vRadioButton2.Text = "Accepter définitivement ce certificat";
            this.vToolTip.SetToolTip(this.vRadioButton2, "Ce certificat sera définitivement accepté et la fenêtre suivante ne s\'affichera p" +
    "lus.");
            this.vRadioButton2.UseVisualStyleBackColor = true;
            // 
            // vRadioButton3
            // 
            this.vRadioButton3.AutoSize = true;
            this.vRadioButton3.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButton3.Checked = true;
            this.vRadioButton3.Location = new System.Drawing.Point(107, 185);
            this.vRadioButton3.Name = "vRadioButton3";
            this.vRadioButton3.Size = new System.Drawing.Size(271, 17);
            this.vRadioButton3.TabIndex = 6;
            this.vRadioButton3.TabStop = true;
            this.vRadioButton3.Text = "Ne pas accepter le certificat et annuler la connexion";
            this.vToolTip.SetToolTip(this.vRadioButton3, "Vous ne choisissez pas de faire confiance à l\'autorité de certification.");
            this.vRadioButton3.UseVisualStyleBackColor = true;
            // 
            // vLabel1
            // 
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(12, 51);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(467, 44);
            this.vLabel1.TabIndex = 2;
            this.vLabel1.Text = resources.GetString("vLabel1.Text");
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vLabel2
            // 
            this.vLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ColorFix = true;
            this.vLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel2.Location = new System.Drawing.Point(55, 105);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(396, 31);
            this.vLabel2.TabIndex = 3;
            this.vLabel2.Text = "Contactez votre administrateur réseau avant toute action, et indiquez ensuite vot" +
    "re choix :";
            this.vToolTip.SetToolTip(this.vLabel2, "");
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.InverseColor = true;
            this.vSeparator1.Location = new System.Drawing.Point(76, 36);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(400, 16);
            this.vSeparator1.TabIndex = 1;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vButton1
            // 
            this.vButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButton1.IconSize = 32;
            this.vButton1.ImageFromIconPack = null;
            this.vButton1.Location = new System.Drawing.Point(12, 221);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new System.Drawing.Size(106, 23);
            this.vButton1.TabIndex = 8;
            this.vButton1.Text = "&Voir le certificat";
            this.vToolTip.SetToolTip(this.vButton1, "");
            this.vButton1.UseVisualStyleBackColor = true;
            this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
            // 
            // vButtonTemplate1
            // 
            this.vButtonTemplate1.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Cancel;
            this.vButtonTemplate1.Location = new System.Drawing.Point(404, 221);
            this.vButtonTemplate1.Name = "vButtonTemplate1";
            this.vButtonTemplate1.TabIndex = 10;
            this.vToolTip.SetToolTip(this.vButtonTemplate1, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonTemplate1.UseVisualStyleBackColor = true;
            this.vButtonTemplate1.Click += new System.EventHandler(this.vButtonTemplate1_Click);
            // 
            // vButtonTemplate2
            // 
            this.vButtonTemplate2.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Accepter;
            this.vButtonTemplate2.Location = new System.Drawing.Point(323, 221);
            this.vButtonTemplate2.Name = "vButtonTemplate2";
            this.vButtonTemplate2.TabIndex = 9;
            this.vToolTip.SetToolTip(this.vButtonTemplate2, "Valide les modifications et ferme la fenêtre");
            this.vButtonTemplate2.UseVisualStyleBackColor = true;
            this.vButtonTemplate2.Click += new System.EventHandler(this.vButtonTemplate2_Click);
            // 
            // vSeparator2
            // 
            this.vSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator2.InverseColor = true;
            this.vSeparator2.Location = new System.Drawing.Point(12, 208);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new System.Drawing.Size(467, 10);
            this.vSeparator2.TabIndex = 7;
            this.vSeparator2.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // CertificatValidation
            // 
            this.AcceptButton = this.vButtonTemplate2;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vButtonTemplate1;
            this.ClientSize = new System.Drawing.Size(491, 256);
            this.Controls.Add(this.vSeparator2);
            this.Controls.Add(this.vButtonTemplate2);
            this.Controls.Add(this.vButtonTemplate1);
            this.Controls.Add(this.vButton1);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vRadioButton3);
            this.Controls.Add(this.vRadioButton2);
            this.Controls.Add(this.vRadioButton1);
            this.Controls.Add(this.vPictureBox1);
            this.Controls.Add(this.vExplainations1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CertificatValidation";
            this.Text = "Le certificat présenté est inconnu !";
            this.vToolTip.SetToolTip(this, "");
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private VExplainations vExplainations1;
        private VLabel vLabel1;
        private VLabel vLabel2;
        private VPictureBox vPictureBox1;
        private VRadioButton vRadioButton1;
        private VRadioButton vRadioButton2;
        private VRadioButton vRadioButton3;
        private VSeparator vSeparator1;
        private VButton vButton1;
        private VButtonTemplate vButtonTemplate1;
        private VButtonTemplate vButtonTemplate2;
        private VSeparator vSeparator2;
    }
}

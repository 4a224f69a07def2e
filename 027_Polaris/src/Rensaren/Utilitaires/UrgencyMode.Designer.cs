namespace Rensaren.Utilitaires
{
    partial class UrgencyMode
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.vExplainations1 = new VegaControl.Templates.VExplainations();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.avFichier1 = new AvTextBox.AvFichier();
            this.vButtonTemplateCancel = new VegaControl.Templates.VButtonTemplate();
            this.vButtonTemplateOK = new VegaControl.Templates.VButtonTemplate();
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vLabel1 = new VegaControl.VLabel();
            this.vPictureBox1 = new VegaControl.VPictureBox();
            this.vLabel2 = new VegaControl.VLabel();
            this.vLabel3 = new VegaControl.VLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.vTextBoxProfil = new VegaControl.VTextBox();
            this.vTextBoxPassword = new VegaControl.VTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.vGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // vExplainations1
            // 
            this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations1.Image = null;
            this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations1.Location = new System.Drawing.Point(81, 9);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(362, 31);
            this.vExplainations1.TabIndex = 0;
            this.vExplainations1.Text = "L\'utilitaire suivant vous permet d\'effectuer une RESTAURATION de la base de donnée" +
    "s du système.";
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vTextBoxPassword);
            this.vGroupBox1.Controls.Add(this.label3);
            this.vGroupBox1.Controls.Add(this.vTextBoxProfil);
            this.vGroupBox1.Controls.Add(this.label2);
            this.vGroupBox1.Controls.Add(this.label1);
            this.vGroupBox1.Controls.Add(this.avFichier1);
            this.vGroupBox1.Location = new System.Drawing.Point(15, 191);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(428, 129);
            this.vGroupBox1.TabIndex = 5;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Fichier de restauration à utiliser";
            // 
            // avFichier1
            // 
            this.avFichier1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avFichier1.BackColor = System.Drawing.SystemColors.Control;
            this.avFichier1.Fichier = "";
            this.avFichier1.Location = new System.Drawing.Point(6, 100);
            this.avFichier1.Name = "avFichier1";
            this.avFichier1.Size = new System.Drawing.Size(416, 20);
            this.avFichier1.TabIndex = 5;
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
            this.vButtonTemplateCancel.Location = new System.Drawing.Point(368, 326);
            this.vButtonTemplateCancel.MultiLineLabel = true;
            this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
            this.vButtonTemplateCancel.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateCancel.TabIndex = 7;
            this.vButtonTemplateCancel.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
            this.vButtonTemplateCancel.Click += new System.EventHandler(this.vButtonTemplateCancel_Click);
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
            this.vButtonTemplateOK.Location = new System.Drawing.Point(287, 326);
            this.vButtonTemplateOK.MultiLineLabel = true;
            this.vButtonTemplateOK.Name = "vButtonTemplateOK";
            this.vButtonTemplateOK.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateOK.TabIndex = 6;
            this.vButtonTemplateOK.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vButtonTemplateOK, "Valide les modifications et ferme la fenêtre");
            this.vButtonTemplateOK.UseVisualStyleBackColor = true;
            this.vButtonTemplateOK.Click += new System.EventHandler(this.vButtonTemplateOK_Click);
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.Color.Crimson;
            this.vSeparator1.InverseColor = true;
            this.vSeparator1.Location = new System.Drawing.Point(15, 175);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(431, 10);
            this.vSeparator1.TabIndex = 4;
            this.vSeparator1.TabStop = false;
            // 
            // vLabel1
            // 
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ColorFix = true;
            this.vLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel1.ForeColor = System.Drawing.Color.Crimson;
            this.vLabel1.Location = new System.Drawing.Point(81, 40);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(362, 34);
            this.vLabel1.TabIndex = 1;
            this.vLabel1.Text = "Cette opération effacera l\'intégralité de vos données actuelles pour les remplacer" +
    " par celle du fichier proposé.";
            // 
            // vPictureBox1
            // 
            this.vPictureBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vPictureBox1.ImageFromIconPack = "IconCritical48";
            this.vPictureBox1.Location = new System.Drawing.Point(12, 9);
            this.vPictureBox1.Name = "vPictureBox1";
            this.vPictureBox1.Size = new System.Drawing.Size(63, 65);
            this.vPictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.vPictureBox1.TabIndex = 6;
            this.vPictureBox1.TabStop = false;
            // 
            // vLabel2
            // 
            this.vLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ColorFix = true;
            this.vLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel2.ForeColor = System.Drawing.Color.Black;
            this.vLabel2.Location = new System.Drawing.Point(81, 74);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(362, 63);
            this.vLabel2.TabIndex = 2;
            this.vLabel2.Text = "ATTENTION, vous devez comprendre que si vous choisissez cette méthode de restaurat" +
    "ion, les données saisies depuis la sauvegarde indiquée seront perdues, et ce, sur" +
    " tous les sites/magasins !";
            // 
            // vLabel3
            // 
            this.vLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ColorFix = true;
            this.vLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel3.ForeColor = System.Drawing.Color.Crimson;
            this.vLabel3.Location = new System.Drawing.Point(12, 137);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(431, 35);
            this.vLabel3.TabIndex = 3;
            this.vLabel3.Text = "DANS LE DOUTE, contactez votre revendeur afin de trouver une solution moins expédi" +
    "tive pour vos données.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(172, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Nom du profil super-administrateur :";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 83);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Base à restaurer :";
            // 
            // vTextBoxProfil
            // 
            this.vTextBoxProfil.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxProfil.ForceColor = false;
            this.vTextBoxProfil.Location = new System.Drawing.Point(238, 22);
            this.vTextBoxProfil.Name = "vTextBoxProfil";
            this.vTextBoxProfil.Size = new System.Drawing.Size(184, 20);
            this.vTextBoxProfil.TabIndex = 1;
            // 
            // vTextBoxPassword
            // 
            this.vTextBoxPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxPassword.ForceColor = false;
            this.vTextBoxPassword.Location = new System.Drawing.Point(238, 54);
            this.vTextBoxPassword.Name = "vTextBoxPassword";
            this.vTextBoxPassword.Size = new System.Drawing.Size(184, 20);
            this.vTextBoxPassword.TabIndex = 3;
            this.vTextBoxPassword.UseSystemPasswordChar = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 57);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(214, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Mot de passe du profil super-administrateur :";
            // 
            // UrgencyMode
            // 
            this.AcceptButton = this.vButtonTemplateOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vButtonTemplateCancel;
            this.ClientSize = new System.Drawing.Size(455, 361);
            this.Controls.Add(this.vLabel3);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vPictureBox1);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vButtonTemplateOK);
            this.Controls.Add(this.vButtonTemplateCancel);
            this.Controls.Add(this.vGroupBox1);
            this.Controls.Add(this.vExplainations1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "UrgencyMode";
            this.Text = "Utilitaire de restauration de base de données";
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private VegaControl.Templates.VExplainations vExplainations1;
        private VegaControl.VGroupBox vGroupBox1;
        private VegaControl.Templates.VButtonTemplate vButtonTemplateCancel;
        private VegaControl.Templates.VButtonTemplate vButtonTemplateOK;
        private VegaControl.VSeparator vSeparator1;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VPictureBox vPictureBox1;
        private AvTextBox.AvFichier avFichier1;
        private VegaControl.VTextBox vTextBoxProfil;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VLabel vLabel3;
        private VegaControl.VTextBox vTextBoxPassword;
        private System.Windows.Forms.Label label3;
    }
}

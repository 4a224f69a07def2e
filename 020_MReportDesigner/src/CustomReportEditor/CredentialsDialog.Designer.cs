using ObnoTor;
using VegaControl;
using VegaControl.Templates;

namespace MReportDesigner.CustomReportEditor
{
    public partial class CredentialsDialog : VForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private VButtonTemplate vButtonTemplateCancel;
        private VButtonTemplate vButtonTemplateOk;
        private VLabel vLabel1;
        private VLabel vLabel2;
        private VTextBox vTextBoxUser;
        private VTextBox vTextBoxPass;
        private VCheckBox vPass;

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
            this.vButtonTemplateCancel = new VegaControl.Templates.VButtonTemplate();
            this.vButtonTemplateOk = new VegaControl.Templates.VButtonTemplate();
            this.vLabel1 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.vTextBoxUser = new VegaControl.VTextBox();
            this.vTextBoxPass = new VegaControl.VTextBox();
            this.vPass = new VegaControl.VCheckBox();
            this.SuspendLayout();
            // 
            // vButtonTemplateCancel
            // 
            this.vButtonTemplateCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.stAnnuler;
            this.vButtonTemplateCancel.Location = new System.Drawing.Point(173, 88);
            this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
            this.vButtonTemplateCancel.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
            this.vButtonTemplateCancel.Click += new System.EventHandler(this.vButtonTemplateCancel_Click);
            // 
            // vButtonTemplateOk
            // 
            this.vButtonTemplateOk.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.stValider;
            this.vButtonTemplateOk.Location = new System.Drawing.Point(254, 88);
            this.vButtonTemplateOk.Name = "vButtonTemplateOk";
            this.vButtonTemplateOk.TabIndex = 4;
            this.vToolTip.SetToolTip(this.vButtonTemplateOk, "Valide les modifications et ferme la fenêtre");
            this.vButtonTemplateOk.UseVisualStyleBackColor = true;
            this.vButtonTemplateOk.Click += new System.EventHandler(this.vButtonTemplateOk_Click);
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.Location = new System.Drawing.Point(13, 13);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(53, 13);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Utilisateur";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vLabel2
            // 
            this.vLabel2.AutoSize = true;
            this.vLabel2.Location = new System.Drawing.Point(12, 38);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(71, 13);
            this.vLabel2.TabIndex = 2;
            this.vLabel2.Text = "Mot de passe";
            this.vToolTip.SetToolTip(this.vLabel2, "");
            // 
            // vTextBoxUser
            // 
            this.vTextBoxUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxUser.ForceColor = false;
            this.vTextBoxUser.Location = new System.Drawing.Point(200, 10);
            this.vTextBoxUser.Name = "vTextBoxUser";
            this.vTextBoxUser.Size = new System.Drawing.Size(129, 20);
            this.vTextBoxUser.SupportTransparency = false;
            this.vTextBoxUser.TabIndex = 1;
            this.vTextBoxUser.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBoxUser, "");
            // 
            // vTextBoxPass
            // 
            this.vTextBoxPass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxPass.ForceColor = false;
            this.vTextBoxPass.Location = new System.Drawing.Point(200, 35);
            this.vTextBoxPass.Name = "vTextBoxPass";
            this.vTextBoxPass.Size = new System.Drawing.Size(129, 20);
            this.vTextBoxPass.SupportTransparency = false;
            this.vTextBoxPass.TabIndex = 3;
            this.vTextBoxPass.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBoxPass, "");
            this.vTextBoxPass.UseSystemPasswordChar = true;
            this.vTextBoxPass.KeyDown += new System.Windows.Forms.KeyEventHandler(this.vTextBoxPass_KeyDown);
            // 
            // vPass
            // 
            this.vPass.AutoSize = true;
            this.vPass.ImageFromIconPack = null;
            this.vPass.Location = new System.Drawing.Point(200, 61);
            this.vPass.Name = "vPass";
            this.vPass.Size = new System.Drawing.Size(132, 17);
            this.vPass.TabIndex = 6;
            this.vPass.Text = "Sauvegarde identifiant";
            this.vToolTip.SetToolTip(this.vPass, "");
            this.vPass.UseVisualStyleBackColor = false;
            // 
            // CredentialsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(341, 126);
            this.Controls.Add(this.vPass);
            this.Controls.Add(this.vTextBoxPass);
            this.Controls.Add(this.vTextBoxUser);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vButtonTemplateOk);
            this.Controls.Add(this.vButtonTemplateCancel);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(357, 165);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(357, 165);
            this.Name = "CredentialsDialog";
            this.NomDeSauveGarde = "pass";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Authentification requise";
            this.vToolTip.SetToolTip(this, "");
            this.ApresLectureXml += new System.EventHandler(this.CredentialsDialog_ApresLectureXml);
            this.AvantSauvegardXml += new System.EventHandler(this.CredentialsDialog_AvantSauvegardXml);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

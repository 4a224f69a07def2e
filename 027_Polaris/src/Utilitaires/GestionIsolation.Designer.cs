#pragma warning disable 1591

namespace Polaris.Utilitaires
{
    partial class GestionIsolation
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing)
        {
            if (disposing && (components != null))
            {
				try
				{
		           components.Dispose();
				}
				catch(System.Exception Att)
				{
					System.Diagnostics.Debug.WriteLine("Error dispose GestionIsolation : " + Att.Message);
				}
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GestionIsolation));
            this.vButtonTemplateClose = new VegaControl.Templates.VButtonTemplate();
            this.vExplainations1 = new VegaControl.Templates.VExplainations();
            this.vExplainations2 = new VegaControl.Templates.VExplainations();
            this.vPictureBox1 = new VegaControl.VPictureBox();
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vTabControl1 = new VegaControl.VTabControl();
            this.vtabPageNormal = new VegaControl.VTabPage();
            this.vIsoltionRapide = new VegaControl.VButton();
            this.vButtonIsolate = new VegaControl.VButton();
            this.vLabel1 = new VegaControl.VLabel();
            this.vtabPageIsolated = new VegaControl.VTabPage();
            this.vButtonRejoin = new VegaControl.VButton();
            this.vButtonReset = new VegaControl.VButton();
            this.vLabel4 = new VegaControl.VLabel();
            this.vLabel3 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).BeginInit();
            this.vTabControl1.SuspendLayout();
            this.vtabPageNormal.SuspendLayout();
            this.vtabPageIsolated.SuspendLayout();
            this.SuspendLayout();
            // 
            // vToolTip
            // 
            this.vToolTip.AutoPopDelay = 4800;
            // 
            // vButtonTemplateClose
            // 
            this.vButtonTemplateClose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.ButtonClose;
            this.vButtonTemplateClose.Location = new System.Drawing.Point(308, 404);
            this.vButtonTemplateClose.Name = "vButtonTemplateClose";
            this.vButtonTemplateClose.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vButtonTemplateClose, "Ferme la fenêtre");
            this.vButtonTemplateClose.UseVisualStyleBackColor = true;
            this.vButtonTemplateClose.Click += new System.EventHandler(this.vButtonTemplateClose_Click);
            // 
            // vExplainations1
            // 
            this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)); ;
            this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations1.Image = null;
            this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations1.Location = new System.Drawing.Point(87, 9);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(296, 66);
            this.vExplainations1.TabIndex = 2;
            this.vExplainations1.Text = "Le mode test ou mode d\'isolation du service, vous permet de vous déconnecter du " +
    "système de réplication de données et de temporairement travailler sur une copie " +
    "isolée de votre base de données.";
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations1, "");
            // 
            // vExplainations2
            // 
            this.vExplainations2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)); ;
            this.vExplainations2.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations2.ColorFix = true;
            this.vExplainations2.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations2.Image = null;
            this.vExplainations2.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations2.Location = new System.Drawing.Point(12, 78);
            this.vExplainations2.Name = "vExplainations2";
            this.vExplainations2.Size = new System.Drawing.Size(371, 69);
            this.vExplainations2.TabIndex = 3;
            this.vExplainations2.Text = resources.GetString("vExplainations2.Text");
            this.vExplainations2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations2, "");
            // 
            // vPictureBox1
            // 
            this.vPictureBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vPictureBox1.ImageFromIconPack = "IconDebug48";
            this.vPictureBox1.Location = new System.Drawing.Point(15, 12);
            this.vPictureBox1.Name = "vPictureBox1";
            this.vPictureBox1.Size = new System.Drawing.Size(66, 63);
            this.vPictureBox1.TabIndex = 4;
            this.vPictureBox1.TabStop = false;
            this.vToolTip.SetToolTip(this.vPictureBox1, "");
            // 
            // vSeparator1
            // 
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.InverseColor = true;
            this.vSeparator1.Location = new System.Drawing.Point(15, 150);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(368, 16);
            this.vSeparator1.TabIndex = 5;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vTabControl1
            // 
            this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); ;
            this.vTabControl1.Controls.Add(this.vtabPageNormal);
            this.vTabControl1.Controls.Add(this.vtabPageIsolated);
            this.vTabControl1.Location = new System.Drawing.Point(15, 172);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(368, 226);
            this.vTabControl1.TabIndex = 6;
            this.vToolTip.SetToolTip(this.vTabControl1, "");
            // 
            // vtabPageNormal
            // 
            this.vtabPageNormal.Controls.Add(this.vIsoltionRapide);
            this.vtabPageNormal.Controls.Add(this.vButtonIsolate);
            this.vtabPageNormal.Controls.Add(this.vLabel1);
            this.vtabPageNormal.Location = new System.Drawing.Point(4, 22);
            this.vtabPageNormal.Name = "vtabPageNormal";
            this.vtabPageNormal.Padding = new System.Windows.Forms.Padding(3);
            this.vtabPageNormal.Size = new System.Drawing.Size(360, 200);
            this.vtabPageNormal.TabIndex = 1;
            this.vtabPageNormal.Text = "Vous êtes en mode normal !";
            this.vToolTip.SetToolTip(this.vtabPageNormal, "");
            this.vtabPageNormal.UseVisualStyleBackColor = true;
            // 
            // vIsoltionRapide
            // 
            this.vIsoltionRapide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))); ;
            this.vIsoltionRapide.IconSize = 32;
            this.vIsoltionRapide.ImageFromIconPack = null;
            this.vIsoltionRapide.Location = new System.Drawing.Point(71, 113);
            this.vIsoltionRapide.MultiLineLabel = true;
            this.vIsoltionRapide.Name = "vIsoltionRapide";
            this.vIsoltionRapide.Size = new System.Drawing.Size(269, 23);
            this.vIsoltionRapide.TabIndex = 2;
            this.vIsoltionRapide.Text = "Entrer en mode rapide isolé pour SSD (mode test)";
            this.vToolTip.SetToolTip(this.vIsoltionRapide, "");
            this.vIsoltionRapide.UseVisualStyleBackColor = true;
            this.vIsoltionRapide.Click += new System.EventHandler(this.vIsoltionRapide_Click);
            // 
            // vButtonIsolate
            // 
            this.vButtonIsolate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))); ;
            this.vButtonIsolate.IconSize = 32;
            this.vButtonIsolate.ImageFromIconPack = null;
            this.vButtonIsolate.Location = new System.Drawing.Point(71, 71);
            this.vButtonIsolate.MultiLineLabel = true;
            this.vButtonIsolate.Name = "vButtonIsolate";
            this.vButtonIsolate.Size = new System.Drawing.Size(269, 23);
            this.vButtonIsolate.TabIndex = 1;
            this.vButtonIsolate.Text = "Entrer en mode isolé (mode test)";
            this.vToolTip.SetToolTip(this.vButtonIsolate, "");
            this.vButtonIsolate.UseVisualStyleBackColor = true;
            this.vButtonIsolate.Click += new System.EventHandler(this.vButtonIsolate_Click);
            // 
            // vLabel1
            // 
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)); ;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(6, 12);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(334, 56);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Votre service fonctionne en mode normal, vous pouvez passer en mode isolé en cliq" +
    "uant sur le bouton ci-dessous...";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vtabPageIsolated
            // 
            this.vtabPageIsolated.Controls.Add(this.vButtonRejoin);
            this.vtabPageIsolated.Controls.Add(this.vButtonReset);
            this.vtabPageIsolated.Controls.Add(this.vLabel4);
            this.vtabPageIsolated.Controls.Add(this.vLabel3);
            this.vtabPageIsolated.Controls.Add(this.vLabel2);
            this.vtabPageIsolated.Location = new System.Drawing.Point(4, 22);
            this.vtabPageIsolated.Name = "vtabPageIsolated";
            this.vtabPageIsolated.Padding = new System.Windows.Forms.Padding(3);
            this.vtabPageIsolated.Size = new System.Drawing.Size(360, 200);
            this.vtabPageIsolated.TabIndex = 0;
            this.vtabPageIsolated.Text = "Vous êtes en mode isolé !";
            this.vToolTip.SetToolTip(this.vtabPageIsolated, "");
            this.vtabPageIsolated.UseVisualStyleBackColor = true;
            // 
            // vButtonRejoin
            // 
            this.vButtonRejoin.IconSize = 32;
            this.vButtonRejoin.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonRejoin.ImageFromIconPack = "Coche";
            this.vButtonRejoin.Location = new System.Drawing.Point(165, 155);
            this.vButtonRejoin.MultiLineLabel = true;
            this.vButtonRejoin.Name = "vButtonRejoin";
            this.vButtonRejoin.Size = new System.Drawing.Size(175, 23);
            this.vButtonRejoin.TabIndex = 9;
            this.vButtonRejoin.Text = "Conserver mes modifications";
            this.vToolTip.SetToolTip(this.vButtonRejoin, "");
            this.vButtonRejoin.UseVisualStyleBackColor = true;
            this.vButtonRejoin.Click += new System.EventHandler(this.vButtonRejoin_Click);
            // 
            // vButtonReset
            // 
            this.vButtonReset.IconSize = 32;
            this.vButtonReset.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonReset.ImageFromIconPack = "Annuler";
            this.vButtonReset.Location = new System.Drawing.Point(165, 84);
            this.vButtonReset.MultiLineLabel = true;
            this.vButtonReset.Name = "vButtonReset";
            this.vButtonReset.Size = new System.Drawing.Size(175, 23);
            this.vButtonReset.TabIndex = 8;
            this.vButtonReset.Text = "Annuler mes modifications";
            this.vToolTip.SetToolTip(this.vButtonReset, "");
            this.vButtonReset.UseVisualStyleBackColor = true;
            this.vButtonReset.Click += new System.EventHandler(this.vButtonReset_Click);
            // 
            // vLabel4
            // 
            this.vLabel4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)); ;
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ColorFix = true;
            this.vLabel4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel4.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.vLabel4.Location = new System.Drawing.Point(9, 43);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(331, 44);
            this.vLabel4.TabIndex = 11;
            this.vLabel4.Text = "Je souhaite revenir au mode normal mais ne souhaite pas conserver mes manipulatio" +
    "ns, je clique là :";
            this.vToolTip.SetToolTip(this.vLabel4, "");
            // 
            // vLabel3
            // 
            this.vLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)); ;
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ColorFix = true;
            this.vLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel3.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.vLabel3.Location = new System.Drawing.Point(6, 116);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(334, 31);
            this.vLabel3.TabIndex = 10;
            this.vLabel3.Text = "Je souhaite revenir au mode normal en conservant mes modifications, je clique ici" +
    " :";
            this.vToolTip.SetToolTip(this.vLabel3, "");
            // 
            // vLabel2
            // 
            this.vLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)); ;
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(6, 12);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(348, 31);
            this.vLabel2.TabIndex = 7;
            this.vLabel2.Text = "Votre service fonctionne en mode isolé, vous pouvez revenir en mode normal grâce " +
    "au panneau ci-dessous :";
            this.vToolTip.SetToolTip(this.vLabel2, "");
            // 
            // GestionIsolation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(395, 439);
            this.Controls.Add(this.vTabControl1);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vPictureBox1);
            this.Controls.Add(this.vExplainations2);
            this.Controls.Add(this.vExplainations1);
            this.Controls.Add(this.vButtonTemplateClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GestionIsolation";
            this.Text = "Contrôle du mode d\'isolation du service (Mode TEST)";
            this.vToolTip.SetToolTip(this, "");
            this.Shown += new System.EventHandler(this.GestionIsolation_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).EndInit();
            this.vTabControl1.ResumeLayout(false);
            this.vtabPageNormal.ResumeLayout(false);
            this.vtabPageIsolated.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		
		#endregion
        private VegaControl.Templates.VButtonTemplate vButtonTemplateClose;
        private VegaControl.Templates.VExplainations vExplainations1;
        private VegaControl.Templates.VExplainations vExplainations2;
        private VegaControl.VPictureBox vPictureBox1;
        private VegaControl.VSeparator vSeparator1;
        private VegaControl.VTabControl vTabControl1;
        private VegaControl.VTabPage vtabPageNormal;
        private VegaControl.VTabPage vtabPageIsolated;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VButton vButtonIsolate;
        private VegaControl.VLabel vLabel4;
        private VegaControl.VLabel vLabel3;
        private VegaControl.VButton vButtonRejoin;
        private VegaControl.VButton vButtonReset;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VButton vIsoltionRapide;
    }
}

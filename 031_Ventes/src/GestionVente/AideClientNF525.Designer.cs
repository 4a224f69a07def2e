namespace Ventes.GestionVente
{
    partial class AideClientNF525
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private VegaControl.VWebBrowser webBrowser1;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VPanel vPanel1;
        private VegaControl.Templates.VButtonTemplate vCreer;
        private VegaControl.Templates.VButtonTemplate vModifier;
        private LienSGBDM.UIs.FileSchema fileLigvte;
        private VegaControl.Templates.VButtonTemplate vAnnule;
        private VegaControl.Templates.VButtonTemplate vSelect;
        private VegaControl.VTextBox vClient;
        private VegaControl.VButton vBClient;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VLabel vLabel3;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.fileLigvte = new LienSGBDM.UIs.FileSchema(this.components);
            this.vSelect = new VegaControl.Templates.VButtonTemplate();
            this.vAnnule = new VegaControl.Templates.VButtonTemplate();
            this.vModifier = new VegaControl.Templates.VButtonTemplate();
            this.vCreer = new VegaControl.Templates.VButtonTemplate();
            this.vPanel1 = new VegaControl.VPanel();
            this.webBrowser1 = new VegaControl.VWebBrowser();
            this.vBClient = new VegaControl.VButton();
            this.vClient = new VegaControl.VTextBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.vLabel3 = new VegaControl.VLabel();
            this.vPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // fileLigvte
            // 
            this.fileLigvte.Table = "ligvte";
            // 
            // vSelect
            // 
            this.vSelect.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Selectionner;
            this.vSelect.Location = new System.Drawing.Point(492, 479);
            this.vSelect.Name = "vSelect";
            this.vSelect.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vSelect, "Sélectionne l\'élément");
            this.vSelect.UseVisualStyleBackColor = true;
            this.vSelect.Click += new System.EventHandler(this.vSelect_Click);
            // 
            // vAnnule
            // 
            this.vAnnule.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            this.vAnnule.Location = new System.Drawing.Point(589, 479);
            this.vAnnule.Name = "vAnnule";
            this.vAnnule.TabIndex = 6;
            this.vToolTip.SetToolTip(this.vAnnule, "Annule la modification des données et revient aux valeurs précédentes");
            this.vAnnule.UseVisualStyleBackColor = true;
            this.vAnnule.Click += new System.EventHandler(this.vAnnule_Click);
            // 
            // vModifier
            // 
            this.vModifier.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Modifier;
            this.vModifier.Enabled = false;
            this.vModifier.Location = new System.Drawing.Point(93, 479);
            this.vModifier.Name = "vModifier";
            this.vModifier.TabIndex = 4;
            this.vToolTip.SetToolTip(this.vModifier, "Modifie l\'enregistrement actuellement sélectionné");
            this.vModifier.UseVisualStyleBackColor = true;
            this.vModifier.Click += new System.EventHandler(this.vModifier_Click);
            // 
            // vCreer
            // 
            this.vCreer.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Creer;
            this.vCreer.Location = new System.Drawing.Point(12, 479);
            this.vCreer.Name = "vCreer";
            this.vCreer.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vCreer, "Crée un nouvel enregistrement");
            this.vCreer.UseVisualStyleBackColor = true;
            this.vCreer.Click += new System.EventHandler(this.vCreer_Click);
            // 
            // vPanel1
            // 
            this.vPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel1.Controls.Add(this.webBrowser1);
            this.vPanel1.ExStyle = VegaControl.PanelExStyle.StandardDouble;
            this.vPanel1.Location = new System.Drawing.Point(12, 130);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Padding = new System.Windows.Forms.Padding(1);
            this.vPanel1.Size = new System.Drawing.Size(652, 343);
            this.vPanel1.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vPanel1, "");
            // 
            // webBrowser1
            // 
            this.webBrowser1.AllowWebBrowserDrop = false;
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new System.Drawing.Point(1, 1);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(650, 341);
            this.webBrowser1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.webBrowser1, "");
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            // 
            // vBClient
            // 
            this.vBClient.Location = new System.Drawing.Point(304, 104);
            this.vBClient.Name = "vBClient";
            this.vBClient.Size = new System.Drawing.Size(20, 20);
            this.vBClient.TabIndex = 2;
            this.vBClient.TabStop = false;
            this.vBClient.Text = "?";
            this.vToolTip.SetToolTip(this.vBClient, "");
            this.vBClient.UseVisualStyleBackColor = true;
            this.vBClient.Click += new System.EventHandler(this.vBClient_Click);
            // 
            // vClient
            // 
            this.vClient.ForceColor = false;
            this.vClient.Location = new System.Drawing.Point(12, 104);
            this.vClient.Name = "vClient";
            this.vClient.Size = new System.Drawing.Size(286, 20);
            this.vClient.SupportTransparency = false;
            this.vClient.TabIndex = 1;
            this.vClient.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vClient, "");
            this.vClient.PressTabKey += new System.EventHandler<VegaControl.VTextBox.EventArgTab>(this.vClient_PressTabKey);
            this.vClient.PressTabEnter += new System.EventHandler<VegaControl.VTextBox.EventArgTab>(this.vClient_PressTabEnter);
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(12, 9);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(631, 21);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "&Recherche d\'un client :";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(12, 33);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(652, 42);
            this.vLabel2.TabIndex = 7;
            this.vLabel2.Text = "Vous pouvez taper le nom ou/et le prénom + Le code postal séparés par un espace. " +
    "Il n\'est pas nécessaire de les taper entièrement (Exemple : michel p 78000)";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel2, "");
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(13, 75);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(651, 20);
            this.vLabel3.TabIndex = 8;
            this.vLabel3.Text = "Puis Tab ou Valider pour lancer la recherche";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel3, "");
            // 
            // AideClientNF525
            // 
            this.AcceptButton = this.vSelect;
            this.CancelButton = this.vAnnule;
            this.ClientSize = new System.Drawing.Size(676, 514);
            this.Controls.Add(this.vLabel3);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vBClient);
            this.Controls.Add(this.vSelect);
            this.Controls.Add(this.vClient);
            this.Controls.Add(this.vAnnule);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vModifier);
            this.Controls.Add(this.vCreer);
            this.Controls.Add(this.vPanel1);
            this.MinimumSize = new System.Drawing.Size(692, 553);
            this.Name = "AideClientNF525";
            this.Text = "Recherche d\'un client";
            this.vToolTip.SetToolTip(this, "");
            this.vPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

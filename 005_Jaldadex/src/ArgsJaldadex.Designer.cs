namespace Jaldadex
{
    partial class ArgsJaldadex
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Composants destinés au concepteur

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.vPanel1 = new VegaControl.VPanel();
            this.avMultiMagModele = new AvControl.AvMultiMag();
            this.vLabel5 = new VegaControl.VLabel();
            this.vCheckCompta = new VegaControl.VCheckBox();
            this.avReferencier = new AvTextBox.AvRechFile();
            this.vLabel1 = new VegaControl.VLabel();
            this.vMigration = new VegaControl.VCheckBox();
            this.vReste = new VegaControl.VCheckBox();
            this.vStock = new VegaControl.VCheckBox();
            this.avJour = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabel3 = new VegaControl.VLabel();
            this.vCde = new VegaControl.VCheckBox();
            this.sendWorkControl1 = new ElneVel.LocalControls.SendWorkControl();
            this.vVte = new VegaControl.VCheckBox();
            this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader4 = new Browse.BrowseColumnHeader();
            this.vTooltip1 = new VegaControl.VTooltip();
            this.vPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.AutoGt = true;
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ImageIndex = 0;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader2.Width = 90;
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.AutoGt = true;
            this.browseColumnHeader1.AutoTrie = false;
            this.browseColumnHeader1.ChampSQL = "\'\'";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.ColonneEdit = true;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.FormatChamp = DalvaFen.ColumnCasing.Upper;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader1.Width = 120;
            // 
            // vPanel1
            // 
            this.vPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel1.Controls.Add(this.avMultiMagModele);
            this.vPanel1.Controls.Add(this.vLabel5);
            this.vPanel1.Controls.Add(this.vCheckCompta);
            this.vPanel1.Controls.Add(this.avReferencier);
            this.vPanel1.Controls.Add(this.vLabel1);
            this.vPanel1.Controls.Add(this.vMigration);
            this.vPanel1.Controls.Add(this.vReste);
            this.vPanel1.Controls.Add(this.vStock);
            this.vPanel1.Controls.Add(this.avJour);
            this.vPanel1.Controls.Add(this.vLabel3);
            this.vPanel1.Controls.Add(this.vCde);
            this.vPanel1.Controls.Add(this.sendWorkControl1);
            this.vPanel1.Controls.Add(this.vVte);
            this.vPanel1.Location = new System.Drawing.Point(10, 13);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(767, 681);
            this.vPanel1.TabIndex = 2;
            this.vTooltip1.SetToolTip(this.vPanel1, "");
            // 
            // avMultiMagModele
            // 
            this.avMultiMagModele.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.avMultiMagModele.BackColor = System.Drawing.SystemColors.Control;
            this.avMultiMagModele.Enabled = false;
            this.avMultiMagModele.Location = new System.Drawing.Point(0, 180);
            this.avMultiMagModele.Name = "avMultiMagModele";
            this.avMultiMagModele.Size = new System.Drawing.Size(312, 498);
            this.avMultiMagModele.TabIndex = 44;
            this.vTooltip1.SetToolTip(this.avMultiMagModele, "");
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(-3, 154);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(258, 21);
            this.vLabel5.TabIndex = 43;
            this.vLabel5.Text = "Sélection des magasins par défaut";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTooltip1.SetToolTip(this.vLabel5, "");
            // 
            // vCheckCompta
            // 
            this.vCheckCompta.AutoSize = true;
            this.vCheckCompta.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckCompta.ImageFromIconPack = null;
            this.vCheckCompta.Location = new System.Drawing.Point(146, 41);
            this.vCheckCompta.Name = "vCheckCompta";
            this.vCheckCompta.Size = new System.Drawing.Size(85, 17);
            this.vCheckCompta.TabIndex = 42;
            this.vCheckCompta.Text = "Compta actif";
            this.vTooltip1.SetToolTip(this.vCheckCompta, "");
            this.vCheckCompta.UseVisualStyleBackColor = true;
            // 
            // avReferencier
            // 
            this.avReferencier.BackColor = System.Drawing.SystemColors.Control;
            this.avReferencier.FormSize = new System.Drawing.Size(0, 0);
            this.avReferencier.IgnoreRef = "";
            this.avReferencier.Location = new System.Drawing.Point(146, 130);
            this.avReferencier.Name = "avReferencier";
            this.avReferencier.Size = new System.Drawing.Size(164, 21);
            this.avReferencier.TabIndex = 41;
            this.avReferencier.TableToUse = AvTextBox.AvRechFile.table.Referentiel1;
            this.vTooltip1.SetToolTip(this.avReferencier, "");
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(-3, 130);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(126, 21);
            this.vLabel1.TabIndex = 40;
            this.vLabel1.Text = "Type de réferencier";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTooltip1.SetToolTip(this.vLabel1, "");
            // 
            // vMigration
            // 
            this.vMigration.AutoSize = true;
            this.vMigration.BackColor = System.Drawing.SystemColors.Control;
            this.vMigration.ImageFromIconPack = null;
            this.vMigration.Location = new System.Drawing.Point(146, 64);
            this.vMigration.Name = "vMigration";
            this.vMigration.Size = new System.Drawing.Size(69, 17);
            this.vMigration.TabIndex = 39;
            this.vMigration.Text = "Migration";
            this.vTooltip1.SetToolTip(this.vMigration, "");
            this.vMigration.UseVisualStyleBackColor = true;
            // 
            // vReste
            // 
            this.vReste.AutoSize = true;
            this.vReste.BackColor = System.Drawing.SystemColors.Control;
            this.vReste.ImageFromIconPack = null;
            this.vReste.Location = new System.Drawing.Point(0, 110);
            this.vReste.Name = "vReste";
            this.vReste.Size = new System.Drawing.Size(139, 17);
            this.vReste.TabIndex = 38;
            this.vReste.Text = "Exportation reste à livrer";
            this.vTooltip1.SetToolTip(this.vReste, "");
            this.vReste.UseVisualStyleBackColor = true;
            // 
            // vStock
            // 
            this.vStock.AutoSize = true;
            this.vStock.BackColor = System.Drawing.SystemColors.Control;
            this.vStock.ImageFromIconPack = null;
            this.vStock.Location = new System.Drawing.Point(0, 87);
            this.vStock.Name = "vStock";
            this.vStock.Size = new System.Drawing.Size(108, 17);
            this.vStock.TabIndex = 37;
            this.vStock.Text = "Exportation stock";
            this.vTooltip1.SetToolTip(this.vStock, "");
            this.vStock.UseVisualStyleBackColor = true;
            // 
            // avJour
            // 
            this.avJour.BackColor = System.Drawing.SystemColors.Window;
            this.avJour.ForeColor = System.Drawing.SystemColors.WindowText;
            this.avJour.Location = new System.Drawing.Point(146, 10);
            this.avJour.Name = "avJour";
            this.avJour.Size = new System.Drawing.Size(164, 21);
            this.avJour.TabIndex = 36;
            this.vTooltip1.SetToolTip(this.avJour, "");
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(-3, 10);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(143, 21);
            this.vLabel3.TabIndex = 35;
            this.vLabel3.Text = "Nombres de jour à exporter";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTooltip1.SetToolTip(this.vLabel3, "");
            // 
            // vCde
            // 
            this.vCde.AutoSize = true;
            this.vCde.BackColor = System.Drawing.SystemColors.Control;
            this.vCde.ImageFromIconPack = null;
            this.vCde.Location = new System.Drawing.Point(0, 64);
            this.vCde.Name = "vCde";
            this.vCde.Size = new System.Drawing.Size(134, 17);
            this.vCde.TabIndex = 30;
            this.vCde.Text = "Exportation commande";
            this.vTooltip1.SetToolTip(this.vCde, "");
            this.vCde.UseVisualStyleBackColor = true;
            // 
            // sendWorkControl1
            // 
            this.sendWorkControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sendWorkControl1.AutoName = true;
            this.sendWorkControl1.BackColor = System.Drawing.SystemColors.Control;
            this.sendWorkControl1.Destinataires = "";
            this.sendWorkControl1.EMail = "";
            this.sendWorkControl1.Filename = "Automatique";
            this.sendWorkControl1.FilePath = "";
            this.sendWorkControl1.ForceEtatCompression = false;
            this.sendWorkControl1.Location = new System.Drawing.Point(316, 0);
            this.sendWorkControl1.MinimumSize = new System.Drawing.Size(398, 649);
            this.sendWorkControl1.Name = "sendWorkControl1";
            this.sendWorkControl1.SaisieFilename = false;
            this.sendWorkControl1.SelectedMethod = RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.FTP;
            this.sendWorkControl1.Size = new System.Drawing.Size(451, 649);
            this.sendWorkControl1.Subject = "";
            this.sendWorkControl1.TabIndex = 27;
            this.vTooltip1.SetToolTip(this.sendWorkControl1, "");
            // 
            // vVte
            // 
            this.vVte.AutoSize = true;
            this.vVte.BackColor = System.Drawing.SystemColors.Control;
            this.vVte.ImageFromIconPack = null;
            this.vVte.Location = new System.Drawing.Point(0, 41);
            this.vVte.Name = "vVte";
            this.vVte.Size = new System.Drawing.Size(109, 17);
            this.vVte.TabIndex = 15;
            this.vVte.Text = "Exportation vente";
            this.vTooltip1.SetToolTip(this.vVte, "");
            this.vVte.UseVisualStyleBackColor = true;
            // 
            // browseColumnHeader3
            // 
            this.browseColumnHeader3.AutoGt = true;
            this.browseColumnHeader3.ChampSQL = "t.Nom";
            this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader3.Width = 134;
            // 
            // browseColumnHeader4
            // 
            this.browseColumnHeader4.AutoGt = true;
            this.browseColumnHeader4.ChampSQL = "\'\'";
            this.browseColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader4.ColonneEdit = true;
            this.browseColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader4.FormatChamp = DalvaFen.ColumnCasing.Upper;
            this.browseColumnHeader4.IconPackImg = null;
            this.browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader4.Width = 146;
            // 
            // vTooltip1
            // 
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            // 
            // ArgsJaldadex
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vPanel1);
            this.Name = "ArgsJaldadex";
            this.Size = new System.Drawing.Size(789, 700);
            this.vTooltip1.SetToolTip(this, "");
            this.vPanel1.ResumeLayout(false);
            this.vPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private VegaControl.VPanel vPanel1;
        private VegaControl.VTooltip vTooltip1;
        private VegaControl.VCheckBox vVte;
        private Browse.BrowseColumnHeader browseColumnHeader1;
        private Browse.BrowseColumnHeader browseColumnHeader2;
        private ElneVel.LocalControls.SendWorkControl sendWorkControl1;
        private VegaControl.VCheckBox vCde;
        private LienSGBDM.UIs.SchemaNumericUpDown avJour;
        private VegaControl.VLabel vLabel3;
        private Browse.BrowseColumnHeader browseColumnHeader3;
        private Browse.BrowseColumnHeader browseColumnHeader4;
        private VegaControl.VCheckBox vStock;
        private VegaControl.VCheckBox vReste;
        private VegaControl.VCheckBox vMigration;
        private AvTextBox.AvRechFile avReferencier;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VCheckBox vCheckCompta;
        private AvControl.AvMultiMag avMultiMagModele;
        private VegaControl.VLabel vLabel5;
    }
}

namespace GestionVteBis.TicketService
{
	partial class ModifGestionService
	{
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		/// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de composants

		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.vLibelle = new VegaControl.VLabel();
            this.avDateEnvoie = new ObnoTor.AvDateNull();
            this.avDateRetour = new ObnoTor.AvDateNull();
            this.avDateRecup = new ObnoTor.AvDateNull();
            this.avDateCreat = new ObnoTor.AvDate();
            this.vLabel1 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.vLabel3 = new VegaControl.VLabel();
            this.vLabel4 = new VegaControl.VLabel();
            this.vTextClient = new VegaControl.VTextBox();
            this.vTextPersonnel = new VegaControl.VTextBox();
            this.vLabel5 = new VegaControl.VLabel();
            this.vLabel6 = new VegaControl.VLabel();
            this.vDejaRegle = new VegaControl.VCheckBox();
            this.vLabel7 = new VegaControl.VLabel();
            this.vPrix = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.ts_suivis = new LienSGBDM.UIs.FileSchema(this.components);
            this.vControlCode = new LectureCodeBarres.ControlCode();
            this.fcode = new LienSGBDM.UIs.FileSchema(this.components);
            this.vButton1 = new VegaControl.VButton();
            this.vLabel8 = new VegaControl.VLabel();
            this.avClient = new AvTextBox.AvRechFile();
            this.avTicketService = new AvTextBox.AvRechFile();
            this.avMagasin = new AvTextBox.AvRechFile();
            this.vLabel9 = new VegaControl.VLabel();
            this.listRef1 = new GestionVteBis.TicketService.ListRef();
            this.SuspendLayout();
            // 
            // TableSchema
            // 
            this.TableSchema.Table = "ts_params";
            // 
            // vLibelle
            // 
            this.vLibelle.AutoSize = true;
            this.vLibelle.Location = new System.Drawing.Point(3, 11);
            this.vLibelle.Name = "vLibelle";
            this.vLibelle.Size = new System.Drawing.Size(83, 13);
            this.vLibelle.TabIndex = 0;
            this.vLibelle.Text = "&Type de service";
            // 
            // avDateEnvoie
            // 
            this.avDateEnvoie.BackColor = System.Drawing.SystemColors.Control;
            this.avDateEnvoie.IsUsed = false;
            this.avDateEnvoie.Location = new System.Drawing.Point(639, 36);
            this.avDateEnvoie.Name = "avDateEnvoie";
            this.avDateEnvoie.Size = new System.Drawing.Size(125, 20);
            this.avDateEnvoie.TabIndex = 13;
            // 
            // avDateRetour
            // 
            this.avDateRetour.BackColor = System.Drawing.SystemColors.Control;
            this.avDateRetour.IsUsed = false;
            this.avDateRetour.Location = new System.Drawing.Point(639, 62);
            this.avDateRetour.Name = "avDateRetour";
            this.avDateRetour.Size = new System.Drawing.Size(125, 20);
            this.avDateRetour.TabIndex = 15;
            // 
            // avDateRecup
            // 
            this.avDateRecup.BackColor = System.Drawing.SystemColors.Control;
            this.avDateRecup.IsUsed = false;
            this.avDateRecup.Location = new System.Drawing.Point(639, 88);
            this.avDateRecup.Name = "avDateRecup";
            this.avDateRecup.Size = new System.Drawing.Size(125, 20);
            this.avDateRecup.TabIndex = 17;
            // 
            // avDateCreat
            // 
            this.avDateCreat.BackColor = System.Drawing.SystemColors.Control;
            this.avDateCreat.DateMin = null;
            this.avDateCreat.Location = new System.Drawing.Point(639, 7);
            this.avDateCreat.Name = "avDateCreat";
            this.avDateCreat.Size = new System.Drawing.Size(125, 21);
            this.avDateCreat.TabIndex = 11;
            // 
            // vLabel1
            // 
            this.vLabel1.Location = new System.Drawing.Point(395, 7);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(103, 21);
            this.vLabel1.TabIndex = 10;
            this.vLabel1.Text = "Date de création";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel2
            // 
            this.vLabel2.Location = new System.Drawing.Point(395, 36);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(103, 21);
            this.vLabel2.TabIndex = 12;
            this.vLabel2.Text = "Date d\'envoi";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel3
            // 
            this.vLabel3.Location = new System.Drawing.Point(395, 62);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(103, 21);
            this.vLabel3.TabIndex = 14;
            this.vLabel3.Text = "Date de retour";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel4
            // 
            this.vLabel4.Location = new System.Drawing.Point(395, 88);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(178, 21);
            this.vLabel4.TabIndex = 16;
            this.vLabel4.Text = "Date de récupération";
            this.vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vTextClient
            // 
            this.vTextClient.AcceptsReturn = true;
            this.vTextClient.ForceColor = false;
            this.vTextClient.Location = new System.Drawing.Point(0, 112);
            this.vTextClient.Multiline = true;
            this.vTextClient.Name = "vTextClient";
            this.vTextClient.Size = new System.Drawing.Size(366, 116);
            this.vTextClient.SupportTransparency = false;
            this.vTextClient.TabIndex = 7;
            this.vTextClient.TextInterieur = "";
            // 
            // vTextPersonnel
            // 
            this.vTextPersonnel.AcceptsReturn = true;
            this.vTextPersonnel.ForceColor = false;
            this.vTextPersonnel.Location = new System.Drawing.Point(0, 255);
            this.vTextPersonnel.Multiline = true;
            this.vTextPersonnel.Name = "vTextPersonnel";
            this.vTextPersonnel.Size = new System.Drawing.Size(366, 116);
            this.vTextPersonnel.SupportTransparency = false;
            this.vTextPersonnel.TabIndex = 9;
            this.vTextPersonnel.TextInterieur = "";
            // 
            // vLabel5
            // 
            this.vLabel5.Location = new System.Drawing.Point(3, 88);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(366, 21);
            this.vLabel5.TabIndex = 6;
            this.vLabel5.Text = "Note pour le &client";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel6
            // 
            this.vLabel6.Location = new System.Drawing.Point(3, 231);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(360, 21);
            this.vLabel6.TabIndex = 8;
            this.vLabel6.Text = "Note pour le &personnel";
            this.vLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vDejaRegle
            // 
            this.vDejaRegle.AutoSize = true;
            this.vDejaRegle.ImageFromIconPack = null;
            this.vDejaRegle.Location = new System.Drawing.Point(639, 149);
            this.vDejaRegle.Name = "vDejaRegle";
            this.vDejaRegle.Size = new System.Drawing.Size(72, 17);
            this.vDejaRegle.TabIndex = 20;
            this.vDejaRegle.Text = "déjà réglé";
            this.vDejaRegle.UseVisualStyleBackColor = false;
            // 
            // vLabel7
            // 
            this.vLabel7.Location = new System.Drawing.Point(395, 122);
            this.vLabel7.Name = "vLabel7";
            this.vLabel7.Size = new System.Drawing.Size(214, 21);
            this.vLabel7.TabIndex = 18;
            this.vLabel7.Text = "&Prix de vente";
            this.vLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vPrix
            // 
            this.vPrix.BackColor = System.Drawing.SystemColors.Window;
            this.vPrix.Champs = "pvt";
            this.vPrix.FileSchema = this.ts_suivis;
            this.vPrix.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vPrix.Location = new System.Drawing.Point(639, 122);
            this.vPrix.Name = "vPrix";
            this.vPrix.Size = new System.Drawing.Size(125, 21);
            this.vPrix.TabIndex = 19;
            // 
            // ts_suivis
            // 
            this.ts_suivis.Table = "ts_suivis";
            // 
            // vControlCode
            // 
            this.vControlCode.Champs = "code";
            this.vControlCode.FileSchema = this.fcode;
            this.vControlCode.ForceColor = false;
            this.vControlCode.KeepDisplay = false;
            this.vControlCode.Location = new System.Drawing.Point(398, 184);
            this.vControlCode.Name = "vControlCode";
            this.vControlCode.Size = new System.Drawing.Size(333, 20);
            this.vControlCode.SupportTransparency = false;
            this.vControlCode.TabIndex = 21;
            this.vControlCode.TextInterieur = "Recherche par code modele ou code barres";
            this.vControlCode.TypeRecherche = LectureCodeBarres.TypeRecherche.Critères;
            this.vControlCode.EvRechercheTerminee += new System.EventHandler<piu_GestionStock.EventArgsSelect>(this.vControlCode_EvRechercheTerminee);
            // 
            // fcode
            // 
            this.fcode.Table = "code";
            // 
            // vButton1
            // 
            this.vButton1.IconSize = 32;
            this.vButton1.ImageFromIconPack = "enlever";
            this.vButton1.Location = new System.Drawing.Point(737, 182);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new System.Drawing.Size(27, 23);
            this.vButton1.TabIndex = 22;
            this.vToolTip.SetToolTip(this.vButton1, "Supprimer un article de la liste");
            this.vButton1.UseVisualStyleBackColor = true;
            this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
            // 
            // vLabel8
            // 
            this.vLabel8.Location = new System.Drawing.Point(3, 35);
            this.vLabel8.Name = "vLabel8";
            this.vLabel8.Size = new System.Drawing.Size(123, 21);
            this.vLabel8.TabIndex = 2;
            this.vLabel8.Text = "Magasin";
            this.vLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // avClient
            // 
            this.avClient.BackColor = System.Drawing.SystemColors.Control;
            this.avClient.FormSize = new System.Drawing.Size(0, 0);
            this.avClient.IgnoreRef = "";
            this.avClient.Location = new System.Drawing.Point(193, 61);
            this.avClient.Name = "avClient";
            this.avClient.Size = new System.Drawing.Size(176, 21);
            this.avClient.TabIndex = 5;
            this.avClient.TableToUse = AvTextBox.AvRechFile.table.Table_CLIENTS;
            // 
            // avTicketService
            // 
            this.avTicketService.BackColor = System.Drawing.SystemColors.Control;
            this.avTicketService.FormSize = new System.Drawing.Size(0, 0);
            this.avTicketService.IgnoreRef = "";
            this.avTicketService.Location = new System.Drawing.Point(193, 7);
            this.avTicketService.Name = "avTicketService";
            this.avTicketService.Size = new System.Drawing.Size(176, 21);
            this.avTicketService.TabIndex = 1;
            this.avTicketService.TableToUse = AvTextBox.AvRechFile.table.TS_PARAMS;
            // 
            // avMagasin
            // 
            this.avMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.avMagasin.FormSize = new System.Drawing.Size(0, 0);
            this.avMagasin.IgnoreRef = "";
            this.avMagasin.Location = new System.Drawing.Point(193, 34);
            this.avMagasin.Name = "avMagasin";
            this.avMagasin.Size = new System.Drawing.Size(176, 21);
            this.avMagasin.TabIndex = 3;
            this.avMagasin.TableToUse = AvTextBox.AvRechFile.table.TRT_LIEUX;
            // 
            // vLabel9
            // 
            this.vLabel9.Location = new System.Drawing.Point(3, 63);
            this.vLabel9.Name = "vLabel9";
            this.vLabel9.Size = new System.Drawing.Size(123, 21);
            this.vLabel9.TabIndex = 4;
            this.vLabel9.Text = "Client";
            this.vLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // listRef1
            // 
            this.listRef1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.listRef1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.listRef1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.listRef1.BClone = null;
            this.listRef1.BCreer = null;
            this.listRef1.BModifier = null;
            this.listRef1.BSelect = null;
            this.listRef1.BSupprimer = null;
            this.listRef1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.listRef1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.listRef1.ColorGrille = System.Drawing.Color.LightGray;
            this.listRef1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.listRef1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.listRef1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.listRef1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.listRef1.FenetrePop = false;
            this.listRef1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.listRef1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.listRef1.Location = new System.Drawing.Point(398, 211);
            this.listRef1.Metro = false;
            this.listRef1.Name = "listRef1";
            this.listRef1.SelectNiveauTree = 0;
            this.listRef1.Size = new System.Drawing.Size(366, 160);
            this.listRef1.TabIndex = 23;
            this.listRef1.TailleHeader = 20;
            this.listRef1.Tailleligne = 18;
            this.listRef1.TailleSupHeader = 20;
            this.listRef1.Text = "listRef1";
            this.listRef1.TreeColumn = null;
            this.listRef1.TypeFormSaisie = "";
            // 
            // ModifGestionService
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.listRef1);
            this.Controls.Add(this.avMagasin);
            this.Controls.Add(this.vLabel9);
            this.Controls.Add(this.avTicketService);
            this.Controls.Add(this.avClient);
            this.Controls.Add(this.vLabel8);
            this.Controls.Add(this.vButton1);
            this.Controls.Add(this.vControlCode);
            this.Controls.Add(this.vPrix);
            this.Controls.Add(this.vLabel7);
            this.Controls.Add(this.vDejaRegle);
            this.Controls.Add(this.vLabel6);
            this.Controls.Add(this.vLabel5);
            this.Controls.Add(this.vTextPersonnel);
            this.Controls.Add(this.vTextClient);
            this.Controls.Add(this.vLabel4);
            this.Controls.Add(this.vLabel3);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.avDateCreat);
            this.Controls.Add(this.avDateRecup);
            this.Controls.Add(this.avDateRetour);
            this.Controls.Add(this.avDateEnvoie);
            this.Controls.Add(this.vLibelle);
            this.Name = "ModifGestionService";
            this.Size = new System.Drawing.Size(775, 380);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        private VegaControl.VLabel vLibelle;
        private ObnoTor.AvDateNull avDateEnvoie;
        private ObnoTor.AvDateNull avDateRetour;
        private ObnoTor.AvDateNull avDateRecup;
        private ObnoTor.AvDate avDateCreat;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VLabel vLabel3;
        private VegaControl.VLabel vLabel4;
        private VegaControl.VTextBox vTextClient;
        private VegaControl.VTextBox vTextPersonnel;
        private VegaControl.VLabel vLabel5;
        private VegaControl.VLabel vLabel6;
        private VegaControl.VCheckBox vDejaRegle;
        private VegaControl.VLabel vLabel7;
        private LienSGBDM.UIs.SchemaNumericUpDown vPrix;
        private LectureCodeBarres.ControlCode vControlCode;
        private VegaControl.VButton vButton1;
        private LienSGBDM.UIs.FileSchema fcode;
        private VegaControl.VLabel vLabel8;
        private AvTextBox.AvRechFile avClient;
        private AvTextBox.AvRechFile avTicketService;
        private AvTextBox.AvRechFile avMagasin;
        private VegaControl.VLabel vLabel9;
        private ListRef listRef1;
        private LienSGBDM.UIs.FileSchema ts_suivis;
    }
}

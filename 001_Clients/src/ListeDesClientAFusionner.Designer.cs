using System.Drawing;
using System.Windows.Forms;

namespace Clients
{
	partial class ListeDesClientAFusionner
	{
		private System.ComponentModel.IContainer components;
		private VegaControl.Templates.VButtonTemplate vFermer;
		private VegaControl.VPanel vPRecherche;
		private VegaControl.VGroupBox vGroupBox1;
		private VegaControl.VCheckBox vCTel;
		private VegaControl.VCheckBox vCMail;
		private VegaControl.VCheckBox vCCPV;
		private VegaControl.VCheckBox vCAdr;
		private VegaControl.VCheckBox vCNom;
		private VegaControl.VButton vDoublons;
		private BrowseDoubleMembre browseDoubleMembre1;
		private Listes.BColumnHeader bClient;
		private Listes.BColumnHeader bAdresses;
		private Listes.BColumnHeader bVille;
		private Listes.BColumnHeader bMail;
		private Listes.BColumnHeader bTel;
		private Listes.BColumnHeader bIndice;

		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			vFermer = new VegaControl.Templates.VButtonTemplate();
			vPRecherche = new VegaControl.VPanel();
			vGroupBox1 = new VegaControl.VGroupBox();
			vCTel = new VegaControl.VCheckBox();
			vCMail = new VegaControl.VCheckBox();
			vCCPV = new VegaControl.VCheckBox();
			vCAdr = new VegaControl.VCheckBox();
			vCNom = new VegaControl.VCheckBox();
			vDoublons = new VegaControl.VButton();
			browseDoubleMembre1 = new BrowseDoubleMembre();
			bClient = new Listes.BColumnHeader();
			bAdresses = new Listes.BColumnHeader();
			bVille = new Listes.BColumnHeader();
			bMail = new Listes.BColumnHeader();
			bTel = new Listes.BColumnHeader();
			bIndice = new Listes.BColumnHeader();
			vPRecherche.SuspendLayout();
			vGroupBox1.SuspendLayout();
			SuspendLayout();
			// 
			// vFermer
			// 
			vFermer.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Fermer;
			vFermer.Location = new Point( 453, 408 );
			vFermer.Name = "vFermer";
			vFermer.TabIndex = 0;
			vToolTip.SetToolTip( vFermer, "Ferme la fenêtre" );
			vFermer.UseVisualStyleBackColor = true;
			vFermer.Click += new System.EventHandler( vFermer_Click );
			// 
			// vPRecherche
			// 
			vPRecherche.Controls.Add( vGroupBox1 );
			vPRecherche.Controls.Add( vDoublons );
			vPRecherche.Dock = DockStyle.Top;
			vPRecherche.Location = new Point( 0, 0 );
			vPRecherche.Name = "vPRecherche";
			vPRecherche.Size = new Size( 540, 159 );
			vPRecherche.TabIndex = 1;
			vToolTip.SetToolTip( vPRecherche, "" );
			// 
			// vGroupBox1
			// 
			vGroupBox1.BackColor = SystemColors.Control;
			vGroupBox1.Controls.Add( vCTel );
			vGroupBox1.Controls.Add( vCMail );
			vGroupBox1.Controls.Add( vCCPV );
			vGroupBox1.Controls.Add( vCAdr );
			vGroupBox1.Controls.Add( vCNom );
			vGroupBox1.Location = new Point( 12, 12 );
			vGroupBox1.Name = "vGroupBox1";
			vGroupBox1.Size = new Size( 272, 134 );
			vGroupBox1.TabIndex = 8;
			vGroupBox1.TabStop = false;
			vGroupBox1.Text = "Recherche de correspondance dans : ";
			vToolTip.SetToolTip( vGroupBox1, "" );
			// 
			// vCTel
			// 
			vCTel.AutoSize = true;
			vCTel.Checked = true;
			vCTel.CheckState = CheckState.Checked;
			vCTel.ImageFromIconPack = null;
			vCTel.Location = new Point( 6, 111 );
			vCTel.Name = "vCTel";
			vCTel.Size = new Size( 82, 17 );
			vCTel.TabIndex = 4;
			vCTel.Text = "Téléphones";
			vToolTip.SetToolTip( vCTel, "" );
			vCTel.UseVisualStyleBackColor = false;
			// 
			// vCMail
			// 
			vCMail.AutoSize = true;
			vCMail.Checked = true;
			vCMail.CheckState = CheckState.Checked;
			vCMail.ImageFromIconPack = null;
			vCMail.Location = new Point( 6, 88 );
			vCMail.Name = "vCMail";
			vCMail.Size = new Size( 50, 17 );
			vCMail.TabIndex = 3;
			vCMail.Text = "Mails";
			vToolTip.SetToolTip( vCMail, "" );
			vCMail.UseVisualStyleBackColor = false;
			// 
			// vCCPV
			// 
			vCCPV.AutoSize = true;
			vCCPV.Checked = true;
			vCCPV.CheckState = CheckState.Checked;
			vCCPV.ImageFromIconPack = null;
			vCCPV.Location = new Point( 6, 65 );
			vCCPV.Name = "vCCPV";
			vCCPV.Size = new Size( 134, 17 );
			vCCPV.TabIndex = 2;
			vCCPV.Text = "Codes postaux et villes";
			vToolTip.SetToolTip( vCCPV, "" );
			vCCPV.UseVisualStyleBackColor = false;
			// 
			// vCAdr
			// 
			vCAdr.AutoSize = true;
			vCAdr.Checked = true;
			vCAdr.CheckState = CheckState.Checked;
			vCAdr.ImageFromIconPack = null;
			vCAdr.Location = new Point( 6, 42 );
			vCAdr.Name = "vCAdr";
			vCAdr.Size = new Size( 69, 17 );
			vCAdr.TabIndex = 1;
			vCAdr.Text = "Adresses";
			vToolTip.SetToolTip( vCAdr, "" );
			vCAdr.UseVisualStyleBackColor = false;
			// 
			// vCNom
			// 
			vCNom.AutoSize = true;
			vCNom.Checked = true;
			vCNom.CheckState = CheckState.Checked;
			vCNom.ImageFromIconPack = null;
			vCNom.Location = new Point( 6, 19 );
			vCNom.Name = "vCNom";
			vCNom.Size = new Size( 108, 17 );
			vCNom.TabIndex = 0;
			vCNom.Text = "Noms et prenoms";
			vToolTip.SetToolTip( vCNom, "" );
			vCNom.UseVisualStyleBackColor = false;
			// 
			// vDoublons
			// 
			vDoublons.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			vDoublons.IconSize = 32;
			vDoublons.ImageAlign = ContentAlignment.MiddleLeft;
			vDoublons.ImageFromIconPack = "VClient";
			vDoublons.Location = new Point( 379, 123 );
			vDoublons.MultiLineLabel = true;
			vDoublons.Name = "vDoublons";
			vDoublons.Size = new Size( 149, 23 );
			vDoublons.TabIndex = 7;
			vDoublons.Text = "Recherche de Doublons";
			vToolTip.SetToolTip( vDoublons, "Recherchde de doublons dans la base clients" );
			vDoublons.UseVisualStyleBackColor = true;
			vDoublons.Click += new System.EventHandler( vDoublons_Click );
			// 
			// browseDoubleMembre1
			// 
			browseDoubleMembre1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			browseDoubleMembre1.BackColor_ligne1 = Color.FromArgb( 220, 232, 255 );
			browseDoubleMembre1.BackColor_ligne2 = SystemColors.Window;
			browseDoubleMembre1.BClone = null;
			browseDoubleMembre1.BCreer = null;
			browseDoubleMembre1.BModifier = null;
			browseDoubleMembre1.BSelect = null;
			browseDoubleMembre1.BSupprimer = null;
			browseDoubleMembre1.ColorDisable = SystemColors.GrayText;
			browseDoubleMembre1.ColorFondTotal = SystemColors.Window;
			browseDoubleMembre1.ColorGrille = Color.LightGray;
			browseDoubleMembre1.ColorPreSelectFond = Color.FromArgb( 233, 242, 250 );
			browseDoubleMembre1.ColorSelectContour = SystemColors.Highlight;
			browseDoubleMembre1.ColorSelectFond = Color.FromArgb( 189, 219, 248 );
			browseDoubleMembre1.ColorTotal = SystemColors.WindowText;
			browseDoubleMembre1.Columns.AddRange( new Listes.BColumnHeader[] { bClient, bAdresses, bVille, bMail, bTel, bIndice } );
			browseDoubleMembre1.FenetrePop = false;
			browseDoubleMembre1.ForeColor_ligne1 = SystemColors.WindowText;
			browseDoubleMembre1.ForeColor_ligne2 = SystemColors.WindowText;
			browseDoubleMembre1.Location = new Point( 12, 165 );
			browseDoubleMembre1.Metro = false;
			browseDoubleMembre1.Name = "browseDoubleMembre1";
			browseDoubleMembre1.SelectNiveauTree = 0;
			browseDoubleMembre1.Size = new Size( 516, 237 );
			browseDoubleMembre1.TabIndex = 2;
			browseDoubleMembre1.TailleHeader = 20;
			browseDoubleMembre1.Tailleligne = 18;
			browseDoubleMembre1.TailleSupHeader = 20;
			browseDoubleMembre1.Text = "browseDoubleMembre1";
			vToolTip.SetToolTip( browseDoubleMembre1, "" );
			browseDoubleMembre1.TreeColumn = bClient;
			browseDoubleMembre1.TypeFormSaisie = "";
			// 
			// bClient
			// 
			bClient.ColFont = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bClient.ColForeColor = Color.Black;
			bClient.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bClient.ForeColor = SystemColors.ControlText;
			bClient.FormatChamp = DalvaFen.ColumnCasing.Upper;
			bClient.IconPackImg = null;
			bClient.ListView = browseDoubleMembre1;
			bClient.MargeColumn = new Rectangle( 0, 0, 0, 0 );
			bClient.SFont = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bClient.Text = "Noms et prénoms";
			bClient.Width = 80;
			// 
			// bAdresses
			// 
			bAdresses.ColFont = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bAdresses.ColForeColor = Color.Black;
			bAdresses.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bAdresses.ForeColor = SystemColors.ControlText;
			bAdresses.FormatChamp = DalvaFen.ColumnCasing.Upper;
			bAdresses.IconPackImg = null;
			bAdresses.ListView = browseDoubleMembre1;
			bAdresses.MargeColumn = new Rectangle( 0, 0, 0, 0 );
			bAdresses.SFont = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bAdresses.Text = "Adresses";
			bAdresses.Width = 160;
			// 
			// bVille
			// 
			bVille.ColFont = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bVille.ColForeColor = Color.Black;
			bVille.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bVille.ForeColor = SystemColors.ControlText;
			bVille.FormatChamp = DalvaFen.ColumnCasing.Upper;
			bVille.IconPackImg = null;
			bVille.ListView = browseDoubleMembre1;
			bVille.MargeColumn = new Rectangle( 0, 0, 0, 0 );
			bVille.SFont = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bVille.Text = "Codes postaux et ville";
			bVille.Width = 80;
			// 
			// bMail
			// 
			bMail.ColFont = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bMail.ColForeColor = Color.Black;
			bMail.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bMail.ForeColor = SystemColors.ControlText;
			bMail.FormatChamp = DalvaFen.ColumnCasing.Normal;
			bMail.IconPackImg = null;
			bMail.ListView = browseDoubleMembre1;
			bMail.MargeColumn = new Rectangle( 0, 0, 0, 0 );
			bMail.SFont = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bMail.Text = "Email";
			bMail.Width = 160;
			// 
			// bTel
			// 
			bTel.ColFont = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bTel.ColForeColor = Color.Black;
			bTel.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bTel.ForeColor = SystemColors.ControlText;
			bTel.FormatChamp = DalvaFen.ColumnCasing.Upper;
			bTel.IconPackImg = null;
			bTel.ListView = browseDoubleMembre1;
			bTel.MargeColumn = new Rectangle( 0, 0, 0, 0 );
			bTel.SFont = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bTel.Text = "Téléphones";
			bTel.Width = 160;
			// 
			// bIndice
			// 
			bIndice.ColFont = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bIndice.ColForeColor = Color.Black;
			bIndice.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bIndice.ForeColor = SystemColors.ControlText;
			bIndice.FormatChamp = DalvaFen.ColumnCasing.Pourcentage;
			bIndice.IconPackImg = null;
			bIndice.ListView = browseDoubleMembre1;
			bIndice.MargeColumn = new Rectangle( 0, 0, 0, 0 );
			bIndice.SFont = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			bIndice.Text = "Indice de comfiance";
			// 
			// ListeDesClientAFusionner
			// 
			AutoScaleDimensions = new SizeF( 6F, 13F );
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = vFermer;
			ClientSize = new Size( 540, 443 );
			Controls.Add( browseDoubleMembre1 );
			Controls.Add( vPRecherche );
			Controls.Add( vFermer );
			Name = "ListeDesClientAFusionner";
			Text = "Recherche de doublons dans la base clients";
			vToolTip.SetToolTip( this, "" );
			vPRecherche.ResumeLayout( false );
			vGroupBox1.ResumeLayout( false );
			vGroupBox1.PerformLayout();
			ResumeLayout( false );
		}
	}
}

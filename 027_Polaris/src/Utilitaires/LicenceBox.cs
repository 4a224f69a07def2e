/*
 * Installs a licence on the replication service, either by validating it online or from a key the
 * user types in after phoning. The user first loads a licence XML file, which enables the online
 * button; the OK button needs that file plus text in all five key boxes. Both paths run in a
 * DesignProgress.Traitment worker: a string is handed in through ContextData, and success is
 * reported back through ContextReturnData. The online path asks the validation URL for the server
 * ID, then falls into the same replicator install that the manual path uses. One completion
 * handler closes the dialog with OK and opens the welcome window when the install succeeded.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

using logger;
using RepClient;
using Parametre;
using NetworkLayer.Comm;
using LoadResources;

namespace Polaris.Utilitaires
{
	/// <summary>
	/// Fenêtre d'installation de la licence.
	/// </summary>
	internal class LicenceBox : ObnoTor.VForm
	{
		#region Constant
		/// <summary>
		/// Base address of the validation service; RecordLicenceByNet appends its query string to
		/// it.
		/// </summary>
		private static readonly string URL_VALIDATING = "https://licences.example/licence-validation/";

		#endregion

		#region Constructeur / Destructeur de la classe

		/// <summary>
		/// Constructeur de la classe
		/// </summary>
		private string gUID = "";
		/// <summary>
		/// Host list passed unchanged to RepStream.OpenMultiHosts when the licence is sent to the
		/// replicator.
		/// </summary>
		private string MultiHosts= "";
		/// <summary>
		/// Previous NUR value. A negative value is shown as "n/a", and only values above zero are
		/// added to the online request, so zero is displayed but never sent.
		/// </summary>
		private int oldNUR = -1;
		/// <summary>
		/// Secret is the unblock code shown to the user in vLabelCDeblock and, on the online path,
		/// sent as magic_id. OK starts disabled because no licence file is loaded yet.
		/// </summary>
		public LicenceBox( string MultiHosts , string Secret , int OldNUR )
		{
			this.MultiHosts = MultiHosts ;
			this.gUID = Secret;
			this.oldNUR = OldNUR;
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
			// L'identifiant unique
			this.vLabel1.Text = this.vLabel1.Text.Replace("{PRODUCT_NAME}", LoadPack.ProductName);
			this.vLabelCDeblock.Text = this.gUID;
			this.vButtonOK.Enabled = false;
			if(this.oldNUR < 0){
				this.vLabelNUR.Text = "PNUR : n/a";
			}else{
				this.vLabelNUR.Text = "PNUR : "+this.oldNUR.ToString();
			}
		}
		/// <summary>
		/// Font nettoyer les ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		
		#region Composants implantés dans le concepteur
		private VegaControl.VPictureBox pictureBox1;
		private VegaControl.VLabel vLabel1;
		private VegaControl.VSeparator vSeparator1;
		private VegaControl.VSeparator vSeparator2;
		private VegaControl.VLabel vLabel2;
		private VegaControl.VLabel vLabel3;
		private VegaControl.VLabel vLabel4;
		private VegaControl.VLabel vLabel5;
		private VegaControl.VLabel vLabel6;
		private VegaControl.VLabel vLabelCDeblock;
		private VegaControl.VLabel vLabel7;
		private VegaControl.VLabel vLabel8;
		private VegaControl.VLabel vLabel9;
		private VegaControl.VTextBox vTextBox3;
		private VegaControl.VLabel vLabel14;
		private VegaControl.VLabel vLabel15;
		private VegaControl.VLabel vLabel16;
		private VegaControl.VTextBox vTBKey2;
		private VegaControl.VLabel vLabel19;
		private VegaControl.VLabel vLabel13;
		private VegaControl.VTextBox vTBKey3;
		private VegaControl.VTextBox vTBKey4;
		private VegaControl.VTextBox vTBKey1;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private VegaControl.VButton vButtonSearchLicence;
		private VegaControl.VTextBox vLicence;
		private VegaControl.VTextBox vTBKey0;
		private VegaControl.VLabel vLabel10;
		private VegaControl.VLabel vLabel11;
		private VegaControl.VLabel vLabel12;
		private VegaControl.VButton vButtonInternet;
		/// <summary>
		/// Stays null until a file loads successfully and is reset to null when a load fails, which
		/// keeps OK disabled through CheckIfValid.
		/// </summary>
		private IOLicence.IOLicence myLicence;
		private VegaControl.VLabel vLabelNUR;
		private VegaControl.Templates.VButtonTemplate vAnnuler;
		private VegaControl.Templates.VButtonTemplate vButtonOK;

		#endregion

		#region Code généré par le Concepteur de formulaire Windows
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenceBox));
			this.pictureBox1 = new VegaControl.VPictureBox();
			this.vLabel1 = new VegaControl.VLabel();
			this.vSeparator1 = new VegaControl.VSeparator();
			this.vSeparator2 = new VegaControl.VSeparator();
			this.vLabel2 = new VegaControl.VLabel();
			this.vLabel3 = new VegaControl.VLabel();
			this.vLabel4 = new VegaControl.VLabel();
			this.vLabel5 = new VegaControl.VLabel();
			this.vLabel6 = new VegaControl.VLabel();
			this.vLabelCDeblock = new VegaControl.VLabel();
			this.vLabel7 = new VegaControl.VLabel();
			this.vLabel8 = new VegaControl.VLabel();
			this.vLabel9 = new VegaControl.VLabel();
			this.vTextBox3 = new VegaControl.VTextBox();
			this.vLabel14 = new VegaControl.VLabel();
			this.vLabel15 = new VegaControl.VLabel();
			this.vLabel16 = new VegaControl.VLabel();
			this.vTBKey2 = new VegaControl.VTextBox();
			this.vLabel19 = new VegaControl.VLabel();
			this.vTBKey3 = new VegaControl.VTextBox();
			this.vTBKey4 = new VegaControl.VTextBox();
			this.vTBKey1 = new VegaControl.VTextBox();
			this.vButtonSearchLicence = new VegaControl.VButton();
			this.vLicence = new VegaControl.VTextBox();
			this.vLabel13 = new VegaControl.VLabel();
			this.vTBKey0 = new VegaControl.VTextBox();
			this.vLabel10 = new VegaControl.VLabel();
			this.vLabel11 = new VegaControl.VLabel();
			this.vLabel12 = new VegaControl.VLabel();
			this.vButtonInternet = new VegaControl.VButton();
			this.vLabelNUR = new VegaControl.VLabel();
			this.vAnnuler = new VegaControl.Templates.VButtonTemplate();
			this.vButtonOK = new VegaControl.Templates.VButtonTemplate();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.SystemColors.Control;
			this.pictureBox1.ImageFromIconPack = "licence";
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(56, 48);
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			this.vToolTip.SetToolTip(this.pictureBox1, "");
			// 
			// vLabel1
			// 
			this.vLabel1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left)));
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(72, 10);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(406, 48);
			this.vLabel1.TabIndex = 0;
			this.vLabel1.Text = "{PRODUCT_NAME} a détecté que la licence d\'utilisation du programme n\'a pas été in" +
    "stallée sur le serveur de réplication selectionné et donc, que l\'utilisation de " +
    "ce dernier est impossible. ";
			this.vToolTip.SetToolTip(this.vLabel1, "");
			// 
			// vSeparator1
			// 
			this.vSeparator1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left)));
			this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
			this.vSeparator1.InverseColor = true;
			this.vSeparator1.Location = new System.Drawing.Point(6, 88);
			this.vSeparator1.Name = "vSeparator1";
			this.vSeparator1.Size = new System.Drawing.Size(468, 8);
			this.vSeparator1.TabIndex = 2;
			this.vSeparator1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSeparator1, "");
			// 
			// vSeparator2
			// 
			this.vSeparator2.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
			this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
			this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
			this.vSeparator2.InverseColor = true;
			this.vSeparator2.Location = new System.Drawing.Point(6, 472);
			this.vSeparator2.Name = "vSeparator2";
			this.vSeparator2.Size = new System.Drawing.Size(468, 16);
			this.vSeparator2.TabIndex = 29;
			this.vSeparator2.TabStop = false;
			this.vToolTip.SetToolTip(this.vSeparator2, "");
			// 
			// vLabel2
			// 
			this.vLabel2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left)));
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(72, 56);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(412, 29);
			this.vLabel2.TabIndex = 1;
			this.vLabel2.Text = "Suivez les instructions ci-dessous pour enregistrer cette copie du logiciel ou bie" +
    "n annuler l\'opération en cours et choisissez un autre serveur de réplication.";
			this.vToolTip.SetToolTip(this.vLabel2, "");
			// 
			// vLabel3
			// 
			this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel3.Location = new System.Drawing.Point(6, 232);
			this.vLabel3.Name = "vLabel3";
			this.vLabel3.Size = new System.Drawing.Size(448, 24);
			this.vLabel3.TabIndex = 10;
			this.vLabel3.Text = "3. Sinon, téléphonez au (+33) 0 1 00 00 00 00...";
			this.vToolTip.SetToolTip(this.vLabel3, "");
			// 
			// vLabel4
			// 
			this.vLabel4.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left)));
			this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel4.Location = new System.Drawing.Point(35, 256);
			this.vLabel4.Name = "vLabel4";
			this.vLabel4.Size = new System.Drawing.Size(444, 32);
			this.vLabel4.TabIndex = 11;
			this.vLabel4.Text = "Notre accueil téléphonique est ouvert du Lundi au Vendredi, de 9h à 12h et de 14h" +
    " à 18h.";
			this.vToolTip.SetToolTip(this.vLabel4, "");
			// 
			// vLabel5
			// 
			this.vLabel5.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left)));
			this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel5.Location = new System.Drawing.Point(8, 288);
			this.vLabel5.Name = "vLabel5";
			this.vLabel5.Size = new System.Drawing.Size(468, 24);
			this.vLabel5.TabIndex = 12;
			this.vLabel5.Text = "4. Indiquez le code de déblocage au technicien...";
			this.vToolTip.SetToolTip(this.vLabel5, "");
			// 
			// vLabel6
			// 
			this.vLabel6.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left)));
			this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel6.Location = new System.Drawing.Point(32, 312);
			this.vLabel6.Name = "vLabel6";
			this.vLabel6.Size = new System.Drawing.Size(444, 40);
			this.vLabel6.TabIndex = 17;
			this.vLabel6.Text = resources.GetString("vLabel6.Text");
			this.vToolTip.SetToolTip(this.vLabel6, "");
			// 
			// vLabelCDeblock
			// 
			this.vLabelCDeblock.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.vLabelCDeblock.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelCDeblock.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.vLabelCDeblock.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vLabelCDeblock.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelCDeblock.Location = new System.Drawing.Point(274, 352);
			this.vLabelCDeblock.Name = "vLabelCDeblock";
			this.vLabelCDeblock.Size = new System.Drawing.Size(200, 24);
			this.vLabelCDeblock.TabIndex = 15;
			this.vLabelCDeblock.Text = "123-456-78";
			this.vLabelCDeblock.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.vToolTip.SetToolTip(this.vLabelCDeblock, "");
			// 
			// vLabel7
			// 
			this.vLabel7.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left)));
			this.vLabel7.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vLabel7.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel7.Location = new System.Drawing.Point(8, 384);
			this.vLabel7.Name = "vLabel7";
			this.vLabel7.Size = new System.Drawing.Size(468, 24);
			this.vLabel7.TabIndex = 18;
			this.vLabel7.Text = "5. Enfin, recopier ci-dessous la clé de déverrouillage !";
			this.vToolTip.SetToolTip(this.vLabel7, "");
			// 
			// vLabel8
			// 
			this.vLabel8.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left)));
			this.vLabel8.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel8.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel8.Location = new System.Drawing.Point(32, 408);
			this.vLabel8.Name = "vLabel8";
			this.vLabel8.Size = new System.Drawing.Size(444, 40);
			this.vLabel8.TabIndex = 19;
			this.vLabel8.Text = "Notre technicien vous a donné une clé correspondante au code de déblocage que vou" +
    "s lui avez fourni. Veuillez entrer cette clé dans l\'espace ci-dessous et appuyez" +
    " sur le bouton OK.";
			this.vToolTip.SetToolTip(this.vLabel8, "");
			// 
			// vLabel9
			// 
			this.vLabel9.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel9.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vLabel9.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel9.Location = new System.Drawing.Point(6, 99);
			this.vLabel9.Name = "vLabel9";
			this.vLabel9.Size = new System.Drawing.Size(448, 20);
			this.vLabel9.TabIndex = 3;
			this.vLabel9.Text = "1. Entrez le fichier licence.";
			this.vToolTip.SetToolTip(this.vLabel9, "");
			// 
			// vTextBox3
			// 
			this.vTextBox3.ForceColor = false;
			this.vTextBox3.Location = new System.Drawing.Point(408, 1048);
			this.vTextBox3.MaxLength = 2;
			this.vTextBox3.Name = "vTextBox3";
			this.vTextBox3.Size = new System.Drawing.Size(40, 20);
			this.vTextBox3.TabIndex = 22;
			this.vTextBox3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.vToolTip.SetToolTip(this.vTextBox3, "");
			// 
			// vLabel14
			// 
			this.vLabel14.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.vLabel14.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel14.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.vLabel14.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vLabel14.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel14.Location = new System.Drawing.Point(332, 336);
			this.vLabel14.Name = "vLabel14";
			this.vLabel14.Size = new System.Drawing.Size(144, 24);
			this.vLabel14.TabIndex = 13;
			this.vLabel14.Text = "123-456-78";
			this.vLabel14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.vToolTip.SetToolTip(this.vLabel14, "");
			// 
			// vLabel15
			// 
			this.vLabel15.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel15.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel15.Location = new System.Drawing.Point(189, 451);
			this.vLabel15.Name = "vLabel15";
			this.vLabel15.Size = new System.Drawing.Size(20, 16);
			this.vLabel15.TabIndex = 23;
			this.vLabel15.Text = "-";
			this.vLabel15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.vToolTip.SetToolTip(this.vLabel15, "");
			// 
			// vLabel16
			// 
			this.vLabel16.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel16.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel16.Location = new System.Drawing.Point(383, 451);
			this.vLabel16.Name = "vLabel16";
			this.vLabel16.Size = new System.Drawing.Size(20, 16);
			this.vLabel16.TabIndex = 27;
			this.vLabel16.Text = "-";
			this.vLabel16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.vToolTip.SetToolTip(this.vLabel16, "");
			// 
			// vTBKey2
			// 
			this.vTBKey2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.vTBKey2.ForceColor = false;
			this.vTBKey2.Location = new System.Drawing.Point(215, 450);
			this.vTBKey2.MaxLength = 10;
			this.vTBKey2.Name = "vTBKey2";
			this.vTBKey2.Size = new System.Drawing.Size(65, 20);
			this.vTBKey2.TabIndex = 24;
			this.vTBKey2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.vToolTip.SetToolTip(this.vTBKey2, "");
			this.vTBKey2.TextChanged += new System.EventHandler(this.vTBKey2_TextChanged);
			// 
			// vLabel19
			// 
			this.vLabel19.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel19.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel19.Location = new System.Drawing.Point(286, 450);
			this.vLabel19.Name = "vLabel19";
			this.vLabel19.Size = new System.Drawing.Size(20, 16);
			this.vLabel19.TabIndex = 25;
			this.vLabel19.Text = "-";
			this.vLabel19.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.vToolTip.SetToolTip(this.vLabel19, "");
			// 
			// vTBKey3
			// 
			this.vTBKey3.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.vTBKey3.ForceColor = false;
			this.vTBKey3.Location = new System.Drawing.Point(312, 451);
			this.vTBKey3.MaxLength = 10;
			this.vTBKey3.Name = "vTBKey3";
			this.vTBKey3.Size = new System.Drawing.Size(65, 20);
			this.vTBKey3.TabIndex = 26;
			this.vTBKey3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.vToolTip.SetToolTip(this.vTBKey3, "");
			this.vTBKey3.TextChanged += new System.EventHandler(this.vTBKey3_TextChanged);
			// 
			// vTBKey4
			// 
			this.vTBKey4.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.vTBKey4.ForceColor = false;
			this.vTBKey4.Location = new System.Drawing.Point(409, 451);
			this.vTBKey4.MaxLength = 10;
			this.vTBKey4.Name = "vTBKey4";
			this.vTBKey4.Size = new System.Drawing.Size(65, 20);
			this.vTBKey4.TabIndex = 28;
			this.vTBKey4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.vToolTip.SetToolTip(this.vTBKey4, "");
			this.vTBKey4.TextChanged += new System.EventHandler(this.vTBKey4_TextChanged);
			// 
			// vTBKey1
			// 
			this.vTBKey1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.vTBKey1.ForceColor = false;
			this.vTBKey1.Location = new System.Drawing.Point(118, 450);
			this.vTBKey1.MaxLength = 10;
			this.vTBKey1.Name = "vTBKey1";
			this.vTBKey1.Size = new System.Drawing.Size(65, 20);
			this.vTBKey1.TabIndex = 22;
			this.vTBKey1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.vToolTip.SetToolTip(this.vTBKey1, "");
			this.vTBKey1.TextChanged += new System.EventHandler(this.vTBKey1_TextChanged);
			// 
			// vButtonSearchLicence
			// 
			this.vButtonSearchLicence.IconSize = 32;
			this.vButtonSearchLicence.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonSearchLicence.ImageFromIconPack = "disk";
			this.vButtonSearchLicence.Location = new System.Drawing.Point(399, 160);
			this.vButtonSearchLicence.MultiLineLabel = true;
			this.vButtonSearchLicence.Name = "vButtonSearchLicence";
			this.vButtonSearchLicence.Size = new System.Drawing.Size(75, 23);
			this.vButtonSearchLicence.TabIndex = 6;
			this.vButtonSearchLicence.Text = "&Chercher";
			this.vToolTip.SetToolTip(this.vButtonSearchLicence, "");
			this.vButtonSearchLicence.Click += new System.EventHandler(this.vButtonSearchLicence_Click);
			// 
			// vLicence
			// 
			this.vLicence.BackColor = System.Drawing.SystemColors.Window;
			this.vLicence.ForceColor = false;
			this.vLicence.Location = new System.Drawing.Point(55, 162);
			this.vLicence.Name = "vLicence";
			this.vLicence.ReadOnly = true;
			this.vLicence.Size = new System.Drawing.Size(338, 20);
			this.vLicence.TabIndex = 5;
			this.vLicence.Text = "(aucun)";
			this.vToolTip.SetToolTip(this.vLicence, "");
			// 
			// vLabel13
			// 
			this.vLabel13.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left)));
			this.vLabel13.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel13.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel13.Location = new System.Drawing.Point(30, 119);
			this.vLabel13.Name = "vLabel13";
			this.vLabel13.Size = new System.Drawing.Size(444, 40);
			this.vLabel13.TabIndex = 4;
			this.vLabel13.Text = "Appuyez sur le bouton ci-contre et utilisez la fenêtre qui va s\'ouvrir pour indiqu" +
    "er au programme où se trouve le fichier licence. Ce dernier est généralement fou" +
    "rni sous forme de disquette.";
			this.vToolTip.SetToolTip(this.vLabel13, "");
			// 
			// vTBKey0
			// 
			this.vTBKey0.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.vTBKey0.ForceColor = false;
			this.vTBKey0.Location = new System.Drawing.Point(46, 450);
			this.vTBKey0.MaxLength = 10;
			this.vTBKey0.Name = "vTBKey0";
			this.vTBKey0.Size = new System.Drawing.Size(40, 20);
			this.vTBKey0.TabIndex = 20;
			this.vTBKey0.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.vToolTip.SetToolTip(this.vTBKey0, "");
			this.vTBKey0.TextChanged += new System.EventHandler(this.vTBKey0_TextChanged);
			// 
			// vLabel10
			// 
			this.vLabel10.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel10.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel10.Location = new System.Drawing.Point(92, 452);
			this.vLabel10.Name = "vLabel10";
			this.vLabel10.Size = new System.Drawing.Size(20, 16);
			this.vLabel10.TabIndex = 21;
			this.vLabel10.Text = "-";
			this.vLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.vToolTip.SetToolTip(this.vLabel10, "");
			// 
			// vLabel11
			// 
			this.vLabel11.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left)));
			this.vLabel11.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel11.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel11.Location = new System.Drawing.Point(35, 210);
			this.vLabel11.Name = "vLabel11";
			this.vLabel11.Size = new System.Drawing.Size(253, 22);
			this.vLabel11.TabIndex = 8;
			this.vLabel11.Text = "Cliquez sur le bouton ci-contre :";
			this.vToolTip.SetToolTip(this.vLabel11, "");
			// 
			// vLabel12
			// 
			this.vLabel12.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel12.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vLabel12.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel12.Location = new System.Drawing.Point(8, 186);
			this.vLabel12.Name = "vLabel12";
			this.vLabel12.Size = new System.Drawing.Size(448, 24);
			this.vLabel12.TabIndex = 7;
			this.vLabel12.Text = "2. Si vous avez Internet :";
			this.vToolTip.SetToolTip(this.vLabel12, "");
			// 
			// vButtonInternet
			// 
			this.vButtonInternet.Enabled = false;
			this.vButtonInternet.IconSize = 32;
			this.vButtonInternet.ImageFromIconPack = null;
			this.vButtonInternet.Location = new System.Drawing.Point(320, 205);
			this.vButtonInternet.MultiLineLabel = true;
			this.vButtonInternet.Name = "vButtonInternet";
			this.vButtonInternet.Size = new System.Drawing.Size(154, 23);
			this.vButtonInternet.TabIndex = 9;
			this.vButtonInternet.Text = "&M\'enregistrer par Internet";
			this.vToolTip.SetToolTip(this.vButtonInternet, "");
			this.vButtonInternet.UseVisualStyleBackColor = true;
			this.vButtonInternet.Click += new System.EventHandler(this.vButtonInternet_Click);
			// 
			// vLabelNUR
			// 
			this.vLabelNUR.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.vLabelNUR.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelNUR.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.vLabelNUR.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vLabelNUR.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelNUR.Location = new System.Drawing.Point(154, 352);
			this.vLabelNUR.Name = "vLabelNUR";
			this.vLabelNUR.Size = new System.Drawing.Size(114, 24);
			this.vLabelNUR.TabIndex = 14;
			this.vLabelNUR.Text = "123-456-78";
			this.vLabelNUR.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.vToolTip.SetToolTip(this.vLabelNUR, "");
			// 
			// vAnnuler
			// 
			this.vAnnuler.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.vAnnuler.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.StandardBottomDialogButton;
			this.vAnnuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vAnnuler.IconSize = 32;
			this.vAnnuler.Image = null;
			this.vAnnuler.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vAnnuler.ImageFromIconPack = "Annuler";
			this.vAnnuler.Location = new System.Drawing.Point(399, 493);
			this.vAnnuler.MultiLineLabel = true;
			this.vAnnuler.Name = "vAnnuler";
			this.vAnnuler.Size = new System.Drawing.Size(75, 23);
			this.vAnnuler.TabIndex = 32;
			this.vAnnuler.Text = "&Annuler";
			this.vToolTip.SetToolTip(this.vAnnuler, "");
			this.vAnnuler.UseVisualStyleBackColor = true;
			this.vAnnuler.Click += new System.EventHandler(this.vButtonCancel_Click);
			// 
			// vButtonOK
			// 
			this.vButtonOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.vButtonOK.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.ImportantBottomDialogButton;
			this.vButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.vButtonOK.IconSize = 32;
			this.vButtonOK.Image = null;
			this.vButtonOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonOK.ImageFromIconPack = "Ok";
			this.vButtonOK.Location = new System.Drawing.Point(318, 493);
			this.vButtonOK.MultiLineLabel = true;
			this.vButtonOK.Name = "vButtonOK";
			this.vButtonOK.Size = new System.Drawing.Size(75, 23);
			this.vButtonOK.TabIndex = 33;
			this.vButtonOK.Text = "&Valider";
			this.vToolTip.SetToolTip(this.vButtonOK, "");
			this.vButtonOK.UseVisualStyleBackColor = true;
			this.vButtonOK.Click += new System.EventHandler(this.vButtonOK_Click);
			// 
			// LicenceBox
			// 
			this.AcceptButton = this.vButtonOK;
			this.CancelButton = this.vAnnuler;
			this.ClientSize = new System.Drawing.Size(486, 528);
			this.Controls.Add(this.vButtonOK);
			this.Controls.Add(this.vAnnuler);
			this.Controls.Add(this.vLabelNUR);
			this.Controls.Add(this.vButtonInternet);
			this.Controls.Add(this.vLabel11);
			this.Controls.Add(this.vLabel12);
			this.Controls.Add(this.vLabel10);
			this.Controls.Add(this.vTBKey0);
			this.Controls.Add(this.vTextBox3);
			this.Controls.Add(this.vLabel9);
			this.Controls.Add(this.vLabel8);
			this.Controls.Add(this.vLabel7);
			this.Controls.Add(this.vLabelCDeblock);
			this.Controls.Add(this.vLabel6);
			this.Controls.Add(this.vLabel5);
			this.Controls.Add(this.vLabel4);
			this.Controls.Add(this.vLabel3);
			this.Controls.Add(this.vLabel2);
			this.Controls.Add(this.vSeparator2);
			this.Controls.Add(this.vSeparator1);
			this.Controls.Add(this.vLabel1);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.vLabel14);
			this.Controls.Add(this.vLabel15);
			this.Controls.Add(this.vLabel16);
			this.Controls.Add(this.vTBKey2);
			this.Controls.Add(this.vLabel19);
			this.Controls.Add(this.vTBKey3);
			this.Controls.Add(this.vTBKey4);
			this.Controls.Add(this.vTBKey1);
			this.Controls.Add(this.vButtonSearchLicence);
			this.Controls.Add(this.vLicence);
			this.Controls.Add(this.vLabel13);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LicenceBox";
			this.Text = "Installation de la licence nécessaire";
			this.vToolTip.SetToolTip(this, "");
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The first key box moves focus to the next tab stop once it holds 3 characters, while the
		/// other four boxes move on at 7. Every key handler re-runs CheckIfValid so the OK button
		/// follows the current contents.
		/// </summary>
		private void vTBKey0_TextChanged(object sender, System.EventArgs e)
		{
			if (this.vTBKey0.Text.Length >= 3) {
				// Arguments: forward, tab stops only, not nested, wrap around to the first
				// control.
				this.SelectNextControl(this.vTBKey0, true, true, false, true);
			}
			this.CheckIfValid();
		}

		/// <summary>
		/// Same pattern with a 7-character threshold, repeated for vTBKey2 to vTBKey4.
		/// </summary>
		private void vTBKey1_TextChanged(object sender, System.EventArgs e)
		{
			if (this.vTBKey1.Text.Length >= 7) {
				this.SelectNextControl(this.vTBKey1, true, true, false, true);
			}
			this.CheckIfValid();
		}

		private void vTBKey2_TextChanged(object sender, System.EventArgs e)
		{
			if (this.vTBKey2.Text.Length >= 7) {
				this.SelectNextControl(this.vTBKey2, true, true, false, true);
			}
			this.CheckIfValid();
		}

		private void vTBKey3_TextChanged(object sender, System.EventArgs e)
		{
			if (this.vTBKey3.Text.Length >= 7) {
				this.SelectNextControl(this.vTBKey3, true, true, false, true);
			}
			this.CheckIfValid();
		}

		private void vTBKey4_TextChanged(object sender, System.EventArgs e)
		{
			if (this.vTBKey4.Text.Length >= 7) {
				this.SelectNextControl(this.vTBKey4, true, true, false, true);
			}
			this.CheckIfValid();
		}

		private void vButtonSearchLicence_Click(object sender, System.EventArgs e)
		{
			// Lets the user pick one .xml licence file. CheckIfValid runs at the end even when the
			// dialog is cancelled, so a previously loaded licence keeps its state.
			OpenFileDialog ofd = new OpenFileDialog();
			// Définition des paramètres du dialogue
			ofd.RestoreDirectory = true;
			ofd.Title = LoadPack.Translate("Choisir le fichier licence...");
			ofd.Multiselect = false;
			ofd.AddExtension = true;
			ofd.DefaultExt = ".xml";
			ofd.Filter = "Fichiers licence (*.xml)|*.xml";

			// Affichage du dialogue
			if (ofd.ShowDialog() == DialogResult.OK) {
				try {
					// A new IOLicence replaces any earlier one, and the box shows "ID - Name"; for
					// example, licence 42 named Demo gives "42 - Demo".
					this.myLicence = new IOLicence.IOLicence();
					this.myLicence.LoadLicenceFromDisk(ofd.FileName);
					this.vLicence.Text = string.Format("{0} - {1}",
						myLicence.LicenceID, myLicence.Name);
					this.vButtonInternet.Enabled = true;
				} catch (Exception ex) {
					// A load failure undoes all three effects (Internet button, displayed text,
					// licence object), so the form never shows a file that is not loaded, and then
					// logs the error.
					this.vButtonInternet.Enabled = false;
					this.vLicence.Text = LoadPack.Translate("(aucun)");
					this.myLicence = null;
					ULog.AppLog.Error(new FENBEZO_Exception(ex, 33554470));
				}
			}

			this.CheckIfValid();
		}

		private void CheckIfValid()
		{
			// OK requires a loaded licence and text in all five key boxes; only emptiness is
			// checked, not length or format.
			if (this.myLicence != null) {
				if (this.vTBKey0.Text != "" && this.vTBKey1.Text != "" && this.vTBKey2.Text != ""
					&& this.vTBKey3.Text != "" && this.vTBKey4.Text != "") {
					this.vButtonOK.Enabled = true;
				} else {
					this.vButtonOK.Enabled = false;
				}
			} else {
				this.vButtonOK.Enabled = false;
			}
		}

		private void vButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		#region Enregistrement par le réseau

		/// <summary>
		/// Worker for the online path. On entry, ContextData holds the unblock code. The method
		/// replaces it with the install string and then calls RecordLicenceOnReplicator itself, so
		/// both stages run inside one Traitment. ContextReturnData stays false unless that install
		/// succeeds.
		/// </summary>
		private void RecordLicenceByNet(DesignProgress.Traitment Traitment, TemplateObjet.ProgressStats Stats) {
			// On dit par défaut que l'on a aps pu faire l'enregistrement
			Traitment.ContextReturnData = false;
			string URLRecording;
			// Step 0 is the contact step added by vButtonInternet_Click; this method advances its
			// progress count twice.
			Stats.ChangeToStep(0 /* index de l'étape */, 3/* nombre de travailleurs dans cette étape */);
			Stats.CurrentNbMade++;
			// The nur parameter is added only when oldNUR is above zero.
			if (this.oldNUR >0){
				URLRecording = string.Format("{0}?action=validate&magic_id={1}&licence_id={2}&passphrase={3}&nur={4}",
				                             URL_VALIDATING, Traitment.ContextData,
				                             this.myLicence.LicenceID, this.myLicence.Passphrase,this.oldNUR);
			}else{
				URLRecording = string.Format("{0}?action=validate&magic_id={1}&licence_id={2}&passphrase={3}",
				                             URL_VALIDATING, Traitment.ContextData,
				                             this.myLicence.LicenceID, this.myLicence.Passphrase);
			}
			// Cleared before the request starts, so the wait loop below waits for this request's
			// completion and not an earlier one.
			this._AnswerServerDelock = null;
			var client = new System.Net.WebClient();
			// Pour palier à un bug sur le proxy on s'interdit le cache
			client.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.BypassCache);
			client.DownloadStringCompleted += this.Client_DownloadStringCompleted;
			client.DownloadStringAsync(new System.Uri(URLRecording));
			try {
				// The download runs asynchronously while this thread polls every 100 ms.
				// CancelCheck lets a user cancel raise CancelException, which cancels the download
				// and is rethrown. A failed download rethrows its Error.
				while (this._AnswerServerDelock == null) {
					Traitment.CancelCheck();
					System.Threading.Thread.Sleep(100);
				}
				if (this._AnswerServerDelock.Error != null) {
					throw this._AnswerServerDelock.Error;
				}
			} catch (TemplateObjet.CancelException cex) {
				client.CancelAsync();
				throw cex;
			}

			// On a obtenu une réponse ou pas
			string ServerAnswer = this._AnswerServerDelock.Result;
			Traitment.CancelCheck();
			Stats.CurrentNbMade++;
			// On regarde si on a une réponse positive ou non
			if (ServerAnswer.Substring(0,3) != "100" ) {
				if (ServerAnswer.Substring(0,3) == "666") {
					throw new Exception(LoadResources.LoadPack.Translate("Votre licence a été désavouée par le distributeur et n'est plus valide. Prenez contact avec lui pour obtenir de plus amples renseignements."));
				} else {
					throw new Exception(ServerAnswer.Replace("\n",""));
				}
			}
			// la réponse du serveur doit être de cette forme :
			// 100 OK
			// 9B60-4D0C-71F5-D589-34CE [Magic ID du serveur]
			
			string[] ServerMagicID = ServerAnswer.Split('\n')[1].Split('-');
			// The second reply line is split on '-' and must yield at least five parts. The
			// install string is the first group, a space, the five groups rejoined with '-', a
			// space, then the licence XML as UTF-8 Base64; for example, "AB-CD-EF-GH-IJ" gives "AB
			// AB-CD-EF-GH-IJ " followed by the Base64.
			Traitment.ContextData = string.Format("{0} {0}-{1}-{2}-{3}-{4} {5}",
			                                      ServerMagicID[0], ServerMagicID[1],
			                                      ServerMagicID[2], ServerMagicID[3],
			                                      ServerMagicID[4],
			                                      Convert.ToBase64String(Encoding.UTF8.GetBytes(this.myLicence.LicenceXML)));
			
			// Enregistrement sur le réplicateur
			this.RecordLicenceOnReplicator(Traitment, Stats);
		}

		private System.Net.DownloadStringCompletedEventArgs _AnswerServerDelock;
		/// <summary>
		/// Only stores the event args; the polling loop in RecordLicenceByNet reads them.
		/// </summary>
		private void Client_DownloadStringCompleted(object sender, System.Net.DownloadStringCompletedEventArgs e) {
			this._AnswerServerDelock = e;
		}

		#endregion Enregistrement par le réseau

		#region Enregistrement sur le réplicateur

		/// <summary>
		/// Sends the install string from ContextData to the replicator and sets ContextReturnData
		/// to true only on answer code 250. It is reached directly from vButtonOK_Click or at the
		/// end of RecordLicenceByNet.
		/// </summary>
		private void RecordLicenceOnReplicator(DesignProgress.Traitment Traitment, TemplateObjet.ProgressStats Stats) {
			// On dit par défaut que l'on a aps pu faire l'enregistrement
			Traitment.ContextReturnData = false;
			Stats.ChangeToStep(Stats.CurrentStepIndex++, 3 /* nombre de travailleurs dans cette étape */);
			Stats.CurrentNbMade++;

			// on lance l'installation de la licence
			string Licence = (string)Traitment.ContextData;
			// Waits about one second in ten 100 ms slices, checking for cancel between each,
			// before connecting.
			for (int i = 0; i < 10 ; i++) {
				Traitment.CancelCheck();
				System.Threading.Thread.Sleep(100);
			}

			Traitment.CancelCheck();
			
			// The stream is closed in finally, so it is released whether the send succeeds,
			// returns another code or throws; exceptions still propagate out of the worker.
			RepStream rst = new RepStream();
			try
			{
				OpenConfig rc = new OpenConfig();
				// Connects in install mode, with zipping off unless the user parameter
				// ParamsRepLinkActivateZip is true.
				rc.bInstallMode=true;
				rst.DisableZipping = !Parametre.CurrentUser.Params.GetBool("ParamsRepLinkActivateZip");
				rst.OpenMultiHosts(Traitment, this.MultiHosts,"","",rc);
				VNWPacket PQ = VNWPacket.BuildQuery("INSTALL",Licence);
				VNWPacket PR = rst.Send( Traitment, PQ );
				// Any other answer code leaves ContextReturnData false, which the completion
				// handler logs as a failure.
				if ((int)PR.AnswerCode == 250)  // OK
				{
					// C'est bon
					Traitment.ContextReturnData = true;
				}
			}
			finally
			{
				rst.Close();
			}
		}
		#endregion Enregistrement sur le réplicateur

		#region Enregistrement de la licence

		/// <summary>
		/// Manual path: one progress step and RecordLicenceOnReplicator as the worker. The install
		/// string is built from the five typed boxes in the same layout RecordLicenceByNet builds
		/// from the server reply; for example, boxes "AB", "CD", "EF", "GH", "IJ" give "AB
		/// AB-CD-EF-GH-IJ " plus the Base64 XML. CheckIfValid enables OK only once myLicence is
		/// loaded.
		/// </summary>
		private void vButtonOK_Click(object sender, System.EventArgs e)
		{
			// Lancement du traitement
			var Traitment = new DesignProgress.Traitment();
			Traitment.Title = LoadPack.Translate("Enregistrement de la licence");
			Traitment.Stats.AddStep(new TemplateObjet.ProgressStep(LoadPack.Translate("Enregistrement de la licence..."),
			                                                       LoadPack.Translate("Le programme enregistre la licence que vous avez fournie sur votre service de réplication. En fonction de cette dernière, l'opération peut prendre un peu de temps..."),
			                                                       false));
			Traitment.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(this.RecordLicenceOnReplicator);
			Traitment.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(this.RecordLicenceOnReplicator_TraitmentComplete);
			Traitment.QuietTime = 1;
			Traitment.ContextData = string.Format("{0} {0}-{1}-{2}-{3}-{4} {5}",
			                                      this.vTBKey0.Text, this.vTBKey1.Text,
			                                      this.vTBKey2.Text, this.vTBKey3.Text,
			                                      this.vTBKey4.Text,
			                                      Convert.ToBase64String(Encoding.UTF8.GetBytes(this.myLicence.LicenceXML)));
			Traitment.BeginExecute(this);
		}

		/// <summary>
		/// Shared by both paths. With no exception and ContextReturnData true, it sets DialogResult
		/// to OK, shows Bienvenue modally, and closes only after that window is dismissed. A false
		/// result logs a message and leaves the dialog open for another try. When ex is set,
		/// nothing happens here and ErrorHandled is left unchanged.
		/// </summary>
		private void RecordLicenceOnReplicator_TraitmentComplete(DesignProgress.Traitment Traitment, System.Exception ex, ref bool ErrorHandled) {
			if (ex == null) {
				if ((bool)Traitment.ContextReturnData) {
					this.DialogResult = DialogResult.OK;
					var f = new Polaris.GestionConnexions.Bienvenue();
					f.ShowDialog();
					this.Close();
				} else {
					logger.ULog.AppLog.Error("L'installation de la licence sur le service de réplication a échouée, veuillez recommencer !");
				}
			}
		}

		/// <summary>
		/// Online path: two progress steps, RecordLicenceByNet as the worker, and the unblock code
		/// shown in vLabelCDeblock as the starting ContextData. This button is enabled only after a
		/// licence file has loaded.
		/// </summary>
		private void vButtonInternet_Click(object sender, System.EventArgs e)
		{
			// Lancement du traitement
			var Traitment = new DesignProgress.Traitment();
			Traitment.Title = LoadPack.Translate("Enregistrement de la licence");
			Traitment.Stats.AddStep(new TemplateObjet.ProgressStep(LoadPack.Translate("Contact de CybeVio..."),
			                                                       LoadPack.Translate("Le programme contacte notre serveur de licence pour vous obtenir une autorisation, cela ne devrait pas être long..."),
			                                                       false));
			Traitment.Stats.AddStep(new TemplateObjet.ProgressStep(LoadPack.Translate("Enregistrement de la licence..."),
			                                                       LoadPack.Translate("Le programme enregistre la licence que vous avez fournie sur votre service de réplication. En fonction de cette dernière, l'opération peut prendre un peu de temps..."),
			                                                       false));
			Traitment.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(this.RecordLicenceByNet);
			Traitment.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(this.RecordLicenceOnReplicator_TraitmentComplete);
			Traitment.QuietTime = 1;
			Traitment.ContextData = this.vLabelCDeblock.Text;
			Traitment.BeginExecute(this);
		}
		#endregion Enregistrement de la licence
	}
}

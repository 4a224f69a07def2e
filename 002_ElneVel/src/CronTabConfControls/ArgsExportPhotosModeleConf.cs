/*
 * Configuration control for a scheduled photo export: SaveToString turns the photo size, fill
 * colour, maximum-size option, row filter and delivery settings into an XML argument string, and
 * LoadFromString puts such a string back into the controls. Both methods give the filter component
 * the same FROM clause before reading or writing its XML filter. The constructor narrows the
 * delivery panel to FTP with ConsiderOnly and sets its help text.
 */
using EditionsSpec.Cron;
using LoadResources;
using DalvaFen;
using RepGestionBase.Utilitaire;
using RepGestionBase.Utilitaire.TacheCron;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Templates;

namespace ElneVel.CronTabConfControls
{
	public class ArgsExportPhotosModeleConf : VegaControl.VUserControl, RepGestionBase.Utilitaire.TacheCron.ICronConfControl
	{
		/// <summary>
		/// Holds the argument object last built by SaveToString or loaded by LoadFromString; each
		/// call replaces it.
		/// </summary>
		private ExportPhotosModeleCronArgs _data = null;
		private IContainer components = null;
		private VegaControl.VPanel panel1;
		private VegaControl.VGroupBox vGroupBox1;
		private VegaControl.VTooltip vTooltip1;
        private ElneVel.LocalControls.SendWorkControl sendWorkControl1;
		private VegaControl.VGroupBox vGroupBox3;
		private ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent1;
		private AvTextBox.AvCouleurs avCouleurs1;
		private VegaControl.VLabel vLabel3;
		private VegaControl.VLabel vLabel2;
		private VegaControl.VCheckBox vCheckBox1;
		private VegaControl.VLabel vLabel1;
		private VegaControl.VNumericUpDown vNumericUpDownH;
		private VegaControl.VNumericUpDown vNumericUpDownW;
		private ExtractionWindow.FiltreBouton filtreBouton1;

		public ArgsExportPhotosModeleConf()
		{
			this.InitializeComponent();

			this.sendWorkControl1.ConsiderOnly( SendWorkMethods.FTP);
			// The help text lists the placeholders the file name may contain and forbids both
			// slash characters.
			this.sendWorkControl1.SetText( LoadPack.Translate( "Vous pouvez utiliser dans le nom les raccourcis suivants : <Modele>, <Niveau1>, <Niveau2>, <Niveau3>, <Niveau4>, <photo>, <critmod> et <Ordre>. Les caractères «\\» et «/» sont interdits."));
		}

		public void PostData( string NoProfil)
		{
			// This control has nothing to post for a profile.
			return;
		}

		/// <summary>
		/// Utilisé pour la sauvegarde de la donnée dans la DB
		/// </summary>
		public string SaveToString( )
		{
			// A new object is built on each save, so values from an earlier load are not carried
			// into the result.
			this._data = new ExportPhotosModeleCronArgs();

			bool bOk = true;
			if (!this.sendWorkControl1.CheckData())
			{
				bOk = false;
			}

			if( !bOk )
			{
				// When the delivery panel rejects its input, an empty string is returned and
				// nothing is serialized.
				return "";
			}

			this._data.Height = vNumericUpDownH.ValueInt;
			this._data.Width = vNumericUpDownW.ValueInt;
			this._data.HTMLColor = StringSQL.getHTMLColorCode(avCouleurs1.Color);
			// Strict is the inverse of the checkbox that treats the sizes as maximums: checked
			// saves Strict as false.
			this._data.Strict = !vCheckBox1.Checked;
			this._data.Filename = this.sendWorkControl1.Filename;

			// The same join of critmod, photo sequence, photo and modele is given here and in
			// LoadFromString, so a saved filter is read against the tables it was built on.
			this.frontEndFilterComponent1.FilterQuery("FROM critmod AS c LEFT JOIN listesequencephoto AS ls ON(c.no_sequencephoto = ls.no_sequencephoto) LEFT JOIN photo AS p ON(ls.no_photo = p.no_photo) LEFT JOIN modele AS m ON(c.no_modele = m.no_modele)");
			this._data.Filters = this.frontEndFilterComponent1.XMLFilter;

			// File sets protocol and path on the URL already in _data. FTP and Email replace the
			// URL with the panel's, and Email also saves address and subject. Any other method
			// leaves URL as constructed.
			switch( this.sendWorkControl1.SelectedMethod)
			{
				case SendWorkMethods.File:
				{
					this._data.URL.Protocol = "file";
					this._data.URL.Path = this.sendWorkControl1.FilePath;
					break;
				}
				case SendWorkMethods.FTP:
				{
					this._data.URL = this.sendWorkControl1.URLAddress;
					break;
				}
				case SendWorkMethods.Email:
				{
					this._data.URL = this.sendWorkControl1.URLAddress;
					this._data.EmailAddress = this.sendWorkControl1.EMail;
					this._data.EmailSubject = this.sendWorkControl1.Subject;
					break;
				}
			}

			return ( this._data.ToXml());
		}
		/// <summary>
		/// Utilisé pour l'affichage d'une XML existante
		/// </summary>
		public void LoadFromString( string XML)
		{
			// An empty string, or XML that LoadFromXML turns into null, falls back to default
			// arguments.
			if (XML != "")
			{
				this._data = ExportPhotosModeleCronArgs.LoadFromXML(XML);
				if (this._data == null)
				{
					this._data = new ExportPhotosModeleCronArgs();
				}
			}
			else
			{
				this._data = new ExportPhotosModeleCronArgs();
			}

			this.frontEndFilterComponent1.FilterQuery("FROM critmod AS c LEFT JOIN listesequencephoto AS ls ON(c.no_sequencephoto = ls.no_sequencephoto) LEFT JOIN photo AS p ON(ls.no_photo = p.no_photo) LEFT JOIN modele AS m ON(c.no_modele = m.no_modele)");
			this.frontEndFilterComponent1.XMLFilter = this._data.Filters;

			this.vNumericUpDownH.ValueInt = this._data.Height;
			this.vNumericUpDownW.ValueInt = this._data.Width;
			try
			{
				// A colour code that cannot be converted falls back to white, the same colour the
				// designer sets at startup.
				this.avCouleurs1.Color = StringSQL.FromHTMLColorCode(this._data.HTMLColor);
			}
			catch
			{
				this.avCouleurs1.Color = Color.White;
			}
			this.vCheckBox1.Checked = !this._data.Strict;
			this.sendWorkControl1.SetProtocol( ( this._data.URL), this._data.Filename,  this._data.EmailAddress,
				this._data.EmailSubject, "");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the child controls go through the base
			// class.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.panel1 = new VegaControl.VPanel();
            this.vGroupBox3 = new VegaControl.VGroupBox();
            this.filtreBouton1 = new ExtractionWindow.FiltreBouton();
            this.sendWorkControl1 = new ElneVel.LocalControls.SendWorkControl();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.vLabel3 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.vCheckBox1 = new VegaControl.VCheckBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.vNumericUpDownH = new VegaControl.VNumericUpDown();
            this.vNumericUpDownW = new VegaControl.VNumericUpDown();
            this.avCouleurs1 = new AvTextBox.AvCouleurs();
            this.vTooltip1 = new VegaControl.VTooltip();
            this.frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
            this.panel1.SuspendLayout();
            this.vGroupBox3.SuspendLayout();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.vGroupBox3);
            this.panel1.Controls.Add(this.sendWorkControl1);
            this.panel1.Controls.Add(this.vGroupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(700, 467);
            this.panel1.TabIndex = 3;
            this.vTooltip1.SetToolTip(this.panel1, "");
            // 
            // vGroupBox3
            // 
            this.vGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox3.Controls.Add(this.filtreBouton1);
            this.vGroupBox3.Location = new System.Drawing.Point(293, 3);
            this.vGroupBox3.Name = "vGroupBox3";
            this.vGroupBox3.Size = new System.Drawing.Size(404, 55);
            this.vGroupBox3.TabIndex = 3;
            this.vGroupBox3.TabStop = false;
            this.vGroupBox3.Text = "Choix des filtres à appliquer à la requête";
            this.vTooltip1.SetToolTip(this.vGroupBox3, "");
            // 
            // filtreBouton1
            // 
            this.filtreBouton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.filtreBouton1.BackColor = System.Drawing.SystemColors.Control;
            this.filtreBouton1.ButtonType = ExtractionWindow.FiltreBouton.FilterButtonType.FilterNoButton;
            this.filtreBouton1.FilterComponent = this.frontEndFilterComponent1;
            this.filtreBouton1.Location = new System.Drawing.Point(301, 19);
            this.filtreBouton1.Name = "filtreBouton1";
            this.filtreBouton1.Size = new System.Drawing.Size(97, 33);
            this.filtreBouton1.TabIndex = 1;
            this.vTooltip1.SetToolTip(this.filtreBouton1, "");
            // 
            // frontEndFilterComponent1
            // 
            this.frontEndFilterComponent1.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.Exclude;
            this.frontEndFilterComponent1.Name_OwnedFilter = "";
            this.frontEndFilterComponent1.No_OwnedFilter = "";
            this.frontEndFilterComponent1.XMLFilter = "";
            // 
            // sendWorkControl1
            // 
            this.sendWorkControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sendWorkControl1.AutoScroll = true;
            this.sendWorkControl1.BackColor = System.Drawing.SystemColors.Control;
            this.sendWorkControl1.Destinataires = "";
            this.sendWorkControl1.EMail = "";
            this.sendWorkControl1.Filename = "";
            this.sendWorkControl1.FilePath = "";
            this.sendWorkControl1.Location = new System.Drawing.Point(293, 64);
            this.sendWorkControl1.MinimumSize = new System.Drawing.Size(398, 339);
            this.sendWorkControl1.Name = "sendWorkControl1";
            this.sendWorkControl1.SaisieFilename = true;
            this.sendWorkControl1.SelectedMethod = RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.File;
            this.sendWorkControl1.Size = new System.Drawing.Size(407, 403);
            this.sendWorkControl1.Subject = "";
            this.sendWorkControl1.TabIndex = 1;
            this.vTooltip1.SetToolTip(this.sendWorkControl1, "");
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vLabel3);
            this.vGroupBox1.Controls.Add(this.vLabel2);
            this.vGroupBox1.Controls.Add(this.vCheckBox1);
            this.vGroupBox1.Controls.Add(this.vLabel1);
            this.vGroupBox1.Controls.Add(this.vNumericUpDownH);
            this.vGroupBox1.Controls.Add(this.vNumericUpDownW);
            this.vGroupBox1.Controls.Add(this.avCouleurs1);
            this.vGroupBox1.Location = new System.Drawing.Point(3, 3);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(284, 205);
            this.vGroupBox1.TabIndex = 0;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Paramètres d\'exportation";
            this.vTooltip1.SetToolTip(this.vGroupBox1, "");
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(41, 116);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(222, 16);
            this.vLabel3.TabIndex = 6;
            this.vLabel3.Text = "Couleur de remplissage : ";
            this.vTooltip1.SetToolTip(this.vLabel3, "");
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(26, 49);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(115, 15);
            this.vLabel2.TabIndex = 5;
            this.vLabel2.Text = "Hauteur des photos :";
            this.vTooltip1.SetToolTip(this.vLabel2, "");
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.AutoSize = true;
            this.vCheckBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(29, 78);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(239, 17);
            this.vCheckBox1.TabIndex = 4;
            this.vCheckBox1.Text = "Interpréter ces valeurs comme des maximums";
            this.vTooltip1.SetToolTip(this.vCheckBox1, "");
            this.vCheckBox1.UseVisualStyleBackColor = true;
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(26, 22);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(115, 15);
            this.vLabel1.TabIndex = 3;
            this.vLabel1.Text = "Largeur des photos :";
            this.vTooltip1.SetToolTip(this.vLabel1, "");
            // 
            // vNumericUpDownH
            // 
            this.vNumericUpDownH.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownH.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownH.Location = new System.Drawing.Point(147, 46);
            this.vNumericUpDownH.Maximum = new decimal(new int[] {
            16384,
            0,
            0,
            0});
            this.vNumericUpDownH.Minimum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.vNumericUpDownH.Name = "vNumericUpDownH";
            this.vNumericUpDownH.Size = new System.Drawing.Size(59, 21);
            this.vNumericUpDownH.TabIndex = 2;
            this.vNumericUpDownH.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.vTooltip1.SetToolTip(this.vNumericUpDownH, "");
            this.vNumericUpDownH.Value = new decimal(new int[] {
            512,
            0,
            0,
            0});
            // 
            // vNumericUpDownW
            // 
            this.vNumericUpDownW.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownW.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownW.Location = new System.Drawing.Point(147, 19);
            this.vNumericUpDownW.Maximum = new decimal(new int[] {
            16384,
            0,
            0,
            0});
            this.vNumericUpDownW.Minimum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.vNumericUpDownW.Name = "vNumericUpDownW";
            this.vNumericUpDownW.Size = new System.Drawing.Size(59, 21);
            this.vNumericUpDownW.TabIndex = 1;
            this.vNumericUpDownW.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.vTooltip1.SetToolTip(this.vNumericUpDownW, "");
            this.vNumericUpDownW.Value = new decimal(new int[] {
            512,
            0,
            0,
            0});
            // 
            // avCouleurs1
            // 
            this.avCouleurs1.BackColor = System.Drawing.SystemColors.Control;
            this.avCouleurs1.Color = System.Drawing.Color.White;
            this.avCouleurs1.DefaultColor = System.Drawing.Color.Empty;
            this.avCouleurs1.Location = new System.Drawing.Point(44, 135);
            this.avCouleurs1.Name = "avCouleurs1";
            this.avCouleurs1.Size = new System.Drawing.Size(219, 25);
            this.avCouleurs1.TabIndex = 0;
            this.vTooltip1.SetToolTip(this.avCouleurs1, "");
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            this.vTooltip1.UseAnimation = true;
            // 
            // ArgsExportPhotosModeleConf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel1);
            this.Name = "ArgsExportPhotosModeleConf";
            this.Size = new System.Drawing.Size(700, 467);
            this.vTooltip1.SetToolTip(this, "");
            this.panel1.ResumeLayout(false);
            this.vGroupBox3.ResumeLayout(false);
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}

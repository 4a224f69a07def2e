/*
 * Edits the arguments of a photo-export cron task and turns them to and from XML through
 * ExportPhotosCronArgs. SaveToString checks the send control, copies size, fill colour,
 * strictness, filename, filter XML and FTP URL into a new args object, and serializes it.
 * LoadFromString does the reverse and falls back to a default args object when the XML is empty or
 * does not load. Both methods set the filter component's base query "FROM photo AS p" before they
 * touch its XMLFilter. The constructor limits the send control to FTP.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EditionsSpec.Cron;
using ExtractionWindow;
using Filters;
using Filters.Extractor.Filters;
using DalvaFen;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using TemplateRecord;

namespace ElneVel.CronTabConfControls
{
    /// <summary>
    /// Interface pour le control ArgsExportPhotosConf
    /// </summary>
    public class ArgsExportPhotosConf : VegaControl.VUserControl, ICronConfControl
    {
        /// <summary>
        /// Replaced on every save and load; it holds the last values moved between the controls and
        /// the XML.
        /// </summary>
        ExportPhotosCronArgs _data;

        public ArgsExportPhotosConf()
        {
            InitializeComponent();
            // Limits the send method choices before any saved data is loaded into the control.
            sendWorkControl1.ConsiderOnly(SendWorkMethods.FTP);
        }

        #region ICronConfControl Membres

        /// <summary>
        /// Does nothing for this control.
        /// </summary>
        public void PostData(string NoProfil)
        {
        }

        /// <summary>
        /// Returns an empty string when the send control's checks fail; otherwise returns the XML
        /// of a new args object built from the current control values.
        /// </summary>
        public string SaveToString()
        {
            _data = new ExportPhotosCronArgs();

            bool bOK = true;
            if (!sendWorkControl1.CheckData())
                bOK = false;
            if (!bOK)
                return "";

            _data.Height = vNumericUpDownH.ValueInt;
            _data.Width = vNumericUpDownW.ValueInt;
            _data.HTMLColor = StringSQL.getHTMLColorCode(avCouleurs1.Color);
            // The checkbox reads "treat these values as maximums", so checked is stored as Strict
            // false and unchecked as Strict true.
            _data.Strict = !vCheckBox1.Checked;

            _data.Filename = sendWorkControl1.Filename;
            // Sets the base query before XMLFilter is read, the same way LoadFromString sets it
            // before writing.
            frontEndFilterComponent1.FilterQuery("FROM photo AS p");
            _data.Filters = frontEndFilterComponent1.XMLFilter;

            // Only FTP and explicit FTPS store a URL; any other method leaves FTP_URL at its
            // default.
            switch (sendWorkControl1.SelectedMethod)
            {
                case SendWorkMethods.FTP:
                case SendWorkMethods.FTPS_EXPLICIT:
                    _data.FTP_URL = sendWorkControl1.URLAddress;
                    break;
            }
            return _data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            // An empty string, or XML that LoadFromXML returns as null, yields a default args
            // object, so the lines below always have a _data to read.
            if (XML != "")
            {
                _data = SerializableXml<ExportPhotosCronArgs>.LoadFromXML(XML);
                if (_data == null)
                    _data = new ExportPhotosCronArgs();
            }
            else
                _data = new ExportPhotosCronArgs();

            frontEndFilterComponent1.FilterQuery("FROM photo AS p");
            frontEndFilterComponent1.XMLFilter = _data.Filters;
            vNumericUpDownH.ValueInt = _data.Height;
            vNumericUpDownW.ValueInt = _data.Width;
            // A stored colour that cannot be parsed falls back to white, the same colour the
            // designer sets.
            try
            {
                avCouleurs1.Color = StringSQL.FromHTMLColorCode(_data.HTMLColor);
            }
            catch
            {
                avCouleurs1.Color = Color.White;
            }
            // This is the inverse of the mapping in SaveToString, so a save followed by a load
            // keeps the checkbox state.
            vCheckBox1.Checked = !_data.Strict;

            // Only the URL and filename are restored; the other three arguments are passed as
            // empty strings.
            sendWorkControl1.SetProtocol(_data.FTP_URL, _data.Filename, "", "", "");
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            this.frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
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
            this.panel1.Size = new System.Drawing.Size(700, 729);
            this.panel1.TabIndex = 3;
            this.vTooltip1.SetToolTip(this.panel1, "");
            // 
            // vGroupBox3
            // 
            this.vGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox3.Controls.Add(this.filtreBouton1);
            this.vGroupBox3.Location = new System.Drawing.Point(288, 3);
            this.vGroupBox3.Name = "vGroupBox3";
            this.vGroupBox3.Size = new System.Drawing.Size(409, 64);
            this.vGroupBox3.TabIndex = 3;
            this.vGroupBox3.TabStop = false;
            this.vGroupBox3.Text = "Choix des filtres à appliquer à la requête";
            this.vTooltip1.SetToolTip(this.vGroupBox3, "");
            // 
            // filtreBouton1
            // 
            this.filtreBouton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.filtreBouton1.BackColor = System.Drawing.SystemColors.Control;
            this.filtreBouton1.ButtonType = ExtractionWindow.FiltreBouton.FilterButtonType.EDITOR;
            this.filtreBouton1.FilterComponent = this.frontEndFilterComponent1;
            this.filtreBouton1.Location = new System.Drawing.Point(297, 19);
            this.filtreBouton1.Name = "filtreBouton1";
            this.filtreBouton1.Size = new System.Drawing.Size(97, 33);
            this.filtreBouton1.TabIndex = 0;
            this.vTooltip1.SetToolTip(this.filtreBouton1, "");
            // 
            // frontEndFilterComponent1
            // 
            this.frontEndFilterComponent1.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.IgnoreQuarantine;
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
            this.sendWorkControl1.Location = new System.Drawing.Point(288, 73);
            this.sendWorkControl1.MinimumSize = new System.Drawing.Size(398, 649);
            this.sendWorkControl1.Name = "sendWorkControl1";
            this.sendWorkControl1.SaisieFilename = true;
            this.sendWorkControl1.SelectedMethod = RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.INVALID;
            this.sendWorkControl1.Size = new System.Drawing.Size(409, 649);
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
            this.vGroupBox1.Size = new System.Drawing.Size(279, 448);
            this.vGroupBox1.TabIndex = 0;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Paramètres d\'exportation";
            this.vTooltip1.SetToolTip(this.vGroupBox1, "");
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(40, 113);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(222, 19);
            this.vLabel3.TabIndex = 6;
            this.vLabel3.Text = "Couleur de remplissage : ";
            this.vTooltip1.SetToolTip(this.vLabel3, "");
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(6, 46);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(134, 21);
            this.vLabel2.TabIndex = 5;
            this.vLabel2.Text = "Hauteur des photos :";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTooltip1.SetToolTip(this.vLabel2, "");
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.AutoSize = true;
            this.vCheckBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(6, 83);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(254, 17);
            this.vCheckBox1.TabIndex = 4;
            this.vCheckBox1.Text = "Interpréter ces valeurs comme des maximums     ";
            this.vTooltip1.SetToolTip(this.vCheckBox1, "");
            this.vCheckBox1.UseVisualStyleBackColor = true;
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(6, 19);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(134, 21);
            this.vLabel1.TabIndex = 3;
            this.vLabel1.Text = "Largeur des photos :";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTooltip1.SetToolTip(this.vLabel1, "");
            // 
            // vNumericUpDownH
            // 
            this.vNumericUpDownH.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownH.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownH.Location = new System.Drawing.Point(146, 46);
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
            this.vNumericUpDownW.Location = new System.Drawing.Point(146, 19);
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
            this.avCouleurs1.Location = new System.Drawing.Point(43, 135);
            this.avCouleurs1.Name = "avCouleurs1";
            this.avCouleurs1.Size = new System.Drawing.Size(219, 25);
            this.avCouleurs1.TabIndex = 0;
            this.vTooltip1.SetToolTip(this.avCouleurs1, "");
            // 
            // vTooltip1
            // 
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            this.vTooltip1.UseAnimation = true;
            // 
            // ArgsExportPhotosConf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel1);
            this.Name = "ArgsExportPhotosConf";
            this.Size = new System.Drawing.Size(700, 729);
            this.vTooltip1.SetToolTip(this, "");
            this.panel1.ResumeLayout(false);
            this.vGroupBox3.ResumeLayout(false);
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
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
        /// <summary>
        /// The designer limits both height and width to 8 to 16384 and starts them at 512.
        /// </summary>
        private VegaControl.VNumericUpDown vNumericUpDownH;
        private VegaControl.VNumericUpDown vNumericUpDownW;
        private ExtractionWindow.FiltreBouton filtreBouton1;
    }
}

/*
 * A settings panel for a scheduled task. LoadFromString parses stored XML into a CronArgsComarch,
 * or creates a new one when parsing yields null. It then copies the values into two referencier
 * pickers, a store selector, two send-destination controls and three checkboxes. SaveToString
 * validates the store selection, writes the controls back into the same object and returns its
 * XML. The object lives in _OptionJaldadex between the two calls, so SaveToString expects
 * LoadFromString to have run first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VegaControl;
using AvControl;
using ObnoTor;
using Browse;
using RepGestionBase.Utilitaire.TacheCron;
using DalvaFen;
using TemplateObjet;
using velleMex;
using AvForm.VirtualForms;
using Filters;
using LoadResources;
using AvTextBox;

namespace Jaldadex
{
    public class ArgsComarch : VegaControl.VUserControl, ICronConfControl
    {
        private ObnoTor.VCtrlHotSpot _VCtrlHotSpot1;
        private ObnoTor.VCtrlHotSpot _VCtrlHotSpot2;
        /// <summary>
        /// Settings shared by load and save; null until LoadFromString assigns it.
        /// </summary>
        private CronArgsComarch _OptionJaldadex;

        #region TacheCronConf
        public ArgsComarch()
        {
            InitializeComponent();
            // Only the first destination is limited to email, FTP and file; the second keeps the
            // control's own choice of methods.
            sendWorkControl1.ConsiderOnly(SendWorkMethods.Email | SendWorkMethods.FTP| SendWorkMethods.File);
            sendWorkControl1.NomDuChamp = LoadPack.Translate("Compte général");

            sendWorkControl2.NomDuChamp = LoadPack.Translate("Compte de la franchise");

        }

        public void LoadFromString(string XML)
        {
            _OptionJaldadex = CronArgsComarch.LoadFromXML(XML);

            if (_OptionJaldadex == null)
            {
                _OptionJaldadex = new CronArgsComarch();
            }
            avReferencier1.Choix = _OptionJaldadex.No_Param_Referencier1;
            avReferencier2.Choix = _OptionJaldadex.No_Param_Referencier2;

            // Applies the saved store list now, and again through a handler once the selector has
            // generated its browse.
            avMultiMagModele.IncludeListMags(_OptionJaldadex.ListMagasin);
            // The handler unsubscribes itself, so it re-applies the list only on the first
            // BrowseGenerated after each load.
            avMultiMagModele.BrowseGenerated += avMultiMagModele_BrowseGenerated;

            sendWorkControl1.SetProtocol(_OptionJaldadex.URL, "", _OptionJaldadex.EmailAddress, _OptionJaldadex.EmailSubject, "");
            sendWorkControl1.Compression = _OptionJaldadex.Compression;

            // Both destinations load from the single EmailSubject and Compression values, so the
            // two controls always start with the same subject and compression.
            sendWorkControl2.SetProtocol(_OptionJaldadex.URL2, "", _OptionJaldadex.EmailAddress2, _OptionJaldadex.EmailSubject, "");
            sendWorkControl2.Compression = _OptionJaldadex.Compression;

            checkNT.Checked = _OptionJaldadex.NonReTelechargement;
            checkcde.Checked = _OptionJaldadex.ExportCde;
            vExport.Checked= _OptionJaldadex.Exportation;
        }

        void avMultiMagModele_BrowseGenerated(object sender, EventArgs e)
        {
            avMultiMagModele.IncludeListMags(_OptionJaldadex.ListMagasin);
            avMultiMagModele.BrowseGenerated -= avMultiMagModele_BrowseGenerated;
        }



        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            // Any open hot spots are closed and released before validation, even when the save
            // then fails.
            if (_VCtrlHotSpot1 != null)
                _VCtrlHotSpot1.Close();
            _VCtrlHotSpot1 = null;
            if (_VCtrlHotSpot2 != null)
                _VCtrlHotSpot2.Close();
            _VCtrlHotSpot2 = null;
            bool err = false;

            // ControlSaisie returning true counts as an error. SaveToString then returns an empty
            // string and leaves the settings object unchanged.
            if (avMultiMagModele.ControlSaisie(true))
                err = true;

            if (err)
                return "";

            // For File, the existing URL2 is changed in place (protocol and path only). FTP and
            // Email replace it with the control's address. Any other method leaves URL2 as loaded.
            switch (sendWorkControl2.SelectedMethod)
            {
                case SendWorkMethods.File:
                    _OptionJaldadex.URL2.Protocol = "file";
                    _OptionJaldadex.URL2.Path = sendWorkControl2.FilePath;
                    break;
                case SendWorkMethods.FTP:
                    _OptionJaldadex.URL2 = sendWorkControl2.URLAddress;
                    break;
                case SendWorkMethods.Email:
                    _OptionJaldadex.URL2 = sendWorkControl2.URLAddress;
                    _OptionJaldadex.EmailAddress2 = sendWorkControl2.EMail;
                    _OptionJaldadex.EmailSubject = sendWorkControl2.Subject;

                    break;
            }



            // The first destination is written after the second. If both use Email, the shared
            // EmailSubject ends up with sendWorkControl1's subject.
            switch (sendWorkControl1.SelectedMethod)
            {
                case SendWorkMethods.File:
                    // This assumes URL is not null after loading, since it is modified rather than
                    // replaced.
                    _OptionJaldadex.URL.Protocol = "file";
                    _OptionJaldadex.URL.Path = sendWorkControl1.FilePath;
                    break;
                case SendWorkMethods.FTP:
                    _OptionJaldadex.URL = sendWorkControl1.URLAddress;
                    break;
                case SendWorkMethods.Email:
                    _OptionJaldadex.URL = sendWorkControl1.URLAddress;
                    _OptionJaldadex.EmailAddress = sendWorkControl1.EMail;
                    _OptionJaldadex.EmailSubject = sendWorkControl1.Subject;

                    break;
            }
            _OptionJaldadex.NonReTelechargement = checkNT.Checked;
            _OptionJaldadex.No_Param_Referencier1 = avReferencier1.Choix;
            _OptionJaldadex.No_Param_Referencier2 = avReferencier2.Choix;
            // Only the first control's compression is stored. A different setting made on the
            // second control is dropped on save.
            _OptionJaldadex.Compression = sendWorkControl1.Compression;

            // Read after the error check, so an invalid selection never reaches the saved XML.
            _OptionJaldadex.ListMagasin = avMultiMagModele.GetListMags();

            _OptionJaldadex.ExportCde = checkcde.Checked;
            _OptionJaldadex.Exportation = vExport.Checked;

            return _OptionJaldadex.ToXml();
        }
        #endregion

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer-created components container when called from Dispose rather
            // than from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private VegaControl.VPanel vPanel1;
        private VegaControl.VTooltip vTooltip1;
        private BrowseColumnHeader browseColumnHeader1;
        private BrowseColumnHeader browseColumnHeader2;
        private ElneVel.LocalControls.SendWorkControl sendWorkControl1;
        private BrowseColumnHeader browseColumnHeader3;
        private BrowseColumnHeader browseColumnHeader4;
        private AvTextBox.AvRechFile avReferencier1;
        private VegaControl.VLabel vLabel1;
        private AvMultiMag avMultiMagModele;
        private VegaControl.VLabel vLabel5;
        private AvTextBox.AvRechFile avReferencier2;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VPanel panel1;
        private ElneVel.LocalControls.SendWorkControl sendWorkControl2;
        private VegaControl.VCheckBox checkNT;
        private VegaControl.VCheckBox checkcde;
        private VegaControl.VCheckBox vExport;

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.vPanel1 = new VegaControl.VPanel();
            this.sendWorkControl2 = new ElneVel.LocalControls.SendWorkControl();
            this.sendWorkControl1 = new ElneVel.LocalControls.SendWorkControl();
            this.panel1 = new VegaControl.VPanel();
            this.vExport = new VegaControl.VCheckBox();
            this.checkcde = new VegaControl.VCheckBox();
            this.checkNT = new VegaControl.VCheckBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.avReferencier1 = new AvTextBox.AvRechFile();
            this.avMultiMagModele = new AvControl.AvMultiMag();
            this.avReferencier2 = new AvTextBox.AvRechFile();
            this.vLabel5 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader4 = new Browse.BrowseColumnHeader();
            this.vTooltip1 = new VegaControl.VTooltip();
            this.vPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.AutoGt = true;
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ImageIndex = 0;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.Width = 90;
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.AutoGt = true;
            this.browseColumnHeader1.AutoTrie = false;
            this.browseColumnHeader1.ChampSQL = "\'\'";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.ColonneEdit = true;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.FormatChamp = DalvaFen.ColumnCasing.UpperCase;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.Width = 120;
            // 
            // vPanel1
            // 
            this.vPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel1.Controls.Add(this.sendWorkControl2);
            this.vPanel1.Controls.Add(this.sendWorkControl1);
            this.vPanel1.Controls.Add(this.panel1);
            this.vPanel1.Location = new System.Drawing.Point(10, 13);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(767, 681);
            this.vPanel1.TabIndex = 2;
            this.vTooltip1.SetToolTip(this.vPanel1, "");
            // 
            // sendWorkControl2
            // 
            this.sendWorkControl2.AutoName = true;
            this.sendWorkControl2.BackColor = System.Drawing.SystemColors.Control;
            this.sendWorkControl2.Destinataires = "";
            this.sendWorkControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sendWorkControl2.EMail = "";
            this.sendWorkControl2.Filename = "Automatique";
            this.sendWorkControl2.FilePath = "";
            this.sendWorkControl2.ForceEtatCompression = false;
            this.sendWorkControl2.Location = new System.Drawing.Point(319, 345);
            this.sendWorkControl2.MinimumSize = new System.Drawing.Size(398, 339);
            this.sendWorkControl2.Name = "sendWorkControl2";
            this.sendWorkControl2.SaisieFilename = false;
            this.sendWorkControl2.SelectedMethod = RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.FTP;
            this.sendWorkControl2.Size = new System.Drawing.Size(448, 339);
            this.sendWorkControl2.Subject = "";
            this.sendWorkControl2.TabIndex = 47;
            this.vTooltip1.SetToolTip(this.sendWorkControl2, "");
            // 
            // sendWorkControl1
            // 
            this.sendWorkControl1.AutoName = true;
            this.sendWorkControl1.BackColor = System.Drawing.SystemColors.Control;
            this.sendWorkControl1.Destinataires = "";
            this.sendWorkControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.sendWorkControl1.EMail = "";
            this.sendWorkControl1.Filename = "Automatique";
            this.sendWorkControl1.FilePath = "";
            this.sendWorkControl1.ForceEtatCompression = false;
            this.sendWorkControl1.Location = new System.Drawing.Point(319, 0);
            this.sendWorkControl1.MinimumSize = new System.Drawing.Size(398, 339);
            this.sendWorkControl1.Name = "sendWorkControl1";
            this.sendWorkControl1.SaisieFilename = false;
            this.sendWorkControl1.SelectedMethod = RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.FTP;
            this.sendWorkControl1.Size = new System.Drawing.Size(448, 345);
            this.sendWorkControl1.Subject = "";
            this.sendWorkControl1.TabIndex = 27;
            this.vTooltip1.SetToolTip(this.sendWorkControl1, "");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.vExport);
            this.panel1.Controls.Add(this.checkcde);
            this.panel1.Controls.Add(this.checkNT);
            this.panel1.Controls.Add(this.vLabel1);
            this.panel1.Controls.Add(this.avReferencier1);
            this.panel1.Controls.Add(this.avMultiMagModele);
            this.panel1.Controls.Add(this.avReferencier2);
            this.panel1.Controls.Add(this.vLabel5);
            this.panel1.Controls.Add(this.vLabel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(319, 681);
            this.panel1.TabIndex = 48;
            this.vTooltip1.SetToolTip(this.panel1, "");
            // 
            // checkcde
            // 
            this.checkcde.AutoSize = true;
            this.checkcde.ImageFromIconPack = null;
            this.checkcde.Location = new System.Drawing.Point(6, 80);
            this.checkcde.Name = "checkcde";
            this.checkcde.Size = new System.Drawing.Size(250, 17);
            this.checkcde.TabIndex = 48;
            this.checkcde.Text = "Exportation des commandes (non recommandé)";
            this.vTooltip1.SetToolTip(this.checkcde, "Ne pas re-télécharger les fichiers déjà traités par une exécution de la tâche pré" +
                    "cédant");
            this.checkcde.UseVisualStyleBackColor = true;
            // 
            // checkNT
            // 
            this.checkNT.AutoSize = true;
            this.checkNT.ImageFromIconPack = null;
            this.checkNT.Location = new System.Drawing.Point(6, 57);
            this.checkNT.Name = "checkNT";
            this.checkNT.Size = new System.Drawing.Size(180, 17);
            this.checkNT.TabIndex = 47;
            this.checkNT.Text = "Ne pas re-télécharger les fichiers";
            this.vTooltip1.SetToolTip(this.checkNT, "Ne pas re-télécharger les fichiers déjà traités par une exécution de la tâche pré" +
                    "cédant");
            this.checkNT.UseVisualStyleBackColor = true;
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(3, 3);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(126, 21);
            this.vLabel1.TabIndex = 40;
            this.vLabel1.Text = "Type de réferencier 1";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTooltip1.SetToolTip(this.vLabel1, "");
            // 
            // avReferencier1
            // 
            this.avReferencier1.BackColor = System.Drawing.SystemColors.Control;
            this.avReferencier1.FormSize = new System.Drawing.Size(0, 0);
            this.avReferencier1.IgnoreRef = "";
            this.avReferencier1.Location = new System.Drawing.Point(149, 3);
            this.avReferencier1.Name = "avReferencier1";
            this.avReferencier1.Size = new System.Drawing.Size(164, 21);
            this.avReferencier1.TabIndex = 41;
            this.avReferencier1.TableToUse = AvTextBox.AvRechFile.table.Parametre;
            this.vTooltip1.SetToolTip(this.avReferencier1, "");
            // 
            // avMultiMagModele
            // 
            this.avMultiMagModele.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.avMultiMagModele.BackColor = System.Drawing.SystemColors.Control;
            this.avMultiMagModele.Enabled = false;
            this.avMultiMagModele.LiaisonFiltre = null;
            this.avMultiMagModele.Location = new System.Drawing.Point(3, 154);
            this.avMultiMagModele.Name = "avMultiMagModele";
            this.avMultiMagModele.Size = new System.Drawing.Size(312, 524);
            this.avMultiMagModele.TabIndex = 44;
            this.vTooltip1.SetToolTip(this.avMultiMagModele, "");
            // 
            // avReferencier2
            // 
            this.avReferencier2.BackColor = System.Drawing.SystemColors.Control;
            this.avReferencier2.FormSize = new System.Drawing.Size(0, 0);
            this.avReferencier2.IgnoreRef = "";
            this.avReferencier2.Location = new System.Drawing.Point(149, 30);
            this.avReferencier2.Name = "avReferencier2";
            this.avReferencier2.Size = new System.Drawing.Size(164, 21);
            this.avReferencier2.TabIndex = 46;
            this.avReferencier2.TableToUse = AvTextBox.AvRechFile.table.Parametre;
            this.vTooltip1.SetToolTip(this.avReferencier2, "");
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(3, 130);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(258, 21);
            this.vLabel5.TabIndex = 43;
            this.vLabel5.Text = "Sélection des magasins par défaut";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTooltip1.SetToolTip(this.vLabel5, "");
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(3, 30);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(126, 21);
            this.vLabel2.TabIndex = 45;
            this.vLabel2.Text = "Type de réferencier 2";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTooltip1.SetToolTip(this.vLabel2, "");
            // 
            // browseColumnHeader3
            // 
            this.browseColumnHeader3.AutoGt = true;
            this.browseColumnHeader3.ChampSQL = "t.Nom";
            this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.Width = 134;
            // 
            // browseColumnHeader4
            // 
            this.browseColumnHeader4.AutoGt = true;
            this.browseColumnHeader4.ChampSQL = "\'\'";
            this.browseColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader4.ColonneEdit = true;
            this.browseColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader4.FormatChamp = DalvaFen.ColumnCasing.UpperCase;
            this.browseColumnHeader4.IconPackImg = null;
            this.browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.Width = 146;
            // 
            // vTooltip1
            // 
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            this.vTooltip1.UseAnimation = true;
            // 
            // vExport
            // 
            this.vExport.AutoSize = true;
            this.vExport.ImageFromIconPack = null;
            this.vExport.Location = new System.Drawing.Point(6, 103);
            this.vExport.Name = "vExport";
            this.vExport.Size = new System.Drawing.Size(82, 17);
            this.vExport.TabIndex = 49;
            this.vExport.Text = "Exportation ";
            this.vTooltip1.SetToolTip(this.vExport, "Ne pas re-télécharger les fichiers déjà traités par une exécution de la tâche pré" +
                    "cédant");
            this.vExport.UseVisualStyleBackColor = true;
            // 
            // ArgsComarch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vPanel1);
            this.Name = "ArgsComarch";
            this.Size = new System.Drawing.Size(789, 700);
            this.vTooltip1.SetToolTip(this, "");
            this.vPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}

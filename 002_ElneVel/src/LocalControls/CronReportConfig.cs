/*
 * A WinForms control that edits the settings of a scheduled report and turns them into a
 * CronArgsReport and back. The Value getter gathers page size, special format, language, filter
 * XML, drawing flags, export formats and delivery target from the child controls. The setter
 * pushes a stored CronArgsReport back into the same controls. SetManageReportMode and
 * SetCustomReportMode swap which group box is shown, and the custom mode edits its parameter XML
 * through a separate dialog. The filter XML is kept in _Filter1/_Filter2 so ChangeFilterQuery can
 * reapply it after the filter components are re-queried.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VegaControl;
using Filters;
using VReport;
using MReportDesigner;
using RepGestionBase.Utilitaire;
using ManagedReports.Cron;
using AvTextBox;
using PdfSharp;
using IOLicence;
using static LienSGBDM.SGBDM;
using CustomReports.Description;
using ExtractionWindow;
using SendWorkMethods = RepGestionBase.Utilitaire.TacheCron.SendWorkMethods;

namespace ElneVel.LocalControls
{
    public class CronReportConfig : VUserControl
    {
        /// <summary>
        /// The getter reads only the normal filter button, but the setter shows or hides the normal
        /// and comparative buttons together.
        /// </summary>
        [Description("Active ou non le bouton de filtre sur ce paramétrage"), Category("Comportement")]
        public bool ReportFilterActived
        {
            get
            {
                return vButtonFilters.Visible;
            }
            set
            {
                vButtonFilters.Visible = value;
                vButtonComparativeFilters.Visible = value;
            }
        }

        /// <summary>
        /// After the formatting group is shown or hidden, the setter recomputes the control height
        /// through AutoHeight.
        /// </summary>
        [Description("Active ou non le module de formatage graphique"), Category("Comportement")]
        public bool ReportFormatage
        {
            get
            {
                return vGroupBoxManagedReport.Visible;
            }
            set
            {
                vGroupBoxManagedReport.Visible = value;
                AutoHeight();
            }
        }

        [Description("Active ou non la saisie du nom de fichier"), Category("Comportement")]
        public bool SaisieFilename
        {
            get
            {
                return sendWorkControl1.SaisieFilename;
            }
            set
            {
                sendWorkControl1.SaisieFilename = value;
            }
        }

        /// <summary>
        /// Set by SetCustomReportMode, cleared by SetManageReportMode, and handed to the parameter
        /// dialog in vButtonCustomReportArgs_Click.
        /// </summary>
        private CustomReportDesc _CustomReport = null;

        /// <summary>
        /// Never yields null: both the getter and the setter turn null into an empty string.
        /// </summary>
        public string CustomReportXMLOptions
        {
            get 
            {
                return _CustomReportXMLOptions ?? "";
            }
            set 
            {
                _CustomReportXMLOptions = value ?? "";
            }
        }

        private string _CustomReportXMLOptions = "";
        /// <summary>
        /// The last known normal and comparative filter XML, written by the Value setter and
        /// ChangeFilterQuery and put back into the filter components after each re-query.
        /// </summary>
        private string _Filter1 = "", _Filter2 = "";

        public CronReportConfig()
        {
            InitializeComponent();

            vCheckBoxFAX.Checked = false;

            // User preferences are read only at run time, so in design mode the designer defaults
            // stay (legends and filter description checked).
            if (!Parametre.Params.DesignMode)
            {
                vCheckBoxL.Checked = Parametre.CurrentUser.Params.GetBool("VReport_Legends");
                vCheckBoxF.Checked = Parametre.CurrentUser.Params.GetBool("VReport_Filters");
                vCheckBoxCEL.Checked = Parametre.CurrentUser.Params.GetBool("VReport_NoEmptyLines");
            }

            avComboBoxEnumPageSize.SelectedItem = PageSize.A4;
            avComboBoxEnumSF.SelectedItem = ReportSpecialFormats.None;

            // The control starts in managed-report mode, with the formatting group visible.
            SetManageReportMode();
        }

        /// <summary>
        /// Layout is suspended so both visibility changes take effect in one pass, and the finally
        /// block resumes layout even if a step throws.
        /// </summary>
        public void SetManageReportMode()
        {
            this.SuspendLayout();
            try
            {
                _CustomReport = null;
                this.vGroupBoxManagedReport.Visible = true;
                this.vGroupBoxCustomReport.Visible = false;
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// The descriptor stored here is what the parameter dialog later receives.
        /// </summary>
        public void SetCustomReportMode(CustomReportDesc customReport)
        {
            this.SuspendLayout();
            try
            {
                _CustomReport = customReport;
                this.vGroupBoxManagedReport.Visible = false;
                this.vGroupBoxCustomReport.Visible = true;
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Sums only the formatting group and the delivery panel. With the designer sizes this is
        /// 144 + 339 = 483, leaving out the 34-pixel language strip and the custom-report group.
        /// </summary>
        public void AutoHeight()
        {
            Height = vGroupBoxManagedReport.Height + sendWorkControl1.Height;
        }

        public void PostData(String NoProfil)
        {
            // At design time no profile is loaded into the delivery panel.
            if (Parametre.Params.DesignMode)
                return;

            sendWorkControl1.LoadProfil(NoProfil);
        }

        public String Filename
        {
            get
            {
                return sendWorkControl1.Filename;
            }
            set
            {
                sendWorkControl1.Filename = value;
            }
        }

        public System.Globalization.CultureInfo RenderCulture
        {
            get
            {
                return avLangage1.SelectedCulture;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CronArgsReport Value
        {
            get
            {
                CronArgsReport i = new CronArgsReport();

                // An Undefined page size is replaced by A4 in the combo itself, so reading Value
                // can change what the user sees.
                if ((PageSize)avComboBoxEnumPageSize.SelectedItem == PageSize.Undefined)
                    avComboBoxEnumPageSize.SelectedItem = PageSize.A4;
                i.PageSize = (PageSize)avComboBoxEnumPageSize.SelectedItem;
                i.SpecialFormat = (ReportSpecialFormats)avComboBoxEnumSF.SelectedItem;
                // A null result means invalid settings: either the delivery panel rejects its
                // data, or neither PDF nor CSV is ticked. The page-size reset above has already
                // happened by then.
                if (!sendWorkControl1.CheckData())
                    return null;

                if (!(vPdf.Checked | vCSV.Checked))
                    return null;
  
                i.RenderCultureCode = avLangage1.SelectedLangCode;
                i.Filters = FilterComponent.XMLFilter;
                i.ComparativeFilters = FilterComponentComparative.XMLFilter;
                i.DrawOptionFax = vCheckBoxFAX.Checked;
                i.DrawOptionLegends = vCheckBoxL.Checked;
                i.DrawOptionFilters = vCheckBoxF.Checked;
                i.DrawOptionClearEmptyLines = vCheckBoxCEL.Checked;
                i.ExportPDF = vPdf.Checked;
                i.ExportCSV = vCSV.Checked;

                // For File, only protocol and path are set on the existing FTP_URL. FTP and Email
                // replace FTP_URL with the panel's address. IMsg sets the "imsg" protocol plus
                // recipients. Nothing leaves the defaults.
                switch (sendWorkControl1.SelectedMethod)
                {
                    case SendWorkMethods.File:
                        i.FTP_URL.Protocol = "file";
                        i.FTP_URL.Path = sendWorkControl1.FilePath;
                        break;
                    case SendWorkMethods.FTP:
                        i.FTP_URL = sendWorkControl1.URLAddress;
                        break;
                    case SendWorkMethods.Email:
                        i.FTP_URL = sendWorkControl1.URLAddress;
                        i.EmailAddress = sendWorkControl1.EMail;
                        i.EmailSubject = sendWorkControl1.Subject;
                        break;
                    case SendWorkMethods.IMsg:
                        i.FTP_URL.Protocol = "imsg";
                        i.Destinataires = sendWorkControl1.Destinataires;
                        break;
                    case SendWorkMethods.Nothing:
                        break;
                }
                // The output name comes from the file name field whatever the delivery method.
                i.Name = sendWorkControl1.Filename;

                return i;
            }
            set
            {
                // A null value disables the whole control and leaves its current contents as they
                // are.
                if (value == null)
                {
                    this.Enabled = false;
                    return;
                }
                this.Enabled = true;

                CronArgsReport i = (CronArgsReport)value;
                // The "imsg" protocol selects internal messaging. When recipient numbers are
                // stored, their names are resolved through the owning form (only at run time);
                // otherwise the raw recipient string is copied.
                if (i.FTP_URL.Protocol == "imsg")
                {
                    sendWorkControl1.SelectedMethod = SendWorkMethods.IMsg;
                    if (i.NoDestinataire != "")
                    {
                        // Récupération d'un tous le nom des destinataires dans la chaîne encodée
                        if (!Parametre.Params.DesignMode)
                            sendWorkControl1.SetDestinataireNoList(this.FindForm(), i.Destinataires, i.NoDestinataire);
                    }
                    else
                        sendWorkControl1.Destinataires = i.Destinataires;
                }

                // SetProtocol receives every delivery field, including for the "imsg" case already
                // handled above.
                sendWorkControl1.SetProtocol(i.FTP_URL, i.Name, i.EmailAddress, i.EmailSubject, i.Destinataires);
                // An empty culture code keeps the current language selection.
                if (i.RenderCultureCode != "")
                    avLangage1.SelectedLangCode = i.RenderCultureCode;

                vCheckBoxFAX.Checked = i.DrawOptionFax;
                vCheckBoxL.Checked = i.DrawOptionLegends;
                vCheckBoxF.Checked = i.DrawOptionFilters;
                vCheckBoxCEL.Checked = i.DrawOptionClearEmptyLines;

                vPdf.Checked = i.ExportPDF;
                vCSV.Checked = i.ExportCSV;

                avComboBoxEnumPageSize.SelectedItem = i.PageSize;
                avComboBoxEnumSF.SelectedItem = i.SpecialFormat;

                // The filters are kept in the fields first so a later ChangeFilterQuery can
                // restore them.
                _Filter1 = i.Filters;
                _Filter2 = i.ComparativeFilters;

                FilterComponent.XMLFilter = _Filter1;
                FilterComponentComparative.XMLFilter = _Filter2;
                // Menus are refreshed after the XML is assigned so the buttons reflect the loaded
                // filters.
                vButtonFilters.RefreshMenu();
                vButtonComparativeFilters.RefreshMenu();
                // CSV is editable only when the licence option FULLCORE_CRON is "1". The checked
                // state loaded just above is kept even when the box is disabled.
                vCSV.Enabled = Replicateur.CurrentLicence.GetOption(IOLicenceOptions.FULLCORE_CRON) == "1";
            }
        }

        /// <summary>
        /// When a filtered query already exists, the current XML is saved into the fields;
        /// otherwise the fields loaded by the Value setter are kept. The XML is captured before
        /// FilterQuery runs and written back after it, then both menus are refreshed.
        /// </summary>
        public void ChangeFilterQuery(String Query)
        {
            if (FilterComponent.FilteredSQLQuery != "")
            {
                _Filter1 = FilterComponent.XMLFilter;
                _Filter2 = FilterComponentComparative.XMLFilter;
            }
            FilterComponent.FilterQuery(Query);
            FilterComponentComparative.FilterQuery(Query);
            FilterComponent.XMLFilter = _Filter1;
            FilterComponentComparative.XMLFilter = _Filter2;
            vButtonFilters.RefreshMenu();
            vButtonComparativeFilters.RefreshMenu();
        }

        public FilterComponent GetFilterComponent()
        {
            return FilterComponent;
        }

        public FilterComponent GetComparativeFilterComponent()
        {
            return FilterComponentComparative;
        }

        /// <summary>
        /// The dialog starts from the current XML options. The ApresParentReactive handler copies
        /// the edited parameters back only when the result is OK, so a cancel keeps the previous
        /// options.
        /// </summary>
        private void vButtonCustomReportArgs_Click(object sender, EventArgs e)
        {
            ChoixCustomReportArgs choix = new ChoixCustomReportArgs(_CustomReport);
            choix.CustomReportParams = _CustomReportXMLOptions;
            choix.ApresParentReactive += (src, e2) =>
            {
                if (choix.DialogResult == DialogResult.OK)
                {
                    _CustomReportXMLOptions = choix.CustomReportParams;
                }
            };
            choix.ShowOwned(this.FindForm());
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The top-docked panels are added last, so they dock first in order: language strip at 0,
        /// formatting group at 34, custom group at 178. The delivery panel then fills the space
        /// left from 225.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vCheckBoxF = new VegaControl.VCheckBox();
            this.vCheckBoxCEL = new VegaControl.VCheckBox();
            this.vCheckBoxFAX = new VegaControl.VCheckBox();
            this.vCheckBoxL = new VegaControl.VCheckBox();
            this.avLangage1 = new AvTextBox.AvLangage();
            this.vLabel2 = new VegaControl.VLabel();
            this.vButtonFilters = new ExtractionWindow.FiltreBouton();
            this.FilterComponent = new ExtractionWindow.FrontEndFilterComponent(this.components);
            this.vLabel1 = new VegaControl.VLabel();
            this.avComboBoxEnumPageSize = new VegaControl.AvComboBoxEnum();
            this.vGroupBoxManagedReport = new VegaControl.VGroupBox();
            this.vCSV = new VegaControl.VCheckBox();
            this.vPdf = new VegaControl.VCheckBox();
            this.vButtonComparativeFilters = new ExtractionWindow.FiltreBouton();
            this.FilterComponentComparative = new ExtractionWindow.FrontEndFilterComponent(this.components);
            this.avComboBoxEnumSF = new VegaControl.AvComboBoxEnum();
            this.sendWorkControl1 = new SendWorkControl();
            this.vGroupBoxCustomReport = new VegaControl.VGroupBox();
            this.vButtonCustomReportArgs = new VegaControl.VButton();
            this.vPanelCommun = new VegaControl.VPanel();
            this.vGroupBoxManagedReport.SuspendLayout();
            this.vGroupBoxCustomReport.SuspendLayout();
            this.vPanelCommun.SuspendLayout();
            this.SuspendLayout();
            // 
            // vCheckBoxF
            // 
            this.vCheckBoxF.AutoSize = true;
            this.vCheckBoxF.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxF.Checked = true;
            this.vCheckBoxF.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckBoxF.ImageFromIconPack = null;
            this.vCheckBoxF.Location = new System.Drawing.Point(16, 72);
            this.vCheckBoxF.Name = "vCheckBoxF";
            this.vCheckBoxF.Size = new System.Drawing.Size(81, 17);
            this.vCheckBoxF.TabIndex = 16;
            this.vCheckBoxF.Text = "Desc. filtres";
            this.vCheckBoxF.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxCEL
            // 
            this.vCheckBoxCEL.AutoSize = true;
            this.vCheckBoxCEL.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxCEL.ImageFromIconPack = null;
            this.vCheckBoxCEL.Location = new System.Drawing.Point(110, 49);
            this.vCheckBoxCEL.Name = "vCheckBoxCEL";
            this.vCheckBoxCEL.Size = new System.Drawing.Size(109, 17);
            this.vCheckBoxCEL.TabIndex = 17;
            this.vCheckBoxCEL.Text = "Filtrer li&gnes vides";
            this.vCheckBoxCEL.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxFAX
            // 
            this.vCheckBoxFAX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBoxFAX.AutoSize = true;
            this.vCheckBoxFAX.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxFAX.ImageFromIconPack = null;
            this.vCheckBoxFAX.Location = new System.Drawing.Point(482, 6);
            this.vCheckBoxFAX.Name = "vCheckBoxFAX";
            this.vCheckBoxFAX.Size = new System.Drawing.Size(76, 17);
            this.vCheckBoxFAX.TabIndex = 18;
            this.vCheckBoxFAX.Text = "Mo&de FAX";
            this.vCheckBoxFAX.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxL
            // 
            this.vCheckBoxL.AutoSize = true;
            this.vCheckBoxL.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxL.Checked = true;
            this.vCheckBoxL.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckBoxL.ImageFromIconPack = null;
            this.vCheckBoxL.Location = new System.Drawing.Point(16, 49);
            this.vCheckBoxL.Name = "vCheckBoxL";
            this.vCheckBoxL.Size = new System.Drawing.Size(73, 17);
            this.vCheckBoxL.TabIndex = 15;
            this.vCheckBoxL.Text = "&Légendes";
            this.vCheckBoxL.UseVisualStyleBackColor = true;
            // 
            // avLangage1
            // 
            this.avLangage1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.avLangage1.BackColor = System.Drawing.SystemColors.Control;
            this.avLangage1.Location = new System.Drawing.Point(61, 3);
            this.avLangage1.MaximumSize = new System.Drawing.Size(4000, 21);
            this.avLangage1.MinimumSize = new System.Drawing.Size(100, 21);
            this.avLangage1.Name = "avLangage1";
            this.avLangage1.Size = new System.Drawing.Size(397, 21);
            this.avLangage1.TabIndex = 11;
            this.avLangage1.TypeList = AvTextBox.AvLangage.AvLangageType.Edition;
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(3, 6);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(52, 18);
            this.vLabel2.TabIndex = 10;
            this.vLabel2.Text = "&Langue :";
            // 
            // vButtonFilters
            // 
            this.vButtonFilters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonFilters.BackColor = System.Drawing.SystemColors.Control;
            this.vButtonFilters.ButtonType = ExtractionWindow.FiltreBouton.FilterButtonType.Normal;
            this.vButtonFilters.FilterComponent = this.FilterComponent;
            this.vButtonFilters.Location = new System.Drawing.Point(446, 11);
            this.vButtonFilters.Name = "vButtonFilters";
            this.vButtonFilters.Size = new System.Drawing.Size(112, 34);
            this.vButtonFilters.TabIndex = 14;
            // 
            // FilterComponent
            // 
            this.FilterComponent.IncludeQuarantineDatas = global::Filters.Extractor.Filters.QuarantineState.Exclude;
            this.FilterComponent.Name_OwnedFilter = "";
            this.FilterComponent.No_OwnedFilter = "";
            this.FilterComponent.XMLFilter = "";
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(13, 20);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(54, 18);
            this.vLabel1.TabIndex = 12;
            this.vLabel1.Text = "&Format :";
            // 
            // avComboBoxEnumPageSize
            // 
            this.avComboBoxEnumPageSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnumPageSize.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.avComboBoxEnumPageSize.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumPageSize.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumPageSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnumPageSize.DropDownWidth = 129;
            this.avComboBoxEnumPageSize.Enumeration = "PdfSharp.PageSize, PdfSharp";
            this.avComboBoxEnumPageSize.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumPageSize.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumPageSize.FormattingEnabled = true;
            this.avComboBoxEnumPageSize.Location = new System.Drawing.Point(73, 17);
            this.avComboBoxEnumPageSize.Name = "avComboBoxEnumPageSize";
            this.avComboBoxEnumPageSize.Size = new System.Drawing.Size(245, 21);
            this.avComboBoxEnumPageSize.TabIndex = 13;
            // 
            // vGroupBoxManagedReport
            // 
            this.vGroupBoxManagedReport.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxManagedReport.Controls.Add(this.vCSV);
            this.vGroupBoxManagedReport.Controls.Add(this.vPdf);
            this.vGroupBoxManagedReport.Controls.Add(this.vButtonComparativeFilters);
            this.vGroupBoxManagedReport.Controls.Add(this.avComboBoxEnumSF);
            this.vGroupBoxManagedReport.Controls.Add(this.vCheckBoxF);
            this.vGroupBoxManagedReport.Controls.Add(this.avComboBoxEnumPageSize);
            this.vGroupBoxManagedReport.Controls.Add(this.vCheckBoxCEL);
            this.vGroupBoxManagedReport.Controls.Add(this.vLabel1);
            this.vGroupBoxManagedReport.Controls.Add(this.vButtonFilters);
            this.vGroupBoxManagedReport.Controls.Add(this.vCheckBoxL);
            this.vGroupBoxManagedReport.Dock = System.Windows.Forms.DockStyle.Top;
            this.vGroupBoxManagedReport.Location = new System.Drawing.Point(0, 34);
            this.vGroupBoxManagedReport.Name = "vGroupBoxManagedReport";
            this.vGroupBoxManagedReport.Size = new System.Drawing.Size(564, 144);
            this.vGroupBoxManagedReport.TabIndex = 19;
            this.vGroupBoxManagedReport.TabStop = false;
            this.vGroupBoxManagedReport.Text = "Options de formatage";
            // 
            // vCSV
            // 
            this.vCSV.AutoSize = true;
            this.vCSV.BackColor = System.Drawing.SystemColors.Control;
            this.vCSV.ImageFromIconPack = null;
            this.vCSV.Location = new System.Drawing.Point(16, 118);
            this.vCSV.Name = "vCSV";
            this.vCSV.Size = new System.Drawing.Size(104, 17);
            this.vCSV.TabIndex = 22;
            this.vCSV.Text = "Exporter en CSV";
            this.vCSV.UseVisualStyleBackColor = true;
            // 
            // vPdf
            // 
            this.vPdf.AutoSize = true;
            this.vPdf.BackColor = System.Drawing.SystemColors.Control;
            this.vPdf.Checked = true;
            this.vPdf.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vPdf.ImageFromIconPack = null;
            this.vPdf.Location = new System.Drawing.Point(16, 95);
            this.vPdf.Name = "vPdf";
            this.vPdf.Size = new System.Drawing.Size(104, 17);
            this.vPdf.TabIndex = 21;
            this.vPdf.Text = "Exporter en PDF";
            this.vPdf.UseVisualStyleBackColor = true;
            // 
            // vButtonComparativeFilters
            // 
            this.vButtonComparativeFilters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonComparativeFilters.BackColor = System.Drawing.SystemColors.Control;
            this.vButtonComparativeFilters.ButtonType = ExtractionWindow.FiltreBouton.FilterButtonType.Comparative;
            this.vButtonComparativeFilters.FilterComponent = this.FilterComponentComparative;
            this.vButtonComparativeFilters.Location = new System.Drawing.Point(313, 95);
            this.vButtonComparativeFilters.Name = "vButtonComparativeFilters";
            this.vButtonComparativeFilters.Size = new System.Drawing.Size(245, 40);
            this.vButtonComparativeFilters.TabIndex = 20;
            // 
            // FilterComponentComparative
            // 
            this.FilterComponentComparative.IncludeQuarantineDatas = global::Filters.Extractor.Filters.QuarantineState.Exclude;
            this.FilterComponentComparative.Name_OwnedFilter = "";
            this.FilterComponentComparative.No_OwnedFilter = "";
            this.FilterComponentComparative.XMLFilter = "";
            // 
            // avComboBoxEnumSF
            // 
            this.avComboBoxEnumSF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnumSF.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.avComboBoxEnumSF.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumSF.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumSF.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnumSF.DropDownWidth = 121;
            this.avComboBoxEnumSF.Enumeration = "ManagedReports.Cron.ReportSpecialFormats, ManagedReports";
            this.avComboBoxEnumSF.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumSF.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumSF.FormattingEnabled = true;
            this.avComboBoxEnumSF.Location = new System.Drawing.Point(324, 17);
            this.avComboBoxEnumSF.Name = "avComboBoxEnumSF";
            this.avComboBoxEnumSF.Size = new System.Drawing.Size(116, 21);
            this.avComboBoxEnumSF.TabIndex = 19;
            // 
            // sendWorkControl1
            // 
            this.sendWorkControl1.BackColor = System.Drawing.SystemColors.Control;
            this.sendWorkControl1.Destinataires = "";
            this.sendWorkControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sendWorkControl1.EMail = "";
            this.sendWorkControl1.Filename = "";
            this.sendWorkControl1.FilePath = "";
            this.sendWorkControl1.Location = new System.Drawing.Point(0, 225);
            this.sendWorkControl1.MinimumSize = new System.Drawing.Size(398, 339);
            this.sendWorkControl1.Name = "sendWorkControl1";
            this.sendWorkControl1.SaisieFilename = true;
            this.sendWorkControl1.SelectedMethod = SendWorkMethods.File;
            this.sendWorkControl1.Size = new System.Drawing.Size(564, 339);
            this.sendWorkControl1.Subject = "";
            this.sendWorkControl1.TabIndex = 20;
            // 
            // vGroupBoxCustomReport
            // 
            this.vGroupBoxCustomReport.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxCustomReport.Controls.Add(this.vButtonCustomReportArgs);
            this.vGroupBoxCustomReport.Dock = System.Windows.Forms.DockStyle.Top;
            this.vGroupBoxCustomReport.Location = new System.Drawing.Point(0, 178);
            this.vGroupBoxCustomReport.Name = "vGroupBoxCustomReport";
            this.vGroupBoxCustomReport.Size = new System.Drawing.Size(564, 47);
            this.vGroupBoxCustomReport.TabIndex = 21;
            this.vGroupBoxCustomReport.TabStop = false;
            this.vGroupBoxCustomReport.Text = "Paramètres du rapport";
            // 
            // vButtonCustomReportArgs
            // 
            this.vButtonCustomReportArgs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonCustomReportArgs.IconSize = 32;
            this.vButtonCustomReportArgs.ImageFromIconPack = null;
            this.vButtonCustomReportArgs.Location = new System.Drawing.Point(464, 20);
            this.vButtonCustomReportArgs.MultiLineLabel = true;
            this.vButtonCustomReportArgs.Name = "vButtonCustomReportArgs";
            this.vButtonCustomReportArgs.Size = new System.Drawing.Size(94, 21);
            this.vButtonCustomReportArgs.TabIndex = 24;
            this.vButtonCustomReportArgs.Text = "Paramètres";
            this.vButtonCustomReportArgs.UseVisualStyleBackColor = true;
            this.vButtonCustomReportArgs.Click += new System.EventHandler(this.vButtonCustomReportArgs_Click);
            // 
            // vPanelCommun
            // 
            this.vPanelCommun.Controls.Add(this.vLabel2);
            this.vPanelCommun.Controls.Add(this.avLangage1);
            this.vPanelCommun.Controls.Add(this.vCheckBoxFAX);
            this.vPanelCommun.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanelCommun.Location = new System.Drawing.Point(0, 0);
            this.vPanelCommun.Name = "vPanelCommun";
            this.vPanelCommun.Size = new System.Drawing.Size(564, 34);
            this.vPanelCommun.TabIndex = 22;
            // 
            // CronReportConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sendWorkControl1);
            this.Controls.Add(this.vGroupBoxCustomReport);
            this.Controls.Add(this.vGroupBoxManagedReport);
            this.Controls.Add(this.vPanelCommun);
            this.Name = "CronReportConfig";
            this.Size = new System.Drawing.Size(564, 432);
            this.vGroupBoxManagedReport.ResumeLayout(false);
            this.vGroupBoxManagedReport.PerformLayout();
            this.vGroupBoxCustomReport.ResumeLayout(false);
            this.vPanelCommun.ResumeLayout(false);
            this.vPanelCommun.PerformLayout();
            this.ResumeLayout(false);
        }

        private VCheckBox vCheckBoxF;
        private VCheckBox vCheckBoxCEL;
        private VCheckBox vCheckBoxFAX;
        private VCheckBox vCheckBoxL;
        private AvLangage avLangage1;
        private VLabel vLabel2;
        private FiltreBouton vButtonFilters;
        private VLabel vLabel1;
        private AvComboBoxEnum avComboBoxEnumPageSize;
        private VGroupBox vGroupBoxManagedReport;
        private SendWorkControl sendWorkControl1;
        /// <summary>
        /// The normal and comparative filter components, each bound to its FiltreBouton in
        /// InitializeComponent.
        /// </summary>
        private FrontEndFilterComponent FilterComponent;
        private AvComboBoxEnum avComboBoxEnumSF;
        private FiltreBouton vButtonComparativeFilters;
        private FrontEndFilterComponent FilterComponentComparative;
        private VCheckBox vCSV;
        private VCheckBox vPdf;
        private VGroupBox vGroupBoxCustomReport;
        private VPanel vPanelCommun;
        private VButton vButtonCustomReportArgs;
    }
}

/*
 * Shows a custom report in a print preview, with an options pane beside it, page navigation, zoom,
 * print, PDF export and an output-language picker. LoadReport stores the report and its options,
 * fills the options control, then calls Build. Build renders the report through a
 * DesignProgress.Traitment started with BeginExecute, and its completion handler gives the result
 * to the preview. Option changes, culture changes and the recompute menu item all rebuild the
 * report. The preview's AfterRefresh and ChangeCurrentPage events keep the navigation controls in
 * step with it; the page box is 1-based while the preview's CurrentPage is 0-based.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using VReport;
using VReport.Formaters;
using VReport.Formaters.Pdf413.Metadata;
using RepGestionSQL.Formaters;
using ManagedReports.Elements;
using VegaControl;
using VegaControl.Ubiform;
using CustomReports;
using LienSGBDM.Impressions;
using AvTextBox;
using LoadResources;

namespace MReportDesigner.Manager
{
    public class CustomReportBuilderControl : VUserControl
    {
        private IContainer components;

        /// <summary>
        /// Null until LoadReport runs; while it is null, Build leaves its result null and the
        /// preview gets no formater.
        /// </summary>
        public CustomReport _CurrentReport;
        public CustomReportOptions _CurrentOptions;

        private VPanel PanelBottom;
        private VButton vButtonExportPDF;
        private VButton vButtonZoomIn;
        private VButton vButtonOut;
        private VButton vButtonOpt;
        private VCheckBox vCheckBoxTGN;
        private VPanel vPanelPage;
        private VLabel vLabelNoPage;
        private VNumericUpDown vNumericUpDownNoPage;
        private VButton vButtonPageEnd;
        private VButton vButtonPageNext;
        private VButton vButtonPageBack;
        private VButton vButtonPageStart;
        private VegaControl.Templates.VButtonTemplate vButtonClose;
        private VButton vButtonImpr;
        private VPanel PanelTop;
        private VButton vButtonPanelRetractor;
        private VButton vBAnalyses;
        private AvLangage avLangageSortie;
        private VPanel PanelClient;
        private VSplitContainer vSplitContainer1;
        private VPreviewControl printPreview;
        private VContextMenu vContextMenuAnalyse;
        private VMenuItem vMenuItemChange;
        private VMenuItem vMenuItemSep3;
        private VMenuItem vMenuItemRecompute;
        private VPanel panel1;
        private CROptionsControl crOptionsControl1;
        private VPanel vPanel2;
        private Panel vPanel3;
        private global::System.Windows.Forms.Label vLabel100;

        /// <summary>
        /// Raised with EventArgs.Empty only from the "Charger une analyse" menu item; nothing in
        /// this class handles it.
        /// </summary>
        public event System.EventHandler ChoixAutreAnalyseEvent;

        public CustomReportBuilderControl()
        {
            this.InitializeComponent();
        }

        private void vBAnalyses_Click(object sender, System.EventArgs e)
        {
            Control c = sender as Control;
            // The point is relative to the clicked button, so the menu opens just below its bottom
            // edge.
            this.vContextMenuAnalyse.Show(c, new System.Drawing.Point(0, c.Height));
        }

        private void vButtonClose_Click(object sender, System.EventArgs e)
        {
            // Closes the whole form that hosts this control, not only the control.
            this.FindForm().Close();
        }

        private void vButtonPanelRetractor_Click(object sender, System.EventArgs e)
        {
            // Panel2 holds the options title and crOptionsControl1, so this shows or hides the
            // options pane and lets the preview fill the freed width.
            this.vSplitContainer1.Panel2Collapsed = !this.vSplitContainer1.Panel2Collapsed;
        }

        private void vMenuItemChange_Click(object sender, System.EventArgs e)
        {
            if (ChoixAutreAnalyseEvent != null)
                ChoixAutreAnalyseEvent(this, System.EventArgs.Empty);
        }

        private void vButtonImpr_Click(object sender, System.EventArgs e)
        {
            this.printPreview.AskPrint();
        }

        private void vButtonOpt_Click(object sender, System.EventArgs e)
        {
            this.printPreview.ShowMenuOptions(this.vButtonOpt, new System.Drawing.Point(0, 0));
        }

        private void vButtonOut_Click(object sender, System.EventArgs e)
        {
            this.printPreview.ZoomOut();
        }

        private void vButtonZoomIn_Click(object sender, System.EventArgs e)
        {
            this.printPreview.ZoomIn();
        }

        private void vButtonPageStart_Click(object sender, System.EventArgs e)
        {
            this.printPreview.SetToPage(0);
        }

        private void vButtonPageBack_Click(object sender, System.EventArgs e)
        {
            // No bounds check here; going past the first page is prevented by ReflectPage
            // disabling this button when CurrentPage is below 1.
            this.printPreview.SetToPage(this.printPreview.CurrentPage - 1);
        }

        private void vNumericUpDownNoPage_ValueChanged(object sender, System.EventArgs e)
        {
            // Converts the 1-based box value to the preview's 0-based index: a value of 3 shows
            // page index 2.
            this.printPreview.SetToPage(this.vNumericUpDownNoPage.ValueInt - 1);
        }

        private void vButtonPageNext_Click(object sender, System.EventArgs e)
        {
            // As with Back, the last-page limit comes from ReflectPage disabling this button on
            // the final page.
            this.printPreview.SetToPage(this.printPreview.CurrentPage + 1);
        }

        private void vButtonPageEnd_Click(object sender, System.EventArgs e)
        {
            // LengthPage counts pages, so the last index is one less: with 5 pages this goes to
            // index 4.
            this.printPreview.SetToPage(printPreview.LengthPage - 1);
        }

        private void vCheckBoxTGN_CheckedChanged(object sender, System.EventArgs e)
        {
            this.printPreview.PreGeneratePages = ((VCheckBox)sender).Checked;
        }

        private void vButtonExportPDF_Click(object sender, System.EventArgs e)
        {
            string fileName = printPreview.ChooseFileExport("pdf", LoadPack.Translate("Fichier Portable d'Adobe"));

            // Export runs only when a non-empty file name comes back from the chooser.
            if (fileName != "")
            {
                printPreview.ExportToPDF(fileName);
            }
        }

        private void vMenuItemRecompute_Click(object sender, System.EventArgs e)
        {
            this.Build();
        }

        /// <summary>
        /// Enables navigation from the preview's state. With 5 pages at index 0, Back and Start are
        /// off and Next and End are on; at index 4 it is the reverse. With a single page, all four
        /// buttons are off.
        /// </summary>
        private void ReflectPage()
        {
            // The try/finally keeps ResumeLayout paired with SuspendLayout even if a property
            // setter throws.
            try
            {
                base.SuspendLayout();
                // Without a loaded report or a formater, every navigation control is disabled,
                // because there are no pages to move through.
                if (this._CurrentReport != null && this.printPreview.Formater != null)
                {
                    this.vLabelNoPage.Text = "/ " + this.printPreview.LengthPage.ToString();
                    this.vLabelNoPage.Enabled = true;
                    this.vNumericUpDownNoPage.Enabled = true;
                    if (this.printPreview.CurrentPage < 1)
                    {
                        this.vButtonPageBack.Enabled = false;
                        this.vButtonPageStart.Enabled = false;
                    }
                    else
                    {
                        this.vButtonPageBack.Enabled = true;
                        this.vButtonPageStart.Enabled = true;
                    }
                    if (printPreview.CurrentPage == printPreview.LengthPage - 1)
                    {
                        this.vButtonPageEnd.Enabled = false;
                        this.vButtonPageNext.Enabled = false;
                    }
                    else
                    {
                        this.vButtonPageEnd.Enabled = true;
                        this.vButtonPageNext.Enabled = true;
                    }
                }
                else
                {
                    this.vButtonPageBack.Enabled = false;
                    this.vButtonPageEnd.Enabled = false;
                    this.vButtonPageNext.Enabled = false;
                    this.vButtonPageStart.Enabled = false;
                    this.vLabelNoPage.Enabled = false;
                    this.vNumericUpDownNoPage.Enabled = false;
                }
            }
            finally
            {
                base.ResumeLayout();
            }
        }

        /// <summary>
        /// Both fields must be set before Build runs, because the render delegate reads them when
        /// it executes.
        /// </summary>
        public void LoadReport(CustomReport reportDescription, CustomReportOptions reportOptions)
        {
            this._CurrentReport = reportDescription;
            this._CurrentOptions = reportOptions;
            this.crOptionsControl1.InitFor(reportDescription.ReportDescription.OptionsDescription, reportOptions, null);
            this.Build();
        }

        /// <summary>
        /// builtReport is captured by both delegates: TraitmentProc fills it and TraitmentComplete
        /// hands it to the preview, even when it is still null.
        /// </summary>
        public void Build()
        {
            CustomReportFormater builtReport = null;
            // The culture is read once, before the traitment starts, so the render uses the
            // language selected at the time of the call.
            CultureInfo renderCulture = this.avLangageSortie.SelectedCulture;

            DesignProgress.Traitment traitment = new DesignProgress.Traitment();
            traitment.TraitmentProc += delegate(DesignProgress.Traitment src, TemplateObjet.ProgressStats stats)
            {
                if (this._CurrentReport != null)
                {
                    builtReport = (CustomReportFormater)this._CurrentReport.BuildAndRender(new LienSGBDM.ContexteFrontEnd(src), null, this._CurrentOptions, renderCulture, false, "BROUILLON", new string[] { "0" });
                }
            };
            traitment.TraitmentComplete += delegate(DesignProgress.Traitment Source, System.Exception Error, ref bool ExceptionHandled)
            {
                // The preview's AfterRefresh handler is where the page label and navigation
                // buttons are brought up to date.
                this.printPreview.Formater = builtReport;
                this.printPreview.InvalidatePreview();
            };
            traitment.BeginExecute(this.FindForm());
        }

        private void printPreview_AfterRefresh(object sender, System.EventArgs e)
        {
            this.ReflectPage();
        }

        private void printPreview_ChangeCurrentPage(object sender, System.EventArgs e)
        {
            // Converts the preview's 0-based index back to the 1-based number shown to the user.
            this.vNumericUpDownNoPage.ValueInt = this.printPreview.CurrentPage + 1;
        }

        /// <summary>
        /// Any option change rebuilds the whole report from the current _CurrentOptions.
        /// </summary>
        private void crOptionsControl1_OptionsChanged(object sender, System.EventArgs e)
        {
            Build();
        }

        /// <summary>
        /// The new culture is not stored here; Build reads SelectedCulture again from the picker.
        /// </summary>
        private void avLangageSortie_SelectedCultureChanged(AvTextBox.AvLangage Source, CultureInfo CultureSelected)
        {
            Build();
        }

        /// <summary>
        /// Follows the usual designer pattern: the components container is disposed only on an
        /// explicit dispose, then the base class runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds three docked areas. The bottom toolbar holds zoom, page navigation,
        /// pregeneration, PDF, print and close. The top bar holds the analysis menu button, the
        /// language picker and the pane toggle. The client area is a split container with the
        /// preview on the left and the options title and control on the right. It also wires every
        /// handler used above; the page box is limited to values from 1 to 10000.
        /// </summary>
        private void InitializeComponent()
        {
            LienSGBDM.Impressions.VPreviewControl.SaveableOptions saveableOptions1 = new LienSGBDM.Impressions.VPreviewControl.SaveableOptions();
            this.PanelBottom = new VegaControl.VPanel();
            this.vButtonExportPDF = new VegaControl.VButton();
            this.vButtonZoomIn = new VegaControl.VButton();
            this.vButtonOut = new VegaControl.VButton();
            this.vButtonOpt = new VegaControl.VButton();
            this.vCheckBoxTGN = new VegaControl.VCheckBox();
            this.vPanelPage = new VegaControl.VPanel();
            this.vLabelNoPage = new VegaControl.VLabel();
            this.vNumericUpDownNoPage = new VegaControl.VNumericUpDown();
            this.vButtonPageEnd = new VegaControl.VButton();
            this.vButtonPageNext = new VegaControl.VButton();
            this.vButtonPageBack = new VegaControl.VButton();
            this.vButtonPageStart = new VegaControl.VButton();
            this.vButtonClose = new VegaControl.Templates.VButtonTemplate();
            this.vButtonImpr = new VegaControl.VButton();
            this.PanelTop = new VegaControl.VPanel();
            this.vButtonPanelRetractor = new VegaControl.VButton();
            this.avLangageSortie = new AvTextBox.AvLangage();
            this.vBAnalyses = new VegaControl.VButton();
            this.PanelClient = new VegaControl.VPanel();
            this.vSplitContainer1 = new VegaControl.VSplitContainer();
            this.panel1 = new VegaControl.VPanel();
            this.printPreview = new LienSGBDM.Impressions.VPreviewControl();
            this.vPanel2 = new VegaControl.VPanel();
            this.vContextMenuAnalyse = new VegaControl.VContextMenu();
            this.vMenuItemChange = new VegaControl.VMenuItem();
            this.vMenuItemSep3 = new VegaControl.VMenuItem();
            this.vMenuItemRecompute = new VegaControl.VMenuItem();
            this.vPanel3 = new Panel();
            this.vLabel100 = new global::System.Windows.Forms.Label();
            this.crOptionsControl1 = new CROptionsControl();
            this.PanelBottom.SuspendLayout();
            this.vPanelPage.SuspendLayout();
            this.PanelTop.SuspendLayout();
            this.PanelClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
            this.vSplitContainer1.Panel1.SuspendLayout();
            this.vSplitContainer1.Panel2.SuspendLayout();
            this.vSplitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.vPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelBottom
            // 
            this.PanelBottom.BackColor = System.Drawing.SystemColors.Control;
            this.PanelBottom.Controls.Add(this.vButtonExportPDF);
            this.PanelBottom.Controls.Add(this.vButtonZoomIn);
            this.PanelBottom.Controls.Add(this.vButtonOut);
            this.PanelBottom.Controls.Add(this.vButtonOpt);
            this.PanelBottom.Controls.Add(this.vCheckBoxTGN);
            this.PanelBottom.Controls.Add(this.vPanelPage);
            this.PanelBottom.Controls.Add(this.vNumericUpDownNoPage);
            this.PanelBottom.Controls.Add(this.vButtonPageEnd);
            this.PanelBottom.Controls.Add(this.vButtonPageNext);
            this.PanelBottom.Controls.Add(this.vButtonPageBack);
            this.PanelBottom.Controls.Add(this.vButtonPageStart);
            this.PanelBottom.Controls.Add(this.vButtonClose);
            this.PanelBottom.Controls.Add(this.vButtonImpr);
            this.PanelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelBottom.Location = new System.Drawing.Point(0, 343);
            this.PanelBottom.Name = "PanelBottom";
            this.PanelBottom.Size = new System.Drawing.Size(1006, 41);
            this.PanelBottom.TabIndex = 2;
            // 
            // vButtonExportPDF
            // 
            this.vButtonExportPDF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonExportPDF.IconSize = 32;
            this.vButtonExportPDF.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonExportPDF.ImageFromIconPack = "pdf";
            this.vButtonExportPDF.Location = new System.Drawing.Point(759, 7);
            this.vButtonExportPDF.MultiLineLabel = true;
            this.vButtonExportPDF.Name = "vButtonExportPDF";
            this.vButtonExportPDF.Size = new System.Drawing.Size(75, 23);
            this.vButtonExportPDF.TabIndex = 6;
            this.vButtonExportPDF.Text = "&PDF";
            this.vButtonExportPDF.UseVisualStyleBackColor = true;
            this.vButtonExportPDF.Click += new System.EventHandler(this.vButtonExportPDF_Click);
            // 
            // vButtonZoomIn
            // 
            this.vButtonZoomIn.IconSize = 32;
            this.vButtonZoomIn.ImageFromIconPack = "sqlpc_zoom_in";
            this.vButtonZoomIn.Location = new System.Drawing.Point(114, 7);
            this.vButtonZoomIn.MultiLineLabel = true;
            this.vButtonZoomIn.Name = "vButtonZoomIn";
            this.vButtonZoomIn.Size = new System.Drawing.Size(32, 23);
            this.vButtonZoomIn.TabIndex = 15;
            this.vButtonZoomIn.UseVisualStyleBackColor = true;
            this.vButtonZoomIn.Click += new System.EventHandler(this.vButtonZoomIn_Click);
            // 
            // vButtonOut
            // 
            this.vButtonOut.IconSize = 32;
            this.vButtonOut.ImageFromIconPack = "sqlpc_zoom_out";
            this.vButtonOut.Location = new System.Drawing.Point(81, 7);
            this.vButtonOut.MultiLineLabel = true;
            this.vButtonOut.Name = "vButtonOut";
            this.vButtonOut.Size = new System.Drawing.Size(32, 23);
            this.vButtonOut.TabIndex = 14;
            this.vButtonOut.UseVisualStyleBackColor = true;
            this.vButtonOut.Click += new System.EventHandler(this.vButtonOut_Click);
            // 
            // vButtonOpt
            // 
            this.vButtonOpt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonOpt.IconSize = 32;
            this.vButtonOpt.ImageFromIconPack = null;
            this.vButtonOpt.Location = new System.Drawing.Point(12, 7);
            this.vButtonOpt.MultiLineLabel = true;
            this.vButtonOpt.Name = "vButtonOpt";
            this.vButtonOpt.Size = new System.Drawing.Size(63, 23);
            this.vButtonOpt.TabIndex = 13;
            this.vButtonOpt.Text = "&Options";
            this.vButtonOpt.UseVisualStyleBackColor = true;
            this.vButtonOpt.Click += new System.EventHandler(this.vButtonOpt_Click);
            // 
            // vCheckBoxTGN
            // 
            this.vCheckBoxTGN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBoxTGN.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxTGN.ImageFromIconPack = null;
            this.vCheckBoxTGN.Location = new System.Drawing.Point(660, 11);
            this.vCheckBoxTGN.Name = "vCheckBoxTGN";
            this.vCheckBoxTGN.Size = new System.Drawing.Size(93, 17);
            this.vCheckBoxTGN.TabIndex = 3;
            this.vCheckBoxTGN.Text = "Pré&générer";
            this.vCheckBoxTGN.UseVisualStyleBackColor = true;
            this.vCheckBoxTGN.CheckedChanged += new System.EventHandler(this.vCheckBoxTGN_CheckedChanged);
            // 
            // vPanelPage
            // 
            this.vPanelPage.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelPage.Controls.Add(this.vLabelNoPage);
            this.vPanelPage.ExStyle = VegaControl.PanelExStyle.Client3DEdge;
            this.vPanelPage.Location = new System.Drawing.Point(304, 7);
            this.vPanelPage.Name = "vPanelPage";
            this.vPanelPage.Size = new System.Drawing.Size(50, 22);
            this.vPanelPage.TabIndex = 12;
            // 
            // vLabelNoPage
            // 
            this.vLabelNoPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelNoPage.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelNoPage.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelNoPage.Location = new System.Drawing.Point(3, 4);
            this.vLabelNoPage.Name = "vLabelNoPage";
            this.vLabelNoPage.Size = new System.Drawing.Size(34, 16);
            this.vLabelNoPage.TabIndex = 0;
            this.vLabelNoPage.Text = "/ 1";
            // 
            // vNumericUpDownNoPage
            // 
            this.vNumericUpDownNoPage.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownNoPage.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownNoPage.Location = new System.Drawing.Point(236, 7);
            this.vNumericUpDownNoPage.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.vNumericUpDownNoPage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vNumericUpDownNoPage.Name = "vNumericUpDownNoPage";
            this.vNumericUpDownNoPage.Size = new System.Drawing.Size(62, 23);
            this.vNumericUpDownNoPage.TabIndex = 2;
            this.vNumericUpDownNoPage.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.vNumericUpDownNoPage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vNumericUpDownNoPage.ValueChanged += new System.EventHandler(this.vNumericUpDownNoPage_ValueChanged);
            // 
            // vButtonPageEnd
            // 
            this.vButtonPageEnd.IconSize = 32;
            this.vButtonPageEnd.ImageFromIconPack = "sqlpc_fast";
            this.vButtonPageEnd.Location = new System.Drawing.Point(398, 7);
            this.vButtonPageEnd.MultiLineLabel = true;
            this.vButtonPageEnd.Name = "vButtonPageEnd";
            this.vButtonPageEnd.Size = new System.Drawing.Size(32, 23);
            this.vButtonPageEnd.TabIndex = 4;
            this.vButtonPageEnd.UseVisualStyleBackColor = true;
            this.vButtonPageEnd.Click += new System.EventHandler(this.vButtonPageEnd_Click);
            // 
            // vButtonPageNext
            // 
            this.vButtonPageNext.IconSize = 32;
            this.vButtonPageNext.ImageFromIconPack = "sqlpc_play";
            this.vButtonPageNext.Location = new System.Drawing.Point(360, 7);
            this.vButtonPageNext.MultiLineLabel = true;
            this.vButtonPageNext.Name = "vButtonPageNext";
            this.vButtonPageNext.Size = new System.Drawing.Size(32, 23);
            this.vButtonPageNext.TabIndex = 3;
            this.vButtonPageNext.UseVisualStyleBackColor = true;
            this.vButtonPageNext.Click += new System.EventHandler(this.vButtonPageNext_Click);
            // 
            // vButtonPageBack
            // 
            this.vButtonPageBack.IconSize = 32;
            this.vButtonPageBack.ImageFromIconPack = "sqlpc_back";
            this.vButtonPageBack.Location = new System.Drawing.Point(198, 7);
            this.vButtonPageBack.MultiLineLabel = true;
            this.vButtonPageBack.Name = "vButtonPageBack";
            this.vButtonPageBack.Size = new System.Drawing.Size(32, 23);
            this.vButtonPageBack.TabIndex = 1;
            this.vButtonPageBack.UseVisualStyleBackColor = true;
            this.vButtonPageBack.Click += new System.EventHandler(this.vButtonPageBack_Click);
            // 
            // vButtonPageStart
            // 
            this.vButtonPageStart.IconSize = 32;
            this.vButtonPageStart.ImageFromIconPack = "sqlpc_slow";
            this.vButtonPageStart.Location = new System.Drawing.Point(160, 7);
            this.vButtonPageStart.MultiLineLabel = true;
            this.vButtonPageStart.Name = "vButtonPageStart";
            this.vButtonPageStart.Size = new System.Drawing.Size(32, 23);
            this.vButtonPageStart.TabIndex = 0;
            this.vButtonPageStart.UseVisualStyleBackColor = true;
            this.vButtonPageStart.Click += new System.EventHandler(this.vButtonPageStart_Click);
            // 
            // vButtonClose
            // 
            this.vButtonClose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Back;
            this.vButtonClose.Location = new System.Drawing.Point(919, 6);
            this.vButtonClose.Name = "vButtonClose";
            this.vButtonClose.TabIndex = 8;
            this.vButtonClose.UseVisualStyleBackColor = true;
            this.vButtonClose.Click += new System.EventHandler(this.vButtonClose_Click);
            // 
            // vButtonImpr
            // 
            this.vButtonImpr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonImpr.IconSize = 32;
            this.vButtonImpr.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonImpr.ImageFromIconPack = "imprimer";
            this.vButtonImpr.Location = new System.Drawing.Point(840, 6);
            this.vButtonImpr.MultiLineLabel = true;
            this.vButtonImpr.Name = "vButtonImpr";
            this.vButtonImpr.Size = new System.Drawing.Size(73, 23);
            this.vButtonImpr.TabIndex = 7;
            this.vButtonImpr.Text = "&Imprimer";
            this.vButtonImpr.UseVisualStyleBackColor = true;
            this.vButtonImpr.Click += new System.EventHandler(this.vButtonImpr_Click);
            // 
            // PanelTop
            // 
            this.PanelTop.BackColor = System.Drawing.SystemColors.Control;
            this.PanelTop.Controls.Add(this.vButtonPanelRetractor);
            this.PanelTop.Controls.Add(this.avLangageSortie);
            this.PanelTop.Controls.Add(this.vBAnalyses);
            this.PanelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelTop.Location = new System.Drawing.Point(0, 0);
            this.PanelTop.Name = "PanelTop";
            this.PanelTop.Size = new System.Drawing.Size(1006, 38);
            this.PanelTop.TabIndex = 3;
            // 
            // vButtonPanelRetractor
            // 
            this.vButtonPanelRetractor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonPanelRetractor.IconSize = 32;
            this.vButtonPanelRetractor.ImageFromIconPack = "Attachment16";
            this.vButtonPanelRetractor.Location = new System.Drawing.Point(962, 11);
            this.vButtonPanelRetractor.MultiLineLabel = true;
            this.vButtonPanelRetractor.Name = "vButtonPanelRetractor";
            this.vButtonPanelRetractor.Size = new System.Drawing.Size(32, 21);
            this.vButtonPanelRetractor.TabIndex = 5;
            this.vButtonPanelRetractor.UseVisualStyleBackColor = true;
            this.vButtonPanelRetractor.Click += new System.EventHandler(this.vButtonPanelRetractor_Click);
            // 
            // avLangageSortie
            // 
            this.avLangageSortie.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.avLangageSortie.BackColor = System.Drawing.SystemColors.Control;
            this.avLangageSortie.Location = new System.Drawing.Point(817, 11);
            this.avLangageSortie.MaximumSize = new System.Drawing.Size(4000, 21);
            this.avLangageSortie.MinimumSize = new System.Drawing.Size(100, 21);
            this.avLangageSortie.Name = "avLangageSortie";
            this.avLangageSortie.Size = new System.Drawing.Size(139, 21);
            this.avLangageSortie.TabIndex = 4;
            this.avLangageSortie.TypeList = AvTextBox.AvLangage.AvLangageType.Language;
            this.avLangageSortie.SelectedCultureChanged += new AvTextBox.AvLangage.SelectedCultureChangedEventHandler(this.avLangageSortie_SelectedCultureChanged);
            // 
            // vBAnalyses
            // 
            this.vBAnalyses.IconSize = 32;
            this.vBAnalyses.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vBAnalyses.ImageFromIconPack = "Depliable";
            this.vBAnalyses.Location = new System.Drawing.Point(12, 9);
            this.vBAnalyses.MultiLineLabel = true;
            this.vBAnalyses.Name = "vBAnalyses";
            this.vBAnalyses.Size = new System.Drawing.Size(85, 23);
            this.vBAnalyses.TabIndex = 0;
            this.vBAnalyses.Text = "&Analyse";
            this.vBAnalyses.UseVisualStyleBackColor = true;
            this.vBAnalyses.Click += new System.EventHandler(this.vBAnalyses_Click);
            // 
            // PanelClient
            // 
            this.PanelClient.BackColor = System.Drawing.SystemColors.Control;
            this.PanelClient.Controls.Add(this.vSplitContainer1);
            this.PanelClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelClient.Location = new System.Drawing.Point(0, 38);
            this.PanelClient.Name = "PanelClient";
            this.PanelClient.Size = new System.Drawing.Size(1006, 305);
            this.PanelClient.TabIndex = 4;
            // 
            // vSplitContainer1
            // 
            this.vSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Location = new System.Drawing.Point(12, 3);
            this.vSplitContainer1.Name = "vSplitContainer1";
            // 
            // vSplitContainer1.Panel1
            // 
            this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel1.Controls.Add(this.panel1);
            // 
            // vSplitContainer1.Panel2
            // 
            this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel2.Controls.Add(this.crOptionsControl1);
            this.vSplitContainer1.Panel2.Controls.Add(this.vPanel3);
            this.vSplitContainer1.Panel2.Controls.Add(this.vPanel2);
            this.vSplitContainer1.Size = new System.Drawing.Size(982, 299);
            this.vSplitContainer1.SplitterDistance = 730;
            this.vSplitContainer1.TabIndex = 0;
            this.vSplitContainer1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.printPreview);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(730, 299);
            this.panel1.TabIndex = 1;
            // 
            // printPreview
            // 
            this.printPreview.BackColor = System.Drawing.SystemColors.Control;
            this.printPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printPreview.Formater = null;
            this.printPreview.Location = new System.Drawing.Point(0, 0);
            this.printPreview.Name = "printPreview";
            this.printPreview.Options = saveableOptions1;
            this.printPreview.PageBorder = true;
            this.printPreview.PreGeneratePages = false;
            this.printPreview.Size = new System.Drawing.Size(726, 295);
            this.printPreview.TabIndex = 0;
            this.printPreview.ChangeCurrentPage += new System.EventHandler(this.printPreview_ChangeCurrentPage);
            this.printPreview.AfterRefresh += new System.EventHandler(this.printPreview_AfterRefresh);
            // 
            // vPanel2
            // 
            this.vPanel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.vPanel2.Location = new System.Drawing.Point(0, 0);
            this.vPanel2.Name = "vPanel2";
            this.vPanel2.Size = new System.Drawing.Size(10, 299);
            this.vPanel2.TabIndex = 1;
            // 
            // vContextMenuAnalyse
            // 
            this.vContextMenuAnalyse.ColorBar = System.Drawing.SystemColors.Highlight;
            this.vContextMenuAnalyse.IconMenu = null;
            this.vContextMenuAnalyse.MenuItems.AddRange(new VegaControl.VMenuItem[] {
            this.vMenuItemChange,
            this.vMenuItemSep3,
            this.vMenuItemRecompute});
            // 
            // vMenuItemChange
            // 
            this.vMenuItemChange.Image = null;
            this.vMenuItemChange.ImageFromIconPack = null;
            this.vMenuItemChange.Index = 0;
            this.vMenuItemChange.OwnerDraw = true;
            this.vMenuItemChange.Text = "Charger une analyse";
            this.vMenuItemChange.Click += new System.EventHandler(this.vMenuItemChange_Click);
            // 
            // vMenuItemSep3
            // 
            this.vMenuItemSep3.Image = null;
            this.vMenuItemSep3.ImageFromIconPack = null;
            this.vMenuItemSep3.Index = 1;
            this.vMenuItemSep3.OwnerDraw = true;
            this.vMenuItemSep3.Text = "-";
            // 
            // vMenuItemRecompute
            // 
            this.vMenuItemRecompute.Image = null;
            this.vMenuItemRecompute.ImageFromIconPack = null;
            this.vMenuItemRecompute.Index = 2;
            this.vMenuItemRecompute.OwnerDraw = true;
            this.vMenuItemRecompute.Text = "Recalculer l\'édition";
            this.vMenuItemRecompute.Click += new System.EventHandler(this.vMenuItemRecompute_Click);
            // 
            // vPanel3
            // 
            this.vPanel3.Controls.Add(this.vLabel100);
            this.vPanel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel3.Location = new System.Drawing.Point(10, 0);
            this.vPanel3.Name = "vPanel3";
            this.vPanel3.Size = new System.Drawing.Size(238, 31);
            this.vPanel3.TabIndex = 2;
            // 
            // vLabel100
            // 
            this.vLabel100.Dock = DockStyle.Top;
            this.vLabel100.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.vLabel100.Location = new System.Drawing.Point(0, 0);
            this.vLabel100.Name = "vLabel100";
            this.vLabel100.Size = new System.Drawing.Size(238, 20);
            this.vLabel100.TabIndex = 0;
            this.vLabel100.Text = "Options du rapport";
            // 
            // crOptionsControl1
            // 
            this.crOptionsControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crOptionsControl1.Location = new System.Drawing.Point(10, 31);
            this.crOptionsControl1.Name = "crOptionsControl1";
            this.crOptionsControl1.Size = new System.Drawing.Size(238, 268);
            this.crOptionsControl1.TabIndex = 0;
            this.crOptionsControl1.OptionsChanged += new System.EventHandler(crOptionsControl1_OptionsChanged);
            // 
            // CustomReportBuilderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PanelClient);
            this.Controls.Add(this.PanelTop);
            this.Controls.Add(this.PanelBottom);
            this.Name = "CustomReportBuilderControl";
            this.Size = new System.Drawing.Size(1006, 384);
            this.PanelBottom.ResumeLayout(false);
            this.vPanelPage.ResumeLayout(false);
            this.PanelTop.ResumeLayout(false);
            this.PanelClient.ResumeLayout(false);
            this.vSplitContainer1.Panel1.ResumeLayout(false);
            this.vSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
            this.vSplitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.vPanel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}

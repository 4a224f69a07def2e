using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Text;
using VReport;
using VReport.Renderer;
using VReport.Formaters;
using VReport.Utilitaires;
using DesignProgress;
using TemplateObjet.API;
using Parametre;
using logger;


namespace LienSGBDM.Impressions
{
	/// <summary>
	/// Control d'édition.
	/// </summary>
	public class VPreviewControl : VegaControl.VUserControl
	{
        /// <summary>
        /// Configuration sauvegardable.
        /// </summary>
#pragma warning disable IDE1006 // Styles d'affectation de noms
        public class SaveableOptions : TemplateObjet.SerializableXml<SaveableOptions>
#pragma warning restore IDE1006 // Styles d'affectation de noms
        {
            /// <summary>
            /// Zome automatique.
            /// </summary>
            public bool AutoZoom = true;

            /// <summary>
            /// Zome.
            /// </summary>
            public double Zoom = 1;
        }


#pragma warning disable IDE1006 // Styles d'affectation de noms
        /// <summary>
        /// Méthode t une instance de <see cref="ISendMessageForm"/>
        /// </summary>
        public delegate ISendMessageForm CreateISendMessageFormHandler();
#pragma warning restore IDE1006 // Styles d'affectation de noms


        /// <summary>
        /// Méthode qui crée une instance de <see cref="ISendMessageForm"/>.
        /// </summary>
        public static CreateISendMessageFormHandler MailSenderCreate;
    	
        private VegaControl.VContextMenu vContextMenu;
		private VegaControl.VMenuItem mIZoomAvant;
		private VegaControl.VMenuItem mIZoomArriere;
		private VegaControl.VMenuItem mISep1;
		private VegaControl.VMenuItem mINextPage;
		private VegaControl.VMenuItem mIPreviousPage;
		private VegaControl.VMenuItem miFirstPage;
		private VegaControl.VMenuItem mILastPage;
		private VegaControl.VMenuItem mIPrint;
		private VegaControl.VMenuItem mIZoom;
		private VegaControl.VMenuItem mIGoTo;
		private VegaControl.VMenuItem mIZoomAuto;
		private VegaControl.VMenuItem mIFullPage;
		private VegaControl.VMenuItem mI100;
		private VegaControl.VMenuItem mIChangePrinter;
		private PageSetupDialog pageSetupDialog;
		private VegaControl.VMenuItem mITitle;
		private VegaControl.VMenuItem mIPrinter;

        private VPreviewControl.SaveableOptions _Options = new SaveableOptions();

        private readonly CreateISendMessageFormHandler _MailSenderCreate;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Configuration d'affichage.
        /// </summary>
        public VPreviewControl.SaveableOptions Options
        {
            get
            {
                if (printPreviewControl != null)
                {
                    _Options.Zoom = printPreviewControl.Zoom;
                    _Options.AutoZoom = printPreviewControl.AutoZoom;
                }
                return _Options;
            }
            set
            {
                _Options.Zoom = value.Zoom;
                _Options.AutoZoom = value.AutoZoom;
                if (printPreviewControl != null)
                {
                    if (value.AutoZoom)
                        printPreviewControl.AutoZoom = true;
                    else
                        printPreviewControl.Zoom = value.Zoom;
                }
            }
        }

		#region Membres privés
		private VegaControl.PrintPreviewControlEx printPreviewControl;
		private int NbPages;
		private int _CurrentPage;
		private VegaControl.VMenuItem vMenuItemTwoPages;
		private PrintDialog printDialog;
		private VegaControl.VMenuItem vMenuItemCancel;
		private VegaControl.VMenuItem vMenuItemLandScape;
		private VegaControl.VMenuItem miSep2;
		private VegaControl.VMenuItem miSendMail;
		private VegaControl.VMenuItem vMenuItemFAXMode;
		private VReport.Renderer.PrintDocument _Renderer;
		private VegaControl.VMenuItem mlMiseEnPage;
		private bool _Pregenerate = false;
		private PreviewMouseWheelAction _MouseWheelAction;
        private string oldname = "";
		#endregion

		#region Propriétés

		/// <summary>
		/// Retourne la page en cours d'affichage.
		/// </summary>
		public int CurrentPage { get => _CurrentPage; }

		/// <summary>
		/// Retourne le nombre de page du rendu.
		/// </summary>
		public int LengthPage { get => NbPages; }

		/// <summary>
		/// Retourne le PrintDocument winform du renderer.
		/// </summary>
		public System.Drawing.Printing.PrintDocument WindowsDocument
		{ 
			get 
			{ 
				if (_Renderer == null) 
					return null; 
				else 
					return _Renderer.WindowsDocument;
			} 
		}

		/// <summary>
		/// Retourne ou assigne le formateur d'impression.
		/// </summary>
        public VReport.Formaters.IPrintableFormater Formater
        {
            get
            {
                if (_Renderer == null)
                    return null;
                else
                    return _Renderer.Formater;
            }

            set
            {
                if ((value == null) || (value.IsEmpty))
                {
                    _Renderer = null;
                    foreach (VegaControl.VMenuItem vi in vContextMenu.MenuItems)
                        vi.Enabled = false;
                    printPreviewControl.Document = null;
                }
                else
                {
                    _Renderer = new VReport.Renderer.PrintDocument(value);
                    if (value.SupportReportOption("listing-mode"))
                    {
                        value.SetReportOption("listing-mode", 1);
                    }
                    foreach (VegaControl.VMenuItem vi in vContextMenu.MenuItems)
                        vi.Enabled = true;

                    vMenuItemLandScape.Enabled = value.SupportReportOption("landscape");
                    vMenuItemLandScape.Checked = ((int)value.GetReportOption("landscape", 0)) > 0;
                    pageSetupDialog.AllowOrientation = vMenuItemLandScape.Enabled;

                    vMenuItemFAXMode.Enabled = value.SupportReportOption("fax");
                    vMenuItemFAXMode.Checked = ((int)value.GetReportOption("fax", 0)) > 0;

                    _Renderer.WindowsDocument.BeginPrint += WindowsDocument_BeginPrint;
                    _Renderer.WindowsDocument.PrintPage += WindowsDocument_PrintPage;
                    _Renderer.WindowsDocument.EndPrint += WindowsDocument_EndPrint;
                    
                    printPreviewControl.Document = _Renderer.WindowsDocument;

                    if (oldname != printPreviewControl.Document.DocumentName)
                    {
                        if (_Options.AutoZoom)
                            printPreviewControl.AutoZoom = true;
                        else
                            printPreviewControl.Zoom = _Options.Zoom;
                    }

                    oldname = printPreviewControl.Document.DocumentName;

                    if (Formater is VReport.Etiquette.PlancheEtiquettesFormater Form)
                    {
                        if (Form.ResultDataSet.Etiquette != null)
                        {
                            string EtiquettePrintName = Form.ResultDataSet.Etiquette.PreferredPrinterName;
                            if ((EtiquettePrintName != null) && (EtiquettePrintName != ""))
                            {
                                foreach (string printer in PrinterSettings.InstalledPrinters)
                                {
                                    if (printer.ToLower().Contains(EtiquettePrintName.ToLower()))
                                    {
                                        _Renderer.WindowsDocument.PrinterSettings.PrinterName = printer;
                                        break;
                                    }
                                }
                            }
                            PaperSize EtiquettePaper = Form.ResultDataSet.Etiquette.ResolvePreferredPaperSize(_Renderer.WindowsDocument.PrinterSettings);
                            if (EtiquettePaper != null)
                            {
                                _Renderer.WindowsDocument.DefaultPageSettings.PaperSize = EtiquettePaper;
                                OnChangePrinterSettings();
                            }
                        }
                    }
                }
                printPreviewControl.StartPage = 0;
                SetToPage(0);
            }
        }

		/// <summary>
		/// Retourne ou défini le mode de prégénération des pages.
		/// </summary>
		public bool PreGeneratePages
		{
			get { return _Pregenerate; }
			set 
			{
				if (_Pregenerate != value)
				{
					_Pregenerate = value;
                    if (_Renderer != null)
                    {
                        _Renderer.CurrentPage = -1;
                        SetToPage(0);
                        InvalidatePreview();
                    }
				}
			}
		}

		/// <summary>
		/// Retourne le PrintDocument directement lié au renderer.
		/// </summary>
		public System.Drawing.Printing.PrintDocument Document
		{
			get
			{
				return printPreviewControl.Document;
			}
		}

		/// <summary>
		/// Défini ou retourne le mode de fonctionnement de la molette de la souris.
		/// </summary>
		public PreviewMouseWheelAction MouseWheelAction
		{
			set 
			{ 
				if (value != this._MouseWheelAction)
				{
					switch (this._MouseWheelAction)
					{
						case PreviewMouseWheelAction.Zoom : this.printPreviewControl.MouseWheel -= new MouseEventHandler(printPreviewControl_MouseWheel); break;
						case PreviewMouseWheelAction.VerticalScroll : this.printPreviewControl.MouseWheel -= new MouseEventHandler(printPreviewControl_MouseWheelVertScroll); break;
						default : throw new NotImplementedException(LoadResources.LoadPack.Translate("Type d'action inconnu !"));
					}
					switch (value)
					{
						case PreviewMouseWheelAction.Zoom : this.printPreviewControl.MouseWheel += new MouseEventHandler(printPreviewControl_MouseWheel); break;
						case PreviewMouseWheelAction.VerticalScroll : this.printPreviewControl.MouseWheel += new MouseEventHandler(printPreviewControl_MouseWheelVertScroll); break;
						default : throw new NotImplementedException(LoadResources.LoadPack.Translate("Type d'action inconnu !"));
					}
					this._MouseWheelAction = value;
				}
			}
		}
		#endregion

		#region Evénements
		/// <summary>
		/// Evénement levé après le changement des configurations d'impression.
		/// </summary>
		public event EventHandler ChangePrintSettingsProperties;

		/// <summary>
		/// Evénemnt levé après le changement de page en cours.
		/// </summary>
		public event EventHandler ChangeCurrentPage;

        /// <summary>
        /// Evénement levé après la prévisualisation.
        /// </summary>
        public event EventHandler AfterRefresh;

        /// <summary>
        /// Evénement de déplacement de la souris en mode Edition
        /// </summary>
        public event MouseEventHandler EditMouseMove;

        /// <summary>
        /// Evénement de click de la souris en mode Edition
        /// </summary>
        public event MouseEventHandler EditMouseClick;
        #endregion

        #region Gestion
        /// <summary>
        /// Mets le curseur "cursor" de mouveemtn de la souris dans la feuille d'aperçu.
        /// </summary>
        /// <param name="cursor">Curseur à utiliser</param>
        public void SetEditMode(Cursor cursor = null)
        {
            if (cursor == null)
                cursor = Cursors.Help;
            this.printPreviewControl.Cursor = cursor;
        }
        #endregion

        #region Constructeur
        /// <summary>
        /// Constructeur.
        /// </summary>
        public VPreviewControl()
        {
            // Cet appel est requis par le Concepteur Windows Form.
            InitializeComponent();
            this.Formater = null;
            printPreviewControl.UseAntiAlias = true;

            printPreviewControl.MouseWheel += new MouseEventHandler(printPreviewControl_MouseWheel);
            printPreviewControl.AutoZoom = true;

            this.Load += VPreviewControl_Load;

            _MailSenderCreate = MailSenderCreate;
            if (_MailSenderCreate == null)
            {
                miSendMail.Enabled = false;
            }
        }

        #endregion

        #region TraitementEvents
        private void VPreviewControl_Load(object sender, EventArgs e)
        {
            Form f = FindForm();
            if (f != null)
            {
                f.Closed += f_Closed;
                f.KeyDown += f_KeyDown;
            }

            if (this.DesignMode == false)
            {
                if (Parametre.CurrentUser.Params.GetBool("VReport_WheelToZoom") == false)
                {
                    MouseWheelAction = PreviewMouseWheelAction.VerticalScroll;
                }
            }
        }

        private void f_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Oemplus && ModifierKeys == Keys.Control)
                this.ZoomIn();
            else if (e.KeyCode == Keys.OemMinus && ModifierKeys == Keys.Control)
                this.ZoomOut();
            else if (e.KeyCode == Keys.NumPad0 && ModifierKeys == Keys.Control)
                this.printPreviewControl.Zoom = 1;
        }

        private void f_Closed(object sender, EventArgs e)
        {
            printPreviewControl.CancelPreview();
        }

        private void printPreviewControl_PreviewFinished(VegaControl.PrintPreviewControlEx Control, TimeSpan Delay)
        {
            logger.ULog.AppLog.Debug("Génération de la prévisualisation en {0} ({1:F0} ms)", LoadResources.LoadPack.FormatDuration(Delay), Delay.TotalMilliseconds);
        }
        #endregion


        /// <summary>
        /// Méthode surchargée de <see cref="UserControl"/>.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.vContextMenu = new VegaControl.VContextMenu();
			this.mITitle = new VegaControl.VMenuItem();
			this.mIZoomAvant = new VegaControl.VMenuItem();
			this.mIZoomArriere = new VegaControl.VMenuItem();
			this.mIZoom = new VegaControl.VMenuItem();
			this.mIZoomAuto = new VegaControl.VMenuItem();
			this.mI100 = new VegaControl.VMenuItem();
			this.mIFullPage = new VegaControl.VMenuItem();
			this.mISep1 = new VegaControl.VMenuItem();
			this.vMenuItemCancel = new VegaControl.VMenuItem();
			this.vMenuItemLandScape = new VegaControl.VMenuItem();
			this.vMenuItemFAXMode = new VegaControl.VMenuItem();
			this.mIGoTo = new VegaControl.VMenuItem();
			this.miFirstPage = new VegaControl.VMenuItem();
			this.mIPreviousPage = new VegaControl.VMenuItem();
			this.mINextPage = new VegaControl.VMenuItem();
			this.mILastPage = new VegaControl.VMenuItem();
			this.vMenuItemTwoPages = new VegaControl.VMenuItem();
			this.miSep2 = new VegaControl.VMenuItem();
			this.miSendMail = new VegaControl.VMenuItem();
			this.mIPrinter = new VegaControl.VMenuItem();
			this.mIChangePrinter = new VegaControl.VMenuItem();
			this.mlMiseEnPage = new VegaControl.VMenuItem();
			this.mIPrint = new VegaControl.VMenuItem();
			this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
			this.printPreviewControl = new VegaControl.PrintPreviewControlEx();
			this.printDialog = new System.Windows.Forms.PrintDialog();
			this.SuspendLayout();
			// 
			// vContextMenu
			// 
			this.vContextMenu.ColorBar = System.Drawing.SystemColors.Highlight;
			this.vContextMenu.IconMenu = null;
			this.vContextMenu.MenuItems.AddRange(new VegaControl.VMenuItem[] {
            this.mITitle,
            this.mIZoomAvant,
            this.mIZoomArriere,
            this.mIZoom,
            this.mISep1,
            this.vMenuItemCancel,
            this.vMenuItemLandScape,
            this.vMenuItemFAXMode,
            this.mIGoTo,
            this.vMenuItemTwoPages,
            this.miSep2,
            this.miSendMail,
            this.mIPrinter,
            this.mIChangePrinter,
            this.mlMiseEnPage,
            this.mIPrint});
			this.vContextMenu.Popup += new System.EventHandler(this.vContextMenu_Popup);
			// 
			// mITitle
			// 
			this.mITitle.Image = null;
			this.mITitle.ImageFromIconPack = null;
			this.mITitle.Index = 0;
			this.mITitle.OwnerDraw = true;
			this.mITitle.Text = "-";
			// 
			// mIZoomAvant
			// 
			this.mIZoomAvant.Image = null;
			this.mIZoomAvant.ImageFromIconPack = null;
			this.mIZoomAvant.Index = 1;
			this.mIZoomAvant.OwnerDraw = true;
			this.mIZoomAvant.RightText = "CTRL++";
			this.mIZoomAvant.Text = "Zoom &avant";
			this.mIZoomAvant.Click += new System.EventHandler(this.mIZoomAvant_Click);
			// 
			// mIZoomArriere
			// 
			this.mIZoomArriere.Image = null;
			this.mIZoomArriere.ImageFromIconPack = null;
			this.mIZoomArriere.Index = 2;
			this.mIZoomArriere.OwnerDraw = true;
			this.mIZoomArriere.RightText = "CTRL+-";
			this.mIZoomArriere.Text = "Zoom a&rrière";
			this.mIZoomArriere.Click += new System.EventHandler(this.mIZoomArriere_Click);
			// 
			// mIZoom
			// 
			this.mIZoom.Image = null;
			this.mIZoom.ImageFromIconPack = null;
			this.mIZoom.Index = 3;
			this.mIZoom.MenuItems.AddRange(new VegaControl.VMenuItem[] {
            this.mIZoomAuto,
            this.mI100,
            this.mIFullPage});
			this.mIZoom.OwnerDraw = true;
			this.mIZoom.Text = "Zoom personnalisé";
			// 
			// mIZoomAuto
			// 
			this.mIZoomAuto.Image = null;
			this.mIZoomAuto.ImageFromIconPack = null;
			this.mIZoomAuto.Index = 0;
			this.mIZoomAuto.OwnerDraw = true;
			this.mIZoomAuto.Text = "&Automatique";
			this.mIZoomAuto.Click += new System.EventHandler(this.mIZoomAuto_Click);
			// 
			// mI100
			// 
			this.mI100.Image = null;
			this.mI100.ImageFromIconPack = null;
			this.mI100.Index = 1;
			this.mI100.OwnerDraw = true;
			this.mI100.RightText = "CTRL+0";
			this.mI100.Text = "Taille réelle";
			this.mI100.Click += new System.EventHandler(this.mI100_Click);
			// 
			// mIFullPage
			// 
			this.mIFullPage.Image = null;
			this.mIFullPage.ImageFromIconPack = null;
			this.mIFullPage.Index = 2;
			this.mIFullPage.OwnerDraw = true;
			this.mIFullPage.Text = "&Page entière";
			this.mIFullPage.Click += new System.EventHandler(this.mIFullPage_Click);
			// 
			// mISep1
			// 
			this.mISep1.Image = null;
			this.mISep1.ImageFromIconPack = null;
			this.mISep1.Index = 4;
			this.mISep1.OwnerDraw = true;
			this.mISep1.Text = "-";
			// 
			// vMenuItemCancel
			// 
			this.vMenuItemCancel.Enabled = false;
			this.vMenuItemCancel.Image = null;
			this.vMenuItemCancel.ImageFromIconPack = null;
			this.vMenuItemCancel.Index = 5;
			this.vMenuItemCancel.OwnerDraw = true;
			this.vMenuItemCancel.Text = "&Annuler la prévisualisation";
			this.vMenuItemCancel.Click += new System.EventHandler(this.vMenuItemCancel_Click);
			// 
			// vMenuItemLandScape
			// 
			this.vMenuItemLandScape.Image = null;
			this.vMenuItemLandScape.ImageFromIconPack = null;
			this.vMenuItemLandScape.Index = 6;
			this.vMenuItemLandScape.OwnerDraw = true;
			this.vMenuItemLandScape.Text = "Mode paysage";
			this.vMenuItemLandScape.Click += new System.EventHandler(this.vMenuItemLandScape_Click);
			// 
			// vMenuItemFAXMode
			// 
			this.vMenuItemFAXMode.ActiveChecked = true;
			this.vMenuItemFAXMode.Image = null;
			this.vMenuItemFAXMode.ImageFromIconPack = null;
			this.vMenuItemFAXMode.Index = 7;
			this.vMenuItemFAXMode.OwnerDraw = true;
			this.vMenuItemFAXMode.Text = "Mode Noir&&Blanc (FAX)";
			this.vMenuItemFAXMode.Click += new System.EventHandler(this.vMenuItemFAXMode_Click);
			// 
			// mIGoTo
			// 
			this.mIGoTo.Image = null;
			this.mIGoTo.ImageFromIconPack = null;
			this.mIGoTo.Index = 8;
			this.mIGoTo.MenuItems.AddRange(new VegaControl.VMenuItem[] {
            this.miFirstPage,
            this.mIPreviousPage,
            this.mINextPage,
            this.mILastPage});
			this.mIGoTo.OwnerDraw = true;
			this.mIGoTo.Text = "Aller à ...";
			// 
			// miFirstPage
			// 
			this.miFirstPage.Image = null;
			this.miFirstPage.ImageFromIconPack = null;
			this.miFirstPage.Index = 0;
			this.miFirstPage.OwnerDraw = true;
			this.miFirstPage.Text = "P&remière page";
			this.miFirstPage.Click += new System.EventHandler(this.miFirstPage_Click);
			// 
			// mIPreviousPage
			// 
			this.mIPreviousPage.Image = null;
			this.mIPreviousPage.ImageFromIconPack = null;
			this.mIPreviousPage.Index = 1;
			this.mIPreviousPage.OwnerDraw = true;
			this.mIPreviousPage.Text = "Page &précédente";
			this.mIPreviousPage.Click += new System.EventHandler(this.mIPreviousPage_Click);
			// 
			// mINextPage
			// 
			this.mINextPage.Image = null;
			this.mINextPage.ImageFromIconPack = null;
			this.mINextPage.Index = 2;
			this.mINextPage.OwnerDraw = true;
			this.mINextPage.Text = "Page &suivante";
			this.mINextPage.Click += new System.EventHandler(this.mINextPage_Click);
			// 
			// mILastPage
			// 
			this.mILastPage.Image = null;
			this.mILastPage.ImageFromIconPack = null;
			this.mILastPage.Index = 3;
			this.mILastPage.OwnerDraw = true;
			this.mILastPage.Text = "Der&nière page";
			this.mILastPage.Click += new System.EventHandler(this.mILastPage_Click);
			// 
			// vMenuItemTwoPages
			// 
			this.vMenuItemTwoPages.ActiveChecked = true;
			this.vMenuItemTwoPages.Image = null;
			this.vMenuItemTwoPages.ImageFromIconPack = null;
			this.vMenuItemTwoPages.Index = 9;
			this.vMenuItemTwoPages.OwnerDraw = true;
			this.vMenuItemTwoPages.Text = "Deux pages";
			this.vMenuItemTwoPages.Click += new System.EventHandler(this.vMenuItemTwoPages_Click);
			// 
			// miSep2
			// 
			this.miSep2.Image = null;
			this.miSep2.ImageFromIconPack = null;
			this.miSep2.Index = 10;
			this.miSep2.OwnerDraw = true;
			this.miSep2.Text = "-";
			// 
			// miSendMail
			// 
			this.miSendMail.Image = null;
			this.miSendMail.ImageFromIconPack = null;
			this.miSendMail.Index = 11;
			this.miSendMail.OwnerDraw = true;
			this.miSendMail.Text = "&Envoyer...";
			this.miSendMail.Click += new System.EventHandler(this.miSendMail_Click);
			// 
			// mIPrinter
			// 
			this.mIPrinter.Image = null;
			this.mIPrinter.ImageFromIconPack = null;
			this.mIPrinter.Index = 12;
			this.mIPrinter.OwnerDraw = true;
			this.mIPrinter.Text = "-";
			// 
			// mIChangePrinter
			// 
			this.mIChangePrinter.Image = null;
			this.mIChangePrinter.ImageFromIconPack = null;
			this.mIChangePrinter.Index = 13;
			this.mIChangePrinter.OwnerDraw = true;
			this.mIChangePrinter.Text = "Choisir une autre &Imprimante";
			// 
			// mlMiseEnPage
			// 
			this.mlMiseEnPage.Image = null;
			this.mlMiseEnPage.ImageFromIconPack = null;
			this.mlMiseEnPage.Index = 14;
			this.mlMiseEnPage.OwnerDraw = true;
			this.mlMiseEnPage.Text = "&Mise en page...";
			this.mlMiseEnPage.Click += new System.EventHandler(this.mlMiseEnPage_Click);
			// 
			// mIPrint
			// 
			this.mIPrint.Image = null;
			this.mIPrint.ImageFromIconPack = null;
			this.mIPrint.Index = 15;
			this.mIPrint.OwnerDraw = true;
			this.mIPrint.Text = "&Imprimer...";
			this.mIPrint.Click += new System.EventHandler(this.mIPrint_Click);
			// 
			// pageSetupDialog
			// 
			this.pageSetupDialog.EnableMetric = true;
			// 
			// printPreviewControl
			// 
			this.printPreviewControl.AutoZoom = false;
			this.printPreviewControl.Border = true;
			this.printPreviewControl.ContextMenu = this.vContextMenu;
			this.printPreviewControl.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.printPreviewControl.CustomException = null;
			this.printPreviewControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.printPreviewControl.Location = new System.Drawing.Point(0, 0);
			this.printPreviewControl.Name = "printPreviewControl";
			this.printPreviewControl.Size = new System.Drawing.Size(456, 344);
			this.printPreviewControl.TabIndex = 1;
			this.printPreviewControl.UseAntiAlias = true;
			this.printPreviewControl.Zoom = 0.3D;
			this.printPreviewControl.PreviewStarted += new System.EventHandler(this.printPreviewControl_PreviewStarted);
			this.printPreviewControl.PreviewFinished += new VegaControl.PrintPreviewControlEx.PreviewFinishedEventHandler(this.printPreviewControl_PreviewFinished_1);
			this.printPreviewControl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.printPreviewControl_MouseClick);
			this.printPreviewControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.printPreviewControl_MouseMove);
			// 
			// printDialog
			// 
			this.printDialog.AllowCurrentPage = true;
			this.printDialog.AllowSomePages = true;
			this.printDialog.UseEXDialog = true;
			// 
			// VPreviewControl
			// 
			this.Controls.Add(this.printPreviewControl);
			this.Name = "VPreviewControl";
			this.Size = new System.Drawing.Size(456, 344);
			this.ResumeLayout(false);

		}
		#endregion


		#region Actions du menu contextuel.

		/// <summary>
		/// Affiche les options en popup.
		/// </summary>
		/// <param name="Ctrl"></param>
		/// <param name="Pos"></param>
		public void ShowMenuOptions(Control Ctrl, Point Pos)
		{
			vContextMenu.Show(Ctrl, Pos);
		}

		private void WindowsDocument_BeginPrint(object sender, PrintEventArgs e)
		{
			if ((Formater is VReport.Etiquette.PlancheEtiquettesFormater Form) && (e.PrintAction == PrintAction.PrintToPreview))
			{
				Form.ListingMode = Form.AutoDetectListingMode(printPreviewControl.Document.PrinterSettings.DefaultPageSettings.Bounds.Size);
			}
			if (_Renderer != null) 
				_Renderer.Formater.SetReportOption("landscape", (_Renderer.WindowsDocument.DefaultPageSettings.Landscape) ? 1 : 0);
			if ((_Renderer == null) || (_Pregenerate))
				NbPages = 0;
		}

		private void WindowsDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			if ((_Renderer == null) || (_Pregenerate))
				NbPages++;
		}

		private void WindowsDocument_EndPrint(object sender, PrintEventArgs e)
		{
			if ((_Renderer != null) && (_Renderer.Formater != null) && (!_Pregenerate))
				NbPages = _Renderer.Formater.NbPages;
            if (AfterRefresh != null)
                BeginInvoke(new System.Threading.ThreadStart(OnAfterRefresh));

            if (Formater is VReport.Etiquette.PlancheEtiquettesFormater Form)
            {
                Form.ListingMode = false;
            }
        }

        private void OnAfterRefresh()
        {
            if (AfterRefresh != null)
                AfterRefresh(this, null);
        }

        /// <summary>
        /// Configure l'affichage pour prévisualiser tout le rapport sur une page.
        /// </summary>
        public void AutoZoom()
		{
			printPreviewControl.AutoZoom = true;
		}

		/// <summary>
		/// Incrémente l'agrandissement de la prévisualisation de 10%.
		/// </summary>
		public void ZoomIn()
		{
			Zoom(0.1f);
		}

		/// <summary>
		/// Décrémente l'agrandissement de la prévisualisation de 10%.
		/// </summary>
		public void ZoomOut()
		{
			Zoom(-0.1f);
		}

		/// <summary>
		/// Changer le zoom de "Value". Les valeurs sont à multiplier par 100 pour obtenir un pourcentage de zoom.
		/// </summary>
		/// <param name="Value"></param>
		public void Zoom(float Value)
		{
			double zoom = printPreviewControl.Zoom + Value;
			if (zoom > 0)
			{
				this.printPreviewControl.Zoom = zoom;
			}
		}

        /// <summary>
        /// Définit si la page est encadrée d'une bordure
        /// </summary>
        public bool PageBorder
        {
            get
            {
                return printPreviewControl.Border;
            }
            set
            {
                printPreviewControl.Border = value;
            }
        }

		/// <summary>
		/// Clic sur le menu zoom+.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mIZoomAvant_Click(object sender, System.EventArgs e)
		{
			ZoomIn();
		}

		/// <summary>
		/// Clic sur le menu zoom-.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mIZoomArriere_Click(object sender, System.EventArgs e)
		{
			ZoomOut();
		}

		/// <summary>
		/// Clic sur le menu zoom pleine page.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mIFullPage_Click(object sender, System.EventArgs e)
		{
			printPreviewControl.AutoZoom = true;
			printPreviewControl.AutoZoomMode = VegaControl.EnumAutoZoomMode.FullPage;
		}

		/// <summary>
		/// Clic sur le menu zoom auto.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mIZoomAuto_Click(object sender, System.EventArgs e)
		{
			printPreviewControl.AutoZoom = true;
			printPreviewControl.AutoZoomMode = VegaControl.EnumAutoZoomMode.FitToWidth;
		}

		/// <summary>
		/// Clic sur le menu zoom à 100%.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mI100_Click(object sender, System.EventArgs e)
		{
			printPreviewControl.Zoom = 1;
		}

		/// <summary>
		/// Clic sur le menu première page.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void miFirstPage_Click(object sender, System.EventArgs e)
		{
			this.SetToPage(0);
		}

		/// <summary>
		/// Clic sur le menu page précédente.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mIPreviousPage_Click(object sender, System.EventArgs e)
		{
			this.SetToPage(this._CurrentPage - 1);
		}

		/// <summary>
		/// Clic sur le menu page suivante.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mINextPage_Click(object sender, System.EventArgs e)
		{
			this.SetToPage(this._CurrentPage + 1);
		}

		/// <summary>
		/// Clic sur le menu dernière page.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mILastPage_Click(object sender, System.EventArgs e)
		{
			this.SetToPage(this.NbPages - 1);
		}

		/// <summary>
		/// Clic sur le menu imprimer.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mIPrint_Click(object sender, System.EventArgs e)
		{
			this.AskPrint();
		}

        private void PrintPage(PrinterSettings originalSettings, int noPage, int copies)
        {
            if (copies > 0)
            {
                PrinterSettings pageSettings = (PrinterSettings)originalSettings.Clone();
                try
                {
                    pageSettings.PrintRange = PrintRange.SomePages;
                    pageSettings.Copies = Convert.ToInt16(copies);
                    pageSettings.FromPage = noPage;
                    pageSettings.ToPage = noPage;
                    printPreviewControl.Document.PrinterSettings = pageSettings;
                    printPreviewControl.Document.Print();
                }
                finally
                {
                    printPreviewControl.Document.PrinterSettings = originalSettings;
                }
            }
        }


        /// <summary>
        /// Affiche la boite de dialogue de l'impression.
		/// <para>Pour les étiquettes, si le papier défini dans les étiquettes est différent du papier de l'imprimane, l'impression est découpée page par page pour modifier l'orientation des feuilles dans l'imprimante.</para>
        /// </summary>
		public void AskPrint()
        {
            if ((printDialog != null) &&
                (printPreviewControl != null) &&
                (printPreviewControl.Document != null) &&
                (_Renderer != null))
            {
                //Le renderer garde le document.
                printDialog.Document = printPreviewControl.Document;
                if (printDialog.ShowDialog() == DialogResult.OK)
                {
                    if (!_SavMargins.Equals(XMargins.Null))
                        _Renderer.Formater.Margins = _SavMargins;

                    int NbPagesSav = this.NbPages;
                    bool EtiquetteListingMode = false;

                    if (Formater is VReport.Etiquette.PlancheEtiquettesFormater Form)
                    {
                        EtiquetteListingMode = Form.AutoDetectListingMode(printPreviewControl.Document.PrinterSettings.DefaultPageSettings.Bounds.Size);
                        Form.ListingMode = EtiquetteListingMode;
                        try
                        {
                            if (EtiquetteListingMode)
                            {
                                List<int> CountedEtiquetteOnPage = Form.CountListingPage();
                                PrinterSettings originalSettings = printPreviewControl.Document.PrinterSettings;
                                try
                                {
                                    int Copies = originalSettings.Copies;
                                    int minPage = 0;
                                    int maxPage = 0;
                                    switch (originalSettings.PrintRange)
                                    {
                                        case PrintRange.AllPages:
                                            {
                                                minPage = 0;
                                                maxPage = CountedEtiquetteOnPage.Count;
                                            }
                                            break;

                                        case PrintRange.SomePages:
                                        case PrintRange.CurrentPage:
                                        case PrintRange.Selection:
                                            {
                                                minPage = originalSettings.FromPage - 1;
                                                if (minPage < 0)
                                                    minPage = 0;
                                                maxPage = originalSettings.ToPage;
                                                if ((maxPage > CountedEtiquetteOnPage.Count) || (maxPage <= 0))
                                                    maxPage = CountedEtiquetteOnPage.Count;
                                            }
                                            break;
                                    }
                                    for (int noPage = minPage; noPage < maxPage; noPage++)
                                    {
                                        Form.ListingMode = EtiquetteListingMode;
                                        PrintPage(originalSettings, noPage + 1, CountedEtiquetteOnPage[noPage] * Copies);
                                    }
                                }
                                finally
                                {
                                    printPreviewControl.Document.PrinterSettings = originalSettings;
                                }
                            }
                        }
                        finally
                        {
                            Form.ListingMode = false;
                        }
                    }

                    if (!EtiquetteListingMode)
                        printPreviewControl.Document.Print();
                    NbPages = NbPagesSav;


                    if (!_SavMargins.Equals(XMargins.Null))
                        _Renderer.Formater.Margins = new XMargins(0, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Supprime tous les surlignages appliqués à la prévisualisation du rapport.
        /// </summary>
        public void ClearHighlights()
        {
            printPreviewControl.ClearHighlights();
        }

        /// <summary>
        /// Ajout de surlignages à la prévisualisation du rapport.
        /// </summary>
        /// <param name="highlights">Liste des surlignages à ajouter.</param>
        public void AddHighlight(params VegaControl.PrintPreviewControlEx.Highlight[] highlights)
        {
            printPreviewControl.AddHighlight(highlights);
        }

        /// <summary>
        /// Convertir des coordonées écran en coordonées du rapport.
        /// </summary>
        /// <param name="pixelCoords">Coordonées de la recherche dans la prévisualisation écran.</param>
        /// <param name="page">Page trouvée par la recherche.</param>
        /// <param name="physicalCoords">Coordonnées trouvée dans la page en points typographiques.</param>
        /// <returns>True si la recherche a trouvé un résultat sur une des pages.</returns>
        public bool ConvertPixelToPhysical(Point pixelCoords, out int page, out PointF physicalCoords)
        {
            return printPreviewControl.ConvertPixelToPhysical(pixelCoords, out page, out physicalCoords);
        }

        /// <summary>
        /// Convertir des coordonées du rapport en coordonées écran.
        /// </summary>
        /// <param name="relativeCoords">Coordonées de la recherche en points typographiques dans la page.</param>
        /// <param name="page">Page où se situe l'élément recherché.</param>
        /// <param name="pixelCoords">Coordonées de la recherche dans la prévisualisation écran.</param>
        /// <returns>True si la recherche a trouvé le niveau de zoom sur lequel convertir.</returns>
        public bool ConvertPhysicalToPixel(PointF relativeCoords, int page, out Point pixelCoords)
        {
            return printPreviewControl.ConvertPhysicalToPixel(relativeCoords, page, out  pixelCoords);
        }

        /// <summary>
        /// Mettre à jour les options de affichées dans le menu flottant.
        /// </summary>
        private void UpdatePopupMenu()
        {
            this.mIChangePrinter.MenuItems.Clear();
            string DocumentPrinterName = "";
            if (printPreviewControl.Document != null && printPreviewControl.Document.PrinterSettings != null)
                DocumentPrinterName = printPreviewControl.Document.PrinterSettings.PrinterName;
            foreach (string printerName in PrinterSettings.InstalledPrinters)
            {
                if (printerName != DocumentPrinterName)
                {
                    VegaControl.VMenuItem vm = new VegaControl.VMenuItem(printerName, delegate (object eventSrc, EventArgs eventArgs)
                    {
                        if (printPreviewControl.Document != null)
                        {
                            if (printPreviewControl.Document.PrinterSettings == null)
                                printPreviewControl.Document.PrinterSettings = new PrinterSettings();
                            printPreviewControl.Document.PrinterSettings.PrinterName = printerName;
                            OnChangePrinterSettings();
                            UpdatePopupMenu();
                        }
                    });
                    mIChangePrinter.MenuItems.Add(vm);
                }
            }
            mIChangePrinter.Visible = (mIChangePrinter.MenuItems.Count > 0);

            if (printPreviewControl.Document != null)
            {
                if (printPreviewControl.Document.PrinterSettings != null)
                {
                    mIPrinter.Text = "-" + LoadResources.LoadPack.StringFormat("Imprimante : ¨{0}", 
                        printPreviewControl.Document.PrinterSettings.PrinterName);
                }
                else
                    mIPrinter.Text = "-" + LoadResources.LoadPack.Translate("Aucune imprimante configurée !");
                mITitle.Text = "-" + LoadResources.LoadPack.StringFormat("Prévisualisation de : ¨{0}", printPreviewControl.Document.DocumentName) + "|"
                    + LoadResources.LoadPack.StringFormat("Zoom ¨{2:P0}¨ - Page ¨{0} de {1}", CurrentPage + 1, NbPages, printPreviewControl.Zoom);

                vMenuItemLandScape.Enabled = false;
                if (Formater != null)
                    vMenuItemLandScape.Enabled = Formater.SupportReportOption("landscape");
                if (printPreviewControl.Document.DefaultPageSettings.Landscape == true)
                    vMenuItemLandScape.Text = LoadResources.LoadPack.Translate("Basculer en mode portrait...");
                else
                    vMenuItemLandScape.Text = LoadResources.LoadPack.Translate("Basculer en mode paysage...");
            }
            else
            {
                mITitle.Text = "-" + LoadResources.LoadPack.Translate("Pas d'édition à prévisualiser !");
                mIPrinter.Text = "-" + LoadResources.LoadPack.Translate("Aucune information !");
                vMenuItemLandScape.Enabled = false;
            }

            this.vContextMenu.MenuItems[0].Visible = !this.vContextMenu.MenuItems[0].Visible;
            this.vContextMenu.MenuItems[0].Visible = !this.vContextMenu.MenuItems[0].Visible;
        }

        private void vContextMenu_Popup(object sender, EventArgs e)
        {
            UpdatePopupMenu();
        }

        /// <summary>
        /// Aller à la page noPage.
        /// </summary>
        /// <param name="noPage">Numéro de la page à afficher.</param>
        public void SetToPage(int noPage)
        {
            if (_Renderer != null)
            {
                if ((noPage >= 0) && (noPage < NbPages || (noPage == 0 && NbPages == 0)))
                    _CurrentPage = noPage;
                else
                    return;

                if (!_Pregenerate)
                {
                    _Renderer.CurrentPage = _CurrentPage + 1;
                    printPreviewControl.InvalidatePreview();
                    printPreviewControl.StartPage = 0;
                }
                else
                    printPreviewControl.StartPage = noPage;

                if (noPage <= 0)
                {
                    mIPreviousPage.Enabled = false;
                    miFirstPage.Enabled = false;
                }
                else
                {
                    mIPreviousPage.Enabled = true;
                    miFirstPage.Enabled = true;
                }

                if (noPage < NbPages - 1)
                {
                    mILastPage.Enabled = true;
                    mINextPage.Enabled = true;
                }
                else
                {
                    mILastPage.Enabled = false;
                    mINextPage.Enabled = false;
                }

                if (ChangeCurrentPage != null)
                    ChangeCurrentPage(this, null);
            }
        }

        /// <summary>
        /// Initialise l'affichage des doubles pages lorsque les options de doubles pages sont utilisées.
        /// </summary>
		public void CheckTwoPages()
        {
            if (vMenuItemTwoPages.Checked)
            {
                if ((_Renderer != null) && (!_Pregenerate) && (_Renderer.NbCurrentPages != 2))
                    _Renderer.NbCurrentPages = 2;
                if (printPreviewControl.Document.DefaultPageSettings.Landscape)
                {
                    printPreviewControl.Columns = 1;
                    printPreviewControl.Rows = 2;
                }
                else
                {
                    printPreviewControl.Columns = 2;
                    printPreviewControl.Rows = 1;
                }
            }
            else
            {
                if ((_Renderer != null) && (!_Pregenerate) && (_Renderer.NbCurrentPages != 1))
                    _Renderer.NbCurrentPages = 1;
                printPreviewControl.Columns = 1;
                printPreviewControl.Rows = 1;
            }

            this.SetToPage(_CurrentPage);
        }

        /// <summary>
        /// Appeler lors de la modification du formater d'impression pour la mise à jour de l'affichage.
        /// </summary>
        public void InvalidatePreview()
        {
            printPreviewControl.InvalidatePreview();
        }

        /// <summary>
        /// Configurer le type de zoom de la prévisualisation : Largeur, Hauteur ou page entière.
        /// </summary>
        /// <param name="Mode">Type de zoom à afficher.</param>
        public void SetZoomMode(VegaControl.EnumAutoZoomMode Mode)
        {
            printPreviewControl.AutoZoomMode = Mode;
        }

        /// <summary>
        /// Mettre une erreur sur le composant de prévisualisation.
        /// </summary>
        /// <param name="Err">Exception générée </param>
        public void SetError(Exception Err)
        {
            printPreviewControl.CustomException = Err;
        }

        /// <summary>
        /// Méthode surchargée de <see cref="UserControl"/>
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.PageUp:
                case Keys.Up:
                    SetToPage(this._CurrentPage - 1);
                    return true;

                case Keys.PageDown:
                case Keys.Down:
                    SetToPage(this._CurrentPage + 1);
                    return true;

                case Keys.End:
                    SetToPage(this.NbPages - 1);
                    return true;

                case Keys.Home:
                    SetToPage(0);
                    return true;

                case Keys.Print:
                    PrintCurrentPage();
                    return true;

                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        /// <summary>
        /// Imprimer la page actuellement affichée.
        /// </summary>
		public void PrintCurrentPage()
        {
            if (printPreviewControl.Document == null)
                return;
            PrintRange backupPrintRange = printPreviewControl.Document.PrinterSettings.PrintRange;
            printPreviewControl.Document.PrinterSettings.PrintRange = PrintRange.CurrentPage;
            printPreviewControl.Document.Print();
            printPreviewControl.Document.PrinterSettings.PrintRange = backupPrintRange;
        }

        void printPreviewControl_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta != 0)
            {
                double ZoomValue = 0.001f * e.Delta;
                if ((printPreviewControl.Zoom + ZoomValue) > 0)
                {
                    printPreviewControl.Zoom = printPreviewControl.Zoom + ZoomValue;
                }
            }
        }

        void printPreviewControl_MouseWheelVertScroll(object sender, MouseEventArgs e)
        {
            if (e.Delta != 0)
            {
                if (ModifierKeys == Keys.Control)
                {
                    printPreviewControl_MouseWheel(sender, e);
                    return;
                }
                if (printPreviewControl.IsAtTop() && e.Delta > 0 && CurrentPage > 0)
                {
                    SetToPage(CurrentPage - 1);
                    printPreviewControl.ScrollAtBottom();
                    printPreviewControl.Refresh();
                }
                else if (printPreviewControl.IsAtBottom() && e.Delta < 0 && CurrentPage + 1 < NbPages)
                {
                    SetToPage(CurrentPage + 1);
                    printPreviewControl.ScrollAtTop();
                    printPreviewControl.Refresh();
                }
                else
                {
                    printPreviewControl.Scroll(new Point(0, -e.Delta));
                    printPreviewControl.Update();
                }
            }
        }

        void printPreviewControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (!printPreviewControl.Focused && ParentForm.ContainsFocus)
            {
                printPreviewControl.Focus();
            }
            if (this.EditMouseMove != null)
                this.EditMouseMove(this, e);
        }

        private void vMenuItemTwoPages_Click(object sender, EventArgs e)
        {
            this.vMenuItemTwoPages.Checked = !this.vMenuItemTwoPages.Checked;
            CheckTwoPages();
        }

        /// <summary>
        /// Lancer la boite de dialogue pour exporter le document vers l'extension définie.
        /// </summary>
        /// <param name="Format">Extension. ie : "pdf".</param>
        /// <param name="FormatDescribe">Fonctionne sur le format du document. ie : "Document PDF (Format Adobe Acrobat)".</param>
        /// <returns></returns>
		public string ChooseFileExport(string Format, string FormatDescribe)
        {
            if (Formater == null)
            {
                logger.ULog.AppLog.Error("Il n'y a aucune page à exporter !");
                return "";
            }
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.AddExtension = true;
            sfd.DefaultExt = "*." + Format;
            sfd.Filter = FormatDescribe + "|*." + Format;
            sfd.OverwritePrompt = true;
            sfd.RestoreDirectory = true;
            sfd.Title = LoadResources.LoadPack.Translate("Exporter le document vers...");
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                return sfd.FileName;
            }
            else
                return "";
        }

        /// <summary>
        /// Exporter la prévisualisation vers un fichier de format PDF
        /// </summary>
        /// <param name="Filename">Chemin du fichier à exporter.</param>
		public void ExportToPDF(string Filename)
        {
            VReport.Formaters.IPrintableFormater formater = Formater;
            DesignProgress.Traitment tmt = new Traitment();
            tmt.Title = LoadResources.LoadPack.Translate("Exportation PDF");
            tmt.Stats.AddStep(new TemplateObjet.ProgressStep(LoadResources.LoadPack.Translate("Exportation PDF du document..."), LoadResources.LoadPack.Translate("Le programme exporte votre édition en utilisant le format PDF d'Adobe afin d'assurer sa portabilité..."), false));
            tmt.TraitmentProc += delegate (Traitment Source, TemplateObjet.ProgressStats Stats)
            {
                Stats.ChangeToStep(0, 3); Stats.CurrentNbMade++;
                VReport.Renderer.PDF pdf = new VReport.Renderer.PDF(formater);
                pdf.AutoDetectPageSize(Document.DefaultPageSettings);
                pdf.Render(Source, Parametre.CurrentUser.Params, Filename, "", false);
            };
            tmt.TraitmentComplete += delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error != null)
                {
                    logger.ULog.AppLog.Error(Error, "Erreur à l'exportation PDF");
                    ExceptionHandled = true;
                }
                else
                {
                    try
                    {
                        System.Diagnostics.Process.Start(Filename);
                    }
                    catch
                    { }
                }
            };
            tmt.BeginExecute(this.FindForm());
        }


        /// <summary>
        /// Méthode qui vérifie si le format du document supporte les exportations CSV
        /// </summary>
        public bool SupportCSVExportation()
        {
            if (this.Formater is PrintableFormater)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Exporter la prévisualisation vers un fichier de format CSV
        /// </summary>
        /// <param name="Filename">Chemin du fichier à exporter.</param>
		public void ExportToCSV(string Filename)
        {
            PrintableFormater formater = this.Formater as PrintableFormater;
            if (formater != null)
            {
                DesignProgress.Traitment tmt = new Traitment();
                tmt.Title = LoadResources.LoadPack.Translate("Exportation CSV");
                tmt.Stats.AddStep(new TemplateObjet.ProgressStep(LoadResources.LoadPack.Translate("Exportation CSV du document..."), LoadResources.LoadPack.Translate("Le programme exporte votre édition en utilisant le format CSV afin d'assurer sa portabilité..."), false));
                tmt.TraitmentProc += delegate (Traitment Source, TemplateObjet.ProgressStats Stats)
                {
                    Stats.ChangeToStep(0, 3); 
                    Stats.CurrentNbMade++;
                    CSVFormater csvExporter = new CSVFormater(Filename);
                    csvExporter.Separator = Parametre.CurrentUser.Params.GetString("SepOptionsListes");
                    csvExporter.Render(formater);
                };
                tmt.TraitmentComplete += delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    if (Error != null)
                    {
                        logger.ULog.AppLog.Error(Error, "Erreur à l'exportation CSV");
                        ExceptionHandled = true;
                    }
                    else
                    {
                        try
                        {
                            System.Diagnostics.Process.Start(Filename);
                        }
                        catch
                        { }
                    }
                };
                tmt.BeginExecute(this.FindForm());
            }
        }

        private void printPreviewControl_PreviewFinished_1(VegaControl.PrintPreviewControlEx Control, TimeSpan Delay)
        {
            this.vMenuItemCancel.Enabled = false;
        }

        private void printPreviewControl_PreviewStarted(object sender, EventArgs e)
        {
            this.vMenuItemCancel.Enabled = true;
        }

        private void vMenuItemCancel_Click(object sender, EventArgs e)
        {
            printPreviewControl.CancelPreview();
        }

        private void vMenuItemLandScape_Click(object sender, EventArgs e)
        {
            printPreviewControl.Document.DefaultPageSettings.Landscape = !printPreviewControl.Document.DefaultPageSettings.Landscape;
            printPreviewControl.InvalidatePreview();
        }

        private void miSendMail_Click(object sender, EventArgs e)
        {
            if (Formater == null)
            {
                logger.ULog.AppLog.Error("Il n'y a aucune page à exporter !");
                return;
            }
            if (_MailSenderCreate != null)
            {
                ISendMessageForm sendForm;

                StringBuilder sb = new StringBuilder();
                sb.AppendLine(LoadResources.LoadPack.Translate("Bonjour,"));
                sb.AppendLine();
                sb.AppendLine(LoadResources.LoadPack.StringFormat("Veuillez trouver ci-joint à ce courriel la copie PDF de l'analyse {0}.", this.Formater.GetName(null)));
                sb.AppendLine();
                sb.AppendLine("Cordialement,");
                sb.AppendLine(FormatString.StylePrenom(Parametre.CurrentUser.Params.Username));

                sendForm = this._MailSenderCreate();
                sendForm.SetDefaults(this.Formater.GetName(null), sb.ToString());

                string tmpFilename = null;

                DesignProgress.Traitment traitment = new DesignProgress.Traitment(LoadResources.LoadPack.Translate("Calcul des pièces jointes"));
                traitment.TraitmentProc += delegate (DesignProgress.Traitment src, TemplateObjet.ProgressStats stats)
                {
                    ContexteFrontEnd ctx = new ContexteFrontEnd(src);
                    tmpFilename = ctx.GetTempFilename() + ".pdf";
                    VReport.Renderer.PDF pdf = new VReport.Renderer.PDF(this.Formater);
                    pdf.AutoDetectPageSize(this.Document.DefaultPageSettings);
                    pdf.Render(ctx.ProgressTraitment, ctx.UserParams, tmpFilename, "", false);
                };
                traitment.TraitmentComplete += delegate (DesignProgress.Traitment src, Exception err, ref bool excepHandled)
                {
                    if (err == null)
                    {
                        sendForm.AddAttachementFromFile(tmpFilename, this.Formater.GetName(null) + ".pdf", true);
                        sendForm.ShowOwned(this.FindForm());
                    }
                    else
                    {
                        if (tmpFilename != null)
                        {
                            File.Delete(tmpFilename);
                        }
                    }
                };
                traitment.BeginExecute(this.FindForm());
            }
        }

        private void vMenuItemFAXMode_Click(object sender, EventArgs e)
        {
            if ((_Renderer != null) && (_Renderer.Formater != null) && (!_Renderer.Formater.IsEmpty))
            {
                vMenuItemFAXMode.Checked = !vMenuItemFAXMode.Checked;
                _Renderer.Formater.SetReportOption("fax", (vMenuItemFAXMode.Checked) ? 1 : 0);
                this.InvalidatePreview();
            }
        }

        private XMargins _SavMargins = XMargins.Null;

        /// <summary>
        /// Méthode qui lance la boite de dialogue Mise en page de Windows.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mlMiseEnPage_Click(object sender, EventArgs e)
        {
            pageSetupDialog.Document = printPreviewControl.Document;
            if (!_SavMargins.Equals(XMargins.Null))
                printPreviewControl.Document.DefaultPageSettings.Margins = _SavMargins.ToCInchMargins();
            else
                printPreviewControl.Document.DefaultPageSettings.Margins = _Renderer.Formater.Margins.ToCInchMargins();

            PageSettings CurrentSettings = printPreviewControl.Document.DefaultPageSettings.Clone() as PageSettings;
            if (pageSetupDialog.ShowDialog() == DialogResult.OK)
            {
                if (!_SavMargins.Equals(XMargins.Null))
                    _SavMargins = XMargins.FromCInchMargin(printPreviewControl.Document.DefaultPageSettings.Margins);
                else
                    _Renderer.Formater.Margins = XMargins.FromCInchMargin(printPreviewControl.Document.DefaultPageSettings.Margins);
                OnChangePrinterSettings();
            }
            else
                printPreviewControl.Document.DefaultPageSettings = CurrentSettings;
        }

		private void OnChangePrinterSettings()
		{
			if (this.ChangePrintSettingsProperties != null)
				ChangePrintSettingsProperties(this, System.EventArgs.Empty);
			if (_Renderer != null) InvalidatePreview();
			CheckTwoPages();
		}

        /// <summary>
        /// Elimine toutes les marges de l'impression. Utile pour le format FAX.
        /// </summary>
		public void RazeMargins()
		{
			_SavMargins = Formater.Margins;
			Formater.Margins = new XMargins(0, 0, 0, 0);
		}

        private void printPreviewControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.EditMouseClick != null)
                this.EditMouseClick(this, e);
        }
        #endregion
    }
}

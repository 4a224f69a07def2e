/*
 * Lets a user set up a report run stored as a CronArgsMReport. The user picks a report definition
 * in categoriseurAnalyses1 and sets page size, culture, format, export and drawing options,
 * filters and a message template; all of it is turned into XML and back. LoadFromString fills the
 * controls and records the saved report id. The list's LoadListDone handler selects that id once
 * the list is refreshed, then calls loadEdition. loadEdition reads the definition in a background
 * Traitment and, on completion, resets the filter query and shows the options tab matching the
 * report's category.
 */
using CustomReports;
using ExtractionWindow;
using Filters;
using LienSGBDM;
using LoadResources;
using ManagedReports;
using ManagedReports.Cron;
using MReportDesigner;
using MReportDesigner.Manager;
using piu_GestionStock.Metier.BaseSetup;
using RepGestionBase.Utilitaire.IMessage;
using RepGestionBase.Utilitaire.TacheCron;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TemplateObjet;
using DesignProgress;
using ElneVel.LocalControls;
using ObnoTor;

namespace ElneVel.CronTabConfControls
{
	public class ArgsMReportConf : VegaControl.VUserControl, ICronConfControl
	{
		#region Variables locales
		ManagedReports.Cron.CronArgsMReport _data;
		/// <summary>
		/// Report id waiting to be selected. LoadFromString sets it, and the LoadListDone handler
		/// consumes it and sets it back to null once the refreshed list can hold it.
		/// </summary>
		string noEditionToSelect;
		/// <summary>
		/// Custom report options parsed from the saved XML. They are handed to
		/// customReportOptions.InitFor for custom reports and serialized again by SaveToString.
		/// </summary>
		CustomReportOptions _currentOptions = new CustomReportOptions();
		System.ComponentModel.IContainer components;
		Listes.BColumnHeader bColumnHeader1;
		VegaControl.VTooltip vTooltip1;
		MReportDesigner.Manager.DefinitionsControl categoriseurAnalyses1;
		LocalControls.UMessageModeleConf uMessageModeleConf1;
		VegaControl.VSplitContainer vSplitContainer1;
		VegaControl.VTabControl vTabControl1;
		VegaControl.VTabPage tabPage1;
		VegaControl.VTabPage tabPage2;
		VegaControl.VLabel vLabel4;
		VegaControl.VLabel vLabel3;
		VegaControl.VCheckBox vCSV;
		VegaControl.VCheckBox vPdf;
		ExtractionWindow.FiltreBouton vButtonComparativeFilters;
		VegaControl.VLabel vLabel2;
		VegaControl.AvComboBoxEnum avComboBoxEnumSF;
		VegaControl.VCheckBox vCheckBoxL;
		AvTextBox.AvLangage avLangage1;
		ExtractionWindow.FiltreBouton vButtonFilters;
		VegaControl.VCheckBox vCheckBoxF;
		VegaControl.VCheckBox vCheckBoxFAX;
		VegaControl.AvComboBoxEnum avComboBoxEnumPageSize;
		VegaControl.VLabel vLabel1;
		VegaControl.VCheckBox vCheckBoxCEL;
		ExtractionWindow.FrontEndFilterComponent FilterComponentComparative;
		ExtractionWindow.FrontEndFilterComponent FilterComponent;
		VegaControl.VTabPage tabPage3;
		MReportDesigner.CROptionsControl customReportOptions;
		/// <summary>
		/// Last known main and comparative XML filters, kept so ChangeFilterQuery can put them back
		/// after each FilterQuery call on the filter components.
		/// </summary>
		string _Filter1 = "";
		string _Filter2 = "";
		#endregion

		#region Constructeur
		public ArgsMReportConf()
		{
			this.InitializeComponent();
			// Replaces the Extraction | Reporting value set in InitializeComponent, which runs
			// just before.
			this.categoriseurAnalyses1.CategoriesHandled = MetierDefinitions.Category.Reporting | MetierDefinitions.Category.CustomReport;
			this.categoriseurAnalyses1.AjoutRestriction(MetierDefinitions.Category.CustomReport, "!");
			this.categoriseurAnalyses1.LoadListDone += (MReportDesigner.Manager.DefinitionsControl src, MReportDesigner.Manager.DefinitionsControl.LoadListDoneEventArgs args) =>
				{
					// Runs after every list load but acts only when LoadFromString left an id
					// pending. Setting it to null means later refreshes don't reselect it, and
					// ReplaceTitle is false so the saved attachment name is kept.
					if (noEditionToSelect != null && noEditionToSelect != "")
					{
						categoriseurAnalyses1.SelectedEntry(noEditionToSelect);
						noEditionToSelect = null;
						if (categoriseurAnalyses1.SelectedItem != null)
							loadEdition(categoriseurAnalyses1.SelectedItem.Id, false);
					}
				};
			// Both option tabs stay hidden until loadEdition knows the report's category, leaving
			// only tabPage2.
			vTabControl1.TabPages.Remove(tabPage1);
			vTabControl1.TabPages.Remove(tabPage3);
		}
		#endregion

		#region ICronConfControl Membres
		public string SaveToString()
		{
			_data = new CronArgsMReport();

			// An Undefined page size is replaced by A4 in the combo itself before it is read, so
			// the saved value and the on-screen value agree.
			if ((PdfSharp.PageSize)avComboBoxEnumPageSize.SelectedItem == PdfSharp.PageSize.Undefined)
				avComboBoxEnumPageSize.SelectedItem = PdfSharp.PageSize.A4;

			this._data.DrawOptionClearEmptyLines = vCheckBoxCEL.Checked;
			this._data.DrawOptionFax = vCheckBoxFAX.Checked;
			this._data.DrawOptionFilters = vCheckBoxF.Checked;
			this._data.DrawOptionLegends = vCheckBoxL.Checked;
			this._data.ExportCSV = vCSV.Checked;
			this._data.ExportPDF = vPdf.Checked;
			this._data.ComparativeFilters = FilterComponentComparative.XMLFilter;
			this._data.Filters = FilterComponent.XMLFilter;
			this._data.PageSize = (PdfSharp.PageSize)avComboBoxEnumPageSize.SelectedItem;
			this._data.RenderCultureCode = avLangage1.SelectedLangCode;
			this._data.SpecialFormat = (ReportSpecialFormats)avComboBoxEnumSF.SelectedItem;

			// Copies the message-template settings into _data.
			uMessageModeleConf1.GetValue(_data);

			// With no selected report, or one whose Id is empty, a VCtrlHotSpot is created on the
			// list and an empty string is returned instead of XML.
			if (categoriseurAnalyses1.SelectedItem == null || categoriseurAnalyses1.SelectedItem.Id == "")
			{
				new VCtrlHotSpot(categoriseurAnalyses1, 150994945);
				return "";
			}
			else
				_data.NoEdition = (categoriseurAnalyses1.SelectedItem).Id;

			_data.CustomReportXMLOptions = _currentOptions.ToXml();

			return this._data.ToXml();
		}

		public void LoadFromString(string XML)
		{
			// Empty text, or XML that loads as null, falls back to a default CronArgsMReport, so
			// the controls below always receive values.
			if (XML != "")
			{
				_data = SerializableXml<CronArgsMReport>.LoadFromXML(XML);

				if (_data == null)
					_data = new CronArgsMReport();
			}
			else
				_data = new CronArgsMReport();

			vCheckBoxCEL.Checked = _data.DrawOptionClearEmptyLines;
			vCheckBoxFAX.Checked = _data.DrawOptionFax;
			vCheckBoxF.Checked = _data.DrawOptionFilters;
			vCheckBoxL.Checked = _data.DrawOptionLegends;
			vCSV.Checked = _data.ExportCSV;
			vPdf.Checked = _data.ExportPDF;
			// Stored before the filter components are set. When no filtered query is active yet,
			// ChangeFilterQuery (run later from loadEdition) reapplies these saved filters.
			_Filter1 = _data.Filters;
			_Filter2 = _data.ComparativeFilters;

			FilterComponentComparative.XMLFilter = _data.ComparativeFilters;
			FilterComponent.XMLFilter = _data.Filters;
			avComboBoxEnumPageSize.SelectedItem = _data.PageSize;
			avLangage1.SelectedLangCode = _data.RenderCultureCode;
			avComboBoxEnumSF.SelectedItem = _data.SpecialFormat;

			_currentOptions = new CustomReports.CustomReportOptions();

			// Without saved options, the fresh default instance created above is kept.
			if (_data.CustomReportXMLOptions != null)
			{
				_currentOptions = SerializableXml<CustomReportOptions>.LoadFromXML(_data.CustomReportXMLOptions);

				if (_currentOptions == null)
					_currentOptions = new CustomReportOptions();
			}

			uMessageModeleConf1.SetValue(_data);

			// The id can only be selected after the list reloads: RefreshListe leads to
			// LoadListDone, which selects it and calls loadEdition. _currentOptions is already
			// parsed by then, so InitFor receives the saved options.
			noEditionToSelect = _data.NoEdition;

			categoriseurAnalyses1.RefreshListe();
		}
		#endregion
		
		/// <summary>
		/// Loads the definition with the given Id in a background Traitment, then adapts filters
		/// and tabs to it. TraitmentProc fills the locals below and TraitmentComplete reads them.
		/// If the definition isn't found, they keep their defaults: empty query, Reporting
		/// category, no description.
		/// </summary>
		void loadEdition(string Id, bool ReplaceTitle)
		{
			LoadResources.LocalizableString titre = new LocalizableString();
			string filterQuery = "";
			MetierDefinitions.Category category = MetierDefinitions.Category.Reporting;
			CustomReports.Description.CustomReportDesc customDesc = null;
			Traitment tr;
			tr = new Traitment();
			tr.Title = LoadResources.LoadPack.Translate("Chargement de l'analyse...");
			tr.TraitmentProc += (Traitment Source, ProgressStats Stats) =>
			{
				MetierDefinitions md = MetierDefinitions.LoadFromDefinitions(new LienSGBDM.ContexteFrontEnd(Source), Id);
				if (md != null)
				{
					if (md.GetDefinitionsNoDefinitions() != null)
					{
						category = md.GetDefinitionsCategory();
						// A Reporting definition builds a report and precomputes it to obtain its
						// filter query and title. A custom report only deserializes its
						// description, for the title and the options.
						if (category == MetierDefinitions.Category.Reporting)
						{
							LienSGBDM.ContexteFrontEnd ct = new LienSGBDM.ContexteFrontEnd(Source);
							ManagedReports.ManagedReport r = null;
							r = md.CreateReport(ct, null);
							if (r != null)
							{							
								r.PreCompute(ct);
								filterQuery = r.FilterQuery;
								titre = r.Parametres.Title;
							}
						}
						else if (category == MetierDefinitions.Category.CustomReport)
						{
							customDesc = SerializableXml<CustomReports.Description.CustomReportDesc>.LoadFromXML(md.GetDefinitionsDef());
							if (customDesc != null)
								titre = customDesc.Title;
						}
					}
				}
			};
			tr.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
				{
					// If the background work failed, nothing on screen changes.
					if (Error == null)
					{
						// Called even when filterQuery stayed empty, as it does for a custom
						// report.
						ChangeFilterQuery(filterQuery);
						if (ReplaceTitle)
						{
							UMessageModele m = uMessageModeleConf1.GetValue();
							// The name joins the translated title with the pattern
							// "{y}-{m}-{d}-{h}-{i}" through the "{0} du {1}" format.
							m.AttachmentName = LoadPack.StringFormat("{0} du {1}", new object[] { titre.Translate(null), "{y}-{m}-{d}-{h}-{i}" });
							uMessageModeleConf1.SetValue(m);
						}
						this.SuspendLayout();
						try
						{
							// Both option tabs are removed first so at most one is shown, inserted
							// at index 0 ahead of tabPage2. A category that is neither leaves only
							// tabPage2.
							vTabControl1.TabPages.Remove(tabPage1);
							vTabControl1.TabPages.Remove(tabPage3);
							if (category == MetierDefinitions.Category.Reporting)
								vTabControl1.TabPages.Insert(0, tabPage1);
							if (category == MetierDefinitions.Category.CustomReport)
							{
								vTabControl1.TabPages.Insert(0, tabPage3);
								// set properties
								if (customDesc != null)
									this.customReportOptions.InitFor(customDesc.OptionsDescription, this._currentOptions, null);
							}
						}
						finally
						{
							this.ResumeLayout();
						}
					}
				};
			tr.BeginExecute(FindForm());
		}
		
		/// <summary>
		/// Resets both filter components to a new base query while keeping their XML filters. When
		/// a filtered query is already active, the current filters are captured first; otherwise
		/// the values saved by LoadFromString are reapplied. The filter buttons' menus are then
		/// refreshed to match.
		/// </summary>
		public void ChangeFilterQuery(string Query)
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

		private void categoriseurAnalyses1_SelectedChange(object sender, EventArgs e)
		{
			// Only a DefinitionItem selection loads a report. ReplaceTitle is true here, so the
			// attachment name follows the newly chosen report.
			if (categoriseurAnalyses1.SelectedItem is DefinitionItem)
				loadEdition(categoriseurAnalyses1.SelectedItem.Id, true);
		}

		#region ICronConfControl Membres
		public void PostData(string NoProfil)
		{
		}
		#endregion

		#region Dispose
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
		#endregion

		#region Code de génération des composants

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.bColumnHeader1 = new Listes.BColumnHeader();
			this.categoriseurAnalyses1 = new MReportDesigner.Manager.DefinitionsControl();
			this.vTooltip1 = new VegaControl.VTooltip();
			this.uMessageModeleConf1 = new ElneVel.LocalControls.UMessageModeleConf();
			this.vSplitContainer1 = new VegaControl.VSplitContainer();
			this.vTabControl1 = new VegaControl.VTabControl();
			this.tabPage1 = new VegaControl.VTabPage();
			this.vLabel4 = new VegaControl.VLabel();
			this.vLabel3 = new VegaControl.VLabel();
			this.vCSV = new VegaControl.VCheckBox();
			this.vPdf = new VegaControl.VCheckBox();
			this.vButtonComparativeFilters = new ExtractionWindow.FiltreBouton();
			this.FilterComponentComparative = new ExtractionWindow.FrontEndFilterComponent(this.components);
			this.vLabel2 = new VegaControl.VLabel();
			this.avComboBoxEnumSF = new VegaControl.AvComboBoxEnum();
			this.vCheckBoxL = new VegaControl.VCheckBox();
			this.avLangage1 = new AvTextBox.AvLangage();
			this.vButtonFilters = new ExtractionWindow.FiltreBouton();
			this.FilterComponent = new ExtractionWindow.FrontEndFilterComponent(this.components);
			this.vCheckBoxF = new VegaControl.VCheckBox();
			this.vCheckBoxFAX = new VegaControl.VCheckBox();
			this.avComboBoxEnumPageSize = new VegaControl.AvComboBoxEnum();
			this.vLabel1 = new VegaControl.VLabel();
			this.vCheckBoxCEL = new VegaControl.VCheckBox();
			this.tabPage2 = new VegaControl.VTabPage();
			this.tabPage3 = new VegaControl.VTabPage();
			this.customReportOptions = new MReportDesigner.CROptionsControl();
			((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
			this.vSplitContainer1.Panel1.SuspendLayout();
			this.vSplitContainer1.Panel2.SuspendLayout();
			this.vSplitContainer1.SuspendLayout();
			this.vTabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.SuspendLayout();
			// 
			// bColumnHeader1
			// 
			this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader1.IconPackImg = null;
			this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.Width = 280;
			// 
			// categoriseurAnalyses1
			// 
			this.categoriseurAnalyses1.BackColor = System.Drawing.SystemColors.Control;
			this.categoriseurAnalyses1.CanCreateManagedReport = false;
			this.categoriseurAnalyses1.CategoriesHandled = ((MetierDefinitions.Category)((MetierDefinitions.Category.Extraction | MetierDefinitions.Category.Reporting)));
			this.categoriseurAnalyses1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.categoriseurAnalyses1.ImgDefaultDossier = "EditionDossier48";
			this.categoriseurAnalyses1.Location = new System.Drawing.Point(0, 0);
			this.categoriseurAnalyses1.Name = "categoriseurAnalyses1";
			this.categoriseurAnalyses1.Selectors = null;
			this.vTooltip1.SetToolTip(this.categoriseurAnalyses1, "");
			this.categoriseurAnalyses1.SelectedItem = null;
			this.categoriseurAnalyses1.Size = new System.Drawing.Size(700, 233);
			this.categoriseurAnalyses1.TabIndex = 0;
			this.categoriseurAnalyses1.SelectedChange += new System.EventHandler(this.categoriseurAnalyses1_SelectedChange);
			// 
			// vTooltip1
			// 
			this.vTooltip1.AutoPopDelay = 5000;
			this.vTooltip1.ToolTipTitle = "";
			// 
			// uMessageModeleConf1
			// 
			this.uMessageModeleConf1.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.uMessageModeleConf1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uMessageModeleConf1.Location = new System.Drawing.Point(3, 3);
			this.uMessageModeleConf1.Name = "uMessageModeleConf1";
			this.vTooltip1.SetToolTip(this.uMessageModeleConf1, "");
			this.uMessageModeleConf1.Size = new System.Drawing.Size(686, 198);
			this.uMessageModeleConf1.TabIndex = 1;
			// 
			// vSplitContainer1
			// 
			this.vSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainer1.Location = new System.Drawing.Point(0, 0);
			this.vSplitContainer1.Name = "vSplitContainer1";
			this.vSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// vSplitContainer1.Panel1
			// 
			this.vSplitContainer1.Panel1.Controls.Add(this.categoriseurAnalyses1);
			this.vTooltip1.SetToolTip(this.vSplitContainer1.Panel1, "");
			// 
			// vSplitContainer1.Panel2
			// 
			this.vSplitContainer1.Panel2.Controls.Add(this.vTabControl1);
			this.vTooltip1.SetToolTip(this.vSplitContainer1.Panel2, "");
			this.vSplitContainer1.Size = new System.Drawing.Size(700, 467);
			this.vSplitContainer1.SplitterDistance = 233;
			this.vSplitContainer1.TabIndex = 4;
			this.vSplitContainer1.TabStop = false;
			this.vTooltip1.SetToolTip(this.vSplitContainer1, "");
			// 
			// vTabControl1
			// 
			this.vTabControl1.Controls.Add(this.tabPage1);
			this.vTabControl1.Controls.Add(this.tabPage3);
			this.vTabControl1.Controls.Add(this.tabPage2);
			this.vTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTabControl1.Location = new System.Drawing.Point(0, 0);
			this.vTabControl1.Name = "vTabControl1";
			this.vTabControl1.SelectedIndex = 0;
			this.vTooltip1.SetToolTip(this.vTabControl1, "");
			this.vTabControl1.Size = new System.Drawing.Size(700, 230);
			this.vTabControl1.TabIndex = 2;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.vLabel4);
			this.tabPage1.Controls.Add(this.vLabel3);
			this.tabPage1.Controls.Add(this.vCSV);
			this.tabPage1.Controls.Add(this.vPdf);
			this.tabPage1.Controls.Add(this.vButtonComparativeFilters);
			this.tabPage1.Controls.Add(this.vLabel2);
			this.tabPage1.Controls.Add(this.avComboBoxEnumSF);
			this.tabPage1.Controls.Add(this.vCheckBoxL);
			this.tabPage1.Controls.Add(this.avLangage1);
			this.tabPage1.Controls.Add(this.vButtonFilters);
			this.tabPage1.Controls.Add(this.vCheckBoxF);
			this.tabPage1.Controls.Add(this.vCheckBoxFAX);
			this.tabPage1.Controls.Add(this.avComboBoxEnumPageSize);
			this.tabPage1.Controls.Add(this.vLabel1);
			this.tabPage1.Controls.Add(this.vCheckBoxCEL);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(692, 204);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Options de l\'analyse";
			this.tabPage1.UseVisualStyleBackColor = true;
			this.vTooltip1.SetToolTip(this.tabPage1, "");
			// 
			// vLabel4
			// 
			this.vLabel4.BackColor = System.Drawing.Color.Transparent;
			this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel4.Location = new System.Drawing.Point(6, 87);
			this.vLabel4.Name = "vLabel4";
			this.vLabel4.Size = new System.Drawing.Size(166, 17);
			this.vLabel4.TabIndex = 37;
			this.vLabel4.Text = "Options :";
			this.vTooltip1.SetToolTip(this.vLabel4, "");
			// 
			// vLabel3
			// 
			this.vLabel3.BackColor = System.Drawing.Color.Transparent;
			this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel3.Location = new System.Drawing.Point(6, 10);
			this.vLabel3.Name = "vLabel3";
			this.vLabel3.Size = new System.Drawing.Size(202, 17);
			this.vLabel3.TabIndex = 36;
			this.vLabel3.Text = "Selection des données d\'analyses :";
			this.vTooltip1.SetToolTip(this.vLabel3, "");
			// 
			// vCSV
			// 
			this.vCSV.AutoSize = true;
			this.vCSV.BackColor = System.Drawing.SystemColors.Control;
			this.vCSV.ImageFromIconPack = null;
			this.vCSV.Location = new System.Drawing.Point(235, 130);
			this.vCSV.Name = "vCSV";
			this.vCSV.Size = new System.Drawing.Size(104, 17);
			this.vCSV.TabIndex = 35;
			this.vCSV.Text = "Exporter en CSV";
			this.vTooltip1.SetToolTip(this.vCSV, "");
			this.vCSV.UseVisualStyleBackColor = true;
			// 
			// vPdf
			// 
			this.vPdf.AutoSize = true;
			this.vPdf.BackColor = System.Drawing.SystemColors.Control;
			this.vPdf.Checked = true;
			this.vPdf.CheckState = System.Windows.Forms.CheckState.Checked;
			this.vPdf.ImageFromIconPack = null;
			this.vPdf.Location = new System.Drawing.Point(125, 130);
			this.vPdf.Name = "vPdf";
			this.vPdf.Size = new System.Drawing.Size(104, 17);
			this.vPdf.TabIndex = 34;
			this.vPdf.Text = "Exporter en PDF";
			this.vTooltip1.SetToolTip(this.vPdf, "");
			this.vPdf.UseVisualStyleBackColor = true;
			// 
			// vButtonComparativeFilters
			// 
			this.vButtonComparativeFilters.BackColor = System.Drawing.SystemColors.Control;
			this.vButtonComparativeFilters.ButtonType = ExtractionWindow.FiltreBouton.FilterButtonType.Comparative;
			this.vButtonComparativeFilters.FilterComponent = this.FilterComponentComparative;
			this.vButtonComparativeFilters.Location = new System.Drawing.Point(321, 0);
			this.vButtonComparativeFilters.Name = "vButtonComparativeFilters";
			this.vTooltip1.SetToolTip(this.vButtonComparativeFilters, "");
			this.vButtonComparativeFilters.Size = new System.Drawing.Size(157, 34);
			this.vButtonComparativeFilters.TabIndex = 33;
			// 
			// FilterComponentComparative
			// 
			this.FilterComponentComparative.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.IncludeAllDatas;
			this.FilterComponentComparative.Name_OwnedFilter = "";
			this.FilterComponentComparative.No_OwnedFilter = "";
			this.FilterComponentComparative.XMLFilter = "";
			// 
			// vLabel2
			// 
			this.vLabel2.BackColor = System.Drawing.Color.Transparent;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(6, 40);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(166, 17);
			this.vLabel2.TabIndex = 23;
			this.vLabel2.Text = "&Culture de rendu de l\'analyse :";
			this.vTooltip1.SetToolTip(this.vLabel2, "");
			// 
			// avComboBoxEnumSF
			// 
			this.avComboBoxEnumSF.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.avComboBoxEnumSF.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.avComboBoxEnumSF.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.avComboBoxEnumSF.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avComboBoxEnumSF.DropDownWidth = 121;
			this.avComboBoxEnumSF.Enumeration = "ManagedReports.Cron.ReportSpecialFormats, ManagedReports";
			this.avComboBoxEnumSF.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.avComboBoxEnumSF.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.avComboBoxEnumSF.FormattingEnabled = true;
			this.avComboBoxEnumSF.Location = new System.Drawing.Point(349, 58);
			this.avComboBoxEnumSF.Name = "avComboBoxEnumSF";
			this.vTooltip1.SetToolTip(this.avComboBoxEnumSF, "");
			this.avComboBoxEnumSF.Size = new System.Drawing.Size(129, 21);
			this.avComboBoxEnumSF.TabIndex = 32;
			// 
			// vCheckBoxL
			// 
			this.vCheckBoxL.AutoSize = true;
			this.vCheckBoxL.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckBoxL.Checked = true;
			this.vCheckBoxL.CheckState = System.Windows.Forms.CheckState.Checked;
			this.vCheckBoxL.ImageFromIconPack = null;
			this.vCheckBoxL.Location = new System.Drawing.Point(9, 107);
			this.vCheckBoxL.Name = "vCheckBoxL";
			this.vCheckBoxL.Size = new System.Drawing.Size(73, 17);
			this.vCheckBoxL.TabIndex = 28;
			this.vCheckBoxL.Text = "&Légendes";
			this.vTooltip1.SetToolTip(this.vCheckBoxL, "");
			this.vCheckBoxL.UseVisualStyleBackColor = true;
			// 
			// avLangage1
			// 
			this.avLangage1.BackColor = System.Drawing.SystemColors.Control;
			this.avLangage1.Location = new System.Drawing.Point(6, 58);
			this.avLangage1.MaximumSize = new System.Drawing.Size(4000, 21);
			this.avLangage1.MinimumSize = new System.Drawing.Size(100, 21);
			this.avLangage1.Name = "avLangage1";
			this.vTooltip1.SetToolTip(this.avLangage1, "");
			this.avLangage1.Size = new System.Drawing.Size(195, 21);
			this.avLangage1.TabIndex = 24;
			this.avLangage1.TypeList = AvTextBox.AvLangage.AvLangageType.Documentation;
			// 
			// vButtonFilters
			// 
			this.vButtonFilters.BackColor = System.Drawing.SystemColors.Control;
			this.vButtonFilters.ButtonType = ExtractionWindow.FiltreBouton.FilterButtonType.Global;
			this.vButtonFilters.FilterComponent = this.FilterComponent;
			this.vButtonFilters.Location = new System.Drawing.Point(205, 0);
			this.vButtonFilters.Name = "vButtonFilters";
			this.vTooltip1.SetToolTip(this.vButtonFilters, "");
			this.vButtonFilters.Size = new System.Drawing.Size(112, 34);
			this.vButtonFilters.TabIndex = 27;
			// 
			// FilterComponent
			// 
			this.FilterComponent.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.IncludeAllDatas;
			this.FilterComponent.Name_OwnedFilter = "";
			this.FilterComponent.No_OwnedFilter = "";
			this.FilterComponent.XMLFilter = "";
			// 
			// vCheckBoxF
			// 
			this.vCheckBoxF.AutoSize = true;
			this.vCheckBoxF.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckBoxF.Checked = true;
			this.vCheckBoxF.CheckState = System.Windows.Forms.CheckState.Checked;
			this.vCheckBoxF.ImageFromIconPack = null;
			this.vCheckBoxF.Location = new System.Drawing.Point(9, 130);
			this.vCheckBoxF.Name = "vCheckBoxF";
			this.vCheckBoxF.Size = new System.Drawing.Size(81, 17);
			this.vCheckBoxF.TabIndex = 29;
			this.vCheckBoxF.Text = "Desc. filtres";
			this.vTooltip1.SetToolTip(this.vCheckBoxF, "");
			this.vCheckBoxF.UseVisualStyleBackColor = true;
			// 
			// vCheckBoxFAX
			// 
			this.vCheckBoxFAX.AutoSize = true;
			this.vCheckBoxFAX.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckBoxFAX.ImageFromIconPack = null;
			this.vCheckBoxFAX.Location = new System.Drawing.Point(125, 107);
			this.vCheckBoxFAX.Name = "vCheckBoxFAX";
			this.vCheckBoxFAX.Size = new System.Drawing.Size(76, 17);
			this.vCheckBoxFAX.TabIndex = 31;
			this.vCheckBoxFAX.Text = "Mo&de FAX";
			this.vTooltip1.SetToolTip(this.vCheckBoxFAX, "");
			this.vCheckBoxFAX.UseVisualStyleBackColor = true;
			// 
			// avComboBoxEnumPageSize
			// 
			this.avComboBoxEnumPageSize.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.avComboBoxEnumPageSize.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.avComboBoxEnumPageSize.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.avComboBoxEnumPageSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avComboBoxEnumPageSize.DropDownWidth = 129;
			this.avComboBoxEnumPageSize.Enumeration = "PdfSharp.PageSize, PdfSharp";
			this.avComboBoxEnumPageSize.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.avComboBoxEnumPageSize.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.avComboBoxEnumPageSize.FormattingEnabled = true;
			this.avComboBoxEnumPageSize.Location = new System.Drawing.Point(214, 58);
			this.avComboBoxEnumPageSize.Name = "avComboBoxEnumPageSize";
			this.vTooltip1.SetToolTip(this.avComboBoxEnumPageSize, "");
			this.avComboBoxEnumPageSize.Size = new System.Drawing.Size(129, 21);
			this.avComboBoxEnumPageSize.TabIndex = 26;
			// 
			// vLabel1
			// 
			this.vLabel1.BackColor = System.Drawing.Color.Transparent;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(211, 40);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(54, 18);
			this.vLabel1.TabIndex = 25;
			this.vLabel1.Text = "&Format :";
			this.vTooltip1.SetToolTip(this.vLabel1, "");
			// 
			// vCheckBoxCEL
			// 
			this.vCheckBoxCEL.AutoSize = true;
			this.vCheckBoxCEL.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckBoxCEL.ImageFromIconPack = null;
			this.vCheckBoxCEL.Location = new System.Drawing.Point(234, 107);
			this.vCheckBoxCEL.Name = "vCheckBoxCEL";
			this.vCheckBoxCEL.Size = new System.Drawing.Size(109, 17);
			this.vCheckBoxCEL.TabIndex = 30;
			this.vCheckBoxCEL.Text = "Filtrer li&gnes vides";
			this.vTooltip1.SetToolTip(this.vCheckBoxCEL, "");
			this.vCheckBoxCEL.UseVisualStyleBackColor = true;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.uMessageModeleConf1);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(692, 204);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Envoi de l\'analyse";
			this.tabPage2.UseVisualStyleBackColor = true;
			this.vTooltip1.SetToolTip(this.tabPage2, "");
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.customReportOptions);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage3.Size = new System.Drawing.Size(692, 204);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Paramétrage du rapport";
			this.tabPage3.UseVisualStyleBackColor = true;
			this.vTooltip1.SetToolTip(this.tabPage3, "");
			// 
			// customReportOptions
			// 
			this.customReportOptions.AutoSize = true;
			this.customReportOptions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.customReportOptions.Location = new System.Drawing.Point(3, 3);
			this.customReportOptions.Name = "customReportOptions";
			this.customReportOptions.Size = new System.Drawing.Size(35, 13);
			this.customReportOptions.TabIndex = 0;
			this.customReportOptions.Text = "label1";
			this.vTooltip1.SetToolTip(this.customReportOptions, "");
			// 
			// ArgsMReportConf
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.vSplitContainer1);
			this.Name = "ArgsMReportConf";
			this.Size = new System.Drawing.Size(700, 467);
			this.vTooltip1.SetToolTip(this, "");
			this.vSplitContainer1.Panel1.ResumeLayout(false);
			this.vSplitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
			this.vSplitContainer1.ResumeLayout(false);
			this.vTabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}

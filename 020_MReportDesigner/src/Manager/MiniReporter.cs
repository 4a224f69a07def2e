/*
 * Lists analysis definitions for one kind of subject, clients or critmod, and renders the selected
 * one in a preview pane. Callers set TypeReport, which reloads the list in the background. They
 * then call SetNo, SetNos or SetFilter; each clears the per-report cache and calls ComputeReport.
 * ComputeReport cancels any running computation and builds either a mini report through GetAnalyse
 * or a custom report inside a Traitment. ShowReport then pushes the cached formatter and options
 * into the preview and the options panel. Adding or removing an analysis writes or deletes a
 * mini_report_profil row through the replicator.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using VReport;
using VReport.Filters;
using VReport.Formaters;
using VReport.Constantes;

using ManagedReports.Elements;
using VegaControl;
using System.Drawing;
using VegaControl.Gestion;
using DesignProgress;
using RepGestionBase;
using RepGestionBase.Filters;
using RepClient;
using RepGestionBase.Replication;
using LienSGBDM.Impressions;
using LienSGBDM;
using Listes;
using ObnoTor;
using ExtractionWindow;
using Filters;
using Filters.Extractor;
using TemplateObjet;
using LoadResources;
using ralrifen_GestionStock.Metier;
using BaseSetup = piu_GestionStock.Metier.BaseSetup;
using ManagedReports;
using CustomReports;

namespace MReportDesigner.Manager
{
	public class MiniReporter : VUserControl
	{
		/// <summary>
		/// Replicator answer code that counts as success; any other code makes the background step
		/// throw.
		/// </summary>
		private const int ReplicateurAnswerOk = 250;

		/// <summary>
		/// Picks the static default-UID list and the filter field, Client or Modele.
		/// RefreshAnalyses, _Filtre, the selection handler and the creation handler throw for any
		/// other value.
		/// </summary>
		private TypeMiniReport _TypeReport;
		/// <summary>
		/// Element numbers the reports are restricted to. SetFilter sets it to null so that _Filtre
		/// falls back to _XmlFilter.
		/// </summary>
		private List<string> _NosElem;
		/// <summary>
		/// The computation in flight. A new ComputeReport cancels it, and completion clears it only
		/// if it is still this instance.
		/// </summary>
		private Traitment _CurrentTraitment;

		/// <summary>
		/// Per-definition cache of the rendered formatter, the custom report object and its option
		/// values. A null Formater means the entry must be recomputed before it can be shown.
		/// </summary>
		private class CRCache
		{
			public IPrintableFormater Formater;
			public CustomReport Report;
			public CustomReportOptions OptionsValues;

			public CRCache(IPrintableFormater formater = null, CustomReport report = null, CustomReportOptions optionsValues = null)
			{
				Formater = formater;
				Report = report;
				OptionsValues = optionsValues;
			}
		}
		/// <summary>
		/// Keyed by DefinitionItem.Id. SetNo, SetNos, SetFilter and the filter button clear it, so
		/// a render for one subject set is never shown for another.
		/// </summary>
		private Dictionary<string, CRCache> _CurrentReports = new Dictionary<string, CRCache>();
		/// <summary>
		/// The options object currently loaded into crOptionsControl1. ShowReport compares it by
		/// reference so the options control is only reinitialised when a different report's options
		/// are shown.
		/// </summary>
		private CustomReportOptions _CurrentOptions;

		/// <summary>
		/// Static, so shared by every instance. Passed as addUIDs to ListFiles, and entries found
		/// here cannot be removed through the list.
		/// </summary>
		private static readonly List<string> _AnalysesClientDef = new List<string>();
		private static readonly List<string> _AnalysesCritmodDef = new List<string>();

		private System.ComponentModel.IContainer components;
		private LienSGBDM.Impressions.VPreviewControl vPreviewControl1;
		private VegaControl.VButton vButtonAddAnalyse;
		private VegaControl.VButton vButtonRemoveAnalyse;
		private BrowseMemMiniReports bListViewChoixAnalyse;
		private Listes.BColumnHeader bColumnHeaderAnalyse;
		private VegaControl.VGroupBox vGroupBoxChoix;
		private CROptionsControl crOptionsControl1;
		private VegaControl.VPanel vPanelOptions;
		private ExtractionWindow.FiltreBouton filtreBouton1;
		private ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent1;

		/// <summary>
		/// Setter only. Setting it reloads the list at once, which casts FindForm() to VForm, so
		/// the control must already sit on a VForm.
		/// </summary>
		public TypeMiniReport TypeReport
		{
			set
			{
				_TypeReport = value;
				RefreshAnalyses();
			}
		}

		/// <summary>
		/// Filter used when no element numbers are set; empty means no filter.
		/// </summary>
		private string _XmlFilter = string.Empty;

		public MiniReporter()
		{
			InitializeComponent();
			vPreviewControl1.SetZoomMode(EnumAutoZoomMode.ReduceToFitPage);
			vPreviewControl1.PageBorder = false;
			vPanelOptions.Visible = false;

			// Dropping the cached formatter makes ComputeReport rebuild with the same cache entry,
			// so the current OptionsValues object is reused for the new render.
			crOptionsControl1.OptionsChanged += (snd, e) =>
				{
					var itm = this.bListViewChoixAnalyse.SelectedItem.Tag as DefinitionItem;
					if (itm != null)
					{
						if (_CurrentReports.ContainsKey(itm.Id))
							_CurrentReports[itm.Id].Formater = null;
						ComputeReport();
					}
				};
		}

		/// <summary>
		/// Doubles single quotes for use inside an SQL string literal, so "a'b" becomes "a''b";
		/// null is returned unchanged.
		/// </summary>
		private static string SqlQuote(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// An existing dictionary entry wins over the cache argument; otherwise the argument is
		/// stored under reportId. The options panel is shown only when the report declares option
		/// descriptions, and option values are created on first use.
		/// </summary>
		private void ShowReport(string reportId, CRCache cache = null)
		{
			vPreviewControl1.SetError(null);
			if (_CurrentReports.ContainsKey(reportId))
				cache = _CurrentReports[reportId];
			else
				_CurrentReports.Add(reportId, cache);

			if (cache.Report != null && cache.Report.ReportDescription.OptionsDescription != null && cache.Report.ReportDescription.OptionsDescription.Length > 0)
			{
				if (cache.OptionsValues == null)
					cache.OptionsValues = new CustomReportOptions();

				if (_CurrentOptions != cache.OptionsValues)
				{
					crOptionsControl1.InitFor(cache.Report.ReportDescription.OptionsDescription, cache.OptionsValues, null);
					_CurrentOptions = cache.OptionsValues;
				}
				vPanelOptions.Visible = true;
			}
			else
				vPanelOptions.Visible = false;

			vPreviewControl1.Formater = _CurrentReports[reportId].Formater;
			vPreviewControl1.RazeMargins();
		}
		/// <summary>
		/// Loads the definition, creates the report, pre-computes it, applies filters on the shared
		/// frontEndFilterComponent1, then computes into a fresh PrintableFormater. Throws when the
		/// definition yields no report.
		/// </summary>
		private IPrintableFormater GetAnalyse(ProgressTraitment src, string reportId)
		{
			var contexte = new ContexteFrontEnd(src);
			ManagedReport Ana = null;
			var reportFormater = new PrintableFormater();


			Ana = BaseSetup.MetierDefinitions.LoadFromDefinitions(contexte, reportId).CreateReport(new ContexteFrontEnd(src), null);

			if (Ana == null)
				throw new Exception("Analyse introuvable !");

			Ana.PreCompute(contexte);
			var filter = frontEndFilterComponent1;

			// The filter receives the report's own query first, so the includes added by _Filtre
			// apply on top of it.
			filter.FilterQuery(Ana.FilterQuery);

			_Filtre(filter);
			Ana.SetFilters(filter);

			Ana.MoneyChecksByPass = true;

			ManagedReport.StepsCompute(src, reportFormater.RenderCulture, reportFormater);
			Ana.Compute(contexte, new ManagedReport.MngReportArgs(new VReportFormater[] { reportFormater }), src.Stats);

			if (reportFormater.BaseReport != null)
			{
				// Clears the show-margin and crop-margin flags and sets show-data, quiet and
				// hide-margin, so the preview renders pages without margins.
				reportFormater.BaseReport.Options &= ~(ReportOptions.PrintShowMargin | ReportOptions.PrintCropMargin);
				reportFormater.BaseReport.Options |= (ReportOptions.PrintShowData | ReportOptions.PrintQuiet | ReportOptions.PrintHideMargin);
			}
			return reportFormater;
		}

		/// <summary>
		/// Element numbers take precedence over the XML filter. For Client with ["12","15"], it
		/// calls ExcludeAll("Client"), then Include("Client","12") and Include("Client","15").
		/// Throws when neither source is set, or when the resulting XMLFilter is empty.
		/// </summary>
		private void _Filtre(FilterComponent monFiltre)
		{
			if (_NosElem != null && _NosElem.Count > 0)
			{
				switch (_TypeReport)
				{
					case TypeMiniReport.Client:
						monFiltre.ExcludeAll("Client");
						foreach (var elm in _NosElem)
							monFiltre.Include("Client", elm);
						break;
					case TypeMiniReport.Critmod:
						monFiltre.ExcludeAll("Modele");
						foreach (var elm in _NosElem)
							monFiltre.Include("Modele", elm);
						break;
					default:
						throw new NotImplementedException();
				}
			}
			else if (_XmlFilter != null && _XmlFilter != string.Empty)
				monFiltre.XMLFilter = _XmlFilter;
			else
				throw new Exception("Aucun filtre défini !");

			if (monFiltre.XMLFilter == string.Empty)
				throw new Exception("Analyse incohérente pour ce type de données !");
		}
		/// <summary>
		/// Does nothing without a selected DefinitionItem. Otherwise it shows the placeholder
		/// "Calcul en cours..." and computes in the background, storing the result in the cache
		/// entry on success.
		/// </summary>
		private void ComputeReport()
		{
			if (this.bListViewChoixAnalyse.SelectedItem == null)
				return;
			var report = this.bListViewChoixAnalyse.SelectedItem.Tag as DefinitionItem;
			if (report == null)
				return;

			if (_CurrentTraitment != null)
				_CurrentTraitment.Cancel();

			CRCache cache = null;
			if (_CurrentReports.ContainsKey(report.Id))
				cache = _CurrentReports[report.Id];

			// Showing the cached entry here mainly re-syncs the options panel. The preview
			// formatter is replaced just below by an empty one carrying the progress message.
			if (cache != null && cache.Formater != null)
				ShowReport(report.Id, null);

			if (cache == null || cache.Report == null || cache.Report.ReportDescription.OptionsDescription == null || cache.Report.ReportDescription.OptionsDescription.Length == 0)
				vPanelOptions.Visible = false;

			// A new entry is not yet in the dictionary; ShowReport adds it when the computation
			// succeeds.
			if (cache == null)
				cache = new CRCache();

			vPreviewControl1.Formater = new PrintableFormater();
			vPreviewControl1.SetError(new Exception(LoadPack.Translate("Calcul en cours...")));
			_CurrentTraitment = new Traitment(LoadPack.Translate("Chargement et calcul de l'analyse"));
			_CurrentTraitment.QuietTime = 0;
			_CurrentTraitment.DeactiveLesSaisie = false;
			// Runs through the Traitment and writes into the captured cache object, so success is
			// visible to TraitmentComplete and to ShowReport.
			_CurrentTraitment.TraitmentProc += (DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats) =>
			{
				switch (report.Category)
				{
					case BaseSetup.MetierDefinitions.Category.miniReport:
						cache.Formater = GetAnalyse(Source, report.Id);
						break;
					case BaseSetup.MetierDefinitions.Category.customReport:
						var ctx = new ContexteFrontEnd(Source);
						cache.Report = new CustomReport(ctx, report.UID);

						cache.Formater = cache.Report.BuildAndRender(ctx, null, cache.OptionsValues, null, false, "BROUILLON", _NosElem.ToArray());
						break;
					default:
						throw new NotImplementedException("Catégorie de définition non gérée par le MiniReporter !");
				}

				Source.CancelCheck();
			};
			_CurrentTraitment.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
				{
					if (Error == null)
					{
						Source.CancelCheck();
						ShowReport(report.Id, cache);
					}
					else
						vPreviewControl1.SetError(Error);

					// A later ComputeReport may already have replaced _CurrentTraitment; only the
					// run that is still current clears it.
					if (_CurrentTraitment == Source)
						_CurrentTraitment = null;
				};

			_CurrentTraitment.BeginExecute(this.FindForm());
		}
		/// <summary>
		/// Clears the list and picks the default UIDs for the current type. The location name is
		/// the form's save name plus the control name, the same key used in mini_report_profil.
		/// ListFiles runs in the background, the list is filled on completion, and errors are
		/// rethrown.
		/// </summary>
		public void RefreshAnalyses()
		{
			this.bListViewChoixAnalyse.Liste = null;
			string[] addUIDs = null;
			switch (_TypeReport)
			{
				case TypeMiniReport.Client:
					addUIDs = _AnalysesClientDef.ToArray();
					break;
				case TypeMiniReport.Critmod:
					addUIDs = _AnalysesCritmodDef.ToArray();
					break;
				default:
					throw new NotImplementedException(LoadPack.Translate("Type de rapport inconnu !"));
			}
			string nom = ((VForm)FindForm()).NomDeSauveGarde + "_" + this.Name;
			List<DefinitionItem> itemsToAdd = new List<DefinitionItem>();
			Traitment trait = new Traitment(LoadPack.Translate("Chargement des analyses"));
			trait.TraitmentProc += (Source, Stats) =>
			{
				foreach (var item in BaseSetup.MetierDefinitions.ListFiles(new ContexteFrontEnd(Source), null, BaseSetup.MetierDefinitions.Category.miniReportType, false, nom, null, addUIDs))
					itemsToAdd.Add(new DefinitionItem(item));
			};
			trait.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
			{
				if (Error == null)
				{
					this.bListViewChoixAnalyse.Liste = itemsToAdd;
					this.bListViewChoixAnalyse.GeneListe();
				}
				else
					throw Error;
			};
			trait.BeginExecute(this.FindForm());
		}
		/// <summary>
		/// Switches to element mode with a single number, clearing the XML filter and every cached
		/// render before recomputing.
		/// </summary>
		public void SetNo(string No)
		{
			_XmlFilter = string.Empty;
			_NosElem = new List<string>();
			_NosElem.Add(No);
			_CurrentReports.Clear();
			ComputeReport();
		}
		public void SetNos(IEnumerable<string> Nos)
		{
			_XmlFilter = string.Empty;
			_NosElem = new List<string>();
			_NosElem.AddRange(Nos);
			_CurrentReports.Clear();
			ComputeReport();
		}
		/// <summary>
		/// Switches to XML mode; nulling _NosElem makes _Filtre use this filter.
		/// </summary>
		public void SetFilter(string XMLFilter)
		{
			_NosElem = null;
			_XmlFilter = XMLFilter;
			_CurrentReports.Clear();
			ComputeReport();
		}

		/// <summary>
		/// Hides the preview when nothing is selected, and disables removal for default analyses
		/// from the static lists. A report is computed only when a filter or element numbers exist.
		/// </summary>
		private void bListViewChoixAnalyse_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (bListViewChoixAnalyse.SelectedItem == null)
			{
				vPreviewControl1.Visible = false;
				vButtonRemoveAnalyse.Enabled = false;
			}
			else
			{
				vPreviewControl1.Visible = true;
				DefinitionItem itm = bListViewChoixAnalyse.SelectedItem.Tag as DefinitionItem;
				bool trouve = false;
				switch (_TypeReport)
				{
					case TypeMiniReport.Client:
						if (_AnalysesClientDef.Contains(itm.UID))
							trouve = true;
						break;
					case TypeMiniReport.Critmod:
						if (_AnalysesCritmodDef.Contains(itm.UID))
							trouve = true;
						break;
					default:
						throw new NotImplementedException(LoadPack.Translate("Type de rapport inconnu !"));
				}
				if (trouve)
					vButtonRemoveAnalyse.Enabled = false;
				else
					vButtonRemoveAnalyse.Enabled = true;
				if (_XmlFilter != "" || (_NosElem != null && _NosElem.Count > 0))
					ComputeReport();
			}
		}

		/// <summary>
		/// The filter component changed, so every cached render is stale.
		/// </summary>
		private void filtreBouton1_SelectedFilter(object sender, EventArgs e)
		{
			_CurrentReports.Clear();
			ComputeReport();
		}

		/// <summary>
		/// Cancels the list's own removal and deletes the profile row in the background. On success
		/// it removes the item from both Items and Liste and moves the selection up by one.
		/// </summary>
		private void bListViewChoixAnalyse_EventSuppression(object sender, BrowseEventDataArgs e)
		{
			e.Cancel = true;
			DefinitionItem inf = bListViewChoixAnalyse.SelectedItem.Tag as DefinitionItem;
			string nom = ((VForm)FindForm()).NomDeSauveGarde + "_" + Name;
			// Location, profile and definition id form the same key that the creation handler
			// inserts.
			InstructionDeleteWithCondition delete = new InstructionDeleteWithCondition("mini_report_profil", string.Format("location = '{0}' AND no_profil = '{1}' AND no_definitions = '{2}'", SqlQuote(nom), SqlQuote(Convert.ToString(LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil)), SqlQuote(Convert.ToString(inf.Id))), true);
			Traitment trait = new Traitment(LoadPack.Translate("Sauvegarde de l'analyse pour ce contexte."));
			trait.TraitmentProc += (Source, Stats) =>
			{
				RepMessage retour = LienSGBDM.SGBDM.SendToReplicateur(Source, delete);
				if (retour.AnswerCode != ReplicateurAnswerOk)
					throw retour.GetException();
			};
			trait.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
			{
				if (Error == null)
				{
					this.bListViewChoixAnalyse.Items.Remove(this.bListViewChoixAnalyse.SelectedItem);
					this.bListViewChoixAnalyse.Liste.Remove(inf);
					this.bListViewChoixAnalyse.Selected = this.bListViewChoixAnalyse.Selected - 1;
				}
			};
			trait.BeginExecute(FindForm());
		}
		/// <summary>
		/// Cancels the list's own creation and opens a ReportSelector limited to the subject's key
		/// column. On OK, an analysis already listed is just selected; otherwise it is appended,
		/// the list is regenerated synchronously, the new item is selected and the profile row is
		/// inserted in the background.
		/// </summary>
		private void bListViewChoixAnalyse_EventCreation(object sender, BrowseEventDataArgs e)
		{
			e.Cancel = true;
			ReportSelector rs = new ReportSelector();
			switch (_TypeReport)
			{
				case TypeMiniReport.Client:
					rs.Text = LoadPack.Translate("Sélectionnez une analyse relative aux clients");
					rs.Selectors = new string[] {"no_membre"};
					break;
				case TypeMiniReport.Critmod:
					rs.Text = LoadPack.Translate("Sélectionnez une analyse relative aux déclinaisons");
					rs.Selectors = new string[] { "no_critmod" };
					break;
				default:
					throw new NotImplementedException();
			}
			rs.FormClosed += (send, e2) =>
				{
					if (rs.DialogResult == System.Windows.Forms.DialogResult.OK)
					{
						if (_AnalysesClientDef.Contains(rs.SelectedReport.UID))
							return;

						string id = rs.SelectedReport.Id;
						int i = 0;
						foreach (DefinitionItem itm in this.bListViewChoixAnalyse.Liste)
						{
							if (itm.Id == id)
							{
								this.bListViewChoixAnalyse.Selected = i;
								return;
							}
							i++;
						}
						// Positions shift after regeneration, so the index is recounted from zero
						// to find the new item.
						i = 0;
						this.bListViewChoixAnalyse.Liste.Add(rs.SelectedReport);
						this.bListViewChoixAnalyse.GeneListeNonThread();
						foreach (DefinitionItem itm in this.bListViewChoixAnalyse.Liste)
						{
							if (itm.Id == id)
								this.bListViewChoixAnalyse.Selected = i;
							i++;
						}

						string nom = ((VForm)this.FindForm()).NomDeSauveGarde + "_" + this.Name;
						InstructionInsert insert = new InstructionInsert("mini_report_profil",
							new Field("location", nom),
							new Field("no_profil", LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil),
							new Field("no_definitions", rs.SelectedReport.Id));
						
						Traitment trait = new Traitment(LoadPack.Translate("Sauvegarde de l'analyse pour ce contexte."));
						trait.TraitmentProc += (Source, Stats) =>
							{
								RepMessage retour = LienSGBDM.SGBDM.SendToReplicateur(Source, insert);
								if (retour.AnswerCode != ReplicateurAnswerOk)
									throw new RepException(retour);
							};

						trait.BeginExecute(this.FindForm());
					}
				};
			rs.ShowDialog((VForm)this.FindForm());
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// The group box docks left, the options panel sits beside it and the preview fills the
		/// rest. The add and remove buttons are assigned as the list's BCreer and BSupprimer
		/// buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			LienSGBDM.Impressions.VPreviewControl.SaveableOptions saveableOptions1 = new LienSGBDM.Impressions.VPreviewControl.SaveableOptions();
			this.vButtonAddAnalyse = new VegaControl.VButton();
			this.vButtonRemoveAnalyse = new VegaControl.VButton();
			this.vPreviewControl1 = new LienSGBDM.Impressions.VPreviewControl();
			this.vGroupBoxChoix = new VegaControl.VGroupBox();
			this.filtreBouton1 = new ExtractionWindow.FiltreBouton();
			this.frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
			this.bListViewChoixAnalyse = new BrowseMemMiniReports();
			this.bColumnHeaderAnalyse = new Listes.BColumnHeader();
			this.vPanelOptions = new VegaControl.VPanel();
			this.crOptionsControl1 = new CROptionsControl();
			this.vGroupBoxChoix.SuspendLayout();
			this.vPanelOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// vButtonAddAnalyse
			// 
			this.vButtonAddAnalyse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonAddAnalyse.IconSize = 32;
			this.vButtonAddAnalyse.ImageFromIconPack = "add";
			this.vButtonAddAnalyse.Location = new System.Drawing.Point(6, 349);
			this.vButtonAddAnalyse.MultiLineLabel = true;
			this.vButtonAddAnalyse.Name = "vButtonAddAnalyse";
			this.vButtonAddAnalyse.Size = new System.Drawing.Size(80, 44);
			this.vButtonAddAnalyse.TabIndex = 4;
			this.vButtonAddAnalyse.UseVisualStyleBackColor = true;
			// 
			// vButtonRemoveAnalyse
			// 
			this.vButtonRemoveAnalyse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonRemoveAnalyse.IconSize = 32;
			this.vButtonRemoveAnalyse.ImageFromIconPack = "delete";
			this.vButtonRemoveAnalyse.Location = new System.Drawing.Point(90, 349);
			this.vButtonRemoveAnalyse.MultiLineLabel = true;
			this.vButtonRemoveAnalyse.Name = "vButtonRemoveAnalyse";
			this.vButtonRemoveAnalyse.Size = new System.Drawing.Size(80, 44);
			this.vButtonRemoveAnalyse.TabIndex = 5;
			this.vButtonRemoveAnalyse.UseVisualStyleBackColor = true;
			// 
			// vPreviewControl1
			// 
			this.vPreviewControl1.BackColor = System.Drawing.SystemColors.Control;
			this.vPreviewControl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.vPreviewControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vPreviewControl1.Formater = null;
			this.vPreviewControl1.Location = new System.Drawing.Point(463, 0);
			this.vPreviewControl1.Name = "vPreviewControl1";
			this.vPreviewControl1.Options = saveableOptions1;
			this.vPreviewControl1.PageBorder = false;
			this.vPreviewControl1.PreGeneratePages = false;
			this.vPreviewControl1.Size = new System.Drawing.Size(431, 400);
			this.vPreviewControl1.TabIndex = 1;
			// 
			// vGroupBoxChoix
			// 
			this.vGroupBoxChoix.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBoxChoix.Controls.Add(this.filtreBouton1);
			this.vGroupBoxChoix.Controls.Add(this.bListViewChoixAnalyse);
			this.vGroupBoxChoix.Controls.Add(this.vButtonAddAnalyse);
			this.vGroupBoxChoix.Controls.Add(this.vButtonRemoveAnalyse);
			this.vGroupBoxChoix.Dock = System.Windows.Forms.DockStyle.Left;
			this.vGroupBoxChoix.Location = new System.Drawing.Point(0, 0);
			this.vGroupBoxChoix.Name = "vGroupBoxChoix";
			this.vGroupBoxChoix.Size = new System.Drawing.Size(176, 400);
			this.vGroupBoxChoix.TabIndex = 7;
			this.vGroupBoxChoix.TabStop = false;
			this.vGroupBoxChoix.Text = "Choix de l'analyse";
			// 
			// filtreBouton1
			// 
			this.filtreBouton1.BackColor = System.Drawing.SystemColors.Control;
			this.filtreBouton1.ButtonType = default(ExtractionWindow.FiltreBouton.FilterButtonType);
			this.filtreBouton1.FilterComponent = this.frontEndFilterComponent1;
			this.filtreBouton1.Location = new System.Drawing.Point(6, 20);
			this.filtreBouton1.Name = "filtreBouton1";
			this.filtreBouton1.Size = new System.Drawing.Size(164, 51);
			this.filtreBouton1.TabIndex = 7;
			this.filtreBouton1.SelectedFilter += new System.EventHandler(this.filtreBouton1_SelectedFilter);
			// 
			// frontEndFilterComponent1
			// 
			this.frontEndFilterComponent1.IncludeQuarantineDatas = default(global::Filters.Extractor.Filters.QuarantineState);
			this.frontEndFilterComponent1.Name_OwnedFilter = "";
			this.frontEndFilterComponent1.No_OwnedFilter = "";
			this.frontEndFilterComponent1.XMLFilter = "";
			// 
			// bListViewChoixAnalyse
			// 
			this.bListViewChoixAnalyse.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.bListViewChoixAnalyse.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.bListViewChoixAnalyse.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bListViewChoixAnalyse.BClone = null;
			this.bListViewChoixAnalyse.BCreer = this.vButtonAddAnalyse;
			this.bListViewChoixAnalyse.BModifier = null;
			this.bListViewChoixAnalyse.BSelect = null;
			this.bListViewChoixAnalyse.BSupprimer = this.vButtonRemoveAnalyse;
			this.bListViewChoixAnalyse.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bListViewChoixAnalyse.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bListViewChoixAnalyse.ColorGrille = System.Drawing.Color.LightGray;
			this.bListViewChoixAnalyse.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
			this.bListViewChoixAnalyse.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bListViewChoixAnalyse.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
			this.bListViewChoixAnalyse.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bListViewChoixAnalyse.ColumnMove = false;
			this.bListViewChoixAnalyse.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeaderAnalyse});
			this.bListViewChoixAnalyse.FenetrePop = false;
			this.bListViewChoixAnalyse.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bListViewChoixAnalyse.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bListViewChoixAnalyse.HeaderVisible = false;
			this.bListViewChoixAnalyse.Location = new System.Drawing.Point(6, 77);
			this.bListViewChoixAnalyse.Metro = false;
			this.bListViewChoixAnalyse.Name = "bListViewChoixAnalyse";
			this.bListViewChoixAnalyse.SelectNiveauTree = 0;
			this.bListViewChoixAnalyse.Size = new System.Drawing.Size(164, 267);
			this.bListViewChoixAnalyse.TabIndex = 6;
			this.bListViewChoixAnalyse.TailleHeader = 20;
			this.bListViewChoixAnalyse.Tailleligne = 18;
			this.bListViewChoixAnalyse.TailleSupHeader = 20;
			this.bListViewChoixAnalyse.Text = "bListViewChoixAnalyse";
			this.bListViewChoixAnalyse.TreeColumn = null;
			this.bListViewChoixAnalyse.TypeFormSaisie = "";
			this.bListViewChoixAnalyse.EventCreation += new Listes.EventData(this.bListViewChoixAnalyse_EventCreation);
			this.bListViewChoixAnalyse.EventSuppression += new Listes.EventData(this.bListViewChoixAnalyse_EventSuppression);
			this.bListViewChoixAnalyse.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.bListViewChoixAnalyse_SelectedIndexChanged);
			// 
			// bColumnHeaderAnalyse
			// 
			this.bColumnHeaderAnalyse.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeaderAnalyse.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeaderAnalyse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeaderAnalyse.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeaderAnalyse.IconPackImg = null;
			this.bColumnHeaderAnalyse.ImageIndex = 0;
			this.bColumnHeaderAnalyse.ListView = this.bListViewChoixAnalyse;
			this.bColumnHeaderAnalyse.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeaderAnalyse.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeaderAnalyse.Text = "Analyse";
			this.bColumnHeaderAnalyse.Width = 160;
			// 
			// vPanelOptions
			// 
			this.vPanelOptions.Controls.Add(this.crOptionsControl1);
			this.vPanelOptions.Dock = System.Windows.Forms.DockStyle.Left;
			this.vPanelOptions.Location = new System.Drawing.Point(176, 0);
			this.vPanelOptions.Name = "vPanelOptions";
			this.vPanelOptions.Size = new System.Drawing.Size(287, 400);
			this.vPanelOptions.TabIndex = 9;
			// 
			// crOptionsControl1
			// 
			this.crOptionsControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.crOptionsControl1.AutoScroll = true;
			this.crOptionsControl1.Location = new System.Drawing.Point(6, 6);
			this.crOptionsControl1.Name = "crOptionsControl1";
			this.crOptionsControl1.Size = new System.Drawing.Size(275, 387);
			this.crOptionsControl1.TabIndex = 8;
			// 
			// MiniReporter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.vPreviewControl1);
			this.Controls.Add(this.vPanelOptions);
			this.Controls.Add(this.vGroupBoxChoix);
			this.Name = "MiniReporter";
			this.Size = new System.Drawing.Size(894, 400);
			this.vGroupBoxChoix.ResumeLayout(false);
			this.vPanelOptions.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		
	}
}

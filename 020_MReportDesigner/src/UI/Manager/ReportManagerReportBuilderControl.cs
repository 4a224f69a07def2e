/*
 * Hosts the editor for one managed report. It loads the report in a background Traitment and lists
 * the report's columns, totalling levels and details with rights-aware checkboxes. It computes the
 * report into a DataSet and shows the result in a paginated print preview and a synthetic graph.
 * After loading, the lists and filters are bound and RecomputeCurrentReport runs; it first
 * reconciles the currency combo, then CurrentReportComputed stores the DataSet, applies render
 * options and refreshes preview and graph. Checkbox edits, drag-and-drop reordering, the
 * configuration window and the properties window all go through Execute, which picks a full
 * recompute, a refresh without recompute, or a reload.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;

using System.Collections.Generic;
using ObnoTor;
using AvTextBox;
using DesignProgress;
using ExtractionWindow;
using Filters;
using Filters.Extractor;
using Filters.Extractor.Filters;
using GraphStat;
using IOLicence;
using InfosReaders;
using LienSGBDM;
using LienSGBDM.Impressions;
using LoadResources;
using logger;
using ManagedReports;
using ManagedReports.Params;
using ManagedReports.Elements;
using ManagedReports.Constantes;
using ManagedReports.QueryComputer;
using PlugIns;
using DalvaFen;
using RepGestionBase;
using static MReportDesigner.UI.Manager.ReportBuilder;
using piu_GestionStock.Metier.BaseSetup;
using Parametre;
using Listes;
using TemplateObjet;
using Listes.DragDroppers;
using VegaControl;
using VegaControl.Templates;
using MReportDesigner.CustomReportEditor;
using RepMetier;
using MReportDesigner.Manager;

namespace MReportDesigner.UI.Manager {
	internal partial class ReportManagerReportBuilderControl : VUserControl {
		/// <summary>
		/// Report being edited. It is replaced by each LoadReport completion and by an online
		/// import; most handlers read it without a null check, relying on the buttons disabled by
		/// GestionDisabled until a load finishes.
		/// </summary>
		private ManagedReport _CurrentReport;
		/// <summary>
		/// Result of the last successful computation. It is reset to null at the start of
		/// LoadReport, and the render-option menu handlers do nothing while it is null.
		/// </summary>
		private VReport.ReportDatas.DataSet _CurrentDataSet;
		/// <summary>
		/// Formatter shared by the preview and every computation. It is created by
		/// RestartReportSystem, which must run before RecomputeCurrentReport because its
		/// RenderCulture is read there.
		/// </summary>
		private VReport.Formaters.PrintableFormater _ReportFormater;
		/// <summary>
		/// Context-menu entries added to each list in the constructor; bList_SelectedIndexChanged
		/// enables them only while that list has a valid selection.
		/// </summary>
		private VMenuItem _MenuItemLevelLibs;
		private VMenuItem _MenuItemDetailLibs;
		private VMenuItem _MenuItemColumnLibs;
		/// <summary>
		/// Single properties window reused across the three lists; ElementPropertiesWindow_Closed
		/// sets it back to null so the next request creates a new window.
		/// </summary>
		private SetElementProperties ElementPropertiesWindow;
		/// <summary>
		/// Online store client, created lazily by _InitLicence; the online completion handlers stop
		/// early while it is still null.
		/// </summary>
		private CustomReportEditor.LicenceClient _MagLicence;
		/// <summary>
		/// Store revision last saved or imported; vButtonPublish_Click acts on its id and its pub
		/// flag ("0" unpublished, "1" published).
		/// </summary>
		private CustomReportEditor.FileDefRelease _SelectedReport;

		private VPanel PanelTop;
		private VButton vBAnalyses;
		private VPanel PanelBottom;
		private VPanel PanelClient;
		internal ExtractionWindow.FrontEndFilterComponent FilterMainComponent;
		private VButton vButtonExport;
		private VButton vButtonImpr;
		private VButtonTemplate vButtonClose;
		private VSplitContainer vSplitContainer1;
		private VPanel PanelPreview;
		/// <summary>
		/// Backing value for CurrentPageNum, stored zero-based like printPreview pages.
		/// </summary>
		private int _CurrentPageNum;
		private VSplitContainer vSplitContainer2;
		private VSplitContainer vSplitContainer3;
		private VPreviewControl printPreview;
		private BListView bListViewColumns;
		private BListView bListViewLevels;
		private BListView bListViewDetails;
		private BColumnHeader bColumnHeader1;
		private BColumnHeader bColumnHeader2;
		private BColumnHeader bColumnHeader3;
		private BColumnHeader bColumnHeader5;
		/// <summary>
		/// Set while an explain query for the Multiply key is running, so repeated key presses do
		/// not start a second one until the first window has opened.
		/// </summary>
		private bool _LoadingExplainWindow;
		private AvLangage avLangageSortie;
		private FiltreBouton vBFiltres;
		private BColumnHeader bColumnHeader4;
		private BColumnHeader bColumnHeader6;
		private BColumnHeader bColumnHeader7;
		private BColumnHeader bColumnHeader8;
		private BColumnHeader bColumnHeader9;
		private VNumericUpDown vNumericUpDownNoPage;
		private VButton vButtonPageEnd;
		private VButton vButtonPageNext;
		private VButton vButtonPageBack;
		private VButton vButtonPageStart;
		private VPanel vPanelPage;
		private VLabel vLabelNoPage;
		private VContextMenu vContextMenuAnalyse;
		private VMenuItem vMenuItemFilters;
		private VMenuItem vMenuItemLegends;
		private VMenuItem vMenuItemConfig;
		private VMenuItem vMenuItemSep1;
		private VMenuItem vMenuItemSep2;
		private VMenuItem vMenuItemChange;
		private BStyle bStyle2;
		private BStyle bStyle3;
		private BStyle bStyle1;
		private BStyle bStyle4;
		private BStyle bStyle5;
		private BStyle bStyle6;
		private VMenuItem vMenuItemRecompute;
		private VMenuItem vMenuItemSep3;
		private ListDragDropper listDragDropperCol;
		private ListDragDropper listDragDropperLevels;
		private ListDragDropper listDragDropperDetails;
		private VMenuItem vMenuItemNoEmptyLines;
		private VCheckBox vCheckBoxTGN;
		private VButton vButtonSort;
		private VButton vButtonOpt;
		private VButton vButtonPanelRetractor;
		private VButton vButtonZoomIn;
		private VButton vButtonOut;
		private FiltreBouton vBFilterComparative;
		private FrontEndFilterComponent FilterComparatifComponent;
		VComboBox vComboBoxMonnaie;
		BColumnHeader bColumnHeader10;
		BColumnHeader bColumnHeader11;
		BColumnHeader bColumnHeader12;
		/// <summary>
		/// Raised by GestionMonnaie while it rebuilds the currency combo, so the combo's
		/// SelectedIndexChanged handler ignores the intermediate selection changes.
		/// </summary>
		private bool _DisableReentranceMonnaie;
		VTabControl vTabControl1;
		VTabPage tabPageResults;
		VTabPage tabPageGraphs;
		public Statistique statistiques;
		private VTooltip vToolTip;
		private VButton vButtonExportOnline;
		private VButton vButtonImportOnLine;

		private VButton vButtonPublish;

		/// <summary>
		/// Raised by the "Charger une analyse" menu item; RestartReportSystem shows that item only
		/// when this event has subscribers.
		/// </summary>
		public event System.EventHandler ChoixAutreAnalyseEvent;
		/// <summary>
		/// Raised once with the first report loaded, after its elements are initialised and before
		/// its first computation; LoadReport then clears every subscriber.
		/// </summary>
		public event ReportBuilder.AfterFirstReportLoadEventHandler AfterFirstReportLoad;

		/// <summary>
		/// Builds the designer layout, restores three render-option checks from the user's
		/// parameters and adds a "-" separator plus a format/properties item to each list's context
		/// menu.
		/// </summary>
		public ReportManagerReportBuilderControl() {
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			vMenuItemLegends.Checked = Parametre.CurrentUser.Params.GetBool("VReport_Legends");
			vMenuItemFilters.Checked = Parametre.CurrentUser.Params.GetBool("VReport_Filters");
			vMenuItemNoEmptyLines.Checked = Parametre.CurrentUser.Params.GetBool("VReport_NoEmptyLines");

			_MenuItemLevelLibs = new VMenuItem(LoadPack.Translate("Format d'affichage"));
			_MenuItemLevelLibs.Click += new System.EventHandler(_MenuItemLevelLibs_Click);
			bListViewLevels.MBrowse.MenuItems.Add(new VMenuItem("-"));
			bListViewLevels.MBrowse.MenuItems.Add(_MenuItemLevelLibs);
			_MenuItemDetailLibs = new VMenuItem(LoadPack.Translate("Format d'affichage"));
			_MenuItemDetailLibs.Click += new System.EventHandler(_MenuItemDetailLibs_Click);
			bListViewDetails.MBrowse.MenuItems.Add(new VMenuItem("-"));
			bListViewDetails.MBrowse.MenuItems.Add(_MenuItemDetailLibs);
			_MenuItemColumnLibs = new VMenuItem(LoadPack.Translate("Propriétés"));
			_MenuItemColumnLibs.Click += new System.EventHandler(_MenuItemColumnLibs_Click);
			bListViewColumns.MBrowse.MenuItems.Add(new VMenuItem("-"));
			bListViewColumns.MBrowse.MenuItems.Add(_MenuItemColumnLibs);

			// Entering a list also runs the selection handler, so its menu item and any open
			// properties window follow the list that has focus.
			bListViewColumns.Enter += bList_SelectedIndexChanged;
			bListViewLevels.Enter += bList_SelectedIndexChanged;
			bListViewDetails.Enter += bList_SelectedIndexChanged;

			// The online export, import and publish buttons are hidden by the designer and shown
			// only outside design mode when the licence contains the custom-report-editor
			// specific.
			if(!Parametre.Params.DesignMode) {
				if(SGBDM.Replicateur.CurrentLicence.ContainsAllSpecifics(new string[] { "CUSTOM-REPORTS-EDITOR"})) { 
					vButtonExportOnline.Visible = true;
					vButtonImportOnLine.Visible = true;
					vButtonPublish.Visible=true;
				}
			}

			// Keeps filter, export, print, sort, pre-generate and language controls disabled until
			// LoadReport's completion enables them.
			GestionDisabled(false);
		}

		/// <summary>
		/// Installs a new formatter in the preview and redraws. It must be called after
		/// ChoixAutreAnalyseEvent is subscribed, because the change-analysis menu item's visibility
		/// is decided here.
		/// </summary>
		public void RestartReportSystem() {
			vMenuItemChange.Visible = ChoixAutreAnalyseEvent != null;
			_ReportFormater = new VReport.Formaters.PrintableFormater();
			printPreview.Formater = _ReportFormater;

			RefreshAllPages();
		}

		/// <summary>
		/// Reacts to a user-comfort change outside design mode by pushing the current user's
		/// parameters into the report and into a non-empty formatter, then redrawing preview and
		/// graph.
		/// </summary>
		public override void UpdateIU(UserConfort UserConfort) {
			if(Parametre.Params.DesignMode) { 
				return;
			}

			base.UpdateIU(UserConfort);
			if(_CurrentReport != null)
				_CurrentReport.UserParams = Parametre.CurrentUser.Params;
			if(printPreview != null) {
				if(printPreview.Formater != null && !printPreview.Formater.IsEmpty) {
					printPreview.Formater.SetUserParams(Parametre.CurrentUser.Params);
				}
				RefreshAllPages();
			}
		}

		/// <summary>
		/// Cette méthode permet de charger un rapport géré
		/// </summary>
		/// <param name="Report"></param>
		public void LoadReport(ManagedReport Report, string startReportBasicXML=null, bool startRestrictQuarantines=false) {
			// Clears the previous result and disables Publish before anything else; only the
			// online export and import handlers enable Publish again.
			_CurrentDataSet = null;
			vButtonPublish.Enabled = false;
			// A null Report is ignored once a report is loaded. With no report at all, a new empty
			// ManagedReport is built in the background instead.
			if(Report == null && _CurrentReport != null) return;
			Traitment traitment;
			if(Report == null) {
				traitment = new Traitment();
				traitment.TraitmentProc += new Traitment.TraitmentEventHandler(delegate(Traitment src, ProgressStats stats) {
						src.ContextData = new ManagedReport(new ContexteFrontEnd(src), null, null);
					});
			} else {
				// For a given report the loading Traitment comes from
				// CustomOrManagedReportSelector, and the loaded report is read back from its
				// ContextData.
				traitment = CustomOrManagedReportSelector.GetLoadTraitment(Report);
			}

			// Everything below runs only when loading succeeded; on error the controls stay
			// disabled and the previous report field is kept.
			traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(delegate(Traitment Source, Exception ex, ref Boolean ExHandled) {
					if(ex == null) {
						_CurrentReport = (ManagedReport)Source.ContextData;
						// A starting filter XML replaces the main filter before SetFilters
						// attaches that filter component to the report, so the first computation
						// already uses it.
						if(startReportBasicXML!=null) {
							_CurrentReport.Parametres.EditionBasicFilters = startReportBasicXML;
							FilterMainComponent.ResetFilter();
							FilterMainComponent.XMLFilter = startReportBasicXML; // apply
						}
						// Adds ExtractionFilterToCurrent to the report's edition options without
						// clearing the options it already has.
						if(startRestrictQuarantines) {
							_CurrentReport.Parametres.EMOptions |= ManagedReports.Constantes.EMEditionOptions.ExtractionFilterToCurrent;
						}
						_CurrentReport.SetFilters(FilterMainComponent);
						_CurrentReport.InitializeElements(Source);
						BindElementsLists();

						// Subscribers get the report after its elements exist but before the first
						// computation, so they can still change its parameters.
						if(AfterFirstReportLoad!=null) {
							AfterFirstReportLoadEventArgs evArgs=new AfterFirstReportLoadEventArgs();
							evArgs.Report=_CurrentReport;
							AfterFirstReportLoad(evArgs);
							// Clearing the event means later reloads, such as Execute's re-sort
							// branch or an online import, do not raise it again.
							AfterFirstReportLoad=null; // very important
						}

						// Computation starts before the configuration check below; for a report
						// with no columns, levels or details it yields an empty result.
						RecomputeCurrentReport();

						// A report with no column, level or detail opens the configuration window
						// at once; its ApresParentReactive result is routed through Execute like a
						// manual configuration.
						if(_CurrentReport.Parametres.Columns.Count == 0 && _CurrentReport.Parametres.Levels.Count == 0 && _CurrentReport.Parametres.Details.Count == 0) {
							ReportConfig conf = new ReportConfig(_CurrentReport);
							conf.Owner = FindForm();
							conf.ApresParentReactive += new EventHandler(Configurator_ApresParentReactive);
							conf.ShowOwned();
						}
						GestionDisabled(true);
					}
				});
			// The Traitment runs with the host form as owner; the completion delegate above runs
			// when it ends.
			traitment.BeginExecute(this.FindForm());
		}

		private void vMenuItemRecompute_Click(object sender, EventArgs e) {
			RecomputeCurrentReport();
		}
		#region ComputeCurrentReport + BindElementsLists + ApplyRenderOptions + ApplyRights + SetCurrentDataSet + Culture

        /// <summary>
        /// Calcule le rapport managé courant
        /// </summary>
        public void RecomputeCurrentReport() {
            // Does nothing without a report. When GestionMonnaie has already started a computation
            // by selecting a currency, the method returns so the report is not computed twice.
            if(_CurrentReport == null) return;
            if(GestionMonnaie()) return;
            RecomputeCurrentReportWithGestionMonnaieOK();
        }

        /// <summary>
        /// Starts the computation itself, assuming the currency combo is already up to date; the
        /// currency combo's SelectedIndexChanged handler calls it directly for that reason.
        /// </summary>
        private void RecomputeCurrentReportWithGestionMonnaieOK() {
            if(_CurrentReport != null) {
                // The formatter's culture becomes the report's RenderCulture, and the formatter is
                // the only one rendered.
                Traitment traitment = GetComputationTraitment(((VReport.Formaters.VReportFormater)_ReportFormater).RenderCulture, _CurrentReport, new VReport.Formaters.VReportFormater[] { _ReportFormater });
                ManagedReport.MngReportArgs args = (ManagedReport.MngReportArgs)traitment.ContextData;
                // The chosen currency is passed only when the combo is shown and has a valid
                // selection; otherwise Monnaie is null and the report gets no single currency.
                if(vComboBoxMonnaie.Visible && vComboBoxMonnaie.SelectedIndex >= 0 && vComboBoxMonnaie.SelectedIndex < vComboBoxMonnaie.Items.Count && vComboBoxMonnaie.SelectedItem != null) {
                    args.Monnaie = (InfosMonnaie)vComboBoxMonnaie.SelectedItem;
                } else {
                    args.Monnaie = null;
                }
                // The result is handled asynchronously; _CurrentDataSet keeps the previous DataSet
                // until CurrentReportComputed replaces it.
                traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(CurrentReportComputed);
                traitment.BeginExecute(FindForm());
            }
        }

        /// <summary>
        /// On success, takes the DataSet from ContextReturnData, reapplies legend, filter and
        /// empty-line flags, reattaches the formatter and redraws preview and graph.
        /// </summary>
        private void CurrentReportComputed(Traitment Source, Exception ex, ref Boolean ExHandled) {
            if(ex == null) {
                _CurrentDataSet = (VReport.ReportDatas.DataSet)Source.ContextReturnData;
                ApplyRenderOptions();
                printPreview.Formater = _ReportFormater;
                RefreshAllPages();
            } else if(ex is MultiMoneyReportException && !vComboBoxMonnaie.Visible) {
                ExHandled = true;
                GestionMonnaie();
            }
        }
		#endregion
		/// <summary>
		/// For each toggled column, visibility follows the checkbox only when the user has the
		/// right on its template element; otherwise the box is forced back to unchecked.
		/// </summary>
		private void bListViewColumns_EvCheckBoxChange(object sender, EventArgsCheckBox e) {
			foreach(BListViewItem item in e.Items) {
				EMEditionColumn ElEdition = GetColumnElement(item);
				if(_CurrentReport.ElementsCollection.GetRight(SGBDM.CurrentRights(), ElEdition.TemplateElement)) {
					if(item.data[0].Check == System.Windows.Forms.CheckState.Checked) {
						ElEdition.Visible = true;
					} else {
						ElEdition.Visible = false;
					}
				} else item.data[0].Check = System.Windows.Forms.CheckState.Unchecked;
			}
			// Column visibility changes only need a redraw, not a recomputation, once the
			// comparative columns are brought back in line.
			_CurrentReport.AssureComparativeColumnsAreGood();
			RefreshAllPages();
		}
		/// <summary>
		/// Same rights rule as for columns, but level changes go through Execute with
		/// NeedRecompute, which rebinds the lists and recomputes.
		/// </summary>
		private void bListViewLevels_EvCheckBoxChange(object sender, EventArgsCheckBox e) {
			foreach(BListViewItem item in e.Items) {
				EMEditionLevel ElEdition = GetLevelElement(item);
				if(_CurrentReport.ElementsCollection.GetRight(SGBDM.CurrentRights(), ElEdition.TemplateElement)) {
					if(item.data[0].Check == System.Windows.Forms.CheckState.Checked) {
						ElEdition.Visible = true;
					} else {
						ElEdition.Visible = false;
					}
				} else item.data[0].Check = System.Windows.Forms.CheckState.Unchecked;
			}
			Execute(ReportConfig.ReportNeeds.NeedRecompute);
		}

		/// <summary>
		/// Unlike the other two handlers, this one walks every item of the details list rather than
		/// only e.Items, then recomputes.
		/// </summary>
		private void bListViewDetails_EvCheckBoxChange(object sender, Listes.EventArgsCheckBox e) {
			foreach(BListViewItem item in this.bListViewDetails.Items) {
				EMEditionDetail ElEdition = GetDetailElement(item);
				if(_CurrentReport.ElementsCollection.GetRight(SGBDM.CurrentRights(), ElEdition.TemplateElement)) {
					if(item.data[0].Check == CheckState.Checked) {
						ElEdition.Visible = true;
					} else {
						ElEdition.Visible = false;
					}
				} else item.data[0].Check = CheckState.Unchecked;
			}
			Execute(ReportConfig.ReportNeeds.NeedRecompute);
		}

		/// <summary>
		/// Permitted rows show the element's Visible state and appearance 0 on every cell; rows
		/// without the right are unchecked and get appearance 1 on every cell.
		/// </summary>
		private void ApplyRights(BListViewItem Item, Boolean Permit, Boolean Checked) {
			if(Permit) {
				if(Checked) {
					Item.data[0].Check = System.Windows.Forms.CheckState.Checked;
				} else {
					Item.data[0].Check = System.Windows.Forms.CheckState.Unchecked;
				}
				for(Int32 i = 0; i < Item.data.Length; i++) {
					Item.data[i].Apparence = 0;
				}
			} else {
				Item.data[0].Check = CheckState.Unchecked;
				for(Int32 i = 0; i < Item.data.Length; i++) {
					Item.data[i].Apparence = 1;
				}
			}
		}

		/// <summary>
		/// Met les listes à jour.
		/// </summary>
		private void BindElementsLists() {
			// Layout of all three lists is suspended while they are cleared and refilled, and the
			// finally block resumes it even if binding throws.
			try {
				bListViewColumns.SuspendLayout();
				bListViewDetails.SuspendLayout();
				bListViewLevels.SuspendLayout();
				// On ajoute les colonnes
				bListViewColumns.Items.Clear();
				bListViewDetails.Items.Clear();
				bListViewLevels.Items.Clear();
				Rights AppRights = SGBDM.CurrentRights();
				// Each row has five cells: a label or element, template name, legend, bracketed
				// element class, and last the element itself, which GetColumnElement,
				// GetLevelElement, GetDetailElement and BindElementProperties read back.
				foreach(EMEditionColumn Element in _CurrentReport.Parametres.Columns) {
					// Elements without a template element get no row. The drag-and-drop handlers
					// therefore never renumber them, because they only walk the list rows.
					if(Element.TemplateElement == null) continue;
					BListViewItem Item = new BListViewItem(new BListViewModule(Element), new BListViewModule(Element.TemplateElement.Name.ToString()), new BListViewModule(Element.TemplateElement.Legend.ToString()), new BListViewModule("[" + EnumDescription.ReturnDescription(Element.TemplateElement.ElementClass) + "]"), new BListViewModule(Element));
					ApplyRights(Item, _CurrentReport.ElementsCollection.GetRight(AppRights, Element.TemplateElement), Element.Visible);
					bListViewColumns.Items.Add(Item);
				}
				//On ajoute les niveaux
				foreach(EMEditionLevel Element in _CurrentReport.Parametres.Levels) {
					if(Element.TemplateElement == null) continue;
					BListViewItem Item = new BListViewItem(new BListViewModule(Element.GetTitle().ToString()), new BListViewModule(Element.TemplateElement.Name.ToString()), new BListViewModule(Element.TemplateElement.Legend.ToString()), new BListViewModule("[" + EnumDescription.ReturnDescription(Element.TemplateElement.ElementClass) + "]"), new BListViewModule(Element));
					ApplyRights(Item, _CurrentReport.ElementsCollection.GetRight(AppRights, Element.TemplateElement), Element.Visible);
					bListViewLevels.Items.Add(Item);
				}
				foreach(EMEditionDetail element in _CurrentReport.Parametres.Details) {
					if(element.TemplateElement == null) continue;
					BListViewItem Item = new BListViewItem(new BListViewModule(element.GetTitle().ToString()), new BListViewModule(element.TemplateElement.Name.ToString()), new BListViewModule(element.TemplateElement.Legend.ToString()), new BListViewModule("[" + EnumDescription.ReturnDescription(element.TemplateElement.ElementClass) + "]"), new BListViewModule(element));
					ApplyRights(Item, _CurrentReport.ElementsCollection.GetRight(AppRights, element.TemplateElement), element.Visible);
					bListViewDetails.Items.Add(Item);
				}
			} finally {
				bListViewLevels.ResumeLayout();
				bListViewDetails.ResumeLayout();
				bListViewColumns.ResumeLayout();
			}
		}

		/// <summary>
		/// Rewrites three flags of the computed report's options from the menu checks: set when
		/// checked, cleared when not. Nothing happens before a DataSet exists.
		/// </summary>
		private void ApplyRenderOptions() {
			if(_CurrentDataSet == null) return;
			if(vMenuItemLegends.Checked)
				_CurrentDataSet.Report.Options |= VReport.Constantes.ReportOptions.ShowCaptions;
			else _CurrentDataSet.Report.Options &= ~VReport.Constantes.ReportOptions.ShowCaptions;
			if(vMenuItemFilters.Checked)
				_CurrentDataSet.Report.Options |= VReport.Constantes.ReportOptions.ShowFilters;
			else
				_CurrentDataSet.Report.Options &= ~VReport.Constantes.ReportOptions.ShowFilters;

			if(vMenuItemNoEmptyLines.Checked)
				_CurrentDataSet.Report.Options |= VReport.Constantes.ReportOptions.NoEmptyLines;
			else _CurrentDataSet.Report.Options &= ~VReport.Constantes.ReportOptions.NoEmptyLines;
		}

		/// <summary>
		/// Changes the DataSet's culture first. If the formatter's two-letter language then differs
		/// from the report's render culture, the report is recomputed; otherwise the preview is
		/// only redrawn.
		/// </summary>
		private void avLangageSortie_OnSelectedCultureChanged(AvLangage Source, CultureInfo CultureSelected) {
			if(_CurrentDataSet == null)
				return;
			_CurrentDataSet.ChangeCulture(CultureSelected);
			if(_ReportFormater.RenderCulture.TwoLetterISOLanguageName != _CurrentReport.RenderCulture.TwoLetterISOLanguageName) {
				RecomputeCurrentReport();
			}
			else {
				printPreview.InvalidatePreview();
			}
		}

		/// <summary>
		/// Redraws the preview and rebuilds the graph from the current DataSet inside
		/// BeginGraph/EndGraph. The finally block guarantees EndGraph even when graph building
		/// fails.
		/// </summary>
		private void RefreshAllPages() {
			printPreview.InvalidatePreview();
			statistiques.BeginGraph();

			try {
				if(_CurrentReport != null) {
					// The graph is built with the result, balance and monthly balance options,
					// whatever the render options chosen in the menu.
					_CurrentReport.MakeSyntheticGraph(_CurrentDataSet, statistiques.Stat,VReport.Constantes.ReportOptions.ShowResult | VReport.Constantes.ReportOptions.ShowBilan | VReport.Constantes.ReportOptions.ShowBilMensuel);
				} else {
					statistiques.Stat.Clear();
				}
			} catch(Exception Ex) {
				// Graph errors are logged and swallowed, so a broken graph never blocks the
				// preview refresh that has already been requested.
				ULog.AppLog.Error(Ex, "Erreur à la construction du graphique !");
			} finally {
				statistiques.EndGraph();
			}
		}

		/// <summary>
		/// Toggles the menu check only when a DataSet exists, then reapplies all render flags and
		/// redraws without recomputing; the filters, line-mode and legends handlers below follow
		/// the same pattern.
		/// </summary>
		private void vMenuItemNoEmptyLines_Click(object sender, System.EventArgs e) {
			if(_CurrentDataSet != null) {
				(sender as VMenuItem).Checked = !(sender as VMenuItem).Checked;
				ApplyRenderOptions();
				printPreview.InvalidatePreview();
			}
		}

		private void vMenuItemFilters_Click(object sender, System.EventArgs e) {
			if(_CurrentDataSet != null) {
				(sender as VMenuItem).Checked = !(sender as VMenuItem).Checked;
				ApplyRenderOptions();
				printPreview.InvalidatePreview();
			}
		}

		private void vMenuItemLineMode_Click(object sender, System.EventArgs e) {
			if(_CurrentDataSet != null) {
				(sender as VMenuItem).Checked = !(sender as VMenuItem).Checked;
				ApplyRenderOptions();
				printPreview.InvalidatePreview();
			}
		}

		private void vMenuItemLegends_Click(object sender, System.EventArgs e) {
			if(_CurrentDataSet != null) {
				(sender as VMenuItem).Checked = !(sender as VMenuItem).Checked;
				ApplyRenderOptions();
				printPreview.InvalidatePreview();
			}
		}

		#region Gestion de l'aperçu et de la pagination

		/// <summary>
		/// Syncs the page controls with the preview, which numbers pages from zero. For example,
		/// with LengthPage 5 and CurrentPage 4 the label shows "/ 5", Next and End are disabled,
		/// and Back and Start are enabled.
		/// </summary>
		private void ReflectPage() {
			try {
				SuspendLayout();
				if(_CurrentDataSet != null && _CurrentReport != null && printPreview.Formater!=null) {
					vLabelNoPage.Text = "/ " + printPreview.LengthPage.ToString();
					vLabelNoPage.Enabled = true;
					vNumericUpDownNoPage.Enabled = true;
					// CurrentPage 0 is the first page, so Back and Start are disabled there.
					if(printPreview.CurrentPage < 1) {
						vButtonPageBack.Enabled = false;
						vButtonPageStart.Enabled = false;
					} else {
						vButtonPageBack.Enabled = true;
						vButtonPageStart.Enabled = true;
					}
					// Next and End are disabled on the last zero-based page, LengthPage - 1.
					if(printPreview.CurrentPage == printPreview.LengthPage - 1) {
						vButtonPageEnd.Enabled = false;
						vButtonPageNext.Enabled = false;
					} else {
						vButtonPageEnd.Enabled = true;
						vButtonPageNext.Enabled = true;
					}
				}
				else {
					vButtonPageBack.Enabled = false;
					vButtonPageEnd.Enabled = false;
					vButtonPageNext.Enabled = false;
					vButtonPageStart.Enabled = false;
					vLabelNoPage.Enabled = false;
					vNumericUpDownNoPage.Enabled = false;
				}
			} finally {
				ResumeLayout();
			}
		}

		#region "évènements de navigation" 
		/// <summary>
		/// Stores the zero-based page and moves the preview to it in one step.
		/// </summary>
		private Int32 CurrentPageNum { get { return _CurrentPageNum; } set { _CurrentPageNum = value; printPreview.SetToPage(_CurrentPageNum); } }

		/// <summary>
		/// aller à la première feuille
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void vButtonPageStart_Click(object sender, System.EventArgs e) {
			printPreview.SetToPage(0);
		}

		/// <summary>
		/// aller à la feuille précédente
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void vButtonPageBack_Click(object sender, System.EventArgs e) {
			this.printPreview.SetToPage(this.printPreview.CurrentPage - 1);
		}

		/// <summary>
		/// aller à la feuille suivante
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void vButtonPageNext_Click(object sender, System.EventArgs e) {
			printPreview.SetToPage(printPreview.CurrentPage + 1);
		}

		/// <summary>
		/// aller à la dernière feuille
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void vButtonPageEnd_Click(object sender, EventArgs e) {
			printPreview.SetToPage(this.printPreview.LengthPage - 1);
		}

		#endregion

		/// <summary>
		/// The up-down control is one-based and its minimum is 1, so value 3 shows preview page
		/// index 2.
		/// </summary>
		private void vNumericUpDownNoPage_ValueChanged(object sender, System.EventArgs e) {
			printPreview.SetToPage(vNumericUpDownNoPage.ValueInt - 1);
		}

		private void printPreview_AfterRefresh(object sender, System.EventArgs e) {
			ReflectPage();
		}

		/// <summary>
		/// Converts back: preview index 2 displays as 3 in the up-down control.
		/// </summary>
		private void printPreview_ChangeCurrentPage(object sender, System.EventArgs e) {
			vNumericUpDownNoPage.ValueInt = printPreview.CurrentPage + 1;
		}
		#endregion

		/// <summary>
		/// Opens the preview's options menu anchored on the Options button.
		/// </summary>
		private void vButtonOpt_Click(object sender, System.EventArgs e) {
			printPreview.ShowMenuOptions(vButtonOpt, new Point(0, 0));
		}

		/// <summary>
		/// Hides or shows the right-hand panel that holds the three element lists.
		/// </summary>
		private void vButtonPanelRetractor_Click(object sender, System.EventArgs e) {
			vSplitContainer1.Panel2Collapsed = !vSplitContainer1.Panel2Collapsed;
		}
		
		/// <summary>
		/// One switch for the controls that need a loaded report; only the constructor, which
		/// passes false, and LoadReport's completion, which passes true, call it.
		/// </summary>
		private void GestionDisabled(Boolean Enabled) {
			try {
				SuspendLayout();
				vBFiltres.Enabled = Enabled;
				vButtonExport.Enabled = Enabled;
				vButtonImpr.Enabled = Enabled;
				vButtonSort.Enabled = Enabled;
				vCheckBoxTGN.Enabled = Enabled;
				avLangageSortie.Enabled = Enabled;
			} finally {
				ResumeLayout();
			}
		}
		
		private void vButtonOut_Click(object sender, EventArgs e) {
			printPreview.ZoomOut();
		}

		private void vButtonZoomIn_Click(object sender, EventArgs e) {
			printPreview.ZoomIn();
		}

		/// <summary>
		/// Print, numeric-pad minus and plus are handled here and consumed; any other key goes to
		/// the base handling.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			switch(keyData) {
				case Keys.Print:
					printPreview.AskPrint();
					return true;
				case Keys.Subtract:
					printPreview.ZoomOut();
					return true;
				case Keys.Add:
					printPreview.ZoomIn();
					return true;
				case Keys.Multiply: {
					// A second Multiply press while an explain query runs is consumed and ignored.
					if(_LoadingExplainWindow) return true;
					_LoadingExplainWindow = true;
					ExplainWindow explainWindow = new ExplainWindow();
					QueryPlanDebugger debug = null;
					Traitment traitment = new Traitment();
					// The query plan of the current report is computed in the background and
					// captured in the local variable for the completion delegate.
					traitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats) {
						debug = _CurrentReport.Explain(new ContexteFrontEnd(Source));
					};
					// Shows the explain window with whatever plan was captured, then clears the
					// guard so the key works again.
					traitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref Boolean ExceptionHandled) {
						explainWindow.Explainations = debug;
						explainWindow.ShowOwned(FindForm());
						_LoadingExplainWindow = false;
					};
					traitment.BeginExecute(FindForm());
					return true;
				}
				default: 
					return base.ProcessCmdKey(ref msg, keyData);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Disposes the designer container, which owns the two filter components, before the
			// base disposal.
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			LienSGBDM.Impressions.VPreviewControl.SaveableOptions saveableOptions1 = new LienSGBDM.Impressions.VPreviewControl.SaveableOptions();
			this.PanelTop = new VegaControl.VPanel();
			this.vComboBoxMonnaie = new VegaControl.VComboBox();
			this.vBFilterComparative = new ExtractionWindow.FiltreBouton();
			this.FilterComparatifComponent = new ExtractionWindow.FrontEndFilterComponent(this.components);
			this.vButtonPanelRetractor = new VegaControl.VButton();
			this.vButtonSort = new VegaControl.VButton();
			this.vBFiltres = new ExtractionWindow.FiltreBouton();
			this.FilterMainComponent = new ExtractionWindow.FrontEndFilterComponent(this.components);
			this.avLangageSortie = new AvTextBox.AvLangage();
			this.vBAnalyses = new VegaControl.VButton();
			this.vCheckBoxTGN = new VegaControl.VCheckBox();
			this.PanelBottom = new VegaControl.VPanel();
			this.vButtonPublish = new VegaControl.VButton();
			this.vButtonImportOnLine = new VegaControl.VButton();
			this.vButtonExportOnline = new VegaControl.VButton();
			this.vButtonExport = new VegaControl.VButton();
			this.vButtonZoomIn = new VegaControl.VButton();
			this.vButtonOut = new VegaControl.VButton();
			this.vButtonOpt = new VegaControl.VButton();
			this.vPanelPage = new VegaControl.VPanel();
			this.vLabelNoPage = new VegaControl.VLabel();
			this.vNumericUpDownNoPage = new VegaControl.VNumericUpDown();
			this.vButtonPageEnd = new VegaControl.VButton();
			this.vButtonPageNext = new VegaControl.VButton();
			this.vButtonPageBack = new VegaControl.VButton();
			this.vButtonPageStart = new VegaControl.VButton();
			this.vButtonClose = new VegaControl.Templates.VButtonTemplate();
			this.vButtonImpr = new VegaControl.VButton();
			this.PanelClient = new VegaControl.VPanel();
			this.vSplitContainer1 = new VegaControl.VSplitContainer();
			this.vTabControl1 = new VegaControl.VTabControl();
			this.tabPageResults = new VegaControl.VTabPage();
			this.PanelPreview = new VegaControl.VPanel();
			this.printPreview = new LienSGBDM.Impressions.VPreviewControl();
			this.tabPageGraphs = new VegaControl.VTabPage();
			this.statistiques = new GraphStat.Statistique();
			this.vSplitContainer2 = new VegaControl.VSplitContainer();
			this.bListViewColumns = new Listes.BListView();
			this.bColumnHeader1 = new Listes.BColumnHeader();
			this.bColumnHeader2 = new Listes.BColumnHeader();
			this.bColumnHeader4 = new Listes.BColumnHeader();
			this.bColumnHeader10 = new Listes.BColumnHeader();
			this.bStyle2 = new Listes.BStyle();
			this.bStyle3 = new Listes.BStyle();
			this.vSplitContainer3 = new VegaControl.VSplitContainer();
			this.bListViewLevels = new Listes.BListView();
			this.bColumnHeader3 = new Listes.BColumnHeader();
			this.bColumnHeader8 = new Listes.BColumnHeader();
			this.bColumnHeader6 = new Listes.BColumnHeader();
			this.bColumnHeader11 = new Listes.BColumnHeader();
			this.bStyle1 = new Listes.BStyle();
			this.bStyle4 = new Listes.BStyle();
			this.bListViewDetails = new Listes.BListView();
			this.bColumnHeader5 = new Listes.BColumnHeader();
			this.bColumnHeader9 = new Listes.BColumnHeader();
			this.bColumnHeader7 = new Listes.BColumnHeader();
			this.bColumnHeader12 = new Listes.BColumnHeader();
			this.bStyle5 = new Listes.BStyle();
			this.bStyle6 = new Listes.BStyle();
			this.vContextMenuAnalyse = new VegaControl.VContextMenu();
			this.vMenuItemChange = new VegaControl.VMenuItem();
			this.vMenuItemSep3 = new VegaControl.VMenuItem();
			this.vMenuItemConfig = new VegaControl.VMenuItem();
			this.vMenuItemSep1 = new VegaControl.VMenuItem();
			this.vMenuItemFilters = new VegaControl.VMenuItem();
			this.vMenuItemLegends = new VegaControl.VMenuItem();
			this.vMenuItemNoEmptyLines = new VegaControl.VMenuItem();
			this.vMenuItemSep2 = new VegaControl.VMenuItem();
			this.vMenuItemRecompute = new VegaControl.VMenuItem();
			this.listDragDropperCol = new Listes.DragDroppers.ListDragDropper();
			this.listDragDropperLevels = new Listes.DragDroppers.ListDragDropper();
			this.listDragDropperDetails = new Listes.DragDroppers.ListDragDropper();
			this.vToolTip = new VegaControl.VTooltip();
			this.PanelTop.SuspendLayout();
			this.PanelBottom.SuspendLayout();
			this.vPanelPage.SuspendLayout();
			this.PanelClient.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
			this.vSplitContainer1.Panel1.SuspendLayout();
			this.vSplitContainer1.Panel2.SuspendLayout();
			this.vSplitContainer1.SuspendLayout();
			this.vTabControl1.SuspendLayout();
			this.tabPageResults.SuspendLayout();
			this.PanelPreview.SuspendLayout();
			this.tabPageGraphs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.vSplitContainer2)).BeginInit();
			this.vSplitContainer2.Panel1.SuspendLayout();
			this.vSplitContainer2.Panel2.SuspendLayout();
			this.vSplitContainer2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.vSplitContainer3)).BeginInit();
			this.vSplitContainer3.Panel1.SuspendLayout();
			this.vSplitContainer3.Panel2.SuspendLayout();
			this.vSplitContainer3.SuspendLayout();
			this.SuspendLayout();
			// 
			// PanelTop
			// 
			this.PanelTop.BackColor = System.Drawing.SystemColors.Control;
			this.PanelTop.Controls.Add(this.vComboBoxMonnaie);
			this.PanelTop.Controls.Add(this.vBFilterComparative);
			this.PanelTop.Controls.Add(this.vButtonPanelRetractor);
			this.PanelTop.Controls.Add(this.vButtonSort);
			this.PanelTop.Controls.Add(this.vBFiltres);
			this.PanelTop.Controls.Add(this.avLangageSortie);
			this.PanelTop.Controls.Add(this.vBAnalyses);
			this.PanelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.PanelTop.Location = new System.Drawing.Point(0, 0);
			this.PanelTop.Name = "PanelTop";
			this.PanelTop.Size = new System.Drawing.Size(1066, 38);
			this.PanelTop.TabIndex = 0;
			this.vToolTip.SetToolTip(this.PanelTop, "");
			// 
			// vComboBoxMonnaie
			// 
			this.vComboBoxMonnaie.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vComboBoxMonnaie.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.vComboBoxMonnaie.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.vComboBoxMonnaie.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.vComboBoxMonnaie.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.vComboBoxMonnaie.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.vComboBoxMonnaie.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.vComboBoxMonnaie.FormattingEnabled = true;
			this.vComboBoxMonnaie.Location = new System.Drawing.Point(750, 11);
			this.vComboBoxMonnaie.Name = "vComboBoxMonnaie";
			this.vComboBoxMonnaie.Size = new System.Drawing.Size(121, 21);
			this.vComboBoxMonnaie.TabIndex = 7;
			this.vToolTip.SetToolTip(this.vComboBoxMonnaie, "Le programme ne considére que les montants de la monnaie sélectionnée");
			this.vComboBoxMonnaie.Visible = false;
			this.vComboBoxMonnaie.SelectedIndexChanged += new System.EventHandler(this.vComboBoxMonnaie_SelectedIndexChanged);
			// 
			// vBFilterComparative
			// 
			this.vBFilterComparative.BackColor = System.Drawing.SystemColors.Control;
			this.vBFilterComparative.ButtonType = ExtractionWindow.FiltreBouton.FilterButtonType.Comparative;
			this.vBFilterComparative.FilterComponent = this.FilterComparatifComponent;
			this.vBFilterComparative.Location = new System.Drawing.Point(194, 4);
			this.vBFilterComparative.Name = "vBFilterComparative";
			this.vBFilterComparative.Size = new System.Drawing.Size(144, 34);
			this.vBFilterComparative.TabIndex = 6;
			this.vToolTip.SetToolTip(this.vBFilterComparative, "");
			this.vBFilterComparative.BeforeDisplayMenu += new System.EventHandler(this.vBFilterComparative_BeforeDisplayMenu);
			this.vBFilterComparative.SelectedFilter += new System.EventHandler(this.vBFilterComparative_SelectedFilter);
			// 
			// FilterComparatifComponent
			// 
			this.FilterComparatifComponent.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.UndefinedIncludePurged;
			this.FilterComparatifComponent.Name_OwnedFilter = "";
			this.FilterComparatifComponent.No_OwnedFilter = "";
			this.FilterComparatifComponent.XMLFilter = "";
			// 
			// vButtonPanelRetractor
			// 
			this.vButtonPanelRetractor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonPanelRetractor.IconSize = 32;
			this.vButtonPanelRetractor.ImageFromIconPack = "Attachment16";
			this.vButtonPanelRetractor.Location = new System.Drawing.Point(1022, 11);
			this.vButtonPanelRetractor.MultiLineLabel = true;
			this.vButtonPanelRetractor.Name = "vButtonPanelRetractor";
			this.vButtonPanelRetractor.Size = new System.Drawing.Size(32, 21);
			this.vButtonPanelRetractor.TabIndex = 5;
			this.vToolTip.SetToolTip(this.vButtonPanelRetractor, "Cliquez ici pour faire apparaître ou disparaitre le menu latéral droit");
			this.vButtonPanelRetractor.UseVisualStyleBackColor = true;
			this.vButtonPanelRetractor.Click += new System.EventHandler(this.vButtonPanelRetractor_Click);
			// 
			// vButtonSort
			// 
			this.vButtonSort.IconSize = 32;
			this.vButtonSort.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonSort.ImageFromIconPack = "FlecheDown";
			this.vButtonSort.Location = new System.Drawing.Point(343, 9);
			this.vButtonSort.MultiLineLabel = true;
			this.vButtonSort.Name = "vButtonSort";
			this.vButtonSort.Size = new System.Drawing.Size(68, 23);
			this.vButtonSort.TabIndex = 2;
			this.vButtonSort.Text = "Tri";
			this.vToolTip.SetToolTip(this.vButtonSort, "");
			this.vButtonSort.UseVisualStyleBackColor = true;
			this.vButtonSort.Click += new System.EventHandler(this.vButtonSort_Click);
			// 
			// vBFiltres
			// 
			this.vBFiltres.BackColor = System.Drawing.SystemColors.Control;
			this.vBFiltres.ButtonType = ExtractionWindow.FiltreBouton.FilterButtonType.Main;
			this.vBFiltres.FilterComponent = this.FilterMainComponent;
			this.vBFiltres.Location = new System.Drawing.Point(102, 4);
			this.vBFiltres.Name = "vBFiltres";
			this.vBFiltres.Size = new System.Drawing.Size(92, 34);
			this.vBFiltres.TabIndex = 1;
			this.vToolTip.SetToolTip(this.vBFiltres, "");
			this.vBFiltres.SelectedFilter += new System.EventHandler(this.vBFiltres_SelectedFilter);
			// 
			// FilterMainComponent
			// 
			this.FilterMainComponent.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.UndefinedIncludePurged;
			this.FilterMainComponent.Name_OwnedFilter = "";
			this.FilterMainComponent.No_OwnedFilter = "";
			this.FilterMainComponent.XMLFilter = "";
			// 
			// avLangageSortie
			// 
			this.avLangageSortie.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.avLangageSortie.BackColor = System.Drawing.SystemColors.Control;
			this.avLangageSortie.Location = new System.Drawing.Point(877, 11);
			this.avLangageSortie.MaximumSize = new System.Drawing.Size(4000, 21);
			this.avLangageSortie.MinimumSize = new System.Drawing.Size(100, 21);
			this.avLangageSortie.Name = "avLangageSortie";
			this.avLangageSortie.Size = new System.Drawing.Size(139, 21);
			this.avLangageSortie.TabIndex = 4;
			this.vToolTip.SetToolTip(this.avLangageSortie, "");
			this.avLangageSortie.TypeList = AvTextBox.AvLangage.AvLangageType.SelectionneCulture;
			this.avLangageSortie.SelectedCultureChanged += new AvTextBox.AvLangage.SelectedCultureChangedEventHandler(this.avLangageSortie_OnSelectedCultureChanged);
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
			this.vToolTip.SetToolTip(this.vBAnalyses, "");
			this.vBAnalyses.UseVisualStyleBackColor = true;
			this.vBAnalyses.Click += new System.EventHandler(this.vBAnalyses_Click);
			// 
			// vCheckBoxTGN
			// 
			this.vCheckBoxTGN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vCheckBoxTGN.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckBoxTGN.ImageFromIconPack = null;
			this.vCheckBoxTGN.Location = new System.Drawing.Point(720, 11);
			this.vCheckBoxTGN.Name = "vCheckBoxTGN";
			this.vCheckBoxTGN.Size = new System.Drawing.Size(93, 17);
			this.vCheckBoxTGN.TabIndex = 3;
			this.vCheckBoxTGN.Text = "Pré&générer";
			this.vToolTip.SetToolTip(this.vCheckBoxTGN, "Générer toutes les pages de l\'édition pour une meilleure consultation");
			this.vCheckBoxTGN.UseVisualStyleBackColor = true;
			this.vCheckBoxTGN.CheckedChanged += new System.EventHandler(this.vCheckBoxTGN_CheckedChanged);
			// 
			// PanelBottom
			// 
			this.PanelBottom.BackColor = System.Drawing.SystemColors.Control;
			this.PanelBottom.Controls.Add(this.vButtonPublish);
			this.PanelBottom.Controls.Add(this.vButtonImportOnLine);
			this.PanelBottom.Controls.Add(this.vButtonExportOnline);
			this.PanelBottom.Controls.Add(this.vButtonExport);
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
			this.PanelBottom.Location = new System.Drawing.Point(0, 414);
			this.PanelBottom.Name = "PanelBottom";
			this.PanelBottom.Size = new System.Drawing.Size(1066, 41);
			this.PanelBottom.TabIndex = 1;
			this.vToolTip.SetToolTip(this.PanelBottom, "");
			// 
			// vButtonPublish
			// 
			this.vButtonPublish.Enabled = false;
			this.vButtonPublish.IconSize = 32;
			this.vButtonPublish.ImageFromIconPack = null;
			this.vButtonPublish.Location = new System.Drawing.Point(630, 7);
			this.vButtonPublish.MultiLineLabel = true;
			this.vButtonPublish.Name = "vButtonPublish";
			this.vButtonPublish.Size = new System.Drawing.Size(54, 23);
			this.vButtonPublish.TabIndex = 1;
			this.vButtonPublish.Text = "Publier";
			this.vToolTip.SetToolTip(this.vButtonPublish, "");
			this.vButtonPublish.UseVisualStyleBackColor = true;
			this.vButtonPublish.Visible = false;
			this.vButtonPublish.Click += new System.EventHandler(this.vButtonPublish_Click);
			// 
			// vButtonImportOnLine
			// 
			this.vButtonImportOnLine.IconSize = 32;
			this.vButtonImportOnLine.ImageFromIconPack = null;
			this.vButtonImportOnLine.Location = new System.Drawing.Point(531, 7);
			this.vButtonImportOnLine.MultiLineLabel = true;
			this.vButtonImportOnLine.Name = "vButtonImportOnLine";
			this.vButtonImportOnLine.Size = new System.Drawing.Size(93, 23);
			this.vButtonImportOnLine.TabIndex = 17;
			this.vButtonImportOnLine.Text = "Importer en ligne";
			this.vToolTip.SetToolTip(this.vButtonImportOnLine, "");
			this.vButtonImportOnLine.UseVisualStyleBackColor = true;
			this.vButtonImportOnLine.Visible = false;
			this.vButtonImportOnLine.Click += new System.EventHandler(this.vButtonImportOnLine_Click);
			// 
			// vButtonExportOnline
			// 
			this.vButtonExportOnline.IconSize = 32;
			this.vButtonExportOnline.ImageFromIconPack = null;
			this.vButtonExportOnline.Location = new System.Drawing.Point(436, 7);
			this.vButtonExportOnline.MultiLineLabel = true;
			this.vButtonExportOnline.Name = "vButtonExportOnline";
			this.vButtonExportOnline.Size = new System.Drawing.Size(89, 23);
			this.vButtonExportOnline.TabIndex = 16;
			this.vButtonExportOnline.Text = "Export en ligne";
			this.vToolTip.SetToolTip(this.vButtonExportOnline, "");
			this.vButtonExportOnline.UseVisualStyleBackColor = true;
			this.vButtonExportOnline.Visible = false;
			this.vButtonExportOnline.Click += new System.EventHandler(this.vButtonExportOnline_Click);
			// 
			// vButtonExport
			// 
			this.vButtonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonExport.IconSize = 32;
			this.vButtonExport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonExport.ImageFromIconPack = "pdf";
			this.vButtonExport.Location = new System.Drawing.Point(811, 7);
			this.vButtonExport.MultiLineLabel = true;
			this.vButtonExport.Name = "vButtonExport";
			this.vButtonExport.Size = new System.Drawing.Size(83, 23);
			this.vButtonExport.TabIndex = 6;
			this.vButtonExport.Text = "&Exporter...";
			this.vToolTip.SetToolTip(this.vButtonExport, "");
			this.vButtonExport.UseVisualStyleBackColor = true;
			this.vButtonExport.Click += new System.EventHandler(this.vButtonExport_Click);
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
			this.vToolTip.SetToolTip(this.vButtonZoomIn, "Zoomer");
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
			this.vToolTip.SetToolTip(this.vButtonOut, "Dézoomer");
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
			this.vToolTip.SetToolTip(this.vButtonOpt, "");
			this.vButtonOpt.UseVisualStyleBackColor = true;
			this.vButtonOpt.Click += new System.EventHandler(this.vButtonOpt_Click);
			// 
			// vPanelPage
			// 
			this.vPanelPage.BackColor = System.Drawing.SystemColors.Control;
			this.vPanelPage.Controls.Add(this.vLabelNoPage);
			this.vPanelPage.ExStyle = VegaControl.PanelExStyle.InOutFillAndText;
			this.vPanelPage.Location = new System.Drawing.Point(304, 7);
			this.vPanelPage.Name = "vPanelPage";
			this.vPanelPage.Size = new System.Drawing.Size(50, 22);
			this.vPanelPage.TabIndex = 12;
			this.vToolTip.SetToolTip(this.vPanelPage, "");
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
			this.vToolTip.SetToolTip(this.vLabelNoPage, "");
			// 
			// vNumericUpDownNoPage
			// 
			this.vNumericUpDownNoPage.BackColor = System.Drawing.SystemColors.Window;
			this.vNumericUpDownNoPage.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vNumericUpDownNoPage.Location = new System.Drawing.Point(236, 7);
			this.vNumericUpDownNoPage.Maximum = new System.Decimal(new Int32[] {
																					10000,
																					0,
																					0,
																					0});
			this.vNumericUpDownNoPage.Minimum = new System.Decimal(new Int32[] {
																				   1,
																				   0,
																				   0,
																				   0});
			this.vNumericUpDownNoPage.Name = "vNumericUpDownNoPage";
			this.vNumericUpDownNoPage.Size = new System.Drawing.Size(62, 23);
			this.vNumericUpDownNoPage.TabIndex = 2;
			this.vNumericUpDownNoPage.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.vToolTip.SetToolTip(this.vNumericUpDownNoPage, "");
			this.vNumericUpDownNoPage.Value = new System.Decimal(new Int32[] {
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
			this.vToolTip.SetToolTip(this.vButtonPageEnd, "");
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
			this.vToolTip.SetToolTip(this.vButtonPageNext, "");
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
			this.vToolTip.SetToolTip(this.vButtonPageBack, "");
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
			this.vToolTip.SetToolTip(this.vButtonPageStart, "");
			this.vButtonPageStart.UseVisualStyleBackColor = true;
			this.vButtonPageStart.Click += new System.EventHandler(this.vButtonPageStart_Click);
			// 
			// vButtonClose
			// 
			this.vButtonClose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.AnnulerBottomRight;
			this.vButtonClose.Location = new System.Drawing.Point(979, 6);
			this.vButtonClose.Name = "vButtonClose";
			this.vButtonClose.TabIndex = 8;
			this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
			this.vButtonClose.UseVisualStyleBackColor = true;
			this.vButtonClose.Click += new System.EventHandler(this.vButtonTemplate1_Click);
			// 
			// vButtonImpr
			// 
			this.vButtonImpr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonImpr.IconSize = 32;
			this.vButtonImpr.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonImpr.ImageFromIconPack = "imprimer";
			this.vButtonImpr.Location = new System.Drawing.Point(900, 6);
			this.vButtonImpr.MultiLineLabel = true;
			this.vButtonImpr.Name = "vButtonImpr";
			this.vButtonImpr.Size = new System.Drawing.Size(73, 23);
			this.vButtonImpr.TabIndex = 7;
			this.vButtonImpr.Text = "&Imprimer";
			this.vToolTip.SetToolTip(this.vButtonImpr, "");
			this.vButtonImpr.UseVisualStyleBackColor = true;
			this.vButtonImpr.Click += new System.EventHandler(this.vButtonImpr_Click);
			// 
			// PanelClient
			// 
			this.PanelClient.BackColor = System.Drawing.SystemColors.Control;
			this.PanelClient.Controls.Add(this.vSplitContainer1);
			this.PanelClient.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PanelClient.Location = new System.Drawing.Point(0, 38);
			this.PanelClient.Name = "PanelClient";
			this.PanelClient.Size = new System.Drawing.Size(1066, 376);
			this.PanelClient.TabIndex = 1;
			this.vToolTip.SetToolTip(this.PanelClient, "");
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
			this.vSplitContainer1.Panel1.Controls.Add(this.vTabControl1);
			this.vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
			// 
			// vSplitContainer1.Panel2
			// 
			this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel2.Controls.Add(this.vSplitContainer2);
			this.vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
			this.vSplitContainer1.Size = new System.Drawing.Size(1042, 370);
			this.vSplitContainer1.SplitterDistance = 775;
			this.vSplitContainer1.TabIndex = 0;
			this.vSplitContainer1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSplitContainer1, "");
			// 
			// vTabControl1
			// 
			this.vTabControl1.Controls.Add(this.tabPageResults);
			this.vTabControl1.Controls.Add(this.tabPageGraphs);
			this.vTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTabControl1.Location = new System.Drawing.Point(0, 0);
			this.vTabControl1.Name = "vTabControl1";
			this.vTabControl1.SelectedIndex = 0;
			this.vTabControl1.Size = new System.Drawing.Size(775, 370);
			this.vTabControl1.TabIndex = 1;
			this.vToolTip.SetToolTip(this.vTabControl1, "");
			// 
			// tabPageResults
			// 
			this.tabPageResults.Controls.Add(this.PanelPreview);
			this.tabPageResults.Location = new System.Drawing.Point(4, 22);
			this.tabPageResults.Name = "tabPageResults";
			this.tabPageResults.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageResults.Size = new System.Drawing.Size(767, 344);
			this.tabPageResults.TabIndex = 0;
			this.tabPageResults.Text = "Pages de résultats";
			this.vToolTip.SetToolTip(this.tabPageResults, "");
			this.tabPageResults.UseVisualStyleBackColor = true;
			// 
			// PanelPreview
			// 
			this.PanelPreview.BackColor = System.Drawing.SystemColors.Control;
			this.PanelPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.PanelPreview.Controls.Add(this.printPreview);
			this.PanelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PanelPreview.Location = new System.Drawing.Point(3, 3);
			this.PanelPreview.Name = "PanelPreview";
			this.PanelPreview.Size = new System.Drawing.Size(761, 338);
			this.PanelPreview.TabIndex = 0;
			this.vToolTip.SetToolTip(this.PanelPreview, "");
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
			this.printPreview.Size = new System.Drawing.Size(757, 334);
			this.printPreview.TabIndex = 0;
			this.vToolTip.SetToolTip(this.printPreview, "");
			this.printPreview.ChangePrintSettingsProperties += new System.EventHandler(this.printPreview_ChangePrinterProperties);
			this.printPreview.ChangeCurrentPage += new System.EventHandler(this.printPreview_ChangeCurrentPage);
			this.printPreview.AfterRefresh += new System.EventHandler(this.printPreview_AfterRefresh);
			// 
			// tabPageGraphs
			// 
			this.tabPageGraphs.Controls.Add(this.statistiques);
			this.tabPageGraphs.Location = new System.Drawing.Point(4, 22);
			this.tabPageGraphs.Name = "tabPageGraphs";
			this.tabPageGraphs.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageGraphs.Size = new System.Drawing.Size(767, 344);
			this.tabPageGraphs.TabIndex = 1;
			this.tabPageGraphs.Text = "Graphique";
			this.vToolTip.SetToolTip(this.tabPageGraphs, "");
			this.tabPageGraphs.UseVisualStyleBackColor = true;
			// 
			// statistiques
			// 
			this.statistiques.Animate = false;
			this.statistiques.BackColor = System.Drawing.SystemColors.Control;
			this.statistiques.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statistiques.Location = new System.Drawing.Point(3, 3);
			this.statistiques.Name = "statistiques";
			this.statistiques.Size = new System.Drawing.Size(761, 338);
			this.statistiques.TabIndex = 1;
			this.vToolTip.SetToolTip(this.statistiques, "");
			// 
			// vSplitContainer2
			// 
			this.vSplitContainer2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainer2.Location = new System.Drawing.Point(0, 0);
			this.vSplitContainer2.Name = "vSplitContainer2";
			this.vSplitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// vSplitContainer2.Panel1
			// 
			this.vSplitContainer2.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer2.Panel1.Controls.Add(this.bListViewColumns);
			this.vToolTip.SetToolTip(this.vSplitContainer2.Panel1, "");
			// 
			// vSplitContainer2.Panel2
			// 
			this.vSplitContainer2.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer2.Panel2.Controls.Add(this.vSplitContainer3);
			this.vToolTip.SetToolTip(this.vSplitContainer2.Panel2, "");
			this.vSplitContainer2.Size = new System.Drawing.Size(263, 370);
			this.vSplitContainer2.SplitterDistance = 197;
			this.vSplitContainer2.TabIndex = 0;
			this.vSplitContainer2.TabStop = false;
			this.vToolTip.SetToolTip(this.vSplitContainer2, "");
			// 
			// bListViewColumns
			// 
			this.bListViewColumns.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.bListViewColumns.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bListViewColumns.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bListViewColumns.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bListViewColumns.ColorGrille = System.Drawing.Color.LightGray;
			this.bListViewColumns.ColorPreSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(233)), ((System.Byte)(242)), ((System.Byte)(250)));
			this.bListViewColumns.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bListViewColumns.ColorSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(189)), ((System.Byte)(219)), ((System.Byte)(248)));
			this.bListViewColumns.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bListViewColumns.Columns.AddRange(new Listes.BColumnHeader[] {
			this.bColumnHeader1,
			this.bColumnHeader2,
			this.bColumnHeader4,
			this.bColumnHeader10});
			this.bListViewColumns.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bListViewColumns.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bListViewColumns.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bListViewColumns.Location = new System.Drawing.Point(0, 0);
			this.bListViewColumns.Metro = false;
			this.bListViewColumns.Name = "bListViewColumns";
			this.bListViewColumns.Size = new System.Drawing.Size(263, 197);
			this.bListViewColumns.StyleCase.AddRange(new Listes.BStyle[] {
			this.bStyle2,
			this.bStyle3});
			this.bListViewColumns.TabIndex = 0;
			this.bListViewColumns.TailleHeader = 20;
			this.bListViewColumns.Tailleligne = 18;
			this.bListViewColumns.TailleSupHeader = 20;
			this.bListViewColumns.Text = "bListView1";
			this.vToolTip.SetToolTip(this.bListViewColumns, "");
			this.bListViewColumns.TreeColumn = null;
			this.bListViewColumns.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.bListViewColumns_EvCheckBoxChange);
			this.bListViewColumns.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.bList_SelectedIndexChanged);
			this.bListViewColumns.DoubleClick += new System.EventHandler(this.bList_DoubleClick);
			// 
			// bColumnHeader1
			// 
			this.bColumnHeader1.CheckBox = true;
			this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader1.FormatChamp = DalvaFen.ColumnCasing.FirstLetter;
			this.bColumnHeader1.IconPackImg = null;
			this.bColumnHeader1.ListView = this.bListViewColumns;
			this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader1.Text = "Colonne";
			this.bColumnHeader1.Width = 80;
			// 
			// bColumnHeader2
			// 
			this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader2.IconPackImg = null;
			this.bColumnHeader2.ListView = this.bListViewColumns;
			this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader2.Text = "Donnée";
			this.bColumnHeader2.Width = 70;
			// 
			// bColumnHeader4
			// 
			this.bColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader4.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader4.IconPackImg = null;
			this.bColumnHeader4.ListView = this.bListViewColumns;
			this.bColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader4.Text = "Description";
			this.bColumnHeader4.Width = 90;
			// 
			// bColumnHeader10
			// 
			this.bColumnHeader10.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader10.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader10.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader10.IconPackImg = null;
			this.bColumnHeader10.ListView = this.bListViewColumns;
			this.bColumnHeader10.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader10.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader10.Text = "Classe";
			this.bColumnHeader10.Width = 90;
			// 
			// bStyle2
			// 
			this.bStyle2.BackColor = System.Drawing.Color.White;
			this.bStyle2.CadreColor = System.Drawing.Color.Black;
			this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStyle2.IconPackImg = null;
			this.bStyle2.IconSize = 32;
			this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// bStyle3
			// 
			this.bStyle3.BackColor = System.Drawing.Color.White;
			this.bStyle3.CadreColor = System.Drawing.Color.Black;
			this.bStyle3.EcritureStyleDefaut = false;
			this.bStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bStyle3.ForeColor = System.Drawing.SystemColors.GrayText;
			this.bStyle3.IconPackImg = null;
			this.bStyle3.IconSize = 32;
			this.bStyle3.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle3.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bStyle3.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// vSplitContainer3
			// 
			this.vSplitContainer3.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainer3.Location = new System.Drawing.Point(0, 0);
			this.vSplitContainer3.Name = "vSplitContainer3";
			this.vSplitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// vSplitContainer3.Panel1
			// 
			this.vSplitContainer3.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer3.Panel1.Controls.Add(this.bListViewLevels);
			this.vToolTip.SetToolTip(this.vSplitContainer3.Panel1, "");
			// 
			// vSplitContainer3.Panel2
			// 
			this.vSplitContainer3.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer3.Panel2.Controls.Add(this.bListViewDetails);
			this.vToolTip.SetToolTip(this.vSplitContainer3.Panel2, "");
			this.vSplitContainer3.Size = new System.Drawing.Size(263, 169);
			this.vSplitContainer3.SplitterDistance = 99;
			this.vSplitContainer3.TabIndex = 0;
			this.vSplitContainer3.TabStop = false;
			this.vToolTip.SetToolTip(this.vSplitContainer3, "");
			// 
			// bListViewLevels
			// 
			this.bListViewLevels.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.bListViewLevels.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bListViewLevels.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bListViewLevels.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bListViewLevels.ColorGrille = System.Drawing.Color.LightGray;
			this.bListViewLevels.ColorPreSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(233)), ((System.Byte)(242)), ((System.Byte)(250)));
			this.bListViewLevels.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bListViewLevels.ColorSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(189)), ((System.Byte)(219)), ((System.Byte)(248)));
			this.bListViewLevels.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bListViewLevels.Columns.AddRange(new Listes.BColumnHeader[] {
			this.bColumnHeader3,
			this.bColumnHeader8,
			this.bColumnHeader6,
			this.bColumnHeader11});
			this.bListViewLevels.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bListViewLevels.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bListViewLevels.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bListViewLevels.Location = new System.Drawing.Point(0, 0);
			this.bListViewLevels.Metro = false;
			this.bListViewLevels.Name = "bListViewLevels";
			this.bListViewLevels.Size = new System.Drawing.Size(263, 99);
			this.bListViewLevels.StyleCase.AddRange(new Listes.BStyle[] {
			this.bStyle1,
			this.bStyle4});
			this.bListViewLevels.TabIndex = 0;
			this.bListViewLevels.TailleHeader = 20;
			this.bListViewLevels.Tailleligne = 18;
			this.bListViewLevels.TailleSupHeader = 20;
			this.bListViewLevels.Text = "bListView2";
			this.vToolTip.SetToolTip(this.bListViewLevels, "");
			this.bListViewLevels.TreeColumn = null;
			this.bListViewLevels.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.bListViewLevels_EvCheckBoxChange);
			this.bListViewLevels.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.bList_SelectedIndexChanged);
			this.bListViewLevels.DoubleClick += new System.EventHandler(this.bList_DoubleClick);
			// 
			// bColumnHeader3
			// 
			this.bColumnHeader3.CheckBox = true;
			this.bColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader3.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader3.IconPackImg = null;
			this.bColumnHeader3.ListView = this.bListViewLevels;
			this.bColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader3.Text = "Niveau de totalisation";
			this.bColumnHeader3.Width = 140;
			// 
			// bColumnHeader8
			// 
			this.bColumnHeader8.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader8.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader8.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader8.IconPackImg = null;
			this.bColumnHeader8.ListView = this.bListViewLevels;
			this.bColumnHeader8.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader8.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader8.Text = "Donnée";
			this.bColumnHeader8.Width = 90;
			// 
			// bColumnHeader6
			// 
			this.bColumnHeader6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader6.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader6.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader6.IconPackImg = null;
			this.bColumnHeader6.ListView = this.bListViewLevels;
			this.bColumnHeader6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader6.Text = "Description";
			this.bColumnHeader6.Width = 90;
			// 
			// bColumnHeader11
			// 
			this.bColumnHeader11.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader11.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader11.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader11.IconPackImg = null;
			this.bColumnHeader11.ListView = this.bListViewLevels;
			this.bColumnHeader11.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader11.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader11.Text = "Classe";
			this.bColumnHeader11.Width = 90;
			// 
			// bStyle1
			// 
			this.bStyle1.BackColor = System.Drawing.Color.White;
			this.bStyle1.CadreColor = System.Drawing.Color.Black;
			this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStyle1.IconPackImg = null;
			this.bStyle1.IconSize = 32;
			this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// bStyle4
			// 
			this.bStyle4.BackColor = System.Drawing.Color.White;
			this.bStyle4.CadreColor = System.Drawing.Color.Black;
			this.bStyle4.EcritureStyleDefaut = false;
			this.bStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bStyle4.ForeColor = System.Drawing.SystemColors.GrayText;
			this.bStyle4.IconPackImg = null;
			this.bStyle4.IconSize = 32;
			this.bStyle4.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle4.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bStyle4.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// bListViewDetails
			// 
			this.bListViewDetails.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.bListViewDetails.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bListViewDetails.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bListViewDetails.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bListViewDetails.ColorGrille = System.Drawing.Color.LightGray;
			this.bListViewDetails.ColorPreSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(233)), ((System.Byte)(242)), ((System.Byte)(250)));
			this.bListViewDetails.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bListViewDetails.ColorSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(189)), ((System.Byte)(219)), ((System.Byte)(248)));
			this.bListViewDetails.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bListViewDetails.Columns.AddRange(new Listes.BColumnHeader[] {
			this.bColumnHeader5,
			this.bColumnHeader9,
			this.bColumnHeader7,
			this.bColumnHeader12});
			this.bListViewDetails.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bListViewDetails.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bListViewDetails.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bListViewDetails.Location = new System.Drawing.Point(0, 0);
			this.bListViewDetails.Metro = false;
			this.bListViewDetails.Name = "bListViewDetails";
			this.bListViewDetails.Size = new System.Drawing.Size(263, 66);
			this.bListViewDetails.StyleCase.AddRange(new Listes.BStyle[] {
			this.bStyle5,
			this.bStyle6});
			this.bListViewDetails.TabIndex = 0;
			this.bListViewDetails.TailleHeader = 20;
			this.bListViewDetails.Tailleligne = 18;
			this.bListViewDetails.TailleSupHeader = 20;
			this.bListViewDetails.Text = "bListView3";
			this.vToolTip.SetToolTip(this.bListViewDetails, "");
			this.bListViewDetails.TreeColumn = null;
			this.bListViewDetails.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.bListViewDetails_EvCheckBoxChange);
			this.bListViewDetails.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.bList_SelectedIndexChanged);
			this.bListViewDetails.DoubleClick += new System.EventHandler(this.bList_DoubleClick);
			// 
			// bColumnHeader5
			// 
			this.bColumnHeader5.CheckBox = true;
			this.bColumnHeader5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader5.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader5.IconPackImg = null;
			this.bColumnHeader5.ListView = this.bListViewDetails;
			this.bColumnHeader5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader5.Text = "Détails par totalisation";
			this.bColumnHeader5.Width = 140;
			// 
			// bColumnHeader9
			// 
			this.bColumnHeader9.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader9.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader9.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader9.IconPackImg = null;
			this.bColumnHeader9.ListView = this.bListViewDetails;
			this.bColumnHeader9.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader9.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader9.Text = "Donnée";
			this.bColumnHeader9.Width = 90;
			// 
			// bColumnHeader7
			// 
			this.bColumnHeader7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader7.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader7.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader7.IconPackImg = null;
			this.bColumnHeader7.ListView = this.bListViewDetails;
			this.bColumnHeader7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader7.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader7.Text = "Description";
			this.bColumnHeader7.Width = 90;
			// 
			// bColumnHeader12
			// 
			this.bColumnHeader12.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader12.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader12.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader12.IconPackImg = null;
			this.bColumnHeader12.ListView = this.bListViewDetails;
			this.bColumnHeader12.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader12.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader12.Text = "Classe";
			this.bColumnHeader12.Width = 90;
			// 
			// bStyle5
			// 
			this.bStyle5.BackColor = System.Drawing.Color.White;
			this.bStyle5.CadreColor = System.Drawing.Color.Black;
			this.bStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStyle5.IconPackImg = null;
			this.bStyle5.IconSize = 32;
			this.bStyle5.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle5.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bStyle5.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// bStyle6
			// 
			this.bStyle6.BackColor = System.Drawing.Color.White;
			this.bStyle6.CadreColor = System.Drawing.Color.Black;
			this.bStyle6.EcritureStyleDefaut = false;
			this.bStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bStyle6.ForeColor = System.Drawing.SystemColors.GrayText;
			this.bStyle6.IconPackImg = null;
			this.bStyle6.IconSize = 32;
			this.bStyle6.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle6.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bStyle6.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// vContextMenuAnalyse
			// 
			this.vContextMenuAnalyse.ColorBar = System.Drawing.SystemColors.Highlight;
			this.vContextMenuAnalyse.IconMenu = null;
			this.vContextMenuAnalyse.MenuItems.AddRange(new VegaControl.VMenuItem[] {
			this.vMenuItemChange,
			this.vMenuItemSep3,
			this.vMenuItemConfig,
			this.vMenuItemSep1,
			this.vMenuItemFilters,
			this.vMenuItemLegends,
			this.vMenuItemNoEmptyLines,
			this.vMenuItemSep2,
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
			// vMenuItemConfig
			// 
			this.vMenuItemConfig.Image = null;
			this.vMenuItemConfig.ImageFromIconPack = null;
			this.vMenuItemConfig.Index = 2;
			this.vMenuItemConfig.OwnerDraw = true;
			this.vMenuItemConfig.Text = "Configurer...";
			this.vMenuItemConfig.Click += new System.EventHandler(this.vMenuItemConfig_Click);
			// 
			// vMenuItemSep1
			// 
			this.vMenuItemSep1.Image = null;
			this.vMenuItemSep1.ImageFromIconPack = null;
			this.vMenuItemSep1.Index = 3;
			this.vMenuItemSep1.OwnerDraw = true;
			this.vMenuItemSep1.Text = "-";
			// 
			// vMenuItemFilters
			// 
			this.vMenuItemFilters.ActiveChecked = true;
			this.vMenuItemFilters.Checked = true;
			this.vMenuItemFilters.Image = null;
			this.vMenuItemFilters.ImageFromIconPack = null;
			this.vMenuItemFilters.Index = 4;
			this.vMenuItemFilters.OwnerDraw = true;
			this.vMenuItemFilters.Text = "Editer les filtres";
			this.vMenuItemFilters.Click += new System.EventHandler(this.vMenuItemFilters_Click);
			// 
			// vMenuItemLegends
			// 
			this.vMenuItemLegends.ActiveChecked = true;
			this.vMenuItemLegends.Checked = true;
			this.vMenuItemLegends.Image = null;
			this.vMenuItemLegends.ImageFromIconPack = null;
			this.vMenuItemLegends.Index = 5;
			this.vMenuItemLegends.OwnerDraw = true;
			this.vMenuItemLegends.Text = "Editer les légendes";
			this.vMenuItemLegends.Click += new System.EventHandler(this.vMenuItemLegends_Click);
			// 
			// vMenuItemNoEmptyLines
			// 
			this.vMenuItemNoEmptyLines.ActiveChecked = true;
			this.vMenuItemNoEmptyLines.Image = null;
			this.vMenuItemNoEmptyLines.ImageFromIconPack = null;
			this.vMenuItemNoEmptyLines.Index = 6;
			this.vMenuItemNoEmptyLines.OwnerDraw = true;
			this.vMenuItemNoEmptyLines.Text = "Oter les lignes vides";
			this.vMenuItemNoEmptyLines.Click += new System.EventHandler(this.vMenuItemNoEmptyLines_Click);
			// 
			// vMenuItemSep2
			// 
			this.vMenuItemSep2.Image = null;
			this.vMenuItemSep2.ImageFromIconPack = null;
			this.vMenuItemSep2.Index = 7;
			this.vMenuItemSep2.OwnerDraw = true;
			this.vMenuItemSep2.Text = "-";
			// 
			// vMenuItemRecompute
			// 
			this.vMenuItemRecompute.Image = null;
			this.vMenuItemRecompute.ImageFromIconPack = null;
			this.vMenuItemRecompute.Index = 8;
			this.vMenuItemRecompute.OwnerDraw = true;
			this.vMenuItemRecompute.Text = "Recalculer l\'édition";
			this.vMenuItemRecompute.Click += new System.EventHandler(this.vMenuItemRecompute_Click);
			// 
			// listDragDropperCol
			// 
			this.listDragDropperCol.ParentListView = this.bListViewColumns;
			this.listDragDropperCol.Restriction = Listes.DragDroppers.ListDragDropper.RestrictMode.RestrintInSameParent;
			this.listDragDropperCol.DragDropCompletedSuccessfully += new System.Windows.Forms.DragEventHandler(this.listDragDropperCol_DragDropCompletedSuccessfully);
			// 
			// listDragDropperLevels
			// 
			this.listDragDropperLevels.ParentListView = this.bListViewLevels;
			this.listDragDropperLevels.Restriction = Listes.DragDroppers.ListDragDropper.RestrictMode.RestrintInSameParent;
			this.listDragDropperLevels.DragDropCompletedSuccessfully += new System.Windows.Forms.DragEventHandler(this.listDragDropperLevels_DragDropCompletedSuccessfully);
			// 
			// listDragDropperDetails
			// 
			this.listDragDropperDetails.ParentListView = this.bListViewDetails;
			this.listDragDropperDetails.Restriction = Listes.DragDroppers.ListDragDropper.RestrictMode.RestrintInSameParent;
			this.listDragDropperDetails.DragDropCompletedSuccessfully += new System.Windows.Forms.DragEventHandler(this.listDragDropperDetails_DragDropCompletedSuccessfully);
			// 
			// vToolTip
			// 
			this.vToolTip.AutoPopDelay = 5000;
			this.vToolTip.ToolTipTitle = "";
			// 
			// ReportManagerReportBuilderControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.PanelClient);
			this.Controls.Add(this.PanelBottom);
			this.Controls.Add(this.PanelTop);
			this.MinimumSize = new System.Drawing.Size(790, 455);
			this.Name = "ReportManagerReportBuilderControl";
			this.Size = new System.Drawing.Size(1066, 455);
			this.vToolTip.SetToolTip(this, "");
			this.PanelTop.ResumeLayout(false);
			this.PanelBottom.ResumeLayout(false);
			this.vPanelPage.ResumeLayout(false);
			this.PanelClient.ResumeLayout(false);
			this.vSplitContainer1.Panel1.ResumeLayout(false);
			this.vSplitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
			this.vSplitContainer1.ResumeLayout(false);
			this.vTabControl1.ResumeLayout(false);
			this.tabPageResults.ResumeLayout(false);
			this.PanelPreview.ResumeLayout(false);
			this.tabPageGraphs.ResumeLayout(false);
			this.vSplitContainer2.Panel1.ResumeLayout(false);
			this.vSplitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.vSplitContainer2)).EndInit();
			this.vSplitContainer2.ResumeLayout(false);
			this.vSplitContainer3.Panel1.ResumeLayout(false);
			this.vSplitContainer3.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.vSplitContainer3)).EndInit();
			this.vSplitContainer3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region GetColumnElement + GetLevelElement + GetDetailElement
		/// <summary>
		/// The element is stored in the last cell of each row by BindElementsLists; the cast
		/// assumes the row came from the matching list.
		/// </summary>
		private EMEditionColumn GetColumnElement(BListViewItem Item) {
			return (EMEditionColumn)Item.data[Item.data.Length - 1].donnee;
		}
		private EMEditionLevel GetLevelElement(BListViewItem Item) {
			return (EMEditionLevel)Item.data[Item.data.Length - 1].donnee;
		}
		private EMEditionDetail GetDetailElement(BListViewItem Item) {
			return (EMEditionDetail)Item.data[Item.data.Length - 1].donnee;
		}
		#endregion

		/// <summary>
		/// Printing goes through the preview, which prompts the user.
		/// </summary>
		private void vButtonImpr_Click(object sender, EventArgs e) {
			printPreview.AskPrint();
		}

		/// <summary>
		/// Before its menu opens, the comparative filter is given the main filter's extraction and
		/// filtered SQL query, so comparisons use the same base data.
		/// </summary>
		private void vBFilterComparative_BeforeDisplayMenu(object sender, EventArgs e) {
			FilterComparatifComponent.MakeSameExtractionThan(FilterMainComponent);
			FilterComparatifComponent.FilterQuery(FilterMainComponent.FilteredSQLQuery);

			vBFilterComparative.RefreshMenu();
		}

		/// <summary>
		/// Applying a comparative filter invalidates the main filter component and recomputes only
		/// if the report reports a filter change.
		/// </summary>
		private void vBFilterComparative_SelectedFilter(object sender, EventArgs e) {
			if(_CurrentReport != null) {
				FilterMainComponent.Invalidate();
				// An empty comparative XML removes the comparative filters from the report.
				if(FilterComparatifComponent.XMLFilter != "")
					_CurrentReport.SetComparativeFilters(FilterComparatifComponent);
				else _CurrentReport.SetComparativeFilters(null);

				if(_CurrentReport.FilterChanged)
					RecomputeCurrentReport();
			}
		}

		/// <summary>
		/// A main-filter selection recomputes only when it actually changed the report's filters.
		/// </summary>
		private void vBFiltres_SelectedFilter(object sender, EventArgs e) {
			if(_CurrentReport != null && _CurrentReport.FilterChanged) {
				RecomputeCurrentReport();
			}
		}
		/// <summary>
		/// Delegates the choice of another analysis to the event's subscriber.
		/// </summary>
		private void vMenuItemChange_Click(object sender, EventArgs e) {
			if(ChoixAutreAnalyseEvent != null)
				ChoixAutreAnalyseEvent(this, EventArgs.Empty);
		}

		/// <summary>
		/// The Analyse button drops its context menu just below itself.
		/// </summary>
		private void vBAnalyses_Click(object sender, System.EventArgs e) {
			Control Ctrl = sender as Control;
			vContextMenuAnalyse.Show(Ctrl, new Point(0, Ctrl.Height));
		}

		/// <summary>
		/// After a drop, rows are renumbered 1..n in display order. For example, rows B, A, C with
		/// previous orders A=1, B=2, C=3 become B=1, A=2, C=3, and the change flag is set.
		/// </summary>
		private void listDragDropperCol_DragDropCompletedSuccessfully(object sender, System.Windows.Forms.DragEventArgs e) {
			Boolean change = false;
			Int32 Order = 1;
			foreach(BListViewItem item in bListViewColumns.Items) {
				Int32 localOrder = Order++;
				if(GetColumnElement(item).Order != localOrder) {
					change = true;
				}
				GetColumnElement(item).Order = localOrder;
			}
			// Only a real reorder sorts the parameters. Column order is applied to the existing
			// DataSet without recomputing, unless a comparative filter is active, which forces a
			// reapply and a recomputation.
			if(change) {
				_CurrentReport.Parametres.Columns.Sort(EMEditionColumn.SortByOrder);
				if(_CurrentDataSet != null) _CurrentDataSet.ReOrganizeColumns();
				RefreshAllPages();
				if(FilterComparatifComponent.XMLFilter != "") {
					_CurrentReport.SetComparativeFilters(FilterComparatifComponent);
					RecomputeCurrentReport();
				}
			}
		}

		/// <summary>
		/// Same renumbering as for columns, but a new level order always requires recomputing the
		/// report.
		/// </summary>
		private void listDragDropperLevels_DragDropCompletedSuccessfully(object sender, System.Windows.Forms.DragEventArgs e) {
			Boolean change = false;
			Int32 Order = 1;
			foreach(BListViewItem item in bListViewLevels.Items) {
				Int32 localOrder = Order++;
				if(GetLevelElement(item).Order != localOrder) {
					change = true;
				}
				GetLevelElement(item).Order = localOrder;
			}
			if(change) {
				_CurrentReport.Parametres.Levels.Sort(EMEditionLevel.SortByOrder);
				RecomputeCurrentReport();
			}
		}

		/// <summary>
		/// Same renumbering again; a new detail order also requires a recomputation.
		/// </summary>
		private void listDragDropperDetails_DragDropCompletedSuccessfully(object sender, System.Windows.Forms.DragEventArgs e) {
			Boolean change = false;
			Int32 Order = 1;
			foreach(BListViewItem item in bListViewDetails.Items) {
				Int32 localOrder = Order++;
				if(GetDetailElement(item).Order != localOrder) {
					change = true;
				}
				GetDetailElement(item).Order = localOrder;
			}
			if(change) {
				_CurrentReport.Parametres.Details.Sort(EMEditionDetail.SortByOrder);
				RecomputeCurrentReport();
			}
		}

		/// <summary>
		/// The PaysageReport option is synced with the preview document before the configuration
		/// window opens; the window's result comes back through Configurator_ApresParentReactive.
		/// </summary>
		private void vMenuItemConfig_Click(object sender, System.EventArgs e) {
			LookLandscape();
			ReportConfig conf = new ReportConfig(_CurrentReport);
			conf.Owner = FindForm();
			conf.ApresParentReactive += new EventHandler(Configurator_ApresParentReactive);
			conf.ShowOwned();
		}

		/// <summary>
		/// The configuration window's result flags decide how much work Execute does.
		/// </summary>
		void Configurator_ApresParentReactive(object sender, EventArgs e) {
			Execute((sender as ReportConfig).ConfigurationResult);
		}

		/// <summary>
		/// Lance la méthode jugée adéquate
		/// </summary>
		/// <param name="ComputionMethod"></param>
		public void Execute(ReportConfig.ReportNeeds ComputionMethod) {
			// Flags are tested in priority order and only one branch runs: NeedRecompute wins over
			// NeedRefresh, which wins over NeedReSortAndRecompute.
			if((ComputionMethod & ReportConfig.ReportNeeds.NeedRecompute) > 0) {
				BindElementsLists();
				RecomputeCurrentReport();
			} else if((ComputionMethod & ReportConfig.ReportNeeds.NeedRefresh) > 0) {
				// A refresh re-initialises elements with an empty progress and refreshes options,
				// optionally refreshes DataSet conditions, rebinds the lists and redraws without
				// recomputing.
				_CurrentReport.InitializeElements(new ProgressTraitment(LString.From("")));
				_CurrentReport.RefreshOptions();
				if((ComputionMethod & ReportConfig.ReportNeeds.NeedConfirmDataSet) > 0 && _CurrentDataSet!=null) { 
					_CurrentDataSet.RefreshConditions();
				}
				BindElementsLists();
				_CurrentReport.AssureComparativeColumnsAreGood();
				RefreshAllPages();
			} else if((ComputionMethod & ReportConfig.ReportNeeds.NeedReSortAndRecompute) > 0) {
				// A re-sort reloads the current report through LoadReport, which also rebinds
				// filters and recomputes.
				LoadReport(_CurrentReport);
			}
		}

		/// <summary>
		/// Opens or updates the properties window for the selected row, but only when its template
		/// element exists and the user has the right on it.
		/// </summary>
		private void BindElementProperties(BListView List) {
			EMEditionElement EditionElement=null;
			if(List.Selected >= 0 && List.Selected < List.Items.Count) {
				// The edition element is read from the last cell of the selected row, as stored by
				// BindElementsLists.
				EditionElement = List.Items[List.Selected].data[List.Items[List.Selected].data.Length - 1].donnee as EMEditionElement;
			}
			if(EditionElement != null) {
				Rights AppRights = SGBDM.CurrentRights();
				ManagedReports.Elements.EMElement Element = EditionElement.GetTemplateElement();
				if(Element!= null && _CurrentReport.ElementsCollection.GetRight(AppRights, Element)) {
					// An open window is refreshed with the new element instead of opening a second
					// one.
					if(ElementPropertiesWindow != null) {
						ElementPropertiesWindow.PublishDatas(_CurrentReport.Parametres, EditionElement);
					} else {
						ElementPropertiesWindow = new SetElementProperties(_CurrentReport.ElementsCollection, _CurrentReport.Parametres, EditionElement);
						ElementPropertiesWindow.Owner = FindForm();
						// Closing the window clears the field, and any property change it reports
						// is passed to Execute.
						ElementPropertiesWindow.Closed += new EventHandler(ElementPropertiesWindow_Closed);
						ElementPropertiesWindow.PropertiesSetted += new SetElementProperties.PropertiesSettedEventHandler(ElementPropertiesWindow_PropertiesSetted);
						
						ElementPropertiesWindow.Show();
					}
				}
			}
		}

		void ElementPropertiesWindow_PropertiesSetted(SetElementProperties PropertiesSetter, ReportConfig.ReportNeeds NeededRecompution) {
			Execute(NeededRecompution);
		}

		void ElementPropertiesWindow_Closed(object sender, EventArgs e) {
			ElementPropertiesWindow = null;
		}

		/// <summary>
		/// Enables the context-menu item that belongs to the sending list when a row is selected;
		/// an already open properties window follows the selection.
		/// </summary>
		private void bList_SelectedIndexChanged(object sender, EventArgs e) {
			BListView List = sender as BListView;
			VMenuItem item = null;
			if(List == bListViewColumns) {
				item = _MenuItemColumnLibs;
			} else if(List == bListViewDetails) {
				item = _MenuItemDetailLibs;
			} else if(List == bListViewLevels) {
				item = _MenuItemLevelLibs;
			}
			if(item != null && List.Selected >= 0 && List.Selected < List.Items.Count) {
				item.Enabled = true;
				if(ElementPropertiesWindow != null) {
					BindElementProperties(List);
				}
			} else item.Enabled = false;
		}

		/// <summary>
		/// Double-clicking a row opens or updates the properties window for that list; the three
		/// context-menu items below do the same for their own lists.
		/// </summary>
		private void bList_DoubleClick(object sender, EventArgs e) {
			BindElementProperties(sender as BListView);
		}

		private void _MenuItemLevelLibs_Click(object sender, EventArgs e) {
			BindElementProperties(bListViewLevels);
		}

		private void _MenuItemDetailLibs_Click(object sender, EventArgs e) {
			BindElementProperties(bListViewDetails);
		}

		private void _MenuItemColumnLibs_Click(object sender, EventArgs e) {
			BindElementProperties(bListViewColumns);
		}

		/// <summary>
		/// The Cancel template button closes the host form.
		/// </summary>
		private void vButtonTemplate1_Click(object sender, System.EventArgs e) {
			FindForm().Close();
		}

		private void printPreview_ChangePrinterProperties(object sender, System.EventArgs e) {
			LookLandscape();
		}

		/// <summary>
		/// Syncs the report's PaysageReport option with the preview document's default page
		/// orientation; nothing changes unless a formatter, a report and a document all exist.
		/// </summary>
		private void LookLandscape() {
			PrintDocument Doc = printPreview.WindowsDocument;
			if(printPreview.Formater != null && _CurrentReport != null && Doc != null) {
				if(Doc.DefaultPageSettings.Landscape)
					_CurrentReport.Parametres.EMOptions &= ~EMEditionOptions.PaysageReport;
				else _CurrentReport.Parametres.EMOptions |= EMEditionOptions.PaysageReport;
			}
		}

		/// <summary>
		/// Tells the preview whether to generate all pages in advance.
		/// </summary>
		private void vCheckBoxTGN_CheckedChanged(object sender, System.EventArgs e) {
			printPreview.PreGeneratePages = (sender as VCheckBox).Checked;
		}

		/// <summary>
		/// Saves the main filter XML, the preview options and whether the side panel is collapsed.
		/// </summary>
		public void SaveWinOptions(SaveableOptionsXml options) {
			options.SaveableOptions.XMLFilter = FilterMainComponent.XMLFilter;
			options.SaveableOptions.OptionsPreview = printPreview.Options;
			options.SaveableOptions.CollapsePanLateralDroit = vSplitContainer1.Panel2Collapsed;
		}

		/// <summary>
		/// A null argument falls back to default options. An empty saved filter is not applied, so
		/// the filter already in place is kept.
		/// </summary>
		public void LoadWinOptions(SaveableOptionsXml options) {
			if(options == null) options = new SaveableOptionsXml();
			if(options.SaveableOptions.XMLFilter != "") {
				FilterMainComponent.XMLFilter = options.SaveableOptions.XMLFilter;
			}
			printPreview.Options = options.SaveableOptions.OptionsPreview;
			vSplitContainer1.Panel2Collapsed = options.SaveableOptions.CollapsePanLateralDroit;
		}

		/// <summary>
		/// Builds the export menu on demand: PDF and CSV when a report is loaded, then a separator
		/// and one entry per extractable type whose plugin action type exists.
		/// </summary>
		private void vButtonExport_Click(object sender, System.EventArgs e) {
			List<VMenuItem> items = new List<VMenuItem>();
			if(_CurrentReport != null) {
				VMenuItem menu = new VMenuItem(LoadPack.Translate("Fichier PDF"));
				menu.Click += new EventHandler(menu_item_PDF_Click);
				items.Add(menu);
				menu = new VMenuItem(LoadPack.Translate("Fichier CSV"));
				menu.Click += new EventHandler(menu_item_CSV_Click);
				items.Add(menu);

				List<VMenuItem> exports = new List<VMenuItem>();
				// Each TypeParam value carries a convertor attribute naming the plugin assembly
				// and action; the value rides on the menu item's Tag.
				foreach(PluginSelectList.TypeParam p in Enum.GetValues(typeof(PluginSelectList.TypeParam))) {
					if(_CurrentReport.CanExtractToFilter(p)) {
						PluginSelectList.TypeParamConvertorAttribute att = (PluginSelectList.TypeParamConvertorAttribute)EnumDescription.ReturnAttribute(typeof(PluginSelectList.TypeParamConvertorAttribute), p);
						if(PluginManager.DefaultManager.TypeExists(att.Assembly, att.SActionName)) {
							menu = new VMenuItem(EnumDescription.ReturnDescription(p));
							menu.Tag = p;
							menu.Click += new EventHandler(menu_item_ExportVersTravaux_Click);
							exports.Add(menu);
						}
					}
				}
				if(exports.Count > 0) {
					items.AddRange(new VMenuItem[] { new VMenuItem("-") });
					items.AddRange(exports);
				}
			}
			if(items.Count > 0) {
				VContextMenu menuContext = new VContextMenu();
				menuContext.MenuItems.AddRange(items.ToArray());
				menuContext.Show(vButtonExport, new Point(0, vButtonExport.Height));
			}
		}
		/// <summary>
		/// The report is captured at click time. Extraction to an XML filter runs in the
		/// background, then the plugin action is created, given the filter and opened when it is a
		/// Form.
		/// </summary>
		void menu_item_ExportVersTravaux_Click(object sender, EventArgs e) {
			string xmlFilter = "";
			PluginSelectList.TypeParam typeExport=(PluginSelectList.TypeParam)((VMenuItem)sender).Tag;
			ManagedReport report = _CurrentReport;
			new Traitment().OnDo(delegate(Traitment src, ProgressStats stats) {
				if(report != null) {
					xmlFilter = report.ExtractToXMLFilter(typeExport);
				}
			}).OnEnd(delegate(Traitment Source, Exception Error, ref Boolean ExceptionHandled) {
				if(Error == null) {
					PluginSelectList.TypeParamConvertorAttribute att = (PluginSelectList.TypeParamConvertorAttribute)EnumDescription.ReturnAttribute(typeof(PluginSelectList.TypeParamConvertorAttribute), typeExport);
					PluginSelectList.ISAction win=(PluginSelectList.ISAction)PluginManager.DefaultManager.CreateInstance(att.Assembly, att.SActionName);
					win.ImporteXMLFilter(xmlFilter);

					if(win is Form) {
						ObnoTor.WindowsManager.Manager.Open(null, (Form)win);
					}
				}
			}).BeginExecute(FindForm());
		}
		/// <summary>
		/// Expects ContextDatas to be an object array of the report and the export type, and
		/// returns the extracted filter XML through ContextReturnData.
		/// </summary>
		private void exportListeTravauxFilter_TraitmentProc(Traitment Source, ProgressStats Stats) {
			ManagedReport report = (ManagedReport)((object[])Source.ContextDatas)[0];
			PluginSelectList.TypeParam typeExport = (PluginSelectList.TypeParam)((object[])Source.ContextDatas)[1];
			string filterXml = "";
			if(_CurrentReport != null) {
				filterXml = report.ExtractToXMLFilter(typeExport);
			}
			Source.ContextReturnData = filterXml;
		}

		/// <summary>
		/// An empty file name from the chooser means no export; the CSV handler below uses the same
		/// rule.
		/// </summary>
		private void menu_item_PDF_Click(object sender, EventArgs e) {
			String destinationFileName = printPreview.ChooseFileExport("pdf", LoadPack.Translate("Fichier Portable d'Adobe"));
			if(destinationFileName != "") {
				printPreview.ExportToPDF(destinationFileName);
			}
		}

		private void menu_item_CSV_Click(object sender, EventArgs e) {
			String destinationFileName = printPreview.ChooseFileExport("csv", LoadPack.Translate("Fichier CSV"));
			if(destinationFileName != "") {
				printPreview.ExportToCSV(destinationFileName);
			}
		}

		/// <summary>
		/// Retourne un traitent pour calcul le rapport managé
		/// </summary>
		/// <param name="Report"></param>
		/// <returns></returns>
		public static Traitment GetComputationTraitment(System.Globalization.CultureInfo Culture, ManagedReport Report, params VReport.Formaters.VReportFormater[] Formaters) {

			// The given culture becomes the report's render culture, and the formatters are
			// wrapped in MngReportArgs and exposed as ContextData so the caller can set the
			// currency before BeginExecute.
			Report.RenderCulture = Culture;
			Traitment traitment = new Traitment();
			traitment.Title = LoadPack.StringFormat("Calcul de «{0}»", Report.Parametres.Title.ToString());
			ManagedReport.StepsCompute(traitment, Culture, Formaters);
			ManagedReport.MngReportArgs args = new ManagedReport.MngReportArgs(Formaters);
			traitment.ContextData = args;
			traitment.QuietTime = 10;
			// The background step computes the report with those args and leaves the DataSet in
			// ContextReturnData, where CurrentReportComputed reads it.
			traitment.TraitmentProc += delegate(Traitment traitgment, ProgressStats stats) {
				traitment.ContextReturnData = Report.Compute(new ContexteFrontEnd(traitgment), args, stats);
			};
			return traitment;
		}

		/// <summary>
		/// Opens the sort window filled with the report's elements and parameters; the work happens
		/// only when it closes with OK.
		/// </summary>
		private void vButtonSort_Click(object sender, EventArgs e) {
			SelectSorting sorting_win = new SelectSorting();
			sorting_win.ApresParentReactive += new EventHandler(sorting_win_ApresParentReactive);
			sorting_win.Populate(_CurrentReport.ElementsCollection, _CurrentReport.Parametres);
			sorting_win.ShowOwned(FindForm());
		}

		/// <summary>
		/// The sort is recomputed on the formatter's base report first; the base DataSet is then
		/// re-sorted and re-rendered in the background, without a full computation.
		/// </summary>
		private void sorting_win_ApresParentReactive(object sender, EventArgs e) {
			if((sender as Form).DialogResult == DialogResult.OK) {
				if(_CurrentReport != null && _ReportFormater!=null) {
					_CurrentReport.RecomputeSorting(_ReportFormater.BaseReport);

					Traitment tr = new Traitment();
					tr.Title = LoadPack.Translate("Calcul du tri en cours...");
					tr.TraitmentProc += new Traitment.TraitmentEventHandler(Resort_TraitmentProc);
					tr.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(Resort_TraitmentComplete);
					tr.BeginExecute(FindForm());
				}
			}
		}

		/// <summary>
		/// Runs inside the Traitment; the preview is only invalidated after it completes without
		/// error.
		/// </summary>
		private void Resort_TraitmentProc(Traitment Source, ProgressStats Stats) {
			_ReportFormater.BaseDataSet.Resort(Source);
			_ReportFormater.Render(_ReportFormater.BaseDataSet);
		}

		private void Resort_TraitmentComplete(Traitment Source, Exception Error, ref Boolean ExceptionHandled) {
			if(Error == null) {
				printPreview.InvalidatePreview();
			}
		}

		/// <summary>
		/// Ignored while GestionMonnaie is rebuilding the items; a user choice recomputes directly,
		/// skipping the currency reconciliation.
		/// </summary>
		private void vComboBoxMonnaie_SelectedIndexChanged(object sender, EventArgs e) {
			if(_DisableReentranceMonnaie) return;
			if(vComboBoxMonnaie.SelectedIndex >= 0 && vComboBoxMonnaie.SelectedIndex < vComboBoxMonnaie.Items.Count) {
				RecomputeCurrentReportWithGestionMonnaieOK();
			}
		}

		/// <summary>
		/// gestion des monnaies des magasins dont les données servent au calcul de l'état
		/// retourne true si on a réinitialisé un nouveau calcul (pour ne pas faire double calcul)
		/// </summary>
		/// <returns></returns>
		private Boolean GestionMonnaie() {
			// Example: with two currencies in use, a hidden combo and no previous choice, the
			// combo is shown and index 0 is selected with the guard lowered, which starts a
			// computation, and true is returned.
			Boolean recompute = false;
			try {
				_DisableReentranceMonnaie = true;
				InfosMonnaie[] monnaies = _CurrentReport.GetFilterMoneyUsed(SGBDM.Magasins);
				// With more than one currency the item list is rebuilt, and the previous choice is
				// reselected by matching NoMonnaie.
				if(monnaies.Length > 1) {
					InfosMonnaie selmonnaie = (InfosMonnaie)vComboBoxMonnaie.SelectedItem;
					vComboBoxMonnaie.Items.Clear();
					foreach(InfosMonnaie monnaie in monnaies) {
						vComboBoxMonnaie.Items.Add(monnaie);
						if(selmonnaie != null && selmonnaie.NoMonnaie == monnaie.NoMonnaie) {
							vComboBoxMonnaie.SelectedItem = monnaie;
						}
					}
					// An already visible combo, or one that kept a previous choice, triggers no
					// computation here and the method returns false.
					if(!vComboBoxMonnaie.Visible) {
						vComboBoxMonnaie.Visible = true;
						if(selmonnaie == null) {
							_DisableReentranceMonnaie = false;
							recompute = true;
							vComboBoxMonnaie.SelectedIndex = 0;
						}
					}
				} else {
					// One currency or none hides and empties the combo, so the next computation
					// passes a null currency.
					if(vComboBoxMonnaie.Visible) {
						vComboBoxMonnaie.Visible = false;
						vComboBoxMonnaie.Items.Clear();
					}
				}
			} finally {
				// The guard is always lowered, even if reading the currencies throws.
				_DisableReentranceMonnaie = false;
			}
			return recompute;
		}

		/// <summary>
		/// ouvre une session d'authentification à l'intranet si besoin
		/// </summary>
		private void _InitLicence(ProgressTraitment Source) {
			// Prompts for store credentials only when none are valid yet; a cancelled dialog
			// leaves them unset.
			if(!CustomReportEditor.LicenceClient.UsernameAndPasswordOk()) {
				CustomReportEditor.CredentialsDialog win=new CustomReportEditor.CredentialsDialog();
				if(win.ShowDialog((VForm)FindForm())== DialogResult.OK) {
					CustomReportEditor.LicenceClient.SetCreds(win.Username, win.Password);
				}
			}
			// The store client is created once and reused for export, import and publish.
			if(_MagLicence == null) {
				_MagLicence = new CustomReportEditor.LicenceClient();
			}
		}

		/// <summary>
		/// Sends the current report definition to the online store; it needs a report with
		/// parameters.
		/// </summary>
		private void vButtonExportOnline_Click(object sender, EventArgs e) {
			if(_CurrentReport == null || _CurrentReport.Parametres == null) return;

			Traitment traitment = new Traitment();
			traitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats) {
				_InitLicence(Source);
			};

			// Builds the definition and file descriptor from the report's XML and opens the save
			// window with the element library read from the database.
			traitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref Boolean ExceptionHandled) {
				if(_MagLicence == null)
					return;
				var query = new ContexteFrontEnd(Source);
				// prépration des descriptifs techniques du rapport
				MetierDefinitions def = new MetierDefinitions();
				def.SetDefinitionsDef(_CurrentReport.Parametres.ToXml());
				MetierDefinitions.FileDescriptor fileDescriptor = MetierDefinitions.ResolveFileDescription(def.GetDefinitionsDef());
				def.SetDefinitionsFileDescriptor(fileDescriptor);
				SaveFileToStore win = new SaveFileToStore(_MagLicence, def, ManagedReports.Elements.EMElementLibrary.CreateFromBdd(query, false));
				// A previously saved or imported revision is offered as the current definition.
				if(_SelectedReport!=null) {
					win.SetCurrentDef(_SelectedReport.def);
				}
				// On a successful save, the new revision is remembered and its definition UID is
				// written into the report.
				if(win.ShowDialog((VForm)FindForm())==DialogResult.OK && win.CreatedRev!= null) {
					_SelectedReport = win.CreatedRev;
					_CurrentReport.Parametres.EditionUID=def.GetDefinitionsUID();
					if(win.CreatedRev.pub=="0") { //si non publié
						vButtonPublish.Enabled = true;
					}
				}
			};
			traitment.BeginExecute(FindForm());
		}

		/// <summary>
		/// Imports a report from the store in two choices, a definition and then one of its
		/// revisions, and fetches missing element dependencies before loading it.
		/// </summary>
		private void vButtonImportOnLine_Click(object sender, EventArgs e) {
			int nbMajBriques = 0;
			int nbBriquesMiss = 0;
			Traitment traitment = new Traitment();
			traitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats) {
				_InitLicence(Source);
			};
			traitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref Boolean ExceptionHandled) {
				if(_MagLicence == null)
					return;
				ManagedReports.Params.EMEdition loadedReport = null;

				ChooseDefFromStore winDef = new ChooseDefFromStore(_MagLicence, DalvaFen.TypeRemoteFile.RCC_Report);
				if(winDef.ShowDialog() == DialogResult.OK) {
					CustomReportEditor.FileDefInfos selectedDef = winDef.SelectedDef;
					CustomReportEditor.FileDefRelease select = null;

					CustomReportEditor.ChooseFileFromStore win = new CustomReportEditor.ChooseFileFromStore(_MagLicence, selectedDef.title, selectedDef.id);
					if(win.ShowDialog((VForm)FindForm()) == DialogResult.OK) {
						Traitment st = new Traitment();
						// Runs in a second background Traitment once the revision is chosen; a
						// report XML that cannot be deserialised aborts with an exception.
						st.TraitmentProc += delegate(Traitment Source2, ProgressStats Stats2) { 
							var query = new ContexteFrontEnd(Source2);
							select = win.SelectedRev;
							string xmlReport = _MagLicence.GetFileById(select.id);
							loadedReport = SerializableXml<ManagedReports.Params.EMEdition>.LoadFromXML(xmlReport);
							if(loadedReport == null) throw new InvalidOperationException(LoadPack.Translate("Impossible de charger le rapport sélectionné"));
							ManagedReports.Elements.EMElementLibrary elementsLibrary = ManagedReports.Elements.EMElementLibrary.CreateFromBdd(query, false);
							// For each dependency UID not in the local library, the store version
							// closest to the product version is fetched. For example, three
							// missing UIDs with two found give nbMajBriques 2 and nbBriquesMiss 1.
							foreach(string uid in loadedReport.CollectDependencyUID()) {
								if(elementsLibrary[uid] == null) {
									// on cherche la version de la brique la plus proche de la version de la devprod
									string xmlBrick = _MagLicence.GetFileByUidAndRelease(uid, LoadPack.ProductVersion.ToString());
									if(xmlBrick != "") {
										var requestDef = MetierDefinitions.ResolveFileDescription(xmlBrick);
										var requestInstance = new MetierDefinitions();
										requestInstance.SetDefinitionsFileDescriptor(requestDef);
										requestInstance.SetDefinitionsDef(xmlBrick);
										requestInstance.Sauvegarde(query, false);
										nbMajBriques++;
									}
									else {
										nbBriquesMiss++;
									}
								}
							}
							// The library is re-read only when at least one brick was saved, so
							// the new report sees them.
							if(nbMajBriques > 0)
								elementsLibrary = ManagedReports.Elements.EMElementLibrary.CreateFromBdd(query, false);

							ManagedReports.ManagedReport oMngReport = new ManagedReports.ManagedReport(query, elementsLibrary, null);
							oMngReport.Parametres = loadedReport;
							oMngReport.Parametres.EditionUID = selectedDef.uid;
							// The imported report takes the store definition's UID and has its
							// internal number cleared.
							oMngReport.Parametres.No_Interne = null;
							oMngReport.LoadReport(query.ProgressTraitment, null);
							_SelectedReport = select;
							_CurrentReport = oMngReport;
							
						};
						// The completion reloads the imported report through LoadReport, enables
						// Publish for an unpublished revision, and reports both brick counts in
						// message boxes.
						st.TraitmentComplete += delegate(Traitment Source3, Exception Error3, ref Boolean ExceptionHandled3) {
							LoadReport(_CurrentReport);
							if(select.pub == "0") { //si non publié
								vButtonPublish.Enabled = true;
							}							
							if(nbMajBriques > 0)
								MessageBox.Show(FindForm(), string.Format("{0} briques ont été(s) importée(s)", nbMajBriques), "Importation de briques");
							if(nbBriquesMiss > 0)
								MessageBox.Show(FindForm(), string.Format("{0} briques manquantes !", nbBriquesMiss), "Importation de briques");
						};
						st.BeginExecute(FindForm());
					}
				
				}
			};
			traitment.BeginExecute(FindForm());
		}

		

		/// <summary>
		/// Publishes the selected revision only if it is not already published.
		/// </summary>
		private void vButtonPublish_Click(object sender, EventArgs e) {
			if(_SelectedReport == null || _SelectedReport.pub=="1")  //on ne fait rien
				return; 
			string Message = String.Empty;
			Traitment traitment = new Traitment();
			traitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats) {
				// The store's confirmation text comes back with <br/> tags, turned into line
				// breaks for the message box.
				Message = _MagLicence.ConfirmPublishFile(_SelectedReport.id).Replace("<br/>", "\r\n");
			};
			traitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref Boolean ExceptionHandled) {
				// Publishing happens only after a non-empty confirmation and an OK from the user;
				// the revision is then marked published and the button disabled.
				if(Error == null && Message!="" && MessageBox.Show(FindForm(), Message, "Publier le fichier ?", MessageBoxButtons.OKCancel) == DialogResult.OK) {
					_MagLicence.PublishFile(_SelectedReport.id);
					_SelectedReport.pub = "1";
					vButtonPublish.Enabled = false;
				}
			};
			traitment.BeginExecute(FindForm());
		}
	}
}

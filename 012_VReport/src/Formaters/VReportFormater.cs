/*
 * Paginates a report data set, leaving the actual drawing to subclasses. Render(DataSet) must run
 * first to attach the data set and build the sort explanation. BeginRender then resets every
 * cursor and gathers the legend entries. RenderPage is called once per page and returns true once
 * the closing block has been placed, and EndRender frees the generated images. Each page walks the
 * phases in the order held by _WhatIamDoing: main filters, comparative filters, sort legend,
 * legend, graphics, then data lines. Every element is first measured with the evaluate flag set
 * and drawn in a second call only when it fits and the call is not a simulation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LoadResources;
using PdfSharp.Drawing;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Graphs.TypeDonnees;
using VReport.ReportDatas;
using VReport.Utilitaires;
using static TemplateObjet.EnumDescription;
using Filters;
using TemplateObjet.API;
using TemplateObjet.Automation;
namespace VReport.Formaters
{
	/// <summary>
	/// Subclasses supply page geometry and drawing through the virtual hooks. Each hook returning a
	/// double returns the vertical space it took, in the same units as GetPageSize.
	/// </summary>
	public abstract class VReportFormater
	{
		/// <summary>
		/// Filled once, in the constructor, from ObtainPreviewActionsList.
		/// </summary>
		private List<ReportFormaterPreviewAction> _PreviewActions = new List<ReportFormaterPreviewAction>();
		public List<ReportFormaterPreviewAction> PreviewActions
		{
			get
			{
				return _PreviewActions;
			}
		}
		/// <summary>
		/// _HaveGraphics is set in BeginRender when the options ask for a synthetic graph.
		/// _GraphicsGenerated makes RenderPage build the images only on its first call after
		/// BeginRender.
		/// </summary>
		private bool _HaveGraphics = false, _GraphicsGenerated = false;
		/// <summary>
		/// Stays null when no ComputeGraphique call returned an image; EndRender disposes the
		/// images and drops the list.
		/// </summary>
		private List<XImage> _Graphiques = null;
		/// <summary>
		/// Current phase of the page walk. It is kept between RenderPage calls so that a phase cut
		/// off by the end of a page resumes on the next page.
		/// </summary>
		private WhatIamDoingType _WhatIamDoing;
		private enum WhatIamDoingType
		{
			RenderLegend   ,
			RenderSortsLegend   ,
			RenderFilters,
			RenderComparativeFilters,
			RenderGraphiques,
			RenderEdition

		}
		/// <summary>
		/// Both counters are reset by BeginRender and incremented at the start of every RenderPage
		/// and ManualRenderPage call, simulated or not.
		/// </summary>
		protected int _NbPages = 0;
		public int NbPages
		{
			get
			{
				return _NbPages;
			}
		}
		/// <summary>
		/// _ManualMode sends RenderPage to ManualRenderPage, where the subclass drives the line
		/// traversal. _HaveMultiHeader is true when any visible column has a non-empty header in
		/// the render culture.
		/// </summary>
		protected bool _HaveMultiHeader = false, _ManualMode = false;
		/// <summary>
		/// Counts consecutive shown lines at the deepest level that have no detail level. It is
		/// reset to 0 at each page start and whenever a shown line of another level appears; in
		/// manual mode ManualMoveNextLine increments it instead.
		/// </summary>
		protected int NoLineInLastBlock = 0;
		protected int _NoPage = 0;

		public int NoPage
		{
			get
			{
				return _NbPages;
			}
		}

		/// <summary>
		/// Resume cursors for the next data line, sort legend row, legend entry, image, filter and
		/// comparative filter. A cursor moves forward only after its element is placed or skipped,
		/// so an element that did not fit is retried on the next page.
		/// </summary>
		private int _IndexNextElement = 0;
		private int _IndexNextSortsLegend = 0;
		private int _IndexNextLegend = 0;
		private int _IndexNextGraphique = 0;
		private int _IndexNextFilter = 0, _IndexNextComparativeFilter = 0;
		/// <summary>
		/// Falls back to the LoadPack current culture while no data set is attached, that is before
		/// Render.
		/// </summary>
		public CultureInfo RenderCulture
		{
			get
			{
				if (ReportDataSet != null)
				{
					return ReportDataSet.RenderCulture;
				}
				else
				{
					return LoadResources.LoadPack.CurrentCulture;
				}
			}
		}
		/// <summary>
		/// Level and detail level of the last line examined. A difference from the current line
		/// triggers the LimitResults counter reset and OnChangeLevel.
		/// </summary>
		private int _LastIndexLevel = 0, _LastIndexDetail = 0;
		protected DataSetLine _LastVisibleLine;
		/// <summary>
		/// Legend entries built by BeginRender, one per distinct localized title.
		/// </summary>
		private VisualElementParameter[] _vep_legends;
		/// <summary>
		/// _LastVisibleLevels holds, per level, the key of the last shown total line and is read by
		/// GetCurrentLevel. The two count arrays hold how many lines were shown per level and per
		/// detail level since their last reset; these counts are checked against LimitResults.
		/// </summary>
		private object[] _LastVisibleLevels;
		private int[] _NbElementsInLevels, _NbElementsInDetails;

		protected VReport Report;
		protected DataSet ReportDataSet;
		protected List<DataSetLine> DataSetLines;
		public VReport BaseReport
		{
			get
			{
				return Report;
			}
		}
		public DataSet BaseDataSet
		{
			get
			{
				return ReportDataSet;
			}
		}

		/// <summary>
		/// Returns null once the cursor has passed the last line.
		/// </summary>
		public DataSetLine CurrentDataLine
		{
			get
			{
				if (_IndexNextElement >= DataSetLines.Count || _IndexNextElement < 0)
					return null;
				return DataSetLines[_IndexNextElement];
			}
		}



		/// <summary>
		/// Raised from OnSurveyAlert; handlers move Args.Position forward to reserve space for the
		/// alert.
		/// </summary>
		public event SurveyAlertEventHandler SurveyAlert;
		public event BeginRenderEventHandler BeginRenderEvent;
		public class SurveyAlertEventArgs
		{
			public double Position;
			public SurveyParameter Survey;
			public DataSetLine Line;
			public bool Simulate;

			internal SurveyAlertEventArgs(double Position, SurveyParameter Survey, DataSetLine Line, bool Simulate)
			{
				this.Position = Position;
				this.Survey = Survey;
				this.Line = Line;
				this.Simulate = Simulate;
			}
		}


		public class BeginRenderEventArgs
		{
			public DataSet ReportDataSet;
		}
		public delegate void BeginRenderEventHandler(VReportFormater Formater, BeginRenderEventArgs Args);
		public delegate void SurveyAlertEventHandler(VReportFormater Source, SurveyAlertEventArgs Args);


		/// <summary>
		/// Set by ObtainInfos in BeginRender.
		/// </summary>
		protected int _nbLevels = 0, _nbDetails = 0;
		/// <summary>
		/// Each entry is a label and text pair. Render builds them from the first level's sort
		/// description, and the sort legend phase shows them.
		/// </summary>
		public List<string[]> SortsExplained = new List<string[]>();

		/// <summary>
		/// BeginRender calls this so that each rendering pass starts with every survey definition
		/// of the data set cleared.
		/// </summary>
		public void SurveyReset()
		{
			foreach (var Survey in ReportDataSet._SurveysDef)
			{
				Survey.Clear();
			}
		}

		public override string ToString()
		{
			return LoadPack.Translate("Formatage par défaut");
		}

		/// <summary>
		/// When the data set has a currency label, it is appended to the report subtitle. Example:
		/// subtitle Sales gives "Sales, en " followed by the FormatString.Style form of the
		/// currency; with no label, only the subtitle is returned.
		/// </summary>
		public virtual string GetReportSubName()
		{
			string Currency = ReportDataSet.LibelleMonnaie;
			if (Currency == null || Currency == "")
			{
				return Report.GetSubName(ReportDataSet.RenderCulture);
			}
			else
			{
				return String.Format("{0}, en {1}", Report.GetSubName(ReportDataSet.RenderCulture), FormatString.Style(Currency));
			}
		}
		protected String ReportLocalizedName, ReportLocalizedSubName;
		/// <summary>
		/// Recomputes the cached subtitle so ReportLocalizedSubName matches the current currency
		/// and culture.
		/// </summary>
		public void InvalidateReportSubName()
		{
			ReportLocalizedSubName = GetReportSubName();
		}
		/// <summary>
		/// Peeks at the line after the cursor without moving it; returns null at the end of the
		/// list.
		/// </summary>
		protected DataSetLine LookNextDataLine()
		{
			if (_IndexNextElement + 1 < DataSetLines.Count)
				return DataSetLines[_IndexNextElement + 1];
			else
				return null;
		}
		/// <summary>
		/// Peeks at the line before the cursor without moving it; returns null while the cursor is
		/// at index 1 or lower.
		/// </summary>
		protected DataSetLine LookPreviousDataLine()
		{
			if (_IndexNextElement - 1 > 0)
				return DataSetLines[_IndexNextElement - 1];
			else
				return null;
		}


		/// <summary>
		/// Resets every cursor, counter and phase for a new pass over the data set attached by
		/// Render. Render must run first because ReportDataSet is dereferenced here. The method
		/// also builds the legend list, decides whether graphics are needed, and finally raises
		/// BeginRenderEvent.
		/// </summary>
		public virtual void BeginRender()
		{
			ReportDataSet.ObtainInfos(out _nbLevels,out _nbDetails);
			ReportLocalizedName = Report.GetName(ReportDataSet.RenderCulture);
			InvalidateReportSubName();
			// An empty reference title is replaced by the translated default for the render
			// culture, and the replacement stays on the report.
			if (Report.RefTitle[ReportDataSet.RenderCulture] == "")
			{
				Report.RefTitle[ReportDataSet.RenderCulture] = LoadPack.Translate(ReportDataSet.RenderCulture, "Référence");
			}
			SurveyReset();
			_NbPages = 0;
			_NoPage = 0;
			_LastIndexLevel = 0;
			_LastIndexDetail = 0;
			_IndexNextElement = 0;
			// With the HasReportFooter option the walk starts at index 1, so the data walk does
			// not visit the first data set line.
			if ((Report.Options & ReportOptions.HasReportFooter) > 0)
			{
				_IndexNextElement++;
			}
			_NbElementsInLevels = new int[ReportDataSet._nbLevels]; // temporaires
			_NbElementsInDetails = new int[ReportDataSet._nbDetails];
			for (int i = 0; i < _NbElementsInLevels.Length; i++) // temporaires
			{
				_NbElementsInLevels[i] = 0;
			}
			for (int i = 0; i < _NbElementsInDetails.Length; i++) // temporaires
			{
				_NbElementsInDetails[i] = 0;
			}
			_IndexNextLegend = 0;
			_IndexNextGraphique = 0;
			_IndexNextSortsLegend = 0;
			_IndexNextFilter = 0;
			_IndexNextComparativeFilter = 0;
			_WhatIamDoing = WhatIamDoingType.RenderFilters;
			_LastVisibleLevels = new Object[_nbLevels];// temporaire
			// Keyed by localized title. When levels, details and columns share a title, only the
			// first one met becomes a legend entry, checking levels, then details, then columns.
			Dictionary<string, VisualElementParameter> Legendes = new Dictionary<string, VisualElementParameter>();
			foreach (var level in ReportDataSet._LevelsDef)
			{
				level.ResolveTitle(Report);
				if (level.Visible)
				{
					string Title = level.Title[ReportDataSet.RenderCulture];
					if (!Legendes.ContainsKey(Title))
					Legendes.Add(Title, level as VisualElementParameter);					
				}
			}
			foreach (var detail  in ReportDataSet._DetailsDef)
			{
				detail.ResolveTitle(Report);
				if (detail.Visible)
				{
					string Title = detail.Title[ReportDataSet.RenderCulture];
					if (!Legendes.ContainsKey(Title))
						Legendes.Add(Title, detail as VisualElementParameter);
				}
			}
			_HaveMultiHeader = false;
			foreach (var column in ReportDataSet._ColumnsDef)
			{
				column.ResolveTitle(Report);
				if (column.DetailsElement != null)
				{
					column.DetailsElement.ResolveTitle(Report);
				}
				if (column.Visible)
				{
					// Any visible column with a header in the render culture marks the report as
					// having a multi-line header.
					if (column.Header[ReportDataSet.RenderCulture] != "")
					{
						_HaveMultiHeader = true;
					}
					string Title = column.CompleteLocalizedTitle;
					if (!Legendes.ContainsKey(Title))
						Legendes.Add(Title, column as VisualElementParameter);
					if (column.DetailsElement != null)
					{
						Title = column.DetailsElement.CompleteLocalizedTitle;
						if (!Legendes.ContainsKey(Title))
							Legendes.Add(Title, column.DetailsElement as VisualElementParameter);
					}
				}
			}
			_vep_legends = new VisualElementParameter[Legendes.Count];
			Legendes.Values.CopyTo(_vep_legends, 0);
			// GetStatistiques is evaluated here only to learn whether any graph is requested; the
			// images themselves are built on the first RenderPage.
			_HaveGraphics = GetStatistiques().Count > 0;
			_GraphicsGenerated = false;
			// Subscribers receive the data set after all titles are resolved and all counters
			// reset.
			if (BeginRenderEvent != null)
			{
				var Args = new BeginRenderEventArgs();
				Args.ReportDataSet = this.ReportDataSet;
				BeginRenderEvent(this, Args);
			}
		}

		/// <summary>
		/// Builds the statistics to chart: one synthetic graph from the data set when the
		/// PrimaryGraph option is set, otherwise an empty list.
		/// </summary>
		private List<Stat> GetStatistiques()
		{
			List<Stat> statistiques = new List<Stat>();
			if ((Report.Options & ReportOptions.PrimaryGraph) != 0)
			{
				statistiques.Add(this.BaseDataSet.MakeSyntheticGraph(null, Report.Options));
			}
			return statistiques;
		}

		/// <summary>
		/// Returns null in the base class, so no image is produced unless a subclass overrides
		/// this. Null results are left out of _Graphiques.
		/// </summary>
		protected virtual XImage ComputeGraphique(Stat Statistique)
		{
			return null;
		}


		/// <summary>
		/// Disposes the generated images and releases the legend array; BeginRender has to run
		/// again before another pass.
		/// </summary>
		public virtual void EndRender()
		{
			_vep_legends = null;
			if (_Graphiques != null)
			{
				foreach (var Graphique in _Graphiques)
				{
					Graphique.Dispose();
				}
				_Graphiques.Clear();
				_Graphiques = null;
			}
		}

		/// <summary>
		/// Draws the page header and returns its height; Position is passed by reference so the
		/// header can move it. RenderPage subtracts the returned height from the page size.
		/// </summary>
		protected virtual double BeginPage(bool Evaluate, ref double Position)
		{
			return 0;
		}

		protected virtual double RenderColumnsHeader(double Position, bool Evaluate)
		{
			return 0;
		}
		/// <summary>
		/// Returns the footer height, which RenderPage reserves up front by subtracting it before
		/// any content is placed.
		/// </summary>
		protected virtual double EndPage(bool Evaluate)
		{
			return 0;
		}
		/// <summary>
		/// Called after the content of every page, simulated or not, with the final Position.
		/// </summary>
		protected virtual double OnPrintedPageEnded(double Position, bool Evaluate)
		{
			return 0;
		}

		protected virtual double RenderLine(double Position, DataSetLine Data, bool Evaluate)
		{
			return 0;
		}
		protected virtual double RenderSortsLegendLine(double Position, string[] Element, bool Evaluate)
		{
			return 0;
		}
		protected virtual void StartRenderSortsLegend(double Position, bool Simulate)
		{

		}
		protected virtual double EndRenderSortsLegend(double Position, bool Simulate)
		{
			return 0;
		}
		protected virtual double RenderLegendLine(double Position, VisualElementParameter Element, bool Evaluate)
		{
			return 0;
		}
		protected virtual void StartRenderLegend(double Position, bool Simulate)
		{

		}
		protected virtual double EndRenderLegend(double Position, bool Simulate)
		{
			return 0;
		}


		protected virtual double RenderGraphique(double Position, XImage Graphique, bool Evaluate)
		{
			return 0;
		}
		protected virtual void StartRenderGraphiques(double Position, bool Simulate)
		{

		}
		protected virtual double EndRenderGraphiques(double Position, bool Simulate)
		{
			return 0;
		}


		protected virtual double RenderFilterLine(double Position, FilterShowData Filter, bool MainFilter, bool Evaluate)
		{
			return 0;
		}


		protected virtual void StartRenderFilters(double Position, bool MainFilter, bool Simulate)
		{

		}
		protected virtual double EndRenderFilters(double Position, bool MainFilter, bool Simulate)
		{
			return 0;
		}


		protected virtual double EndEditionRender(double Position, bool Simulate)
		{
			return 0;
		}

		/// <summary>
		/// Lets event handlers draw or reserve an alert; the height consumed is how far a handler
		/// moved Args.Position. Example: called at 100, a handler that sets Position to 112 yields
		/// 12. With no subscriber the result is 0.
		/// </summary>
		protected virtual double OnSurveyAlert(double Position, SurveyParameter Survey, DataSetLine Line, bool Simulate)
		{
			if (SurveyAlert != null)
			{
				var Args = new SurveyAlertEventArgs(Position, Survey, Line, Simulate);
				SurveyAlert(this, Args);
				return Args.Position - Position;
			}
			else
			{
				return 0;
			}
		}
		
		/// <summary>
		/// Usable page height; 1 in the base class.
		/// </summary>
		protected virtual double GetPageSize()
		{
			return 1;
		}





		/// <summary>
		/// Retourne le sous-titre du rapport dans la langue d'édition
		/// </summary>
		/// <returns></returns>
		public string GetSubName(CultureInfo renderCulture=null)
		{
			if (renderCulture==null)
			{
				renderCulture = RenderCulture;
			}
			return BaseReport.GetSubName(renderCulture);
		}

		public string GetName(CultureInfo renderCulture = null)
		{
			if (renderCulture == null)
			{
				renderCulture = RenderCulture;
			}
			return BaseReport.GetName(renderCulture);
		}
		public CultureInfo GetRenderCulture()
		{
			return RenderCulture;
		}
		public bool IsLandscape
		{
			get
			{
				return (BaseReport.Options & ReportOptions.Landscape) > 0;
			}
		}

		/// <summary>
		/// Level is 1-based. Formats the key saved from the last shown total line of that level;
		/// until such a line is shown, the stored key is null.
		/// </summary>
		public PrintableString GetCurrentLevel(int Level)
		{
			return ReportDataSet._LevelsDef[Level - 1].Format(_LastVisibleLevels[Level - 1]);
		}

		protected virtual IEnumerable<ReportFormaterPreviewAction> ObtainPreviewActionsList()
		{
			return null;
		}
		/// <summary>
		/// Calls the virtual ObtainPreviewActionsList, so a subclass override runs before the
		/// subclass constructor body and cannot rely on state that body sets.
		/// </summary>
		public VReportFormater()
		{
			IEnumerable<ReportFormaterPreviewAction> liste = ObtainPreviewActionsList();
			if (liste != null)
			{
				_PreviewActions.AddRange(liste);
			}
		}






		/// <summary>
		/// Lines for which this returns false are skipped without rendering; only their level and
		/// detail level are recorded.
		/// </summary>
		protected virtual bool ControlDataLine(DataSetLine DataLine)
		{
			return true;
		}
		protected virtual void OnChangeLevel(int LastLevel, DataSetLine DataLine)
		{
		}
		/// <summary>
		/// Asks ManualRenderPage to end the current page once the page has consumed some space.
		/// </summary>
		protected virtual void ManualBreakPage()
		{
			_NeedBreakPage = true;
		}
		protected virtual void ManualMoveNextLine()
		{
			NoLineInLastBlock++;
		}
		/// <summary>
		/// In manual mode, returning false means no line remains, and the closing block is placed
		/// next.
		/// </summary>
		protected virtual bool ManualMoveCurrentLine()
		{
			return false;
		}
		protected virtual double ManualRenderLine(double Position, bool Simulate)
		{
			return 0;
		}
		private bool _NeedBreakPage = false;
		/// <summary>
		/// Manual counterpart of RenderPage. The subclass positions the current line; each line is
		/// measured, drawn when it fits and the call is not simulated, then advanced. Returns true
		/// once the EndEditionRender block, measured with a 0.01 margin, fits on the page.
		/// </summary>
		protected virtual bool ManualRenderPage(bool Simulate)
		{
			bool Ending = false;
			_NbPages++;
			_NoPage++;
			// L'édition démarre toujours en haut de la page
			double Position = 0;
			// Dessin de l'entête de la page, on obtient sa taille
			double size = -BeginPage(Simulate, ref Position);
			// Usable height is the page size minus the header and footer heights. Example: page
			// 800, header 60 and footer 40 leave 700.
			size += GetPageSize();
			size -= EndPage(Simulate);// Footer (pied de la page)
			// 1ère protection
			if (size <= 0)
			{
				// Thrown when the header and footer leave no room, since no content could ever be
				// placed.
				throw new logger.FENBEZO_Exception(33554572);
			}
			// La taille restante de la page qui nous intéresse
			double MaxSizeOnPage = size;
			_NeedBreakPage = false;
			while (size > 0)
			{
				if (!ManualMoveCurrentLine())
				{
					// If the closing block does not fit, the page ends here and the block is tried
					// again on the next call.
					double Amount = EndEditionRender(Position, true) + 0.01;
					if (Amount > size)
						break;
					if (!Simulate)
						Amount = EndEditionRender(Position, Simulate);
					size -= Amount;
					Position += Amount;
					Ending = true;
					break;
				}
				double lenght = ManualRenderLine(Position, true);
				if (lenght > size)
					break;
				if (!Simulate)
					ManualRenderLine(Position, Simulate);
				Position += lenght;
				size -= lenght;
				ManualMoveNextLine();
				// A requested break is honoured only once this page has consumed space, so a break
				// requested before any line does not produce an empty page.
				if (_NeedBreakPage && MaxSizeOnPage != size)
				{
					break;
				}
			}
			OnPrintedPageEnded(Position, Simulate);
			// Protection : page trop petite
			if (MaxSizeOnPage == size)
			{
				throw new logger.FENBEZO_Exception(33554572);
			}
			return Ending;
		}
		protected virtual void OnBeforeEndEdition()
		{

		}

		/// <summary>
		/// Lays out one page and returns true when the closing block of the report has been placed.
		/// With Simulate true, elements are only measured, but every cursor and page counter still
		/// advances, so BeginRender has to run again before a real pass.
		/// </summary>
		public virtual bool RenderPage(bool Simulate)
		{
			// Images are built on the first page after BeginRender, one per statistic whose
			// ComputeGraphique result is not null.
			if (_HaveGraphics && !_GraphicsGenerated)
			{
				List<Stat> statistiques = GetStatistiques();
				if (statistiques.Count > 0)
				{
					_Graphiques = null;
					foreach (var Statistique in statistiques)
					{
						var Graphique = ComputeGraphique(Statistique);
						if (Graphique != null)
						{
							if (_Graphiques == null)
							{
								_Graphiques = new List<XImage>();
							}
							_Graphiques.Add(Graphique);
						}
					}
				}
				_GraphicsGenerated = true;
			}
			// Manual mode bypasses every phase below, including filters, legends and graphics.
			if (_ManualMode)
			{
				return ManualRenderPage(Simulate);
			}
			bool Ending = false; // A t’il fini d’éditer le rapport en entier??
			_NbPages++; _NoPage++;
			// L'édition démarre toujours en haut de la page
			double Position = 0, size = 0;
			// Dessin de l'entête de la page, on obtient sa taille
			size -= BeginPage(Simulate, ref Position);
			size += GetPageSize();
			size -= EndPage(Simulate);// Footer (pied de la page)
			// 1ère protection
			if (size <= 0)
			{
				throw new logger.FENBEZO_Exception(33554572);
			}
			// La taille restante de la page qui nous intéresse
			double MaxSizeOnPage = size;



			//FILTRES
			if (_WhatIamDoing == WhatIamDoingType.RenderFilters && Report.TextualShowedFilters.Count > 0 && (Report.Options & ReportOptions.Filters) > 0)
			{
				// Each phase loop follows the same pattern. When the cursor has passed the last
				// element, the closing block is measured and, if it fits, drawn and the phase
				// advanced. Otherwise the next element is measured, drawn only when its height is
				// strictly below the remaining size, and the cursor moves on. An element that does
				// not fit closes the block for this page without deducting the block's height, and
				// the phase resumes on the next page with a fresh Start call.
				StartRenderFilters(Position, true, Simulate);
				while (size > 0)
				{
					if (_IndexNextFilter >= Report.TextualShowedFilters.Count)
					{
						double Amount = EndRenderFilters(Position, true,true);
						if (Amount > size)
							break;
						if (!Simulate)
							EndRenderFilters(Position, true,false);
						size -= Amount;
						Position += Amount;
						_WhatIamDoing = WhatIamDoingType.RenderComparativeFilters ;
						break;

					}
					FilterShowData fsd = Report.TextualShowedFilters[_IndexNextFilter];
					double l = RenderFilterLine(Position, fsd, true, true);
					if (l < size)
					{
						if (!Simulate)
							RenderFilterLine(Position, fsd, true, false);
					}
					else
					{
						EndRenderFilters(Position, true, Simulate);
						break;
					}
					size -= l;
					Position += l;
					_IndexNextFilter++;
				}
			}else
			{
				// Reached when this phase is not current, when there are no main filters, or when
				// the Filters option is off; the state moves to the comparative filters.
				_WhatIamDoing = WhatIamDoingType.RenderComparativeFilters;
			}

			//COMPARATIVE FILTERS
			if (_WhatIamDoing == WhatIamDoingType.RenderComparativeFilters && Report.TextualShowedComparativeFilters.Count > 0 && (Report.Options & ReportOptions.Filters) > 0)
			{
				// Same pattern with MainFilter false, for the comparative filters.
				StartRenderFilters(Position, false, Simulate);
				while (size > 0)
				{
					if (_IndexNextComparativeFilter >= Report.TextualShowedComparativeFilters.Count)
					{
						double Amount = EndRenderFilters(Position, false, true);
						if (Amount > size)
							break;
						if (!Simulate)
							EndRenderFilters(Position, false, false);
						size -= Amount;
						Position += Amount;
						_WhatIamDoing = WhatIamDoingType.RenderSortsLegend;
						break;

					}
					FilterShowData fsd = Report.TextualShowedComparativeFilters[_IndexNextComparativeFilter];
					double l = RenderFilterLine(Position, fsd, false,true);
					if (l < size)
					{
						if (!Simulate)
							RenderFilterLine(Position, fsd, false,false);
					}
					else
					{
						EndRenderFilters(Position, false, Simulate);
						break;
					}
					size -= l;
					Position += l;
					_IndexNextComparativeFilter++;
				}
			}
			else
			{
				_WhatIamDoing = WhatIamDoingType.RenderSortsLegend;
			}


			//LÉGENDE DES TRIS
			if (_WhatIamDoing == WhatIamDoingType.RenderSortsLegend && (Report.Options & ReportOptions.SortLegend)>0)
			{
				// Runs only with the SortLegend option set; the rows come from SortsExplained.
				StartRenderSortsLegend(Position,Simulate);
				while (size > 0)
				{
					if (_IndexNextSortsLegend >= SortsExplained.Count)
					{
						double Amount = EndRenderSortsLegend(Position,true);
						if (Amount > size)
							break;
						if (!Simulate)
							EndRenderSortsLegend(Position, false);
						size -= Amount;
						Position += Amount;
						_WhatIamDoing = WhatIamDoingType.RenderLegend;
						break;

					}
					string[] element = SortsExplained[_IndexNextSortsLegend];
					double l = RenderSortsLegendLine(Position, element, true);
					if (l < size)
					{
						if (!Simulate)
							RenderSortsLegendLine(Position, element,false);
					}
					else
					{
						EndRenderSortsLegend(Position,Simulate);
						break;
					}
					size -= l;
					Position += l;
					_IndexNextSortsLegend++;
				}
			}
			else
			{
				_WhatIamDoing = WhatIamDoingType.RenderLegend;
			}


			//LÉGENDE
			if (_WhatIamDoing == WhatIamDoingType.RenderLegend)
			{
				// The entries are the distinct titles gathered in BeginRender.
				StartRenderLegend(Position,Simulate);
				while (size > 0)
				{
					if (_IndexNextLegend >= _vep_legends.Length)
					{
						double Amount = EndRenderLegend(Position,true);
						if (Amount > size)
							break;
						if (!Simulate)
							EndRenderLegend(Position, false);
						size -= Amount;
						Position += Amount;
						_WhatIamDoing = WhatIamDoingType.RenderGraphiques;
						break;

					}
					VisualElementParameter element = _vep_legends[_IndexNextLegend];
					double l = RenderLegendLine(Position, element, true);
					if (l < size)
					{
						if (!Simulate)
							RenderLegendLine(Position, element, false);
					}
					else
					{
						EndRenderLegend(Position,Simulate);
						break;
					}
					size -= l;
					Position += l;
					_IndexNextLegend++;
				}
			}
			else
			{
				_WhatIamDoing = WhatIamDoingType.RenderGraphiques;
			}
			//GRAPHIQUES
			if (_WhatIamDoing == WhatIamDoingType.RenderGraphiques)
			{
				StartRenderGraphiques(Position, Simulate);
				// With no images, the phase stays current and nothing is drawn here; the data line
				// loop below still runs on this page.
				if (_Graphiques != null)
				{
					while (size > 0)
					{
						if (_IndexNextGraphique >= _Graphiques.Count)
						{
							double Amount = EndRenderGraphiques(Position,true);
							if (Amount > size)
								break;
							if (!Simulate)
								EndRenderGraphiques(Position, false);
							size -= Amount;
							Position += Amount;
							_WhatIamDoing = WhatIamDoingType.RenderEdition;
							break;

						}
						XImage element = _Graphiques[_IndexNextGraphique];
						double l = RenderGraphique(Position, element, true);
						if (l < size)
						{
							if (!Simulate)
								RenderGraphique(Position, element, false);
						}
						else
						{
							EndRenderGraphiques(Position,Simulate);
							break;
						}
						size -= l;
						Position += l;
						_IndexNextGraphique++;
					}
				}
			}else
			{
				// Outside the graphics phase, the column headers are placed at the current
				// position. Simulate is passed as the evaluate flag, so a simulation only measures
				// them.
				double Amount = RenderColumnsHeader(Position, Simulate);
				size -= Amount;
				Position += Amount;
			}

			//EDITION DU RAPPORT

			int NbElements = 0;
			// NbElements counts the lines placed on this page. The first one triggers the column
			// headers, and surveys are told when a line is the first on its page.
			NoLineInLastBlock = 0;
			while (size > 0)
			{
				// Past the last line, OnBeforeEndEdition runs and the closing block is measured
				// with a 0.01 margin. If the block does not fit, the page ends and both run again
				// on the next call.
				if (_IndexNextElement >= DataSetLines.Count)
				{
					OnBeforeEndEdition();
					double Amount = EndEditionRender(Position, true) + 0.01;
					// Fin
					if (Amount > size)
						break;
					if (!Simulate)
						Amount = EndEditionRender(Position, Simulate) + 0.01;
					size -= Amount;
					Position += Amount ;
					Ending = true;
					break;
				}
				DataSetLine DataLine = DataSetLines[_IndexNextElement];
				if (ControlDataLine(DataLine))
				{
					bool Limited = true;
					// Calcul du niveau
					int NoNiveau = DataLine.Level - 1;
					// Controle du ResultLimitation
					if (DataLine.DetailLevel > 0)
					{
						// When the detail level changes, the counters for this detail level and
						// every higher-numbered one restart at 0.
						if (_LastIndexDetail != DataLine.DetailLevel)
						{
							for (int i = DataLine.DetailLevel - 1; i < _NbElementsInDetails.Length; i++)// Reset pendant le montage
								_NbElementsInDetails[i] = 0;
						}
						// Limited becomes false once this detail level has already shown
						// LimitResults lines. Example: with LimitResults 3 and a counter at 3, the
						// fourth line is over the limit; a LimitResults of 0 means no limit.
						if (ReportDataSet._DetailsDef[DataLine.DetailLevel - 1].LimitResults > 0 &&
							ReportDataSet._DetailsDef[DataLine.DetailLevel - 1].LimitResults <= _NbElementsInDetails[DataLine.DetailLevel - 1])
						{
							Limited = false;
						}

					}
					else if (DataLine.Level > 0)
					{
						// A change of level resets the counters from this level on, and
						// OnChangeLevel receives the previous level.
						if (_LastIndexLevel != DataLine.Level)// Changement de totalisation
						{
							for (int i = NoNiveau; i < _NbElementsInLevels.Length; i++)// Reset pendant le montage
								_NbElementsInLevels[i] = 0;
							OnChangeLevel(_LastIndexLevel, DataLine);
						}
						if (ReportDataSet._LevelsDef[NoNiveau].LimitResults > 0 &&
							ReportDataSet._LevelsDef[NoNiveau].LimitResults <= _NbElementsInLevels[NoNiveau])
						{
							Limited = false;
						}
					}

					if (Limited && DataLine.IsShown())
					{

						// Le niveau demande un changement de page
						if (DataLine.DetailLevel == 0 && NbElements > 0 && _IndexNextElement > 1)
						{
							if (DataLine.Level > 0 &&
								ReportDataSet._LevelsDef[NoNiveau].BreakPage)
							{
								break;
							}
						}
						// A line whose level or detail level does not ProvideTotal is given no
						// height, is not drawn and does not count as a placed element; its surveys
						// are still checked.
						bool ExplicitlyHasLevel = true;
						if (DataLine.Level > 0)
						{
							if (!DataLine.Set._LevelsDef[DataLine.Level - 1].ProvideTotal)
							{
								ExplicitlyHasLevel = false;
							}
							if (DataLine.DetailLevel > 0 &&
								!DataLine.Set._DetailsDef[DataLine.DetailLevel - 1].ProvideTotal)
							{
								ExplicitlyHasLevel = false;
							}
						}
						// Lines at the deepest level without a detail level extend the current
						// block count, and shown lines of any other level restart it. Detail lines
						// of the deepest level leave it unchanged.
						if (DataLine.Level == ReportDataSet._nbLevels)
						{
							if (DataLine.DetailLevel == 0)
								NoLineInLastBlock++;
						}
						else
						{
							NoLineInLastBlock = 0;
						}
						// Counted before the fit test, so it feeds the LimitResults check of the
						// following lines.
						if (DataLine.DetailLevel > 0)
							_NbElementsInDetails[DataLine.DetailLevel - 1]++;
						else if (DataLine.Level > 0)
							_NbElementsInLevels[NoNiveau]++;
						double l;
						if (ExplicitlyHasLevel)
							l = RenderLine(Position, DataLine, true);
						else
							l = 0;
						// Contrôle si on est en alerte
						bool InAlertSurvey = false;
						// Each survey is checked in measurement mode, and the height of each
						// triggered alert is added to the line height. The second argument tells
						// the survey whether this is the first line on the page.
						foreach (var Survey in ReportDataSet._SurveysDef)
						{
							// controle sur les alerte
							if (Survey.Check(DataLine,NbElements==0))
							{
								l += OnSurveyAlert(Position, Survey, DataLine, true);
								InAlertSurvey = true;
							}
						}

						if (ExplicitlyHasLevel)
						{
							// Before the first line of a page, the column headers are measured. If
							// headers and line together leave no space, the page ends and the line
							// is retried on the next call.
							if (NbElements == 0)
							{
								// Le(s) header(s) des colonnes
								double Q = RenderColumnsHeader(Position, true);
								if (size <= Q + l)
									break;
								if (!Simulate)
									RenderColumnsHeader(Position, Simulate);
								size -= Q;
								Position += Q;
							}

							if (l >= size)//on teste l'élément courant
								break;
							if (DataLine.Level > 0 && DataLine.DetailLevel == 0)
							{
								_LastVisibleLevels[NoNiveau] = DataLine.Key;
							}
							if (!Simulate)
							{
								double nextOffset = 0;
								// Alerts flagged by the check above are drawn first, stacked from
								// Position, and the line is drawn below them.
								if (InAlertSurvey)
								{
									foreach (var Survey in ReportDataSet._SurveysDef)
									{
										if (Survey.LookChecked())
										{
											// controle sur les alertes
											nextOffset += OnSurveyAlert(Position + nextOffset, Survey, DataLine, false);
										}
									}
								}
								RenderLine(Position + nextOffset, DataLine, false);
								_LastVisibleLine = DataLine;
							}
							NbElements++;
						}
						_LastIndexLevel = DataLine.Level;
						_LastIndexDetail = DataLine.DetailLevel;
						size -= l;
						Position += l;
					}
					else
					{
						_LastIndexLevel = DataLine.Level;
						_LastIndexDetail = DataLine.DetailLevel;
						// Hidden or over-limit lines skip their following descendants. The cursor
						// advances past every following line whose level number is greater than
						// NextLevel, then steps back one because the increment at the end of the
						// loop moves it forward again. Over the limit, NextLevel is lowered by
						// one, so the following siblings are skipped too. Example: a hidden level
						// 2 line skips the following level 3 lines and stops before the next level
						// 2 or level 1 line.
						if (DataLine.DetailLevel > 0)
						{
							// On passe au suivant de niveau différent
							int NextLevel = DataLine.DetailLevel;
							if (!Limited)
								NextLevel--;
							do
							{
								_IndexNextElement++;
								if (_IndexNextElement >= DataSetLines.Count)
									break;
								DataLine = DataSetLines[_IndexNextElement];
							} while (DataLine.DetailLevel > NextLevel);
							_IndexNextElement--;
						}
						else
						{
							// On passe au suivant de niveau différent
							int NextLevel = DataLine.Level;
							if (!Limited)
								NextLevel--;
							do
							{
								_IndexNextElement++;
								if (_IndexNextElement >= DataSetLines.Count)
									break;
								DataLine = DataSetLines[_IndexNextElement];
							} while (DataLine.Level > NextLevel);
							_IndexNextElement--;
						}
					}
				}
				else
				{
					_LastIndexLevel = DataLine.Level;
					_LastIndexDetail = DataLine.DetailLevel;
				}
				// Reached for every line examined, whether placed or skipped. The break statements
				// above bypass it, so the current line is retried on the next page.
				_IndexNextElement++;
			}
			OnPrintedPageEnded(Position, Simulate);
			// Protection : page trop petite
			if (MaxSizeOnPage == size)
			{
				// As in ManualRenderPage, a page that consumed no space is rejected instead of
				// being produced again on every call.
				throw new logger.FENBEZO_Exception(33554572);
			}
			return Ending;
		}

		public event EventHandler AfterRenderingInit;

		/// <summary>
		/// Attaches the data set, so it must precede BeginRender, and builds the sort legend text
		/// from the first level's sort description. Sorted descriptors with a column use that
		/// column's title, and those with an empty column UID use the reference title; any other
		/// descriptors are skipped.
		/// </summary>
		public virtual void Render(DataSet DataSet)
		{		
			ReportDataSet = DataSet;
			Report = ReportDataSet.Report;
			DataSetLines = ReportDataSet.Datas;
			SortsExplained.Clear();

			if (ReportDataSet._LevelsDef.Length > 0 && ReportDataSet._LevelsDef[0].SortDescription.ToSort.Count > 0)
			{
				DataSetSorter dss = ReportDataSet._LevelsDef[0].SortDescription;
				String orderExplanation = "";
				// Each sorted column is appended as SortType formatted with an empty first
				// argument, giving the separator, then the title and its lowercase order
				// description. The leading separator is cut off afterwards using the length of
				// SortType formatted with two empty strings. Example with the untranslated
				// pattern: columns A and B give ", puis par A (...), puis par B (...)", which is
				// cut to "A (...), puis par B (...)".
				string SortType = LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "{0}, puis par {1}");
				foreach (DataSetSorter.Descriptor cds in dss.ToSort)
				{
					if (cds.Order != ReportSortOrder.NotSorted)
					{
						if (cds.Column != null)
						{
							orderExplanation += String.Format(SortType, "", cds.Column.CompleteLocalizedTitle) + " (" + ReturnDescription(ReportDataSet.RenderCulture, cds.Order).ToLower() + ")";
						}
						else if (cds.ColumnUID == "")
						{
							string RefDesc = this.Report.RefTitle[ReportDataSet.RenderCulture];
							if (RefDesc == "")
							{
								RefDesc = LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Référence");
							}
							orderExplanation += String.Format(SortType, "", RefDesc) + " (" + ReturnDescription(ReportDataSet.RenderCulture, cds.Order).ToLower() + ")";
						}
					}
				}
				if (orderExplanation.Length > 0)
				{
					SortsExplained.Add(new string[] { LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Tri de l'édition"), orderExplanation.Substring(String.Format(SortType, "", "").Length )});
				}
			}
			DataSet.InitBiggestValues();
			if (AfterRenderingInit != null)
			{
				AfterRenderingInit(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// Reuses the data set attached to another formater.
		/// </summary>
		public void Render(VReportFormater Formater)
		{
			Render(Formater.ReportDataSet);
		}

		/// <summary>
		/// Exposes the data walk cursor, which stays on a line that did not fit until a later page
		/// places it.
		/// </summary>
		public int GetRenderingLineIndex()
		{
			return _IndexNextElement;
		}
	}
}

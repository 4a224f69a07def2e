/*
 * Builds and runs a configurable analysis report. The EMEdition parameters (levels, details and
 * columns) are turned into a VReport description, a QueryPlan derives SQL from it, and the result
 * rows are collected into a DataSet that formatters render. Compute is the main path: it calls
 * PreCompute to initialize elements, lay out data slots and run the plan, then applies the main
 * and basic filters, checks currencies, streams rows into CollectData, and repeats the query pass
 * for an optional comparative filter through CollectComparativeData before computing evolutions
 * and rendering. The filter components given to SetFilters and SetComparativeFilters, the last
 * DataSet and the SQL filters recorded at the end of Compute are state shared across calls.
 * FilterChanged and the filter-extraction methods rely on a prior Compute.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using TemplateObjet;
using TemplateObjet.API;
using IOLicence.Distribution;
using LoadResources;
using Filters;
using Filters.Extractor;
using Filters.Extractor.Filters;
using InfosReaders;
using static PlugIns.PluginSelectList;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using ManagedReports.Constantes;
using ManagedReports.Elements;
using ManagedReports.Params;
using ManagedReports.QueryComputer;
using VReport;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Formaters;
using VReport.Graphs;
using VReport.Graphs.TypeDonnees;
using VReport.ReportDatas;

namespace ManagedReports
{
	public class ManagedReport
	{
		/// <summary>
		/// Edition definition used by every computation; the setter only swaps the object and
		/// leaves the last DataSet and the filter components untouched.
		/// </summary>
		public ManagedReports.Params.EMEdition Parametres
		{
			get
			{
				return this._Params;
			}
			set
			{
				this._Params = value;
			}
		}

		/// <summary>
		/// Rights passed to each element's Initialize; the constructor falls back to the context's
		/// rights when none are given.
		/// </summary>
		public IOLicence.Rights UserRights;
		/// <summary>
		/// Connection pool from the context, used for connections, the base schema, shop loading
		/// and every query reader.
		/// </summary>
		public readonly RepGestionSQL.ISqlConnectionsPool DbLinker;

		/// <summary>
		/// Filtering query text produced by the QueryPlan during the last PreCompute; empty until
		/// one has run.
		/// </summary>
		public string FilterQuery
		{
			get
			{
				return this._FilterQuery;
			}
		}

		/// <summary>
		/// True when the main component's SQL filter differs from the one recorded at the end of
		/// the last Compute, or the comparative filter did. Example: after a Compute with main
		/// filter "X", changing it to "Y" makes this true until the next Compute records "Y". With
		/// no main component it is always false.
		/// </summary>
		public bool FilterChanged
		{
			get
			{
				bool result;
				if (this._MainExtractComponent == null)
				{
					result = false;
				}
				else if (this._LastMainSQLFilter != this._MainExtractComponent.SQLFilter)
				{
					result = true;
				}
				else if (this._ComparativeExtractComponent == null)
				{
					// With no comparative component now, a non-empty recorded comparative filter
					// means a comparative filter was used in the last run, so this counts as a
					// change.
					result = (this._LastComparativeSQLFilter != "");
				}
				else
				{
					result = (this._LastComparativeSQLFilter != this._ComparativeExtractComponent.SQLFilter);
				}
				return result;
			}
		}

		internal ManagedReports.Params.EMEdition _Params;
		/// <summary>
		/// Passed as the last argument of ApplyFilters for the main filter pass; the basic-filter
		/// passes always pass false.
		/// </summary>
		public bool PublishFilters;
		private string _FilterQuery;
		public ManagedReports.Elements.EMElementLibrary ElementsCollection;
		/// <summary>
		/// Both recorded values are set only at the end of a successful Compute and are compared by
		/// FilterChanged.
		/// </summary>
		private string _LastMainSQLFilter;
		private string _LastComparativeSQLFilter;
		/// <summary>
		/// DataSet of the last Compute; CollectData and CollectComparativeData add rows to it, and
		/// RefreshOptions, CanExtractToFilter and ExtractToXMLFilter read it.
		/// </summary>
		private VReport.ReportDatas.DataSet _EditionSet;
		private Filters.FilterComponent _MainExtractComponent;
		private Filters.FilterComponent _ComparativeExtractComponent;
		private List<EMEditionColumn> _wrkColumns;
		private List<EMEditionLevel> _wrkLevels;
		private List<EMEditionDetail> _wrkDetails;
		/// <summary>
		/// When true, Compute does not throw MultiMoneyReportException when more than one currency
		/// is found.
		/// </summary>
		private bool _ByPassMoneyChecks;
		public bool MoneyChecksByPass
		{
			get
			{
				return this._ByPassMoneyChecks;
			}
			set
			{
				this._ByPassMoneyChecks = value;
			}
		}

		public TemplateObjet.ParamsControl.IParamsValues UserParams;
		/// <summary>
		/// When true, Compute rewrites queries that read "_view_" tables so they read temporary
		/// copies of those tables instead.
		/// </summary>
		public bool UseSolidView;
		/// <summary>
		/// Culture handed to DataSet creation and named in the timing log; the constructor sets it
		/// to the current culture.
		/// </summary>
		public CultureInfo RenderCulture;

		/// <summary>
		/// Stores the main filter component and copies the RQ option into its RestrictQuarantines.
		/// The option is read at call time, so Parametres must be set first and this called again
		/// if EMOptions changes. A null component is accepted; PreCompute then creates a default
		/// one.
		/// </summary>
		public void SetFilters(Filters.FilterComponent Filters)
		{
			this._MainExtractComponent = Filters;
			if (this._MainExtractComponent != null)
			{
				this._MainExtractComponent.RestrictQuarantines = ((this.Parametres.EMOptions & ManagedReports.Constantes.EMEditionOptions.RQ) > ManagedReports.Constantes.EMEditionOptions.Default);
			}
		}

		/// <summary>
		/// A non-null component switches PreCompute and Compute into comparative mode (extra clone
		/// columns and a second query pass); null turns it off.
		/// </summary>
		public void SetComparativeFilters(Filters.FilterComponent Filters)
		{
			this._ComparativeExtractComponent = Filters;
			if (this._ComparativeExtractComponent != null)
			{
				this._ComparativeExtractComponent.RestrictQuarantines = ((this.Parametres.EMOptions & ManagedReports.Constantes.EMEditionOptions.RQ) > ManagedReports.Constantes.EMEditionOptions.Default);
			}
		}

		/// <summary>
		/// Raised by PreCompute once the QueryPlan exists and its start indexes are set, but before
		/// Work, so handlers can change the plan that will run.
		/// </summary>
		public event ManagedReport.AlterCervoWorkEventHandler AlterCervoWork;

		/// <summary>
		/// PreOrder is called on the live parameters before wrapping, so the edition itself is
		/// changed by this call.
		/// </summary>
		public DistributionFile<EMEdition> GetDistribution()
		{
			this._Params.PreOrder();
			return new DistributionFile<EMEdition>(this._Params);
		}

		/// <summary>
		/// Replaces the parameters wholesale; elements are sorted only by LoadReport and
		/// initialized only by InitializeElements or PreCompute.
		/// </summary>
		public void LoadFromDistribution(DistributionFile<EMEdition> Distribution)
		{
			this._Params = Distribution.Data;
		}

		/// <summary>
		/// When a handler is attached, Compute uses its return value as the DataSet instead of
		/// building one; with several handlers, the usual multicast rule keeps only the last return
		/// value.
		/// </summary>
		public event ManagedReport.CreateDataSetEventHandler CreateDataSet;

		public void InvalidateStyle()
		{
		}

		public void InvalidateData()
		{
		}

		/// <summary>
		/// Sets defaults, then takes the pool, user parameters and rights from the context. Without
		/// an element library one is loaded from the database, which needs a working connection at
		/// construction time. The author is written as "username (licence name)", and the path and
		/// title are set only for the current culture.
		/// </summary>
		public ManagedReport(RepGestionBase.ContexteMetier ctx, ManagedReports.Elements.EMElementLibrary elementsCollection = null, IOLicence.Rights userRights = null)
		{
			this.PublishFilters = true;
			this._FilterQuery = "";
			this._LastMainSQLFilter = "";
			this._LastComparativeSQLFilter = "";
			this._Params = new ManagedReports.Params.EMEdition();
			this.UseSolidView = true;
			this._wrkColumns = new List<EMEditionColumn>();
			this._wrkLevels = new List<EMEditionLevel>();
			this._wrkDetails = new List<EMEditionDetail>();
			this.DbLinker = ctx.Pool;
			this.UserParams = ctx.UserParams;
			this.UserRights = ((userRights == null) ? ctx.Rights : userRights);
			this.ElementsCollection = (elementsCollection ?? ManagedReports.Elements.EMElementLibrary.CreateFromBdd(ctx, false));
			this._Params.Author = string.Format("{0} ({1})", this.UserParams.Username, this.UserParams.Licence.Name);
			this._Params.DateCreate = DateTime.Now;
			this._Params.DateLastModif = DateTime.Now;
			this._Params.Path[LoadPack.CurrentCulture] = LoadPack.Translate("Mes analyses");
			this._Params.Title[LoadPack.CurrentCulture] = LoadPack.Translate("Rapport sans nom");
			this.RenderCulture = LoadPack.CurrentCulture;
		}

		/// <summary>
		/// Sorts columns, levels and details by their order value and advances the optional
		/// progress stats through steps 0 and 1 of 3.
		/// </summary>
		public void LoadReport(ProgressTraitment Traitment, ProgressStats Stats = null)
		{
			if (Stats != null)
			{
				Stats.ChangeToStep(0, 3);
				Stats.CurrentNbMade++;
			}
			this._Params.Columns.Sort(new Comparison<EMEditionColumn>(EMEditionElement<ColumnParameter>.SortByOrder));
			this._Params.Levels.Sort(new Comparison<EMEditionLevel>(EMEditionElement<LevelParameter>.SortByOrder));
			this._Params.Details.Sort(new Comparison<EMEditionDetail>(EMEditionElement<DetailParameter>.SortByOrder));
			if (Stats != null)
			{
				Stats.ChangeToStep(1, 3);
				Stats.CurrentNbMade++;
			}
		}

		/// <summary>
		/// Initializes every column, level and detail on its own. A failure is logged as a warning
		/// and the loop continues, so one bad element leaves itself uninitialized without stopping
		/// the others.
		/// </summary>
		public void InitializeElements(ProgressTraitment initTraitment)
		{
			foreach (EMEditionColumn eMEditionColumn in this._Params.Columns)
			{
				try
				{
					if (eMEditionColumn.ColumnsDetail != null)
					{
						// Column details are turned off temporarily whenever a comparative filter
						// is set.
						eMEditionColumn.ColumnsDetail.TemporaryDeactivated = (this._ComparativeExtractComponent != null);
					}
					eMEditionColumn.Initialize(initTraitment, this.UserRights, this.ElementsCollection);
				}
				catch (Exception exception)
				{
					initTraitment.Logs.Warning(exception);
				}
			}
			foreach (EMEditionLevel eMEditionLevel in this._Params.Levels)
			{
				try
				{
					eMEditionLevel.Initialize(initTraitment, this.UserRights, this.ElementsCollection);
				}
				catch (Exception exception2)
				{
					initTraitment.Logs.Warning(exception2);
				}
			}
			foreach (EMEditionDetail eMEditionDetail in this._Params.Details)
			{
				try
				{
					eMEditionDetail.Initialize(initTraitment, this.UserRights, this.ElementsCollection);
				}
				catch (Exception exception3)
				{
					initTraitment.Logs.Warning(exception3);
				}
			}
		}

		/// <summary>
		/// Rebuilds the progress steps: four fixed steps (building, server query, data shaping,
		/// filter update) plus one per formater. These match the ChangeToStep calls in Compute,
		/// which advance one step per phase and one per formater. Example: two formaters give six
		/// steps, indexes 0 to 5.
		/// </summary>
		public static void StepsCompute(ProgressTraitment Traitment, CultureInfo Culture, params VReportFormater[] Formaters)
		{
			Traitment.Stats.ClearSteps();
			Traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Construction de l'édition"), LoadPack.Translate("Le logiciel rassemble vos demandes afin de composer de lui même les interrogations serveurs à effectuer..."), false));
			Traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Interrogation du serveur"), LoadPack.Translate("Les requêtes sont envoyées au serveur de bases de données, ce dernier calcule le résultat et le renvoi. Cette opération peut prendre beaucoup de temps..."), false));
			Traitment.Stats.AddStep(new ProgressStep(LoadPack.StringFormat("Mise en forme des données en {0}", new object[]
			{
				Culture.DisplayName
			}), LoadPack.Translate("Les données collectées sont mises en forme, puis triées, enfin, les formules et calculs sont appliqués..."), false));
			Traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Mise à jour des filtres"), LoadPack.Translate("Le logiciel interroge le serveur afin de mettre les filtres sélectionnés à jour..."), false));
			if (Formaters != null)
			{
				foreach (VReportFormater vreportFormater in Formaters)
				{
					Traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate(vreportFormater.ToString()), LoadPack.Translate("Les données sont formatées, stylisées et exportées à votre convenance avant de vous être finalement affichées..."), false));
				}
			}
		}

		/// <summary>
		/// Handler for each result set of the main pass. One buffer sized to NbDataWaited is
		/// allocated per result set and refilled for every row. Relevance comes from the query when
		/// it is an MRSQLSelectQuery and is NotAnalysable otherwise. CancelCheck on each row lets a
		/// long read be cancelled.
		/// </summary>
		private void CollectData(SQLDirectReader Reader, RepGestionSQL.SQLReaderResult ReaderResult)
		{
			object[] array = new object[this._EditionSet.NbDataWaited];
			DataRelevance relevance = DataRelevance.NotAnalysable;
			if (ReaderResult.Query is ManagedReports.QueryComputer.MRSQLSelectQuery)
			{
				relevance = ((ManagedReports.QueryComputer.MRSQLSelectQuery)ReaderResult.Query).Relevance;
			}
			while (ReaderResult.DataReader.Read())
			{
				Reader.CancelCheck();
				ReaderResult.DataReader.GetValues(array);
				this._EditionSet.AddData2(relevance, array);
			}
		}

		/// <summary>
		/// Spreads each comparative row over the full data layout. The first StartIndexColumns
		/// fields (levels and details) are copied, the main-filter column slots up to
		/// StartIndexForComparativeData are left null, then the remaining fields follow. Example:
		/// StartIndexColumns 2, StartIndexForComparativeData 5 and row [a,b,c,d,e] give
		/// [a,b,null,null,null,c,d,e].
		/// </summary>
		private void CollectComparativeData(SQLDirectReader Reader, RepGestionSQL.SQLReaderResult ReaderResult)
		{
			QueryPlan queryPlan = (QueryPlan)Reader.ContextData;
			object[] array = new object[this._EditionSet.NbDataWaited];
			while (ReaderResult.DataReader.Read())
			{
				object[] array2 = new object[ReaderResult.DataReader.FieldCount];
				Reader.CancelCheck();
				ReaderResult.DataReader.GetValues(array2);
				int num = 0;
				for (int i = 0; i < queryPlan.StartIndexColumns; i++)
				{
					array[num++] = array2[i];
				}
				for (int j = queryPlan.StartIndexColumns; j < queryPlan.StartIndexForComparativeData; j++)
				{
					array[num++] = null;
				}
				for (int k = queryPlan.StartIndexColumns; k < array2.Length; k++)
				{
					array[num++] = array2[k];
				}
				this._EditionSet.AddData(array);
			}
		}

		/// <summary>
		/// Builds one sorter from SortUID and shares that same instance among every level and
		/// detail of the report.
		/// </summary>
		public void RecomputeSorting(VReport.VReport Report)
		{
			DataSetSorter sortDescription = new DataSetSorter(this._Params.SortUID);
			foreach (VReport.Configuration.LevelParameter levelParameter in Report.LevelsDesc)
			{
				levelParameter.SortDescription = sortDescription;
			}
			foreach (VReport.Configuration.DetailParameter detailParameter in Report.DetailsDesc)
			{
				detailParameter.SortDescription = sortDescription;
			}
		}

		/// <summary>
		/// Runs a full PreCompute, which includes the query plan work, then gathers the tables of
		/// the visible levels' template elements. It returns "no_critmod" when any of them is
		/// critmod or modele, and "" otherwise.
		/// </summary>
		public string GuessSelector(RepGestionBase.ContexteMetier ctx)
		{
			this.PreCompute(ctx);
			HashSet<string> hashSet = new HashSet<string>();
			foreach (EMEditionLevel eMEditionLevel in this._Params.Levels)
			{
				if (eMEditionLevel.Visible && eMEditionLevel.TemplateElement != null)
				{
					foreach (string item in eMEditionLevel.TemplateElement.Tables)
					{
						hashSet.Add(item);
					}
				}
			}
			if (hashSet.Contains("critmod") || hashSet.Contains("modele"))
			{
				return "no_critmod";
			}
			return "";
		}

		/// <summary>
		/// Runs the same preparation as Compute but discards both the plan and the report.
		/// </summary>
		public void PreCompute(RepGestionBase.ContexteMetier ctx)
		{
			QueryPlan queryPlan;
			this.PreCompute(ctx, null, out queryPlan);
		}

		/// <summary>
		/// Pre-fills a debugger with header entries, then lets the plan write into it during
		/// PreCompute; the queries are planned but not executed.
		/// </summary>
		public QueryPlanDebugger Explain(RepGestionBase.ContexteMetier ctx)
		{
			QueryPlanDebugger debugLog = this.CreateQueryPlanDebugger(ctx.ProgressTraitment);
			QueryPlan queryPlan;
			this.PreCompute(ctx, debugLog, out queryPlan);
			return debugLog;
		}

		/// <summary>
		/// Fresh filter component built from the user's XML filter with the built-in categories
		/// added. It serves as the default main filter and as a scratch copy in Compute, so the
		/// caller's components are not modified there.
		/// </summary>
		public virtual Filters.FilterComponent GetNewFilterComponent()
		{
			UserFilterComponent userFilterComponent = new UserFilterComponent(this.DbLinker, this.UserParams, this.UserParams.XmlFilter);
			userFilterComponent.AddBuiltinCategories();
			return userFilterComponent;
		}

		public InfosMonnaie[] GetFilterMoneyUsed(InfosMagasins magasins)
		{
			return this.GetFilterMoneyUsed(null, magasins, this._MainExtractComponent, this._ComparativeExtractComponent);
		}

		/// <summary>
		/// Returns the currencies a report would mix. The result is empty unless some computed
		/// level, detail or column is money-typed and the main component allows several currencies.
		/// Otherwise it lists the currencies selected by the main component, then adds the second
		/// component's ones not already present. Shops are loaded from the base when none are
		/// given.
		/// </summary>
		public InfosMonnaie[] GetFilterMoneyUsed(ProgressTraitment traitment, InfosMagasins magasins, Filters.FilterComponent mainFilterComponent, Filters.FilterComponent secondFilterComponent)
		{
			bool flag = false;
			foreach (EMEditionLevel eMEditionLevel in this._Params.Levels)
			{
				if (eMEditionLevel.Compute)
				{
					if (eMEditionLevel._Element.Type == ElementFieldType.Money || eMEditionLevel._Element.Type == ElementFieldType.CppMoney)
					{
						flag = true;
					}
				}
			}
			foreach (EMEditionDetail eMEditionDetail in this._Params.Details)
			{
				if (eMEditionDetail.Compute)
				{
					if (eMEditionDetail._Element.Type == ElementFieldType.Money || eMEditionDetail._Element.Type == ElementFieldType.CppMoney)
					{
						flag = true;
					}
				}
			}
			foreach (EMEditionColumn eMEditionColumn in this._Params.Columns)
			{
				if (eMEditionColumn.Compute)
				{
					if (eMEditionColumn._Element.Type == ElementFieldType.Money || eMEditionColumn._Element.Type == ElementFieldType.CppMoney)
					{
						flag = true;
					}
				}
			}
			// Short-circuit: the main component is only dereferenced once a money-typed element
			// has been found.
			if (!flag || !mainFilterComponent.CanMultiMonnaies())
			{
				return new InfosMonnaie[0];
			}
			if (magasins == null)
			{
				magasins = InfosReaders.InfosMagasin.CreateFromBase(traitment, this.DbLinker, this.GetNewFilterComponent());
			}
			List<InfosMonnaie> list = new List<InfosMonnaie>();
			list.AddRange(magasins.GetSelectedMonnaies(mainFilterComponent));
			if (secondFilterComponent != null)
			{
				foreach (InfosMonnaie infosMonnaie in magasins.GetSelectedMonnaies(secondFilterComponent))
				{
					if (!list.Contains(infosMonnaie))
					{
						list.Add(infosMonnaie);
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Keeps the clones made in PreCompute in step with their source column. The
		/// comparative-filter column shows only if the source is visible and CompareWF is set, and
		/// both evolution columns follow the source's visibility.
		/// </summary>
		public void AssureComparativeColumnsAreGood()
		{
			foreach (EMEditionColumn eMEditionColumn in this._Params.Columns)
			{
				if (eMEditionColumn.CompareModeFilter2Column != null)
				{
					eMEditionColumn.CompareModeFilter2Column.Visible = (eMEditionColumn.Visible && eMEditionColumn.CompareWF);
				}
				if (eMEditionColumn.CompareModeEvolutionPercColumn != null)
				{
					eMEditionColumn.CompareModeEvolutionPercColumn.Visible = eMEditionColumn.Visible;
				}
				if (eMEditionColumn.CompareModeEvolutionQteColumn != null)
				{
					eMEditionColumn.CompareModeEvolutionQteColumn.Visible = eMEditionColumn.Visible;
				}
			}
		}

		/// <summary>
		/// Builds a debug tree titled with the report title, holding the product version, the
		/// database driver type with its server version, and the edition UID with braces turned
		/// into quotes. The borrowed connection is given back in finally even if reading it fails.
		/// </summary>
		private QueryPlanDebugger CreateQueryPlanDebugger(ProgressTraitment Traitment)
		{
			QueryPlanDebugger queryPlanDebugger = new QueryPlanDebugger(LoadPack.StringFormat("Calcul du plan de requêtes pour le rapport «{0}»", new object[]
			{
				this._Params.Title.ToString()
			}));
			DbConnection connection = this.DbLinker.GetConnection(Traitment, -1);
			try
			{
				queryPlanDebugger.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Version de Polaris : {0}", new object[]
				{
					LoadPack.ProductVersionToString()
				})));
				queryPlanDebugger.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Base de données : {0}", new object[]
				{
					connection.GetType().ToString() + " " + connection.ServerVersion
				})));
				queryPlanDebugger.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("GUID Analyse : {0}", new object[]
				{
					this._Params.EditionUID.Replace('{', '\'').Replace('}', '\'')
				})));
			}
			finally
			{
				this.DbLinker.Delock(connection);
			}
			return queryPlanDebugger;
		}

		/// <summary>
		/// Mirrors the three chart options from EMOptions onto the current report, setting or
		/// clearing each flag. It does nothing before a DataSet exists.
		/// </summary>
		public void RefreshOptions()
		{
			if (this._EditionSet != null)
			{
				VReport.VReport report = this._EditionSet.Report;
				if (report != null)
				{
					if ((this._Params.EMOptions & EMEditionOptions.PrimaryHistogramme) != EMEditionOptions.Default)
					{
						report.Options |= ReportOptions.PrimaryHistogramme;
					}
					else
					{
						report.Options &= ~ReportOptions.PrimaryHistogramme;
					}
					if ((this._Params.EMOptions & EMEditionOptions.PrimaryCourbe) != EMEditionOptions.Default)
					{
						report.Options |= ReportOptions.PrimaryCourbe;
					}
					else
					{
						report.Options &= ~ReportOptions.PrimaryCourbe;
					}
					if ((this._Params.EMOptions & EMEditionOptions.PrimaryCamembert) != EMEditionOptions.Default)
					{
						report.Options |= ReportOptions.PrimaryCamembert;
						return;
					}
					report.Options &= ~ReportOptions.PrimaryCamembert;
				}
			}
		}

		/// <summary>
		/// Fills a new VReport from the edition and runs the QueryPlan. Data slots are numbered in
		/// a fixed order: level and detail slots first (num2 becomes StartIndexColumns), then each
		/// computed column and its detail (num becomes StartIndexForComparativeData in comparative
		/// mode). Example: two levels using 1 slot each and a detail using 2 give 4; two columns of
		/// 1 plus one column detail of 1 then give 7. Returns the report and hands the plan back
		/// through Cervo.
		/// </summary>
		private VReport.VReport PreCompute(RepGestionBase.ContexteMetier ctx, QueryPlanDebugger DebugLog, out QueryPlan Cervo)
		{
			ProgressTraitment progressTraitment = ctx.ProgressTraitment;
			this.InitializeElements(progressTraitment);
			progressTraitment.CancelCheck();
			VReport.VReport vreport = new VReport.VReport(ctx);
			if (this.Parametres.Title.ToString() != "")
			{
				vreport.SetName(this.Parametres.Title);
			}
			// The NE option keeps empty lines; otherwise they are cleared.
			if ((this._Params.EMOptions & EMEditionOptions.NE) > EMEditionOptions.Default)
			{
				vreport.Options &= ~ReportOptions.ClearEmptyLines;
			}
			else
			{
				vreport.Options |= ReportOptions.ClearEmptyLines;
			}
			int num = 0;
			foreach (EMEditionLevel eMEditionLevel in this._Params.Levels)
			{
				if (eMEditionLevel.Compute)
				{
					vreport.LevelsDesc.Add(eMEditionLevel._Element);
					num += eMEditionLevel._Element.NbDataUsed;
				}
			}
			progressTraitment.CancelCheck();
			foreach (EMEditionDetail eMEditionDetail in this._Params.Details)
			{
				if (eMEditionDetail.Compute)
				{
					vreport.DetailsDesc.Add(eMEditionDetail._Element);
					num += eMEditionDetail._Element.NbDataUsed;
				}
			}
			progressTraitment.CancelCheck();
			this.RecomputeSorting(vreport);
			progressTraitment.CancelCheck();
			bool flag = false;
			int num2 = num;
			foreach (EMEditionColumn eMEditionColumn in this._Params.Columns)
			{
				// Clones from a previous run are dropped first, so columns no longer computed or
				// no longer comparative keep no stale references.
				eMEditionColumn.CompareModeFilter2Column = null;
				eMEditionColumn.CompareModeEvolutionQteColumn = null;
				eMEditionColumn.CompareModeEvolutionPercColumn = null;
				if (eMEditionColumn.Compute)
				{
					num += eMEditionColumn._Element.NbDataUsed;
					if (eMEditionColumn.ColumnsDetail != null && eMEditionColumn.ColumnsDetail.Compute)
					{
						eMEditionColumn._Element.DetailsElement = eMEditionColumn.ColumnsDetail._Element;
						num += eMEditionColumn.ColumnsDetail._Element.NbDataUsed;
						// The survey parameter is added at most once, however many column details
						// use that template element.
						if (eMEditionColumn.ColumnsDetail.Compute && eMEditionColumn.ColumnsDetail.TemplateElement.UID == "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}" && !flag)
						{
							vreport.SurveysDesc.Add(new GrTaillesSurveyParameter());
							flag = true;
						}
					}
					else
					{
						eMEditionColumn._Element.DetailsElement = null;
					}
					// Main columns are labelled only in comparative mode, in every neutral
					// culture, so they can be told apart from their clones.
					if (this._ComparativeExtractComponent != null)
					{
						foreach (CultureInfo culture in LoadPack.NeutralCultures)
						{
							eMEditionColumn._Element.Header[culture] = LoadPack.Translate(culture, "Filtre principal");
						}
					}
					else
					{
						foreach (CultureInfo culture2 in LoadPack.NeutralCultures)
						{
							eMEditionColumn._Element.Header[culture2] = "";
						}
					}
					vreport.ColumnsDesc.Add(eMEditionColumn._Element);
				}
			}
			progressTraitment.CancelCheck();
			// Comparative clones are appended after all main columns, so ColumnsDesc holds the
			// main columns, then the comparative-filter copies, then the evolution columns. Cloned
			// columns never carry a column detail.
			if (this._ComparativeExtractComponent != null)
			{
				foreach (EMEditionColumn eMEditionColumn2 in this._Params.Columns)
				{
					if (eMEditionColumn2.Compute)
					{
						ColumnParameter columnParameter = (ColumnParameter)AutoObject.StaticClone(eMEditionColumn2._Element);
						columnParameter.DetailsElement = null;
						foreach (CultureInfo culture3 in LoadPack.NeutralCultures)
						{
							columnParameter.Header[culture3] = LoadPack.Translate(culture3, "Filtre comparatif");
						}
						columnParameter.Visible = eMEditionColumn2.CompareWF;
						columnParameter.ShowOnGraphics = false;
						eMEditionColumn2.CompareModeFilter2Column = columnParameter;
						vreport.ColumnsDesc.Add(columnParameter);
					}
				}
				foreach (EMEditionColumn eMEditionColumn3 in this._Params.Columns)
				{
					if (eMEditionColumn3.Compute)
					{
						// The quantity evolution clone is typed Int, marked as a difference and
						// kept off graphics. The percentage clone is typed Percentage and keeps
						// the source's graphics setting. Both require IsEvolutionComputable.
						if (eMEditionColumn3.EvolutionQteWF && eMEditionColumn3._Element.IsEvolutionComputable)
						{
							ColumnParameter columnParameter2 = (ColumnParameter)AutoObject.StaticClone(eMEditionColumn3._Element);
							columnParameter2.DetailsElement = null;
							columnParameter2.DataAreDiff = true;
							columnParameter2.ShowOnGraphics = false;
							columnParameter2.Type = ElementFieldType.Int;
							foreach (CultureInfo culture4 in LoadPack.NeutralCultures)
							{
								columnParameter2.Header[culture4] = LoadPack.Translate(culture4, "Evolutions FC > FP");
							}
							eMEditionColumn3.CompareModeEvolutionQteColumn = columnParameter2;
							vreport.ColumnsDesc.Add(columnParameter2);
						}
						if (eMEditionColumn3.EvolutionPercWF && eMEditionColumn3._Element.IsEvolutionComputable)
						{
							ColumnParameter columnParameter3 = (ColumnParameter)AutoObject.StaticClone(eMEditionColumn3._Element);
							columnParameter3.DetailsElement = null;
							columnParameter3.DataAreDiff = true;
							columnParameter3.Type = ElementFieldType.Percentage;
							foreach (CultureInfo culture5 in LoadPack.NeutralCultures)
							{
								columnParameter3.Header[culture5] = LoadPack.Translate(culture5, "Evolutions FC > FP");
							}
							eMEditionColumn3.CompareModeEvolutionPercColumn = columnParameter3;
							vreport.ColumnsDesc.Add(columnParameter3);
						}
					}
				}
			}
			this.AssureComparativeColumnsAreGood();
			// Uses the caller's debugger if one is given; otherwise one is created only when
			// logging is in debug mode.
			QueryPlanDebugger queryPlanDebugger = DebugLog;
			if (queryPlanDebugger == null && progressTraitment.Logs.DebugMode)
			{
				queryPlanDebugger = this.CreateQueryPlanDebugger(progressTraitment);
			}
			Cervo = new QueryPlan(this, queryPlanDebugger);
			Cervo.StartIndexColumns = num2;
			if (this._ComparativeExtractComponent != null)
			{
				Cervo.StartIndexForComparativeData = num;
			}
			if (this.AlterCervoWork != null)
			{
				this.AlterCervoWork(this, Cervo);
			}
			// Runs the plan; FilterQuery is read from it afterwards.
			Cervo.Work(progressTraitment);
			if (queryPlanDebugger != null)
			{
				progressTraitment.Logs.Debug(queryPlanDebugger.ToString());
			}
			// A default main filter is created here when none was set, and it gets the RQ
			// restriction through SetFilters.
			if (this._MainExtractComponent == null)
			{
				this.SetFilters(this.GetNewFilterComponent());
			}
			this._FilterQuery = Cervo.FilterQuery;
			// With RQ, both components take the quarantine inclusion of a scratch component that
			// has the same extraction as the main one but the edition's basic filters.
			if ((this._Params.EMOptions & EMEditionOptions.RQ) > EMEditionOptions.Default)
			{
				Filters.FilterComponent newFilterComponent = this.GetNewFilterComponent();
				newFilterComponent.MakeSameExtractionThan(this._MainExtractComponent);
				newFilterComponent.XMLFilter = this._Params.EditionBasicFilters;
				this._MainExtractComponent.IncludeQuarantineDatas = newFilterComponent.IncludeQuarantineDatas;
				if (this._ComparativeExtractComponent != null)
				{
					this._ComparativeExtractComponent.IncludeQuarantineDatas = newFilterComponent.IncludeQuarantineDatas;
				}
			}
			// Both components receive the plan's filtering query, so later filter copies and
			// restrictions work on the same tables.
			this._MainExtractComponent.FilterQuery(this._FilterQuery);
			if (this._ComparativeExtractComponent != null)
			{
				this._ComparativeExtractComponent.FilterQuery(this._FilterQuery);
			}
			// Debug only: lists the label query of each reference-typed level, detail and column.
			// Each entry has an empty catch, so an element without data skips its line without
			// breaking the debug output.
			if (queryPlanDebugger != null)
			{
				queryPlanDebugger = queryPlanDebugger.AddInner(new QueryPlanDebugger(LoadPack.Translate("Données annexes")));
				queryPlanDebugger = queryPlanDebugger.AddInner(new QueryPlanDebugger(LoadPack.Translate("Requête d'obtention des libellés des références...")));
				foreach (EMEditionLevel eMEditionLevel2 in this._Params.Levels)
				{
					try
					{
						if (eMEditionLevel2.TemplateElement.Type == ElementFieldType.Reference)
						{
							queryPlanDebugger.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Niveau «{0}» : {1}", new object[]
							{
								eMEditionLevel2.ToString(),
								eMEditionLevel2._Element.LibRequest
							})));
						}
					}
					catch
					{
					}
				}
				foreach (EMEditionDetail eMEditionDetail2 in this._Params.Details)
				{
					try
					{
						if (eMEditionDetail2.TemplateElement.Type == ElementFieldType.Reference)
						{
							queryPlanDebugger.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Détail «{0}» : {1}", new object[]
							{
								eMEditionDetail2.ToString(),
								eMEditionDetail2._Element.LibRequest
							})));
						}
					}
					catch
					{
					}
				}
				foreach (EMEditionColumn eMEditionColumn4 in this._Params.Columns)
				{
					try
					{
						if (eMEditionColumn4.ColumnsDetail != null && eMEditionColumn4.ColumnsDetail.TemplateElement.Type == ElementFieldType.Reference)
						{
							queryPlanDebugger.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Détail «{0} » de colonne «{1}» : {2}", new object[]
							{
								eMEditionColumn4.ColumnsDetail.ToString(),
								eMEditionColumn4.ToString(),
								eMEditionColumn4.ColumnsDetail._Element.LibRequest
							})));
						}
						if (eMEditionColumn4.TemplateElement != null && eMEditionColumn4.TemplateElement.Type == ElementFieldType.Reference)
						{
							queryPlanDebugger.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Colonne «{0}» : {1}", new object[]
							{
								eMEditionColumn4.ToString(),
								eMEditionColumn4._Element.LibRequest
							})));
						}
					}
					catch
					{
					}
				}
				// Steps back out through Section before adding the entry for the chosen filtering
				// query.
				queryPlanDebugger = queryPlanDebugger.Section;
				queryPlanDebugger = queryPlanDebugger.AddInner(new QueryPlanDebugger(LoadPack.Translate("Requête de filtrage choisie")));
				queryPlanDebugger.AddInner(new QueryPlanDebugger(Cervo.FilterQuery));
			}
			return vreport;
		}

		/// <summary>
		/// Reuses the given Stat or creates one, and clears it between BeginStat and EndStat; the
		/// finally block ensures EndStat runs. Without a DataSet the cleared Stat is returned;
		/// otherwise the DataSet fills it and its result is returned.
		/// </summary>
		public VReport.Graphs.TypeDonnees.Stat MakeSyntheticGraph(VReport.ReportDatas.DataSet DataSet, VReport.Graphs.TypeDonnees.Stat StatGraph, ReportOptions GraphOptions)
		{
			VReport.Graphs.TypeDonnees.Stat stat = StatGraph;
			if (stat == null)
			{
				stat = new VReport.Graphs.TypeDonnees.Stat();
			}
			stat.BeginStat();
			try
			{
				stat.Clear();
			}
			finally
			{
				stat.EndStat();
			}
			if (DataSet != null)
			{
				stat = DataSet.MakeSyntheticGraph(stat, GraphOptions);
			}
			return stat;
		}

		/// <summary>
		/// Full run: prepares the plan, resolves filters and currency, queries the server for the
		/// main and optional comparative filters, shapes the data, computes evolutions, renders
		/// with each formater and logs timings. It returns null when either pass has no query. It
		/// throws MultiMoneyReportException when several currencies are mixed and the money checks
		/// are not bypassed.
		/// </summary>
		public VReport.ReportDatas.DataSet Compute(RepGestionBase.ContexteMetier ctx, ManagedReport.MngReportArgs Args, ProgressStats stats = null)
		{
			ProgressTraitment progressTraitment = ctx.ProgressTraitment;
			DateTime utcNow = DateTime.UtcNow;
			if (stats != null)
			{
				stats.ChangeToStep(0, 1);
			}
			// Shops are reloaded from the base on every Compute and reused for currency checks and
			// restrictions.
			InfosMagasins infosMagasins = InfosMagasin.CreateFromBase(progressTraitment, this.DbLinker, this.GetNewFilterComponent());
			InfosMonnaie infosMonnaie = Args.Monnaie;
			QueryPlan queryPlan;
			VReport.VReport vreport = this.PreCompute(ctx, Args.Debugger, out queryPlan);
			Filters.FilterComponent newFilterComponent = this.GetNewFilterComponent();
			// The main filter is copied into a scratch component, so the currency restriction and
			// ApplyFilters do not alter the caller's component.
			this._MainExtractComponent.CopyTo(newFilterComponent);
			if (infosMonnaie != null)
			{
				newFilterComponent.FilterQuery(this._FilterQuery);
				infosMagasins.RestrictToMoney(newFilterComponent, infosMonnaie);
			}
			queryPlan.ApplyFilters(progressTraitment, newFilterComponent, true, this.PublishFilters);
			// Basic edition filters are applied as a second pass with the same extraction. Without
			// the RQ option, quarantined data is excluded and the component invalidated so the
			// change takes effect.
			if (this._Params.EditionBasicFilters != null && this._Params.EditionBasicFilters != "")
			{
				Filters.FilterComponent newFilterComponent2 = this.GetNewFilterComponent();
				newFilterComponent2.MakeSameExtractionThan(this._MainExtractComponent);
				newFilterComponent2.XMLFilter = this._Params.EditionBasicFilters;
				if ((this._Params.EMOptions & EMEditionOptions.RQ) == EMEditionOptions.Default)
				{
					newFilterComponent2.IncludeQuarantineDatas = QuarantineState.NoQuarantine;
					newFilterComponent2.Invalidate();
				}
				queryPlan.ApplyFilters(progressTraitment, newFilterComponent2, true, false);
				// Currencies are checked against the user filter first; if that gives several, the
				// basic-filter component is tried instead. Example: a user filter spanning euro
				// and dollar shops while the basic filter keeps euro shops only ends with one
				// currency and no exception. Exactly one currency replaces the one passed in Args.
				InfosMonnaie[] filterMoneyUsed = this.GetFilterMoneyUsed(progressTraitment, infosMagasins, newFilterComponent, null);
				if (filterMoneyUsed.Length > 1)
				{
					filterMoneyUsed = this.GetFilterMoneyUsed(progressTraitment, infosMagasins, newFilterComponent2, null);
				}
				if (filterMoneyUsed.Length > 1 && !this._ByPassMoneyChecks)
				{
					throw new MultiMoneyReportException();
				}
				if (filterMoneyUsed.Length == 1)
				{
					infosMonnaie = filterMoneyUsed[0];
				}
			}
			else
			{
				InfosMonnaie[] filterMoneyUsed = this.GetFilterMoneyUsed(progressTraitment, infosMagasins, newFilterComponent, null);
				if (filterMoneyUsed.Length > 1 && !this._ByPassMoneyChecks)
				{
					throw new MultiMoneyReportException();
				}
				if (filterMoneyUsed.Length == 1)
				{
					infosMonnaie = filterMoneyUsed[0];
				}
			}
			// With no query after filtering, null is returned before a DataSet is made, and the
			// previous _EditionSet stays in place.
			RepGestionSQL.SQLQuery[] filteredQueries = queryPlan.FilteredQueries;
			RepGestionSQL.SQLQuery[] array = filteredQueries;
			if (array.Length < 1)
			{
				return null;
			}
			progressTraitment.CancelCheck();
			// Each distinct "_view_" table, except the "_view_d_" ones, is copied once into a
			// "_solid_view_" local temporary table, with a btree index on every field whose name
			// starts with "no_". Queries are rebuilt with those names. Example: "_view_x " becomes
			// "_solid_view_x ". Queries without views pass through unchanged, with their UID kept
			// on rewritten ones.
			if (this.UseSolidView)
			{
				List<RepGestionSQL.SQLQuery> list = new List<RepGestionSQL.SQLQuery>();
				List<string> list2 = new List<string>();
				HashSet<string> hashSet = new HashSet<string>();
				foreach (RepGestionSQL.SQLQuery sqlquery in array)
				{
					string text = sqlquery.Query.ToLower();
					string query = sqlquery.Query;
					// Queries are matched in lower case on a lower-cased copy, while the rewrite
					// keeps the original SQL text.
					if (text.IndexOf("_view_") >= 0)
					{
						foreach (TableFromQuery tableFromQuery in FilterComponent.ExtractTablesFromQuery(text))
						{
							if (tableFromQuery.Table.IndexOf("_view_") == 0 && !list2.Contains(tableFromQuery.Table) && !tableFromQuery.Table.StartsWith("_view_d_") && !hashSet.Contains(tableFromQuery.Table))
							{
								hashSet.Add(tableFromQuery.Table);
								string text2 = tableFromQuery.Table.Replace("_view_", "_solid_view_");
								list.Add(new RepGestionSQL.SQLQuery(0, string.Format("DROP TABLE IF EXISTS {0}", text2)));
								list.Add(new RepGestionSQL.SQLQuery(0, string.Format("CREATE LOCAL TEMPORARY TABLE {0} AS SELECT * FROM {1}", text2, tableFromQuery.Table)));
								list2.Add(tableFromQuery.Table);
								foreach (DescriptionChamp descriptionChamp in this.DbLinker.BaseSchema.ReturnObject(tableFromQuery.Table).Champs)
								{
									if (descriptionChamp.Nom.StartsWith("no_"))
									{
										list.Add(new RepGestionSQL.SQLQuery(0, string.Format("CREATE INDEX ix_{0}{1} ON {0} USING btree({1})", text2, descriptionChamp.Nom)));
									}
								}
							}
						}
						foreach (string text3 in list2)
						{
							// Only occurrences followed by a space are replaced,
							// case-insensitively.
							query = Regex.Replace(query, Regex.Escape(text3 + " "), "_solid" + text3 + " ", RegexOptions.IgnoreCase);
						}
						list.Add(new RepGestionSQL.SQLQuery(sqlquery.UID, query));
					}
					else
					{
						list.Add(sqlquery);
					}
				}
				if (list.Count > 0)
				{
					array = list.ToArray();
				}
			}
			DateTime utcNow2 = DateTime.UtcNow;
			if (stats != null)
			{
				stats.ChangeToStep(stats.CurrentStepIndex + 1, 1);
			}
			// The event handler, when present, supplies the DataSet that the collectors fill.
			if (this.CreateDataSet == null)
			{
				this._EditionSet = new VReport.ReportDatas.DataSet(ctx, vreport, this.RenderCulture);
			}
			else
			{
				this._EditionSet = this.CreateDataSet(ctx, vreport, this.RenderCulture);
			}
			// Called after the new DataSet exists, so its report receives the chart options.
			this.RefreshOptions();
			SQLDirectReader sqldirectReader = new SQLDirectReader(this.DbLinker);
			// The outer reader only supplies a connection. The inner reader runs every query on
			// that same connection, which keeps the session-scoped temporary tables from the
			// solid-view statements visible to the queries that follow them. Optimisation settings
			// are restored in finally even when a query fails.
			sqldirectReader.RawTraitement += delegate(SQLDirectReader Reader)
			{
				this.DbLinker.SetOptimisation(Reader.SQLConnection, 20, 20, 20);
				try
				{
					SQLDirectReader sqldirectReader3 = new SQLDirectReader(Reader.SQLConnection, array);
					sqldirectReader3.DatasTraitment += this.CollectData;
					sqldirectReader3.Execute(Reader, new object[0]);
				}
				finally
				{
					this.DbLinker.RestaureOptimisation(Reader.SQLConnection);
				}
			};
			sqldirectReader.Execute(progressTraitment, new object[0]);
			progressTraitment.CancelCheck();
			// The report's shown filters are replaced by the textual filters of the main pass.
			vreport.ClearShowedFilters();
			vreport.AddShowedFilter(queryPlan.TextualFilters);
			// Comparative pass on a scratch copy, restricted to the currency resolved above.
			// Currencies are checked here but not reassigned. Its queries run on a separate reader
			// without the solid-view rewrite.
			if (this._ComparativeExtractComponent != null)
			{
				Filters.FilterComponent newFilterComponent3 = this.GetNewFilterComponent();
				this._ComparativeExtractComponent.CopyTo(newFilterComponent3);
				if (infosMonnaie != null)
				{
					newFilterComponent3.FilterQuery(this._FilterQuery);
					infosMagasins.RestrictToMoney(newFilterComponent3, infosMonnaie);
				}
				queryPlan.ApplyFilters(progressTraitment, newFilterComponent3, false, true);
				if (this._Params.EditionBasicFilters != null && this._Params.EditionBasicFilters != "")
				{
					Filters.FilterComponent newFilterComponent4 = this.GetNewFilterComponent();
					newFilterComponent4.MakeSameExtractionThan(this._ComparativeExtractComponent);
					newFilterComponent4.XMLFilter = this._Params.EditionBasicFilters;
					if ((this._Params.EMOptions & EMEditionOptions.RQ) == EMEditionOptions.Default)
					{
						newFilterComponent4.IncludeQuarantineDatas = QuarantineState.NoQuarantine;
						newFilterComponent4.Invalidate();
					}
					queryPlan.ApplyFilters(progressTraitment, newFilterComponent4, true, false);
					InfosMonnaie[] filterMoneyUsed2 = this.GetFilterMoneyUsed(progressTraitment, infosMagasins, newFilterComponent3, null);
					if (filterMoneyUsed2.Length > 1)
					{
						filterMoneyUsed2 = this.GetFilterMoneyUsed(progressTraitment, infosMagasins, newFilterComponent4, null);
					}
					if (filterMoneyUsed2.Length > 1 && !this._ByPassMoneyChecks)
					{
						throw new MultiMoneyReportException();
					}
				}
				else if (this.GetFilterMoneyUsed(progressTraitment, infosMagasins, newFilterComponent3, null).Length > 1 && !this._ByPassMoneyChecks)
				{
					throw new MultiMoneyReportException();
				}
				filteredQueries = queryPlan.FilteredQueries;
				RepGestionSQL.SQLQuery[] array2 = filteredQueries;
				// An empty comparative plan returns null after the main rows were already
				// collected, before consolidation and before the filters are recorded.
				if (array2.Length < 1)
				{
					return null;
				}
				SQLDirectReader sqldirectReader2 = new SQLDirectReader(this.DbLinker, array2);
				sqldirectReader2.DatasTraitment += this.CollectComparativeData;
				// The plan travels as reader context so CollectComparativeData can read the slot
				// indexes.
				sqldirectReader2.ContextData = queryPlan;
				sqldirectReader2.Execute(progressTraitment, new object[0]);
				vreport.ClearShowedComparativeFilters();
				vreport.AddShowedComparativeFilter(queryPlan.TextualFilters);
			}
			DateTime utcNow3 = DateTime.UtcNow;
			if (stats != null)
			{
				stats.ChangeToStep(stats.CurrentStepIndex + 1, 1);
			}
			// Rows are consolidated, then linearized, before any evolution values are written into
			// the lines.
			this._EditionSet.ConsolidateData(ctx);
			this._EditionSet.Linearize(progressTraitment);
			// Per line, quantity evolution is main minus comparative, and percentage evolution is
			// (main − comparative) / comparative. Example: 150 and 120 give 30 and 0.25. A zero
			// comparative value gives 1 when main is non-zero and 0 when both are zero. Null cells
			// convert to 0; a value that cannot convert throws, is caught, and that line keeps its
			// evolution cells unchanged.
			if (this._ComparativeExtractComponent != null)
			{
				foreach (EMEditionColumn eMEditionColumn in this._Params.Columns)
				{
					if (eMEditionColumn.CompareModeFilter2Column != null)
					{
						if (eMEditionColumn.CompareModeEvolutionQteColumn != null || eMEditionColumn.CompareModeEvolutionPercColumn != null)
						{
							foreach (DataSetLine dataSetLine in this._EditionSet)
							{
								try
								{
									decimal num = Convert.ToDecimal(dataSetLine.ColumnsDatas[eMEditionColumn._Element.DataStockIndex]);
									decimal num2 = Convert.ToDecimal(dataSetLine.ColumnsDatas[eMEditionColumn.CompareModeFilter2Column.DataStockIndex]);
									if (eMEditionColumn.CompareModeEvolutionQteColumn != null)
									{
										dataSetLine.ColumnsDatas[eMEditionColumn.CompareModeEvolutionQteColumn.DataStockIndex] = num - num2;
									}
									if (eMEditionColumn.CompareModeEvolutionPercColumn != null)
									{
										if (num2 != 0m)
										{
											dataSetLine.ColumnsDatas[eMEditionColumn.CompareModeEvolutionPercColumn.DataStockIndex] = ((num - num2) / num2);
										}
										else if (num != 0m)
										{
											dataSetLine.ColumnsDatas[eMEditionColumn.CompareModeEvolutionPercColumn.DataStockIndex] = 1m;
										}
										else
										{
											dataSetLine.ColumnsDatas[eMEditionColumn.CompareModeEvolutionPercColumn.DataStockIndex] = 0m;
										}
									}
								}
								catch
								{
								}
							}
						}
					}
				}
			}
			DateTime utcNow4 = DateTime.UtcNow;
			if (stats != null)
			{
				stats.ChangeToStep(stats.CurrentStepIndex + 1, 1);
			}
			// Records the filters that FilterChanged compares against; a run without a comparative
			// filter records "".
			this._LastMainSQLFilter = this._MainExtractComponent.SQLFilter;
			if (this._ComparativeExtractComponent != null)
			{
				this._LastComparativeSQLFilter = this._ComparativeExtractComponent.SQLFilter;
			}
			else
			{
				this._LastComparativeSQLFilter = "";
			}
			// The currency label is the resolved currency's styled name, or empty when no single
			// currency was found.
			if (infosMonnaie != null)
			{
				this._EditionSet.SetLibelleMonnaie(FormatString.Style(infosMonnaie.Nom));
			}
			else
			{
				this._EditionSet.SetLibelleMonnaie("");
			}
			// Formaters render in the order given, each with its own progress step and a cancel
			// check after it.
			if (Args.Formaters != null)
			{
				foreach (VReportFormater vreportFormater in Args.Formaters)
				{
					if (stats != null)
					{
						stats.ChangeToStep(stats.CurrentStepIndex + 1, 1);
					}
					vreportFormater.Render(this._EditionSet);
					progressTraitment.CancelCheck();
				}
			}
			DateTime utcNow5 = DateTime.UtcNow;
			if (stats != null)
			{
				stats.CurrentNbMade++;
			}
			// Timing log. The rate is analysed rows divided by total seconds; example: 50000 rows
			// in 2500 ms give 20000 records per second. Phases: initialization runs up to DataSet
			// creation (including the solid-view rewrite), the server phase runs through both
			// query passes, shaping covers consolidation and evolutions, and rendering covers
			// filter recording and formaters.
			double milliseconds = (utcNow5 - utcNow).TotalMilliseconds;
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(LoadPack.StringFormat("Edition {0} en {3} générée en {1:F0}ms ({2})", new object[]
			{
				this.Parametres.Title.ToString(),
				milliseconds,
				LoadPack.StringFormat("{0} lignes de données analysées pour {1} lignes synthétiques générées ({2:F2} enregistrements/seconde)", new object[]
				{
					this._EditionSet.NbAddedDataRows,
					this._EditionSet.NbGeneratedRows,
					(double)this._EditionSet.NbAddedDataRows / (milliseconds / 1000.0)
				}),
				this.RenderCulture.DisplayName
			}));
			stringBuilder.Append(" - ");
			stringBuilder.Append(LoadPack.StringFormat("Initialisation : {0:F0}ms", new object[]
			{
				(utcNow2 - utcNow).TotalMilliseconds
			}));
			stringBuilder.Append(" - ");
			stringBuilder.Append(LoadPack.StringFormat("Interrogation serveur : {0:F0}ms", new object[]
			{
				(utcNow3 - utcNow2).TotalMilliseconds
			}));
			stringBuilder.Append(" - ");
			stringBuilder.Append(LoadPack.StringFormat("Mise en forme des données : {0:F0}ms", new object[]
			{
				(utcNow4 - utcNow3).TotalMilliseconds
			}));
			stringBuilder.Append(" - ");
			stringBuilder.Append(LoadPack.StringFormat("Rendu de l'analyse : {0:F0}ms", new object[]
			{
				(utcNow5 - utcNow4).TotalMilliseconds
			}));
			progressTraitment.Logs.Info(stringBuilder.ToString(), new object[0]);
			return this._EditionSet;
		}

		/// <summary>
		/// Returns the 1-based position, counted among computed levels only, of the last computed
		/// level whose element UID matches any given UID, or -1. Example: levels [A computed, B not
		/// computed, C computed] searched for C give 2.
		/// </summary>
		private int SearchLevelForUIDs(params string[] UIDs)
		{
			int result;
			if (this._wrkLevels == null)
			{
				result = -1;
			}
			else
			{
				int num = -1;
				int num2 = 0;
				foreach (EMEditionLevel eMEditionLevel in this._Params.Levels)
				{
					if (eMEditionLevel.Compute)
					{
						num2++;
						foreach (string uid_element in UIDs)
						{
							if (eMEditionLevel.UID_Element == uid_element)
							{
								num = num2;
							}
						}
					}
				}
				result = num;
			}
			return result;
		}

		/// <summary>
		/// Reads the converter attribute declared on the enum value and throws when the value has
		/// none.
		/// </summary>
		private TypeParamConvertorAttribute GetExtractToFilterTypesConvertor(PlugIns.PluginSelectList.TypeParam ExportFilterType)
		{
			TypeParamConvertorAttribute typeParamConvertorAttribute = (TypeParamConvertorAttribute)EnumDescription.ReturnAttribute(typeof(TypeParamConvertorAttribute), ExportFilterType);
			if (typeParamConvertorAttribute == null)
			{
				throw new Exception(LoadPack.StringFormat("Le type d'exportation de filtre spécifié «{0}» est mal défini !", new object[]
				{
					ExportFilterType
				}));
			}
			return typeParamConvertorAttribute;
		}

		/// <summary>
		/// Needs a computed DataSet and a computed level matching the export type's UIDs; an export
		/// type without a converter attribute throws rather than returning false.
		/// </summary>
		public bool CanExtractToFilter(PlugIns.PluginSelectList.TypeParam ExportFilterType)
		{
			bool result;
			if (this._EditionSet == null)
			{
				result = false;
			}
			else if (this.SearchLevelForUIDs(this.GetExtractToFilterTypesConvertor(ExportFilterType).UIDs) >= 0)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Builds an XML filter that excludes every id and then includes the key of each line at
		/// the matching level with DetailLevel 0 whose own line and every parent are shown. Empty
		/// keys are skipped. It returns "" when no level matches or nothing has been computed.
		/// </summary>
		public string ExtractToXMLFilter(PlugIns.PluginSelectList.TypeParam ExportFilterType)
		{
			TypeParamConvertorAttribute extractToFilterTypesConvertor = this.GetExtractToFilterTypesConvertor(ExportFilterType);
			int num = this.SearchLevelForUIDs(this.GetExtractToFilterTypesConvertor(ExportFilterType).UIDs);
			string result;
			if (num < 0)
			{
				result = "";
			}
			else if (this._EditionSet == null)
			{
				result = "";
			}
			else
			{
				Filters.FilterComponent newFilterComponent = this.GetNewFilterComponent();
				// The filter's scope is set to the converter's tables before the include and
				// exclude rules are added.
				newFilterComponent.FilterQuery("FROM " + extractToFilterTypesConvertor.FiltreTables);
				newFilterComponent.ExcludeAll(extractToFilterTypesConvertor.FiltreId);
				foreach (DataSetLine dataSetLine in this._EditionSet)
				{
					if (dataSetLine.Level == num && dataSetLine.DetailLevel == 0)
					{
						bool flag = true;
						for (DataSetLine dataSetLine2 = dataSetLine; dataSetLine2 != null; dataSetLine2 = dataSetLine2.Parent)
						{
							if (!dataSetLine2.IsShown())
							{
								flag = false;
								break;
							}
						}
						if (flag && dataSetLine.Key != null)
						{
							string text = dataSetLine.Key.ToString();
							if (text != "")
							{
								newFilterComponent.Include(extractToFilterTypesConvertor.FiltreId, text);
							}
						}
					}
				}
				result = newFilterComponent.XMLFilter;
			}
			return result;
		}

		/// <summary>
		/// Per-run options for Compute: formaters rendered in order, an optional requested currency
		/// that currency detection may replace, and an optional debugger passed to PreCompute.
		/// </summary>
		public class MngReportArgs
		{
			public readonly VReportFormater[] Formaters;

			public MngReportArgs(params VReportFormater[] Formaters)
			{
				this.Formaters = Formaters;
			}

			public InfosMonnaie Monnaie;

			public QueryPlanDebugger Debugger;
		}

		public delegate void AlterCervoWorkEventHandler(ManagedReport Report, QueryPlan Plan);

		public delegate VReport.ReportDatas.DataSet CreateDataSetEventHandler(RepGestionBase.ContexteMetier ctx, VReport.VReport ParentReport, CultureInfo RenderCulture);
	}
}

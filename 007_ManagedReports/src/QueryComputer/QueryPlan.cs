/*
 * Builds the SQL SELECT queries for a managed report and later applies user filters to them. Work
 * goes through every computed column and asks ComputeField for each of its SQL fields.
 * ComputeField uses BaseTableFinder to choose candidate starting tables. For each start it uses
 * QueriesJoin and AddToJoin to place every level, detail and column field, and keeps the query
 * with the lowest penalty. Work then merges queries that share a FROM clause, relevance and GROUP
 * BY clause, sorts them, and records the tables used by primary queries. ApplyFilters must run
 * after Work, because it does nothing while no queries exist.
 */
using System;
using System.Collections.Generic;

using LoadResources;

using Filters;
using Filters.Extractor;

using RepGestionSQL;
using RepMetier;
using DalvaFen;

using TemplateObjet;

using VReport.Constantes;

using ManagedReports.Params;
using ManagedReports.Elements;

namespace ManagedReports.QueryComputer
{
	public class QueryPlan
	{
		/// <summary>
		/// Holds one reachable table and its join cost, and also serves as its own comparer. Tables
		/// sort by fewer hops through nullable foreign keys, then by tables already in the original
		/// join, then by fewer hops, then by table name.
		/// </summary>
		private class TablesAvecPoids : IComparer<TablesAvecPoids>
		{
			public InfoTable	Table;
			public bool			IsInOriginalJoin;
			/// <summary>
			/// Counts the hops whose foreign key has at least one nullable column.
			/// </summary>
			public int			NbSautsWithNull;
			public int			NbSauts;

			public int Compare (TablesAvecPoids x, TablesAvecPoids y)
			{
				if (x.NbSautsWithNull < y.NbSautsWithNull)
					return -1;
				if (x.NbSautsWithNull > y.NbSautsWithNull)
					return 1;
				if (x.IsInOriginalJoin && !y.IsInOriginalJoin)
					return -1;
				if (!x.IsInOriginalJoin && y.IsInOriginalJoin)
					return 1;
				if (x.NbSauts < y.NbSauts)
					return -1;
				if (x.NbSauts > y.NbSauts)
					return 1;
				return x.Table.Table.CompareTo(y.Table.Table);
			}

			public int Compare (TablesAvecPoids Other)
			{
				return Compare(this, Other);
			}
		}

		/// <summary>
		/// Groups a field's needed tables into chains that can be joined together, and gives back
		/// the first table of each chain as a candidate base table.
		/// </summary>
		private class BaseTableFinder
		{
			/// <summary>
			/// Keeps a list of lowercased table names whose first entry can reach every other entry
			/// through left joins. That first entry is the chain's base table.
			/// </summary>
			private class MiniJoinFinder
			{
				private List<string>	_Tables = new List<string>();

				/// <summary>
				/// Returns true when the table is already present or can join the chain. A table
				/// reachable from the current base is appended. A table that can itself reach any
				/// member is inserted at the front and becomes the new base. Otherwise it returns
				/// false and the list is left unchanged.
				/// </summary>
				private bool _Add (InfoTables Schema, string Table)
				{
					string Table1 = Table.ToLower().Trim();

					if (_Tables.Contains(Table1))
						return true;
					if (_Tables.Count == 0 || Schema.GetShortestLeftJoins(_Tables[0], Table1) != "")
					{
						_Tables.Add(Table1);
						return true;
					}
					foreach (string  Table2 in _Tables)
					{
						if (Schema.GetShortestLeftJoins(Table1, Table2) != "")
						{
							_Tables.Insert(0, Table1);
							return true;
						}
					}
					return false;
				}

				/// <summary>
				/// With MaximizeTrip, the tables of the maximized trip are offered first and their
				/// results are ignored. Only the result for the table itself is returned.
				/// </summary>
				public bool Add (InfoTables Schema, string Table, bool MaximizeTrip)
				{
					if (MaximizeTrip)
						foreach (string TableToAdd in QueriesJoin.GetMaximizedTrip(new string[] { Table }))
							_Add(Schema, TableToAdd);
					return _Add(Schema, Table);
				}

				public string GetBaseTable ()
				{
					if (_Tables.Count > 0)
						return _Tables[0];
					return null;
				}
			}

			private List<MiniJoinFinder>	_Finders = new List<MiniJoinFinder>();

			/// <summary>
			/// Every needed table is offered to every existing finder, because |= does not
			/// short-circuit, so one table can extend several chains. A new finder is started only
			/// when no chain accepts it.
			/// </summary>
			public void Add (InfoTables Schema, bool MaximizeTrip, EMSQLField Field)
			{
				if (Field != null)
					foreach (string Table in Field.NeededTables)
					{
						bool IsAdded = false;
						foreach (MiniJoinFinder Finder in _Finders)
							IsAdded |= Finder.Add(Schema, Table, MaximizeTrip);
						if (!IsAdded)
						{
							MiniJoinFinder NewFinder = new MiniJoinFinder();
							NewFinder.Add(Schema, Table, MaximizeTrip);
							_Finders.Add(NewFinder);
						}
					}
			}

			/// <summary>
			/// Only elements marked Compute contribute, and each of their template's SQL fields is
			/// added in turn.
			/// </summary>
			public void Add (InfoTables Schema, bool MaximizeTrip, params EMEditionElement[] Elts)
			{
				foreach (EMEditionElement Elt in Elts)
					if (Elt.Compute)
						foreach (EMSQLField Field in Elt.GetTemplateElement().SqlFields)
							Add(Schema, MaximizeTrip, Field);
			}

			/// <summary>
			/// Collects the distinct base tables, in the order the chains were created.
			/// </summary>
			public string[] GetBasesTables ()
			{
				List<string> Tables = new List<string>();

				foreach (MiniJoinFinder Fdr in _Finders)
				{
					string BaseTable = Fdr.GetBaseTable();

					if (!Tables.Contains(BaseTable))
						Tables.Add(BaseTable);
				}
				return Tables.ToArray();
			}
		}

		/// <summary>
		/// Lets a subscriber rewrite the SQL join condition between two aliased tables through the
		/// ref parameter.
		/// </summary>
		public delegate void	AlterCervoJoinConditionEventHandler (QueryPlan QueryPlanner, string Table1, string Table2, string Alias1, string Alias2, ref string Condition);

		/// <summary>
		/// When a computed column's detail uses this template UID, Work adds an extra level built
		/// from SurveyGrTaille to every candidate query.
		/// </summary>
		public const string					SurveyGrTailleDecOn = "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}";
		public const string					SurveyGrTaille = "{91ea9c59-b680-4d8d-8fa1-953ab63f7ee5}";

		public event AlterCervoJoinConditionEventHandler	JoinConditionEvent;

		private readonly QueryPlanDebugger	_Debugger;
		private bool						_HaveQuarantines = false;

		private ManagedReport				_Report;
		private SQLSelectQuery[]			_Queries;
		private SQLSelectQuery[]			_FilteredQueries;
		/// <summary>
		/// Holds the extra level created by Work, or null when no column detail asks for it.
		/// </summary>
		private EMEditionLevel				_GrTailleSurvey = null;

		public int							StartIndexForComparativeData = -1;
		public int							StartIndexColumns = -1;

		/// <summary>
		/// Lists groups of fields treated as interchangeable. When a field's own tables cannot be
		/// joined, AddToJoin asks ResolveCompatibility for a matching field in another reachable
		/// table.
		/// </summary>
		private readonly CompatibilityGroups		_FieldsCompatibility = new CompatibilityGroups (
			new string[]	{
								"compterpassage.date",
								"entvte.date_vte",
								"detvte.date_vte",
								"entcde.date_ent",
								"entmvt.date_ent",
								"mvtmagasin.datevaleur",
								"historique.date"
							},
			new string[]	{
								"compterpassage.heure",
								"detvte.heure"
							},
			null
		);

		/// <summary>
		/// When no filter has been published, returns one "no filter" entry in the report's culture
		/// so the list is never empty.
		/// </summary>
		public IEnumerable<FilterShowData>	TextualFilters
		{
			get
				{
					if (_TextualFilters.Count > 0)
						return _TextualFilters.Values;
					return new FilterShowData[] { FilterShowData.NoFilter(_Report.RenderCulture) };
				}
		}

		public bool							HaveQuarantines
		{
			get { return _HaveQuarantines; }
		}

		public SQLSelectQuery[]	Queries
		{
			get { return _Queries; }
		}
		public SQLSelectQuery[]	FilteredQueries
		{
			get { return _FilteredQueries; }
		}
		private string						_FilterQuery = "";
		public string						FilterQuery
		{
			get { return _FilterQuery; }
		}

		private Dictionary<string, FilterShowData>	_TextualFilters = new Dictionary<string, FilterShowData>();

		public QueryPlan (ManagedReport Report)
			: this(Report, null)
		{
		}

		/// <summary>
		/// The debugger is optional. With null, ApplyFilters logs nothing and Work logs into a
		/// throwaway root.
		/// </summary>
		public QueryPlan (ManagedReport Report, QueryPlanDebugger DebugLog)
		{
			_Report = Report;
			_Debugger = DebugLog;
		}

		/// <summary>
		/// Each query's text is first passed to the filter component. Its SQLFilter then either
		/// replaces FiltersClause or, with Addon and an existing clause, is ANDed in, for example
		/// "(a) AND (b)". Textual filters are kept per category, and the first query to publish a
		/// category wins. HaveQuarantines becomes true if any query's filter reports quarantine
		/// data.
		/// </summary>
		public void	ApplyFilters (ProgressTraitment Traitment, FilterComponent Filters, bool Addon, bool PublishFilters)
		{
			if (_Queries == null)
				return;
			if (PublishFilters)
				_TextualFilters.Clear();
			bool			HaveQuarantines = false;
			QueryPlanDebugger	Log = null;
			if (_Debugger != null)
				Log = _Debugger.AddInner(new QueryPlanDebugger(LoadPack.Translate("Requêtes générées avec filtres")));

			foreach (SQLSelectQuery Query in _Queries)
			{
				Filters.FilterQuery(Query.Query);
				HaveQuarantines |= Filters.IncludeQuarantineDatas != 0;
				if (Filters.SQLFilter != "")
				{
					if (!Addon || Query.FiltersClause == "")
						Query.FiltersClause = Filters.SQLFilter;
					else
						Query.FiltersClause = "(" + Query.FiltersClause + ") AND (" + Filters.SQLFilter + ")";
				}
				if (PublishFilters)
					foreach (FilterShowData FilterData in Filters.GetTextualFilters(Traitment, _Report.RenderCulture, true))
						if (!_TextualFilters.ContainsKey(FilterData.Category))
							_TextualFilters.Add(FilterData.Category, FilterData);
				if (Log != null)
					Log.AddInner(new QueryPlanDebugger(Query.Query));
			}
			_HaveQuarantines = HaveQuarantines;
		}

		/// <summary>
		/// Walks upward relations from BaseTable depth-first and records the best weight per table
		/// name. A table that already has a weight comparing lower or equal stops the walk. Every
		/// hop adds one to NbSaut, so revisiting a table through a cycle never scores better, which
		/// ends the recursion.
		/// </summary>
		private void	_CreateTablesList (QueriesJoin Join, string BaseTable, int NbSautWithNull, int NbSaut, Dictionary<string, TablesAvecPoids> TablesListToAppend)
		{
			InfoTable	Table = _Report.DbLinker.BaseSchema.ReturnObject(BaseTable);
			TablesAvecPoids	TableAvecPoids = new TablesAvecPoids();

			TableAvecPoids.Table = Table;
			TableAvecPoids.IsInOriginalJoin = Join.HaveTable(TableAvecPoids.Table.Table);
			TableAvecPoids.NbSauts = NbSaut;
			TableAvecPoids.NbSautsWithNull = NbSautWithNull;

			// If the stored weight is already better or equal, this path and everything beyond it
			// is skipped.
			if (TablesListToAppend.ContainsKey(BaseTable) && TablesListToAppend[BaseTable].Compare(TableAvecPoids) <= 0)
				return;
			if (TablesListToAppend.ContainsKey(BaseTable))
				TablesListToAppend[BaseTable] = TableAvecPoids;
			else
				TablesListToAppend.Add(BaseTable, TableAvecPoids);

			foreach (DescriptionRelation DR in Table.RelationMontante)
			{
				int NewNbSautWithNull = NbSautWithNull;

				// A relation counts as a nullable hop once, even when several of its columns are
				// nullable. For example, base A linked to B through one nullable column gives B
				// NbSautsWithNull 1 and NbSauts 1.
				foreach (int Index in DR.Index)
					if (!Table.Champs[Index].NotNull)
					{
						NewNbSautWithNull++;
						break;
					}
				_CreateTablesList(Join, DR.ForeignTable, NewNbSautWithNull, NbSaut + 1, TablesListToAppend);
			}
		}

		/// <summary>
		/// Returns every table reachable from BaseTable, ordered by preference as defined by
		/// TablesAvecPoids. AddToJoin searches for substitute fields in this order.
		/// </summary>
		private InfoTable[] CreateTablesList (QueriesJoin Join, string BaseTable)
		{
			Dictionary<string, TablesAvecPoids>	Rslt = new Dictionary<string, TablesAvecPoids>();
			
			_CreateTablesList(Join, BaseTable, 0, 0, Rslt);

			List<TablesAvecPoids>	TableInfo = new List<TablesAvecPoids>();
			foreach (TablesAvecPoids Table in Rslt.Values)
				TableInfo.Add(Table);
			// A fresh TablesAvecPoids is used only as the comparer.
			TableInfo.Sort(new TablesAvecPoids());

			List<InfoTable> ListRslt = new List<InfoTable>();
			foreach (TablesAvecPoids Table in TableInfo)
				if (!ListRslt.Contains(Table.Table))
					ListRslt.Add(Table.Table);
			return ListRslt.ToArray();
		}

		/// <summary>
		/// Rewrites each "table." prefix in the field expression to that table's alias in the join.
		/// When a sub-select is present, the rewritten field is discarded and the aliased
		/// sub-select, wrapped in parentheses, is returned instead.
		/// </summary>
		private string	ResolveSqlField (EMSQLField Field, QueriesJoin Join)
		{
			string	SqlField = Field.SQLField;

			foreach (string TableName in Field.NeededTables)
				SqlField = SqlField.Replace(TableName + ".", Join.GetAlias(TableName) + ".");
			if (Field.SQLSubSelect != "")
			{
				SqlField = "(" + Field.SQLSubSelect + ")";
				foreach (string TableName in Field.NeededTables)
					SqlField = SqlField.Replace(TableName + ".", Join.GetAlias(TableName) + ".");
			}
			return SqlField;
		}

		private void	AddSqlField (QueryPlanDebugger debugLog, EMSQLField Field, MRSQLSelectQuery Query, QueriesJoin Join)
		{
			string	SqlField = ResolveSqlField(Field, Join);

			if (debugLog != null)
			{
				if (Field.SQLSubSelect != "")
					debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Information disponible par la sous-requête : {0}", SqlField)));
				else
					debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Information disponible dans «{0}» !", SqlField)));
			}
			Query.AddSelectField(SqlField);
		}

		/// <summary>
		/// Adds one select expression per SQL field of the element's template, and returns how many
		/// fields could not be obtained; callers add this to the query's penalty. All needed tables
		/// are tried, since &amp;= does not short-circuit. On failure, the join is maximized and
		/// the reachable tables are scanned for a compatible field: first normally, then once more
		/// with ResolveWithUnvisitable set. A field still missing becomes the literal '¤', which
		/// keeps the column positions aligned.
		/// </summary>
		private int		AddToJoin (QueryPlanDebugger debugLog, EMEditionElement Element, MRSQLSelectQuery Query, QueriesJoin Join)
		{
			int	NbFieldNotFound = 0;

			foreach (EMSQLField SqlField in Element.GetTemplateElement().SqlFields)
			{
				bool	FieldFound = true;

				debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("La brique nécessite les informations suivantes : {0}", SqlField.SQLField)));
				debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Tables à ajouter : {0}", StringSQL.GenerationIN(SqlField.NeededTables))));
				foreach (string Table in SqlField.NeededTables)
					FieldFound &= Join.SimpleAddStep(debugLog, Table);
				if (!FieldFound)
				{
					// Each AddInner opens a nested log section that the finally blocks below close
					// again through Section.
					debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Information non trouvée, recherche information équivalente...")));
					CompatibilityGroups.ResolvedField[]	UsedFields = null;
					bool			ResolvByDB = false;
					string			SuggestedField = "";
					bool			ResolveWithUnvisitable = false;
					try
					{
						Join.MaximizeTrip(null);
						InfoTable[]	FindedTables = CreateTablesList(Join, Join.BaseTable);
						List<string>	TablesList = new List<string>();
						foreach (InfoTable Table in FindedTables)
							TablesList.Add(Table.Table);
						debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Tables jointurables pour cette requête (dans l'ordre préférentiel) : {0}", StringSQL.GenerationIN(TablesList))));
					debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Recherche dans la liste explicite...")));
					try
					{
						while (true)
						{
							foreach (InfoTable Table in FindedTables)
							{
							SuggestedField = _FieldsCompatibility.ResolveCompatibility(_Report.DbLinker.BaseSchema, SqlField.SQLField, Table.Table, out ResolvByDB, out UsedFields, ResolveWithUnvisitable);
							// A substitute only counts when it was resolved against the database
							// and its table can actually be joined.
							if (ResolvByDB)
							{
								debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Information équivalente dans «{0}» !", SuggestedField)));
								if (Join.SimpleAddStep(debugLog, Table.Table))
								{
									foreach (string TableName in SqlField.NeededTables)
									{
										// An exception from the alias lookup for an original table
										// is ignored, and that table's text is left unchanged.
										try
										{
										SuggestedField = SuggestedField.Replace(TableName + ".", Join.GetAlias(TableName) + ".");
										}
										catch {}
									}
									SuggestedField = SuggestedField.Replace(Table.Table + ".", Join.GetAlias(Table.Table) + ".");

									debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Information disponible dans «{0}» !", SuggestedField)));
									if (SqlField.SQLSubSelect != "")
									{
										// The original field text inside the sub-select is
										// replaced by the substitute, so the sub-select reads the
										// equivalent column.
										SuggestedField = "(" + SqlField.SQLSubSelect.Replace(SqlField.SQLField, SuggestedField) + ")";
										debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Translation en sous-requête : {0}", SuggestedField)));
									}
									Query.AddSelectField(SuggestedField);
									FieldFound = true;
									// Leaves only the foreach. The while loop then sees FieldFound
									// and stops.
									break;
								}
							}
							}
							if (ResolveWithUnvisitable)
								break;
							if (!FieldFound)
							{
								// Replaces the current log section with a sibling one, so the
								// nesting depth stays the same for the finally below.
								debugLog = debugLog.Section.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Recherche avec le schéma de la base...")));
								ResolveWithUnvisitable = true;
							}
							else
								break;
						}
					}
					finally
						{
							debugLog = debugLog.Section;
						}
					}
					finally
					{
						debugLog = debugLog.Section;
					}
				}
				else
					AddSqlField(debugLog, SqlField, Query, Join);
				if (!FieldFound)
				{
					debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Aucun moyen d'obtenir l'information avec cette requête !")));

					string	FalseSqlField = "'¤'";
					Query.AddSelectField(FalseSqlField);
					NbFieldNotFound++;
				}
			}
			return NbFieldNotFound;
		}

		/// <summary>
		/// Picks the best query for one field of one column, or returns null when no start table
		/// yields it. Every candidate query has the same select layout: level fields, detail
		/// fields, the survey level, then one slot per SQL field of each computed column. Only this
		/// field's slot is real; the others hold null. Candidates are sorted with RootMissSorter
		/// and the first one is kept.
		/// </summary>
		private MRSQLSelectQuery	ComputeField (QueryPlanDebugger debugLog, EMEditionColumn Column, EMSQLField Field)
		{
			// Attention : chercher d'abord la requête avec la pénalité la plus faible, si pas => tout à NULL !
			debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Calcul info à obtenir: {0}", Field.SQLField)));

			if (Field.SQLSubSelect != "")
				debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Sous-requête à passer: {0}", Field.SQLSubSelect)));

			try
			{
				int	Index = 1;
				List<MRSQLSelectQuery>	ResultedQueries = new List<MRSQLSelectQuery>();
				List<string>	Bases = new List<string>();

				// For Distinct, Maximum, Minimum and Sum, only the field's own tables, without a
				// maximized trip, give the start tables. In every other case, starts come from all
				// levels, details, the survey level and the field, each with and without a
				// maximized trip.
				if ((Field.NeededTables.Length > 0) && (Column.Agregate == VReportAgregatMode.Distinct || Column.Agregate == VReportAgregatMode.Maximum || Column.Agregate == VReportAgregatMode.Minimum || Column.Agregate == VReportAgregatMode.Sum))
				{
					BaseTableFinder	Finder = new BaseTableFinder();

					Finder.Add(_Report.DbLinker.BaseSchema, false, Field);
					Bases.AddRange(Finder.GetBasesTables());
				}
				else
				{
					BaseTableFinder StandartFinder = new BaseTableFinder();
					BaseTableFinder DataFinder = new BaseTableFinder();

					StandartFinder.Add(_Report.DbLinker.BaseSchema, true, _Report._Params.Levels.ToArray());
					DataFinder.Add(_Report.DbLinker.BaseSchema, false, _Report._Params.Levels.ToArray());

					StandartFinder.Add(_Report.DbLinker.BaseSchema, true, _Report._Params.Details.ToArray());
					DataFinder.Add(_Report.DbLinker.BaseSchema, false, _Report._Params.Details.ToArray());

					if (_GrTailleSurvey != null)
					{
						StandartFinder.Add(_Report.DbLinker.BaseSchema, true, new EMEditionLevel[] { _GrTailleSurvey });
						DataFinder.Add(_Report.DbLinker.BaseSchema, false, new EMEditionLevel[] { _GrTailleSurvey });
					}

					StandartFinder.Add(_Report.DbLinker.BaseSchema, true, Field);
					DataFinder.Add(_Report.DbLinker.BaseSchema, false, Field);

					Bases.AddRange(StandartFinder.GetBasesTables());
					Bases.AddRange(DataFinder.GetBasesTables());
				}

				foreach (string Base in Bases)
				{
					debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Tentative: {0}, table de départ: {1}", Index++, Base)));
					try
					{
						MRSQLSelectQuery	NewQuery = new MRSQLSelectQuery();
						QueriesJoin			Joiner = new QueriesJoin(_Report.DbLinker, debugLog, Base);
						Joiner.JoinConditionEvent += QueryPlanner_JoinConditionEvent;

						// Miss is the penalty: the number of level, detail and column-detail
						// fields that this start table could not supply.
						int	Miss = 0;
						foreach (EMEditionLevel Elt in _Report._Params.Levels)
						{
							if (Elt.Compute)
							{
								debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Ajout du niveau de totalisation «{0}»...", Elt.ToString())));
								debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("GUID Brique : {0}", Elt.TemplateElement.UID)));
								Miss += AddToJoin(debugLog, Elt, NewQuery, Joiner);
								debugLog = debugLog.Section;
							}
						}

						foreach (EMEditionDetail Elt in _Report._Params.Details)
						{
							if (Elt.Compute)
							{
								debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Ajout du niveau de détail «{0}»...", Elt.ToString())));
								debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("GUID Brique : {0}", Elt.TemplateElement.UID)));
								Miss += AddToJoin(debugLog, Elt, NewQuery, Joiner);
								debugLog = debugLog.Section;
							}
						}

						if (_GrTailleSurvey != null)
						{
							debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Ajout de la rupture «{0}»...", _GrTailleSurvey.ToString())));
							Miss += AddToJoin(debugLog, _GrTailleSurvey, NewQuery, Joiner);
							debugLog = debugLog.Section;
						}

						int	NbFieldFoundForCurrentColumn = 0;
						foreach (EMEditionColumn OtherColumn in _Report._Params.Columns)
							if (OtherColumn.Compute)
							{
								if (OtherColumn.ColumnsDetail != null && OtherColumn.ColumnsDetail.Compute)
								{
									debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Ajout du détail «{1}» de la colonne «{0}»...", OtherColumn.ToString(), OtherColumn.ColumnsDetail.ToString())));
									debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("GUID Brique : {0}", OtherColumn.ColumnsDetail.TemplateElement.UID)));
									Miss += AddToJoin(debugLog, OtherColumn.ColumnsDetail, NewQuery, Joiner);
									debugLog = debugLog.Section;
								}
								foreach (EMSQLField Fld in OtherColumn.TemplateElement.SqlFields)
								{
									// Reference equality places the real expression only in the
									// slot of the field being computed.
									if ((OtherColumn == Column) && (Fld == Field))
									{
										bool	AllowToPlaceSqlField = true;

										foreach (string testTable in Fld.NeededTables)
											AllowToPlaceSqlField &= Joiner.SimpleAddStep(debugLog, testTable);
										if (AllowToPlaceSqlField)
										{
											NbFieldFoundForCurrentColumn++;
											AddSqlField(debugLog, Fld, NewQuery, Joiner);
										}
										else
											NewQuery.AddSelectField("null");
									}
									else
										NewQuery.AddSelectField("null");
								}
							}

						// A candidate is kept only if it supplies the requested field. A penalty
						// of zero ends the search, because no later start can do better.
						if (NbFieldFoundForCurrentColumn > 0)
						{
							Joiner.MaximizeTrip(debugLog);
							NewQuery.Miss = Miss;
							NewQuery.FromClause = Joiner.Query;
							debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Requête proposée (pénalité : {1}) : {0}", NewQuery.Query, Miss)));
							ResultedQueries.Add(NewQuery);
							if (Miss == 0)
							{
								debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Requête parfaite!")));
								break;
							}
						}
						else
							debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Requête non viable : aucune information apportée")));
					}
					finally
					{
						debugLog = debugLog.Section;
					}
				}
				ResultedQueries.Sort(MRSQLSelectQuery.RootMissSorter);
				if (ResultedQueries.Count == 0)
				{
					debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Aucune requête viable pour trouver l'information -> abandon !")));
					return null; // Aucune source ne permet d'obtenir l'information...
				}
				debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Requête retenue : {0}", ResultedQueries[0].Query)));
				return ResultedQueries[0];
			}
			finally
			{
				debugLog = debugLog.Section;
			}
		}

		/// <summary>
		/// Returns at most one query per SQL field of the column. Fields that cannot be obtained
		/// are dropped, and each query takes the column's relevance.
		/// </summary>
		private MRSQLSelectQuery[]	ComputeColumn (QueryPlanDebugger debugLog, EMEditionColumn Column)
		{
			List<MRSQLSelectQuery>	Queries = new List<MRSQLSelectQuery>();

			debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Calcul requête(s) pour la donnée: {0}", Column.TemplateElement.Name)));
				debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("UUID: {0}", Column.UID_Element)));
			try
			{
				foreach (EMSQLField Field in Column.TemplateElement.SqlFields)
				{
					MRSQLSelectQuery	Qry = ComputeField(debugLog, Column, Field);

					if (Qry != null)
					{
						Qry.Relevance = Column.Relevance;
						Queries.Add(Qry);
					}
				}
			}
			finally
			{
				debugLog = debugLog.Section;
			}
			return Queries.ToArray();
		}

		/// <summary>
		/// Must be called before ApplyFilters. It replaces the query arrays and FilterQuery.
		/// </summary>
		public void Work (ProgressTraitment traitment)
		{
			QueryPlanDebugger	planDebugger = _Debugger;

			if (planDebugger == null)
				planDebugger = new QueryPlanDebugger("");

			// Only the first matching column triggers creation, and the level is created once.
			foreach (EMEditionColumn	col in _Report._Params.Columns)
				if (col.Compute && col.ColumnsDetail != null && col.ColumnsDetail.Compute
					&& col.ColumnsDetail.TemplateElement.UID == SurveyGrTailleDecOn && _GrTailleSurvey == null)
				{
					_GrTailleSurvey = new EMEditionLevel(SurveyGrTaille);
					_GrTailleSurvey.Initialize(traitment, _Report.UserRights, _Report.ElementsCollection);
					break;
				}

			List<MRSQLSelectQuery>	ResultedQueries = new List<MRSQLSelectQuery>();


			planDebugger = planDebugger.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Génération des requêtes...")));
			try
			{
				foreach (EMEditionColumn Col in _Report._Params.Columns)
				{
					if (Col.Compute)
						ResultedQueries.AddRange(ComputeColumn(planDebugger, Col));
				}

				// Merges queries with the same FROM, relevance and GROUP BY. A null slot in the
				// current query takes the other query's non-null value, for example [x, null] and
				// [null, y] become [x, y]. The other query is then removed. Matching is symmetric,
				// so an earlier query that matched would already have removed this one, and
				// removals only happen after index i.
				for (int i = 0; i < ResultedQueries.Count; )
				{
					MRSQLSelectQuery	CurQuery = ResultedQueries[i++];
					List<MRSQLSelectQuery>	QuerysToDelete = new List<MRSQLSelectQuery>();

					foreach (MRSQLSelectQuery TestQuery in ResultedQueries)
					{
						if (TestQuery == CurQuery)
							continue;
						if ((TestQuery.FromClause == CurQuery.FromClause) &&
							(TestQuery.Relevance == CurQuery.Relevance) &&
							(TestQuery.GroupByClause == CurQuery.GroupByClause))
						{
							string[]	TestFields = TestQuery.GetSelectFieldsCopy();
							string[]	CurFields = CurQuery.GetSelectFieldsCopy();

							for (int i2 = 0; i2 < TestFields.Length; i2++)
								if (CurFields[i2] == "null" && TestFields[i2] != "null")
									CurQuery.ReplaceSelectField(i2, TestFields[i2]);
							QuerysToDelete.Add(TestQuery);
						}
					}
					foreach (MRSQLSelectQuery QueryToDelete in QuerysToDelete)
						ResultedQueries.Remove(QueryToDelete);
				}
				// Queries and FilteredQueries start as the same array.
				ResultedQueries.Sort(MRSQLSelectQuery.PrimarySorter);

				_Queries = _FilteredQueries = ResultedQueries.ToArray();

				Dictionary<string, bool>	UsedTables = new Dictionary<string, bool>();
				System.Text.StringBuilder	FilterQuery = new System.Text.StringBuilder();

				// The relevance tag only labels the log line. Tables from the FROM clauses of
				// primary queries are collected once each into FilterQuery, each followed by ", ".
				foreach (MRSQLSelectQuery CSQL in ResultedQueries)
				{
					string	Relevance = "(-)";

					switch (CSQL.Relevance)
					{
						case DataRelevance.Primary:
							Relevance = "(P)";
							break;
						case DataRelevance.Numeric:
							Relevance = "(n)";
							break;
						case DataRelevance.Text:
							Relevance = "(t)";
							break;
					}
					planDebugger.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Requête retenue {0}: {1}", Relevance, CSQL.Query)));
					if (CSQL.Relevance == DataRelevance.Primary)
					{
						foreach (TableFromQuery Table in FilterComponent.ExtractTablesFromQuery("FROM " + CSQL.FromClause))
							if (!UsedTables.ContainsKey(Table.Table))
							{
								UsedTables.Add(Table.Table, true);
								FilterQuery.Append(Table.Table);
								FilterQuery.Append(", ");
							}
					}
				}
				_FilterQuery = "FROM " + FilterQuery.ToString();
			}
			finally
			{
				planDebugger = planDebugger.Section;
			}
		}

		/// <summary>
		/// Forwards each joiner's condition event to this planner's subscribers with this planner
		/// as the sender, so they can change Condition by reference.
		/// </summary>
		private void QueryPlanner_JoinConditionEvent (QueriesJoin QueryPlanner, string Table1, string Table2, string Alias1, string Alias2, ref string Condition)
		{
			if (JoinConditionEvent != null)
				JoinConditionEvent(this, Table1, Table2, Alias1, Alias2, ref Condition);
		}
	}
}

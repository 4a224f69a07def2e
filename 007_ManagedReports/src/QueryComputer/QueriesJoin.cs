/*
 * Builds a query's FROM text step by step. The first table added becomes the base, aliased t1.
 * Each later table is reached through the schema's shortest path from a start table, and one LEFT
 * JOIN is appended for each table on that path that is not yet present. Each join condition comes
 * from the previous path table's upward relation, unless a JoinConditionEvent handler supplies
 * one. Joining some sales tables also pulls in their header and store, and MaximizeTrip adds the
 * rest of any predefined group a present table belongs to. An optional QueryPlanDebugger tree
 * records each decision.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text.RegularExpressions;
using RepGestionSQL;
using DalvaFen;
using VReport;
using LoadResources;
using logger;

namespace ManagedReports.QueryComputer
{
	/// <summary>
	/// Fournit des moyens de lier logiquement des tables ensembles au sein d'une requête, comprenant alias et condition !
	/// </summary>
	internal class QueriesJoin : IEnumerable
	{
		/// <summary>
		/// A handler may set Condition; any non-empty value replaces the relation-derived column
		/// equalities for that pair entirely.
		/// </summary>
		public delegate void AlterDalsavexJoinConditionEventHandler(QueriesJoin QueryJoiner, string Table1, string Table2, string Alias1, string Alias2, ref string Condition);
		public event AlterDalsavexJoinConditionEventHandler JoinConditionEvent;

		/// <summary>
		/// Holds every joined table under its schema name as given, and its count drives alias
		/// numbering; _Alias is keyed by the lowercased name instead.
		/// </summary>
		private Dictionary<string, InfoTable> _Dico = new Dictionary<string, InfoTable>();
		private Dictionary<string, string> _Alias = new Dictionary<string, string>();
		/// <summary>
		/// An empty string marks that no base table has been chosen yet.
		/// </summary>
		private string _FirstTable = "";
		/// <summary>
		/// Accumulates "base AS t1" followed by each " LEFT JOIN ... ON (...)" clause.
		/// </summary>
		private string _QueryJoin = "";
		
		public InfoTables Schema;
		
		#region Présentation
		public string Query { get { return this._QueryJoin; } }
		public string BaseTable { get { return _FirstTable; } }
		public bool this[string Key]	{ get { return _Dico.ContainsKey(Key); } }
		public bool HaveTable(string TableName) { return _Dico.ContainsKey(TableName); }
		#endregion
		
		#region Opérateurs
		/// <summary>
		/// Aliases follow insertion order: base t1, next table t2, and so on. Registering the same
		/// table twice makes Dictionary.Add throw, so callers check presence first.
		/// </summary>
		private string AliasTable(InfoTable Table)
		{
			_Dico.Add(Table.Table, Table);
			string Identifier = "t" + _Dico.Count.ToString();
			_Alias.Add(Table.Table.ToLower(), Identifier);

			return Identifier;
		}
		
		/// <summary>
		/// Example: if T1 is aliased t2 and its relation to T2 has Index [a,b] and ForeignIndex
		/// [x,y], the result is "t2.a = t3.x AND t2.b = t3.y" with T2 aliased t3. Only the first
		/// relation pointing at T2 contributes.
		/// </summary>
		private string JoinCondition(InfoTable T1, InfoTable T2)
		{
			string QueryJCond = "";
			
			string Alias1 = _Alias[T1.Table.ToLower()].ToString();
			string Alias2 = _Alias[T2.Table.ToLower()].ToString();
			
			foreach(DescriptionRelation R in T1.RelationMontante)
				if(R.ForeignTable == T2.Table)
				{
					bool bFound = true;
					
					string Surcharge = "";
					if(JoinConditionEvent != null)
					{
						JoinConditionEvent(this, T1.Table, T2.Table, Alias1, Alias2, ref Surcharge);
						if(Surcharge != "")
							Surcharge = "AND " + Surcharge;
					}
							 
					if(Surcharge == "")
						for(int i = 0; i < R.Index.Length; i++)
							Surcharge += "AND " + Alias1 + "." +  T1.Champs[R.Index[i]].Nom + " = " + Alias2 + "." + T2.Champs[R.ForeignIndex[i]].Nom;
					
					QueryJCond += Surcharge;
					
					if(bFound)
						break;
				}

			// Drops the leading "AND " so the condition starts with its first comparison; it stays
			// empty when no relation targets T2.
			return QueryJCond.Length > 0 ? QueryJCond.Substring( "AND ".Length) : QueryJCond;
		}

		#region Logique spéciale cherchant à obtenir des données cohérentes dans certains cas précis (historique des modules)
		
		/// <summary>
		/// Tables joined together once any one member is present, so related headers, lines and
		/// details come along.
		/// </summary>
		private static readonly string[][] _MaximizeGroups =
			new string[][]
				{
					new string[] {"article", "critmod", "modele", "marque"},
					new string[] {"detvte", "ligvte", "entvte"},
					new string[] {"detmvt", "ligmvt", "entmvt"},
					new string[] {"detcde", "ligcde", "entcde"},
					new string[] {"mvtdet", "mvtlig", "mvtmagasin", "mvtent"},
					new string[] {"soldeprix", "soldemagasin", "soldeentete"},
					new string[] {"membre", "_view_u_adresses_facturation"},
					new string[] {"invnewarticle", "invmagasin", "invent", "article", "critmod", "modele", "marque"}, // most complete one
					new string[] {"mvtdet", "mvtlig", "mvtmagasin", "mvtent"},
					new string[] {"mvtdet", "mvtlig", "mvtmagasin", "mvtent"},
				};
		
		/// <summary>
		/// Stops at the first group matching any input table, so only one group's other members are
		/// appended. Example: ("detvte","entvte") gives detvte, entvte, ligvte, entvte, because
		/// members already in the input are added again.
		/// </summary>
		public static string[] GetMaximizedTrip(params string[] Tables)
		{
			List<string> BuffTables = new List<string>();
			BuffTables.AddRange(Tables);
			
			foreach(string Table in Tables)
				foreach(string[] Group in _MaximizeGroups)
				{
					bool FoundOne = false;
					foreach(string Maximizer in Group)
						if(Table == Maximizer)
						{
							FoundOne = true;
							break;
						}
					
					if(FoundOne)
					{
						foreach(string Maximizer in Group)
							if(Table != Maximizer)
								BuffTables.Add(Maximizer);

						// Finalement, je le sens moyen comme ça... sortie instantanée des groupes de Maximisation !
						return BuffTables.ToArray();
					}
				}

			return BuffTables.ToArray();
		}
		
		/// <summary>
		/// Checks every present table against every group and joins each missing member from the
		/// base table.
		/// </summary>
		public void MaximizeTrip(QueryPlanDebugger DebugLog)
		{
			if(DebugLog != null)
				DebugLog = DebugLog.AddInner(new QueryPlanDebugger(LoadPack.Translate("Recherche extension de jointure appropriée...")));
			
			// The key snapshot is required because SimpleAddStep adds to _Dico inside the loop;
			// enumerating the live keys would throw. Tables added during this pass are not scanned
			// themselves.
			string[] Tables = new string[this._Dico.Keys.Count];
			this._Dico.Keys.CopyTo(Tables, 0);
			foreach(string Table in Tables)
				foreach(string[] Group in _MaximizeGroups)
				{
					bool FoundOne = false;
					foreach(string Maximizer in Group)
						if(Table == Maximizer)
						{
							FoundOne = true;
							break;
						}
					
					if(FoundOne)
					{
						QueryPlanDebugger BuffDebugLog = null;
						if(DebugLog != null)
							BuffDebugLog = new QueryPlanDebugger(LoadPack.StringFormat("Table «{0}» présente, extension de la jointure...", Table));
						
						foreach(string Maximizer in Group)
							if(Table != Maximizer && !HaveTable(Maximizer))
								SimpleAddStep(BuffDebugLog, Maximizer); // Here we don't use the DebugLog emphasis because we're already in extension mode (not about what table is inserted, but why it is inserted, etc)

						// The child log is attached only when something was recorded, so groups
						// that are already complete leave no trace.
						if(BuffDebugLog != null && BuffDebugLog.HaveInners)
							DebugLog.AddInner(BuffDebugLog);
					}
				}
		}
		#endregion
		
		/// <summary>
		/// An unknown name raises FENBEZO_Exception before any join is attempted.
		/// </summary>
		public bool SimpleAddStep(QueryPlanDebugger DebugLog, string Step, string StartTable)
		{
			InfoTable InfoStep = this.Schema.ReturnObject(Step);
			if(InfoStep == null)
				throw new FENBEZO_Exception(33554573, new object[] { Step });
			
			return SimpleAddStep(DebugLog, InfoStep, StartTable);
		}

		/// <summary>
		/// Joining detvte first adds entvte. That nested SimpleAddStep runs Emphasis on entvte,
		/// which adds magasin. The later magasin call then returns early because the table is
		/// already present.
		/// </summary>
		public void Emphasis(QueryPlanDebugger DebugLog, string Table)
		{
			QueryPlanDebugger BuffDebugLog = DebugLog != null ? new QueryPlanDebugger(LoadPack.StringFormat("Table «{0}» détectée, influence des décisions...", Table)) : null;
			switch(Table)
			{
				case "detvte":
					SimpleAddStep(BuffDebugLog, "entvte", "detvte");
					SimpleAddStep(BuffDebugLog, "magasin", "entvte");
				break;
				case "ligvte":
					SimpleAddStep(BuffDebugLog, "entvte", "ligvte");
					SimpleAddStep(BuffDebugLog, "magasin", "entvte");
				break;
				case "entvte":
					SimpleAddStep(BuffDebugLog, "magasin", "entvte");
				break;
			}
			if(BuffDebugLog != null && BuffDebugLog.HaveInners)
				DebugLog.AddInner(BuffDebugLog);
		}
		
		/// <summary>
		/// Returns true when the table is already joined or once the join is done, and false when
		/// the schema gives no path.
		/// </summary>
		public bool SimpleAddStep(QueryPlanDebugger DebugLog, InfoTable Step, string StartTable)
		{
			try
			{
				QueryPlanDebugger DebugInner = DebugLog;
				if(DebugInner != null) DebugInner = DebugInner.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Ajout de jointures vers la table «{0}» depuis la table «{1}»", Step.Table, StartTable)));

				if(HaveTable(Step.Table))
				{
					if(DebugInner != null) DebugInner.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Non nécessaire, car déjà présente dans la requête !")));
					return true;
				}
				
				InfoTable[] Path = Schema.GetShortestPath(StartTable, Step.Table);
				if(Path == null)
				{
					if(DebugInner != null) DebugInner.AddInner(new QueryPlanDebugger(LoadPack.Translate("Ajout annulé : il n'y a aucun chemin ascendant !")));
					return false;
				}
				
				if(DebugInner != null) DebugInner = DebugInner.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Jointure générique choisie : {0}", Schema.GetShortestLeftJoins(StartTable, Step.Table))));
				
				// Throws KeyNotFoundException if StartTable has not been joined; the catch below
				// wraps it.
				InfoTable RightTable = _Dico[StartTable];
				foreach(InfoTable LeftTable in Path)
				{
					if(!_Dico.ContainsKey(LeftTable.Table))
					{
						string LAlias = AliasTable(LeftTable);
						string QueryStep = " LEFT JOIN " + LeftTable.Table + " AS " + LAlias + " ON (" + JoinCondition(RightTable, LeftTable) + ")";
						_QueryJoin += QueryStep;
						if(DebugInner != null) DebugInner = DebugInner.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Ajout de la jointure : {0}", QueryStep)));
						Emphasis(DebugInner, LeftTable.Table);
						if(DebugInner != null) DebugInner = DebugInner.Section;
						
					}
					
					// A table that is already joined still becomes the left side for the next path
					// step, so conditions always link consecutive path tables.
					RightTable = LeftTable;
				}

				if(DebugInner != null)
				{
					DebugInner = DebugInner.Section;
					DebugInner.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Les tables de la requête sont désormais : {0}", _QueryJoin)));
				}
			}
			catch(Exception e)
			{
				// Wraps any failure with both table names and keeps the original as the inner
				// exception.
				throw new Exception(LoadPack.StringFormat("Erreur à l'ajout de la table «{0}» au parcours depuis la table «{1}»", Step.Table, StartTable), e);
			}
			
			return true;
		}
		
		/// <summary>
		/// The first call fixes the base table, using the schema's spelling; later calls join from
		/// that base.
		/// </summary>
		public bool SimpleAddStep(QueryPlanDebugger DebugLog, string Step)
		{
			InfoTable InfoStep = this.Schema.ReturnObject(Step);
			if(InfoStep == null)
				throw new FENBEZO_Exception(33554573, new object[] { Step });
			
			if(_FirstTable == "")
			{
				if(DebugLog != null) DebugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Choix de la table de départ fixé à «{0}»", Step)));
				_FirstTable = InfoStep.Table;
				// _Dico is empty here, so the alias is t1, for example "article AS t1".
				_QueryJoin = _FirstTable + " AS " + AliasTable(InfoStep);
				
				// Emphasis also applies to the base, so starting from detvte joins entvte and
				// magasin at once.
				Emphasis(DebugLog, _FirstTable);
				return true;
			}

			return this[InfoStep.Table] ? true : SimpleAddStep(DebugLog, InfoStep, _FirstTable);
		}
		#endregion
		
		#region Constructeurs
		/// <summary>
		/// No base table exists until the first SimpleAddStep.
		/// </summary>
		public QueriesJoin(ISqlConnectionsPool DbLinker) { this.Schema = DbLinker.BaseSchema; }
		/// <summary>
		/// The start table becomes the base table, so any table the schema does not know raises
		/// FENBEZO_Exception here.
		/// </summary>
		public QueriesJoin(ISqlConnectionsPool DbLinker, QueryPlanDebugger DebugLog, string StartTable) : this(DbLinker) { SimpleAddStep(DebugLog, StartTable); }
		#endregion
		
		public override string ToString()
		{
			return _QueryJoin;
		}

		/// <summary>
		/// The lookup is case-insensitive; an unjoined table raises a translated
		/// KeyNotFoundException.
		/// </summary>
		public string GetAlias(string Table)
		{
			string lcTable = Table.ToLower();
			if(!_Alias.ContainsKey(lcTable))
				throw new KeyNotFoundException(LoadPack.StringFormat("Impossible de trouver l'alias de la table «{0}» pour la requête !", Table));
			return _Alias[Table.ToLower()];
		}
		
		#region IEnumerable Members
		/// <summary>
		/// Yields the joined InfoTable objects, not their names.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _Dico.Values.GetEnumerator();
		}
		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LoadResources;
using DalvaFen;
using Filters;

namespace ManagedReports.Elements
{
	/// <summary>
	/// Champ SQL utilisé par un élément rapport
	/// </summary>
	#region EMSQLField
	[Serializable()]
	public class EMSQLField: System.ICloneable
	{
		/// <summary>
		/// Le champ SQL ou Nommé de la base à utilisée (un champ SQL doit être utilisé avec la notation [nom_table].[nom_champ] et nécessite le droit PA)
		/// </summary>
		string _SQLField = "";
		public string SQLField
		{
			get { return _SQLField; }
			set
			{
				_SQLField = value;
				// Each setter clears the table cache so that NeededTables is recomputed on its
				// next read.
				_CacheSQLTables = null;
			}
		}

		/// <summary>
		/// Champ SQL de la forme {0} où le CHAMP SQL peut être remplacé par une valeur. Utilisé pour spécifier le modèle du champ dans une requete.
		/// </summary>
		string _SQLForceTable = "";
		[System.ComponentModel.DefaultValue("")]
		public string SQLForceTable
		{
			get { return _SQLForceTable; }
			set
			{
				_SQLForceTable = value;
				_CacheSQLTables = null;
			}
		}

		/// <summary>
		/// Une sous requete par champ SQL personnalisé
		/// </summary>
		string _SQLSubSelect = "";
		[System.ComponentModel.DefaultValue("")]
		public string SQLSubSelect
		{
			get { return _SQLSubSelect; }
			set
			{
				_SQLSubSelect = value;
				_CacheSQLTables = null;
			}
		}

		/// <summary>
		/// Indique si l'élément utilise un type Aggregat (Avg, Sum, Count, etc)
		/// </summary>
		public bool ContainsAgreggat
		{
			get
			{
				// Aggregate calls inside a sub-select do not count; only those before the first
				// "(SELECT" do.
				int SubSelectIndex = _SQLField.IndexOf("(SELECT", StringComparison.CurrentCultureIgnoreCase);
				if (SubSelectIndex < 0) SubSelectIndex = int.MaxValue;

				foreach (string AggregatFunc in StringSQL.SQLAggregatFunc)
				{
					int AggregatIndex = _SQLField.IndexOf(AggregatFunc + "(", StringComparison.CurrentCultureIgnoreCase);

					if (AggregatIndex >= 0 && AggregatIndex < SubSelectIndex)
					{
						return true;
					}
				}

				return false;
			}
		}

		[NonSerialized]
		string[] _CacheSQLTables = null;
		public string[] NeededTables
		{
			get
			{
				// Computed lazily and not serialized, so the cache is rebuilt after
				// deserialization.
				if (_CacheSQLTables == null) _RecomputeCaches();
				return _CacheSQLTables;
			}
		}

		public EMSQLField()
		{

		}

		public EMSQLField(string sqlField)
		{
			// Writes the backing field directly; the cache is still null here, so nothing goes
			// stale.
			this._SQLField = sqlField;
		}

		public object Clone()
		{
			// The table cache is not copied; the clone recomputes it on first use.
			EMSQLField cloned = new EMSQLField();

			cloned._SQLField = _SQLField;
			cloned._SQLForceTable = _SQLForceTable;
			cloned._SQLSubSelect = _SQLSubSelect;

			return cloned;
		}


		private void _RecomputeCaches()
		{
			System.Collections.Generic.List<string> UsedTables = new System.Collections.Generic.List<string>();

			if (_SQLForceTable != "")
			{
				// Forced tables are lowercased, trimmed and deduplicated, and they come before any
				// tables found in the field text.
				foreach (string table in _SQLForceTable.ToLower().Split(','))
				{
					string table2add = table.Trim();

					if (table2add != "" && !UsedTables.Contains(table2add))
					{
						UsedTables.Add(table2add);
					}
				}
			}

			// On retaille le field proprement : sans texte
			System.Text.StringBuilder FinalQuery = new System.Text.StringBuilder();
			bool IsInQuote = false;
			string mysqlField = _SQLField.ToLower().Trim();
			for (int iLetter = 0; iLetter < mysqlField.Length; iLetter++)
			{
				char CurLetter = mysqlField[iLetter];

				// Quoted literals are dropped so that text like 'a.b' is not taken for a table
				// reference.
				if (CurLetter == '\'')
				{
					IsInQuote = !IsInQuote;
				}
				else if (!IsInQuote)
				{
					FinalQuery.Append(CurLetter);
				}
			}

			// On récupère les string TABLE.FIELD
			Regex escapeCharIn = new Regex(@"([a-z_0-9]+\.[a-z_0-9]+)", RegexOptions.Compiled);
			System.Text.RegularExpressions.MatchCollection matches = escapeCharIn.Matches(FinalQuery.ToString());

			foreach (Match match in matches)
			{
				string matches2 = match.Value;
				string matchs = matches2.Substring(0, matches2.IndexOf('.')).ToLower();

				int num;

				// Prefixes that start with a digit are skipped, so numbers such as 1.5 are not
				// taken for tables; names starting with three underscores are skipped as well.
				if (matchs.Length > 0 && !int.TryParse(matchs[0].ToString(), out num))
				{
					// Only do this if we find a arg.rg or a table like avrg.arg and avrg a !number is a database or TABLE.TABLE
					if (!matchs.StartsWith("___") && !UsedTables.Contains(matchs))
					{
						UsedTables.Add(matchs);
					}
				}
			}

			this._CacheSQLTables = UsedTables.ToArray();
		}

		/// <summary>
		/// Permet de savoir si 2 recordsets sont identiques. Génère une exception si l'objet comparé n'est pas le bon
		/// </summary>
		/// <param name="OtherObj">Destionation de la comparaison</param>
		/// <returns></returns>
		public bool IsSame(EMSQLField OtherObj)
		{
			// SQLForceTable is not compared, so fields differing only in forced tables count as
			// the same.
			if (this._SQLField != OtherObj._SQLField)
			{
				return false;
			}

			if (this._SQLSubSelect != OtherObj._SQLSubSelect)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Obtient le champ sous forme texte
		/// </summary>
		/// 
		/// <returns></returns>
		public override string ToString()
		{
			return this.SQLField;
		}

		/// <summary>
		/// Permet d'obtenir le SQLField équivalent
		/// </summary>
		/// <param name="query"></param>
		/// <returns></returns>
		static public EquivalentCache PrepareEquivalentSQLFieldFor(string query)
		{
			EquivalentCache cache = new EquivalentCache();

			Filters.Extractor.TableFromQuery[] tables;
			if (query.TrimStart().StartsWith("from ", StringComparison.InvariantCultureIgnoreCase))
			{
				tables = FilterComponent.ExtractTablesFromQuery(query);
			}
			else
			{
				// "from " is added when missing so the table extractor always receives a FROM
				// clause.
				tables = FilterComponent.ExtractTablesFromQuery("from " + query);
			}

			foreach (Filters.Extractor.TableFromQuery tbl in tables)
			{
				cache.AddTable(tbl);
			}

			return cache;
		}

		static public EquivalentCache PrepareEquivalentSQLFieldForTables(System.Collections.Generic.IEnumerable<string> tables)
		{
			System.Text.StringBuilder query = new System.Text.StringBuilder();
			query.Append("FROM ");
			foreach (string table in tables)
			{
				query.Append(table);
				// A trailing " LEFT JOIN " remains after the last table; the extractor is given
				// the text exactly as built.
				query.Append(" LEFT JOIN ");
			}

			return PrepareEquivalentSQLFieldFor(query.ToString());
		}

		/// <summary>
		/// Permet d'obtenir le SQLField équivalent
		/// </summary>
		/// <param name="query"></param>
		/// <returns></returns>
		public string EquivalentSQLFieldFor(InfoTables databaseSchema, string query = "", EquivalentCache working = null)
		{
			// A cache whose _Tables is null is rebuilt from the query.
			if (working == null || working._Tables == null)
			{
				working = PrepareEquivalentSQLFieldFor(query);
			}

			string sql = this.SQLField;

			if (this.SQLSubSelect != "")
			{
				sql = "(" + this.SQLSubSelect + ")";
			}

			string defaultSource = null;
			// Detects a field of the form table.no_table; for a table t that is t.no_t, and the
			// rewrite may then use no_t from any query table.
			if (NeededTables.Length > 0 && NeededTables[NeededTables.Length - 1] + ".no_" + NeededTables[NeededTables.Length - 1] == SQLField)
			{
				// Un champ COUNT peut se transformer si la table ne fonctionne pas a posséder un no_TABLE
				defaultSource = "no_" + NeededTables[NeededTables.Length - 1];
			}

			foreach (string table in NeededTables)
			{
				if (working._Tables.Contains(table))
				{
					Filters.Extractor.TableFromQuery tbl = working._Tables[table] as Filters.Extractor.TableFromQuery;
					if (tbl.Alias != table)
					{
						// Rewrites table. into alias. by plain text replacement, which would also
						// change any longer name ending with that table name.
						sql = sql.Replace(table + ".", tbl.Alias + ".");
					}
				}
				else if (defaultSource != null)
				{
					bool found = false;
					// Tables are tried in query order, so the first one whose schema has the no_
					// column is picked.
					foreach (System.Collections.DictionaryEntry elt in working._Tables)
					{
						Filters.Extractor.TableFromQuery tbl = elt.Value as Filters.Extractor.TableFromQuery;
						InfoTable infotbl = databaseSchema != null ? databaseSchema.ReturnObject(tbl.Table) : null;
						if (infotbl != null && infotbl.Champs.ReturnObject(defaultSource) != null)
						{
							sql = sql.Replace(table + "." + defaultSource, tbl.Alias + "." + defaultSource);

							found = true;
							break;
						}
					}

					if (!found)
					{
						return "null";
					}
				}
				else
				{
					// Any needed table that cannot be placed makes the whole field "null".
					return "null";
				}
			}

			return sql;
		}

		public class EquivalentCache
		{
			/// <summary>
			/// Liste des tables impliquées pour les cals, fonctionne dans l'ordre d'importance de la requête. Mis à jour par PrepareEquivalentSQLFieldFor
			/// </summary>
			internal System.Collections.Specialized.OrderedDictionary _Tables = new System.Collections.Specialized.OrderedDictionary();
			Filters.Extractor.TableFromQuery[] _Cache = null;

			internal void AddTable(Filters.Extractor.TableFromQuery table)
			{
				if (!this._Tables.Contains(table.Table))
				{
					this._Tables.Add(table.Table, table);
					// Adding a table clears the array snapshot; a table name already present keeps
					// its first entry.
					this._Cache = null;
				}
			}

			public Filters.Extractor.TableFromQuery[] TablesInvolved
			{
				get
				{
					if (_Cache == null)
					{
						_Cache = new Filters.Extractor.TableFromQuery[this._Tables.Count];
						int i = 0;

						foreach (Filters.Extractor.TableFromQuery tbl in this._Tables.Values)
						{
							_Cache[i++] = tbl;
						}
					}

					return _Cache;
				}
			}

			public Filters.Extractor.TableFromQuery GetTable(string tableName)
			{
				if (this._Tables.Contains(tableName))
				{
					return this._Tables[tableName] as Filters.Extractor.TableFromQuery;
				}
				return null;
			}

			public bool ContainsAll(IEnumerable<Filters.Extractor.TableFromQuery> tables)
			{
				foreach (Filters.Extractor.TableFromQuery tbl in tables)
				{
					if (!this._Tables.Contains(tbl.Table)) return false;
				}

				return true;
			}
		}
	}
	#endregion EMSQLField
}

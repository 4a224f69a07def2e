/*
 * Reads the public schema of a PostgreSQL database from its system catalogs and fills the
 * InfoTables passed by reference with tables, views, columns, primary keys, foreign-key relations
 * and secondary indexes. ComputeSchema runs seven queries in a fixed order, each through a
 * DataVega reader closed in a finally block. Later steps find tables by lowercased name and
 * columns by positions filled earlier, so the steps cannot be reordered. Key columns read in one
 * pass are kept by constraint name and reused to resolve both ends of each foreign key.
 * Unsupported index columns and a failed constraint attachment come back as text messages, while
 * an unknown foreign-key constraint raises an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using LoadResources;
using Npgsql;

namespace DalvaFen.SchemaHandler
{
	/// <summary>
	/// Implémentation de l'extraction du schéma pour PostgressSQL
	/// </summary>
	public class Npgsql_Handler: ISchemaHandler
	{
		/// <summary>
		/// One row of information_schema.key_column_usage, with every name lowercased; a
		/// multi-column key yields one instance per column.
		/// </summary>
		private class _infoKey
		{
			public string Key_name;
			public string Table_Name;
			public string Column_Name;
		}

		/// <summary>
		/// Convertion de chaine en action
		/// </summary>
		public static ActionRule ConvertToActionRule(string Action)
		{
			// Accepts both the spelled-out rules of information_schema and the one-letter codes of
			// pg_constraint.confupdtype and confdeltype, which are what ComputeSchema passes; the
			// match ignores case.
			switch (Action.ToLower())
			{
				case "cascade":
				case "c":
					return (ActionRule.Cascade);
				case "set null":
				case "n":
					return (ActionRule.SetToNull);
				case "set default":
				case "d":
					return (ActionRule.SetToDefault);
				case "restrict":
				case "r":
					return (ActionRule.Restrict);
				// Any unrecognised text falls through to NoAction, so an unknown value never
				// throws here.
				default:
				case "no action":
				case "a":
					return (ActionRule.NoAction);
			}
		}
		/// <summary>
		/// Convertion de chaine en type de relation
		/// </summary>
		public static RelationType ConvertToRelationType(string Type)
		{
			// Same dual spelling as ConvertToActionRule, applied to pg_constraint.confmatchtype.
			switch (Type.ToLower())
			{
				case "full":
				case "f":
					return (RelationType.Full);
				case "partial":
				case "p":
					return (RelationType.Partial);
				// Any other value, such as the simple match letter 's', maps to None.
				default:
				case "none":
				case "u":
					return (RelationType.None);
			}
		}

		/// <summary>
		/// Calcule le schéma
		/// </summary>
		/// <returns>retourne un tableau de descriptions qui peuvent explquer des erreurs trouvés dans la base y compris des index non supportés.</returns>
		public string[] ComputeSchema(ref InfoTables infoTables, System.Data.Common.DbConnection Connection)
		{
			// Warnings are collected rather than stopping the scan; they are the method's only
			// return value.
			List<string> Informations = new List<string>();

			System.Data.Common.DbCommand Command = Connection.CreateCommand();
			// Step one: the ordinary tables of the public schema. Names are lowercased here and in
			// every later lookup, so mixed-case names still match.
			Command.CommandText = "select tablename, tableowner FROM pg_catalog.pg_tables WHERE schemaname = 'public'";
			IDataReader pgsql_tables_reader = new DataVega(Command.ExecuteReader());
			try
			{
				while (pgsql_tables_reader.Read())
				{
					InfoTable Data = new InfoTable();

					Data.Table = pgsql_tables_reader.GetString(pgsql_tables_reader.GetOrdinal("tablename")).ToLower();
					Data.Owner = pgsql_tables_reader.GetString(pgsql_tables_reader.GetOrdinal("tableowner")).ToLower();
					Data.TypeTable = TypeTable.Table;
					// Unlike views, Cle and Index keep the values InfoTable gives them; the
					// key-column pass treats a null Cle as a table whose key is still open.
					Data.ClePrimaire.Unique = true;

					infoTables.Add(Data);
				}
			}
			finally
			{
				pgsql_tables_reader.Close();
			}

			Command = Connection.CreateCommand();
			Command.CommandText = "SELECT c.relname AS tablename" +
					" FROM pg_class c" +
					" LEFT JOIN pg_namespace n ON n.oid = c.relnamespace" +
					" WHERE c.relkind = 'v'::\"char\" AND n.nspname = 'public'";
			IDataReader pgsql_views_reader = new DataVega(Command.ExecuteReader());
			try
			{
				while (pgsql_views_reader.Read())
				{
					InfoTable Data = new InfoTable();

					Data.Table = pgsql_views_reader.GetString(pgsql_views_reader.GetOrdinal("tablename")).ToLower();
					Data.TypeTable = TypeTable.View;
					// Views get an empty key name and an empty index array, so they carry no key
					// columns.
					Data.ClePrimaire.Cle = "";
					Data.ClePrimaire.Index = new int[0];
					Data.ClePrimaire.Unique = true;

					infoTables.Add(Data);
				}
			}
			finally
			{
				pgsql_views_reader.Close();
			}

			Command = Connection.CreateCommand();
			// Step three: the columns of tables and views. Rows for tables not collected above are
			// skipped by the null check on ReturnObject.
			Command.CommandText = "select"
					+ " table_name, column_name, is_nullable, udt_name, numeric_precision, numeric_scale"
					+ ", character_maximum_length, ordinal_position, column_default"
					+ " FROM information_schema.columns WHERE table_catalog = current_database() AND table_schema = 'public'";
			IDataReader columns_reader = new DataVega(Command.ExecuteReader());
			try
			{
				while (columns_reader.Read())
				{
					InfoTable Data = infoTables.ReturnObject(columns_reader.GetString(columns_reader.GetOrdinal("table_name")).ToLower());

					if (Data != null)
					{
						DescriptionChamp Desc = new DescriptionChamp();
						Desc.Nom = columns_reader.GetString(columns_reader.GetOrdinal("column_name")).ToLower();
						// information_schema reports nullability as the text YES or NO.
						if (columns_reader.GetString(columns_reader.GetOrdinal("is_nullable")).ToLower() == "yes")
							Desc.NotNull = false;
						else
							Desc.NotNull = true;

						Desc.TypeChamp = columns_reader.GetString(columns_reader.GetOrdinal("udt_name")).ToLower();
						Desc.OrdinalPosition = columns_reader.GetInt32(columns_reader.GetOrdinal("ordinal_position"));
						if (Desc.TypeChamp.ToLower() == "numeric")
						{
							int Precision = GetChamp32(columns_reader, "numeric_precision");
							int Scale = GetChamp32(columns_reader, "numeric_scale");
							// Precision and scale are packed into one decimal: numeric(12,2) gives
							// 12 + 2/100 = 12.02.
							Desc.Taille = Precision + ((decimal)Scale / 100);
						}
						else
						{
							int Length = GetChamp32(columns_reader, "character_maximum_length");
							// Non-character columns have a null length, which GetChamp32 reads as
							// 0. The size is then the bit precision divided by 8 with integer
							// division: int4 reports 32 and gets 4, int8 reports 64 and gets 8.
							// Types with neither value get 0.
							if (Length == 0)
								Desc.Taille = GetChamp32(columns_reader, "numeric_precision") / 8;
							else
								Desc.Taille = Length;
						}

						// A null default leaves DefaultValue untouched; otherwise the default's
						// SQL expression is kept as text.
						object DefaultValue = columns_reader.GetValue(columns_reader.GetOrdinal("column_default"));
						if (DefaultValue != null && DefaultValue != DBNull.Value)
							Desc.DefaultValue = DefaultValue.ToString();

						Data.Champs.Add(Desc);
					}
				}
			}
			finally
			{
				columns_reader.Close();
			}

			Command = Connection.CreateCommand();
			// Step four: the names of primary-key constraints, attached to their table before any
			// column is assigned to the key.
			Command.CommandText = "select c.conname, r.relname FROM pg_catalog.pg_constraint AS c LEFT JOIN pg_catalog.pg_class AS r ON (r.oid = c.conrelid) LEFT JOIN pg_namespace n ON n.oid = c.connamespace WHERE c.contype = 'p' AND n.nspname = 'public'";
			columns_reader = new DataVega(Command.ExecuteReader());
			try
			{
				while (columns_reader.Read())
				{
					InfoTable Data = infoTables.ReturnObject(columns_reader.GetString(columns_reader.GetOrdinal("relname")).ToLower());

					if (Data != null)
						Data.ClePrimaire.Cle = columns_reader.GetString(columns_reader.GetOrdinal("conname")).ToLower();
				}
			}
			finally
			{
				columns_reader.Close();
			}

			Dictionary<string, List<_infoKey>> Keys = new Dictionary<string, List<_infoKey>>();

			Command = Connection.CreateCommand();
			// Step five: every key column of every constraint in the public schema, sorted by
			// position so that multi-column keys arrive in key order. It feeds both the
			// primary-key indexes and the Keys dictionary used by the foreign-key step.
			Command.CommandText = "select constraint_name, table_name, column_name from information_schema.key_column_usage where constraint_catalog = current_database() AND constraint_schema = 'public' ORDER BY ordinal_position";
			columns_reader = new DataVega(Command.ExecuteReader());
			try
			{
				while (columns_reader.Read())
				{
					_infoKey key = new _infoKey();
					key.Key_name = columns_reader.GetString(columns_reader.GetOrdinal("constraint_name")).ToLower().Trim();
					key.Table_Name = columns_reader.GetString(columns_reader.GetOrdinal("table_name")).ToLower();
					key.Column_Name = columns_reader.GetString(columns_reader.GetOrdinal("column_name")).ToLower();

					// Rows of the same constraint accumulate in one list, in the order they are
					// read.
					if (Keys.ContainsKey(key.Key_name))
						Keys[key.Key_name].Add(key);
					else
						Keys.Add(key.Key_name, new List<_infoKey>(new _infoKey[] { key }));

					InfoTable Data = infoTables.ReturnObject(key.Table_Name);
					if (Data != null)
					{
						// A row extends the primary key when it belongs to the constraint named in
						// step four, or when the table has no key name yet. In that second case
						// the first constraint read for the table becomes its key, and rows of
						// other constraints no longer match.
						if (Data.ClePrimaire.Cle == key.Key_name || Data.ClePrimaire.Cle == null)
						{
							List<int> IdxList = new List<int>();
							if (Data.ClePrimaire.Index != null)
								IdxList.AddRange(Data.ClePrimaire.Index);
							// The column is stored as the position ReturnPos gives in Champs, so
							// step three must already have filled Champs.
							IdxList.Add(Data.Champs.ReturnPos(key.Column_Name));

							Data.ClePrimaire.Cle = key.Key_name;
							Data.ClePrimaire.Index = IdxList.ToArray();
						}
					}
				}
			}
			finally
			{
				columns_reader.Close();
			}

			Command = Connection.CreateCommand();

			NpgsqlConnection Npgsql = Connection as NpgsqlConnection;
			// Servers at major version 9 or lower, and connections that are not NpgsqlConnection,
			// match the referenced columns to a primary or unique constraint with
			// information_schema._pg_keysequal. Newer servers test the same set equality with <@
			// containment in both directions.
			if (Npgsql == null || Npgsql.PostgreSqlVersion.Major <= 9)
				Command.CommandText = "SELECT con.conname::information_schema.sql_identifier AS constraint_name, pkc.conname::information_schema.sql_identifier AS unique_constraint_name, con.confmatchtype::information_schema.character_data AS match_option, con.confupdtype::information_schema.character_data AS update_rule," +
					 " con.confdeltype::information_schema.character_data AS delete_rule, con.convalidated, c.relname AS table_name, (SELECT r.relname FROM pg_class r WHERE r.oid = con.confrelid) AS foreign_table_name FROM pg_namespace ncon" +
					 " JOIN pg_constraint con ON ncon.oid = con.connamespace JOIN pg_class c ON con.conrelid = c.oid LEFT JOIN (pg_constraint pkc" +
					 " JOIN pg_namespace npkc ON pkc.connamespace = npkc.oid) ON con.confrelid = pkc.conrelid AND information_schema._pg_keysequal(con.confkey," +
					 " pkc.conkey) WHERE c.relkind = 'r'::\"char\" AND con.contype = 'f'::\"char\" AND ((pkc.contype = ANY (ARRAY['p'::\"char\"," +
					 "'u'::\"char\"]))" +
					 "                OR pkc.contype IS NULL) AND ncon.nspname = 'public' AND npkc.nspname = 'public'";
			else
				Command.CommandText = "SELECT con.conname::information_schema.sql_identifier AS constraint_name, pkc.conname::information_schema.sql_identifier AS unique_constraint_name, con.confmatchtype::information_schema.character_data AS match_option, con.confupdtype::information_schema.character_data AS update_rule," +
									 " con.confdeltype::information_schema.character_data AS delete_rule, con.convalidated, c.relname AS table_name, (SELECT r.relname FROM pg_class r WHERE r.oid = con.confrelid) AS foreign_table_name FROM pg_namespace ncon" +
									 " JOIN pg_constraint con ON ncon.oid = con.connamespace JOIN pg_class c ON con.conrelid = c.oid LEFT JOIN (pg_constraint pkc" +
									 " JOIN pg_namespace npkc ON pkc.connamespace = npkc.oid) ON con.confrelid = pkc.conrelid AND (con.confkey operator(pg_catalog.<@) pkc.conkey AND pkc.conkey operator(pg_catalog.<@) con.confkey) WHERE c.relkind = 'r'::\"char\" AND con.contype = 'f'::\"char\" AND ((pkc.contype = ANY (ARRAY['p'::\"char\"," +
									 "'u'::\"char\"]))" +
									 "                OR pkc.contype IS NULL) AND ncon.nspname = 'public' AND npkc.nspname = 'public'";

			columns_reader = new DataVega(Command.ExecuteReader());
			try
			{
				while (columns_reader.Read())
				{
					string Key_name = columns_reader.GetString(columns_reader.GetOrdinal("constraint_name")).ToLower().Trim();
					// Each foreign key must have appeared in the key-column pass. Otherwise the
					// exception leaves ComputeSchema once the finally block has closed the reader.
					if (!Keys.ContainsKey(Key_name))
						throw new Exception(LoadPack.StringFormat("Clé «{0}» manquante !", Key_name));

					string Table_name = columns_reader.GetString(columns_reader.GetOrdinal("table_name")).ToLower();
					// Filtering by table keeps only the referencing side's columns of this
					// constraint; ForeignUsage[0] then supplies the table and the relation name.
					List<_infoKey> ForeignUsage = Keys[Key_name].FindAll(delegate(_infoKey k) { return k.Table_Name == Table_name; });
					InfoTable ForeignData = infoTables.ReturnObject(ForeignUsage[0].Table_Name);

					string Foreign_table_name = columns_reader.GetString(columns_reader.GetOrdinal("foreign_table_name")).ToLower();
					// The referenced side is resolved through the primary or unique constraint the
					// query matched, limited to the referenced table. Both index arrays are
					// therefore in key order and pair up position by position.
					List<_infoKey> PrimaryUsage = Keys[columns_reader.GetString(columns_reader.GetOrdinal("unique_constraint_name")).ToLower()].FindAll(delegate(_infoKey k) { return k.Table_Name == Foreign_table_name; });
					InfoTable PrimaryData = infoTables.ReturnObject(PrimaryUsage[0].Table_Name);

					List<int> ForeignIdxTable = new List<int>();
					foreach (_infoKey i in ForeignUsage)
						ForeignIdxTable.Add(ForeignData.Champs.ReturnPos(i.Column_Name));

					List<int> PrimaryIdxTable = new List<int>();
					foreach (_infoKey i in PrimaryUsage)
						PrimaryIdxTable.Add(PrimaryData.Champs.ReturnPos(i.Column_Name));

					ActionRule RuleUpdate = ConvertToActionRule(columns_reader.GetString(columns_reader.GetOrdinal("update_rule")));
					ActionRule RuleDelete = ConvertToActionRule(columns_reader.GetString(columns_reader.GetOrdinal("delete_rule")));
					RelationType RelationType = ConvertToRelationType(columns_reader.GetString(columns_reader.GetOrdinal("match_option")));

					// Upward relation, stored on the referencing table: Index holds its own
					// columns and ForeignIndex the referenced table's columns.
					DescriptionRelation DescMontant = new DescriptionRelation();
					DescMontant.Name = ForeignUsage[0].Key_name;
					DescMontant.IsValidated = columns_reader.GetBoolean(columns_reader.GetOrdinal("convalidated"));
					DescMontant.ForeignTable = PrimaryUsage[0].Table_Name;
					DescMontant.TypeUpdate = RuleUpdate;
					DescMontant.TypeDelete = RuleDelete;
					DescMontant.TypeRelation = RelationType;
					DescMontant.Index = ForeignIdxTable.ToArray();
					DescMontant.ForeignIndex = PrimaryIdxTable.ToArray();
					ForeignData.RelationMontante.Add(DescMontant);

					// Mirror relation, stored on the referenced table with the two index arrays
					// swapped and ForeignTable pointing back at the referencing table.
					DescriptionRelation DescDescendant = new DescriptionRelation();
					DescDescendant.Name = ForeignUsage[0].Key_name;
					DescDescendant.IsValidated = columns_reader.GetBoolean(columns_reader.GetOrdinal("convalidated"));
					DescDescendant.ForeignTable = ForeignUsage[0].Table_Name;
					DescDescendant.TypeUpdate = RuleUpdate;
					DescDescendant.TypeDelete = RuleDelete;
					DescDescendant.TypeRelation = RelationType;
					DescDescendant.Index = PrimaryIdxTable.ToArray();
					DescDescendant.ForeignIndex = ForeignIdxTable.ToArray();
					PrimaryData.RelationDescendante.Add(DescDescendant);
				}
			}
			finally
			{
				columns_reader.Close();
			}

			Command = Connection.CreateCommand();
			// Step seven: the secondary indexes of ordinary tables. Primary-key indexes are
			// excluded because step five already built them; indkey lists attribute numbers.
			Command.CommandText = "SELECT c.relname AS tablename, i.relname AS indexname, x.indkey, x.indisunique"
					+ " FROM pg_index x JOIN pg_class c ON c.oid = x.indrelid JOIN pg_class i ON i.oid = x.indexrelid"
					+ " LEFT JOIN pg_namespace n ON n.oid = c.relnamespace LEFT JOIN pg_tablespace t ON t.oid = i.reltablespace WHERE c.relkind = 'r'::\"char\" AND i.relkind = 'i'::\"char\" and n.nspname = 'public' and x.indisprimary = false";
			columns_reader = new DataVega(Command.ExecuteReader());
			try
			{
				Dictionary<string, DescriptionCle> DicCle = new Dictionary<string, DescriptionCle>();
				while (columns_reader.Read())
				{
					InfoTable Data = infoTables.ReturnObject(columns_reader.GetString(columns_reader.GetOrdinal("tablename")).ToLower());

					if (Data != null)
					{
						DescriptionCle Desc = new DescriptionCle();
						Desc.Cle = columns_reader.GetString(columns_reader.GetOrdinal("indexname")).ToLower();
						Desc.Unique = GetChampBool(columns_reader, "indisunique");

						List<int> IdxTable = new List<int>();
						foreach (int i in GetChampArray16(columns_reader, "indkey"))
						{
							// An indkey entry of 0 stands for an expression rather than a column.
							// It is reported only for unique indexes, and in every case it matches
							// no column, because ordinal positions start at 1.
							if (i == 0 && Desc.Unique)
								Informations.Add(LoadPack.StringFormat("L'index unique {0} comporte des champs non supportés !", Desc.Cle));
							
							// Attribute numbers map to Champs positions by matching
							// OrdinalPosition, which information_schema takes from the same
							// attribute number.
							for (int Y = 0; Y < Data.Champs.Count; Y++)
							{
								if (Data.Champs[Y].OrdinalPosition == i)
								{
									IdxTable.Add(Y);
									break;
								}
							}
						}
						Desc.Index = IdxTable.ToArray();

						Data.Index.Add(Desc);
						DicCle.Add(Desc.Cle, Desc);
					}
				}

				// AddContrainte attaches its fixed constraint strings to the gathered indexes. The
				// first index name it cannot find throws, and that message becomes a warning;
				// constraints listed after it are not applied.
				try
				{
					AddContrainte Add = new AddContrainte(DicCle);
				}
				catch (Exception ex)
				{
					Informations.Add(ex.Message);
				}
			}
			finally
			{
				columns_reader.Close();
			}

			return (Informations.ToArray());
		}

		/// <summary>
		/// Retourne un champs en Int32
		/// </summary>
		private int GetChamp32(IDataReader columns_reader, String NomChamp)
		{
			// Null and DBNull both read as 0, which ComputeSchema relies on for absent lengths,
			// precisions and scales.
			int Ordinal = columns_reader.GetOrdinal(NomChamp);
			if (Ordinal >= 0)
			{
				object Value = columns_reader.GetValue(Ordinal);

				if (Value != null && Value != DBNull.Value)
					return (Convert.ToInt32(Value));
			}

			return (0);
		}

		/// <summary>
		/// Retourne un champs en Boolean
		/// </summary>
		private bool GetChampBool(IDataReader columns_reader, String NomChamp)
		{
			int Ordinal = columns_reader.GetOrdinal(NomChamp);
			if (Ordinal >= 0)
			{
				object Value = columns_reader.GetValue(Ordinal);

				// Null reads as false, so an index without an indisunique value counts as
				// non-unique.
				if (Value != null && Value != DBNull.Value)
					return (Convert.ToBoolean(Value));
			}

			return (false);
		}

		/// <summary>
		/// Retourne un champs en string
		/// </summary>
		private string GetChampString(IDataReader columns_reader, String NomChamp)
		{
			int Ordinal = columns_reader.GetOrdinal(NomChamp);
			if (Ordinal >= 0)
			{
				object Value = columns_reader.GetValue(Ordinal);

				// Same null handling, returning an empty string.
				if (Value != null && Value != DBNull.Value)
					return (Convert.ToString(Value));
			}

			return ("");
		}

		/// <summary>
		/// Retourne un champs en short[]
		/// </summary>
		private short[] GetChampArray16(IDataReader columns_reader, String NomChamp)
		{
			int Ordinal = columns_reader.GetOrdinal(NomChamp);
			if (Ordinal >= 0)
			{
				object Value = columns_reader.GetValue(Ordinal);

				// The value must come back as a short array or the cast throws. Null yields an
				// empty array, so the caller adds no columns.
				if (Value != null && Value != DBNull.Value)
					return ((short[])Value);
			}

			return (new short[0]);
		}
	}
}

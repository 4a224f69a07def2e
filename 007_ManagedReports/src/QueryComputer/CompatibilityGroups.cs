using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using LoadResources;
using DalvaFen;
using VReport;

namespace ManagedReports.QueryComputer
{
	public class CompatibilityGroups
	{
		/// <summary>
		/// Indique un champs SQL d'une table.
		/// </summary>
		public struct SqlField
		{
			/// <summary>
			/// Both parts are stored lowercased and trimmed. Lookups must therefore compare against
			/// lowercase table names, as TranslateIntoCompatible does with "table".
			/// </summary>
			public string field;			
			public string table;
			
			public override string ToString()
			{
				return this.table + "." + this.field;
			}
			
			public SqlField(string rootField)
			{
				// Only the first two dot-separated parts are kept. For "a.b.c", the table is "a"
				// and the field is "b".
				string[] buff = rootField.Split('.');
				
				// indique un champs correctement écrit !
				if(buff.Length > 1)
				{
					this.table = buff[0].ToLower().Trim();
					this.field = buff[1].ToLower().Trim();
				}
				else
					throw new ArgumentException(rootField);
			}
		}
		
		public class ResolvedField
		{
			/// <summary>
			/// Le champ de base de la requête SQL !
			/// </summary>
			public readonly SqlField OriginalField;
			
			/// <summary>
			/// Le champ spécifique traduisant OriginalField pour la requête SQL ciblée en cours de traitement !
			/// </summary>
			public readonly SqlField TranslatedField;
			
			internal ResolvedField(SqlField originalField, SqlField translatedField)
			{
				OriginalField = originalField;
				TranslatedField = translatedField;
			}
		}
		
		/// <summary>
		/// This maps each field to every compatibility list containing it. It has value equality
		/// through the struct's default Equals on table and field.
		/// </summary>
		private Dictionary<SqlField, List<List<SqlField>>> _DataFinder;

		/// <summary>
		/// This returns "table.field" for the equivalent field in the target table, or null when
		/// none is found. It raises ArgumentException if "field" has no dot.
		/// </summary>
		public string TranslateIntoCompatible(InfoTables BaseSchema, string field, string table, bool UsingSchema)
		{
			SqlField transField = new SqlField(field);
			
			// En premier lieu, si on sait gérer la requête sans le schéma, il faut le faire !
			// Ça peut toujours servir, selon la gestion du schéma manuelle !
			if(_DataFinder.ContainsKey(transField))
			{
				// The explicit groups are tried first. The first list that holds a field of the
				// target table wins, even when the schema is enabled.
				foreach(List<SqlField> list in _DataFinder[transField])
				{
					foreach(SqlField item in list)
					{
						// "table" is compared as given, while stored names are lowercase, so a
						// mixed-case target never matches here.
						if(item.table == table)
							return item.ToString();
					}
				}
			}
			
			// ici, si on peut s'en passer, on ne veut pas !
			// Le schéma et ses index est quand même conçu pour parer à ce type de problèmes !
			if(UsingSchema)
			{
				bool bNeededByDate = false;
				// Tables whose name starts with "___" have no schema entry to search.
				if(transField.table.StartsWith("___")) // table représentation
					return null;
				
				InfoTable OriginTable = BaseSchema.ReturnObject(transField.table);
				if(OriginTable == null)
					return null;
					
				InfoTable TargetTable = BaseSchema.ReturnObject(table);
				if(TargetTable == null)
					return null;
				
				// Cherchons l'index !
				DescriptionChamp OriginDescriptionChamp = OriginTable.Champs.ReturnObject(transField.field);
				if(OriginDescriptionChamp == null)
					return null;
					
				string TypeChamp = OriginDescriptionChamp.TypeChamp.ToLower();
				// Date-like fields may map to any single-field key of the same type. Other fields
				// map only when they start with "no_" and a target field has the same name.
				if(TypeChamp == "date" ||
				   TypeChamp == "datetime" ||
				   TypeChamp == "timestamp" ||
				   TypeChamp == "timestamp without zone" ||
				   TypeChamp == "timestamp with zone")
					bNeededByDate = true;

				// Cas particulier, les champs "no_" sont gérés par défaut !
				if(bNeededByDate || transField.field.StartsWith("no_"))
				{
					// on doit trouver une clé unique !
					foreach(DescriptionCle cle in TargetTable.Index)
					{
						// Only single-column keys count as unique identifiers here. Composite keys
						// are skipped.
						if(cle.Index.Length == 1)
						{
							DescriptionChamp TargetField = TargetTable.Champs[cle.Index[0]];
							// On fait un traitement spécial pour les dates !
							if(bNeededByDate)
							{
								// unicité par type hors géneral (trop dangereux)...
								if(TargetField.TypeChamp != OriginDescriptionChamp.TypeChamp)
									continue;

								// The first key of the same date type is accepted, so the index
								// order of the target table decides which date is used.
								return table + "." + TargetField.Nom;
							}
							
							// On recherche un même nom de champs !
							if(TargetField.Nom == OriginDescriptionChamp.Nom)
								return table + "." + TargetField.Nom;
						}
					}
					
					// Cas où on a pas trouvé d'index unique, on cherche un champs sans index
					foreach(DescriptionChamp TargetField in TargetTable.Champs)
					{
						// On fait un traitement spécial pour les dates !
						if(bNeededByDate)
						{
							// unicité par type hors géneral (trop dangereux)...
							if(TargetField.TypeChamp != OriginDescriptionChamp.TypeChamp)
								continue;
	
							// With no matching key, the first field of the same type in
							// declaration order is used.
							return table + "." + TargetField.Nom;
						}
						
						// On recherche un même nom de champs !
						if(TargetField.Nom == OriginDescriptionChamp.Nom)
							return table + "." + TargetField.Nom;
					}
				}
			}

			return null;
		}

		public string ResolveCompatibility(InfoTables BaseSchema, string sqlExpression, string table, out bool all_resolved, out ResolvedField[] resolved_fields, bool UsingSchema)
		{
			List<ResolvedField> fields=new List<ResolvedField>();
			// The capturing group makes Split keep each "table.field" token in the output,
			// interleaved with the text between tokens.
			Regex ex = new Regex(@"([a-z0-9_]+\.[a-z0-9_]+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
			all_resolved = true;
			StringBuilder sb = new StringBuilder();
			foreach (string s in ex.Split(sqlExpression))
			{
				// A space is added before every piece, including empty ones. The output therefore
				// keeps the tokens separated but does not keep the original spacing.
				sb.Append(" ");
				if (ex.IsMatch(s))
				{
					string t = TranslateIntoCompatible(BaseSchema, s, table, UsingSchema);
					if (t != null)
					{
						sb.Append(t);
						// new SqlField(t) relies on TranslateIntoCompatible always returning a
						// "table.field" string.
						fields.Add(new ResolvedField(new SqlField(s), new SqlField(t)));
					}
					else
					{
						sb.Append(s);
						// A reference that cannot be translated is kept unchanged, and the caller
						// is told through all_resolved. It is not added to resolved_fields.
						all_resolved = false;
					}
				}
				else
				{
					sb.Append(s);
				}
			}
			resolved_fields = fields.ToArray();
			return sb.ToString();

		}


		/// <summary>
		/// Each inner array is one group of interchangeable fields. Null groups are ignored, and
		/// each entry must contain a dot or the constructor throws.
		/// </summary>
		public CompatibilityGroups(params string[][] list_compatibilities)
		{
			// Initialisation !
			this._DataFinder = new Dictionary<CompatibilityGroups.SqlField, List<List<SqlField>>>();
			
			// Récupération des tables en fonction des champs !
			if(list_compatibilities != null)
			{
				foreach(string[] list in list_compatibilities)
				{
					if(list != null)
					{
						List<SqlField> list_items = new List<SqlField>();
						foreach(string item in list)
						{
							SqlField itemField = new SqlField(item);
							list_items.Add(itemField);

							if(!_DataFinder.ContainsKey(itemField))
								_DataFinder.Add(itemField, new List<List<SqlField>>());

							// List<T>.Contains compares references, so this only prevents adding
							// the same list twice when a field repeats within one group.
							if(!_DataFinder[itemField].Contains(list_items))
								_DataFinder[itemField].Add(list_items);
						}
					}
				}
			}
		}
	}
}

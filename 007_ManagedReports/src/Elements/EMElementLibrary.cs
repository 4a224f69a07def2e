using System;
using System.Collections.Generic;
using System.Text;

using System.Xml;
using System.Xml.Serialization;

using TemplateObjet.ParamsControl;
using RepGestionSQL;
using Filters;
using DalvaFen;
using RepGestionBase;
using ManagedReports.Constantes;
using logger;
using IOLicence;
using Extractor = Filters.Extractor;
using DSDefinitionCategory = piu_GestionStock.Metier.BaseSetup.MetierDefinitions.Category;

namespace ManagedReports.Elements
{
	/// <summary>
	/// Librairie des éléments rapports
	/// </summary>
	public class EMElementLibrary: IXmlSerializable,  IEnumerable<EMElement>
	{
		/// <summary>
		/// Contient les éléments chargés, pour un accès rapide
		/// </summary>
		Dictionary<string, EMElement> _Elements = new Dictionary<string, EMElement>();

		/// <summary>
		/// Accesseur Get
		/// </summary>
		/// 
		public EMElement this[string UID]
		{
			get
			{
				lock (_Elements)
				{
					// Returns null for an unknown UID rather than throwing, so callers such as
					// LinkWithContext and GetRight test the result for null.
					if (_Elements.ContainsKey(UID)) return _Elements[UID];
					return null;
				}
			}
		}

		/// <summary>
		/// Nombre d'éléments contenus dans la collection
		/// </summary>
		/// 
		public int Count { get { return _Elements.Count; } }

		/// <summary>
		/// Constructeur de la liste d'élements
		/// </summary>
		/// 
		public EMElementLibrary()
		{

		}

		/// <summary>
		/// Créer une librairie chargée depuis la base
		/// </summary>
		/// 
		public static EMElementLibrary CreateFromBdd(ContexteMetier ctx, bool passthruCache = false)
		{
			// passthruCache builds a private library straight from the database; otherwise the
			// shared instance from EMElementLibraryCache is returned, so callers must not assume
			// they own it.
			if (passthruCache)
			{
				EMElementLibrary lib = new EMElementLibrary();
				lib.ReloadFromBdd(ctx);
				return lib;
			}
			else
			{
				return EMElementLibraryCache.GetCacheElementLibrary(ctx);
			}
		}

		/// <summary>
		/// Recharger les informations depuis la BDD
		/// </summary>
		///
		public void ReloadFromBdd(ContexteMetier ctx)
		{
			this.ReloadFromBdd(ctx.ProgressTraitment, ctx.UserParams, ctx.Pool);
		}

		/// <summary>
		/// Recharger les informations depuis la BDD
		/// </summary>
		/// 
		public void ReloadFromBdd(TemplateObjet.ProgressTraitment LoadingTraitment, IParamsValues UserParams, ISqlConnectionsPool DbLinker)
		{
			SQLDirectReader rdr = new SQLDirectReader(DbLinker,
				String.Format("SELECT category, def, no_definitions, protected FROM definitions WHERE (category = 16 OR category = 32) AND quarantaine = 0 AND enabled = 1"));

			// The reader delivers rows through this callback, so the library is only filled once
			// Execute runs the handler.
			rdr.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(
				(SQLDirectReader source, SQLReaderResult results) =>
				{
					// Rows are gathered into a fresh dictionary and swapped in at the end, so a
					// load that throws part way leaves the previous elements in place.
					Dictionary<string, EMElement> NewElements = new Dictionary<string, EMElement>();

					while (results.DataReader.Read())
					{
						source.CancelCheck();

						ManagedReports.Elements.EMElement elt = null;
						// Only the two categories named in the WHERE clause are handled; any other
						// value leaves elt null and the row is skipped.
						switch (results.DataReader.GetInt32(0))
						{
							case (int)DSDefinitionCategory.EletmentRapport:
								elt = EMSQLElement.FromXml(results.DataReader.GetString(1));
								break;

							case (int)DSDefinitionCategory.ElementRapportLocal:
								elt = EMOperationElement.FromXml(results.DataReader.GetString(1));
								break;
						}

						if (elt != null)
						{
							// A duplicate UID in the database aborts the whole load instead of
							// letting one element silently replace the other.
							if (NewElements.ContainsKey(elt.UID))
							{
								//Deux éléments avec le même UID!
								throw new logger.FENBEZO_Exception(33554567, elt.ToString(), NewElements[elt.UID].ToString());
							}

							elt.InternalNo = results.DataReader.GetValue(2).ToString();
							elt.Original = results.DataReader.GetBoolean(3);
							// TransformToLocal runs after InternalNo and Original are set, so it
							// can see both.
							elt.TransformToLocal(UserParams);

							NewElements.Add(elt.UID, elt);
						}
					}

					// The reference is replaced without taking the lock that the other members use
					// on _Elements.
					_Elements = NewElements;
					// Linking must follow the swap, because operations resolve their UIDs against
					// this library's current dictionary.
					LinkElements();


				});
			rdr.Execute(LoadingTraitment);
		}

		/// <summary>
		/// Fournit la bonne référence à chaque éléments pour les opérations
		/// </summary>
		public void LinkElements()
		{
			// Every operation is relinked on each call, so an operation whose source element is
			// missing from this library ends up with fewer components.
			foreach (EMElement elt in _Elements.Values)
			{
				if (elt is EMOperationElement)
				{
					((EMOperationElement)elt).LinkWithContext(this);
				}
			}
		}

		/// <summary>
		/// Vide toute la librairie
		/// </summary>
		/// 
		public void Clear()
		{
			lock (_Elements)
			{
				_Elements.Clear();
			}
		}

		/// <summary>
		/// Ajoute un élément à la librairie
		/// </summary>
		/// <param name="element"></param>
		public void Add(EMElement element)
		{
			lock (_Elements)
			{
				// Adding an existing UID replaces the stored element, so Add never throws on a
				// duplicate.
				if (_Elements.ContainsKey(element.UID))
				{
					_Elements[element.UID] = element;
				}
				else
				{
					_Elements.Add(element.UID, element);
				}
			}
		}

		/// <summary>
		/// Supprime un élément de la librairie
		/// </summary>
		/// <param name="element"></param>
		public void Remove(EMElement element)
		{
			lock (_Elements)
			{
				_Elements.Remove(element.UID);
			}
		}

		/// <summary>
		/// Supprime un élément de la librairie grâce a un UID
		/// </summary>
		/// <param name="UID"></param>
		public void Remove(String UID)
		{
			lock (_Elements)
			{
				_Elements.Remove(UID);
			}
		}

		/// <summary>
		/// Pour la sérialisation XML
		/// </summary>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Pour la sérialisation XML
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			XmlSerializer SqlElementSerializer = new XmlSerializer(typeof(EMSQLElement));
			XmlSerializer OpElementSerializer = new XmlSerializer(typeof(EMOperationElement));

			// Steps past the library's own start tag; the loop then stops at the matching end tag.
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return;
			}
			reader.Read();
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				EMElement elt = null;

				if (reader.LocalName == typeof(EMSQLElement).Name)
				{
					elt = SqlElementSerializer.Deserialize(reader) as EMElement;
				}
				else if (reader.LocalName == typeof(EMOperationElement).Name)
				{
					elt = OpElementSerializer.Deserialize(reader) as EMElement;
				}
				else
				{
					// Unknown child elements are consumed whole so the loop keeps advancing
					// instead of stopping on them.
					reader.ReadOuterXml();
				}

				// Skips whitespace between elements so the NodeType test sees the next element or
				// the closing tag.
				reader.MoveToContent();

				if (elt != null)
				{
					// Elements read from XML are not linked here; LinkElements must be called
					// before operations are used.
					Add(elt);
				}
			}
			reader.ReadEndElement();
		}

		/// <summary>
		/// Pour la sérialisation XML
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			lock (_Elements)
			{
				System.Xml.Serialization.XmlSerializer SqlElementSerializer = new System.Xml.Serialization.XmlSerializer(typeof(ManagedReports.Elements.EMSQLElement));
				System.Xml.Serialization.XmlSerializer OpElementSerializer = new System.Xml.Serialization.XmlSerializer(typeof(ManagedReports.Elements.EMOperationElement));

				// Only the two known element types are written; any other EMElement subtype is
				// dropped from the output.
				foreach (EMElement elt in _Elements.Values)
				{
					if (elt is EMSQLElement)
					{
						SqlElementSerializer.Serialize(writer, elt);
					}
					else if (elt is EMOperationElement)
					{
						OpElementSerializer.Serialize(writer, elt);
					}
				}
			}
		}

		/// <summary>
		/// Enumeration sur la collection d'éléments
		/// </summary>
		/// <returns></returns>
		#region IEnumerable Members
		public IEnumerator<EMElement> GetEnumerator()
		{
			// The enumerator reads the dictionary without the lock, so changes made during
			// enumeration from another thread are not guarded.
			return _Elements.Values.GetEnumerator();
		}
		#endregion
		#region IEnumerable Members
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _Elements.Values.GetEnumerator();
		}
		#endregion

		/// <summary>
		/// Obtiens à partir d'une query les tables utilisés pour joindre une partie, donc ne peut en aucun cas consituer une requete universelle (ne contient pas les tables qui ne sont pas utilisées en left join)
		/// </summary>
		/// <returns></returns>
		public EMElementLibrary GetCompatiblesWith(InfoTables schema, string query)
		{
			List<string> tables = new List<string>();

			// Only table names are kept; aliases in the query are discarded here.
			foreach (Extractor.TableFromQuery table in FilterComponent.ExtractTablesFromQuery(query))
			{
				tables.Add(table.Table);
			}

			return GetCompatiblesWith(schema, tables);
		}

		public EMElementLibrary GetCompatiblesWith(InfoTables schema, params string[] tablenames)
		{
			return GetCompatiblesWith(schema, tablenames as IEnumerable<string>);
		}

		public EMElementLibrary GetCompatiblesWith(InfoTables schema, IEnumerable<string> tablenames)
		{
			EMElementLibrary result = new EMElementLibrary();

			foreach (EMElement elt in this._Elements.Values)
			{
				bool can = true;
				// An element is kept only if every table each of its fields needs can be reached
				// by a left join from at least one of the given tables.
				foreach (EMSQLField field in elt.SqlFields)
				{
					foreach (string table in field.NeededTables)
					{
						try
						{
							bool joinable = false;
							foreach (string tablename in tablenames)
							{
								// An empty join path counts as not joinable.
								if (schema.GetShortestLeftJoins(tablename, table).Trim().Length != 0)
								{
									joinable = true;
									break;
								}
							}

							if (!joinable)
							{
								can = false;
								break;
							}
						}
						catch
						{
							// Any failure while looking up a join path excludes the element
							// instead of failing the whole selection.
							can = false;
							break;
						}
					}

					if (!can) break;
				}

				if (can)
				{
					result.Add(elt);
				}
			}

			// Operations are relinked against the filtered result, so their components only point
			// at elements that were kept.
			result.LinkElements();
			return result;
		}

		/// <summary>
		/// Obtiens à partir d'une query les éléments qui peuvent être utilisés : toutes les tables requises sont directement utilisables
		/// </summary>
		/// <returns></returns>
		public EMElementLibrary GetRelevantWith(string query, bool extendedRef = false)
		{
			List<string> tables = new List<string>();

			foreach (Extractor.TableFromQuery table in FilterComponent.ExtractTablesFromQuery(query))
			{
				tables.Add(table.Table);
			}

			return GetRelevantWith(tables as IEnumerable<string>, extendedRef);
		}

		/// <summary>
		/// Obtiens à partir d'une query les éléments qui peuvent être utilisés : toutes les tables requises sont directement utilisables
		/// </summary>
		/// <returns></returns>
		public EMElementLibrary GetRelevantWith(string[] tablenames, bool extendedRef = false, InfoTables dataBaseSchema = null)
		{
			return GetRelevantWith(tablenames as IEnumerable<string>, extendedRef, dataBaseSchema);
		}

		public EMElementLibrary GetRelevantWith(IEnumerable<string> tablenames, bool extendedRef = false, InfoTables dataBaseSchema = null)
		{
			EMElementLibrary result = new EMElementLibrary();

			EMSQLField.EquivalentCache equivQuery = null;
			// The alias cache is built once and reused for every element instead of being rebuilt
			// per field.
			if (extendedRef) equivQuery = EMSQLField.PrepareEquivalentSQLFieldForTables(tablenames);

			HashSet<string> hashSetTables = new HashSet<string>();
			foreach (string str in tablenames)
			{
				if (!hashSetTables.Contains(str)) hashSetTables.Add(str);
			}

			foreach (EMElement elt in this._Elements.Values)
			{
				bool can = true;
				foreach (EMSQLField field in elt.SqlFields)
				{
					foreach (string table in field.NeededTables)
					{
						// Strict rule: every needed table must appear by name in the given list;
						// reachability through joins is not considered.
						if (!hashSetTables.Contains(table))
						{
							can = false;
							break;
						}
					}

					if (!can) break;
				}

				// With extendedRef an SQL element that failed the strict test is still kept if it
				// can be rewritten onto the available tables; the literal "null" is what
				// EquivalentSQLFieldFor returns when it cannot.
				if (!can && extendedRef)
				{
					EMSQLElement sqlelt = elt as EMSQLElement;
					if (sqlelt != null && sqlelt.EquivalentSQLFieldFor(dataBaseSchema, "", equivQuery) != "null")
					{
						can = true;
					}
				}

				if (can)
				{
					result.Add(elt);
				}
			}

			result.LinkElements();
			return result;
		}

		public bool GetRight(ContexteMetier ctx, EMElement elt)
		{
			return GetRight(ctx.Rights, elt);
		}

		public bool GetRight(Rights rights, EMElement elt, int counter = 1)
		{
			// A null element, or one not in this library, is granted.
			if (elt == null || this[elt.UID] == null) return true;
			// Depth guard against deep or circular nesting: beyond 50 levels access is refused.
			if (counter > 50) return false;

			EMOperationElement op = elt as EMOperationElement;
			if (op != null)
			{
				bool b = true;
				// An operation is allowed only if every component's source element is allowed.
				foreach (EMOperationComposante comp in op.PrimaryData)
				{
					// Only the default counter is passed here, so the depth guard never rises
					// above 1.
					b &= GetRight(rights, comp.SqlElement);
				}

				return b;
			}
			else
			{
				switch (elt.RightNeeded)
				{
					case EMElementRight.Aucun: return true;
                    case EMElementRight.PA: return rights[CSTRights.PA];
					case EMElementRight.Client: return rights[CSTRights.GESTION_CLIENT];
					// Any right level not listed here is refused.
					default: return false;
				}
			}
		}
	}
}

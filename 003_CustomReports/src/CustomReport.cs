/*
 * Loads a report definition from inline XML, a database id or uid, or a user parameter, and keeps
 * it untouched. Each build works on a cleaned XML clone of that definition. CreateConnectors turns
 * every group of the clone into an SQL connector, BuildDataGroup fetches raw rows column by
 * column, and the sequence photos met along the way are cached once every group is built. The
 * results are stored in _ReportResults, which RenderInto, BuildAndRender and BuildAndRenderToPDF
 * pass on to a CustomReportFormater. _WorkReportDescription is set by CleanReportDesc and read by
 * BuildFields, _ResolveBalise and CreateConnectors, so it must be assigned before those run.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using TemplateObjet;
using RepGestionBase;
using RepGestionSQL;
using DalvaFen;
using VReport.Utilitaires;
using VReport.Constantes.Regions;
using ManagedReports.Elements;
using ManagedReports.DataConnectors;
using System.Collections.Generic;
using static ManagedReports.DataConnectors.ConnectorDesc;
using static ManagedReports.DataConnectors.SqlConnector;
using System.Linq;
using LoadResources;
using System.Text.RegularExpressions;
using System.IO;
using VReport.Renderer;
using TemplateObjet.API;
using IOLicence;
using System.Globalization;
using System.Xml.Schema;
using PdfSharp.Drawing;
using VReport.Formaters;
using static RepGestionSQL.SQLDirectReader;
using RepMetier;
using VReport.Constantes;
using TemplateObjet.ParamsControl;
using CustomReports.Description;

namespace CustomReports
{
	/// <summary>
	/// Holds one report definition and the data of its last build; disposing releases the photo
	/// catalog.
	/// </summary>
	public class CustomReport : SerializableXml<CustomReport>, IDisposable
	{
		/// <summary>
		/// Definition as loaded or deserialized; building never modifies it and works on a clone
		/// instead.
		/// </summary>
		CustomReportDesc _OriginalReportDescription = null;
		CustomReportDesc _WorkReportDescription = null;

		/// <summary>
		/// When set through SetDebugBuffer, builds add debug information to the descriptions and
		/// the formatter receives the same buffer.
		/// </summary>
		DebugRenderedObjectBuffer _DebugBuffer = null;

		/// <summary>
		/// Created only when a SequencePhoto column is first met, then reused by every later build
		/// of this instance.
		/// </summary>
		internal TmpPhotosFile _CatalogPhotos = null;
		/// <summary>
		/// Sequence ids gathered across all groups and all builds; it is never cleared, and the
		/// photo step filters out the ids already in the catalog.
		/// </summary>
		HashSet<string> _SeqPhotoIdToLoad = null;

		#region Données de construction
		/// <summary>
		/// One entry per filter id, or a single entry in aggregating mode; replaced as a whole by
		/// each build.
		/// </summary>
		Data.CustomReportData[] _ReportResults = null;
		#endregion
		/// <summary>
		/// Only the original definition is serialized, under "definition"; the working clone is
		/// excluded.
		/// </summary>
		[XmlElement("definition")]
		public CustomReportDesc ReportDescription
		{
			get { return _OriginalReportDescription; }
			set { _OriginalReportDescription = value; }
		}

		[XmlIgnore]
		public CustomReportDesc WorkReportDescription
		{
			get { return _WorkReportDescription; }
		}

		public string GetReportName(CultureInfo culture)
		{
			return _OriginalReportDescription._Title[culture];
		}

		/// <summary>
		/// Parameterless constructor required by XmlSerializer for deserialization.
		/// </summary>
		public CustomReport()
		{ }

		/// <summary>
		/// Runs Dispose at finalization so the photo catalog is released even if the caller never
		/// disposes.
		/// </summary>
		~CustomReport()
		{
			Dispose();
		}

		public void Dispose()
		{
			if (_CatalogPhotos != null)
				_CatalogPhotos.Dispose();
		}

		public CustomReport(CustomReportDesc description)
		{
			this._OriginalReportDescription = description;
		}

		/// <summary>
		/// Resolves the name through GetConfigurationFor with throwing enabled, so the instance
		/// never starts without a definition.
		/// </summary>
		public CustomReport(ContexteMetier ctx, string configurationName) : this(GetConfigurationFor(ctx, configurationName, true))
		{
		}

		/// <summary>
		/// Accepted forms are "{uid}" for a uid lookup, "42" for the definition numbered 42, inline
		/// "&lt;?xml ..." text, or any other name, which is read from the user parameter
		/// CUSTOMREPORT_DESCRIPTION_&lt;NAME&gt;. That parameter may in turn hold a "{uid}" or XML,
		/// and an empty value or "/" counts as not configured. Returns null when nothing resolves
		/// unless throwNotFoundException is set.
		/// </summary>
		public static CustomReportDesc GetConfigurationFor(ContexteMetier ctx, string configurationName, bool throwNotFoundException = false)
		{
			CustomReportDesc configuration = null;

			if (configurationName != null && configurationName != "")
			{
				// Defers the database lookup until the branch choice is known, so the uid and
				// numeric cases share one query path.
				bool waitingQueryId = false;
				// Stays 0 for uid names and selects which query is built below.
				long intvalue = 0;

				// est-ce un ID directement passé par l'appelant ?
				if (configurationName.StartsWith("{"))
				{
					waitingQueryId = true;
				}
				// est-ce directement un XML de définition ?
				else if (configurationName.StartsWith("<?xml "))
				{
					configuration = SerializableXml<CustomReportDesc>.LoadFromXMLWithError(configurationName);
				}
				// est-ce un ID directement passé par l'appelant ?
				else if (long.TryParse(configurationName, out intvalue))
				{
					waitingQueryId = true;
				}
				// sinon c'est un UserParam, auquel on affecte du XML ou une chaine vide ou un ID
				else
				{
					// The parameter value replaces configurationName when it is a uid, so the
					// query and the not-found message both use the stored value.
					string xml_or_id = ctx.UserParams.GetString(GetParamName(configurationName));
					if (xml_or_id != null && xml_or_id != "" && xml_or_id != "/")
					{
						if (xml_or_id.StartsWith("{"))
						{
							configurationName = xml_or_id;
							waitingQueryId = true;
						}
						else
						{
							configuration = SerializableXml<CustomReportDesc>.LoadFromXMLWithError(xml_or_id);
						}
					}
				}

				if (waitingQueryId)
				{
					// Rechercher l'ID en base de donnée
					string query;
					// Only rows whose quarantaine column is 0 are considered; the uid case goes
					// through FormatString.SimpleUID first.
					if (intvalue == 0)
						query = string.Format("SELECT def FROM definitions WHERE quarantaine = 0 AND uid = '{0}'", FormatString.SimpleUID(configurationName));
					else
						query = string.Format("SELECT def FROM definitions WHERE quarantaine = 0 AND no_definitions = {0}", intvalue);
 
					// Every returned row is parsed in turn, so when several rows match, the last
					// one read becomes the configuration.
					new RepGestionSQL.SQLDirectReader(ctx.Pool, query)
						.OnData((RepGestionSQL.SQLDirectReader reader, RepGestionSQL.SQLReaderResult result) => {
							while (result.DataReader.Read())
							{
								configuration = SerializableXml<CustomReportDesc>.LoadFromXMLWithError(result.DataReader.GetString(0));
							}
						}).Execute(ctx.ProgressTraitment);

				}
			}
			else if (throwNotFoundException)
				throw new LException("Le format d'édition n'a pas été spécifié");

			// Covers both an unknown name and a lookup that returned no row or no parseable XML.
			if (throwNotFoundException && configuration == null)
				throw new LException("Le format d'édition pour {0} n'a pas été trouvé", configurationName);
			return configuration;
		}

		/// <summary>
		/// For example "myreport" gives "CUSTOMREPORT_DESCRIPTION_MYREPORT"; the upper-casing uses
		/// the current culture.
		/// </summary>
		public static string GetParamName(string configurationName)
		{
			return "CUSTOMREPORT_DESCRIPTION_" + configurationName.ToUpper();
		}

		/// <summary>
		/// Declares the user parameter read by GetConfigurationFor, of type query_uid. The default
		/// value is built from the title before the default title is substituted: defaultUID "{x}"
		/// with a null title gives "{x}/".
		/// </summary>
		public static Param CreateParamsForReport(string reportName, String title = null, string category = null, string defaultUID = "", ParamLocation location = ParamLocation.registry_user | ParamLocation.database | ParamLocation.userprofil)
		{
			string defaultValue = "";
			if (defaultUID != "" && defaultUID != null)
				defaultValue = defaultUID + "/" + title;
			if (title == null || title == "")
				title = "Définition de l'édition '" + reportName + "'";
			if (category == null || category == "")
				category = "custom-reports";
			return new Param(category, GetParamName(reportName), title, ParamType.query_uid, defaultValue, location, "");
		}

		/// <summary>
		/// True before any build, and after a build whose filter list was empty.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				if (_ReportResults == null || _ReportResults.Length == 0)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Never returns null, so callers can iterate before a build.
		/// </summary>
		public Data.CustomReportData[] ResultsSet
		{
			get {
				if (_ReportResults == null)
					return new Data.CustomReportData[0];
				return _ReportResults; }
		}

		/// <summary>
		/// Values starting with "{" are identifiers passed directly; anything else is treated as
		/// SQL and wrapped in an EMSQLElement.
		/// </summary>
		private WindowField CreateWindowField(string UIDOrSQL)
		{
			if (UIDOrSQL.StartsWith("{"))
			{
				// un identifiant System ou Utilisateur : pas de EMSQLElement
				return new WindowField(UIDOrSQL);
			}
			else
			{
				EMSQLElement think_about_removing_this = new EMSQLElement();
				think_about_removing_this.SQLField = new EMSQLField(UIDOrSQL);
				return new WindowField(null, think_about_removing_this);
			}
		}

		/// <summary>
		/// Appends each field to the group's connector. Each field is windowed first by the report
		/// entity and then by the group levels 0 through level, so level -1 adds only the report
		/// entity.
		/// </summary>
		void BuildFields(ConnectorsForGroup connDescGroup, IEnumerable<Field> fields, ref int fieldUniqueId, CustomReportLevelableGroupDesc group, int level)
		{
			ConnectorDesc desc = connDescGroup.ConnectorDesc;
			foreach (var field in fields)
			{
				// Makes UIDs unique within the connector, for example "price" with counter 3
				// becomes "price/3". The fields belong to the cleaned clone, so the original
				// definition keeps its UIDs.
				field.UID = field.UID + "/" + fieldUniqueId++;
				var windows = new List<WindowField>();
				windows.Add(CreateWindowField(_WorkReportDescription._Entity));
				if (group != null)
				{
					for (int i=0; i<=level; i++)
						windows.Add(CreateWindowField(group._Levels[i]._Entity));
				}
				if (windows.Count > 0)
					field.WindowedBy = windows.ToArray();
				desc.Fields.Add(field);
			}
		}

		/// <summary>
		/// Returns an empty group when the group has no connector, which happens for groups without
		/// queries or when the definition has no EntityField. Otherwise there is one column per
		/// field that has an element, split into one column per detail sub-key. Each result row
		/// becomes an object array in that column order.
		/// </summary>
		private Data.CustomReportDataGroup BuildDataGroup(ContexteMetier context, ConnectorsForGroups reportConnectors, CustomReportGroupDesc groupDesc, string selector)
		{
			Data.CustomReportDataGroup group = new Data.CustomReportDataGroup();

			List<ChampsRemplacement> Remplacement = new List<ChampsRemplacement>();

			// Si le groupe fait l'objet d'une préparation, remplacer aussi les vue en vues "solides"
			if (groupDesc._ViewPreparations != null)
			{
				foreach (var vp in groupDesc._ViewPreparations)
				{
					// Mirrors the temporary table names created in CreateConnectors, for example
					// "a_view_b" becomes "a_solid_view_b"; the two name rules must stay identical.
					string viewName = vp._ViewName.Replace("_view_", "_solid_view_");
					Remplacement.Add(new ChampsRemplacement(vp._ViewName, viewName));
				}
			}

			// récupérer les connecteurs de ce groupe
			ConnectorsForGroup connDescGroup = reportConnectors[groupDesc];
			if (connDescGroup == null)
				return new Data.CustomReportDataGroup();

			GenericConnector connector = connDescGroup.Connector;

			// Binds the {{selector}} placeholder that ConnectorsForGroup writes in place of
			// ##FILTRE0## in each where clause.
			connector.SetAutoFilterData("selector", selector);
			IEnumerable<MetierData> resultRows = connector.FetchDatas(context, 0);

			// A single null key yields exactly one column for fields without detailed data.
			object[] defaultDataIfNoSubkeys = new object[] { null };

			// Créer la déscription de l'ensemble des colonnes
			List<_BuildingField> allFields = new List<_BuildingField>();
			List<Field> flatFields = groupDesc.CollectFields(true);
			foreach (var field in flatFields)
			{
				// on ignore les champs qui n'ont pas pas d'éléments (champs vides qui font des retour à la ligne, ect.)
				if (((BasicField)field).Element == null)
					continue;

				// Cette ligne doit recevoir l'ordre de préparation des vues s'il y en a eu
				GenericConnector.FieldDataDefinition fieldDef = connector.GetFieldDataDefinitionFor(field);
				if (fieldDef.LibWrapper != null)
					fieldDef.LibWrapper.Remplaces = Remplacement;

				List<object> fieldSubKeys = null;
				IEnumerable<object> definitionKeys = null;
				// With DetailedData [a, b], the field gets three columns with keys null, a and b.
				// Only a and b are appended to the sub-key list stored under the original field
				// UID.
				if (fieldDef.DetailedData != null)
				{
					var dk = new List<object>();
					dk.Add(null);
					dk.AddRange(fieldDef.DetailedData);
					definitionKeys = dk;

					if (group.DataSubKeysList == null)
						group.DataSubKeysList = new Dictionary<string, List<object>>();

					if (!group.DataSubKeysList.ContainsKey(fieldDef.OriginalDefinition.UID))
						group.DataSubKeysList.Add(fieldDef.OriginalDefinition.UID, new List<object>());

					fieldSubKeys = group.DataSubKeysList[fieldDef.OriginalDefinition.UID];
				}
				else
				{
					definitionKeys = defaultDataIfNoSubkeys;
				}

				foreach (var subKeys in definitionKeys)
				{
					// allFields.Count is the index this column is about to take, since its
					// _BuildingField is appended just after.
					group.AddData(context, field, subKeys, allFields.Count, fieldDef.LibWrapper);

					if (subKeys != null)
						fieldSubKeys.Add(subKeys);

					// conserver l'instruction pour ce champ
					var bf = new _BuildingField();
					bf.Definition = connector.GetFieldDataDefinitionFor(field);
					bf.SubDataKey = subKeys;
					allFields.Add(bf);

					// Il y a des images dans le rapport, on en aura besoin, ouvrir le catalogue de photos
					if (field.Element.Type == ElementFieldType.SequencePhoto && _CatalogPhotos == null)
					{
						_CatalogPhotos = new TmpPhotosFile((DalvaFen.PhotoSize)context.UserParams.GetInt32("ParamsDiversLocalPhotoSize"));
						_SeqPhotoIdToLoad = new HashSet<string>();
					}
				}
			}

			// Le nombre de colones ne peut pas changer
			int colonnesCount = allFields.Count;

			// Lister les valeurs possibles à insérer
			foreach (MetierData mdata in resultRows)
			{
				object[] values = new object[colonnesCount];

				// pour chaque colone
				for (int col = 0; col < colonnesCount; col++)
				{
					_BuildingField bf = allFields[col];
					// on souhaite avoir une valeur SQL (la donnée brute et non traduité)
					if (bf.Definition.Element.Type != ElementFieldType.SequencePhoto)
					{
						values[col] = bf.Definition.GetRawData(context, mdata, bf.SubDataKey, true);
					}
					else
					{
						// Le format photo fonctionne un peu différemment dans les RPs:
						// ce n'est pas l'id du fichier photo dans la photothèque mais l'ID de la séquence qui les contients
						object seqPhoto = bf.Definition.GetRawData(context, mdata, bf.SubDataKey, true);
						// A missing sequence becomes an empty string rather than null, and each
						// non-null id is queued for photo loading after the build.
						if (seqPhoto != null)
						{
							string seqPhotoId = seqPhoto.ToString();
							values[col] = seqPhotoId;

							// ajouter à la liste des séquences dont les images doivent être chargées
							if (!_SeqPhotoIdToLoad.Contains(seqPhotoId))
								_SeqPhotoIdToLoad.Add(seqPhotoId);
						}
						else
						{
							values[col] = "";
						}
					}
				}

				// ajouter une ligne de données avec ces valeurs
				group.Data.Add(values);
			}

			return group;
		}

		/// <summary>
		/// Returns null when the tag is unknown, so callers leave it in place, and "" when it is
		/// known but has no value. The tag is lower-cased first, so "titre:" ids are matched
		/// against a lower-case name while plain option ids are compared ignoring case.
		/// </summary>
		private string _ResolveBalise(Data.CustomBuildArgs args, string balise, bool isHuman)
		{
			balise = balise.ToLower();
			bool found = true;

			// valeur spéciale directes
			string value = null;
			switch (balise)
			{
				case "build_polaris_version":
					value = LoadPack.ProductVersionToString();
					break;
				case "draft":
					// Rendered as "1" or "0".
					value = args.Context.UserParams.Drafting ? "1" : "0";
					break;
				case "licence_id":
					value = args.Context.UserParams.Licence.LicenceID;
					break;
				case "user":
					value = FormatString.UcWords(args.Context.UserParams.Username);
					break;
				case "user_id":
					value = args.Context.UserParams.No_Profil;
					break;
				case "no_magasin":
					value = args.Context.UserParams.No_Magasin;
					break;
				default:
					// valeur du userParam "param:nom_du_user_param"
					if (balise.StartsWith("param:"))
					{
						// Substring(6) drops "param:"; boolean values become "1" or "0", and a
						// missing parameter gives "".
						var up = args.Context.UserParams.GetValue(balise.Substring(6));
						if (up == null)
							value = "";
						else if (up is bool)
						{
							int ival = Convert.ToInt32(up);
							value = ival.ToString();
						}
						else
							value = up.ToString();
					}
					// Sinon, peut être telephone ou mail, considérer comme une option au cas où le programmeur ait voulu personnaliser...
					else if (balise.StartsWith("titre:"))
					{
						// Returns the option title translated to the profile culture. Without an
						// options list, found stays true and the tag resolves to "".
						balise = balise.Substring(6);

						if (_WorkReportDescription._OptionsDescription != null)
						{
							found = false;
							foreach (var opt in _WorkReportDescription._OptionsDescription)
							{
								if (opt._OptionId == balise)
								{
									found = true;
									value = opt._Title.Translate(args.Context.UserParams.ProfilCulture);
									break;
								}
							}
						}
					}
					else
					{
						if (_WorkReportDescription._OptionsDescription != null)
						{
							// voir s'il y a un paramètre
							string parameter = null;
							// "{{myopt on t.col}}" gives the name "myopt" and the parameter
							// "t.col", which only GetSQLValue receives. The split requires at
							// least one character before " on ".
							string baliseName = balise;
							string delimiter = " on ";
							int delimiterPosition = balise.IndexOf(delimiter);
							if (delimiterPosition > 0)
							{
								parameter = balise.Substring(delimiterPosition + delimiter.Length).Trim();
								baliseName = balise.Substring(0, delimiterPosition).Trim();
							}

							found = false;
							foreach (var opt in _WorkReportDescription._OptionsDescription)
							{
								if (opt._OptionId.Equals(baliseName, StringComparison.InvariantCultureIgnoreCase))
								{
									found = true;

									// Without build options, the option is rendered from a null
									// value.
									object optionValue = null;
									if (args.BuildOptions != null)
										optionValue = args.BuildOptions.Get(opt._OptionId);

									if (isHuman)
										value = opt.GetHumanValue(args.Context, optionValue);
									else
										value = opt.GetSQLValue(args.Context, parameter, optionValue);
									break;
								}
							}
						}
						else
						{
							found = false;
						}
					}
					break;
			}

			if (found)
			{
				if (value == null)
					return "";
				else
					return value;
			}
			return null;
		}

		/// <summary>
		/// Résoudres les super variables {{xxx}} dans le code (SQL ou non SQL)
		/// </summary>
		/// <param name="args"></param>
		/// <param name="value"></param>
		/// <param name="isHuman"></param>
		/// <returns></returns>
		public string ResolveStaticSuperVars(Data.CustomBuildArgs args, string value, bool isHuman)
		{
			// cas particulier nul
			if (value == null)
				return null;

			// il n'y a pas de super var, sortir
			if (value.Contains("{{") == false)
				return value;

			// Bracketed blocks are handled first and always in SQL mode. "[{{opt}} AND x = 1]" is
			// removed entirely when opt resolves to "", otherwise it is replaced by only the text
			// after the tag, " AND x = 1". Blocks with unknown tags stay unchanged.
			string template = @"\{\{(?<balise>[^\}]+)\}\}";

			// Les variables dans un bloc en crochet seront remplacé si la valeur n'est pas vide...
			Regex blocVar = new Regex(@"\[" + template + @"(?<c>[^\]]*)\]", RegexOptions.Compiled | RegexOptions.IgnoreCase);
			var blocVarsMatches = blocVar.Matches(value);
			foreach (Match m in blocVarsMatches)
			{
				string balise = m.Groups["balise"].Value;
				string replacement = _ResolveBalise(args, balise, false);
				if (replacement != null)
				{
					// cas spécial, si la valeur est vide, enlever tout le bloc...
					if (replacement == "")
						value = value.Replace(m.Value, "");
					else
						value = value.Replace(m.Value, m.Groups["c"].Value);
				}
			}

			// résoudre les variables si elles sont connues
			Regex superVars = new Regex(template, RegexOptions.Compiled | RegexOptions.IgnoreCase);
			var matches = superVars.Matches(value);
			foreach (Match m in matches)
			{
				string balise = m.Groups["balise"].Value;
				string replacement = _ResolveBalise(args, balise, isHuman);
				if (replacement != null)
				{
					// Replace substitutes every occurrence of the match, so a repeated tag is
					// resolved by its first match.
					value = value.Replace(m.Value, replacement);
				}
			}

			return value;
		}

		/// <summary>
		/// The XML round trip yields an independent copy, so Cleanup can change it freely.
		/// _WorkReportDescription is assigned before Cleanup, so tag resolution through this
		/// instance during Cleanup reads the clone's options.
		/// </summary>
		CustomReportDesc CleanReportDesc(ContexteMetier ctx, CustomReportDesc originalDesc, CustomReportOptions withOptions = null)
		{
			// Faire un clone
			CustomReportDesc cleanedReportDesc = SerializableXml<CustomReportDesc>.LoadFromXML(originalDesc.ToXml());

			if (_DebugBuffer != null && cleanedReportDesc != null)
				cleanedReportDesc.BuildDebugInfos();

			_WorkReportDescription = cleanedReportDesc;

			cleanedReportDesc.Cleanup(new Data.CustomBuildArgs(ctx, this, withOptions));

			return cleanedReportDesc;
		}

		/// <summary>
		/// Connectors are made only when the definition has an EntityField, and then for the
		/// general headers plus every group. The Remplacement list collects the temporary tables of
		/// all groups and is passed to every connector.
		/// </summary>
		private ConnectorsForGroups CreateConnectors(ContexteMetier ctx, CustomReportDesc desc, EMElementLibrary library = null)
		{
			ConnectorsForGroups result = new ConnectorsForGroups();


			// Créer les connecteurs
			int uniqueFieldId = 0;
			List<CustomReportGroupDesc> allGroups = new List<CustomReportGroupDesc>();
			// Si on décrit l'entity, cela signifie que l'on doit aussi traiter le bloc d'entête générale
			if (desc.EntityField != null)
			{
				allGroups.Add(desc._GeneralHeaders);
				allGroups.AddRange(desc._Groups);
			}

			List<SqlConnector.ChampsRemplacement> Remplacement = new List<SqlConnector.ChampsRemplacement>();

			foreach (CustomReportGroupDesc parsedGroup in allGroups)
			{
				// ignorer les groups sans requêtes
				if (parsedGroup._Queries == null || parsedGroup._Queries.Length == 0)
					continue;

				// créer les vues de transformations (une vue au lieu D'une table réelle, pour avoir les modifs en direct)
				if (parsedGroup._ViewPreparations != null)
				{
					foreach (var vp in parsedGroup._ViewPreparations)
					{
						string solidViewName = vp._ViewName.Replace("_view_", "_solid_view_");
						// Dropping first lets a later build in the same session, such as the next
						// filter id, recreate the table with current data.
						ctx.SQLReader("DROP TABLE IF EXISTS " + solidViewName);
						ctx.SQLReader("CREATE LOCAL TEMPORARY TABLE " + solidViewName + " AS " + vp._ViewQuery);

						Remplacement.Add(new SqlConnector.ChampsRemplacement(vp._ViewName, solidViewName));
					}
				}

				// Groups are keyed by Id, so two groups sharing an Id share one connector and one
				// field list.
				ConnectorsForGroup connForGroup = result.AddGroupIfNotExist(parsedGroup);
				CustomReportLevelableGroupDesc levelableGroup = parsedGroup as CustomReportLevelableGroupDesc;

				// si c'est un groupe évolutif, rajouter les champs (dynamiques) des évolutifs
				connForGroup.ConnectorDesc.Fields.Add(desc.EntityField);
				BuildFields(connForGroup, parsedGroup.CollectFields(false), ref uniqueFieldId, levelableGroup, -1);
				if (levelableGroup != null)
				{
					List<SortingField> finalSorting = new List<SortingField>();

					int evoLevel = 0;
					// Each level adds its own fields plus any condition operand declared at that
					// level, windowed by levels 0 through the current one. Sort order accumulates
					// level by level: the level's sort fields, then the level entity.
					foreach (var evoparsedGroup in levelableGroup._Levels)
					{
						List<Field> levelFields = new List<Field>();
						// ajouter les champs du niveau évolutif actuel
						evoparsedGroup.CollectFields(levelFields);

						// Ajouter des champs fictifs liés aux opérations ?
						if (levelableGroup._Conditions != null)
						{
							foreach (var condition in levelableGroup._Conditions)
							{
								if (condition._Field1 != null && condition._Level1 == evoLevel)
									levelFields.Add(condition._Field1);
								if (condition._Field2 != null && condition._Level2 == evoLevel)
									levelFields.Add(condition._Field2);
							}
						}

						BuildFields(connForGroup, levelFields, ref uniqueFieldId, levelableGroup, evoLevel);

						// ajouter les tris
						if (evoparsedGroup._SortFields != null)
						{
							foreach (SortingField sf in evoparsedGroup._SortFields)
								finalSorting.Add(sf);
						}

						EMSQLElement entity = evoparsedGroup.EntityField.CustomElement;
						if (entity != null)
							finalSorting.Add(new SortingField(entity, true));

						evoLevel++;
					}

					// Only levelable groups replace the connector's sort order.
					connForGroup.ConnectorDesc.SortBy = finalSorting.ToArray();
				}
			}

			// Called after the loop so every connector receives the complete replacement list.
			// When _UseElementRights is false, a Rights built with true is used instead of the
			// user's rights.
			result.BuildConnectors(ctx, library, Remplacement, _WorkReportDescription._UseElementRights ? ctx.Rights : new IOLicence.Rights(true));

			// Initialiser le renderer des couleurs
			WorkReportDescription._ColorsModule.InitRendering(ctx.UserParams);

			return result;
		}

		/// <summary>
		/// A replicator context is used as it is; any other context builds on a new connection that
		/// is disposed when the build returns. All queries of one build, including the temporary
		/// tables, therefore go through the same context.
		/// </summary>
		public CustomReport Build(ContexteMetier context, EMElementLibrary library = null, CustomReportOptions withOptions = null, params string[] forId)
		{
			if (context is ContexteReplicateur)
				return _Build((ContexteReplicateur)context, library, withOptions, forId);
			using (var contextNew = context.GetNewConnexion())
				return _Build(contextNew, library, withOptions, forId);
		}

		public CustomReport _Build(ContexteMetier context, EMElementLibrary library = null, CustomReportOptions withOptions = null, params string[] forId)
		{
			if (_OriginalReportDescription == null)
				throw new Exception(LoadPack.Translate("La définition du rapport personnalisé n'a pas été fournie"));

			// In per-id mode this clone is replaced by a fresh one for each id below.
			CustomReportDesc cleanedReportDesc = CleanReportDesc(context, _OriginalReportDescription, withOptions);
			_WorkReportDescription = cleanedReportDesc;

			// The element library is loaded once and shared by every filter id.
			if (library == null)
				library = EMElementLibrary.CreateFromBdd(context, false);

			if (_DebugBuffer != null && _OriginalReportDescription != null)
				_OriginalReportDescription.BuildDebugInfos();

			List<Data.CustomReportData> manyReports = new List<Data.CustomReportData>();

			if (_OriginalReportDescription._AggregatingSelector)
			{
				string filter;
				// A single SELECT or (SELECT text is used verbatim as the selector; any other
				// input is turned into an IN list by StringSQL.GenerationINCote.
				if (forId != null && forId.Length == 1 && (forId[0].Trim().StartsWith("SELECT", StringComparison.InvariantCultureIgnoreCase) || forId[0].Trim().StartsWith("(SELECT", StringComparison.InvariantCultureIgnoreCase)))
				{
					// utiliser directement ce code comme filtre pour la première requête
					filter = forId[0];
				}
				else
				{
					// on prend le forId comme liste
					filter = StringSQL.GenerationINCote(forId);
				}

				var cleanedReportResult = new Data.CustomReportData();

				var buildDetails_ = CreateConnectors(context, cleanedReportDesc, library);
				cleanedReportResult.Headers = this.BuildDataGroup(context, buildDetails_, cleanedReportDesc._GeneralHeaders, filter);

				foreach (CustomReportGroupDesc parseGroup in cleanedReportDesc._Groups)
				{
					cleanedReportResult.Groups.Add(this.BuildDataGroup(context, buildDetails_, parseGroup, filter));
				}
				

				manyReports.Add(cleanedReportResult);
			}
			else
			{
				// Each id gets its own clone, connectors and temporary tables, so three ids give
				// three CustomReportData entries; an empty list gives none.
				foreach (string filter in forId)
				{
					// chaque builder de data appliquera ses propres modifs dans la description
					cleanedReportDesc = CleanReportDesc(context, _OriginalReportDescription, withOptions);
					_WorkReportDescription = cleanedReportDesc;
					
					ConnectorsForGroups buildDetails = CreateConnectors(context, cleanedReportDesc, library);

					var cleanedReportResult = new Data.CustomReportData();

					cleanedReportResult.Headers = this.BuildDataGroup(context, buildDetails, cleanedReportDesc._GeneralHeaders, filter);

					foreach (CustomReportGroupDesc parseGroup in cleanedReportDesc._Groups)
					{
						cleanedReportResult.Groups.Add(this.BuildDataGroup(context, buildDetails, parseGroup, filter));
					}

					manyReports.Add(cleanedReportResult);
				}
			}

			// Runs once after all results are built, only for sequences not already in the
			// catalog.
			if (_SeqPhotoIdToLoad != null && _SeqPhotoIdToLoad.Count > 0 && _CatalogPhotos != null)
			{
				// Ne récupèrer que les photos des séquences manquantes dans le cache..
				var changedSeqPhotoIdToLoad = new List<string>();
				foreach (var seqPhotoId in _SeqPhotoIdToLoad)
				{
					if (!_CatalogPhotos.Exists(seqPhotoId))
					{
						changedSeqPhotoIdToLoad.Add(seqPhotoId);
					}
				}

				if (changedSeqPhotoIdToLoad.Count > 0)
				{
					var ctxLoadPhotos = context;
					// DISTINCT ON with ORDER BY index keeps the first photo of each sequence. The
					// LEFT JOIN keeps a sequence even when its photo row is missing.
					var result = ctxLoadPhotos.SqlMap<string, string>("SELECT DISTINCT ON (lsp.no_sequencephoto) lsp.no_sequencephoto, ph.no_photo FROM listesequencephoto AS lsp LEFT JOIN photo AS ph ON (ph.no_photo = lsp.no_photo) WHERE lsp.no_sequencephoto IN " + StringSQL.GenerationIN(changedSeqPhotoIdToLoad, false, true) + " ORDER BY lsp.no_sequencephoto, lsp.index ASC");
					foreach (var pair in result)
					{
						// charger
						_CatalogPhotos.CachePhoto(ctxLoadPhotos, pair.Key, pair.Value);
					}
				}
			}

			// Conserver toutes les donnéles chargées en mémoire
			_ReportResults = manyReports.ToArray();
			
			return this;
		}

		/// <summary>
		/// The culture defaults to the user's profile culture.
		/// </summary>
		public void RenderInto(ContexteMetier context, CustomReportFormater formater, CultureInfo renderCulture = null)
		{
			if (renderCulture == null)
				renderCulture = context.UserParams.ProfilCulture;
			formater.AddCustomRender(this, renderCulture);
		}

		public void SetDebugBuffer(DebugRenderedObjectBuffer DebugBuffer)
		{
			this._DebugBuffer = DebugBuffer;
		}

		/// <summary>
		/// School mode is enabled for isolated mode, ModeEcoleCaisse or ForceEcole; Filigramme is
		/// passed to the formatter as given. The debug buffer is attached before rendering so the
		/// render can use it.
		/// </summary>
		public CustomReportFormater BuildAndRender(
			ContexteMetier context,
			EMElementLibrary library = null,
			CustomReportOptions withOptions = null,
			CultureInfo renderCulture = null,
			bool ForceEcole = false, string Filigramme="BROUILLON",
			params string[] forId)
		{
			Build(context, library, withOptions, forId);

			CustomReportFormater formater = new CustomReportFormater((context.IsolatedMode || context.ModeEcoleCaisse) | ForceEcole, Filigramme);
			if (_DebugBuffer != null)
				formater.SetDebugBuffer(_DebugBuffer);
			
			RenderInto(context, formater, renderCulture);

			return formater;
		}

		/// <summary>
		/// Returns the path of a temporary file, which the caller owns. A Page size is read in
		/// millimetres: 210 by 297 gives an A4-sized page, with PageType set to Undefined alongside
		/// explicit width and height.
		/// </summary>
		public string BuildAndRenderToPDF(
			ContexteMetier context,
			EMElementLibrary library = null,
			CustomReportOptions withOptions = null,
			XRect? Page = null,
			string Titre = "",
			bool SignerPDF = false,
			bool ForceEcole = false, string Filigramme="BROUILLON",
			params string[] forId)
		{
			string tempFileName;

            CustomReportFormater report = this.BuildAndRender(context, library, withOptions, null, ForceEcole, Filigramme, forId);

			tempFileName = Path.GetTempFileName();

                PDF renderPdf = new PDF(report);

                if (Page.HasValue)
                {
                    // Changer la taille de la page si on l'a spécifiée
                    var frame = Page.Value;
                    renderPdf.PageType = PdfSharp.PageSize.Undefined;
                    renderPdf.PageWidth = XUnit.FromMillimeter(frame.Width);
                    renderPdf.PageHeight = XUnit.FromMillimeter(frame.Height);
                }

			renderPdf.Render(context.ProgressTraitment, context.UserParams, tempFileName, Titre, SignerPDF);

			return tempFileName;
		}

		/// <summary>
		/// Resolves modele through the throwing constructor, then renders with default library,
		/// page, title and flags.
		/// </summary>
		public static string BuildAndRenderToPDF(
			ContexteMetier context,
			string modele,
			CustomReportOptions withOptions = null,
			params string[] forId)
		{
			CustomReport maquette = new CustomReport(context, modele);

			return maquette.BuildAndRenderToPDF(
				context,
				null,
				withOptions,
				null,
				"",
				false,
				false,
				"BROUILLON",
				forId);
		}

		/// <summary>
		/// Same as BuildAndRender with the library and culture defaults, no forced school mode and
		/// the default watermark.
		/// </summary>
		public CustomReportFormater LoadEnvBuildAndRender(ContexteMetier context, CustomReportOptions withOptions = null, params string[] forId)
		{
			return BuildAndRender(context, null, withOptions, null, false, "BROUILLON", forId);
		}

		// ------------------------------------------------------------------------------------

		class ConnectorsForGroup
		{
			/// <summary>
			/// Built in the constructor; Connector stays null until BuildConnector runs.
			/// </summary>
			public ConnectorDesc ConnectorDesc;
			public GenericConnector Connector;

			/// <summary>
			/// Callers only create this for groups with at least one query. ##FILTRE0## becomes
			/// {{selector}}, which BuildDataGroup fills through SetAutoFilterData, and a missing
			/// where clause becomes "".
			/// </summary>
			public ConnectorsForGroup(CustomReportGroupDesc groupDesc)
			{
				// créer les froms
				List<From> froms = new List<From>();
				foreach (CustomReportQuery query in groupDesc._Queries)
				{
					string where = "";
					if (query._Where != null && query._Where != "")
					{
						where = query._Where.Replace("##FILTRE0##", "{{selector}}");
					}

					From from = new From(query._Id, query._EntityField, query._Join, where, false);
					from.Primary = query._Primary;
					froms.Add(from);
				}

				// créer le connecteur
				ConnectorDesc = new ConnectorDesc(froms.ToArray());
			}

			/// <summary>
			/// Null specialRights falls back to the context's own rights.
			/// </summary>
			public void BuildConnector(ContexteMetier ctx, EMElementLibrary library, List<SqlConnector.ChampsRemplacement> Remplacement, Rights specialRights = null)
			{
				Connector = new SqlConnector(library, (specialRights == null ? ctx.Rights : specialRights), Remplacement);
				Connector.Init(ConnectorDesc);
			}
		}

		class ConnectorsForGroups
		{
			/// <summary>
			/// Returns null for groups that got no connector, which BuildDataGroup turns into an
			/// empty group.
			/// </summary>
			public ConnectorsForGroup this[CustomReportGroupDesc groupDesc]
			{
				get
				{
					string id = groupDesc.Id;
					if (!_Connectors.ContainsKey(id))
						return null;
					return _Connectors[id];
				}
			}

			public ConnectorsForGroup AddGroupIfNotExist(CustomReportGroupDesc groupDesc)
			{
				string id = groupDesc.Id;
				if (_Connectors.ContainsKey(id))
				{
					return _Connectors[id];
				}
				ConnectorsForGroup newGroup = new ConnectorsForGroup(groupDesc);
				_Connectors.Add(id, newGroup);
				return newGroup;
			}

			public void BuildConnectors(ContexteMetier ctx, EMElementLibrary library, List<SqlConnector.ChampsRemplacement> Remplacement, Rights specialRights = null)
			{
				foreach (var conn in _Connectors.Values)
				{
					conn.BuildConnector(ctx, library, Remplacement, specialRights);
				}
			}

			Dictionary<string, ConnectorsForGroup> _Connectors = new Dictionary<string, ConnectorsForGroup>();
		}

		/// <summary>
		/// One entry per built column: the field definition and its detail key, null for a plain
		/// column.
		/// </summary>
		class _BuildingField
		{
			public GenericConnector.FieldDataDefinition Definition;
			public object SubDataKey;
		}
	}
}

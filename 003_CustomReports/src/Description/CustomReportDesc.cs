#region

using Filters.ToolBox;
using static ManagedReports.DataConnectors.ConnectorDesc;
using ManagedReports.DataConnectors.Expression;
using ManagedReports.DataConnectors.Var;
using ManagedReports.Elements;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Xml.Serialization;
using CustomReports.Data;
using CustomReports.Editor;
using TemplateObjet;
using TemplateObjet.Interfaces;
using ManagedReports.Tools;
using LoadResources;

using Margins = CustomReports.Description.CRMargins;

#endregion

namespace CustomReports.Description
{
    /// <summary>
    /// Describes a custom report
    /// </summary>
    [XmlInclude(typeof(CRItem))]
    [XmlInclude(typeof(CRShape))]
    [XmlInclude(typeof(CRGroup))]
    [XmlInclude(typeof(CROptionBoolDescription))]
    [XmlInclude(typeof(CROptionDateDescription))]
    [XmlInclude(typeof(CROptionTextDescription))]
    [XmlInclude(typeof(CROptionFilterDescription))]
    [XmlInclude(typeof(CROptionDatePeriodeDescription))]
    [XmlInclude(typeof(Filters.Data.DateComplexe))]
    [XmlInclude(typeof(Filters.Data.DateComplexePeriode))]
    public class CustomReportDesc : SerializableXml<CustomReportDesc>, ICustomDescriptable, IOperationAfterXmlLoad, IRemoteFileDesc
	{
		/// <summary>
		/// Current engine version number, if this value is incremented, we need to cross check the _UseReportVersion field because it shouldn't be higher that the CurrentBuildEngineVersion
		/// </summary>
		public const double CurrentBuildEngineVersion = 2.0;

		/// <summary>
		/// GUID for the report, this info will never be readable since the PropertyGrid ignores the Int/Guid/Long structs
		/// </summary>
		[XmlElement("guid")]
		[Category("Général")]
		[Browsable(false)]
		public string Id;

		/// <summary>
		/// Shall this report be launched with the element's rights checked, if positionned to false, this report can be launched with its full capacity even if the session's user does not have the element's rights (the selectors may use the element's algorithm)
		/// </summary>
		internal bool _UseElementRights;

		/// <summary>
		/// Can the Selector return a list of ids in one link instead or multiple requests (this is useful for computer based selector, e.g. the 'Biggest customers of year xxx' selector)
		/// </summary>
		internal bool _AggregatingSelector;

		/// <summary>
		/// Is the custom report in landscape mode (item presets)
		/// </summary>
		internal bool _LandscapeOrientation;

		/// <summary>
		/// The groups that contains the data to be repeated on each page, or a single unit repeated sepparately for each specified element
		/// </summary>
		internal CustomReportLevelableGroupDesc[] _Groups;

		/// <summary>
		/// General page headers and footers
		/// </summary>
		internal CustomReportGeneralHeaderGroupDesc _GeneralHeaders;

		/// <summary>
		/// Options description
		/// </summary>
		internal CROptionDescription[] _OptionsDescription;

		/// <summary>
		/// If we generate by entity, this is the formula to be used, leave as null is you don't, groupbreags will then be useless
		/// </summary>
		internal string _Entity;

		/// <summary>
		/// Computed entity field
		/// </summary>
		private Field _EntityField;

		/// <summary>
		/// Example set
		/// </summary>
		[XmlElement("example-set")]
		[DefaultValue("0")]
		[Category("Général")]
		[DisplayName("Détermination d'un exemple")]
		[Description("Ce bout de requête sera utilisé pour déterminer un set d'exemple")]
		public string ExampleSet
		{
			get { return _ExampleSet; }
			set { _ExampleSet = value; }
		}

		/// <summary>
		/// Name of the report
		/// </summary>
		[XmlElement("title")]
		[Category("Général")]
		[DisplayName("Nom du rapport")]
		[Description("Ce nom sera affiché sur le rapport")]
		public LocalizableString Title
		{
			get { return _Title; }
			set { _Title = value; }
		}

		/// <summary>
		/// Shall this report be launched with the element's rights checked, if positionned to false, this report can be launched with its full capacity even if the session's user does not have the element's rights (the selectors may use the element's algorithm)
		/// </summary>
		[XmlElement("use-element-rights")]
		[DefaultValue(false)]
		[Category("Général")]
		[DisplayName("Données assujeties aux droits")]
		[Description("Lorsque vous spécifiez faux sur cette option, le rapport se lancera toujours comme si l'utilisateur a tous les droits d'analyses, autrement les éléments d'analyses dont l'utilisateur ne possède pas les droits ne sortiront pas.")]
		public bool UseElementRights
		{
			get { return _UseElementRights; }
			set { _UseElementRights = value; }
		}

		/// <summary>
		/// Can the Selector return a list of ids in one link instead or multiple requests (this is useful for computer based selector, e.g. the 'Biggest customers of year xxx' selector)
		/// </summary>
		[XmlElement("aggregated-selector")]
		[DefaultValue(false)]
		[Category("Général")]
		[DisplayName("Aggrégation du selecteur")]
		[Description("Lorsque positionné à vrai, cette option produit une liste d'ids pour le sélecteur et ne rappelle pas le rapport pour chaque id demandé")]
		public bool AggregatingSelector
		{
			get { return _AggregatingSelector; }
			set { _AggregatingSelector = value; }
		}

		/// <summary>
		/// Tells if we should use an exact engine version
		/// </summary>
		[XmlElement("use-engine-version")]
		[DefaultValue(0.0)]
		[Category("Général")]
		[DisplayName("Version du moteur à utiliser")]
		[Description("Version du moteur à utiliser")]
		public double UseReportVersion
		{
			get { return _UseReportVersion; }
			set { _UseReportVersion = value; }
		}

		/// <summary>
		/// Tells where is the report assigned, in which folder the official version should be looked for
		/// </summary>
		[XmlElement("path")]
		[Category("Général")]
		[DisplayName("Chemin de rangement")]
		[Description("Indique le chemin de rangement")]
		public LocalizableString Path
		{
			get { return _Path; }
			set { _Path = value; }
		}

		/// <summary>
		/// Margins
		/// </summary>
		[XmlElement("margins")]
		[Category("Général")]
		[DisplayName("Marges du document")]
		[Description("Marge à utiliser")]
		[TypeConverter(typeof(XRectConverter))]
		public Margins Margins
		{
			get { return _Margins; }
			set { _Margins = value; }
		}

		/// <summary>
		/// Landscape orientation
		/// </summary>
		[XmlElement("landscape")]
		[DefaultValue(false)]
		[Category("Général")]
		[DisplayName("Orientation paysage")]
		[Description("Définit si le rapport doit être au format paysage (vrai) ou au format portrait (faux, par défaut)")]
		public bool LandscapeOrientation
		{
			get { return _LandscapeOrientation; }
			set { _LandscapeOrientation = value; }
		}

		/// <summary>
		/// The groups that contains the data to be repeated on each page, or a single unit repeated sepparately for each specified element
		/// </summary>
		[XmlArray("groups")]
		[XmlArrayItem("group")]
		[DefaultValue(null)]
		[Category("Logique de rendu")]
		[DisplayName("Groupes de rendu")]
		[Description("Un groupe de rendu est une entité disjointe du reste du rapport. Par exemple, un groupe vous permettra de rendre, dans un ticket, d'abord le contenu du panier, puis, dans un autre groupe, les différents modes de règlements utilisés.")]
		public CustomReportLevelableGroupDesc[] Groups
		{
			get { return _Groups; }
			set { _Groups = value; }
		}

		/// <summary>
		/// General page headers and footers
		/// </summary>
		[XmlElement("headers")]
		[Category("Logique de rendu")]
		[DisplayName("Entêtes principales")]
		[Description("Description de l'entête et du pied de page principaux")]
		[TypeConverter(typeof (CustomReportPropertyGridConverter<CustomReportGeneralHeaderGroupDesc>))]
		[Editor(typeof (NullifiableValueUITypeEditor<CustomReportGeneralHeaderGroupDesc>), typeof (UITypeEditor))]
		public CustomReportGeneralHeaderGroupDesc GeneralHeaders
		{
			get { return _GeneralHeaders; }
			set { _GeneralHeaders = value; }
		}

		/// <summary>
		/// Selector on which fields the {{Selector}} link should point to
		/// </summary>
		[XmlElement("selector-on")]
		[DefaultValue("")]
		[Category("Général")]
		[DisplayName("Nom du sélecteur")]
		[Description("Nom du sélecteur (optionel), permet de spécifier sur quel champ va être appliquée la balise {{selector}}. Utile pour rattacher ce rapport à la fiche stock, dans ce cas, précisez 'no_critmod'")]
		public string SelectorName
		{
			get { return _SelectorName; }
			set { _SelectorName = value; }
		}

		/// <summary>
		/// Options description
		/// </summary>
		[XmlArray("report-options")]
		[XmlArrayItem("option")]
		[DefaultValue(null)]
		[Category("Général")]
		[DisplayName("Options du rapport")]
		[Description("Description des options proposées pour ce rapport")]
		[Editor(typeof (CROptionsCollectionEditor), typeof (UITypeEditor))]
		public CROptionDescription[] OptionsDescription
		{
			get { return _OptionsDescription; }
			set { _OptionsDescription = value; }
		}

		/// <summary>
		/// Default font name, if null or empty, we use the default font name, also defined as the base font
		/// </summary>
		[XmlElement("font")]
		[DefaultValue("arial")]
		[Category("Style")]
		[DisplayName("Police par défaut")]
		[Description("Famille de police de caractères à utiliser par défault lorsqu'un élément ne la définit pas")]
		[Editor(typeof (FontNameEditor), typeof (UITypeEditor))]
		public string FontName
		{
			get { return _FontName; }
			set
			{
				_FontName = value;
				// An empty name is stored as null, so only null means "no font name" for whatever
				// reads _FontName.
				if (_FontName == "")
					_FontName = null;
			}
		}

		/// <summary>
		/// Defines the base size for the report (in points)
		/// </summary>
		[XmlElement("font-size")]
		[DefaultValue(11.0)]
		[Category("Style")]
		[DisplayName("Taille de la police")]
		[Description("Taille de la police de base pour ce rapport, en point. Cette taille sera adaptable pour chaque bloc et chaque élément via un modificateur de taille relatif.")]
		public double FontSize
		{
			get { return _FontSize; }
			set { _FontSize = value; }
		}

		/// <summary>
		/// If we generate by entity, this is the formula to be used, leave as null is you don't, groupbreags will then be useless
		/// </summary>
		[XmlElement("entity")]
		[DefaultValue(null)]
		[Category("Logique de rendu")]
		[DisplayName("Entité de césure principale")]
		[Description("Unité du rapport, renumérotant les pages à partir de 0 et regénérant une entête et un pied de page différent à chaque changement de cette valeur.")]
		public string Entity
		{
			get { return _Entity; }
			set { _Entity = value; }
		}

        /// <summary>
        /// Colors replacement module
        /// </summary>
        [XmlElement("colors-replacements")]
		[Category("Logique de rendu")]
		[DisplayName("Colorimétrie personnalisable")]
		[Description("Module de remplacement de couleurs à la volée")]
		public CRColorsReplacement ColorsModule
		{
			get { return _ColorsModule; }
			set { _ColorsModule = value; }
		}

		/// <summary>
		/// An {{emdes-xxxx}} construction
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Field EntityField
		{
			get
			{
				// Built once and cached. Changing Entity later won't rebuild _EntityField unless
				// the cache is cleared, and a null Entity always returns null.
				if (_EntityField == null && _Entity != null)
				{
					// A value starting with "{" is taken as a field reference. Anything else is
					// taken as a raw SQL expression and wrapped in a synthetic element with a
					// fixed UID.
					if (_Entity.StartsWith("{"))
						_EntityField = new Field(_Entity, "");
					else
					{
						var loSQLElement = new EMSQLElement();
						loSQLElement.UID = @"{custom-report-entity}";
					    loSQLElement.SQLField = new EMSQLField(_Entity);
						_EntityField = new Field(null, "") { BuildedBy = loSQLElement };
					}
				}
				return _EntityField;
			}
		}

		/// <summary>
		/// Example set
		/// </summary>
		internal string _ExampleSet = "0";

		/// <summary>
		/// Name of the report
		/// </summary>
		internal LocalizableString _Title = new LocalizableString("Edition sans nom");

		/// <summary>
		/// Tells if we should use an exact engine version
		/// </summary>
		internal double _UseReportVersion = CurrentBuildEngineVersion;

		/// <summary>
		/// Version of the file format
		/// </summary>
		[XmlElement("file-format-version")]
		[DefaultValue(0.0)]
		[Browsable(false)]
		public double FileFormatVersion = 1.0;

		/// <summary>
		/// Tells where is the report assigned, in which folder the official version should be looked for
		/// </summary>
		internal LocalizableString _Path = new LocalizableString("");

		/// <summary>
		/// Margins
		/// </summary>
		internal Margins _Margins = new Margins("10");

		/// <summary>
		/// Selector on which fields the {{Selector}} link should point to
		/// </summary>
		internal string _SelectorName = "";

		/// <summary>
		/// Default font name, if null or empty, we use the default font name, also defined as the base font
		/// </summary>
		internal string _FontName = "arial";

		/// <summary>
		/// Defines the base size for the report (in points)
		/// </summary>
		internal double _FontSize = 11;

		/// <summary>
		/// Colors replacement module
		/// </summary>
		internal CRColorsReplacement _ColorsModule = new CRColorsReplacement();

		/// <summary>
		/// Constructor
		/// </summary>
		public CustomReportDesc()
		{
			// Every new instance, including one made by deserialization, gets a fresh Id. Loading
			// from XML then replaces it with the stored guid when the file has one.
			GenerateNewId();
		}

		/// <summary>
		/// Elements of the report collected by BuildDebugInfos
		/// </summary>
		/// <returns></returns>
		[XmlIgnore]
		public List<object> DebugItems
		{
			get { return _DebugItems; }
		}

		/// <summary>
		/// Debug elements
		/// </summary>
		private List<object> _DebugItems;

		/// <summary>
		/// Analyses the content of the report
		/// </summary>
		public void BuildDebugInfos()
		{
			_DebugItems = new List<object>();
			// Each call replaces the previous list, so DebugItems holds only the latest run and is
			// null before the first one.
			ExecuteCallBackOnElements(delegate(object e) { _DebugItems.Add(e); });
		}

		/// <summary>
		/// Callback handler for elements loop
		/// </summary>
		/// <param name="elt">Object of the loop</param>
		public delegate void OnElementEventHandler(object elt);

		/// <summary>
		/// Executes a call back for each element of the report
		/// </summary>
		/// <param name="callback">Callback method, it takes as argument the current element</param>
		public void ExecuteCallBackOnElements(OnElementEventHandler callback)
		{
			// The report itself is passed to the callback first, then the headers, then each
			// non-null group in array order.
			callback(this);
			if (_GeneralHeaders != null)
				_GeneralHeaders.ExecuteCallBackOnElements(callback);
			if (_Groups != null)
				foreach (CustomReportGroupDesc lsCurrentGroup in _Groups)
					if (lsCurrentGroup != null)
						lsCurrentGroup.ExecuteCallBackOnElements(callback);
		}

		/// <summary>
		/// Duplicates a copy of this description
		/// </summary>
		/// <returns></returns>
		public CustomReportDesc Duplicate()
		{
			// The copy is a full serialize and reload round trip, so OnXmlLoad also runs on the
			// copy. Only the Id is regenerated, so the copy and the original never share an
			// identifier.
			CustomReportDesc loNew = LoadFromXML(ToXml());
            loNew.GenerateNewId();
			return loNew;
		}

		/// <summary>
		/// Converts an format 2 custom report data to format 1, exports will then be conform to version 1
		/// </summary>
		private void ConvertToFormat1()
		{
			// let's scan for all the report's block
			List<CustomReportBlock> loList = new List<CustomReportBlock>();
			if (_GeneralHeaders != null)
				_GeneralHeaders.CollectBlock(loList);
			if (_Groups != null)
				foreach (var lgCurrent in _Groups)
					lgCurrent.CollectBlock(loList);
			// once we have all the blocks, let's list all objects involved
			foreach (var lbCurrent in loList)
			{
				List<CRShape> loOldV1Shapes = new List<CRShape>();
				List<CRItem> loOldV1Items = new List<CRItem>();
				if (lbCurrent._Objects != null)
					foreach (var loCurrent in lbCurrent._Objects)
						if (loCurrent is CRShape)
						{
							CRShape loCurrentSHape = loCurrent as CRShape;
							// Every shape is marked to draw after the items, so if the file is
							// read back, OnXmlLoad puts all shapes after the items, whatever order
							// they had in _Objects.
							loCurrentSHape._DrawBeforeItems = false;
							loOldV1Shapes.Add(loCurrentSHape);
						}
						else if (loCurrent is CRItem)
						{
							CRItem loItem = loCurrent as CRItem;
							// Format 1 holds a single field per item. An item with fields [a, b,
							// c] is written with [a] only.
							if (loItem._Fields != null && loItem._Fields.Length > 1)
							{
								var loField = loItem._Fields[0];
								loItem._Fields = new[] {loField};
							}
							loOldV1Items.Add(loItem);
						}
				lbCurrent._OldVersionItems = loOldV1Items.ToArray();
				lbCurrent._OldVersionShapes = loOldV1Shapes.ToArray();

				lbCurrent._Objects = null;
			}
			FileFormatVersion = 1;
		}

		/// <summary>
		/// Saves the report to a stream in the requested file format
		/// </summary>
		/// <param name="destinationStream">Destination stream</param>
		/// <param name="useFormat">File format version</param>
		public void SaveToStream(StreamWriter destinationStream, double useFormat = 2.0)
		{
			// FileFormatVersion is set on this instance even for older formats, so after a format
			// 1 save this live object reports version 1 while its blocks still hold format 2 data.
			FileFormatVersion = useFormat;
            if (useFormat == 2.0)
            {
                SaveToHumanXmlStream(destinationStream);
                return;
            }
            // Older formats are written from a duplicate, because ConvertToFormat1 destroys
            // _Objects, and converting in place would empty the report being edited.
            var loNew = Duplicate();
            // Any format other than 1.0 or 2.0 is written from the duplicate unconverted, with
            // that version number in the file.
            if (useFormat == 1.0)
                loNew.ConvertToFormat1();
            loNew.SaveToHumanXmlStream(destinationStream);
		}

        /// <summary>
        /// A filter function for shrinking
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public class ShrinkOnEnabled<T> where T : IEnableable
        {
            /// <summary>
            /// Performs a shrink on enabled elements
            /// </summary>
            /// <param name="list"></param>
            /// <returns></returns>
            public static T[] ShrinkOnNew(IEnumerable<T> list)
            {
                // Returns a new array even for null input, which gives an empty array. Order is
                // kept, and disabled entries are dropped.
                var loList = new List<T>();
                if (list != null)
                    foreach (var e in list)
                        if (e.Enabled)
                            loList.Add(e);
                return loList.ToArray();
            }

            /// <summary>
            /// Performs a shrink on enabled elements
            /// </summary>
            /// <param name="array"></param>
            public static void Shrink(ref T[] array)
            {
                array = ShrinkOnNew(array);
            }
        }

        /// <summary>
        /// Cleaning up a custom report, removing unused and hidden elements
        /// </summary>
        /// <param name="args"></param>
        public void Cleanup(CustomBuildArgs args)
		{
			// first step, remove all groups that are hidden, means disabled or not validated
			ShrinkOnEnabled<CustomReportLevelableGroupDesc>.Shrink(ref _Groups);
			// remove the headers if they are disabled
			if (_GeneralHeaders == null || !_GeneralHeaders._Enabled)
				_GeneralHeaders = new CustomReportGeneralHeaderGroupDesc();
			// then, cleanup each group, clearing any unused items, and items completely empty
			_GeneralHeaders.Cleanup(args);
			foreach (var lgCurrent in _Groups)
				lgCurrent.Cleanup(args);
		}

		/// <summary>
		/// Regenerates the guid
		/// </summary>
		public void GenerateNewId()
		{
			// The Id is wrapped in braces, e.g. "{3f2504e0-4f89-11d3-9a0c-0305e82c3301}", because
			// Guid.ToString() gives the plain "D" format.
			Id = "{" + Guid.NewGuid() + "}";
		}

		/// <summary>
		/// Collects all fields involved by this report
		/// </summary>
		internal List<Field> CollectFields()
		{
			var loList = new List<Field>();
			// The true argument passed to CollectFields is the same for headers and groups. Null
			// groups are skipped.
			if (_GeneralHeaders != null) _GeneralHeaders.CollectFields(loList, true);
			if (_Groups != null)
				foreach (CustomReportGroupDesc lgCurrent in _Groups)
					if (lgCurrent != null)
						lgCurrent.CollectFields(loList, true);
			return loList;
		}

		/// <summary>
		/// Collects UIDs of each element used by this report
		/// </summary>
		public List<string> CollectEMElementsUID()
		{
			var loCurrents = new List<string>();
			foreach (var lsCurrent in CollectFields())
				if (lsCurrent.UID != null && lsCurrent.UID != "")
					loCurrents.Add(lsCurrent.UID);
			return loCurrents;
		}

        /// <summary>
        /// Collects all dependencies
        /// </summary>
        /// <returns></returns>
        public List<string> CollectDependencyUID()
        {
            return CollectEMElementsUID();
        }

		/// <summary>
		/// Dumps all the EM Elements used in this report (from a collection)
		/// </summary>
		/// <param name="library">EMElementsLibrary to seek</param>
		/// <param name="onlyPrivate">If set to true, returns only private (local) elements</param>
		/// <returns></returns>
		public EMElement[] DumpUsedEMElements(EMElementLibrary library, bool onlyPrivate = false)
		{
			var loCurrents = new List<EMElement>();
			foreach (string lsCurrent in CollectEMElementsUID())
			{
				// UIDs missing from the library are skipped silently. With onlyPrivate set, only
				// elements whose Original flag is false are kept.
				var loElt = library[lsCurrent];
				if (loElt != null)
					if (!onlyPrivate || !loElt.Original)
						loCurrents.Add(loElt);
			}
			return loCurrents.ToArray();
		}

        /// <summary>
        /// Post-Processing procesing for XML load
        /// </summary>
        public void OnXmlLoad()
        {
            // Upgrades format 1 content into the single ordered _Objects array of format 2. Each
            // object appears once, first occurrence kept: existing _Objects first, then shapes
            // flagged to draw before items, then old items, then the remaining shapes. That order
            // becomes the drawing order, so shapes marked _DrawBeforeItems stay under the items.
            if (FileFormatVersion <= 1)
            {
                if (_GeneralHeaders != null || _Groups != null)
                {
                    // let's scan for all the report's block
                    var loList = new List<CustomReportBlock>();
                    if (_GeneralHeaders != null)
                        _GeneralHeaders.CollectBlock(loList);
                    if (_Groups != null)
                        foreach (var lgCurrent in _Groups)
                            lgCurrent.CollectBlock(loList);
                    // once we have all the blocks, let's list all objects involved
                    foreach (var lbCurrent in loList)
                    {
                        // The HashSet drops duplicates by reference equality unless CRElement
                        // overrides equality, so one object listed in two old arrays is kept once.
                        HashSet<CRElement> loUsed = new HashSet<CRElement>();
                        var loNew = new List<CRElement>();
                        if (lbCurrent._Objects != null)
                            foreach (var loCurrent in lbCurrent._Objects)
                                if (!loUsed.Contains(loCurrent))
                                {
                                    loNew.Add(loCurrent);
                                    loUsed.Add(loCurrent);
                                }
                        if (lbCurrent._OldVersionShapes != null)
                        {
                            foreach (var loShape in lbCurrent._OldVersionShapes)
                                if (loShape._DrawBeforeItems && !loUsed.Contains(loShape))
                                {
                                    loNew.Add(loShape);
                                    loUsed.Add(loShape);
                                }
                        }
                        if (lbCurrent._OldVersionItems != null)
                        {
                            foreach(var loObject in lbCurrent._OldVersionItems)
                                if (!loUsed.Contains(loObject))
                                {
                                    loNew.Add(loObject);
                                    loUsed.Add(loObject);
                                }
                        }
                        if (lbCurrent._OldVersionShapes != null)
                        {
                            foreach (var loShape in lbCurrent._OldVersionShapes)
                                if (!loShape._DrawBeforeItems && !loUsed.Contains(loShape))
                                {
                                    loNew.Add(loShape);
                                    loUsed.Add(loShape);
                                }
                        }
                        // reset of old version items
                        lbCurrent._OldVersionItems = null;
                        lbCurrent._OldVersionShapes = null;
                        // An empty merge leaves _Objects null rather than an empty array, matching
                        // how an empty block is represented elsewhere.
                        if (loNew.Count > 0)
                            lbCurrent._Objects = loNew.ToArray();
                        else
                            lbCurrent._Objects = null;
                    }
                }
            }
            // Runs whether or not an upgrade happened, so after loading the in-memory description
            // is always treated as format 2. A later save in format 2 then writes the merged
            // _Objects arrays.
            FileFormatVersion = 2;
        }

    }
}

/*
 * Holds a whole chart definition: title, storage path, queries, series, user options, axis field
 * and sort keys, all serialized as XML through its SerializableXml base. It meets IContainsQueries
 * and ICustomDescriptable by exposing Queries and OptionsDescription directly. Each instance gets
 * a fresh brace-wrapped GUID when constructed. Duplicate copies through XML and then gives the
 * copy its own id. Clean trims Series to the usable entries, and CollectDependencyUID lists the
 * UIDs of series fields that are BasicField instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using CustomReports.Description;
using CustomReports.Editor;
using LoadResources;
using ManagedReports;
using static ManagedReports.DataConnectors.ConnectorDesc;
using TemplateObjet;
using TemplateObjet.Interfaces;
using VReport.Constantes;

namespace CustomReports.Charts
{
	/// <summary>
	/// OptionsDescription is typed as the base CROptionDescription, so XmlSerializer must be told
	/// which derived types it may write and read back. A derived type missing from this list makes
	/// serialization fail.
	/// </summary>
	[XmlInclude(typeof(CROptionBoolDescription))]
	[XmlInclude(typeof(CROptionDateDescription))]
	[XmlInclude(typeof(CROptionTextDescription))]
	[XmlInclude(typeof(CROptionFilterDescription))]
	[XmlInclude(typeof(CROptionDatePeriodeDescription))]
	public class CustomChartDesc : SerializableXml<CustomChartDesc>, IContainsQueries, ICustomDescriptable, IRemoteFileDesc
	{
		#region Members


		/// <summary>
		/// Public field written as the guid element. The constructor fills it, and Duplicate
		/// regenerates it after loading so a copy does not keep the id read from the XML.
		/// </summary>
		[XmlElement("guid")]
		[Browsable(false)]
		[Category("Général")]
		public string Id;

		/// <summary>
		/// _Title and _Path have no DefaultValue attribute, so they are written whenever they are
		/// not null.
		/// </summary>
		internal LocalizableString _Title = new LocalizableString("Sans nom");
		internal LocalizableString _Path = new LocalizableString("");
		internal bool _Animate = true;
		internal bool _Stack = false;
		internal bool _IsPie = false;
		internal CustomReportQuery[] _Queries = null;
		internal CustomChartDataDesc[] _Series = null;
		/// <summary>
		/// Default 20, matching the DefaultValue on MaxData; no range is enforced here.
		/// </summary>
		internal int _MaxData = 20;
		internal bool _UseOtherMaxData = true;
		internal CCOtherDataSelections _MaxDataMethod = CCOtherDataSelections.Max;
		internal CROptionDescription[] _OptionsDescription = null;
		internal Field _Field = null; 
		internal ElementFieldType _EntityType = ElementFieldType.TEXT;
		internal CustomReportSortingField[] _SortFields = null;

		#endregion Members

		#region Constructors

		public CustomChartDesc()
		{
			GenerateNewId();
		}

		/// <summary>
		/// Copies by an XML round trip, so the copy holds only what the serializer writes and reads
		/// back. XmlIgnore members are not carried over.
		/// </summary>
		public CustomChartDesc Duplicate()
		{
			CustomChartDesc clone = CustomChartDesc.LoadFromXML(this.ToXml());
			// The XML carried the source's id, so without this line both charts would share one
			// identifier.
			clone.GenerateNewId();
			return clone;
		}

		public void GenerateNewId()
		{
			// Guid.ToString() gives the 36-character hyphenated form; the braces make the id 38
			// characters long.
			this.Id = "{" + Guid.NewGuid().ToString() + "}";
		}

		#endregion Constructors

		#region Properties

		[XmlElement("title")]
		[Category("Général")]
		[DisplayName("Titre du graphique")]
		[Description("Ce titre sera affiché sur le graphique")]
		public LocalizableString Title
		{
			get { return this._Title; }
			set { this._Title = value; }
		}

		[XmlElement("path")]
		[Category("Général")]
		[DisplayName("Chemin de rangement")]
		[Description("Indique le chemin de rangement")]
		public LocalizableString Path
		{
			get { return this._Path; }
			set { this._Path = value; }
		}

		[XmlElement("animate")]
		[DefaultValue(true)]
		[Category("Général")]
		[DisplayName("Graphique animé")]
		[Description("Définit si le graphique doit être animé lors de sa réactualisation ou de son dessin")]
		public bool Animate
		{
			get { return this._Animate; }
			set { this._Animate = value; }
		}

		[XmlElement("stack")]
		[DefaultValue(false)]
		[Category("Général")]
		[DisplayName("Empilement des séries")]
		[Description("Définit si les séries du graphiques doivent être empilées")]
		public bool Stack
		{
			get { return this._Stack; }
			set { this._Stack = value; }
		}

		[XmlElement("isPie")]
		[DefaultValue(false)]
		[Category("Général")]
		[DisplayName("Diagramme circulaire")]
		[Description("Spécifie qu'il s'agit d'un diagramme circulaire et non d'un graphique traditionnel")]
		public bool IsPie
		{
			get { return this._IsPie; }
			set { this._IsPie = value; }
		}

		/// <summary>
		/// Backs IContainsQueries.Queries. It is null by default and left out of the XML while
		/// null.
		/// </summary>
		[XmlElement("queries")]
		[DefaultValue(null)]
		[Category("Données")]
		[DisplayName("Requêtes")]
		[Description("Requêtes nécessaires à la réalisation du graphique. Ces requêtes vont conditionner les briques utilisables dans ce graphique.")]
		public CustomReportQuery[] Queries
		{
			get { return this._Queries; }
			set { this._Queries = value; }
		}

		[XmlArray("series")]
		[XmlArrayItem("serie")]
		[DefaultValue(null)]
		[Category("Logique de rendu")]
		[DisplayName("Séries de données")]
		[Description("Une série de donnée représente une suite de données liées qui donneront naissance à une courbe, un histographe, ou un nuage de points.")]
		public CustomChartDataDesc[] Series
		{
			get { return this._Series; }
			set { this._Series = value; }
		}

		[XmlElement("nb-data-max")]
		[DefaultValue(20)]
		[Category("Données")]
		[DisplayName("Nombre max. de données")]
		[Description("Nombre maximum de données")]
		public int MaxData
		{
			get { return this._MaxData; }
			set { this._MaxData = value; }
		}
		
		[XmlElement("use-others")]
		[DefaultValue(true)]
		[Category("Données")]
		[DisplayName("Regrouper les données exclues")]
		[Description("Nombre maximum de données")]
		public bool UseOtherMaxData
		{
			get { return this._UseOtherMaxData; }
			set { this._UseOtherMaxData = value; }
		}

		[XmlElement("max-data-method")]
		[DefaultValue(CCOtherDataSelections.Max)]
		[Category("Général")]
		[DisplayName("Sélection des données présentées")]
		[Description("Quand le nombre de données est limité, comment choisir les données présentées ?")]
		public CCOtherDataSelections MaxDataMethod
		{
			get { return this._MaxDataMethod; }
			set { this._MaxDataMethod = value; }
		}

		/// <summary>
		/// Backs ICustomDescriptable.OptionsDescription. Each entry is written as a filter element
		/// inside report-filters, and its concrete type is resolved through the XmlInclude list on
		/// the class.
		/// </summary>
		[XmlArray("report-filters")]
		[XmlArrayItem("filter")]
		[DefaultValue(null)]
		[Category("Données")]
		[DisplayName("Options utilisateur")]
		[Description("Définition des options et filtres de ce rapport personnalisé")]
		public CROptionDescription[] OptionsDescription
		{
			get { return this._OptionsDescription; }
			set { this._OptionsDescription = value; }
		}


		#region Propriétés Etiquettes

		[XmlElement("field")]
		[DefaultValue(null)]
		[Category("Données")]
		[DisplayName("Abscisses")]
		[Description("Description de l'entité d'abscisse si cette dernière est concrête et identifiée (référence)")]
		[TypeConverter(typeof(CustomReportPropertyGridConverter<Field>))]
		[Editor(typeof(FieldUITypeEditor), typeof(UITypeEditor))]
		public Field Field
		{
			get { return this._Field; }
			set { this._Field = value; }
		}

		[XmlElement("entity-type")]
		[DefaultValue(ElementFieldType.TEXT)]
		[Category("Général")]
		[DisplayName("Type de l'abscisse")]
		[Description("Indique le type de l'entité qui représente l'abscisse si cette dernière est abstraite")]
		public ElementFieldType EntityType
		{
			get { return this._EntityType; }
			set { this._EntityType = value; }
		}

		[XmlArray("sorting")]
		[XmlArrayItem("by")]
		[DefaultValue(null)]
		[Category("Données")]
		[DisplayName("Tri de sortie")]
		[Description("Spécifie les clés de tri des données")]
		public CustomReportSortingField[] SortFields
		{
			get { return this._SortFields; }
			set { this._SortFields = value; }
		}


		#endregion Propriétés Etiquettes

		#endregion Properties

		#region Methods

		/// <summary>
		/// Replaces Series with a new array that keeps, in their original order, only the entries
		/// that are non-null, enabled and have a field. Example: for three series where the second
		/// is disabled and the third has no field, only the first remains.
		/// </summary>
		public void Clean()
		{
			List<CustomChartDataDesc> list = new List<CustomChartDataDesc>();
			if(_Series != null)
			{
				foreach(CustomChartDataDesc serie in _Series)
				{
					if(serie != null && serie._Enabled && serie._Field != null)
						list.Add(serie);
				}
			}
			// The assignment happens even when Series was null, so after Clean it is an empty
			// array rather than null.
			_Series = list.ToArray();
		}

		/// <summary>
		/// Collecte l'ensemble des données utilisées par le diagrapmme
		/// </summary>
		/// <returns></returns>
		public List<string> CollectDependencyUID()
		{
			// Walks Series in order without checking Enabled, so disabled series still count. Null
			// entries and non-BasicField fields are skipped, and duplicates are kept. Example: a
			// series with UID "u1", a null entry and a disabled series also with "u1" give ["u1",
			// "u1"]. A null Series gives an empty list.
			List<string> dependencyUIDs = new List<string>();
			if(_Series != null)
			{
				foreach(CustomChartDataDesc desc in _Series)
				{
					// Only series whose field is a BasicField contribute a UID.
					BasicField basicField = desc != null ? desc.Field as BasicField : null;
					if(basicField != null)
						dependencyUIDs.Add(basicField.UID);
				}
			}
			return dependencyUIDs;
		}

		#endregion Methods


	}
}

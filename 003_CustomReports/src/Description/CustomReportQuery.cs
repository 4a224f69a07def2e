/*
 * Describes one report query as its SELECT entity field, FROM clause and WHERE condition, plus an
 * id and a primary flag, for XML serialization and property-grid editing. The properties are plain
 * pass-throughs to internal fields whose start values match their DefaultValue attributes.
 * ToString joins the non-null parts into readable SQL text.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using CustomReports.Editor;
using static ManagedReports.DataConnectors.ConnectorDesc;
using RepGestionBase;

namespace CustomReports.Description
{
	[TypeConverter(typeof(CustomReports.Editor.CustomReportPropertyGridConverter<CustomReportQuery>))]
	[Editor(typeof(NullifiableValueUITypeEditor<CustomReportQuery>), typeof(UITypeEditor))]
	public class CustomReportQuery
	{
		/// <summary>
		/// Every new query starts with id "0", so two queries created without setting the id share
		/// it.
		/// </summary>
		internal string _Id = "0";
		internal bool _Primary = false;
		internal string _EntityField = null;
		internal string _Join = null;
		internal string _Where = null;

		/// <summary>
		/// Identifiant unique de la requête
		/// </summary>
		[XmlElement("id")]
		[DefaultValue("0")]
		[DisplayName("Identification")]
		[Description("Identifiant de cette requête")]
		public string Id
		{
			get { return this._Id; }
			set { this._Id = value; }
		}

		/// <summary>
		/// Indique que cette requête est primaire. Elle fournit les lignes de données qui seront aggrégées par les requêtes secondaires.
		/// </summary>
		[XmlElement("primary")]
		[DefaultValue(false)]
		[DisplayName("Requête primaire")]
		[Description("Les requêtes primaires fournissent des lignes de résultat; les requêtes secondaires se contente d'apporter des données aux lignes de résultats déjà sélectionnées par des requêtes primaires.")]
		public bool Primary
		{
			get { return this._Primary; }
			set { this._Primary = value; }
		}

		/// <summary>
		/// Résultat SELECT de la requête
		/// </summary>
		[XmlElement("entity-field")]
		[DefaultValue(null)]
		[DisplayName("Entité")]
		[Description("Champ SQL contenant la référence unique de l'entité à sortir")]
		[Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(UITypeEditor))]
		public string EntityField
		{
			get { return this._EntityField; }
			set
			{
				this._EntityField = value;
			}
		}


		/// <summary>
		/// Requête entière (partie FROM de la requête)
		/// </summary>
		[XmlElement("join")]
		[DefaultValue(null)]
		[DisplayName("Jointures")]
		[Description("Ecrire ici la partie FROM de la requête")]
		[Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(UITypeEditor))]
		public string Join
		{
			get { return this._Join; }
			set
			{
				this._Join = value;
			}
		}

		/// <summary>
		/// Requête entière (partie WHERE de la requête)
		/// </summary>
		[XmlElement("where")]
		[DefaultValue(null)]
		[DisplayName("Condition")]
		[Description("Ecrire ici la partie WHERE de la requête")]
		[Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(UITypeEditor))]
		public string Where
		{
			get { return this._Where; }
			set
			{
				this._Where = value;
			}
		}

		/// <summary>
		/// XmlSerializer needs this parameterless constructor to create instances while reading.
		/// </summary>
		public CustomReportQuery()
		{
		}

		/// <summary>
		/// Leaves Id at "0" and Primary false; only the three clause fields are set.
		/// </summary>
		public CustomReportQuery(string entityField,
			string join = null, string where = null)
		{
			_EntityField = entityField;
			_Join = join;
			_Where = where;
		}

		/// <summary>
		/// Each clause is added only when it is not null, so an empty string still adds its
		/// keyword. Example: entity "c.id" with join "clients c" and no where gives "SELECT c.id
		/// FROM clients c". With only a join, the text starts with a space.
		/// </summary>
		public override string ToString()
		{
			string s = "";
			if(_EntityField != null)
				s += $"SELECT {_EntityField}";
			if(_Join != null)
				s += $" FROM {_Join}";
			if(_Where != null)
				s += $" WHERE {_Where}";
			return s;
		}
	}
}

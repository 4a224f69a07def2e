using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using DalvaFen;
using LoadResources;
using TemplateObjet.ParamsControl;
using VReport.Constantes;
using VReport.Configuration;
using logger;

namespace ManagedReports.Elements
{
	/// <summary>
	/// Element Rapport pour champ SQL ou nommé (avec résolution, microsoft)
	/// </summary>
	[Serializable()]
	[XmlInclude(typeof(LoadResources.LocalizableString))]
	public class EMSQLElement : EMElement, IEMExportable
	{
		/// <summary>
		/// Le champ SQL ou Nommé de la base à utilisée (un champ SQL doit être utilisé avec la notation [nom_table].[nom_champ] et nécessite le droit ANALYST)
		/// </summary>
		public EMSQLField SQLField = new EMSQLField();

		public override string[] Tables
		{
			get
			{
				// A SQL element needs exactly the tables of its single field.
				return SQLField.NeededTables;
			}
		}

		public override EMSQLField[] SqlFields
		{
			get { return new EMSQLField[] { SQLField }; }
		}

		public override List<string> CollectDependencyUID()
		{
			return new List<string>();
		}

		public override int GetBaseType()
		{
			return (int)piu_GestionStock.Metier.BaseSetup.MetierDefinitions.Category.EletmentRapport;
		}

		/// <summary>
		/// Instanciation à partir du format XML
		/// </summary>
		public static EMSQLElement FromXml(string Xml)
		{
			System.IO.StringReader stream = new System.IO.StringReader(Xml);
			try
			{
				XmlSerializer x = new XmlSerializer(typeof(EMSQLElement));
				return x.Deserialize(stream) as EMSQLElement;
			}
			finally
			{
				stream.Close();
			}
		}

		public IEMExportable ImportFromXml(string Xml)
		{
			return EMSQLElement.FromXml(Xml);
		}

		/// <summary>
		/// Retourne le champ SQL avec l'écriture le plus proche du contexte fourni. Les champs sont formatés en "SCHEMA"."TABLE"."FIELD"
		/// </summary>
		/// <param name="databaseSchema">NULL si pas de nécessité de contexte. Le schéma de dé de la base de donnée.</param>
		/// <param name="query">Requête de contexte. Peut être de forme ({0}) ou (from "nom_table" left join "nom_table_2" on...)</param>
		/// <returns></returns>
		public string EquivalentSQLFieldFor(InfoTables databaseSchema, string query = "", EMSQLField.EquivalentCache working = null)
		{
			// Returns the literal string "null" when the field cannot be placed on the query's
			// tables.
			return SQLField.EquivalentSQLFieldFor(databaseSchema, query, working);
		}

		/// <summary>
		/// Créer un champ SQL depuis un morceau de code SQL.
		/// </summary>
		/// 
		/// <param name="sqlField"></param>
		/// <param name="type"></param>
		/// <param name="title"></param>
		/// <param name="name"></param>
		/// <param name="legend"></param>
		/// <returns></returns>
		public static EMSQLElement QuickCreateCustom(string sqlField, ElementFieldType type, LoadResources.LString title, LoadResources.LString name, LoadResources.LString legend = null)
		{
			EMSQLElement element = new EMSQLElement();
			element.ElementClass = ManagedReports.Constantes.EMElementClass.Misc;
			element.Title = LocalizableString.FromLString(title);
			element.Name = LocalizableString.FromLString(name);

			if (legend != null)
			{
				element.Legend = LocalizableString.FromLString(legend);
			}

			element.SQLField = new EMSQLField(sqlField);
			element.Type = type;
			// The *CUSTOM/ prefix with a fresh braced GUID keeps custom elements apart from
			// database UIDs; each call gets a new UID.
			element.UID = "*CUSTOM/" + Guid.NewGuid().ToString("B") + "*/";

			return element;
		}
	}
}

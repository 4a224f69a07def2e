using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using ManagedReports;
using ManagedReports.DataConnectors;
using static ManagedReports.DataConnectors.ConnectorDesc;
using RepGestionBase;

namespace CustomReports.Data
{
	/// <summary>
	/// Conteneur de données.
	/// Contient une entrée "header" optionnelle (qui peut être null) contenant les résultats d'une requête dont le rôle est d'aggréger des informations.
	/// Ensuite contient une liste de CustomReportDataGroup qui contiennent la liste de toutes les lignes de résultats retournées par les requêtes secondaires.
	/// </summary>
	public class CustomReportData
    {
		public CustomReportDataGroup Headers = null;
		public List<CustomReportDataGroup> Groups = new List<CustomReportDataGroup>();
		/// <summary>
		/// A container counts as empty when the header and every group are null or empty. Null
		/// entries in Groups are skipped rather than dereferenced.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				if(this.Headers != null && !this.Headers.IsEmpty)
					return false;
				foreach(CustomReportDataGroup ltmp in this.Groups)
					if(ltmp != null && !ltmp.IsEmpty)
						return false;
				return true;
			}
		}
    }

	/// <summary>
	/// Contenu des données (champs) renvoyées aux générateurs de sorties.
	/// Cette classe définit l'architecture à mettre en oeuvre pour créer les lignes de rapports.
	/// Les sous-classes ont pour objet de recevoir ces lignes de données et de les mettre en forme dans un format adéquat.
	/// </summary>
	public class CustomReportDataGroup
    {
		/// <summary>
		/// Lookup key for one field value, optionally refined by a sub key. SubKey holds the
		/// ToString() of the sub key, so two sub keys with the same text select the same column.
		/// </summary>
		private struct DataIndexesKey
		{
			public string FieldUID;
			public string SubKey;

			/// <summary>
			/// The sub key is stored as text so that struct equality on two strings works as the
			/// dictionary key.
			/// </summary>
			public DataIndexesKey(string fieldUID, object subDataKey = null)
			{
				this.FieldUID = fieldUID;
				if(subDataKey != null)
					this.SubKey = subDataKey.ToString();
				else this.SubKey = null;
			}

			public override string ToString()
			{
				if(this.SubKey == null)
					return this.FieldUID;
				else return this.FieldUID + "(" + this.SubKey + ")";
			}
		}

		private class DataInfo
		{
			public Field.StaticFieldInfo FieldInfo;
			public int DataIndex;
			public StaticLibWrapper LibWrapper;
		}

		/// <summary>
		/// Liste des subDataKeys par nom de champ
		/// </summary>
		internal Dictionary<string, List<object>> DataSubKeysList = null;
		private Dictionary<DataIndexesKey, DataInfo> DataInfos = new Dictionary<DataIndexesKey, DataInfo>();

		internal List<object[]> Data = new List<object[]>();

		public bool IsEmpty
		{
			get
			{
				return this.Data.Count == 0;
			}
		}

		/// <summary>
		/// Indique si le champ spécifié en paramètre est de type Photo
		/// </summary>
		/// <param name="field"></param>
		/// <returns></returns>
		public bool IsPhoto(Field field)
		{
			if(field == null)
				return false;
			// The lookup is made without a sub key, so only data registered with a null sub key is
			// considered. The cast to BasicField throws for any other Field subtype.
			if(this.DataInfos.TryGetValue(new DataIndexesKey(((BasicField)field).UID), out DataInfo dataInfo) &&
				dataInfo.FieldInfo.FieldType == VReport.Constantes.ElementFieldType.PHOTO)
				return true;
			return false;
		}
		
		public Field.StaticFieldInfo GetFieldInfo(Field field)
		{
			if(field == null)
				return null;
			if(this.DataInfos.TryGetValue(new DataIndexesKey(((BasicField)field).UID), out DataInfo dataInfo))
				return dataInfo.FieldInfo;
			return null;
		}


		public object GetValue(Field field, object subDataKey, int rowIndex)
		{
			if(field == null)
				return null;
			// Returns null for an unknown field/sub key pair and for a row index at or beyond
			// Count. A negative index is not guarded and throws.
			if(this.DataInfos.TryGetValue(new DataIndexesKey(((BasicField)field).UID, subDataKey), out DataInfo dataInfo) &&
				this.Data.Count > rowIndex)
				return this.Data[rowIndex][dataInfo.DataIndex];
			return null;
		}

		public string GetFormatedValue(Field field, object subDataKey, int rowIndex, CultureInfo renderCulture)
		{
			if(field != null &&
				this.DataInfos.TryGetValue(new DataIndexesKey(((BasicField)field).UID, subDataKey), out DataInfo dataInfo))
			{
				object res;
				// A row past the end still gets formatted as null, so the caller receives the
				// field's formatting of an empty value instead of "".
				if(this.Data.Count > rowIndex)
					res = this.Data[rowIndex][dataInfo.DataIndex];
				else res = null;
				return field.GetFormatedData(res, renderCulture, dataInfo.LibWrapper, dataInfo.FieldInfo);
			}
			return "";
		}


		/// <summary>
		/// dataIndex is the column inside each row array of Data. Registering the same field and
		/// sub key twice throws from Dictionary.Add.
		/// </summary>
		internal void AddData(ContexteMetier ctx, Field field, object subDataKey, int dataIndex, LibWrapper wrapper)
		{
			DataInfo dataInfo = new DataInfo();
			dataInfo.DataIndex = dataIndex;
			dataInfo.FieldInfo = new Field.StaticFieldInfo(field.Type, ((BasicField)field).Element.EnumType, ctx.UserParams);
			if(wrapper != null)
			{
				//
				// Il faut faire un replay des caches et les figer car le cache peut se vider deux par la suite (librairie valeurs de proprietes).
				//
				dataInfo.LibWrapper = wrapper.SaveToStaticLibWrapper(ctx);
			}
			this.DataInfos.Add(new DataIndexesKey(((BasicField)field).UID, subDataKey), dataInfo);
		}
	}
}

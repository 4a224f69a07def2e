/*
 * Extension methods on IDataReader that read a column by name instead of by ordinal: each one
 * resolves the ordinal with GetOrdinal and then calls the matching typed getter. The plain getters
 * leave DBNull handling to the reader, GetDateTime maps it to default(DateTime), and the GetOpt
 * variants return null for DBNull or a null value.
 */
using System;
using System.Data;
using System.Text;

namespace TemplateObjet.API
{
	/// <summary>
	/// Extention pour le type IDataReader
	/// Methode Get...(string) simplifiée
	/// </summary>
	public static class ExtDataReader
	{
		/// <summary>
		/// Returns null rather than DBNull.Value for a null column.
		/// </summary>
		public static object GetValue(this IDataReader data, string columnName)
		{
			int lColumn = data.GetOrdinal(columnName);
			if (data.IsDBNull(lColumn)) return null;
			return data.GetValue(lColumn);
		}

		/// <summary>
		/// Returns the first listed column whose text is not blank after trimming, or null if all
		/// are blank or no names are given; columns are read in argument order.
		/// </summary>
		public static string GetFirstNonEmpty(this IDataReader data, params string[] columnsName)
		{
			foreach (string lColName in columnsName)
			{
				string value = data.GetString(data.GetOrdinal(lColName));
				if (value != null && value.Trim() != "") return value;
			}
			return null;
		}
		public static string GetString(this IDataReader data, string columnName)
		{
			return data.GetString(data.GetOrdinal(columnName));
		}
		/// <summary>
		/// Turns a null string from the reader into an empty string.
		/// </summary>
		public static string GetStringNotNull(this IDataReader data, string columnName)
		{
			string lString = data.GetString(data.GetOrdinal(columnName));
			return lString == null ? "" : lString;
		}
		public static bool GetBoolean(this IDataReader data, string columnName)
		{
			return data.GetBoolean(data.GetOrdinal(columnName));
		}
		public static decimal GetDecimal(this IDataReader data, string columnName)
		{
			return data.GetDecimal(data.GetOrdinal(columnName));
		}
		public static Int16 GetInt16(this IDataReader data, string columnName)
		{
			return data.GetInt16(data.GetOrdinal(columnName));
		}
		public static Int32 GetInt32(this IDataReader data, string columnName)
		{
			return data.GetInt32(data.GetOrdinal(columnName));
		}
		public static Int64 GetInt64(this IDataReader data, string columnName)
		{
			return data.GetInt64(data.GetOrdinal(columnName));
		}
		/// <summary>
		/// Reads the column as text and parses it with Convert.ToUInt64, so the column must hold a
		/// string of digits.
		/// </summary>
		public static UInt64 GetUInt64(this IDataReader data, string columnName)
		{
			return Convert.ToUInt64(data.GetString(data.GetOrdinal(columnName)));
		}
		/// <summary>
		/// A DBNull or null column yields default(DateTime), which is DateTime.MinValue.
		/// </summary>
		public static DateTime GetDateTime(this IDataReader data, string columnName)
		{
			int recInfo = data.GetOrdinal(columnName);
			if(data.IsDBNull(recInfo) || data.GetValue(recInfo) == null) return default(DateTime);
			return data.GetDateTime(recInfo);
		}

		/// <summary>
		/// Checks IsDBNull before GetDateTime so that an empty column becomes null; every GetOpt
		/// method below follows the same pattern.
		/// </summary>
		public static DateTime? GetOptDateTime(this IDataReader data, string columnName)
		{
			int recInfo = data.GetOrdinal(columnName);
			if(data.IsDBNull(recInfo) || data.GetValue(recInfo) == null) return null;
			return data.GetDateTime(recInfo);
		}

		public static bool? GetOptBoolean(this IDataReader data, string columnName)
		{
			int lColumn = data.GetOrdinal(columnName);
			if(data.IsDBNull(lColumn) || data.GetValue(lColumn) == null) return null;
			return data.GetBoolean(lColumn);
		}
		public static decimal? GetOptDecimal(this IDataReader data, string columnName)
		{
			int lColumn = data.GetOrdinal(columnName);
			if(data.IsDBNull(lColumn) || data.GetValue(lColumn) == null) return null;
			return data.GetDecimal(lColumn);
		}

		public static Int16? GetOptInt16(this IDataReader data, string columnName)
		{
			int lColumn = data.GetOrdinal(columnName);
			if(data.IsDBNull(lColumn) || data.GetValue(lColumn) == null) return null;
			return data.GetInt16(lColumn);
		}

		public static Int32? GetOptInt32(this IDataReader data, string columnName)
		{
			int lColumn = data.GetOrdinal(columnName);
			if(data.IsDBNull(lColumn) || data.GetValue(lColumn) == null) return null;
			return data.GetInt32(lColumn);
		}

		public static Int64? GetOptInt64(this IDataReader data, string columnName)
		{
			int lColumn = data.GetOrdinal(columnName);
			if(data.IsDBNull(lColumn) || data.GetValue(lColumn) == null) return null;
			return data.GetInt64(lColumn);
		}

		/// <summary>
		/// Like GetUInt64, this parses the column text, but it returns null first for an empty
		/// column.
		/// </summary>
		public static UInt64? GetOptUInt64(this IDataReader data, string columnName)
		{
			int recInfo = data.GetOrdinal(columnName);
			if(data.IsDBNull(recInfo) || data.GetValue(recInfo) == null) return null;
			return Convert.ToUInt64(data.GetString(recInfo));
		}
	}
}

/*
 * Marks enum members with the SQL fields to sort labels by. ReturnAttribute reads the mark back by
 * reflection and returns null for any failure, such as an undefined value or a member without the
 * mark. TriNormal lists the SortEtiquettesStock values except those whose name contains "prix" in
 * any case, and TriSolde lists them all.
 */
using System;
using System.Collections.Generic;

namespace EditionsSpec.Etiquettes
{
	public class SortEtiquettesAttribute : Attribute
	{
		public readonly string[] SQLFieldToSort;

		public SortEtiquettesAttribute(params string[] Field)
		{
			SQLFieldToSort = Field;
		}

		public static SortEtiquettesAttribute ReturnAttribute(object value)
		{
			try
			{
				return (SortEtiquettesAttribute)(value.GetType().GetField(Enum.GetName(value.GetType(), value))).
				  GetCustomAttributes(typeof(SortEtiquettesAttribute), false)[0];
			}
			catch
			{
				return null;
			}
		}

		public static Array TriNormal()
		{
			List<object> liste = new List<object>();
			foreach(object obj in Enum.GetValues(typeof(SortEtiquettesStock)))
			{
				if (obj.ToString().ToLower().IndexOf("prix") < 0)
					liste.Add(obj);
			}
			return liste.ToArray();
		}

		public static Array TriSolde()
		{
			return Enum.GetValues(typeof(SortEtiquettesStock));
		}
	}
}

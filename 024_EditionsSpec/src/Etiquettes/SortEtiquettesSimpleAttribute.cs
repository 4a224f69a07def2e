/*
 * Single-field sort attribute for enum members. ReturnAttribute uses it when present, otherwise
 * wraps the first field of a SortEtiquettesAttribute on the same member, and returns null when
 * both lookups fail.
 */
using System;

namespace EditionsSpec.Etiquettes
{
	public class SortEtiquettesSimpleAttribute : Attribute
	{
		public readonly string SQLFieldToSort;

		public SortEtiquettesSimpleAttribute(string Field)
		{
			SQLFieldToSort = Field;
		}

		public static SortEtiquettesSimpleAttribute ReturnAttribute(object value)
		{
			try
			{
				return (SortEtiquettesSimpleAttribute)(value.GetType().GetField(Enum.GetName(value.GetType(), value))).
				  GetCustomAttributes(typeof(SortEtiquettesSimpleAttribute), false)[0]; ;
			}
			catch
			{
				try
				{
					SortEtiquettesAttribute unAttribut = (SortEtiquettesAttribute)(value.GetType().GetField(Enum.GetName(value.GetType(), value))).
						GetCustomAttributes(typeof(SortEtiquettesAttribute), false)[0];
					// For example, fields ("a", "b") give "a"; an empty field list throws here and
					// yields null.
					return new SortEtiquettesSimpleAttribute(unAttribut.SQLFieldToSort[0]);
				}
				catch
				{
					return null;
				}
			}
		}
	}
}

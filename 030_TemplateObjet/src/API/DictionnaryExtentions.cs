/*
 * Compares two dictionaries by content: they are equal when they are the same reference, or when
 * they have equal counts and every key of the first is in the second with a value equal under the
 * default comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TemplateObjet.API
{
	public static class DictionnaryExtentions
	{
		public static bool DictionaryEquals<TKey, TValue>(  this Dictionary<TKey, TValue> first,
															Dictionary<TKey, TValue> second)
		{
		  // Also covers both being null.
		  if (first == second) return true;
		  if ((first == null) || (second == null)) return false;
		  if (first.Count != second.Count) return false;

		  var comparer = EqualityComparer<TValue>.Default;

		  foreach (KeyValuePair<TKey, TValue> kvp in first)
		  {
			 TValue secondValue;
			 if (!second.TryGetValue(kvp.Key, out secondValue)) return false;
			 if (!comparer.Equals(kvp.Value, secondValue)) return false;
		  }
		  return true;
		}
	}
}

using System.Collections.Generic;
using System.Linq;

namespace fenroLix.NextGenEDI
{
	/// <summary>
	/// Dictionnaire qui garde l'ordre d'ajout de ses clés : Values et ToList le suivent.
	/// </summary>
	public class DictionaryBis<TKey, TValue> : Dictionary<TKey, TValue>
	{
		readonly List<TKey> _Ordre = new List<TKey>();

		public new void Add(TKey Key, TValue Value)
		{
			base.Add(Key, Value);
			_Ordre.Add(Key);
		}
		public new bool Remove(TKey Key)
		{
			_Ordre.Remove(Key);
			return base.Remove(Key);
		}
		public new List<TValue> Values { get { return _Ordre.Select(k => this[k]).ToList(); } }
		public List<TValue> ToList() { return Values; }
	}
}

using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace RepGestionBase
{
	/// <summary>
	/// Cache de données de la base, vidé quand une de ses tables change.
	/// </summary>
	public abstract class UCacheBase
	{
		public readonly string Name;
		public readonly string[] Tables;

		protected UCacheBase(string Name, string[] Tables)
		{
			this.Name = Name;
			this.Tables = Tables ?? new string[0];
		}
		public abstract void Invalidate();
		/// <summary>
		/// Vide le cache ; le contexte donné peut servir à le recharger.
		/// </summary>
		public virtual void Invalidate(ContexteMetier ContexteMetier)
		{
			Invalidate();
		}
	}

	/// <summary>
	/// Cache clé / valeur.
	/// </summary>
	public abstract class UCache<K, V> : UCacheBase, IEnumerable<V>
	{
		protected readonly ConcurrentDictionary<K, V> _Items = new ConcurrentDictionary<K, V>();

		protected UCache(string Name, string[] Tables) : base(Name, Tables) { }

		public abstract V Fetch(ContexteMetier ContexteMetier, K Key);
		public override void Invalidate()
		{
			_Items.Clear();
		}
		public virtual IEnumerator<V> GetEnumerator() { return _Items.Values.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>
	/// Cache dont chaque valeur est chargée à la première demande de sa clé.
	/// </summary>
	public class USingleCache<K, V> : UCache<K, V>
	{
		readonly Func<ContexteMetier, K, V> _Loader;

		public USingleCache(string Name, Func<ContexteMetier, K, V> Loader, params string[] Tables) : base(Name, Tables)
		{
			_Loader = Loader;
		}
		public override V Fetch(ContexteMetier ContexteMetier, K Key)
		{
			return _Items.GetOrAdd(Key, k => _Loader(ContexteMetier, k));
		}
	}

	/// <summary>
	/// Ensemble des caches d'une session.
	/// </summary>
	public class UCacheStore
	{
		readonly object _Mutex = new object();
		readonly List<UCacheBase> _Caches = new List<UCacheBase>();

		/// <summary>
		/// Retourne le cache de même type et de même nom s'il existe, sinon enregistre celui créé.
		/// </summary>
		public C GetOrCreate<C>(Func<C> Create) where C : UCacheBase
		{
			C nouveau = Create();
			lock (_Mutex)
			{
				C existant = _Caches.OfType<C>().FirstOrDefault(c => c.GetType() == nouveau.GetType() && c.Name == nouveau.Name);
				if (existant != null) return existant;
				_Caches.Add(nouveau);
				return nouveau;
			}
		}
		public UCache<K, V> GetOrCreate<K, V>(Func<UCache<K, V>> Create)
		{
			return GetOrCreate<UCache<K, V>>(Create);
		}

		/// <summary>
		/// Vide les caches qui dépendent d'une des tables.
		/// </summary>
		public void Invalidate(ContexteMetier ContexteMetier, IEnumerable<string> Tables)
		{
			HashSet<string> tables = new HashSet<string>(Tables ?? new string[0], StringComparer.OrdinalIgnoreCase);
			lock (_Mutex)
				foreach (UCacheBase c in _Caches)
					if (c.Tables.Any(tables.Contains))
						c.Invalidate(ContexteMetier);
		}
		/// <summary>
		/// Vide tous les caches ; sans bAllTypes, seuls ceux qui dépendent de tables.
		/// </summary>
		public void InvalidateAll(ContexteMetier ContexteMetier, bool bAllTypes = true)
		{
			lock (_Mutex)
				foreach (UCacheBase c in _Caches)
					if (bAllTypes || c.Tables.Length > 0)
						c.Invalidate(ContexteMetier);
		}
	}
}

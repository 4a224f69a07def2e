using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace RepGestionBase
{
	/// <summary>
	/// Cache chargé d'un bloc (toutes ses valeurs par une seule lecture), à la création sur le
	/// contexte donné ou, à la demande, à la première lecture sur le dernier contexte reçu (Fetch,
	/// Invalidate). Vidé quand une de ses tables change, il se recharge à la lecture suivante.
	/// </summary>
	public class UBulkCache<K, V> : UCache<K, V>
	{
		readonly Action<ContexteMetier, ConcurrentDictionary<K, V>> _Loader;
		readonly object _Mutex = new object();
		ContexteMetier _Contexte;
		bool _Charge;

		public UBulkCache(ContexteMetier Contexte, bool ALaDemande, string Name, Action<ContexteMetier, ConcurrentDictionary<K, V>> Loader, params string[] Tables) : base(Name, Tables)
		{
			_Contexte = Contexte;
			_Loader = Loader;
			if (!ALaDemande)
				_Charger(Contexte);
		}

		void _Charger(ContexteMetier Contexte)
		{
			lock (_Mutex)
			{
				if (Contexte != null)
					_Contexte = Contexte;
				if (_Charge)
					return;
				if (_Contexte == null)
					throw new LoadResources.LException("Le cache «{0}» n'a pas de contexte pour se charger", Name);
				_Items.Clear();
				_Loader(_Contexte, _Items);
				_Charge = true;
			}
		}

		public override V Fetch(ContexteMetier ContexteMetier, K Key)
		{
			_Charger(ContexteMetier);
			_Items.TryGetValue(Key, out V v);
			return v;
		}
		public override void Invalidate()
		{
			lock (_Mutex)
			{
				_Items.Clear();
				_Charge = false;
			}
		}
		public override void Invalidate(ContexteMetier ContexteMetier)
		{
			lock (_Mutex)
			{
				if (ContexteMetier != null)
					_Contexte = ContexteMetier;
				Invalidate();
			}
		}
		public override IEnumerator<V> GetEnumerator()
		{
			_Charger(null);
			return base.GetEnumerator();
		}
	}
}

/*
 * Keeps items in insertion or sorted order in a ListeClone while a Hashtable maps each item's key
 * (GetKey, ToString() by default) to its position in that list. Lookups by key read the index from
 * the table and then the item from the list, so the two must agree: Remove and each Sort move
 * items and therefore rebuild the whole table from the list afterwards. Enumeration, CopyTo and
 * ToArray follow list order; comparing and cloning are handed to AutoObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TemplateObjet
{
    /// <summary>
    /// Dans le cas d'un clonage - on effectue un clonage plus profond
    /// </summary>

    public class OrderedHashedList<T> : System.Collections.ICollection, IAutoObject
        where T : IAutoObject
    {
        /// <summary>
        /// Holds the items and is the only source of their order.
        /// </summary>
        protected ListeClone<T> _IOrdered = new ListeClone<T>();
        /// <summary>
        /// Maps each key to the int index of its item in _IOrdered.
        /// </summary>
        protected System.Collections.Hashtable _ITable = new Hashtable();

        public T this[object Key]
        {
            get
            {
                // A key missing from the table yields null, and unboxing that to int throws.
                return _IOrdered[(int)_ITable[Key]];
            }
        }

        protected virtual object GetKey(T item)
        {
            return item.ToString();
        }

        #region ICollection </TKey>
        /// <summary>
        /// Appends first, so Count - 1 is the new item's index; a key already present makes
        /// Hashtable.Add throw.
        /// </summary>
        public virtual void Add(T item)
        {
            _IOrdered.Add(item);
            _ITable.Add(GetKey(item), _IOrdered.Count - 1);
        }

        public virtual void Clear()
        {
            _IOrdered.Clear();
            _ITable.Clear();
        }

        public bool Contains(T item)
        {
            return _ITable.ContainsKey(GetKey(item));
        }
        public bool ContainsKey(object Key)
        {
            return _ITable.ContainsKey(Key);
        }

        public void CopyTo(System.Array array, int arrayIndex)
        {
            // Any array type that can hold the items is accepted, not only T[].
            _IOrdered.ToArray().CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _IOrdered.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removing at an index shifts every later item down by one, so the table is rebuilt from
        /// scratch: with A, B, C at 0, 1, 2, removing B leaves C at 1.
        /// </summary>
        public virtual bool Remove(T item)
        {
            object Key = GetKey(item);
            if (_ITable.ContainsKey(Key))
            {
                _IOrdered.RemoveAt((int)_ITable[Key]);

                _ITable.Clear();
                for (int i = 0; i < _IOrdered.Count; i++)
                {
                    _ITable.Add(GetKey(_IOrdered[i]), i);
                }

                return true;
            }
            return false;
        }

        public T[] ToArray()
        {
            return _IOrdered.ToArray();
        }

        public T GetAtIndex(int Index)
        {
            return _IOrdered[Index];
        }

        public int IndexOf(T item)
        {
            // Answers from the table instead of scanning the list; as with the indexer, the item's
            // key must be present.
            return (int)_ITable[GetKey(item)];
        }

        public void Sort()
        {
            // With no comparer, List.Sort uses T's IComparable, which IAutoObject includes;
            // sorting moves items, so ReHash has to follow.
            _IOrdered.Sort();
            ReHash();
        }

        public void Sort(Comparer<T> Comparer)
        {
            _IOrdered.Sort(Comparer);
            ReHash();
        }

        public void Sort(Comparison<T> Comparison)
        {
            _IOrdered.Sort(Comparison);
            ReHash();
        }

        /// <summary>
        /// Rebuilds key-to-index entries from the current list order; each Sort calls it after
        /// reordering.
        /// </summary>
        private void ReHash()
        {
            _ITable.Clear();
            for (int i = 0; i < _IOrdered.Count; i++)
            {
                _ITable.Add(GetKey(_IOrdered[i]), i);
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return _IOrdered.GetEnumerator();
        }
        #endregion

        #region ICollection </TKey>
        /// <summary>
        /// Reports the table's synchronization settings, not the list's.
        /// </summary>
        public bool IsSynchronized
        {
            get { return _ITable.IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return _ITable.SyncRoot; }
        }
        #endregion

        #region IComparable </TKey>
        public int CompareTo(Object obj)
        {
            return AutoObject.StaticCompareTo(this, obj);
        }

        public int CompareTo(Hashtable Analyse, object obj)
        {
            return AutoObject.StaticCompareTo(Analyse, this, obj);
        }
        #endregion

        #region ICloneable </TKey>
        public object Clone()
        {
            return AutoObject.StaticClone(this);
        }

        public object Clone(Hashtable Analyse)
        {
            return AutoObject.StaticClone(Analyse, this);
        }
        #endregion
    } //~ class
} //~ ns

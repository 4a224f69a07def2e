/*
 * Keeps items of type T in a Hashtable subclass keyed by GetKey, which by default is the item's
 * ToString() text, and exposes them as a non-generic ICollection with the cloning and comparing of
 * IAutoObject. The indexer, Contains and Remove all work through the key, so two different items
 * with equal keys count as the same entry. Enumeration and CopyTo walk the table's values, in the
 * Hashtable's own order and not in the order of Add. Cloning of the list and of its inner table is
 * handed to AutoObject.StaticClone.
 */
using System;
using System.Collections;

namespace TemplateObjet
{
    public class HashedList<T> : System.Collections.ICollection, IAutoObject
    {
        /// <summary>
        /// Used by every member below; declared as HashTableClone so that cloning the table goes
        /// through AutoObject.StaticClone instead of Hashtable's own shallow Clone.
        /// </summary>
        protected HashTableClone _ITable = new HashTableClone();

        /// <summary>
        /// Looks up by key, not by position; the stored object is cast back to T.
        /// </summary>
        public T this[object Key]
        {
            get { return (T)this._ITable[Key]; }
        }

        /// <summary>
        /// Subclasses override this to choose the key; an item must give the same key at Add,
        /// Contains and Remove, or it can't be found again.
        /// </summary>
        protected virtual object GetKey(T item)
        {
            return item.ToString();
        }

        #region ICollection </TKey>
        /// <summary>
        /// Hashtable.Add throws ArgumentException when the key is already present, so a second item
        /// with the same key is refused instead of replacing the first.
        /// </summary>
        public void Add(T item)
        {
            _ITable.Add(GetKey(item), item);
        }

        public void Clear()
        {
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
            _ITable.Values.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _ITable.Count; }
        }

        public bool IsReadOnly
        {
            get { return _ITable.IsReadOnly; }
        }

        /// <summary>
        /// Returns false instead of throwing when no item has the key; the entry removed is
        /// whichever item holds that key, which may be a different object that only shares the key.
        /// </summary>
        public bool Remove(T item)
        {
            object Key = GetKey(item);

            if (_ITable.ContainsKey(Key))
            {
                _ITable.Remove(Key);
                return true;
            }
            return false;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return _ITable.Values.GetEnumerator();
        }
        #endregion

        #region ICollection </TKey>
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
        /// <summary>
        /// Orders first by Count, so a list of 3 items sorts after one of 2; with equal counts each
        /// item is compared with the item under the same key in b, the first non-zero result wins,
        /// and 0 comes back when all match. An argument of any other type is ordered by comparing
        /// the two type names as strings.
        /// </summary>
        public int CompareTo(Object obj)
        {
            if (obj is HashedList<T>)
            {
                HashedList<T> b = obj as HashedList<T>;

                if (this.Count > b.Count)
                {
                    return 1;
                }
                else
                {
                    if (this.Count < b.Count)
                    {
                        return -1;
                    }
                    else
                    {
                        int i = 0;
                        foreach (Object o in this)
                        {
                            // Each item is compared with the item stored under the same key in b
                            // (null when b has no such key).
                            int ires = AutoObject.StaticCompareTo(o, b._ITable[GetKey((T)o)]);
                            if (ires != 0)
                            {
                                return ires;
                            }

                            i++;
                        }
                    }
                }
            }
            else
            {
                return this.GetType().ToString().CompareTo(obj.GetType().ToString());
            }

            return 0;
        }

        /// <summary>
        /// Same ordering as CompareTo(Object), but this list is first recorded in Analyse; if it is
        /// already there, 0 is returned at once, which ends the recursion when lists reach each
        /// other through their items. Analyse is passed down to AutoObject.StaticCompareTo for the
        /// nested items.
        /// </summary>
        public int CompareTo(Hashtable Analyse, object obj)
        {
            if (obj is HashedList<T>)
            {
                if (!Analyse.ContainsKey(this))
                {
                    Analyse.Add(this, 0);

                    HashedList<T> b = obj as HashedList<T>;

                    if (this.Count > b.Count)
                    {
                        return 1;
                    }
                    else
                    {
                        if (this.Count < b.Count)
                        {
                            return -1;
                        }
                        else
                        {
                            int i = 0;
                            foreach (T o in this)
                            {
                                int ires = AutoObject.StaticCompareTo(Analyse, o, b._ITable[GetKey(o)]);
                                if (ires != 0)
                                {
                                    return ires;
                                }

                                i++;
                            }
                        }
                    }
                }
            }
            else
            {
                return this.GetType().ToString().CompareTo(obj.GetType().ToString());
            }

            return 0;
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

    /// <summary>
    /// Dans le cas d'un clonage - on effectue un clonage plus profond
    /// </summary>
    public class HashTableClone : System.Collections.Hashtable
    {
        /// <summary>
        /// Replaces Hashtable's own Clone for this table with AutoObject.StaticClone.
        /// </summary>
        public override object Clone()
        {
            return AutoObject.StaticClone(this);
        }
    }
} //~ ns

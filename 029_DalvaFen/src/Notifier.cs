/*
 * Keeps TChamp items in an ordered CollectionBase list, mirrored by a dictionary keyed on each
 * item's Reference, so that a Reference occurs at most once and lookups by name need no scan of
 * the list. Add either appends an item or replaces, in place, the item that already holds that
 * Reference, and Insert is refused. The CollectionBase hooks keep the dictionary in step when
 * items are removed or cleared. Lookups trim and lowercase the requested name, but the dictionary
 * stores Reference as given, so only references that are already trimmed and lowercase are found
 * by name. TChampByRefSorter supplies ordering by Reference for the Sort overloads, and comparison
 * and cloning are passed on to TemplateObjet.AutoObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Collections;
using TemplateObjet;

namespace DalvaFen
{
    /// <summary>
    /// Orders TChamp by Reference in ascending order but InfoTable in descending order, because
    /// that overload names its parameters y, x and compares the second argument against the first.
    /// </summary>
    public class TChampByRefSorter : IComparer<TChamp>, IComparer,IComparer<InfoTable>
    {
        public TChampByRefSorter()
        { }

        #region IComparer Members

        /// <summary>
        /// This is the non-generic entry point that ArrayList sorting calls; both arguments are
        /// cast to TChamp, so an argument of any other type throws InvalidCastException.
        /// </summary>
        public int Compare(object x, object y)
        {
            return ((TChamp)x).Reference.CompareTo(((TChamp)y).Reference);
        }

        #endregion

        #region IComparer<TChamp> Membres

        public int Compare(TChamp x, TChamp y)
        {
            return x.Reference.CompareTo(y.Reference);
        }

        #endregion

        #region IComparer<InfoTable> Membres

        public int Compare(InfoTable y, InfoTable x)
        {
            return x.Reference.CompareTo(y.Reference);
        }

        #endregion
    }

    public class TChamps<Champ> : System.Collections.CollectionBase, IAutoObject, ICloneable, IComparable
        where Champ : TChamp
    {
        #region CollectionBase
        public virtual Champ this[int index]
        {
            get { return (Champ)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Hides CollectionBase.GetEnumerator, so foreach over a TChamps variable yields Champ
        /// directly; through an IEnumerable reference, the base enumerator is used instead.
        /// </summary>
        public new System.Collections.Generic.IEnumerator<Champ> GetEnumerator()
        {
            foreach (Champ item in List)
                yield return item;
        }

        /// <summary>
        /// A Reference that is already present replaces the stored item at the old item's position
        /// through the indexer, and the method then returns 0 rather than that position; a new
        /// Reference is appended and its list index is returned. Example: adding A and then B
        /// returns 0 and 1; adding another item with B's Reference overwrites slot 1 and returns 0.
        /// </summary>
        public virtual int Add(Champ value)
        {
            int result = 0;
            if (_ListeH.ContainsKey(value.Reference))
            {
                int posref = this.IndexOf(_ListeH[value.Reference]);
                this[posref] = value;
                _ListeH[value.Reference] = value;
            }
            else
            {
                result = List.Add(value);
                _ListeH.Add(value.Reference, value);
            }
            return result;
        }
        public virtual void Add(Champ[] value)
        {
            foreach (Champ val in value)
                this.Add(val);
        }
        public virtual void Add(TChamps<Champ> value)
        {
            foreach (Champ val in value)
                this.Add(val);
        }

        public virtual int IndexOf(Champ value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Always throws ArgumentException; items enter only through Add, which keeps the Reference
        /// dictionary in step.
        /// </summary>
        public virtual void Insert(int index, Champ value)
        {
            throw new ArgumentException("Ne pas utiliser cette fonction", "value");
        }

        /// <summary>
        /// Clear() empties the list through CollectionBase, and this hook drops the dictionary
        /// entries to match.
        /// </summary>
        protected override void OnClearComplete()
        {
            _ListeH.Clear();
            base.OnClearComplete();
        }

        /// <summary>
        /// Drops the key first and then the list entry; List.Remove calls OnRemove, where the
        /// second removal of the same key finds nothing and has no effect.
        /// </summary>
        public void Remove(Champ value)
        {
            _ListeH.Remove(value.Reference);
            List.Remove(value);
        }

        public bool Contains(Champ value)
        {
            return List.Contains(value);
        }

        protected override void OnInsert(int index, Object value)
        {
            if (!(value is Champ))
                throw new ArgumentException(string.Format("Le type {0} n'est pas pris en compte dans le type {1}", value.GetType().ToString(), this.GetType().ToString()));
        }

        /// <summary>
        /// Runs for Remove and RemoveAt alike, so removing by index also drops the item's Reference
        /// from the dictionary.
        /// </summary>
        protected override void OnRemove(int index, Object value)
        {
            if (!(value is Champ))
                throw new ArgumentException(string.Format("Le type {0} n'est pas pris en compte dans le type {1}", value.GetType().ToString(), this.GetType().ToString()));
            _ListeH.Remove(((Champ)value).Reference);
        }

        protected override void OnSet(int index, Object oldValue, Object newValue)
        {
            if (!(newValue is Champ))
                throw new ArgumentException(string.Format("Le type {0} n'est pas pris en compte dans le type {1}", newValue.GetType().ToString(), this.GetType().ToString()));
        }

        protected override void OnValidate(Object value)
        {
            if (!(value is Champ))
                throw new ArgumentException(string.Format("Le type {0} n'est pas pris en compte dans le type {1}", value.GetType().ToString(), this.GetType().ToString()));
        }
        #endregion

        /// <summary>
        /// Excluded from binary and XML serialization. It maps each Reference to its item and
        /// stores no positions, so sorting the list leaves it valid.
        /// </summary>
        [NonSerialized]
        [System.Xml.Serialization.XmlIgnore()]
        protected Dictionary<string, Champ> _ListeH = new Dictionary<string, Champ>();

        /// <summary>
        /// Returns default (null) for an empty collection, a null name or an unknown key; the name
        /// is trimmed and lowercased before the lookup, so " Prix " looks up "prix".
        /// </summary>
        public Champ ReturnObjectIfExists(string Name)
        {
            if (_ListeH.Count == 0)
                return default(Champ); ;
            if (Name == null)
                return default(Champ); ;
            Name = Name.Trim().ToLower();
            if (_ListeH.ContainsKey(Name))
                return _ListeH[Name];
            return default(Champ);
        }

        /// <summary>
        /// Performs the same lookup as ReturnObjectIfExists, except that an empty collection throws
        /// with a translated message instead of returning default.
        /// </summary>
        public Champ ReturnObject(string Name)
        {
            if (_ListeH.Count == 0)
                throw new Exception(LoadResources.LoadPack.Translate("ReturnObject : aucun objet dans la liste de correspondance"));
            if (Name == null)
                return default(Champ); ;
            Name = Name.Trim().ToLower();
            if (_ListeH.ContainsKey(Name))
                return _ListeH[Name];
            return default(Champ);
        }

        public Champ this[string Name]
        {
            get
            {
                if (_ListeH.Count == 0)
                    throw new Exception(LoadResources.LoadPack.Translate("ReturnObject : aucun objet dans la liste de correspondance"));
                if (Name == null)
                    return default(Champ); ;
                Name = Name.Trim().ToLower();
                if (_ListeH.ContainsKey(Name))
                    return _ListeH[Name];
                return default(Champ);
            }
        }

        /// <summary>
        /// Returns the list position of the item with that key, or -1 when the collection is empty
        /// or the key is absent; Cle must not be null once there are entries, since it is trimmed
        /// before the lookup.
        /// </summary>
        public int ReturnPos(string Cle)
        {
            if (_ListeH.Count == 0)
                return -1;
            else
            {
                Cle = Cle.Trim().ToLower();
                if (_ListeH.ContainsKey(Cle))
                    return IndexOf(_ListeH[Cle]);
                else
                    return -1;
            }
        }

        #region ICloneable Membres

        public object Clone()
        {
            return TemplateObjet.AutoObject.StaticClone(this);
        }

        public object Clone(Hashtable Analyse)
        {
            return TemplateObjet.AutoObject.StaticClone(Analyse, this);
        }

        #endregion

        #region IComparable Membres

        /// <summary>
        /// Collections are ordered first by item count and then item by item through
        /// AutoObject.StaticCompareTo, stopping at the first difference; an object of another type
        /// is ordered by comparing the full type names. Example: a collection of 2 items sorts
        /// before one of 3, whatever they hold.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is TChamps<Champ>)
            {
                TChamps<Champ> autre = (TChamps<Champ>)obj;
                if (Count > autre.Count)
                    return 1;
                if (Count < autre.Count)
                    return -1;
                else
                {
                    int i = 0;
                    foreach (Champ val in this)
                    {
                        int result = TemplateObjet.AutoObject.StaticCompareTo(val, autre[i]);
                        if (result != 0)
                            return result;
                        i++;
                    }
                }
            }
            else
                return (this.GetType().ToString()).CompareTo(obj.GetType().ToString());

            return 0;
        }

        /// <summary>
        /// Analyse records each collection already visited; a collection seen earlier in the same
        /// comparison returns 0, so recursion through objects that refer back to it comes to an
        /// end.
        /// </summary>
        public int CompareTo(Hashtable Analyse, object obj)
        {
            if (obj is TChamps<Champ>)
            {
                if (!Analyse.ContainsKey(this))
                {
                    Analyse.Add(this, 0);

                    TChamps<Champ> autre = (TChamps<Champ>)obj;
                    if (Count > autre.Count)
                        return 1;
                    if (Count < autre.Count)
                        return -1;
                    else
                    {
                        int i = 0;
                        foreach (Champ val in this)
                        {
                            int result = TemplateObjet.AutoObject.StaticCompareTo(Analyse, val, autre[i]);
                            if (result != 0)
                                return result;
                            i++;
                        }
                    }
                }
            }
            else
                return (this.GetType().ToString()).CompareTo(obj.GetType().ToString());

            return 0;
        }

        #endregion

        #region Méthodes de tri

        /// <summary>
        /// Copies the items into a new array in list order; changing the array does not change the
        /// collection.
        /// </summary>
        public Champ[] ToArray()
        {
            Champ[] typeArr = new Champ[this.Count];
            int i = 0;
            foreach (Champ val in this)
            {
                typeArr[i] = val;
                i++;
            }
            return typeArr;
        }

        /// <summary>
        /// Sorts InnerList directly, bypassing the On* hooks, and uses the items' own comparison;
        /// Sort(new TChampByRefSorter()) orders them by Reference instead.
        /// </summary>
        public virtual void Sort()
        {
            InnerList.Sort();
        }

        public virtual void Sort(IComparer Comparer)
        {
            InnerList.Sort(Comparer);
        }

        public virtual void Sort(int Index, int Count, IComparer Comparer)
        {
            InnerList.Sort(Index, Count, Comparer);
        }

        #endregion
    }
}

/*
 * Typed wrapper over the non-generic System.Collections.CollectionBase. The indexer and the Add,
 * IndexOf, Insert, Remove and Contains members cast to and from T and forward to the inner List.
 * OnValidate rejects any value that is not a T, including null, before an add, insert, set or
 * remove. ToList copies the items into a new List<T> in index order.
 */
using System;
using System.Collections.Generic;

namespace TemplateObjet
{
    public class CollectionBase<T> : System.Collections.CollectionBase
    {
        public T this[int index]
        {
            get { return (T)List[index]; }
            set { List[index] = value; }
        }

        public int Add(T value)
        {
            return (List.Add(value));
        }

        public int IndexOf(T value)
        {
            return (List.IndexOf(value));
        }

        public void Insert(int index, T value)
        {
            List.Insert(index, value);
        }

        public void Remove(T value)
        {
            List.Remove(value);
        }

        public bool Contains(T value)
        {
            return (List.Contains(value));
        }

        protected override void OnInsert(int index, Object value)
        {
        }

        protected override void OnRemove(int index, Object value)
        {
        }

        protected override void OnSet(int index, Object oldValue, Object newValue)
        {
        }

        /// <summary>
        /// Overrides the base check, so a null value fails the `is T` test and raises
        /// ArgumentException rather than ArgumentNullException.
        /// </summary>
        protected override void OnValidate(Object value)
        {
            if (!(value is T))
                throw new ArgumentException("value must be of type T.", "value");
        }

        /// <summary>
        /// Builds a separate list. Adding to or removing from the result leaves this collection
        /// unchanged.
        /// </summary>
        public virtual List<T> ToList()
        {
            List<T> lst = new List<T>();
            foreach (T c in this)
            {
                lst.Add(c);
            }
            return lst;
        }
    }
}

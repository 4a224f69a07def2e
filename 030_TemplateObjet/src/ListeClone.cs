/*
 * Gives a generic List of IAutoObject items the IAutoObject contract by passing each clone and
 * compare call, with or without the Analyse table, to the static helpers of AutoObject; it also
 * defines two attribute classes that have no members of their own.
 */
using System;
using System.Collections;

using System.Reflection.Emit;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

namespace TemplateObjet
{
    /// <summary>
    /// Dans le cas d'un clonage - on effectue un clonage plus profond
    /// </summary>
    [Serializable]
    public class ListeClone<T> : List<T>, IAutoObject
        where T : IAutoObject
    {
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

        /// <summary>
        /// Virtual, so a subclass can replace how the whole list is cloned.
        /// </summary>
        public virtual object Clone()
        {
            return AutoObject.StaticClone(this);
        }

        public object Clone(Hashtable Analyse)
        {
            return AutoObject.StaticClone(Analyse, this);
        }
    }

    public class NonClone : System.Attribute
    {
        public NonClone()
        { }
    }

    public class InterneClone : System.Attribute
    {
        public InterneClone()
        { }
    }

}

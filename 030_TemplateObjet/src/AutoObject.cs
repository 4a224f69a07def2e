/*
 * Deep copy and deep comparison work by reflection over every instance field of the type and its
 * base types. Both walks carry a Hashtable keyed by object identity (ReferenceComparer). Cloning
 * maps each source object to its copy, and comparing maps each left object to the right object it
 * is being compared with. Registering an object before descending into its fields is what lets
 * shared references and cycles end. The overloads without Analyse start with a fresh table; those
 * taking one let a caller share a table across several calls.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;

namespace TemplateObjet
{
    /// <summary>
    /// Clone et comparaison en profondeur par réflexion. Le Hashtable Analyse garde les objets déjà
    /// vus, ce qui conserve les références partagées et les cycles. Les champs [NonClone] gardent
    /// la même référence et ne sont pas comparés.
    /// </summary>
    [Serializable]
    public class AutoObject : IAutoObject
    {
        public virtual object Clone()
        {
            return StaticClone(this);
        }

        public object Clone(Hashtable Analyse)
        {
            return StaticClone(Analyse, this);
        }

        public int CompareTo(object obj)
        {
            return StaticCompareTo(this, obj);
        }

        public int CompareTo(Hashtable Analyse, object obj)
        {
            return StaticCompareTo(Analyse, this, obj);
        }

        public static Font CloneFont(Font font)
        {
            return font == null ? null : (Font)font.Clone();
        }

        public static object StaticClone(object o)
        {
            return StaticClone(new Hashtable(new ReferenceComparer()), o);
        }

        public static object StaticClone(Hashtable Analyse, object o)
        {
            if (o == null)
                return null;
            Type type = o.GetType();
            // Types that _SansClone lists are returned as is, before the table is consulted, so
            // they are never recorded in it.
            if (_SansClone(type))
                return o;
            // Fonts and images get a fresh copy on every visit and are not recorded, so one font
            // referenced twice yields two copies.
            if (o is Font)
                return CloneFont((Font)o);
            if (o is Image)
                return ((Image)o).Clone();
            // An object met before returns its existing copy, which keeps shared references shared
            // and ends cycles.
            if (Analyse.ContainsKey(o))
                return Analyse[o];
            if (o is Array)
            {
                Array source = (Array)o;
                // Array.Clone gives a shallow copy of the same shape and bounds. The copy is
                // registered before its elements are visited, so an element pointing back to the
                // array gets the copy.
                Array copie = (Array)source.Clone();
                Analyse[o] = copie;
                // Primitive elements are already copied by Array.Clone; other elements are passed
                // through StaticClone one by one.
                if (!type.GetElementType().IsPrimitive)
                    _CloneArray(Analyse, source, copie, 0, new int[source.Rank]);
                return copie;
            }
            // No constructor runs: the copy starts with zeroed fields and receives them all from
            // the source.
            object res = FormatterServices.GetUninitializedObject(type);
            // It is registered before the fields are copied, so a cycle leading back to o returns
            // res.
            Analyse[o] = res;
            // Using DeclaredOnly at each level while walking up the base types reaches private
            // fields of base classes, which one GetFields call on the type would not return.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A struct field comes back boxed and is cloned field by field like any
                    // object, unless _SansClone lists its type.
                    object v = f.GetValue(o);
                    if (f.IsDefined(typeof(NonClone), true))
                        f.SetValue(res, v);
                    else
                        f.SetValue(res, StaticClone(Analyse, v));
                }
            }
            return res;
        }

        static void _CloneArray(Hashtable Analyse, Array source, Array copie, int dim, int[] index)
        {
            // One dimension is walked per recursion level, sharing one index array and honouring
            // non-zero lower bounds. For a [2,3] array it visits [0,0]..[0,2], then [1,0]..[1,2].
            for (int i = source.GetLowerBound(dim); i <= source.GetUpperBound(dim); i++)
            {
                index[dim] = i;
                if (dim < source.Rank - 1)
                    _CloneArray(Analyse, source, copie, dim + 1, index);
                else
                    copie.SetValue(StaticClone(Analyse, source.GetValue(index)), index);
            }
        }

        /// <summary>
        /// Types partagés tels quels : textes, valeurs simples, types, délégués, pointeurs et objets
        /// liés à une ressource système.
        /// </summary>
        static bool _SansClone(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(IntPtr) || type.IsPointer
                || typeof(Type).IsAssignableFrom(type) || typeof(MemberInfo).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)
                || typeof(MarshalByRefObject).IsAssignableFrom(type) || typeof(Pointer).IsAssignableFrom(type);
        }

        public static int StaticCompareTo(object o1, object o2)
        {
            return StaticCompareTo(new Hashtable(new ReferenceComparer()), o1, o2);
        }

        /// <summary>
        /// 0 quand les deux objets ont le même contenu, sinon -1 ou 1.
        /// </summary>
        public static int StaticCompareTo(Hashtable Analyse, object o1, object o2)
        {
            // The same reference, including both null, counts as equal.
            if (ReferenceEquals(o1, o2))
                return 0;
            // Null sorts before any object.
            if (o1 == null)
                return -1;
            if (o2 == null)
                return 1;
            Type type = o1.GetType();
            // Different runtime types are ordered by their full names, ordinal, so the result is
            // stable but says nothing about content.
            if (type != o2.GetType())
                return string.CompareOrdinal(type.FullName, o2.GetType().FullName) < 0 ? -1 : 1;
            // Value types and strings that are IComparable use their own ordering, reduced to -1,
            // 0 or 1; an IAutoObject goes on to the field walk instead.
            if (!(o1 is IAutoObject) && o1 is IComparable && (type.IsValueType || o1 is string))
                return Math.Sign(((IComparable)o1).CompareTo(o2));
            if (o1 is Font)
                return Math.Sign(string.CompareOrdinal(o1.ToString(), o2.ToString()));
            // The remaining _SansClone types only tell equal or not: they give 1 whenever they
            // differ, in either argument order.
            if (_SansClone(type))
                return o1.Equals(o2) ? 0 : 1;
            // This pair is already being compared higher up, so it counts as equal here; this is
            // what ends cycles.
            if (Analyse.ContainsKey(o1) && ReferenceEquals(Analyse[o1], o2))
                return 0;
            Analyse[o1] = o2;
            if (o1 is IDictionary)
            {
                IDictionary d1 = (IDictionary)o1, d2 = (IDictionary)o2;
                // Dictionaries compare first by count, then by each key of o1. A key missing from
                // o2 gives 1; otherwise the first differing value decides, and key order does not
                // matter.
                if (d1.Count != d2.Count)
                    return d1.Count < d2.Count ? -1 : 1;
                foreach (DictionaryEntry e in d1)
                {
                    if (!d2.Contains(e.Key))
                        return 1;
                    int r = StaticCompareTo(Analyse, e.Value, d2[e.Key]);
                    if (r != 0)
                        return r;
                }
                return 0;
            }
            if (o1 is IEnumerable)
            {
                // Other collections are walked in step and the first differing element decides. If
                // one runs out first it is the smaller, so [1,2] against [1,2,3] gives -1.
                IEnumerator e1 = ((IEnumerable)o1).GetEnumerator(), e2 = ((IEnumerable)o2).GetEnumerator();
                while (true)
                {
                    bool n1 = e1.MoveNext(), n2 = e2.MoveNext();
                    if (!n1 || !n2)
                        return n1 == n2 ? 0 : (n1 ? 1 : -1);
                    int r = StaticCompareTo(Analyse, e1.Current, e2.Current);
                    if (r != 0)
                        return r;
                }
            }
            // Plain objects compare field by field over the same type hierarchy as cloning,
            // skipping [NonClone] fields; the first difference decides.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonClone), true))
                        continue;
                    int r = StaticCompareTo(Analyse, f.GetValue(o1), f.GetValue(o2));
                    if (r != 0)
                        return r;
                }
            }
            return 0;
        }

        /// <summary>
        /// RuntimeHelpers.GetHashCode and ReferenceEquals ignore overridden GetHashCode and Equals,
        /// so two equal but distinct objects stay separate keys.
        /// </summary>
        class ReferenceComparer : IEqualityComparer
        {
            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}

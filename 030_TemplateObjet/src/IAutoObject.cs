using System;
using System.Collections;

namespace TemplateObjet
{
    /// <summary>
    /// Clone and compare that also cover nested objects; the Hashtable passed in is shared across
    /// the whole recursion.
    /// </summary>
    public interface IAutoObject : ICloneable,IComparable
    {
        // clone all includes object
        object Clone(Hashtable Analyse);

        // comparaison avec tous les objets imbriqués
        int CompareTo(Hashtable Analyse, object obj);
    }
}

/*
 * Answers label lookups from a fixed table keyed by data value. The table is serialized as an "id"
 * element plus a "libs" array of "item" elements and rebuilt through the Datas setter when read
 * back.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using TemplateObjet;
using static VReport.Configuration.ElementParameter;

namespace ManagedReports.DataConnectors
{
    public class StaticLibWrapper : SerializableXml<StaticLibWrapper>, ILibWrapper
    {
        [System.Xml.Serialization.XmlElement("id")]
        public string Id = "";

        public StaticLibWrapper() { }

        public StaticLibWrapper(string id)
        {
            Id = id;
        }

        [System.Xml.Serialization.XmlArray("libs")]
        [System.Xml.Serialization.XmlArrayItem("item")]
        public LibWrapper.ElementLibWithKey[] Datas
        {
            // Returns a snapshot array of the stored entries, in the dictionary's enumeration
            // order.
            get
            {
                return _IData.Values.ToArray();
            }
            set
            {
                // Builds a new dictionary and swaps it in whole. When two items share a key, the
                // later one replaces the earlier.
                var datas = new ConcurrentDictionary<Object, LibWrapper.ElementLibWithKey>();
                foreach (var elt in value)
                {
                    datas.AddOrUpdate(
                        elt.Key,
                        elt, /* if key not exist, add the whole object */
                        // otherwise update
                        delegate (Object key, LibWrapper.ElementLibWithKey oldValue)
                        {
                            return elt;
                        });
                }
                _IData = datas;
            }
        }

        internal ConcurrentDictionary<Object, LibWrapper.ElementLibWithKey> _IData = new ConcurrentDictionary<Object, LibWrapper.ElementLibWithKey>();

        public ElementLib FetchLibelle(object data, RepGestionBase.ContexteMetier context = null)
        {
            // ConcurrentDictionary throws on a null key, so null is answered first. Unknown keys
            // also give null. Keys match through Equals, so a boxed int 5 does not find a long 5.
            if (data == null)
                return null;

            if (!_IData.TryGetValue(data, out var d))
                return null;

            return d.Libelle;
        }
    }
}

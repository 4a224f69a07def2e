using System;
using Newtonsoft.Json;

namespace TemplateObjet
{
    /// <summary>
    /// Base for types that save and load themselves as JSON (Newtonsoft.Json, public members by
    /// name). The static forms also serve any T, such as lists.
    /// </summary>
    [Serializable]
    public class SerializableJSON<T> : ISerializableJSON
    {
        public string ToJSON()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static string ToJSON(T obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T LoadFromJSON(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}

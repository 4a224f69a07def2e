/*
 * Deep-copies objects through an XmlSerializer round trip, so only public read/write members
 * survive the copy.
 */
using System.IO;
using System.Xml.Serialization;

namespace IOLicence
{
    public  class RemotingFixHelper
    {
        /// <summary>
        /// Null input returns default(T) without serialising; the stream is rewound before it is
        /// read back.
        /// </summary>
        public static T Clone<T>(T source)
        {
           if(source!= null)
           {
                XmlSerializer xs = new XmlSerializer(typeof(T));
                MemoryStream memoryStream = new MemoryStream();
                xs.Serialize(memoryStream, source);
                memoryStream.Seek(0, SeekOrigin.Begin);
                return (T)xs.Deserialize(memoryStream);
            }
            return default(T);
        }
    }
}

/*
 * Loads a catalogue of block codes and names from an XML resource embedded in the calling
 * assembly, then indexes it by code for lookups. Only the list is deserialized; the dictionary is
 * rebuilt from it after each load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using TemplateObjet;
namespace fenroLix.NextGenEDI.Structure
{
    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public class AideBloqueSegment
    {
        public string Code = "", Nom = "";
    } // Class - - - - - - - - - - - - - - - - - - - - - - -

    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public class AideBloqueSegments : SerializableXml<AideBloqueSegments>
    {

        public static AideBloqueSegments LoadFromRecourceXML(string DonneeXML)
        {
            AideBloqueSegments _AideBloqueSegments = null;

            // The resource name is the NextGenEDI.CheminAideBloqueSegment prefix followed by the
            // given name. It is looked up in the assembly that called this method.
            string _CheminRessourceXML = NextGenEDI.CheminAideBloqueSegment + DonneeXML;
            StreamReader _Stream = new
                StreamReader(Assembly.GetCallingAssembly().GetManifestResourceStream(_CheminRessourceXML),
                            Encoding.Default);
            try
            {
                _AideBloqueSegments = SerializableXml<AideBloqueSegments>.LoadFromXML(_Stream);
            }
            finally
            {
                _Stream.Close();
            }


            // Contruction du dictionnaire
            _AideBloqueSegments.DicBloqueSegments.Clear();
            foreach (AideBloqueSegment _AideBloqueSegment in _AideBloqueSegments.BloqueSegments)
            {
                // Dictionary.Add throws on a repeated Code, so two entries with the same code make
                // the whole load fail.
                _AideBloqueSegments.DicBloqueSegments.Add(_AideBloqueSegment.Code, _AideBloqueSegment);
            }
            return _AideBloqueSegments;
        }

        public List<AideBloqueSegment> BloqueSegments = new List<AideBloqueSegment>();

        /// <summary>
        /// Excluded from XML, so it is never read from the file; LoadFromRecourceXML fills it from
        /// BloqueSegments.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        public Dictionary<string, AideBloqueSegment> DicBloqueSegments = new Dictionary<string, AideBloqueSegment>();
    } // Class - - - - - - - - - - - - - - - - - - - - - - -
} // Namespace - - - - - - - - - - - - - - - - - - - - - - -

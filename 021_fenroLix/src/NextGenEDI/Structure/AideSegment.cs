/*
 * Holds the help catalogues for segments, composite sub-segments and simple elements, each
 * deserialized from an XML resource embedded in the calling assembly. Every LoadFromRecourceXML
 * follows the same path: it builds the resource name from a NextGenEDI prefix, deserializes the
 * list through SerializableXml, closes the reader, then rebuilds an XmlIgnore dictionary keyed by
 * Code. Segment.Construction and SousSegment.Construction resolve codes against these dictionaries
 * through NextGenEDI, so the catalogues have to be loaded before any message structure is built.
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
    public class AideSegment
    {
        public string Code = "", Nom = "", Description = "";
        /// <summary>
        /// Ordered codes of the parts of this segment. Each code is later resolved to an element
        /// or, failing that, to a composite sub-segment.
        /// </summary>
        public List<string> SousSegment = new List<string>();
        public AideSegment()
        {
        }
    } // Class - - - - - - - - - - - - - - - - - - - - - - -

    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public class AideSegments : SerializableXml<AideSegments>
    {

        public static AideSegments LoadFromRecourceXML(string DonneeXML)
        {
            AideSegments _AideSegments = null;

            string _CheminRessourceXML = NextGenEDI.CheminAideSegment + DonneeXML;
            StreamReader _Stream = new
                StreamReader(Assembly.GetCallingAssembly().GetManifestResourceStream(_CheminRessourceXML),
                            Encoding.Default);
            try
            {
                _AideSegments = SerializableXml<AideSegments>.LoadFromXML(_Stream);
            }
            finally
            {
                // Closing in finally releases the resource stream even when deserialization
                // throws.
                _Stream.Close();
            }


            // Contruction du dictionnaire
            _AideSegments.DicSegments.Clear();
            foreach (AideSegment _AideSegment in _AideSegments.Segments)
            {
                // A repeated Code makes Dictionary.Add throw and aborts the load.
                _AideSegments.DicSegments.Add(_AideSegment.Code, _AideSegment);
            }
            return _AideSegments;
        }

        public List<AideSegment> Segments = new List<AideSegment>();

        [NonSerialized]
        [XmlIgnore]
        public Dictionary<string, AideSegment> DicSegments = new Dictionary<string, AideSegment>();
    } // Class - - - - - - - - - - - - - - - - - - - - - - -

    // - - - - - - - - - - - - - - - - - - - - - - - - - - -
    public class AideSousSegment
    {
        public string Code = "", Description = "";
        /// <summary>
        /// Ordered element codes of this composite; codes absent from the element catalogue are
        /// skipped when the composite is built.
        /// </summary>
        public readonly List<string> Elements = new List<string>();
    } // Class - - - - - - - - - - - - - - - - - - - - - - -

    // - - - - - - - - - - - - - - - - - - - - - - - - - - -
    public class AideSousSegments : SerializableXml<AideSousSegments>
    {
        public static AideSousSegments
            LoadFromRecourceXML(string DonneeXML)
        {
            AideSousSegments _AideSousSegments = null;

            string _CheminRessourceXML = NextGenEDI.CheminAideSousSegment + DonneeXML;
            StreamReader _Stream = new
                StreamReader(Assembly.GetCallingAssembly().GetManifestResourceStream(_CheminRessourceXML),
                            Encoding.Default);
            try
            {
                _AideSousSegments = SerializableXml<AideSousSegments>.LoadFromXML(_Stream);
            }
            finally
            {
                _Stream.Close();
            }

            // Rebuilt by code from SousSegments; a repeated code throws.
            _AideSousSegments.DicSousSegments.Clear();
            foreach (AideSousSegment _AideSousSegment in _AideSousSegments.SousSegments)
            {
                _AideSousSegments.DicSousSegments.Add(_AideSousSegment.Code, _AideSousSegment);
            }
            return _AideSousSegments;
        }

        public List<AideSousSegment> SousSegments = new List<AideSousSegment>();

        [NonSerialized]
        [XmlIgnore]
        public Dictionary<string, AideSousSegment> DicSousSegments = new Dictionary<string, AideSousSegment>();
    } // Class - - - - - - - - - - - - - - - - - - - - - - -

    // - - - - - - - - - - - - - - - - - - - - - - - - - - -
    public class AideElement
    {
        /// <summary>
        /// FormatEDIFACT is copied into Element.Format when an element is built from this entry.
        /// </summary>
        public string Code = "", Description = "", FormatEDIFACT = "";
    } // Class - - - - - - - - - - - - - - - - - - - - - - -
    
    // - - - - - - - - - - - - - - - - - - - - - - - - - - -
    public class AideElements : SerializableXml<AideElements>
    {
        public static AideElements LoadFromRecourceXML(string DonneeXML)
        {
            AideElements _AideElements = null;

            string _CheminRessourceXML = NextGenEDI.CheminAideElement + DonneeXML;
            StreamReader _Stream = new
                StreamReader(Assembly.GetCallingAssembly().GetManifestResourceStream(_CheminRessourceXML),
                            Encoding.Default);
            try
            {
                _AideElements = SerializableXml<AideElements>.LoadFromXML(_Stream);
            }
            finally
            {
                _Stream.Close();
            }
            _AideElements.DicElements.Clear();
            // Tracks the code being added, so the exception below can name the duplicate that made
            // Dictionary.Add fail, with the original exception kept inside.
            string _CodeTemp = "";
            try
            {
                foreach (AideElement _AideElement in _AideElements.Elements)
                {
                    _CodeTemp = _AideElement.Code;
                    _AideElements.DicElements.Add(_AideElement.Code, _AideElement);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Code aideelement en doublons " + _CodeTemp, ex);
            }
            return _AideElements;
        }

        /// <summary>
        /// XML carries only this list; lookups by code go through DicElements, which is rebuilt
        /// from it on each load.
        /// </summary>
        public List<AideElement> Elements = new List<AideElement>();

        [NonSerialized]
        [XmlIgnore]
        public Dictionary<string, AideElement> DicElements = new Dictionary<string, AideElement>();

    } // Class - - - - - - - - - - - - - - - - - - - - - - -
} // Namespace - - - - - - - - - - - - - - - - - - - - - - -

/*
 * Gives its subclasses XML save and load through XmlSerializer, with T as the type that the load
 * methods return. A static list of extra types, filled by AddInheritance, lets the serializer
 * handle subclasses; once it is set, serializers are built for the requested type with those
 * extras and cached, and otherwise a new serializer is built on each call. Save methods write to a
 * stream, a text writer, a file, a string, or an indented form re-read through XmlDocument; load
 * methods call IOperationAfterXmlLoad.OnXmlLoad on the result. The plain loads log failures and
 * return default(T), while the WithError loads let the exception reach the caller, and
 * XmlConvertor uses the string forms to turn T into text and back.
 */
using System;
using System.Text;
using System.IO;
using System.Xml.Serialization;

using System.Xml;

using System.Collections.Generic;

namespace TemplateObjet
{
    [Serializable]
    public class SerializableXml<T> : AutoObject, ISerializableXml
    {
        /// <summary>
        /// Static fields exist once per closed generic type, so every SerializableXml of the same T
        /// shares this; null means no extra types.
        /// </summary>
        private static System.Type[] _InheritedTypes = null;
        /// <summary>
        /// A new array is built on each call instead of changing the old one, so
        /// GetInheritedSerializer sees a different reference and drops its cached serializers; the
        /// first call stores the caller's array itself.
        /// </summary>
        public static void AddInheritance(params System.Type[] InheritedTypesToAdd)
        {
            if (_InheritedTypes != null)
            {
                List<System.Type> lst = new List<Type>();
                lst.AddRange(_InheritedTypes);
                lst.AddRange(InheritedTypesToAdd);

                _InheritedTypes = lst.ToArray();
            }
            else
            {
                _InheritedTypes = InheritedTypesToAdd;
            }
        }
        /// <summary>
        /// Serializers built with the extra types, keyed by the type they serialize; they are valid
        /// only for the array held in _SerializersTypes.
        /// </summary>
        private static readonly Dictionary<System.Type, XmlSerializer> _Serializers = new Dictionary<System.Type, XmlSerializer>();
        private static System.Type[] _SerializersTypes = null;
        private static XmlSerializer GetInheritedSerializer(System.Type t)
        {
            lock (_Serializers)
            {
                System.Type[] types = _InheritedTypes;
                // Reference comparison: once AddInheritance has replaced the array, every cached
                // serializer was built with the old types and is thrown away.
                if (_SerializersTypes != types)
                {
                    _Serializers.Clear();
                    _SerializersTypes = types;
                }
                XmlSerializer ser;
                // Building an XmlSerializer is costly, so one per type is made for each set of
                // extra types and reused.
                if (!_Serializers.TryGetValue(t, out ser))
                {
                    ser = new XmlSerializer(t, types);
                    _Serializers.Add(t, ser);
                }
                return ser;
            }
        }
        public SerializableXml() : base()
        {
        }


        public void SaveAsXML(Stream s)
        {
            System.Xml.XmlTextWriter w = new XmlTextWriter(s, Encoding.UTF8);
            try
            {
                w.Indentation = 0;

                XmlSerializer ser;
                // With extra types the serializer is built for T, and the runtime type of this
                // object must be T or among those types; without them it is built for the runtime
                // type directly.
                if (_InheritedTypes != null)
                {
                    ser = GetInheritedSerializer(typeof(T));
                }
                else
                {
                    ser = new XmlSerializer(this.GetType());
                }
                ser.Serialize(w, this);
            }
            finally
            {
                // Closing the XmlTextWriter also closes the stream it wraps, so s can't be written
                // to after this call.
                w.Close();
            }
        }

        public void SaveAsXML(TextWriter s)
        {
            System.Xml.XmlTextWriter w = new XmlTextWriter(s);
            try
            {
                w.Indentation = 0;

                XmlSerializer ser;
                if (_InheritedTypes != null)
                {
                    ser = GetInheritedSerializer(typeof(T));
                }
                else
                {
                    ser = new XmlSerializer(this.GetType());
                }
                ser.Serialize(w, this);
            }
            finally
            {
                // As above, closing the XmlTextWriter also closes the TextWriter passed in.
                w.Close();
            }
        }

        /// <summary>
        /// A call with only a file name binds to the one-parameter overload below, which uses
        /// UTF-8; this one is reached when an encoding argument is given, null meaning UTF-8.
        /// </summary>
        public void SaveToXmlFile(string Filename, Encoding encoding = null)
        {
            if (encoding == null) encoding = Encoding.UTF8;
            // false means an existing file is overwritten, not appended to.
            StreamWriter sw = new StreamWriter(Filename, false, encoding);
            try
            {
                SaveAsXML(sw);
            }
            finally
            {
                sw.Close();
            }
        }

        /// <summary>
        /// Sauvegarde dans un fichier XML lisible pour les humains
        /// </summary>
        public void SaveToHumanXmlFile(string Filename, Encoding encoding = null)
        {
            if (encoding == null) encoding = Encoding.UTF8;
            // The compact XML from ToXml is parsed and written out again so that XmlWriter can
            // indent it and apply the chosen encoding.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(ToXml());
            XmlWriterSettings Reglages = new XmlWriterSettings();
            Reglages.CloseOutput = false;
            Reglages.Encoding = encoding;
            Reglages.Indent = true;
            // Two spaces per level here, four in the stream overloads.
            Reglages.IndentChars = "  ";
            using (XmlWriter w = XmlWriter.Create(Filename, Reglages))
            {
                doc.Save(w);
            }
        }

        /// <summary>
        /// Sauvegarde dans un flux XML lisible pour les humains
        /// </summary>
        public void SaveToHumanXmlStream(Stream Stream, Encoding encoding = null)
        {
            if (encoding == null) encoding = Encoding.UTF8;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(ToXml());
            XmlWriterSettings Reglages = new XmlWriterSettings();
            // The caller's stream stays open after the using block disposes the writer.
            Reglages.CloseOutput = false;
            Reglages.Encoding = encoding;
            Reglages.Indent = true;
            Reglages.IndentChars = "    ";
            using (XmlWriter w = XmlWriter.Create(Stream, Reglages))
            {
                doc.Save(w);
            }
        }
        /// <summary>
        /// Sauvegarde dans un flux XML lisible pour les humains
        /// </summary>
        public void SaveToHumanXmlStream(TextWriter Stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(ToXml());
            XmlWriterSettings Reglages = new XmlWriterSettings();
            Reglages.CloseOutput = false;
            Reglages.Encoding = Stream.Encoding;
            Reglages.Indent = true;
            Reglages.IndentChars = "    ";
            using (XmlWriter w = XmlWriter.Create(Stream, Reglages))
            {
                doc.Save(w);
            }
        }


        public void SaveToXmlFile(string Filename)
        {
            StreamWriter sw = new StreamWriter(Filename, false, Encoding.UTF8);
            try
            {
                SaveAsXML(sw);
            }
            finally
            {
                sw.Close();
            }
        }

        /// <summary>
        /// Deserializes as T; the protected overloads take the type to build the serializer for as
        /// an argument.
        /// </summary>
        public static T LoadFromXML(Stream s)
        {
            return LoadFromXML(s, typeof(T));
        }
        public static T LoadFromXML(TextReader s)
        {
            return LoadFromXML(s, typeof(T));
        }


        /// <summary>
        /// Any exception from Deserialize or from OnXmlLoad is logged as a warning and becomes
        /// default(T), null for class types, so callers must check the result; errors while
        /// building the serializer happen before the try and still propagate.
        /// </summary>
        protected static T LoadFromXML(Stream s, System.Type t)
        {
            XmlSerializer ser;
            if (_InheritedTypes != null)
            {
                ser = GetInheritedSerializer(t);
            }
            else
            {
                ser = new XmlSerializer(t);
            }
            try
            {
                T obj = (T)ser.Deserialize(s);
                // Runs OnXmlLoad once every serialized member of the object has been set.
                if (obj is IOperationAfterXmlLoad)
                {
                    (obj as IOperationAfterXmlLoad).OnXmlLoad();
                }
                return obj;
            }
            catch (Exception e1)
            {
                logger.ULog.AppLog.Warning(e1.ToString());
                return default(T);
            }
        }
        protected static T LoadFromXML(TextReader s, System.Type t)
        {
            XmlSerializer ser;
            if (_InheritedTypes != null)
            {
                ser = GetInheritedSerializer(t);
            }
            else
            {
                ser = new XmlSerializer(t);
            }
            try
            {
                T obj = (T)ser.Deserialize(s);
                if (obj is IOperationAfterXmlLoad)
                {
                    (obj as IOperationAfterXmlLoad).OnXmlLoad();
                }
                return obj;
            }
            catch (Exception e1)
            {
                logger.ULog.AppLog.Warning(e1.ToString());
                return default(T);
            }
        }

        /// <summary>
        /// Goes through the TextReader overload, so bad XML gives default(T) here too.
        /// </summary>
        public static T LoadFromXML(string DonneeXml)
        {
            System.IO.StringReader s = new StringReader(DonneeXml);
            try
            {
                return LoadFromXML(s);
            }
            finally
            {
                s.Close();
            }
        }

        /// <summary>
        /// Same steps as LoadFromXML(TextReader) but with no catch: malformed XML makes
        /// XmlSerializer throw InvalidOperationException out to the caller.
        /// </summary>
        public static T LoadFromXMLWithError(string DonneeXml)
        {
            StringReader s = new StringReader(DonneeXml);
            try
            {
                System.Type t = typeof(T);
                XmlSerializer ser;
                if (_InheritedTypes != null)
                {
                    ser = GetInheritedSerializer(t);
                }
                else
                {
                    ser = new XmlSerializer(t);
                }
                T obj = (T)ser.Deserialize(s);
                if (obj is IOperationAfterXmlLoad)
                {
                    (obj as IOperationAfterXmlLoad).OnXmlLoad();
                }
                return obj;
            }
            finally
            {
                s.Close();
            }
        }

        protected static T LoadFromXMLWithError(TextReader s, System.Type t)
        {
            XmlSerializer ser;
            if (_InheritedTypes != null)
            {
                ser = GetInheritedSerializer(t);
            }
            else
            {
                ser = new XmlSerializer(t);
            }
            T obj = (T)ser.Deserialize(s);
            if (obj is IOperationAfterXmlLoad)
            {
                (obj as IOperationAfterXmlLoad).OnXmlLoad();
            }
            return obj;
        }

        /// <summary>
        /// Reads the file as UTF-8 and lets errors from opening or parsing reach the caller.
        /// </summary>
        public static T LoadFromXmlFileWithError(string Filename)
        {
            StreamReader sr = new StreamReader(Filename, Encoding.UTF8);
            try
            {
                return LoadFromXMLWithError(sr, typeof(T));
            }
            finally
            {
                sr.Close();
            }
        }


        /// <summary>
        /// A missing file still throws from the StreamReader constructor, before the catching load
        /// is reached; only deserialization errors become default(T).
        /// </summary>
        public static T LoadFromXmlFile(string Filename)
        {
            StreamReader sr = new StreamReader(Filename, Encoding.UTF8);
            try
            {
                return LoadFromXML(sr);
            }
            finally
            {
                sr.Close();
            }
        }

        /// <summary>
        /// Virtual, so a subclass can change the text that the human-readable save methods parse
        /// and rewrite.
        /// </summary>
        public virtual string ToXml()
        {
            StringWriter s = new StringWriter();
            try
            {
                this.SaveAsXML(s);
                return s.ToString();
            }
            finally
            {
                s.Close();
            }
        }

        /// <summary>
        /// Static counterpart for any T value, used by XmlConvertor, which checks for null before
        /// calling; without extra types the serializer follows the value's runtime type.
        /// </summary>
        public static string ToXml(T t)
        {
            StringWriter s = new StringWriter();
            try
            {
                XmlSerializer ser;
                if (_InheritedTypes != null)
                {
                    ser = GetInheritedSerializer(typeof(T));
                }
                else
                {
                    ser = new XmlSerializer(t.GetType());
                }
                ser.Serialize(s, t);
                return s.ToString();
            }
            finally
            {
                s.Close();
            }
        }
    } //~ class


    public class SerializableXml
    {
        public static string StringXML(string ChaineXML)
        {
            // Turns every NUL character into a space, as XML 1.0 does not allow that character in
            // a document.
            ChaineXML = ChaineXML.Replace('\0', ' ');
            return ChaineXML;
        }
    }

    /// <summary>
    /// TypeConverter for designers and property grids that turns a T into its XML text and back.
    /// </summary>
    public class XmlConvertor<T> : System.ComponentModel.TypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType.IsSubclassOf(typeof(ISerializableXml)))
                return true;
            else if (sourceType == typeof(string))
                return true;
            else
                return false;
        }

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(T))
                return true;
            else if (destinationType == typeof(string))
                return true;
            else
                return false;
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // null and the empty string both become null; other strings go to
            // LoadFromXMLWithError, so invalid XML throws instead of silently giving null.
            if (value == null | (string)value == "")
                return null;
            else if (value is string)
                return SerializableXml<T>.LoadFromXMLWithError(Convert.ToString(value));
            else
                return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // null becomes the empty string, mirroring ConvertFrom.
            if (value == null)
                return "";
            else if (value is T)
                return SerializableXml<T>.ToXml((T)value);
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }
    }

}

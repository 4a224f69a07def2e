/*
 * Contract for writing an object as XML to a stream, a writer, a file or a string.
 */
using System.IO;
using System.Text;

namespace TemplateObjet
{
    public interface ISerializableXml
    {
        // Sauvegarde XML
        void SaveAsXML(Stream s);
        void SaveAsXML(TextWriter s);

        void SaveToXmlFile(string Filename, Encoding Encoding);

        void SaveToXmlFile(string Filename);
        string ToXml();
    }
}

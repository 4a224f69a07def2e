/*
 * Loads a message structure from an embedded XML resource. It then walks the segment tree depth
 * first, numbering each Segment in EDI order and building its sub-segments from the help
 * catalogues.
 */
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using TemplateObjet;
namespace fenroLix.NextGenEDI.Structure
{
    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public class Messages : SerializableXml<Messages>
    {
        public Segments Segments = new Segments();

        public static Messages LoadFromRecourceXML(string DonneeXML)
        {
            Messages _Messages = null;

            string _CheminRessourceXML = NextGenEDI.CheminMessage + DonneeXML;
            StreamReader _Stream = new
                StreamReader(Assembly.GetCallingAssembly().GetManifestResourceStream(_CheminRessourceXML),
                            Encoding.Default);
            try
            {
                _Messages = SerializableXml<Messages>.LoadFromXML(_Stream);
            }
            finally
            {
                _Stream.Close();
            }

            // Calcul de l'ordre EDI des segments
            int _Cpt = -3;
            // Counting starts at -3 and is pre-incremented, so the first three Segments get -2, -1
            // and 0, which OrdreEDI reports as 0; the fourth gets 1.
            foreach (BloqueSegment _BloqueSegment in _Messages.Segments)
            {
                _Messages._CalculSegment(_BloqueSegment, ref _Cpt);
            }


            return _Messages;
        }

        void _CalculSegment(BloqueSegment BloqueSegment, ref int Ordre)
        {
            // Plain groups get no number, but their children are still visited.
            if (BloqueSegment is Segment)
            {
                Segment _Segment = (Segment)BloqueSegment;
                _Segment._OrdreEDI = ++Ordre;

                ((Segment)BloqueSegment).Construction();
            }

            foreach (BloqueSegment _BSFils in BloqueSegment.Segments)
            {
                _CalculSegment(_BSFils, ref Ordre);
            }
        }
    } // Class - - - - - - - - - - - - - - - - - - - - - - -
} // Namespace - - - - - - - - - - - - - - - - - - - - - - -

/*
 * A list of blocks; XmlInclude lets XmlSerializer store both BloqueSegment and Segment items.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
namespace fenroLix.NextGenEDI.Structure
{
    [XmlInclude(typeof(BloqueSegment))]
    [XmlInclude(typeof(Segment))]
    public class Segments : List<BloqueSegment>
    { }
}

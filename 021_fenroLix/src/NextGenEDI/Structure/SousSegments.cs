/*
 * A composite sub-segment made of ordered elements, plus the list type that holds a segment's
 * parts. The composite is built from a catalogue entry by looking up each element code in the
 * element catalogue. ToSousSegment copies it along with copies of its elements, while
 * ToCodeUtiliseBase gives an empty shell that Segment.ToSegment fills with data-bearing elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace fenroLix.NextGenEDI.Structure
{
    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public class SousSegment : CodeUtilise
    {
        public readonly List<Element> Elements = new List<Element>();

        public SousSegment() { }

        internal SousSegment(AideSousSegment AideSousSegment)
            : this()
        {
            this.Code = AideSousSegment.Code;
            Construction(AideSousSegment);
        }

        internal SousSegment ToSousSegment()
        {
            var ret = new SousSegment();
            ret.Code = this.Code;
            ret.Type = this.Type;
            foreach (var el in this.Elements)
                ret.Elements.Add(el.ToElement());

            return ret;
        }

        internal override CodeUtilise ToCodeUtilise()
        {
            return ToSousSegment();
        }

        internal SousSegment ToCodeUtiliseBase()
        {
            var ret = new SousSegment();
            ret.Code = this.Code;
            ret.Type = this.Type;

            return ret;
        }

        internal override void _CalCulCleSegmentDeDonnee(string Cle)
        {
            // The composite's key becomes the parent for each of its elements' keys.
            base._CalCulCleSegmentDeDonnee(Cle);
            foreach (var _Bloque in this.Elements)
                _Bloque._CalCulCleSegmentDeDonnee(_Cle);
        }

        internal void Construction(AideSousSegment AideSousSegment)
        {
            
            // Unlike in Segment.Construction, codes missing from the element catalogue are skipped
            // without error.
            foreach (string _SousAideElementCode in AideSousSegment.Elements)
            {
                if (NextGenEDI._AideElements.DicElements.ContainsKey(_SousAideElementCode))
                {
                    var _Element = new Element
                        (NextGenEDI._AideElements.DicElements[_SousAideElementCode]);
                    Elements.Add(_Element);
                }
            }
        }
    }
    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 
    [XmlInclude(typeof(Element))]
    [XmlInclude(typeof(SousSegment))]
    public class SousSegments : List<CodeUtilise>
    {
        public SousSegments() { }
    }
}

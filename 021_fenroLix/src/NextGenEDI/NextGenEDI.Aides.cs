/*
 * Lookups that map a segment, block, sub-segment or element code to its help entry or option list,
 * all read from the static tables loaded in the constants part of this class. Each returns null
 * when the code has no entry, so callers must handle a missing help record.
 */
using fenroLix.NextGenEDI.Structure;

namespace fenroLix.NextGenEDI {
	public partial class NextGenEDI {
        #region MESSAGES

        /// <summary>
        /// Keyed on Segment.Code; the ContainsKey check turns an unknown code into null instead of
        /// an exception from the dictionary indexer.
        /// </summary>
        public AideSegment RetourInfo(Segment Segment)
        {
            if (_AideSegments.DicSegments.ContainsKey(Segment.Code))
            {
                return _AideSegments.DicSegments[Segment.Code];
            }
            return null;
        }

        public AideBloqueSegment RetourInfo(BloqueSegment BloqueSegment)
        {
            if (_AideBloqueSegments.DicBloqueSegments.ContainsKey(BloqueSegment.Code))
            {
                return _AideBloqueSegments.DicBloqueSegments[BloqueSegment.Code];
            }
            return null;
        }

        public AideSousSegment RetourInfo(SousSegment SousSegment)
        {
            if (_AideSousSegments.DicSousSegments.ContainsKey(SousSegment.Code))
            {
                return _AideSousSegments.DicSousSegments[SousSegment.Code];
            }
            return null;
        }

        public AideElement RetourInfo(Element Element)
        {
            if (_AideElements.DicElements.ContainsKey(Element.Code))
            {
                return _AideElements.DicElements[Element.Code];
            }
            return null;
        }

        /// <summary>
        /// Options are keyed by element code; the string overload serves callers that hold only the
        /// code.
        /// </summary>
        public Options RetourInfoOptions(Element Element)
        {
            if (_DicOptions.ContainsKey(Element.Code))
            {
                return _DicOptions[Element.Code];
            }
            return null;
        }

        public Options RetourInfoOptions(string Code)
        {
            if (_DicOptions.ContainsKey(Code))
            {
                return _DicOptions[Code];
            }
            return null;
        }

        public AideElement RetourInfoElement( string Code)
        {
            if (_AideElements.DicElements.ContainsKey(Code))
            {
                return _AideElements.DicElements[Code];
            }
            return null;
        }

        /// <summary>
        /// Message template loaded by the constructor; Analyse walks its Segments list to match
        /// file lines.
        /// </summary>
        public Messages Messages
        {
            get
            {
                return _Messages;
            }
        }

        #endregion
    }
}

/*
 * Segment contract: WriteEDI renders the segment as text from the given UNA.
 */
namespace fenroLix.EDI.Block
{
    internal interface ISegment
    {
        string WriteEDI(UNA UNA);
    }
}

/*
 * A pair of segment and sub-segment indexes; ToPosSegment returns an independent copy with the
 * same two values.
 */
namespace fenroLix.NextGenEDI.Structure
{
    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public class PosSegment
    {
        public int Segment = 0;
        public int SousSegment = 0;

        public PosSegment()
        {
        }
        public PosSegment(int Segment, int SousSegment)
            : this()
        {
            this.Segment = Segment;
            this.SousSegment = SousSegment;
        }

        internal PosSegment ToPosSegment()
        {
            return new PosSegment(this.Segment, this.SousSegment);
        }
    }
}

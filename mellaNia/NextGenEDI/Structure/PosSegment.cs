namespace mellaNia.NextGenEDI.Structure
{
    /// <summary>
    /// A pair of segment and sub-segment positions; ToPosSegment returns a separate object with the
    /// same two values.
    /// </summary>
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

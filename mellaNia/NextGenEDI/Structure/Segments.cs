using System.Collections.Generic;
using System.Xml.Serialization;

namespace mellaNia.NextGenEDI.Structure
{
    /// <summary>
    /// Child block list; XmlInclude lets the serializer write and read both BloqueSegment and
    /// Segment items.
    /// </summary>
    [XmlInclude(typeof(BloqueSegment))]
    [XmlInclude(typeof(Segment))]
    public class Segments : List<BloqueSegment>
    {
        public Segments()
        {
        }
    }
}

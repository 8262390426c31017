using System.Collections.Generic;
using System.Xml.Serialization;

namespace mellaNia.NextGenEDI.Structure
{
    /// <summary>
    /// Segment entry list; XmlInclude lets the serializer handle both Element and SousSegment
    /// items.
    /// </summary>
    [XmlInclude(typeof(Element))]
    [XmlInclude(typeof(SousSegment))]
    public class SousSegments : List<CodeUtilise>
    {
        public SousSegments()
        {
        }
    }
}

/*
 * Loads segment help entries from an embedded XML resource and indexes them by code in
 * DicSegments. Each entry lists, in order, the child codes that Segment.Construction expands into
 * elements or composites.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;

using TemplateObjet;

namespace mellaNia.NextGenEDI.Structure
{
    public class AideSegment
    {
        public string Code = "";
        public string Nom = "";
        public string Description = "";

        /// <summary>
        /// Segment.Construction resolves each code against the element help first and then the
        /// composite help; a code found in neither throws.
        /// </summary>
        public List<string> SousSegment = new List<string>();
    }

    public class AideSegments : SerializableXml<AideSegments>
    {
        public static AideSegments LoadFromRecourceXML(string DonneeXML)
        {
            AideSegments AideSegments = null;
            string Chemin = NextGenEDI.CheminAideSegment + DonneeXML;

            Stream stream = Assembly.GetCallingAssembly().GetManifestResourceStream(Chemin);

            using (StreamReader reader = new StreamReader(stream, Encoding.Default))
                AideSegments = LoadFromXML(reader);

            // The dictionary is not serialized, so it is rebuilt after loading; duplicate codes
            // throw from Add.
            AideSegments.DicSegments.Clear();
            foreach (AideSegment aideSegment in AideSegments.Segments)
            {
                AideSegments.DicSegments.Add(aideSegment.Code, aideSegment);
            }

            return AideSegments;
        }

        public List<AideSegment> Segments = new List<AideSegment>();

        [NonSerialized]
        [XmlIgnore]
        public Dictionary<string, AideSegment> DicSegments = new Dictionary<string, AideSegment>();
    }
}

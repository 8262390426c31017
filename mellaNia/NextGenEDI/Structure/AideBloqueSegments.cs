/*
 * Loads code and name help entries for block segments from an XML resource embedded in the calling
 * assembly. It then indexes them by code in DicBloqueSegments, which XML serialization skips.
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
    public class AideBloqueSegment
    {
        public string Code = "";
        public string Nom = "";
    }

    public class AideBloqueSegments : SerializableXml<AideBloqueSegments>
    {

        public static AideBloqueSegments LoadFromRecourceXML(string DonneeXML)
        {
            AideBloqueSegments AideBloqueSegments = null;
            string Chemin = NextGenEDI.CheminAideBloqueSegment + DonneeXML;

            // The resource name is the NextGenEDI.CheminAideBloqueSegment prefix followed by
            // DonneeXML, and it is looked up in the caller's assembly rather than this one.
            Stream stream = Assembly.GetCallingAssembly().GetManifestResourceStream(Chemin);

            using (StreamReader reader = new StreamReader(stream, Encoding.Default))
                AideBloqueSegments = LoadFromXML(reader);

            // The index is never serialized, so it is rebuilt from the list after each load; a
            // duplicate Code makes Dictionary.Add throw.
            AideBloqueSegments.DicBloqueSegments.Clear();
            foreach (AideBloqueSegment aideSegment in AideBloqueSegments.BloqueSegments)
            {
                AideBloqueSegments.DicBloqueSegments.Add(aideSegment.Code, aideSegment);
            }

            return AideBloqueSegments;
        }

        public List<AideBloqueSegment> BloqueSegments = new List<AideBloqueSegment>();

        [NonSerialized]
        [XmlIgnore]
        public Dictionary<string, AideBloqueSegment> DicBloqueSegments = new Dictionary<string, AideBloqueSegment>();

    }
}

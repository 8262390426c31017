/*
 * Loads composite (sub-segment) help entries from an embedded XML resource and indexes them by
 * code in DicSousSegments. Each entry lists the element codes that SousSegment.Construction turns
 * into Element instances.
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
    public class AideSousSegment
    {
        public string Code = "";
        public string Description = "";

        /// <summary>
        /// SousSegment.Construction keeps only the codes present in the element help and silently
        /// skips the others.
        /// </summary>
        public readonly List<string> Elements = new List<string>();

    }

    public class AideSousSegments : SerializableXml<AideSousSegments>
    {
        public static AideSousSegments LoadFromRecourceXML(string DonneeXML)
        {
            AideSousSegments AideSousSegments = null;
            string Chemin = NextGenEDI.CheminAideSousSegment + DonneeXML;

            Stream stream = Assembly.GetCallingAssembly().GetManifestResourceStream(Chemin);

            using (StreamReader reader = new StreamReader(stream, Encoding.Default))
                AideSousSegments = LoadFromXML(reader);

            // The index is rebuilt from the deserialized list; a repeated Code throws from
            // Dictionary.Add.
            AideSousSegments.DicSousSegments.Clear();
            foreach (AideSousSegment aideSousSegment in AideSousSegments.SousSegments)
            {                
                AideSousSegments.DicSousSegments.Add(aideSousSegment.Code, aideSousSegment);
            }
            
            return AideSousSegments;
        }

        public List<AideSousSegment> SousSegments = new List<AideSousSegment>();

        [NonSerialized]
        [XmlIgnore]
        public Dictionary<string, AideSousSegment> DicSousSegments = new Dictionary<string, AideSousSegment>();

    }
}

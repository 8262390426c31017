/*
 * Loads data element help entries (code, description, EDIFACT format) from an embedded XML
 * resource and indexes them by code in DicElements. Segment and SousSegment construction later
 * reads that index to build Element instances.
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
    public class AideElement
    {
        public string Code = "";
        public string Description = "";
        public string FormatEDIFACT = "";
    }

    public class AideElements : SerializableXml<AideElements>
    {
        public static AideElements LoadFromRecourceXML(string DonneeXML)
        {
            AideElements AideElements = null;
            string Chemin = NextGenEDI.CheminAideElement + DonneeXML;

            Stream stream = Assembly.GetCallingAssembly().GetManifestResourceStream(Chemin);

            using (StreamReader reader = new StreamReader(stream, Encoding.Default))
                AideElements = LoadFromXML(reader);

            AideElements.DicElements.Clear();
            // Err holds the code being added, so a duplicate can be named in the error.
            string Err = "";
            try
            {
                foreach (AideElement aideElement in AideElements.Elements)
                {
                    Err = aideElement.Code;
                    AideElements.DicElements.Add(aideElement.Code, aideElement);
                }
            }
            catch( Exception e)
            {
                // The message names the duplicate code, and the original Dictionary exception is
                // kept as the inner exception.
                throw new Exception("Code aideelement en doublons " + Err, e);
            }
            return AideElements;
        }

        public List<AideElement> Elements = new List<AideElement>();

        [NonSerialized]
        [XmlIgnore]
        public Dictionary<string, AideElement> DicElements = new Dictionary<string, AideElement>();

    }
}

/*
 * Export settings (whether a header line is written and its default text), with a nested
 * SerializableXml wrapper that holds one instance for XML persistence.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using TemplateObjet;

namespace mellaNia.NextGenEDI.Structure
{
    public class ParametreExport
    {
        public bool LigneEntete = false;
        public string DefautEntete = "";

        public class XmlSerializer : SerializableXml<XmlSerializer>
        {
            public ParametreExport ParametreExport = new ParametreExport();
        }

        private List<NextGenEDI.OrdreNewLigne> NewLigne = new List<NextGenEDI.OrdreNewLigne>();
    }
}

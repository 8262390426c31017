using System;
using VReport.Constantes;
using LoadResources;
using ManagedReports.Elements;

namespace ManagedReports.Fichiers
{
    /// <summary>Element bearing a selection of Elements aimed for distribution</summary>
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(ManagedReports.Elements.EMOperationElement))]
    [System.Xml.Serialization.XmlInclude(typeof(ManagedReports.Params.EMEdition))]
    [System.Xml.Serialization.XmlInclude(typeof(ManagedReports.Elements.EMSQLElement))]
    public class ElementsDistribution
    {
        /// <summary>.pereport.Xml</summary>
        public const string Extension = ".pereport.xml";

        /// <summary>Author's name</summary>
        public string Author = "";

        /// <summary>Editor's name</summary>
        public string Editor = "";

        /// <summary>Edition date</summary>
        public DateTime UDate = DateTime.Now.ToUniversalTime();

        /// <summary>Base title of the bounded Element system</summary>
        public LocalizableString Title = null;

        /// <summary>Base description of the bounded Element system</summary>
        public LocalizableString Description = null;

        /// <summary>Group of Elements (-> EMElement) bound in this system</summary>
        public object[] Collection = null;
    }
}

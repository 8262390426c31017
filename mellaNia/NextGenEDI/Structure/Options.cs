/*
 * Loads named option lists from embedded XML resources, indexing each list's entries by code.
 * ReadOptions loads every resource whose name starts with a prefix into a dictionary keyed by list
 * Code.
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
    public class Option
    {
        public string Code = "";
        public string Nom = "";
        public string Description = "";
    }

    public class Options : SerializableXml<Options>
    {
        internal static Options LoadFromRecourceXML(string DonneeXML)
        {
            Options Options = null;
            string Chemin = NextGenEDI.CheminOption + DonneeXML;

            // Within this assembly the caller is ReadOptions, so the resource is read from this
            // assembly.
            Stream stream = Assembly.GetCallingAssembly().GetManifestResourceStream(Chemin);

            using (StreamReader reader = new StreamReader(stream, Encoding.Default))
                Options = LoadFromXML(reader);

            Options.DicElements.Clear();
            foreach (Option Element in Options.Elements)
            {
                try
                {
                    Options.DicElements.Add(Element.Code, Element);
                }
                catch (Exception e)
                {
                    // The error combines the list code and the entry code that could not be added,
                    // usually a duplicate.
                    throw new Exception( Options.Code + " " + Element.Code, e);
                }
            }

            return Options;
        }

        internal static Dictionary<string, Options> ReadOptions(string Chemin)
        {
            Dictionary<string, Options> Options;
            Options = new Dictionary<string, Options>();
            // Only resources of the assembly containing this code are scanned.
            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            string[] ResName = thisExe.GetManifestResourceNames();
            for( int i = 0; i < ResName.Length; i++)
            {
                string Name = ResName[i];
                if ( Name.StartsWith(Chemin))
                {
                    // The prefix is stripped here and NextGenEDI.CheminOption is added back inside
                    // LoadFromRecourceXML, so the lookup succeeds only when that prefix equals
                    // Chemin.
                    Options Options2 = LoadFromRecourceXML(Name.Substring(Chemin.Length));
                    if (Options2 != null)
                        Options.Add(Options2.Code, Options2);
                }
            }            

            return Options;
        }

        public string Code = "";
        public string Nom = "";
        public string Description = "";

        public readonly List<Option> Elements = new List<Option>();

        [NonSerialized]
        [XmlIgnore]
        public Dictionary<string, Option> DicElements = new Dictionary<string, Option>();


    }
}

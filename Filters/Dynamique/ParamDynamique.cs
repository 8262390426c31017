/*
 * Serializable description of one dynamic filter parameter read from XML: identifier, group, SQL
 * query, display name and search settings, with the IncludeId and ExcludeId lists kept as raw
 * strings. Its resource Name is its Id.
 */
using System;
using System.Xml.Serialization;

using TemplateObjet.SerializableRessouces;

namespace Filters.Dynamique
{
    [Serializable()]
    public class ParamDynamique : IRessourceXML
    {
        #region IRessourceXML Membres

        public String Name
        {
            get
            {
                return Id;
            }
        }


        #endregion

        public String Id = "";

        public String GroupeId = "";

        public String SQLQuerie = "";
        public String Nom = "";
        public String PreciseTableToUse = "";

        public String ExcludeId = "";
        public String IncludeId = "";

        public String ChampsRecherche = "";
        public String SQLRecherche = "";
    }
}

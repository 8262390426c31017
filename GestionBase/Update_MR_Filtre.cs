/*
 * Builds the update of a saved filter row (owner profile, name, XML definition through
 * RefXMLField, and the concerned-tables string) with no lower-casing.
 */
using DalvaFen;
using LoadResources;

using RepGestionBase.Replication;
using Filters;

namespace GestionBase
{
    public partial class Update
    {
        public static InstructionUpdate Filtre(string no_Filtre, string no_profil, string nom, string XMLFilters,string CT)
        {
            return new InstructionUpdate("mr_filtre", 
                new Field[] { new Field("no_profil",no_profil), new Field("nom",nom),
                   new RepGestionBase.Replication.RefXMLField("xml_def",XMLFilters),new Field("concerned_tables",CT)},
                   no_Filtre);
        }
    }
}

/*
 * Builds the update of a touch-keyboard row keyed by No_ClaviersTactile, lower-casing only the
 * label and passing donnees unchanged.
 */
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;

namespace GestionBase
{
    public partial class Update
    {
        public static InstructionUpdate ClaviersTactile(string No_ClaviersTactile, string Libelle, string Donnees)
        {
            return new InstructionUpdate("ClaviersTactile", new Field[] { new Field("libelle", Libelle.ToLower()), 
                new Field("donnees", Donnees)}, No_ClaviersTactile);
        }
    }
}

/*
 * Builds updates for theme groups and for themes; each theme points to its group through
 * no_groupetheme, and both labels are lower-cased.
 */
using DalvaFen;
using RepGestionBase.Replication;

namespace GestionBase
{
    public partial class Update
    {
        public static InstructionUpdate ThemesGroupe(string libelle, string no_groupetheme)
        {
            return new InstructionUpdate("groupetheme", new Field[] { new Field("libelle", libelle.ToLower()) }, no_groupetheme);
        }

        public static InstructionUpdate Themes(string no_groupetheme, string libelle, string no_theme)
        {
            return new InstructionUpdate("theme", new Field[] { new Field("no_groupetheme", no_groupetheme), new Field("libelle", libelle.ToLower()) }, no_theme);
        }
    }
}

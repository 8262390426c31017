/*
 * Static registry of counter descriptions, filled by BuildinCompter from the executing assembly
 * under "Compter" and looked up by name in TacheCompter.
 */
using System.Reflection;
namespace melnoZo.GestionCompter
{
    public class TypeCompters : TemplateObjet.SerializableRessouces.LecteurXML<InfoCompter>
    {
        public static TypeCompters Compters = new TypeCompters();

        public static void BuildinCompter()
        {
            Compters.AddAssembly(Assembly.GetExecutingAssembly(), "Compter");
        }
    }
}

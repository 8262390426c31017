using System;
using System.Reflection;
using System.Windows.Forms;

// Le produit installé : Application.ProductName nomme la base, ses comptes, l'archive et les répertoires
[assembly: AssemblyProduct("Rensaren")]

namespace SetupRensaren
{
    /// <summary>
    /// setup.exe : l'assistant d'installation, ouvert sur le choix de l'opération (Update)
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SetupWindow(new Update()));
        }
    }
}

using System;
using System.Windows.Forms;
using RepClient;
using TechUtils.Utilitaires;
using TemplateObjet;

namespace TechUtils
{
    /// <summary>
    /// techutils.exe : la fenêtre des utilitaires (MainForm) avec le menu des utilitaires ; chacun se
    /// lance sur un service de la configuration du service de réplication (repdconf.xml).
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Les utilitaires ; ceux qui ne sont pas publics (IsPublic) ne sont pas proposés
        /// </summary>
        private static readonly Type[] _Utilitaires = new Type[] {
            typeof(ChangementSuperviseur), typeof(CheckBaseOwner), typeof(LookForHbaFile),
            typeof(MaintenanceBase), typeof(RegenerateTokens), typeof(RestoreBDD) };

        [STAThread]
        static void Main(string[] args)
        {
            string Conf = RepDaemon.RepDaemon._ConfPath + "repdconf.xml";
            foreach (string Arg in args)
                if (Arg.ToLower().StartsWith("conf="))
                    Conf = Arg.Substring("conf=".Length);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(Fenetre(SerializableXml<RepConfigsCollection>.LoadFromXmlFileWithError(Conf)));
        }

        /// <summary>
        /// La fenêtre des utilitaires : menu Utilitaires, un sous-menu des services par utilitaire
        /// </summary>
        public static MainForm Fenetre(RepConfigsCollection Services)
        {
            MainForm Fenetre = new MainForm();
            MenuStrip Menu = new MenuStrip();
            ToolStripMenuItem MenuUtilitaires = new ToolStripMenuItem("Utilitaires");
            foreach (Type Utilitaire in _Utilitaires)
            {
                IUtilitaires Modele = (IUtilitaires)Activator.CreateInstance(Utilitaire);
                if (!Modele.IsPublic())
                    continue;
                ToolStripMenuItem Item = new ToolStripMenuItem(Modele.ToString());
                foreach (RepConfig Service in Services.RepServices)
                {
                    RepConfig Cible = Service;
                    Item.DropDownItems.Add(Service.ToString(), null, delegate
                    {
                        Menu.Enabled = false;
                        IUtilitaires Lance = (IUtilitaires)Activator.CreateInstance(Utilitaire);
                        Lance.Finished += delegate { Menu.Enabled = true; };
                        Lance.InitAndRun(Fenetre, Cible);
                    });
                }
                MenuUtilitaires.DropDownItems.Add(Item);
            }
            Menu.Items.Add(MenuUtilitaires);
            Fenetre.Controls.Add(Menu);
            Fenetre.MainMenuStrip = Menu;
            return Fenetre;
        }
    }
}

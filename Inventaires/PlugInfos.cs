/*
 * Registers the "Inventaires" plugin by giving its name and three entries, each requiring the
 * Inventaire_read right: a menu item that opens ListeInventaires, an add-on tab on FSMere's first
 * tab hosting InventByModele, and a model-selection entry for InventaireDirect. The ReloadTitle
 * handlers each read one category or level label from the current user's behaviour settings at
 * call time.
 */
namespace Inventaires
{
    public class PlugInfos : PlugIns.Plugin
    {
        protected override string GetName()
        {
            return "Inventaires";
        }

        protected override PlugIns.PluginEntry[] GetEntries()
        {
            // The "|" joins the translated Stock label to the item label, giving
            // "&Stock|&Inventaires" when translation leaves both unchanged.
            string stockMenu = LoadResources.LoadPack.Translate("&Stock") + "|";
            // Every entry below is gated on the same right, so a user without Inventaire_read gets
            // none of them.
            return new PlugIns.PluginEntry[]
            {
                new ObnoTor.VFormPluginEntry(null, stockMenu + LoadResources.LoadPack.Translate("&Inventaires"), null, typeof(ListeInventaires), IOLicence.CSTRights.Inventaire_read),
                new PlugIns.PluginWindowsAddonTab(typeof(FicheStock.FSMere).ToString(), FicheStock.FSMere.Tab1ControlName, "-", typeof(InventByModele), IOLicence.CSTRights.Inventaire_read),
                new PlugIns.PluginSelectModele(LoadResources.LoadPack.Translate("Inventaires"), typeof (InventaireDirect), IOLicence.CSTRights.Inventaire_read)
            };
        }


        /// <summary>
        /// Each of these handlers writes Title from Parametre.CurrentUser on every call, so a
        /// change in the user's settings shows on the next call.
        /// </summary>
        void ReloadTitleCat1(PlugIns.PluginEntry Source, out string Title)
        {
            Title = Parametre.CurrentUser.Params.Comportement.Categorie1;
        }

        void ReloadTitleCat2(PlugIns.PluginEntry Source, out string Title)
        {
            Title = Parametre.CurrentUser.Params.Comportement.Categorie2;
        }

        void ReloadTitleCat3(PlugIns.PluginEntry Source, out string Title)
        {
            Title = Parametre.CurrentUser.Params.Comportement.Categorie3;
        }

        void ReloadTitleCat4(PlugIns.PluginEntry Source, out string Title)
        {
            Title = Parametre.CurrentUser.Params.Comportement.Categorie4;
        }

        void ReloadTitleNiveau1(PlugIns.PluginEntry Source, out string Title)
        {
            Title = Parametre.CurrentUser.Params.Comportement.Niveau1;
        }

        void ReloadTitleNiveau2(PlugIns.PluginEntry Source, out string Title)
        {
            Title = Parametre.CurrentUser.Params.Comportement.Niveau2;
        }

        void ReloadTitleNiveau3(PlugIns.PluginEntry Source, out string Title)
        {
            Title = Parametre.CurrentUser.Params.Comportement.Niveau3;
        }

        void ReloadTitleNiveau4(PlugIns.PluginEntry Source, out string Title)
        {
            Title = Parametre.CurrentUser.Params.Comportement.Niveau4;
        }
    }
}

using LoadResources;
using Templates;

namespace BaseSetup
{
    /// <summary>
    /// Liste des marques (table marque) hors quarantaine ; la fiche est ParamMarquesModif.
    /// </summary>
    public class ParamMarques : ManagingWindow
    {
        public ParamMarques()
        {
            ListeCoordonnees.Construit(browse, "m", "marque AS m", "m.no_marque", "BaseSetup.ParamMarquesModif, BaseSetup", "Marque");
            this.Name = "ParamMarques";
            this.Text = LoadPack.Translate("Gestion des marques");
            this.Intro = LoadPack.Translate("Les marques classent les articles ; leurs fournisseurs les livrent.");
        }
    }
}

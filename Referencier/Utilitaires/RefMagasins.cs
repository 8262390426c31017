using mellaNia.TacheCron;

namespace Referencier.Utilitaires
{
    /// <summary>
    /// Ligne du tableau des correspondances de magasins (BMagasin) : le magasin tel qu'il est
    /// affiché (code, nom, ville, société) et ses codes d'exportation EDI, édités en place.
    /// </summary>
    public class RefMagasins
    {
        public string Code_Magasin = "";
        public string Nom = "";
        public string Ville = "";
        public string Societe = "";
        public CronArgsExportEDI.DonneParMagasin Magasin = new CronArgsExportEDI.DonneParMagasin();
    }
}

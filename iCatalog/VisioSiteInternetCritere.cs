namespace iCatalog
{
    /// <summary>
    /// Onglet de la fiche stock : publication de la déclinaison choisie sur les sites Internet
    /// </summary>
    public class VisioSiteInternetCritere : PluginsBaseSetup.OngletSiteInternet
    {
        public VisioSiteInternetCritere() : base("si_critmod", "no_si_critmod", "s.no_critmod = '{0}'") { }
    }
}

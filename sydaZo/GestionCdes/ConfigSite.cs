using TemplateObjet;

namespace sydaZo.GestionCdes
{
    /// <summary>
    /// Configuration étendue d'un site internet, rangée en XML dans la colonne params de la table
    /// du site : marqueur Google Analytics envoyé au site, et compte FIAnet (contrôle des
    /// commandes) du site.
    /// </summary>
    public class ConfigSite : SerializableXml<ConfigSite>
    {
        public string GoogleAnalytics = "";

        public string FIAnet_Id = "";
        public string FIAnet_Login = "";
        public string FIAnet_Password = "";
        /// <summary>Faux : les commandes vont au serveur de test de FIAnet</summary>
        public bool FIAnet_Production = false;
    }
}

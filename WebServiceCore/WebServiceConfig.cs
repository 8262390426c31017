using EmbeddedHttpServer;
using TemplateObjet;

namespace WebServiceCore
{
    /// <summary>
    /// Settings of the web service, read and written as XML through SerializableXml.
    /// </summary>
    public class WebServiceConfig : SerializableXml<WebServiceConfig>
    {
        //Configuration du serveur Web Embarqué
        public HttpConfig WebConfig = new HttpConfig();
        //Adresse du serveur host du Repertoire de Service
        public string RepServiceAddress = "localhost:3000";
        //Répertoire où sont placés les caches d'applications Web
        public string CacheDir = @"C:\var\rensaren\web-service-cache";
    }
}

using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Type d'un format d'étiquettes (colonne etiquettes.typeetiquette) : étiquettes d'articles ou
    /// de clients. L'attribut donne la donnée qui identifie l'objet étiqueté, le filtre qui le
    /// choisit, les tables d'origine et les formats du modèle (normal, soldé, seconde démarque).
    /// </summary>
    public enum TypeEtiquette
    {
        [Description("Article")]
        [EtiquetteType("article.no_article", "custom_no_art", new string[] { "article" }, new string[] { "Etiquette normale", "Etiquette soldée", "Etiquette seconde démarque" })]
        Article = 0,
        [Description("Client")]
        [EtiquetteType("membre.no_membre", "Client", new string[] { "membre" }, new string[] { "Etiquette client" })]
        Client = 1
    }
}

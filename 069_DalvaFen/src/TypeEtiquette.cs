using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Type d'un format d'étiquettes (colonne etiquettes.typeetiquette) : étiquettes d'articles ou
    /// de clients.
    /// </summary>
    public enum TypeEtiquette
    {
        [Description("Article")]
        Article = 0,
        [Description("Client")]
        Client = 1
    }
}

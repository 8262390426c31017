using IOLicence;

namespace TemplateObjet.Interfaces
{
    /// <summary>
    /// Elément rangé dans une arborescence de catégories (AvControl.CategoryPath, VListViewIcones) :
    /// identifiant, titre, chemin de catégorie ("A|B" ou "A/B"), image et droits d'accès.
    /// Déclaré ici et non dans TemplateObjet.dll, qui ne peut pas référencer IOLicence.
    /// </summary>
    public interface ICategorizableItem
    {
        /// <summary>
        /// Identifiant unique de l'élément dans l'arborescence
        /// </summary>
        string Id { get; }
        /// <summary>
        /// Titre affiché (modifiable seulement si IsEditable)
        /// </summary>
        string Titre { get; set; }
        /// <summary>
        /// Chemin de la catégorie, séparé par '|' ou '/'
        /// </summary>
        string CategoryPath { get; set; }
        /// <summary>
        /// Nom de l'image du pack d'icônes ("" pour l'image par défaut)
        /// </summary>
        string Image { get; }
        /// <summary>
        /// Indique si l'élément peut être renommé ou déplacé
        /// </summary>
        bool IsEditable { get; }
        /// <summary>
        /// Indique si l'élément est accessible avec ces droits
        /// </summary>
        bool IsEnabled(Rights rights);
    }
}

using System.Windows.Forms;

namespace SetupRensaren.Utilitaire.DalvaFen
{
    public interface TChamp
    {
        /// <summary>
        /// Identifier of the field as a string.
        /// </summary>
        string Reference { get; }
    }

    /// <summary>
    /// Déclaration de l'envergure de la relation parente
    /// </summary>
    public enum RelationType
    {
        /// <summary>
        /// The parent link covers the whole key.
        /// </summary>
        Full,
        Partial,
        None
    }

    /// <summary>
    /// Déclaration de l'action a falloir a la suppréssion de l'élements parent
    /// </summary>
    public enum ActionRule
    {
        /// <summary>
        /// Deleting the parent row also deletes its child rows.
        /// </summary>
        Cascade,
        SetToNull,
        SetToDefault,
        Restrict,
        NoAction
    }

    /// <summary>
    /// Déclaration du type de subject utiliser (Table/Vue)
    /// </summary>
    public enum TypeTable
    {
        Table,
        /// <summary>
        /// A view, as opposed to a base table.
        /// </summary>
        View
    }
}

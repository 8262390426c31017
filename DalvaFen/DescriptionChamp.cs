using System;
using System.Xml.Serialization;

namespace DalvaFen
{
    #region DescriptionChamp
    /// <summary>
    /// Description d'un champ (colonne) d'une table.
    /// </summary>
    public class DescriptionChamp : TChamp
    {
        /// <summary>
        /// Champ reference
        /// </summary>
        [XmlIgnore]
        public string Reference
        {
            get
            {
                return Nom;
            }
        }
        /// <summary>
        /// Nom du champ (en minuscules)
        /// </summary>
        public string Nom;
        /// <summary>
        /// Type SQL du champ (udt_name)
        /// </summary>
        public string TypeChamp;
        /// <summary>
        /// Taille : longueur, octets, ou précision + échelle/100 pour un numeric (10,2 donne 10.02)
        /// </summary>
        public Decimal Taille;
        /// <summary>
        /// Le champ refuse la valeur null
        /// </summary>
        public bool NotNull;
        /// <summary>
        /// Position du champ dans la table
        /// </summary>
        public int OrdinalPosition;
    }
    #endregion

    /// <summary>
    /// Déclaration du type de subject utiliser (Table/Vue)
    /// </summary>
    public enum TypeTable
    {
        Table,
        View
    }

    /// <summary>
    /// Déclaration de l'envergure de la relation parente
    /// </summary>
    public enum RelationType
    {
        Full,
        Partial,
        None
    }
}

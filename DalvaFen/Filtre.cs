/*
 * Two attributes attach a string tag to values of the ElementDeSaisie enumeration, and the static
 * Return of each reads that tag back through AttributeEnum from TemplateObjet and casts it to
 * string. InfoPlanAchat holds a fixed FROM clause for queries.
 */
using System;
using TemplateObjet;

namespace DalvaFen
{
    #region Classe liste trame
    


    /// <summary>
    /// utilisé pour recuperer la definition d'une colonne
    /// </summary>
    public class TagFiltre : System.Attribute, IAttributeEnum
    {
        #region "Attribut"
        /// <summary>
        /// Stays empty when the parameterless constructor is used, so Tag then returns an empty
        /// string.
        /// </summary>
        string _Tag = "";
        #endregion

        #region IAttributeEnum Membres

        public TagFiltre(string Tag)
        {
            _Tag = Tag;
        }

        public TagFiltre()
        {
        }
        public object Tag
        {
            get { return _Tag; }
        }

        public static string Return(ElementDeSaisie ElementDeSaisie)
        {
            return (string)AttributeEnum<TagFiltre>.Return(ElementDeSaisie);


        }

        #endregion
    }
    /// <summary>
    /// Attribut reliée a l'énumeration ElementDeSaisie
    /// Va généré l'attribut des colonne a des nom interne
    /// </summary>
    public class TagNInterne : System.Attribute, IAttributeEnum
    {
        #region "Attribut"
        string _Tag = "";
        #endregion

        #region IAttributeEnum Membres

        public TagNInterne(string Tag)
        {
            _Tag = Tag;
        }

        public TagNInterne()
        {
        }
        public object Tag
        {
            get { return _Tag; }
        }

        public static string Return(ElementDeSaisie ElementDeSaisie)
        {
            return (string)AttributeEnum<TagNInterne>.Return(ElementDeSaisie);


        }

        #endregion
    }

    #endregion
    #region definition de table pour le planAchat
    public class InfoPlanAchat
    {

        /// <summary>
        /// Any query built on this clause must use the aliases m, c and a; the clause itself lists
        /// the tables without join conditions, so these have to come in the WHERE part.
        /// </summary>
        public const string DefinitionFiltre = "FROM modele AS m, critmod AS c, article AS a";

    }

    #endregion
}

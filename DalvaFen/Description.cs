using System;
using System.Xml.Serialization;



namespace DalvaFen
{
    #region DescriptionCle
    /// <summary>
    /// Description d'une cl pour une table
    /// </summary>
    public class DescriptionCle : TChamp
    {
        /// <summary>
        /// Cle reference
        /// </summary>
        [XmlIgnore]
        public string Reference
        {
            // Mirrors Cle and is left out of XML so the key name is stored only once.
            get
            {


                return Cle;
            }


        }
        /// <summary>
        /// Nom is de la cle
        /// </summary>
        public string Cle;
        /// <summary>
        /// Index des champs decrivant la clef
        /// </summary>
        public int[] Index;
        /// <summary>
        /// La cle est elle unique
        /// </summary>
        public bool Unique;
        public string Contrainte = "";
    }
    #endregion

    #region DescriptionRelation
    /// <summary>
    /// Description d'une relation avec une autre table.
    /// </summary>
    public class DescriptionRelation : TChamp
    {
        /// <summary>
        /// Nom de la relation
        /// </summary>
        [XmlIgnore]
        public string Reference
        {
            // Mirrors Name and is left out of XML so the name is stored only once.
            get
            {


                return Name;
            }


        }
        /// <summary>
        /// Nom de la relation
        /// </summary>
        public string Name;
        /// <summary>
        /// Index des champs de la table qui référence la clé étrangère.
        /// </summary>
        public int[] Index;
        /// <summary>
        /// Nom de la table contenent la clé primaire.
        /// </summary>
        public string ForeignTable;
        /// <summary>
        /// Index des champs de l'autre table pour la clé étrangère
        /// </summary>
        public int[] ForeignIndex;
        /// <summary>
        /// Type de la relation
        /// </summary>
        /// <remarks>
        /// par défaut, la valeur est <see cref="ActionRule.NoAction"/>
        /// </remarks>
        public ActionRule TypeUpdate = ActionRule.NoAction;
        /// <summary>
        /// Type de la relation
        /// </summary>
        /// <remarks>
        /// par défaut, la valeur est <see cref="ActionRule.NoAction"/>
        /// </remarks>
        public ActionRule TypeDelete = ActionRule.NoAction;
        /// <summary>
        /// Type de la relation
        /// </summary>
        /// <remarks>
        /// par défaut, la valeur est <see cref="DalvaFen.RelationType.None"/>
        /// </remarks>
        public RelationType TypeRelation = RelationType.None;
    }
    #endregion



    public class ConstEnum
    {
        /// <summary>
        /// indique le type du client pour un compte
        /// </summary>
        public const int TypeClient =30;
        /// <summary>
        /// L'enu=umeration des type de compte est decalé a une source pour ne pas créer des conflits avec les fichier importé de fonctioncaisse
        /// </summary>
        public const int TypeCompte = 1;
        /// <summary>
        /// L'Enumeration des types de membres est decalé de deux source pour ne pas créer de conflits avec les fichiers importé de fonctioncaisse En faisant attention a ce que le type client et que type ancien membre ne soit pas pris  
        /// </summary>
        public const int TypeMailingMembre = 1;
      
        /// <summary>
        /// indique le numero de la carte des defaut
        /// </summary>
        public const int CarteDefaut =1;

        /// <summary>
        /// Taille normalisée des champs caisse
        /// </summary>
        public const int MinCaisse = 0;
       
       /// <summary>
       ///  Taille normalisée des champs caisse
       /// </summary>
        public const int MaxCaisse = 9999;
    }
    /// <summary>
    /// Codage utilisé lors de la génération de code barre
    /// </summary>
    public class CodageCodeBar
    {
         /// <summary>
        /// Tag de remplacement d'id dans le codage
        /// </summary>
        public const string BaliseId = "<id>";
        /// <summary>
        /// Tag de remplacement de key dans le codage
        /// </summary>
        public const string BaliseKey = "<key>";
        /// <summary>
        /// Tag de remplacement de securité pour la clé en 8 bits d'un carte
        /// </summary>
        public const string BaliseKeySecurite = "<skey>";

        /// <summary>
        /// Codage cas carte
        /// </summary>
        public const string Carte = "29<id>______<key>";
        /// <summary>
        /// Codage cas bon
        /// </summary>
        public const string Bon = "28<id>______<key>";
        /// <summary>
        /// Codage cas article
        /// </summary>
        public const string Article = "00<id>______<key>";
        /// <summary>
        /// Codage cas gencod
        /// </summary>
        public const string Gencod = "20<id>______<key>";
        /// <summary>
        /// Codage cas carte cardeau
        /// </summary>
        public const string CarteCardeaux = "27<id>______<key>";
    }
}

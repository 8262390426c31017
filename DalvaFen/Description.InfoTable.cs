using System;
using System.Xml.Serialization;

namespace DalvaFen
{
	/// <summary>
	/// Description d'une table.
	/// </summary>
	public class InfoTable : TChamp
	{
        /// <summary>
        /// table reference
        /// </summary>
        [XmlIgnore]
        public string Reference
        {
            // Mirrors Table and is left out of XML so the name is stored only once.
            get
            {


                return Table;
            }
           

        }

		
		
		
		/// <summary>
		/// Nom de la tble
		/// </summary>
		public string Table;
		/// <summary>
		/// description de la cle primaire
		/// </summary>
        public DescriptionCle ClePrimaire = new DescriptionCle();
		/// <summary>
		/// Description des index
		/// </summary>
		public DescriptionCles Index=new DescriptionCles();
		/// <summary>
		/// définition des champs
		/// </summary>
		public DescriptionChamps Champs=new DescriptionChamps();
		/// <summary>
		/// Descripion des relations par rapport a des tables descendenetes crees par les jointures
		/// </summary>
		public DescriptionRelations RelationDescendante=new DescriptionRelations();
		/// <summary>
		/// Descripion des relations par rapport a des tables descendenetes crees par les clé primaire
		/// </summary>
		public DescriptionRelations RelationMontante=new DescriptionRelations();
        /// <summary>
        /// type de la table
        /// </summary>
        /// <remarks>
        /// par défaut, la valeur est <see cref="DalvaFen.TypeTable.Table"/>
        /// </remarks>
        public TypeTable TypeTable = TypeTable.Table;
        /// <summary>
        /// Nom du schema de la table
        /// </summary>
        public string Owner = "";


        /// <summary>
        /// Methode surchargée
        /// </summary>
        /// <returns>retourne le nom de la table</returns>
        public override string ToString()
        {
            // Returns null when Table is unset.
            return Table;
        }
	}


    #region TableauDynamique

    /// <summary>
    /// Difinition de listes utilisées pdans des structure d'import ou d'export
    /// </summary>
    [Serializable]
    public class DescriptionChamps : TChamps<DescriptionChamp>
    {


    }
    /// <summary>
    /// Difinition de listes utilisées pdans des structure d'import ou d'export
    /// </summary>
    [Serializable]
    public class DescriptionCles : TChamps<DescriptionCle>
    {
    }
    /// <summary>
    /// Difinition de listes utilisées pdans des structure d'import ou d'export
    /// </summary>
    [Serializable]
    public class DescriptionRelations : TChamps<DescriptionRelation>
    {
    }

    #endregion
}

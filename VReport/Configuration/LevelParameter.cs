using System;

namespace VReport.Configuration
{
	/// <summary>
	/// Configuration d'un niveau de détail du report
	/// </summary>
    [Serializable]
	public class LevelParameter : VisualElementParameter
	{
        /// <summary>
        /// Indique qu'il faut générer un saut de page pour ce niveau de détail lors du changement de clé
        /// </summary>
		public bool BreakPage = false;
        /// <summary>
        /// Position du total pour ce niveau de détail
        /// </summary>
		public Constantes.PositionTotal PositionTotal = Constantes.PositionTotal.Haut;

        /// <summary>
        /// Retourne une valeur limitant le nombre de résultats pour une sublevel, un detail level
        /// </summary>
		public int LimitResults = 0;

        /// <summary>
        /// Défini les conditions de rendu du ligne
        /// </summary>
        public ElementCondition ShowCondition = new ElementCondition();
        /// <summary>
        /// Défini la façon de trier les informations
        /// </summary>
		public DataSetSorter SortDescription = new DataSetSorter(new DataSetSorter.Descriptor[] { new DataSetSorter.Descriptor("", Constantes.ReportSortOrder.Ascending) });
		
		#region Construction
		/// <summary>
		/// Parameterless constructor for serialization; the fields above keep their initial values.
		/// </summary>
		public LevelParameter() { }
        /// <summary>
        /// Constructeur de la classe de niveau
        /// </summary>
        /// <param name="Type">Type d'élément</param>
        public LevelParameter(Constantes.ElementFieldType Type) : base(Type) { }
        /// <summary>
        /// Constructeur de la classe de niveau
        /// </summary>
        /// <param name="Culture">Culture de la spécificité des niveaux</param>
        /// <param name="Order">Odre de tri des niveaux</param>
        /// <param name="UID">identifiant unique global</param>
        /// <param name="Title">titre du niveau</param>
        /// <param name="Name">le nom du niveau</param>
        /// <param name="Legend">la légende du nioveau</param>
        /// <param name="DataType">Type de données</param>
        public LevelParameter(System.Globalization.CultureInfo Culture, int Order, string UID, string Title, string Name, string Legend = "", Constantes.ElementFieldType DataType = Constantes.ElementFieldType.Reference)
            : base(Culture, Order, UID, Title, Name, Legend, DataType) { }
		/// <summary>
		/// Constructeur de la classe de niveau
		/// </summary>
        /// <param name="Culture">Culture de la spécificité des niveaux</param>
        /// <param name="Order">Odre de tri des niveaux</param>
        /// <param name="UID">identifiant unique global</param>
        /// <param name="Title">titre du niveau</param>
        /// <param name="Name">le nom du niveau</param>
        /// <param name="Legend">la légende du nioveau</param>
        /// <param name="DataType">Type de données</param>
        /// <param name="LibRequest">Requette SQL de récupération des données</param>
		public LevelParameter(System.Globalization.CultureInfo Culture, int Order, string UID, string Title, string Name, string Legend, Constantes.ElementFieldType DataType, string LibRequest)
            : base(Culture, Order, UID, Title, Name, Legend, DataType, LibRequest)
        {
		}
		#endregion
    }

}

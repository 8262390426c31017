using System;
using System.Globalization;
using TemplateObjet.ParamsControl;
using TemplateObjet;
using LoadResources;
using VReport.Constantes;
using RepGestionSQL;
using logger;
using VReport.Utilitaires;

namespace VReport.Configuration
{
    /// <summary>
    /// Classe mère abstraite des paramètres élémentaires visuels 
    /// </summary>
    [Serializable]
    public abstract class VisualElementParameter : ElementParameter
    {
        /// <summary>
        /// Libellé/Nom de la donnée sur la base de données - Attention NE CORRESPONDS PAS obligatoirement au titre d'une donnée
        /// Exemple Titre est Chiffre d'affaire et le Nom est CA OU Titre est Qauntités et le Nom est Qtés
        /// </summary>
        public LocalizableString Name = new LocalizableString();

        /// <summary>
        /// Légende de la donnée, prioritaire sur le nom pour la légende complète
        /// </summary>
        public LocalizableString Legend = new LocalizableString();

        /// <summary>
        /// Indique si l'élément doit être visible sur le document imprimé
        /// </summary>
        public bool Visible = true;

        /// <summary>
        /// Position d'affichage pour les donnée de type colonne, point 0 Y d'affichage des données pour les donnée de type survey
        /// </summary>
        public int Order = 0;

        /// <summary>
        /// Indique si le total doit être fournit en colonnes
        /// </summary>
        public bool ProvideTotal = true;

        /// <summary>
        /// Style d'affichage textuel pour cette colonne
        /// </summary>
        public ElementStyle NormalStyle = new ElementStyle();

        /// <summary>
        /// Style d'affichage textuel pour cette colonne dans le cas où la condition StyleCondition est verifiée
        /// </summary>
        public ElementStyle StyleOnCondition = new ElementStyle();

        /// <summary>
        /// Condition d'affichage pour le style StyleOnCondition
        /// </summary>
        public ElementCondition StyleCondition = new ElementCondition();

        /// <summary>
        /// Hauteur des images - en tant que type Photos
        /// </summary>
        public float PhotoHeight = 30F;

        /// <summary>
        /// Parameterless constructor kept for serialization and cloning.
        /// </summary>
        public VisualElementParameter() 
        {
        
        }

        public VisualElementParameter(Constantes.ElementFieldType Type)
        {
            this.Type = Type;
        }
        /// <summary>
        /// CAsse mère des paramètres élémentaires visuels 
        /// </summary>
        public VisualElementParameter(CultureInfo Culture, int Order, String UID, String Title, String Name, string Legend, ElementFieldType DataType)
            : this(DataType)
        {
            this.Order = Order;
            this.Title[Culture] = Title;
            this.Name[Culture] = Name;
            this.Legend[Culture] = Legend;
            // An empty UID leaves the UID set by the base class in place; only a non-empty value
            // overrides it.
            if (UID != "")
                this.UID = UID;
        }
        /// <summary>
        /// CAsse mère des paramètres élémentaires visuels 
        /// </summary>
        public VisualElementParameter(CultureInfo Culture, int Order, String UID, String Title, String Name, string Legend, ElementFieldType DataType, string LibRequest)
            : this(Culture, Order, UID, Title, Name, Legend, DataType)
        {
            this.LibRequest = LibRequest;
        }

        /// <summary>
        /// Returns the complete legend for this element
        /// </summary>
        /// <param name="Culture">Culture to use to render the legend</param>
        /// <returns>Complete legend for this element</returns>
        public override string GetCompleteLegend(CultureInfo Culture)
        {
            string MyLegend = Legend[Culture];
            // An empty legend for this culture falls back to the name, so the legend is never
            // blanker than the name.
            if (MyLegend == "")
                MyLegend = Name[Culture];
            return MyLegend;
        }

        /// <summary>
        /// Comparison delegate for List.Sort on Order; equal orders return 0, so their relative
        /// position is not guaranteed by the sort.
        /// </summary>
        public static int SortByOrder(VisualElementParameter x, VisualElementParameter y)
        {
            if (x.Order < y.Order)
                return -1;
            else if (x.Order > y.Order)
                return 1;
            else
                return 0;
        }



    }
}

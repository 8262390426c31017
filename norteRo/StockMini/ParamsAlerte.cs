using System;

using TemplateObjet;

namespace norteRo.StockMini
{
    /// <summary>
    /// paramêtres d'alertes de réapprovisionnement
    /// </summary>
    public class ParamsAlerte : SerializableXml<ParamsAlerte>
    {
        /// <summary>
        /// Type de l'alerte 0:Qte_Vendue > Coef * Stock, 1:Qte_Vendue &lt; Coef * Stock
        /// </summary>
        public int TypeAlerte = 0;
        
        /// <summary>
        /// Coeficient déclenchant l'alerte
        /// </summary>
        public decimal Coefficient = 0;
    }
}

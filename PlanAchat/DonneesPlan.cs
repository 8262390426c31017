/*
 * A plain data holder of public fields, all starting at zero or empty: seven integer counts, each
 * paired with a decimal amount, three more decimal totals, a Taille string and a list of
 * NiveauxDetail strings.
 */
using System.Collections.Generic;

namespace PlanAchat
{
    public class DonneesPlan
    {
        #region Variables
        public int StockDeb = 0;
        public decimal PaDeb = 0;
        public int StockFin = 0;
        public decimal PaFin = 0;
        public int Cde = 0;
        public decimal PaCde = 0;
        public int StockEncours = 0;
        public decimal PaEncours = 0;
        public int Vte = 0;
        public decimal PaVte = 0;
        public int Vts = 0;
        public decimal PaVts = 0;
        public int QteRestCde = 0;
        public decimal PaRestCde = 0;
        public decimal Ca = 0;
        public decimal Remise = 0;
        public decimal Solde = 0;
        public string Taille = "";
        /// <summary>
        /// Created per instance, so it starts empty rather than null.
        /// </summary>
        public List<string> NiveauxDetail = new List<string>();
        #endregion
    }
}

using System;
using System.Collections.Generic;

namespace GestionVte.Lot
{
    /// <summary>
    /// Edited bundle cell keyed "store-quantity-size"; Qte/Pv are stored values, NewQte/NewPv the
    /// entered ones.
    /// </summary>
    public class DonneeSaisieLot
    {
        public string No_Lot = "";
        public string No_LotPrix = "";
        /// <summary>
        /// Existing component numbers keyed "store-size" (quantity lots) or "model-size" (lots of models); a missing key means a new component.
        /// </summary>
        public Dictionary<String,String> DicNo_LotComposant = new Dictionary<string,string>();
        public string No_Magasin = "";
        public string No_LibTaille = "";
        public string No_Article = "";
        public string No_Critmod = "";
        public string No_Modele = "";

        public Int32 Qte = 0;
        public Int32 NewQte = 0;
        /// <summary>
        /// Number of units per bundle for this cell.
        /// </summary>
        public Int32 QteLot = 0;

        public decimal Pv = 0;
        public decimal NewPv = 0;
        public decimal P100 = 0;
        public decimal Pa_HC = 0;
        public decimal Pamp = 0;
    }
}

/*
 * Holds per-row totals. CHistorique carries stock, reception and sale quantities and amounts for
 * one combination of categories, sub-family, brand, store, model and date. CStock carries a stock
 * quantity and amounts for the same combination, but without a date. CHistorique.CleStock and
 * CStock.Cle build the same dash-joined string, so rows of both kinds can be matched by key.
 * Property setters raise Modif only on a real change, which lets callers tell which rows have
 * changed.
 */
using System;
using TemplateObjet;
using System.Data.SqlClient;
using GestionBase;
using LoadResources;

namespace obteLin
{
    class CHistorique
    {
        public string No_Categorie1 = "";
        public string No_Categorie2 = "";
        public string No_Categorie3 = "";
        public string No_Categorie4 = "";
        public string No_Sous_famille = "";
        public string No_Marque = "";
        public string No_Magasin = "";
        public string No_Modele = "";
        public string Code_Modele = "";

        public int Stock
        {
            get { return (_Stock); }
            // Every tracked property follows this pattern: Modif becomes true only when the new
            // value differs, so assigning the current value leaves the flag untouched.
            set { if (_Stock != value) { _Stock = value; Modif = true; } }
        }
        public decimal StockPa
        {
            get { return (_StockPa); }
            set { if (_StockPa != value) { _StockPa = value; Modif = true; } }
        }
        public decimal StockPv
        {
            get { return (_StockPv); }
            set { if (_StockPv != value) { _StockPv = value; Modif = true; } }
        }

        public int Reception
        {
            get { return (_Reception); }
            set { if (_Reception != value) { _Reception = value; Modif = true; } }
        }
        public decimal ReceptionPa
        {
            get { return (_ReceptionPa); }
            set { if (_ReceptionPa != value) { _ReceptionPa = value; Modif = true; } }
        }
        public decimal ReceptionPv
        {
            get { return (_ReceptionPv); }
            set { if (_ReceptionPv != value) { _ReceptionPv = value; Modif = true; } }
        }

        public int Vente
        {
            get { return (_Vente); }
            set { if (_Vente != value) { _Vente = value; Modif = true; } }
        }
        public int Solde
        {
            get { return (_Solde); }
            set { if (_Solde != value) { _Solde = value; Modif = true; } }
        }
        public decimal VentePa
        {
            get { return (_VentePa); }
            set { if (_VentePa != value) { _VentePa = value; Modif = true; } }
        }
        public decimal VentePv
        {
            get { return (_VentePv); }
            set { if (_VentePv != value) { _VentePv = value; Modif = true; } }
        }
        public decimal VentePvTheo
        {
            get { return (_VentePvTheo); }
            set { if (_VentePvTheo != value) { _VentePvTheo = value; Modif = true; } }
        }

        /// <summary>
        /// Date is formatted with the d specifier, which gives the current culture's short date
        /// pattern, so the key varies with culture and drops the time of day.
        /// </summary>
        public string Cle()
        {
            return string.Format("{0}-{1}-{2}-{3}-{4}-{5}-{6}-{7}-{8:d}", No_Categorie1, No_Categorie2, No_Categorie3, No_Categorie4, No_Sous_famille, No_Marque, No_Magasin, No_Modele, Date);
        }
        public string CleStock()
        {
            return string.Format("{0}-{1}-{2}-{3}-{4}-{5}-{6}-{7}", No_Categorie1, No_Categorie2, No_Categorie3, No_Categorie4, No_Sous_famille, No_Marque, No_Magasin, No_Modele);
        }

        private int _Stock = 0;
        private decimal _StockPa = 0.0M;
        private decimal _StockPv = 0.0M;

        private int _Reception = 0;
        private decimal _ReceptionPa = 0.0M;
        private decimal _ReceptionPv = 0.0M;

        private int _Vente = 0;
        private int _Solde = 0;
        private decimal _VentePa = 0.0M;
        private decimal _VentePv = 0.0M;
        private decimal _VentePvTheo = 0.0M;

        /// <summary>
        /// These fields, like Date, Quarantaine and No_Historique, are plain fields and never raise
        /// Modif.
        /// </summary>
        public int Tmp_Reception = 0;
        public decimal Tmp_ReceptionPa = 0.0M;
        public decimal Tmp_ReceptionPv = 0.0M;

        public string No_Historique = "";
        public DateTime Date = DateTime.MinValue;

        public int Quarantaine = 0;

        /// <summary>
        /// Only the property setters set this, and nothing in this class resets it to false.
        /// </summary>
        public bool Modif = false;

        /// <summary>
        /// Adds this row's sales to the running totals, subtracts its receptions, and stores the
        /// result on the row. Because the totals are ref parameters, passing the same variables to
        /// successive calls carries them from row to row. Example: PStock 10, Vente 3, Reception 5
        /// gives 8, which is stored in Stock and handed back through PStock.
        /// </summary>
        public void DecStock(ref int PStock, ref decimal PStockPa, ref decimal PStockPv)
        {
            PStock = PStock + _Vente - _Reception;
            PStockPa = PStockPa + _VentePa - _ReceptionPa;
            // The sale side uses VentePvTheo here, not VentePv, while the reception side uses
            // ReceptionPv.
            PStockPv = PStockPv + _VentePvTheo - _ReceptionPv;
            Stock = PStock;
            StockPa = PStockPa;
            StockPv = PStockPv;
        }
    }

    /// <summary>
    /// Field initializers give TypeDeRecolte.Jour and HPermanent false until other values are
    /// assigned or deserialized.
    /// </summary>
    public class CronArgsHistorique : SerializableXml<CronArgsHistorique>
    {
        public TypeDeRecolte TypeDeRecolte = TypeDeRecolte.Jour;
        public bool HPermanent = false;
    }

    class CStock
    {
        /// <summary>
        /// Uses the same format and field order as CHistorique.CleStock. Changing one without the
        /// other stops keys from the two classes matching.
        /// </summary>
        public string Cle()
        {
            return string.Format("{0}-{1}-{2}-{3}-{4}-{5}-{6}-{7}", No_Categorie1, No_Categorie2, No_Categorie3, No_Categorie4, No_Sous_famille, No_Marque, No_Magasin, No_Modele);
        }

        public int Stock = 0;
        public decimal Pa = 0.0M;
        public decimal Pv = 0.0M;

        public string No_Categorie1 = "";
        public string No_Categorie2 = "";
        public string No_Categorie3 = "";
        public string No_Categorie4 = "";
        public string No_Sous_famille = "";
        public string No_Marque = "";
        public string No_Magasin = "";
        public string No_Modele = "";
        public string Code_Modele = "";
    }
}

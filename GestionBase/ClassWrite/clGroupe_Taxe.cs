/*
 * Builds a tax group with its taxes, filtered by country and reference date, and uses it to
 * convert prices. Pays_Ref and Date_Ref are forwarded to LTaxes, which places the country filter
 * on DonneeDeRef.AddOn and the date on DonneeDeRef.TauxTaxe. For that reason the factories set
 * both values before Read. The second factory first looks up the store's country.
 */
using System;
using System.Data;
using RepGestionSQL;
using RepGestionBase;
using DalvaFen;
using RepGestionBase.Replication;
namespace GestionBase.ClassWrite
{
    public class LGroupe_Taxe : TClassWrite
    {
        internal string _I_No_Groupe_Taxe = "";

        internal string _C_Libelle;

        internal LTaxes _Taxes = new LTaxes();

        public LGroupe_Taxe()
        {
        }

        public LTaxes Taxes
        {
            get { return _Taxes; }
        }

        public DateTime Date_Ref
        {
            get { return _Taxes.Date_Ref; }
            set { _Taxes.Date_Ref = value; }
        }

        public String Pays_Ref
        {
            get { return _Taxes._Pays_Ref; }
            set { _Taxes.SetPays_Ref(value, GetAliasTable()); }
        }

        public String Libelle
        {
            get { return _C_Libelle; }
            set
            {
                if (_C_Libelle != value)
                {
                    _C_Libelle = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Divides by 1 + the rate of the first TVA tax and rounds to Round decimals; for example,
        /// PV 120 at 0.2 with Round 2 gives 100.00. Without a TVA tax, PV is returned unrounded.
        /// </summary>
        public decimal CalculHT(decimal PV, Int32 Round)
        {
            foreach (LTaxe Taxe in _Taxes)
            {
                if (Taxe.TypeTaxe == TypeTaxe.TVA)
                {
                    return Decimal.Round((PV / (1 + Taxe.TauxTaxe.Taux)), Round);
                }
            }
            return PV;
        }

        /// <summary>
        /// Multiplies by 1 + the rate of the first TVA_NF tax, so 100 at 0.2 with Round 2 gives
        /// 120.00; without one, PV is returned unchanged.
        /// </summary>
        public decimal CalculTTC(decimal PV, Int32 Round)
        {
            foreach (LTaxe Taxe in _Taxes)
            {
                if (Taxe.TypeTaxe == TypeTaxe.TVA_NF)
                {
                    return Decimal.Round((PV * (1 + Taxe.TauxTaxe.Taux)), Round);
                }
            }
            return PV;
        }

        public static LGroupe_Taxe CreateOnGroupe_Taxe(String No_Groupe_Taxe, String No_Pays, DateTime Date_Vte, SQLDirectReader Source)
        {
            LGroupe_Taxe Groupe_Taxe = new LGroupe_Taxe();

            Groupe_Taxe.Traitment = Source;
            Groupe_Taxe.Pays_Ref = No_Pays;
            Groupe_Taxe.Date_Ref = Date_Vte;
            // A model without a tax group (read as "%nil%") has no taxes to read.
            if (No_Groupe_Taxe != "%nil%")
                Groupe_Taxe.Read(String.Format("groupe_taxe.no_groupe_taxe = '{0}'", (No_Groupe_Taxe ?? "").Replace("'", "''")));

            return Groupe_Taxe;
        }

        public static LGroupe_Taxe CreateOnGroupe_Taxe(String No_Groupe_Taxe, DateTime Date_Vte, String No_Magasin, SQLDirectReader Source)
        {
            string No_Pays = "";
            // Convert.ToString turns a null result into an empty country number, and the command
            // is closed in finally even when the query throws.
            IDbCommand Command = Source.CreateCommand(String.Format("SELECT no_pays FROM magasin WHERE no_magasin = '{0}'", (No_Magasin ?? "").Replace("'", "''")));
            try
            {
                No_Pays = Convert.ToString(Command.ExecuteScalar());
            }
            finally
            {
                Source.CloseCommand(Command);
            }

            LGroupe_Taxe Groupe_Taxe = new LGroupe_Taxe();

            Groupe_Taxe.Traitment = Source;
            Groupe_Taxe.Pays_Ref = No_Pays;
            Groupe_Taxe.Date_Ref = Date_Vte;
            Groupe_Taxe.Read(String.Format("groupe_taxe.no_groupe_taxe = '{0}'", (No_Groupe_Taxe ?? "").Replace("'", "''")));

            return Groupe_Taxe;
        }

    }

    public class LTaxes : TClassWrites<LTaxe>
    {
        /// <summary>
        /// Country filter value; it stays "0" until SetPays_Ref is called.
        /// </summary>
        internal String _Pays_Ref = "0";

        public LTaxes()
        {    
            
        }
        
        /// <summary>
        /// Nothing is stored here: the reference date is read from and set on DonneeDeRef.TauxTaxe,
        /// passing this table's alias.
        /// </summary>
        public DateTime Date_Ref
        {
            get { return DonneeDeRef.TauxTaxe.Date_Ref; }
            set { DonneeDeRef.TauxTaxe.SetDate_Ref(value, GetAliasTable()); }
        }

        public String Pays_Ref
        {
            get { return _Pays_Ref; }
        }

        /// <summary>
        /// Keeps the country and replaces DonneeDeRef.AddOn with a condition on the no_pays column
        /// of DonneeDeRef's alias table, with single quotes doubled.
        /// </summary>
        public void SetPays_Ref(String Pays_Ref, String AliasGroupeTaxe)
        {
            _Pays_Ref = Pays_Ref;
            DonneeDeRef.AddOn = string.Format("{1}.no_pays = '{0}'", (_Pays_Ref ?? "").Replace("'", "''"), DonneeDeRef.GetAliasTable(), AliasGroupeTaxe);
        }
        
    }
}

/*
 * Tax records for a tax group and country, each paired with an LTauxTaxe that holds a dated rate.
 * Ordre is stored as text and also decides the tax kind through TypeTaxe. LTauxTaxe.SetDate_Ref
 * restricts the joined rate to the one in force at a reference date.
 */
using System;
using System.Xml.Serialization;
using DalvaFen;
using TemplateObjet;

namespace GestionBase.ClassWrite
{
    public class LTaxe : TClassWrite
    {
        internal string _I_No_Taxe = "";

        /// <summary>
        /// The rate row joined to this tax; SetDate_Ref on it decides which dated row is read.
        /// </summary>
        internal LTauxTaxe _TauxTaxe = new LTauxTaxe();
        public LTauxTaxe TauxTaxe { get { return _TauxTaxe; } }

        internal string _C_No_Groupe_Taxe;
        public string No_Groupe_Taxe
        {
            get { return _C_No_Groupe_Taxe; }
            set
            {
                if (_C_No_Groupe_Taxe != value)
                {
                    _C_No_Groupe_Taxe = value;
                    _Modifier = true;
                }
            }
        }

        internal string _C_No_Pays;
        public string No_Pays
        {
            get { return _C_No_Pays; }
            set
            {
                if (_C_No_Pays != value)
                {
                    _C_No_Pays = value;
                    _Modifier = true;
                }
            }
        }

        internal string _C_Ordre;
        public string Ordre
        {
            get { return _C_Ordre; }
            set
            {
                if (_C_Ordre != value)
                {
                    _C_Ordre = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Converts the Ordre text to an int and then to TypeTaxe. A null Ordre gives 0, and text
        /// that is not a number makes Convert.ToInt32 throw.
        /// </summary>
        public TypeTaxe TypeTaxe { get{ return (TypeTaxe)Convert.ToInt32(_C_Ordre); } }
    }

    /// <summary>
    /// One dated tax rate, linked to its tax by No_Taxe.
    /// </summary>
    public class LTauxTaxe : TClassWrite
    {
        internal string _I_No_TauxTaxe = "";

        internal string _C_No_Taxe;
        public string No_Taxe
        {
            get { return _C_No_Taxe; }
            set
            {
                if (_C_No_Taxe != value)
                {
                    _C_No_Taxe = value;
                    _Modifier = true;
                }
            }
        }
        internal DateTime _C_Date;
        public DateTime Date 
        {
            get { return _C_Date; }
            set
            {
                if (_C_Date != value)
                {
                    _C_Date = value;
                    _Modifier = true;
                }
            }
        }

        internal decimal _C_Taux = new decimal(0);
        public decimal Taux
        {
            get { return _C_Taux; }
            set
            {
                if (_C_Taux != value)
                {
                    _C_Taux = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Stays MinValue until SetDate_Ref is called; it has no setter of its own.
        /// </summary>
        internal DateTime _Date_Ref = DateTime.MinValue;
        public DateTime Date_Ref
        {
            get { return _Date_Ref; }
        }

        /// <summary>
        /// Sets AddOn so that only the row with the latest date on or before Date_Ref is joined,
        /// counting only DeQuarantaine rows of the tax under alias AliasTaxe. With rates dated day
        /// 1 and day 100 and a reference of day 50, the day 1 rate is used.
        /// </summary>
        public void SetDate_Ref(DateTime Date_Ref, string AliasTaxe)
        {
            _Date_Ref = Date_Ref;
            AddOn = string.Format("{1}.date IN (SELECT MAX(tt.date) FROM tauxtaxe AS tt WHERE tt.date <= '{0}' AND tt.no_taxe = {2}.no_taxe AND tt.quarantaine = '{3}') AND {1}.quarantaine = '{3}' AND {1}.no_taxe = {2}.no_taxe",
                DalvaFen.StringSQL.FormatSQLDate(_Date_Ref), this.GetAliasTable(), AliasTaxe, (int)TypeQuarantaine.DeQuarantaine);
        }
    }
}

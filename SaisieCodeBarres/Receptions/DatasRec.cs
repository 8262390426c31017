/*
 * Holds the header of a barcode reception entry and turns it into database instructions. Each
 * field starts with a default: the date is the time of construction, the collection is the current
 * user's default collection, and the coefficient is one. GetInstructionAdd and
 * GetInstructionUpdate pass these fields to GestionBase builders. Both builders receive "%nil%" in
 * place of an empty collection. IsSame lets a caller check whether two headers differ before
 * building an update.
 */
using System;
using System.Collections.Generic;

using DalvaFen;
using LienSGBDM;
using RepGestionBase.Replication;
using AvControl;

namespace SaisieCodeBarres.Receptions
{
    public class DatasRec
    {
        #region WorkingDatas

        #region Reference
        public string Reference
        {
            get { return _Reference; }
            set { _Reference = value;  }
        }
        private string _Reference = "";
        #endregion

        #region Type
        public OpRec Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        private OpRec _Type = OpRec.Aucun;
        #endregion
        
        #region Date
        public DateTime Date
        {
            get { return _Date; }
            set { _Date = value; }
        }
        /// <summary>
        /// Set once at construction and includes the time of day; IsSame compares the full value,
        /// so two headers built moments apart differ unless Date is copied.
        /// </summary>
        private DateTime _Date = DateTime.Now;
        #endregion
        
        #region Libelle
        public string Libelle
        {
            get { return _Libelle; }
            set { _Libelle = value; }
        }
        private string _Libelle = "";
        #endregion
        
        #region No_Collection
        public string No_Collection
        {
            get { return _No_Collection; }
            set { _No_Collection = value; }
        }
        /// <summary>
        /// Read at each construction, so Parametre.CurrentUser and its parameters must already be
        /// loaded before any DatasRec is created.
        /// </summary>
        private string _No_Collection = Parametre.CurrentUser.Params.Comportement.CollectionDefaut;
        #endregion
        
        #region No_Magasin
        public string No_Magasin
        {
            get { return _No_Magasin; }
            set { _No_Magasin = value; }
        }

        private string _No_Magasin = "";
        #endregion
        
        #region Coeff
        public decimal Coeff
        {
            get { return _Coeff; }
            set { _Coeff = value; }
        }
        /// <summary>
        /// Defaults to one, so a header whose coefficient is never set passes 1 to both instruction
        /// builders.
        /// </summary>
        private decimal _Coeff = Decimal.One;
        #endregion

        #region ToRefresh

        public ListeSaisie ToRefresh
        {
            get { return _ToRefresh; }
            set { _ToRefresh = value; }
        }
        private ListeSaisie _ToRefresh = null;
        #endregion

        #region CdesLiees
        public List<string> CdesLiees
        {
            get { return _CdesLiees; }
            set { _CdesLiees = value; }
        }
        /// <summary>
        /// The setter replaces the list reference rather than copying it, and both instruction
        /// builders receive this same list.
        /// </summary>
        private List<string> _CdesLiees = new List<string>();
        #endregion

        #region MAJ
        public OpMaj MAJ
        {
            get { return _MAJ; }
            set { _MAJ = value; }
        }
        private OpMaj _MAJ = OpMaj.NonMisAJour;
        #endregion

        /// <summary>
        /// Flag levé si on a du s'occuper d'au moins une modif de l'entête
        /// </summary>
        public bool bHasBeenModified = false;
        #endregion

        public DatasRec()
        {
        }

        /// <summary>
        /// Builds an insert from the header plus one line (code, quantity, pa, pv). An empty
        /// collection becomes "%nil%", while any other value, such as "C01", is passed unchanged.
        /// </summary>
        public Instruction GetInstructionAdd(string code, int qty, decimal pa, decimal pv)
        {
            string sCompCollection = "%nil%";
            if (_No_Collection != "")
                sCompCollection = _No_Collection; 
            return GestionBase.Add.EntRecBar(_Libelle, sCompCollection, _No_Magasin, _Date, _Coeff, _Type,
                code, qty, pa, pv, _CdesLiees);
        }
        /// <summary>
        /// Carries no line data; _Reference is passed last alongside the header fields. Note that
        /// _Type comes before _No_Magasin here, unlike the add call.
        /// </summary>
        public Instruction GetInstructionUpdate()
        {
            string sCompCollection = "%nil%";
            if (_No_Collection != "")
                sCompCollection = _No_Collection;
            return GestionBase.Update.EntRecBar(_Libelle, sCompCollection,
                _Type, _No_Magasin, _Date, _Coeff, _CdesLiees, _Reference);
        }

        /// <summary>
        /// Compares seven header fields with exact equality; string comparisons are ordinal and
        /// case-sensitive. CdesLiees, MAJ, ToRefresh and bHasBeenModified are not compared, so
        /// headers differing only in linked orders count as the same. A null Other throws on the
        /// first comparison.
        /// </summary>
        public bool IsSame(DatasRec Other)
        {
            if (_Reference != Other.Reference)
                return false;

            if (_No_Collection != Other.No_Collection)
                return false;

            if (_No_Magasin != Other.No_Magasin)
                return false;

            if (_Libelle != Other.Libelle)
                return false;

            if (_Coeff != Other.Coeff)
                return false;

            if (_Date != Other.Date)
                return false;

            if (_Type != Other.Type)
                return false;

            return true;
        }
    }
}

/*
 * Holds the header values of a price change and turns them into GestionBase instructions: one that
 * adds a barcode with its price, and one that updates the header under its Reference. Any empty
 * collection, store or sale-plan number is sent as "%nil%" rather than an empty string. IsSame
 * compares two instances field by field.
 */
using System;
using Parametre;
using RepGestionBase.Replication;

namespace SaisieCodeBarres.ChangementPrix
{
    public class DatasChg
    {
        private string _Reference = "";
        private DateTime _Date = System.DateTime.Now;
        private string _Libelle = "";
        /// <summary>
        /// Read from the current user's settings each time an instance is built, so those settings
        /// must already be loaded.
        /// </summary>
        private string _No_Collection = Parametre.CurrentUser.Params.Comportement.CollectionDefaut;
        private string _No_Magasin = "";
        private string _No_PlanSolde = "";
        private int _NDemarque = 1;
        public Boolean bHasBeenModified = false;
        private ListeSaisie _ToRefresh;


        public string Reference
        {
            get { return _Reference; }
            set { _Reference = value; }
        }
        public int NDemarque
        {
            get { return _NDemarque; }
            set { _NDemarque = value; }
        }
        public string No_Collection
        {
            get { return _No_Collection; }
            set { _No_Collection = value; }
        }
        public string No_Magasin
        {
            get { return _No_Magasin; }
            set { _No_Magasin = value; }
        }
        public string Libelle
        {
            get { return _Libelle; }
            set { _Libelle = value; }
        }
        public string No_PlanSolde
        {
            get { return _No_PlanSolde; }
            set { _No_PlanSolde = value; }
        }
        public DateTime Date
        {
            get { return _Date; }
            set { _Date = value; }
        }
        public ListeSaisie ToRefresh
        {
            get { return _ToRefresh; }
            set { _ToRefresh = value; }
        }
        public DatasChg()
        {
        }

        /// <summary>
        /// Code and PV are passed per call, while every other value comes from this instance;
        /// Reference is not sent. For example, No_Magasin "" goes out as "%nil%", while "12" goes
        /// out unchanged.
        /// </summary>
        public Instruction GetInstructionAdd(String Code, Decimal PV)
        {
            String sCollection = "%nil%";
            if (_No_Collection != "")
                sCollection = _No_Collection;

            String sMagasin = "%nil%";
            if (_No_Magasin != "")
                sMagasin = _No_Magasin;

            String sPlanSolde = "%nil%";
            if (_No_PlanSolde != "")
                sPlanSolde = _No_PlanSolde;
            return GestionBase.Add.EntPrixBar(_Libelle, sCollection, sMagasin, _Date, sPlanSolde, Code, PV, _NDemarque);
        }
        /// <summary>
        /// The same "%nil%" substitution applies here, but the order differs from the add call
        /// (plan, store, collection) and Reference is included.
        /// </summary>
        public Instruction GetInstructionUpdate()
        {
            String sCollection = "%nil%";
            if (_No_Collection != "")
                sCollection = _No_Collection;

            String sMagasin = "%nil%";
            if (_No_Magasin != "")
                sMagasin = _No_Magasin;

            String sPlanSolde = "%nil%";
            if (_No_PlanSolde != "")
                sPlanSolde = _No_PlanSolde;
            return GestionBase.Update.EntPrixBar(_Libelle, sPlanSolde, sMagasin, sCollection, _Date, _Reference, _NDemarque);
             
        }

        /// <summary>
        /// Compares the seven data fields only, ignoring bHasBeenModified and ToRefresh. Date must
        /// match to the tick, time included. A null Other throws.
        /// </summary>
        public bool IsSame(DatasChg Other)
        {
            if (_Reference != Other._Reference)
                return false;
            if (_No_Collection != Other._No_Collection)
                return false;
            if (_No_Magasin != Other._No_Magasin)
                return false;
            if (_No_PlanSolde != Other._No_PlanSolde)
                return false;
            if (_Libelle != Other._Libelle)
                return false;
            if (_Date != Other._Date)
                return false;
            if (_NDemarque != Other._NDemarque)
                return false;
            return true;
        }
    }
}

/*
 * Holds the header of one inventory barcode entry and turns it into replication instructions.
 * GetInstructionAdd builds an add for one scanned code and quantity. GetInstructionUpdate builds
 * an update keyed by Reference. IsSame compares two headers field by field.
 */
using System;
using GestionBase;
using RepGestionBase.Replication;

namespace SaisieCodeBarres.Inventaire
{
    public class DatasInv
    {
        private string _Reference = "";
        private string _No_Inventaire = "";
        private string _No_Magasin = "";
        private string _Libelle = "";
        /// <summary>
        /// Defaults to the moment the object is constructed, not the moment an instruction is
        /// built.
        /// </summary>
        private DateTime _Date = DateTime.Now;
        private ListeSaisie _ToRefresh;
        public bool bHasBeenModified = false;

        #region Accesseurs/Méthodes publiques
        public string Reference
        {
            get { return _Reference; }
            set { _Reference = value; }
        }
        public string No_Inventaire
        {
            get { return _No_Inventaire; }
            set { _No_Inventaire = value; }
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
        public Instruction GetInstructionAdd(string Code, int Qty)
        {
            // An empty inventory number is sent as "%nil%", so "" is never passed on; a null
            // number is not equal to "", so it is passed as null.
            string StrNoInv = "%nil%";

            if (_No_Inventaire != "")
                StrNoInv = _No_Inventaire;

            return Add.EntInvBar(_Libelle, StrNoInv, _No_Magasin, _Date, Code, Qty);
        }
        public Instruction GetInstructionUpdate()
        {
            string StrNoInv = "%nil%";

            if (_No_Inventaire != "")
                StrNoInv = _No_Inventaire;

            // Reference identifies the row to update, and Libelle, the inventory number,
            // No_Magasin and Date are passed alongside it; ToRefresh is not used.
            return Update.EntInvBar(_Libelle, StrNoInv, _No_Magasin, _Date, _Reference);
        }
        /// <summary>
        /// Uses ordinal string equality and exact DateTime equality and ignores ToRefresh and
        /// bHasBeenModified; a null Other throws NullReferenceException.
        /// </summary>
        public bool IsSame(DatasInv Other)
        {
            if (_Reference != Other._Reference) return false;
            if (_No_Inventaire != Other._No_Inventaire) return false;
            if (_No_Magasin != Other._No_Magasin) return false;
            if (_Libelle != Other.Libelle) return false;
            if (_Date != Other.Date) return false;
            return true;
        }
        #endregion
    }
}

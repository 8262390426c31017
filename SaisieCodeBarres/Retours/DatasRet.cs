/*
 * Holds the editable header values of a barcode movement entry and turns them into replication
 * instructions. The fields start from defaults: the current time, the user's default collection,
 * empty strings, and zero for type and maj. GetInstructionAdd and GetInstructionUpdate pass these
 * values to the GestionBase builders. IsSame compares them field by field, so a caller can tell
 * whether an edit changed anything.
 */
using System;
using RepGestionBase.Replication;
using DalvaFen;

namespace SaisieCodeBarres.Retours
{
    public class DatasRet
    {
        private string _Reference = "";
        private OpMvt _Type = 0;
        private DateTime _Date = DateTime.Now;
        private string _Libelle = "";
        /// <summary>
        /// Read from the current user's parameters whenever an instance is built, so every new copy
        /// starts with that collection until a caller overwrites it.
        /// </summary>
        private string _No_Collection = Parametre.CurrentUser.Params.Comportement.CollectionDefaut;
        private string _No_Magasin = "";

        private OpMaj _MAJ = 0;

        /// <summary>
        /// Never read in this class; callers set it on a copy that carries edits.
        /// </summary>
        public bool bHasBeenModified = false;

        #region Properties
        public string Reference
        {
            get { return _Reference; }
            set { _Reference = value; }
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

        public OpMvt Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        public DateTime Date
        {
            get { return _Date; }
            set { _Date = value; }
        }


        private ListeSaisie _ToRefresh;

        public ListeSaisie ToRefresh
        {
            get { return _ToRefresh; }
            set { _ToRefresh = value; }
        }

        public OpMaj MAJ
        {
            get { return _MAJ; }
            set { _MAJ = value; }
        }
        #endregion
        public DatasRet()
        {
		}

		public Instruction GetInstructionAdd(string Code, int Qty)
        {
            // An empty collection is sent as the "%nil%" marker. For example, "" becomes "%nil%"
            // while "C01" passes unchanged. A null collection is not equal to "", so it is passed
            // on as null.
            string sNo_Collection = "%nil%";
            if (_No_Collection != "") sNo_Collection = _No_Collection;
            // The barcode and quantity go into the same add instruction. Here the type comes after
            // the date, unlike in the update call.
            return GestionBase.Add.EntMvtBar(_Libelle, sNo_Collection, _No_Magasin, _Date, _Type, Code, Qty);
        }

        public Instruction GetInstructionUpdate()
        {
            string sNo_Collection = "%nil%";
            if (_No_Collection != "") sNo_Collection = _No_Collection;

            // The update is keyed on _Reference, so it needs a loaded or created reference.
            return GestionBase.Update.EntMvtBar(_Libelle, sNo_Collection, _Type, _No_Magasin, _Date, _Reference);

        }

        /// <summary>
        /// Compares six fields; MAJ, ToRefresh and bHasBeenModified are ignored. Dates must match
        /// to the tick, and a null Other throws.
        /// </summary>
        public bool IsSame(DatasRet Other)
        {
            if (_Reference != Other.Reference)
                return false;

            if (_No_Collection != Other.No_Collection)
                return false;

            if (_No_Magasin != Other.No_Magasin)
                return false;

            if (_Libelle != Other.Libelle)
                return false;

            if (_Date != Other.Date)
                return false;

            if (_Type != Other.Type)
                return false;

            return true;
        }
    }
}

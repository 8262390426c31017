/*
 * Holds the header fields of a barcode transfer entry and turns them into replication
 * instructions. GetInstructionAdd builds an insert through GestionBase.Add.EntTraBar and attaches
 * one "lientrabar" link per selected header number. GetInstructionUpdate builds an update and,
 * when asked, rewrites the links only if the current selection differs from the old one. IsSame
 * compares the fields with another instance and applies the same selection check.
 */
using System;
using System.Collections.Generic;


namespace SaisieCodeBarres.Transfert
{
    public class DatasTra
    {
        private ListeSaisie _ToRefresh;


        private String _Reference = "";
        public String Reference
        {
            get
            {
                return _Reference;
            }
            set
            {
                _Reference = value;
            }
        }


        private DalvaFen.OpTra _Type = DalvaFen.OpTra.Vente;
        private DateTime _Date = DateTime.Now;
        /// <summary>
        /// Evaluated on each construction, so a new instance takes the current user's default
        /// collection at that moment.
        /// </summary>
        private String _No_Collection = Parametre.CurrentUser.Params.Comportement.CollectionDefaut;
        private String _Libelle = "";
        private Decimal _Coeff = 1;

        private DalvaFen.OpMaj _MAJ = DalvaFen.OpMaj.NonMisAJour;
       
        /// <summary>
        /// The header numbers currently selected; each becomes one link row when instructions are
        /// built.
        /// </summary>
        public List<String> _NoEnteteTraSelected = new List<string>();
        /// <summary>
        /// The selection as it was before editing; it is only compared with _NoEnteteTraSelected to
        /// detect a change and is never written out.
        /// </summary>
        public List<String> _OldNoEnteteTraSelected = new List<string>();

        public DatasTra()
        {
        }

        public RepGestionBase.Replication.Instruction GetInstructionAdd(string Code, int Qty, string MagEmet, string MagRecept)
        {
            // An empty collection is sent as the literal "%nil%" rather than as an empty string.
            string No_Collection = "%nil%";
            if (_No_Collection != "") No_Collection = _No_Collection;
             RepGestionBase.Replication.Instruction INS = GestionBase.Add.EntTraBar(_Libelle, No_Collection, _Date,_Coeff,_Type, Code, Qty, MagEmet, MagRecept);
               
                // An empty selection yields the insert instruction with no child link
                // instructions.
                foreach (string NoEnteteTra in _NoEnteteTraSelected)
                {
                    // Unlike the update path, these links carry only no_enttra and do not set
                    // no_enttrabar.
                    RepGestionBase.Replication.InstInsLien InsLien = new RepGestionBase.Replication.InstInsLien("lientrabar", new RepGestionBase.Replication.Field[] { new RepGestionBase.Replication.Field("no_enttra", NoEnteteTra) });
                    INS.Instructions.Add(InsLien);
                }
                return INS;
        }
        public RepGestionBase.Replication.Instruction GetInstructionUpdate(bool GestionListe)
        {
            string No_Collection = "%nil%";
            if (_No_Collection != "") No_Collection = _No_Collection;
            RepGestionBase.Replication.Instruction INS = GestionBase.Update.EntTraBar(_Libelle, No_Collection, _Type, _Date, _Coeff, _Reference);

            // When GestionListe is false, the links are left untouched whatever the selection
            // holds.
            if(GestionListe)
                {
                    bool isDiff=false;
                    // The lists count as equal when their counts match and every old number is
                    // contained in the new list. With duplicates, old [A,A,B] and new [A,B,B] are
                    // seen as the same.
                    if (_OldNoEnteteTraSelected.Count != _NoEnteteTraSelected.Count)
                        isDiff = true;
                    else
                    {
                        foreach (string NoEnteteTra in _OldNoEnteteTraSelected)
                        {
                            if (!_NoEnteteTraSelected.Contains(NoEnteteTra))
                            { isDiff = true; break; }
                        }
                    }


                    if (isDiff)
                    {

                        // All existing links for _Reference are removed first, then the full new
                        // selection is re-added; adding the inserts before this delete would lose
                        // them.
                        RepGestionBase.Replication.InstDeleteLien INSDELETE = new RepGestionBase.Replication.InstDeleteLien("lientrabar", _Reference, "no_enttrabar");
                        INS.Instructions.Add(INSDELETE);
                        foreach (string NoEnteteTra in _NoEnteteTraSelected)
                        {
                            // Each re-added link sets both no_enttra and no_enttrabar =
                            // _Reference.
                            RepGestionBase.Replication.InstInsLien InsLien = new RepGestionBase.Replication.InstInsLien("lientrabar", new RepGestionBase.Replication.Field[] { new RepGestionBase.Replication.Field("no_enttra", NoEnteteTra),
                                                                                                                                                                                    new RepGestionBase.Replication.Field("no_enttrabar", _Reference)});
                            INS.Instructions.Add(InsLien);
                        }
                    }
                }
                return INS;
        }

        public  bool IsSame(DatasTra Other)
        {
            // Returns false at the first field that differs. Libelle is compared without regard to
            // case; the other fields are compared exactly, and Date includes the time part.
            if (_Reference != Other.Reference) return false;
            else if (_No_Collection != Other.No_Collection) return false;
            else if (_Libelle.ToLower () != Other.Libelle.ToLower()) return false;
            else if (_Coeff != Other.Coeff) return false;
            else if (_Date != Other.Date) return false;
            else if (_Type != Other.Type) return false;
            else
            {
                // The selection check reads only this instance's own old and new lists; Other's
                // lists are never consulted.
                bool isDiff = false;
                if (_OldNoEnteteTraSelected.Count != _NoEnteteTraSelected.Count)
                    isDiff = true;
                else
                {
                    foreach (string NoEnteteTra in _OldNoEnteteTraSelected)
                    {
                        if (!_NoEnteteTraSelected.Contains(NoEnteteTra))
                        { isDiff = true; break; }
                    }
                }
                if (isDiff)
                    return false;
                else
                    return true;

            }
        }

        public DateTime Date
        {
            get { return _Date; }
            set { _Date = value; }

        }


        public String Libelle
        {
            get { return _Libelle; }
            set { _Libelle = value; }
        }
        public  Decimal Coeff
        {
            get { return _Coeff; }
            set { _Coeff = value; }
        }
        public  DalvaFen.OpTra Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        public String No_Collection
        {
            get
            {
                return _No_Collection;
            }
            set
            {
                _No_Collection = value;
            }
        }
        public ListeSaisie ToRefresh
        {
            get
            {
                return _ToRefresh;
            }
            set
            {
                _ToRefresh = value;
            }
        }
        public DalvaFen.OpMaj MAJ
        {
            get
            {
                return _MAJ;
            }
            set
            {
                _MAJ = value;
            }
        }
    }
}

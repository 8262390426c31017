/*
 * Holds one stock-movement header as column fields with change tracking, and REntMvt builds on it.
 * Each public setter compares the new value with the stored field, after lowercasing it for most
 * strings, and sets _Modifier only when they differ, so assigning an unchanged value leaves the
 * record clean. The constructor fills in defaults and installs two automatic calculators.
 * AutoFields removes the pa, pv and pvht columns from the field list, so PA, PV and PVHT can be
 * read but are never written through those fields.
 */
using System;
using System.Collections.Generic;

using RepGestionSQL;
using DalvaFen;
using RepGestionBase.Replication;
using GestionBase.ClassWrite.StuctureTable;

namespace GestionBase.ClassWrite {
    /// <summary>
    /// <para>Cette classe et ses descendantes modélisent les Mouvements de stock.</para> 
    /// <para>Des conversions Table->Classe et des instructions sont fournies.</para>
    /// </summary>
    /// <remarks>
    /// <review>27/05/2007</review>
    /// </remarks>
    public class AEntMvt : TClassWrite
    {
        /// <summary>
        /// Internal number of the header. The constructor sets it to an empty string and
        /// REntMvt.SetNoInterne replaces it, with no public setter and no change tracking.
        /// </summary>
        internal string _I_No_EntMvt;
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        internal string _C_No_Collection;
        internal string _C_No_Magasin;
        internal string _C_No_Entcde;
        internal string _C_No_Double_Monnaie;
        internal string _C_No_Entech;
        internal string _C_No_Fournisseur;
        internal string _C_Entmulti;
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        internal string _C_Code_Ent;
        internal string _C_Libelle;
        internal DateTime _C_Date_Ent;
        /// <summary>
        /// Stored as an int and exposed as TypeMvt through Flag_Type; the constructor defaults it
        /// to VenteComptoir.
        /// </summary>
        internal int _C_Flag_Type;
        internal decimal _C_Frais;
        internal bool _C_Multi;
        internal decimal _C_Parite;
        internal decimal _C_Coef_Pa;
        internal int _C_MAJ;
        /// <summary>
        /// Bit field: REntMvt.TSaisieRecCde keeps its value in the lowest three bits, so any other
        /// use of this flag has to leave those bits untouched.
        /// </summary>
        internal int _C_Flag;
        internal string _C_Tag;
        /// <summary>
        /// _C_Pa, _C_Pv and _C_Pvht have getters only (PA, PV, PVHT). The constructor zeroes them
        /// and AutoFields removes their columns from the fields to write.
        /// </summary>
        internal decimal _C_Pa;
        internal decimal _C_Pv;
        internal decimal _C_Pvht;

        public decimal PVHT
        {
            get { return _C_Pvht; }
        }

        public decimal PV
        {
            get { return _C_Pv; }
        }

        public decimal PA
        {
            get { return _C_Pa; }
        }
        #region Champs accessible
        #region Champ concernant les Transaction
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public string TagMvt
        {
            get { return _C_Tag; }
            set 
            { 
                // The comparison is made against the lowercased value, so assigning "ABC" when
                // "abc" is stored changes nothing and leaves _Modifier as it was; a null value
                // throws from ToLower.
                if (_C_Tag != value.ToLower()) { _C_Tag = value.ToLower(); _Modifier = true; }
            }
        }
        #endregion
        #region Champ concernant les Empoutipages
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public string No_Collection
        {
            get { return _C_No_Collection; }
            set 
            { 
                if (_C_No_Collection != value.ToLower()) { _C_No_Collection = value.ToLower(); _Modifier = true; }
            }
        }

        public string No_Magasin
        {
            get { return _C_No_Magasin; }
            set 
            { 
                if (_C_No_Magasin != value.ToLower()) { _C_No_Magasin = value.ToLower(); _Modifier = true; }
            }
        }

        public string No_Entcde
        {
            get { return _C_No_Entcde; }
            set 
            { 
                if (_C_No_Entcde != value.ToLower()) { _C_No_Entcde = value.ToLower(); _Modifier = true; }
            }
        }

        public string No_Double_Monnaie
        {
            get { return _C_No_Double_Monnaie; }
            set 
            { 
                if (_C_No_Double_Monnaie != value.ToLower()) { _C_No_Double_Monnaie = value.ToLower(); _Modifier = true; }
            }
        }

        public string No_Entech
        {
            get { return _C_No_Entech; }
            set 
            { 
                if (_C_No_Entech != value.ToLower()) { _C_No_Entech = value.ToLower(); _Modifier = true; }
            }
        }

        public string No_Fournisseur
        {
            get { return _C_No_Fournisseur; }
            set 
            { 
                if (_C_No_Fournisseur != value.ToLower()) { _C_No_Fournisseur = value.ToLower(); _Modifier = true; }
            }
        }

        public string Entmulti
        {
            get { return _C_Entmulti; }
            set 
            { 
                // Case is kept: unlike the other key setters, the value is neither lowercased nor
                // passed through ToLower, so null can be stored here without an exception.
                if (_C_Entmulti != value) { _C_Entmulti = value; _Modifier = true; }
            }
        }
        #endregion
        #region Champ des Generalité de l'entrée de mouvement
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public string Code_Ent
        {
            get { return _C_Code_Ent; }
            set 
            { 
                if (_C_Code_Ent != value.ToLower()) { _C_Code_Ent = value.ToLower(); _Modifier = true; }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public string Libelle
        {
            get { return _C_Libelle; }
            set 
            { 
                // The label is lowercased as well, so "Réception" is stored as "réception".
                if (_C_Libelle != value.ToLower()) { _C_Libelle = value.ToLower(); _Modifier = true; }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public DateTime Date_Ent
        {
            get { return _C_Date_Ent; }
            set 
            { 
                // DateTime equality includes the time of day, so the same date at a different hour
                // still marks the record modified.
                if (_C_Date_Ent != value) { _C_Date_Ent = value; _Modifier = true; }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public TypeMvt Flag_Type
        {
            // The cast accepts any stored int, including values with no named TypeMvt member;
            // REntMvt compares this value numerically against 255.
            get { return (TypeMvt)_C_Flag_Type; }
            set 
            { 
                if (_C_Flag_Type != (int) value) { _C_Flag_Type = (int) value; _Modifier = true; }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public decimal Frais
        {
            get { return _C_Frais; }
            set 
            { 
                if (_C_Frais != value) { _C_Frais = value; _Modifier = true; }
            }
        }
        #endregion
        #region Champ concernant les commutation de monnaie
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public bool Multi
        {
            get { return _C_Multi; }
            set 
            { 
                if (_C_Multi != value) { _C_Multi = value; _Modifier = true; }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public decimal Parite
        {
            get { return _C_Parite; }
            set 
            { 
                if (_C_Parite != value) { _C_Parite = value; _Modifier = true; }
            }
        }
        #endregion
        #region Champ concernant les chiffres
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public decimal Coef_Pa
        {
            get { return _C_Coef_Pa; }
            set 
            { 
                if (_C_Coef_Pa != value) { _C_Coef_Pa = value; _Modifier = true; }
            }
        }
        #endregion
        #region Champ concernant les statistique
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public int MAJ
        {
            get { return _C_MAJ; }
            set 
            { 
                if (_C_MAJ != value) { _C_MAJ = value; _Modifier = true; }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Constructeur usuel d'un mouvement
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>
        public AEntMvt()
        {
            _I_No_EntMvt = "";

            // The three optional links start as the literal "%nil%" rather than null or empty, so
            // a header whose links are never assigned carries that marker.
            _C_No_Entcde = "%nil%";
            _C_No_Double_Monnaie = "%nil%";
            _C_No_Entech = "%nil%";
            // VenteComptoir by default. REntMvt.InstructionWrite skips its price and PAMP updates
            // for this type, so a caller must set Flag_Type to get them.
            _C_Flag_Type = (int)TypeMvt.VenteComptoir;
            _C_Multi = false;
            _C_Pa = 0;
            _C_Pv = 0;
            _C_Pvht = 0;
            // Every header gets Jointure "RIGHT"; REntMvt's empty constructor keeps it.
            this.Jointure = "RIGHT";
            // Two calculators tied to column names: AutoCode over code_ent and no_collection, then
            // AutoMulti over entmulti. Keep this order, because REntMvts.InstructionWrite chains
            // header inserts through position 1 of each insert's AutoCalCuls.
            this._AutoCalCul = new AutoCalCul[] { new AutoCode("code_ent", "no_collection"),
                                                  new AutoMulti("entmulti") };
        }
        /// <summary>
        /// Méthode passant tous les champs en LOWER si nécessaire avant traitement d'instruction
        /// </summary>
        /// <remarks>
        /// <review>27/05/2007</review>
        /// </remarks>

        public override void AutoFields(Fields fields)
        {
            // The base list is built first and then pruned, so the removals operate on the
            // finished field list.
            base.AutoFields(fields);
            // Supression du Finance
            fields.Remove(fields.ReturnObject("pa"));
            fields.Remove(fields.ReturnObject("pv"));
            fields.Remove(fields.ReturnObject("pvht"));
        }
    }
}

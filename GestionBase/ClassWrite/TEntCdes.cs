/*
 * Reads and writes order headers (entcde), their lines (ligcde) and the lines' details. TEntCdes
 * loads headers by store, by order number or by shared entmulti value. When written, it ties
 * together the auto-numbered multi values of every header and line it inserts. Each TEntCde writes
 * through the base class, then turns each line's outstanding detail quantities and amounts into a
 * GenPlan instruction attached to that line. TLigCde links its instruction to its criterion model
 * and, when the line is an update, sets ForceUpdateMaster on newly inserted details.
 */
using System;
using System.Collections.Generic;
using RepGestionBase;
using RepGestionSQL;
using RepGestionBase.Replication;
using static RepGestionBase.Replication.InstPlantAchat;
using DalvaFen;

namespace GestionBase.ClassWrite
{
    public class TEntCdes : TClassWrites<TEntCde> 
    {
        /// <summary>
        /// Optional model, set through the Modele property or SetModele; when present, it is
        /// written before the headers.
        /// </summary>
        [NonReaded]
        [NonWrited]
        internal SModele _Modele = null;

        /// <summary>
        /// Linear search by store number that returns the first header whose No_Magasin is equal,
        /// or null. Values assigned through the No_Magasin setter are lowercased, so pass a
        /// lowercase number to match them.
        /// </summary>
        public TEntCde GetEntByMag(string No_Magasin)
        {
            foreach (TEntCde Ent in this)
            {
                if (Ent.No_Magasin == No_Magasin)
                    return Ent;
            }
            return null;
        }

        /// <summary>
        /// Loads every header sharing the given entmulti value. A null argument becomes an empty
        /// string, and single quotes are doubled so the value stays inside the SQL literal; the
        /// other factory methods build their filters the same way.
        /// </summary>
        public static TEntCdes CreateEntCdeEntsMulti(string entMulti, SQLDirectReader Source)
        {
            TEntCdes Ents = new TEntCdes();
            Ents.Traitment = Source;
            Ents.Read(string.Format("entcde.entmulti = '{0}'", (entMulti ?? "").Replace("'", "''")));
            return Ents;
        }

        public static TEntCdes CreateEntCdeNoEntCde(string no_entcde, SQLDirectReader Source)
        {
            TEntCdes Ents = new TEntCdes();
            Ents.Traitment = Source;
            Ents.Read(string.Format("entcde.no_entcde = '{0}'", (no_entcde ?? "").Replace("'", "''")));
            return Ents;
        }

        /// <summary>
        /// Reads the whole group the given order belongs to: the subquery collects the entmulti
        /// values of headers numbered no_entcde, and every header with one of those values is
        /// loaded, including the given order.
        /// </summary>
        public static TEntCdes CreateEntCdesNoEntCde(string no_entcde, SQLDirectReader Source)
        {
            TEntCdes Ents = new TEntCdes();
            Ents.Traitment = Source;
            Ents.Read(string.Format("entcde.entmulti IN (SELECT entmulti FROM entcde WHERE no_entcde = '{0}')", (no_entcde ?? "").Replace("'", "''")));
            return Ents;
        }

        public SModele Modele
        {
            get { return _Modele; }
            set { _Modele = value; }
        }

        public void SetModele(SModele modele)
        {
            _Modele = modele;
        }

        /// <summary>
        /// The model's instructions come ahead of the headers' in the returned list.
        /// </summary>
        public override Instructions InstructionWrite()
        {
            Instructions Instructions = new Instructions();
            if (_Modele != null) Instructions.Add(_Modele.InstructionWrite());

            Instructions RetourInstructions = base.InstructionWrite();

            // The first inserted header and the first inserted line act as holders. Every later
            // insert of the same table has the IdAuto of its AutoCalCuls[1] added to the holder's
            // AutoCalCuls[1].Liens. Example: writing two new headers A and B, each with one new
            // line, links B's value to A's and the second line's value to the first line's.
            InstructionInsert MultiEnt = null;
            InstructionInsert MultiLigCde = null;
            foreach (Instruction Instruction in RetourInstructions)
            {
                // Only instructions of the header table are inspected here. Their child
                // instructions are scanned for line inserts, so updated headers contribute lines
                // but no header link.
                if (Instruction.Table == GetAliasTable())
                {
                    if (Instruction is InstructionInsert)
                    {
                        if (MultiEnt == null)
                        {
                            MultiEnt = Instruction as InstructionInsert;
                        }
                        else
                            MultiEnt.AutoCalCuls[1].Liens.Add(((InstructionInsert)Instruction).AutoCalCuls[1].IdAuto);
                    }
                    _CalCulAutoLigne(Instruction.Instructions, ref MultiLigCde);
                }
            }
            // Line inserts found at the top level of the result are linked to the same holder,
            // since MultiLigCde is shared by ref across both scans.
            _CalCulAutoLigne(RetourInstructions, ref MultiLigCde);

            Instructions.Add(RetourInstructions);
            return Instructions;
        }

        /// <summary>
        /// Scans one instruction list, without recursing, for line inserts. On the first match it
        /// sets Instruction2 as the holder; each later match is linked to that holder, which the
        /// caller keeps between calls.
        /// </summary>
        private void _CalCulAutoLigne(Instructions Instructions, ref InstructionInsert Instruction2)
        {
            foreach (Instruction Instruction in Instructions)
            {
                if (Instruction.Table == DonneeDeRef.LigCdes.GetAliasTable())
                {
                    if (Instruction is InstructionInsert)
                    {
                        if (Instruction2 == null)
                        {
                            Instruction2 = Instruction as InstructionInsert;
                        }
                        else
                            Instruction2.AutoCalCuls[1].Liens.Add(((InstructionInsert)Instruction).AutoCalCuls[1].IdAuto);
                    }
                }
            }
        }
    }

    public class TEntCde : TClassWrite
    {
        /// <summary>
        /// Lines owned by this header. The list is created empty in the constructor, exposed
        /// read-only, and walked by InstructionWrite to build plan instructions.
        /// </summary>
        [NonReaded]
        internal TLigCdes _LigCdes;

        internal string _I_No_EntCde;
        internal string _C_No_Collection;
        internal string _C_No_Magasin;
        internal string _C_No_Double_Monnaie;
        internal string _C_No_Fournisseur;
        internal string _C_Entmulti;
        internal string _C_Code_Ent;
        internal string _C_Libelle;
        internal DateTime _C_Date_Ent;
        internal Int32 _C_Flag_Type;
        internal bool _C_Multi;
        internal decimal _C_Parite;
        internal decimal _C_Coef_Pa;
        internal Int32 _C_MAJ;
        internal string _C_Tag;

        /// <summary>
        /// Computed price totals held in memory only: their setters never flag _Modifier, and
        /// AutoFields drops their columns from the field list.
        /// </summary>
        [NonWrited]
        internal decimal _C_Pa;
        [NonWrited]
        internal decimal _C_Pv;
        [NonWrited]
        internal decimal _C_PaTheo_Ann;
        [NonWrited]
        internal decimal _C_Pvht;


        /// <summary>
        /// Defaults are no second currency ("%nil%"), a manual order type, no multi flag and an
        /// empty tag. code_ent is computed by AutoCode from no_collection, and the entmulti
        /// AutoMulti sits at index 1, the same index TEntCdes.InstructionWrite reads from insert
        /// instructions' AutoCalCuls.
        /// </summary>
        public TEntCde()
        {
            _LigCdes = new TLigCdes();
            _I_No_EntCde = "";
            _C_No_Double_Monnaie = "%nil%";
            _C_Flag_Type = (Int32)TypeCde.CommandeManuelle;
            _C_Multi = false;
            _C_Tag = "";
            _C_Pa = 0;
            _C_Pv = 0;
            _C_PaTheo_Ann = 0;
            _C_Pvht = 0;
            this.Jointure = "RIGHT";
            _AutoCalCul = new AutoCalCul[] { new AutoCode("code_ent", "no_collection", ""), new AutoMulti("entmulti") };
        }

        public decimal PVHT
        {
            get { return _C_Pvht; }
            set { _C_Pvht = value; }
        }
        
        public decimal PA_Theo_Ann
        {
            get { return _C_PaTheo_Ann; }
            set { _C_PaTheo_Ann = value; }
        }

        public decimal PV
        {
            get { return _C_Pv; }
            set { _C_Pv = value; }
        }

        public decimal PA
        {
            get { return _C_Pa; }
            set { _C_Pa = value; }
        }

        public string Tag
        {
            get { return _C_Tag; }
            set
            {
                if (_C_Tag != value.ToLower())
                {
                    _C_Tag = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public TLigCdes LigCdes
        {
            get { return _LigCdes; }
        }

        public string No_Collection
        {
            get { return _C_No_Collection; }
            set
            {
                if (_C_No_Collection != value.ToLower())
                {
                    _C_No_Collection = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public string No_Magasin
        {
            get { return _C_No_Magasin; }
            set
            {
                if (_C_No_Magasin != value.ToLower())
                {
                    _C_No_Magasin = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public string No_Double_Monnaie
        {
            get { return _C_No_Double_Monnaie; }
            set
            {
                if (_C_No_Double_Monnaie != value.ToLower())
                {
                    _C_No_Double_Monnaie = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public string No_Fournisseur
        {
            get { return _C_No_Fournisseur; }
            set
            {
                if (_C_No_Fournisseur != value.ToLower())
                {
                    _C_No_Fournisseur = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Unlike the other string columns, entmulti is stored as given, without lowercasing.
        /// </summary>
        public string Entmulti
        {
            get { return _C_Entmulti; }
            set
            {
                if (_C_Entmulti != value)
                {
                    _C_Entmulti = value;
                    _Modifier = true;
                }
            }
        }

        public string Code_Ent
        {
            get { return _C_Code_Ent; }
            set
            {
                if (_C_Code_Ent != value.ToLower())
                {
                    _C_Code_Ent = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public string Libelle
        {
            get { return _C_Libelle; }
            set
            {
                if (_C_Libelle != value.ToLower())
                {
                    _C_Libelle = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public DateTime Date_Ent
        {
            get { return _C_Date_Ent; }
            set
            {
                if (_C_Date_Ent != value)
                {
                    _C_Date_Ent = value;
                    _Modifier = true;
                }
            }
        }

        public TypeCde Flag_Type
        {
            get { return (TypeCde)_C_Flag_Type; }
            set
            {
                if (_C_Flag_Type != (Int32)value)
                {
                    _C_Flag_Type = (Int32)value;
                    _Modifier = true;
                }
            }
        }

        public bool Multi
        {
            get { return _C_Multi; }
            set
            {
                if (_C_Multi != value)
                {
                    _C_Multi = value;
                    _Modifier = true;
                }
            }
        }

        public decimal Parite
        {
            get { return _C_Parite; }
            set
            {
                if (_C_Parite != value)
                {
                    _C_Parite = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Zero is treated as 1 in both directions. Setting 0 stores 1, and reading a zero value,
        /// as on a new header, stores 1 and flags _Modifier, so a plain read can mark the header as
        /// changed.
        /// </summary>
        public decimal Coef_Pa
        {
            get
            {
                if (_C_Coef_Pa == 0)
                {
                    _C_Coef_Pa = 1;
                    _Modifier = true;
                }

                return _C_Coef_Pa;
            }
            set
            {
                if (value == 0) value = 1;
                if (_C_Coef_Pa != value)
                {
                    _C_Coef_Pa = value;
                    _Modifier = true;
                }
            }
        }

        public Int32 MAJ
        {
            get { return _C_MAJ; }
            set
            {
                if (_C_MAJ != value)
                {
                    _C_MAJ = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Sets the internal number directly, without flagging _Modifier.
        /// </summary>
        public void SetNoInterne(string no_interne)
        {
            _I_No_EntCde = no_interne;
        }

        public override Instructions InstructionWrite()
        {
            Instructions RetourInstructions = base.InstructionWrite();

            #region GESTION DES PLANS

            // For each line, builds one plan level per detail from what is still outstanding.
            // Example: Qt_Cde 10, Qt_Liv 3, Qt_Ann 1, QteModif 2, PA 5 and PaModif 4 give Qte =
            // 10-3-1-2 = 4 and PA = (10-3-1)*5 - 2*4 = 22.
            foreach (TLigCde lignecde in LigCdes)
            {
                List<InstPlantAchat.NiveauTaille> listNiveauTaille = new List<InstPlantAchat.NiveauTaille>();
                NiveauTaille niveauTaille;
                GenPlan genPlanAchat;
                foreach (TDetCde detcde in lignecde.DetCdes)
                {
                    niveauTaille = new InstPlantAchat.NiveauTaille();
                    niveauTaille.No_LibTaille = detcde.No_LibTaille;
                    niveauTaille.Qte = detcde.Qt_Cde - detcde.Qt_Liv - detcde.Qt_Ann - detcde.QteModif;
                    niveauTaille.PA = (detcde.Qt_Cde - detcde.Qt_Liv - detcde.Qt_Ann) * detcde.PA - detcde.QteModif * detcde.PaModif;
                    // A detail with no outstanding quantity and no amount adds nothing, and a line
                    // left with no level gets no plan instruction.
                    if (niveauTaille.Qte == 0 && niveauTaille.PA == 0)
                        continue;
                    listNiveauTaille.Add(niveauTaille);
                }
                if (listNiveauTaille.Count != 0)
                {
                    // The plan is keyed on the header's store, collection and date and on the
                    // line's criterion model, with movement type Cde.
                    genPlanAchat = new GenPlan(new Field[] {
                        new Field("no_magasin", this.No_Magasin),
                        new Field("no_critmod", lignecde.No_Critmod),
                        new Field("no_collection", this.No_Collection),
                        new Field("date", this.Date_Ent) },
                        listNiveauTaille, TypeMouvement.Cde);
                    // When the criterion model is being inserted, the plan's id is added to its
                    // links. The plan is then attached under the line's instruction, which must
                    // exist after the base write above.
                    if (lignecde._CritMod != null && lignecde._CritMod._Instruction is InstructionInsert)
                        ((InstructionInsert)lignecde._CritMod._Instruction).Liens.Add(genPlanAchat.IdInsttruction);
                    lignecde.Instruction.Instructions.Add(genPlanAchat);
                }
            }

            #endregion

            return RetourInstructions;
        }

        /// <summary>
        /// Reads a header by store number, with the same quote doubling as the collection
        /// factories.
        /// </summary>
        public static TEntCde CreateEntCde(string No_Magasin, RepGestionSQL.SQLDirectReader Source)
        {
            TEntCde EntCde = new TEntCde();
            EntCde.Traitment = Source;
            EntCde.Read(string.Format("entcde.no_magasin = '{0}'", (No_Magasin ?? "").Replace("'", "''")));

            return EntCde;
        }

        /// <summary>
        /// Starts from the base field list and removes the four computed price columns, so they are
        /// not among the header's fields.
        /// </summary>
        public override void AutoFields(Fields fields)
        {
            base.AutoFields(fields);
            fields.Remove(fields.ReturnObject("pa"));
            fields.Remove(fields.ReturnObject("pv"));
            fields.Remove(fields.ReturnObject("pvht"));
            fields.Remove(fields.ReturnObject("patheo_ann"));
        }
    }

    public class TLigCdes : TClassWrites<TLigCde> 
    {
    }

    public class TLigCde : TClassWrite
    {
        /// <summary>
        /// Set through SetCritMod; used by this line's InstructionWrite and by TEntCde to link
        /// instructions to the model's insert.
        /// </summary>
        [NonWrited]
        [NonReaded]
        internal SCritMod _CritMod;

        internal TDetCdes _DetCdes;

        internal string _I_No_LigCde;
        internal DateTime _C_Date_Liv;
        internal string _C_No_EntCde;
        internal string _C_No_Critmod;
        internal string _C_Code_Ligne;
        internal string _C_Ligmulti;

        /// <summary>
        /// code_ligne is computed by AutoCode from no_entcde, and the ligmulti AutoMulti sits at
        /// index 1, the index TEntCdes reads when linking line inserts.
        /// </summary>
        public TLigCde()
        {
            _DetCdes = new TDetCdes();
            _I_No_LigCde = "";
            _CritMod = null;
            this.Jointure = "RIGHT";
            _AutoCalCul = new AutoCalCul[] { new AutoCode("code_ligne", "no_entcde", ""), new AutoMulti("ligmulti") };
        }

        public TDetCdes DetCdes
        {
            get { return _DetCdes; }
        }

        public SCritMod CritMod
        {
            get { return _CritMod; }
        }

        public string No_EntCde
        {
            get { return _C_No_EntCde; }
            set
            {
                if (_C_No_EntCde != value.ToLower())
                {
                    _C_No_EntCde = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public DateTime Date_Liv
        {
            get { return _C_Date_Liv; }
            set
            {
                if (_C_Date_Liv != value)
                {
                    _C_Date_Liv = value;
                    _Modifier = true;
                }
            }
        }

        public string No_Critmod
        {
            get { return _C_No_Critmod; }
            set
            {
                if (_C_No_Critmod != value.ToLower())
                {
                    _C_No_Critmod = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public string Code_Ligne
        {
            get { return _C_Code_Ligne; }
            set
            {
                if (_C_Code_Ligne != value.ToLower())
                {
                    _C_Code_Ligne = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public string Ligmulti
        {
            get { return _C_Ligmulti; }
            set
            {
                if (_C_Ligmulti != value.ToLower())
                {
                    _C_Ligmulti = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public static TLigCde CreateLigCde(string No_Critmod, SQLDirectReader Source)
        {
            TLigCde LigCde = new TLigCde();
            LigCde.Traitment = Source;
            LigCde.Read(string.Format("ligcde.no_critmod = '{0}'", (No_Critmod ?? "").Replace("'", "''")));

            return LigCde;
        }

        /// <summary>
        /// Stores the model and copies its No_Interne through the No_Critmod setter, which
        /// lowercases it; _Modifier is also set explicitly when the numbers differ.
        /// </summary>
        public void SetCritMod(SCritMod CritMod)
        {
            _CritMod = CritMod;
            if (No_Critmod != _CritMod.No_Interne)
            {
                No_Critmod = _CritMod.No_Interne;
                _Modifier = true;
            }
        }

        public void SetNoInterne(string no_interne)
        {
            _I_No_LigCde = no_interne;
        }

        public override Instructions InstructionWrite()
        {
            AutoClean();
            Instructions RetourInstructions = base.InstructionWrite();

            // A line whose criterion model is being inserted adds its own instruction id to the
            // model's links.
            if (_CritMod != null && _CritMod._Instruction != null)
            {
                if (_CritMod._Instruction is InstructionInsert)
                {
                    ((InstructionInsert)_CritMod._Instruction).Liens.Add(this._Instruction.IdInsttruction);
                }
            }

            // When this line is an update rather than an insert, each detail inserted under it
            // gets ForceUpdateMaster; the table name comparison ignores case.
            if (this.Instruction is InstructionUpdate)
            {
                foreach (Instruction Instruction in this.Instruction.Instructions)
                {
                    if (Instruction is InstructionInsert)
                    {
                        if (Instruction.Table.ToLower() == DetCdes.GetNameTable().ToLower())
                        {
                            ((InstructionInsert)Instruction).ForceUpdateMaster = true;
                        }
                    }
                }
            }

            return RetourInstructions;
        }
    }


}

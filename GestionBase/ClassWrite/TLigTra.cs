/*
 * Transfer lines: one model (critmod) moved between the two stores of the line, holding its size
 * details. Loaders read a line by model or by line number. InstructionWrite writes the line,
 * forces master updates for detail inserts when the line is an update, and then, if the transfer
 * options for the store pair ask for it, adds average-cost and price updates for the No_MagasinC
 * store.
 */
using System;
using DalvaFen;
using TemplateObjet;
using RepGestionSQL;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Collection of transfer lines; it adds nothing to TClassWrites.
    /// </summary>
    public class TLigTras : TClassWrites<TLigTra>
    {

    }

    public class TLigTra : TClassWrite
    {
        internal string _I_No_LigTra = "";

        internal string _C_No_MagasinC;
        public string No_MagasinC
        {
            get { return _C_No_MagasinC; }
            set
            {
                if (_C_No_MagasinC != value.ToLower())
                {
                    _C_No_MagasinC = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        internal string _C_No_MagasinD;
        public string No_MagasinD
        {
            get { return _C_No_MagasinD; }
            set
            {
                if (_C_No_MagasinD != value.ToLower())
                {
                    _C_No_MagasinD = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        internal string _C_No_EntTra;
        public string No_EntTra
        {
            get { return _C_No_EntTra; }
            set
            {
                if (_C_No_EntTra != value.ToLower())
                {
                    _C_No_EntTra = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        internal string _C_No_Critmod;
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

        internal string _C_Code_Ligne;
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

        internal DateTime _C_Date_Tra = DateTime.MinValue;
        public DateTime Date_Tra
        {
            get { return _C_Date_Tra; }
            set
            {
                if (_C_Date_Tra != value)
                {
                    _C_Date_Tra = value;
                    _Modifier = true;
                }
            }
        }

        internal int _C_MAJ = 0;
        public int MAJ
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
        /// A plain public price value, not tracked by _Modifier; it is passed into InstMajPrix in
        /// the non-Pm branch of InstructionWrite.
        /// </summary>
        public decimal PCF = new decimal(0);

        internal TDetTras _DetTras = new TDetTras();
        public TDetTras DetTras
        {
            get { return _DetTras; }
        }

        /// <summary>
        /// The model record is NonWrited and can be replaced through SetCritMod. Its Pm flag picks
        /// the per-size or the whole-model cost branch in InstructionWrite.
        /// </summary>
        [NonWrited]
        internal SCritMod _CritMod = new SCritMod();
        public SCritMod CritMod
        {
            get { return _CritMod; }
        }

        public bool PM
        {
            get { return _CritMod.Pm; }
            set { _CritMod.Pm = value; }
        }

        /// <summary>
        /// InstructionWrite uses this field when it calls ReturnInfo.
        /// </summary>
        public OptionTra OptionTra = null;

        /// <summary>
        /// Uses the "RIGHT" join mode and declares an AutoCode that computes code_ligne from
        /// no_enttra.
        /// </summary>
        public TLigTra()
        {
            Jointure = "RIGHT";
            _AutoCalCul = new AutoCode[]{new AutoCode("code_ligne","no_enttra","")};
        }

        /// <summary>
        /// Reads the line whose no_critmod matches; the value is escaped with EscapeSQL before
        /// being quoted.
        /// </summary>
        public static TLigTra CreateLigTra(string No_Critmod, SQLDirectReader Source)
        {
            TLigTra _Result = new TLigTra();
            _Result.Traitment = Source;
            _Result.Read("ligtra.no_critmod = '" + EscapeSQL(No_Critmod) + "'");
            return _Result;
        }

        public static TLigTra CreateLigTraNoLigne(string No_LigTra, SQLDirectReader Source)
        {
            TLigTra _Result = new TLigTra();
            _Result.Traitment = Source;
            _Result.Read("ligtra.no_ligtra = '" + EscapeSQL(No_LigTra) + "'");
            return _Result;
        }

        private static string EscapeSQL(string Value)
        {
            return Value == null ? null : Value.Replace("'", "''");
        }

        public void SetNoInterne(string no_interne)
        {
            _I_No_LigTra = no_interne;
        }

        /// <summary>
        /// Replaces the model object and copies its No_Interne into No_Critmod, which goes through
        /// the lowercasing setter.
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

        /// <summary>
        /// AutoClean runs before the base instructions are built. The extra instructions below are
        /// appended after them, in order.
        /// </summary>
        public override Instructions InstructionWrite()
        {
            this.AutoClean();

            Instructions _Ins =  base.InstructionWrite();

            // When the line is an update, each child insert aimed at the detail table gets
            // ForceUpdateMaster. The table names are compared in lowercase.
            if (Instruction is InstructionUpdate)
            {
                foreach (Instruction Ins in Instruction.Instructions)
                {
                    if (Ins is InstructionInsert)
                    {
                        if (Ins.Table.ToLower() == DetTras.GetNameTable().ToLower())
                        {
                            ((InstructionInsert)Ins).ForceUpdateMaster = true;
                        }
                    }
                }
            }

            // Looks up the options for this store pair, destination store first. Cost and price
            // updates are only added when UseChgPrix or UseCatalogue is set.
            OptionTra.InfoOptionTra _Info = OptionTra.ReturnInfo(_C_No_MagasinD, _C_No_MagasinC);

            if (_Info.UseChgPrix || _Info.UseCatalogue)
            {
                // Per-size branch: each detail gets its own PAMP updates for the No_MagasinC
                // store, keyed by size label.
                if (_CritMod.Pm)
                {
                    foreach (TDetTra _Dett in DetTras)
                    {
                        // First removes the already-counted quantity at its own price, as a
                        // negative quantity; this step is skipped when nothing was counted.
                        if (_Dett.QteModif != 0)
                            _Ins.Add(new InstMajPAMP(No_Critmod, No_MagasinC, _Dett.No_LibTaille, _Dett.PaModif, -_Dett.QteModif));
                        
                        // Sets the article's pva to the detail's PVC. Erreur is cleared on this
                        // update, and it is only added when an article number is present.
                        if (_Dett._C_No_ArticleC != "")
                        {
                            InstructionUpdate _Upd = new InstructionUpdate("article", new Field[] { new Field("pva", _Dett._C_PVC) }, _Dett.No_ArticleC);
                            _Upd.Erreur = false;
                            _Ins.Add(_Upd);
                        }
                        // Then adds the full transferred quantity at the PAC price.
                        _Ins.Add(new InstMajPAMP(No_Critmod, No_MagasinC, _Dett.No_LibTaille, _Dett.PAC, _Dett.Qt_T));
                    }
                }
                else
                {
                    // Whole-model branch: the quantities are summed over all details, but Pa, Pv
                    // and PaModif keep the values of the last detail. Details of 3 and 5 units
                    // give a _Qte of 8, priced at the second detail's PAC.
                    decimal _PaModif = 0;
                    int _QteModif = 0;

                    decimal _Pa = 0, _Pv = 0;
                    int _Qte = 0;

                    foreach (TDetTra _DetT in _DetTras)
                    {
                        _Pa = _DetT._C_PAC;
                        _Pv = _DetT._C_PVC;
                        _Qte += _DetT.Qt_T;
                        _QteModif += _DetT.QteModif;
                        _PaModif = _DetT.PaModif;
                    }

                    // Removal of the already-counted units happens only when their total is not
                    // zero. The price update and the final PAMP entry are added even with no
                    // details, using zero quantity and prices.
                    if (_QteModif != 0)
                        _Ins.Add(new InstMajPAMP(No_Critmod, No_MagasinC, _PaModif, -_QteModif));
                    // Updates the store's prices at Magasin tarification from PCF and the last
                    // detail's purchase and sale prices. It runs before the final PAMP addition.
                    _Ins.Add(new InstMajPrix(No_Critmod, No_MagasinC, PCF, _Pa, _Pv, Tarification.Magasin));
                    _Ins.Add(new InstMajPAMP(No_Critmod, No_MagasinC, _Pa, _Qte));
                }
            }
            return _Ins;

        }
    }
}

/*
 * A transfer header. It owns the transfer lines; each line owns its size details. Two enum values,
 * OpTra and TypeTra, are packed into one stored Flag. InstructionWrite adds the header's own write
 * and then, for each line, two stock-plan movements of the net quantity and cost, one for each
 * store of the line. The movement for the line's No_MagasinC is positive and the one for
 * No_MagasinD is negated.
 */
using System;
using System.Collections.Generic;
using DalvaFen;
using TemplateObjet;
using RepGestionSQL;
using RepGestionBase;
using RepGestionBase.Replication;

namespace GestionBase.ClassWrite
{
    public class TEntTra : TClassWrite
    {
        internal string _I_No_EntTra = "";

        internal string _C_No_Collection;
        public string No_Collection
        {
            get { return _C_No_Collection; }
            set
            {
                // Lowercased before comparing and storing, like the other string setters here; a
                // null value cannot be lowercased.
                if (_C_No_Collection != value.ToLower())
                {
                    _C_No_Collection = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        internal string _C_Code_Ent;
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

        internal string _C_Libelle;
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

        internal DateTime _C_Date_Ent = DateTime.MinValue;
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

        internal decimal _C_Coef_Pa = new decimal(0);
        public decimal Coef_Pa
        {
            get { return _C_Coef_Pa; }
            set
            {
                if (_C_Coef_Pa != value)
                {
                    _C_Coef_Pa = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Private view of the stored flag, so both packed fields go through its change check and
        /// _Modifier.
        /// </summary>
        internal int _C_Flag = 0;
        private int _Flag
        {
            get { return _C_Flag; }
            set
            {
                if (_C_Flag != value)
                {
                    _C_Flag = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// The low byte holds OpTra: a flag of 0x0305 reads as OpTra 5. The setter clears that byte
        /// and adds the new value, so a value above 255 would carry into the TypeTra byte.
        /// </summary>
        public OpTra Flag_OpTra
        {
            get { return (OpTra)(_Flag & 0x000000FF); }
            set { _Flag = (_Flag & ~0x000000FF) + (int)value; }
        }

        /// <summary>
        /// The second byte holds TypeTra: 0x0305 reads as TypeTra 3. The setter clears bits 8 to 15
        /// and adds the value shifted left by 8.
        /// </summary>
        public TypeTra Flag_TypeTra
        {
            get { return (TypeTra)((_Flag & 0x0000FF00) >> 8); }
            set { _Flag = (_Flag & ~0x0000FF00) + ((int)value << 8); }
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

        internal string _C_Tag = "";
        public string TagTra
        {
            get { return _C_Tag; }
            set
            {
                if (_C_Tag != value)
                {
                    _C_Tag = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// The lines are tagged NonReaded, so reading a header leaves this list empty.
        /// </summary>
        [NonReaded]
        internal TLigTras _LigTras = new TLigTras();
        public TLigTras LigTras
        {
            get { return _LigTras; }
        }

        public void SetNoInterne(string no_interne)
        {
            _I_No_EntTra = no_interne;
        }

        /// <summary>
        /// Uses the "RIGHT" join mode and declares an AutoCode that computes code_ent from
        /// no_collection.
        /// </summary>
        public TEntTra()
        {
            Jointure = "RIGHT";
            _AutoCalCul = new AutoCode[]{new AutoCode("code_ent","no_collection","")};
        }

        /// <summary>
        /// Reads one header by number; the number is escaped before going into the quoted literal.
        /// </summary>
        public static TEntTra CreateEntTra(string No_EntTra, SQLDirectReader Source)
        {
            TEntTra _Result = new TEntTra();
            _Result.Traitment = Source;
            _Result.Read("enttra.no_enttra = '" + EscapeSQL(No_EntTra) + "'");
            return _Result;
        }

        private static string EscapeSQL(string Value)
        {
            return Value == null ? null : Value.Replace("'", "''");
        }

        /// <summary>
        /// Adds the header's own instructions first, then a pair of GenPlan movements of type Tra
        /// for each line that has at least one non-empty detail.
        /// </summary>
        public override Instructions InstructionWrite()
        {
            Instructions _Instructions = base.InstructionWrite();

            List<InstPlantAchat.NiveauTaille> MagasinD, MagasinC;
            InstPlantAchat.NiveauTaille TailleD, TailleC;

            foreach (TLigTra _LigTra in LigTras)
            {
                MagasinD = new List<InstPlantAchat.NiveauTaille>();
                MagasinC = new List<InstPlantAchat.NiveauTaille>();

                foreach (TDetTra _DetT in _LigTra.DetTras)
                {
                    TailleD = new InstPlantAchat.NiveauTaille();
                    TailleD.No_LibTaille = _DetT.No_LibTaille;
                    // The net quantity is the transferred quantity minus the quantity already
                    // counted. The cost is Qt_T at PAC minus QteModif at PaModif. Example: Qt_T
                    // 10, PAC 5, QteModif 2, PaModif 4 gives Qte 8 and PA 42.
                    TailleD.Qte = _DetT.Qt_T - _DetT.QteModif;
                    TailleD.PA = (_DetT.Qt_T * _DetT._C_PAC) - (_DetT.QteModif * _DetT.PaModif);

                    // A size with no net quantity and no net cost adds nothing to either store.
                    if (TailleD.Qte == 0 && TailleD.PA == 0)
                    {
                        continue;
                    }

                    MagasinD.Add(TailleD);

                    TailleC = new InstPlantAchat.NiveauTaille();
                    TailleC.No_LibTaille = TailleD.No_LibTaille;
                    TailleC.Qte = -TailleD.Qte;
                    // The opposite entry negates the quantity but values it at PAD. Following the
                    // example above with PAD 6, it gives Qte -8 and PA -48.
                    TailleC.PA =  -_DetT.PAD * (_DetT.Qt_T - _DetT.QteModif);

                    MagasinC.Add(TailleC);
                }

                // Both movements are emitted together, so a line whose details were all skipped
                // produces neither of them.
                if (MagasinD.Count != 0)
                {
                    _Instructions.Add(new GenPlan(new Field[]
                    { 
                        new Field("no_magasin", _LigTra.No_MagasinC),
                        new Field("no_critmod", _LigTra.No_Critmod),
                        new Field("no_collection", No_Collection),
                        new Field("date", Date_Ent)
                    }, MagasinD, InstPlantAchat.TypeMouvement.Tra));

                    // The negated entries are booked against the line's No_MagasinD, with the same
                    // model, collection and header date.
                    _Instructions.Add(new GenPlan(new Field[]
                    { 
                        new Field("no_magasin", _LigTra.No_MagasinD),
                        new Field("no_critmod", _LigTra.No_Critmod),
                        new Field("no_collection", No_Collection),
                        new Field("date", Date_Ent)
                    }, MagasinC, InstPlantAchat.TypeMouvement.Tra));
                }
            }

            return _Instructions;
        }
    }
}

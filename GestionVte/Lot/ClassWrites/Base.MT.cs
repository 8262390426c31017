/*
 * PCritMod and PModele turn their fields into write instructions the same way. After AutoClean, an
 * object that needs writing and has no internal number gets an InstInsNotExist insert, built from
 * AutoFields and _AutoCalCul and kept in _Instruction, and the renderer and InsertList hooks then
 * work on that insert's nested list. In every other case the hooks run on the returned list, which
 * starts empty. PEntMvts writes its entries through the base collection, then ties together the
 * inserts of entries that have no Entmulti. CreateOnNo_EntMvt loads every entry that shares an
 * entmulti with a given entry number.
 */
using System;
using GestionBase.ClassWrite;
using GestionBase.ClassWrite.StuctureTable;
using DalvaFen;
using RepGestionSQL;
using GestionBase;
using RepGestionBase;
using RepGestionBase.Replication;

namespace GestionVte.Lot.ClassWrites
{
    public class PCritMods : TClassWrites<PCritMod> { }
    public class PCritMod : ACritmod
    {
        internal RArticles _Articles = new RArticles(); 

        public RArticles Articles { get { return  _Articles; } }

        public override Instructions InstructionWrite()
        {
            // AutoClean runs before any instruction is built, on every path.
            AutoClean();
            Instructions Instructions = new Instructions();
            if (IsCreateInstruction())
            {
                Fields lFields = new Fields();
                AutoFields(lFields);
                Instruction lInst= null;
                // An empty No_Interne means there is no saved row yet. With a number, no insert is
                // made for this object and only the hooks run, on the empty top-level list.
                if (No_Interne.Length==0)
                {
                    lInst = new InstInsNotExist(GetNameTable(), lFields, _AutoCalCul);
                    _Instruction = lInst;
                    Instructions.Add(lInst);
                    // The hooks get the insert's own nested list, not the returned one, so
                    // anything they add there sits under the insert.
                    OnInstructionsRenderer(lInst.Instructions);
                    InsertList(lInst.Instructions);
                }
                else
                {
                    OnInstructionsRenderer(Instructions);
                    InsertList(Instructions);
                };

            }
            else
            {
                OnInstructionsRenderer(Instructions);
                InsertList(Instructions);
            }
            return Instructions;
        }
    }

    public class PEntMvts : TClassWrites<PEntMvt>
    {
        public override Instructions InstructionWrite()
	    {
            Instructions Ins = new Instructions();

            // The base collection write comes first, because the loop below only edits the
            // entries' inserts that this write has produced.
            Ins.Add(base.InstructionWrite());
            InstructionInsert Inst = null;
            foreach (PEntMvt lEntMvt in this)
            {
                // Only entries whose instruction is an InstructionInsert and whose Entmulti is
                // null or empty take part.
                if (!(lEntMvt.Instruction is null))
                    if (lEntMvt.Instruction is InstructionInsert)
                        if (lEntMvt.Entmulti == null || lEntMvt.Entmulti == "")
                        {
                            // The first such insert becomes the anchor, and each later one adds
                            // its AutoCalCuls[1].IdAuto to the anchor's AutoCalCuls[1].Liens. With
                            // entries A, B and C, A is kept and the ids of B and C join A's list.
                            if (Inst is null)
                                Inst = lEntMvt.Instruction as InstructionInsert;
                            else
                                Inst.AutoCalCuls[1].Liens.Add((lEntMvt.Instruction as InstructionInsert).AutoCalCuls[1].IdAuto);
                        }
            }
            return Ins;
                    
	    }

        public static PEntMvts CreateOnNo_EntMvt(string No_Entmvt, SQLDirectReader Source)
        {
            PEntMvts Mvts = new PEntMvts();
            Mvts.Traitment = Source;
            // Null becomes empty and apostrophes are doubled before the number goes into the SQL
            // text. The subquery returns all entries sharing that entry's entmulti, the given one
            // included.
            Mvts.Read("entmvt.entmulti IN (SELECT entmulti FROM entmvt WHERE no_entmvt = '" + (No_Entmvt ?? "").Replace("'", "''") + "')");
            return Mvts;
        }
    }
    public class PEntMvt : AEntMvt { }

    public class PModele : AModele
    {

        private PCritMod _CritMod = new PCritMod();

        public PCritMod CritMod { get { return _CritMod; } }
        /// <summary>
        /// These are the same steps as PCritMod.InstructionWrite; the CritMod held here is not
        /// written by this method.
        /// </summary>
        public override Instructions InstructionWrite()
        {
            AutoClean();
            Instructions Instructions = new Instructions();
            if (IsCreateInstruction())
            {
                Fields lFields = new Fields();
                AutoFields(lFields);
                Instruction lInst = null;
                if (No_Interne.Length == 0)
                {
                    lInst = new InstInsNotExist(GetNameTable(), lFields, _AutoCalCul);
                    _Instruction = lInst;
                    Instructions.Add(lInst);
                    OnInstructionsRenderer(lInst.Instructions);
                    InsertList(lInst.Instructions);
                }
                else
                {
                    OnInstructionsRenderer(Instructions);
                    InsertList(Instructions);
                };

            }
            else
            {
                OnInstructionsRenderer(Instructions);
                InsertList(Instructions);
            }
            return Instructions;
        }
    }
}

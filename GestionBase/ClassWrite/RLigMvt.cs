/*
 * Represents a movement line being written, holding a DetMvts detail collection and a PM flag. Its
 * write step adjusts the instructions built by ALigMvt. Links are cleaned first. Then, when the
 * base class produced an update for this line, every nested insert into the detail table is marked
 * to force an update of the master row. SetNo_Interne lets a caller point the line at an existing
 * internal number before writing.
 */
using System;
using RepGestionBase.Replication;
using DalvaFen;
using RepGestionSQL;
using GestionBase.ClassWrite.StuctureTable;
using RepGestionBase;
using TemplateObjet;

namespace GestionBase.ClassWrite
{
    public class RLigMvt : ALigMvt
    {
        #region Accesseurs

        /// <summary>
        /// Plain in-memory flag with no change tracking, so setting it never marks the line
        /// modified.
        /// </summary>
        public bool PM
        {
            get
            {
                return _PM;
            }
            set
            {
                _PM = value;
            }
        }

        public RDetMvts DetMvts
        {
            get
            {
                return _DetMvts;
            }
        }
        #endregion

        #region Composants


        /// <summary>
        /// Detail collection created with the line. Its table name is what InstructionWrite matches
        /// nested inserts against.
        /// </summary>
        internal RDetMvts _DetMvts = new RDetMvts();

        private bool _PM;
        #endregion

        #region Construvteurs

        public RLigMvt()
            : base()
        {
        }
        #endregion

        #region Instructions Générales

        public override Instructions InstructionWrite()
        {
            //Nettoyage des liens
            AutoClean();

            //------------------------------------
            Instructions result = base.InstructionWrite();

            // Nested instructions are scanned only when the base produced an update. For any other
            // instruction type, the base result is returned untouched.
            if (Instruction is InstructionUpdate)
            {
                foreach (Instruction instr in Instruction.Instructions)
                {
                    if (instr is InstructionInsert)
                    {
                        // Table names are compared in lower case, so an insert into "DetMvt" still
                        // matches "detmvt". The cast is made only on instructions already known to
                        // be inserts.
                        if (instr.Table.ToLower() == DetMvts.GetNameTable().ToLower())
                        {
                            ((InstructionIU)instr).ForceUpdateMaster = true;
                        }
                    }
                }
            }
            return result;
        }
        #endregion

        #region Methodes

        /// <summary>
        /// Assigns the inherited internal number directly. Nothing here sets a modified flag.
        /// </summary>
        public void SetNo_Interne(string No_LigMvt)
        {
            _I_No_LigMvt = No_LigMvt;
        }
        #endregion
    }
}

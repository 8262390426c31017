/*
 * Defines an InstructionIU subtype whose constructors pass a table name and its fields, as an
 * array or a Fields collection, straight to the matching base constructors.
 */
using System;

namespace RepGestionBase.Replication
{
    public class GenerationInst : InstructionIU
    {
        public GenerationInst():base() { }

        /// <summary>
        /// This class keeps no state of its own, so the base constructor decides what is stored
        /// from Table and Field.
        /// </summary>
        public GenerationInst(string Table, Field[] Field) :
            base(Table, Field)
        { }

        public GenerationInst(string Table, Fields Fields) :
            base(Table, Fields)
        { }

        protected internal override string _SqlQuery()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}

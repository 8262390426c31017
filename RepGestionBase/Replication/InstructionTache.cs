/*
 * Runs a plug-in chosen by type name. The type is resolved without throwing and ignoring case,
 * then created through its parameterless constructor, and it must implement IInstructionPlugin.
 * Its Run result is a list of instructions, each written with the same Operation and NoReturns. If
 * this task's return holds a "logapplicatif" entry, that entry is tagged with the plug-in's line
 * type. Failures during the run are wrapped with the plug-in's processing name.
 */
using System;
using System.Collections.Generic;
using DalvaFen;
using TemplateObjet;
using RepGestionBase;
using logger;
using RepGestionSQL;
using RepGestionBase.Replication;
using Filters;

namespace RepGestionBase.Replication
{
    public class InstructionTache : Instruction
    {
        // les tables/champs auxquels est rattaché la tache
        public List<string> Tables
        {
            get { return _Tables; }
        }

        public string PlugIn
        {
            get { return _PlugIn; }
            set { _PlugIn = value; }
        }

        public object[] Args
        {
            get { return _Args; }
            set { _Args = value; }
        }

        private string _PlugIn = "";

        private List<string> _Tables = new List<string>();

        private object[] _Args;


        public InstructionTache()
        { 
        }

        public InstructionTache(string Plugin, params object[] Args)
        {
            this._PlugIn = Plugin;
            this._Args = Args;
        }

        /// <summary>
        /// Tables keeps its entries after removing the first one, which becomes the main table.
        /// </summary>
        public InstructionTache(string Plugin, string[] Tables, params object[] Args)
            : this(Plugin, Args)
        {
            this.InitialisationTable(Tables);
        }


        /// <summary>
        /// initialisation de la table
        /// </summary>
        public void InitialisationTable(params string[] Tables)
        {
            // Example, on a new instance: {"article","prix"} sets the main table to "article" and
            // Tables to ["prix"]; an empty array throws here.
            this._Table = Tables[0];

            foreach (string tab in Tables)
            {
                this._Tables.Add(tab);
            }
            this._Tables.RemoveAt(0);
        }

        protected internal override string _SqlQuery()
        {
            throw new NotSupportedException();
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
        _InitEnvironement(Operation);

            NoReturn n = new NoReturn(this, this._Table);
            // The task's own return is tagged as information.
            n.Tag = RepGestionBase.Utilitaire.Typeligne.Information;
            
            // Type.GetType returns null here instead of throwing when the name cannot be resolved.
            Type plg = System.Type.GetType(this._PlugIn, false, true);

            if (plg == null)
                throw new UEG_Exception(16777364);

            // The "as" cast yields null for a type that does not implement IInstructionPlugin.
            // Activator errors, such as a missing parameterless constructor, occur outside the try
            // and are not wrapped.
            IInstructionPlugin plginfo = Activator.CreateInstance(plg) as IInstructionPlugin;

            if (plginfo == null)
                throw new UEG_Exception(16777364);

            try
            {
                Instructions li = plginfo.Run(Operation, this, _Args);

                foreach (Instruction instr in li)
                {
                    instr._WriteSql(Operation, Version, NoReturns);
                }

                // Only a "logapplicatif" entry found under this task's return gets the plug-in's
                // line type.
                NoReturn rn = n.NoReturns.ReturnNoReturn("logapplicatif");
                if (rn != null)
                    rn.Tag = plginfo.Typeligne;
            }
            catch (Exception e)
            {
                throw new UEG_Exception(e, 16777365, plginfo.GetTraitmentName());
            }


            // Added after the plug-in's instructions are written, and only when the run succeeds.
            NoReturns.Add(n);
        }
    }
}

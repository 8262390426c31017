/*
 * Before a store update is written, a code_depot value is turned into the matching no_magasin read
 * from the magasin table. The base update then writes the SQL.
 */
using System;

using DalvaFen;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// classe d|finissant le mapping du code d|p"t en No_magasin de depot lors d'un
    /// update magasin
    /// </summary>
    public class InstUpdateMagasin : InstructionUpdate
    {
        #region Constructeur
        public InstUpdateMagasin() : base(){}
        public InstUpdateMagasin(string table, Field[] fields, string No_Interne) : base(table, fields, No_Interne) { }
        public InstUpdateMagasin(string table, Fields fields, string No_Interne) : base(table, fields, No_Interne) { }
        #endregion
        #region Ecriture dans le Sql
        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            
            _InitEnvironement(Operation);

            string CodeDepot = Fields.ValeurChampNull("code_depot");
            // A missing value or the "%nil%" marker skips the lookup, and code_depot is passed on
            // unchanged.
            if ((CodeDepot != null) && (CodeDepot != "%nil%"))     
            {
                string NoDepot = _ReturnRNoInterne("magasin", CodeDepot, "no_magasin");
                // The looked-up number is added under the code_depot name, so base._WriteSql works
                // with it instead of the depot code.
                Fields.Add(new Field("code_depot", NoDepot));
            }
            base._WriteSql(Operation, Version, NoReturns);
        }
        #endregion                
    }
}

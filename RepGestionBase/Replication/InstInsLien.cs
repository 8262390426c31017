/*
 * Inserts a row into a link table only when no row with the same foreign-key values exists, then
 * runs the child instructions and records a return entry. _WriteSql first calls _InitEnvironement,
 * which stores the operation and rebuilds _ChampControl from the table's upward relations; those
 * columns then drive a count query, and _Execute is called only when the count is zero.
 */
using System;
using System.Data;
using logger;
using RepClient;
using IOLicence;
using DalvaFen;
using Npgsql;

namespace RepGestionBase.Replication
{
    public class InstInsLien : InstructionIU
    {
        #region Constructors
        public InstInsLien()
            : base()
        { 
        }

        public InstInsLien(String table, params Field[] fields)
            : base(table, fields)
        {
        }

         public InstInsLien(String table, Fields fields)
            : base(table, fields)
        { 
        }
         #endregion

        #region Privee
        /// <summary>
        /// Retourne une requête d'instruction insert
        /// </summary>
        /// <returns>Requête sql</returns>
        protected internal override String _SqlQuery()
        {
            String champs = "";
            foreach (Field field in _Fields)
            {
                // Column names and values are both read from _Fields in the same order, so each
                // position in the two lists matches.
                champs += field.Champ + ", ";
            }
            // Strips the trailing separator, for example "a, b, " becomes "a, b".
            champs = champs.TrimEnd(',', ' ');

            String valeurs = "";
            foreach (Field field in _Fields)
            {
                valeurs += field.SafeValue(_Operation._Environment, _Operation._SqlConnection, false) + ", ";
            }
            valeurs = valeurs.TrimEnd(',', ' ');

            return String.Format("INSERT INTO {0} ({1}) VALUES ({2})", _Table, champs, valeurs);
        }

        /// <summary>
        /// Effectue l'insertion du lien s'il n'existe pas encore, puis exécute les sous-instructions.
        /// Le retour de l'instruction est ajouté à la liste NoReturns
        /// </summary>
        /// <param name="Operation">Opération en cours</param>
        /// <param name="Version">Version</param>
        /// <param name="NoReturns">Liste de retours</param>
        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);
            NoReturn noreturn = new NoReturn(this, Table);
            _ChangeNumeroKey();

            String query = "";

            bool execute = false;
            try
            {
                // Without any upward relation there are no control columns and no WHERE clause to
                // check with.
                if (_ChampControl.Count == 0)
                    throw new UEG_Exception(16777348, _Table);

                String where = "";
                foreach (Cle cle in _ChampControl)
                {
                    // Columns with an empty value are left out of the check, and quotes are
                    // doubled, so O'Brien becomes 'O''Brien'.
                    String valeur = _Fields.ValeurChamp(cle[0]);
                    if (valeur != "")
                    {
                        where += String.Format(" AND {0} = '{1}'", cle[0], valeur == null ? null : valeur.Replace("'", "''"));
                    }
                }
                where = where.Substring(4);

                using (IDbCommand cmd = _Operation._SqlConnection.CreateCommand())
                {
                    query = String.Format("SELECT count(*) FROM {0} WHERE {1}", Table, where);
                    cmd.CommandText = query;
                    // Any existing match, even several, skips the insert.
                    if (Convert.ToInt64(cmd.ExecuteScalar()) == 0) //S'il n'y a pas déjà un enregistrement, il faut en créer un.
                        execute = true;
                }
            }
            catch (Exception e)
            {
                // Wraps any failure with the query text, which is still empty if the failure came
                // before the count query was built.
                throw new UEG_Exception(e, 0, query);
            }

            if (execute)
                _Execute();
                                       

            // Set whether or not the insert ran, and before the children run.
            TypeInstruction = TypeInstruction.Replicateur;
            if (Instructions.Count != 0)
            {
                foreach (Instruction instruction in Instructions)
                {
                    instruction._WriteSql(Operation, Version, NoReturns);
                }
            }
            // Added after the children, so their entries come first.
            NoReturns.Add(noreturn);
        }
        #endregion

        protected override void _InitEnvironement(Operation Operation)
        {
            _Operation = Operation;
            InfoTable infotable = Operation._Environment.Daemon.SqlPool.BaseSchema.ReturnObject(_Table);
            // Cleared so repeated calls do not pile up duplicate control columns.
            _ChampControl.Clear();
            foreach (DescriptionRelation dr in infotable.RelationMontante)
            {
                // Pairs the column at the relation's first index with its foreign table; _WriteSql
                // reads the column name as cle[0].
                _ChampControl.Add(new Cle(new String[] { infotable.Champs[dr.Index[0]].Nom, dr.ForeignTable }));
            }
        }
    }
}

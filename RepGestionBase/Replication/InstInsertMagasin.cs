/*
 * Inserts a row into "magasin" after checking the store count allowed by the licence. A code_depot
 * value is remapped through the magasin numbering, and the insert is handed to
 * InsInsertMagic._WriteSql.
 */
using System;
using logger;
using DalvaFen;
using RepGestionSQL;
using System.Data;

namespace RepGestionBase.Replication
{
    public class InstInsertMagasin : InsInsertMagic
    {
        public InstInsertMagasin() : base() { }
        public InstInsertMagasin(Field[] fields)
            : base("magasin", fields)
        { }
        public InstInsertMagasin(Fields fields)
            : base("magasin", fields)
        { }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);

            int nbmagasin = Operation._Environment.Daemon.Licence.Magasins;
            int nocode = Convert.ToInt32(Fields.ValeurChamp("code_magasin"));
            // A single-store licence rejects store code 0.
            if ((nbmagasin == 1) && (nocode == 0))
                throw new UEG_Exception(16777239);// Droit d'accès non autorisé.\rLa licence utilisateur n'autorise pas l'accès au magasin 0.

            if (nocode != 0)
            {
                IDbCommand Cmd = _Operation._SqlConnection.CreateCommand();
                // Counts existing non-zero stores. With a licence for 3, a count of 2 allows the
                // insert and a count of 3 throws.
                Cmd.CommandText = "SELECT count(*) FROM magasin WHERE code_magasin != 0";
                int count = Convert.ToInt32(Cmd.ExecuteScalar());
                if (!(count < nbmagasin))
                    throw new UEG_Exception(16777238);// Droit d'accès non autorisé.\rLa licence utilisateur n'autorise pas l'accès à plus magasin. Impossible de créer.
            }
            string valeurchamp = Fields.ValeurChampNull("code_depot");
            // A missing or "%nil%" code_depot is left as is; otherwise it is replaced by the local
            // number mapped under "no_magasin".
            if ((valeurchamp != null) && (valeurchamp != "%nil%"))
            {
                String noretour = _ReturnRNoInterne("no_magasin", valeurchamp, "magasin");
                Fields.Add(new Field("code_depot", noretour));
            }

            base._WriteSql(Operation, Version, NoReturns);
        }
    }
}

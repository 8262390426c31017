/*
 * Repairs ownership and privileges inside the PostgreSQL database named by the path of
 * SQLServerURL. Run opens one connection and, in order, reassigns the owner of public tables and
 * views, then of public functions and aggregates, to the configured user. It then grants all
 * privileges on each schema table to that user and SELECT to the read-only user, and always
 * disconnects. Each step counts or logs per-object failures and moves on rather than stopping, and
 * CancelCheck runs before each object so the work can be cancelled part way.
 */
using System;
using System.Text;

namespace TechUtils.Utilitaires
{
    public class CheckBaseOwner : IUtilitaires
    {
        public override string ToString()
        {
            return "Réparation des permissions de la base";
        }

        private void DoCheckTableOwner()
        {
            CancelCheck();
            Log("Vérification du propriétaire des tables et des vues...", IUtilitaires.LogType.Step);

            int CntTables = 0;
            int CorrectionTables = 0;
            int BugTables = 0;

            // Returns ordinary tables ('r') and views ('v') of the public schema, excluding other
            // sessions' temporary schemas, and only when the current database equals the
            // configured path; quotes in the path are doubled, so "o'brien" becomes 'o''brien',
            // and a null path compares against '' instead.
            System.Data.IDbCommand cmd = CreateQuery(String.Format(
                "SELECT c.relname::information_schema.sql_identifier AS table_name, " +
                "pg_get_userbyid(c.relowner) AS owner " +
                "FROM pg_namespace nc, pg_class c " +
                "WHERE c.relnamespace = nc.oid AND (c.relkind = 'v'::\"char\" OR c.relkind = 'r'::\"char\") AND NOT pg_is_other_temp_schema(nc.oid) " +
                "AND nc.nspname::information_schema.sql_identifier = 'public' " +
                "AND current_database()::information_schema.sql_identifier = '{0}'",
                (Configuration.SQLServerURL.Path ?? "").Replace("'", "''")));

            System.Data.IDataReader r = cmd.ExecuteReader();
            try
            {
                while (r.Read())
                {
                    CancelCheck();
                    CntTables++;

                    string TableName = r.GetString(0);
                    string Owner = r.GetString(1);

                    // The comparison is ordinal and case-sensitive, so an owner "Admin" against a
                    // configured user "admin" is still corrected.
                    if (Owner != Configuration.SQLServerURL.User)
                    {
                        Log(String.Format("Correction du propriétaire de la table «{0}», de {1} vers {2} ...", TableName, Owner, Configuration.SQLServerURL.User), IUtilitaires.LogType.Infos);

                        // The table name is double-quoted with inner quotes doubled, which
                        // preserves mixed case; the user name is inserted as it stands.
                        System.Data.IDbCommand RepairCmd = CreateQuery(String.Format("ALTER TABLE \"{0}\" OWNER TO {1}", TableName.Replace("\"", "\"\""), Configuration.SQLServerURL.User));

                        try
                        {
                            // A failed ALTER only increments the error counter and logs, so one
                            // bad table does not stop the loop.
                            RepairCmd.ExecuteNonQuery();
                            CorrectionTables++;
                        }
                        catch (Exception e)
                        {
                            BugTables++;
                            Log(e.Message, IUtilitaires.LogType.Infos);
                        }
                    }
                }
            }
            finally
            {
                // Closed in finally so the reader is released even when CancelCheck or a read
                // throws.
                r.Close();
            }
            // The three counts are reported together; for 10 objects with 2 fixed and 1 failing
            // this reads 10, 2, 1.
            Log(String.Format("{0} tables et vues contrôlées, {1} correction(s) effectuée(s), {2} erreur(s) de correction !", CntTables, CorrectionTables, BugTables), IUtilitaires.LogType.Infos);
        }

        private void DoCheckFunctionsOwner()
        {
            CancelCheck();
            Log("Vérification du propriétaire des fonctions...", IUtilitaires.LogType.Step);

            int CntFuncttions = 0;
            int CorrectionFunctions = 0;
            int BugFunctions = 0;

            // The regprocedure cast yields the name with its argument types, such as
            // myfunc(integer,text), which ALTER needs to pick one overload.
            System.Data.IDbCommand cmd = CreateQuery(String.Format(
                "SELECT f.oid::regprocedure, pg_get_userbyid(f.proowner) AS owner, f.proisagg AS aggregat " +
                "FROM pg_proc AS f LEFT JOIN pg_namespace ncf ON (ncf.oid = f.pronamespace) " +
                "WHERE ncf.nspname::information_schema.sql_identifier = 'public' " +
                "AND current_database()::information_schema.sql_identifier = '{0}'",
                (Configuration.SQLServerURL.Path ?? "").Replace("'", "''")));

            System.Data.IDataReader r = cmd.ExecuteReader();
            try
            {
                while (r.Read())
                {
                    CancelCheck();
                    CntFuncttions++;

                    string FunctionName = r.GetString(0);
                    string Owner = r.GetString(1);
                    bool Aggregat = r.GetBoolean(2);

                    if (Owner != Configuration.SQLServerURL.User)
                    {
                        Log(String.Format("Correction du propriétaire de la fonction «{0}», de {1} vers {2} ...", FunctionName, Owner, Configuration.SQLServerURL.User), IUtilitaires.LogType.Infos);

                        // Aggregates must be altered with ALTER AGGREGATE; ALTER FUNCTION is used
                        // for everything else.
                        string T = "FUNCTION";
                        if (Aggregat)
                            T = "AGGREGATE";
                        // The name is used unquoted because the regprocedure text already quotes
                        // identifiers where needed.
                        System.Data.IDbCommand RepairCmd = CreateQuery(String.Format("ALTER {2} {0} OWNER TO {1}", FunctionName, Configuration.SQLServerURL.User, T));

                        try
                        {
                            RepairCmd.ExecuteNonQuery();
                            CorrectionFunctions++;
                        }
                        catch (Exception e)
                        {
                            BugFunctions++;
                            Log(e.Message, IUtilitaires.LogType.Infos);
                        }
                    }
                }
            }
            finally
            {
                r.Close();
            }
            Log(String.Format("{0} fonctions contrôlées, {1} correction(s) effectuée(s), {2} erreur(s) de correction !", CntFuncttions, CorrectionFunctions, BugFunctions), IUtilitaires.LogType.Infos);
        }

        private void DoFixRights()
        {
            CancelCheck();
            Log("Attribution des droits d'écriture sur les tables...", IUtilitaires.LogType.Step);

            // Grants are attempted for every Schema entry whatever its type; failures are logged
            // but not counted.
            foreach (DalvaFen.InfoTable T in Schema)
            {
                CancelCheck();
                System.Data.IDbCommand cmd = CreateQuery(String.Format("GRANT ALL PRIVILEGES ON TABLE {0} TO {1}", T.Table, Configuration.SQLServerURL.User));
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    Log(String.Format("Erreur lors de l'attribution sur {0} : ", T.Table) + e.Message, LogType.Infos);
                }
            }
        }

        private void DoFixReadOnlyRights()
        {
            CancelCheck();
            Log("Attribution des droits de lecture sur les tables...", IUtilitaires.LogType.Step);

            foreach (DalvaFen.InfoTable T in Schema)
            {
                CancelCheck();
                // Read access goes to the user of the separate read-only URL, not the owner set
                // above.
                System.Data.IDbCommand cmd = CreateQuery(String.Format("GRANT SELECT ON TABLE {0} TO {1}", T.Table, Configuration.SQLServerROURL.User));
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    Log(String.Format("Erreur lors de l'attribution sur {0} : ", T.Table) + e.Message, LogType.Infos);
                }
            }
        }

        public override void Run(TemplateObjet.ProgressTraitment Traitment)
        {
            try
            {
                SqlConnexion(true);
                DoCheckTableOwner();
                DoCheckFunctionsOwner();
                DoFixRights();
                DoFixReadOnlyRights();
            }
            finally
            {
                // Disconnects even if a step throws; the final log line is written only on
                // success.
                SqlDeconnexion();
            }
            Log("Contrôle terminé !", IUtilitaires.LogType.Titre);
        }
    }
}

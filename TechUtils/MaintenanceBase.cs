/*
 * Runs REINDEX and then VACUUM ANALYZE on each Schema entry of type Table over one connection that
 * is always closed. Entries of other types are skipped. A failing command is logged and the loop
 * continues, and CancelCheck before each table and between the two commands lets the run stop part
 * way.
 */
using System;

namespace TechUtils.Utilitaires
{
    public class MaintenanceBase : IUtilitaires
    {
        public override string ToString()
        {
            return "Maintenance de la base SQL";
        }

        public override void Run(TemplateObjet.ProgressTraitment Traitment)
        {
            try
            {
                SqlConnexion(true);

                CancelCheck();
                foreach (DalvaFen.InfoTable Table in Schema)
                {
                    CancelCheck();
                    if (Table.TypeTable == DalvaFen.TypeTable.Table)
                    {
                        Log(String.Format("Reindexation de la table «{0}»...", Table.Table), IUtilitaires.LogType.Step);
                        System.Data.IDbCommand Cmd = CreateQuery(String.Format("REINDEX TABLE {0}", Table.Table));
                        try
                        {
                            Cmd.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            Log(String.Format("Erreur lors du réindex sur {0} : ", Table.Table) + e.Message, IUtilitaires.LogType.Infos);
                        }
                        // Checked again here so a cancel can take effect after the reindex and
                        // before the vacuum.
                        CancelCheck();
                        Log(String.Format("Vacuum/Analyze de la table «{0}»...", Table.Table), IUtilitaires.LogType.Step);
                        // The table name is inserted unquoted, as it is in the REINDEX above.
                        Cmd = CreateQuery(String.Format("VACUUM ANALYZE {0}", Table.Table));
                        try
                        {
                            Cmd.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            Log(String.Format("Erreur lors du VACUUM sur {0} : ", Table.Table) + e.Message, IUtilitaires.LogType.Infos);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                SqlDeconnexion();
            }
        }
    }
}

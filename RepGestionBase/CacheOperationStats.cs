using System;
using System.Data;

using TemplateObjet;
using DalvaFen;
using DalvaFen.Constantes;

using RepGestionSQL;

namespace RepGestionBase
{
    /// <summary>
    /// Allow to know the nb of waiting operation, and also the size of the queue
    /// </summary>
    public class CacheOperationStats
    {
        /// <summary>
        /// Regenerate a new cache and return an updated cache from it
        /// </summary>
        /// <param name="ParentDaemon">Daemon</param>
        /// <param name="InterrogationTraitment">Traitment</param>
        /// <param name="SqlConnection">Connection</param>
        /// <returns>Return the updated cache into a new cache object</returns>
        public static CacheOperationStats RefreshQueueStats(ReplicationDaemon ParentDaemon, ProgressTraitment InterrogationTraitment, IDbConnection SqlConnection)
        {
            // Both readers are only assigned inside the try; the delegates below write straight
            // into newCache instead of returning a value.
            SQLDirectReader Rdr, Rdr2;
            CacheOperationStats newCache = new CacheOperationStats();

            // Every Enter is paired with the Exit in the finally, so the log nesting stays
            // balanced even if a query throws.
            ParentDaemon.ALogs.Enter(true, "Collection statistiques sur la queue des travaux...");
            try
            {
                // Any failure is swallowed, so callers get a cache whose counters keep their zero
                // defaults, or only the counts if the size query failed.
                try
                {
                    // Recherche du nombre de travaux dans la queue
                    Rdr = new SQLDirectReader(SqlConnection, "SELECT COUNT(*), SUM(CASE WHEN (flag&" + Convert.ToInt32(OperationFlag.OpErreur).ToString() + ") <> 0 THEN 1 ELSE 0 END) FROM operations");
                    // The loop reads a single aggregate row, so each field is assigned once; on an
                    // empty table SUM is NULL and GetInt32(1) throws, which the outer catch
                    // absorbs.
                    Rdr.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            newCache.Nb = SqlDataResult.DataReader.GetInt32(0);
                            newCache.NbErr = SqlDataResult.DataReader.GetInt32(1);
                        }
                    };
                    Rdr.ContextReturnData = null;
                    Rdr.Execute(InterrogationTraitment);

                    // Recherche de la taille de la queue
                    Rdr2 = new SQLDirectReader(SqlConnection, "SELECT pg_total_relation_size('operations')");
                    Rdr2.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            // The total relation size includes indexes and TOAST; it is read as
                            // Int64 and widened into the double Size field.
                            newCache.Size = SqlDataResult.DataReader.GetInt64(0);
                        }
                    };
                    Rdr2.Execute(InterrogationTraitment);
                }
                catch { };
            }
            finally
            {
                ParentDaemon.ALogs.Exit();
            }

            return newCache;
        }

        /// <summary>
        /// Public fields with zero defaults double as the "unknown" values when the refresh failed.
        /// </summary>
        public double Size = 0;
        public int Nb = 0;
        public int NbErr = 0;
    }
}

using System.Data;
using RepGestionSQL;

namespace Rensaren.Tests
{
    /// <summary>The local database (build/createdb.sh), for the tests that write rows of their own.</summary>
    static class BaseLocale
    {
        /// <summary>Runs Sql with its named parameters, given as name, value pairs.</summary>
        public static void Executer(SqlConnectionsPool Pool, string Sql, params object[] Parametres)
        {
            Commande(Pool, Sql, Parametres, false);
        }

        /// <summary>The first value Sql reads, with its named parameters given as name, value pairs.</summary>
        public static object Lire(SqlConnectionsPool Pool, string Sql, params object[] Parametres)
        {
            return Commande(Pool, Sql, Parametres, true);
        }

        private static object Commande(SqlConnectionsPool Pool, string Sql, object[] Parametres, bool Lecture)
        {
            IDbConnection cnx = Pool.GetConnection(null);
            try
            {
                using (IDbCommand cmd = cnx.CreateCommand())
                {
                    cmd.CommandText = Sql;
                    for (int i = 0; i < Parametres.Length; i += 2)
                    {
                        IDbDataParameter p = cmd.CreateParameter();
                        p.ParameterName = (string)Parametres[i];
                        p.Value = Parametres[i + 1];
                        cmd.Parameters.Add(p);
                    }
                    if (Lecture)
                        return cmd.ExecuteScalar();
                    cmd.ExecuteNonQuery();
                    return null;
                }
            }
            finally
            {
                Pool.Delock(cnx);
            }
        }
    }
}

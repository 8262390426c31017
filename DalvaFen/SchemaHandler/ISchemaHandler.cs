using System;
using System.Data;

namespace DalvaFen.SchemaHandler
{
    /// <summary>
    /// Lecture de la structure d'une base (tables, champs, clés, relations) par une connexion ouverte.
    /// </summary>
    public interface ISchemaHandler
    {
        /// <summary>
        /// Remplit infoTables et retourne les anomalies relevées sur la structure
        /// </summary>
        String[] ComputeSchema(ref InfoTables infoTables, IDbConnection Connection);
    }
}

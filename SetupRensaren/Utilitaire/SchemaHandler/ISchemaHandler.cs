/*
 * Declares a contract for filling table information from a database connection.
 */
using System.Data;
using System.Data.Common;
using System.Data.Sql;
using System.Data.SqlTypes;
using System.Windows.Forms;


namespace SetupRensaren.Utilitaire.SchemaHandler
{
    public interface ISchemaHandler
    {
        /// <summary>
        /// Takes infoTables by ref, so an implementation may replace the caller's instance.
        /// </summary>
        bool ComputeSchema(ref DalvaFen.InfoTables infoTables, System.Data.IDbConnection Connection);
    }
}

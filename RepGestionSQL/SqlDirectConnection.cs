using LoadResources;
using logger;

namespace RepGestionSQL
{
    using System.Data;
    using TemplateObjet;
    using DalvaFen;

    /// <summary>
    /// Pool de connexion sql ne prenant qu'une connexion direct
    /// </summary>
    public class SqlDirectConnection : ISqlConnectionsPool
    {
        /// <summary>
        /// Schema, lock state and database type all come from the base pooler; only the connection
        /// handed out is fixed.
        /// </summary>
        public InfoTables BaseSchema { get { return _BasePooler.BaseSchema; } }
        public int ExclusiveLockProgress { get { return _BasePooler.ExclusiveLockProgress; } }
        public SqlMaintenanceOperation ExclusiveLockReason { get { return _BasePooler.ExclusiveLockReason; } }
        public StringSQL.BaseType TypeBase { get { return _BasePooler.TypeBase; } }

        /// <summary>
        /// Pooler de base sur lequel se baser pour prendre les connexions
        /// </summary>
        readonly ISqlConnectionsPool _BasePooler = null;
        /// <summary>
        /// Connexion sql à envoyer
        /// </summary>
        readonly IDbConnection _SqlConnection = null;

        public SqlDirectConnection(ISqlConnectionsPool Pooler, IDbConnection SqlConnection)
        {
            _BasePooler = Pooler;
            _SqlConnection = SqlConnection;
        }

        public IDbConnection GetConnection(ProgressTraitment ConnectTraitment)
        {
            // A timeout of -1 is passed, but the overload ignores it and always returns the fixed
            // connection, so this throws only when that connection is null.
            IDbConnection connection = GetConnection(ConnectTraitment, -1);
            if (connection == null) throw new UEG_Exception(0x01000024);
            return connection;
        }
        public IDbConnection GetConnection(ProgressTraitment ConnectTraitment, int TimeOut)
        {
            return _SqlConnection;
        }

        /// <summary>
        /// Déverrouille la connexion
        /// </summary>
        public void Delock(IDbConnection Connection)
        {
        }

        /// <summary>
        ///ne fais rien sauf demander le CloseConnections du pooler de base
        /// </summary>
        public void CloseConnections()
        {
            // Closing is forwarded to the base pooler, so it also acts on connections this wrapper
            // never handed out.
            _BasePooler.CloseConnections();
        }

        public void Close(IDbConnection SqlConnection)
        {
            // The connection goes to the base pooler to be closed, even when it is the fixed one
            // given to the constructor.
            _BasePooler.Close(SqlConnection);
        }
    }
}

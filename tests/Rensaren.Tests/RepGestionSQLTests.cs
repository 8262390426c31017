using System;
using System.Data;
using DalvaFen;
using logger;
using NetworkLayer.Utilitaires;
using RepGestionSQL;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The connection pool and the direct reader against the local database that build/createdb.sh
    /// creates (127.0.0.1, rensaren/rensaren, demo data: the demo store, no_magasin 16384).
    /// </summary>
    public class RepGestionSQLTests
    {
        const string Url = "pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren";

        static SqlConnectionsPool NewPool()
        {
            SqlConnectionsPool pool = new SqlConnectionsPool();
            pool.DbURL = VNWURL.FromString(Url);
            return pool;
        }

        [Fact]
        public void PooledConnectionRunsAQuery()
        {
            SqlConnectionsPool pool = NewPool();
            try
            {
                object nb = SQLDirectReader.Scalar(null, pool, "SELECT count(*) FROM magasin WHERE no_magasin = 16384");

                Assert.Equal(1L, Convert.ToInt64(nb));
                // The first connection went through the original-connection checks: the schema
                // of the base is loaded, and the connection went back to the pool.
                Assert.True(pool.Connected);
                Assert.NotNull(pool.BaseSchema);
                Assert.Equal(StringSQL.BaseType.PostgreSQL8, pool.TypeBase);
                Assert.Equal(1, pool.NbActiveConnections);
                Assert.Equal(0, pool.NbUsedConnections);
            }
            finally { pool.CloseConnections(); }
        }

        [Fact]
        public void ReadsKeepTheOldProviderConversions()
        {
            SqlConnectionsPool pool = NewPool();
            try
            {
                // no_magasin is an int8 column: the list of numbers is read with GetString.
                SQLDirectReader numbers = new SQLDirectReader(pool, "SELECT no_magasin FROM magasin WHERE no_magasin = 16384");
                numbers.DatasTraitment += SQLDirectReader.ReadNoListDataTraitment;
                numbers.Execute();
                Assert.Equal(new[] { "16384" }, (string[])numbers.ContextReturnData);

                // A NULL read as a string is null; an int4 read as a boolean is true when not 0.
                string text = "x";
                bool yes = false, no = true;
                SQLDirectReader values = new SQLDirectReader(pool, "SELECT NULL::varchar, 3::int4, 0::int4");
                values.DatasTraitment += (reader, result) =>
                {
                    result.DataReader.Read();
                    text = result.DataReader.GetString(0);
                    yes = result.DataReader.GetBoolean(1);
                    no = result.DataReader.GetBoolean(2);
                };
                values.Execute();
                Assert.Null(text);
                Assert.True(yes);
                Assert.False(no);
            }
            finally { pool.CloseConnections(); }
        }

        [Fact]
        public void SecondCallerWaitsForTheSingleConnection()
        {
            SqlConnectionsPool pool = NewPool();
            try
            {
                // One connection by default: a second caller times out until Delock gives it back,
                // and then gets the same connection.
                IDbConnection first = pool.GetConnection(null);
                Assert.Throws<TimeoutException>(() => pool.GetConnection(null, 300));

                pool.Delock(first);
                IDbConnection again = pool.GetConnection(null, 300);
                Assert.Same(first, again);
                pool.Delock(again);
            }
            finally { pool.CloseConnections(); }
        }

        [Fact]
        public void MissingTableIsToldApartFromAFailedQuery()
        {
            SqlConnectionsPool pool = NewPool();
            IDbConnection cnx = pool.GetConnection(null);
            try
            {
                Assert.True(pool.TestTable(null, cnx, "magasin"));
                Assert.False(pool.TestTable(null, cnx, "table_absente"));

                // A failing query is reported as a query error that carries the database error.
                UEG_Exception e = Assert.Throws<UEG_Exception>(() => SQLDirectReader.Scalar(null, cnx, "SELECT colonne_absente FROM magasin"));
                Assert.Equal(0x0100000F, e.UError.IdErr);
                Assert.NotNull(UEG_Exception.ContainsDbError(e));
            }
            finally
            {
                pool.Delock(cnx);
                pool.CloseConnections();
            }
        }

        [Fact]
        public void ExclusiveAccessHoldsOtherThreadsBack()
        {
            SqlConnectionsPool pool = NewPool();
            pool.MaxConcurrentConnect = 2;
            try
            {
                IDbConnection mine = pool.GetConnection(null);
                SqlAccessLockContext context = pool.ObtainExclusiveAccess(null, mine, SqlMaintenanceOperation.Maintenance, "");
                Assert.Equal(SqlMaintenanceOperation.Maintenance, pool.ExclusiveLockReason);

                // Another thread gets no connection while the lock is held, the holder does.
                Exception other = null;
                System.Threading.Thread t = new System.Threading.Thread(() =>
                {
                    try { pool.GetConnection(null, 300); } catch (Exception e) { other = e; }
                });
                t.Start();
                t.Join();
                Assert.IsType<TimeoutException>(other);
                IDbConnection second = pool.GetConnection(null, 300);
                pool.Delock(second);

                pool.ReleaseExclusiveAccess(context);
                Assert.Equal(SqlMaintenanceOperation.NonLocked, pool.ExclusiveLockReason);
                Assert.Throws<Exception>(() => pool.ReleaseExclusiveAccess(context));
                pool.Delock(mine);
            }
            finally { pool.CloseConnections(); }
        }

        [Fact]
        public void InternalValueIsInsertedThenUpdated()
        {
            SqlConnectionsPool pool = NewPool();
            IDbConnection cnx = pool.GetConnection(null);
            // Left in a transaction that is rolled back, so the shared database keeps its values.
            IDbTransaction tr = cnx.BeginTransaction();
            try
            {
                var type = SqlConnectionsPool.InternalDataTypes.LastSyncBDD;
                IDbCommand del = cnx.CreateCommand();
                del.CommandText = "DELETE FROM internaldatas WHERE data_name = 'LAST_SYNC'";
                del.ExecuteNonQuery();

                // A missing key is inserted with the default and the default is returned.
                Assert.Equal("a", pool.GetInternalDataValue(null, cnx, type, "a"));
                Assert.Equal("a", pool.GetInternalDataValue(null, cnx, type, "b"));

                pool.SetInternalDataValue(null, cnx, type, "c");
                Assert.Equal("c", pool.GetInternalDataValue(null, cnx, type, "d"));

                // The backup date is kept in memory as it is read.
                pool.SetInternalDataValue(null, cnx, SqlConnectionsPool.InternalDataTypes.LastBackup, "2026-03-04 05:06:07");
                Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7), pool.LastBackup);
            }
            finally
            {
                tr.Rollback();
                pool.Delock(cnx);
                pool.CloseConnections();
            }
        }

        [Fact]
        public void ReaderOnAnOperationConnectionStaysInItsTransaction()
        {
            SqlConnectionsPool pool = NewPool();
            IDbConnection cnx = pool.GetConnection(null);
            IDbTransaction tr = cnx.BeginTransaction();
            try
            {
                IDbCommand cmd = cnx.CreateCommand();
                cmd.CommandText = "CREATE TEMPORARY TABLE essai_direct (n int4) ON COMMIT DROP; INSERT INTO essai_direct VALUES (7)";
                cmd.ExecuteNonQuery();

                // The wrapper hands out the operation's connection and does not give it back to
                // the pool, so the reader sees the uncommitted row.
                SqlDirectConnection direct = new SqlDirectConnection(pool, cnx);
                Assert.Equal(7, Convert.ToInt32(SQLDirectReader.Scalar(null, direct, "SELECT n FROM essai_direct")));
                Assert.Equal(1, pool.NbUsedConnections);
            }
            finally
            {
                tr.Rollback();
                pool.Delock(cnx);
                pool.CloseConnections();
            }
        }

        [Fact]
        public void LongKeyListIsSplitIntoSeveralQueriesReadInOneRun()
        {
            // 3000 keys make an IN clause past 10,000 characters: the list is cut in batches, and
            // one reader runs them all, its handler adding every row to the list it is given.
            var keys = new System.Collections.Generic.List<object>();
            for (int n = 0; n < 3000; n++) keys.Add(10000 + n * 3);
            SQLQuery[] queries = SQLQuery.GetQueriesForWhere("SELECT no_magasin FROM magasin WHERE {0}", "no_magasin", keys);
            Assert.True(queries.Length > 1);
            Assert.Empty(SQLQuery.GetQueriesForWhere("SELECT 1 WHERE {0}", "x", new object[0]));

            SqlConnectionsPool pool = NewPool();
            try
            {
                SQLDirectReader reader = new SQLDirectReader(pool, queries);
                reader.DatasTraitment += SQLDirectReader.ReadScalarListStringDataTraitment;
                var found = new System.Collections.Generic.List<string>();
                reader.Execute(null, found);
                Assert.Equal(new[] { "16384" }, found);
            }
            finally { pool.CloseConnections(); }
        }

        [Fact]
        public void QueryCancelledBeforeExecutionIsSkipped()
        {
            SqlConnectionsPool pool = NewPool();
            try
            {
                SQLDirectReader reader = new SQLDirectReader(pool,
                    new SQLQuery(1, "SELECT 'premiere'"),
                    new SQLQuery(2, "SELECT * FROM table_absente"));
                reader.BeforeSQLExecute += (rd, args) => args.CancelExecution = args.Query.UID == 2;
                reader.DatasTraitment += SQLDirectReader.ReadScalarDataTraitment;
                reader.Execute();
                Assert.Equal("premiere", reader.ContextReturnData);
            }
            finally { pool.CloseConnections(); }
        }

        [Fact]
        public void OriginalConnectionHandlersCanRefuseOrReport()
        {
            SqlConnectionsPool pool = NewPool();
            try
            {
                // Refused before the schema is read: the half-opened connection leaves the pool.
                pool.PrepareOriginalSqlConnection += (p, args) => args.CancelConnection = true;
                UEG_Exception e = Assert.Throws<UEG_Exception>(() => pool.GetConnection(null));
                Assert.IsType<CancelException>(e.InnerException);
                Assert.Equal(0, pool.NbActiveConnections);
                Assert.False(pool.Connected);
            }
            finally { pool.CloseConnections(); }

            pool = NewPool();
            try
            {
                // The handler after the schema load reports back through its arguments.
                pool.OriginalSqlConnection += (p, args) => args.SGBDM_Can_Be_Updated = true;
                pool.Delock(pool.GetConnection(null));
                Assert.True(pool.Connected);
                Assert.True(pool.Is_SGBDM_Updatable);
            }
            finally { pool.CloseConnections(); }
        }

        [Fact]
        public void PoolWithoutDatabaseRefusesConnections()
        {
            SqlConnectionsPool pool = new SqlConnectionsPool();
            UEG_Exception e = Assert.Throws<UEG_Exception>(() => pool.GetConnection(null));
            Assert.Equal(UEGError.CANTACCESSBDD, e.UError.IdErr);
        }
    }
}
